using System;
using System.Drawing;
using System.Windows.Forms;

namespace DravoTec.WinForms.Internal
{
    public interface IDockableBarMouse
    {
        bool OnMouseDown(MouseEventArgs e);
        bool OnMouseMove(MouseEventArgs e);
        bool OnMouseUp(MouseEventArgs e);
        void OnMouseLeave();
        void OnMouseEnter();
        void OnMouseHover();
        void OnCancel();
    }
}
