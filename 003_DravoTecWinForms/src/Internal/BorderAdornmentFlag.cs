// chunk 4
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum BorderAdornmentFlag
    {
        TransparentBackground = 0x1
    }
}
