/*
 * Pairs a context string with a data string for a GUI action.
 */
namespace SysaVo.WebForms.Internal.Ajax
{
  public sealed class GuiActionData
  {
    public string context;
    public string data;
  }
}
