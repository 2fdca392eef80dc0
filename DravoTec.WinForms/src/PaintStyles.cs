using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    [Flags]
    public enum PaintStyles
    {
        None = 0,
        Print = 0x1
    }
}
