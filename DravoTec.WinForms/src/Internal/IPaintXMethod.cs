using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum IPaintXMethod
    {
        PaintBackground,
        PaintBefore,
        PaintAfter,
        PaintRecalc
    }
}
