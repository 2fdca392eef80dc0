using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace SysaVo.WebForms.Internal
{
	public sealed partial class SvgWriter : IMultiPartOutputWriter, IOutputWriter, IGraphicsEx, IDisposable
	{
		private bool started;
		private bool groupOpen;
		private string extraClass;

		/// <summary>
		/// On first use writes the clip path of the whole canvas, so the clip group that
		/// RenderHotSpots opens always refers to an existing clip.
		/// </summary>
		private void CheckStarted()
		{
			if (started)
				return;
			started = true;
			SetClipBounds(RectangleF.Empty);
		}

		/// <summary>
		/// Closes the group of the current object and, for a non-null object, opens the group of
		/// the new one (with its clip and hot-spot behaviour). A null only closes the group.
		/// </summary>
		private void PushObject(object obj)
		{
			CheckStarted();
			CloseObjectGroup();
			if (obj == null)
				return;
			hotSpotStack.Push(obj);
			OpenObjectGroup();
		}

		private void OpenObjectGroup()
		{
			RenderHotSpots();
			groupOpen = !clipDisabled;
		}

		private void CloseObjectGroup()
		{
			if (!groupOpen)
				return;
			EndGroup();
			groupOpen = false;
		}

		private void WriteRectangle(float x, float y, float width, float height, Brush brush, Pen pen)
		{
			WriteGradientDefinition(brush);
			writer.WriteStartElement("rect");
			writer.WriteAttributeString("x", x.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("y", y.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("width", width.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("height", height.ToString(CultureInfo.InvariantCulture));
			WriteStyle(pen, brush, null, true);
			writer.WriteEndElement();
		}

		private void ApplyClip(RectangleF rect)
		{
			SetClipBounds(rect);
		}

		/// <summary>
		/// Writes a new clip path; an empty rectangle means the whole canvas. The open object group
		/// is reopened so that what follows is clipped by it.
		/// </summary>
		private void SetClipBounds(RectangleF rect)
		{
			if (rect.IsEmpty)
				rect = new RectangleF(0f, 0f, canvasSize.Width, canvasSize.Height);
			StartClipPath();
			writer.WriteStartElement("rect");
			writer.WriteAttributeString("x", rect.X.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("y", rect.Y.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("width", rect.Width.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("height", rect.Height.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement();
			EndClipPath();
		}

		private void SetClipPath(GraphicsPath path)
		{
			StartClipPath();
			WriteGraphicsPath(path, null, null);
			EndClipPath();
		}

		private void StartClipPath()
		{
			clipCounter++;
			writer.WriteStartElement("defs");
			writer.WriteStartElement("clipPath");
			writer.WriteAttributeString("id", string.Format("Clip{0}{1}", clipIdPrefix, clipCounter));
		}

		private void EndClipPath()
		{
			writer.WriteEndElement();
			writer.WriteEndElement();
			if (groupOpen)
			{
				EndGroup();
				RenderHotSpots();
			}
		}

		#region IGraphicsEx members written here

		void IGraphicsEx.SetOrigin(int x, int y)
		{
			isCapturing = true;
			graphics.TranslateTransform(x - offsetPoint.X, y - offsetPoint.Y, MatrixOrder.Append);
			offsetPoint = new Point(x, y);
		}

		/// <summary>
		/// Makes the command a hot spot of the map host, so the next shape (usually a transparent
		/// rectangle over the bounds) carries its behaviour.
		/// </summary>
		void IGraphicsEx.RenderToolBarCommand(int commandId, ICommandContext context, Rectangle bounds)
		{
			if (mapHost == null)
				return;
			ICommandContext hotSpot = mapHost.RenderToolBarCommand(commandId, context, bounds);
			if (hotSpot != null)
				PushObject(hotSpot);
		}

		void IGraphicsEx.RotateTransform(float angle, MatrixOrder matrixOrder)
		{
			isCapturing = true;
			graphics.RotateTransform(angle, matrixOrder);
		}

		void IGraphicsEx.ScaleTransform(float sx, float sy, MatrixOrder matrixOrder)
		{
			isCapturing = true;
			graphics.ScaleTransform(sx, sy, matrixOrder);
		}

		void IGraphicsEx.TranslateTransform(float dx, float dy, MatrixOrder matrixOrder)
		{
			isCapturing = true;
			graphics.TranslateTransform(dx, dy, matrixOrder);
		}

		void IGraphicsEx.ResetTransform()
		{
			graphics.ResetTransform();
			offsetPoint = Point.Empty;
		}

		Matrix IGraphicsEx.Transform
		{
			get { return graphics.Transform; }
			set
			{
				isCapturing = true;
				graphics.Transform = value;
			}
		}

		object IGraphicsEx.Save()
		{
			return graphics.Save();
		}

		void IGraphicsEx.Restore(object state)
		{
			graphics.Restore((System.Drawing.Drawing2D.GraphicsState)state);
		}

		void IGraphicsEx.BeginPaint(IntPtr hwnd, Graphics g, Rectangle r, Rectangle rClip, GraphicsPaintFlags flags)
		{
			CheckStarted();
			if (!rClip.IsEmpty)
				((IGraphicsEx)this).Clip = new ClipRegion(rClip);
		}

		void IGraphicsEx.EndPaint()
		{
			CloseObjectGroup();
		}

		GraphicsCapabilities IGraphicsEx.Capabilities
		{
			get { return GraphicsCapabilities.NonSolidPenIssue; }
		}

		void IGraphicsEx.ChangeItem(GraphicsItem item, object value)
		{
		}

		IGraphicsExImage IGraphicsEx.BuildPainter(Size size)
		{
			return GraphicsEx.CreateForImage(size);
		}

		/// <summary>
		/// Effects become an SVG filter group; only blurs are known.
		/// </summary>
		bool IGraphicsEx.StartEffect(string effect)
		{
			if (effect == null || effect.IndexOf("Blur", StringComparison.OrdinalIgnoreCase) < 0)
				return false;
			string id = string.Format("_{0}Blur{1}", clipIdPrefix, ++imageCounter);
			writer.WriteStartElement("defs");
			writer.WriteStartElement("filter");
			writer.WriteAttributeString("id", id);
			writer.WriteStartElement("feGaussianBlur");
			writer.WriteAttributeString("stdDeviation", "2");
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteStartElement("g");
			writer.WriteAttributeString("filter", string.Format("url(#{0})", id));
			effectDepth++;
			return true;
		}

		private int effectDepth;

		void IGraphicsEx.EndEffect()
		{
			if (effectDepth == 0)
				return;
			effectDepth--;
			writer.WriteEndElement();
		}

		void IGraphicsEx.ReleaseObject()
		{
			CloseObjectGroup();
			if (hotSpotStack.Count > 0)
				hotSpotStack.Pop();
			if (hotSpotStack.Count > 0)
				OpenObjectGroup();
		}

		string IGraphicsEx.ExtraClass
		{
			get { return extraClass; }
			set { extraClass = value; }
		}

		#endregion

		#region GDI-style members

		void IGraphicsEx.FillRectangle(Brush brush, Rectangle r)
		{
			((IGraphicsEx)this).FillRectangle(brush, (float)r.X, (float)r.Y, (float)r.Width, (float)r.Height);
		}

		void IGraphicsEx.FillRectangle(Brush brush, RectangleF r)
		{
			((IGraphicsEx)this).FillRectangle(brush, r.X, r.Y, r.Width, r.Height);
		}

		void IGraphicsEx.FillRectangle(Brush brush, int x, int y, int w, int h)
		{
			((IGraphicsEx)this).FillRectangle(brush, (float)x, (float)y, (float)w, (float)h);
		}

		void IGraphicsEx.FillRectangle(Brush brush, float x, float y, float w, float h)
		{
			if (IsTransparentBrush(brush))
				return;
			WriteRectangle(x, y, w, h, brush, null);
		}

		void IGraphicsEx.FillRectangles(Brush brush, Rectangle[] r)
		{
			((IGraphicsEx)this).PaintRectangles(brush, null, r);
		}

		void IGraphicsEx.DrawRectangle(Pen pen, Rectangle r)
		{
			((IGraphicsEx)this).PaintRectangle(null, pen, r);
		}

		void IGraphicsEx.DrawRectangle(Pen pen, int x, int y, int w, int h)
		{
			((IGraphicsEx)this).PaintRectangle(null, pen, x, y, w, h);
		}

		void IGraphicsEx.DrawRectangle(Pen pen, float x, float y, float w, float h)
		{
			((IGraphicsEx)this).PaintRectangle(null, pen, x, y, w, h);
		}

		void IGraphicsEx.FillPolygon(Brush brush, Point[] p)
		{
			((IGraphicsEx)this).PaintPolygon(brush, null, p);
		}

		void IGraphicsEx.FillPolygon(Brush brush, PointF[] p)
		{
			((IGraphicsEx)this).PaintPolygon(brush, null, p);
		}

		void IGraphicsEx.DrawPolygon(Pen pen, Point[] p)
		{
			((IGraphicsEx)this).DrawPolygonBorder(pen, p);
		}

		void IGraphicsEx.DrawPolygon(Pen pen, PointF[] p)
		{
			((IGraphicsEx)this).PaintPolygon(null, pen, p);
		}

		void IGraphicsEx.FillPath(Brush brush, GraphicsPath path)
		{
			((IGraphicsEx)this).PaintPath(brush, null, path);
		}

		void IGraphicsEx.DrawPath(Pen pen, GraphicsPath path)
		{
			((IGraphicsEx)this).PaintPath(null, pen, path);
		}

		void IGraphicsEx.FillEllipse(Brush brush, int x, int y, int w, int h)
		{
			((IGraphicsEx)this).PaintEllipse(brush, null, x, y, w, h);
		}

		void IGraphicsEx.FillEllipse(Brush brush, float x, float y, float w, float h)
		{
			((IGraphicsEx)this).PaintEllipse(brush, null, x, y, w, h);
		}

		void IGraphicsEx.DrawEllipse(Pen pen, int x, int y, int w, int h)
		{
			((IGraphicsEx)this).PaintEllipse(null, pen, x, y, w, h);
		}

		void IGraphicsEx.DrawEllipse(Pen pen, float x, float y, float w, float h)
		{
			((IGraphicsEx)this).PaintEllipse(null, pen, x, y, w, h);
		}

		void IGraphicsEx.FillPie(Brush brush, Rectangle r, double startAngle, double sweepAngle)
		{
			((IGraphicsEx)this).PaintPie(brush, null, r, startAngle, sweepAngle);
		}

		#endregion
	}
}
