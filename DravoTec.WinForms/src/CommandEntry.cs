/*
 * Captures a command's settings when its entry is built: the owning collection, the command, its
 * click and external handlers, the UI object, and paint flags derived from the command's style.
 * The constructor computes every value once, and callers then read the fields directly.
 */
using System.Windows.Forms;
using DravoTec.WinForms.Internal;

#pragma warning disable 1591
namespace DravoTec.WinForms {
	internal sealed class CommandEntry {
		internal CommandStyles Style;
		internal ICommandCollection Collection;

		internal CommandPaintFlags PaintFlags;
		internal ICommand Command;
		internal CommandEventHandler ClickHandler;
		internal CommandEventHandler ExternalHandler;
		internal int CommandId;
		internal bool IsOwnerDraw;
		internal bool UseExternalHandler;
		internal IUIObject UIObject;
		public CommandEntry(ICommandCollection cc, ICommand ic, CommandEventHandler ced, bool externalHandler, CommandEventHandler menuHandler, IUIObject uiObject) {
			Collection = cc;
			Command = ic;
			Style = ic.Style;
			ClickHandler = ced;
			ExternalHandler = menuHandler;
			CommandId = ic.ID;
			// Starts from the OwnerDraw style bit, but a VirtualList style below forces it to true
			// anyway.
			IsOwnerDraw = ((Style & CommandStyles.OwnerDraw) != 0);
			UseExternalHandler = externalHandler;
			UIObject = uiObject;

			PaintFlags = CommandPaintFlags.List | CommandPaintFlags.NoSelector | CommandPaintFlags.MenuBar | CommandPaintFlags.Text;

			// Virtual lists are painted with no image and are always owner drawn; other styles get
			// combo editing instead.
			if((Style & CommandStyles.VirtualList) != 0) {
				PaintFlags |= CommandPaintFlags.NoImage;
				IsOwnerDraw = true;
			} else {
				PaintFlags |= CommandPaintFlags.ComboEdit;
			}
			// Supplying a click handler adds NoListSel.
			if(ced != null) {
				PaintFlags |= CommandPaintFlags.NoListSel;
			}
			// PreferImage adds MenuFixes and makes sure SelOutline is cleared.
			if((Style & CommandStyles.PreferImage) != 0) {
				PaintFlags |= CommandPaintFlags.MenuFixes;
				PaintFlags &= ~CommandPaintFlags.SelOutline;
			}
		}
	}
}
#pragma warning restore 1591
