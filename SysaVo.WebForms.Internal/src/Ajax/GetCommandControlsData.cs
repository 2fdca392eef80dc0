/*
 * Request payload naming a command number and its context string.
 */
namespace SysaVo.WebForms.Internal.Ajax
{
  public sealed class GetCommandControlsData
  {
    public int command;
    public string context;
  }
}
