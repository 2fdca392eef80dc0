using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;

namespace SysaVo.WebForms.Internal
{
    /// <summary>
    /// GDI+ implementation of IGraphicsEx: every call paints through the wrapped Graphics. The
    /// Graphics is disposed with this object only when it is owned (the one-argument constructor
    /// owns it; pass false for a Graphics lent by a paint event).
    /// </summary>
    public class GraphicsEx : IGraphicsExImage, IDisposable
    {
        private Graphics graphics;
        private bool ownGraphics;
        private Bitmap image;
        private SmoothFlags smooth;
        private Stack<object> objects;
        private IPaintDCHost currentHost;
        private GraphicsRegion clip;
        private string extraClass;
        private Point origin;
        private Brush brushForPen;
        private OpacityMaskInfo opacityMask;
        private Bitmap maskLayer;
        private Graphics maskTarget;

        public GraphicsEx(Graphics g) : this(g, true)
        {
        }

        public GraphicsEx(Graphics g, bool ownGraphics)
        {
            this.graphics = g;
            this.ownGraphics = ownGraphics;
            this.objects = new Stack<object>();
            this.smooth = SmoothFlags.None;
        }

        /// <summary>
        /// A 32 bpp ARGB bitmap of the given size, cleared to transparent; SaveImage writes it.
        /// </summary>
        public static IGraphicsExImage CreateForImage(Size size)
        {
            Bitmap bitmap = new Bitmap(Math.Max(size.Width, 1), Math.Max(size.Height, 1), PixelFormat.Format32bppArgb);
            GraphicsEx gx = new GraphicsEx(Graphics.FromImage(bitmap), true);
            gx.image = bitmap;
            gx.graphics.Clear(Color.Transparent);
            return gx;
        }

        /// <summary>
        /// Paints into the caller's image, which stays the caller's to dispose.
        /// </summary>
        public static GraphicsEx FromImage(Image image)
        {
            return new GraphicsEx(Graphics.FromImage(image), true);
        }

        #region Nested types

        /// <summary>
        /// A linear gradient fixed between two points in the coordinates of the shape that
        /// created it. GDI+ cannot paint with it directly; the surface turns it into a
        /// LinearGradientBrush with the opacity applied to the blend.
        /// </summary>
        public sealed class FixedLinearBrush : Brush
        {
            private PointF start;
            private PointF end;
            private ColorBlend blend;
            private Matrix transform;
            private float opacity = 1f;

            public FixedLinearBrush(PointF start, PointF end, ColorBlend blend)
            {
                this.start = start;
                this.end = end;
                this.blend = blend;
            }

            public PointF Start { get { return start; } }
            public PointF End { get { return end; } }
            public ColorBlend Blend { get { return blend; } }

            public Matrix Transform
            {
                get { return transform; }
                set { transform = value; }
            }

            public float Opacity
            {
                get { return opacity; }
                set { opacity = value; }
            }

            public override object Clone()
            {
                FixedLinearBrush copy = new FixedLinearBrush(start, end, blend);
                copy.transform = transform;
                copy.opacity = opacity;
                return copy;
            }

            internal Brush CreateBrush()
            {
                Color[] colors = blend != null ? blend.Colors : new Color[] { Color.Black, Color.White };
                Color first = ApplyOpacity(colors[0]);
                Color last = ApplyOpacity(colors[colors.Length - 1]);
                if (start == end)
                    return new SolidBrush(first);

                LinearGradientBrush brush = new LinearGradientBrush(start, end, first, last);
                if (blend != null && colors.Length > 1)
                {
                    ColorBlend cb = new ColorBlend(colors.Length);
                    for (int i = 0; i < colors.Length; i++)
                        cb.Colors[i] = ApplyOpacity(colors[i]);
                    cb.Positions = (float[])blend.Positions.Clone();
                    brush.InterpolationColors = cb;
                }
                if (transform != null)
                    brush.Transform = transform;
                return brush;
            }

            private Color ApplyOpacity(Color c)
            {
                if (opacity >= 1f)
                    return c;
                return Color.FromArgb((int)(c.A * Math.Max(opacity, 0f)), c);
            }
        }

