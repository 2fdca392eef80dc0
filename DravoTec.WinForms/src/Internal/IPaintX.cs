using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IPaintX
    {
        bool PaintBackground(IGraphicsEx gr, Rectangle r, bool printing, int logX, int logY);
        bool PaintBefore(IGraphicsEx gr, Rectangle r, bool printing, int logX, int logY);
        bool PaintAfter(IGraphicsEx gr, Rectangle r, bool printing, int logX, int logY);
        bool PaintRecalc(IGraphicsEx gr, Rectangle r, bool printing);
    }
}
