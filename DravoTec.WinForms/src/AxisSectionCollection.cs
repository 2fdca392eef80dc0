using System;
using System.Collections.Generic;
using DravoTec.WinForms.Internal;
using System.Drawing;
using System.ComponentModel;
using DravoTec.WinForms;

namespace DravoTec.WinForms
{
	/// <summary>
	/// Represents the axis sections and their labels:
	/// eg 'Weekday 1', 'Weekday 2', 'Weekday 3', 'Weekday 4', etc.
	/// </summary>
	public class AxisSectionCollection : LabelAwareCollection, IRequiresAmbient, ILegendItemCollection, IDisposable
	{
        #region Rendering globals

        /// <summary>
        /// This walk state persists between Reset and NextSection calls. The walk only moves
        /// forward through the sections in index order, so they are expected to be ordered along
        /// the axis.
        /// </summary>
        int loopIndex;
        double lastTo;
        double lastFrom;
        AxisSection loopSection = null;
        bool inProgress;
        SectionAttributes attrirs;

        SectionAttributes globalAttrs;
        bool xAxis;

        #endregion

        #region Constructors and class initialization

        /// <summary>
        /// Creates an instance of the class.
        /// </summary>
        public AxisSectionCollection()
            : this(null, null)
        {
        }

        internal AxisSectionCollection(IAmbient ambient, Axis parent)
            : base(ambient, false, RepaintFlags.DirtyMaps)
        {
            this.parent = parent;
        }

        #endregion

        #region AxisSectionCollection members

        /// <summary>
        /// To create a new instance of the class
        /// the base instance will have called.
        /// </summary>
        /// <returns>New instance of the class.</returns>
        protected override object NewItem()
        {
            return new AxisSection();
        }

        /// <summary>
        /// The given item is about to be added to this collection.
        /// </summary>
        /// <param name="item">The item being added.</param>
        /// <param name="index">The index where the item is being added.</param>
        protected override void PrepareItemBeforeAdding(object item, int index)
        {
            base.PrepareItemBeforeAdding(item, index);
            AxisSection section = (AxisSection)item;
            // Each added section is bound to the axis that owns this collection.
            section.Axis = parent;
        }

        /// <summary>
        /// Releases the font and pens made for the last section walked.
        /// </summary>
        void IDisposable.Dispose()
        {
            attrirs.Dispose();
        }

		#endregion

        #region Rendering helpers

        /// <summary>
        /// Before any sequence of NextSection calls the renderer calls Reset.
        /// </summary>
        /// <param name="xAxis">True if a x-axis is being painted.</param>
        internal void Reset(bool xAxis)
        {
            // Index -1 makes the first advance land on section 0. Negative infinity makes any
            // first value pass the lower-bound check.
            loopIndex = -1;
            lastTo = lastFrom = double.NegativeInfinity;
            loopSection = null;
            this.xAxis = xAxis;
            // This makes the next NextSection call take the caller's attributes as the baseline to
            // restore.
            inProgress = true;
        }

