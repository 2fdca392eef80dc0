using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum IKeyboardXMethod
    {
        SetFocus,
        KeyDown,
        KeyUp
    }
}
