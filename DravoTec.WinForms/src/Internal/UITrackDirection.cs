using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// How an object follows the mouse once tracking begins. Horizontal and Horz are other names
    /// of HorizontalMove, Vertical and Vert of VerticalMove, Movement of Move.
    /// </summary>
    public enum UITrackDirection
    {
        Undefined,
        HorizontalMove,
        VerticalMove,
        Move,
        Split,
        OnArrow,
        Horizontal = HorizontalMove,
        Horz = HorizontalMove,
        Vertical = VerticalMove,
        Vert = VerticalMove,
        Movement = Move
    }
}
