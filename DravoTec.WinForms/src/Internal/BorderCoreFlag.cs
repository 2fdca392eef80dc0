using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum BorderCoreFlag
    {
        Left = 0x1,
        Right = 0x2,
        Top = 0x4,
        Bottom = 0x8,
        Swap = 0x10,
        Adjust = 0x20,
        /// <summary>All four sides: SimpleBorderCore tests (flags &amp; Rect) == Rect.</summary>
        Rect = Left | Right | Top | Bottom,
        Middle = 0x80
    }
}
