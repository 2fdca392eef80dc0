using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum DataGridHighlightStyle
    {
        None,
        Marker,
        Auto,
        Series
    }
}
