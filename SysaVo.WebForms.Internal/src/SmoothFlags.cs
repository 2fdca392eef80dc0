using System;

namespace SysaVo.WebForms.Internal
{
    /// <summary>
    /// Smoothing choices for shapes and text.
    /// </summary>
    [Flags]
    public enum SmoothFlags
    {
        None          = 0x0000,
        Fill          = 0x0001,
        Border        = 0x0002,
        SmoothDefault = 0x0004,
        /// <summary>
        /// Masks the shape bits 0x0F; TextMask covers the text bits 0xF0.
        /// </summary>
        DrawMask      = 0x000F,
        Text          = 0x0010,
        TextSystem    = 0x0020,
        TextAntiAlias = 0x0040,
        TextMask      = 0x00F0,
        /// <summary>
        /// 0x0023 is Fill, Border and TextSystem together.
        /// </summary>
        Default       = 0x0023,
        /// <summary>
        /// The chart's names for the groups: SmoothingMode is the shape bits, TextRenderingHint
        /// the text bits, TextRendering grid-fitted anti-aliased text, PixelOffset half-pixel
        /// offsetting; All clears every smoothing choice.
        /// </summary>
        SmoothingMode = 0x000F,
        TextRenderingHint = 0x00F0,
        TextRendering = 0x0080,
        PixelOffset   = 0x0100,
        All           = 0x01FF
    }
}
