/*
 * Event hook for adding SVG content, and where that content goes relative to the main tag.
 */
namespace SysaVo.WebForms.Internal
{
    public delegate void SvgContentEventHandler(object sender, SvgContentEventArgs e);

    public enum SvgContentPosition
    {
        BeforeOpenMainTag,
        AfterOpenMainTag,
        BeforeCloseMainTag,
        AfterCloseMainTag,
        InsideMainTag
    }
}
