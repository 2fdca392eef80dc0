/*
 * Bit flags for painting commands: layout and drawing options, paint style and per-command states,
 * combined with bitwise OR.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Resources;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Security;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using SysaVo.WebForms;

using SysaVo.WebForms.Internal.Ajax;
using System.Collections.Generic;

namespace SysaVo.WebForms.Internal
{
	[Flags]
	public enum CommandPaintFlags
	{
    /// <summary>
    /// Each flag is one bit from 0x0001 to 0x10000, so any mix fits in an int; for example, Horz |
    /// Text is 0x0101.
    /// </summary>
    Horz          = 0x0001,
    List          = 0x0002,
    NoImage       = 0x0004,
    NoSelector    = 0x0008,
    NoListSel     = 0x0010,
    MenuBar       = 0x0020,
    NoCheck       = 0x0040,
    MenuFixes     = 0x0080,
    Text          = 0x0100,
    ComboEdit     = 0x0200,
    ForceOwnerDraw= 0x0400,
    Toolbar       = 0x0800,
    IndentText    = 0x1000,
    Combo         = 0x2000,
    ForceDisabled = 0x4000,
    Title         = 0x8000,
    SelOutline    = 0x10000,
	}

  [Flags]
  public enum CommandPaintStyle
  {
    /// <summary>
    /// None is zero, so test a style with (style &amp; Faded) != 0; HasFlag(None) is true for every
    /// value.
    /// </summary>
    None     = 0x0,
    Faded    = 0x1,
    Alpha    = 0x2,
    Modern   = 0x4,
  }

  [Flags]
  public enum CommandStates
  {
    Checked         = 0x0001,
    Disabled        = 0x0002,
    MenuTitle       = 0x0004,
    /// <summary>
    /// Dirty, DirtyList and DirtyState are separate bits, so a command can be marked changed in
    /// several ways at once.
    /// </summary>
    Dirty           = 0x0008,
    SelectorList    = 0x0010,
    DirtyList       = 0x0020,
    Hidden          = 0x0040,
    DirtyState      = 0x0080,
    /// <summary>
    /// The chart's name of Checked: a pushed toolbar button is a checked command.
    /// </summary>
    Pushed          = Checked,
    Default         = 0x0200,
    SubItem         = 0x0400,
    Selector        = 0x0800,
  }
}
