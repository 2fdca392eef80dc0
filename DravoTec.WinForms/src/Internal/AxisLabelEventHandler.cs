using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public delegate void AxisLabelEventHandler(object sender, AxisLabelEventArgs e);
}
