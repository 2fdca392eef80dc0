/*
 * Lists commands from an ICommandCollection in an owner-drawn combo box whose items are command
 * indices boxed as ints, not text. PopulateItems fills the list, optionally filtered by a hidden
 * selector's sub-command IDs, and selects checked commands. OnDrawItem and OnMeasureItem turn each
 * stored index back into a command and hand the work to the collection's Painter.
 */
namespace DravoTec.WinForms
{
	using System;
	using System.Windows.Forms;
	using DravoTec.WinForms.Internal;

	internal sealed class CommandComboBox : ComboBox
	{
		private ICommandCollection commands;

		public CommandComboBox(ICommandCollection commands)
			: base()
		{
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.commands = commands;
		}

		public void PopulateItems(int selectorIndex, int index, int count)
		{
			ObjectCollection items = this.Items;
			ISubCommandList subCommands = null;
			// The selector narrows the list only when it has the Selector style and is hidden;
			// otherwise subCommands stays null and every walked command is added.
			if (selectorIndex != -1)
			{
				Command selector = (Command)this.commands.GetCommandFromIndex(selectorIndex);
				if ((selector.Style & CommandStyles.Selector) != 0 && ((ICommand)selector).State.HasFlag(CommandStates.Hidden))
				{
					subCommands = selector.SubCommands;
				}
			}
			int walked = 0;
			while (true)
			{
				Command command = (Command)this.commands.GetCommandFromIndex(index);
				// A count of -1 walks one group: with index 5 a group head, 6 a group member and 7
				// another group head, items 5 and 6 are added and the walk stops at 7. A null or
				// non-group command also ends it.
				if (count == -1)
				{
					if (command == null || (command.Style & CommandStyles.Group) == 0)
					{
						break;
					}
					if ((command.Style & CommandStyles.GroupHead) == CommandStyles.GroupHead && walked != 0)
					{
						break;
					}
				}
				bool matchCmd = true;
				if (subCommands != null)
				{
					matchCmd = false;
					int iD = command.ID;
					foreach (object subCommand in subCommands)
					{
						int commandID = (int)subCommand;
						if (commandID == iD)
						{
							matchCmd = true;
							break;
						}
					}
				}
				if (matchCmd)
				{
					// The item is the command index, not its ID; each checked command moves the
					// selection, so the last checked one wins.
					int itemIndex = items.Add(index);
					if (command.Checked)
					{
						this.SelectedIndex = itemIndex;
					}
				}
				index++;
				walked++;
				if (count != -1 && walked >= count)
				{
					break;
				}
			}
			if (subCommands == null)
			{
				return;
			}
			// Sub-commands outside the walked range are appended, looked up by ID and skipped when
			// their index is already listed, so none appears twice.
			foreach (object subCommand in subCommands)
			{
				int commandID = (int)subCommand;
				int cmd = this.commands.GetCommandIndexFromID(commandID);
				if (items.Contains(cmd))
				{
					continue;
				}
				Command command = (Command)this.commands.GetCommandFromIndex(cmd);
				int itemIndex = items.Add(cmd);
				if (command.Checked)
				{
					this.SelectedIndex = itemIndex;
				}
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			CommandPaintFlags left;
			int cmd;
			Command command;
			int index = e.Index;
			if (index == -1)
			{
				return;
			}
			cmd = (int)base.Items[index];
			command = (Command)this.commands.GetCommandFromIndex(cmd);
			left = CommandPaintFlags.List | CommandPaintFlags.NoSelector | CommandPaintFlags.NoCheck | CommandPaintFlags.Text | CommandPaintFlags.Combo;
			// ComboEdit is added only when drawing the edit portion, not the drop-down rows.
			if ((e.State & DrawItemState.ComboBoxEdit) != 0)
			{
				left |= CommandPaintFlags.ComboEdit;
			}
			this.commands.Painter.OnDrawItem(this.commands, ChartHelpers.CreateDrawItemCmdArgs(e, null, cmd), left, command, cmd);
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			int index = e.Index;
			if (index != -1)
			{
				int cmd = (int)base.Items[index];
				Command command = (Command)this.commands.GetCommandFromIndex(cmd);
				this.commands.Painter.OnMeasureItem(this.commands, ChartHelpers.CreateMeasureItemCmdArgs(e, null, cmd, e.Index), CommandPaintFlags.List | CommandPaintFlags.NoSelector | CommandPaintFlags.NoCheck | CommandPaintFlags.Text, command, cmd);
			}
		}
	}
}
