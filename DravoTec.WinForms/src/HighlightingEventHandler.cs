using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public delegate void HighlightingEventHandler(object sender, HighlightingEventArgs e);
}