        /// <summary>
        /// Passed to ChangeItem(GraphicsItem.OpacityMask, ...): everything painted until the mask
        /// is cleared is multiplied by the alpha of Brush over Bounds.
        /// </summary>
        public sealed class OpacityMaskInfo
        {
            public Brush Brush;
            public Rectangle Bounds;
        }

        /// <summary>
        /// A clip region of the GDI+ surface.
        /// </summary>
        private sealed class GdiRegion : GraphicsRegion
        {
            internal Region region;

            internal GdiRegion(Region region)
            {
                this.region = region;
            }

            public override void Dispose()
            {
                if (region != null)
                {
                    region.Dispose();
                    region = null;
                }
            }
        }

        #endregion

        #region Helpers

        private Brush ResolveBrush(Brush brush, out bool dispose)
        {
            FixedLinearBrush fixedBrush = brush as FixedLinearBrush;
            dispose = fixedBrush != null;
            return fixedBrush != null ? fixedBrush.CreateBrush() : brush;
        }

        private Pen ResolvePen(Pen pen, out bool dispose)
        {
            dispose = false;
            if (brushForPen == null || pen == null)
                return pen;
            bool disposeBrush;
            Brush b = ResolveBrush(brushForPen, out disposeBrush);
            Pen copy = (Pen)pen.Clone();
            copy.Brush = b;
            if (disposeBrush)
                b.Dispose();
            dispose = true;
            return copy;
        }

        private void SetShapeSmoothing(SmoothFlags flag)
        {
            graphics.SmoothingMode = (smooth & flag) != 0 ? SmoothingMode.AntiAlias :
                ((smooth & SmoothFlags.SmoothDefault) != 0 ? SmoothingMode.Default : SmoothingMode.None);
        }

        private void ApplyTextSmoothing()
        {
            if ((smooth & SmoothFlags.TextAntiAlias) != 0)
                graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            else if ((smooth & SmoothFlags.TextRendering) != 0)
                graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            else if ((smooth & SmoothFlags.Text) != 0)
                graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            else if ((smooth & SmoothFlags.TextSystem) != 0)
                graphics.TextRenderingHint = TextRenderingHint.SystemDefault;
            else
                graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
        }

        private void FillShape(Brush brush, Action<Brush> fill)
        {
            if (brush == null)
                return;
            bool dispose;
            Brush b = ResolveBrush(brush, out dispose);
            SetShapeSmoothing(SmoothFlags.Fill);
            fill(b);
            if (dispose)
                b.Dispose();
        }

        private void DrawShape(Pen pen, Action<Pen> draw)
        {
            if (pen == null)
                return;
            bool dispose;
            Pen p = ResolvePen(pen, out dispose);
            SetShapeSmoothing(SmoothFlags.Border);
            draw(p);
            if (dispose)
                p.Dispose();
        }

        private static RectangleF RotatedLayout(RectangleF rect, float angle)
        {
            double radians = angle * Math.PI / 180.0;
            // Near 90 or 270 degrees the text runs along the rectangle's height.
            if (Math.Abs(Math.Sin(radians)) > Math.Abs(Math.Cos(radians)))
                return new RectangleF(-rect.Height / 2f, -rect.Width / 2f, rect.Height, rect.Width);
            return new RectangleF(-rect.Width / 2f, -rect.Height / 2f, rect.Width, rect.Height);
        }

        #endregion

        #region IGraphicsEx: lines, rectangles, polygons

        public Graphics Graphics
        {
            get { return graphics; }
            set { graphics = value; }
        }

        public void DrawLine(Pen pen, int x, int y, int x2, int y2)
        {
            DrawShape(pen, p => graphics.DrawLine(p, x, y, x2, y2));
        }

        public void DrawLine(Pen pen, float x, float y, float x2, float y2)
        {
            DrawShape(pen, p => graphics.DrawLine(p, x, y, x2, y2));
        }

