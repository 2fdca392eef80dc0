using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public delegate void HitTestEventHandler(object sender, HitTestEventArgs e);
}
