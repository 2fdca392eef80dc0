/*
 * Paints into rectangle r on the given drawing surface.
 */
namespace SysaVo.WebForms.Internal
{
    public interface IPainter
    {
        void Paint(IGraphicsEx gx, System.Drawing.Rectangle r);
    }
}
