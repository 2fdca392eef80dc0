/*
 * Contract for the collection that owns commands. It finds them by id or by index, raises draw,
 * measure, render, change and command events, shows command menus and handles pushes. Ids fall
 * into predefined and reserved ranges set by Init, and more can be reserved or merged from a
 * resource set later.
 */
using System;
using System.Drawing;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Resources;
using System.Runtime.InteropServices;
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
using SysaVo.WebForms;

namespace SysaVo.WebForms.Internal
{
	[ComVisible(false)]
	public interface ICommandCollection
	{
		/// <summary>
		/// Draw request for one command item: id and subIndex pick the item, x, y, w and h give its
		/// box, and state gives its draw flags.
		/// </summary>
		void OnDrawItem(Graphics g, Font font, int id, int subIndex, int x, int y, int w, int h, DrawItemCmdState state, int param);
		void OnMeasureItem(MeasureItemCmdEventArgs args);
		void OnCommandEvent(CommandsEventArgs args);
		void OnCommandChange(object sender, int nPos, int nID, int nPos2, int nID2, bool forceRepaint);
		void OnRederItem(RenderItemCmdEventArgs args);
		System.Drawing.Image LoadImage(string imageName);

    ICommandPaint Painter { get; set; }
		/// <summary>
		/// Indexed by command id, not by position; GetCommandIndexFromID and GetCommandFromIndex
		/// convert between the two numberings.
		/// </summary>
		ICommand this[int commandId] { get; }
    bool IgnoreDirty { get; set; }
    Font Font { get; set; }
		bool Interactive { get; set; }
		int Count { get; }
    int GetCommandIndexFromID(int id);
    ICommand GetCommandFromIndex(int index);
    bool DelayedInit(bool forceIt);
    /// <summary>
    /// Two PushCommand forms: this one returns a bool and works through a command context, while
    /// the next places a menu at a point within owner bounds, with handlers for opening and
    /// closing.
    /// </summary>
    bool PushCommand(object sender, int n, ICommand cmd, bool sendListEvent, ICommandContext context);
    void PushCommand(object sender, int n, ICommand cmd, Point pt, Rectangle ownerBounds, CommandEventHandler handler, CommandMenuFlags menuFlags, EventHandler onMenuOpen, EventHandler onMenuClose);
    /// <summary>
    /// Sets up from a resource set with id bounds: predefined ids from firstPredefinedId to
    /// lastPredefinedId, and reserved ones from firstReservedId.
    /// </summary>
    void Init(System.Resources.ResourceSet resMgr, int width, int firstPredefinedId, int lastPredefinedId, int firstReservedId);
    /// <summary>
    /// Returns an int and passes a second command number back through nCmd2.
    /// </summary>
    int ProcessPush(object sender, int n, ICommand icmd, out int nCmd2);
    void ShowCommandMenu(ICommand cmd, int nCmd, object sender, Point pt, CommandEventHandler handler, CommandMenuFlags flags, ICommandContext context, EventHandler onMenuOpen, EventHandler onMenuClosed, string title);
    int ReserveCommands(int amount);
    void ResetReserved();
    int Merge(System.Resources.ResourceSet resMgr, int amount);
    void Remove(int id);
    int GetGroupHead(ICommand command, out int groupOffset);

    /// <summary>
    /// The chart's forms: Init also takes the link host (the chart's own kind, so an object), and
    /// uiObject is the object a menu was opened for, handed on in CommandsEventArgs.uiObject.
    /// </summary>
    void Init(System.Resources.ResourceSet resMgr, int width, int firstPredefinedId, int lastPredefinedId, int firstReservedId, object host);
    bool PushCommand(object sender, int n, ICommand cmd, bool showMenu, object uiObject);
    void ShowCommandMenu(ICommand cmd, int nCmd, object sender, Point pt, CommandEventHandler handler, CommandMenuFlags flags, object uiObject);
    /// <summary>
    /// What a Command asks the collection it is attached to: the culture of its resource keys,
    /// whether its state changes are tracked (IsCreated), and where its ID lies.
    /// </summary>
    System.Globalization.CultureInfo Culture { get; }
    bool IsCreated(int id);
    bool IsPredefined(int id);
    bool IsReserved(int id);

		event CommandEventHandler CommandEvent;
		event CommandEventHandler CommandChange;
		event DrawItemCmdEventHandler DrawItem;
		event MeasureItemCmdEventHandler MeasureItem;
		event RenderItemCmdEventHandler RenderItem;
	}
}
