/*
 * Handles a GUI action, given the context menu control states keyed by string.
 */
using System.Collections.Generic;

namespace SysaVo.WebForms.Internal
{
    using SysaVo.WebForms.Internal.Ajax;

    public interface IGuiActionLogic
    {
        void ProcessGuiAction(Dictionary<string, ContextMenuControlState> data, GUIActionArgs args);
    }
}
