using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>How the licence is checked (read from the licence payload).</summary>
    [Flags]
    public enum BinaryChartReader
    {
        a = 0x1,
        b = 0x2,
        c = 0x4,
        d = 0x8
    }
}