        public void DrawPolyLine(Pen pen, Point[] points)
        {
            if (points == null || points.Length < 2)
                return;
            DrawShape(pen, p => graphics.DrawLines(p, points));
        }

        public void PaintRectangle(Brush brush, Pen pen, Rectangle r)
        {
            PaintRectangle(brush, pen, (float)r.X, (float)r.Y, (float)r.Width, (float)r.Height);
        }

        public void PaintRectangle(Brush brush, Pen pen, RectangleF r)
        {
            PaintRectangle(brush, pen, r.X, r.Y, r.Width, r.Height);
        }

        public void PaintRectangle(Brush brush, Pen pen, int x, int y, int w, int h)
        {
            PaintRectangle(brush, pen, (float)x, (float)y, (float)w, (float)h);
        }

        public void PaintRectangle(Brush brush, Pen pen, float x, float y, float w, float h)
        {
            FillRectangle(brush, x, y, w, h);
            DrawRectangle(pen, x, y, w, h);
        }

        public void PaintRectangles(Brush brush, Pen pen, Rectangle[] r)
        {
            if (r == null || r.Length == 0)
                return;
            FillRectangles(brush, r);
            DrawShape(pen, p => graphics.DrawRectangles(p, r));
        }

        public void FillRectangle(Brush brush, Rectangle r)
        {
            FillShape(brush, b => graphics.FillRectangle(b, r));
        }

        public void FillRectangle(Brush brush, RectangleF r)
        {
            FillShape(brush, b => graphics.FillRectangle(b, r));
        }

        public void FillRectangle(Brush brush, int x, int y, int w, int h)
        {
            FillShape(brush, b => graphics.FillRectangle(b, x, y, w, h));
        }

        public void FillRectangle(Brush brush, float x, float y, float w, float h)
        {
            FillShape(brush, b => graphics.FillRectangle(b, x, y, w, h));
        }

        public void FillRectangles(Brush brush, Rectangle[] r)
        {
            if (r == null || r.Length == 0)
                return;
            FillShape(brush, b => graphics.FillRectangles(b, r));
        }

        public void DrawRectangle(Pen pen, Rectangle r)
        {
            DrawShape(pen, p => graphics.DrawRectangle(p, r));
        }

        public void DrawRectangle(Pen pen, int x, int y, int w, int h)
        {
            DrawShape(pen, p => graphics.DrawRectangle(p, x, y, w, h));
        }

        public void DrawRectangle(Pen pen, float x, float y, float w, float h)
        {
            DrawShape(pen, p => graphics.DrawRectangle(p, x, y, w, h));
        }

        public void PaintPolygon(Brush brush, Pen pen, PointF[] p)
        {
            FillPolygon(brush, p);
            DrawPolygon(pen, p);
        }

        public void PaintPolygon(Brush brush, Pen pen, Point[] p)
        {
            FillPolygon(brush, p);
            DrawPolygon(pen, p);
        }

        public void DrawPolygonBorder(Pen pen, Point[] p)
        {
            DrawPolygon(pen, p);
        }

        public void FillPolygon(Brush brush, Point[] p)
        {
            if (p == null || p.Length < 3)
                return;
            FillShape(brush, b => graphics.FillPolygon(b, p));
        }

        public void FillPolygon(Brush brush, PointF[] p)
        {
            if (p == null || p.Length < 3)
                return;
            FillShape(brush, b => graphics.FillPolygon(b, p));
        }

        public void DrawPolygon(Pen pen, Point[] p)
        {
            if (p == null || p.Length < 2)
                return;
            DrawShape(pen, x => graphics.DrawPolygon(x, p));
        }

        public void DrawPolygon(Pen pen, PointF[] p)
        {
            if (p == null || p.Length < 2)
                return;
            DrawShape(pen, x => graphics.DrawPolygon(x, p));
        }

        #endregion

        #region IGraphicsEx: ellipses, arcs, paths, curves

        public void PaintEllipse(Brush brush, Pen pen, int x, int y, int w, int h)
        {
            FillEllipse(brush, x, y, w, h);
            DrawEllipse(pen, x, y, w, h);
        }

