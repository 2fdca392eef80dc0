using System.Collections.Generic;

namespace SysaVo.WebForms.Internal.Ajax
{
  /// <summary>
  /// Changes to an open menu: items replaced by key, the new item order, and whether the menu
  /// should close.
  /// </summary>
  public sealed class MenuItemActionResponseData
  {
    public Dictionary<string, ContextMenuItem> replacedItems;
    public int[] sortedItemIDs;
    public bool close;
  }
}
