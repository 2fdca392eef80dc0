/*
 * Bit flags that choose which error details are shown.
 */
namespace SysaVo.WebForms.Internal
{
	using System;
	using System.Diagnostics;
	using System.Security;
	using System.Security.Permissions;
	using Microsoft.Win32;
	using System.Web;
	using System.Web.Configuration;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;

  using System.Runtime.CompilerServices;
  using System.Windows.Forms;

  using SysaVo.WebForms.Internal;
  using SysaVo.WebForms;

  [Flags]
  public enum ErrorDisplay {
    None                = 0,
    ExplanationUrl      = 1,
    Description         = 2,
    Exception           = 4,
    InnerException      = 8,
    StackTrace          = 0x10,
    /// <summary>
    /// Default equals None, so the default shows nothing; All is 0x7FFF, fifteen bits covering the
    /// five detail flags.
    /// </summary>
    Default             = 0,
    All = 0x7FFF
  }
}
