using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum Flag3D
    {
        None = 0,
        InternalBorder = 0x1,
        Horizontal = 0x2,
        PieHole = 0x4,
        CubeExactBorder = 0x8,
        NoShadow = 0x10
    }
}
