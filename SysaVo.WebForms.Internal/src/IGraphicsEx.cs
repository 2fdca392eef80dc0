/*
 * The drawing surface the renderer paints through: a wrapper over a GDI+ Graphics. Paint calls
 * fill with a brush and outline with a pen in one step, and GDI+-style Fill and Draw calls do each
 * half alone. It also covers text, images, clipping regions and transforms. Save returns a state
 * object that Restore takes back, and BeginPaint and EndPaint bracket a paint pass. BuildPainter
 * gives an off-screen surface that is itself a full IGraphicsEx and can also write its picture to
 * a stream.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace SysaVo.WebForms.Internal
{
    /// <summary>
    /// Disposable, so each instance should be disposed once painting through it is done.
    /// </summary>
    public interface IGraphicsEx : IDisposable
    {
        /// <summary>
        /// Settable, so one wrapper can be pointed at another Graphics.
        /// </summary>
        Graphics Graphics { get; set; }

        void DrawLine(Pen pen, int x, int y, int x2, int y2);
        void DrawLine(Pen pen, float x, float y, float x2, float y2);
        void DrawPolyLine(Pen pen, Point[] points);
        /// <summary>
        /// Fills the shape with brush and outlines it with pen in a single call.
        /// </summary>
        void PaintRectangle(Brush brush, Pen pen, Rectangle r);
        void PaintRectangle(Brush brush, Pen pen, RectangleF r);
        void PaintRectangle(Brush brush, Pen pen, int x, int y, int w, int h);
        void PaintRectangle(Brush brush, Pen pen, float x, float y, float w, float h);
        void PaintRectangles(Brush brush, Pen pen, Rectangle[] r);
        float GetFontHeight(Font font);
        /// <summary>
        /// Returns the size the text needs when laid out within maxWidth.
        /// </summary>
        SizeF MeasureString(string s, Font font, int maxWidth, bool useCharacterRanges);
        void DrawString(string s, Font font, Brush brush, RectangleF r, StringFormat format);
        void DrawString(string s, Font font, Brush brush, float x, float y, StringFormat format);
        void DrawString(string s, Font font, Brush brush, int x, int y, StringFormat format);
        /// <summary>
        /// The angle overloads rotate the text by angle, and the ptCenter overload names the point
        /// it turns around.
        /// </summary>
        void DrawStringAngle(string s,	Font font, Brush brush,	RectangleF rect, StringFormat format, float angle);
        void DrawStringAngle(string s,	Font font, Brush brush,	RectangleF rect, StringFormat format, float angle,	PointF ptCenter);
        void DrawStringAngle(string s,	Font font, Brush brush,	PointF p, StringFormat format, float angle);
        void PaintPolygon(Brush brush, Pen pen, PointF[] p);
        void PaintPolygon(Brush brush, Pen pen, Point[] p);
        void DrawPolygonBorder(Pen pen, Point[] p);
        void PaintEllipse(Brush brush, Pen pen, int x, int y, int w, int h);
        void PaintEllipse(Brush brush, Pen pen, float x, float y, float w, float h);
        /// <summary>
        /// The start and sweep angles are doubles, while Graphics.DrawArc takes floats.
        /// </summary>
        void DrawArc(Pen pen, int x, int y, int w, int h, double startAngle, double sweepAngle);
        void DrawArc(Pen pen, float x, float y, float w, float h, double startAngle, double sweepAngle);
        void DrawImage(Image image, float x, float y);
        void DrawImage(Image image, int x, int y);
        void DrawImage(Image image, RectangleF r);
        /// <summary>
        /// src selects the part of the image to copy to x, y.
        /// </summary>
        void DrawImage(Image image, float x, float y, RectangleF src);
        void DrawImage(Image image, int x, int y, Rectangle src);
        /// <summary>
        /// Copies the x, y, w, h part of the image, measured in graphicsUnit, into rTarget,
        /// applying imgAttr.
        /// </summary>
        void DrawImage(Image image, Rectangle rTarget, int x, int y, int w, int h, GraphicsUnit graphicsUnit, ImageAttributes imgAttr);
        void DrawImage(Image image, RectangleF rTarget, float x, float y, float w, float h, GraphicsUnit graphicsUnit, ImageAttributes imgAttr);
        void DrawImage(Image image, RectangleF rTarget, float x, float y, float w, float h, GraphicsUnit graphicsUnit, ImageAttributes imgAttr, string imageUrl);
        void DrawImage(Image image, RectangleF rTarget, float x, float y, float w, float h, GraphicsUnit graphicsUnit);
        void PaintPie(Brush brush, Pen pen, Rectangle r, double startAngle, double sweepAngle);
        void PaintPath(Brush brush, Pen pen, GraphicsPath path);
        /// <summary>
        /// As in Graphics.DrawCurve: draws nCount segments starting at point index nStart, with f
        /// as the curve tension.
        /// </summary>
        void DrawCurve(Pen pen, Point[] pt, int nStart, int nCount, float f);
        /// <summary>
        /// GDI+-style single-purpose calls: Fill* paints only the interior, Draw* only the
        /// outline, with the same geometry as the Paint* calls given a null pen or brush.
        /// </summary>
        void FillRectangle(Brush brush, Rectangle r);
        void FillRectangle(Brush brush, RectangleF r);
        void FillRectangle(Brush brush, int x, int y, int w, int h);
        void FillRectangle(Brush brush, float x, float y, float w, float h);
        void FillRectangles(Brush brush, Rectangle[] r);
        void DrawRectangle(Pen pen, Rectangle r);
        void DrawRectangle(Pen pen, int x, int y, int w, int h);
        void DrawRectangle(Pen pen, float x, float y, float w, float h);
        void FillPolygon(Brush brush, Point[] p);
        void FillPolygon(Brush brush, PointF[] p);
        void DrawPolygon(Pen pen, Point[] p);
        void DrawPolygon(Pen pen, PointF[] p);
        void FillPath(Brush brush, GraphicsPath path);
        void DrawPath(Pen pen, GraphicsPath path);
        void FillEllipse(Brush brush, int x, int y, int w, int h);
        void FillEllipse(Brush brush, float x, float y, float w, float h);
        void DrawEllipse(Pen pen, int x, int y, int w, int h);
        void DrawEllipse(Pen pen, float x, float y, float w, float h);
        void FillPie(Brush brush, Rectangle r, double startAngle, double sweepAngle);
        /// <summary>
        /// Moves the drawing origin to x, y.
        /// </summary>
        void SetOrigin(int x, int y);
        /// <summary>
        /// Lets the surface draw a toolbar command inside bounds for the given context.
        /// </summary>
        void RenderToolBarCommand(int commandId, ICommandContext context, Rectangle bounds);

        /// <summary>
        /// Smoothing choices, held as SmoothFlags bits.
        /// </summary>
        SmoothFlags Smooth { get; set; }
        object CurrentObject { get; set; }
        /// <summary>
        /// An IPaintDCHost, whose BuildHotSpot turns a context object into a hot spot.
        /// </summary>
        IPaintDCHost CurrentHost { get; set; }
        /// <summary>
        /// Regions for Clip come from CreateRegion, either from a rectangle or from a path.
        /// </summary>
        GraphicsRegion Clip { get; set; }

        GraphicsRegion CreateRegion(RectangleF r);
        GraphicsRegion CreateRegion(GraphicsPath path);

        /// <summary>
        /// As in GDI+, MatrixOrder.Prepend applies the new step before the existing transform, and
        /// Append applies it after.
        /// </summary>
        void MultiplyTransform(Matrix matrix, MatrixOrder matrixOrder);
        void RotateTransform(float angle, MatrixOrder matrixOrder);
        void ScaleTransform(float sx, float sy, MatrixOrder matrixOrder);
        void TranslateTransform(float dx, float dy, MatrixOrder matrixOrder);
        void ResetTransform();
        Matrix Transform { get; set; }

        /// <summary>
        /// Returns an opaque state token; pass that same object back to Restore.
        /// </summary>
        object Save();
        void Restore(object state);
        /// <summary>
        /// Starts a paint pass for a window handle and Graphics, with paint and clip rectangles;
        /// EndPaint closes it.
        /// </summary>
        void BeginPaint(IntPtr hwnd, Graphics g, Rectangle r, Rectangle rClip, GraphicsPaintFlags flags);
        void EndPaint();

        //GraphicsCapabilities is an enum with flags identifying the eventual capabilities of
        //the current IGraphicsEx implementation.
        GraphicsCapabilities Capabilities { get; }

        //The GraphicsItem enum lists the different items that can be changed globally, for a specific IGraphicsEx instance.
        void ChangeItem(GraphicsItem item, object value);

        //An IGraphicsEx implementation will be able to create an image painter
        //useful to create compound drawings that can be saved as images or rendered
        //once to another IGraphicsEx instance.
        IGraphicsExImage BuildPainter(Size size);

        bool StartEffect(string effect);
        void EndEffect();

        void ReleaseObject(); //forces releasing / detaching of managed objects...

        string ExtraClass {get;set;}
    }

    /// <summary>
    /// Off-screen surface returned by BuildPainter; after painting, SaveImage writes the result to
    /// a stream.
    /// </summary>
    public interface IGraphicsExImage : IGraphicsEx
    {
        /// <summary>
        /// Saves in the given format with default settings. The next overload lets the caller pick
        /// the encoder and its parameters.
        /// </summary>
        void SaveImage(Stream stream, ImageFormat format);
        void SaveImage(Stream stream, ImageCodecInfo encoder, EncoderParameters encoderParameters);
    }

}
