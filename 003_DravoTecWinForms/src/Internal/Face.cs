// chunk 2
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum Face
    {
        Top = 0x1,
        Bottom = 0x2,
        NoSideBorders = 0x4,
        All = 0x8,
        Left = 0x10,
        Right = 0x20,
        LeftBorder = 0x40,
        Front = 0x80,
        Back = 0x100,
        RightBorder = 0x200,
        NoShadows = 0x400
    }
}