        /// <summary>
        /// The renderer calls this to obtain the AxisSection that contains a value
        /// while walking along the axis for rendering purposes.
        /// Before any sequence of calls a call to Reset should be issued.
        /// </summary>
        /// <param name="paintMark">The paint object in use.</param>
        /// <param name="parentObject">The Axis object parent of this collection.</param>
        /// <param name="renderAxis">True to apply the section's font, text color and major grid;
        /// otherwise the minor grid is used.</param>
        /// <param name="value">The value along the axis.</param>
        /// <param name="attributes">Attributes for the section.</param>
        /// <returns>The AxisSection containing the value or null if there is none.</returns>
        internal AxisSection NextSection(GalleryPaintMark paintMark, Axis parentObject,
            bool renderAxis, double value, ref SectionAttributes attributes)
        {
            HighlightState state = HighlightState.Normal;
            HighlightState textState = HighlightState.Normal;
            // With an empty collection, end is -1, so the loop exits at once with found false.
            int end = Count - 1;
            bool found = true;
            if (inProgress)
            {
                globalAttrs = attributes;
                inProgress = false;
            }
            if (xAxis)
                value = -value;
            // A value before the current section's start matches nothing, and the index is not
            // moved.
            if (value < lastFrom)
            {
                found = false;
            }
            else
            {
                // A value inside the current section returns it without rebuilding attributes.
                if (value <= lastTo)
                    return (loopSection != null && !loopSection.Visible) ? null : loopSection;
                while (value > lastTo)
                {
                    if (loopIndex >= end)
                    {
                        found = false;
                        break;
                    }
                    loopIndex++;
                    loopSection = this[loopIndex];
                    if (xAxis)
                        lastFrom = -loopSection.To;
                    else
                        lastFrom = loopSection.From;
                    double to;
                    if (xAxis)
                        to = -loopSection.From;
                    else
                        to = loopSection.To;
                    // The value lies in a gap before this section, so step back and let a later
                    // value reach it again.
                    if (value < lastFrom)
                    {
                        loopIndex--;
                        found = false;
                        break;
                    }
                    lastTo = to;
                }
            }
            // Objects made for the previous section are released, and the baseline attributes are
            // restored on every outcome.
            attrirs.Dispose();
            attributes = globalAttrs;
            if (!found || !loopSection.Visible)
            {
                // A value outside every section, or in a hidden section, is drawn as part of the
                // axis itself.
                paintMark.m_gx.CurrentObject = parentObject;
                return null;
            }
            loopSection.GetHighlightState(paintMark, out state, out textState);
            paintMark.m_gx.CurrentObject = loopSection;
            attrirs = new SectionAttributes();
            if (renderAxis)
            {
                FontStyle style = loopSection.FontStyle;
                // A font is created only when the style differs. It is kept in attrirs so that the
                // next call disposes it.
                if (style != attributes.font.Style)
                {
                    Font tempFont = new Font(attributes.font.Name, attributes.font.Size, style);
                    attributes.font = tempFont;
                    attrirs.font = tempFont;
                }
                Color color = loopSection.TextColor;
                if (!color.IsEmpty)
                {
                    color = paintMark.ResolveColor(color, textState);
                    DrawText tempText = new DrawText(attributes.TextDrawer, color);
                    attributes.TextDrawer = tempText;
                    attrirs.TextDrawer = tempText;
                }
            }
            GridLine grid;
            if (renderAxis)
                grid = loopSection.Grids.Major;
            else
                grid = loopSection.Grids.Minor;
            attributes.showGrid = grid.Visible;
            if (attributes.showGrid)
            {
                Pen pen = grid.CreatePen(Color.Empty);
                attributes.penGrid = pen;
                attrirs.penGrid = pen;
            }
            TickMark tickMark;
            if (renderAxis)
                tickMark = loopSection.Grids.Major.TickMark;
            else
                tickMark = loopSection.Grids.Minor.TickMark;
            // TickMark.None keeps the tick mark inherited from the axis.
            if (tickMark != TickMark.None)
                attributes.tickMark = tickMark;
            // Interlacing is overridden only when the section sets its own color.
            if (loopSection.Grids.ShouldSerializeInterlacedColor())
            {
                attributes.colorInterlaced = paintMark.ResolveColor(loopSection.Grids.InterlacedColor, state);
                attributes.interlaced = loopSection.Grids.Interlaced;
            }
            // FallBackUIObject is set to the axis passed in as parentObject.
            loopSection.FallBackUIObject = parentObject;
            return loopSection;
        }

        /// <summary>
        /// The renderer calls this after a walk to release the last section's objects and restore
        /// the baseline.
        /// </summary>
        internal void RestoreAttributes(ref SectionAttributes attributes)
        {
            attrirs.Dispose();
            attributes = globalAttrs;
        }

        #endregion

        /// <summary>
        /// The indexer property returns the indexerth element of the collection.
        /// </summary>
        public new AxisSection this[int index] { get { return (AxisSection)base[index]; } }

        Axis parent = null;

        /// <summary>Obsolete</summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Axis Axis
		{
			get
			{
				return parent;
			}
			internal set
			{
				parent = value;
				// Sections already in the collection are rebound to the new axis.
				foreach (AxisSection arrow in this)
				{
					arrow.Axis = value;
				}
			}
		}

		/// <summary>
		/// Adds the specified axis sections to this collection.
		/// </summary>
		/// <param name="items">AxisSections to add.</param>
		public void AddRange(AxisSection[] items)
		{
			base.AddRange(items);
		}

