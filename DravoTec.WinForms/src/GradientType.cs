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
        Radial,
        /// <summary>From the edges of the diamond inscribed in the area to its center.</summary>
        Diamond,
        /// <summary>From the top-left corner down to the bottom-right one: ForwardDiagonal.</summary>
        DiagonalRight = ForwardDiagonal
    }
}
