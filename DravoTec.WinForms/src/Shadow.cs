using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum Shadow
    {
        None,
        Fixed
    }
}
