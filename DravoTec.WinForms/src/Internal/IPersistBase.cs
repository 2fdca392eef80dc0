using System;
using System.Drawing;
using System.Globalization;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// One object both reads and writes: each Serialize call stores the value when saving and
    /// replaces it when loading, returning whether the value was present.
    /// </summary>
    public interface IPersistBase : IDisposable
    {
        bool Start(object obj, string name, PersFlags flags);
        bool Serialize(string name, ref bool value, bool defaultValue);
        bool Serialize(string name, ref int value, int defaultValue);
        bool Serialize(string name, ref short value, short defaultValue);
        bool Serialize(string name, ref double value, double defaultValue);
        bool Serialize(string name, ref float value, float defaultValue);
        bool Serialize(string name, ref string value);
        bool Serialize(string name, ref Color value);
        bool Serialize(string name, ref Point value);
        bool Serialize(string name, ref Image value);
        bool Serialize(string name, ref Font value);
        Enum Serialize(string name, Enum value, Enum defaultValue);
        object Serialize(string name, object value, string typeName, ObjFlags flags);
        bool CanSerialize(string name);
        bool OpenElement(string name);
        void CloseElement();
        PersFlags Flags { get; set; }
        int FileContents { get; set; }
        int FileVersion { get; set; }
        CultureInfo Culture { get; set; }
        EventHandler CreateObjectDelegate { get; set; }
    }
}
