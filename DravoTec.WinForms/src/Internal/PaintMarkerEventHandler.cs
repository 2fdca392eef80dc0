using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public delegate void PaintMarkerEventHandler(object sender, PaintMarkerEventArgs e);
}
