using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    /// <summary>
    /// The built-in galleries. The galleries receive the value as their index: Bar 2, Curve 6,
    /// Step 8, Surface 10, Cube 12 and Gantt 20 are tested by number there. Values above Gantt
    /// (LastBuiltInGallery) are extension galleries; None marks no gallery.
    /// </summary>
    public enum Gallery
    {
        None = 0,
        Lines = 1,
        Bar = 2,
        Area = 3,
        Scatter = 4,
        Pie = 5,
        Curve = 6,
        Pareto = 7,
        Step = 8,
        HighLowClose = 9,
        Surface = 10,
        Radar = 11,
        Cube = 12,
        Doughnut = 13,
        Pyramid = 14,
        Bubble = 15,
        OpenHighLowClose = 16,
        Candlestick = 17,
        Contour = 18,
        CurveArea = 19,
        Gantt = 20
    }
}
