/*
 * Defines the shared scale members of the abstract Axis class, its X and Y subclasses, and the
 * collection that owns a chart's axes. Min and Max hold the data range: the largest finite double
 * values serve as "empty" markers, and the AutoScale style records whether the range is computed
 * or fixed by the user. AdjustScale and ResetScale move between these two states, and every setter
 * ends by asking for a repaint with flags that fit the change. AxisCollection keeps the main axis
 * in slot 0 and passes painting, hit testing and persistence to each axis in collection order.
 */
namespace DravoTec.WinForms {
	using System;
	using System.Globalization;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using DravoTec.WinForms.Adornments;
	using DravoTec.WinForms.Internal;
	using DravoTec.WinForms.Internal.Highlight;
	using Point = System.Drawing.Point;
	using Size = System.Drawing.Size;
	using Rectangle = System.Drawing.Rectangle;
	using PointF = System.Drawing.PointF;
	using RectangleF = System.Drawing.RectangleF;
	using SizeF = System.Drawing.SizeF;
	using Font = System.Drawing.Font;
	using Brushes = System.Drawing.Brushes;
	using SystemPens = System.Drawing.SystemPens;


	public abstract partial class Axis: AxisSectionBase, IPersistable, ILegendItemCollection, 
		IScrollBarContainer, IUIObjPaint, IUIObjectTrack, IHighlightObject, IRequiresAmbient, IRequiresIndex, IDisposable
	{
		/// <summary>
		/// Stages of label processing, in order from Idle through Done.
		/// </summary>
		enum LabelLayout {
			Idle = 0,
			Measuring = 1,
			Layout = 2,
			Painting = 3,
			Done = 4,
		}

		[
			TypeConverter(typeof(MinMaxConverter)),
			EldevexDescription("Axis.Max"),
			RefreshProperties(RefreshProperties.All),
			NotifyParentProperty(true)
		]
		public double Max { 
			set	
			{
				// The value is stored before the check, and both branches below overwrite it.
				dataMax = value;
				// An invalid value stores the same empty marker that ResetScale uses, so
				// ShouldSerializeMax then returns false.
				if (!IsValidValue(value)) {
					// interpret value beyond the valid range as "auto-scale" switch
					dataMax = -1.79769313486231e+308;
					axisStyles |= AxisStyles.AutoScale;
				} else {
					dataMax = value;
					// setting the scale "manually" will modify the AutoScale variable
					axisStyles &= ~AxisStyles.AutoScale;
				}
				// A full invalidate happens only while a designer is hosting the chart, but the
				// labels are refreshed on every set.
				if (Ambient != null && Ambient.DesignMode)
					Repaint(RepaintFlags.Invalidate);
				RepaintLabels();
			}

			get { return dataMax; }
		}

		[
		DefaultValue(true),
		NotifyParentProperty(true),
		EldevexDescription("Axis.Visible")
		]
		public bool Visible
		{
			set
			{
				// Visible is kept as the inverse Hide style bit, so the default of no styles means
				// visible.
				SetStyle(AxisStyles.Hide, !value);
				Repaint(repaintFlags | RepaintFlags.UpdateView);
			}

			get
			{ return (axisStyles & AxisStyles.Hide) == AxisStyles.None; }
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		[NotifyParentProperty(true)]
		[EldevexDescription("Axis.LabelsFormat")]
		public ValueFormat LabelsFormat {
			get { return valueFormat; }
		}

		[
		TypeConverter(typeof(ExpandableObjectConverter)),
		EldevexDescription("Axis.Title"),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public Title Title
		{
			get
			{
				// The title is created lazily on first read. It is docked, given the ambient and
				// given an owner only if Ambient is already available at that moment, and only
				// that wiring path forces a layout repaint.
				if (title == null) {
					title = new Title();

					if (Ambient != null)
					{
						ApplyTitleDock(Ambient.ScaleInfo);
						AmbientUtils.SetAmbient(title, Ambient);
						title.Owner = this;
						Repaint(RepaintFlags.Layout | repaintFlags);
					}
				}

				return title;
			}
			

			set
			{
				title = value;
				Repaint(RepaintFlags.UpdateView);
			}
		}

		[NotifyParentProperty(true)]
		[EldevexDescription("Axis.ForceZero")]
		[DefaultValue(true)]
		public bool ForceZero
		{
			set { SetStyle(AxisStyles.ForceZero, value); }
			get { return HasStyle(AxisStyles.ForceZero); }
		}

		/// <summary>
		/// Gets or sets whether the automatic scale reaches the zero base line; the same setting
		/// as <see cref="ForceZero"/>.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ForceBaseline
		{
			set { ForceZero = value; }
			get { return ForceZero; }
		}


		/// <summary>
		/// Get or set the position of the Axis
		/// </summary>
		[
			NotifyParentProperty(true),
			EldevexDescription("Axis.Position")
		]
		public AxisPosition Position {
			get { return position; }
			// UpdateScale is included because moving the axis can change which space the scale is
			// mapped into.
			set { position = value; Repaint(RepaintFlags.UpdateView | RepaintFlags.UpdateScale); }
		}

		/// <summary> 
		/// Converts a distance in values to a distance in pixels.
		/// </summary>
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int DistanceToPixel(double distance) {
			// The product is rounded by adding 0.5 before the int cast, which truncates. For
			// example, a log value of 3 with pixelsPerUnit 12.4 gives 37.2 + 0.5 = 37.7, which
			// becomes 37.
			int ret = (int) (ToLogValue(distance) * pixelsPerUnit + 0.5);
			return ret;
		}

		/// <summary> 
		/// Converts a value to a pixel position.
		/// </summary>
		public int ValueToPixel(double value) {
			return ValueToPixel(Ambient.ScaleInfo, value);
		}

		/// <summary>
		/// Converts a pixel position to a value.
		/// </summary>
		public double PixelToValue(int pixel) {
			return PixelToValue(Ambient.ScaleInfo, pixel);
		}

		/// <summary>
		/// Resets the scale to process automatic scaling again.
		/// </summary>
		public void ResetScale() {
			// These are the empty markers: Max at the lowest value and Min at the highest, so any
			// real data point replaces both.
			this.dataMax = -1.79769313486231e+308;
			this.dataMin = 1.7976931348623157E+308;
			this.axisStyles |= AxisStyles.AutoScale;
			this.Repaint(RepaintFlags.UpdateView | repaintFlags);
		}

		/// <summary>
		/// Adjusts the scale according to the series visible and other settings (like MaxMin).
		/// </summary>
		public void AdjustScale() {
			bool isInverted = false;

			axisStyles |= AxisStyles.AutoScale;
			// If Min still holds the empty marker, no range has been gathered since ResetScale, so
			// nothing is clamped and no repaint is requested.
			if (dataMin == 1.7976931348623157E+308)
				return;

			// Computed once so the same helper runs on dataMin and dataMax both before and after
			// UpdateAxisData. Min above Max, or the Inverted style, both count.
			isInverted = (dataMin > dataMax) || ((axisStyles & AxisStyles.Inverted) != AxisStyles.None);
			if (isInverted)
				ChartHelpers.Swap(ref dataMin, ref dataMax);

			UpdateAxisData(Ambient.ScaleInfo);
			axisData.ClampRange(ref dataMin, ref dataMax);

			if (isInverted)
				ChartHelpers.Swap(ref dataMin, ref dataMax);

			this.Repaint(this.repaintFlags | RepaintFlags.UpdateView);
		}


		#region Serialization
		#region IPersistable Members

		protected internal virtual AxisFlags Flags { get { return 0; } }

		protected internal virtual int GetDistance(int xyDist, int point) {
			return xyDist;
		}

		protected internal virtual AttributesBase ApplyAttributes(AttributesBase attributes) {
			return null;
		}

		#endregion
		#endregion

		#region ShouldSerialize
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMin() {
			// An auto-scaled or empty minimum is left out of persisted data, so it is recomputed
			// after loading.
			if ((axisStyles & AxisStyles.AutoScale) == AxisStyles.AutoScale)
				return false;
			return dataMin != 1.7976931348623157E+308; // set in ResetScale()
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMax() {
			if ((axisStyles & AxisStyles.AutoScale) == AxisStyles.AutoScale)
				return false;
			return dataMax != -1.79769313486231e+308; // set in ResetScale()
		}

		/// <summary>
		/// Makes the minimum automatic again.
		/// </summary>
		public void ResetMin() {
			// This routes through the Min setter. Automatic scaling results only if that setter
			// treats double.MaxValue as out of range.
			Min = double.MaxValue;
		}

		/// <summary>
		/// Makes the maximum automatic again.
		/// </summary>
		public void ResetMax() {
			Max = double.MaxValue;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePosition() {
			// The position is written only when it differs from the default: Near for an axis
			// where IsFirstIndex() is true, and anything other than Near otherwise.
			return IsFirstIndex() != (position == AxisPosition.Near);
		}
		#endregion
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class AxisX : Axis {
		public AxisX() : this(false) {}

		/// <summary>
		/// This differs from AxisY only in the first base constructor argument, false here and true
		/// there.
		/// </summary>
		internal AxisX(bool index) : base(false, index) {}

		public override string ToString() {
			switch (Index) {
			case 0:
				return "Main X Axis";
			case 1:
				return "Secondary X Axis";
			default:
				// Indexes past 1 are shown one-based. For example, Index 2 gives "X Axis #3".
				return String.Format(CultureInfo.InvariantCulture, "X Axis #{0}", Index + 1);
			}
		}
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class AxisY: Axis
	{
		internal AxisY(bool index) : base(true, index) {}

		public AxisY () : this(false) {}

		/// <summary>
		/// The index is assigned through IRequiresIndex after the default construction.
		/// </summary>
		public AxisY(int index) : this(false) {
			((IRequiresIndex)this).SetIndex(index);
		}

		/// <summary>
		/// The pane can be changed only through SetPane inside the assembly, and the public Pane
		/// property is read-only.
		/// </summary>
		Pane pane;

		internal override Pane GetPane() {
			return pane;
		}

		public override string ToString() {
			switch (Index) {
			case 0:
				return "Main Y Axis";
			case 1:
				return "Secondary Y Axis";
			default:
				return String.Format(CultureInfo.InvariantCulture, "Y Axis #{0}", Index + 1);
			}
		}

		[ Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Pane Pane { get {
			return pane;
		}}

		internal void SetPane(Pane value) {
			pane = value;
		}
	}
		
	
	/// <summary>
	/// Provides a mechanism for accessing axis properties.
	/// </summary>
	public abstract class AxisCollection : RequiresAmbientCollection, IListPersist, IDisposable {
		protected abstract Axis NewMainAxis();

		/// <summary>
		/// The main axis comes from the subclass and is added during construction, so slot 0 is
		/// filled before any other use.
		/// </summary>
		internal AxisCollection(IAmbient ambient) : base(ambient, true, RepaintFlags.UpdateView | RepaintFlags.UpdateScale | RepaintFlags.UpdateAxesLayout) {
			Axis mainAxis = NewMainAxis();
			Add(mainAxis);
		}

		void IDisposable.Dispose() {
			foreach (Axis axis in this)
				((IDisposable)axis).Dispose();
		}

		/// <summary>
		/// Each axis is persisted with a single key named "index".
		/// </summary>
		int IListPersist.GetIndexes(out string[] ids) {
			ids = new string[1] {"index"};
			return 1;
		}

		void IListPersist.SetItem(int[] ids, object item) {
			Add((Axis)item);
		}

		void IListPersist.EnumeratedItemToIndex(object item, out int[] ids, out object enumeratedItem) {
			ids = new int[1];
			enumeratedItem = item;
			// A null item keeps the default id of 0.
			if (item == null)
				return;
			ids[0] = ((Axis)item).Index;
			return;
		}

		object IListPersist.ItemFromIndex(int[] ids) {
			int index = ids[0];
			// load only if we are loading and the item is not present
			if (index >= Count) {
				base.Add(NewItem());
			}
			return this[index];
		}

		internal void PaintAxes(ScaleInfoBase scaleInfo, IGraphicsEx g, RepaintFlags repaint, ref Rectangle outMargin) {
			// Every axis paints against one shared margin, shrinking it in collection order, and
			// the final result is copied back to the caller.
			Rectangle tempmargin = outMargin;
			foreach (Axis axis in this) {
				axis.PaintAxis(scaleInfo, g, ref tempmargin, repaint);
			}
			ChartHelpers.CopyRectangle(out outMargin, ref tempmargin);
		}

		internal AxisPaint GetAxisPaint(GalleryPaintMark paintableContext, Rectangle[] outpaneClientRect, AxisPaint cull) {
			AxisPaint paint = AxisPaint.None;
			var paneRepaint = RepaintFlags.None;
			foreach (Axis axis in this) {
				AxisSection header;
				// The paint flags are combined across all axes, and the pane repaint flags and
				// header returned by each axis are dropped.
				paint |= axis.PaintAxis(paintableContext, outpaneClientRect, ref paneRepaint, cull, out header);
			}
			return paint;
		}

		internal void ApplyScaleInfo(GalleryPaintMark paintableContext) {
			foreach (Axis axis in this) {
				axis.PaintSections(paintableContext);
			}
		}

		internal IUIObject HitTestAxes(GalleryPaintMark paintableContext, Rectangle[] paneClientRect, int x, int y, bool add) {
			IUIObject result = null, temp;
			RepaintFlags paneRepaint = RepaintFlags.None;
			foreach (Axis axis in this) {
				temp =axis.HitTest(paintableContext, x,y, paneClientRect, ref paneRepaint, add);
				// The first axis in collection order that reports a hit wins, and later axes are
				// not tested.
				if(temp != null)
				{
					result = temp;
					break;
				}
			}
			return result;

		}

		public override void RemoveAt(int index) {
			// Requests to remove index 0 are ignored, so the main axis cannot be removed this way.
			if (index != 0)
				base.RemoveAt (index);
		}

		protected void Add(Axis axis) {
			// An axis whose Index is 0 replaces the main axis instead of being appended as a
			// second one.
			if (axis.Index == 0) {
				this[0] = axis;
			}else {
				base.Add (axis);
			}
		}

		public override void Clear() {
			// The main axis is saved and added back, so Clear leaves exactly one axis.
			object main = this[0];
			base.Clear();
			base.Add(main);
		}

		internal void ReplaceAxisAt(int index, Axis newAxis) {
			if (index >= Count) 
				throw new ArgumentOutOfRangeException("index");
			if(newAxis == null) 
				throw new ArgumentNullException();
			Axis oldAxis = (Axis)this[index];
			this[index] = newAxis;
			// The new axis takes over the old axis's position, which also triggers its own repaint
			// through the Position setter, before the ambient is told about the swap.
			newAxis.Position = oldAxis.Position;
			Ambient.ReplaceAxis(oldAxis, newAxis);
		}

	}
}
