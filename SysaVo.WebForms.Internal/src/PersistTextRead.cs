/*
 * Reads a persisted object graph from a text-based tree of named elements; subclasses supply node
 * lookup, expansion, naming and attribute access through the abstract members. Simple overloads
 * fetch an element's text by name and parse it with the configured culture, returning false when
 * the element is absent. Complex values open a child element with OpenElement, which pushes a
 * frame, read nested values relative to it, then close it with CloseElement, which pops the frame
 * and collapses the node. An element carrying both type and assembly attributes pushes a resolved
 * assembly, which later type names use until that element closes. Start resets both stacks before
 * reading.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;

namespace SysaVo.WebForms.Internal
{
	[CLSCompliant(false)]
	public abstract class PersistTextRead : SerializerBase, IPersistReader, IPersistBase, IDisposable
	{
		/// <summary>
		/// Passed as the format provider to every parse; while it is null, the .NET parsers fall
		/// back to the current culture.
		/// </summary>
		private CultureInfo _culture;

		public CultureInfo Culture
		{
			get { return _culture; }
			set { _culture = value; }
		}

		/// <summary>
		/// The top assembly resolves type names. The bottom entry is MainAssembly, pushed by Start,
		/// so names in elements without an assembly attribute resolve there.
		/// </summary>
		private Stack<Assembly> _assemblyStack;
		/// <summary>
		/// One frame per open element. A frame records whether opening it pushed an assembly, so
		/// CloseElement can pop exactly that one.
		/// </summary>
		private Stack<ElementFrame> _nodeStack;

		protected PersistTextRead()
			: base()
		{
			// KeepOldValues makes CreateObject return any existing non-null reference, so objects
			// are loaded in place by default.
			Style = PersistableStyle.KeepOldValues |
				PersistableStyle.HumanReadable;
			_assemblyStack = new Stack<Assembly>();
			_nodeStack = new Stack<ElementFrame>();
		}

		/// <summary>
		/// ReadList and ReadArrayFromList call this with null right after expanding an item node,
		/// so implementations must treat null as the current node's own text.
		/// </summary>
		protected abstract string GetElementValue(string name);
		protected abstract object ExpandNode(object node);
		protected abstract void CollapseNode(object parent);
		protected abstract string GetNodeName(object node);

		protected abstract object FindNode(string name);
		protected abstract string GetAttributeValue(string name);
		protected abstract IEnumerable Childs { get; }

		#region Start

		/// <summary>
		/// Seeds the assembly stack with MainAssembly so type lookups have a fallback, and always
		/// returns true.
		/// </summary>
		public virtual bool Start(object mainObject, string signature)
		{
			base.Start(mainObject);
			_assemblyStack.Clear();
			_assemblyStack.Push(MainAssembly);
			_nodeStack.Clear();
			return true;
		}
		#endregion

		#region Close/Dispose

		/// <summary>
		/// Hands each frame still on the node stack, newest first, to CloseValue. The stack is not
		/// emptied here; Start clears it on the next run.
		/// </summary>
		public virtual void Close()
		{
			foreach (object oldValue in _nodeStack)
			{
				if (oldValue != null)
					CloseValue(oldValue);
			}
		}

		protected abstract void CloseValue(object oldValue);

		public void Dispose()
		{
			Close();
		}

		#endregion

		#region Basic Value Types

		public bool Read(string propertyName, ref bool value)
		{
			string s;
			bool result;
			bool parsed;
			s = GetElementValue(propertyName);
			if (s == null)
				return false;
			// On a parse failure the ref value keeps its previous content and false is returned,
			// the same as when the element is missing.
			result = Boolean.TryParse(s, out parsed);
			if (result)
				value = parsed;
			return result;
		}

		public bool Read(string propertyName, ref byte value)
		{
			string s;
			bool result;
			byte parsed;
			s = GetElementValue(propertyName);
			if (s == null)
				return false;
			result = Byte.TryParse(s, NumberStyles.Any, _culture, out parsed);
			if (result)
				value = parsed;
			return result;
		}

		public bool Read(string propertyName, ref short value)
		{
			string s;
			bool result;
			short parsed;
			s = GetElementValue(propertyName);
			if (s == null)
				return false;
			result = Int16.TryParse(s, NumberStyles.Any, _culture, out parsed);
			if (result)
				value = parsed;
			return result;
		}

		public bool Read(string propertyName, ref ushort value)
		{
			string s;
			bool result;
			ushort parsed;
			s = GetElementValue(propertyName);
			if (s == null)
				return false;
			result = UInt16.TryParse(s, NumberStyles.Any, _culture, out parsed);
			if (result)
				value = parsed;
			return result;
		}

		public bool Read(string propertyName, ref int value)
		{
			string s;
			bool result;
			int parsed;
			s = GetElementValue(propertyName);
			if (s == null)
				return false;
			// NumberStyles.Any accepts parentheses, thousands separators, currency symbols and
			// exponents: with the invariant culture, "(1,234)" parses to -1234.
			result = Int32.TryParse(s, NumberStyles.Any, _culture, out parsed);
			if (result)
				value = parsed;
			return result;
		}

		public bool Read(string propertyName, ref uint value)
		{
			string s;
			bool result;
			uint parsed;
			s = GetElementValue(propertyName);
			if (s == null)
				return false;
			result = UInt32.TryParse(s, NumberStyles.Any, _culture, out parsed);
			if (result)
				value = parsed;
			return result;
		}

		public bool Read(string propertyName, ref long value)
		{
			string s;
			bool result;
			long parsed;
			s = GetElementValue(propertyName);
			if (s == null)
				return false;
			result = Int64.TryParse(s, NumberStyles.Any, _culture, out parsed);
			if (result)
				value = parsed;
			return result;
		}

		public bool Read(string propertyName, ref ulong value)
		{
			string s;
			bool result;
			ulong parsed;
			s = GetElementValue(propertyName);
			if (s == null)
				return false;
			result = UInt64.TryParse(s, NumberStyles.Any, _culture, out parsed);
			if (result)
				value = parsed;
			return result;
		}

		public bool Read(string propertyName, ref double value)
		{
			string s;
			bool result;
			double parsed;
			s = GetElementValue(propertyName);
			if (s == null)
				return false;
			result = Double.TryParse(s, NumberStyles.Any, _culture, out parsed);
			if (result)
				value = parsed;
			return result;
		}

		public bool Read(string propertyName, ref float value)
		{
			string s;
			bool result;
			float parsed;
			s = GetElementValue(propertyName);
			if (s == null)
				return false;
			result = Single.TryParse(s, NumberStyles.Any, _culture, out parsed);
			if (result)
				value = parsed;
			return result;
		}

		/// <summary>
		/// Only a missing element counts as unread; an empty text is stored and returns true.
		/// </summary>
		public bool Read(string propertyName, ref string value)
		{
			string s;
			s = GetElementValue(propertyName);
			if (s == null)
				return false;
			value = s;
			return true;
		}

		#endregion

		#region CultureInfo

		public bool Read(string propertyName, ref CultureInfo value)
		{
			string name;
			string groupSeparator = null;
			int numberNegativePattern = 0;
			string currencySymbol = null;
			int currencyNegativePattern = 0;

			name = GetElementValue(propertyName);
			if (name == null)
				return false;
			// A culture built with new CultureInfo is writable, which the NumberFormat assignments
			// below depend on. An unknown name throws here.
			value = new CultureInfo(name);

			// The element holds only the culture name. A number format setting is taken from an
			// element of its own name, and one that is missing keeps the culture's own value.
			if (Read("NumberGroupSeparator", ref groupSeparator))
				value.NumberFormat.NumberGroupSeparator = groupSeparator;
			if (Read("NumberNegativePattern", ref numberNegativePattern))
				value.NumberFormat.NumberNegativePattern = numberNegativePattern;
			if (Read("CurrencySymbol", ref currencySymbol))
				value.NumberFormat.CurrencySymbol = currencySymbol;
			if (Read("CurrencyNegativePattern", ref currencyNegativePattern))
				value.NumberFormat.CurrencyNegativePattern = currencyNegativePattern;

			return true;
		}

		#endregion

		#region Types Initialization

		/// <summary>
		/// Opens the element only to read its type attributes. Closing it pops any assembly that
		/// GetElementType pushed, so the push does not outlive the element.
		/// </summary>
		public bool Read(string propertyName, ref Type value)
		{
			OpenElement(propertyName);
			value = GetElementType();
			CloseElement(propertyName);
			return true;
		}

		/// <summary>
		/// Only a type and assembly pair pushes an assembly, and the push is flagged on the
		/// innermost open frame, so an element must be open. A type name without an assembly
		/// attribute resolves against whatever assembly is currently on top.
		/// </summary>
		private Type GetElementType()
		{
			string typeName;
			string assemblyName;
			Assembly assembly;

			typeName = GetAttributeValue("type");
			assemblyName = GetAttributeValue("assembly");
			if (typeName != null && assemblyName != null)
			{
				assembly = ResolveAssembly(assemblyName, true);
				_assemblyStack.Push(assembly);
				_nodeStack.Peek().AssemblyPushed = true;
			}
			return GetTypeFromAssembly(_assemblyStack.Peek(), typeName);
		}

		/// <summary>
		/// With KeepOldValues set, any non-null reference is returned as it is. Otherwise the type
		/// comes from the argument or the reference, and null is returned if neither gives one. A
		/// reference of exactly that type is reused; for any other type a fresh uninitialized
		/// instance is built.
		/// </summary>
		private object CreateObject(object reference, Type type)
		{
			if (reference != null && (Style & PersistableStyle.KeepOldValues) != 0)
				return reference;
			if (type == null && reference != null)
				type = reference.GetType();
			if (type == null)
				return null;
			if (reference != null && reference.GetType() == type)
				return reference;
			return GetUninitializedObject(type, CreateObjectDelegate, MainAssembly);
		}

		#endregion

		#region More Complex Value Types

		public bool Read(string propertyName, ref Color value)
		{
			string s;
			s = GetElementValue(propertyName);
			if (s == null)
				return false;

			value = StringToColor(s);
			return true;
		}

		/// <summary>
		/// Starts from the existing font's name, style flags and size, or from DefaultFontName at 8
		/// when there is none; each sub-element present overrides one setting. The font is always
		/// rebuilt in points.
		/// </summary>
		public bool Read(string propertyName, ref Font value)
		{
			bool bold;
			bool underline;
			bool italic;
			bool strikeout;
			string fontName;
			float size;
			FontStyle style;
			string readName;
			float readSize;
			bool readFlag;

			if (OpenElement(propertyName) == false)
				return false;
			if (value != null)
			{
				fontName = value.Name;
				bold = value.Bold;
				underline = value.Underline;
				strikeout = value.Strikeout;
				italic = value.Italic;
				size = value.Size;
			}
			else
			{
				bold = false;
				underline = false;
				strikeout = false;
				italic = false;
				fontName = DefaultFontName;
				size = 8f;
			}

			readName = null;
			if (Read("Name", ref readName))
				fontName = readName;
			readSize = 0f;
			if (Read("Size", ref readSize))
				size = readSize;
			// The same flag variable is reused because each Read assigns it only on success, and
			// each result is copied out only when that Read succeeds.
			readFlag = false;
			if (Read("Bold", ref readFlag))
				bold = readFlag;
			if (Read("Italic", ref readFlag))
				italic = readFlag;
			if (Read("Underline", ref readFlag))
				underline = readFlag;
			if (Read("Strikeout", ref readFlag))
				strikeout = readFlag;

			style = FontStyle.Regular;
			if (bold)
				style |= FontStyle.Bold;
			if (italic)
				style |= FontStyle.Italic;
			if (underline)
				style |= FontStyle.Underline;
			if (strikeout)
				style |= FontStyle.Strikeout;
			value = new Font(fontName, size, style, GraphicsUnit.Point);
			CloseElement();
			return true;
		}

		public bool Read(string propertyName, ref Image value)
		{
			string s;
			s = null;
			if (Read(propertyName, ref s) == false)
				return false;

			// The element text is used as a file path; Image.FromFile throws if the file cannot be
			// loaded.
			value = Image.FromFile(s);
			return true;
		}

		public bool Read(string propertyName, ref DateTime value)
		{
			string s;
			bool result;
			s = GetElementValue(propertyName);
			if (s == null)
				return false;

			// RoundtripKind keeps the Kind implied by a trailing Z or offset. Unlike the numeric
			// overloads, a failed parse overwrites value with DateTime.MinValue.
			result = DateTime.TryParse(s, _culture, 
				DateTimeStyles.RoundtripKind, out value);
			return result;
		}

		#endregion

		#region Enum Read Methods - Any Type

		/// <summary>
		/// Parses a name, a comma-separated flag list or a number, ignoring case, and widens the
		/// result to ulong. For an sbyte enum, -1 becomes 18446744073709551615 through the
		/// unchecked Int64 cast. An unknown name yields 0 with wasRead false.
		/// </summary>
		public ulong ReadEnum(string propertyName, Type enumType, 
			out bool wasRead)
		{
			ulong result;
			string name;

			wasRead = false;
			name = GetElementValue(propertyName);
			if (name == null)
				return 0;

			try
			{
				if (Enum.GetUnderlyingType(enumType) == typeof(int))
				{
					result = (ulong)(int)Enum.Parse(enumType, name, true);
				}
				else if (Enum.GetUnderlyingType(enumType) == typeof(ulong))
				{
					result = Convert.ToUInt64(Enum.Parse(enumType, name, true), _culture);
				}
				else
				{
					result = unchecked((ulong)Convert.ToInt64(Enum.Parse(enumType, name, true), _culture));
				}
				wasRead = true;
				return result;
			}
			catch (ArgumentException) { }
			return 0;
		}

		#endregion

		#region Complex Object Read Methods - Arrays, Collections, Generics

		/// <summary>
		/// A null propertyName reads the node the caller has already expanded (list and array
		/// items), and the matching CloseElement(null) does nothing. Load runs while the element is
		/// still open, so the object's own Read calls resolve relative to it.
		/// </summary>
		public object ReadObject(string propertyName, object reference, 
			Type type, out bool wasRead)
		{
			IPersistable persistable;

			if (propertyName != null)
			{
				if (OpenElement(propertyName) == false)
				{
					wasRead = false;
					return reference;
				}
			}
			wasRead = true;
			if (type == null)
				type = GetElementType();
			reference = CreateObject(reference, type);
			persistable = reference as IPersistable;
			if (persistable != null)
				persistable.Load(this);
			CloseElement(propertyName);
			return reference;
		}

		/// <summary>
		/// IListPersist collections are updated item by item through their index attributes; other
		/// collections are cast to IList, cleared and refilled.
		/// </summary>
		public ICollection ReadCollection(string propertyName, ICollection collection,
			Type collectionType, Type itemType, out bool wasRead)
		{
			IListPersist collectionPersist;
			IPersistable persistable;

			wasRead = true;
			if (propertyName != null)
			{
				if (OpenElement(propertyName) == false)
					return collection;
			}
			if (collectionType == null)
				collectionType = GetElementType();
			collection = (ICollection)CreateObject(collection, collectionType);
			if (collection != null)
			{
				collectionPersist = collection as IListPersist;
				if (collectionPersist != null)
					ReadList(collectionPersist, itemType);
				else
					ReadList((IList)collection, itemType);
			}
			persistable = collection as IPersistable;
			if (persistable != null)
				persistable.Load(this);
			CloseElement(propertyName);
			return collection;
		}

		#region Read Collection/List Helper Methods

		/// <summary>
		/// Takes children whose names start with "item" in any case, such as "Item3". Built-in item
		/// types are converted from the node text with their TypeConverter; others get a fresh
		/// instance that ReadObject loads. Null results are skipped, so the list can end up shorter
		/// than the number of children.
		/// </summary>
		private void ReadList(IList list, Type itemType)
		{
			object node;
			string subName;
			object item;
			bool wasRead;
			TypeConverter converter;

			list.Clear();

			foreach (object childNode in Childs)
			{
				subName = GetNodeName(childNode);
				if (subName.StartsWith("item", true, _culture) == false)
					continue;
				node = ExpandNode(childNode);
				item = null;
				if (itemType != null && IsBuiltInType(itemType))
				{
					converter = TypeDescriptor.GetConverter(itemType);
					item = converter.ConvertFrom(null, _culture, GetElementValue(null));
				}
				else
				{
					if (itemType != null)
						item = GetUninitializedObject(itemType, CreateObjectDelegate, MainAssembly);
					item = ReadObject(null, item, itemType, out wasRead);
				}
				if (item != null)
					list.Add(item);
				CollapseNode(node);
			}
		}

		/// <summary>
		/// GetIndexes supplies the attribute names that locate an item. With names {"row","col"},
		/// an item with row="2" col="5" gives indexes [2,5] and item (2,5) is loaded in place. If
		/// col is missing, found stays 1, so that child is skipped.
		/// </summary>
		private void ReadList(IListPersist list, Type itemType)
		{
			object nodeParent;
			string nodeName;
			int[] indexes;
			int count;
			int found;
			string[] propertyNames;
			string propertyName;
			object item;
			bool wasRead;
			string value;

			count = list.GetIndexes(out propertyNames);
			indexes = new int[count];

			foreach (object childNode in Childs)
			{
				nodeName = GetNodeName(childNode);
				if (String.Compare(nodeName, "item", true, _culture) != 0)
					continue;
				nodeParent = ExpandNode(childNode);
				found = 0;
				for (int i = 0; i < propertyNames.Length; i++)
				{
					propertyName = propertyNames[i];
					value = GetAttributeValue(propertyName);
					if (value == null)
						break;
					indexes[found++] = int.Parse(value, _culture);
				}
				if (found == count)
				{
					item = list.ItemFromIndex(indexes);
					ReadObject(null, item, itemType, out wasRead);
				}
				CollapseNode(nodeParent);
			}
		}

		#endregion

		public Array ReadArray(string propertyName, Array array,
			Type arrayType, Type itemType, out bool wasRead)
		{
			wasRead = true;
			if (propertyName != null)
			{
				if (OpenElement(propertyName) == false)
					return array;
			}
			if (arrayType == null)
				arrayType = GetElementType();
			array = ReadArrayFromList(array, arrayType, itemType);
			CloseElement(propertyName);
			return array;
		}

		#region ReadArray Helper Methods

		/// <summary>
		/// Every child is an element, whatever its name. Its index attribute places it, and a
		/// missing or non-numeric index becomes 0. All items are collected first, then the array is
		/// grown if needed and filled in child order, so a later duplicate index wins.
		/// </summary>
		private Array ReadArrayFromList(Array array, Type arrayType, Type itemType)
		{
			List<object> items = new List<object>();
			List<int> indexes = new List<int>();
			object node;
			int maxIndex = -1;
			int index;
			int i;
			object item;
			bool wasRead;
			TypeConverter converter;
			Array newArray;

			foreach (object childNode in Childs)
			{
				node = ExpandNode(childNode);
				try
				{
					// int.Parse throws ArgumentNullException when the attribute is absent, which
					// is why that exception is caught alongside FormatException.
					index = int.Parse(GetAttributeValue("index"), _culture);
				}
				catch (FormatException)
				{
					index = 0;
				}
				catch (ArgumentNullException)
				{
					index = 0;
				}

				if (index > maxIndex)
					maxIndex = index;

				indexes.Add(index);
				item = null;

				if (itemType != null && IsBuiltInType(itemType))
				{
					converter = TypeDescriptor.GetConverter(itemType);
					item = converter.ConvertFrom(null, _culture, GetElementValue(null));
				}
				else
				{
					// The existing element at this slot is passed as the reference, so with
					// KeepOldValues it is loaded in place.
					if (array != null && index < array.Length)
						item = array.GetValue(index);
					item = ReadObject(null, item, itemType, out wasRead);
				}

				items.Add(item);
				CollapseNode(node);
			}

			// Existing length 2 with indexes 0 and 4 gives maxIndex 4: a new length-5 array
			// receives the old two items, then slots 0 and 4 are overwritten, leaving slots 2 and
			// 3 at their default. With no children and no array, the new array has length 0.
			if (array == null || maxIndex >= array.Length)
			{
				newArray = Array.CreateInstance(arrayType.GetElementType(), maxIndex + 1);
				if (array != null)
					array.CopyTo(newArray, 0);
				array = newArray;
			}

			i = 0;
			foreach (object item2 in items)
				array.SetValue(item2, indexes[i++]);
			return array;
		}

		#endregion

		#endregion

		#region Element Navigation - Open/CloseElement

		/// <summary>
		/// The element must be both found and expandable. Each successful call must be paired with
		/// one CloseElement.
		/// </summary>
		public bool OpenElement(string name)
		{
			object node;
			ElementFrame frame;
			node = FindNode(name);
			if (node == null)
				return false;
			node = ExpandNode(node);
			if (node == null)
				return false;
			frame = new ElementFrame();
			frame.Node = node;
			_nodeStack.Push(frame);
			return true;
		}

		/// <summary>
		/// Pops in last-in, first-out order. Calling it with no open element makes Stack.Pop throw
		/// InvalidOperationException.
		/// </summary>
		public void CloseElement()
		{
			ElementFrame item;
			item = _nodeStack.Pop();
			if (item.AssemblyPushed)
				_assemblyStack.Pop();
			CollapseNode(item.Node);
		}

		/// <summary>
		/// Lets callers that skipped OpenElement because of a null name skip the close
		/// symmetrically.
		/// </summary>
		private void CloseElement(string name)
		{
			if (name != null)
				CloseElement();
		}

		#endregion

		/// <summary>
		/// A class rather than a struct, so that setting AssemblyPushed through _nodeStack.Peek()
		/// changes the frame stored on the stack.
		/// </summary>
		private sealed class ElementFrame
		{
			public object Node;
			public bool AssemblyPushed;
		}
	}
}
