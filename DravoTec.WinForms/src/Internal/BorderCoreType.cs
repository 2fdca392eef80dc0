using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The layers of an edge (SimpleBorderCore). Each outer kind includes the Outer bit and each
    /// inner kind the Inner bit: SimpleBorderCore counts one pixel per layer from those bits and
    /// picks the colors from the kinds.
    /// </summary>
    [Flags]
    public enum BorderCoreType
    {
        Outer = 0x1,
        Inner = 0x2,
        RaisedOuter = Outer | 0x4,
        SunkenOuter = Outer | 0x8,
        DarkOuter = Outer | 0x10,
        LightOuter = Outer | 0x20,
        RaisedInner = Inner | 0x40,
        SunkenInner = Inner | 0x80,
        Flat = 0x100,
        /// <summary>The outer layer of the pane edge, darker at the top and left: SunkenOuter.</summary>
        RectTopLeft = SunkenOuter,
        /// <summary>The inner layer of the pane edge, lighter at the right and bottom: SunkenInner.</summary>
        RectRightBottomInside = SunkenInner
    }
}