		/// <summary>
		/// Adds a new axis section to the list of AxisSections
		/// </summary>
		/// <param name="axisSection"></param>
		public void Add(AxisSection axisSection)
		{
			base.Add(axisSection);
		}

		/// <summary>
		/// Inserts a new AxisSection into the collection at the specified index.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="axisSection"></param>
		public void Insert(int index, AxisSection axisSection)
		{
			base.Insert(index, axisSection);
		}

		/// <summary>
		/// Copies the elements to the specified array starting at the specified index.
		/// </summary>
		/// <param name="items"></param>
		/// <param name="index"></param>
		public void CopyTo(AxisSection[] items, int index)
		{
			base.CopyTo(items, index);
		}

		/// <summary>
		/// Removes the specified axis section by value.
		/// </summary>
		/// <param name="item"></param>
		public void Remove(AxisSection item)
		{
			base.Remove(item);
		}

		#region ILegendItemCollection Members

		bool ILegendItemCollection.ShowInLegend
		{
			get
			{
				return Count != 0;
			}
		}

		int ILegendItemCollection.CountVisible()
		{
			// The legend counts only sections whose text is non-empty.
			return ((ILabelCollection)this).CountNotEmpty;
		}

		bool ILegendItemCollection.HasKeyLegends
		{
			get { return false; }
		}

		bool ILegendItemCollection.DrawLine(PaintMarkBase drawLine)
		{
			return false;
		}

		void ILegendItemCollection.BeforeLoop(PaintMarkBase pmb, bool flipped, bool xAxis, ref bool forceHighlight)
		{
			pmb.m_firstSeries = 0;
			// With an empty collection, last is -1.
			pmb.m_lastSeries = Count - 1;
			if (flipped)
				ChartHelpers.Swap(ref pmb.m_firstSeries, ref pmb.m_lastSeries);
			pmb.m_seriesSign = flipped ? -1 : +1;
			// Start one step before the first item, so the first NextItem lands on it. Flipped
			// with Count 3 gives first 2, last 0, sign -1 and current 3.
			pmb.m_currentSeries = pmb.m_firstSeries - pmb.m_seriesSign;
		}

		void ILegendItemCollection.AfterLoop(PaintMarkBase pmb)
		{
		}

		bool ILegendItemCollection.NextItem(PaintMarkBase pmb, bool flipped, out string label, out string secondaryText,
			out ILegendBoxItem element, out int index)
		{
			label = null;
			secondaryText = null;
			element = null;
			index = -1;
			// This stops after the last item. With an empty collection, current -1 equals last -1,
			// so it returns false immediately.
			if (pmb.m_currentSeries == pmb.m_lastSeries)
				return false;
			pmb.m_currentSeries += pmb.m_seriesSign;
			index = pmb.m_currentSeries;
			AxisSection section = this[pmb.m_currentSeries];
			pmb.m_attributesThis.markerShape = MarkerShape.Rect;
			pmb.m_attributesThis.color = section.BackColor;
			// A transparent back color falls back to the text color for the legend marker.
			if (pmb.m_attributesThis.color.A == 0)
				pmb.m_attributesThis.color = section.TextColor;
			pmb.m_attributesThis.flags |= AttributesFlags.NoBorders;
			if (pmb.m_modeHighlight != Internal.Highlight.HighlightModes.None)
				pmb.DimOrHighlight(section.Series, section.Point, false);
			pmb.CreateGDIObjects(false);
			secondaryText = section.Text;
			element = section;
			return true;
		}

		Size ILegendItemCollection.GetTextExtent(IGraphicsEx graphics, Font font, out bool validated, out Size textExtent)
		{
			textExtent = Size.Empty;
			// validateAll is false here, so this call never marks the extent cache valid.
			return ((ILabelCollection)this).GetTextExtent(graphics, font, false, out validated);
		}

		bool ILegendItemCollection.GetHighlightArgs(Chart chart, int index, Internal.Highlight.HighlightEventArgs e)
		{
			AxisSection axisSection = this[index];
			return ((Internal.Highlight.IHighlightObject)axisSection).IsHighlight(chart, null, e);
		}

		ILabelCollection ILegendItemCollection.Labels
		{
			get { return this; }
		}
		#endregion
	}
}
