// chunk 3
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum AxisFormat
    {
        None,
        Date,
        Time,
        DateTime,
        LongDate,
        Percentage,
        Number,
        Currency,
        Scientific
    }
}
