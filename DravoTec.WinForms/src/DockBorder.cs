using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum DockBorder
    {
        None,
        Internal,
        Thin,
        Auto,
        External,
        Raised1
    }
}
