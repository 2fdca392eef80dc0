/*
 * Lays out child shapes by absolute position. Attached Left and Top values set each child's
 * location offsets, and painting shifts each child's bounds by its resolved location and its
 * margin before drawing it.
 */
using System.Drawing;

namespace SysaVo.WebForms.Internal.Vector
{
	class Canvas : ShapeContainer
	{
		public Canvas()
			: base()
		{
		}

		/// <summary>
		/// Accepts attached names such as "C.Left" or "Canvas.Top" and strips the prefix: for
		/// example, "Canvas.Left" loses 7 characters and leaves "Left". Names without either prefix
		/// go to the base handler. An unknown property after a known prefix returns false.
		/// </summary>
		public override bool HandleChildValue(object obj, string name, object value)
		{
			int prefixLength;
			if (name.StartsWith("C."))		// check for Canvas properties
			{
				prefixLength = 2;
			}
			else if (name.StartsWith("Canvas."))
			{
				prefixLength = 7;
			}
			else
			{
				return base.HandleChildValue(obj, name, value);
			}
			string propname = name.Substring(prefixLength);
			switch (propname)
			{
				case "Left":
					// Strings are parsed as units. Other values are converted to float, and only
					// the numeric value of the existing offset is replaced, which keeps its unit.
					if ((value is string))
					{
						((Shape)obj).m_location.offsetX = Unit.Parse((string)value);
					}
					else
					{
						((Shape)obj).m_location.offsetX.Value = System.Convert.ToSingle(value);
					}
					break;
				case "Top":
					if ((value is string))
					{
						((Shape)obj).m_location.offsetY = Unit.Parse((string)value);
					}
					else
					{
						((Shape)obj).m_location.offsetY.Value = System.Convert.ToSingle(value);
					}
					break;
				default:
					return false;					// unknown value
			}
			return true;
		}

		public override void PaintChildren(IGraphicsEx graphics, RectangleF bounds, float alpha, bool transformed, ShapePaintInfo paintInfo)
		{
			if (transformed)
			{
				// When a transform is active, it already carries the translation to the
				// container's corner, so children are placed relative to zero.
				bounds.X = (bounds.Y = 0f);
			}
			foreach (Shape child in this.children)
			{
				// layoutBounds keeps the child's unshifted bounds while childBounds is moved. For
				// example, a location resolving to (10, 0) plus a left margin of 5 puts the child
				// at X 15.
				RectangleF childBounds = child.Bounds(ref bounds);
				RectangleF layoutBounds = childBounds;
				PointF location = child.m_location.ResolvePoint(bounds.Size);
				childBounds.Offset(location);
				RectangleF margin = child.Margin;
				childBounds.Offset(margin.Location);
				child.Draw(graphics, ref layoutBounds, ref childBounds, alpha, paintInfo);
			}
		}
	}
}
