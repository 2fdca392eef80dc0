using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum BarState
    {
        SizePending = 0x1,
        Dragging = 0x2,
        AdornmentLayoutPending = 0x4,
        TitlesLayoutPending = 0x8,
        DockChanged = 0x10,
        ParentVisible = 0x20
    }
}
