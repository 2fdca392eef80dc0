using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IAdornment : IDisposable
    {
        void RecalcLayout(AdornmentItem item, ref Rectangle rc, ref Rectangle rc2, int anchorPos);
        void GetInternalOffset(IAdornment background, DockArea area, out int dx, out int dy);
        AdornmentFlags Flags { get; }
        IAdornmentHost Host { get; set; }
        Color Color { get; set; }
        void Draw(Graphics gfx, Rectangle rect, Color clr);
        AdornmentFlags Draw(AdornmentItem item, IGraphicsEx gx, ref Rectangle rc, ref AdornmentInfo info, ref PaintInfo pi);
    }
}
