using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum FrameState
    {
        FullBorder = 0x1,
        HasSize = 0x2,
        FullBorderAdornment = 0x4,
        LayoutPending = 0x8
    }
}
