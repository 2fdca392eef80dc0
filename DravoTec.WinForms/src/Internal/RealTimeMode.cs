using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum RealTimeMode
    {
        Loop,
        Scroll
    }
}
