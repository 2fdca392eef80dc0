using System;
using System.Collections;
using System.Drawing;

namespace DravoTec.WinForms.Annotation
{
	/// <summary>
	/// Represents the base class for <see cref="AnnotationObject"/> collections.
	/// </summary>
	public abstract class AnnotationListBase : CollectionBase, IDisposable
	{
		private Annotations _annotations;

		/// <summary>
		/// Creates an instance of the <see cref="AnnotationListBase"/> class.
		/// </summary>
		/// <param name="annotations">The <see cref="Annotations"/> instance to bind to.</param>
		protected AnnotationListBase(Annotations annotations)
		{
			_annotations = annotations;
		}

		/// <summary>
		/// Gets or sets the <see cref="Annotations"/> this list belongs to.
		/// </summary>
		internal virtual Annotations Annotations
		{
			get { return _annotations; }
			set { _annotations = value; }
		}

		#region IDisposable Members

		/// <summary>
		/// Disposes each contained item that is IDisposable but leaves the items in the list.
		/// </summary>
		void IDisposable.Dispose()
		{
			foreach (object o in List)
			{
				if (o is IDisposable)
				{
					((IDisposable)o).Dispose();
				}
			}
		}

		#endregion

		#region CollectionBase Overrides
		/// <summary>
		/// Called when a value is removed from this collection.
		/// </summary>
		/// <param name="index">The position where the value was removed from.</param>
		/// <param name="value">The value removed from the collection.</param>
		protected override void OnRemove(int index, object value)
		{
			((AnnotationObject)value).OnSelectedChanged(false);
			// Deselection runs before removal, so the object is still in the list while its
			// selection change is handled.
			base.OnRemove(index, value);
			// Every change to the list, whether insert, remove or clear, sets isDirty; nothing in
			// this class resets it.
			isDirty = true;
		}

		/// <summary>
		/// Called when a value is inserted in this collection.
		/// </summary>
		/// <param name="index">The position where the value was inserted.</param>
		/// <param name="value">The value inserted into the collection.</param>
		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);
			// The soft cast lets non-annotation values through without an owner, though the
			// indexer later casts every item.
			AnnotationObject ao = value as AnnotationObject;
			if (ao != null)
			{
				// Links the new object to the owner this list was built with; changing Annotations
				// afterwards affects only objects inserted later.
				ao.SetOwner(_annotations);
			}
			isDirty = true;
		}

		/// <summary>
		/// Called when the collection is cleared.
		/// </summary>
		protected override void OnClear()
		{
			// OnClear runs before the items are removed and does not call OnRemove per item, so
			// cleared objects are not deselected here.
			base.OnClear();
			isDirty = true;
		}
		#endregion

		/// <summary>
		/// Adds an <see cref="AnnotationObject"/> to this list.
		/// </summary>
		/// <param name="annObj"></param>
		public void Add(AnnotationObject annObj)
		{
			List.Add(annObj);
		}

		/// <summary>
		/// Inserts an element into the <see cref="AnnotationListBase"/> at the specified index.
		/// </summary>
		/// <param name="index">The index at which <paramref name="annObj"/> should be inserted.</param>
		/// <param name="annObj">The <see cref="AnnotationObject"/> to insert.</param>
		public void Insert(int index, AnnotationObject annObj)
		{
			List.Insert(index, annObj);
		}

		/// <summary>
		/// Removes an element from the <see cref="AnnotationListBase"/>.
		/// </summary>
		/// <param name="annObj">The <see cref="AnnotationObject"/> to remove.</param>
		public void Remove(AnnotationObject annObj)
		{
			List.Remove(annObj);
		}

		/// <summary>
		/// Determines whether an <see cref="AnnotationObject"/> is a member of <see cref="AnnotationListBase"/>.
		/// </summary>
		/// <param name="annObj">The <see cref="AnnotationObject"/> to locate in <see cref="AnnotationListBase"/>.</param> 
		/// <returns>true if annObj is found in the <see cref="AnnotationListBase"/>; otherwise, false.</returns>
		public bool Contains(AnnotationObject annObj)
		{
			return List.Contains(annObj);
		}

		/// <summary>
		/// Gets an element at the specified index.
		/// </summary>
		public AnnotationObject this[int n]
		{
			get {return (AnnotationObject) this.List[n];}
		}

		/// <summary>
		/// Copies the entire <see cref="AnnotationListBase"/> to a compatible one-dimensional array, starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">
		/// The one-dimensional <see cref="Array"/> that is the destination of the elements copied from <see cref="AnnotationListBase"/>. The Array must have zero-based indexing.
		/// </param>
		/// <param name="index">
		/// The zero-based index in <paramref name="array"/> at which copying begins.
		/// </param>
		public void CopyTo(AnnotationObject[] array, Int32 index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Determines the index of a specific item in the <see cref="AnnotationListBase"/>.
		/// </summary>
		/// <param name="annObject">The AnnotationObject to locate in the <see cref="AnnotationListBase"/>.</param>
		/// <returns>The index of annObject if found in the list; otherwise, -1.</returns>
		public int IndexOf(AnnotationObject annObject)
		{
			return List.IndexOf(annObject);
		}

		/// <summary>
		/// Determines whether any item of the <see cref="AnnotationObject"/> collection is at the specified position. 
		/// </summary>
		/// <param name="ptMouse">The position, in client coordinates.</param>
		/// <param name="lpwHitState">Receives the drag operation flags.</param>
		/// <returns>Pointer to the annotation object that is a hit at the specified position or <see langword="null"/> otherwise.</returns>
		public AnnotationObject HitTest(Point ptMouse, ref HitFlag lpwHitState)
		{
			// Scans from the last item down because later items draw on top, so the topmost hit
			// wins.
			for (int index=Count-1; index>=0; index--)
			{
				AnnotationObject annObj = this[index];
				// lpwHitState is overwritten on every probe; when nothing is hit it holds the last
				// (lowest) object's result, or is left unchanged for an empty list.
				if ((lpwHitState = annObj.HitTestPixels(ptMouse)) > 0)
				{
					return annObj;
				}
			}
			return null;
		}

		/// <summary>
		/// Set on any insert, remove or clear so owners can tell the collection changed.
		/// </summary>
		internal bool isDirty = false;
	}
}
