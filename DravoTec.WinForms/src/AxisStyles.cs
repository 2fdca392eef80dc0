using System;

namespace DravoTec.WinForms
{
    /// <summary>
    /// Settings of an axis kept as one set of bits.
    /// </summary>
    [Flags]
    public enum AxisStyles : long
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
        RotateText = 0x1000,
        NotClipped = 0x2000,
        DetectArea = 0x4000,
        AutoMinorStep = 0x8000,
        AutoFirstLabel = 0x10000,
        AutoCenter = 0x20000,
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
        FitLabels = 0x20000000,
        TickFirstLabel = 0x400,
        ArrowsThinLarge = 0x800,
        HideFirstLabel = 0x40000,
        HideLastLabel = 0x40000000,
        EndAtActualCalc = 0x100000000,
        Logarithmic = 0x200000000,
        Automargins = 0x400000000,
        // Staggered labels are the two-level labels (the Staggered property reads Show2Levels).
        Staggered = Show2Levels,
        // Setting LabelAngle or Staggered clears AutoRotate so the automatic layout no longer
        // overrides them; the automatic layout is AutoLabelLayout.
        AutoRotate = AutoLabelLayout,
        NoLabels = HideText,
        // ForceZero matches the ForceZero property's default of true.
        Default = AutoScale | AutoLabelLayout | ForceZero | AutoMinorStep | AutoFirstLabel | AutoCenter | RoundStep
    }
}
