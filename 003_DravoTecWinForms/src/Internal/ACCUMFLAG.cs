// chunk 2
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum ACCUMFLAG
    {
        ReplacePercentage = 0x1,
        PerValue = 0x2,
        PerSeries = 0x4,
        Accumulate = 0x8,
        Default = 0x10
    }
}
