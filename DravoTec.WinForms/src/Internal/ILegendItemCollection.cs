using System;
using System.Drawing;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms.Internal
{
    public interface ILegendItemCollection : ILegendBoxItemCollection
    {
        bool ShowInLegend { get; }
        int CountVisible();
        bool HasKeyLegends { get; }
        bool DrawLine(PaintMarkBase p);
        void BeforeLoop(PaintMarkBase p, bool reverse, bool useSA, ref bool showall);
        void AfterLoop(PaintMarkBase p);
        bool NextItem(PaintMarkBase p, bool showall, out string attr_compare, out string pointLabel, out ILegendBoxItem pointMarker, out int point_index);
        System.Drawing.Size GetTextExtent(IGraphicsEx g, Font f, out bool useNumericText, out Size minSize);
        bool GetHighlightArgs(Chart chart, int pointIdx, DravoTec.WinForms.Internal.Highlight.HighlightEventArgs args);
        ILabelCollection Labels { get; }
    }
}
