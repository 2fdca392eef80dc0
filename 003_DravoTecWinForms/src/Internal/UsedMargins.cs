// chunk 3
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum UsedMargins
    {
        Left,
        Right,
        Bottom,
        Top
    }
}
