// chunk 3
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    [Flags]
    public enum AxisStyles
    {
        None = 0,
        AutoScale = 0x1,
        Inverted = 0x2,
        Show2Levels = 0x4,
        Hide = 0x8,
        HideText = 0x10,
        Notify = 0x20,
        GridFront = 0x40,
        AutoLabelLayout = 0x80,
        ForceZero = 0x100,
        BreakZero = 0x200,
        AutoRotate = 0x400,
        Default = 0x800,
        RotateText = 0x1000,
        NotClipped = 0x2000,
        DetectArea = 0x4000,
        AutoMinorStep = 0x8000,
        AutoFirstLabel = 0x10000,
        AutoCenter = 0x20000,
        Staggered = 0x40000,
        RoundStep = 0x80000,
        IgnoreLabels = 0x100000,
        SingleLine = 0x200000,
        FixRightAligned = 0x400000,
        Centered = 0x800000,
        ShowEnds = 0x1000000,
        LongTick = 0x2000000,
        LeftAligned = 0x4000000,
        HighlightValues = 0x8000000,
        DoNotReset = 0x10000000,
        FitLabels = 0x20000000
    }
}
