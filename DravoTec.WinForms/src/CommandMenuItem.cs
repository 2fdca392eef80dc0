/*
 * Builds owner-drawn menu trees from commands and their sub-command lists. BuildMenuItems turns
 * one command's sub-commands into menu items, optionally arranged in columns. Each CommandMenuItem
 * whose command has sub-commands calls it again from its constructor, so submenus are built
 * recursively. Items share a CommandEntry carrying the collection, style and click handlers.
 * Drawing and measuring go to the collection's Painter, and clicks go to the collection or the
 * entry's handler.
 */
namespace DravoTec.WinForms
{
	using System;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using DravoTec.WinForms.Internal;

	internal sealed class CommandMenuItem : MenuItem
	{
		private ICommand command;
		private int nID;
		private CommandEntry entry;
		private int depth;

		internal CommandMenuItem(ICommandCollection commands, CommandEntry entry, ICommand command, int nID)
			: base()
		{
			this.entry = entry;
			this.OwnerDraw = true;
			// An nID of -1 marks an empty grid cell, left disabled with no command.
			if (nID == -1)
			{
				this.nID = -1;
				this.Enabled = false;
				return;
			}
			// In a virtual list nID is kept as given and the item reuses the entry's command.
			if ((entry.Style & CommandStyles.VirtualList) != 0)
			{
				this.nID = nID;
				this.command = entry.Command;
				return;
			}
			// Without a command, nID is a command ID resolved to an index; with one, nID is taken
			// as the index already.
			if (command == null)
			{
				this.nID = commands.GetCommandIndexFromID(nID);
				this.command = commands.GetCommandFromIndex(this.nID);
			}
			else
			{
				this.nID = nID;
				this.command = command;
			}
			this.Enabled = this.command.Enabled;
			ISubCommandList subCommands = this.command.SubCommands;
			if (subCommands != null && subCommands.Count != 0)
			{
				BuildMenuItems(commands, this.command, this, entry.ClickHandler, entry.UseExternalHandler, entry.ExternalHandler, entry.UIObject);
			}
		}

		internal static void BuildMenuItems(ICommandCollection commands, ICommand command, Menu menu, CommandEventHandler clickHandler, bool useExternalHandler, CommandEventHandler externalHandler, IUIObject uiObject)
		{
			Menu.MenuItemCollection menuItems = menu.MenuItems;
			CommandEntry entry = new CommandEntry(commands, command, clickHandler, useExternalHandler, externalHandler, uiObject);
			int children = 0;
			ISubCommandList subCommands = entry.Command.SubCommands;
			int count = subCommands.Count;
			bool transposed = (entry.Style & CommandStyles.Transposed) != 0;
			bool breakColumns;
			int breakWidth;
			int breakHeight;
			// With PreferImage the external handler may supply the grid size through a MiscQuery.
			// If the size comes back empty, it is derived from the count by
			// GeometryHelper.IntegerSqrtBounds. Otherwise all items form one column of count rows.
			if ((entry.Style & CommandStyles.PreferImage) != 0)
			{
				CommandsEventArgs E = new CommandsEventArgs(entry.Command.ID, -1);
				E.nNotify = CommandEventNotify.MiscQuery;
				if (externalHandler != null)
				{
					externalHandler(null, E);
				}
				if (!E.size.IsEmpty)
				{
					breakWidth = E.size.Width;
					breakHeight = E.size.Height;
				}
				else
				{
					GeometryHelper.IntegerSqrtBounds(count, out breakWidth, out breakHeight);
				}
				breakColumns = true;
			}
			else
			{
				breakColumns = false;
				breakWidth = count;
				breakHeight = 1;
			}

			// breakWidth is rows per column and breakHeight the number of columns, and Break on
			// row 0 starts each new column. With width 3, height 2 and 5 sub-commands,
			// untransposed columns hold positions 0,1,2 and 3,4,-1, while transposed ones hold
			// 0,2,4 and 1,3,-1. A -1 becomes a disabled filler.
			int row = 0;
			int column = 0;
			int total = breakWidth * breakHeight;
			for (int index = 0; index < total; index++)
			{
				int position = transposed ? row * breakHeight + column : index;
				int commandId = position < count ? subCommands[position] : -1;

				Command itemCommand;
				int itemId;
				if (commandId == -1 || (entry.Style & CommandStyles.VirtualList) != 0)
				{
					itemCommand = null;
					itemId = commandId;
				}
				else
				{
					itemId = commands.GetCommandIndexFromID(commandId);
					itemCommand = (Command)commands.GetCommandFromIndex(itemId);
					// A smart list with exactly one sub-command is replaced by it, passed as an ID
					// with a null command so the constructor resolves it.
					if ((itemCommand.Style & CommandStyles.SmartList) != 0 && itemCommand.SubCommands.Count == 1)
					{
						itemId = itemCommand.SubCommands[0];
						itemCommand = null;
					}
				}

				CommandMenuItem item = new CommandMenuItem(commands, entry, itemCommand, itemId);
				item.depth = children;
				if (breakColumns && row == 0)
				{
					item.Break = true;
				}
				menuItems.Add(item);
				row++;
				if (row != breakWidth)
				{
					continue;
				}
				row = 0;
				column++;
			}
		}

