using System.Windows.Forms;
using System.Web;
using System.Security.Permissions;
using System.Drawing;

namespace SysaVo.WebForms.Internal
{
	/// <summary>
	/// System-dependent menu metrics, and whether the code runs on the client side.
	/// </summary>
	public interface ICommandUI
	{
    Font MenuFont { get; }
    Size MenuCheckSize { get; }
    bool IsClient { get; }
    /// <summary>
    /// Shows the menu of command ic at point over uiControl; uiObject is the object the menu is for.
    /// </summary>
    void ShowMenu(object uiControl, Point point, ICommandCollection cc, ICommand ic, CommandEventHandler ceh, CommandMenuFlags flags, CommandEventHandler menuHandler, object uiObject);
	}
}
