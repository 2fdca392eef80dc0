using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum LicenseTypes
    {
        Invalid = 0x1,
        Trial = 0x2,
        Expired = 0x4
    }
}
