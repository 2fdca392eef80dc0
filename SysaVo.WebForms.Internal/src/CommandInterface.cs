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

using SysaVo.WebForms.Internal.Ajax;

namespace SysaVo.WebForms.Internal
{
	public delegate void CommandEventHandler(object sender, CommandsEventArgs e);

	/// <summary>
	/// Kinds of command notifications. Click is 0 and so is the default. The chart names the
	/// first three Up (a press), Measure (the selector's layout) and Count (its item count).
	/// </summary>
	public enum CommandEventNotify
	{
    Click,
    GetSelectorLayout,
    GetItemsCount,
    MiscQuery,
    Select,
    Up = Click,
    Measure = GetSelectorLayout,
    Count = GetItemsCount,
	}
}
