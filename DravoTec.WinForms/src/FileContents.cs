using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    [Flags]
    public enum FileContents
    {
        ColorsAndStyles = 0x1,
        General = 0x2,
        Fonts = 0x4,
        Text = 0x8,
        Scale = 0x10,
        Titles = 0x20,
        ScrollZoomInfo = 0x40,
        Template = 0x80,
        SeriesAttributes = 0x100,
        PerPointAttributes = 0x200,
        AxisSections = 0x400,
        CustomGridLines = 0x800,
        License = 0x1000,
        Data = 0x2000,
        PrinterInfo = 0x4000,
        Extensions = 0x8000,
        ReuseExtensions = 0x10000,
        DockableBars = 0x20000,
        DataBind = 0x40000,
        Default = 0x80000,
        CustomGridlinesText = 0x100000,
        TitlesText = 0x200000,
        Custom = 0x400000,
        ViewState = 0x800000
    }
}
