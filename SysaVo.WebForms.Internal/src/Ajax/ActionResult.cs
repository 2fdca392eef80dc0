namespace SysaVo.WebForms.Internal.Ajax
{
  /// <summary>
  /// Answer of an Ajax action: one item per control whose content changed.
  /// </summary>
  public sealed class ActionResult
  {
    public ActionResult()
    {
      this.items = new ActionResultItem[0];
    }

    public ActionResultItem[] items;
  }

  /// <summary>
  /// New markup and start-up script of one control, sent back in an ActionResult.
  /// </summary>
  public sealed class ActionResultItem
  {
    public string id;
    public string markup;
    public string initializationCode;
  }
}
