/*
 * Declares the draw-item event delegate, the combinable draw-state bits and the delegate that
 * fills a command's menu sub-items.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Security;
using System.Web;
using System.Web.UI;
using SysaVo.WebForms.Internal.Ajax;

namespace SysaVo.WebForms.Internal
{
  public delegate void DrawItemCmdEventHandler(object sender, DrawItemCmdEventArgs e);

  [Flags]
  public enum DrawItemCmdState
  {
    None         = 0x0000,
    Selected     = 0x0001,
    Grayed       = 0x0002,
    Disabled     = 0x0004,
    Checked      = 0x0008,
    Focus        = 0x0010,
    Default      = 0x0020,
    /// <summary>
    /// ComboBoxEdit, Toolbar and Highlighted sit in higher bits, apart from the low item states.
    /// </summary>
    ComboBoxEdit = 0x1000,
    Toolbar      = 0x2000,
    Highlighted  = 0x4000,
  }

  public delegate void FillCommandMenuSubItemsHandler(FillCommandMenuSubItemsArgs args);
}
