using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// What a paint call covers. The code reads some bits by number: Background is 4, InFrame 128
    /// (painted from the frame origin), Pass2 256 (the off-screen pass) and InsideBar 512.
    /// </summary>
    [Flags]
    public enum PaintBar : long
    {
        Client = 1L << 0,
        Border = 1L << 1,
        Background = 1L << 2,
        BuiltinBorder = 1L << 3,
        Adornment = 1L << 4,
        Offset = 1L << 5,
        NoClip = 1L << 6,
        InFrame = 1L << 7,
        Pass2 = 1L << 8,
        InsideBar = 1L << 9,
        PaintDataLabels = 1L << 10,
        PaintGrid = 1L << 11,
        UsePlotLogicalPos = 1L << 12,
        UseBarRectangle = 1L << 13,
        AllClipping = 1L << 14,
        MustPaintClient = 1L << 15,
        NoBorder = 1L << 16,
        Antialias = 1L << 17,
        Transparent = 1L << 18,
        Print = 1L << 19,
        Frame = 1L << 20,
        RenderAll = 1L << 21,
        /// <summary>RenderAll and RenderFull together: (paintBar &amp; RenderMask) == RenderFull asks for the full render alone.</summary>
        RenderMask = RenderAll | RenderFull,
        RenderFull = 1L << 23,
        NotificationEnterStats = 1L << 24,
        Flags = 1L << 25,
        LinesColor = 1L << 26,
        /// <summary>Printing, PrintPreview and AnyPrint are other names of the Print bit.</summary>
        Printing = Print,
        PrintOnly = 1L << 28,
        NotPrint = 1L << 29,
        All = 1L << 30,
        PaintChart = 1L << 31,
        PaintUpdateRect = 1L << 32,
        NoBars = 1L << 33,
        Flat = 1L << 34,
        AnyPrint = Print,
        Intern = 1L << 36,
        NoEvent = 1L << 37,
        PrintPreview = Print
    }
}
