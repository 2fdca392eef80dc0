using System.Collections.Generic;

namespace SysaVo.WebForms.Internal.Ajax
{
  /// <summary>
  /// Control states for one sub-menu item, keyed by control.
  /// </summary>
  public sealed class SubMenuItemState
  {
    public string controlItemType;
    public Dictionary<string, ContextMenuControlState> controls;
  }
}
