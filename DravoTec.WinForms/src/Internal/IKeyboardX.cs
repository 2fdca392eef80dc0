using System;
using System.Drawing;
using System.Windows.Forms;

namespace DravoTec.WinForms.Internal
{
    public interface IKeyboardX
    {
        bool KeyDown(KeyEventArgs kea);
        bool KeyUp(KeyEventArgs kea);
        bool SetFocus(bool hasFocus);
    }
}
