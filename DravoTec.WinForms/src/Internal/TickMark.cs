using System;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Where a tick mark is drawn relative to the axis line: inside the plot, outside it, or across
    /// the line.
    /// </summary>
    public enum TickMark
    {
        None,
        Inside,
        Outside,
        Cross
    }
}
