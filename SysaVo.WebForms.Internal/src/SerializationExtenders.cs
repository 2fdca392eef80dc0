/*
 * Extension methods on IPersistWriter and IPersistReader that store System.Drawing value types,
 * TimeSpan, point arrays, arbitrary typed values and dictionaries as named, nested elements. Each
 * composite Write opens an element named after the property, writes named children and closes it.
 * The matching Read opens the same element, reads the children back in the same order, closes it
 * only if it opened, and reports whether anything was read. The generic Write and Read dispatch
 * first on TypeCode, then on specific types, and fall back to the writer's and reader's own
 * methods. WriteGeneric, ReadGeneric and the dictionary methods are built on top of that dispatch.
 */
#region *** USINGS ***
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
#endregion

namespace SysaVo.WebForms.Internal {
    /// <summary>
    /// Stateless static class: all state lives in the writer or reader passed in, so the caller
    /// must keep OpenElement and CloseElement calls balanced around these methods.
    /// </summary>
    [CLSCompliant(false)]
    public static class SerializationExtenders {
        #region *** SIZE ***
        /// <summary>
        /// Writes the size as a propertyName element holding two int children, Width and Height.
        /// </summary>
        public static void Write(this IPersistWriter writer, string propertyName, Size size) {
            writer.OpenElement(propertyName);
            writer.Write("Width", size.Width);
            writer.Write("Height", size.Height);
            writer.CloseElement();
        }

        /// <summary>
        /// Returns true if either child was read, and assigns only the fields that were read. For
        /// example, a stored element holding only Width=5 turns a size of (10,20) into (5,20) and
        /// returns true. If the element is absent, size is untouched and false is returned without
        /// calling CloseElement.
        /// </summary>
        public static bool Read(this IPersistReader reader, string propertyName, ref Size size) {
            if(reader.OpenElement(propertyName)) {
                int width = 0;
                bool result = reader.Read("Width", ref width);
                int height = 0;
                bool hResult = reader.Read("Height", ref height);
                // Both children are read before either field is assigned, so a failed read never
                // leaves a zero in the caller's value.
                if(result)
                    size.Width = width;
                if(hResult)
                    size.Height = height;
                reader.CloseElement();
                return result || hResult;
            }
            return false;
        }
        #endregion

        #region *** SIZE F ***
        /// <summary>
        /// Same layout as the Size overload, but Width and Height are stored as floats.
        /// </summary>
        public static void Write(this IPersistWriter writer, string propertyName, SizeF size) {
            writer.OpenElement(propertyName);
            writer.Write("Width", size.Width);
            writer.Write("Height", size.Height);
            writer.CloseElement();
        }

        /// <summary>
        /// Same partial-update rule as the Size reader: a missing Width or Height keeps the
        /// caller's float value.
        /// </summary>
        public static bool Read(this IPersistReader reader, string propertyName, ref SizeF size) {
            if(reader.OpenElement(propertyName)) {
                float width = 0.0F;
                bool result = reader.Read("Width", ref width);
                float height = 0.0F;
                bool hResult = reader.Read("Height", ref height);
                if(result)
                    size.Width = width;
                if(hResult)
                    size.Height = height;
                reader.CloseElement();
                return result || hResult;
            }
            return false;
        }
        #endregion

        #region *** POINT ***
        /// <summary>
        /// Writes the point as an element with int children X and Y; the Rectangle writer and the
        /// point array writer reuse it.
        /// </summary>
        public static void Write(this IPersistWriter writer, string propertyName, Point point) {
            writer.OpenElement(propertyName);
            writer.Write("X", point.X);
            writer.Write("Y", point.Y);
            writer.CloseElement();
        }

        /// <summary>
        /// Returns true if X or Y was read, and changes only the coordinates that were found.
        /// </summary>
        public static bool Read(this IPersistReader reader, string propertyName, ref Point point) {
            if(reader.OpenElement(propertyName)) {
                int x = 0;
                bool result = reader.Read("X", ref x);
                int y = 0;
                bool hResult = reader.Read("Y", ref y);
                if(result)
                    point.X = x;
                if(hResult)
                    point.Y = y;
                reader.CloseElement();
                return result || hResult;
            }
            return false;
        }
        #endregion

