using System;
using System.Web.Script.Serialization;
using System.Web.UI;

namespace SysaVo.WebForms.Internal.Ajax
{
  /// <summary>
  /// The attributes a hot spot carries in the markup: its context id, its command menu, the
  /// command updates of that context and its tooltip. Only the members that are set are written.
  /// </summary>
  public sealed class BehaviorAttributes
  {
    private const string ContextAttribute = "eldevex_ctx";
    private const string CommandAttribute = "eldevex_cmd";
    private const string UpdatesAttribute = "eldevex_upd";
    private const string ToolTipAttribute = "eldevex_tt";

    public BehaviorAttributes()
    {
      CommandId = -1;
    }

    public string Context;
    public int CommandId;
    public ContextCommandUpdates CommandUpdates;
    public string ToolTip;

    public void Render(HtmlTextWriter output)
    {
      if (!string.IsNullOrEmpty(Context))
        output.WriteAttribute(ContextAttribute, Context, true);
      if (CommandId != -1)
        output.WriteAttribute(CommandAttribute, CommandId.ToString(System.Globalization.CultureInfo.InvariantCulture));
      if (CommandUpdates != null && CommandUpdates.updates.Count > 0)
        output.WriteAttribute(UpdatesAttribute, new JavaScriptSerializer().Serialize(CommandUpdates), true);
      if (ToolTip != null)
        output.WriteAttribute(ToolTipAttribute, ToolTip, true);
    }
  }
}
