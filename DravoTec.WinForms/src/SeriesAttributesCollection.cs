using System;
using System.Drawing;
using System.Collections;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.XPath;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
namespace DravoTec.WinForms {
	/// <summary>Represents a collection of <see cref="SeriesAttributes"/>.</summary>
	public sealed class SeriesAttributesCollection : LabelAwareCollection, IListPersist, ICollectionEditable, ILegendItemCollection, ILabelCollection, IDisposable {
		#region Construction
		/// <summary>Initializes a new instance of the <see cref="SeriesAttributesCollection"/> class.</summary>
		public SeriesAttributesCollection() : this(null) {
		}

		internal SeriesAttributesCollection(IAmbient iAmbient) : base(iAmbient, true, RepaintFlags.Data | RepaintFlags.LegendChanged | RepaintFlags.Formula) {
		}

		void IDisposable.Dispose() {
			foreach(object item in this)
				((IDisposable)item).Dispose();
		}

		#endregion Construction
		#region Collection methods
		/// <summary>Creates a new item for the collection.</summary>
		protected override object NewItem() {
			return new SeriesAttributes();
		}

		/// <summary>Gets the <see cref="SeriesAttributes"/> object at the specified index.</summary>
		/// <param name="index">The index of the series.</param>
		public new SeriesAttributes this[int index] {
			get {
				return (SeriesAttributes)base[index];
			}
		}

		internal bool ApplyAttributesAt(int index, AttributesBase attributes) {
			if(index >= Count)
				return false;
			return this[index].Apply(attributes);
		}

		internal SeriesAttributes GetAttributesAt(int index) {
			if(index < Count)
				return this[index];
			return null;
		}

		/// <summary>
		/// Returns true only when every entry had the attribute; an empty collection returns true
		/// because 0 equals Count.
		/// </summary>
		internal bool RemoveAttributeFromAll(AttributeCode code) {
			int removed = 0;
			foreach(SeriesAttributes series in this) {
				if(series.RemoveAttribute(code))
					removed++;
			}
			return removed == Count;
		}

		/// <summary>Prepares an item before it is added to the collection.</summary>
		protected override void PrepareItemBeforeAdding(object item, int index) {
			// -1 means append, so the base gets the real slot the item will take.
			if(index == -1)
				index = Count;
			base.PrepareItemBeforeAdding(item, index);
			SeriesAttributes series = item as SeriesAttributes;
			if(series != null)
				series.RefreshMultiMask();
		}

		/// <summary>
		/// Grows or shrinks the list so Count equals data.Series; new entries come from NewItem.
		/// Example: 3 entries and 5 data series add 2; 5 entries and 3 series remove 2.
		/// </summary>
		internal void SyncWithData(IData data) {
			int seriesCount = data.Series;
			int count = Count;
			if(seriesCount == count)
				return;
			if(count <= seriesCount) {
				for(int i = count; i < seriesCount; i++)
					base.Add(NewItem());
			} else {
				// Always removes at seriesCount, so each pass drops the entry that slid into that
				// slot and the tail goes without shifting indexes that are still to be visited.
				for(int i = seriesCount; i < count; i++)
					RemoveAt(seriesCount);
			}
		}

		/// <summary>
		/// After the removal, every later entry steps its OriginalPosition and Series down by one,
		/// so ResetOrder and persisted indexes stay dense. Example: removing index 1 of 4 turns
		/// positions 2 and 3 into 1 and 2.
		/// </summary>
		internal void RemoveAtAndRenumber(int index) {
			RemoveAt(index);
			int count = Count;
			for(int i = index; i < count; i++) {
				this[i].OriginalPosition -= 1;
				this[i].Series -= 1;
			}
		}

		void ICollectionEditable.EndEdit() {
			// In design mode the random data follows the edited series count.
			if(Ambient.DesignMode)
				((Chart)Ambient).RandomData.Series = Count;
		}

		/// <summary>Adds a collection of <see cref="SeriesAttributes"/> objects to the collection.</summary>
		public void AddRange(SeriesAttributes[] array) {
			AddRange((object[])array);
		}

		/// <summary>Creates a new series, if the Count property of the <see cref="SeriesAttributesCollection"/> object is less than the number of series in an external data source.</summary>
		/// <param name="series">A SeriesAttributes object that defines the formatting for the points in a <see cref="Chart"/> object.</param>
		public void Add(SeriesAttributes series) {
			Add((object)series);
		}

		/// <summary>Inserts a series into the collection at the specified index.</summary>
		/// <param name="index">The index in the collection at which to insert the new series.</param>
		/// <param name="item">A SeriesAttributes object that defines the formatting for point in a Chart object.</param>
		public void Insert(int index, SeriesAttributes item) {
			base.Insert(index, item);
			Repaint(RepaintFlags.Labels);
		}

