using System;
using System.Drawing;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms.Internal
{
    public interface IHighlightSource
    {
        bool IsHighlight(Chart chart, Point point, HighlightEventArgs e);
        void ResetMouse();
    }
}
