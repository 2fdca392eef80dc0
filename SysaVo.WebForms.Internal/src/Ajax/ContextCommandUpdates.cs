/*
 * Holds per-command update records keyed by string, each carrying a checked flag and a visible
 * flag.
 */
using System.Collections.Generic;

namespace SysaVo.WebForms.Internal.Ajax
{
  public sealed class ContextCommandUpdates
  {
    public ContextCommandUpdates()
    {
      this.updates = new Dictionary<string, CommandUpdate>();
    }
    public Dictionary<string, CommandUpdate> updates;
  }

  public sealed class CommandUpdate
  {
    public CommandUpdate()
    {
      // Visible starts true, while isChecked keeps its default of false.
      this.visible = true;
    }

    public bool isChecked;
    public bool visible;
  }
}