		/// <summary>Removes the group of points at the specified index, for the current chart.</summary>
		/// <param name="index">An integer identifying the series in a SeriesAttributesCollection object.</param>
		public override void RemoveAt(int index) {
			base.RemoveAt(index);
			Repaint(RepaintFlags.Labels);
		}

		/// <summary>Removes the series object from the collection.</summary>
		/// <param name="item">The item to remove.</param>
		public void Remove(SeriesAttributes item) {
			base.Remove(item);
			Repaint(RepaintFlags.Labels);
		}

		/// <summary>Copies the collection items to an array.</summary>
		/// <param name="items">The array to copy to.</param>
		/// <param name="index">The index in the destination array at which to start the copy operation.</param>
		public void CopyTo(SeriesAttributes[] items, int index) {
			base.CopyTo(items, index);
		}
		void Repaint(RepaintFlags flags) {
			if(Ambient != null)
				Ambient.Repaint(flags);
		}
		#endregion Collection overrides
		#region Series ordering
		/// <summary>Resets the series order.</summary>
		public void ResetOrder() {
			Sort(new OriginalPositionComparer());
			Repaint(RepaintFlags.Labels | RepaintFlags.LegendChanged);
		}

		private class OriginalPositionComparer : IComparer {
			public int Compare(object x, object y) {
				SeriesAttributes first = (SeriesAttributes)x;
				SeriesAttributes second = (SeriesAttributes)y;
				// Subtraction is fine while positions stay small, non-negative indexes; values far
				// apart could overflow the int.
				return first.OriginalPosition - second.OriginalPosition;
			}
		}
		#endregion Series ordering
		#region IListPersist Members

		int IListPersist.GetIndexes(out string[] indexNames) {
			indexNames = (new string[] { "index" });
			return 1;
		}

		void IListPersist.SetItem(int[] indexes, object item) {
			Add(item);
		}

		void IListPersist.EnumeratedItemToIndex(object item, out int[] indexes, out object value) {
			indexes = (new int[1]);
			value = item;
			if(item != null)
				indexes[0] = ((SeriesAttributes)item).Series;
		}

		/// <summary>
		/// Grows the collection by one entry when the index is past the end, so indexes arriving
		/// more than one beyond Count still fail in the indexer.
		/// </summary>
		object IListPersist.ItemFromIndex(int[] indexes) {
			int series = indexes[0];
			if(series >= Count)
				Add(new SeriesAttributes());
			return this[series];
		}
		#endregion IListPersist Members
		#region ILegendItemCollection methods
		bool ILegendItemCollection.ShowInLegend {
			get {
				return (Ambient.GlobalAttributes.typeProp & (GalleryProp.OneSeries | GalleryProp.CustomLegend)) == 0 && !Ambient.GlobalAttributes.IsFlag(AttributesFlags.EachBar);
			}
		}

		int ILegendItemCollection.CountVisible() {
			ScaleInfoBase si = Ambient.ScaleInfo;
			if(HasLegends) {
				int ct = ((ILabelCollection)this).CountNotEmpty;
				bool someEmpty = ct != Count;
				if(someEmpty) {
					// When some series are hidden or the counts disagree, the visible count is
					// reduced by each series in the visible range that has no text; otherwise the
					// non-empty text count is used directly.
					if(si.m_visibleSeriesCount != si.m_seriesCount || Count != si.m_seriesCount) {
						int nLegendItems = si.m_visibleSeriesCount;
						// The loop runs the series range in either direction; multiplying both
						// sides by m_seriesSign turns a descending walk into an ascending
						// comparison.
						for(int c2 = si.m_firstSeries; c2 * si.m_seriesSign <= si.m_seriesSign * si.m_lastSeries; c2 += si.m_seriesSign) {
							if(string.IsNullOrEmpty(this[c2].Text))
								nLegendItems--;
						}
						return nLegendItems;
					}
					return ct;
				}
			}
			return si.m_visibleSeriesCount;
		}

		bool ILegendItemCollection.HasKeyLegends {
			get {
				return false;
			}
		}

		bool ILegendItemCollection.DrawLine(PaintMarkBase pm) {
			return (pm.m_dwTypeProp & GalleryProp.NeedPen) != 0 && !pm.IsFlag(AttributesFlags.Show3D);
		}

