using System;
using System.ComponentModel;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// Represents a background filled with one color.
	/// </summary>
	[TypeConverter(typeof(InstanceDescriptorConverter))]
	public class SolidBackground : MarshalByRefObject, IAdornment, IPersistable, IBackgroundAdornment
	{
		Color color;
		IAdornmentHost host;

		/// <summary>
		/// Initializes a new instance of the <see cref="SolidBackground"/> class; without a color
		/// it paints the chart's background color.
		/// </summary>
		public SolidBackground()
		{
		}

		public override string ToString()
		{
			return "Solid";
		}

		void IPersistable.Serialize(bool saving, IPersistBase pStorage)
		{
			pStorage.Serialize("Color", ref this.color);
		}

		void IDisposable.Dispose()
		{
		}

		public void Draw(Graphics g, Rectangle r, Color clrExternal)
		{
			GraphicsEx gx = new GraphicsEx(g);
			AdornmentInfo info = new AdornmentInfo();
			info.clrExternal = clrExternal;

			PaintInfo pi = new PaintInfo();
			pi.adornment = this;
			pi.gx = gx;
			((IAdornment) this).Draw(AdornmentItem.NonText, gx, ref r, ref info, ref pi);
			gx.Graphics = null;
		}

		AdornmentFlags IAdornment.Draw(AdornmentItem item, IGraphicsEx gx, ref Rectangle rc, ref AdornmentInfo info, ref PaintInfo pi)
		{
			// The own color wins, then the back color handed in, then the ambient background.
			Color c = this.color;
			if (c.IsEmpty)
				c = info.clrBack;
			if (c.IsEmpty && this.host != null && this.host.FrameAmbient != null)
				c = ((IAmbientDisplay) this.host.FrameAmbient).GetElementColor(ElementColor.Background);
			if (!c.IsEmpty && c.A != 0)
			{
				using (SolidBrush br = new SolidBrush(c))
					gx.FillRectangle(br, rc);
			}
			return AdornmentFlags.HANDLED;
		}

		void IAdornment.RecalcLayout(AdornmentItem item, ref Rectangle rcClient, ref Rectangle rect, int scrollBarSize)
		{
		}

		void IAdornment.GetInternalOffset(IAdornment adornment, DockArea dockArea, out int left, out int top)
		{
			left = top = 0;
		}

		AdornmentFlags IAdornment.Flags
		{
			get { return AdornmentFlags.NONE; }
		}

		IAdornmentHost IAdornment.Host
		{
			get { return this.host; }
			set { this.host = value; }
		}

		Color IAdornment.Color
		{
			get { return this.Color; }
			set { this.Color = value; }
		}

		/// <summary>
		/// The color of the background; empty paints the chart's background color.
		/// </summary>
		[NotifyParentProperty(true)]
		public Color Color
		{
			get { return this.color; }
			set
			{
				this.color = value;
				if (this.host != null)
					this.host.OnAdornmentDirty(false, false);
			}
		}

		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public string AssemblyName
		{
			get { return this.GetType().Assembly.GetName().Name; }
			set { }
		}
	}
}