		internal static void SyncPainter(ICommandCollection commands, CommandStyles cmdStyle)
		{
			commands.Painter.SyncSystem(true, cmdStyle);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			CommandPaintFlags flags = this.entry.PaintFlags;
			if (this.depth != 0)
			{
				flags |= CommandPaintFlags.IndentText;
			}
			this.entry.Collection.Painter.OnDrawItem(this.entry.Collection, ChartHelpers.CreateDrawItemCmdArgs(e, null, this.nID), flags, this.command, this.nID);
		}

		/// <summary>
		/// Owner-draw entries measure against the entry's own command and ID rather than the
		/// item's.
		/// </summary>
		private void GetTarget(out ICommand command, out int commandId)
		{
			if (this.entry.IsOwnerDraw)
			{
				command = this.entry.Command;
				commandId = this.entry.CommandId;
			}
			else
			{
				command = this.command;
				commandId = this.nID;
			}
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			CommandPaintFlags flags;
			ICommand command;
			int num;
			MeasureItemCmdEventArgs measureArgs;
			this.GetTarget(out command, out num);
			measureArgs = ChartHelpers.CreateMeasureItemCmdArgs(e, null, num, e.Index);
			flags = this.entry.PaintFlags;
			if (this.depth != 0)
			{
				flags |= CommandPaintFlags.IndentText;
			}
			this.entry.Collection.Painter.OnMeasureItem(this.entry.Collection, measureArgs, flags, command, num);
			// The painter fills its own args object, so the size is copied back to the event.
			e.ItemWidth = measureArgs.ItemWidth;
			e.ItemHeight = measureArgs.ItemHeight;
		}

		protected override void OnClick(EventArgs args)
		{
			int id = this.nID;
			// Virtual-list clicks send the negated value; an nID of 3 is pushed as -3.
			if ((this.entry.Style & CommandStyles.VirtualList) != 0)
			{
				id = -this.nID;
			}
			CommandEventHandler commandEventHandler = this.entry.ClickHandler;
			if (commandEventHandler == null)
			{
				this.entry.Collection.PushCommand(null, id, this.command, true, this.entry.UIObject);
				return;
			}
			CommandsEventArgs e;
			object sourceControl;
			// An internal handler gets the command ID and index directly. An external one gets the
			// ProcessPush result, paired with flags for a leaf command or with the command ID for
			// one with sub-commands. It also gets the context menu's source control as sender.
			if (!this.entry.UseExternalHandler)
			{
				e = new CommandsEventArgs(null, this.command.ID, this.nID, -1, -1);
				sourceControl = null;
			}
			else
			{
				int flags;
				int result = this.entry.Collection.ProcessPush(this, id, this.command, out flags);
				ISubCommandList subCommands = this.command.SubCommands;
				if (subCommands == null || subCommands.Count == 0)
				{
					e = new CommandsEventArgs(result, flags);
				}
				else
				{
					e = new CommandsEventArgs(this.command.ID, result);
				}
				sourceControl = this.GetContextMenu().SourceControl;
			}
			e.uiObject = this.entry.UIObject;
			commandEventHandler(sourceControl, e);
		}
	}
}
