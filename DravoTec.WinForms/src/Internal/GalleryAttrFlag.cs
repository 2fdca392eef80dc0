using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>Bits added to the hit type passed to IGalleryType.GetAttr(InfoString).</summary>
    [Flags]
    public enum GalleryAttrFlag
    {
        XData = 0x1000,
        IniData = 0x2000
    }
}
