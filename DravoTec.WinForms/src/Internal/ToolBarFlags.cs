using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum ToolBarFlags
    {
        Vertical = 0x1,
        TextOnly = 0x2,
        Dirty = 0x4,
        Executing = 0x8,
        LargeImages = 0x10,
        Hidden = 0x20
    }
}
