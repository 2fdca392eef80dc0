namespace SysaVo.WebForms.Internal.Ajax
{
  /// <summary>
  /// Integer rectangle given by its top-left corner and size.
  /// </summary>
  public sealed class Rect
  {
    public int x;
    public int y;
    public int width;
    public int height;
  }
}
