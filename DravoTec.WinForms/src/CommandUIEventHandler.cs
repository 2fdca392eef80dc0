using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public delegate void CommandUIEventHandler(object sender, CommandUIEventArgs e);
}
