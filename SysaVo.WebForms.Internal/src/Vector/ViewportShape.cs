using System;
using System.Drawing;

namespace SysaVo.WebForms.Internal.Vector
{
    /// <summary>
    /// Implements <c>ViewBox</c> element.
    /// </summary>
    internal class ViewportShape : Shape
    {
        //	Contained shape
        Shape m_child;

        //	Size of the viewport
        SizeF m_viewport;

        /// <summary>
        /// Initializes new instance of <c>ViewportShape</c>.
        /// </summary>
        public ViewportShape() : base(Flags.None)
        {
        }

        /// <summary>
        /// Called when child object is encountered while parsing the XAML.
        /// </summary>
        /// <param name="obj">Child XAML object.</param>
        /// <returns>Returns <c>true</c> if object was handled, <c>false</c> otherwise.</returns>
        public override bool AddChild(object obj)
        {
            // A second child replaces the first; only the last one added is kept and drawn. A
            // non-Shape object makes the cast throw instead of returning false.
            m_child = (Shape)(Shape)(obj);
            return true;
        }

        /// <summary>
        /// Called when property setter with constant string value encountered while parsing the XAML.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="value">String value.</param>
        /// <returns>Returns <c>true</c> if object was handled, <c>false</c> otherwise.</returns>
        public override bool ParseValue(string name, string value)
        {
            switch(name)
            {
                case "VW":
                case "ViewWidth": m_viewport.Width = VectorUtils.ParseFloat(value); return true;
                case "VH":
                case "ViewHeight": m_viewport.Height = VectorUtils.ParseFloat(value); return true;
                default: return base.ParseValue(name, value);
            } //	End switch
        } //	ParseValue

        /// <summary>
        /// Does the actual drawing.
        /// </summary>
        /// <param name="graphics">Wrapper around GDI+'s <c>Graphics</c> object.</param>
        /// <param name="clientRectangle">Total area allocated by parent shape.</param>
        /// <param name="actualBounds">Area into which the child is scaled.</param>
        /// <param name="phase">Drawing phase.</param>
        /// <param name="paint_info">Specifies drawing information and/ pr contextual data for a data template being displayed.</param>
        public override void Draw(IGraphicsEx graphics, ref RectangleF clientRectangle,
            ref RectangleF actualBounds, float phase, ShapePaintInfo paint_info)
        {
            // Do not display anything if child is NULL
            if(m_child != null)
            {
                // Use the viewport when specified, otherwise the child's own bounds
                RectangleF viewBox;
                // Only the width decides; a zero width with a nonzero height still falls back to
                // the child's own bounds.
                if(m_viewport.Width != 0)
                {
                    viewBox = new RectangleF(0, 0, m_viewport.Width, m_viewport.Height);
                } //	End if
                else
                {
                    viewBox = m_child.Bounds(ref actualBounds);
                } //	End else

                // Determine the scale
                RectangleF viewBoxSize = viewBox;
                // Margins widen the scaled area, so the child plus its margins fill the caller
                // region. Example: 100 wide view, margins 10 and 10, region 240 wide gives sx = 2.
                viewBoxSize.Width += m_child.m_margins.X + m_child.m_margins.Width;
                viewBoxSize.Height += m_child.m_margins.Y + m_child.m_margins.Height;

                // Scale the child element
                var oldTransform = graphics.Transform;

                // A zero-sized view box with no margins divides by zero and yields infinity or NaN
                // scales.
                float sx = actualBounds.Width / viewBoxSize.Width;
                float sy = actualBounds.Height / viewBoxSize.Height;

                // Shift the child by its scaled left and top margins
                if(m_child.m_margins.X != 0 || m_child.m_margins.Y != 0)
                {
                    // Appended, so this shift is in the outer coordinate space and takes effect
                    // after the later prepended translate and scale.
                    graphics.TranslateTransform(m_child.m_margins.X * sx, m_child.m_margins.Y * sy, System.Drawing.Drawing2D.MatrixOrder.Append);
                } //	End if

                // Change transformation so that upper left corner of the caller region is location 0,0 for child's local coordinate system
                graphics.TranslateTransform(actualBounds.Left, actualBounds.Top, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                // Scale the child element
                graphics.ScaleTransform(sx, sy, System.Drawing.Drawing2D.MatrixOrder.Prepend);

                // The child gets the view box in its own unscaled coordinates, margins included,
                // as both client and actual area.
                RectangleF rect = viewBoxSize;

                // Draw child shape
                m_child.Draw(graphics, ref rect, ref rect, phase, paint_info);

                // Restore original transformation
                graphics.Transform = oldTransform;
            } //	End if
        } //	Draw
    } //	End of class ViewportShape

} //	End of namespace SysaVo.WebForms.Internal.Vector
