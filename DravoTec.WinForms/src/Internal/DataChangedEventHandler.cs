using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public delegate void DataChangedEventHandler(object sender, DataChangedEventArgs e);
}
