using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SysaVo.WebForms.Internal
{
	/// <summary>
	/// Sits in front of the image surface: every call is passed on to UnderlyingGraphics, and the
	/// shapes drawn while a current object is set are recorded as areas of the HTML image map.
	/// </summary>
	internal sealed class ImageMap : ImageMapBase, IGraphicsEx
	{
		private IGraphicsEx gx;

		public IGraphicsEx UnderlyingGraphics
		{
			get { return gx; }
			set { gx = value; }
		}

		#region Recorded shapes

		public void DrawLine(Pen pen, int x, int y, int x2, int y2) { gx.DrawLine(pen, x, y, x2, y2); AddLine(x, y, x2, y2); }
		public void DrawLine(Pen pen, float x, float y, float x2, float y2) { gx.DrawLine(pen, x, y, x2, y2); AddLine(x, y, x2, y2); }
		public void DrawPolyLine(Pen pen, Point[] points)
		{
			gx.DrawPolyLine(pen, points);
			for (int i = 1; i < points.Length; i++)
				AddLine(points[i - 1].X, points[i - 1].Y, points[i].X, points[i].Y);
		}
		public void PaintRectangle(Brush brush, Pen pen, Rectangle r) { gx.PaintRectangle(brush, pen, r); AddRect(r.X, r.Y, r.Width, r.Height); }
		public void PaintRectangle(Brush brush, Pen pen, RectangleF r) { gx.PaintRectangle(brush, pen, r); AddRect(r.X, r.Y, r.Width, r.Height); }
		public void PaintRectangle(Brush brush, Pen pen, int x, int y, int w, int h) { gx.PaintRectangle(brush, pen, x, y, w, h); AddRect(x, y, w, h); }
		public void PaintRectangle(Brush brush, Pen pen, float x, float y, float w, float h) { gx.PaintRectangle(brush, pen, x, y, w, h); AddRect(x, y, w, h); }
		public void PaintRectangles(Brush brush, Pen pen, Rectangle[] r) { gx.PaintRectangles(brush, pen, r); AddRects(r); }
		public void FillRectangle(Brush brush, Rectangle r) { gx.FillRectangle(brush, r); AddRect(r.X, r.Y, r.Width, r.Height); }
		public void FillRectangle(Brush brush, RectangleF r) { gx.FillRectangle(brush, r); AddRect(r.X, r.Y, r.Width, r.Height); }
		public void FillRectangle(Brush brush, int x, int y, int w, int h) { gx.FillRectangle(brush, x, y, w, h); AddRect(x, y, w, h); }
		public void FillRectangle(Brush brush, float x, float y, float w, float h) { gx.FillRectangle(brush, x, y, w, h); AddRect(x, y, w, h); }
		public void FillRectangles(Brush brush, Rectangle[] r) { gx.FillRectangles(brush, r); AddRects(r); }
		public void DrawRectangle(Pen pen, Rectangle r) { gx.DrawRectangle(pen, r); AddRect(r.X, r.Y, r.Width, r.Height); }
		public void DrawRectangle(Pen pen, int x, int y, int w, int h) { gx.DrawRectangle(pen, x, y, w, h); AddRect(x, y, w, h); }
		public void DrawRectangle(Pen pen, float x, float y, float w, float h) { gx.DrawRectangle(pen, x, y, w, h); AddRect(x, y, w, h); }
		public void PaintPolygon(Brush brush, Pen pen, PointF[] p) { gx.PaintPolygon(brush, pen, p); AddPolygonF(p); }
		public void PaintPolygon(Brush brush, Pen pen, Point[] p) { gx.PaintPolygon(brush, pen, p); AddPolygon(p); }
		public void DrawPolygonBorder(Pen pen, Point[] p) { gx.DrawPolygonBorder(pen, p); AddPolygon(p); }
		public void FillPolygon(Brush brush, Point[] p) { gx.FillPolygon(brush, p); AddPolygon(p); }
		public void FillPolygon(Brush brush, PointF[] p) { gx.FillPolygon(brush, p); AddPolygonF(p); }
		public void DrawPolygon(Pen pen, Point[] p) { gx.DrawPolygon(pen, p); AddPolygon(p); }
		public void DrawPolygon(Pen pen, PointF[] p) { gx.DrawPolygon(pen, p); AddPolygonF(p); }
		public void PaintEllipse(Brush brush, Pen pen, int x, int y, int w, int h) { gx.PaintEllipse(brush, pen, x, y, w, h); AddEllipse(x, y, w, h); }
		public void PaintEllipse(Brush brush, Pen pen, float x, float y, float w, float h) { gx.PaintEllipse(brush, pen, x, y, w, h); AddEllipse(x, y, w, h); }
		public void FillEllipse(Brush brush, int x, int y, int w, int h) { gx.FillEllipse(brush, x, y, w, h); AddEllipse(x, y, w, h); }
		public void FillEllipse(Brush brush, float x, float y, float w, float h) { gx.FillEllipse(brush, x, y, w, h); AddEllipse(x, y, w, h); }
		public void DrawEllipse(Pen pen, int x, int y, int w, int h) { gx.DrawEllipse(pen, x, y, w, h); AddEllipse(x, y, w, h); }
		public void DrawEllipse(Pen pen, float x, float y, float w, float h) { gx.DrawEllipse(pen, x, y, w, h); AddEllipse(x, y, w, h); }
		public void DrawArc(Pen pen, int x, int y, int w, int h, double startAngle, double sweepAngle) { gx.DrawArc(pen, x, y, w, h, startAngle, sweepAngle); }
		public void DrawArc(Pen pen, float x, float y, float w, float h, double startAngle, double sweepAngle) { gx.DrawArc(pen, x, y, w, h, startAngle, sweepAngle); }
		public void PaintPie(Brush brush, Pen pen, Rectangle r, double startAngle, double sweepAngle) { gx.PaintPie(brush, pen, r, startAngle, sweepAngle); AddPie(r, startAngle, sweepAngle); }
		public void FillPie(Brush brush, Rectangle r, double startAngle, double sweepAngle) { gx.FillPie(brush, r, startAngle, sweepAngle); AddPie(r, startAngle, sweepAngle); }
		public void PaintPath(Brush brush, Pen pen, GraphicsPath path) { gx.PaintPath(brush, pen, path); AddPath(path); }
		public void FillPath(Brush brush, GraphicsPath path) { gx.FillPath(brush, path); AddPath(path); }
		public void DrawPath(Pen pen, GraphicsPath path) { gx.DrawPath(pen, path); AddPath(path); }
		public void DrawCurve(Pen pen, Point[] pt, int nStart, int nCount, float f) { gx.DrawCurve(pen, pt, nStart, nCount, f); }

		private void AddEllipse(float x, float y, float w, float h)
		{
			// Circles become circle areas; other ellipses are approximated by a polygon.
			if ((int)w == (int)h)
			{
				AddCircle(x, y, w, h);
				return;
			}
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddEllipse(x, y, w, h);
				AddPath(path);
			}
		}

		private void AddPie(Rectangle r, double startAngle, double sweepAngle)
		{
			if (r.Width <= 0 || r.Height <= 0)
				return;
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddPie(r, (float)startAngle, (float)sweepAngle);
				AddPath(path);
			}
		}

		#endregion

		#region Text and images

		public float GetFontHeight(Font font) { return gx.GetFontHeight(font); }
		public SizeF MeasureString(string s, Font font, int maxWidth, bool useCharacterRanges) { return gx.MeasureString(s, font, maxWidth, useCharacterRanges); }
		public void DrawString(string s, Font font, Brush brush, RectangleF r, StringFormat format) { gx.DrawString(s, font, brush, r, format); AddRect(r.X, r.Y, r.Width, r.Height); }
		public void DrawString(string s, Font font, Brush brush, float x, float y, StringFormat format) { gx.DrawString(s, font, brush, x, y, format); AddText(s, font, x, y); }
		public void DrawString(string s, Font font, Brush brush, int x, int y, StringFormat format) { gx.DrawString(s, font, brush, x, y, format); AddText(s, font, x, y); }
		public void DrawStringAngle(string s, Font font, Brush brush, RectangleF rect, StringFormat format, float angle)
		{
			gx.DrawStringAngle(s, font, brush, rect, format, angle);
			RotateRect(rect, new PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f), angle);
		}
		public void DrawStringAngle(string s, Font font, Brush brush, RectangleF rect, StringFormat format, float angle, PointF ptCenter)
		{
			gx.DrawStringAngle(s, font, brush, rect, format, angle, ptCenter);
			RotateRect(rect, ptCenter, angle);
		}
		public void DrawStringAngle(string s, Font font, Brush brush, PointF p, StringFormat format, float angle)
		{
			gx.DrawStringAngle(s, font, brush, p, format, angle);
			SizeF size = gx.MeasureString(s, font, 0, false);
			RotateRect(new RectangleF(p, size), p, angle);
		}

		private void AddText(string s, Font font, float x, float y)
		{
			if (string.IsNullOrEmpty(s))
				return;
			SizeF size = gx.MeasureString(s, font, 0, false);
			AddRect(x, y, size.Width, size.Height);
		}

		public void DrawImage(Image image, float x, float y) { gx.DrawImage(image, x, y); AddRect(x, y, image.Width, image.Height); }
		public void DrawImage(Image image, int x, int y) { gx.DrawImage(image, x, y); AddRect(x, y, image.Width, image.Height); }
		public void DrawImage(Image image, RectangleF r) { gx.DrawImage(image, r); AddRect(r.X, r.Y, r.Width, r.Height); }
		public void DrawImage(Image image, float x, float y, RectangleF src) { gx.DrawImage(image, x, y, src); AddRect(x, y, src.Width, src.Height); }
		public void DrawImage(Image image, int x, int y, Rectangle src) { gx.DrawImage(image, x, y, src); AddRect(x, y, src.Width, src.Height); }
		public void DrawImage(Image image, Rectangle rTarget, int x, int y, int w, int h, GraphicsUnit graphicsUnit, ImageAttributes imgAttr) { gx.DrawImage(image, rTarget, x, y, w, h, graphicsUnit, imgAttr); AddRect(rTarget.X, rTarget.Y, rTarget.Width, rTarget.Height); }
		public void DrawImage(Image image, RectangleF rTarget, float x, float y, float w, float h, GraphicsUnit graphicsUnit, ImageAttributes imgAttr) { gx.DrawImage(image, rTarget, x, y, w, h, graphicsUnit, imgAttr); AddRect(rTarget.X, rTarget.Y, rTarget.Width, rTarget.Height); }
		public void DrawImage(Image image, RectangleF rTarget, float x, float y, float w, float h, GraphicsUnit graphicsUnit, ImageAttributes imgAttr, string imageUrl) { gx.DrawImage(image, rTarget, x, y, w, h, graphicsUnit, imgAttr, imageUrl); AddRect(rTarget.X, rTarget.Y, rTarget.Width, rTarget.Height); }
		public void DrawImage(Image image, RectangleF rTarget, float x, float y, float w, float h, GraphicsUnit graphicsUnit) { gx.DrawImage(image, rTarget, x, y, w, h, graphicsUnit); AddRect(rTarget.X, rTarget.Y, rTarget.Width, rTarget.Height); }

		#endregion

		#region State, passed on

		public Graphics Graphics
		{
			get { return gx.Graphics; }
			set { gx.Graphics = value; }
		}

		public void SetOrigin(int x, int y)
		{
			gx.SetOrigin(x, y);
			Origin = new Point(x, y);
		}

		/// <summary>
		/// Asks the map host for the hot spot of the command, which then owns the areas drawn over
		/// the bounds.
		/// </summary>
		public void RenderToolBarCommand(int commandId, ICommandContext context, Rectangle bounds)
		{
			gx.RenderToolBarCommand(commandId, context, bounds);
		}

		object IGraphicsEx.CurrentObject
		{
			get { return CurrentObject; }
			set
			{
				CurrentObject = value;
				gx.CurrentObject = value;
			}
		}

		IPaintDCHost IGraphicsEx.CurrentHost
		{
			get { return CurrentHost; }
			set
			{
				CurrentHost = value;
				gx.CurrentHost = value;
			}
		}

		public SmoothFlags Smooth { get { return gx.Smooth; } set { gx.Smooth = value; } }
		public GraphicsRegion Clip { get { return gx.Clip; } set { gx.Clip = value; } }
		public GraphicsRegion CreateRegion(RectangleF r) { return gx.CreateRegion(r); }
		public GraphicsRegion CreateRegion(GraphicsPath path) { return gx.CreateRegion(path); }
		public void MultiplyTransform(Matrix matrix, MatrixOrder matrixOrder) { gx.MultiplyTransform(matrix, matrixOrder); }
		public void RotateTransform(float angle, MatrixOrder matrixOrder) { gx.RotateTransform(angle, matrixOrder); }
		public void ScaleTransform(float sx, float sy, MatrixOrder matrixOrder) { gx.ScaleTransform(sx, sy, matrixOrder); }
		public void TranslateTransform(float dx, float dy, MatrixOrder matrixOrder) { gx.TranslateTransform(dx, dy, matrixOrder); }
		public void ResetTransform() { gx.ResetTransform(); }
		public Matrix Transform { get { return gx.Transform; } set { gx.Transform = value; } }
		public object Save() { return gx.Save(); }
		public void Restore(object state) { gx.Restore(state); }
		public void BeginPaint(IntPtr hwnd, Graphics g, Rectangle r, Rectangle rClip, GraphicsPaintFlags flags) { gx.BeginPaint(hwnd, g, r, rClip, flags); }
		public void EndPaint() { gx.EndPaint(); }
		public GraphicsCapabilities Capabilities { get { return gx.Capabilities; } }
		public void ChangeItem(GraphicsItem item, object value) { gx.ChangeItem(item, value); }
		public IGraphicsExImage BuildPainter(Size size) { return gx.BuildPainter(size); }
		public bool StartEffect(string effect) { return gx.StartEffect(effect); }
		public void EndEffect() { gx.EndEffect(); }
		public void ReleaseObject()
		{
			gx.ReleaseObject();
			CurrentObject = gx.CurrentObject;
		}
		public string ExtraClass { get { return gx.ExtraClass; } set { gx.ExtraClass = value; } }

		public void Dispose()
		{
		}

		#endregion
	}
}
