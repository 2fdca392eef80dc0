using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Resources;

using SysaVo.WebForms.Internal;

namespace SysaVo.WebForms
{
	/// <summary>
	/// The commands of a control. Commands below resourceCount come from the packed resource
	/// table (ids firstId and up, built on first use); later ones are added or merged and found by
	/// scanning. Reserved ids are handed out consecutively from the reserved start.
	/// </summary>
	public sealed class CommandCollection : ICommandCollection, IEnumerable, IDisposable
	{
		private DataReader resources;
		private int count;
		private int resourceCount;
		private Command[] commands;
		private int imageWidth;
		private int imageHeight;
		private int firstId;
		private int lastId;
		private int reservedStart;
		private int reservedNext;
		private Image imageStrip;
		private ICommandPaint painter;
		private Font font;
		private bool interactive;
		private bool ignoreDirty;
		private CultureInfo culture;

		private CommandEventHandler commandEvent;
		private CommandEventHandler commandChange;
		private DrawItemCmdEventHandler drawItem;
		private MeasureItemCmdEventHandler measureItem;
		private RenderItemCmdEventHandler renderItem;

		public CommandCollection()
		{
			culture = CultureInfo.InvariantCulture;
			interactive = true;
		}

		internal CultureInfo Culture
		{
			get { return culture; }
		}

		/// <summary>
		/// True when the command with this id has been built (resource commands are built on
		/// first use; added ones always are).
		/// </summary>
		internal bool IsCreated(int id)
		{
			int index = Find(id);
			return index != -1 && commands != null && commands[index] != null;
		}

		internal bool IsPredefined(int id)
		{
			return id >= firstId && id <= lastId;
		}

		internal bool IsReserved(int id)
		{
			return id >= reservedStart && id < reservedNext;
		}

		/// <summary>
		/// Applies a press to the checked state of a command: a two-state command toggles, a group
		/// item becomes the only checked item of its group, and a sub-item the only checked item of
		/// its parent's list. Returns the id to report (the group head's or the parent's) and the
		/// distance to it in offset.
		/// </summary>
		internal int Modify(object source, int index, Command command, out int offset)
		{
			int id = command.ID;
			int previousIndex = -1, previousId = -1;
			int result = id;
			ICommand icmd = command;

			offset = 0;
			if ((command.Style & CommandStyles.VirtualList) != 0)
			{
				command.SubCommands.SelectedIndex = -index;
				OnCommandChange(source, index, id, -1, -1);
				return -index;
			}

			ICommand parent = icmd.ParentIndex != 0 ? GetCommandFromIndex(icmd.ParentIndex) : null;
			bool isGroup = (command.Style & CommandStyles.Group) != 0;

			if (parent != null && (icmd.State & CommandStates.SubItem) != 0)
			{
				foreach (int subId in parent.SubCommands)
				{
					ICommand sub = this[subId];
					if (sub != null && sub != icmd && (sub.State & CommandStates.Checked) != 0)
					{
						previousIndex = Find(subId);
						previousId = subId;
						sub.State &= ~CommandStates.Checked;
						break;
					}
				}
				icmd.State |= CommandStates.Checked;
				offset = id;
				result = parent.ID;
			}
			else if (isGroup)
			{
				int position = Find(id);
				for (int i = position; i >= 0; i--)
				{
					ICommand item = GetCommandFromIndex(i);
					if (item == null)
						continue;
					if (item != icmd && (item.State & CommandStates.Checked) != 0)
					{
						item.State &= ~CommandStates.Checked;
						previousIndex = i;
						previousId = item.ID;
					}
					if ((item.Style & CommandStyles.GroupHead) == CommandStyles.GroupHead)
					{
						offset = position - i;
						result = item.ID;
						break;
					}
				}
				for (int i = position + 1; previousIndex == -1 && i < count; i++)
				{
					ICommand item = GetCommandFromIndex(i);
					if (item == null || (item.Style & CommandStyles.GroupHead) == CommandStyles.GroupHead || (item.Style & CommandStyles.Group) == 0)
						break;
					if ((item.State & CommandStates.Checked) != 0)
					{
						item.State &= ~CommandStates.Checked;
						previousIndex = i;
						previousId = item.ID;
					}
				}
				icmd.State |= CommandStates.Checked;
			}
			else
			{
				icmd.State ^= CommandStates.Checked;
			}

			if (parent != null && (parent.Style & CommandStyles.Selector) != 0)
			{
				parent.SubCommands.SelectedIndex = parent.SubCommands.IndexOf(id);
				if ((parent.Style & CommandStyles.ChildImage) != 0)
					parent.ImageIndex = command.ImageIndex;
			}

			command.AddStates(CommandStates.DirtyState);
			OnCommandChange(source, index, id, previousIndex, previousId);
			return result;
		}

