using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IHitTest
    {
        IHitTestElement HitTest(int x, int y);
    }
}
