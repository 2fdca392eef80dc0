/*
 * Lets a XAML-style parser fill an object. It can set properties from text or from values, add
 * children, set a parent and read the arranged bounds. The bool results report whether each call
 * was handled.
 */
using System.Drawing;

namespace SysaVo.WebForms.Internal.Vector
{
    public interface IXamlObject
    {
        bool ParseValue(string name, string value);
        bool SetValue(string name, object value);
        bool AddChild(object child);
        bool HandleChildValue(object child, string name, object value);
        object Parent { get; set; }
        int GetPropertyType(string name);
        RectangleF BoundsArrange { get; }
    }
}
