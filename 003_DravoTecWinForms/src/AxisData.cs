// chunk 3
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public interface AxisData
    {
        string FormatValue(double value, ValueFormat format);
        bool UsesDataRange();
        void RoundStep(double range, ref double min, ref double max);
    }
}
