// chunk 2
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    /// <summary>
    /// The built-in galleries. None marks no gallery; values above Gantt (LastBuiltInGallery, 20)
    /// are extension galleries.
    /// </summary>
    public enum Gallery
    {
        None,
        Lines,
        Bar,
        Area,
        Curve,
        CurveArea,
        Step,
        Scatter,
        Pie,
        Doughnut,
        Pyramid,
        Radar,
        Bubble,
        Surface,
        Contour,
        Cube,
        HighLowClose,
        OpenHighLowClose,
        Candlestick,
        Pareto,
        Gantt
    }
}
