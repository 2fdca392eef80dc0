using System;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The side of the plot area an axis is drawn on.
    /// </summary>
    public enum AxisPosition
    {
        Near,
        Far
    }
}
