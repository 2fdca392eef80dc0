using System;
using System.Collections;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>
    /// The attributes of single points, indexed by series and point. A series of -1 stands for
    /// the point in every series. Reading an indexer creates the attributes when there are none
    /// yet.
    /// </summary>
    public class PointAttributesCollection : IRequiresAmbient, IDisposable, IListPersist, IEnumerable
    {
        private IAmbient ambient;
        private Hashtable table = new Hashtable();

        public PointAttributesCollection() : this(null)
        {
        }

        internal PointAttributesCollection(Chart chart)
        {
            this.ambient = chart;
        }

        void IRequiresAmbient.SetAmbient(IAmbient ambient)
        {
            this.ambient = ambient;
            foreach (PointAttributes attributes in table.Values)
                AmbientUtils.SetAmbient(attributes, ambient);
        }

        void IDisposable.Dispose()
        {
            foreach (PointAttributes attributes in table.Values)
                ((IDisposable)attributes).Dispose();
        }

        static long MakeKey(int series, int point)
        {
            return ((long)series << 32) | (uint)point;
        }

        /// <summary>Gets or sets the attributes of a point in one series.</summary>
        public PointAttributes this[int series, int point]
        {
            get
            {
                PointAttributes attributes = GetAttributes(series, point);
                if (attributes == null)
                {
                    attributes = new PointAttributes(ambient);
                    Store(series, point, attributes);
                }
                return attributes;
            }
            set
            {
                if (value == null)
                    table.Remove(MakeKey(series, point));
                else
                    Store(series, point, value);
                Repaint();
            }
        }

        /// <summary>Gets or sets the attributes of a point in every series.</summary>
        public PointAttributes this[int point]
        {
            get { return this[-1, point]; }
            set { this[-1, point] = value; }
        }

        /// <summary>Gets the number of points that have attributes.</summary>
        public int Count
        {
            get { return table.Count; }
        }

        /// <summary>Removes the attributes of every point.</summary>
        public void Clear()
        {
            table.Clear();
            Repaint();
        }

        public IEnumerator GetEnumerator()
        {
            return table.Values.GetEnumerator();
        }

        public override string ToString()
        {
            return "Point Attributes";
        }

        void Store(int series, int point, PointAttributes attributes)
        {
            attributes.Series = series;
            attributes.Point = point;
            AmbientUtils.SetAmbient(attributes, ambient);
            attributes.RefreshMultiMask();
            table[MakeKey(series, point)] = attributes;
        }

        void Repaint()
        {
            if (ambient != null)
                ambient.Repaint(RepaintFlags.UpdateDataAndWindow);
        }

        /// <summary>The attributes of the point, or null when it has none.</summary>
        internal PointAttributes GetAttributes(int series, int point)
        {
            return (PointAttributes)table[MakeKey(series, point)];
        }

        /// <summary>
        /// Gives a point the attributes a condition matched, or takes them away (null). The
        /// conditional attributes object is shared by every point it matched.
        /// </summary>
        internal void SetCalculated(int series, int point, PointAttributes attributes)
        {
            long key = MakeKey(series, point);
            if (attributes == null)
            {
                table.Remove(key);
                return;
            }
            attributes.RefreshMultiMask();
            table[key] = attributes;
        }

        /// <summary>
        /// Applies the point's attributes for every series first and then those for this series,
        /// so the more specific ones win. Returns true when something was applied.
        /// </summary>
        internal bool ApplyAttributesAt(int series, int point, AttributesBase attributes)
        {
            bool applied = false;
            PointAttributes all = GetAttributes(-1, point);
            if (all != null && all.Apply(attributes))
                applied = true;
            if (series != -1)
            {
                PointAttributes one = GetAttributes(series, point);
                if (one != null && one.Apply(attributes))
                    applied = true;
            }
            return applied;
        }

        /// <summary>
        /// Removes the attribute from every point; points left without attributes are dropped.
        /// </summary>
        internal void RemoveAttributeFromAll(AttributeCode code)
        {
            ArrayList empty = new ArrayList();
            foreach (DictionaryEntry de in table)
            {
                if (((PointAttributes)de.Value).RemoveAttribute(code))
                    empty.Add(de.Key);
            }
            foreach (object key in empty)
                table.Remove(key);
        }

        #region IListPersist

        int IListPersist.GetIndexes(out string[] indexNames)
        {
            indexNames = new string[] { "series", "point" };
            return 2;
        }

        void IListPersist.SetItem(int[] indexes, object item)
        {
            Store(indexes[0], indexes[1], (PointAttributes)item);
        }

        void IListPersist.EnumeratedItemToIndex(object item, out int[] indexes, out object value)
        {
            PointAttributes attributes = (PointAttributes)item;
            indexes = new int[] { attributes.Series, attributes.Point };
            value = item;
        }

        void IListPersist.Clear()
        {
            table.Clear();
        }

        object IListPersist.ItemFromIndex(int[] indexes)
        {
            return this[indexes[0], indexes[1]];
        }

        #endregion
    }
}
