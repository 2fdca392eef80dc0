/*
 * Rebuilds an object graph from a binary stream by implementing IPersistReader, so persistable
 * objects pull their values back in a fixed order through the Read overloads. Reference values
 * such as objects, fonts, collections, arrays, types and assemblies start with a 64-bit id. The
 * shared instances dictionary maps ids already seen to their objects, so a repeated id yields the
 * same instance, and NullKey stands for null. Start must run first: it checks the signature and
 * reads the header whose main assembly name and namespace ReadType uses to resolve types. Nested
 * objects are created by the private ReadInstance overloads, which call IPersistable.Load on them,
 * and Load calls back into these Read methods.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Diagnostics;
using System.Drawing;

namespace SysaVo.WebForms.Internal
{
	// class which does real deserialization
	[CLSCompliant(false)]
	public sealed class PersistBinaryRead : PersistBinaryBase, IPersistReader, IPersistBase, IDisposable
	{	BinaryReader reader;
		/// <summary>
		/// Ids from the stream mapped to what was read for them; objects, fonts, types and
		/// assemblies share this one id space, and entries are only ever added.
		/// </summary>
		Dictionary<long,object> instances;
		/// <summary>
		/// Namespace taken from the stream header in Start; ReadType swaps it for the base class's
		/// MainNamespace in names of main-assembly types.
		/// </summary>
		string mainNamespace;
		bool matchAssembly;

		//--------------------------------------------
		// object constructors -----------------------
		//--------------------------------------------
		/// <exclude/>
		public PersistBinaryRead(Stream stream) : this(new BinaryReader(stream)) { }

		/// <exclude/>
		public PersistBinaryRead(BinaryReader reader)
		{	MatchAssembly = true;
			this.reader = reader;
			instances = new Dictionary<long,object>();
		}

		/// <summary>
		/// Default value is true.
		/// </summary>
		public bool MatchAssembly
		{
			get { return matchAssembly; }
			set { matchAssembly = value; }
		}

		//--------------------------------------------
		// serialization interface implementation ----
		//--------------------------------------------
		
		/// <exclude/>
		public bool Read(string propertyName, ref bool value)
		{
			// propertyName is ignored by every primitive overload: the binary format is
			// positional, so calls must come in the same order the values were written.
			value = reader.ReadBoolean();
			return true;
		}

		/// <exclude/>
		public bool Read(string propertyName, ref byte value)
		{
			value = reader.ReadByte();
			return true;
		}

		/// <exclude/>
		public bool Read(string propertyName, ref short value)
		{
			value = reader.ReadInt16();
			return true;
		}

		/// <exclude/>
		public bool Read(string propertyName, ref ushort value)
		{
			value = reader.ReadUInt16();
			return true;
		}

		/// <exclude/>
		public bool Read(string propertyName, ref int value)
		{
			value = reader.ReadInt32();
			return true;
		}

		/// <exclude/>
		public bool Read(string propertyName, ref uint value)
		{
			value = reader.ReadUInt32();
			return true;
		}

		/// <exclude/>
		public bool Read(string propertyName, ref long value)
		{
			value = reader.ReadInt64();
			return true;
		}

		/// <exclude/>
		public bool Read(string propertyName, ref ulong value)
		{
			value = reader.ReadUInt64();
			return true;
		}

		/// <exclude/>
		public bool Read(string propertyName, ref double value)
		{
			value = reader.ReadDouble();
			return true;
		}

		/// <exclude/>
		public bool Read(string propertyName, ref float value)
		{
			value = reader.ReadSingle();
			return true;
		}

		/// <exclude/>
		public bool Read(string propertyName, ref string value)
		{
			// Strings carry a flag byte first, so null and empty stay distinct: zero means null,
			// anything else is followed by a length-prefixed string.
			byte type = reader.ReadByte();
			if (type != 0)
				value = reader.ReadString();
			else value = null;

			return true;
		}

		/// <exclude/>
		public bool Read(string propertyName, ref Type value)
		{
			value = ReadType();
			return true;
		}

		/// <exclude/>
		public bool Read(string propertyName, ref Color value)
		{
			value = ReadColor();
			return true;
		}

		/// <exclude/>
		public bool Read(string propertyName, ref Font value)
		{
			bool found;
			long instanceId;
			// A font id seen earlier returns the shared Font; NullKey also counts as found and
			// gives null.
			object instance = ReadInstance(out found, out instanceId);
			if (found)
			{	value = (Font)instance;
				return true;
			}

			//read length of the name container
			int tokenCount = 0;
			// The name is stored as a count plus that many strings, but only tokens[0] becomes the
			// family name; a count of zero makes that access throw IndexOutOfRangeException.
			Read(propertyName, ref tokenCount);
			string[] tokens = new string[tokenCount];
			//read next token of font name
			for (int i = 0; i < tokenCount; i++)
				Read(propertyName, ref tokens[i]);

			float size = 0f;
			Read(propertyName, ref size);
			bool wasRead;
			// Enums are stored as 64-bit values (see ReadEnum) and narrowed to int for FontStyle.
			FontStyle fontStyle = (FontStyle)(int)ReadEnum(propertyName, typeof(FontStyle), out wasRead);
			value = new Font(tokens[0], size, fontStyle, GraphicsUnit.Point);
			// Registered only after construction, so later references to this id get the same
			// Font.
			instances.Add(instanceId, value);
			return true;
		}

		/// <exclude/>
		public bool Read(string propertyName, ref Image value)
		{	
			// An image is a 32-bit byte count followed by encoded image data; a count of zero
			// means null.
			int length = reader.ReadInt32();
			if (length == 0)
			{	value = null;
				return true;
			}
			byte [] data = new byte[length];
			reader.Read(data, 0, length);
			MemoryStream memoryStream = new MemoryStream(data);
			// The MemoryStream is left open because Image.FromStream needs its stream to stay open
			// for the image's lifetime.
			value = Image.FromStream(memoryStream);
			return true;
		}


		/// <summary>
		/// Reads what PersistBinaryWrite writes for a culture: the name, then (for a non-null
		/// name) the group separator, negative number pattern, currency symbol and negative
		/// currency pattern, which override the culture's defaults.
		/// </summary>
		public bool Read(string propertyName, ref System.Globalization.CultureInfo value)
		{
			string name = null;
			Read(propertyName, ref name);
			if (name == null)
			{
				value = null;
				return true;
			}
			string groupSeparator = null, currencySymbol = null;
			int negativePattern = 0, currencyNegativePattern = 0;
			// These four reads must follow the name in exactly this order; they run only for a
			// non-null name.
			Read(propertyName, ref groupSeparator);
			Read(propertyName, ref negativePattern);
			Read(propertyName, ref currencySymbol);
			Read(propertyName, ref currencyNegativePattern);
			System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(name);
			culture.NumberFormat.NumberGroupSeparator = groupSeparator;
			culture.NumberFormat.NumberNegativePattern = negativePattern;
			culture.NumberFormat.CurrencySymbol = currencySymbol;
			culture.NumberFormat.CurrencyNegativePattern = currencyNegativePattern;
			value = culture;
			return true;
		}

		/// <exclude/>
		public bool Read(string propertyName, ref DateTime value)
		{
			// The DateTimeKind byte comes before the 64-bit tick count.
			DateTimeKind kind = (DateTimeKind)reader.ReadByte();
			long timeVal = reader.ReadInt64();

			value = new DateTime(timeVal, kind);

			return true;
		}

		/// <exclude/>
		public ulong ReadEnum(string propertyName, Type enumType, out bool wasRead)
		{
			wasRead = true;
			// Every enum takes 8 bytes whatever its underlying type, and wasRead is always true
			// because nothing in the binary format is optional.
			return reader.ReadUInt64();
		}

		/// <exclude/>
		public object ReadObject(string propertyName, object reference, Type type, out bool wasRead)
		{	bool read;
			wasRead = true;
			OpenElement(propertyName);
			// Passing the caller's reference lets an existing object of the exact type be refilled
			// instead of replaced.
			object obj = ReadInstance(propertyName, type, reference, out read);
			CloseElement();

			return obj;
		}

		/// <exclude/>
		public ICollection ReadCollection(string propertyName, ICollection collection, Type collectionType, Type itemType, out bool wasRead)    
		{	IListPersist iListPersist = null;
			bool readExisting;
			wasRead = true;
			OpenElement(propertyName);
			// readExisting is true when the id was already read or is NullKey; then the items are
			// not in the stream again and must not be read.
			collection = (ICollection)ReadInstance(propertyName, collectionType, collection, out readExisting);
			if (collection != null && !readExisting)
			{	//check if target collection can be updated (is IListPersist)
				// IListPersist collections receive items addressed by index paths; any other
				// collection is cast to IList, which throws InvalidCastException if it isn't one.
				iListPersist = collection as IListPersist;
				if (iListPersist != null)
					EnumeratedDeserialization(iListPersist, itemType);
				else
					SynchronousDeserialization((IList)collection, itemType);
			}

			CloseElement();
			return collection;
		}

		/// <exclude/>
		public Array ReadArray(string propertyName, Array array, Type arrayType, Type itemType, out bool wasRead)    
		{	wasRead = true;
			bool notNull;
			bool referenceMode;
			Array targetArray = null;
			OpenElement(propertyName);
			// Arrays have a not-null flag before their id, unlike objects and collections, which
			// use NullKey.
			notNull = reader.ReadBoolean();
			if (notNull)
			{	targetArray = (Array)ReadInstance(propertyName, arrayType, array, out referenceMode);
				// referenceMode is true for an id seen earlier; only a first occurrence is
				// followed by a length and elements.
				if (!referenceMode)
					targetArray = DeserializeArray(arrayType, itemType);
			}
			CloseElement();
			return targetArray;
		}

		/// <exclude/>
		public bool Start(object mainObject, string signature)
		{
			int length = signature.Length;
			// Exactly signature.Length characters are read; a short read or any mismatch returns
			// false with the stream already partly consumed.
			char [] chrSignature = reader.ReadChars(length);
			if (chrSignature.Length < length)
				return false;
			//verify signature
			for (int i = 0; i < length; i++)
			{	if (chrSignature[i] != signature[i])
					return false;
			}

			Start(mainObject);
			// style marker (CLS or Java)
			ushort flags = reader.ReadUInt16();
			reader.ReadInt32();
			if ((flags & 255) == 1) Style |= PersistableStyle.Java;

			MainAssemblyName = reader.ReadString();
			mainNamespace = reader.ReadString();
			return true;
		}

		//--------------------------------------------
		// public methods ----------------------------
		//--------------------------------------------

		/// <exclude/>
		public void Dispose() {}

		/// <exclude/>
		public BinaryReader Reader { get { return reader; } }

		//--------------------------------------------
		// private methods ---------------------------
		//--------------------------------------------
		object ReadInstance(string propertyName, Type type, object instance, out bool found)
		{	IPersistable persistable;
			long instanceId;
			// found is true for NullKey (result null) or for an earlier id (result is the shared
			// instance); either way nothing more is read for this object.
			object existing = ReadInstance(out found, out instanceId);
			if (found)
				return existing;

			// A null type means the type description is stored in the stream after the id.
			if (type == null)
				type = ReadType();
			if (type == null)
				return null;

			// The supplied instance is reused only on an exact type match; otherwise an
			// uninitialized object is created, and the delegate is passed only for types outside
			// the main assembly.
			if (instance == null || instance.GetType() != type)
			{	//preinitialize object
				EventHandler del;
				if (type.Assembly != MainAssembly) del = new EventHandler(CreateObjectDelegate);
				else del = null;
				instance = SerializerBase.GetUninitializedObject(type, del, MainAssembly);
			}

			//store instance in dictionary
			if (instanceId != NullKey)
				instances.Add(instanceId, instance);

			//we need to restore instance from data
			persistable = instance as IPersistable;
			// The instance is registered before Load, so data inside its own content that refers
			// back to it, as in a cycle, resolves to this same object.
			if (persistable != null)
				persistable.Load(this);
			return instance;
		}

		object ReadInstance(out bool found, out long instanceId)
		{	object retVal;
			//read instance id
			instanceId = reader.ReadInt64();
			// NullKey is reported as found so callers return null without reading further.
			if (instanceId == NullKey)
			{	found = true;
				return null;
			}
			// verify if instance is referenced inside Stream
			found = instances.TryGetValue(instanceId, out retVal);
			return retVal;
		}


		// read serialized Type from stream
		Type ReadType()
		{	
			object typeObject;
			object asmObject;
			long typeId, asmId;
			Assembly asm;
			string asmName, sNS, sName;
			Type[] types;
			Type type;

			// Type layout: type id; for a new id, an assembly id, the assembly name only if that
			// assembly id is new, then namespace and short name.
			typeId = reader.ReadInt64();
			if (typeId == NullKey)
				return null;
			// retrieve type object from dictionary
			if (instances.TryGetValue(typeId, out typeObject))
				return (Type)typeObject;

			//read rest of information for type
			asmId = reader.ReadInt64();
			if (instances.TryGetValue(asmId, out asmObject))
				asm = (Assembly)asmObject;
			else
			{	asmName = reader.ReadString();
				// An empty assembly name or the header's main assembly name both map to
				// MainAssembly; any other name goes through ResolveAssembly.
				if (asmName.Length == 0 || asmName == MainAssemblyName)
					asm = MainAssembly;
				else
					asm = ResolveAssembly(asmName, true);
				//store assembly in dictionary
				instances.Add(asmId, asm);
			}

			sNS = reader.ReadString();
			sName = reader.ReadString();
			if (asm != MainAssembly)
				sNS = SerializerBase.ResolveNamespace(sNS);
			else
				sNS = sNS.Replace(this.mainNamespace, this.MainNamespace);

			// For example namespace "A.B" and name "C" give "A.B.C"; if Assembly.GetType misses
			// it, every type is scanned and compared by FullName.
			sName = sNS + "." + sName;
			type = asm.GetType(sName);
			if (type == null)
			{	//try find type
				types = asm.GetTypes();
				for (int i = 0; i < types.Length; i++)
				{	if (types[i].FullName == sName)
					{	type = types[i];
						break;
					}
				}
			}

			//check for NULL type
			if (type == null)
				TraceManager.TraceEvent(TraceEventType.Error, "Serializing: Type is null {0}{1}", new object[] { sNS, sName.Substring(sNS.Length + 1) });
			else
				instances.Add(typeId, type);
			// A type that cannot be found is traced as an error and not cached, and null is
			// returned, which makes the object ReadInstance return null.
			return type;
		}


		// do deserialization of collection as whole (not as each item)
		void SynchronousDeserialization(IList collection, Type itemType)
		{
			int length;
			bool keepOldValues;
			object oldItem, item;
			ITraceableCollection tr;
			TypeCode typeCode;

			// Without KeepOldValues the list is emptied and rebuilt; with it, existing items are
			// offered to the reader for update in place.
			keepOldValues = ((Style & PersistableStyle.KeepOldValues) != 0);
			if (itemType != null) typeCode = System.Type.GetTypeCode(itemType);
			else typeCode = TypeCode.Object;
			tr = collection as ITraceableCollection;

			if (!keepOldValues) //remove all old values
				collection.Clear();
			else if (tr != null)
				tr.AdjustToOperations();

			// Example with KeepOldValues: 3 stored items and a list of 5 replace positions 0 to 2
			// where the read item differs, and positions 3 and 4 stay.
			length = reader.ReadInt32();
			for (int i = 0; i < length; i++)
			{	oldItem = null;
				// Exceptions from the indexer are swallowed, leaving oldItem null so a new item is
				// read.
				try
				{	if (keepOldValues && i < collection.Count)
						oldItem = collection[i];
				}
				catch {}

				item = ReadInstance(oldItem, itemType, typeCode);
				if (keepOldValues)
				{	//replace old value with new
					if (item != oldItem)
					{	if (i >= collection.Count) collection.Add(item);
						else collection[i] = item;
					}
				}
				else collection.Add(item);
			}

			// synchronize delete operation
			if (!keepOldValues && tr != null)
				tr.ClearOperations();
		}

		
		// deserialize items form IList either by index or end of list
		void EnumeratedDeserialization(IListPersist collection, Type itemType)
		{
			int length;
			int[] indexes;
			bool keepOldValues, hasIndex;
			object index, oldItem, item;
			ITraceableCollection tr;
			TypeCode typeCode;

			keepOldValues = ((Style & PersistableStyle.KeepOldValues) != 0);
			if (itemType != null) typeCode = System.Type.GetTypeCode(itemType);
			else typeCode = TypeCode.Object;
			// Calling with null tells whether the collection supports index paths; if indexes
			// comes back null, collection is set to null below, so items are still read to keep
			// the stream in step but are then dropped.
			collection.EnumeratedItemToIndex(null, out indexes, out index);
			tr = collection as ITraceableCollection;

			if (!keepOldValues)
				collection.Clear();
			else if (tr != null)
				tr.AdjustToOperations();

			if (indexes == null)
				collection = null;

			length = reader.ReadInt32();
			for (int ii = 0; ii < length; ii++)
			{	oldItem = null;
				hasIndex = true;
				try
				{	//read item index
					// Each item is preceded by its index path, stored like an int array: a length
					// and then that many Int32 values. Exceptions while reading it or looking up
					// the old item are swallowed.
					indexes = (int[])DeserializeArray(typeof(int[]), typeof(int));
					if (indexes == null) hasIndex = false;
					if (keepOldValues && collection != null) oldItem = collection.ItemFromIndex(indexes);
				}
				catch {}

				if (!hasIndex)
					continue;

				item = ReadInstance(oldItem, itemType, typeCode);
				//replace item
				if (collection != null && (!keepOldValues || item != oldItem))
					collection.SetItem(indexes, item);
			}

			// synchronize delete operations
			if (!keepOldValues && tr != null)
				tr.ClearOperations();
		}

		// deserialize array content from stream
		Array DeserializeArray(Type arrayType, Type itemType)	
		{	int length;
			Array array;
			TypeCode etc;

			// Primitive element types are read directly in a compact form: an int[] of 2 is a
			// 32-bit length 2 followed by two Int32 values. For DBNull nothing follows the length,
			// and the array keeps default elements.
			length = reader.ReadInt32();
			array = Array.CreateInstance(arrayType.GetElementType(), length);
			// With no item type, each element carries its own type code, read in the element-level
			// ReadInstance.
			if (itemType == null)
			{	for (int i = 0; i < length; i++)
					array.SetValue(ReadInstance(null, itemType, TypeCode.Object), i);
				return array;
			}

			etc = Type.GetTypeCode(itemType);
			switch (etc)
			{	case TypeCode.DBNull:
					break;
				case TypeCode.Boolean:
				{	bool[] b = new bool[length];
					for (int i = 0; i < length; i++) b[i] = reader.ReadBoolean();
					array = b;
					break;
				}
				case TypeCode.Char:
				{	char[] c = new char[length];
					for (int i = 0; i < length; i++) c[i] = reader.ReadChar();
					array = c;
					break;
				}
				case TypeCode.SByte:
				{	sbyte[] s = new sbyte[length];
					for (int i = 0; i < length; i++) s[i] = reader.ReadSByte();
					array = s;
					break;
				}
				case TypeCode.Byte:
				{	byte[] y = new byte[length];
					for (int i = 0; i < length; i++) y[i] = reader.ReadByte();
					array = y;
					break;
				}
				case TypeCode.Int16:
				{	short[] i16 = new short[length];
					for (int i = 0; i < length; i++) i16[i] = reader.ReadInt16();
					array = i16;
					break;
				}
				case TypeCode.UInt16:
				{	ushort[] Ui16 = new ushort[length];
					for (int i = 0; i < length; i++) Ui16[i] = reader.ReadUInt16();
					array = Ui16;
					break;
				}
				case TypeCode.Int32:
				{	int[] i32 = new int[length];
					for (int i = 0; i < length; i++) i32[i] = reader.ReadInt32();
					array = i32;
					break;
				}
				case TypeCode.UInt32:
				{	uint[] Ui32 = new uint[length];
					for (int i = 0; i < length; i++) Ui32[i] = reader.ReadUInt32();
					array = Ui32;
					break;
				}
				case TypeCode.Int64:
				{	long[] i64 = new long[length];
					for (int i = 0; i < length; i++) i64[i] = reader.ReadInt64();
					array = i64;
					break;
				}
				case TypeCode.UInt64:
				{	ulong[] Ui64 = new ulong[length];
					for (int i = 0; i < length; i++) Ui64[i] = reader.ReadUInt64();
					array = Ui64;
					break;
				}
				case TypeCode.Single:
				{	float[] f = new float[length];
					for (int i = 0; i < length; i++) f[i] = reader.ReadSingle();
					array = f;
					break;
				}
				case TypeCode.Double:
				{	double[] d = new double[length];
					for (int i = 0; i < length; i++) d[i] = reader.ReadDouble();
					array = d;
					break;
				}
				case TypeCode.Decimal:
				{	decimal[] de = new decimal[length];
					for (int i = 0; i < length; i++) de[i] = reader.ReadDecimal();
					array = de;
					break;
				}
				case TypeCode.DateTime:
				{	DateTime[] dt = new DateTime[length];
					// DateTime elements use the same kind byte plus ticks format as the DateTime
					// overload.
					for (int i = 0; i < length; i++) Read(null, ref dt[i]);
					array = dt;
					break;
				}
				case TypeCode.String:
				{	string[] str = new string[length];
					for (int i = 0; i < length; i++) str[i] = reader.ReadString();
					array = str;
					break;
				}
				default:
					//read general element
					for (int i = 0; i < length; i++)
						array.SetValue(ReadInstance(null, itemType, etc), i);
					break;
			}
			return array;
		}

		object ReadInstance(object item, Type itemType, TypeCode typeCode)
		{	bool wasRead;
			byte tag;
			// When no item type is given, each item starts with a TypeCode byte.
			bool check = (itemType == null);
			if (check)
				typeCode = (TypeCode)reader.ReadByte(); // type code

			if (typeCode == TypeCode.Object)
			{	tag = reader.ReadByte();
				if (tag == 1) //handle Color type
					itemType = typeof(Color);
				else if (check)
					itemType = ReadType(); // full type info
			}

			// The item is read through SerializationExtenders.Read, using the type and type code
			// resolved above.
			return SerializationExtenders.Read(this, "item", item, itemType, typeCode, out wasRead);
		}

		// read color from the stream
		Color ReadColor()
		{	
			byte a, r, g, b;
			// A Color starts with an Int16: -2 means Empty, -1 means four ARGB bytes follow (alpha
			// 0 returns Transparent and drops the RGB), and any other value is a KnownColor.
			short known = reader.ReadInt16();
			switch (known)
			{	case -2: 
					return Color.Empty;
				case -1:
					a = reader.ReadByte();
					r = reader.ReadByte();
					g = reader.ReadByte();
					b = reader.ReadByte();
					if (a == 0) return Color.Transparent;
					return Color.FromArgb(a, r, g, b);
				default:
					return Color.FromKnownColor((KnownColor)known);
			}
		}
	}
}
