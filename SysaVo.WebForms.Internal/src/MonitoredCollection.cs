using System;
using System.Collections.ObjectModel;

namespace SysaVo.WebForms.Internal
{
    /// <summary>
    /// A Collection&lt;T&gt; that raises Changed after every insert, set, remove and clear, so
    /// owners can follow edits made through any of its members.
    /// </summary>
    public abstract class MonitoredCollection<T> : Collection<T>
    {
        public event EventHandler Changed;

        protected virtual void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnChanged();
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnChanged();
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            OnChanged();
        }
    }
}
