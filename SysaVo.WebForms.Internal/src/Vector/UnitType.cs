/*
 * Size units: pixels, a percentage, a star share or automatic.
 */
namespace SysaVo.WebForms.Internal.Vector
{
    public enum UnitType
    {
        Pixel,
        Percentage,
        Star,
        Auto
    }
}
