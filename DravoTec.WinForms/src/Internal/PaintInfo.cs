using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// What a bar or an adornment paints with: the graphics, the paint flags, the rectangles of
    /// the bar (r), of its whole area (rAll), of its client part (rClient) and of the main
    /// (plot) part, the border and background adornments, and the adornment settings.
    /// </summary>
    public struct PaintInfo
    {
        public IGraphicsEx gx;
        public PaintBar paintBar;
        public Rectangle r;
        public Rectangle rAll;
        public Rectangle rClient;
        public Rectangle rMain;
        public IAdornment adornment;
        public IAdornment adornmentBack;
        public AdornmentInfo adornmentInfo;
    }
}
