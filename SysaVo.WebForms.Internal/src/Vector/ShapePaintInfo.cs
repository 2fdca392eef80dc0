/*
 * Carries data-template paint flags through the shape drawing calls.
 */
namespace SysaVo.WebForms.Internal.Vector
{
    public class ShapePaintInfo
    {
        public DataTemplatePaintFlags PaintFlags;
    }
}