		private int Find(int id)
		{
			if (id >= firstId)
			{
				int index = id - firstId;
				if (index < resourceCount)
					return index;
			}
			for (int i = resourceCount; i < count; i++)
			{
				Command command = commands[i];
				if (command != null && command.ID == id)
					return i;
			}
			return -1;
		}

		private void CreateArray(int size)
		{
			Command[] resized = new Command[size];
			if (commands != null)
				Array.Copy(commands, 0, resized, 0, Math.Min(count, size));
			commands = resized;
		}

		private Command LoadCommand(int index)
		{
			Command command = commands[index];
			if (command == null && index < resourceCount && resources.IsOpen)
				commands[index] = command = new Command(this, ref resources, index, index, firstId, 0);
			return command;
		}

		private void OnCommandChange(object source, int position, int id, int previousIndex, int previousId)
		{
			if (commandChange != null)
				commandChange(this, new CommandsEventArgs(source, position, id, previousIndex, previousId));
		}

		private Image LoadResourceImage(string name)
		{
			ResourceSet set = resources.GetResources();
			return set != null ? set.GetObject(name) as Image : null;
		}

		#region Public members

		public Command this[int commandId]
		{
			get
			{
				int index = Find(commandId);
				return index == -1 ? null : LoadCommand(index);
			}
		}

		public void Add(Command command)
		{
			if (commands == null || count == commands.Length)
				CreateArray(count + 10);
			commands[count] = command;
			command.Attach(this, count);
			count++;
		}

		public int Count
		{
			get { return count; }
		}

		public Image Image
		{
			get { return imageStrip; }
		}

