using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Sides of the plot area a point lies beyond. Horizontal is Left|Right, the SideMask (12)
    /// the segment clipping compares.
    /// </summary>
    [Flags]
    public enum Outside
    {
        None = 0,
        Up = 0x1,
        Down = 0x2,
        Left = 0x4,
        Right = 0x8,
        Vertical = Up | Down,
        Horizontal = Left | Right
    }
}
