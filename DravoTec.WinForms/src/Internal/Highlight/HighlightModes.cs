using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal.Highlight
{
    /// <summary>
    /// The low three bits are shared with the persistent flags of HighlightAttributes (0x2 dimmed,
    /// 0x4 url), which are merged into every mode raised.
    /// </summary>
    [Flags]
    public enum HighlightModes
    {
        None = 0,
        Immediate = 0x1,
        Dimmed = 0x2,
        On = 0x8,
        Transition = 0x10,
        GlobalChange = 0x20
    }
}
