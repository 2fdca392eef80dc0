// chunk 5
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal.Highlight
{
    [Flags]
    public enum HighlightModes
    {
        None = 0,
        Immediate = 0x1,
        On = 0x2,
        Transition = 0x4,
        GlobalChange = 0x8,
        Dimmed = 0x10
    }
}
