/*
 * Horizontal and vertical alignment choices for vector layout.
 */
namespace SysaVo.WebForms.Internal.Vector
{
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom
    }
}
