/*
 * Supplies fixed opaque colors through static methods; each one builds a Color from red, green and
 * blue with alpha 255 on every call, and nothing is cached or shared, so call order does not
 * matter.
 */
using System.Drawing;

namespace SysaVo.WebForms.Internal
{
	internal sealed class ColorPalette
	{
		public static Color White()
		{
			return Color.FromArgb(255, 255, 255);
		}
		public static Color Silver()
		{
			return Color.FromArgb(189, 189, 189);
		}
		/// <summary>
		/// Returns the same 252,252,252 value as OffWhite, so editing one leaves the other
		/// unchanged.
		/// </summary>
		public static Color OffWhiteMist()
		{
			return Color.FromArgb(252, 252, 252);
		}
		/// <summary>
		/// Matches LightGray at 240,240,240.
		/// </summary>
		public static Color MistGray()
		{
			return Color.FromArgb(240, 240, 240);
		}
		public static Color SoftWhite()
		{
			return Color.FromArgb(248, 248, 248);
		}
		public static Color LightGray()
		{
			return Color.FromArgb(240, 240, 240);
		}
		public static Color OffWhite()
		{
			return Color.FromArgb(252, 252, 252);
		}
		public static Color ClearBlue()
		{
			return Color.FromArgb(51, 153, 255);
		}
		/// <summary>
		/// PaleBlueMid, PaleBlueDeep and PaleBlue all yield 194,224,255.
		/// </summary>
		public static Color PaleBlueMid()
		{
			return Color.FromArgb(194, 224, 255);
		}
		public static Color PaleBlueDeep()
		{
			return Color.FromArgb(194, 224, 255);
		}
		public static Color PaleBlue()
		{
			return Color.FromArgb(194, 224, 255);
		}
		/// <summary>
		/// SkyBlueDeep, SkyBlueLight and SkyBlue all yield 153,204,255.
		/// </summary>
		public static Color SkyBlueDeep()
		{
			return Color.FromArgb(153, 204, 255);
		}
		public static Color SkyBlueLight()
		{
			return Color.FromArgb(153, 204, 255);
		}
		public static Color SkyBlue()
		{
			return Color.FromArgb(153, 204, 255);
		}
		/// <summary>
		/// Charcoal, Onyx and Black each return pure black, 0,0,0.
		/// </summary>
		public static Color Charcoal()
		{
			return Color.FromArgb(0, 0, 0);
		}
		public static Color Onyx()
		{
			return Color.FromArgb(0, 0, 0);
		}
		public static Color Black()
		{
			return Color.FromArgb(0, 0, 0);
		}
	}
}
