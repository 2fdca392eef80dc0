using System;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The plot margins that hold an axis; the bits match the margin bits of RepaintFlags.
    /// </summary>
    [Flags]
    public enum UsedMargins
    {
        None = 0,
        Left = 0x1,
        Top = 0x2,
        Right = 0x4,
        Bottom = 0x8
    }
}