        public void PaintEllipse(Brush brush, Pen pen, float x, float y, float w, float h)
        {
            FillEllipse(brush, x, y, w, h);
            DrawEllipse(pen, x, y, w, h);
        }

        public void FillEllipse(Brush brush, int x, int y, int w, int h)
        {
            FillShape(brush, b => graphics.FillEllipse(b, x, y, w, h));
        }

        public void FillEllipse(Brush brush, float x, float y, float w, float h)
        {
            FillShape(brush, b => graphics.FillEllipse(b, x, y, w, h));
        }

        public void DrawEllipse(Pen pen, int x, int y, int w, int h)
        {
            DrawShape(pen, p => graphics.DrawEllipse(p, x, y, w, h));
        }

        public void DrawEllipse(Pen pen, float x, float y, float w, float h)
        {
            DrawShape(pen, p => graphics.DrawEllipse(p, x, y, w, h));
        }

        public void DrawArc(Pen pen, int x, int y, int w, int h, double startAngle, double sweepAngle)
        {
            if (w <= 0 || h <= 0)
                return;
            DrawShape(pen, p => graphics.DrawArc(p, x, y, w, h, (float)startAngle, (float)sweepAngle));
        }

        public void DrawArc(Pen pen, float x, float y, float w, float h, double startAngle, double sweepAngle)
        {
            if (w <= 0 || h <= 0)
                return;
            DrawShape(pen, p => graphics.DrawArc(p, x, y, w, h, (float)startAngle, (float)sweepAngle));
        }

        public void PaintPie(Brush brush, Pen pen, Rectangle r, double startAngle, double sweepAngle)
        {
            FillPie(brush, r, startAngle, sweepAngle);
            if (r.Width > 0 && r.Height > 0)
                DrawShape(pen, p => graphics.DrawPie(p, r, (float)startAngle, (float)sweepAngle));
        }

        public void FillPie(Brush brush, Rectangle r, double startAngle, double sweepAngle)
        {
            if (r.Width <= 0 || r.Height <= 0)
                return;
            FillShape(brush, b => graphics.FillPie(b, r, (float)startAngle, (float)sweepAngle));
        }

        public void PaintPath(Brush brush, Pen pen, GraphicsPath path)
        {
            FillPath(brush, path);
            DrawPath(pen, path);
        }

        public void FillPath(Brush brush, GraphicsPath path)
        {
            if (path == null)
                return;
            FillShape(brush, b => graphics.FillPath(b, path));
        }

        public void DrawPath(Pen pen, GraphicsPath path)
        {
            if (path == null)
                return;
            DrawShape(pen, p => graphics.DrawPath(p, path));
        }

        public void DrawCurve(Pen pen, Point[] pt, int nStart, int nCount, float f)
        {
            if (pt == null || nCount < 1)
                return;
            DrawShape(pen, p => graphics.DrawCurve(p, pt, nStart, nCount, f));
        }

        #endregion

        #region IGraphicsEx: text

        public float GetFontHeight(Font font)
        {
            return font.GetHeight(graphics);
        }

        public SizeF MeasureString(string s, Font font, int maxWidth, bool useCharacterRanges)
        {
            if (string.IsNullOrEmpty(s))
                return SizeF.Empty;
            ApplyTextSmoothing();
            if (!useCharacterRanges)
                return maxWidth > 0 ? graphics.MeasureString(s, font, maxWidth) : graphics.MeasureString(s, font);

            using (StringFormat sf = new StringFormat(StringFormat.GenericTypographic))
            {
                sf.SetMeasurableCharacterRanges(new CharacterRange[] { new CharacterRange(0, s.Length) });
                RectangleF layout = new RectangleF(0f, 0f, maxWidth > 0 ? maxWidth : 100000f, 100000f);
                Region[] regions = graphics.MeasureCharacterRanges(s, font, layout, sf);
                RectangleF bounds = regions[0].GetBounds(graphics);
                regions[0].Dispose();
                return new SizeF(bounds.Right, bounds.Bottom);
            }
        }

