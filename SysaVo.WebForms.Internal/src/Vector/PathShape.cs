/*
 * A shape whose drawing is delegated to a Geometry assigned through SetValue. "Brush" is treated
 * as an alias for the base "Fill" property.
 */
using System.Drawing;

namespace SysaVo.WebForms.Internal.Vector
{
	class PathShape : Shape
	{
		Geometry geometry;

		public PathShape()
			: base(Shape.Flags.None)
		{
		}

		public Geometry GetGeometry()
		{
			return geometry;
		}

		/// <summary>
		/// Draws at full opacity, using one rectangle as both the layout and the arrange bounds,
		/// with a new paint info.
		/// </summary>
		public void DrawBounds(IGraphicsEx graphics, RectangleF bounds)
		{
			ShapePaintInfo paintInfo = new ShapePaintInfo();
			Draw(graphics, ref bounds, ref bounds, 1f, paintInfo);
		}

		public override bool ParseValue(string name, string value)
		{
			return base.ParseValue(name, value);
		}

		public override bool SetValue(string name, object value)
		{
			switch (name)
			{
				case "Geometry":
					geometry = (Geometry)value;
					return true;
				case "Brush":
					return base.SetValue("Fill", value);
				default:
					return base.SetValue(name, value);
			}
		}

		public override void Paint(IGraphicsEx graphics, ref RectangleF bounds, Brush brush, Pen pen, ShapePaintInfo paintInfo)
		{
			// Geometry must be set before painting.
			geometry.PaintGeometry(graphics, brush, pen);
		}
	}
}