        #region *** POINT F ***
        /// <summary>
        /// Float counterpart of the Point writer; the RectangleF and PointF array writers call it.
        /// </summary>
        public static void Write(this IPersistWriter writer, string propertyName, PointF point) {
            writer.OpenElement(propertyName);
            writer.Write("X", point.X);
            writer.Write("Y", point.Y);
            writer.CloseElement();
        }

        /// <summary>
        /// Same partial-update rule as the Point reader, with float coordinates.
        /// </summary>
        public static bool Read(this IPersistReader reader, string propertyName, ref PointF point) {
            if(reader.OpenElement(propertyName)) {
                float x = 0.0F;
                bool result = reader.Read("X", ref x);
                float y = 0.0F;
                bool hResult = reader.Read("Y", ref y);
                if(result)
                    point.X = x;
                if(hResult)
                    point.Y = y;
                reader.CloseElement();
                return result || hResult;
            }
            return false;
        }
        #endregion

        #region *** RECTANGLE ***
        /// <summary>
        /// Nests a Location element (Point) and a Size element (Size) inside propertyName; overload
        /// resolution picks the Point and Size writers from the static property types.
        /// </summary>
        public static void Write(this IPersistWriter writer, string propertyName, Rectangle rect) {
            writer.OpenElement(propertyName);
            Write(writer, "Location", rect.Location);
            Write(writer, "Size", rect.Size);
            writer.CloseElement();
        }

        /// <summary>
        /// Location and Size are read independently. If only Location is stored, the rectangle
        /// moves but keeps the caller's size, and true is returned.
        /// </summary>
        public static bool Read(this IPersistReader reader, string propertyName, ref Rectangle rect) {
            if(reader.OpenElement(propertyName)) {
                Point location = new Point();
                bool result = Read(reader, "Location", ref location);
                Size size = new Size();
                bool hResult = Read(reader, "Size", ref size);
                if(result)
                    rect.Location = location;
                if(hResult)
                    rect.Size = size;
                reader.CloseElement();
                return result || hResult;
            }
            return false;
        }
        #endregion

        #region *** RECTANGLE F ***
        /// <summary>
        /// Float counterpart of the Rectangle writer, nesting PointF and SizeF elements.
        /// </summary>
        public static void Write(this IPersistWriter writer, string propertyName, RectangleF rect) {
            writer.OpenElement(propertyName);
            Write(writer, "Location", rect.Location);
            Write(writer, "Size", rect.Size);
            writer.CloseElement();
        }

        /// <summary>
        /// Same independent Location and Size update as the Rectangle reader, using the PointF and
        /// SizeF readers.
        /// </summary>
        public static bool Read(this IPersistReader reader, string propertyName, ref RectangleF rect) {
            if(reader.OpenElement(propertyName)) {
                PointF location = new PointF();
                bool result = Read(reader, "Location", ref location);
                SizeF size = new SizeF();
                bool hResult = Read(reader, "Size", ref size);
                if(result)
                    rect.Location = location;
                if(hResult)
                    rect.Size = size;
                reader.CloseElement();
                return result || hResult;
            }
            return false;
        }
        #endregion

        #region *** TIME SPAN ***
        /// <summary>
        /// Stores the span as its Ticks count under Value, so the round trip keeps full tick
        /// precision.
        /// </summary>
        public static void Write(this IPersistWriter writer, string propertyName, TimeSpan timeSpan) {
            writer.OpenElement(propertyName);
            writer.Write("Value", timeSpan.Ticks);
            writer.CloseElement();
        }

        /// <summary>
        /// Once the element opens, the result is true whatever happens to Value. If Value is
        /// missing, ticks stays 0 and timeSpan becomes TimeSpan.Zero rather than keeping the
        /// caller's value.
        /// </summary>
        public static bool Read(this IPersistReader reader, string propertyName, ref TimeSpan timeSpan) {
            if(reader.OpenElement(propertyName)) {
                bool result = true;
                long ticks = 0L;
                reader.Read("Value", ref ticks);
                timeSpan = new TimeSpan(ticks);
                reader.CloseElement();
                return result;
            }
            return false;
        }
        #endregion

