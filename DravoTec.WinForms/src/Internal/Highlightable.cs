using System;
using System.Drawing;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum Highlightable
    {
        No = 0x1,
        Yes = 0x2,
        Unknown = 0x4
    }
}
