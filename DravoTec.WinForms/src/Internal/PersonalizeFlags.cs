using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum PersonalizeFlags
    {
        c = 0x1,
        d = 0x2,
        e = 0x4,
        g = 0x8,
        a = e | g
    }
}
