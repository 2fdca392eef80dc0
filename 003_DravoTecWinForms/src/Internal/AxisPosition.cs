// chunk 3
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum AxisPosition
    {
        Far,
        Near
    }
}
