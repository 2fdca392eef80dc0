using System;

namespace DravoTec.WinForms
{
    /// <summary>
    /// How a custom grid line is drawn. The bits for text, line and outside text match the
    /// imported ShowText (inverted), ShowLine (inverted) and OutsideText settings.
    /// </summary>
    [Flags]
    public enum CustomGridLineStyles
    {
        None = 0,
        HideText = 0x1,
        ShowValue = 0x2,
        Hide = 0x4,
        BackOnly = 0x8,
        ColorText = 0x10,
        HideLine = 0x20,
        OutsideText = 0x40,
        ShowAt = 0x80,
        Highlight = 0x100
    }
}
