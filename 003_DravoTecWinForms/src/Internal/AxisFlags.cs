// chunk 3
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum AxisFlags
    {
        NonLinear = 0x1,
        PointAttr = 0x2
    }
}
