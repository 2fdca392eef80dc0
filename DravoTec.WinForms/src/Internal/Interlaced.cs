using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum Interlaced
    {
        None,
        Horizontal,
        Vertical
    }
}
