using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public delegate void CustomPaintEventHandler(object sender, CustomPaintEventArgs e);
}
