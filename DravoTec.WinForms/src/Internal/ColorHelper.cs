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
            return ChartHelpers.FromArgbClamped(alpha, red, green, blue);
        }
    }
}
