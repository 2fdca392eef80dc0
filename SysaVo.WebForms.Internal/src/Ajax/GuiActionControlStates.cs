/*
 * Response payload holding a menu item's parent command, its sub-item control states, refresh info
 * and the ids of removed client controls.
 */
namespace SysaVo.WebForms.Internal.Ajax
{
  public sealed class GuiActionControlStates
  {
    public int parentCommandID;
    public int menuItemID;
    public SubMenuItemState[] states;
    public MenuItemActionResponseData refreshInfo;
    public string[] removedClientControls;
  }
}
