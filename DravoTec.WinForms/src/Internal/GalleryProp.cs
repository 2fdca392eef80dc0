using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum GalleryProp : long
    {
        Axis = 1L << 0,
        Marker = 1L << 1,
        Centered = 1L << 2,
        OneSeries = 1L << 3,
        Connected = 1L << 4,
        XY = 1L << 5,
        NeedPen = 1L << 6,
        Stacked = 1L << 7,
        No3D = 1L << 8,
        MustCluster = 1L << 9,
        Horz = 1L << 10,
        UseIniValues = 1L << 11,
        NoClip = 1L << 12,
        CustomLegend = 1L << 13,
        Percentage = 1L << 14,
        NoCluster = 1L << 15,
        SideBySide = 1L << 16,
        Cylinder = 1L << 17,
        No3DView = 1L << 18,
        NoDetect = 1L << 19,
        SeriesLayout = 1L << 20,
        AlwaysHorz = 1L << 21,
        AcumSeries = 1L << 22,
        NoMulti = 1L << 23,
        ConnectedZAxis = 1L << 24,
        InfoString = 1L << 25,
        ClipStraight = 1L << 26,
        NoCrossTab = 1L << 27,
        ScaleLayout = 1L << 28,
        Stackable = 1L << 29,
        ForcesZoom = 1L << 30,
        AcumScale = 1L << 31,
        CanUseSubGallery = 1L << 32,
        IsPolar = 1L << 33,
        CanOverrideLegend = 1L << 34,
        IsPie = 1L << 35,
        CanReverseLegend = 1L << 36,
        GridLayout = 1L << 37,
        NoTransparency = 1L << 38,
        ForcePointLabel = 1L << 39,
        ProcessData = 1L << 40,
        SupportPosition = 1L << 41,
        SupportCustomSelection = 1L << 42,
        ManageAxesScaleIfActive = 1L << 43
    }
}
