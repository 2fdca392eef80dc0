using System;
using System.Collections;
using System.Collections.Generic;

using SysaVo.WebForms.Internal;

namespace SysaVo.WebForms
{
	/// <summary>
	/// The ids of the sub-commands of one command, in menu order; -1 stands for a separator.
	/// Changes made through the public members mark the owning command's list as dirty, so it is
	/// saved and not reloaded from the resources.
	/// </summary>
	public sealed class SubCommandCollection : ISubCommandList, IPersistable
	{
		private List<int> ids;
		private int commandId;
		private ICommandCollection commands;
		private int selectedIndex;

		private SubCommandCollection()
		{
			ids = new List<int>();
			selectedIndex = -1;
		}

		internal SubCommandCollection(int commandId, ICommandCollection commands) : this()
		{
			this.commandId = commandId;
			this.commands = commands;
		}

		internal int CommandId
		{
			get { return commandId; }
			set { commandId = value; }
		}

		internal ICommandCollection Commands
		{
			get { return commands; }
			set { commands = value; }
		}

		/// <summary>
		/// Appends count empty (-1) entries, to be filled later by SetId.
		/// </summary>
		internal void Reserve(int count)
		{
			for (int i = 0; i < count; i++)
				ids.Add(-1);
		}

		/// <summary>
		/// Stores an id while loading, growing the list as needed, without marking it dirty.
		/// </summary>
		internal void SetId(int index, int id)
		{
			while (ids.Count <= index)
				ids.Add(-1);
			ids[index] = id;
		}

		private void Changed()
		{
			if (commands == null)
				return;
			Command owner = commands[commandId] as Command;
			if (owner != null)
				owner.AddStates(CommandStates.DirtyList);
		}

		public int Count
		{
			get { return ids.Count; }
		}

		public int this[int n]
		{
			get { return ids[n]; }
			set
			{
				ids[n] = value;
				Changed();
			}
		}

		public int SelectedIndex
		{
			get { return selectedIndex; }
			set { selectedIndex = value; }
		}

		public int IndexOf(int commandId)
		{
			return ids.IndexOf(commandId);
		}

		public void Insert(int index, int commandId)
		{
			ids.Insert(index, commandId);
			Changed();
		}

		public void Add(int commandId)
		{
			ids.Add(commandId);
			Changed();
		}

		public void AddRange(int[] commands)
		{
			ids.AddRange(commands);
			Changed();
		}

		public void RemoveAt(int index)
		{
			ids.RemoveAt(index);
			Changed();
		}

		public IEnumerator GetEnumerator()
		{
			return ids.GetEnumerator();
		}

		void IPersistable.Save(IPersistWriter writer)
		{
			writer.WriteArray("Items", ids.ToArray(), typeof(int[]), typeof(int));
			writer.Write("SelectedIndex", selectedIndex);
		}

		void IPersistable.Load(IPersistReader reader)
		{
			bool read;
			int[] loaded = (int[])reader.ReadArray("Items", ids.ToArray(), typeof(int[]), typeof(int), out read);
			if (read && loaded != null)
			{
				ids.Clear();
				ids.AddRange(loaded);
			}
			reader.Read("SelectedIndex", ref selectedIndex);
		}
	}
}
