/*
 * Draws an ellipse annotation inside the normalized form of the rectangle it is given.
 */
using DravoTec.WinForms.Internal;
using System.Drawing;

namespace DravoTec.WinForms.Annotation
{
    /// <summary>
    /// Represents a basic annotation object: the circle.
    /// </summary>
    public sealed class AnnotationCircle : AnnotationObject
    {
        protected override void IntPaint(IGraphicsEx gx, bool hitTest, Rectangle r)
        {
            Rectangle bounds = this.NormalizeRectangle(r);
            // Fill comes before outline, so the outline is painted on top of the filled interior.
            gx.FillEllipse(this.FillBrush, bounds.X, bounds.Y, bounds.Width, bounds.Height);
            gx.DrawEllipse(this.OutlinePen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
        }
    }
}
