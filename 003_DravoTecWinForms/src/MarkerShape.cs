// chunk 2
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum MarkerShape
    {
        None,
        Rect,
        Marble,
        Picture,
        Circle,
        Triangle,
        Many,
        Diamond,
        Cross,
        InvertedTriangle,
        X,
        HorizontalLine,
        VerticalLine
    }
}
