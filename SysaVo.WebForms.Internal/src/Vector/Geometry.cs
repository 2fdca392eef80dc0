/*
 * Abstract base for geometries that paint themselves with a brush and pen.
 */
using System.Drawing;

namespace SysaVo.WebForms.Internal.Vector
{
	abstract class Geometry : XamlObject
	{
		internal abstract void PaintGeometry(IGraphicsEx graphics, Brush brush, Pen pen);

		protected Geometry()
		{
		}
	}
}
