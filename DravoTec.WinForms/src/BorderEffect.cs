using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum BorderEffect
    {
        None,
        Raised,
        Opposite,
        Dark,
        Shadow
    }
}
