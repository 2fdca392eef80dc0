/*
 * Data record for one context menu item: its markup, text, image, action settings, flags and
 * right-image strip.
 */
namespace SysaVo.WebForms.Internal.Ajax
{
  public sealed class ContextMenuItem
  {
    public ContextMenuItem()
    {
      // Only the right image mode is set here, so visible, closeOnClick and the other flags start
      // false, ints start at zero and strings start null.
      this.rightImageMode = MenuItemRightImageMode.None;
    }
    public string menuHTML;
    public bool visible;
    public bool selected;
    public bool afterSeparator;
    public bool isChecked;
    public bool isTitle;
    public int id;
    public string imageID;
    public string imageUrl;
    public bool closeOnClick;
    public string text;
    public string alternateText;
    public string handlerTypeName;
    public bool serverAction;
    public ExecutionMethod executionMethod;
    public MenuItemRightImageMode rightImageMode;
    public string rightImageStripUrl;
    public int rightImageWidth;
    public int rightImageHeight;
    public bool forceList;
  }
}
