using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum LegendFlags
    {
        a = 0x1,
        b = 0x2
    }
}