        public void DrawString(string s, Font font, Brush brush, RectangleF r, StringFormat format)
        {
            if (string.IsNullOrEmpty(s))
                return;
            ApplyTextSmoothing();
            FillShape(brush, b => graphics.DrawString(s, font, b, r, format));
        }

        public void DrawString(string s, Font font, Brush brush, float x, float y, StringFormat format)
        {
            if (string.IsNullOrEmpty(s))
                return;
            ApplyTextSmoothing();
            FillShape(brush, b => graphics.DrawString(s, font, b, x, y, format));
        }

        public void DrawString(string s, Font font, Brush brush, int x, int y, StringFormat format)
        {
            DrawString(s, font, brush, (float)x, (float)y, format);
        }

        public void DrawStringAngle(string s, Font font, Brush brush, RectangleF rect, StringFormat format, float angle)
        {
            if (angle == 0f)
            {
                DrawString(s, font, brush, rect, format);
                return;
            }
            // Turns the text about the centre of the rectangle.
            GraphicsState state = graphics.Save();
            graphics.TranslateTransform(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f);
            graphics.RotateTransform(angle);
            DrawString(s, font, brush, RotatedLayout(rect, angle), format);
            graphics.Restore(state);
        }

        public void DrawStringAngle(string s, Font font, Brush brush, RectangleF rect, StringFormat format, float angle, PointF ptCenter)
        {
            GraphicsState state = graphics.Save();
            graphics.TranslateTransform(ptCenter.X, ptCenter.Y);
            graphics.RotateTransform(angle);
            graphics.TranslateTransform(-ptCenter.X, -ptCenter.Y);
            DrawString(s, font, brush, rect, format);
            graphics.Restore(state);
        }

        public void DrawStringAngle(string s, Font font, Brush brush, PointF p, StringFormat format, float angle)
        {
            GraphicsState state = graphics.Save();
            graphics.TranslateTransform(p.X, p.Y);
            graphics.RotateTransform(angle);
            DrawString(s, font, brush, 0f, 0f, format);
            graphics.Restore(state);
        }

        #endregion

        #region IGraphicsEx: images

        public void DrawImage(Image image, float x, float y)
        {
            graphics.DrawImage(image, x, y, image.Width, image.Height);
        }

        public void DrawImage(Image image, int x, int y)
        {
            graphics.DrawImage(image, x, y, image.Width, image.Height);
        }

        public void DrawImage(Image image, RectangleF r)
        {
            graphics.DrawImage(image, r);
        }

        public void DrawImage(Image image, float x, float y, RectangleF src)
        {
            graphics.DrawImage(image, x, y, src, GraphicsUnit.Pixel);
        }

        public void DrawImage(Image image, int x, int y, Rectangle src)
        {
            graphics.DrawImage(image, x, y, src, GraphicsUnit.Pixel);
        }

        public void DrawImage(Image image, Rectangle rTarget, int x, int y, int w, int h, GraphicsUnit graphicsUnit, ImageAttributes imgAttr)
        {
            graphics.DrawImage(image, rTarget, x, y, w, h, graphicsUnit, imgAttr != null ? imgAttr.Attributes : null);
        }

        public void DrawImage(Image image, RectangleF rTarget, float x, float y, float w, float h, GraphicsUnit graphicsUnit, ImageAttributes imgAttr)
        {
            graphics.DrawImage(image, Rectangle.Round(rTarget), x, y, w, h, graphicsUnit, imgAttr != null ? imgAttr.Attributes : null);
        }

        public void DrawImage(Image image, RectangleF rTarget, float x, float y, float w, float h, GraphicsUnit graphicsUnit, ImageAttributes imgAttr, string imageUrl)
        {
            DrawImage(image, rTarget, x, y, w, h, graphicsUnit, imgAttr);
        }

        public void DrawImage(Image image, RectangleF rTarget, float x, float y, float w, float h, GraphicsUnit graphicsUnit)
        {
            graphics.DrawImage(image, rTarget, new RectangleF(x, y, w, h), graphicsUnit);
        }