        #region *** POINT ARRAY ***
        /// <summary>
        /// Writes an Exists flag first, so a null array is stored as Exists=false alone. Otherwise
        /// the length is written under a null name, followed by one Point element per item, named
        /// by its index: "0", "1" and so on.
        /// </summary>
        public static void Write(this IPersistWriter writer, string propertyName, Point[] pointArray) {
            writer.OpenElement(propertyName);
            bool isNull = pointArray == null;
            writer.Write("Exists", !isNull);
            if(!isNull) {
                int length = pointArray.Length;
                writer.Write((string)null, length);
                for(int i = 0; i < length; i++)
                    Write(writer, i.ToString(), pointArray[i]);
            }
            writer.CloseElement();
        }

        /// <summary>
        /// Returns the Exists flag. The array is replaced only when the length was read and is
        /// above zero. For example, length 3 gives a new Point[3] filled from elements "0" to "2",
        /// and a point that is not found stays (0,0). For Exists=false or length 0, the caller's
        /// array is left as it was.
        /// </summary>
        public static bool Read(this IPersistReader reader, string propertyName, ref Point[] pointArray) {
            bool exists = false;
            if(reader.OpenElement(propertyName)) {
                reader.Read("Exists", ref exists);
                if(exists) {
                    int length = 0;
                    bool lengthRead = false;
                    lengthRead = reader.Read((string)null, ref length);
                    if(lengthRead) {
                        if(length > 0) {
                            pointArray = new Point[length];
                            for(int i = 0; i < length; i++) {
                                Point point = new Point();
                                Read(reader, i.ToString(), ref point);
                                pointArray[i] = point;
                            }
                        }
                    }
                }
                reader.CloseElement();
            }
            return exists;
        }
        #endregion

        #region *** POINT F ARRAY ***
        /// <summary>
        /// PointF version of the point array writer, with the same Exists flag, null-named length
        /// and index-named items.
        /// </summary>
        public static void Write(this IPersistWriter writer, string propertyName, PointF[] pointArray) {
            writer.OpenElement(propertyName);
            bool isNull = pointArray == null;
            writer.Write("Exists", !isNull);
            if(!isNull) {
                int length = pointArray.Length;
                writer.Write((string)null, length);
                for(int i = 0; i < length; i++)
                    Write(writer, i.ToString(), pointArray[i]);
            }
            writer.CloseElement();
        }

        /// <summary>
        /// Same rules as the Point array reader: the array is replaced only for a read, positive
        /// length, and false Exists leaves the caller's array unchanged.
        /// </summary>
        public static bool Read(this IPersistReader reader, string propertyName, ref PointF[] pointArray) {
            bool exists = false;
            if(reader.OpenElement(propertyName)) {
                reader.Read("Exists", ref exists);
                if(exists) {
                    int length = 0;
                    bool lengthRead = false;
                    lengthRead = reader.Read((string)null, ref length);
                    if(lengthRead) {
                        if(length > 0) {
                            pointArray = new PointF[length];
                            for(int i = 0; i < length; i++) {
                                PointF point = new PointF();
                                Read(reader, i.ToString(), ref point);
                                pointArray[i] = point;
                            }
                        }
                    }
                }
                reader.CloseElement();
            }
            return exists;
        }
        #endregion