		/// <summary>
		/// Stacked or horizontal data charts invert the requested direction, so legend order
		/// follows the drawn order.
		/// </summary>
		void ILegendItemCollection.BeforeLoop(PaintMarkBase pm, bool bDown, bool bData, ref bool bInvertedOrder) {
			// Syncing here makes sure the indexer below covers every series the scale reports.
			SyncWithData(Ambient.ScaleInfo.m_data);
			if(bData) {
				if(pm.m_attributesThis.stacked != Stacked.No || pm.m_scaleInfo.m_bHorizontal)
					bDown = !bDown;
			}
			if(bDown) {
				pm.m_firstSeries = pm.m_scaleInfo.m_seriesCount - 1;
				pm.m_lastSeries = 0;
				pm.m_seriesSign = -1;
			}
			else {
				pm.m_firstSeries = 0;
				pm.m_lastSeries = pm.m_scaleInfo.m_seriesCount - 1;
				pm.m_seriesSign = 1;
			}
			// Starts one step before the first series because GetText advances before reading.
			pm.m_currentSeries = pm.m_firstSeries - pm.m_seriesSign;
			pm.m_currentPoint = -1;
		}

		void ILegendItemCollection.AfterLoop(PaintMarkBase pm) {
		}

		bool ILegendItemCollection.NextItem(PaintMarkBase pm, bool bInverted, out string val, out string text, out ILegendBoxItem legendBoxItem, out int seriesOrPoint) {
			val = null;
			text = null;
			legendBoxItem = null;
			seriesOrPoint = -1;

			// Stops once the cursor has reached the last series; GetText also reports empty when
			// only hidden series remain.
			if(pm.m_currentSeries == pm.m_lastSeries)
				return false;
			bool empty;
			text = GetText(ref pm.m_currentSeries, pm.m_seriesSign < 0, bInverted, pm.m_lastSeries, out empty);
			if(empty)
				return false;
			seriesOrPoint = pm.m_currentSeries;
			legendBoxItem = this[pm.m_currentSeries];
			// Detection needs only the item and index, so the GDI setup below is skipped.
			if(pm.m_bDetecting)
				return true;
			pm.SelectSeries(pm.m_currentSeries);
			// Galleries without markers, and 3D ones other than Scatter, show a rectangle in the
			// legend.
			if((pm.m_dwTypeProp & GalleryProp.Marker) == 0 || (pm.IsFlag(AttributesFlags.Show3D) && pm.m_attributesThis.gallery != Gallery.Scatter))
				pm.m_attributesThis.markerShape = MarkerShape.Rect;
			pm.CreateGDIObjects(false);
			return true;
		}

		System.Drawing.Size ILegendItemCollection.GetTextExtent(IGraphicsEx g, Font font, out bool bHoriz, out System.Drawing.Size preSize) {
			preSize = Size.Empty;
			if(HasLegends)
				return ((ILabelCollection)this).GetTextExtent(g, font, true, out bHoriz);
			bHoriz = true;
			string txt = Ambient.GetStringFromTable("LegMask.Series");
			string val = string.Format(Ambient.Culture, txt, Count);
			return g.MeasureString(val, font).ToSize();
		}

		bool ILegendItemCollection.GetHighlightArgs(Chart chart, int index, HighlightEventArgs args) {
			args.Resolver = new SeriesPointResolver(chart, index, -1);
			return true;
		}

		ILabelCollection ILegendItemCollection.Labels { get { return this; } }
		#endregion ILegendItemCollection members
		#region Labels

		bool HasLegends { get { return ((ILabelCollection)this).CountNotEmpty != 0; } }

		void ILabelCollection.Clear() {
			ClearText();
		}

		/// <summary>
		/// Advances currentSeries by one in the given direction before reading, and skips hidden
		/// series unless includeHidden is set. When no series has text, a generated name from the
		/// string table and the 1-based original position is returned instead.
		/// </summary>
		string GetText(ref int currentSeries, bool backwards, bool includeHidden, int lastSeries, out bool empty) {
			int step = backwards ? -1 : 1;
			empty = false;
			while(currentSeries != lastSeries) {
				currentSeries += step;
				string val = this[currentSeries].Text;
				if(includeHidden || this[currentSeries].Visible) {
					if(!HasLegends) {
						string serieText = Ambient.GetStringFromTable("LegMask.Series");
						val = string.Format(Ambient.Culture, serieText, this[currentSeries].OriginalPosition + 1);
					}
					return val;
				}
			}
			empty = true;
			return null;
		}
		#endregion Labels
		#region Object overrides
		/// <summary>Determines whether the specified object is of the same type as this collection.</summary>
		public override bool Equals(object obj) {
			if(obj == null)
				return false;
			return GetType().Equals(obj.GetType());
		}

		/// <summary>Returns the hash code of the collection type.</summary>
		public override int GetHashCode() {
			return GetType().GetHashCode();
		}

		/// <summary>Returns a string that describes the collection.</summary>
		public override string ToString() {
			return "Series Attributes";
		}
		#endregion Object overrides
		#region ClearText methods
		/// <summary>Removes the text in the legend that reads "Series 1", "Series 2", ..., "Series n".</summary>
		public void ClearText() {
			// Text comes off every entry before the label count is cleared.
			RemoveAttributeFromAll(AttributeCode.Text);
			ClearCount();
		}
		#endregion ClearText methods
	}
}
