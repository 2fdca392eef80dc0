/*
 * The persistence contract. An IPersistable object saves itself through an IPersistWriter and
 * loads itself through an IPersistReader. Both share style, file version and element nesting
 * through IPersistBase. Writers take one value per property name. Readers fill a value passed by
 * ref and return a bool, and the object, collection and array reads report wasRead instead. Enums
 * travel as ulong together with their Type, and objects, collections and arrays carry their
 * declared types.
 */
using System;
using System.Collections.Generic;
namespace SysaVo.WebForms.Internal
{
    /// <summary>
    /// A flags enum, so styles combine: KeepOldValues | HumanReadable is 0x03.
    /// </summary>
    [Flags]
    public enum PersistableStyle
    {
        None = 0,
        KeepOldValues = 0x01,
        HumanReadable = 0x02,
        /// <summary>
        /// Java is 0x10, so it combines with the others without overlap; 0x01 | 0x10 is 0x11.
        /// </summary>
        Java = 0x0010
    }

    /// <summary>
    /// Not a flags enum, so a persister reports exactly one of these modes.
    /// </summary>
    public enum SerializationType
    {
        SerializeSetProperties,
        SerializeDirtyProperties,
        CompatibilityMode,
    }

    /// <summary>
    /// Shared by readers and writers; disposable, so each persister is disposed when the work is
    /// done.
    /// </summary>
    public interface IPersistBase : IDisposable
    {
        PersistableStyle Style { get; set;}
        int FileContents { get; set; }
        int FileVersion { get; set;}
        SerializationType SerializationType { get; }

        /// <summary>
        /// Elements nest, so pair each successful OpenElement with a CloseElement to keep the
        /// nesting balanced.
        /// </summary>
        bool OpenElement(string name);
        void CloseElement();

        /// <summary>
        /// Starts work on the root object under a signature string and reports success as a bool.
        /// </summary>
        bool Start(object mainObject, string signature);
    }

    [CLSCompliant(false)]
    public interface IPersistReader : IPersistBase {
        /// <summary>
        /// Registers assemblies with the reader, either by AssemblyName or by name plus version.
        /// </summary>
        void AddAssemblyReference(System.Reflection.AssemblyName assemblyName);
        void AddAssemblyReference(string name, Version version);
        
        /// <summary>
        /// Each Read overload looks up propertyName and fills value by ref; check the bool result
        /// before using the value.
        /// </summary>
        bool Read(string propertyName, ref bool value);
        bool Read(string propertyName, ref byte value);
        bool Read(string propertyName, ref short value);
        bool Read(string propertyName, ref ushort value);
        bool Read(string propertyName, ref int value);
        bool Read(string propertyName, ref uint value);
        bool Read(string propertyName, ref long value);
        bool Read(string propertyName, ref ulong value);
        bool Read(string propertyName, ref double value);
        bool Read(string propertyName, ref float value);
        bool Read(string propertyName, ref string value);
        bool Read(string propertyName, ref DateTime value);
        bool Read(string propertyName, ref System.Drawing.Color value);
        bool Read(string propertyName, ref System.Drawing.Font value);
        bool Read(string propertyName, ref System.Drawing.Image value);
        bool Read(string propertyName, ref System.Globalization.CultureInfo value);
        bool Read(string propertyName, ref Type value);

        /// <summary>
        /// Enums come back as ulong; convert them with Enum.ToObject(enumType, n) and then cast.
        /// </summary>
        ulong ReadEnum(string propertyName, Type enumType, out bool wasRead);
        /// <summary>
        /// reference is passed in together with the target type; wasRead reports whether anything
        /// was read.
        /// </summary>
        object ReadObject(string propertyName, object reference, Type type, out bool wasRead);
        System.Collections.ICollection ReadCollection(string propertyName, System.Collections.ICollection collection, Type collectionType, Type itemType, out bool wasRead);
        Array ReadArray(string propertyName, Array array, Type arrayType, Type itemType, out bool wasRead);
    }

    [CLSCompliant(false)]
    public interface IPersistWriter : IPersistBase
    {
        /// <summary>
        /// The Write overloads mirror the Read overloads type for type, so each value is read back
        /// with the matching Read.
        /// </summary>
        void Write(string propertyName, bool b);
        void Write(string propertyName, byte n);
        void Write(string propertyName, short n);
        void Write(string propertyName, ushort n);
        void Write(string propertyName, int n);
        void Write(string propertyName, uint n);
        void Write(string propertyName, long n);
        void Write(string propertyName, ulong n);
        void Write(string propertyName, double d);
        void Write(string propertyName, float f);
        void Write(string propertyName, string s);
        void Write(string propertyName, DateTime value);
        void Write(string propertyName, System.Drawing.Color color);
        void Write(string propertyName, System.Drawing.Font font);
        void Write(string propertyName, System.Drawing.Image image);
        void Write(string propertyName, System.Globalization.CultureInfo culture);
        void Write(string propertyName, Type type);

        /// <summary>
        /// Enums are passed as ulong plus their Type, which matches ReadEnum.
        /// </summary>
        void WriteEnum(string propertyName, ulong n, Type type);
        void WriteObject(string propertyName, object obj, Type type);
        /// <summary>
        /// Collections and arrays pass both the container type and the item type, which matches
        /// ReadCollection and ReadArray.
        /// </summary>
        void WriteCollection(string propertyName, System.Collections.ICollection collection, Type collectionType, Type itemType);
        void WriteArray(string propertyName, Array array, Type arrayType, Type itemType);
    }

    /// <summary>
    /// Save and Load should visit the same properties, so that a round trip restores the object.
    /// </summary>
    [CLSCompliant(false)]
    public interface IPersistable
    {
        void Save(IPersistWriter writer);
        void Load(IPersistReader reader);
    }
}
