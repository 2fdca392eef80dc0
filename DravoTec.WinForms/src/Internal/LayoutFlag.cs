using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum LayoutFlag
    {
        FullLayout = 0x1,
        NoVisible = 0x2,
        Print = 0x4,
        BuiltinBorder = 0x8,
        Border = 0x10,
        IgnoreBars = 0x20,
        PrintLike = 0x40,
        Interactive = 0x80,
        ClientImage = 0x100
    }
}
