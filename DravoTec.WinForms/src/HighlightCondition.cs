using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum HighlightCondition
    {
        None,
        GreaterThan,
        LessThan,
        HighlightRegardless,
        Normal
    }
}
