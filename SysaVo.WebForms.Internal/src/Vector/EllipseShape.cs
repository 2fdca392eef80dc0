/*
 * Paints an ellipse inscribed in the given rectangle, handing the fill brush and border pen
 * straight to the graphics target.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;

namespace SysaVo.WebForms.Internal.Vector
{
	// Ellipse
	internal sealed class EllipseShape : Shape
	{
		public EllipseShape()
			: base(Shape.Flags.None)
		{
		}

		public override void Paint(IGraphicsEx g, ref RectangleF r, Brush fill, Pen border, ShapePaintInfo root)
		{
			g.PaintEllipse(fill, border, r.X, r.Y, r.Width, r.Height);
		}
	}
}
