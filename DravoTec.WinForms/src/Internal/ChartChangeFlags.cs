using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum ChartChangeFlags
    {
        a = 0x1,
        b = 0x2,
        c = 0x4,
        d = 0x8,
        e = 0x10,
        g = 0x20,
        h = 0x40,
        i = 0x80,
        k = 0x100,
        l = 0x200,
        m = 0x400,
        o = 0x800,
        p = 0x1000,
        q = 0x2000,
        r = 0x4000,
        Reset = a | b | c | d | e | g | h | i | k | l | m | o | p | q | r
    }
}
