using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// How the paint loop accumulates values. Default (0) takes each value as it is.
    /// </summary>
    [Flags]
    public enum ACCUMFLAG
    {
        Default = 0,
        ReplacePercentage = 0x1,
        PerValue = 0x2,
        PerSeries = 0x4,
        Accumulate = 0x8
    }
}
