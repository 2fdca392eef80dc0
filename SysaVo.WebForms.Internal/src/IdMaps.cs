/*
 * Nine static string-to-int maps shared inside the assembly; none is created here, so each stays
 * null until other code assigns it.
 */
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Resources;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Security;
using System.Web.Caching;

using SysaVo.WebForms.Internal;
using SysaVo.WebForms.Internal.Ajax;
using SysaVo.WebForms;
using System.Runtime.Remoting;
using System.Collections.Generic;

class IdMaps
{
    /// <summary>
    /// Because these are static, one map per application domain is seen by all requests, and a
    /// lookup on a map not yet assigned throws a NullReferenceException.
    /// </summary>
    internal static Dictionary<string, int> IdMapOne;
    internal static Dictionary<string, int> IdMapTwo;
    internal static Dictionary<string, int> IdMapThree;
    internal static Dictionary<string, int> IdMapFour;
    internal static Dictionary<string, int> IdMapFive;
    internal static Dictionary<string, int> IdMapSix;
    internal static Dictionary<string, int> IdMapSeven;
    internal static Dictionary<string, int> IdMapEight;
    internal static Dictionary<string, int> IdMapNine;
}
