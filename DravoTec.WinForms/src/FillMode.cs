using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum FillMode
    {
        Solid,
        Gradient,
        Monochrome,
        Pattern
    }
}
