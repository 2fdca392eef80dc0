using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    [Flags]
    public enum ChartStyles
    {
        Monochrome = 0x1,
        DoubleBuffer = 0x2,
        ScrollBars = 0x4,
        ToolTips = 0x8,
        OnlyChart = 0x10,
        AllowScroll = 0x20,
        Crosshairs = 0x40,
        MenusOnDemand = 0x80,
        ExportXValues = 0x100,
        AssemblyNameOnly = 0x200,
        CacheImage = 0x400,
        NoTextSmoothing = 0x800,
        SideBySide = 0x1000,
        ForceDataDriven = 0x2000,
        GetTipDrag = 0x4000,
        PaintMarker = 0x8000,
        HideZLabels = 0x10000,
        PaintNoChart = 0x20000,
        FastLegends = 0x40000,
        NoLegInvalidate = 0x80000,
        UseAnimation = 0x100000,
        Default = DoubleBuffer | ScrollBars | ToolTips | AllowScroll
    }
}
