/*
 * Shows a command's menu as a WinForms ContextMenu. CreateMenu first syncs the painter with the
 * command's style, then fills the menu with items for the collection, passing the ExternalHandler
 * flag as a bool. ShowMenu then displays that menu at the given point over the control. Font and
 * check size come from system menu metrics, and IsClient always reports true.
 */
using System.Drawing;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;

#pragma warning disable 1591
namespace DravoTec.WinForms {
	internal sealed class ContextMenuUI : ICommandUI {
		#region ICommandUI Members

		private static ContextMenu CreateMenu(ICommandCollection commands, ICommand command, CommandEventHandler handler, CommandMenuFlags flags, CommandEventHandler menuHandler, IUIObject uiObject) {
			ContextMenu menu = new ContextMenu();
			CommandMenuItem.SyncPainter(commands, command.Style);
			CommandMenuItem.BuildMenuItems(commands, command, (Menu) menu, handler, (flags & CommandMenuFlags.ExternalHandler) != 0, menuHandler, uiObject);
			return menu;
		}

		void ICommandUI.ShowMenu(object uiControl, Point point, ICommandCollection cc, ICommand ic, CommandEventHandler ceh, CommandMenuFlags flags, CommandEventHandler menuHandler, object uiObject) {
			// uiObject is cast with as, so a value that is not an IUIObject is passed on as null.
			ContextMenu menu = CreateMenu(cc, ic, ceh, flags, menuHandler, uiObject as IUIObject);
			// uiControl is cast with as, so a value that is not a Control is passed as null.
			menu.Show((uiControl as Control), point);
		}

		Font ICommandUI.MenuFont {
			get {
				return SystemInformation.MenuFont;
			}
		}

		Size ICommandUI.MenuCheckSize {
			get {
				return SystemInformation.MenuCheckSize;
			}
		}

		bool ICommandUI.IsClient {
			get {
				return true;
			}
		}
		#endregion
	}
}
#pragma warning restore 1591
