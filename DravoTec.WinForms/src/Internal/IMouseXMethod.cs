using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum IMouseXMethod
    {
        MouseDown,
        MouseUp,
        MouseMove
    }
}
