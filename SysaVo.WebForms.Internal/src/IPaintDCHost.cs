/*
 * Builds a hot spot for a context object while painting.
 */
namespace SysaVo.WebForms.Internal
{
    public interface IPaintDCHost
    {
        IHotSpot BuildHotSpot(object context);
    }
}