		public Font Font
		{
			get { return painter != null ? painter.Font : font; }
			set
			{
				font = value;
				if (painter != null)
					painter.Font = value;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			for (int i = 0; i < count; i++)
			{
				Command command = LoadCommand(i);
				if (command != null)
					yield return command;
			}
		}

		public void Dispose()
		{
			if (painter != null)
			{
				painter.Dispose();
				painter = null;
			}
			resources.Close();
			if (imageStrip != null)
			{
				imageStrip.Dispose();
				imageStrip = null;
			}
		}

		#endregion

		#region ICommandCollection

		void ICommandCollection.OnDrawItem(Graphics g, Font font, int id, int subIndex, int x, int y, int w, int h, DrawItemCmdState state, int param)
		{
			if (drawItem != null)
				drawItem(this, new DrawItemCmdEventArgs(g, font, new Rectangle(x, y, w, h), id, state, subIndex, param));
		}

		void ICommandCollection.OnMeasureItem(MeasureItemCmdEventArgs args)
		{
			if (measureItem != null)
				measureItem(this, args);
		}

		void ICommandCollection.OnCommandEvent(CommandsEventArgs args)
		{
			if (commandEvent != null)
				commandEvent(this, args);
		}

		void ICommandCollection.OnCommandChange(object sender, int nPos, int nID, int nPos2, int nID2, bool forceRepaint)
		{
			OnCommandChange(sender, nPos, nID, nPos2, nID2);
		}

		void ICommandCollection.OnRederItem(RenderItemCmdEventArgs args)
		{
			if (renderItem != null)
				renderItem(this, args);
		}

		Image ICommandCollection.LoadImage(string imageName)
		{
			return LoadResourceImage(imageName);
		}

		ICommandPaint ICommandCollection.Painter
		{
			get { return painter; }
			set { painter = value; }
		}

		ICommand ICommandCollection.this[int commandId]
		{
			get { return this[commandId]; }
		}

		bool ICommandCollection.IgnoreDirty
		{
			get { return ignoreDirty; }
			set { ignoreDirty = value; }
		}

		bool ICommandCollection.Interactive
		{
			get { return interactive; }
			set { interactive = value; }
		}

		int ICommandCollection.GetCommandIndexFromID(int id)
		{
			return Find(id);
		}

		public ICommand GetCommandFromIndex(int index)
		{
			return index >= 0 && index < count ? LoadCommand(index) : null;
		}

		/// <summary>
		/// Loads the image strip once, when forced.
		/// </summary>
		bool ICommandCollection.DelayedInit(bool forceIt)
		{
			if (imageStrip != null || !forceIt || !resources.IsOpen)
				return false;
			imageStrip = LoadResourceImage("Image");
			if (imageStrip != null)
			{
				imageHeight = imageStrip.Height;
				if (painter != null)
					painter.SetImage(imageStrip, imageWidth, imageHeight);
			}
			return true;
		}

		/// <summary>
		/// Returns true when the command has sub-commands and the caller should show its menu;
		/// otherwise the press is reported through CommandEvent.
		/// </summary>
		bool ICommandCollection.PushCommand(object sender, int n, ICommand cmd, bool sendListEvent, ICommandContext context)
		{
			if (cmd == null)
				return false;
			int offset;
			int id = ((ICommandCollection)this).ProcessPush(sender, n, cmd, out offset);
			ISubCommandList subs = cmd.SubCommands;
			if (subs == null || subs.Count == 0 || sendListEvent)
			{
				CommandsEventArgs args = new CommandsEventArgs(sender, n, id, -1, offset);
				args.context = context;
				((ICommandCollection)this).OnCommandEvent(args);
				return false;
			}
			return true;
		}

		void ICommandCollection.PushCommand(object sender, int n, ICommand cmd, Point pt, Rectangle ownerBounds, CommandEventHandler handler, CommandMenuFlags menuFlags, EventHandler onMenuOpen, EventHandler onMenuClose)
		{
			if (((ICommandCollection)this).PushCommand(sender, n, cmd, false, null))
				((ICommandCollection)this).ShowCommandMenu(cmd, n, sender, pt, handler, menuFlags, null, onMenuOpen, onMenuClose, null);
		}

		void ICommandCollection.Init(ResourceSet resMgr, int width, int firstPredefinedId, int lastPredefinedId, int firstReservedId)
		{
			resources.Close();
			resources = new DataReader(resMgr);
			resourceCount = resources.GetReader().ReadInt32();
			if (count < resourceCount)
			{
				CreateArray(resourceCount);
				count = resourceCount;
			}
			firstId = firstPredefinedId;
			lastId = lastPredefinedId != -1 ? lastPredefinedId : firstPredefinedId + resourceCount - 1;
			reservedNext = reservedStart = firstReservedId;
			imageWidth = width;
		}

		/// <summary>
		/// The web collection keeps no link host; the chart's uiObject travels as the context.
		/// </summary>
		void ICommandCollection.Init(ResourceSet resMgr, int width, int firstPredefinedId, int lastPredefinedId, int firstReservedId, object host)
		{
			((ICommandCollection)this).Init(resMgr, width, firstPredefinedId, lastPredefinedId, firstReservedId);
		}

		bool ICommandCollection.PushCommand(object sender, int n, ICommand cmd, bool showMenu, object uiObject)
		{
			return ((ICommandCollection)this).PushCommand(sender, n, cmd, showMenu, uiObject as ICommandContext);
		}

		void ICommandCollection.ShowCommandMenu(ICommand cmd, int nCmd, object sender, Point pt, CommandEventHandler handler, CommandMenuFlags flags, object uiObject)
		{
			((ICommandCollection)this).ShowCommandMenu(cmd, nCmd, sender, pt, handler, flags, uiObject as ICommandContext, null, null, null);
		}

		CultureInfo ICommandCollection.Culture
		{
			get { return Culture; }
		}

		bool ICommandCollection.IsCreated(int id)
		{
			return IsCreated(id);
		}

		bool ICommandCollection.IsPredefined(int id)
		{
			return IsPredefined(id);
		}

		bool ICommandCollection.IsReserved(int id)
		{
			return IsReserved(id);
		}

		int ICommandCollection.ProcessPush(object sender, int n, ICommand icmd, out int nCmd2)
		{
			nCmd2 = 0;
			Command command = icmd as Command;
			if (command == null)
				return icmd.ID;
			return Modify(sender, n, command, out nCmd2);
		}

		/// <summary>
		/// Menus of web controls are built on the client from CommandUI.GetContextMenu; on the
		/// server only the open and close notifications are raised.
		/// </summary>
		void ICommandCollection.ShowCommandMenu(ICommand cmd, int nCmd, object sender, Point pt, CommandEventHandler handler, CommandMenuFlags flags, ICommandContext context, EventHandler onMenuOpen, EventHandler onMenuClosed, string title)
		{
			if (onMenuOpen != null)
				onMenuOpen(sender, EventArgs.Empty);
			if (onMenuClosed != null)
				onMenuClosed(sender, EventArgs.Empty);
		}

		int ICommandCollection.ReserveCommands(int amount)
		{
			int first = reservedNext;
			reservedNext += amount;
			return first;
		}

		void ICommandCollection.ResetReserved()
		{
			reservedNext = reservedStart;
		}

		/// <summary>
		/// Builds amount commands from another packed resource table, with ids from a reserved
		/// block; returns the first id.
		/// </summary>
		int ICommandCollection.Merge(ResourceSet resMgr, int amount)
		{
			DataReader merged = new DataReader(resMgr);
			int reservedId = ((ICommandCollection)this).ReserveCommands(amount);
			CreateArray(count + amount);
			for (int i = 0; i < amount; i++)
			{
				commands[count] = new Command(this, ref merged, count, i, reservedId, 0);
				count++;
			}
			merged.Close();
			return reservedId;
		}

		void ICommandCollection.Remove(int id)
		{
			int index = Find(id);
			if (index == -1)
				return;
			commands[index] = null;
			if (index == count - 1)
				count--;
		}

		int ICommandCollection.GetGroupHead(ICommand command, out int groupOffset)
		{
			groupOffset = 0;
			int position = Find(command.ID);
			for (int i = position; i >= 0; i--)
			{
				ICommand head = GetCommandFromIndex(i);
				if (head != null && (head.Style & CommandStyles.GroupHead) == CommandStyles.GroupHead)
				{
					groupOffset = position - i;
					return head.ID;
				}
			}
			return -1;
		}

		event CommandEventHandler ICommandCollection.CommandEvent
		{
			add { commandEvent += value; }
			remove { commandEvent -= value; }
		}

		event CommandEventHandler ICommandCollection.CommandChange
		{
			add { commandChange += value; }
			remove { commandChange -= value; }
		}

		event DrawItemCmdEventHandler ICommandCollection.DrawItem
		{
			add { drawItem += value; }
			remove { drawItem -= value; }
		}

		event MeasureItemCmdEventHandler ICommandCollection.MeasureItem
		{
			add { measureItem += value; }
			remove { measureItem -= value; }
		}

		event RenderItemCmdEventHandler ICommandCollection.RenderItem
		{
			add { renderItem += value; }
			remove { renderItem -= value; }
		}

		#endregion
	}
}
