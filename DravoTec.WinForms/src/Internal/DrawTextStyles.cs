using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum DrawTextStyles
    {
        None = 0,
        SingleLine = 0x1,
        RichText = 0x2,
        WordBreak = 0x4,
        NoClipping = 0x8,
        RightAlignBug = 0x10,
        AlignToPixels = 0x20,
        WordWrap = 0x40,
        NoClip = 0x80,
        NoWrap = 0x100
    }
}
