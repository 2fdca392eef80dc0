// chunk 3
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    [Flags]
    public enum CustomGridLineStyles
    {
        None = 0,
        HideText = 0x1,
        OutsideText = 0x2,
        HideLine = 0x4,
        ShowValue = 0x8,
        Hide = 0x10,
        BackOnly = 0x20,
        ColorText = 0x40,
        ShowAt = 0x80,
        Highlight = 0x100
    }
}
