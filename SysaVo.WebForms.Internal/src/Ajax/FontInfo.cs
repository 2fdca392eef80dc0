/*
 * Carries a font choice (a family list, the chosen family, its size and style flags) with a
 * control id and a context string.
 */
namespace SysaVo.WebForms.Internal.Ajax
{
  public sealed class FontInfo
  {
    public string[] fontFamilies;
    public string family;
    public int size;
    public bool isBold;
    public bool isItalic;
    public bool isUnderline;
    public string controlId;
    public string context;
  }
}
