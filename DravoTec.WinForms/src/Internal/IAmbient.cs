using System;
using System.Drawing;
using System.Globalization;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms.Internal
{
    public interface IAmbient : IAmbientDisplay
    {
        void Repaint(RepaintFlags flags);
        Color GetPaletteColor(int index);
        Color GetDefaultSeriesColor(int series);
        CultureInfo Culture { get; }
        bool DesignMode { get; }
        string GetStringFromTable(string key);
        bool IsSeriesVisible(int series);
        bool IsSeriesStacked(int series);
        void GetSeriesAxes(int series, out AxisX axisX, out AxisY axisY);
        void ReplaceAxis(Axis oldAxis, Axis newAxis);
        ICommand GetCommand(CommandId id);
        ScaleInfoBase ScaleInfo { get; }
        AttributesBase GlobalAttributes { get; }
        void PrepareGraphics(IGraphicsEx g);
        DravoTec.WinForms.Internal.Highlight.IHighlightManager HighlightManager { get; }
        ILegendItemCollection[] LegendBoxItems { get; }
        void ReloadLegendBox();
        void UpdateScaleInfo(IGraphicsEx graphics, bool horizontal, Rectangle rc);
        bool RightToLeft { get; }
        void RemoveSeriesAttributes(int index);
        void AfterUserChange();
        bool HasEvent { get; }
        bool HasExtensions { get; }
        void SetFocus();
        bool ShowPropertiesDialog(object context, int pageNumber);
    }
}
