using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    /// <summary>
    /// Computes one value from the points first..last of a series when data is compacted.
    /// </summary>
    public delegate double CompactFormulaHandler(IDataArray data, int series, int first, int last);
}
