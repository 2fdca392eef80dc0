/*
 * The modes for a menu item's right image, and the handler that menu item actions are passed to.
 */
namespace SysaVo.WebForms.Internal
{
    public enum MenuItemRightImageMode 
    {
        Visible,
        Hidden,
        None
    }

    public interface IMenuItemHandler
    {
        void ProcessItemAction(MenuItemActionArgs args);
    }
}
