/*
 * Keeps the commands of a toolbar or menu set in one array. The first resourceCount entries are
 * built lazily from a binary "Commands" resource, and later entries come from Add, AddRange or
 * Merge. IDs from firstId up to lastId map to array slots by subtraction, and any other ID is
 * found by a linear scan. All commands share one horizontal image strip, which an ICommandPaint
 * draws from. PushCommandTree applies toggle, radio-group and selector rules and raises the change
 * and command events. Init supplies the resource data and the ID range that lazy loading and the
 * indexer depend on.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Adornments;

namespace DravoTec.WinForms {
	#region CommandCollection
	/// <summary>
	/// Defines a collection of <see cref="Command"/> objects.
	/// </summary>
	[ Serializable ]
	public sealed class CommandCollection : MarshalByRefObject, ICollection, ICommandCollection, IDisposable, IPersistable {
		#region Fields

		/// <summary>
		/// Holds the current resource set and the stream and reader over its decoded "Commands"
		/// bytes. LoadCommand and Merge wrap all three in a DataReader, and Merge swaps them out
		/// only temporarily.
		/// </summary>
		CommandResources resources;
		/// <summary>
		/// Number of used slots in commands. It can be smaller than commands.Length after
		/// CreateArray grows the array.
		/// </summary>
		int count;
		/// <summary>
		/// Number of commands described by the resource data, read as its first Int32. Slots 0 to
		/// resourceCount-1 hold the predefined commands, whose IDs run from firstId upward.
		/// </summary>
		int resourceCount;
		Command[] commands;
		/// <summary>
		/// Width of one image cell in the strip. AppendImage divides by it to turn a pixel offset
		/// into an image index.
		/// </summary>
		int imageWidth;
		/// <summary>
		/// Inclusive bounds of the predefined ID range tested by IsInRange.
		/// </summary>
		int firstId;
		int lastId;
		/// <summary>
		/// Bounds of the reserved ID block. ReserveCommands advances reservedNext, and
		/// ResetReserved rewinds it to reservedStart.
		/// </summary>
		int reservedStart;
		int reservedNext;

		Image imageStrip;
		ICommandPaint painter;
		CommandCollection.CommandCollectionFlags flags;
		/// <summary>
		/// Copied from ICommandUI.IsClient when CmdUI is set. It gates the lazy image load in
		/// DelayedInit and the change notification in PushCommandTree.
		/// </summary>
		static bool isClient;

		/// <summary>
		/// Shared by every collection in the process. ShowCommandMenu calls it directly, so CmdUI
		/// must be assigned before any menu is shown.
		/// </summary>
		static ICommandUI commandUI;
		CultureInfo culture;
		int imageHeight;

		ILinkHost linkHost;
		CommandEventHandler commandEvent;
		CommandEventHandler commandChange;
		DrawItemCmdEventHandler drawItem;
		MeasureItemCmdEventHandler measureItem;
		RenderItemCmdEventHandler renderItem;

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <b>CommandCollection</b> class that is empty and has the default
		/// initial capacity.
		/// </summary>
		public CommandCollection () {
			{ 
				// Every new collection starts with a PaintXP painter; ICommandCollection.Painter
				// can replace it.
				ICommandPaint paint = new PaintXP();
				this.painter = paint;
			}

			// Invariant culture keeps the numeric resource keys built in Init ("0", "1", ...)
			// independent of the user's locale.
			this.culture = CultureInfo.InvariantCulture;
			this.flags = CommandCollectionFlags.Interactive;
		}
		#endregion

		/// <exclude/>
		[EditorBrowsable (EditorBrowsableState.Never)]
		public static ICommandUI CmdUI {
			get {
				return commandUI;
			}
			set {
				// The setter also caches IsClient and hands the same provider to PaintXP, so one
				// assignment configures all collections.
				commandUI = value;
				isClient = commandUI.IsClient;
				PaintXP.UiProvider = value;
			}
		}

		#region Methods

		// IDisposable
		/// <exclude/>
		public void Dispose () {
			// The painter and image strip are nulled after disposal, so a second Dispose skips
			// them.
			if (this.painter != null) {
				painter.Dispose ();
				this.painter = null;
			}

			if (resources.reader != null) {
				resources.reader.Close ();
				resources.stream.Close ();
			}

			if (imageStrip != null) {
				imageStrip.Dispose ();
				imageStrip = null;
			}
		}
		#endregion

		#region IPersistable

		void IPersistable.Serialize (bool saving, IPersistBase persist) {
			// Brief persistence stores nothing for the collection.
			if ((persist.Flags & PersFlags.Brief) != 0)
				return;

			// Flags are handled first because Indexed, OutOfRange and ImageChanged decide which
			// sections follow.
			this.flags = (CommandCollectionFlags)persist.Serialize ("Flags", this.flags, CommandCollectionFlags.Interactive);

			// Commands are written or read only after ValidateId has marked at least one tracked
			// ID.
			if ((this.flags & ( CommandCollectionFlags.Indexed | CommandCollectionFlags.OutOfRange )) != 0) {
				if (!saving) {
					int i = 0;
					// On load, the stored count grows the array when it is larger. Records are
					// then read until one carries Position -1.
					persist.Serialize ("CommandCount", ref i, 0);
					if (i > count)
						CreateArray (i);
					count = i;

					for (;;) {
						CommandRecord c = new CommandRecord (this, null);
						persist.Serialize ("Command", c, "Command", ObjFlags.None);
						if (c.Position == -1)
							break;
						// Each record lands in its stored slot. Slots without a record keep
						// whatever they held before loading.
						commands [c.Position] = c.Command;
					}
				} else {
					int total = count;
					// With only OutOfRange set, saving starts at resourceCount and skips the
					// predefined commands. Indexed makes it start at slot 0.
					int j = (this.flags & CommandCollectionFlags.Indexed) != 0 ? 0 : resourceCount;
					// total is captured before count is passed by reference, so the loop bound
					// cannot change.
					persist.Serialize ("CommandCount", ref count, 0);
					for (; j < total; j++) {
						ICommand c = commands [j];
						// Only commands whose state carries Dirty are written.
						if (c != null && (c.State & CommandStates.Dirty) != 0)
							persist.Serialize ("Command", new CommandRecord (this, commands [j]), null, ObjFlags.None);
					}
					// A command created at position -1 yields a record whose Pos is -1. This marks
					// the end of the list for the loading loop.
					Command terminator = new Command (this, -1, 0);
					persist.Serialize ("Command", new CommandRecord (this, terminator), null, ObjFlags.None);
				}
			}

			// The image strip is persisted only after ReplaceImage or AppendImage has set
			// ImageChanged.
			if ((this.flags & CommandCollectionFlags.ImageChanged) != 0)
				persist.Serialize ("Picture", ref imageStrip);
		}

		Image Load (string name) {
			// The cast returns null when the resource set has no object of that name.
			Image loaded = (Image)resources.resourceSet.GetObject (name);
			return loaded;
		}

		void Load () {
			// The "Image" resource is read only when no strip exists yet. The strip's height
			// becomes the cell height passed to the painter.
			if (imageStrip == null)
				imageStrip = Load ("Image");
			this.imageHeight = imageStrip.Size.Height;
			painter.SetImage (imageStrip, imageWidth, this.imageHeight);
		}

		/// <summary>
		/// Copies the first count entries into a new array of the given size. A size below count
		/// makes Array.Copy throw.
		/// </summary>
		void CreateArray (int size) {
			Command[] resized = new Command [size];
			if ( commands != null )
				Array.Copy (commands, 0, resized, 0, count);
			commands = resized;
		}

		internal bool IsInRange (int id) { 
			// Both ends are inclusive: with firstId 100 and lastId 149, IDs 100 and 149 are in
			// range and 150 is not.
			return id >= firstId && id <= lastId;
		}

		internal bool ValidateId (int id) {
			// IgnoreDirty suppresses tracking entirely. Otherwise the ID is always accepted, and
			// the method records whether a predefined ID (Indexed) or another ID (OutOfRange) was
			// involved. For the range 100 to 149, ID 120 sets Indexed and ID 200 sets OutOfRange.
			if ((this.flags & CommandCollectionFlags.IgnoreDirty) != 0)
				return false;
			if (IsInRange (id))
				this.flags |= CommandCollectionFlags.Indexed; else
				this.flags |= CommandCollectionFlags.OutOfRange;
			return true;
		}
		#endregion

		internal CultureInfo Culture {
			get {
				return this.culture;
			}
		}

		// implementation of ICommandCollection

		ICommandPaint ICommandCollection.Painter {
			get {
				return this.painter;
			}

			set {
				this.painter = value;
			}
		}

		bool ICommandCollection.DelayedInit (bool force) {
			// Loads the image strip only when none exists and either force is set or the UI is a
			// client. The result says whether a load happened. ReplaceImage, AppendImage and Merge
			// pass true, so imageStrip is non-null afterwards.
			if (imageStrip == null && (force || isClient)) {
				Load ();
				return true;
			}
			return false;
		}

		void ICommandCollection.Init (System.Resources.ResourceSet resourceSet, int itemWidth, int startId, int endId, int reserveStart, object host) {
			ResourceSet previous = resources.resourceSet;
			resources.resourceSet = resourceSet;
			object data = resources.resourceSet.GetObject ("Commands");
			string text = data as string;
			byte[] bytes;

			// The "Commands" resource may be stored as a Base64 string or as a raw byte array;
			// both end up as the same byte buffer.
			if (text != null)
				bytes = Convert.FromBase64String (text);
			else
				bytes = (byte[])data;

			resources.stream = new MemoryStream (bytes, false);
			resources.reader = new BinaryReader (resources.stream);

			// Re-initialising with a previous resource set and startId -1 only refreshes the texts
			// of already loaded predefined commands. Each text comes from a string resource keyed
			// by the slot number. The new stream and reader stay in place.
			if (previous != null && startId == -1) {
				for (int i = 0; i < resourceCount; i++) {
					ICommand c = commands [i];
					if (c != null)
						c.Text = resourceSet.GetString (i.ToString (this.culture));
				}
				return;
			}

			// The first Int32 of the data is the number of predefined commands. count takes that
			// value only when the collection is still empty.
			resourceCount = resources.reader.ReadInt32 ();
			if (count == 0)
				count = resourceCount;

			firstId = startId;
			// An endId of -1 makes the range end at the last resource command's ID; both ends are
			// inclusive (see IsInRange).
			lastId = endId != -1 ? endId : startId + resourceCount - 1;
			// Both reservation cursors start at reserveStart, so the first ReserveCommands call
			// returns reserveStart.
			reservedNext = reservedStart = reserveStart;
			if (commands == null)
				commands = new Command [count];

			// imageWidth must be set before Load, because Load passes it to painter.SetImage.
			imageWidth = itemWidth;
			Load ();
			// The host is kept only when it implements ILinkHost; otherwise LinkHost is null.
			this.linkHost = host as ILinkHost;
		}

		void ICommandCollection.Init (System.Resources.ResourceSet resourceSet, int itemWidth, int startId, int endId, int reserveStart) {
			((ICommandCollection)this).Init (resourceSet, itemWidth, startId, endId, reserveStart, null);
		}

		int ICommandCollection.Merge (System.Resources.ResourceSet resourceSet, int commandCount) {
			((ICommandCollection)this).DelayedInit (true);
			// The current resources are saved here and restored below. This lets later lazy
			// LoadCommand calls keep reading the original data.
			ResourceSet oldSet = resources.resourceSet;
			MemoryStream oldStream = resources.stream;
			BinaryReader oldReader = resources.reader;
			resources.resourceSet = resourceSet;

			object data = resources.resourceSet.GetObject ("Commands");
			byte[] bytes;

			if (data is string)
				bytes = Convert.FromBase64String ((string)data);
			else
				bytes = (byte[])data;

			resources.stream = new MemoryStream (bytes, false);
			resources.reader = new BinaryReader (resources.stream);

			Image merged = Load ("Image");
			// The merged set's image is appended to the strip, and imageIndex is the cell where it
			// starts. With a 160-pixel strip and 16-pixel cells, that is cell 10.
			int imageIndex = AppendImage (merged);
			merged.Dispose ();
			// IDs are taken from the reservation cursor. With reservedNext 1000 and commandCount
			// 5, reservedId is 1000 and the cursor moves to 1005.
			int reservedId = ((ICommandCollection)this).ReserveCommands (commandCount);
			int first = count;

			// Grows the array to hold exactly the merged commands. With count 40, slots 40 to 44
			// are filled.
			this.CreateArray (count + commandCount);
			for (int i = 0; i < commandCount; i++) {
				DataReader reader = new DataReader (resources.resourceSet, resources.stream, resources.reader);
				Command added = new Command (this, ref reader, count, i, reservedId, imageIndex);
				commands [count++] = added;
			}

			// The merged data is no longer needed once every merged command has been built, so its
			// stream and reader are closed.
			resources.stream.Close ();
			resources.reader.Close ();
			resources.resourceSet = oldSet;
			resources.stream = oldStream;
			resources.reader = oldReader;

			// Selectors are wired only after all merged commands exist, because SetSubItems looks
			// up sub-command IDs through the indexer.
			for (int i = 0; i < commandCount; i++) {
				Command command = commands [first + i];
				if ((command.Style & CommandStyles.Selector) != 0)
					SetSubItems (command.SubCommands, first + i);
			}

			return reservedId;
		}

		void ICommandCollection.Remove (int id) {
			// Removal only clears the slot. count shrinks only when the last slot is cleared, so
			// gaps elsewhere remain as null entries that Find skips.
			int index = Find (id);

			if (index != -1) {
				commands [index] = null;

				if (index == count - 1)
					count--;
			}
		}

		internal ILinkHost LinkHost {
			get {
				return this.linkHost;
			}
		}

		int ICommandCollection.GetCommandIndexFromID (int id) {
			return this.Find (id);
		}

		int Find (int id) {
			// Predefined IDs map to a slot by subtraction without checking whether that slot is
			// loaded yet; callers use LoadCommand for such slots. With firstId 100 and
			// resourceCount 50, ID 130 gives slot 30.
			if (id >= firstId) {
				int index = id - firstId;
				if (index < resourceCount)
					return index;
			}

			// Any other ID, including one below firstId, is found by scanning the added and merged
			// slots; for example ID 160 is found this way.
			for (int i = resourceCount; i < count; ++i) {
				Command command = commands [i];
				if (command != null && command.ID == id)
					return i;
			}

			return -1;
		}

		ICommand ICommandCollection.GetCommandFromIndex (int index) {
			return LoadCommand (index);
		}

		ICommand ICommandCollection.this [int commandId] {
			get {
				return this [commandId];
			}
		}

		/// <summary>
		/// Marks the sub-commands of a selector as its sub-items, so a press on one is reported
		/// for the selector (see PushCommandTree).
		/// </summary>
		void SetSubItems (ISubCommandList subCommands, int parentIndex) {
			// An ID of -1 in a sub-command list is skipped. Each sub-item found records the
			// selector's slot as its ParentIndex, which PushCommandTree later loads.
			foreach (int subId in subCommands) {
				ICommand sub = subId != -1 ? this [subId] : null;
				if (sub != null) {
					sub.ParentIndex = parentIndex;
					sub.State |= CommandStates.SubItem;
				}
			}
		}

		internal Command LoadCommand (int index) {
			// Builds a predefined command on first access from the shared resource reader, using
			// firstId as the ID base and image base 0. index must be below commands.Length.
			Command command = commands [index];
			if (command == null) {
				DataReader reader = new DataReader (resources.resourceSet, resources.stream, resources.reader);
				commands [index] = command = new Command (this, ref reader, index, index, firstId, 0);
				// As in Merge, a selector's sub-commands become its sub-items.
				if ((command.Style & CommandStyles.Selector) != 0)
					SetSubItems (command.SubCommands, index);
			}
			return command;
		}

		int ICommandCollection.ProcessPush (object source, int index, ICommand command, out int offset) {
			return PushCommandTree (source, index, command, out offset);
		}

		internal int PushCommandTree (object source, int index, ICommand command, out int offset) {
			// Returns the ID to report for a press and sets offset. For a radio group, that ID is
			// the group head's and offset is the pressed item's distance from the head. For a
			// selector sub-item, it is the selector's ID and offset is the pressed ID.
			int id = command.ID;
			bool changed = false;
			int previousIndex = -1, previousId = -1;
			int result;

			offset = 0;

			if ((command.Style & CommandStyles.VirtualList) != 0) {
				// A virtual list stores the pressed position negated as its selection and reports
				// that negated value.
				command.SubCommands.SelectedIndex = -index;
				changed = true;
				result = -index;
			} else {
				result = id;

				if ((command.Style & (CommandStyles.TwoState | CommandStyles.Group)) != 0) {
					bool isGroup = (command.Style & CommandStyles.Group) != 0;
					// A ParentIndex of 0 is treated as having no parent.
					ICommand parent = command.ParentIndex != 0 ? this.LoadCommand (command.ParentIndex) : null;

					if ((command.State & CommandStates.SubItem) != 0) {
						// A sub-item un-pushes whichever sibling in its parent's sub-command list
						// is currently pushed. That sibling is recorded as the previous selection
						// for the change event.
						IEnumerator items = parent.SubCommands.GetEnumerator ();
						try {
							while (items.MoveNext ()) {
								int subId = (int)items.Current;
								int subIndex = Find (subId);
								ICommand sub = this.LoadCommand (subIndex);
								if ((sub.State & CommandStates.Pushed) != 0) {
									previousIndex = subIndex;
									previousId = subId;
									sub.State &= ~CommandStates.Pushed;
									break;
								}
							}
						}
						finally {
							IDisposable disposable = items as IDisposable;
							if (disposable != null) {
								disposable.Dispose ();
							}
						}
						command.State |= CommandStates.Pushed;
						offset = id;
						result = parent.ID;
					} else if ((command.State & CommandStates.Pushed) != 0 && !isGroup) {
						// A pushed two-state button that is not in a group toggles off. A pushed
						// group item instead stays pushed, as in a radio set.
						command.State &= ~CommandStates.Pushed;
					} else {
						if (isGroup) {
							// Walks back from the pressed slot to the nearest GroupHead,
							// un-pushing every pushed item on the way. Example: head at 10, item
							// 11 pushed, press 12. Item 11 is released and offset becomes 2.
							for (int i = index; i >= 0; i--) {
								ICommand item = this.LoadCommand (i);
								if ((item.State & CommandStates.Pushed) != 0) {
									item.State &= ~CommandStates.Pushed;
									previousIndex = i;
									previousId = item.ID;
								}
								if ((item.Style & CommandStyles.GroupHead) == CommandStyles.GroupHead) {
									offset = index - i;
									break;
								}
							}

							// Only when nothing pushed was found behind the pressed item is the
							// rest of the group searched. That scan stops at the next GroupHead or
							// the first item outside the group.
							if (previousIndex == -1) {
								for (int i = index + 1; i < count; i++) {
									ICommand item = this.LoadCommand (i);
									if ((item.Style & CommandStyles.GroupHead) == CommandStyles.GroupHead)
										break;
									if ((item.Style & CommandStyles.Group) == 0)
										break;
									if ((item.State & CommandStates.Pushed) != 0) {
										item.State &= ~CommandStates.Pushed;
										previousIndex = i;
										previousId = item.ID;
										break;
									}
								}
							}
						}
						command.State |= CommandStates.Pushed;
						// Reads the slot offset places back, which is the group head after the
						// backward scan; for a plain two-state button the offset is 0 and it reads
						// the button's own slot. The lookup uses the array directly, so that slot
						// must already be loaded.
						result = commands [command.Index - offset].ID;
					}

					changed = true;
					// A selector parent tracks which sub-item is selected. With ChildImage set,
					// the parent also shows that sub-item's image.
					if (parent != null && (parent.Style & CommandStyles.Selector) != 0) {
						parent.SubCommands.SelectedIndex = parent.SubCommands.IndexOf (id);
						if ((parent.Style & CommandStyles.ChildImage) != 0) {
							parent.ImageIndex = command.ImageIndex;
						}
					}
				}
			}

			// Change handlers are notified only on the client side, with the previously pushed
			// item's slot and ID, or -1 when there was none.
			if (changed && isClient && commandChange != null)
				OnCommandChange (source, command.Index, id, previousIndex, previousId);

			return result;
		}

		bool ICommandCollection.PushCommand (object source, int index, ICommand command, bool showMenu, ICommandContext context) {
			return ((ICommandCollection)this).PushCommand (source, index, command, showMenu, (object)context);
		}

		bool ICommandCollection.PushCommand (object source, int index, ICommand command, bool showMenu, object uiObject) {
			// A null command does nothing and asks for no menu.
			if (command == null)
				return false;
			
			int offset;
			int id = PushCommandTree (source, index, command, out offset);
			ISubCommandList subCommands = command.SubCommands;
			// A command without sub-commands raises the command event with the pushed result and
			// offset. The false return tells the caller no menu is needed.
			if (subCommands == null || subCommands.Count == 0) {
				ShowCommandMoved (id, offset, uiObject);
				return false;
			}
			// With showMenu set, the event carries the command's own ID and the pushed result as
			// its offset. Only the remaining case, sub-commands without showMenu, returns true.
			if (showMenu) {
				ShowCommandMoved (command.ID, id, uiObject);
				return false;
			}
			return true;
		}

		void ICommandCollection.PushCommand (object source, int index, 
			ICommand command, Point location, Rectangle ownerBounds, CommandEventHandler handler, CommandMenuFlags menuFlags, EventHandler onMenuOpen, EventHandler onMenuClose) {
			ICommandCollection collection = this as ICommandCollection;
			// The menu is shown only when PushCommand reports a command with sub-commands.
			if (collection.PushCommand (source, index, command, false, null)) {
				collection.ShowCommandMenu (command, index, source, location, handler, menuFlags, null);
			}
		}

		void ICommandCollection.ShowCommandMenu (ICommand command, int index, object source, Point location, CommandEventHandler handler,
			CommandMenuFlags menuFlags, ICommandContext context, EventHandler onMenuOpen, EventHandler onMenuClosed, string title) {
			((ICommandCollection)this).ShowCommandMenu (command, index, source, location, handler, menuFlags, (object)context);
		}

		void ICommandCollection.ShowCommandMenu (ICommand command, int index,
			object source, Point location, CommandEventHandler handler, CommandMenuFlags menuFlags, object uiObject) {
			if (command == null)
				command = LoadCommand (index);
			commandUI.ShowMenu (source, location, (ICommandCollection)this, command, handler, menuFlags, commandEvent, uiObject);
		}

		int ICommandCollection.ReserveCommands (int amount) {
			// Hands out consecutive ID blocks without checking them against other ranges. With
			// reservedNext 500, reserving 3 returns 500 and leaves the cursor at 503.
			int first = reservedNext;
			reservedNext += amount;
			return first;
		}

		void ICommandCollection.ResetReserved () {
			// After a reset, the same IDs are handed out again.
			reservedNext = reservedStart;
		}

		bool ICommandCollection.IgnoreDirty {
			get {
				return (this.flags & CommandCollectionFlags.IgnoreDirty) != 0;
			}
			set {
				if (value)
					this.flags |= CommandCollectionFlags.IgnoreDirty; else
					this.flags &= ~CommandCollectionFlags.IgnoreDirty;
			}
		}

		void ICommandCollection.OnCommandEvent (CommandsEventArgs args) {
			InvokeCommandEvent (args);
		}

		internal void InvokeCommandEvent (CommandsEventArgs args) {
			if (commandEvent != null)
				commandEvent (this, args);
		}

		void ShowCommandMoved (int id, int offset, object uiObject) {
			if (commandEvent != null) {
				// The arguments are passed as ID, then offset; PushCommand relies on this order
				// when it sends a command ID and a pushed result.
				CommandsEventArgs args = new CommandsEventArgs (id, offset);
				args.uiObject = uiObject;
				commandEvent (this, args);
			}
		}

		void ICommandCollection.OnCommandChange (object source, int position, int id, int previousIndex, int previousId, bool forceRepaint) {
			OnCommandChange (source, position, id, previousIndex, previousId);
		}

		void OnCommandChange (object source, int position, int id, int previousIndex, int previousId) {
			if (commandChange != null) {
				commandChange (this, new CommandsEventArgs (source, position, id, previousIndex, previousId));
			}
		}

		void ICommandCollection.OnDrawItem (Graphics graphics, Font font, int index, int imageIndex, int x, int y,
			int width, int height, DrawItemCmdState state, int itemData) {
			if (drawItem != null) {
				drawItem (this, new DrawItemCmdEventArgs (graphics, font,
					new Rectangle (x, y, width, height), index, state, imageIndex, itemData));
			}
		}

		void ICommandCollection.OnMeasureItem (MeasureItemCmdEventArgs args) {
			// Every item first gets an 18-unit square size scaled to the screen. Handlers run
			// afterwards and may overwrite it.
			args.ItemWidth = args.ItemHeight = ScaleInfoBase.LogicalToScreen (18);
			if (measureItem != null)
				measureItem (this, args);
		}

		void ICommandCollection.OnRederItem (RenderItemCmdEventArgs args) {
			if (renderItem != null) {
				renderItem (this, args);
			}
		}

		Image ICommandCollection.LoadImage (string name) {
			return Load (name);
		}

		CultureInfo ICommandCollection.Culture {
			get {
				return this.culture;
			}
		}

		/// <summary>
		/// A command's state changes are tracked (and it is saved when dirty) only while
		/// ValidateId accepts its ID.
		/// </summary>
		bool ICommandCollection.IsCreated (int id) {
			return ValidateId (id);
		}

		bool ICommandCollection.IsPredefined (int id) {
			return IsInRange (id);
		}

		bool ICommandCollection.IsReserved (int id) {
			// The upper bound includes reservedNext itself: with start 500 and cursor 503, IDs 500
			// to 503 return true.
			return id >= reservedStart && id <= reservedNext;
		}

		bool ICommandCollection.Interactive {
			get {
				return ( this.flags & CommandCollectionFlags.Interactive ) != 0;
			}

			set {
				if (value)
					this.flags |= CommandCollectionFlags.Interactive;
				else
					this.flags &= ~CommandCollectionFlags.Interactive;
			}
		}

		int ICommandCollection.GetGroupHead (ICommand command, out int offset) {
			// Walks back from the command's slot to the nearest GroupHead and returns its ID and
			// distance. Example: command in slot 12, head in slot 10 gives offset 2. An unknown ID
			// gives Find's -1, the loop never runs, and the result is -1.
			offset = 0;
			int position = Find (command.ID);
			for (int i = position; i >= 0; i--) {
				Command head = this.LoadCommand (i);
				if ((head.Style & CommandStyles.GroupHead) == CommandStyles.GroupHead) {
					offset = position - i;
					return head.ID;
				}
			}
			return -1;
		}

		#region Events

		/// <summary>
		/// Adds or removes an event handler for notification about commands of the current collection.
		/// </summary>
		private event CommandEventHandler CommandEvent {
			// The interface events further down add and remove handlers on these same delegate
			// fields, so handlers subscribed through either route are raised together.
			[MethodImpl (MethodImplOptions.Synchronized)]
			add {
				commandEvent += value;
			}
			[MethodImpl (MethodImplOptions.Synchronized)]
			remove {
				commandEvent -= value;
			}
		}

		/// <summary>
		/// Adds or removes an event handler for notification about new commands of the current collection.
		/// </summary>
		private event CommandEventHandler CommandChange {
			[MethodImpl (MethodImplOptions.Synchronized)]
			add {
				commandChange += value;
			}
			[MethodImpl (MethodImplOptions.Synchronized)]
			remove {
				commandChange -= value;
			}
		}

		/// <summary>
		/// Adds or removes an event handler for notification about when a command has to be rendered.
		/// </summary>
		private event DrawItemCmdEventHandler DrawItem {
			[MethodImpl (MethodImplOptions.Synchronized)]
			add {
				drawItem += value;
			}
			[MethodImpl (MethodImplOptions.Synchronized)]
			remove {
				drawItem -= value;
			}
		}

		/// <summary>
		/// Adds or removes an event handler for notification about when a command item needs to know its size.
		/// </summary>
		private event MeasureItemCmdEventHandler MeasureItem {
			[MethodImpl (MethodImplOptions.Synchronized)]
			add {
				measureItem += value;
			}
			[MethodImpl (MethodImplOptions.Synchronized)]
			remove {
				measureItem -= value;
			}
		}

		/// <summary>
		/// Adds or removes an event handlerfor notification about when a command item was rendered.
		/// </summary>
		private event RenderItemCmdEventHandler RenderItem {
			[MethodImpl (MethodImplOptions.Synchronized)]
			add {
				renderItem += value;
			}
			[MethodImpl (MethodImplOptions.Synchronized)]
			remove {
				renderItem -= value;
			}
		}

		event CommandEventHandler ICommandCollection.CommandEvent {
			add {
				commandEvent += value;
			}
			remove {
				commandEvent -= value;
			}
		}

		event CommandEventHandler ICommandCollection.CommandChange {
			add {
				commandChange += value;
			}
			remove {
				commandChange -= value;
			}
		}

		event DrawItemCmdEventHandler ICommandCollection.DrawItem {
			add {
				drawItem += value;
			}
			remove {
				drawItem -= value;
			}
		}

		event MeasureItemCmdEventHandler ICommandCollection.MeasureItem {
			add {
				measureItem += value;
			}
			remove {
				measureItem -= value;
			}
		}

		event RenderItemCmdEventHandler ICommandCollection.RenderItem {
			add {
				renderItem += value;
			}
			remove {
				renderItem -= value;
			}
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the font for the caption in the command buttons.
		/// </summary>
		public Font Font {
			get {
				// The font belongs to the painter, so replacing the painter also replaces the
				// font.
				return this.painter.Font;
			}

			set {
				this.painter.Font = value;
			}
		}

		/// <summary>
		/// Gets the <see cref="Command"/> defined for the specified command id.
		/// </summary>
		public Command this[CommandId commandId] {
			get {
				return this [(int)commandId];
			}
		}

		/// <summary>
		/// Gets the <see cref="Command"/> defined for the specified command id.
		/// </summary>
		public Command this [int commandId] {
			get {
				// Predefined IDs go through LoadCommand so they are built on demand. Other IDs are
				// found by Find, and an unknown ID gives null.
				int index;

				if (commandId >= firstId) {
					index = commandId - firstId;
					if (index < resourceCount)
						return LoadCommand (index);
				}
				if ((index = Find (commandId)) == -1) {
					return null;
				}
				return commands [index];
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Replaces the specified image in the <see cref="CommandCollection"/> with the provided one.
		/// </summary>
		/// <param name="index">An index. Specifies the place of image to be replaced. 
		/// An <strong>index</strong> must be equal to reurned after call to
		/// <see cref="AppendImage"/>.</param>
		/// <param name="image">An image. A new image.</param>
		public void ReplaceImage (int index, Image image) {
			((ICommandCollection)this).DelayedInit (true);

			// Unless dirty tracking is suppressed, the strip is marked for persistence.
			if ((this.flags & CommandCollectionFlags.IgnoreDirty) == 0)
				this.flags |= CommandCollectionFlags.ImageChanged;
			Graphics graphics = Graphics.FromImage (imageStrip);
			// The new image is drawn in place at cell index times imageWidth, for example x 48 for
			// cell 3 with 16-pixel cells. Transparent pixels leave the old cell content visible.
			graphics.DrawImageUnscaled (image, imageWidth * index, 0, image.Width, imageStrip.Height);
			graphics.Dispose ();
		}

		/// <summary>
		/// Adds the specified image to the end of the <See cref="CommandCollection"/> <see cref="Image"/>.Returns the position,
		/// at which the image was added is returned. 
		/// This position can be used to re-place an image.
		/// </summary>
		/// <param name="image">An image. An image to be appended.</param>
		/// <returns>An integer. The index of the appended image.</returns>
		public int AppendImage (Image image) {
			((ICommandCollection)this).DelayedInit (true);

			// Marks the strip for persistence unless IgnoreDirty is set.
			if ((this.flags & CommandCollectionFlags.IgnoreDirty) == 0)
				this.flags |= CommandCollectionFlags.ImageChanged;

			int x = imageStrip.Width;
			int y = imageStrip.Height;
			int w = image.Width;
			// The new strip is the old width plus the image's width, keeping the old height; the
			// appended image is drawn clipped to that height.
			Bitmap newimage = new Bitmap (x + w, y);
			Graphics g = Graphics.FromImage (newimage);
			g.DrawImageUnscaled (imageStrip, 0, 0, x, y);
			g.DrawImageUnscaled (image, x, 0, w, y);
			g.Dispose ();

			// The old strip is disposed and the painter receives the new one, keeping the same
			// cell size.
			imageStrip.Dispose ();
			imageStrip = newimage;
			painter.SetImage (imageStrip, imageWidth, this.imageHeight);

			// Returns the first cell index of the appended image, counted in imageWidth units.
			return x / imageWidth;
		}

		/// <summary>
		/// Gets the image for all commands in the collection.
		/// </summary>
		public Image Image {
			get {
				return imageStrip;
			}
		}
		#endregion

		#region Opertions
		/// <summary>
		/// Adds the sent <see cref="Command"/>s to the control.
		/// </summary>
		public void AddRange (Command[] items) {
			// The array is grown once for the whole batch, so Add does not regrow it inside the
			// loop.
			CreateArray (count + items.Length);
			foreach (Command command in items) {
				this.Add (command);
			}
		}

		/// <summary>
		/// Adds a <see cref="Command"/> to a command collection.
		/// </summary>
		public void Add (Command command) {
			// When the array is full it grows by ten slots. Attach then tells the command its
			// owner and slot.
			if (commands == null || count == commands.Length) {
				CreateArray (count + 10);
			}

			commands [count] = command;
			command.Attach (this, count);
			count++;
		}
		#endregion

		#region ICollection Members

		/// <summary>
		/// Copies an array of <see cref="Command"/> into another array.
		/// </summary>
		/// <param name="items">The target array.</param>
		/// <param name="index">The start index.</param>
		public void CopyTo (Command[] items, int index) {
			// Copies count entries as they stand, so predefined commands that were never loaded
			// arrive as null.
			Array.Copy (commands, 0, items, index, count);
		}

		/// <summary>
		/// Gets the amount of elements currently in the command collection.
		/// </summary>
		public int Count {
			get {
				return count;
			}
		}
		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator () {
			return new CommandEnumerator (this);
		}
		#endregion

		#region ICollection Members

		void ICollection.CopyTo (Array array, int index) {
			Array.Copy (commands, 0, array, index, count);
		}

		bool ICollection.IsSynchronized {
			get {
				return commands.IsSynchronized;
			}
		}

		object ICollection.SyncRoot {
			get {
				return commands.SyncRoot;
			}
		}

		#endregion

		/// <summary>
		/// The stored form of one command: its position ("Pos", -1 ends the list), ID, texts, image,
		/// style, sub-command IDs and state. Loading builds the command at the stored position.
		/// </summary>
		sealed class CommandRecord : IPersistable {
			/// <summary>
			/// The collection that loaded commands attach to, and the command being saved or the
			/// one created on load.
			/// </summary>
			CommandCollection owner;
			Command command;
			int position;

			internal CommandRecord (CommandCollection owner, Command command) {
				this.owner = owner;
				this.command = command;
				// On load no command exists yet, so the position starts at 0 until "Pos" is read.
				this.position = command != null ? ((ICommand)command).Index : 0;
			}

			internal Command Command {
				get {
					return command;
				}
			}

			internal int Position {
				get {
					return position;
				}
			}

			void IPersistable.Serialize (bool saving, IPersistBase persist) {
				// "Pos" comes first because -1 ends the list and nothing else is stored for that
				// record.
				persist.Serialize ("Pos", ref position, 0);
				if (position == -1)
					return;

				ICommand c = command;
				// On load the ID is read before the command can be created, because the command is
				// built with its position and ID.
				int id = saving ? c.ID : 0;
				persist.Serialize ("ID", ref id, 0);
				if (!saving)
					c = command = new Command (owner, position, id);

				// Values go through locals, and on load they are applied to the new command only
				// after every field has been read.
				string text = c.Text;
				persist.Serialize ("Text", ref text);
				int imageIndex = c.ImageIndex;
				persist.Serialize ("ImageIndex", ref imageIndex, 0);
				CommandStyles style = (CommandStyles)persist.Serialize ("Style", c.Style, CommandStyles.None);

				int subCount = c.SubCommands != null ? c.SubCommands.Count : 0;
				persist.Serialize ("SubCount", ref subCount, 0);
				for (int i = 0; i < subCount; i++) {
					// Saving writes each sub-command ID by position. Loading appends each read ID,
					// with -1 as the default.
					int subId = saving ? c.SubCommands [i] : -1;
					persist.Serialize ("Sub", ref subId, -1);
					if (!saving)
						c.SubCommands.Add (subId);
				}

				CommandStates state = (CommandStates)persist.Serialize ("State", c.State, (CommandStates)0);
				if (!saving) {
					c.Text = text;
					c.ImageIndex = imageIndex;
					c.Style = style;
					c.State = state;
				}
			}
		}

		/// <summary>
		/// Interactive and Active share the value 0x20, so either name tests and sets the same bit.
		/// </summary>
		[ Flags ]
		internal enum CommandCollectionFlags : int {
			None = 0x00000000,
			Indexed = 0x00000001,
			ImageChanged = 0x00000002,
			OutOfRange = 0x00000004,
			IgnoreDirty = 0x00000010,
			Interactive = 0x00000020,
			Active = 0x00000020,
		}
	}
	#endregion
}
