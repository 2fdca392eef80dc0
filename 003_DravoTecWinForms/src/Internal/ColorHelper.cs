using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public static class ColorHelper
    {
        /// <summary>
        /// Like Color.FromArgb, but components outside 0..255 are clamped instead of refused.
        /// </summary>
        public static Color FromArgbClamped(int alpha, int red, int green, int blue)
        {
            return Color.FromArgb(Clamp(alpha), Clamp(red), Clamp(green), Clamp(blue));
        }

        static int Clamp(int value)
        {
            return Math.Max(0, Math.Min(value, 255));
        }
    }
}
