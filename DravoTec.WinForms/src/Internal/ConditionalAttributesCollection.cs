using System;
using System.Collections;
using System.Drawing;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The conditional attributes of the chart. Each recalculation tests every point of the data
    /// against the conditions and gives the matching points the attributes of the last matching
    /// entry, through the chart's point attributes (which is why point attributes are not saved
    /// along with conditional ones).
    /// </summary>
    public class ConditionalAttributesCollection : RequiresAmbientCollection, ILegendItemCollection, ILabelCollection, AttributeCollection, IDisposable
    {
        private Chart chart;
        private PointAttributesCollection points;
        private Hashtable matches = new Hashtable();
        private int suspended;

        public ConditionalAttributesCollection()
            : this(null, null)
        {
        }

        internal ConditionalAttributesCollection(Chart chart, PointAttributesCollection points)
            : base(chart, true, RepaintFlags.UpdateDataAndWindow | RepaintFlags.LegendBox | RepaintFlags.Resize)
        {
            this.chart = chart;
            this.points = points;
            if (chart != null)
                ((IAmbient)chart).ReloadLegendBox();
        }

        void IDisposable.Dispose()
        {
            matches.Clear();
        }

        /// <summary>Gets the conditional attributes at the specified index.</summary>
        public new ConditionalAttributes this[int index]
        {
            get { return (ConditionalAttributes)base[index]; }
        }

        /// <summary>Adds conditional attributes and recalculates.</summary>
        public int Add(ConditionalAttributes item)
        {
            int index = base.Add(item);
            Recalculate();
            return index;
        }

        /// <summary>Inserts conditional attributes at the specified index and recalculates.</summary>
        public void Insert(int index, ConditionalAttributes item)
        {
            base.Insert(index, item);
            Recalculate();
        }

        /// <summary>Removes the specified conditional attributes; RemoveAt recalculates.</summary>
        public void Remove(ConditionalAttributes item)
        {
            base.Remove(item);
        }

        public override void RemoveAt(int index)
        {
            base.RemoveAt(index);
            Recalculate();
        }

        public override void Clear()
        {
            base.Clear();
            Recalculate();
        }

        protected override void PrepareItemBeforeAdding(object item, int index)
        {
            base.PrepareItemBeforeAdding(item, index);
            ICollectionOwner owner = item as ICollectionOwner;
            if (owner != null)
                owner.SetCollection(this);
        }

        public override string ToString()
        {
            return "Conditional Attributes";
        }

        static long MakeKey(int series, int point)
        {
            return ((long)series << 32) | (uint)point;
        }

        IData Data
        {
            get { return chart == null ? null : ((IAmbient)chart).ScaleInfo.m_data; }
        }

        /// <summary>Stops recalculating until ResumeUpdate, for example while data is loaded.</summary>
        internal void SuspendUpdate()
        {
            suspended++;
        }

        internal void ResumeUpdate()
        {
            if (suspended > 0)
                suspended--;
        }

        /// <summary>
        /// Tests every point again. The points matched before lose their conditional
        /// attributes first, so a point no longer matching shows its normal attributes.
        /// </summary>
        internal void Recalculate()
        {
            if (suspended != 0 || chart == null)
                return;
            IData data = Data;
            RemoveMatches();
            if (data != null && Count != 0)
            {
                int seriesCount = data.Series;
                int pointCount = data.Points;
                for (int series = 0; series < seriesCount; series++)
                {
                    for (int point = 0; point < pointCount; point++)
                        Evaluate(data, series, point);
                }
            }
            Repaint();
        }

        /// <summary>Tests one point again after its value changed.</summary>
        internal void UpdatePoint(DataValues values, int series, int point)
        {
            IData data = (IData)values;
            if (suspended != 0 || chart == null || Count == 0)
                return;
            long key = MakeKey(series, point);
            if (matches.ContainsKey(key))
            {
                matches.Remove(key);
                if (points != null)
                    points.SetCalculated(series, point, null);
            }
            Evaluate(data, series, point);
        }

        /// <summary>
        /// The data shown changed (dual data switched): the matches are dropped and the chart's
        /// current point attributes are used from now on.
        /// </summary>
        internal void ResetData()
        {
            RemoveMatches();
            if (chart != null)
                points = chart.Points;
        }

        void Evaluate(IData data, int series, int point)
        {
            ConditionalAttributes match = null;
            for (int i = 0; i < Count; i++)
            {
                if (this[i].IsMatch(data, series, point))
                    match = this[i];
            }
            if (match == null)
                return;
            ConditionalAttributesEventArgs e = new ConditionalAttributesEventArgs(series, point, match);
            chart.OnConditionalAttributes(e);
            match = e.Attributes;
            if (match == null)
                return;
            matches[MakeKey(series, point)] = match;
            if (points != null)
                points.SetCalculated(series, point, match);
        }

        void RemoveMatches()
        {
            if (points != null)
            {
                foreach (long key in matches.Keys)
                    points.SetCalculated((int)(key >> 32), (int)key, null);
            }
            matches.Clear();
        }

        /// <summary>
        /// Applies the conditional attributes matched at the series and point the attributes
        /// are for.
        /// </summary>
        internal void ApplyTo(AttributesBase attributes)
        {
            ConditionalAttributes match = (ConditionalAttributes)matches[MakeKey(attributes.seriesIndex, attributes.pointIndex)];
            if (match != null)
                match.Apply(attributes);
        }

        #region AttributeCollection

        void AttributeCollection.UpdateText(int index, string text)
        {
            Repaint();
        }

        #endregion

        #region ILegendItemCollection

        bool ILegendItemCollection.ShowInLegend
        {
            get { return ((ILabelCollection)this).CountNotEmpty != 0; }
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
            ConditionalAttributes item = this[index];
            text = item.Text;
            if (pmb.m_bDetecting)
                return true;
            item.Apply(pmb.m_attributesThis);
            pmb.CreateGDIObjects(false);
            return true;
        }

        Size ILegendItemCollection.GetTextExtent(IGraphicsEx g, Font font, out bool physical, out Size minSize)
        {
            bool validated;
            minSize = Size.Empty;
            physical = true;
            return ((ILabelCollection)this).GetTextExtent(g, font, true, out validated);
        }

        bool ILegendItemCollection.GetHighlightArgs(Chart chart, int index, HighlightEventArgs args)
        {
            args.Resolver = new PointAttributesResolver(chart, this[index]);
            return true;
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
