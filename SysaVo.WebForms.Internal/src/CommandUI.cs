/*
 * Converts commands into context-menu data for a web client. The static methods turn an ICommand
 * or IContextMenuItem into a ContextMenuItem record, drop hidden entries by returning null, and
 * for entries with a ControlTypeName render an embedded ContextMenu control to HTML.
 * GetContextMenu returns the whole visible list, while BuildItemActionResponse returns the full ID
 * order plus re-rendered entries for requested IDs only. The instance side implements ICommandUI
 * for the server, with a lazily cached font, a fixed check size and no server-drawn menu.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using SysaVo.WebForms.Internal.Ajax;

namespace SysaVo.WebForms.Internal
{
	/// <summary>
	/// UI-specific functions (like rendering context menus).
	/// </summary>
	/// <nodefaultctor />
	/// <exclude />
	public sealed class CommandUI : ICommandUI
	{
		#region Static methods

		/// <summary>
		/// Command and MenuContext are assigned before PrepareLayout, so the layout is prepared for
		/// this command and context.
		/// </summary>
		internal static ContextMenu CreateContextMenu(object objSource, ICommand command, ICommandContext context)
		{
			var contextMenu = new ContextMenu(objSource);
			contextMenu.Command = command;
			contextMenu.MenuContext = context;
			contextMenu.PrepareLayout();
			return contextMenu;
		}

		/// <summary>
		/// Builds a response that contains results for a given item.
		/// </summary>
		public static MenuItemActionResponseData BuildItemActionResponse(object objSource, ICommand command, ICommandContext context, ICollection<int> itemsToRenderIDs)
		{
			var result = new MenuItemActionResponseData();
			result.replacedItems = new Dictionary<string, ContextMenuItem>();
			// A null ID set behaves differently per branch: with sub-items nothing is re-rendered
			// and only the order is returned, while a single command is always rendered if
			// visible.
			var noItemsListed = itemsToRenderIDs == null;
			if (command.HasMenuSubItems)
			{
				IList<IContextMenuItem> list = new List<IContextMenuItem>();
				command.FillMenuSubItems(command.Commands, list, context);
				// IDs are recorded before visibility is checked, so hidden sub-items still appear
				// in the order. Example: sub-items 3, 5, 7 with request {5} give sortedItemIDs [3,
				// 5, 7] and a single replacedItems entry "5" if item 5 is visible.
				result.sortedItemIDs = new int[list.Count];
				for (var idx = 0; idx < list.Count; idx++)
				{
					var contextMenuItem = list[idx];
					result.sortedItemIDs[idx] = contextMenuItem.ID;
					if (!noItemsListed && itemsToRenderIDs.Contains(contextMenuItem.ID))
					{
						var itemInfo = GetContextMenuItem(objSource, contextMenuItem, context);
						if (itemInfo != null)
						{
							// Keys are the string form of the ID, and Dictionary.Add throws if two
							// requested sub-items share an ID.
							result.replacedItems.Add(itemInfo.id.ToString(), itemInfo);
						}
					}
				}
			}
			else
			{
				var itemInfo2 = GetContextMenuItem(objSource, command, context);
				if (itemInfo2 != null)
				{
					if (noItemsListed || itemsToRenderIDs.Contains(itemInfo2.id))
					{
						result.replacedItems.Add(itemInfo2.id.ToString(), itemInfo2);
					}
				}
				// Without sub-items the order holds just the command's own ID, even when the item
				// itself was hidden.
				result.sortedItemIDs = new int[1] {command.ID};
			}
			return result;
		}

		public static ContextMenuItems GetContextMenu(object objSource, ICommand command, ICommandContext context)
		{
			if (command.HasMenuSubItems)
			{
				IList<IContextMenuItem> cmds = new List<IContextMenuItem>();
				command.FillMenuSubItems(command.Commands, cmds, context);
				// Sub-items are converted through the IContextMenuItem overload, which ignores
				// Enabled and command updates.
				return GetContextMenu(cmds, objSource, context);
			}

			var ar = new List<ContextMenuItem>();
			var rootItem = GetContextMenuItem(objSource, command, context);
			if (rootItem != null)
			{
				ar.Add(rootItem);
			}

			var result = new ContextMenuItems();
			result.items = ar.ToArray();
			return result;
		}

		private static ContextMenuItems GetContextMenu(IList<IContextMenuItem> cmds, object objSource, ICommandContext context)
		{
			var ar = new List<ContextMenuItem>();
			foreach (var command in cmds)
			{
				var contextMenuItem = GetContextMenuItem(objSource, command, context);
				if (contextMenuItem != null)
				{
					ar.Add(contextMenuItem);
				}
			}

			var result = new ContextMenuItems();
			result.items = ar.ToArray();
			return result;
		}

		private static ContextMenuItem GetContextMenuItem(object objSource, ICommand command, ICommandContext context)
		{
			// A null command yields a placeholder with id -1 rather than null, so callers still
			// add it to their lists.
			if (command == null)
			{
				var emptyItem = new ContextMenuItem();
				emptyItem.id = -1;
				return emptyItem;
			}

			var isChecked = command.Checked;
			// A command is shown only when it is both visible and enabled.
			var visible = command.Visible ? command.Enabled : false;
			ContextCommandUpdates updates = null;
			var contextWithUpdates = context as IContextWithUpdates;
			if (contextWithUpdates != null)
			{
				updates = contextWithUpdates.CommandUpdates;
			}

			// A pending update keyed by the command's string ID overrides both flags, so it can
			// show a disabled command or hide an enabled one.
			if (updates != null && updates.updates.ContainsKey(command.ID.ToString()))
			{
				var commandUpdate = updates.updates[command.ID.ToString()];
				visible = commandUpdate.visible;
				isChecked = commandUpdate.isChecked;
			}

			if (!visible)
			{
				return null;
			}

			string menuHtml = null;
			var embedsControl = !string.IsNullOrEmpty(command.ControlTypeName);
			if (embedsControl)
			{
				var menu = CreateContextMenu(objSource, command, context);
				// An embedded control can veto its own entry through ShouldShow, which removes the
				// item like an invisible one.
				if (!menu.MenuControl.ShouldShow(context))
				{
					return null;
				}
				menuHtml = GetControlRenderedMarkup(menu);
			}

			var item = new ContextMenuItem();
			item.id = command.ID;
			item.imageID = command.GetImageId();
			item.text = command.Text;
			item.alternateText = command.AlternateText;
			item.isChecked = isChecked;
			item.visible = visible;
			// Embedded controls stay open on click, are not placed after a separator and are not
			// sent to the server; plain commands get true for all three.
			item.closeOnClick = !embedsControl;
			item.afterSeparator = !embedsControl;
			item.menuHTML = menuHtml;
			item.serverAction = !embedsControl;
			return item;
		}

		private static ContextMenuItem GetContextMenuItem(object objSource, IContextMenuItem command, ICommandContext context)
		{
			if (command == null)
			{
				return new ContextMenuItem()
				{
					id = -1
				};
			}

			var isChecked = command.Checked;
			var visible = command.Visible;
			if (!visible)
			{
				return null;
			}

			var menuHTML = default(string);
			var embedsControl = !string.IsNullOrEmpty(command.ControlTypeName);
			if (embedsControl)
			{
				var menu = ContextMenu.Create(objSource, command, context);
				if (!menu.MenuControl.ShouldShow(context))
				{
					return null;
				}
				menuHTML = GetControlRenderedMarkup(menu);
			}

			string serverHandlerType = null;
			if (command.ServerHandlerType != null)
			{
				serverHandlerType = command.ServerHandlerType.AssemblyQualifiedName;
			}

			var imageID = command.ImageID;
			// The value "-1" is turned into an empty image ID.
			if (imageID == "-1")
			{
				imageID = string.Empty;
			}

			// In serverAction, && binds before ||, so ServerAction true forces a server action
			// even for an embedded control, while a non-zero ExecutionMethod counts only when no
			// control is embedded.
			return new ContextMenuItem
			{
				id = command.ID,
				imageID = imageID,
				imageUrl = command.ImageUrl,
				rightImageMode = command.RightImageMode,
				rightImageStripUrl = command.RightImageStripUrl,
				rightImageWidth = command.RightImageSize.Width,
				rightImageHeight = command.RightImageSize.Height,
				text = command.Text,
				alternateText = command.AlternateText,
				isChecked = isChecked,
				visible = visible,
				closeOnClick = (!embedsControl && command.CloseOnClick),
				afterSeparator = command.AfterSeparator,
				menuHTML = menuHTML,
				serverAction = (!embedsControl && command.ExecutionMethod != 0 || command.ServerAction),
				handlerTypeName = serverHandlerType,
				executionMethod = command.ExecutionMethod,
				forceList = command.ForceList,
				isTitle = command.IsTitle
			};
		}

		/// <summary>
		/// Returns the markup RenderControl writes through the HtmlTextWriter into the
		/// StringBuilder.
		/// </summary>
		private static String GetControlRenderedMarkup(Control ctrl)
		{
			var builder = new StringBuilder();
			var writer = new StringWriter(builder);
			var textWriter = new HtmlTextWriter(writer);
			ctrl.RenderControl(textWriter);
			return builder.ToString();
		}

		#endregion

		#region Fields

		/// <summary>
		/// Cache for MenuFont, filled on first read.
		/// </summary>
		private Font m_MenuFont;
		#endregion

		#region Properties

		Font ICommandUI.MenuFont
		{
			get
			{
				if (m_MenuFont == null)
				{
					// Built once from SerializerBase.DefaultFont and returned on every later read.
					m_MenuFont = SerializerBase.DefaultFont();
				}

				return m_MenuFont;
			}
		}

		Size ICommandUI.MenuCheckSize
		{
			get
			{
				return new Size(16, 16);
			}
		}

		bool ICommandUI.IsClient
		{
			get
			{
				// Reports this implementation as the server side rather than the client.
				return false;
			}
		}

		/// <summary>
		/// Web menus are built on the client from GetContextMenu, so the server shows none.
		/// </summary>
		void ICommandUI.ShowMenu(object uiControl, Point point, ICommandCollection cc, ICommand ic, CommandEventHandler ceh, CommandMenuFlags flags, CommandEventHandler menuHandler, object uiObject)
		{
		}

		#endregion
	}
}
