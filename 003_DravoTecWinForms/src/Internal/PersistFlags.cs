// chunk 6
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum PersistFlags
    {
        Importing = 0x1,
        ExportToScript = 0x2,
        SeriailizeDynamicDefaultsInCollection = 0x4,
        BindToDataObject = 0x8
    }
}
