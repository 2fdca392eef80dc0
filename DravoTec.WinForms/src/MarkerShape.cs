using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    /// <summary>
    /// Marker shapes. Many cycles through the eleven shapes from Rect to Picture by series; a
    /// negative value is a character drawn with the marker font.
    /// </summary>
    public enum MarkerShape
    {
        None,
        Rect,
        Circle,
        Triangle,
        Marble,
        Diamond,
        Cross,
        InvertedTriangle,
        X,
        HorizontalLine,
        VerticalLine,
        Picture,
        Many
    }
}
