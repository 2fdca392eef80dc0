// chunk 5
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum AttributeCode
    {
        AxisY,
        Color,
        Text,
        Gallery,
        AxisX,
        Link,
        DelayedMultiMask,
        Stacked,
        AlternateColor,
        Pattern,
        BarShape,
        Volume,
        MarkerFont,
        Picture,
        MarkerSize,
        MarkerStep,
        MarkerShape,
        PointLabels_TextColor,
        PointLabels_Font,
        FillMode,
        PointLabels_Visible,
        SeparateSlice,
        Tag,
        Visible,
        Border_Color,
        Border_Width,
        PointLabels_Format,
        PointLabels_RichText,
        Line_StartCap,
        Line_Width,
        PointLabels_Offset,
        PointLabels_BorderWidth,
        Border_Effect,
        Border_Visible,
        PointLabels_LineAlignment,
        Border_Style,
        PointLabels_Alignment,
        PointLabels_Angle,
        Line_Style,
        PointLabels_BackColor,
        PointLabels_BorderColor,
        Border_UseForLines,
        Border_BetweenSegments,
        Line_EndCap
    }
}
