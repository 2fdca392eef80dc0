using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Chart element whose color a palette gives: the value indexes the palette's 28 element
    /// slots (Palette.GetElementColor), so names used by different parts for the same element
    /// share a slot. ScrollBar 4, TextLegend 13 and LEGEND_BACK 14 are the slots the legend code
    /// casts by number.
    /// </summary>
    public enum ElementColor
    {
        Background = 0,
        Text = 1,
        NoData = 2,
        BorderColor = 3,
        ScrollBar = 4,
        Grid = 5,
        AxisColor = 6,
        TickColor = 7,
        TextureColor = 8,
        LightAxis = 9,
        GridLinesData = 10,
        GridText = 11,
        LabelText = 12,
        TextLegend = 13,
        LEGEND_BACK = 14,
        BackColorData = 15,
        TextColorData = 16,
        BackColorDataAlternate = 17,
        TextColorDataAlternate = 18,
        BackColorHeader = 19,
        TextColorHeader = 20,
        MultiSeriesColor = 21,
        Shadow = 22,
        ShadowText = 23,
        Pane = 24,
        AttributesBorder = 25,
        AttributesLabels_Text = 26,
        Title = 27,

        Back = Background,
        BackColor = Background,
        Window = Background,
        TitleBack = Background,
        ToolBar = Background,
        eMask = Background,
        ForeColor = Text,
        Foreground = Text,
        ControlText = Text,
        Study = Text,
        BorderLine = BorderColor,
        LinesAndBorders = BorderColor,
        Line1 = BorderColor,
        GridColor = Grid,
        GridChart = Grid,
        Axis = AxisColor,
        AxisLine = AxisColor,
        YAxis = AxisColor,
        LimitsColor = AxisColor,
        LEGEND_TEXT = TextLegend,
        eLegendText = TextLegend,
        eLegendFrame = LEGEND_BACK,
        Palette = MultiSeriesColor,
        ShadowBorder = Shadow
    }
}
