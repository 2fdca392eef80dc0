/*
 * Writes an object graph to a stream as a positional binary format, with no field names stored:
 * each value is written in the order the caller passes it, and default values are ignored. Start
 * writes a header and records the root object's assembly. Objects then go through Serialize, which
 * writes an ObjectIDGenerator id and writes the object's body only the first time that object is
 * seen. SerializeObjectRaw, SerializeCollection, SerializeArray and SerializeValue call one
 * another recursively. They write marker bytes and type records that a reader must consume in
 * exactly this order. ObjectCache is a separate id-to-object map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.IO;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using System.Runtime.Serialization;

#pragma warning disable 1591
namespace DravoTec.WinForms
{ 
    /// <summary>
    /// Writer half of the persistence interface: IPersistable objects call back into these
    /// Serialize overloads from inside SerializeObjectRaw.
    /// </summary>
    internal sealed class BinarySerializer : PersistenceBase, DravoTec.WinForms.Internal.IPersistBase
    {
        /// <summary>
        /// The BinaryWriter, the id generator and the containing assembly live for the whole write,
        /// so object, type and assembly ids are unique across one stream.
        /// </summary>
        BinaryWriter _writer;
        ObjectIDGenerator _idGen;
        /// <summary>
        /// Set by Start; SerializeType writes an empty assembly name for types from this assembly
        /// instead of repeating it.
        /// </summary>
        Assembly _containingAssembly;
        
		public BinarySerializer(Stream stream)
        {
            _writer = new BinaryWriter(stream);
            _idGen = new ObjectIDGenerator();
            // Sets the inherited flags, which AssemblyName checks when it asks
            // SerializationHelpers for a full or short name.
            flags |= DravoTec.WinForms.Internal.PersFlags.UseFullAssemblyName;
        }
            
        string AssemblyName(Assembly asm)
        {
            return SerializationHelpers.GetAssemblyShortName(asm, (flags & DravoTec.WinForms.Internal.PersFlags.UseFullAssemblyName) != 0);
        }

        /// <summary>
        /// Writes one byte; the name and default are ignored because the format is positional, so
        /// every call writes a value.
        /// </summary>
        public bool Serialize(string name,ref bool value,bool defaultValue)
        {
            _writer.Write(value);
            return true;
        }

        bool DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, ref int value, int defaultValue)
        {
            // Four bytes; the short, double and float overloads below likewise write their
            // fixed-size binary form.
            _writer.Write(value);
            return true;
        }

        bool DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, ref short value, short defaultValue)
        {
            _writer.Write(value);
            return true;
        }

        bool DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, ref double value, double defaultValue)
        {
            _writer.Write(value);
            return true;
        }

        bool DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, ref float value, float defaultValue)
        {
            _writer.Write(value);
            return true;
        }

        public bool Serialize(string name, ref string value)
        {
            // Writes a presence byte, so null becomes the single byte 0 and "" becomes 1 followed
            // by a zero-length string.
            byte hasValue = 0;
            if (value != null)
            {
                hasValue = 1;
            }
            _writer.Write(hasValue);
            if (value != null)
            {
                _writer.Write(value);
            }
            return true;
        }

        bool DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, ref System.Drawing.Color value)
        {
            // Every color record begins with two bytes of 1, then an Int16 selector: -2 for
            // Color.Empty, the KnownColor number for system colors, or -1 followed by A, R, G and
            // B bytes.
            _writer.Write((byte)1);
            _writer.Write((byte)1);
            if (value.IsEmpty)
            {
                _writer.Write((Int16)(-2));
            }
            else if (value.IsSystemColor)
            {
                // Only system colors keep their KnownColor number; a named non-system color such
                // as Color.Red takes the ARGB branch and is written as -1, 255, 255, 0, 0.
                _writer.Write((Int16)value.ToKnownColor());
            }
            else
            {
                _writer.Write((Int16)(-1));
                _writer.Write(value.A);
                _writer.Write(value.R);
                _writer.Write(value.G);
                _writer.Write(value.B);
            }
            return true;
        }

        bool DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, ref System.Drawing.Point value)
        {
            _writer.Write(value.X);
            _writer.Write(value.Y);
            return true;
        }

        bool DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, ref Image value)
        {
            MemoryStream ms;

            if (value != null)
            {
                // The image is encoded into memory first, because its byte length has to be
                // written before its bytes.
                ms = new MemoryStream();
                try
                {
                    value.Save(ms, value.RawFormat);
                }                
                catch (ArgumentException)
                {
                    // If the image cannot be saved in its raw format, it is saved as PNG instead;
                    // a COMException gets the same fallback.
                    value.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    value.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                }

                byte[] data = ms.ToArray();
                _writer.Write(data.Length);
                _writer.Write(data);
            }
            else
            {
               // A null image is written as length 0 with no bytes after it.
               _writer.Write(0);
            }
            return true;
        }

        bool DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, ref Font value)
        {
            // Writes the font's object id first; the body is written only on first sight, so a
            // font used twice is stored once and then referred to by id.
            if (Serialize(value))
            {
                FontStyle style = value.Style;
                string fontName = value.Name;
                int version = 1;
                float size = value.SizeInPoints;
                ((DravoTec.WinForms.Internal.IPersistBase) this).Serialize(name, ref version, 1);
                Serialize(name, ref fontName);
                ((DravoTec.WinForms.Internal.IPersistBase) this).Serialize(name, ref size, 8f);
                SerializeEnum(name, style, System.Drawing.FontStyle.Regular);
            }
            return true;
        }

        public System.Enum SerializeEnum(string name, System.Enum value, System.Enum defaultValue)
        {
            // Enums with an int underlying type take four bytes and all others take eight, so a
            // reader must know the enum type to read the right width.
            if (System.Enum.GetUnderlyingType(value.GetType()) == typeof(int))
            {
                _writer.Write(Convert.ToInt32(value, culture));
            }
            else
            {
                _writer.Write(Convert.ToInt64(value, culture));
            }
            return value;
        }

        Enum DravoTec.WinForms.Internal.IPersistBase.Serialize(string name, System.Enum value, System.Enum defaultValue)
        {
            return SerializeEnum(name,value,defaultValue);
        }

        public object Serialize(string name, object value, string typeName, ObjFlags flags)
        {
            if (Serialize(value))
            {
                if (typeName != null)
                {
                    // A non-null typeName marks the object as WrittenByHost, which makes
                    // SerializeType leave out the assembly id and name.
                    flags |= ObjFlags.WrittenByHost;
                }
                SerializeObjectRaw(value, flags);
            }
            return value;
        }

        public bool Start(object o, string tag, PersFlags pf)
        {
            UInt16 v = 0;
            int d = 0;
            // Header: the tag's characters with no length prefix, a UInt16 0 and an Int32 0, then
            // the root object's assembly name and namespace; null namespaces become empty strings.
            _writer.Write(tag.ToCharArray());
            _writer.Write(v);
            _writer.Write(d);
            // Must run before any object is written so that SerializeType can compare type
            // assemblies against this one.
            _containingAssembly = o.GetType().Assembly;
            _writer.Write(AssemblyName(_containingAssembly));
            string ns = o.GetType().Namespace;
            if (ns == null)
            {
                ns = string.Empty;
            }
            _writer.Write(ns);
            return true;
        }
        

        public void Dispose()
        {
            // Only flushes; the underlying stream is left open and stays owned by the caller.
            _writer.Flush();
        }

        public bool CanSerialize(string name)
        {
            return true;
        }

        bool Serialize(object o)
        {
            // Id 0 stands for null; ObjectIDGenerator hands out ids from 1, so a real object never
            // gets 0.
            if (o == null)
            {
                _writer.Write((Int64) 0);
                return false;
            }
            bool firstTime;
            long id = _idGen.GetId(o, out firstTime);
            _writer.Write(id);
            // True only the first time this instance is seen; callers write the body only then, so
            // shared and cyclic references become back references.
            return firstTime;
        }

        /// <summary>
        /// Writes a type record: type id, then a flag saying whether an assembly reference follows,
        /// then on first sight only the assembly id (plus its name the first time that assembly is
        /// seen), namespace and rest of the name.
        /// </summary>
        bool SerializeType(Type type, out long typeId, ObjFlags fl)
        {
            bool writeAssembly;
            bool firstTime;
            typeId = _idGen.GetId(type, out firstTime);
            _writer.Write(typeId);
            if (typeId == 0L)
            {
                return true;
            }
            writeAssembly = (fl & ObjFlags.WrittenByHost) == 0;
            _writer.Write(writeAssembly);
            // A type seen before is written as id and flag only, and false is returned.
            if (firstTime == false)
            {
                return firstTime;
            }
            if (writeAssembly)
            {
                bool asmFirstTime;
                Assembly asm = type.Assembly;
                long asmId = _idGen.GetId(asm, out asmFirstTime);
                _writer.Write(asmId);
                if (asmFirstTime)
                {
                    // The root object's assembly is written as an empty string and is resolved
                    // from the header instead.
                    if (asm != _containingAssembly)
                    {
                        _writer.Write(AssemblyName(asm));
                    }
                    else
                    {
                        _writer.Write(string.Empty);
                    }
                }
            }
            string s = type.Namespace;
            if (s == null)
            {
                s = string.Empty;
            }
            _writer.Write(s);
            // Splits the full name after the namespace, so System.Drawing.Point is written as
            // "System.Drawing" and ".Point", keeping the leading dot.
            string s2 = type.FullName.Substring(s.Length);
            _writer.Write(s2);
            return firstTime;
        }
        
        bool SerializeType(Type type)
        {
            long typeId;
            return SerializeType(type, out typeId, ObjFlags.None);                
        }

        /// <summary>
        /// Writes a type code for the elements, then a byte 1 before each element and a closing
        /// byte 0, so the reader loops until it meets the 0.
        /// </summary>
        void SerializeCollection(Type t, object o)
        {
            TypeCode tcode;
            Type et;
            PropertyInfo p;
            IEnumerable v = o as IEnumerable;
            IListPersist lp = o as IListPersist;
            if (v == null)
            {
                return;
            }
            // The element type comes from an int-indexed Item property; without one the elements
            // are treated as Object and each value carries its own markers.
            p = t.GetProperty("Item", new Type[] { typeof(int) });
            if (p == null)
            {
                et = null;
                tcode = TypeCode.Object;
            }
            else
            {
                et = p.PropertyType;
                tcode = System.Type.GetTypeCode(et);
            }
            _writer.Write((Int16)tcode);
            foreach (object ob in v)
            {
                int[] loc;
                object item;
                bool writeItem = true;
                _writer.Write((Byte)1);
                item = ob;
                if (lp != null)
                {
                    // IListPersist collections map each enumerated item to an int[] location and
                    // the item to store; the location is written as an array object.
                    lp.EnumeratedItemToIndex(ob, out loc, out item);
                    Serialize(null, loc, null, ObjFlags.WriteType);
                    if (loc == null)
                    {
                        // A null location is written only as id 0, and its item is skipped.
                        writeItem = false;
                    }
                }
                if (writeItem)
                {
                    SerializeValue(item, et, null, false);
                }
            }
            _writer.Write((Byte)0);
        }

        void SerializeArray(Type t, object o)
        {
            System.Array a = (Array)o;
            Type et;
            bool hasElemType;
            TypeCode tcode;
            int count;
            int rank = 1;
            // Array body: element-type flag, element TypeCode, a type record for Object elements,
            // the rank written as 1, then the length of dimension 0.
            _writer.Write(hasElemType = t.HasElementType);
            if (hasElemType)
            {
                et = t.GetElementType();
                tcode = Type.GetTypeCode(et);
                _writer.Write((Int16)tcode);
                if (tcode == TypeCode.Object)
                {
                    SerializeType(et);
                }
            }
            else
            {
                et = null;
                tcode = TypeCode.Object;
            }
            _writer.Write(rank);
            _writer.Write(count = a.GetLength(0));
            // int[] and double[] elements are written raw with no per-element type code; other
            // arrays go through SerializeValue with a type code per element.
            if (tcode == TypeCode.Int32)
            {
                int[] v = (int[])o;
                for (int i = 0; i < count; i++)
                {
                    _writer.Write(v[i]);
                }
                return;
            }
            if (tcode == TypeCode.Double)
            {
                double[] v = (double[])o;
                for (int i = 0; i < count; i++)
                {
                    _writer.Write(v[i]);
                }
                return;
            }
            foreach (object ob in a)
            {
                SerializeValue(ob, et, null, hasElemType);
            }
        }

        /// <summary>
        /// Leading byte: 2 means collection with type and items, 4 means array, 3 or 5 means
        /// non-IPersistable with no more data, and 0 means IPersistable. An IPersistable collection
        /// writes 2, its items, then 0.
        /// </summary>
        void SerializeObjectRaw(object o, ObjFlags fl)
        {
            bool typeWritten = false;
            long typeId;
            Type t = o.GetType();
            if ((fl & ObjFlags.Collection) != 0)
            {
                _writer.Write((byte)2);
                SerializeType(t, out typeId, fl);
                typeWritten = true;
                SerializeCollection(t, o);
            }
            if ((fl & ObjFlags.WriteType) != 0)
            {
                _writer.Write((byte)4);
                SerializeArray(t, o);
                return;
            }
            IPersistable persistable = o as IPersistable;
            if (persistable == null)
            {
                if ((fl & ObjFlags.Collection) != 0)
                {
                    _writer.Write((byte)3);
                }
                else
                {
                    _writer.Write((byte)5);
                }
                return;
            }
            _writer.Write((Byte)0);
            // Avoids writing the type record twice when the collection branch already wrote it.
            if (typeWritten == false)
            {
                SerializeType(t, out typeId, fl);
            }
            // The object writes its own fields by calling back into this writer, so nested objects
            // recurse through the same id table.
            persistable.Serialize(true, this);
        }

        void SerializeValue(object o, Type t, string name, bool writeTypeCode)
        {
            TypeCode tc;
            if (o != null)
            {
                if (t == null)
                {
                    t = o.GetType();
                }
                // With no declared type the runtime type is used; null becomes TypeCode.Empty,
                // which matches no case below and so writes nothing after the optional type code.
                tc = System.Type.GetTypeCode(t);
            }
            else
            {
                tc = TypeCode.Empty;
            }

            if (writeTypeCode)
            {
                _writer.Write((Int16)tc);
            }

            if (tc != TypeCode.Object)
            {
                switch (tc)
                {
                    case TypeCode.Boolean: _writer.Write((bool)o); break;
                    case TypeCode.Char: _writer.Write((char)o); break;
                    case TypeCode.SByte: _writer.Write((sbyte)o); break;
                    case TypeCode.Byte: _writer.Write((byte)o); break;
                    case TypeCode.Int16: _writer.Write((Int16)o); break;
                    case TypeCode.UInt16: _writer.Write((UInt16)o); break;
                    case TypeCode.Int32: _writer.Write((Int32)o); break;
                    case TypeCode.UInt32: _writer.Write((UInt32)o); break;
                    case TypeCode.Int64: _writer.Write((Int64)o); break;
                    case TypeCode.UInt64: _writer.Write((UInt64)o); break;
                    case TypeCode.Single: _writer.Write((float)o); break;
                    case TypeCode.Double: _writer.Write((Double)o); break;
                    case TypeCode.Decimal: _writer.Write((Decimal)o); break;
                    // DateTime is stored as its OLE date (a double), not as DateTime.ToBinary:
                    // BinaryPersistenceReader reads a double and turns it back with ChartHelpers.a.
                    case TypeCode.DateTime: _writer.Write(ChartHelpers.ToDateValue((DateTime)o)); break;
                    case TypeCode.String: _writer.Write((String)o); break;
                }
                return;
            }

            if (t.IsEnum)
            {
                // Enum form: marker 0, the enum's type record, then the value as its underlying
                // type.
                _writer.Write((byte)0);
                SerializeType(t);
                SerializeValue(o, Enum.GetUnderlyingType(t), name, writeTypeCode);
            }
            else if (t.IsValueType)
            {
                if (o is Color)
                {          
                    Color color = (Color)o;
                    // Color values carry marker 1 ahead of the color record's own two leading
                    // bytes.
                    this._writer.Write((byte)1);
                    ((IPersistBase)this).Serialize(name, ref color);
                }
                else if (o is Point)
                {
                    Point point = (Point)o;
                    // Point values use marker 4 and two Int32 coordinates.
                    _writer.Write((byte)4);
                    _writer.Write(point.X);
                    _writer.Write(point.Y);
                }
                else
                {
                    _writer.Write((byte)1);
                    // Other structs get marker 1 and a raw object body with no id, since boxed
                    // copies are not shared references.
                    SerializeObjectRaw(o, ObjFlags.None);
                }
            }
            else if (t.IsArray)
            {
                // Arrays use marker 3 and are written inline without an object id.
                _writer.Write((byte)3);
                SerializeArray(t, o);
            }
            else
            {
                _writer.Write((byte)2);
                // Other reference types use marker 2 and go through the id-tracking Serialize, so
                // repeats become back references.
                Serialize(name, o, null, ObjFlags.None);
            }
        }
    }


    /// <summary>
    /// Maps a long id to an object; GetObject returns null for an unknown id, and SetObject
    /// replaces any object already stored under the same id.
    /// </summary>
    internal sealed class ObjectCache 
    {
        Dictionary<long,object> _objectById;

        public ObjectCache()
        {
            _objectById = new Dictionary<long, object>();
        }

        public object GetObject(long parentID)
        {
            object ob;
             _objectById.TryGetValue(parentID,out ob);
             return ob;
        }

        public void SetObject(object val, long parentID)
        {
            _objectById[parentID] = val;
        }
    }
}
#pragma warning restore 1591
