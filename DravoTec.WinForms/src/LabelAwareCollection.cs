using System;
using System.Drawing;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>
    /// Class that extends AttributesCollection for legend items
    /// </summary>
    public abstract class LabelAwareCollection : DravoTec.WinForms.Internal.RequiresAmbientCollection, IRequiresAmbient, IPersistable, ILabelCollection, AttributeCollection
    {
        /// <summary>
        /// These two flags guard the cached extent and non-empty count. While a flag is false, the
        /// next read rebuilds that value from every label.
        /// </summary>
        private bool validMaxExtent;
        private bool validCountNotEmpty;
        /// <summary>
        /// These are the indexes of the labels that set the widest and tallest extent. They let a
        /// font change remeasure two labels instead of all of them.
        /// </summary>
        private int indexMaxWidth = 0;
        private int indexMaxHeight = 0;
        private Size maxExtent = new Size(0, 0);
        private int countNotEmpty;
        private Font fontCache;


        /// <summary>
        /// Creates an instance of the class.
        /// </summary>
        /// <param name="supportPosition">If true then items of the collection can specify
        /// a position attribute indicating where the corresponding label should be located.</param>
        /// <param name="repaintFlags">The settings to pass to InvalidateChart when the collection is modified.
        /// To precisely specify when the FastLegends feature should clear its cache.</param>
        protected LabelAwareCollection(bool supportPosition, RepaintFlags repaintFlags)
            : this(null, supportPosition, repaintFlags)
        {
        }

        /// <summary>
        /// Creates an instance of the class, using a UIObject as 'ambient' to draw the items.
        /// </summary>
        /// <param name="ambient">The UIObject to use as parent for this collection.</param>
        /// <param name="supportPosition">True if this collection can position its label items (rare).</param>
        /// <param name="repaintFlags">If there is an ambient set, how often should it be repainted?</param>
        protected LabelAwareCollection(
            IAmbient ambient,
            bool supportPosition,
            RepaintFlags repaintFlags)
            : base(ambient, supportPosition, repaintFlags)
        {
            // Start with every cache invalid, so the first read measures and counts from scratch.
            ClearCount();
            if (ambient != null)
                ambient.ReloadLegendBox();
        }

        #region IRequiresAmbient Members

        /// <summary>
        /// Sets the 'ambient' UIObject for this collection, which is the parent
        /// of this collection. The parent gets repainted on any modification to
        /// this collection. To notify the parent, you have to call its InvalidateChart
        /// method. Also the collection gathers the repaint flags from the parent.
        /// </summary>
        /// <param name="ambient">The UIObject which is the 'parent' of this collection.</param>
        void IRequiresAmbient.SetAmbient(IAmbient ambient)
        {
            base.SetAmbient(ambient);
            // With FastLegends the cached sizes outlive repaints, so sizes measured for the
            // previous ambient are dropped here.
            if (ambient.ScaleInfo.IsStyle(ChartStyles.FastLegends))
                InvalidateCache();
            // Reload the legend even without FastLegends, because the new parent may show these
            // labels.
            ambient.ReloadLegendBox();
        }

        #endregion

        #region IPersistable Members

        void IPersistable.Serialize(bool saving, IPersistBase parent)
        {
            Serialize(saving);
        }

        /// <summary>
        /// Serializes the instance to/from XML.
        /// </summary>
        /// <param name="saving">True if saving, false if loading.</param>
        protected void Serialize(bool saving)
        {
            // After loading, the labels may no longer match what was counted or measured, so both
            // caches are dropped. Saving leaves them intact.
            if (!saving)
                InvalidateCache();
        }

        #endregion

        #region ILabelCollection Members

        int ILabelCollection.CountNotEmpty
        {
            get
            {
                // The count is rebuilt lazily, only when it is read while invalid.
                if (!validCountNotEmpty)
                    CalculateCountNotEmpty();
                return countNotEmpty;
            }
        }

        bool ILabelCollection.IsEmpty
        {
            get { return Count == 0; }
        }

        void ILabelCollection.Clear()
        {
            ClearCount();
        }

        Size ILabelCollection.GetTextExtent(
            IGraphicsEx graphics, Font font, bool validateAll, out  bool validatedAll)
        {
            // This is the fast path when the cache is valid but the font changed or the chart is
            // printing. Only the remembered widest and tallest labels are remeasured; with 100
            // labels that is 2 MeasureString calls, not 100. The sizes are truncated to int.
            if (validMaxExtent && (font != fontCache || Ambient.ScaleInfo.IsPrinting) && graphics != null)
            {
                ILabelCollection labels = this;
                SizeF textSizeF = graphics.MeasureString(labels[indexMaxWidth], font);
                int width = (int)textSizeF.Width;
                textSizeF = graphics.MeasureString(labels[indexMaxHeight], font);
                int height = (int)textSizeF.Height;
                validatedAll = true;
                return new Size(width, height);
            }
            // With a valid cache and the same font, the cached extent is returned and validatedAll
            // stays false.
            validatedAll = false;
            // A full pass measures every label. The result is kept as valid only when the caller
            // asked for validateAll; otherwise the next call measures again.
            if (!validMaxExtent)
            {
                CalculateMaxExtent(graphics, font);
                validatedAll = true;
                if (validateAll)
                {
                    validMaxExtent = true;
                    fontCache = font;
                }
            }
            return maxExtent;
        }

        string ILabelCollection.this[int index]
        {
            get { return (this[index] as ICollectionOwner).Text; }
            set { (this[index] as ICollectionOwner).Text = value; }
        }

        #endregion

        void InvalidateCache()
        {
            validMaxExtent = validCountNotEmpty = false;
        }

        void CalculateMaxExtent(IGraphicsEx graphics, Font font)
        {
            // Start from 0x0, so an empty collection yields 0x0. With no items, the index fields
            // keep their previous values.
            maxExtent = new Size(0, 0);
            ILabelCollection labels = this;
            for (int index = 0; index < Count; index++)
            {
                Size textExtent = graphics.MeasureString(labels[index], font).ToSize();
                // The comparison is strict, so on equal widths or heights the first label keeps
                // the index.
                if (textExtent.Width > maxExtent.Width)
                {
                    maxExtent.Width = textExtent.Width;
                    indexMaxWidth = index;
                }
                if (textExtent.Height > maxExtent.Height)
                {
                    maxExtent.Height = textExtent.Height;
                    indexMaxHeight = index;
                }
            }
        }

        void CalculateCountNotEmpty()
        {
            string value;
            // The flag is set before counting, and the whole count is rebuilt from zero.
            validCountNotEmpty = true;
            countNotEmpty = 0;
            ILabelCollection labels = this;
            for (int index = 0; index < Count; index++)
            {
                value = labels[index];
                // Null and "" both count as empty; a label of spaces counts as non-empty.
                if (!String.IsNullOrEmpty(value))
                    countNotEmpty++;
            }
        }

        /// <summary>
        /// To be called from the constructors.
        /// </summary>
        protected void ClearCount()
        {
            validMaxExtent = validCountNotEmpty = false;
            indexMaxWidth = indexMaxHeight = 0;
            countNotEmpty = 0;
            maxExtent = new Size(0, 0);
        }

        /// <summary>
        /// To be called from the indexer's set method.
        /// </summary>
        /// <param name="index">Index of the label being updated.</param>
        /// <param name="text">The new text.</param>
        protected void UpdateText(int index, string text)
        {
            // The index may equal Count while an item is being added. The old text is then treated
            // as empty, so the new label is counted as a gain.
            int count = Count;
            ILabelCollection labels = this;
            string value;
            if ((index >= 0) && (index < count))
                value = labels[index];
            else
                value = String.Empty;
            // Null is normalized to "", so the length checks below cannot fail.
            if (value == null)
                value = String.Empty;
            if (text == null)
                text = String.Empty;
            bool modified = false;
            // The count is adjusted only while it is valid; otherwise it is recomputed on the next
            // read.
            if (validCountNotEmpty)
            {
                bool thisEmptyBefore = value.Length == 0;
                bool thisEmptyNow = text.Length == 0;
                if ((thisEmptyBefore) && (!thisEmptyNow))
                {
                    modified = true;
                    countNotEmpty++;
                }
                else
                {
                    if ((!thisEmptyBefore) && (thisEmptyNow))
                    {
                        modified = true;
                        countNotEmpty--;
                    }
                }
            }
            if (validMaxExtent)
            {
                Size newSize = Size.Empty;
                Size oldSize = Size.Empty;
                // The graphics object is disposed after measuring. If measuring throws, the extent
                // cache is dropped rather than left stale.
                IGraphicsEx graphics = ChartHelpers.CreateGraphics(Ambient);
                try
                {
                    oldSize = graphics.MeasureString(value, fontCache).ToSize();
                    newSize = graphics.MeasureString(text, fontCache).ToSize();
                }
                catch
                {
                    validMaxExtent = false;
                }
                graphics.Dispose();
                // If this label set the maximum width and does not grow, another label may now be
                // widest, so the maximum can't be derived incrementally. For example, a max of 80
                // from this label becomes 50, and the real max is unknown. In that case the cache
                // is dropped.
                if (!validMaxExtent ||
                    ((newSize.Width <= oldSize.Width) && (oldSize.Width == maxExtent.Width)))
                {
                    validMaxExtent = false;
                    modified = true;
                }
                else
                {
                    // A label that grows past the cached maximum becomes the new widest or
                    // tallest, and its index is recorded.
                    if (newSize.Width > maxExtent.Width)
                    {
                        maxExtent.Width = newSize.Width;
                        indexMaxWidth = index;
                        modified = true;
                    }
                    if (newSize.Height > maxExtent.Height)
                    {
                        maxExtent.Height = newSize.Height;
                        indexMaxHeight = index;
                        modified = true;
                    }
                }
            }
            else
            {
                // Without a valid extent, every text change is treated as a layout change.
                modified = true;
            }
            if (Ambient == null)
                return;
            // NoLegInvalidate suppresses any repaint from label edits.
            if (Ambient.ScaleInfo.IsStyle(ChartStyles.NoLegInvalidate))
                return;
            RepaintFlags flags = RepaintFlags.DirtyMaps | RepaintFlags.Repaint;
            if (modified)
            {
                flags |= (RepaintFlags.RecalculateObjects | RepaintFlags.ReprocessData | RepaintFlags.RecalculateChart);
                // Count zero means the first item is going into an empty collection, so the legend
                // layout must be recalculated as well.
                if (count == 0)
                    flags |= RepaintFlags.RecalculateLegend;
            }
            Ambient.Repaint(flags);
        }

        #region AttributeCollection Members

        void AttributeCollection.UpdateText(int index, string text)
        {
            UpdateText(index, text);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The given item is about to be added to this collection.
        /// </summary>
        /// <param name="item">The item being added.</param>
        /// <param name="index">The index where the item is being added.</param>
        protected override void PrepareItemBeforeAdding(object item, int index)
        {
            base.PrepareItemBeforeAdding(item, index);
            ICollectionOwner attributesData = item as ICollectionOwner;
            attributesData.SetCollection(this);
            // The item's text is run through UpdateText at its insertion index, so the caches
            // include it from the start.
            UpdateText(index, attributesData.Text);
        }

        /// <summary>
        /// Inserts the given item at the given index.
        /// </summary>
        /// <param name="index">The index where the item is inserted.</param>
        /// <param name="item">The item to insert.</param>
        public override void Insert(int index, object item)
        {
            // The new label replaces no text, and the labels from index on move down by one, so
            // the count and the extent are rebuilt on the next read instead of adjusted.
            InvalidateCache();
            base.Insert(index, item);
        }

        /// <summary>
        /// The indicated item is about to be removed from this collection.
        /// </summary>
        /// <param name="index">The index of the item being removed.</param>
        public override void RemoveAt(int index)
        {
            // Removal is treated as setting the text to empty while the item still exists. This
            // keeps the count and extent consistent before the base removes it.
            UpdateText(index, String.Empty);
            // The labels after it move up by one, and the remembered widest and tallest indexes
            // with them; when one of those labels is the one removed, the extent is measured again.
            if (index == indexMaxWidth || index == indexMaxHeight)
                validMaxExtent = false;
            if (index < indexMaxWidth)
                indexMaxWidth--;
            if (index < indexMaxHeight)
                indexMaxHeight--;
            base.RemoveAt(index);
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public override void Clear()
        {
            // Caches are reset after the base clears, so no stale index points past the end.
            base.Clear();
            ClearCount();
        }

        #endregion
    }
}
