using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    [Flags]
    public enum DataSourceStyles
    {
        RewindBeforeReading = 0x1,
        KeepScale = 0x2,
        Transpose = 0x4,
        KeepSeriesLegend = 0x8,
        KeepLabels = 0x10,
        ReadXValues = 0x20,
        ReadYFromValues = 0x40,
        DatesAsLabels = 0x80
    }
}
