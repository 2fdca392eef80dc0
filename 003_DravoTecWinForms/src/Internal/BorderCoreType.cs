// chunk 4
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum BorderCoreType
    {
        RectTopLeft = 0x1,
        RectRightBottomInside = 0x2,
        Outer = 0x4,
        Inner = 0x8,
        RaisedInner = 0x10,
        SunkenOuter = 0x20,
        SunkenInner = 0x40,
        RaisedOuter = 0x80,
        Flat = 0x100,
        DarkOuter = 0x200,
        LightOuter = 0x400
    }
}
