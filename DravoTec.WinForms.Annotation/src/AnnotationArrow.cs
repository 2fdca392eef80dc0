/*
 * Draws an annotation as a straight line from one corner of its bounds to the opposite corner,
 * with optional arrow caps at either end. The caps are held in serializable wrappers and are
 * handed to the outline pen at paint time. The caps also enlarge the reported bounds. When the
 * arrow is selected, hit testing and handle painting use the same 6-pixel squares centred on the
 * two line ends.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DravoTec.WinForms.Annotation;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Annotation
{
	public sealed class AnnotationArrow : AnnotationObject
	{
		/// <summary>
		/// Null means the line has no start cap; by default only the end has an arrow.
		/// </summary>
		private SerializableArrowCap startCap;

		private SerializableArrowCap endCap;


		public AnnotationArrow() : base()
		{
			startCap = null;
			endCap = new SerializableArrowCap(new AdjustableArrowCap(5f, 5f, true));
		}

		public AdjustableArrowCap StartCap
		{
			get
			{
				return startCap != null ? startCap.arrowCap : null;
			}
			set
			{
				// The wrapper is built around the given cap, and the getter returns that same cap.
				if (value != null)
				{
					startCap = new SerializableArrowCap(value);
					return;
				}
				startCap = null;
			}
		}

		public AdjustableArrowCap EndCap
		{
			get
			{
				return endCap != null ? endCap.arrowCap : null;
			}
			set
			{
				if (value != null)
				{
					endCap = new SerializableArrowCap(value);
					return;
				}
				endCap = null;
			}
		}

		/// <summary>
		/// The line runs from (Left, Top) to (Right, Bottom), so a negative width or height in r
		/// reverses the arrow's direction.
		/// </summary>
		protected override void IntPaint(IGraphicsEx gx, bool hitTest, Rectangle r)
		{
			// A cap is applied only when one is set, so a null cap leaves whatever cap the pen
			// already carries.
			if (startCap != null)
			{
				OutlinePen.CustomStartCap = startCap.arrowCap;
			}
			if (endCap != null)
			{
				OutlinePen.CustomEndCap = endCap.arrowCap;
			}
			gx.DrawLine(OutlinePen, r.Left, r.Top, r.Right, r.Bottom);
		}

		internal override void DrawReversibleOutline(IGraphicsEx gx)
		{
			Control control = (Control)ContainerHost.Window;
			Color backColor = control.BackColor;
			// The line is clipped to the control's client area in screen coordinates, and nothing
			// is drawn when it lies wholly outside.
			Rectangle screenBounds = control.RectangleToScreen(control.ClientRectangle);
			Rectangle bounds = BaseBounds;
			Point start = control.PointToScreen(new Point(bounds.Left, bounds.Top));
			Point end = control.PointToScreen(new Point(bounds.Right, bounds.Bottom));
			if (!GeometryHelper.ClipLine(ref start, ref end, ref screenBounds))
			{
				return;
			}
			ControlPaint.DrawReversibleLine(start, end, backColor);
		}

		internal override HitFlag HitTest(Point pt)
		{
			if (!IsVisible)
			{
				return HitFlag.NoHit;
			}
			if (!Selected)
			{
				return HitFlag.NoHit;
			}
			// Handles are hit only when the object is visible and selected, and its permissions
			// include every bit of Kind1.
			if ((Permissions & Kind.Kind1) != Kind.Kind1)
			{
				return HitFlag.NoHit;
			}
			Rectangle handle = Rectangle.Empty;
			Rectangle bounds = BaseBounds;
			// The handle is a 6x6 square centred on the line's start point, e.g. start (50,20)
			// gives (47,17,6,6).
			handle.Y = bounds.Top - 3;
			handle.X = bounds.Left - 3;
			handle.Width = 6;
			handle.Height = 6;
			if (handle.Contains(pt))
			{
				return HitFlag.StartCap;
			}
			handle.Y = bounds.Bottom - 3;
			handle.X = bounds.Right - 3;
			handle.Width = 6;
			handle.Height = 6;
			if (handle.Contains(pt))
			{
				return HitFlag.EndCap;
			}
			return HitFlag.NoHit;
		}

		internal override void PaintHandles(IGraphicsEx gx)
		{
			Rectangle handle = Rectangle.Empty;
			Rectangle bounds = BaseBounds;
			handle.Y = bounds.Top - 3;
			handle.X = bounds.Left - 3;
			handle.Width = 6;
			handle.Height = 6;
			gx.FillRectangle(Brushes.Black, handle);
			handle.Y = bounds.Bottom - 3;
			handle.X = bounds.Right - 3;
			handle.Width = 6;
			handle.Height = 6;
			gx.FillRectangle(Brushes.Black, handle);
		}

		internal override Rectangle Bounds
		{
			get
			{
				// Each cap inflates the bounds on all sides by its width and height, so an
				// arrowhead drawn past a line end stays inside the returned area.
				Rectangle bounds = base.Bounds;
				if (startCap != null)
				{
					bounds.Inflate((int)startCap.arrowCap.Width, (int)startCap.arrowCap.Height);
				}
				if (endCap != null)
				{
					bounds.Inflate((int)endCap.arrowCap.Width, (int)endCap.arrowCap.Height);
				}
				return bounds;
			}
		}

		protected override void Serialize(bool saving, IPersistBase pers)
		{
			base.Serialize(saving, pers);
			// The same call reads or writes depending on saving, and the field takes whatever it
			// returns.
			startCap = (SerializableArrowCap)pers.Serialize("StartCap", startCap, null, ObjFlags.KeepInstance);
			endCap = (SerializableArrowCap)pers.Serialize("EndCap", endCap, null, ObjFlags.KeepInstance);
		}
	}
}
