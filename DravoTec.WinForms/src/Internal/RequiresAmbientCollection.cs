using System;
using System.Collections;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// List of chart objects that share the chart as ambient: every item added gets the ambient
    /// (IRequiresAmbient) and, when the collection positions its items, its index
    /// (IRequiresIndex); every change repaints the chart with the collection's flags.
    /// </summary>
    public abstract class RequiresAmbientCollection : IList, IRequiresAmbient
    {
        private readonly ArrayList items = new ArrayList();
        private readonly bool supportPosition;
        private readonly RepaintFlags repaintFlags;
        private IAmbient ambient;

        protected RequiresAmbientCollection(IAmbient ambient, bool supportPosition, RepaintFlags repaintFlags)
        {
            this.ambient = ambient;
            this.supportPosition = supportPosition;
            this.repaintFlags = repaintFlags;
        }

        protected internal IAmbient Ambient
        {
            get { return ambient; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public object this[int index]
        {
            get { return items[index]; }
            set
            {
                PrepareItemBeforeAdding(value, index);
                items[index] = value;
                Repaint();
            }
        }

        /// <summary>Creates the item a load or a default needs; collections that create items override it.</summary>
        protected virtual object NewItem()
        {
            throw new NotSupportedException();
        }

        /// <summary>Gives the item the ambient and, when positioned, its index.</summary>
        protected virtual void PrepareItemBeforeAdding(object item, int index)
        {
            IRequiresAmbient requiresAmbient = item as IRequiresAmbient;
            if (requiresAmbient != null && ambient != null)
                requiresAmbient.SetAmbient(ambient);
            IRequiresIndex requiresIndex = item as IRequiresIndex;
            if (supportPosition && requiresIndex != null)
                requiresIndex.SetIndex(index);
        }

        public void SetAmbient(IAmbient ambient)
        {
            this.ambient = ambient;
            foreach (object item in items)
            {
                IRequiresAmbient requiresAmbient = item as IRequiresAmbient;
                if (requiresAmbient != null)
                    requiresAmbient.SetAmbient(ambient);
            }
        }

        protected void Repaint()
        {
            if (ambient != null)
                ambient.Repaint(repaintFlags);
        }

        /// <summary>Indexes follow the positions after an insertion or a removal.</summary>
        private void Renumber(int from)
        {
            if (!supportPosition)
                return;
            for (int i = from; i < items.Count; i++)
            {
                IRequiresIndex requiresIndex = items[i] as IRequiresIndex;
                if (requiresIndex != null)
                    requiresIndex.SetIndex(i);
            }
        }

        public int Add(object item)
        {
            int index = items.Count;
            PrepareItemBeforeAdding(item, index);
            items.Add(item);
            Repaint();
            return index;
        }

        protected void AddRange(ICollection newItems)
        {
            foreach (object item in newItems)
                Add(item);
        }

        public virtual void Insert(int index, object item)
        {
            PrepareItemBeforeAdding(item, index);
            items.Insert(index, item);
            Renumber(index + 1);
            Repaint();
        }

        public void Remove(object item)
        {
            int index = items.IndexOf(item);
            if (index >= 0)
                RemoveAt(index);
        }

        public virtual void RemoveAt(int index)
        {
            items.RemoveAt(index);
            Renumber(index);
            Repaint();
        }

        public virtual void Clear()
        {
            items.Clear();
            Repaint();
        }

        public int IndexOf(object item)
        {
            return items.IndexOf(item);
        }

        public bool Contains(object item)
        {
            return items.Contains(item);
        }

        public void CopyTo(Array array, int index)
        {
            items.CopyTo(array, index);
        }

        protected void Sort(IComparer comparer)
        {
            items.Sort(comparer);
            Renumber(0);
            Repaint();
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool IList.IsReadOnly
        {
            get { return false; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return items.SyncRoot; }
        }
    }
}
