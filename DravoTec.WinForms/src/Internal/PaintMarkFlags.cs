using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum PaintMarkFlags
    {
        UseXData = 0x1,
        InBetween = 0x2,
        HighlightPoint = 0x4,
        HighlightMarker = 0x8,
        NoHighlightAttr = 0x10,
        HighlightSeries = 0x20,
        NewBrush = 0x40,
        NewPen = 0x80,
        FirstStack = 0x100,
        LastStack = 0x200,
        MiddleStack = 0x400,
        ChangedAttr = 0x800,
        Patterns = 0x1000,
        Pens = 0x2000
    }
}
