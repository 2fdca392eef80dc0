/*
 * Small numeric and string helpers for the vector drawing code. They cover overflow-safe integer
 * scaling, culture-independent float and double parsing (which the point and path readers build
 * on), squaring a rectangle and deriving its centre and radii, pulling one value out of key=value
 * text, and a bounding box around a point list padded for stroke thickness. The methods share no
 * state and can be called in any order.
 */
using System;
using System.Drawing;
using System.Web.UI;
using System.Globalization;


namespace SysaVo.WebForms.Internal.Vector {
	public partial class VectorUtils {

		/// <summary>
		/// The product is taken in 64-bit so value*multiplier cannot overflow before the division.
		/// For example, 100000*100000/1000 gives 10000000, while a 32-bit product would wrap.
		/// </summary>
		internal static int MultiplyThenDivide(int value, int multiplier, int divisor) {
			long l = (long)value * multiplier;
			return (int)(l / divisor);
		}

		/// <summary>
		/// Expects "x,y" with a dot as the decimal separator, e.g. "1.5,2" gives (1.5, 2).
		/// </summary>
		internal static PointF ParsePointF(string value) {
			var points = value.Split(new char[] { ',' });
			return new PointF(ParseFloat(points[0]), ParseFloat(points[1]));
		}

		/// <summary>
		/// When square is set, the longer side is cut to the shorter one and the rectangle is
		/// shifted to stay centred. Both sides are then trimmed down to a multiple of 4. Example:
		/// 10x6 at X=0 becomes 6x6 at X=2, then 4x4, giving radii 2 and centre X (2+6)/2=4.
		/// </summary>
		internal static void SquareAndCenterRectangle(ref Rectangle rect, out int centerX, out int centerY, out int radiusX, out int radiusY, bool square) {
			if(square) {
				if(rect.Width >= rect.Height) {
					int width = (rect.Width - rect.Height) / 2;

					rect.Width = rect.Height;
					rect.X += width;
				}
				else {
					int height = (rect.Height - rect.Width) / 2;

					rect.Height = rect.Width;
					rect.Y += height;
				}
			}

			rect.Width -= rect.Width % 4;
			rect.Height -= rect.Height % 4;

			radiusX = rect.Width / 2;
			radiusY = rect.Height / 2;
			centerX = (rect.Right + rect.Left) / 2;
			centerY = (rect.Top + rect.Bottom) / 2;
		}

		internal static double NaNToZero(double value) {
			if(!double.IsNaN(value)) {
				return value;
			}

			return 0;
		}

		/// <summary>
		/// Reads the value after the first '=' at or past start. A value opening with '{' is
		/// returned with its braces; any other value runs to the next ',' or '}'. In "a=5,b={1,2}",
		/// start 0 gives "5" and start 4 gives "{1,2}".
		/// </summary>
		internal static string ExtractValue(string text, int start) {
			int secondPos;
			int nextPos = text.IndexOf('=', start) + 1;

			if(text[nextPos] == '{') {
				secondPos = text.IndexOf('}', nextPos) + 1;
			}
			else {
				secondPos = text.IndexOfAny(new char[] { ',', '}' }, nextPos);
			}

			return text.Substring(nextPos, secondPos - nextPos);
		}

		/// <summary>
		/// A null array gives RectangleF.Empty. Otherwise the loop keeps the minimum and maximum of
		/// every coordinate, and a stroke thicker than 1 pads the box outward.
		/// </summary>
		public static RectangleF Bounds(Point[] points, float strokeThickness) {
			if(points == null) return RectangleF.Empty;

			float fX1 = float.MaxValue;
			float fY1 = float.MaxValue;
			float fX2 = float.MinValue;
			float fY2 = float.MinValue;

			for(int i = 0; i < points.Length; i++) {
				fX1 = Math.Min(fX1, (float)points[i].X);
				fY1 = Math.Min(fY1, (float)points[i].Y);
				fX2 = Math.Max(fX2, (float)points[i].X);
				fY2 = Math.Max(fY2, (float)points[i].Y);
			}

			if(strokeThickness > 1) {
				fX1 -= strokeThickness / 2;
				fY1 -= strokeThickness / 2;
				fX2 += strokeThickness;
				fY2 += strokeThickness;
			}

			return new RectangleF(fX1, fY1, fX2 - fX1, fY2 - fY1);
		}

		/// <summary>
		/// Same min/max scan as the Point overload, without the null check.
		/// </summary>
		public static RectangleF Bounds(PointF[] points, float strokeThickness) {
			float fX1 = float.MaxValue;
			float fY1 = float.MaxValue;
			float fX2 = float.MinValue;
			float fY2 = float.MinValue;

			for(int i = 0; i < points.Length; i++) {
				fX1 = Math.Min(fX1, points[i].X);
				fY1 = Math.Min(fY1, points[i].Y);
				fX2 = Math.Max(fX2, points[i].X);
				fY2 = Math.Max(fY2, points[i].Y);
			}

			if(strokeThickness > 1) {
				fX1 -= strokeThickness / 2;
				fY1 -= strokeThickness / 2;
				fX2 += strokeThickness;
				fY2 += strokeThickness;
			}

			return new RectangleF(fX1, fY1, fX2 - fX1, fY2 - fY1);
		}

		/// <summary>
		/// InvariantCulture makes "1.5" parse the same whatever the server culture is.
		/// </summary>
		public static float ParseFloat(string value) {
			return float.Parse(value, CultureInfo.InvariantCulture);
		}

		public static double ParseDouble(string value) {
			return double.Parse(value, CultureInfo.InvariantCulture);
		}

	}
}
