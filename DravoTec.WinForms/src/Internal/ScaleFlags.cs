using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum ScaleFlags
    {
        Print = 0x1,
        EvenSpacing = 0x2,
        IgnoreInvalDraw = 0x4,
        Floor = 0x8,
        InvalidGallery = 0x10,
        AutoLoaded = 0x20,
        PersLoading = 0x40,
        WorkAround = 0x80
    }
}
