using System;
using System.ComponentModel;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// A read-only field of a data provider, named and typed by the provider. Derived descriptors
    /// read the field from the provider's current item; this one hands back the item itself, for
    /// providers whose items are plain values.
    /// </summary>
    public class TypedDescriptor : PropertyDescriptor
    {
        protected Type type;

        public TypedDescriptor(string name, Type type) : base(name, null)
        {
            this.type = type;
        }

        public override Type PropertyType
        {
            get { return type; }
        }

        public override Type ComponentType
        {
            get { return typeof(object); }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override object GetValue(object component)
        {
            return component;
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            throw new NotSupportedException();
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
