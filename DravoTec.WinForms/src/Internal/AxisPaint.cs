using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum AxisPaint
    {
        None = 0,
        Before = 0x1,
        Grid = 0x2,
        After = 0x4,
        Labels = 0x8,
        Detected = 0x10,
        CustomGrid = 0x20,
        Axis = 0x40,
        Title = 0x80,
        NoBorder = 0x100,
        FullPaint = 0x200
    }
}
