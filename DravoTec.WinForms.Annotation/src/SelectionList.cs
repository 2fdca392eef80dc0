/*
 * Holds the currently selected annotations and applies each editing operation (move, resize, flip,
 * rotate, attach, attribute changes, drawing) to every one of them in list order. Only reading an
 * attribute uses a single item, the first.
 */
using System.Drawing;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Annotation
{
	/// <include file='Docs/SelectionList.xml' path='doc/type[@name="SelectionList"]/*' />
	public class SelectionList: AnnotationListBase
	{
		/// <include file='Docs/SelectionList.xml' path='doc/method[@name="Constructor2"]/*' />
		public SelectionList(Annotations annotations): base(annotations)
		{
		}

		internal void Deselect()
		{
			foreach (AnnotationObject o in this)
				o.InvalidateView();
		}

		internal object GetAttribute(StdAttr attribute, int index)
		{
			// Takes only the first item, so the list must not be empty and mixed selections report
			// that item's value.
			AnnotationObject o = this[0];
			
			return o.GetStandardAttribute(attribute, index);
		}

		internal void SetAttribute(StdAttr attribute, int index, object value)
		{
			foreach (AnnotationObject o in this)
				o.SetStandardAttribute(attribute, index, value);
		}

		internal void SetUIObject(IUIObject obj)
		{
			foreach (AnnotationObject o in this)
				o.ExternalUIObject = obj;
		}

		/// <summary>
		/// Union of the bounds of the visible items; Rectangle.Empty when none is visible.
		/// </summary>
		internal Rectangle GetBounds()
		{
			Rectangle r;
			Rectangle rect = Rectangle.Empty;
			
			foreach (AnnotationObject o in this) {
				if (!o.Visible)
					continue;
				r = o.Bounds;
				if (rect.IsEmpty)
					rect = r;
				else
					rect = Rectangle.Union(rect, r);
			}
			return rect;
		}

		internal void MoveBy(int dx, int dy, bool commit, bool reAttach)
		{
			foreach (AnnotationObject o in this)
				o.MoveBy(dx, dy, commit, reAttach);
		}

		internal void Draw(IGraphicsEx gr)
		{
			foreach (AnnotationObject o in this)
				o.PaintObject(gr);
		}

		internal void DrawSafe(IGraphicsEx gr)
		{
			// A SecurityException ends the loop silently, so any items after the failing one get
			// no outline.
			try {
				foreach (AnnotationObject o in this)
					o.DrawReversibleOutline(gr);
			}
			catch (System.Security.SecurityException) {
			}
		}

		internal void FlipAround(bool horizontal, int axis)
		{
			foreach (AnnotationObject o in this)
				o.FlipAround(horizontal, axis);
		}

		internal void RotateAround(bool clockWise, Point point)
		{
			foreach (AnnotationObject o in this)
				o.RotateAround(clockWise, point);
		}

		/// <summary>
		/// Every selected annotation gets the same offsets, commit flag and edges, so a resize applies equally
		/// to all of them.
		/// </summary>
		internal void ResizeBy(int dx, int dy, bool commit, HitFlag hit)
		{
			foreach (AnnotationObject o in this)
				o.ResizeBy(dx, dy, commit, hit);
		}

		internal void Attach(AttachMode attachMode)
		{
			foreach (AnnotationObject o in this)
				o.SetAttach(attachMode, null);
		}
	}
}
