/*
 * Combines several geometries and paints each of them, in the order they were added, with the same
 * brush and pen.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SysaVo.WebForms.Internal.Vector
{
	class GeometryGroup : Geometry, IXamlObject
	{
		List<Geometry> geometries;

		public GeometryGroup()
			: base()
		{
			geometries = new List<Geometry>();
		}

		public override bool AddChild(object obj)
		{
			geometries.Add((Geometry)obj);
			return true;
		}

		/// <summary>
		/// The interface call dispatches to the class override, so both routes add to the same
		/// list.
		/// </summary>
		bool IXamlObject.AddChild(object obj)
		{
			return ((XamlObject)this).AddChild(obj);
		}

		internal override void PaintGeometry(IGraphicsEx graphics, Brush brush, Pen pen)
		{
			foreach (Geometry geometry in geometries)
			{
				geometry.PaintGeometry(graphics, brush, pen);
			}
		}
	}
}
