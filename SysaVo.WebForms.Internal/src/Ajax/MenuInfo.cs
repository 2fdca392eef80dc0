/*
 * Menu layout settings whose DefaultValue attributes let the default-skipping converter leave out
 * any value left unchanged.
 */
using System.ComponentModel;

namespace SysaVo.WebForms.Internal.Ajax
{
  public sealed class MenuInfo
  {
    private int m_columnCount;
    private int[] m_items;
    private bool m_showText;
    private bool m_showSubMenu;

    public MenuInfo()
    {
      this.columnCount = 1;
      this.showText = true;
      // Starts as an empty array rather than null, so unless it is set to null it differs from its
      // declared default and is serialized.
      this.items = new int[0];
    }

    [DefaultValue(1)]
    public int columnCount
    {
      get { return this.m_columnCount; }
      set { this.m_columnCount = value; }
    }

    [DefaultValue(null)]
    public int[] items
    {
      get { return this.m_items; }
      set { this.m_items = value; }
    }

    [DefaultValue(true)]
    public bool showText
    {
      get { return this.m_showText; }
      set { this.m_showText = value; }
    }

    /// <summary>
    /// The constructor does not set this, so its false matches the declared default.
    /// </summary>
    [DefaultValue(false)]
    public bool showSubMenu
    {
      get { return this.m_showSubMenu; }
      set { this.m_showSubMenu = value; }
    }
  }
}
