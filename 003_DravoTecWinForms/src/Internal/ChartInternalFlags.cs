// chunk 1
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum ChartInternalFlags
    {
        None = 0,
        HasExtensions2 = 0x1
    }
}
