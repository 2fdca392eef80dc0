// chunk 1
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public delegate void ChangedByUserEventHandler(object sender, ChangedByUserEventArgs e);
}
