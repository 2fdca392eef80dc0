using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public delegate void PointLabelEventHandler(object sender, PointLabelEventArgs e);
}
