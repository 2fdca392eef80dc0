using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum AttributesFlags
    {
        None = 0,
        Show3D = 0x1,
        Cluster = 0x2,
        EachBar = 0x4,
        InternalBorder = 0x8,
        Horizontal = 0x10,
        NoBorders = 0x20,
        HideSeries = 0x40,
        UseBorderForLines = 0x80,
        Bright = 0x100,
        Border = 0x200,
        OutlineAsLine = 0x400,
        BorderBetweenSegments = 0x800
    }
}
