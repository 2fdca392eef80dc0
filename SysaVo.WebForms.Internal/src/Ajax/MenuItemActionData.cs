namespace SysaVo.WebForms.Internal.Ajax
{
  /// <summary>
  /// Browser request naming the menu item that was clicked and whether the click landed on its
  /// right image.
  /// </summary>
  public sealed class MenuItemActionData
  {
    public string context;
    public string actionTypeName;
    public int parentCommandID;
    public int menuItemID;
    public bool onRightImage;
  }
}
