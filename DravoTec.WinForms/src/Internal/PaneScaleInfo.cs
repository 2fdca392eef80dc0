using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Layout of one pane: its series, depth rows, side-by-side groups and plot bounds.
    /// </summary>
    public struct PaneScaleInfo
    {
        public int seriesCount;
        public int depth;
        public int sideBySide;
        public Rectangle bounds;
    }
}
