/*
 * Serializes values into a binary stream through one BinaryWriter; the primitive overloads ignore
 * the property name, so values are told apart only by their order. Objects, types and assemblies
 * draw ids from one shared ObjectIDGenerator, so the first sighting of each is written in full and
 * a repeat is written as its id alone. Composite values go from the public WriteObject,
 * WriteCollection and WriteArray through the private WriteObject overloads, which write the id and
 * report whether a body must follow, then into the item loops and WriteValueType. Start writes the
 * stream header, and Dispose only flushes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;

namespace SysaVo.WebForms.Internal
{
	/// <summary>
	/// Id state lives as long as the instance, so an object already written through this instance
	/// is written again only as its id.
	/// </summary>
	[CLSCompliant(false)]
	public sealed class PersistBinaryWrite: PersistBinaryBase, IPersistWriter, IPersistBase, IDisposable
	{
		private BinaryWriter writer;
		/// <summary>
		/// Assigns ids by reference identity, and the same generator serves objects, types and
		/// assemblies, so their ids are distinct within one stream.
		/// </summary>
		private ObjectIDGenerator idGenerator;

		public PersistBinaryWrite(Stream stream): this(new BinaryWriter(stream))
		{}
		/// <summary>
		/// The writer is used as given, and Dispose does not close it.
		/// </summary>
		public PersistBinaryWrite(BinaryWriter writer)
		{
			this.writer = writer;
			idGenerator = new ObjectIDGenerator();
		}

		#region IPersistWriter Members

		public void Write(string propertyName, bool b)
		{
			writer.Write(b);
		}

		public void Write(string propertyName, byte n)
		{
			writer.Write(n);
		}

		public void Write(string propertyName, short n)
		{
			writer.Write(n);
		}

		public void Write(string propertyName, ushort n)
		{
			writer.Write(n);
		}

		public void Write(string propertyName, int n)
		{
			writer.Write(n);
		}

		public void Write(string propertyName, uint n)
		{
			writer.Write(n);
		}

		public void Write(string propertyName, long n)
		{
			writer.Write(n);
		}

		public void Write(string propertyName, ulong n)
		{
			writer.Write(n);
		}

		public void Write(string propertyName, double d)
		{
			writer.Write(d);
		}

		public void Write(string propertyName, float f)
		{
			writer.Write(f);
		}

		public void Write(string propertyName, string s)
		{
			// A flag byte, 1 then the length-prefixed string, or 0 alone for null; an empty string
			// takes two bytes, flag 1 and length 0.
			byte hasValue = 0;

			if (s != null)
			{
				hasValue = 1;
			}

			writer.Write(hasValue);

			if (s != null)
			{
				writer.Write(s);
			}
		}

		public void Write(string propertyName, Type type)
		{
			WriteType(type);
		}

		/// <summary>
		/// Writes the id of value and, only on its first sighting, the runtime type when no
		/// declared type is given, then lets an IPersistable write its members. Returns false for
		/// null or a repeat, which callers use to skip the body.
		/// </summary>
		private bool WriteObject(object value, Type type)
		{
			IPersistable persist;

			if (!WriteObject(value))
				return false;

			if (type == null)
			{
				WriteType(value.GetType());
			}

			persist = value as IPersistable;
			if (persist != null)
			{
				// Save re-enters this writer, so nested objects share the same id space.
				persist.Save(this);
			}

			return true;
		}

		/// <summary>
		/// Null becomes NullKey; otherwise the 8-byte id is written and the result tells whether
		/// this is the first sighting.
		/// </summary>
		private bool WriteObject(object value)
		{
			if (value == null)
			{
				writer.Write(NullKey);
				return false;
			}

			bool firstTime;
			long id = idGenerator.GetId(value, out firstTime);
			writer.Write(id);
			return firstTime;
		}

		/// <summary>
		/// Returns false only for a type already written, which goes out as its id alone; null and
		/// first sightings return true.
		/// </summary>
		private bool WriteType(Type type)
		{
			Assembly assembly;
			bool firstTime;
			long id;
			string nameSpace, name;

			if (type == null)
			{
				writer.Write(NullKey);
				return true;
			}

			id = idGenerator.GetId(type, out firstTime);
			writer.Write(id);

			if (!firstTime)
				return false;

			assembly = type.Assembly;
			// The assembly is recorded once per stream as well; the main assembly is written as an
			// empty string because Start already writes MainAssemblyName in the header.
			id = idGenerator.GetId(assembly, out firstTime);
			writer.Write(id);

			if (firstTime)
			{
				if (assembly != MainAssembly)
				{
					writer.Write(assembly.GetName().Name);
				}
				else
				{
					writer.Write(string.Empty);
				}
			}

			nameSpace = type.Namespace;
			// Strips the namespace and its dot from FullName: for A.B.Outer+Inner in namespace
			// A.B, Outer+Inner is written.
			name = type.FullName.Substring(nameSpace.Length + 1);
			// These strings go straight to the writer with no flag byte.
			writer.Write(nameSpace);
			writer.Write(name);

			return true;
		}

		/// <summary>
		/// Nine bytes: the Kind byte then the 8-byte tick count, so the kind is kept along with the
		/// ticks.
		/// </summary>
		public void Write(string propertyName, DateTime value)
		{
			writer.Write((byte)value.Kind);
			writer.Write(value.Ticks);
		}

		/// <summary>
		/// The name uses the flagged string form; the invariant culture has an empty, non-null
		/// name, so its number-format fields are written too.
		/// </summary>
		public void Write(string propertyName, CultureInfo culture)
		{
			string cultureName = (culture != null) ? culture.Name : null;

			Write(propertyName, cultureName);

			if (cultureName != null)
			{
				Write(propertyName, culture.NumberFormat.NumberGroupSeparator);
				Write(propertyName, culture.NumberFormat.NumberNegativePattern);
				Write(propertyName, culture.NumberFormat.CurrencySymbol);
				Write(propertyName, culture.NumberFormat.CurrencyNegativePattern);
			}
		}

		public void Write(string propertyName, Color color)
		{
			// A 2-byte tag: -2 for empty, the KnownColor value for system colors, or -1 then A, R,
			// G, B, so an ARGB color takes 6 bytes. Named colors such as Color.Red are not system
			// colors and take the ARGB path.
			if (color.IsEmpty)
			{
				writer.Write((short)-2);
			}
			else if (color.IsSystemColor)
			{
				writer.Write((short)color.ToKnownColor());
			}
			else
			{
				writer.Write((short)-1);
				writer.Write(color.A);
				writer.Write(color.R);
				writer.Write(color.G);
				writer.Write(color.B);
			}
		}

		/// <summary>
		/// A null or repeated font is its id only; otherwise the id is followed by the int 1, the
		/// flagged name, the size in points as a float and the style as an 8-byte value.
		/// </summary>
		public void Write(string propertyName, Font font)
		{
			if (!WriteObject(font))
				return;

			Write(propertyName, (int)1);
			Write(propertyName, font.Name);
			Write(propertyName, font.SizeInPoints);
			WriteEnum(propertyName, (uint)font.Style, typeof(FontStyle));
		}

		public void Write(string propertyName, Image image)
		{
			MemoryStream stream;

			// A null image is just a zero length.
			if (image == null)
			{
				writer.Write(0);
				return;
			}

			stream = new MemoryStream();

			try
			{
				image.Save(stream, image.RawFormat);
			}
			catch (ArgumentException)
			{
				image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
			}
			
			{
				// Length first, then the encoded bytes.
				byte[] buffer = stream.ToArray();
				writer.Write(buffer.Length);
				writer.Write(buffer);
			}
		}

		/// <summary>
		/// Always 8 bytes whatever the enum's underlying size; the enum type is not written.
		/// </summary>
		public void WriteEnum(string propertyName, ulong n, Type enumType)
		{
			writer.Write(n);
		}

		/// <summary>
		/// The body goes out only on the first sighting of obj.
		/// </summary>
		public void WriteObject(string propertyName, object obj, Type type)
		{
			OpenElement(propertyName);
			WriteObject(obj, type);
			CloseElement();
		}

		public void WriteCollection(string propertyName, ICollection collection,
			Type collectionType, Type itemType)
		{
			OpenElement(propertyName);

			// Items follow only when the collection is new; a null or repeated collection is just
			// its id.
			if (WriteObject(collection, collectionType))
				WriteCollection(collection, collectionType, itemType);

			CloseElement();
		}

		public void WriteArray(string propertyName, Array array,
			Type arrayType, Type itemType)
		{
			OpenElement(propertyName);

			// A null array writes only this false flag, with no NullKey; otherwise the id follows
			// and the items only on a first sighting.
			writer.Write(array != null);

			if ((array != null) && WriteObject(array, arrayType))
				WriteArray(array, itemType);

			CloseElement();
		}

		#endregion

		/// <summary>
		/// Header order: signature characters with no length prefix, ushort version 0, int flags 0,
		/// then Start(mainObject), then the main assembly name and namespace as plain strings.
		/// Always returns true.
		/// </summary>
		public bool Start(object mainObject, string signature)
		{
			ushort version = 0;
			int flags = 0;

			writer.Write(signature.ToCharArray());
			writer.Write(version);
			writer.Write(flags);

			Start(mainObject);

			writer.Write(MainAssemblyName);
			writer.Write(MainNamespace);

			return true;
		}

		/// <summary>
		/// Flushes only; the writer and its stream stay open.
		/// </summary>
		public void Dispose()
		{
			writer.Flush();
		}

		/// <summary>
		/// Bytes written through this writer land between this class's own output, so they must be
		/// read back at the same point.
		/// </summary>
		public BinaryWriter Writer
		{
			get
			{
				return writer;
			}
		}

		/// <summary>
		/// Writes the count, then each item, each preceded by its index array when the source is an
		/// IListPersist. Example: items mapped to indexes [3] and none write 2, then 1, 3, item,
		/// then 0, item.
		/// </summary>
		private void WriteCollection(ICollection source, Type collectionType, Type itemType)
		{
			TypeCode typeCode;
			object sourceItem, serializedItem;

			IListPersist persist = source as IListPersist;

			writer.Write(source.Count);

			// Get the item type code
			typeCode = (itemType == null) ? TypeCode.Object : Type.GetTypeCode(itemType);

			// A non-generic enumerator may still implement IDisposable, so it is disposed even
			// when an item write throws.
			IEnumerator sourceEnumerator = source.GetEnumerator();
			try
			{
				while (sourceEnumerator.MoveNext())
				{
					sourceItem = sourceEnumerator.Current;
					serializedItem = sourceItem;

					// Item needs translation
					if (persist != null)
					{
						int[] indexes;

						// Translate sourceItem to serializedItem and/or indexes.
						persist.EnumeratedItemToIndex(sourceItem, out indexes, out serializedItem);

						// Serialize indexes. No indexes are written as an empty array and the item
						// still follows, so each counted entry holds the index array and the item
						// that the reader takes for it.
						WriteArray(indexes ?? new int[0], typeof(int));
					}

					// Serialize sourceItem or serializedItem
					WriteValueType(serializedItem, itemType, typeCode);
				}
			}
			finally
			{
				IDisposable disposableObject = sourceEnumerator as System.IDisposable;
				if (disposableObject != null)
				{
					disposableObject.Dispose();
				}
			}
		}

		/// <summary>
		/// Write array items sequentially, no type checking performed.
		/// </summary>
		private void WriteArray(Array array, Type arrayType)
		{
			// Writes the first-dimension length, then the items. Known primitive element types go
			// out raw with no per-item tag: int[] {5, 7} becomes 2, 5, 7 in 12 bytes.
			int length;
			TypeCode typeCode = Type.GetTypeCode(arrayType);
			char[] charArray; int charOffset;
			sbyte[] sbyteArray; int sbyteOffset;
			byte[] byteArray; int byteOffset;
			short[] shortArray; int shortOffset;
			ushort[] ushortArray; int ushortOffset;
			int[] intArray; int intOffset;
			uint[] uintArray; int uintOffset;
			long[] longArray; int longOffset;
			ulong[] ulongArray; int ulongOffset;
			float[] floatArray; int floatOffset;
			double[] doubleArray; int doubleOffset;
			decimal[] decimalArray; int decimalOffset;
			DateTime[] dateTimeArray; int dateTimeOffset;
			bool[] booleanArray; int booleanOffset;
			string[] stringArray; int stringOffset;

			length = array.GetLength(0);
			writer.Write(length);

			// With no element type each item goes through WriteValueType untyped, so each carries
			// its own type-code byte.
			if (arrayType == null)
			{
				IEnumerator untypedEnumerator = array.GetEnumerator();
				try
				{
					while (untypedEnumerator.MoveNext())
					{
						object current = untypedEnumerator.Current;
						WriteValueType(current, null, TypeCode.Object);
					}
				}
				finally
				{
					IDisposable disposableObject = untypedEnumerator as IDisposable;
					if (disposableObject != null)
					{
						disposableObject.Dispose();
					}
				}
				return;
			}

			switch (typeCode)
			{
				// DBNull elements have no payload, so only the length is written.
				case TypeCode.DBNull:
					return;

				case TypeCode.Boolean:
					booleanArray = (bool[])array;
					for (booleanOffset = 0; booleanOffset < length; booleanOffset++)
					{
						writer.Write(booleanArray[booleanOffset]);
					}
					return;

				case TypeCode.Char:
					charArray = (char[])array;
					for (charOffset = 0; charOffset < length; charOffset++)
					{
						writer.Write(charArray[charOffset]);
					}
					return;

				case TypeCode.SByte:
					sbyteArray = (sbyte[])array;
					for (sbyteOffset = 0; sbyteOffset < length; sbyteOffset++)
					{
						writer.Write(sbyteArray[sbyteOffset]);
					}
					return;

				case TypeCode.Byte:
					byteArray = (byte[])array;
					for (byteOffset = 0; byteOffset < length; byteOffset++)
					{
						writer.Write(byteArray[byteOffset]);
					}
					return;

				case TypeCode.Int16:
					shortArray = (short[])array;
					for (shortOffset = 0; shortOffset < length; shortOffset++)
					{
						writer.Write(shortArray[shortOffset]);
					}
					return;

				case TypeCode.UInt16:
					ushortArray = (ushort[])array;
					for (ushortOffset = 0; ushortOffset < length; ushortOffset++)
					{
						writer.Write(ushortArray[ushortOffset]);
					}
					return;

				case TypeCode.Int32:
					intArray = (int[])array;
					for (intOffset = 0; intOffset < length; intOffset++)
					{
						writer.Write(intArray[intOffset]);
					}
					return;

				case TypeCode.UInt32:
					uintArray = (uint[])array;
					for (uintOffset = 0; uintOffset < length; uintOffset++)
					{
						writer.Write(uintArray[uintOffset]);
					}
					return;

				case TypeCode.Int64:
					longArray = (long[])array;
					for (longOffset = 0; longOffset < length; longOffset++)
					{
						writer.Write(longArray[longOffset]);
					}
					return;

				case TypeCode.UInt64:
					ulongArray = (ulong[])array;
					for (ulongOffset = 0; ulongOffset < length; ulongOffset++)
					{
						writer.Write(ulongArray[ulongOffset]);
					}
					return;

				case TypeCode.Single:
					floatArray = (float[])array;
					for (floatOffset = 0; floatOffset < length; floatOffset++)
					{
						writer.Write(floatArray[floatOffset]);
					}
					return;

				case TypeCode.Double:
					doubleArray = (double[])array;
					for (doubleOffset = 0; doubleOffset < length; doubleOffset++)
					{
						writer.Write(doubleArray[doubleOffset]);
					}
					return;

				case TypeCode.Decimal:
					decimalArray = (decimal[])array;
					for (decimalOffset = 0; decimalOffset < length; decimalOffset++)
					{
						writer.Write(decimalArray[decimalOffset]);
					}
					return;

				case TypeCode.DateTime:
					dateTimeArray = (DateTime[])array;
					for (dateTimeOffset = 0; dateTimeOffset < length; dateTimeOffset++)
					{
						// Each DateTime goes through the public overload, 9 bytes apiece.
						Write(null, dateTimeArray[dateTimeOffset]);
					}
					return;

				case TypeCode.String:
					stringArray = (string[])array;
					for (stringOffset = 0; stringOffset < length; stringOffset++)
					{
						// The items are stored bare, with no flag byte, so a null item is stored
						// as an empty string.
						writer.Write(stringArray[stringOffset] ?? string.Empty);
					}
					return;
			}

			// Remaining codes, such as Object, are written per item with the known element type,
			// so no type-code byte precedes them.
			IEnumerator enumerator = array.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					object current = enumerator.Current;
					WriteValueType(current, arrayType, typeCode);
				}
			}
			finally
			{
				IDisposable disposableObject = enumerator as IDisposable;
				if (disposableObject != null)
				{
					disposableObject.Dispose();
				}
			}
		}

		/// <summary>
		/// Writes one item. With an unknown type it first writes a type-code byte; an Object code
		/// then gets a kind byte, 0 enum, 1 Color, 3 array, 2 otherwise, and enums and other
		/// objects of unknown type also get their type record.
		/// </summary>
		private void WriteValueType(object value, Type type, TypeCode typeCode)
		{
			bool typeUnknown = (type == null);

			if (typeUnknown)
			{
				if (value == null)
				{
					// A null item gets the Empty code, so it never enters the Object branch below,
					// where type would be null.
					typeCode = TypeCode.Empty;
				}
				else
				{
					type = value.GetType();
					typeCode = Type.GetTypeCode(type);
				}

				writer.Write((byte)typeCode);
			}

			if (typeCode == TypeCode.Object)
			{
				if (type.IsEnum)
				{
					writer.Write((byte)0);
					if (typeUnknown)
					{
						WriteType(type);
					}
				}
				else if (value is Color)
				{
					// Color is a struct whose type code is Object, so it needs this explicit tag.
					writer.Write((byte)1);
				}
				else if (type.IsArray)
				{
					writer.Write((byte)3);
				}
				else
				{
					writer.Write((byte)2);
					if (typeUnknown)
					{
						WriteType(type);
					}
				}
			}

			// Receives the resolved type and code, so an untyped item is written by its runtime
			// type.
			SerializationExtenders.Write(this, "item", value, type, typeCode);
		}
	}
}
