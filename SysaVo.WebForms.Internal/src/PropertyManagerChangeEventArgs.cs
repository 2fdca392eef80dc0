/*
 * Event data for a change to one property, which is identified by both index and name. The
 * abstract base exposes the new value as object, and the generic subclass stores it typed and
 * returns it through Value.
 */
namespace SysaVo.WebForms.Internal
{
    using System;

    public abstract class PropertyManagerChangeEventArgs : EventArgs
    {
        private string propertyName;
        private int propertyIndex;

        public PropertyManagerChangeEventArgs(int propertyIndex, string propertyName)
        {
            PropertyIndex = propertyIndex;
            PropertyName = propertyName;
        }

        public string PropertyName
        {
            get  {  return this.propertyName;  }
            private set  {  this.propertyName = value;  }
        }

        public int PropertyIndex
        {
            get  {  return this.propertyIndex;  }
            private set  {  this.propertyIndex = value;  }
        }

        /// <summary>
        /// Lets handlers read the new value without knowing its type.
        /// </summary>
        public abstract object Value
        {
            get;
        }
    }

    public class PropertyManagerChangeEventArgs<T> : PropertyManagerChangeEventArgs
    {
        private T newValue;

        public PropertyManagerChangeEventArgs(int propertyIndex, string propertyName, T newValue) : base(propertyIndex, propertyName)
        {
            NewValue = newValue;
        }

        public T NewValue
        {
            private set
            {
                this.newValue = value;
            }
            get  {  return this.newValue;  }
        }

        /// <summary>
        /// When T is a value type, NewValue is boxed on each read.
        /// </summary>
        public override object Value
        {
            get  {  return NewValue;  }
        }
    }
}