        #region *** READ/WRITE GENERIC ***
        /// <summary>
        /// Chooses the storage form from typeCode first; Type.GetTypeCode gives an enum type the
        /// code of its underlying integer, so enums passed that way take the switch. Char is stored
        /// as its ushort code, and SByte is reinterpreted as a byte, so -1 becomes 255. Decimal is
        /// narrowed to double. Empty and DBNull write nothing; Empty is also what a null type
        /// yields.
        /// </summary>
        public static void Write(this IPersistWriter writer, string propertyName, object value, Type type, TypeCode typeCode) {
            switch(typeCode) {
                case TypeCode.Boolean:
                    writer.Write(propertyName, (bool)value);
                    return;
                case TypeCode.Char:
                    writer.Write(propertyName, (ushort)(char)value);
                    return;
                case TypeCode.String:
                    writer.Write(propertyName, (string)value);
                    return;
                case TypeCode.SByte:
                    writer.Write(propertyName, (byte)(sbyte)value);
                    return;
                case TypeCode.Int16:
                    writer.Write(propertyName, (short)value);
                    return;
                case TypeCode.Int32:
                    writer.Write(propertyName, (int)value);
                    return;
                case TypeCode.Int64:
                    writer.Write(propertyName, (long)value);
                    return;
                case TypeCode.Byte:
                    writer.Write(propertyName, (byte)value);
                    return;
                case TypeCode.UInt16:
                    writer.Write(propertyName, (ushort)value);
                    return;
                case TypeCode.UInt32:
                    writer.Write(propertyName, (uint)value);
                    return;
                case TypeCode.UInt64:
                    writer.Write(propertyName, (ulong)value);
                    return;
                case TypeCode.Single:
                    writer.Write(propertyName, (float)value);
                    return;
                case TypeCode.Double:
                    writer.Write(propertyName, (double)value);
                    return;
                case TypeCode.Decimal:
                    writer.Write(propertyName, (double)(decimal)value);
                    return;
                case TypeCode.DateTime:
                    writer.Write(propertyName, (DateTime)value);
                    return;
                case TypeCode.Empty:
                case TypeCode.DBNull:
                    return;
            }
            // Only TypeCode.Object values get here, so value types such as Point and TimeSpan are
            // matched by exact type.
            if(type == typeof(Point)) {
                Write(writer, propertyName, (Point)value);
                return;
            }
            if(type == typeof(PointF)) {
                Write(writer, propertyName, (PointF)value);
                return;
            }
            if(type == typeof(TimeSpan)) {
                Write(writer, propertyName, (TimeSpan)value);
                return;
            }
            // Arrays are tested before the ICollection check because every array also implements
            // ICollection and would otherwise go to WriteCollection.
            if(type.IsArray) {
                writer.WriteArray(propertyName, (Array)value, type, type == null ? null : type.GetElementType());
                return;
            }
            if(type.IsEnum) {
                writer.WriteEnum(propertyName, (ulong)value, type);
                return;
            }
            if(typeof(ICollection).IsAssignableFrom(type)) {
                writer.WriteCollection(propertyName, (ICollection)value, type, type.GetElementType());
                return;
            }
            if(type == typeof(Color)) {
                writer.Write(propertyName, (Color)value);
                return;
            }
            // IsAssignableFrom also accepts subclasses of Image, so any derived image goes to the
            // Image overload.
            if(typeof(Image).IsAssignableFrom(type)) {
                writer.Write(propertyName, (Image)value);
                return;
            }
            if(type == typeof(Font)) {
                writer.Write(propertyName, (Font)value);
                return;
            }
            if(type == typeof(CultureInfo)) {
                writer.Write(propertyName, (CultureInfo)value);
                return;
            }
            // Any type not matched above is handed to the writer's WriteObject.
            writer.WriteObject(propertyName, value, type);
        }

