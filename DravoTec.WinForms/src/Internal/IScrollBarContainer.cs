using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IScrollBarContainer
    {
        void UpdateScrollPosition(EmbeddedScrollBar scroller);
    }
}
