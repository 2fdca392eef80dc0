// chunk 2
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum Outside
    {
        None = 0,
        Up = 0x1,
        Vertical = 0x2,
        Left = 0x4,
        Right = 0x8,
        Down = 0x10,
        Horizontal = 0x20
    }
}
