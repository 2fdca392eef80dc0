using System.ComponentModel;

namespace SysaVo.WebForms.Internal.Ajax
{
  /// <summary>
  /// Commands sent to the browser for its toolbars and menus. Members at their DefaultValue are
  /// left out by DefaultValuesJavaScriptConverter.
  /// </summary>
  public sealed class CommandList
  {
    public CommandList()
    {
      this.items = new CommandItem[0];
    }

    [DefaultValue(null)]
    public CommandItem[] items;

    [DefaultValue(null)]
    public string imageStripUrl;

    [DefaultValue(16)]
    public int imageWidth = 16;

    [DefaultValue(null)]
    public CustomItemTemplate[] templates;
  }

  /// <summary>
  /// The browser-side view of one command.
  /// </summary>
  public sealed class CommandItem
  {
    public int id;

    [DefaultValue(null)]
    public string text;

    [DefaultValue(null)]
    public string alternateText;

    [DefaultValue(null)]
    public string imageID;

    [DefaultValue(0)]
    public int style;

    [DefaultValue(0)]
    public int state;

    [DefaultValue(null)]
    public int[] subCommands;

    [DefaultValue(null)]
    public string script;

    [DefaultValue(false)]
    public bool generatePostBack;

    /// <summary>
    /// The browser-side form of a command.
    /// </summary>
    public static CommandItem FromCommand(ICommand command)
    {
      CommandItem item = new CommandItem();
      item.id = command.ID;
      item.text = command.Text;
      item.alternateText = command.AlternateText;
      item.imageID = command.GetImageId();
      item.style = (int)command.Style;
      item.state = (int)command.State;
      item.script = command.Script;
      item.generatePostBack = command.GeneratePostBack;
      ISubCommandList subs = command.SubCommands;
      if (subs != null && subs.Count > 0)
      {
        item.subCommands = new int[subs.Count];
        for (int i = 0; i < subs.Count; i++)
          item.subCommands[i] = subs[i];
      }
      return item;
    }
  }

  /// <summary>
  /// Markup the browser uses for the menu items of one command.
  /// </summary>
  public sealed class CustomItemTemplate
  {
    public int commandId;

    [DefaultValue(null)]
    public string html;
  }
}
