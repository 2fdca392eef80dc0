/*
 * Reads a tree of named elements and attributes back into values, fonts, enums, collections,
 * arrays and IPersistable objects, with derived classes supplying the element access through the
 * abstract hooks. OpenElement pushes an entered element on m_ElementStack and CloseElement pops
 * it, so each Serialize overload reads from whatever element is innermost. SerializeObject
 * resolves a type from the "type" and "assembly" values, creates or reuses the object, fills
 * collections or arrays item by item, and then calls the object's own Serialize(false, this) so it
 * pulls its fields back through this same instance. Each finished object is appended to
 * m_References, which Start clears, so later Reference lookups work by index within one
 * transaction.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms {
	/// <summary>
	/// Base persistence class, inspired by IPersist.
	/// Persistence classes should derive from this class
	/// </summary>
	internal abstract class PersistenceBase2 : IPersistBase {
		
		#region privates
		/// <summary>
		/// Assembly used to resolve type names; swapped while an element names its own assembly and
		/// restored from m_AssemblyStack afterwards.
		/// </summary>
		private Assembly m_Assembly;
		/// <summary>
		/// Fixed to the context's assembly and handed to every object creation, regardless of the
		/// current m_Assembly.
		/// </summary>
		private Assembly m_CreationAssembly;
		private string m_Namespace;
		private Stack m_AssemblyStack;
		private PersFlags m_Flags;
		private int m_FileContents;
		private int m_FileVersion;
		private EventHandler m_CreateObjectDelegate;
		private DefaultPersister m_DefaultPersister;
		private CultureInfo m_Culture;
		/// <summary>
		/// Concatenated name prefix built up by NamePrefix objects and restored once each of them
		/// finishes.
		/// </summary>
		private string m_Name;
		private Stack m_ElementStack;
		/// <summary>
		/// Objects in the order their SerializeObject call finished, so nested children get lower
		/// indexes than their parent.
		/// </summary>
		private ArrayList m_References;
		#endregion
		#region protected overridable members

		//protected members That should be implemented by derived classes
		protected abstract string ReadAttribute(string name);
		/// <summary>
		/// The value returned here is what gets pushed and later passed to ExitElement; returning
		/// null makes OpenElement report failure without pushing.
		/// </summary>
		protected abstract object EnterElement(object name);
		protected abstract void ExitElement(object obj);
		protected abstract string GetElementName(object obj);
		protected abstract object ReadElement(string name);
		protected abstract void WriteObject(object obj);
		protected abstract string ReadValue(string saveName);
		protected abstract IEnumerable GetChildren();
		#endregion

		#region constructor
		/// <summary>
		/// Create a persistence object
		/// </summary>
		protected PersistenceBase2() : this(null, null) { }

		/// <summary>
		/// Create a persistence object giving the context object and culture to use for serialization
		/// </summary>
		/// <param name="context">the context object</param>
		/// <param name="culture">the culture</param>
		protected PersistenceBase2(object context, CultureInfo culture) {
			// m_Namespace stays null without a context, and concatenating null with a type name
			// yields the name itself, so short type names are then used unprefixed.
			m_Culture = culture ?? CultureInfo.CurrentCulture;
			if (context != null) {
				Type t = context.GetType();
				m_Namespace = t.Namespace;
				m_Namespace += ".";
				m_Assembly = t.Assembly;
				m_CreationAssembly = m_Assembly;
			}
			m_AssemblyStack = new Stack();
			// Reading is set by default, so a missing attribute leaves the caller's value
			// untouched instead of applying the default.
			m_Flags = PersFlags.Reading | PersFlags.OldFormat;
			m_ElementStack = new Stack();
			m_References = new ArrayList();
		}

		/// <summary>
		/// Called once, at the very beginning of the Serialize transactions
		/// </summary>
		/// <param name="obj">the object to serialize,</param>
		/// <param name="saveName">the persistence path,</param>
		/// <param name="flags">and some flags</param>
		public virtual bool Start(object obj, string saveName, PersFlags flags) {
			// Reference indexes restart at zero for each transaction.
			m_References.Clear();
			return true;
		}

		/// <summary>
		/// Called once, at the very end of the Serialize transactions
		/// </summary>
		public virtual void FlushStack() {
			// Stack enumeration runs from the innermost element outwards and does not pop, so the
			// stack keeps its contents.
			foreach (object o in m_ElementStack) {
				if (o != null) {
					WriteObject(o);
				}
			}
		}

		/// <summary>
		/// Dispose the object
		/// </summary>
		public void Dispose() {
			FlushStack();
			if (m_DefaultPersister != null) {
				m_DefaultPersister.Dispose();
			}
		}
		#endregion

		/// <summary>
		/// Retrieve the last opened name
		/// </summary>
		protected string CurrentElementName {
			get { return m_Name; }
		}

		#region original Interface implementation
		//IPersistBase
		//--Base type elements
		/// <inheritdoc/>
		public bool Serialize(string name, ref bool value, bool defaultValue) {
			// The result of ParseBool is ignored; any attribute that is present counts as found.
			string s = ReadAttribute(name);
			if (s != null) {
				ChartHelpers.ParseBool(s, out value);
				return true;
			}
			else {
				if ((m_Flags & PersFlags.Reading) != 0) {
					return false;
				}
				value = defaultValue;
				return true;
			}
		}

		bool IPersistBase.Serialize(string name, ref int value, int defaultValue) {
			string s = ReadAttribute(name);
			if (s != null) {
				// Parsing uses m_Culture and throws on text that is not a number in that culture,
				// rather than falling back to the default.
				value = int.Parse(s, m_Culture);
				return true;
			}
			else {
				if ((m_Flags & PersFlags.Reading) != 0) {
					return false;
				}
				value = defaultValue;
				return true;
			}
		}

		bool IPersistBase.Serialize(string name, ref short value, short defaultValue) {
			string s = ReadAttribute(name);
			if (s != null) {
				value = short.Parse(s, m_Culture);
				return true;
			}
			else {
				if ((m_Flags & PersFlags.Reading) != 0) {
					return false;
				}
				value = defaultValue;
				return true;
			}
		}

		bool IPersistBase.Serialize(string name, ref double value, double defaultValue) {
			string s = ReadAttribute(name);
			if (s != null) {
				value = double.Parse(s, m_Culture);
				return true;
			}
			else {
				if ((m_Flags & PersFlags.Reading) != 0) {
					return false;
				}
				value = defaultValue;
				return true;
			}
		}

		bool IPersistBase.Serialize(string name, ref float value, float defaultValue) {
			string s = ReadAttribute(name);
			if (s != null) {
				value = float.Parse(s, m_Culture);
				return true;
			}
			else {
				if ((m_Flags & PersFlags.Reading) != 0) {
					return false;
				}
				value = defaultValue;
				return true;
			}
		}

		/// <inheritdoc/>
		public bool Serialize(string name, ref string value) {
			string s = ReadAttribute(name);
			if (s != null) {
				value = s;
				return true;
			}
			else {
				if ((m_Flags & PersFlags.Reading) != 0) {
					return false;
				}
				value = null;
				return true;
			}
		}
		//--.Net standard Type
		bool IPersistBase.Serialize(string name, ref Color value) {
			string s = ReadAttribute(name);
			if (s != null) {
				value = ChartHelpers.ParseColor(s);
				return true;
			}
			else {
				if ((m_Flags & PersFlags.Reading) != 0) {
					return false;
				}
				value = Color.Empty;
				return true;
			}
		}

		bool IPersistBase.Serialize(string name, ref Point value) {
			string s = ReadAttribute(name);
			if (s != null) {
				value = ChartHelpers.ParsePoint(s);
				return true;
			}
			else {
				if ((m_Flags & PersFlags.Reading) != 0) {
					return false;
				}
				value = Point.Empty;
				return true;
			}
		}

		bool IPersistBase.Serialize(string name, ref Image value) {
			string s = null;
			// Text is only produced when the attribute exists, and the previous image is disposed
			// before the file at that path replaces it; the method returns false whether or not an
			// image was loaded.
			if (Serialize(name, ref s) && s != null)
			{
				if (value != null)
				{
					value.Dispose();
				}
				value = Image.FromFile(s);
			}
			return false;
		}

		bool IPersistBase.Serialize(string name, ref Font value) {
			if (OpenElement(name)) {
				string family;
				bool bold = false, strikeout = false, underline = false, italic = false;
				float size = 8;
				// A non-null font supplies the starting values, so attributes missing from the
				// element keep its settings while Reading is set.
				if (value != null) //writing
				{
					family = value.Name;
					size = value.Size;
					bold = value.Bold;
					italic = value.Italic;
					strikeout = value.Strikeout;
					underline = value.Underline;
				}
				else
					family = "Arial";
				Serialize("Name", ref family);
				// Without Reading, a missing Name attribute sets family to null, so Arial is
				// restored here.
				if (family == null)
					family = "Arial";
				((IPersistBase)this).Serialize("Size", ref size, 8f);
				Serialize("Bold", ref bold, false);
				Serialize("Italic", ref italic, false);
				Serialize("Underline", ref underline, false);
				Serialize("Strikeout", ref strikeout, false);
				FontStyle style = FontStyle.Regular;
				if (bold)
					style |= FontStyle.Bold;
				if (italic)
					style |= FontStyle.Italic;
				if (underline)
					style |= FontStyle.Underline;
				if (strikeout)
					style |= FontStyle.Strikeout;
				// A new Font is always created from the merged values, e.g. Name="Tahoma" with
				// only Bold="true" gives Tahoma at size 8 when no font was passed in.
				value = new Font(family, size, style, GraphicsUnit.Point);
				CloseElement();
				return true;
			}
			return false;
		}

		public Enum SerializeEnum(string name, Enum save, Enum defaultValue) {
			string value = ReadAttribute(name);
			if (value != null)
				return (Enum)Enum.Parse(save.GetType(), value, true);
			else {
				if ((m_Flags & PersFlags.Reading) != 0)
					return save;
				else
					return defaultValue;
			}
		}

		Enum IPersistBase.Serialize(string name, Enum save, Enum defaultValue) {
			return SerializeEnum(name, save, defaultValue);
		}

		//--Object
		public object Serialize(string name, object value, string type, ObjFlags flags) {
			return SerializeObject(name, value, type, flags);
		}

		//--Other
		PersFlags IPersistBase.Flags {
			get { return m_Flags; }
			set { m_Flags = value; }
		}

		int IPersistBase.FileContents {
			get { return m_FileContents; }
			set { m_FileContents = value; }
		}

		int IPersistBase.FileVersion {
			get { return m_FileVersion; }
			set { m_FileVersion = value; }
		}

		CultureInfo IPersistBase.Culture {
			get { return m_Culture; }
			set { m_Culture = value; }
		}

		/// <summary>
		/// Query if an element exists in the current scope.
		/// </summary>
		public bool CanSerialize(string name) {
			// Only attributes of the current element are checked, not child elements.
			return (ReadAttribute(name) != null);
		}

		EventHandler IPersistBase.CreateObjectDelegate {
			get { return m_CreateObjectDelegate; }
			set { m_CreateObjectDelegate = value; }
		}

		public bool OpenElement(string name) {
			object newobj;
			// Returns false when the child is absent or EnterElement refuses it; only a true
			// result must be matched by CloseElement.
			object nextobj = ReadElement(name);
			if (nextobj != null) {
				newobj = EnterElement(nextobj);
				if (newobj == null)
					return false;
				m_ElementStack.Push(newobj);
				return true;
			}
			return false;
		}

		public void CloseElement() {
			object obj = m_ElementStack.Pop();
			ExitElement(obj);
		}

		//This method returns an object.
		//Use the return value in your implementation.
		private object SerializeCollection(object obj, Type type, ObjFlags flags) {
			Type lItemType;
			// Only the PassToItems bits of the flags reach the individual items.
			ObjFlags lItemFlags = flags & ObjFlags.PassToItems;

			IListPersist lListObj = obj as IListPersist;
			if (lListObj != null) {  //has an indexer property
				string[] lIndexNames;
				// Index values are read back into the existing items instead of rebuilding the
				// list; for index names {"row","col"} an ITEM with row=2 and col=3 fills lIndex as
				// [2,3] and reads into ItemFromIndex([2,3]).
				int lIndexCount = lListObj.GetIndexes(out lIndexNames);
				int[] lIndex = new int[lIndexCount];
				foreach (object lItem in GetChildren()) {
					string lItemName = GetElementName(lItem);
					// Children are matched against ITEM ignoring case; other children are skipped.
					if (string.Compare(lItemName, "ITEM", true, m_Culture) == 0) {
						object lItemElement = EnterElement(lItem);
						int lCounter = 0;
						foreach (string lIndexName in lIndexNames) {
							string lValueText = ReadValue(lIndexName);
							if (lValueText == null)
								break;
							lIndex[lCounter++] = int.Parse(lValueText, m_Culture);
						}
						// A missing index value stops the loop early, so with two index names and
						// only row present lCounter is 1 and that item is skipped.
						if (lCounter == lIndexCount) {
							object lValueObj = lListObj.ItemFromIndex(lIndex);
							SerializeObject(null, lValueObj, null, lItemFlags);
						}
						ExitElement(lItemElement);
					}
				}
				return obj;
			}

			if (type == null)
				type = obj.GetType();
			// With NoItemType each item must name its own type, because lItemType stays null and
			// SerializeObject resolves the type from the element.
			if ((flags & ObjFlags.NoItemType) != 0)
				lItemType = null;
			else {
				PropertyInfo lItemIndexProperty = type.GetProperty("Item");
				// Without an Item property the collection is returned unchanged and is not
				// cleared.
				if (lItemIndexProperty == null)
					return obj;
				lItemType = lItemIndexProperty.PropertyType;
			}

			// The existing contents are discarded and rebuilt purely from the ITEM children.
			SerializationHelpers.ClearCollection(obj);
			foreach (object lItem in GetChildren()) {
				string lItemName = GetElementName(lItem);
				if (string.Compare(lItemName, "ITEM", true, m_Culture) == 0) {
					object lItemElement = EnterElement(lItem);
					object lItemObj = null;
					// Simple item types are converted from the element's own value text; others
					// are created and then read through SerializeObject with a null name, so they
					// stay in the ITEM element.
					if ((lItemType != null) && SerializationHelpers.IsSimpleType(lItemType)) {
						TypeConverter lTypeConverter = TypeDescriptor.GetConverter(lItemType);
						string lValueText = ReadAttribute(null);
						lItemObj = lTypeConverter.ConvertFrom(null, m_Culture, lValueText);
					} else {
						if (lItemType != null)
							lItemObj = SerializationHelpers.CreateSerializedObject(lItemType, m_CreateObjectDelegate, m_CreationAssembly);
						lItemObj = SerializeObject(null, lItemObj, null, lItemFlags);
					}
					// Null items, such as ones whose type could not be resolved, are not added.
					if (lItemObj != null)
						SerializationHelpers.AddToCollection(obj, lItemObj);
					ExitElement(lItemElement);
				}
			}
			return obj;
		}

		//This method returns an object.
		//Use the return value in your implementation.
		private object SerializeArray(object obj) {
			int lMaxIndex = -1;
			Array lArrObj = obj as Array;
			if (lArrObj == null)
				return obj;

			Type lArrType = lArrObj.GetType().GetElementType();
			ArrayList lItemList = new ArrayList();
			ArrayList lIndexList = new ArrayList();
			// Unlike collections, every child is taken as an array entry regardless of its name.
			foreach (object lItem in GetChildren()) {
				object lItemElement = EnterElement(lItem);
				int lIndex;
				try {
					// A missing index makes ReadValue return null and int.Parse throw
					// ArgumentNullException, so both missing and non-numeric indexes fall back to
					// 0; an index too large for int is not caught.
					lIndex = int.Parse(ReadValue("index"), m_Culture);
				} catch (FormatException) {
					lIndex = 0;
				} catch (ArgumentNullException) {
					lIndex = 0;
				}
				if (lIndex > lMaxIndex)
					lMaxIndex = lIndex;
				lIndexList.Add(lIndex);

				object lItemObj = null;
				if (SerializationHelpers.IsSimpleType(lArrType)) {
					TypeConverter lTypeConverter = TypeDescriptor.GetConverter(lArrType);
					string lValueText = ReadAttribute(null);
					lItemObj = lTypeConverter.ConvertFrom(null, m_Culture, lValueText);
				} else {
					// Existing elements inside the current bounds are reused and read in place;
					// missing ones are created first.
					if (lIndex < lArrObj.Length)
						lItemObj = lArrObj.GetValue(lIndex);
					if (lItemObj == null)
						lItemObj = SerializationHelpers.CreateSerializedObject(lArrType, m_CreateObjectDelegate, m_CreationAssembly);
					// SameElement keeps SerializeObject from opening another element, since the
					// item element is already entered.
					lItemObj = SerializeObject(null, lItemObj, null, ObjFlags.SameElement);
				}
				lItemList.Add(lItemObj);
				ExitElement(lItemElement);
			}

			// The array grows to the largest index; for example, a length-2 array with items at
			// indexes 0 and 4 becomes length 5, keeps its old value at 1 and leaves 2 and 3 at
			// their defaults.
			if (lMaxIndex >= lArrObj.Length) {
				Array lTempArray = Array.CreateInstance(lArrType, lMaxIndex + 1);
				lArrObj.CopyTo(lTempArray, 0);
				lArrObj = lTempArray;
				obj = lArrObj;
			}

			int i = 0;
			foreach (object lObj in lItemList) {
				// Values are stored in read order, so a repeated index keeps the last one read.
				lArrObj.SetValue(lObj, (int)lIndexList[i]);
				i++;
			}
			return obj;
		}

		private object SerializeObject(string name, object obj, string type, ObjFlags flags) {
			Type lType = null;
			bool lOpenedElement = false, lPushedAssembly = false;
			IPersistable lPersistObj;

			//Objects already read are referenced by their index
			if ((flags & ObjFlags.Reference) != 0) {
				string lRefText = ReadAttribute(name);
				int lRefIndex = 0;
				if (!int.TryParse(lRefText, out lRefIndex) || (lRefIndex >= m_References.Count))
					return obj;
				return m_References[lRefIndex];
			}

			if ((flags & (ObjFlags.NamePrefix | ObjFlags.SameElement)) == 0) {
				//Load a element
				if ((name != null) && !OpenElement(name)) {
					//A missing element restores the default values of the object
					if ((obj != null) && ((m_Flags & PersFlags.Reading) == 0)) {
						lPersistObj = obj as IPersistable;
						if (lPersistObj != null) {
							// The default persister is created once, reused for later missing
							// elements and disposed in Dispose.
							if (m_DefaultPersister == null)
								m_DefaultPersister = new DefaultPersister(default(PersFlags));
							lPersistObj.Serialize(false, m_DefaultPersister);
						}
					}
					// The missing-element case still takes a reference slot, keeping the indexes
					// aligned with the order in which objects were handled.
					m_References.Add(obj);
					return obj;
				}
				lOpenedElement = (name != null);
			}

			//Has element a type?
			if (type != null)
				type = m_Namespace + type;
			else {
				type = ReadValue("type");
				string lAssemblyName = ReadValue("assembly");
				if ((type != null) && (lAssemblyName != null)) {
					// The current assembly is saved so nested objects from another assembly do not
					// change the lookup for the rest of the parent.
					m_AssemblyStack.Push(m_Assembly);
					m_Assembly = SerializationHelpers.LoadAssemblyByName(lAssemblyName, (m_Flags & PersFlags.SearchAssembly) != 0);
					lPushedAssembly = true;
					//If the object is a derived instance, we need to retrieve the actual type
					if ((obj != null) && (obj.GetType().FullName != type))
						obj = null;
				}
			}

			bool lHasObject = false;
			// With Reading set an existing object is filled in place; otherwise a new one is
			// created from the resolved type, replacing any object passed in.
			if ((obj != null) && ((m_Flags & PersFlags.Reading) != 0))
				lHasObject = true;
			else if ((type != null) || (obj != null)) {
				lType = SerializationHelpers.ResolveType(m_Assembly, type);
				if (lType != null) {
					obj = SerializationHelpers.CreateSerializedObject(lType, m_CreateObjectDelegate, m_CreationAssembly);
					lHasObject = (obj != null);
				}
			}

			if (lHasObject) {
				if ((flags & ObjFlags.Collection) != 0)
					obj = SerializeCollection(obj, lType, flags);
				else if ((flags & ObjFlags.Array) != 0)
					obj = SerializeArray(obj);

				//If the object is persistable
				lPersistObj = obj as IPersistable;
				if (lPersistObj != null) {
					string lOldName = null;
					// NamePrefix appends this name to the current prefix; for example, "Axis"
					// followed by "X" gives "AxisX" while the object reads its fields, and the old
					// prefix returns afterwards.
					if ((flags & ObjFlags.NamePrefix) != 0) {
						lOldName = m_Name;
						if (lOldName == null)
							m_Name = name;
						else
							m_Name += name;
					}
					lPersistObj.Serialize(false, this);
					if ((flags & ObjFlags.NamePrefix) != 0)
						m_Name = lOldName;
				}
			}

			// Cleanup runs in the reverse order of setup, so nested calls leave the element and
			// assembly stacks as they found them.
			if (lOpenedElement)
				CloseElement();
			if (lPushedAssembly)
				m_Assembly = (Assembly)m_AssemblyStack.Pop();
			m_References.Add(obj);
			return obj;
		}
		#endregion
	}
}
