using System;
using System.Drawing;

namespace SysaVo.WebForms.Internal.Vector
{
    /// <summary>
    /// A fill or stroke described in markup. CreateObject builds the GDI+ object for one paint:
    /// a Brush for a pen width of -1, otherwise a Pen of that width. shouldDispose tells the
    /// caller whether the object is its own to dispose; cached objects are released by Dispose.
    /// </summary>
    public abstract class VectorBrush : XamlObject, IDisposable
    {
        public abstract object CreateObject(IGraphicsEx gx, Shape shape, float alpha, ref RectangleF bounds, float thickness,
            StrokeAttributes strokeAttr, ref bool changedItem, ref bool shouldDispose);

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Object-valued properties given in markup (property elements, resources, bindings).
        /// </summary>
        public virtual bool SetProperty(string name, object value)
        {
            return false;
        }

        public override bool SetValue(string name, object value)
        {
            return SetProperty(name, value);
        }
    }
}
