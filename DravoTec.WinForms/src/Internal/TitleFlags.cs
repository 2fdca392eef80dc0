using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum TitleFlags
    {
        PlotAreaOnly = 0x1,
        RichText = 0x2,
        Hidden = 0x4,
        AutoDock = 0x8,
        Arranged = 0x10,
        Free = 0x20,
        Primary = 0x40,
        AdornmentDrawn = 0x80,
        AdornmentPending = 0x100,
        InFrame = 0x200,
        Locked = 0x400
    }
}
