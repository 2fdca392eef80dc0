/*
 * Holds a rectangle parsed from the text of a child value.
 */
using System.Drawing;

namespace SysaVo.WebForms.Internal.Vector
{
	public sealed class Thickness : XamlObject
	{
		RectangleF rect;

		public RectangleF Rect
		{
			get
			{
				return this.rect;
			}
		}

		public override bool AddChild(object child)
		{
			// Each added child replaces the previous rectangle.
			this.rect = VectorUtils.ParseRectangleF(child.ToString());
			return true;
		}
	}
}
