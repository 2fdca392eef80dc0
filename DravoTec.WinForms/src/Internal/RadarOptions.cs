using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum RadarOptions
    {
        ShowLines = 0x1,
        FillArea = 0x2,
        Circular = 0x4,
        Closed = 0x8,
        Clockwise = 0x10,
        Shadows = 0x20,
        // the options whose named default is true when they are saved one by one
        Default = ShowLines | Closed | Clockwise
    }
}
