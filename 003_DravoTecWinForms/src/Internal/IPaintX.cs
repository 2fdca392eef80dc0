using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IPaintX
    {
        bool PaintBackground(IGraphicsEx gr, Rectangle r, bool highRes, int ProximityPoints, int ProximityRectangles);
        bool PaintBefore(IGraphicsEx gr, Rectangle r, bool highRes, int ProximityPoints, int ProximityRectangles);
        bool PaintAfter(IGraphicsEx gr, Rectangle r, bool highRes, int ProximityPoints, int ProximityRectangles);
        bool PaintRecalc(IGraphicsEx gr, Rectangle r, bool highRes);
    }
}
