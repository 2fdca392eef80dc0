/*
 * Holds the old and new values of a change to a T value. Both are fixed at construction and
 * exposed read-only.
 */
using System;

namespace SysaVo.WebForms.Internal
{
    public class ValueChangedEventArgs<T> : EventArgs
    {
        T _oldValue;
        T _newValue;

        public ValueChangedEventArgs(T oldValue, T newValue)
        {
            _oldValue = oldValue;
            _newValue = newValue;
        }

        public T OldValue => _oldValue;

        public T NewValue => _newValue;
    }
}
