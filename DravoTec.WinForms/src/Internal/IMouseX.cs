using System;
using System.Drawing;
using System.Windows.Forms;

namespace DravoTec.WinForms.Internal
{
    public interface IMouseX
    {
        bool MouseDown(MouseEventArgs mea);
        bool MouseUp(MouseEventArgs mea);
        bool MouseMove(MouseEventArgs mea);
    }
}
