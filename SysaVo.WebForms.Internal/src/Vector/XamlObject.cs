using System.Drawing;

namespace SysaVo.WebForms.Internal.Vector
{
    /// <summary>
    /// Base of the objects built from markup. Every member reports "not handled" (false, 0 or an
    /// empty rectangle); subclasses override the ones they support and call the base for the
    /// rest.
    /// </summary>
    public abstract class XamlObject : IXamlObject
    {
        private object parent;

        public virtual bool ParseValue(string name, string value)
        {
            return false;
        }

        public virtual bool SetValue(string name, object value)
        {
            return false;
        }

        public virtual bool AddChild(object child)
        {
            return false;
        }

        public virtual bool HandleChildValue(object child, string name, object value)
        {
            return false;
        }

        public virtual object Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public virtual int GetPropertyType(string name)
        {
            return 0;
        }

        public virtual RectangleF BoundsArrange
        {
            get { return RectangleF.Empty; }
        }
    }
}
