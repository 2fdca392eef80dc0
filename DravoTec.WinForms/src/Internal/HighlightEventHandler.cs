using System;
using System.Drawing;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms.Internal
{
    public delegate void HighlightEventHandler(object sender, HighlightEventArgs e);
}