        #endregion

        #region IGraphicsEx: state

        public void SetOrigin(int x, int y)
        {
            graphics.TranslateTransform(x - origin.X, y - origin.Y, MatrixOrder.Append);
            origin = new Point(x, y);
        }

        public void RenderToolBarCommand(int commandId, ICommandContext context, Rectangle bounds)
        {
            // A bitmap has no interactive regions; only map and vector writers record commands.
        }

        public SmoothFlags Smooth
        {
            get { return smooth; }
            set
            {
                smooth = value;
                if (graphics == null)
                    return;
                graphics.PixelOffsetMode = (value & SmoothFlags.PixelOffset) != 0 ? PixelOffsetMode.Half : PixelOffsetMode.Default;
                ApplyTextSmoothing();
            }
        }

        public object CurrentObject
        {
            get { return objects.Count > 0 ? objects.Peek() : null; }
            set
            {
                // A null ends the current object; anything else is pushed for ReleaseObject.
                if (value == null)
                    objects.Clear();
                else
                    objects.Push(value);
            }
        }

        public void ReleaseObject()
        {
            if (objects.Count > 0)
                objects.Pop();
        }

        public IPaintDCHost CurrentHost
        {
            get { return currentHost; }
            set { currentHost = value; }
        }

        public GraphicsRegion Clip
        {
            get { return clip; }
            set
            {
                clip = value;
                GdiRegion gdi = value as GdiRegion;
                if (gdi != null && gdi.region != null)
                    graphics.Clip = gdi.region;
                else
                    graphics.ResetClip();
            }
        }

        public GraphicsRegion CreateRegion(RectangleF r)
        {
            return new GdiRegion(new Region(r));
        }

        public GraphicsRegion CreateRegion(GraphicsPath path)
        {
            return new GdiRegion(new Region(path));
        }

        public void MultiplyTransform(Matrix matrix, MatrixOrder matrixOrder)
        {
            graphics.MultiplyTransform(matrix, matrixOrder);
        }

        public void RotateTransform(float angle, MatrixOrder matrixOrder)
        {
            graphics.RotateTransform(angle, matrixOrder);
        }

        public void ScaleTransform(float sx, float sy, MatrixOrder matrixOrder)
        {
            graphics.ScaleTransform(sx, sy, matrixOrder);
        }

        public void TranslateTransform(float dx, float dy, MatrixOrder matrixOrder)
        {
            graphics.TranslateTransform(dx, dy, matrixOrder);
        }

        public void ResetTransform()
        {
            graphics.ResetTransform();
            origin = Point.Empty;
        }

        public Matrix Transform
        {
            get { return graphics.Transform; }
            set { graphics.Transform = value; }
        }

        public object Save()
        {
            return graphics.Save();
        }

        public void Restore(object state)
        {
            graphics.Restore((GraphicsState)state);
        }

        public void BeginPaint(IntPtr hwnd, Graphics g, Rectangle r, Rectangle rClip, GraphicsPaintFlags flags)
        {
            if (g != null)
                graphics = g;
            if (!rClip.IsEmpty)
                graphics.SetClip(rClip);
            Smooth = smooth;
        }

        public void EndPaint()
        {
            ChangeItem(GraphicsItem.OpacityMask, null);
            graphics.ResetClip();
            clip = null;
        }

        public GraphicsCapabilities Capabilities
        {
            get { return GraphicsCapabilities.FixedBrushes; }
        }

        public void ChangeItem(GraphicsItem item, object value)
        {
            switch (item)
            {
                case GraphicsItem.BrushForPen:
                    brushForPen = value as Brush;
                    break;
                case GraphicsItem.OpacityMask:
                    if (opacityMask != null)
                        ApplyOpacityMask();
                    opacityMask = value as OpacityMaskInfo;
                    if (opacityMask != null && opacityMask.Brush != null && opacityMask.Bounds.Width > 0 && opacityMask.Bounds.Height > 0)
                        StartOpacityMask();
                    else
                        opacityMask = null;
                    break;
            }
        }

