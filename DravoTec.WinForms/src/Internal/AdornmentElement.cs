using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum AdornmentElement
    {
        ChartTitle,
        Background,
        Ambient
    }
}
