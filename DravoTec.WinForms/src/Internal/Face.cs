using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Faces of a 3D solid to draw. The low 16 bits carry a BorderEffect. For horizontal solids
    /// Renderer3D exchanges Right/Left with Top/Bottom by a two-bit shift, so each pair keeps its
    /// place: the value end of a bar is Top upright and Right lying down.
    /// </summary>
    [Flags]
    public enum Face
    {
        Front = 0x10000,
        Back = 0x20000,
        Right = 0x40000,
        Left = 0x80000,
        Top = 0x100000,
        Bottom = 0x200000,
        All = Front | Back | Right | Left | Top | Bottom,
        NoSideBorders = 0x400000,
        NoShadows = 0x800000,
        LeftBorder = 0x2000000,
        RightBorder = 0x4000000
    }
}