        /// <summary>
        /// Painting is redirected into a layer the size of the mask bounds, with the same
        /// transform, until the mask is cleared.
        /// </summary>
        private void StartOpacityMask()
        {
            Rectangle b = opacityMask.Bounds;
            maskLayer = new Bitmap(b.Width, b.Height, PixelFormat.Format32bppArgb);
            Graphics layer = Graphics.FromImage(maskLayer);
            layer.Clear(Color.Transparent);
            Matrix m = graphics.Transform;
            m.Translate(-b.X, -b.Y, MatrixOrder.Append);
            layer.Transform = m;
            m.Dispose();
            layer.SmoothingMode = graphics.SmoothingMode;
            layer.TextRenderingHint = graphics.TextRenderingHint;
            maskTarget = graphics;
            graphics = layer;
        }

        /// <summary>
        /// Multiplies the alpha of the layer by the alpha of the mask brush and puts the layer
        /// back on the real surface.
        /// </summary>
        private void ApplyOpacityMask()
        {
            if (maskTarget == null)
                return;
            Graphics layer = graphics;
            graphics = maskTarget;
            maskTarget = null;
            layer.Dispose();

            Rectangle b = opacityMask.Bounds;
            using (Bitmap mask = new Bitmap(b.Width, b.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics mg = Graphics.FromImage(mask))
                {
                    mg.Clear(Color.Transparent);
                    mg.TranslateTransform(-b.X, -b.Y);
                    bool dispose;
                    Brush mb = ResolveBrush(opacityMask.Brush, out dispose);
                    mg.FillRectangle(mb, b);
                    if (dispose)
                        mb.Dispose();
                }
                Rectangle all = new Rectangle(0, 0, b.Width, b.Height);
                BitmapData ld = maskLayer.LockBits(all, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                BitmapData md = mask.LockBits(all, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                byte[] lp = new byte[ld.Stride * b.Height];
                byte[] mp = new byte[md.Stride * b.Height];
                System.Runtime.InteropServices.Marshal.Copy(ld.Scan0, lp, 0, lp.Length);
                System.Runtime.InteropServices.Marshal.Copy(md.Scan0, mp, 0, mp.Length);
                for (int y = 0; y < b.Height; y++)
                {
                    for (int x = 0; x < b.Width; x++)
                    {
                        int i = y * ld.Stride + x * 4 + 3;
                        lp[i] = (byte)(lp[i] * mp[y * md.Stride + x * 4 + 3] / 255);
                    }
                }
                System.Runtime.InteropServices.Marshal.Copy(lp, 0, ld.Scan0, lp.Length);
                maskLayer.UnlockBits(ld);
                mask.UnlockBits(md);
            }

            GraphicsState state = graphics.Save();
            graphics.ResetTransform();
            graphics.DrawImage(maskLayer, b.X, b.Y, b.Width, b.Height);
            graphics.Restore(state);
            maskLayer.Dispose();
            maskLayer = null;
        }

        public IGraphicsExImage BuildPainter(Size size)
        {
            return CreateForImage(size);
        }

        public bool StartEffect(string effect)
        {
            return false;
        }

        public void EndEffect()
        {
        }

        public string ExtraClass
        {
            get { return extraClass; }
            set { extraClass = value; }
        }

        #endregion

        #region IGraphicsExImage

        public void SaveImage(Stream stream, ImageFormat format)
        {
            graphics.Flush();
            image.Save(stream, format);
        }

        public void SaveImage(Stream stream, ImageCodecInfo encoder, EncoderParameters encoderParameters)
        {
            graphics.Flush();
            if (encoder == null)
                image.Save(stream, ImageFormat.Png);
            else
                image.Save(stream, encoder, encoderParameters);
        }

        #endregion

        public void Dispose()
        {
            if (opacityMask != null)
                ChangeItem(GraphicsItem.OpacityMask, null);
            if (graphics != null && ownGraphics)
                graphics.Dispose();
            graphics = null;
            if (image != null)
            {
                image.Dispose();
                image = null;
            }
        }
    }
}
