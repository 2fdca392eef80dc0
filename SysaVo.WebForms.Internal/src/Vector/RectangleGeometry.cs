/*
 * A rectangle geometry whose bounds come from the "Rect" text value and are painted with the
 * graphics rectangle call.
 */
using System.Drawing;

namespace SysaVo.WebForms.Internal.Vector
{
	class RectangleGeometry : Geometry, IXamlObject
	{
		RectangleF rect;

		internal override void PaintGeometry(IGraphicsEx graphics, Brush brush, Pen pen)
		{
			graphics.PaintRectangle(brush, pen, rect);
		}

		public override bool ParseValue(string name, string value)
		{
			switch (name)
			{
				// Only "Rect" is handled here. Other names fall back to the base parser.
				case "Rect":
					rect = VectorUtils.ParseRectangleF(value);
					break;
				default:
					return base.ParseValue(name, value);
			}
			return true;
		}

		bool IXamlObject.ParseValue(string name, string value)
		{
			return ((XamlObject)this).ParseValue(name, value);
		}
	}
}
