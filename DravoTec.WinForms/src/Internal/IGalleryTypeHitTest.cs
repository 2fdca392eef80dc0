using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IGalleryTypeHitTest
    {
        bool HitTest(int index, PaintMarkBase pmb, int X, int Y, out IUIObject io);
    }
}
