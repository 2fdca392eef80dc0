using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public delegate void ProcessUrlEventHandler(object sender, ProcessUrlEventArgs e);
}
