using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public delegate void AxisEventHandler(object sender, AxisEventArgs e);
}
