using System;
using System.Drawing;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The custom items of the legend box. They are listed after the series, axes and sections,
    /// in the order they were added.
    /// </summary>
    public class CustomLegendItemCollection : RequiresAmbientCollection, IRequiresAmbient, ILegendItemCollection, ILabelCollection
    {
        public CustomLegendItemCollection() : this(null)
        {
        }

        internal CustomLegendItemCollection(IAmbient ambient)
            : base(ambient, false, RepaintFlags.LegendBox | RepaintFlags.Resize)
        {
            // The chart caches the legend's collections, and this one joins them only once it
            // exists.
            if (ambient != null)
                ambient.ReloadLegendBox();
        }

        void IRequiresAmbient.SetAmbient(IAmbient ambient)
        {
            SetAmbient(ambient);
            if (ambient != null)
                ambient.ReloadLegendBox();
        }

        /// <summary>Gets the item at the specified index.</summary>
        public new CustomLegendItem this[int index]
        {
            get { return (CustomLegendItem)base[index]; }
        }

        /// <summary>Adds an item to the end of the collection.</summary>
        public int Add(CustomLegendItem item)
        {
            return base.Add(item);
        }

        /// <summary>Inserts an item at the specified index.</summary>
        public void Insert(int index, CustomLegendItem item)
        {
            base.Insert(index, item);
        }

        /// <summary>Removes the specified item.</summary>
        public void Remove(CustomLegendItem item)
        {
            base.Remove(item);
        }

        public override string ToString()
        {
            return "Custom Legend Items";
        }

        #region ILegendItemCollection

        bool ILegendItemCollection.ShowInLegend
        {
            get { return Count != 0; }
        }

        int ILegendItemCollection.CountVisible()
        {
            return ((ILabelCollection)this).CountNotEmpty;
        }

        bool ILegendItemCollection.HasKeyLegends
        {
            get { return false; }
        }

        bool ILegendItemCollection.DrawLine(PaintMarkBase pmb)
        {
            return false;
        }

        void ILegendItemCollection.BeforeLoop(PaintMarkBase pmb, bool flipped, bool useSA, ref bool showall)
        {
            pmb.m_firstSeries = 0;
            pmb.m_lastSeries = Count - 1;
            if (flipped)
                ChartHelpers.Swap(ref pmb.m_firstSeries, ref pmb.m_lastSeries);
            pmb.m_seriesSign = flipped ? -1 : +1;
            // One step before the first item, so the first NextItem lands on it.
            pmb.m_currentSeries = pmb.m_firstSeries - pmb.m_seriesSign;
        }

        void ILegendItemCollection.AfterLoop(PaintMarkBase pmb)
        {
        }

        bool ILegendItemCollection.NextItem(PaintMarkBase pmb, bool showall, out string label, out string text,
            out ILegendBoxItem element, out int index)
        {
            label = null;
            text = null;
            element = null;
            index = -1;
            if (pmb.m_currentSeries == pmb.m_lastSeries)
                return false;
            pmb.m_currentSeries += pmb.m_seriesSign;
            index = pmb.m_currentSeries;
            CustomLegendItem item = this[index];
            text = item.Text;
            element = item;
            if (pmb.m_bDetecting)
                return true;
            pmb.m_attributesThis.markerShape = item.MarkerShape;
            pmb.m_attributesThis.color = item.Color;
            // A transparent marker would still show its border, so the border goes too.
            if (item.Color.A == 0)
                pmb.m_attributesThis.flags |= AttributesFlags.NoBorders;
            else
                pmb.m_attributesThis.flags &= ~AttributesFlags.NoBorders;
            pmb.CreateGDIObjects(false);
            return true;
        }

        Size ILegendItemCollection.GetTextExtent(IGraphicsEx g, Font font, out bool physical, out Size minSize)
        {
            bool validated;
            minSize = Size.Empty;
            // Measured with the graphics given, so the extent is already in device units.
            physical = true;
            return ((ILabelCollection)this).GetTextExtent(g, font, true, out validated);
        }

        bool ILegendItemCollection.GetHighlightArgs(Chart chart, int index, HighlightEventArgs args)
        {
            // A custom item stands for no data, so there is nothing to highlight.
            return false;
        }

        ILabelCollection ILegendItemCollection.Labels
        {
            get { return this; }
        }

        #endregion

        #region ILabelCollection

        string ILabelCollection.this[int index]
        {
            get { return this[index].Text; }
            set { this[index].Text = value; }
        }

        int ILabelCollection.CountNotEmpty
        {
            get
            {
                int count = 0;
                for (int i = 0; i < Count; i++)
                {
                    if (!string.IsNullOrEmpty(this[i].Text))
                        count++;
                }
                return count;
            }
        }

        int ILabelCollection.Count
        {
            get { return Count; }
        }

        bool ILabelCollection.IsEmpty
        {
            get { return Count == 0; }
        }

        void ILabelCollection.Clear()
        {
            for (int i = 0; i < Count; i++)
                this[i].Text = null;
        }

        Size ILabelCollection.GetTextExtent(IGraphicsEx graphics, Font font, bool validateAll, out bool validatedAll)
        {
            Size extent = Size.Empty;
            for (int i = 0; i < Count; i++)
            {
                string text = this[i].Text;
                if (string.IsNullOrEmpty(text))
                    continue;
                Size size = graphics.MeasureString(text, font).ToSize();
                extent.Width = Math.Max(extent.Width, size.Width);
                extent.Height = Math.Max(extent.Height, size.Height);
            }
            validatedAll = true;
            return extent;
        }

        #endregion
    }
}
