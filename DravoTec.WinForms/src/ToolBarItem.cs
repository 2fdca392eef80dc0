namespace DravoTec.WinForms;

using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

using DravoTec.WinForms.Adornments;

/// <summary>
/// Represents an item in the toolbar Commands Collection.
/// </summary>
public sealed class ToolBarItem : IPersistable
{
	/// <summary>
	/// Null until the item is attached; while null, CommandId only stores the raw value in
	/// commandIndex and resolves nothing.
	/// </summary>
	private ToolBar toolBar;
	private int commandIndex;
	private ICommand command;
	internal Rectangle bounds;

	/// <summary>Creates a new instance of ToolBarItem class.</summary>
	public ToolBarItem() : base() {}
	
	/// <summary>Creates a new instance of ToolBarItem class.</summary>
  /// <param name="commandId">The command to assign to this item.</param>
	public ToolBarItem(int commandId)
	{
		this.commandIndex = commandId;
	}

	/// <summary>Creates a new instance of ToolBarItem class.</summary>
  /// <param name="commandId">The command to assign to this item.</param>
	public ToolBarItem(CommandId commandId) : this((int) commandId) {}

	internal ToolBarItem(ToolBar toolBar)
	{
		this.toolBar = toolBar;
	}

	internal ToolBarItem(ToolBar toolBar, int commandIndex) : this(toolBar)
	{
		this.CommandId = commandIndex;
	}

	#region IPersistable
  /// <summary>Used internally by DravoTec to serialize its data.</summary>
  /// <param name="saving">Specifies whether it is saving or loading.</param>
  /// <param name="persist">IPersistBase object.</param>
  void IPersistable.Serialize(bool saving, IPersistBase persist)
	{
		int id = 0;
		if (saving)
		{
			// An item with no resolved command is written as -1, which on loading clears the item
			// through the CommandId setter.
			if (this.command != null)
				id = this.command.ID;
			else
				id = -1;
			persist.Serialize("Cmd", ref id, 0);
		}
		else
		{
			// serialize here the CommandId
			persist.Serialize("Cmd", ref id, 0);
			this.CommandId = id;
		}
	}
	#endregion

	internal int CommandIndex
	{
		get
		{
			return this.commandIndex;
		}
	}

	/// <summary>
  /// The associated Command to this instance.
  /// </summary>
	internal ICommand Command
	{
		get
		{
			return this.command;
		}
	}

	internal ToolBar ToolBar
	{
		get
		{
			return this.toolBar;
		}
		set
		{
			if (this.toolBar != value)
			{
				// Re-running the CommandId setter with the command's ID (or the stored value) resolves it
				// against the new toolbar's commands, so an id set before attachment takes effect here.
				this.toolBar = value;
				// refresh the command index
				CommandId = (this.command != null) ? this.command.ID : commandIndex;
			}
		}
	}

	/// <summary>
  /// The CommandId of the command assotiated with this instance.
  /// </summary>
	public int CommandId
	{
		get
		{
			if (this.command == null)
				return -1;
			return this.command.ID;
		}
		set
		{
			ICommandCollection iCommands;
			if (value == -1)
			{
				commandIndex = -1;
				command = null;
				return;
			}
			if (toolBar != null)
			{
				// The value is a command ID, and it is turned into an index into this toolbar's
				// collection; commandIndex keeps that index from here on, not the ID.
				iCommands = ((IToolBar)toolBar).Commands;
				commandIndex = iCommands.GetCommandIndexFromID(value);
				command = iCommands.GetCommandFromIndex(commandIndex);
			}
			else
			{
				commandIndex = value;
				return;
			}
			// For selector commands, the toolbar's selection is brought in line with whichever
			// sub-command is currently checked.
			if ((command != null) && ((command.Style & CommandStyles.Selector) != 0))
			{
				ISubCommandList ilist = command.SubCommands;
				toolBar.EnableLargeImages();
				// A virtual list has no sub-commands to inspect, so selection is reset to the
				// first entry.
				if ((command.Style & CommandStyles.VirtualList) != 0)
				{
					ilist.SelectedIndex = 0;
				}
				else
				{
					int count = ilist.Count;
					for (int i=0; i < count; i++)
					{
						ICommand subCommand;
						// The sub-command list holds indexes into the command collection, not the
						// commands themselves.
						subCommand = iCommands[ilist[i]];
						// Reserved owner-drawn entries (-1) have no command of their own.
						if (subCommand != null && subCommand.Checked)
							toolBar.SelectSubCommand(this.command, i);
					}
				}
			}
			// When no toolbar is attached, this point is never reached, because that branch
			// returns early.
			toolBar.Repaint();
		}
	}
}
