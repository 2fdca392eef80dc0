using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The stock skins of ImageBorder. ImageBorder keeps one table slot per value, so the values
    /// run from 0 without gaps; 3 to 5 share the images of the Arch set, 7 to 13 those of Solid
    /// and 17 to 19 those of Rounded. RoundedShadow (18) is the chart's default border.
    /// </summary>
    public enum ImageBorderType
    {
        Flat = 0,
        Bevel = 1,
        Glass = 2,
        Arch = 3,
        ArchShadow = 4,
        ArchLight = 5,
        Frame = 6,
        Solid = 7,
        SolidShadow = 8,
        SolidThin = 9,
        SolidThick = 10,
        SolidDouble = 11,
        SolidLight = 12,
        SolidDark = 13,
        Emboss = 14,
        Panel = 15,
        Tab = 16,
        Rounded = 17,
        RoundedShadow = 18,
        RoundedLight = 19
    }
}
