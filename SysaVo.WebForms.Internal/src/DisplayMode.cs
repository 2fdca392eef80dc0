/*
 * Internal two-value switch between hidden and shown.
 */
namespace SysaVo.WebForms.Internal
{
    internal enum DisplayMode
    {
        Hidden,
        Shown
    }
}
