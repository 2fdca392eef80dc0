// chunk 4
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum GradientType
    {
        Vertical,
        Angled,
        Horizontal,
        BackwardDiagonal,
        ForwardDiagonal,
        Radial
    }
}
