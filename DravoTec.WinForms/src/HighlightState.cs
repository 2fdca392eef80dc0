using System;
using System.Drawing;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms
{
    public enum HighlightState
    {
        Normal,
        Dimmed,
        Highlighted,
        Never,
        Always
    }
}
