using System;
using System.Collections;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The legend box attributes of whole collections (series, axis labels, sections...) and of
    /// single items in them. Reading an indexer creates the attributes when there are none yet.
    /// </summary>
    public class LegendItemAttributesCollection : IRequiresAmbient, IPersistable
    {
        /// <summary>The item index under which the attributes of a whole collection are kept.</summary>
        private const int CollectionIndex = -1;

        private IAmbient ambient;
        private Hashtable table = new Hashtable();
        private ArrayList pending;

        public LegendItemAttributesCollection() : this(null)
        {
        }

        internal LegendItemAttributesCollection(IAmbient ambient)
        {
            this.ambient = ambient;
        }

        void IRequiresAmbient.SetAmbient(IAmbient ambient)
        {
            this.ambient = ambient;
            ResolvePending();
        }

        /// <summary>
        /// Entries are saved with the position of their collection in the chart's legend list,
        /// since the collections themselves are saved elsewhere. Loaded entries wait for the
        /// chart when it is not known yet.
        /// </summary>
        void IPersistable.Serialize(bool saving, IPersistBase persist)
        {
            ResolvePending();
            ILegendItemCollection[] collections = ambient != null ? ambient.LegendBoxItems : null;
            ArrayList entries = new ArrayList(table);
            int count = saving ? entries.Count : 0;
            persist.Serialize("Count", ref count, 0);
            if (!saving)
                table.Clear();
            for (int i = 0; i < count; i++)
            {
                if (!persist.OpenElement("Item" + i.ToString(System.Globalization.CultureInfo.InvariantCulture)))
                    continue;
                int position = -1;
                int index = CollectionIndex;
                LegendItemAttributes attributes = null;
                if (saving)
                {
                    DictionaryEntry de = (DictionaryEntry)entries[i];
                    Key key = (Key)de.Key;
                    if (collections != null)
                        position = Array.IndexOf(collections, key.collection);
                    index = key.index;
                    attributes = (LegendItemAttributes)de.Value;
                }
                persist.Serialize("Collection", ref position, -1);
                persist.Serialize("Index", ref index, CollectionIndex);
                attributes = (LegendItemAttributes)persist.Serialize("Attributes", attributes, "LegendItemAttributes", ObjFlags.None);
                persist.CloseElement();
                if (!saving && attributes != null && position >= 0)
                {
                    if (pending == null)
                        pending = new ArrayList();
                    pending.Add(new PendingEntry(position, index, attributes));
                }
            }
            ResolvePending();
        }

        void ResolvePending()
        {
            if (pending == null || ambient == null)
                return;
            ILegendItemCollection[] collections = ambient.LegendBoxItems;
            foreach (PendingEntry entry in pending)
            {
                if (entry.position < collections.Length)
                    Store(collections[entry.position], entry.index, entry.attributes);
            }
            pending = null;
        }

        /// <summary>Gets or sets the attributes of a whole collection of the legend box.</summary>
        public LegendItemAttributes this[ILegendBoxItemCollection collection]
        {
            get { return this[collection, CollectionIndex]; }
            set { this[collection, CollectionIndex] = value; }
        }

        /// <summary>Gets or sets the attributes of one item of a collection of the legend box.</summary>
        public LegendItemAttributes this[ILegendBoxItemCollection collection, int index]
        {
            get
            {
                LegendItemAttributes attributes = GetAttributes(collection, index);
                if (attributes == null)
                {
                    attributes = new LegendItemAttributes();
                    Store(collection, index, attributes);
                }
                return attributes;
            }
            set
            {
                Store(collection, index, value);
                Changed();
            }
        }

        /// <summary>Gets the number of collections and items that have attributes.</summary>
        public int Count
        {
            get { return table.Count; }
        }

        /// <summary>Removes every attribute.</summary>
        public void Clear()
        {
            table.Clear();
            pending = null;
            Changed();
        }

        void Store(ILegendBoxItemCollection collection, int index, LegendItemAttributes attributes)
        {
            Key key = new Key(collection, index);
            if (attributes == null)
            {
                table.Remove(key);
                return;
            }
            attributes.Owner = this;
            table[key] = attributes;
        }

        /// <summary>
        /// Drops the attributes of an item that leaves its collection; the attributes of the items
        /// after it move down one index with them.
        /// </summary>
        public void RemoveItemFromList(ILegendBoxItemCollection collection, int index)
        {
            ResolvePending();
            ArrayList moved = new ArrayList();
            foreach (DictionaryEntry de in new ArrayList(table))
            {
                Key key = (Key)de.Key;
                if (key.index < index || !object.Equals(key.collection, collection))
                    continue;
                table.Remove(key);
                if (key.index > index)
                    moved.Add(new DictionaryEntry(new Key(collection, key.index - 1), de.Value));
            }
            foreach (DictionaryEntry de in moved)
                table[de.Key] = de.Value;
            Changed();
        }

        /// <summary>The attributes of a whole collection, or null when it has none.</summary>
        internal LegendItemAttributes GetAttributes(ILegendBoxItemCollection collection)
        {
            return GetAttributes(collection, CollectionIndex);
        }

        /// <summary>The attributes of one item, or null when it has none.</summary>
        internal LegendItemAttributes GetAttributes(ILegendBoxItemCollection collection, int index)
        {
            ResolvePending();
            return (LegendItemAttributes)table[new Key(collection, index)];
        }

        /// <summary>
        /// Orders the legend's collections as the chart lists them. ArrayList.Sort is not stable,
        /// so the chart's own order is the key rather than equal ranks.
        /// </summary>
        internal IComparer GetComparer()
        {
            ILegendItemCollection[] order = ambient != null ? ambient.LegendBoxItems : new ILegendItemCollection[0];
            return new LegendOrderComparer(order);
        }

        /// <summary>A change of any attributes lays the legend box out again.</summary>
        internal void Changed()
        {
            if (ambient != null)
                ambient.Repaint(RepaintFlags.LegendBox | RepaintFlags.Resize);
        }

        public override string ToString()
        {
            return "Legend Item Attributes";
        }

        /// <summary>
        /// Collections compare with their own Equals, so a collection rebuilt for the same data
        /// (the series of a dual-data chart, for example) keeps its attributes.
        /// </summary>
        sealed class Key
        {
            internal readonly ILegendBoxItemCollection collection;
            internal readonly int index;

            internal Key(ILegendBoxItemCollection collection, int index)
            {
                this.collection = collection;
                this.index = index;
            }

            public override bool Equals(object obj)
            {
                Key other = obj as Key;
                return other != null && other.index == index && object.Equals(collection, other.collection);
            }

            public override int GetHashCode()
            {
                return (collection == null ? 0 : collection.GetHashCode()) ^ (index * 397);
            }
        }

        sealed class PendingEntry
        {
            internal readonly int position;
            internal readonly int index;
            internal readonly LegendItemAttributes attributes;

            internal PendingEntry(int position, int index, LegendItemAttributes attributes)
            {
                this.position = position;
                this.index = index;
                this.attributes = attributes;
            }
        }

        sealed class LegendOrderComparer : IComparer
        {
            readonly ILegendItemCollection[] order;

            internal LegendOrderComparer(ILegendItemCollection[] order)
            {
                this.order = order;
            }

            public int Compare(object x, object y)
            {
                return Array.IndexOf(order, x) - Array.IndexOf(order, y);
            }
        }
    }
}
