using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Internal.Highlight
{
    public interface IHighlightObject
    {
        bool IsHighlight(Chart chart, object hitPoint, HighlightEventArgs e);
    }
}
