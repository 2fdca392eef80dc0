using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum MultiFlag : long
    {
        None = 0,
        Gallery = 1L << 0,
        Color = 1L << 1,
        BorderColor = 1L << 2,
        SeparateSlice = 1L << 3,
        Stacked = 1L << 4,
        Visible = 1L << 5,
        PointLabelAlignment = 1L << 6,
        Pattern = 1L << 7,
        PointLabelTextColor = 1L << 8,
        PointLabelBackColor = 1L << 9,
        PointLabelBorderColor = 1L << 10,
        BorderWidth = 1L << 11,
        BorderStyle = 1L << 12,
        PointLabels = 1L << 13,
        LineCap = 1L << 14,
        SeriesOrder = 1L << 15,
        MarkerShape = 1L << 16,
        MarkerSize = 1L << 17,
        Picture = 1L << 18,
        PointLabelAngle = 1L << 19,
        FillMode = 1L << 20,
        BorderEffect = 1L << 21,
        BkColor = 1L << 22,
        AxisY = 1L << 23,
        Border = 1L << 24,
        PointLabelBorderWidth = 1L << 25,
        PointLabelFont = 1L << 26,
        MarkerFont = 1L << 27,
        Cluster = 1L << 28,
        CylSides = 1L << 29,
        Volume = 1L << 30,
        Link = 1L << 31,
        MarkerStep = 1L << 32,
        AxisX = 1L << 33,
        Tag = 1L << 34,
        Text = 1L << 35,
        InternalBorder = 1L << 36
    }
}
