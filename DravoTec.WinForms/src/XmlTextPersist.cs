/*
 * Writes an object graph as indented UTF-8 XML, driven by IPersistBase calls from objects that
 * serialize themselves. Opening tags wait in a StringBuilder and reach the writer only when a
 * value is written beneath them, so an element that stays empty can be cut back out of the buffer.
 * ElementStack keeps each open tag's name and exact text for EndElement. Start must run first to
 * write the root, and Dispose closes the root and flushes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.IO;
using System.Reflection;
using System.Security;
using System.Drawing;
using System.Globalization;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	sealed class XmlTextPersist : IPersistBase
	{
		private sealed class ElementStack
		{
			private Stack items;

			public ElementStack()
			{
				this.items = new Stack();
			}

			public void Push(ElementRecord record)
			{
				this.items.Push(record);
			}

			public ElementRecord Pop()
			{
				return (ElementRecord)this.items.Pop();
			}

			public void Clear()
			{
				this.items.Clear();
			}
		}

		private sealed class ElementRecord
		{
			public string name;
			public string text;

			public ElementRecord(string name, string text)
			{
				this.name = name;
				this.text = text;
			}
		}

		TextWriter writer;
		PersFlags flags;
		int fileContents;
		int fileVersion;
		/// <summary>
		/// Name prefix for values of an object serialized with ObjFlags.Flatten; null when no
		/// flattening is active.
		/// </summary>
		string prefix;
		StringBuilder buffer;
		int indent;
		CultureInfo culture;
		string rootName;
		ElementStack elements;

		public XmlTextPersist(Stream stream, CultureInfo culture, PersFlags flags)
		{
			writer = new StreamWriter(stream, System.Text.Encoding.UTF8);
			this.flags = PersFlags.Literals | flags;

			buffer = new StringBuilder(256);
			
			this.culture = culture == null ? CultureInfo.CurrentCulture : culture;
			elements = new ElementStack();
		}

		/// <summary>
		/// Writes the XML declaration and root tag, clears the open-element stack and raises indent
		/// one level; obj and flags are not used, and it always returns true.
		/// </summary>
		public bool Start(object obj, string name, PersFlags flags)
		{
			rootName = name;
			writer.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
			writer.WriteLine("<{0}>", rootName);
			++indent;
            elements.Clear();
			return true;
		}

		private void WriteIndented(string format, params object[] args)
		{
            var sb = new StringBuilder();
            sb.Append('\t', indent);
            writer.Write(sb);
			writer.WriteLine(format, args);
		}

		/// <summary>
		/// Skips null values and values equal to their default, so defaults never appear; otherwise
		/// it flushes pending opening tags first so the value lands inside them. With a name it
		/// writes an uppercased tag after the flatten prefix, e.g. prefix BORDER and name Width
		/// give &lt;BORDERWIDTH&gt;; without one it writes bare escaped text.
		/// </summary>
		private bool WriteValue(string name, object value, object defaultValue)
		{
			if(value == null) return false;
			if(value.Equals(defaultValue)) return false;

			FlushBuffer();

			if(name == null)
				WriteIndented("{0}", SecurityElement.Escape(value.ToString()));
			else
				WriteIndented("<{2}{0}>{1}</{2}{0}>", name.ToUpper(culture), SecurityElement.Escape(value.ToString()), prefix);

			return true;
		}

		private void FlushBuffer()
		{
			if(buffer.Length > 0)
			{
				writer.Write(buffer);
				buffer.Length = 0;
			}
		}

		public bool Serialize(string name, ref bool value, bool defaultValue)
		{
			return WriteValue(name, value, defaultValue);
		}

		bool IPersistBase.Serialize(string name, ref int value, int defaultValue)
		{
			return WriteValue(name, value, defaultValue);
		}

		bool IPersistBase.Serialize(string name, ref short value, short defaultValue)
		{
			return WriteValue(name, value, defaultValue);
		}

		bool IPersistBase.Serialize(string name, ref double value, double defaultValue)
		{
			return WriteValue(name, value, defaultValue);
		}

		bool IPersistBase.Serialize(string name, ref float value, float defaultValue)
		{
			return WriteValue(name, value, defaultValue);
		}

		public bool Serialize(string name, ref string value)
		{
			return WriteValue(name, value, null);
		}

		/// <summary>
		/// Named colours are written by name; others as # plus their ARGB hex name, such as
		/// #ff102030.
		/// </summary>
		bool IPersistBase.Serialize(string name, ref Color value)
		{
			if(value.IsEmpty) return false;
			if(value.IsNamedColor)
				return WriteValue(name, value.Name, (object)null);
			else
				return WriteValue(name, "#" + value.Name, (object)null);
		}


		bool IPersistBase.Serialize(string name, ref Point value)
		{
			return ! value.IsEmpty && WriteValue(name, value.ToString(), (object) null);
		}

		bool IPersistBase.Serialize(string name, ref Image value)
		{
			return false;
		}

		/// <summary>
		/// Buffers the uppercased opening tag one level deeper, then writes each property that
		/// differs from its default (Arial, size 8, no styles). If nothing was written, the buffer
		/// still holds the tag and is cut back to its earlier length, so the font leaves no trace;
		/// otherwise those writes flushed the buffer and a closing tag follows.
		/// </summary>
		bool IPersistBase.Serialize(string name, ref Font value)
		{
			if(value == null)
				return false;

			int pos = buffer.Length;
			buffer.Append('\t', indent++);
			name = name.ToUpper(culture);
			buffer.Append(string.Format(culture, "<{0}>\r\n", name));

		    string Name = value.Name;
			float Size = value.Size;
			bool Bold = value.Bold;
			bool Italic = value.Italic;
			bool Underline = value.Underline;
			bool Strikeout = value.Strikeout;
			WriteValue("Name", Name, "Arial");
			WriteValue("Size", (double) Size, 8.0);
			WriteValue("Bold", Bold, false);
			WriteValue("Italic", Italic, false);
			WriteValue("Underline", Underline, false);
			WriteValue("Strikeout", Strikeout, false);

			--indent;

			if(buffer.Length != 0)
				buffer.Length = pos;
			else
				WriteIndented("</{0}>", name);

			return true;
		}


		public Enum SerializeEnum(string name, Enum value, Enum defaultValue)
		{
			WriteValue(name, value, defaultValue);
			return value;
		}

		Enum IPersistBase.Serialize(string name, Enum value, Enum defaultValue)
		{
			return this.SerializeEnum(name, value, defaultValue);
		}

		public object Serialize(string name, object value, string typeName, ObjFlags objFlags)
		{
			return SerializeObject(name, value, typeName, null, objFlags);
		}

		PersFlags IPersistBase.Flags
		{
			get{return flags;}
			set{flags = value;}
		}

		int IPersistBase.FileContents
		{
			get{return fileContents;}
			set{fileContents = value;}
		}

		int IPersistBase.FileVersion
		{
			get{return fileVersion;}
			set{fileVersion = value;}
		}

		CultureInfo IPersistBase.Culture
		{
			get
			{
				return culture;
			}
			set
			{
				culture = value;
			}
		}
		
		/// <summary>
		/// Closes the root written by Start and flushes; neither the writer nor the stream is
		/// closed here.
		/// </summary>
		public void Dispose()
		{
			--indent;
			writer.WriteLine("</{0}>", rootName);
			writer.Flush();
		}

		public bool CanSerialize(string name)
		{
			return true;
		}

		EventHandler IPersistBase.CreateObjectDelegate
		{
			get {
				return null;
			}
			set {
			}
		}

		public bool OpenElement(string name)
		{
			return OpenElement(name, string.Empty);
		}

		/// <summary>
		/// Appends the tag with its tabs to the buffer and pushes the exact tag text, which
		/// EndElement needs to cut it back out.
		/// </summary>
		private bool OpenElement(string name, string attributes)
		{
			if(attributes == null)
				attributes = string.Empty;
			name = name.ToUpper();
			buffer.Append('\t', indent++);
			string str = string.Format(culture, "<{0}{1}>\r\n", name, attributes);
			buffer.Append(str);
			elements.Push(new ElementRecord(name, str));
			return true;
		}

		public void CloseElement()
		{
			EndElement(true);
		}

		/// <summary>
		/// A non-empty buffer means nothing was written since this tag opened. With removeIfEmpty
		/// the tag and its tabs are truncated: at indent 1, &lt;ITEM&gt;\r\n is 8 characters plus 1
		/// tab, so 9 are removed. Otherwise '/' goes before the trailing &gt;\r\n, making e.g.
		/// &lt;ITEM index="0"/&gt;, which is flushed. An empty buffer means content was written, so
		/// a real closing tag follows.
		/// </summary>
		private bool EndElement(bool removeIfEmpty)
		{
			ElementRecord record = elements.Pop();
			--indent;
			if(buffer.Length != 0)
			{
				if(removeIfEmpty)
				{
					buffer.Length -= record.text.Length + indent;
					return false;
				}
				else
				{
					buffer.Insert(buffer.Length - 3, '/');
					FlushBuffer();
				}
			}
			else
			{
				WriteIndented("</{0}>", record.name);
			}

			return true;
		}

		/// <summary>
		/// Returns value unchanged, or null for a null value without writing anything.
		/// </summary>
		private object SerializeObject(string name, object value, string typeName, string attributes, ObjFlags objFlags)
		{
			if(value == null) return null;

			bool opened = false;

			if(name != null)
				name = name.ToUpper(culture);

			if(name != null && (objFlags & (ObjFlags.Flatten | ObjFlags.NoElement)) == 0)
			{
				string attribs = attributes != null ? attributes : string.Empty;

				// A caller-supplied typeName suppresses the type attribute; the assembly name is
				// added only for Polymorphic objects whose type lives outside this assembly.
				if(typeName == null && (objFlags & ObjFlags.NoType) == 0)
				{
					Type type = value.GetType();
					typeName = type.ToString();
					Assembly assembly = type.Assembly;

					if((objFlags & ObjFlags.Polymorphic) != 0 && (object) assembly != GetType().Assembly)
						attribs += string.Format(culture, " type=\"{0}\" assembly=\"{1}\"", typeName, GetAssemblyName(assembly));
					else
						attribs += string.Format(culture, " type=\"{0}\"", typeName);
				}

				OpenElement(name, attribs);
				opened = true;
			}

			IPersistable ipersistable = value as IPersistable;
			if (ipersistable != null)
			{
				string savedPrefix = null;
				// Flatten writes members straight into the parent with this name as a prefix, e.g.
				// BORDER then WIDTH gives BORDERWIDTH, and the earlier prefix is restored
				// afterwards.
				if((objFlags & ObjFlags.Flatten) != 0)
				{
					savedPrefix = prefix;
					if(prefix == null)
						prefix = name;
					else
						prefix += name;
				}

				ipersistable.Serialize(true, this);

				if((objFlags & ObjFlags.Flatten) != 0)
					prefix = savedPrefix;
			}

			if((objFlags & (ObjFlags.Recurse | ObjFlags.Indexed)) != 0)
				SerializeItems(value, objFlags);

			// Empty elements are dropped only when not Polymorphic and the caller passed no
			// attributes; items carrying index attributes stay as self-closing tags.
			if(opened)
				EndElement((objFlags & ObjFlags.Polymorphic) == 0 && string.IsNullOrEmpty(attributes));

			return value;
		}

		/// <summary>
		/// Items become ITEM elements without a type attribute unless ItemTypes is set; null items
		/// write nothing but still advance the index.
		/// </summary>
		private void SerializeItems(object value, ObjFlags objFlags)
		{
			var enumeration = value as System.Collections.IEnumerable;
			IListPersist lp = value as IListPersist;

			ObjFlags itemFlags = 0;
			if((objFlags & ObjFlags.ItemTypes) == 0)
				itemFlags = ObjFlags.NoType;

			if(enumeration == null)
				return;

			string[] indexes = null;
			int numIndexes = 0;
			// Index attribute names come from GetIndexes, and each item's index values and the
			// object to write come from EnumeratedItemToIndex; when no int values come back, the
			// running position fills every index name.
			if(lp != null)
				numIndexes = lp.GetIndexes(out indexes);

			int index = 0;

			foreach(object item in enumeration)
			{
				if(item == null)
				{
					++index;
					continue;
				}

				object id = item;
				Type type = item.GetType();
				StringBuilder attribs = new StringBuilder();

				if(lp != null)
				{
					int[] indexesInt;

					lp.EnumeratedItemToIndex(item, out indexesInt, out id);

					for(int i = 0; i < numIndexes; ++i)
					{
						int indexInt = indexesInt != null ? indexesInt[i] : index;
						attribs.Append(string.Format(culture, " {0}=\"{1}\"", indexes[i], indexInt));
					}
					
					SerializeObject("ITEM", id, null, attribs.ToString(), itemFlags);
				}
				else
				{
					if((objFlags & ObjFlags.Indexed) != 0)
						attribs.Append(string.Format(culture, " index=\"{0}\"", index));

					// Simple types are converted to text with their TypeConverter under this
					// writer's culture and written inside an ITEM that is kept even when empty.
					if(SerializationHelpers.IsSimpleType(type))
					{
						TypeConverter converter = TypeDescriptor.GetConverter(type);
						OpenElement("ITEM", attribs.ToString());
						WriteValue(null, converter.ConvertTo(null, culture, id, typeof(string)), null);
						EndElement(false);
					}
					else
						SerializeObject("ITEM", id, null, attribs.ToString(), itemFlags);
				}

				++index;
			}
		}

		private string GetAssemblyName(Assembly assembly)
		{
			return SerializationHelpers.GetAssemblyShortName(assembly, ! ((flags & PersFlags.AssemblyVersions) == 0));
		}
	}
}
