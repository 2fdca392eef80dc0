using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>Side a bar docks to; the order gives the margin bits (RepaintFlags 1 << dock).</summary>
    public enum DockArea
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