        /// <summary>
        /// Mirrors the generic Write. It returns the boxed value read, or the incoming value when
        /// nothing was read, and wasRead tells the caller which one came back. The result is boxed
        /// as the exact type that was stored, so an Int32 property comes back as a boxed int.
        /// </summary>
        public static object Read(this IPersistReader reader, string propertyName, object value, Type type, TypeCode typeCode, out bool wasRead) {
            wasRead = false;
            switch(typeCode) {
                case TypeCode.Boolean:
                    bool boolValue = false;
                    wasRead = reader.Read(propertyName, ref boolValue);
                    return wasRead ? boolValue : value;
                case TypeCode.Char:
                    ushort charValue = 0;
                    wasRead = reader.Read(propertyName, ref charValue);
                    // The stored ushort code is turned back into the char it came from.
                    return wasRead ? (char)charValue : value;
                case TypeCode.String:
                    string strValue = null;
                    wasRead = reader.Read(propertyName, ref strValue);
                    return wasRead ? strValue : value;
                case TypeCode.SByte:
                    byte sbyteValue = 0;
                    wasRead = reader.Read(propertyName, ref sbyteValue);
                    // The unchecked cast undoes the byte reinterpretation done by the writer, so a
                    // stored 255 comes back as -1.
                    return wasRead ? unchecked((sbyte)sbyteValue) : value;
                case TypeCode.Int16:
                    short shortValue = 0;
                    wasRead = reader.Read(propertyName, ref shortValue);
                    return wasRead ? shortValue : value;
                case TypeCode.Int32:
                    int intValue = 0;
                    wasRead = reader.Read(propertyName, ref intValue);
                    return wasRead ? intValue : value;
                case TypeCode.Int64:
                    long longValue = 0L;
                    wasRead = reader.Read(propertyName, ref longValue);
                    return wasRead ? longValue : value;
                case TypeCode.Byte:
                    byte byteValue = 0;
                    wasRead = reader.Read(propertyName, ref byteValue);
                    return wasRead ? byteValue : value;
                case TypeCode.UInt16:
                    ushort ushortValue = 0;
                    wasRead = reader.Read(propertyName, ref ushortValue);
                    return wasRead ? ushortValue : value;
                case TypeCode.UInt32:
                    uint uintValue = 0;
                    wasRead = reader.Read(propertyName, ref uintValue);
                    return wasRead ? uintValue : value;
                case TypeCode.UInt64:
                    ulong ulongValue = 0UL;
                    wasRead = reader.Read(propertyName, ref ulongValue);
                    return wasRead ? ulongValue : value;
                case TypeCode.Single:
                    float floatValue = 0.0F;
                    wasRead = reader.Read(propertyName, ref floatValue);
                    return wasRead ? floatValue : value;
                case TypeCode.Double:
                    double doubleValue = 0.0;
                    wasRead = reader.Read(propertyName, ref doubleValue);
                    return wasRead ? doubleValue : value;
                case TypeCode.Decimal:
                    double decimalValue = 0.0;
                    wasRead = reader.Read(propertyName, ref decimalValue);
                    // Decimal values come back through double, so any precision lost when writing
                    // stays lost.
                    return wasRead ? (decimal)(double)decimalValue : value;
                case TypeCode.DateTime:
                    DateTime dateTimeValue = new DateTime();
                    wasRead = reader.Read(propertyName, ref dateTimeValue);
                    return wasRead ? dateTimeValue : value;
                // Empty and DBNull count as read and yield null, matching the writer, which stores
                // nothing for them.
                case TypeCode.Empty:
                case TypeCode.DBNull:
                    wasRead = true;
                    return null;
            }
            if(type == typeof(Point)) {
                var pointValue = new Point();
                wasRead = Read(reader, propertyName, ref pointValue);
                return wasRead ? pointValue : value;
            }
            if(type == typeof(PointF)) {
                var pointValue = new PointF();
                wasRead = Read(reader, propertyName, ref pointValue);
                return wasRead ? pointValue : value;
            }
            if(type == typeof(TimeSpan)) {
                var timeSpan = new TimeSpan();
                wasRead = Read(reader, propertyName, ref timeSpan);
                return wasRead ? timeSpan : value;
            }
            // Arrays are tested before ICollection for the same reason as in the writer; the
            // incoming array is passed to ReadArray.
            if(type.IsArray) {
                var arr = reader.ReadArray(propertyName, (Array)value, type, type == null ? null : type.GetElementType(), out wasRead);
                return wasRead ? arr : value;
            }
            if(type.IsEnum) {
                // ReadEnum yields the raw number, and Enum.ToObject turns it back into a boxed
                // value of the enum type.
                var uVal = reader.ReadEnum(propertyName, type, out wasRead);
                return wasRead ? Enum.ToObject(type, uVal) : value;
            }
            // The incoming collection is passed along so ReadCollection can work with the caller's
            // instance.
            if(typeof(ICollection).IsAssignableFrom(type)) {
                var collection = reader.ReadCollection(propertyName, (ICollection)value, type, type == null ? null : type.GetElementType(), out wasRead);
                return wasRead ? collection : value;
            }
            if(type == typeof(Color)) {
                var colorVal = Color.Empty;
                wasRead = reader.Read(propertyName, ref colorVal);
                return wasRead ? colorVal : value;
            }
            if(typeof(Image).IsAssignableFrom(type)) {
                Image img = null;
                wasRead = reader.Read(propertyName, ref img);
                return wasRead ? img : value;
            }
            if(type == typeof(Font)) {
                Font font = null;
                wasRead = reader.Read(propertyName, ref font);
                return wasRead ? font : value;
            }
            if(type == typeof(CultureInfo)) {
                CultureInfo culture = null;
                wasRead = reader.Read(propertyName, ref culture);
                return wasRead ? culture : value;
            }
            // Every other type goes to ReadObject, which also receives the incoming value.
            var obj = reader.ReadObject(propertyName, value, type, out wasRead);
            return wasRead ? obj : value;
        }
        #endregion

