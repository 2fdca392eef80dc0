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
