// chunk 2
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum Gallery
    {
        Lines,
        HighLowClose,
        Gantt,
        Candlestick,
        Scatter,
        Bar,
        Pie,
        OpenHighLowClose,
        CurveArea,
        Area,
        None,
        Cube,
        Curve,
        Step,
        Doughnut,
        Contour,
        Radar,
        Pareto,
        Surface,
        Bubble,
        Pyramid
    }
}
