/*
 * Holds a chart's extension objects in a main list and in one list per interface, so paint, mouse,
 * keyboard and data calls can be sent only to extensions that implement that interface. The
 * typeLists array runs parallel to the static listTypes array: slot 0 is the main list, and the
 * other slots are created on first use. AddExtensionInternal does all adding: it swaps in a new
 * gallery type of the same runtime type in place of the old one, attaches extensions to a
 * container and registers gallery commands. AttachToChart binds the extensions to a chart or
 * releases them, and Serialize saves the main list and rebuilds it through AddToTypeLists.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Collections;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	/// <summary>
	/// Manages a collection of chart extensions.
	/// </summary>
	public sealed class  ExtensionCollection :
		ICollection,
		IPersistable
	{
		/// <summary>
		/// Pairs a gallery type with an index. It is stored in galleryTypes under a gallery id, and
		/// one gallery type can own several consecutive ids.
		/// </summary>
		internal sealed class GalleryEntry
		{
			internal IGalleryType GalleryType;
			internal int Index;

			public GalleryEntry(IGalleryType galleryType, int index)
			{
				this.GalleryType = galleryType;
				this.Index = index;
			}
		}

		/// <summary>
		/// Slot 0 is the main list, created in the constructor and never set to null. Each other
		/// slot stays null until an extension implementing the matching listTypes interface is
		/// added.
		/// </summary>
		private ArrayList[] typeLists;
		private Chart chart;
		/// <summary>
		/// Maps an int gallery id to a GalleryEntry. It is null until RegisterGalleryType runs, and
		/// is set back to null when the collection detaches from its chart.
		/// </summary>
		private Hashtable galleryTypes;
		/// <summary>
		/// Fallback called by OnCreateSerializedObject when no extension already in the list
		/// matches the requested type.
		/// </summary>
		private EventHandler createObjectHandler;
		private static Type[] listTypes;

		static ExtensionCollection()
		{
			// Positions here are typeLists indexes, and InvokeExtensionMethod casts ExtensionKind
			// straight to them. Because object is first, every extension also lands in slot 0.
			listTypes = new Type[]
				{typeof (object), typeof (IPaintX), typeof (IMouseX), typeof (IKeyboardX), typeof (IDataX)};
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtensionCollection"/> class.
		/// </summary>
		public ExtensionCollection()
		{
			this.typeLists = new ArrayList[listTypes.Length];
			this.typeLists[0] = new ArrayList();
		}

		internal ExtensionCollection(Chart chart) 
			: this()
		{
			this.chart = chart;
		}

		/// <summary>
		/// On save this writes Count, then Item0 to ItemN-1 as embedded objects, with numbers
		/// formatted in the persist culture. On load it reads Count (default 0) and merges each
		/// item through AddToTypeLists, so an existing extension of a matching type is replaced
		/// rather than added twice.
		/// </summary>
		void IPersistable.Serialize(bool save, IPersistBase persist)
		{
			int count = 0;
			CultureInfo culture = persist.Culture;
			if (save)
			{
				count = this.MainList.Count;
				persist.Serialize("Count", ref count, 0);
				int n = 0;
				foreach (object item in this.MainList)
				{
					persist.Serialize("Item" + n.ToString(culture), item, null, ObjFlags.EmbeddedObject);
					n++;
				}
				return;
			}
			persist.Serialize("Count", ref count, 0);
			for (int n = 0; n < count; n++)
			{
				object obj = persist.Serialize("Item" + n.ToString(culture), null, null,
					ObjFlags.EmbeddedObject);
				AddToTypeLists(obj);
			}
		}

		/// <summary>
		/// Removes the object from every slot whose type it matches, the main list included. Slots
		/// never created are skipped, and an absent object is a no-op.
		/// </summary>
		private void RemoveFromTypeLists(object extension)
		{
			int index = 0;
			foreach (Type type in listTypes)
			{
				if (type.IsInstanceOfType(extension) && typeLists[index] != null)
				{
					typeLists[index].Remove(extension);
				}
				index++;
			}
		}

		/// <summary>
		/// In each matching slot, every entry whose runtime type the new object is an instance of
		/// is overwritten. For example, if the list holds an A and the new object is a B derived
		/// from A, the B replaces it, but a new A does not replace a B. The main list matches every
		/// object. Only when nothing was replaced is the object added, with no container, so it is
		/// not attached.
		/// </summary>
		private void AddToTypeLists(object extension)
		{
			bool placed = false;
			int index = 0;
			foreach (Type type in listTypes)
			{
				if (type.IsInstanceOfType(extension))
				{
					ArrayList arrayList = typeLists[index];
					if (arrayList != null)
					{
						for (int j = 0; j < arrayList.Count; j++)
						{
							if (arrayList[j] != null && arrayList[j].GetType().IsInstanceOfType(extension))
							{
								arrayList[j] = extension;
								placed = true;
							}
						}
					}
				}
				index++;
			}
			if (!placed)
			{
				AddExtensionInternal(null, extension);
			}
		}

		/// <summary>
		/// Looks up the id registered for this object and removes just that key, along with its
		/// gallery command when a chart is bound.
		/// </summary>
		private void UnregisterGalleryType(object obj)
		{
			IGalleryType galleryType = obj as IGalleryType;
			if (galleryType != null && galleryTypes != null)
			{
				int index;
				int gallery = GetGalleryTypeIndex(galleryType, out index);
				galleryTypes.Remove(gallery);
				if (chart != null)
				{
					CommandBinder.RemoveGalleryCommand(chart, gallery);
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return MainList.GetEnumerator();
		}

		internal int InsertExtension(object obj)
		{
			return AddExtensionInternal(chart, obj);
		}

		/// <summary>
		/// With clearAll, the chart first switches back to Lines if an extension is its active
		/// gallery, then everything is detached. AttachToChart(null) clears chart, so savedChart
		/// restores the binding afterwards. Interface lists are dropped, while the main list is
		/// only emptied so MainList stays non-null.
		/// </summary>
		internal void ResetAll(bool clearAll)
		{
			Chart savedChart = chart;
			if (clearAll)
			{
				foreach (object o in MainList)
				{
					if (RestoreLinesGallery(o, chart))
					{
						break;
					}
				}
				AttachToChart(null);
			}
			for (int i = 1; i < typeLists.Length; i++)
			{
				if (typeLists[i] != null)
				{
					typeLists[i].Clear();
					typeLists[i] = null;
				}
			}
			typeLists[0].Clear();
			if (clearAll)
			{
				chart = savedChart;
			}
		}

		private ArrayList MainList
		{
			get
			{
				return typeLists[0];
			}
		}

		/// <summary>
		/// Returns the registered gallery type and its index, or null with index 0 when the id is
		/// unknown.
		/// </summary>
		internal IGalleryType FindGalleryType(int gallery, out int index)
		{
			index = 0;
			if (galleryTypes != null)
			{
				GalleryEntry entry = (GalleryEntry)galleryTypes[gallery];
				if (entry != null)
				{
					index = entry.Index;
					return entry.GalleryType;
				}
			}
			return null;
		}

		/// <summary>
		/// Reverse lookup by reference, scanning every entry. When there is no table or no match it
		/// returns 29482 with index 0.
		/// </summary>
		internal int GetGalleryTypeIndex(IGalleryType galleryType, out int index)
		{
			index = 0;
			if (galleryTypes == null)
			{
				return 29482;
			}
			foreach (DictionaryEntry entry in this.galleryTypes)
			{
				var galleryEntry = (GalleryEntry) entry.Value;
				if (galleryEntry.GalleryType == galleryType)
				{
					index = galleryEntry.Index;
					int galleryId = (int) entry.Key;
					return galleryId;
				}
			}
			return 29482;
		}

		/// <summary>
		/// Returns the gallery id when an existing gallery type of the same class was replaced and
		/// a table exists, and 0 otherwise. A null container, as when loading, only updates list
		/// membership and skips attaching and command setup.
		/// </summary>
		internal int AddExtensionInternal(IContainerX container, object obj)
		{
			if (this.chart != null)
			{
				AmbientUtils.SetAmbient(obj, chart);
			}
			IGalleryType galleryType = obj as IGalleryType;
			IExtensionX extensionX = obj as IExtensionX;
			if (galleryType != null)
			{
				// The match is on the exact runtime type. The new object takes the old one's
				// position in the main list and in every interface list.
				ArrayList mainList = typeLists[0];
				for (int i = 0; i < mainList.Count; i++)
				{
					object existing = mainList[i];
					if (existing.GetType() == obj.GetType())
					{
						if (obj != existing)
						{
							mainList[i] = obj;
							if (extensionX != null)
							{
								for (int k = 1; k < typeLists.Length; k++)
								{
									if (typeLists[k] != null)
									{
										int pos = typeLists[k].IndexOf(existing);
										if (pos >= 0)
										{
											typeLists[k][pos] = obj;
										}
									}
								}
								((IExtensionX) existing).Attach(null);
								if (container != null)
								{
									extensionX.Attach(container);
									MarkExtension(extensionX);
								}
							}
						}
						if (galleryTypes == null)
						{
							return 0;
						}
						int index;
						int gallery = GetGalleryTypeIndex(existing as IGalleryType, out index);
						// NumTypes from the new object gives how many consecutive ids starting at
						// the old one's id belong to it. If the old type sits at id g and reports
						// 3, the entries for g, g+1 and g+2 are pointed at the new object, and
						// their Index values are kept.
						int numTypes = (int) galleryType.GetAttr(0, GalleryAttribute.NumTypes, 0, null);
						for (int j = 0; j < numTypes; j++)
						{
							GalleryEntry entry = (GalleryEntry) galleryTypes[gallery + j];
							entry.GalleryType = galleryType;
						}
						return gallery;
					}
				}
				// An extension that is also a gallery type gets into the main list through slot 0
				// below, so it is added here only when it is not an extension.
				if (extensionX == null)
				{
					mainList.Add(galleryType);
				}
				if (chart != null)
				{
					CommandBinder.AddGalleryCommand(chart, galleryType);
				}
			}
			// An object that is neither a gallery type nor an extension is stored nowhere.
			if (extensionX != null)
			{
				CommandBinder.EnsureCommandUI();
				int listIndex = 0;
				foreach (Type type in listTypes)
				{
					if (type.IsInstanceOfType(extensionX))
					{
						ArrayList list = typeLists[listIndex];
						if (list == null)
						{
							list = new ArrayList();
							typeLists[listIndex] = list;
						}
						list.Add(extensionX);
					}
					listIndex++;
				}
				if (container != null)
				{
					extensionX.Attach(container);
					MarkExtension(extensionX);
					// Dirty tracking is suppressed while the extension registers its commands, and
					// the previous setting is restored afterwards.
					if (chart.ShouldSerializeCommands())
					{
						ICommandCollection commands = chart.Commands;
						bool ignoreDirty = commands.IgnoreDirty;
						commands.IgnoreDirty = true;
						extensionX.InitializeCommands(chart.Commands);
						commands.IgnoreDirty = ignoreDirty;
					}
				}
			}
			IAmbient ambient = chart;
			if (ambient != null && ambient.DesignMode)
			{
				// In design mode, TypeDescriptor.Refresh drops cached property information for the
				// chart so the changes show up.
				TypeDescriptor.Refresh(chart);
			}
			return 0;
		}

		internal void RegisterGalleryType(int gallery, IGalleryType galleryType, int index)
		{
			if (galleryTypes == null)
			{
				galleryTypes = new Hashtable();
			}
			// A second registration under the same id overwrites the first.
			galleryTypes[gallery] = new GalleryEntry(galleryType, index);
		}

		private static bool RequiresSeriesFlag(IExtensionX extension)
		{
			IExtensionInfo extensionInfo = extension.ExtensionInfo;
			return (extensionInfo.Flags & ExtensionInfo.Flag.NoDesignTimeSerializeSeries) != 0;
		}

		private void MarkExtension(IExtensionX extension)
		{
			if (ExtensionCollection.RequiresSeriesFlag(extension))
			{
				chart.InternalFlag |= ChartState.HasExtensions2;
			}
		}

		/// <summary>
		/// Recomputes HasExtensions2 from scratch: the flag is cleared, then set again as soon as
		/// one remaining extension asks for it.
		/// </summary>
		private void UpdateExtensionFlags()
		{
			if (chart != null)
			{
				chart.InternalFlag &= ~ChartState.HasExtensions2;
				foreach (object obj in this.MainList)
				{
					var extensionX = obj as IExtensionX;
					if (extensionX != null && ExtensionCollection.RequiresSeriesFlag(extensionX))
					{
						chart.InternalFlag |= ChartState.HasExtensions2;
						return;
					}
				}
			}
		}

		/// <summary>
		/// The slot is the ExtensionKind value. The method is found by the command's enum name on
		/// the interface type and called on each extension in insertion order until one returns
		/// true. The result is cast to bool, so the method must return bool. It returns false when
		/// the slot is missing or the interface has no such method.
		/// </summary>
		internal bool InvokeExtensionMethod(ExtensionKind kind, Enum command, params object[] param)
		{
			int index = (int) kind;
			if (index >= typeLists.Length || typeLists[index] == null)
			{
				return false;
			}
			string text = command.ToString();
			foreach (object obj in typeLists[index])
			{
				MethodInfo methodInfo = listTypes[index].GetMethod(text);
				if (methodInfo == null)
				{
					continue;
				}
				if ((bool) methodInfo.Invoke(obj, BindingFlags.Default, null, param, CultureInfo.InvariantCulture))
				{
					return true;
				}
			}
			return false;
		}

		internal void InitializeCommands(CommandCollection commands)
		{
			// Dirty tracking is turned off for the whole loop and then restored.
			ICommandCollection commandCollection = commands;
			bool ignoreDirty = commandCollection.IgnoreDirty;
			commandCollection.IgnoreDirty = true;
			foreach (object obj in MainList)
			{
				IExtensionX extensionX = obj as IExtensionX;
				if (extensionX != null)
				{
					extensionX.InitializeCommands(commands);
				}
			}
			commandCollection.IgnoreDirty = ignoreDirty;
		}

		/// <summary>
		/// A non-null chart binds the collection: reserved commands are reset, each extension gets
		/// the ambient and is attached, commands are initialized once, then gallery commands are
		/// added. A null chart removes every registered gallery command, drops the id table,
		/// detaches extensions, recomputes flags and finally clears chart.
		/// </summary>
		internal void AttachToChart(Chart newChart)
		{
			if (newChart != null)
			{
				chart = newChart;
				if (chart.ShouldSerializeCommands())
				{
					ICommandCollection commands = chart.Commands;
					commands.ResetReserved();
				}
				foreach (object item in MainList)
				{
					IExtensionX extensionX = item as IExtensionX;
					if (extensionX != null)
					{
						AmbientUtils.SetAmbient(item, newChart);
						extensionX.Attach(newChart);
						MarkExtension(extensionX);
					}
				}
				if (chart != null && chart.ShouldSerializeCommands())
				{
					InitializeCommands(chart.Commands);
				}
				foreach (object item in MainList)
				{
					IGalleryType galleryType = item as IGalleryType;
					if (galleryType != null)
					{
						CommandBinder.AddGalleryCommand(newChart, galleryType);
					}
				}
				return;
			}
			if (chart != null && chart.ShouldSerializeCommands())
			{
				ICommandCollection commands = chart.Commands;
				commands.ResetReserved();
			}
			if (chart != null && galleryTypes != null)
			{
				foreach (DictionaryEntry dictionaryEntry in galleryTypes)
				{
					CommandBinder.RemoveGalleryCommand(chart, (int) dictionaryEntry.Key);
				}
				galleryTypes = null;
			}
			// Extensions are detached from last to first.
			for (int i = this.MainList.Count - 1; i >= 0; i--)
			{
				IExtensionX extensionX = this.MainList[i] as IExtensionX;
				if (extensionX != null)
				{
					extensionX.Attach(null);
				}
			}
			// This must run before chart is cleared, because it does nothing without a chart.
			this.UpdateExtensionFlags();
			chart = null;
		}

		/// <summary>
		/// If the object is the gallery type currently active on AllSeries, the chart switches to
		/// the built-in Lines gallery and this returns true. Otherwise it returns false.
		/// </summary>
		private static bool RestoreLinesGallery(object obj, Chart chart)
		{
			IGalleryTypeEx galleryTypeEx = obj as IGalleryTypeEx;
			if (galleryTypeEx == null || chart == null)
			{
				return false;
			}
			GlobalAttributes allSeries = chart.AllSeries;
			if (allSeries.GalleryTypeEx != galleryTypeEx)
			{
				return false;
			}
			Gallery gallery = Gallery.Lines;
			allSeries.ActivateGalleryType(gallery, (int) gallery, allSeries.GetGalleryType(gallery), null, false);
			return true;
		}

		/// <summary>
		/// During deserialization, a component already in the list whose type name string equals
		/// the requested type is handed back instead of a new instance. Otherwise the call goes on
		/// to the stored handler, if any.
		/// </summary>
		internal void OnCreateSerializedObject(object sender, EventArgs e)
		{
			CreateSerializedObjectEventArgs createSerializedObjectEventArgs =
				(CreateSerializedObjectEventArgs) e;
			foreach (object obj in MainList)
			{
				if (obj is IComponent)
				{
					if (obj.GetType().ToString() == createSerializedObjectEventArgs.Type.ToString())
					{
						createSerializedObjectEventArgs.Object = obj;
						return;
					}
				}
			}
			if (createObjectHandler != null)
			{
				createObjectHandler(sender, e);
			}
		}

		internal EventHandler CreateObjectDelegate
		{
			get
			{
				return createObjectHandler;
			}
			set
			{
				createObjectHandler = value;
			}
		}

		/// <summary>
		/// Gets the number of elements contained in the <see cref="ExtensionCollection"/>.
		/// </summary>
		/// <value>The count.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Count
		{
			get
			{
				return this.MainList.Count;
			}
		}

		/// <summary>
		/// Adds an extension to the extension collection.
		/// </summary>
		/// <param name="obj">An extension.</param>
		public void Add(object obj)
		{
			AddExtensionInternal(chart, obj);
		}

		/// <summary>
		/// Removes an extension from the <see cref="ExtensionCollection"/>.
		/// </summary>
		/// <param name="obj">An extension.</param>
		public void Remove(object obj)
		{
			// Order matters: the object leaves the lists, the chart reverts to Lines if this was
			// its active gallery, the extension is detached and flags recomputed, and finally its
			// gallery id is unregistered.
			this.RemoveFromTypeLists(obj);
			ExtensionCollection.RestoreLinesGallery(obj, chart);
			IExtensionX extensionX = obj as IExtensionX;
			if (extensionX != null)
			{
				extensionX.Attach(null);
				this.UpdateExtensionFlags();
			}
			UnregisterGalleryType(obj);
		}

		/// <summary>
		/// Gets the element at the specifed position.
		/// </summary>
		/// <value>By default <c>null</c>.</value>
		public object this[int n]
		{
			// Returns null for an index at or past Count. A negative index reaches ArrayList,
			// which throws.
			get
			{
				ArrayList mainList = this.MainList;
				if (n < mainList.Count)
				{
					return mainList[n];
				}
				return null;
			}
		}

		/// <summary>
		/// Finds the first extension of the given type.
		/// </summary>
		/// <param name="type">The extension type.</param>
		/// <returns>By default <c>null</c>.</returns>
		public object Find(Type type)
		{
			// Returns the first entry in main-list order that is an instance of type, derived
			// classes included.
			ArrayList arrayList = this.MainList;
			foreach (object obj in arrayList)
			{
				if (type.IsInstanceOfType(obj))
				{
					return obj;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the zero based index of the specified extension in the collection.
		/// </summary>
		/// <param name="extension">An extension.</param>
		/// <returns>By default <c>-1</c>.</returns>
		public int IndexOf(object extension)
		{
			return this.MainList.IndexOf(extension);
		}

		/// <summary>
		/// Clears the entire collection.
		/// </summary>
		public void Clear()
		{
			// The chart binding survives the clear, because ResetAll restores it.
			ResetAll(true);
		}

		/// <summary>
		/// Copies the collection to the given array starting at the specified index.
		/// </summary>
		/// <param name="array">An <see cref="Array"/>.</param>
		/// <param name="index">An index.</param>
		public void CopyTo(Array array, int index)
		{
			this.MainList.CopyTo(array, index);
		}

		/// <summary>
		/// Gets an object that can used to synchronize access to the <see cref="ExtensionCollection"/>.
		/// </summary>
		/// <value>An object.</value>
		object ICollection.SyncRoot
		{
			get
			{
				return this.MainList.SyncRoot;
			}
		}

		/// <summary>
		/// Gets a value indicating whether access to the <see cref="ExtensionCollection"/> is synchronized (thread-safe).
		/// </summary>
		/// <value>True, if the collection is thread-safe; otherwise false.</value>
		bool ICollection.IsSynchronized
		{
			get
			{
				return this.MainList.IsSynchronized;
			}
		}
	}
}
