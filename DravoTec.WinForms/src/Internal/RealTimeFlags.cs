using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum RealTimeFlags
    {
        Inserting = 0x1,
        Appending = 0x2,
        BufferFull = 0x4,
        FastScrolling = 0x8,
        None2 = 0x10
    }
}
