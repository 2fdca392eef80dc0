using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public delegate void ChangedByUserEventHandler(object sender, ChangedByUserEventArgs e);
}