        #region *** READ/WRITE GENERIC ***
        /// <summary>
        /// When no type is given but the value is not null, the value's runtime type is written
        /// under propertyName + "_Type" so the reader can recover it. When a type is given, no type
        /// entry is written, and the reader must pass the same type. A null value with a null type
        /// gives TypeCode.Empty, and nothing is written.
        /// </summary>
        public static void WriteGeneric(this IPersistWriter writer, string propertyName, object value, Type type) {
            bool haveValue = value != null;
            if(type == null && haveValue) {
                type = value.GetType();
                writer.Write(propertyName + "_Type", type);
            }
            Write(writer, propertyName, value, type, Type.GetTypeCode(type));
        }

        /// <summary>
        /// Its parameter order (type before value) differs from WriteGeneric's. With a null type it
        /// reads the propertyName + "_Type" entry. If that entry is also missing, type stays null,
        /// the code becomes Empty, and null is returned with wasRead true.
        /// </summary>
        public static object ReadGeneric(this IPersistReader reader, string propertyName, Type type, object value, out bool wasRead) {
            bool typeRead = type == null;
            if(typeRead)
                reader.Read(propertyName + "_Type", ref type);
            return Read(reader, propertyName, value, type, Type.GetTypeCode(type), out wasRead);
        }
        #endregion

        #region *** READ/WRITE DICTIONARY ***
        /// <summary>
        /// A null dictionary is stored as Count=-1 alone. Otherwise each entry goes into
        /// Items/ItemN, numbered from 0 in the order the Keys enumeration gives. Each entry's Key
        /// and Value are written through WriteGeneric, so passing a null keyType or valueType makes
        /// every key or value record its own runtime type.
        /// </summary>
        public static void WriteDictionary(this IPersistWriter writer, string propertyName, IDictionary dictionary, Type keyType, Type valueType) {
            writer.OpenElement(propertyName);
            if(dictionary == null)
                writer.Write("Count", -1);
            else {
                writer.Write("Count", dictionary.Count);
                writer.OpenElement("Items");
                int index = 0;
                foreach(var key in dictionary.Keys) {
                    writer.OpenElement(String.Format("Item{0}", index));
                    object value = dictionary[key];
                    writer.WriteGeneric("Key", key, keyType);
                    writer.WriteGeneric("Value", value, valueType);
                    writer.CloseElement();
                    index++;
                }
                writer.CloseElement();
            }
            writer.CloseElement();
        }

        /// <summary>
        /// An absent element leaves the incoming dictionary untouched with wasRead false. Count -1
        /// returns null, and a missing Count leaves count at 0 and gives an empty dictionary.
        /// </summary>
        public static IDictionary ReadDictionary(this IPersistReader reader, string propertyName, IDictionary dictionary, Type keyType, Type valueType, out bool wasRead) {
            int count = 0;
            if(!reader.OpenElement(propertyName)) {
                wasRead = false;
                return dictionary;
            }
            wasRead = true;
            reader.Read("Count", ref count);
            if(count < 0)
                dictionary = null;
            else {
                // A new Dictionary of keyType and valueType is created only when none was passed
                // in; MakeGenericType then needs both types to be non-null.
                if(dictionary == null) {
                    var type = typeof(System.Collections.Generic.Dictionary<,>).MakeGenericType(keyType, valueType);
                    dictionary = (IDictionary)Activator.CreateInstance(type);
                } else if((reader.Style & PersistableStyle.KeepOldValues) == 0)
                    dictionary.Clear();
                // Items is opened for any count of zero or more, matching the writer, which writes
                // Items even for an empty dictionary.
                reader.OpenElement("Items");
                int index = 0;
                while(index < count) {
                    reader.OpenElement(String.Format("Item{0}", index));
                    // wasRead is overwritten by each key and value read, so after the loop it
                    // holds the result of the last value read; when count is 0 it stays true.
                    var key = reader.ReadGeneric("Key", keyType, null, out wasRead);
                    var value = reader.ReadGeneric("Value", valueType, null, out wasRead);
                    // Assigning through the indexer lets a stored key that is already present
                    // replace the old value instead of throwing.
                    dictionary[key] = value;
                    reader.CloseElement();
                    index++;
                }
                reader.CloseElement();
            }
            // Closes the propertyName element opened at the start; this runs for both a null and a
            // filled dictionary.
            reader.CloseElement();
            return dictionary;
        }
        #endregion
    }
}
