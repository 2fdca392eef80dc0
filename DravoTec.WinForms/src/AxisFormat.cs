using System;

namespace DravoTec.WinForms
{
    /// <summary>
    /// How axis values are shown. The date and time kinds come last, from Date on.
    /// </summary>
    public enum AxisFormat
    {
        None,
        Number,
        Currency,
        Scientific,
        Percentage,
        Date,
        DateTime,
        LongDate,
        Time,
        // Fixed-point numbers, which is what None shows.
        Float = None
    }
}
