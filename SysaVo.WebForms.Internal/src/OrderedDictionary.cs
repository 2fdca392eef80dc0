/*
 * Keeps items in list order and also indexes them in a dictionary by a key that subclasses extract
 * from each value. Every insert, replace, remove and clear goes through the overridden base
 * collection hooks, which update the dictionary before the list changes, so both stay in step.
 */
using System;
using System.Collections.Generic;

namespace SysaVo.WebForms.Internal
{
    public abstract class OrderedDictionary<TKey, TValue> : MonitoredCollection<TValue>
    {
        private Dictionary<TKey, TValue> _dict;

        public OrderedDictionary()
        {
            _dict = new Dictionary<TKey, TValue>();
        }

        public OrderedDictionary(IEqualityComparer<TKey> comparer)
        {
            _dict = new Dictionary<TKey, TValue>(comparer);
        }

        protected abstract TKey GetKeyFromValue(TValue key);

        /// <summary>
        /// Returns default(TValue) for a missing key instead of throwing.
        /// </summary>
        public virtual TValue this[TKey key]
        {
            get
            {
                if (_dict.TryGetValue(key, out TValue value))
                    return value;
                return default;
            }
        }

        protected override void ClearItems()
        {
            _dict.Clear();
            base.ClearItems();
        }

        protected override void RemoveItem(int index)
        {
            _dict.Remove(GetKeyFromValue(Items[index]));
            base.RemoveItem(index);
        }

        /// <summary>
        /// A null old item has no key to remove. A new item whose key matches another entry
        /// overwrites that entry's dictionary slot.
        /// </summary>
        protected override void SetItem(int index, TValue item)
        {
            TValue oldItem = Items[index];
            if (oldItem != null)
                _dict.Remove(GetKeyFromValue(oldItem));
            var key = GetKeyFromValue(item);
            _dict[key] = item;
            base.SetItem(index, item);
        }

        /// <summary>
        /// If two items share a key, both stay in the list, but the dictionary keeps only the later
        /// one. Removing either item then removes the key.
        /// </summary>
        protected override void InsertItem(int index, TValue item)
        {
            var key = GetKeyFromValue(item);
            _dict[key] = item;
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Call this when an item's key changes so that lookups follow it. It throws
        /// KeyNotFoundException if oldKey is absent.
        /// </summary>
        protected void UpdateIdReference(TKey oldKey, TKey newKey)
        {
            var value = _dict[oldKey];
            _dict.Remove(oldKey);
            _dict[newKey] = value;
        }

        /// <summary>
        /// A null item falls back to a linear base search. Otherwise the key lookup must find an
        /// equal value, so a different item with the same key gives false.
        /// </summary>
        public bool Contains(TValue item)
        {
            TValue found;
            if (item == null)
                return base.Contains(item);
            return _dict.TryGetValue(GetKeyFromValue(item), out found) ?
                EqualityComparer<TValue>.Default.Equals(item, found) : false;
        }
    }
}
