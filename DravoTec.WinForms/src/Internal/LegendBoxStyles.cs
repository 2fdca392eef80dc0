using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum LegendBoxStyles
    {
        HidePartial = 0x1,
        Wordbreak = 0x2,
        ShowMenu = 0x4,
        NoColor = 0x8,
        RightAlign = 0x10
    }
}
