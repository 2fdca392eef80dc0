using System;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum AxisFlags
    {
        None = 0,
        NonLinear = 0x1,
        PointAttr = 0x2
    }
}
