/*
 * Bit flags for command styles; GroupHead combines Group and Head, so its value is 0x0006.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System;
using System.Drawing.Imaging;
using System.Resources;

namespace SysaVo.WebForms
{
  [Flags]
  public enum CommandStyles
  {
    None            = 0,
    TwoState        = 0x0001,
    Group           = 0x0002,
    /// <summary>
    /// Refers to Head before Head is declared, which C# allows; Selector's 0x0008 fills the gap
    /// between Head and PreferImage.
    /// </summary>
    GroupHead       = Group | Head,
    Head            = 0x0004,
    PreferImage     = 0x0010,
    OwnerDraw       = 0x0020,
    ChildImage      = 0x0040,
    VirtualList     = 0x0080,
    SmartList       = 0x0100,
    ShowTextOnly    = 0x0200,
    NeedsDataBinding= 0x2000,
    NoUndo          = 0x4000,
    Selector        = 0x0008,
    Transposed      = 0x0400,
    Text            = 0x0800,
    AllowClicked    = 0x1000,
    ListItem        = 0x8000,
  }
}
