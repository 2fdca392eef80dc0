/*
 * DefaultPersister implements IPersistBase as a persister that reads nothing in, so an object that
 * runs its own Serialize(false, this) through it gets most properties put back to defaults or to
 * empty or null values. For object values it walks collection items, records each object by hash
 * code in an ObjectCache, and then calls IPersistable.Serialize on it with this persister.
 * SerializationHelpers offers static reflection helpers used around persistence: resolving types
 * and assemblies from stored names, building instances, rewriting a namespace prefix, and clearing
 * or filling collections. PersistenceBase holds the shared flags, file contents, version, culture
 * and create-object handler, plus a map from TypeCode to Type.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using DravoTec.WinForms.Galleries;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms {
#region <<Serialization>>

    /// <exclude/>
    internal sealed class DefaultPersister : IPersistBase {
        /// <summary>
        /// The Strings bit of these flags decides whether the string overload keeps or clears its
        /// value.
        /// </summary>
        private PersFlags flags;
        private int fileContents;
        private int fileVersion;
        private CultureInfo culture;
        /// <summary>
        /// Keyed by each object's hash code, so an object met again during one reset is returned
        /// from here and not walked a second time.
        /// </summary>
        private ObjectCache objectCache;

        internal DefaultPersister(PersFlags flags) {
            culture = CultureInfo.InvariantCulture;
            this.flags = flags;
            objectCache = new ObjectCache();
        }

        /// <summary>
        /// Ignores the incoming value and writes defaultValue into it; the int, short, double and
        /// float overloads below do the same.
        /// </summary>
        public bool Serialize(string name, ref bool value, bool defaultValue) {
            value = defaultValue;
            return true;
        }

        bool IPersistBase.Serialize(string name, ref int value, int defaultValue) {
            value = defaultValue;
            return true;
        }

        bool IPersistBase.Serialize(string name, ref short value, short defaultValue) {
            value = defaultValue;
            return true;
        }

        bool IPersistBase.Serialize(string name, ref double value, double defaultValue) {
            value = defaultValue;
            return true;
        }

        bool IPersistBase.Serialize(string name, ref float value, float defaultValue) {
            value = defaultValue;
            return true;
        }

        /// <summary>
        /// With the Strings bit clear the string becomes null; with it set the caller's string is
        /// left as it was.
        /// </summary>
        public bool Serialize(string name, ref string value) {
            if ((flags & PersFlags.Strings) == 0)
                value = null;
            return true;
        }

        bool IPersistBase.Serialize(string name, ref Color value) {
            value = Color.Empty;
            return true;
        }

        bool IPersistBase.Serialize(string name, ref Point value) {
            value = Point.Empty;
            return true;
        }

        bool IPersistBase.Serialize(string name, ref Font value) {
            value = null;
            return true;
        }

        /// <summary>
        /// Leaves the image untouched, unlike Font, which is set to null.
        /// </summary>
        bool IPersistBase.Serialize(string name, ref Image value) {
            return true;
        }

        /// <summary>
        /// Enums also fall back to the default; the interface overload just forwards here.
        /// </summary>
        public Enum SerializeEnum(string name, Enum value, Enum defaultValue) {
            return defaultValue;
        }

        Enum IPersistBase.Serialize(string name, Enum value, Enum defaultValue) {
            return SerializeEnum(name, value, defaultValue);
        }

        /// <summary>
        /// Null comes back as null; an object already in the cache is returned as the cached entry
        /// in place of value.
        /// </summary>
        public object Serialize(string name, object value, string typeName, ObjFlags objFlags) {
            if (value == null)
                return null;

            object result = objectCache.GetObject((long) value.GetHashCode());
            if (result != null)
                return result;

            // Each item is passed back in with no type name and no flags, so items are cached and
            // reset, but collections nested inside items are not walked.
            if ((objFlags & ObjFlags.Collection) != 0) {
                IEnumerable items = value as IEnumerable;
                if (items != null) {
                    foreach (object item in items)
                        Serialize(name, item, null, 0);
                }
            }

            // The object is cached before its own Serialize runs, so a reference back to it met
            // during that call hits the cache and the walk stops.
            objectCache.SetObject(value, (long) value.GetHashCode());
            IPersistable persistable = value as IPersistable;
            if (persistable != null)
                persistable.Serialize(false, this);
            return value;
        }
        PersFlags IPersistBase.Flags {
            get {
                return flags;
            }
            set {
                flags = value;
            }
        }
        int IPersistBase.FileContents {
            get {
                return fileContents;
            }
            set {
                fileContents = value;
            }
        }
        int IPersistBase.FileVersion {
            get {
                return fileVersion;
            }
            set {
                fileVersion = value;
            }
        }
        /// <summary>
        /// The setter discards assignments, so the culture stays invariant.
        /// </summary>
        CultureInfo IPersistBase.Culture {
            get {
                return culture;
            }
            set {
            }
        }

        /// <summary>
        /// Does nothing; the flags argument does not replace the stored flags.
        /// </summary>
        public bool Start(object obj, string name, PersFlags flags) {
            return true;
        }

        /// <summary>
        /// Sets the FileContents the objects see, so that a reset reaches the parts in the mask.
        /// </summary>
        internal void SetContentMask(int mask) {
            // IPersistBase.FileContents reads this same field, so objects asking for their
            // contents see the mask.
            fileContents = mask;
        }

        public void Dispose() {
        }

        /// <summary>
        /// Always true, so every member is offered to the persister.
        /// </summary>
        public bool CanSerialize(string name) {
            return true;
        }
        /// <summary>
        /// Reads as null and discards any handler assigned.
        /// </summary>
        EventHandler IPersistBase.CreateObjectDelegate {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// Returns true without tracking anything; CloseElement likewise does nothing.
        /// </summary>
        public bool OpenElement(string name) {
            return true;
        }

        public void CloseElement() {
        }
    }
#endregion
#region <<Auxiliary>>
    /// <exclude/>
    internal static class SerializationHelpers {
        static byte[] publicKeyToken;

        /// <exclude/>
        public static byte[] GetPublicKeyToken() {
            // Built once and cached; the hex string is read two characters per byte, so 16
            // characters give 8 bytes.
            if (publicKeyToken != null)
                return publicKeyToken;
            string hex = "a1878e2052c08dce";
            byte[] token = new byte[hex.Length / 2];
            for (int i = 0; i < token.Length; i++)
                token[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return publicKeyToken = token;
        }

        /// <summary>
        /// Tries the assembly first; after that only names shaped "System.X[]" get a fallback, and
        /// only for Int32 and Double.
        /// </summary>
        public static Type ResolveType(Assembly assembly, string typeName) {
            Type type = assembly.GetType(typeName);
            if (type != null)
                return type;

            if (!typeName.EndsWith("[]") || !typeName.StartsWith("System."))
                return null;

            // Cuts the 7-character "System." and the 2-character "[]": "System.Int32[]" has length
            // 14, so Substring(7, 5) gives "Int32".
            switch (typeName.Substring(7, typeName.Length - 9)) {
                case "Int32":
                    return typeof(int[]);
                case "Double":
                    return typeof(double[]);
            }
            return null;
        }

        /// <summary>
        /// Tries, in order, the caller's create-object handler, a public parameterless constructor,
        /// and then a zero-length array for array types; a non-null Object from the handler wins.
        /// </summary>
        public static object CreateSerializedObject(Type type, EventHandler createObjectHandler, Assembly assembly) {
            if (createObjectHandler != null) {
                CreateSerializedObjectEventArgs args = new CreateSerializedObjectEventArgs(type, assembly);
                createObjectHandler(null, args);
                object result = args.Object;
                if (result != null)
                    return result;
            }

            ConstructorInfo constructor = type.GetConstructor(BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (constructor != null)
                return constructor.Invoke(BindingFlags.Default, null, new object[0], null);

            // Array types have no parameterless constructor, so they reach this branch; for other
            // types without one the result is null.
            string elementName = type.FullName;
            if (!elementName.EndsWith("[]"))
                return null;
            elementName = elementName.Substring(0, elementName.Length - 2);

            if (elementName == "System.Int32")
                return new int[0];
            if (elementName == "System.Double")
                return new double[0];

            // The element type is looked up only in the array type's own assembly, so an element
            // type from another assembly yields null.
            Type element = type.Assembly.GetType(elementName);
            if (element != null)
                return Array.CreateInstance(element, 0);
            return null;
        }

        /// <summary>
        /// Never returns: it always throws TypeLoadException with a formatted resource message
        /// naming the type.
        /// </summary>
        public static void ThrowSerializeError(Type type) {
            throw new TypeLoadException(Chart.FormatResource("ErrSerializeClass", new object[] { type.ToString() }));
        }

        /// <summary>
        /// The incoming type argument is ignored and overwritten by the lookups.
        /// </summary>
        public static Type FindType(Type type, object obj, Assembly assembly, string typeName, string ns)
        {
            Type[] knownTypes = {
                typeof(Bar),
                typeof(IGalleryType)
            };

            // "$" becomes "+", the nested-type separator that Assembly.GetType expects.
            typeName = typeName.Replace("$", "+");
            // Namespace and type name are joined with nothing between them, so the strings passed
            // in must carry any separator.
            type = assembly.GetType(ns + typeName);
            // Falls back to the assemblies and namespaces of Bar and IGalleryType, stopping at the
            // first hit; last of all the runtime type of obj is used.
            for (int i = 0; i < knownTypes.Length && type == null; i++) {
                assembly = knownTypes[i].Assembly;
                ns = knownTypes[i].Namespace;
                type = assembly.GetType(ns + typeName);
            }

            if (type == null && obj != null)
                type = obj.GetType();
            return type;
        }

        /// <summary>
        /// The short name is the text before the first comma, e.g. "Lib.Core, Culture=neutral"
        /// gives "Lib.Core".
        /// </summary>
        public static Assembly LoadAssemblyByName(string name, bool keepDetails)
        {
            int comma = name.IndexOf(',');
            string shortName = name;
            if (comma != -1)
                shortName = name.Substring(0, comma);

            // These three names are answered from types already loaded, without calling
            // Assembly.Load.
            switch (shortName)
            {
                case "mscorlib":
                    return typeof(int).Assembly;
                case "System.Drawing":
                    return typeof(Color).Assembly;
                case "System.Windows.Forms":
                    return typeof(System.Windows.Forms.BorderStyle).Assembly;
            }

            shortName = ReplaceNamespacePrefix(shortName);
            // With keepDetails the text from the comma on is kept after the rewritten short name;
            // otherwise only the short name is loaded.
            if (keepDetails && comma != -1)
                name = string.Format(CultureInfo.InvariantCulture, "{0}{1}", shortName, name.Substring(comma));
            else
                name = shortName;

            AssemblyName assemblyName = new AssemblyName(name);
            // The fixed public key token is attached to every name this method loads.
            assemblyName.SetPublicKeyToken(GetPublicKeyToken());
            return Assembly.Load(assemblyName);
        }

        /// <summary>
        /// Without keepFullName the result is the text before the first comma of FullName.
        /// </summary>
        public static string GetAssemblyShortName(Assembly assembly, bool keepFullName) {
            string fullName = assembly.FullName;
            if (!keepFullName) {
                int comma = fullName.IndexOf(',');
                if (comma != -1) {
                    fullName = fullName.Substring(0, comma);
                }
            }
            return fullName;
        }

        public static string NormalizeTypeName(string typeName) {
            return ReplaceNamespacePrefix(typeName);
        }

        internal static string ReplaceNamespacePrefix(string fullName) {
            const string prefix = "DravoTec.";
            // Only the first "DravoTec." occurrence is handled. The segment after it, up to the
            // next dot, is replaced, so "DravoTec.X.Bar" becomes "DravoTec.WinForms.Bar". Without a
            // following dot the name is returned unchanged.
            int i = fullName.IndexOf(prefix);
            if (i >= 0) {
                i += prefix.Length;
                int j = fullName.IndexOf('.', i);
                if (j >= 0) {
                    fullName = fullName.Remove(i, j - i);
                    fullName = fullName.Insert(i, ProductNamespace);
                }
            }
            return fullName;
        }

        /// <summary>
        /// IList is tried first; otherwise a public method named Clear is found by reflection and
        /// invoked with no arguments, and false means neither was available.
        /// </summary>
        internal static bool ClearCollection(object obj) {
            IList list = obj as IList;
            if (list != null) {
                list.Clear();
                return true;
            }

            // Type.GetMethod by name alone throws AmbiguousMatchException when the type has more
            // than one public Clear overload.
            MethodInfo method = obj.GetType().GetMethod("Clear");
            if (method != null) {
                method.Invoke(obj, BindingFlags.Default, null, new object[0], null);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same order as ClearCollection, using IList.Add or a public method named Add taking the
        /// item.
        /// </summary>
        internal static bool AddToCollection(object obj, object item) {
            IList list = obj as IList;
            if (list != null) {
                list.Add(item);
                return true;
            }

            MethodInfo method = obj.GetType().GetMethod("Add");
            if (method != null) {
                method.Invoke(obj, BindingFlags.Default, null, new object[] { item }, null);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The segment that ReplaceNamespacePrefix puts back after the prefix.
        /// </summary>
        internal static string ProductNamespace {
            get {
                return "WinForms";
            }
        }

        /// <summary>
        /// Point, string, Color and CLR primitives count; decimal and DateTime are not primitives,
        /// so they return false.
        /// </summary>
        internal static bool IsSimpleType(Type type) {
            return (type == typeof(Point) ||
                           type == typeof(string) ||
                           type.IsPrimitive ||
                           type == typeof(Color));
        }
    }
#endregion

    /// <exclude/>
    internal class PersistenceBase {
        /// <exclude/>
        protected const long ZeroLong = 0L;
        /// <summary>
        /// Values overlap between groups: KindNone and KindEmpty are both 0, KindSingle and
        /// KindFlagged both 1.
        /// </summary>
        protected const byte KindSingle = 1;
        protected const byte KindNone = 0;

        protected const byte KindEmpty = 0;
        protected const byte KindFlagged = 1;
        protected const byte KindIndexed = 2;
        protected const byte KindGrouped = 3;

        protected const byte ModeDefault = 0;
        protected const byte ModeIndexed = 1;
        protected const byte ModeSecond = 2;
        protected const byte ModeThird = 3;
        protected const byte ModeFourth = 4;
        protected const byte ModeFifth = 5;

        protected const byte StateNone = 0;
        protected const byte StateActive = 1;
        /// <summary>
        /// StateFull is 4, not 2.
        /// </summary>
        protected const byte StateFull = 4;

        protected PersFlags flags;
        protected int fileContents;
        protected int fileVersion;
        protected CultureInfo culture;
        protected EventHandler createObjectHandler;

        public PersistenceBase() {
            culture = CultureInfo.InvariantCulture;
        }

        public PersFlags Flags { get { return flags; } set { flags = value; } }
        public int FileContents    { get { return fileContents; } set { fileContents = value; } }
        public int FileVersion     { get { return fileVersion; } set { fileVersion = value; } }
        /// <summary>
        /// As in DefaultPersister, the culture setter ignores assignments.
        /// </summary>
        public CultureInfo Culture { get { return culture; } set { } }
        public EventHandler CreateObjectDelegate    { get { return createObjectHandler; } 
            set { createObjectHandler = value; } }

        public bool OpenElement(string name) { return true; }

        public void CloseElement() { }

        /// <summary>
        /// SByte, the unsigned codes and Single break out to null, as do codes not listed such as
        /// String, Object and Empty.
        /// </summary>
        protected static Type GetPrimitiveType(TypeCode v) {
            switch (v) {
                case TypeCode.Boolean: return typeof(bool);
                case TypeCode.Byte: return typeof(byte);
                case TypeCode.Char: return typeof(char);
                case TypeCode.SByte: 
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                case TypeCode.Single:
                    break;
                case TypeCode.Double: return typeof(double);
                case TypeCode.Int16: return typeof(short);
                case TypeCode.Int32: return typeof(int);
                case TypeCode.Int64: return typeof(long);
                case TypeCode.Decimal:  return typeof(decimal);
                case TypeCode.DateTime: return typeof(DateTime);
            }
            return null;
        }
    }
}
