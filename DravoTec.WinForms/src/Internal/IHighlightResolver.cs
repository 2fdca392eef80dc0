using System;
using System.Drawing;
using System.Windows.Forms;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms.Internal
{
    public interface IHighlightResolver
    {
        HighlightState GetState(HighlightType highType, object item);
        Highlightable CanHighlight(HighlightType highType, object item);
        bool OnKey(bool down, KeyEventArgs e);
        HighlightingEventArgs GetHighlightingEventArgs();
    }
}
