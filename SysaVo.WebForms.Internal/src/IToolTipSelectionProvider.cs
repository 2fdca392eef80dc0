using SysaVo.WebForms.Internal;

namespace SysaVo.WebForms.Internal
{
    //Internal interface that alloww a Webforms to obtain the
    //tooltip target at runtime instead of compile time
    public interface IToolTipSelectionProvider
    {
        /// <summary>
        /// Tooltip target found at runtime after UpdateSelectedItem.
        /// </summary>
        object ToolTipSelectedItem { get; }
        /// <summary>
        /// point is the location used to pick the target.
        /// </summary>
        void UpdateSelectedItem(object point);
    }
}
