using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The numeric order follows AttributesBase's multi-flag map and PointAttributes' type table,
    /// which are both indexed by this value.
    /// </summary>
    public enum AttributeCode
    {
        BarShape,
        MarkerShape,
        MarkerSize,
        Picture,
        Volume,
        Border_Width,
        Border_Style,
        Line_Width,
        Line_Style,
        Border_Color,
        PointLabels_Alignment,
        PointLabels_Angle,
        FillMode,
        Border_Effect,
        Color,
        AlternateColor,
        Link,
        MarkerStep,
        Stacked,
        AxisY,
        AxisX,
        Gallery,
        Pattern,
        Visible,
        Border_Visible,
        PointLabels_Visible,
        SeparateSlice,
        PointLabels_TextColor,
        PointLabels_BackColor,
        PointLabels_BorderColor,
        PointLabels_BorderWidth,
        PointLabels_Font,
        Tag,
        Text,
        Line_StartCap,
        Line_EndCap,
        Border_BetweenSegments,
        MarkerFont,
        PointLabels_LineAlignment,
        PointLabels_Offset,
        PointLabels_Format,
        PointLabels_RichText,
        Border_UseForLines,
        DelayedMultiMask
    }
}
