/*
 * Menu flags plus the context contract: a context supplies a menu number and title and receives
 * command events, reporting a change through a ref bool.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Web;
using System.Security.Permissions;

namespace SysaVo.WebForms.Internal
{
	[Flags]
	public enum CommandMenuFlags
	{
    ExternalHandler = 0x0001,
    TopMenu         = 0x0002
	}

	public interface ICommandContext
	{
    int GetCommandMenu(out string title);
    void OnCommandEvent(object sender, CommandsEventArgs command, ref bool changed);
	}
}
