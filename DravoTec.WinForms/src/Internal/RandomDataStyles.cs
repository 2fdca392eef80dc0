using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum RandomDataStyles
    {
        None = 0,
        FromValues = 0x1,
        XValues = 0x2,
        Labels = 0x4,
        NegativeValues = 0x8,
        Disabled = 0x10
    }
}
