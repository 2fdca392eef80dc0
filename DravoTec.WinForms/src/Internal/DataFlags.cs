using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Its namespace qualifies the chart's resource names (Chart.GetQualifiedName).
    /// </summary>
    [Flags]
    public enum DataFlags
    {
        None = 0
    }
}
