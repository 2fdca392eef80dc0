using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum LayoutClientState
    {
        PreLayout,
        Layout,
        PreLayoutPaint,
        LayoutPaint
    }
}
