using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum PersFlags
    {
        None = 0,
        Reading = 0x1,
        Merge = 0x2,
        Verbose = 0x4,
        UseFullAssemblyName = 0x8,
        IgnoreTypeVersion = 0x10,
        PartialName = 0x20,
        Template = 0x40,
        Read = 0x80,
        SubKey = 0x100,
        Strings = 0x200,
        OldFormat = 0x400,
        SearchAssembly = 0x800,
        Literals = 0x1000,
        AssemblyVersions = 0x2000,
        // Modes a persister may carry; the objects test them on IPersistBase.Flags.
        Importing = 0x4000,
        ExportToScript = 0x8000,
        SeriailizeDynamicDefaultsInCollection = 0x10000,
        BindToDataObject = 0x20000,
        EarlyVersion = 0x40000,
        MSbuildCreate = 0x80000,
        Brief = 0x100000,
        M4DLimits = 0x200000,
        // Properties are written as attributes of their element (the annotations skip "_Build" then).
        PropertyAsAttributes = 0x400000,
        // The statistical galleries store only which gallery is current, not its options.
        Gallery = 0x800000
    }
}
