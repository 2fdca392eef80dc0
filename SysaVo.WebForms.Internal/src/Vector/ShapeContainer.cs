/*
 * Base for shapes that hold child shapes and paint those instead of themselves. Draw and GetPath
 * both record the arrange bounds and stop early for invisible or empty containers. They then build
 * a render transform, combine it with the current graphics transform, shift it to the arrange
 * corner, hand off to PaintChildren or CreateTransformedPath, and restore the previous transform.
 * FindChild searches by name, depth first.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SysaVo.WebForms.Internal.Vector
{
	abstract class ShapeContainer : Shape
	{
		protected List<Shape> children;

		public abstract void PaintChildren(IGraphicsEx graphics, RectangleF bounds, float alpha, bool transformed, ShapePaintInfo paintInfo);

		protected ShapeContainer()
			: base(Shape.Flags.None)
		{
			this.children = new List<Shape>();
		}

		public override bool AddChild(object obj)
		{
			this.children.Add((Shape)obj);
			return true;
		}

		/// <summary>
		/// The container paints nothing itself; all output comes from the children through Draw.
		/// </summary>
		public override void Paint(IGraphicsEx graphics, ref RectangleF bounds, Brush brush, Pen pen, ShapePaintInfo paintInfo)
		{
			return;
		}

		public override void Draw(IGraphicsEx graphics, ref RectangleF bounds, ref RectangleF arrangeBounds, float alpha, ShapePaintInfo paintInfo)
		{
			// The arrange bounds are stored before the visibility check, so they are recorded even
			// when nothing is drawn.
			this.m_arrrange = arrangeBounds;
			if (!base.Visible)
			{
				return;
			}
			if (this.children == null || this.children.Count == 0)
			{
				return;
			}
			GraphicsRegion oldClip = null;
			System.Drawing.Drawing2D.Matrix oldTransform = null;
			Transform operations = base.m_matrixOperations;
			// The origin is passed shifted by -0.5, so an origin of (0.5, 0.5) becomes (0, 0). A
			// null matrix leaves the graphics transform untouched.
			System.Drawing.Drawing2D.Matrix transform = Transform.GetMatrix(operations, arrangeBounds, new PointF(base.m_renderTransformOrigin.X - 0.5f, base.m_renderTransformOrigin.Y - 0.5f));
			if (transform != null)
			{
				oldTransform = graphics.Transform;
				if (oldTransform != null)
				{
					// The local matrix is followed by the outer transform and then by a shift to
					// the arrange bounds' top-left corner.
					transform.Multiply(oldTransform, System.Drawing.Drawing2D.MatrixOrder.Append);
				}
				transform.Translate(arrangeBounds.Left, arrangeBounds.Top, System.Drawing.Drawing2D.MatrixOrder.Append);
				graphics.Transform = transform;
			}
			if (this.m_clip != null)
			{
				System.Drawing.Drawing2D.GraphicsPath clipPath = this.m_clip;
				// The clip is cloned before transforming so the stored path is not altered. Only
				// the clone is disposed once the region exists.
				if (transform != null)
				{
					clipPath = (System.Drawing.Drawing2D.GraphicsPath)clipPath.Clone();
					clipPath.Transform(transform);
				}
				oldClip = graphics.Clip;
				graphics.Clip = graphics.CreateRegion(clipPath);
				if ((object)clipPath != (object)this.m_clip)
				{
					clipPath.Dispose();
				}
			}
			// Opacity compounds: a parent alpha of 0.5 and a container alpha of 0.5 give the
			// children 0.25.
			this.PaintChildren(graphics, arrangeBounds, alpha * this.m_alpha, transform != null, paintInfo);
			if (this.m_clip != null)
			{
				// The region created for this clip is disposed before the previous clip is
				// restored.
				if (graphics.Clip != null)
				{
					graphics.Clip.Dispose();
				}
				graphics.Clip = oldClip;
			}
			if (transform != null)
			{
				graphics.Transform = oldTransform;
			}
		}

		public override System.Drawing.Drawing2D.GraphicsPath GetPath(IGraphicsEx graphics, ref RectangleF bounds, ref RectangleF arrangeBounds)
		{
			this.m_arrrange = arrangeBounds;
			if (!base.Visible)
			{
				return null;
			}
			if (this.children == null || this.children.Count == 0)
			{
				return null;
			}
			System.Drawing.Drawing2D.Matrix oldTransform = null;
			Transform operations = base.m_matrixOperations;
			System.Drawing.Drawing2D.Matrix transform = Transform.GetMatrix(operations, arrangeBounds, new PointF(base.m_renderTransformOrigin.X - 0.5f, base.m_renderTransformOrigin.Y - 0.5f));
			if (transform != null)
			{
				oldTransform = graphics.Transform;
				if (oldTransform != null)
				{
					transform.Multiply(oldTransform, System.Drawing.Drawing2D.MatrixOrder.Append);
				}
				transform.Translate(arrangeBounds.Left, arrangeBounds.Top, System.Drawing.Drawing2D.MatrixOrder.Append);
				graphics.Transform = transform;
			}
			// The default CreateTransformedPath returns null, so GetPath yields null unless a
			// subclass overrides it.
			System.Drawing.Drawing2D.GraphicsPath path = this.CreateTransformedPath(graphics, arrangeBounds, transform != null);
			if (transform != null)
			{
				graphics.Transform = oldTransform;
			}
			return path;
		}

		public override object FindChild(string name)
		{
			// This container's own name is checked first, then the children in order. The first
			// match wins, and null is returned when nothing matches.
			if (base.m_name == name)
			{
				return this;
			}
			if (this.children != null)
			{
				foreach (Shape child in this.children)
				{
					object found = child.FindChild(name);
					if (found != null)
					{
						return found;
					}
				}
			}
			return null;
		}

		public virtual System.Drawing.Drawing2D.GraphicsPath CreateTransformedPath(IGraphicsEx graphics, RectangleF bounds, bool transformed)
		{
			return null;
		}

		public override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			foreach (Shape child in this.children)
			{
				child.Dispose(disposing);
			}
			// Children are disposed in both cases, but the list is emptied only when disposing is
			// true.
			if (disposing)
			{
				this.children.Clear();
			}
		}
	}
}
