using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal.Highlight
{
    public enum HighlightType
    {
        Series,
        SeriesPoint,
        Point,
        Axis,
        AxisValue,
        CustomGridLine,
        AxisSection,
        Attributes,
        AxisSectionText,
        Pane
    }
}
