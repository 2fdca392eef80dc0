using System;
using System.Drawing;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms.Internal
{
    public interface HighlightOwner
    {
        void HandleHighlight(object sender, HighlightEventArgs args);
    }
}
