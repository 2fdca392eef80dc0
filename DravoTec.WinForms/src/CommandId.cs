using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    /// <summary>
    /// The chart's built-in commands. A command's ID is 0x7300 plus its index in the command
    /// table (Tools.Commands), so CommandId - 0x7300 is the index the chart passes to
    /// GetCommandFromIndex. Blocks the code walks by offset: the six axis commands of Y (AxisGrid)
    /// and of X (AxisXGrid); StackedNo, AxesNone and FillModeSolid plus the enum value; ToolLeft
    /// (also named ToolAlign and LegendLeft) plus the dock area; CompactNone plus the compaction
    /// step (the Compact menu, 0x7376, holds them). The galleries follow at 0x7329 (Lines) to
    /// 0x733C (Gantt), the context menus at 33 (series), 34 (chart), 35 (axis), 36 (title), 37
    /// (legend), 39 (grid line) and 99 (data grid).
    /// </summary>
    public enum CommandId
    {
        FirstPredefined = 0x7300,
        ExportFile = 0x7301,
        PrintDialog = 0x7302,
        Print = 0x7303,
        PageSetup = 0x7304,
        Show3D = 0x7305,
        Rotate = 0x7306,
        Cluster = 0x7307,
        Zoom = 0x7308,
        Gallery = 0x7309,
        EditTitle = 0x730A,
        Color = 0x730B,
        TextColor = 0x730C,
        PaletteSelector = 0x730D,
        Options = 0x730E,
        ToolBar = 0x730F,
        MenuBar = 0x7310,
        ExportBitmap = 0x7311,
        DataGrid = 0x7312,
        LegendBox = 0x7313,
        ExportData = 0x7314,
        ExportMetafile = 0x7315,
        Line = 0x7316,
        ColorSelector = 0x7317,
        ColorCombo = 0x7318,
        Font = 0x7319,
        PointLabels = 0x731A,
        ShowText = 0x731B,
        LegendFont = 0x731C,
        ToolLeft = 0x731D,
        ContextMenuAxis = 0x7323,
        StackedNo = 0x733D,
        AxesNone = 0x7340,
        FillModeSolid = 0x7344,
        Settings = 0x734E,
        LoadPersonalized = 0x734A,
        SavePersonalized = 0x734B,
        RestoreDefaults = 0x734C,
        Antialiasing = 0x734D,
        RotateX = 0x734F,
        RotateY = 0x7350,
        View3D = 0x7351,
        AxesOptionsDialog = 0x7352,
        AxisGrid = 0x7353,
        AxisInterlaced = 0x7354,
        AxisVisible = 0x7355,
        AxisShowLabels = 0x7356,
        AxisVertical = 0x7357,
        Axis2Levels = 0x7358,
        AxisXGrid = 0x7359,
        AxisXInterlaced = 0x735A,
        AxisXVisible = 0x735B,
        AxisXShowLabels = 0x735C,
        AxisXVertical = 0x735D,
        AxisX2Levels = 0x735E,
        BringSeriesToFront = 0x7361,
        SendSeriesToBack = 0x7362,
        Zoom100 = 0x7364,
        Zoom150 = 0x7365,
        Zoom200 = 0x7366,
        Zoom400 = 0x7367,
        PrintPreview = 0x7368,
        ToolAlign = ToolLeft,
        LegendLeft = ToolLeft,
        CompactNone = 0x7377,
        CompactDay = 0x7378,
        CompactMonth = 0x737A,
        CompactQuarter = 0x737B,
        CompactYear = 0x737C
    }
}
