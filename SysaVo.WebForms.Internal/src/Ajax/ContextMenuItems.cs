/*
 * Pairs a menu title with its array of context menu items.
 */
namespace SysaVo.WebForms.Internal.Ajax
{
  public sealed class ContextMenuItems
  {
    public string title;
    public ContextMenuItem[] items;
  }
}
