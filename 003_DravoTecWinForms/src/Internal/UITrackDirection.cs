// chunk 4
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum UITrackDirection
    {
        Horizontal,
        Undefined,
        HorizontalMove,
        VerticalMove,
        Move,
        Split,
        OnArrow,
        Horz,
        Vert,
        Movement,
        Vertical
    }
}
