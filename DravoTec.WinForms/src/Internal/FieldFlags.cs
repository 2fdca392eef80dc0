using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum FieldFlags
    {
        EndOfLine = 0x1,
        IsNumber = 0x2,
        IsString = 0x4
    }
}
