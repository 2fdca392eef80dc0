using System;
using System.Collections.Generic;
using System.Drawing;

using SysaVo.WebForms.Internal.Ajax;

namespace SysaVo.WebForms.Internal
{
	/// <summary>
	/// A context menu entry standing for one command of a sub-command list.
	/// </summary>
	internal sealed class CommandMenuItem : IContextMenuItem
	{
		private ICommand command;
		private bool afterSeparator;
		private bool selected;
		private bool forceList;
		private ContextMenu menu;

		public CommandMenuItem(ICommand command, bool afterSeparator, bool selected)
		{
			this.command = command;
			this.afterSeparator = afterSeparator;
			this.selected = selected;
		}

		/// <summary>
		/// Adds one item per sub-command of cmd, in list order. A -1 entry is a separator: the
		/// next item is marked AfterSeparator. Ids the collection does not know are skipped.
		/// </summary>
		public static void FillCommandMenuSubItems(ICommandCollection col, ICommand cmd, IList<IContextMenuItem> subs, ICommandContext context)
		{
			ISubCommandList list = cmd.SubCommands;
			if (list == null || col == null)
				return;
			bool separator = false;
			int index = 0;
			foreach (int id in list)
			{
				if (id == -1)
				{
					separator = true;
				}
				else
				{
					ICommand sub = col[id];
					if (sub != null)
					{
						subs.Add(new CommandMenuItem(sub, separator, index == list.SelectedIndex));
						separator = false;
					}
				}
				index++;
			}
		}

		public bool Visible
		{
			get { return command.Visible && command.Enabled; }
			set { command.Visible = value; }
		}

		public bool Selected
		{
			get { return selected; }
			set { selected = value; }
		}

		public int ID
		{
			get { return command.ID; }
		}

		public string ControlTypeName
		{
			get { return command.ControlTypeName; }
		}

		public bool CloseOnClick
		{
			get { return string.IsNullOrEmpty(command.ControlTypeName); }
		}

		public string Text
		{
			get { return command.Text; }
		}

		public string AlternateText
		{
			get { return command.AlternateText; }
		}

		public ContextMenu Menu
		{
			get { return menu; }
			set { menu = value; }
		}

		public int ImageIndex
		{
			get { return command.ImageIndex; }
		}

		public bool AfterSeparator
		{
			get { return afterSeparator; }
		}

		public MenuItemRightImageMode RightImageMode
		{
			get { return MenuItemRightImageMode.None; }
		}

		public Image RightImageStrip
		{
			get { return null; }
		}

		public string RightImageStripUrl
		{
			get { return null; }
		}

		public Size RightImageSize
		{
			get { return Size.Empty; }
		}

		public bool Checked
		{
			get { return command.Checked; }
		}

		public bool ForceList
		{
			get { return forceList; }
			set { forceList = value; }
		}

		public bool ServerAction
		{
			get { return command.GeneratePostBack; }
		}

		public bool IsTitle
		{
			get { return (command.State & CommandStates.MenuTitle) != 0; }
		}

		public string ImageID
		{
			get { return command.GetImageId(); }
		}

		public string ImageUrl
		{
			get { return null; }
		}

		public Type ServerHandlerType
		{
			get { return null; }
		}

		public ExecutionMethod ExecutionMethod
		{
			get { return command.GeneratePostBack ? ExecutionMethod.PostBack : ExecutionMethod.Client; }
		}
	}
}
