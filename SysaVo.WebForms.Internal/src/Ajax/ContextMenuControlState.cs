/*
 * Carries one menu control's id and value, with its enabled, visible and originator flags.
 */
namespace SysaVo.WebForms.Internal.Ajax
{
  public sealed class ContextMenuControlState
  {
    public string id;
    public string value;
    public bool enabled;
    public bool visible;
    public bool originator;
  }
}
