using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public delegate void GetTipEventHandler(object sender, GetTipEventArgs e);
}
