using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum BarFlags
    {
        InternalLine = 0x1,
        PlotAreaOnly = 0x2,
        Compact = 0x4,
        CompactPaint = 0x8,
        PaintBackground = 0x10,
        InteractiveOnly = 0x20,
        New = 0x40,
        SupportTitles = 0x80,
        Resizeable = 0x100,
        AdornmentGrabber = 0x200
    }
}
