/*
 * Line cap and line join styles for vector pens.
 */
namespace SysaVo.WebForms.Internal.Vector
{
    public enum PenLineCap
    {
        Flat,
        Square,
        Round
    }

    public enum PenLineJoin
    {
        Miter,
        Bevel,
        Round
    }
}
