/*
 * Bit identifiers for built-in style sheets and scripts.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Resources;
using System.Windows.Forms;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.Design;
using System.Security;
using System.Web.Caching;

using SysaVo.WebForms.Internal.Ajax;
using SysaVo.WebForms;

namespace SysaVo.WebForms.Internal
{
  [Flags]
  public enum BuiltInStyleSheets
  {
    /// <summary>
    /// 0x10000 lies above LastReserved's 0xffff, so this bit differs from every script value.
    /// </summary>
    AjaxCore = 0x10000,
  }

  [Flags]
  public enum BuiltInScripts
  {
    AjaxCore = 0x0001,
    AjaxCoreUI = 0x0002,
    AjaxMenus = 0x0004,
    jQuery = 0x0008,
    /// <summary>
    /// Sets all sixteen low bits, so it overlaps every other script flag.
    /// </summary>
    LastReserved = 0xffff,
  }
}
