// chunk 6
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
        AssemblyVersions = 0x2000
    }
}
