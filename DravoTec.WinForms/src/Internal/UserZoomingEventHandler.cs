using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public delegate void UserZoomingEventHandler(object sender, UserZoomingEventArgs e);
}
