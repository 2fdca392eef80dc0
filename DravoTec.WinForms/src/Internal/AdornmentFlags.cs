using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum AdornmentFlags
    {
        None = 0,
        AlwaysVisible = 0x1,
        Handled = 0x2,
        InternalLine = 0x4,
        FullBorder = 0x8,
        HANDLED = 0x10,
        NONE = 0x20,
        NoAutoRegion = 0x40,
        Default = 0x80,
        Outer = 0x100,
        External = 0x200,
        Invisisble = 0x400,
        RedrawOnUpdate = 0x800,
        MaskExternal = 0x1000,
        AdvancedDib = 0x2000,
        TransparentBackground = 0x4000
    }
}
