/*
 * Tracks per-property state for an owning object as bits in 64-bit masks: one for properties that
 * are set, one for dirty properties and one for the properties a load should read. Properties
 * listed as untraced start out marked in every mask. Save and Load write and read one of these
 * masks around an object's own persisted data, and ShouldSerialize uses the masks to decide which
 * properties are written or read. For saved state, containers write records depth-first into a
 * binary stream, each made of a header (level, index, size) and its payload. Records are read back
 * in the same order and located with SynchronizeReader. Because the type is a struct, nested
 * helpers take it by ref so that the owner's own copy is the one that changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace SysaVo.WebForms.Internal {
	[CLSCompliant(false)]
	public struct PropertyManager {
		#region Constructors
		/// <summary>
		/// Each untraced index sets its bit: untraced {0, 3} gives 1 | 8 = 9. Indexes must lie in
		/// 0..63, since C# masks a ulong shift count to its low six bits and index 64 would land on
		/// bit 0.
		/// </summary>
		public PropertyManager(string[] propertyNames, int[] untracedProperties) {
			this.propertyNames = propertyNames;
			untracedPropertiesMask = 0;
			foreach (int i in untracedProperties) {
				untracedPropertiesMask |= (1UL << i);
			}

			// Untraced bits start set in all three masks, and ResetDirty restores them, so they
			// are never cleared from the dirty mask by it.
			setPropertiesMask = dirtyPropertiesMask = ignorePropertiesMask = untracedPropertiesMask;
			PropertyChanging = null;
		}
		#endregion

		#region Fields
		private ulong setPropertiesMask;
		private ulong dirtyPropertiesMask;
		private ulong ignorePropertiesMask;
		private readonly ulong untracedPropertiesMask;
		private readonly string[] propertyNames;

		public event EventHandler<PropertyManagerChangeEventArgs> PropertyChanging;
		#endregion

		#region Methods
#pragma warning disable 3009
		[CLSCompliant(false)]
#pragma warning restore 3009
		public void Save(IPersistWriter writer) {
			if ((writer.Style & PersistableStyle.HumanReadable) != 0) {
				return;
			}
			// Marker byte that Load reads before the mask.
			writer.Write(null, (byte)1);
			if (writer.SerializationType == SerializationType.SerializeSetProperties) {
				writer.Write(null, setPropertiesMask);
			} else {
				writer.Write(null, dirtyPropertiesMask);
			}
		}

#pragma warning disable 3009
		[CLSCompliant(false)]
#pragma warning restore 3009
		public void Load(IPersistReader reader) {
			if ((reader.Style & PersistableStyle.HumanReadable) != 0) {
				// Human-readable input carries no mask, so every property is treated as present.
				ignorePropertiesMask = ulong.MaxValue;
				return;
			}
			byte state = 1;
			// The mask is read only when Read reports that the marker byte was there; otherwise
			// the mask from the constructor, or from an earlier load, stays in place.
			if (reader.Read(null, ref state)) {
				reader.Read(null, ref ignorePropertiesMask);
				// Untraced properties are read even when the saved mask leaves them out.
				ignorePropertiesMask |= untracedPropertiesMask;
			}
			if (reader.SerializationType == SerializationType.CompatibilityMode) {
				ignorePropertiesMask = ulong.MaxValue;
			}
		}

		/// <summary>
		/// The delegate is invoked only when the property is unset, so a costly default is built
		/// only on demand.
		/// </summary>
		public T Get<T>(T memberValue, int index, GetValueDelegate<T> defaultValue) {
			return IsSet(index) ? memberValue : defaultValue();
		}

		public T Get<T>(T memberValue, int index, T defaultValue) {
			return IsSet(index) ? memberValue : defaultValue;
		}

		/// <summary>
		/// Returns the value so that a caller can assign the field and mark it in one expression.
		/// The event is raised after the bit changes, and its sender is a boxed copy of this
		/// struct.
		/// </summary>
		public T Set<T>(T value, int index) {
			Set(index);
			if (PropertyChanging != null) {
				PropertyChanging(this, new PropertyManagerChangeEventArgs<T>(index, propertyNames[index], value));
			}
			return value;
		}

		/// <summary>
		/// Clears the set bit but still marks the property dirty, so that a return to the default
		/// is written in dirty mode.
		/// </summary>
		public T Reset<T>(int index, T value) {
			Reset(index);
			if (PropertyChanging != null) {
				PropertyChanging(this, new PropertyManagerChangeEventArgs<T>(index, propertyNames[index], value));
			}
			return value;
		}

		public void Set(int index) {
			ulong tmp = unchecked(1UL << index);
			setPropertiesMask |= tmp;
			dirtyPropertiesMask |= tmp;
		}

		public void Reset(int index) {
			ulong tmp = unchecked(1UL << index);
			setPropertiesMask &= ~tmp;
			dirtyPropertiesMask |= tmp;
		}

		public void ResetDirty() {
			dirtyPropertiesMask = untracedPropertiesMask;
		}

		public void MakeSetDirty() {
			dirtyPropertiesMask = setPropertiesMask;
		}

		public bool IsSet(int index) {
			return (setPropertiesMask & unchecked(1UL << index)) != 0;
		}

		public bool IsDirty(int index) {
			return (dirtyPropertiesMask & unchecked(1UL << index)) != 0;
		}

		public bool IsAnySet {
			get { return setPropertiesMask != 0; }
		}

		public bool IsAnyDirty {
			// Compared against the untraced mask rather than zero, because untraced bits are
			// always present after a reset: with untraced 9, a dirty mask of 9 reports false and
			// 13 reports true.
			get { return dirtyPropertiesMask != untracedPropertiesMask; }
		}

		#region Save And Load State
		#region Resolving Nested Properties
		/// <summary>
		/// A child with any set or dirty property marks the owner's propertyIndex bit as set or
		/// dirty, so nested changes bubble up into the parent's masks.
		/// </summary>
		public void ResolveChildProperties(BinaryWriter savedPropertyManagers, IPropertyManagerContainer child,
			int propertyIndex, int level, int index, bool reverseOperations) {
			bool isAnyPropertySet, isAnyPropertyDirty;
			child.ResolveNestedProperties(savedPropertyManagers, level, index, reverseOperations, out isAnyPropertySet, out isAnyPropertyDirty);
			ulong bitMask = unchecked(1UL << propertyIndex);
			if (isAnyPropertySet) {
				setPropertiesMask |= bitMask;
			}
			if (isAnyPropertyDirty) {
				dirtyPropertiesMask |= bitMask;
			}
		}
		#endregion

		#region Auto-Save
		public void RestoreFromState(BinaryReader savedPropertyManagers, int level, int index) {
			// LoadState runs only when a record for exactly this level and index exists; otherwise
			// the current masks are kept.
			if (SynchronizeReader(savedPropertyManagers, level, index)) {
				LoadState(savedPropertyManagers);
			}
		}

		/// <summary>
		/// Scans forward past records that are deeper than level, or at the same level with a lower
		/// index. It stops at the first record that is neither and rewinds to that record's start.
		/// For level 1, index 2 over records (1,0), (2,0), (1,2), it skips the first two and
		/// returns true at the third.
		/// </summary>
		public static bool SynchronizeReader(BinaryReader savedPropertyManagers, int level, int index) {
			// An exhausted stream cannot hold the record.
			if (savedPropertyManagers.BaseStream.Position == savedPropertyManagers.BaseStream.Length) {
				return false;
			}
			while (true) {
				int tmpLevel, tmpIndex;
				int dataSize = LoadStateHeader(savedPropertyManagers, out tmpLevel, out tmpIndex);
				// Skips only this record's payload, so child records written after a zero-size
				// parent header are visited one by one.
				savedPropertyManagers.BaseStream.Seek(dataSize, SeekOrigin.Current);
				// Reaching the end only stops the search when the last record is one to skip; a
				// match in the last record is still reported.
				if (savedPropertyManagers.BaseStream.Position == savedPropertyManagers.BaseStream.Length &&
					(tmpLevel > level || (tmpLevel == level && tmpIndex < index))) {
					return false;
				}
				if (tmpLevel > level) {
					continue;
				}
				if (tmpLevel == level && tmpIndex < index) {
					continue;
				}
				// Moves back over the payload and the 8-byte header (two ushorts and one int), so
				// the caller reads the header again.
				savedPropertyManagers.BaseStream.Seek(-(dataSize + 4 + 4), SeekOrigin.Current);
				return tmpLevel == level && tmpIndex == index;
			}
		}

		public static void SaveStateHeader(BinaryWriter savedPropertyManagers, int level, int index, int dataSize) {
			// Level and index are stored as ushort, so values above 65535 lose their high bits.
			savedPropertyManagers.Write((ushort)level);
			savedPropertyManagers.Write((ushort)index);
			savedPropertyManagers.Write(dataSize);
		}

		public void SaveState(BinaryWriter savedPropertyManagers, int level, int index) {
			// The payload size is 16, the two ulong masks below.
			SaveStateHeader(savedPropertyManagers, level, index, 16);
			savedPropertyManagers.Write(setPropertiesMask);
			savedPropertyManagers.Write(dirtyPropertiesMask);
		}

		public static int LoadStateHeader(BinaryReader savedPropertyManagers, out int level, out int index) {
			int res;
			level = savedPropertyManagers.ReadUInt16();
			index = savedPropertyManagers.ReadUInt16();
			res = savedPropertyManagers.ReadInt32();
			return res;
		}

		public void LoadState(BinaryReader savedPropertyManagers) {
			int level, index;
			// Consumes the header that SynchronizeReader left in place; only the masks are kept.
			LoadStateHeader(savedPropertyManagers, out level, out index);
			setPropertiesMask = savedPropertyManagers.ReadUInt64();
			dirtyPropertiesMask = savedPropertyManagers.ReadUInt64();
		}

		public static void CombineStates(BinaryWriter combinedState, BinaryReader newState, BinaryReader savedState, int dataSize) {
			// A size of 0 is a header-only record; sizes other than 0 and 16 read and write
			// nothing.
			switch (dataSize) {
				case 0:
					return;
				case 16: {
					ulong newSetPropertiesMask = newState.ReadUInt64();
					ulong newDirtyPropertiesMask = newState.ReadUInt64();
					// Read only to move past it, because the combined set mask comes from the new
					// state.
					savedState.ReadUInt64();
					ulong savedDirtyPropertiesMask = savedState.ReadUInt64();
					// Dirty bits from both states are kept: new 0101 and saved 0011 give 0111.
					ulong combinedDirtyPropertiesMask = newDirtyPropertiesMask | savedDirtyPropertiesMask;
					ulong combinedSetPropertiesMask = newSetPropertiesMask;
					combinedState.Write(combinedSetPropertiesMask);
					combinedState.Write(combinedDirtyPropertiesMask);
					break;
				}
			}
		}
		#endregion
		#endregion

		#region Others
		public bool ShouldSerialize(IPersistReader reader, int index) {
			// True for every index in human-readable mode, and otherwise only for the bits in the
			// mask taken from the stream during Load.
			return ((reader.Style & PersistableStyle.HumanReadable) != 0) || ((ignorePropertiesMask & (1UL << index)) != 0);
		}

		public bool ShouldSerialize(IPersistWriter writer, int index) {
			switch (writer.SerializationType) {
				case SerializationType.SerializeDirtyProperties:
					return IsDirty(index);
				case SerializationType.SerializeSetProperties:
					return IsSet(index);
			}
			// Any other serialization type writes every property.
			return true;
		}

		/// <summary>
		/// Records the nested state into a memory stream and writes the container. It then rewinds
		/// the stream and has the container reload its managers from the recorded records before
		/// returning the stream.
		/// </summary>
		public static MemoryStream SaveContainer(IPropertyManagerContainer container, IPersistWriter writer, bool reverseOperations) {
			MemoryStream stream = new MemoryStream();
			bool isAnyPropertySet, isAnyPropertyDirty;
			container.ResolveNestedProperties(new BinaryWriter(stream), 0, 0, reverseOperations,
				out isAnyPropertySet, out isAnyPropertyDirty);
			writer.WriteObject("Container", container, container.GetType());
			stream.Position = 0;
			container.RestorePropertyManagers(new BinaryReader(stream), 0, 0, reverseOperations);
			return stream;
		}
		#endregion
		#endregion

		#region Nested Types
		#region Classes
		/// <summary>
		/// Adapts an enumerable whose elements implement IPropertyManagerContainer. A cast failure
		/// throws InvalidCastException during enumeration.
		/// </summary>
		public class CollectionContainer<T> : IPropertyManagerContainer {
			#region Constructors
			public CollectionContainer(IEnumerable<T> collection) {
				this.collection = collection;
			}
			#endregion

			#region Fields
			private IEnumerable<T> collection;
			#endregion

			#region Methods
			public void ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index,
				bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty) {
				// A zero-size header marks the collection itself. Its elements follow as records
				// one level deeper, indexed by enumeration position.
				PropertyManager.SaveStateHeader(savedPropertyManagers, level, index, 0);
				// A null collection writes only its header and reports neither set nor dirty.
				isAnyPropertyDirty = isAnyPropertySet = false;
				if (collection != null) {
					int childIndex = 0;
					foreach (T value in collection) {
						bool isAnyObjectPropertySet, isAnyObjectPropertyDirty;
						IPropertyManagerContainer container = (IPropertyManagerContainer)value;
						container.ResolveNestedProperties(savedPropertyManagers, level + 1, childIndex++, reverseOperations,
							out isAnyObjectPropertySet, out isAnyObjectPropertyDirty);
						isAnyPropertySet |= isAnyObjectPropertySet;
						isAnyPropertyDirty |= isAnyObjectPropertyDirty;
					}
				}
			}

			public void RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index,
				bool reverseOperations) {
				if (PropertyManager.SynchronizeReader(savedPropertyManagers, level, index)) {
					// Consumes the collection's header so the reader points at the first element
					// record. The element order must match the order used when saving.
					PropertyManager.LoadStateHeader(savedPropertyManagers, out level, out index);
					if (collection != null) {
						int childIndex = 0;
						foreach (T value in collection) {
							IPropertyManagerContainer container = (IPropertyManagerContainer)value;
							container.RestorePropertyManagers(savedPropertyManagers, level + 1, childIndex++, reverseOperations);
						}
					}
				}
			}

			public void ResetDirty() {
				if (collection != null) {
					// When the enumerable is itself a container, its own state is reset too,
					// before the elements.
					IPropertyManagerContainer collectionContainer = collection as IPropertyManagerContainer;
					if (collectionContainer != null) {
						collectionContainer.ResetDirty();
					}
					foreach (T value in collection) {
						((IPropertyManagerContainer)value).ResetDirty();
					}
				}
			}

			public void MakeSetDirty() {
				if (collection != null) {
					IPropertyManagerContainer collectionContainer = collection as IPropertyManagerContainer;
					if (collectionContainer != null) {
						collectionContainer.MakeSetDirty();
					}
					foreach (T value in collection) {
						((IPropertyManagerContainer)value).MakeSetDirty();
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// Fixed-capacity list of child containers, each paired with the owner's property index.
		/// Adding more than count entries throws IndexOutOfRangeException.
		/// </summary>
		public class ContainerCollection {
			#region Constructors
			public ContainerCollection(int count) {
				this.containers = new KeyValuePair<int, IPropertyManagerContainer>[count];
				containerCount = 0;
			}
			#endregion

			#region Fields
			private KeyValuePair<int, IPropertyManagerContainer>[] containers;
			private int containerCount;
			#endregion

			#region Methods
			public void Add(IPropertyManagerContainer container, int propertyIndex) {
				containers[containerCount++] = new KeyValuePair<int, IPropertyManagerContainer>(propertyIndex, container);
			}

			public void ResolveNestedProperties(ref PropertyManager propertyManager, BinaryWriter savedPropertyManagers,
				int level, int index, bool reverseOperations, ref bool isAnyPropertySet, ref bool isAnyPropertyDirty) {
				// Index advances for every slot, including null or unused ones, so it stays
				// aligned with the same walk in RestorePropertyManagers.
				foreach (KeyValuePair<int, IPropertyManagerContainer> container in containers) {
					if (container.Value != null) {
						propertyManager.ResolveChildProperties(savedPropertyManagers, container.Value, container.Key, level, index, reverseOperations);
					}
					index = index + 1;
				}
				// Reported after the children have had their chance to set the owner's bits.
				isAnyPropertySet |= propertyManager.IsAnySet;
				isAnyPropertyDirty |= propertyManager.IsAnyDirty;
			}

			public void RestorePropertyManagers(ref PropertyManager propertyManager, BinaryReader savedPropertyManagers,
				int level, int index, bool reverseOperations) {
				foreach (KeyValuePair<int, IPropertyManagerContainer> container in containers) {
					if (container.Value != null) {
						container.Value.RestorePropertyManagers(savedPropertyManagers, level, index, reverseOperations);
					}
					index = index + 1;
				}
			}

			public void ResetDirty(ref PropertyManager propertyManager) {
				// The owner is reset first, then each non-null child.
				propertyManager.ResetDirty();
				foreach (KeyValuePair<int, IPropertyManagerContainer> container in containers) {
					if (container.Value != null) {
						container.Value.ResetDirty();
					}
				}
			}

			public void MakeSetDirty(ref PropertyManager propertyManager) {
				propertyManager.MakeSetDirty();
				foreach (KeyValuePair<int, IPropertyManagerContainer> container in containers) {
					if (container.Value != null) {
						container.Value.MakeSetDirty();
					}
				}
			}
			#endregion
		}
		#endregion

		#region Delegates
		/// <summary>
		/// Supplies a lazily computed default for Get.
		/// </summary>
		public delegate T GetValueDelegate<T>();
		#endregion
		#endregion
	}
}
