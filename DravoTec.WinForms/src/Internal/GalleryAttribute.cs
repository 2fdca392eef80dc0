using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum GalleryAttribute
    {
        Highlight,
        NumSeriesPaint,
        DesignString,
        DesignObject,
        InfoString,
        DynamicSeries,
        Reset,
        NumTypes,
        DynamicSeriesOnMainGallery,
        DualData,
        IsValue,
        Legend,
        IndexedPalette,
        Label,
        Name,
        ScaleLimitMode,
        ToolbarCmd,
        PrepareObjects,
        Init,
        Detect,
        LabelCount,
        Labels,
        Design,
        Initialize,
        ImageNormal,
        Type,
        Description
    }
}
