/*
 * Turns text descriptions of vector shapes into System.Drawing objects (colors, rectangles, point
 * lists and path markup) and adds small geometry and timing helpers. ParsePath walks the text with
 * one shared index and dispatches on marker letters. It calls ReadPointF and ReadNumber, which
 * move that index past each number and its separator. Uppercase markers give absolute points;
 * lowercase ones are offset by the current point. The static frequency, set once in the static
 * constructor, is what TimerStop divides by to turn TimerStart's timestamps into milliseconds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;


namespace SysaVo.WebForms.Internal.Vector {
	public partial class VectorUtils {

		[DllImport("kernel32.dll", EntryPoint = "QueryPerformanceFrequency")]
		[SecurityPermissionAttribute(SecurityAction.Assert, UnmanagedCode = true)]
		static extern void QueryPerformanceFrequency(out long frequency);

		[DllImport("kernel32.dll", EntryPoint = "QueryPerformanceCounter")]
		[SecurityPermissionAttribute(SecurityAction.Assert, UnmanagedCode = true)]
		static extern void QueryPerformanceCounter(out long counter);

		/// <summary>Частота таймера</summary>
		static long frequency = 0;

		/// <summary>
		/// Stopwatch.Frequency is timestamp ticks per second; TimerStop relies on it being nonzero.
		/// </summary>
		static VectorUtils() {

			// Получим частоту таймера

			frequency = System.Diagnostics.Stopwatch.Frequency;

		}

		/// <summary>
		/// Null maps to black and "transparent" in any letter case to Transparent. Text starting
		/// with '#' goes through the HTML color translator; anything else is looked up as a color
		/// name.
		/// </summary>
		public static Color ParseColor(string colorString) {
			if(colorString == null) return Color.Black;

			if(colorString.ToLower() == "transparent") return Color.Transparent;

			if(colorString.StartsWith("#")) {
				return ColorTranslator.FromHtml(colorString);
			}

			return Color.FromName(colorString);
		}

		/// <summary>
		/// The brush is cloned so the caller's brush keeps its color. For a solid brush the alpha
		/// is scaled by opacity, e.g. alpha 200 at opacity 0.5 becomes 100. Other brush types come
		/// back as an unchanged clone.
		/// </summary>
		public static Brush CloneBrush(Brush brush, float opacity) {
			Brush newBrush = (Brush)brush.Clone();
			SolidBrush solid = newBrush as SolidBrush;

			if(solid != null) {
				solid.Color = Color.FromArgb((int)(opacity * (float)solid.Color.A), solid.Color);
				return solid;
			}

			return newBrush;
		}

		/// <summary>
		/// A MiterLimit of -1 leaves the pen's miter limit alone. The two LineJoin enums are
		/// compared and cast by numeric value, so their values must line up.
		/// </summary>
		public static void ApplyStrokeAttributes(Pen pen, StrokeAttributes strokeAttr) {
			if(strokeAttr.MiterLimit != -1) {
				pen.MiterLimit = strokeAttr.MiterLimit;
			}
			if((int)pen.LineJoin != (int)strokeAttr.LineJoin) {
				pen.LineJoin = (LineJoin)strokeAttr.LineJoin;
			}
		}

		/// <summary>
		/// Answers whether ApplyStrokeAttributes would change the pen: a differing line join, or a
		/// miter limit other than -1 that differs from the pen's.
		/// </summary>
		public static bool ShouldApplyStrokeAttributes(StrokeAttributes strokeAttr, Pen pen) {
			if((int)pen.LineJoin != (int)strokeAttr.LineJoin) return true;
			if(strokeAttr.MiterLimit == -1) return false;
			if(strokeAttr.MiterLimit != pen.MiterLimit) return true;
			return false;
		}

		// "15,30,145,250"
		public static RectangleF ParseRectangleF(string value) {
			string[] coords = value.Split(new char[] { ',' });
			RectangleF r = new RectangleF();

			r.X = ParseFloat(coords[0]);

			switch(coords.Length) {
				case 1:
					r.Y = r.X;
					r.Width = r.X;
					r.Height = r.X;
					break;
				case 2:
					r.Y = ParseFloat(coords[1]);
					r.Width = r.X;
					r.Height = r.Y;
					break;
				default:
					r.Y = ParseFloat(coords[1]);
					r.Width = ParseFloat(coords[2]);
					r.Height = ParseFloat(coords[3]);
					break;
			}

			return r;
		}

		/// <summary>
		/// Skips spaces and tabs, then takes digits, '.', 'e', and a '-' that comes first or
		/// follows 'e', so "-1.5e-3" is one token. Afterwards i moves past a single ',' or ' ',
		/// e.g. "10,-20" from 0 returns 10 with i at 3.
		/// </summary>
		public static float ReadNumber(string path, ref int i) {
			while(i < path.Length && (path[i] == ' ' || path[i] == '\t')) {
				i++;
			}

			int e = i;
			char c;

			while(e < path.Length) {
				c = path[e];

				if((c >= '0' && c <= '9') || c == '.' || c == 'e' ||
					(c == '-' && (e == i || path[e - 1] == 'e'))) {
					e++;
					continue;
				}

				break;
			}

			string text = path.Substring(i, e - i);
			float num = ParseFloat(text);

			i = e;

			if(i < path.Length && (path[i] == ',' || path[i] == ' ')) {
				i++;
			}

			return num;
		}

		/// <summary>
		/// After x, any characters are skipped until a digit, '.', or a '-' right where x ended,
		/// which marks the start of y. With marker 'l' and current point (10,10), "3,4" gives
		/// (13,14).
		/// </summary>
		public static PointF ReadPointF(string path, ref int i, char cMarker, PointF ptCurr) {
			float x = ReadNumber(path, ref i);
			int afterX = i;
			char c;

			while(i < path.Length) {
				c = path[i];

				if((c >= '0' && c <= '9') || c == '.' || (c == '-' && i == afterX)) break;

				i++;
			}

			float y = ReadNumber(path, ref i);

			if(cMarker >= 'A' && cMarker <= 'Z') {
				return new PointF(x, y);
			}

			return new PointF(x + ptCurr.X, y + ptCurr.Y);
		}

		/// <summary>
		/// Same reading as ReadPointF; coordinates are cast to int (truncated) after any relative
		/// offset is added.
		/// </summary>
		public static Point ReadPoint(string path, ref int i, char cMarker, PointF ptCurr) {
			float x = ReadNumber(path, ref i);
			int pos = i;
			char c;

			while(i < path.Length) {
				c = path[i];

				if((c >= '0' && c <= '9') || c == '.' || (c == '-' && i == pos)) break;

				i++;
			}

			float y = ReadNumber(path, ref i);

			if(cMarker >= 'A' && cMarker <= 'Z') {
				return new Point((int)x, (int)y);
			}

			return new Point((int)(x + ptCurr.X), (int)(y + ptCurr.Y));
		}

		/// <summary>
		/// X and Y of margins are the left and top margins; Width and Height are the right and
		/// bottom margins. Each one shrinks the target, e.g. (0,0,100,50) with margins (5,5,10,10)
		/// gives (5,5,85,35).
		/// </summary>
		public static RectangleF ApplyMargin(RectangleF target, RectangleF margins) {
			if(margins.Left != 0) {
				target.X += margins.Left;
				target.Width -= margins.Left;
			}
			if(margins.Top != 0) {
				target.Y += margins.Top;
				target.Height -= margins.Top;
			}
			if(margins.Width != 0) {
				target.Width -= margins.Width;
			}
			if(margins.Height != 0) {
				target.Height -= margins.Height;
			}

			return target;
		}

		public static GraphicsPath ParsePath(string text) {
			GraphicsPath path = new GraphicsPath();

			bool first = true;
			PointF curr = new PointF();
			PointF ctrl1;
			PointF ctrl2 = new PointF();
			PointF next = new PointF();

			int length = text.Length;

			char marker, last_marker = '\0';
			int i = 0;

			// A digit after a command repeats the previous marker without consuming the digit, so
			// "L1,1 2,2" draws two lines. A digit before any marker is consumed and reaches the
			// default branch, which throws.
			while(i < length) {
				marker = text[i];

				if(marker < '0' || marker > '9' || last_marker == '\0') {
					i++;
				}
				else {
					marker = last_marker;
				}

				switch(marker) {
					case '\t':
					case '\n':
					case '\r':
					// Whitespace skips the last_marker update, so numbers after a space still
					// repeat the previous command.
					case ' ':
						continue;
					case 'M':
					case 'm':
						// Each M after the first starts a new figure, so separate subpaths are not
						// joined by a line.
						if(!first) path.StartFigure();
						curr = ReadPointF(text, ref i, marker, curr);
						first = false;
						break;
					case 'L':
					case 'l':
						next = ReadPointF(text, ref i, marker, curr);
						path.AddLine(curr, next);
						curr = next;
						break;
					case 'H':
					case 'h':
						next.Y = curr.Y;
						next.X = ReadNumber(text, ref i);
						if(marker == 'h') next.X += curr.X;
						path.AddLine(curr, next);
						curr = next;
						break;
					case 'V':
					case 'v':
						next.X = curr.X;
						next.Y = ReadNumber(text, ref i);
						if(marker == 'v') next.Y += curr.Y;
						path.AddLine(curr, next);
						curr = next;
						break;
					case 'C':
					case 'c':
						ctrl1 = ReadPointF(text, ref i, marker, curr);
						ctrl2 = ReadPointF(text, ref i, marker, curr);
						next = ReadPointF(text, ref i, marker, curr);

						path.AddBezier(curr, ctrl1, ctrl2, next);
						curr = next;
						break;
					case 'S':
					case 's':
						// S reflects the previous second control point through the current point;
						// ctrl2 is kept across loop passes for this. With curr (10,10) and
						// previous ctrl2 (8,6), ctrl1 is (12,14).
						float dx = ctrl2.X - curr.X, dy = ctrl2.Y - curr.Y;
						ctrl1 = new PointF(curr.X - dx, curr.Y - dy);
						ctrl2 = ReadPointF(text, ref i, marker, curr);
						next = ReadPointF(text, ref i, marker, curr);

						path.AddBezier(curr, ctrl1, ctrl2, next);
						curr = next;
						break;
					case 'B':
					case 'b':
						// Reads the rectangle origin, the rectangle size, a start angle and a
						// sweep in degrees. The end point is computed on a circle of half the
						// rectangle's width; origin (0,0), size 20x20, start 0 and sweep 90 move
						// curr to (10,20).
						ctrl1 = ReadPointF(text, ref i, marker, curr);
						ctrl2 = ReadPointF(text, ref i, marker, curr);
						float a = ReadNumber(text, ref i);
						float b = ReadNumber(text, ref i);

						path.AddArc(new RectangleF(ctrl1.X, ctrl1.Y, ctrl2.X, ctrl2.Y), a, b);

						float flH = ctrl2.X / 2;
						float flCenterX = ctrl1.X + flH;
						float flCenterY = ctrl1.Y + flH;

						a = a + b;
						a = (float)(a * Math.PI / 180.0);
						curr.X = flCenterX + (float)(flH * (Math.Cos(a)));
						curr.Y = flCenterY + (float)(flH * (Math.Sin(a)));
						break;
					case 'Z':
					case 'z':
						path.CloseFigure();
						while(i < length && text[i] == ' ') {
							i++;
						}
						break;
					default:
						throw new NotSupportedException(string.Format("Invalid Path Marker [{0}] [{1}]", marker, (int)marker));
				}

				last_marker = marker;
			}

			return path;
		}

		/// <summary>
		/// Every point is absolute because the marker 'A' is uppercase.
		/// </summary>
		public static PointF[] ParsePointsF(string text) {
			// Reads pairs until the text runs out; "1,2 3,4" yields (1,2) and (3,4).
			int length = text.Length;
			List<PointF> points = new List<PointF>();
			PointF pt = new PointF();
			int i = 0;

			while(i < length) {
				pt = ReadPointF(text, ref i, 'A', pt);
				points.Add(pt);
			}

			return points.ToArray();
		}

		/// <summary>
		/// Integer counterpart of ParsePointsF: every point is absolute and truncated to int.
		/// </summary>
		public static Point[] ParsePoints(string text) {
			int length = text.Length;

			List<Point> points = new List<Point>();
			Point loc = new Point();

			int i = 0;

			while(i < length) {
				loc = ReadPoint(text, ref i, 'A', loc);
				points.Add(loc);
			}

			return points.ToArray();
		}

		public static void Swap(ref int n1, ref int n2) {
			int temp = n1;

			n1 = n2;
			n2 = temp;
		}

		public static void Swap(ref double d1, ref double d2) {
			double temp = d1;

			d1 = d2;
			d2 = temp;
		}

		public static void Swap(ref PointF pf1, ref PointF pf2) {
			PointF pfTemp = pf1;

			pf1 = pf2;
			pf2 = pfTemp;
		}

		public static void Swap(ref Point p1, ref Point p2) {
			Point pTemp = p1;

			p1 = p2;
			p2 = pTemp;
		}

		public static void Swap(ref Color clr1, ref Color clr2) {
			Color clrTemp = clr1;

			clr1 = clr2;
			clr2 = clrTemp;
		}

		public static float Distance(PointF pt1, PointF pt2) {
			return (float)Math.Sqrt((pt1.X - pt2.X) * (pt1.X - pt2.X) +
														 (pt1.Y - pt2.Y) * (pt1.Y - pt2.Y));
		}

		/// <summary>
		/// Largest distance from center to any of the four corners; it is never below 0.
		/// </summary>
		public static float FindFarCorner(PointF center, RectangleF rect) {
			float fDist = 0;

			fDist = Math.Max(fDist, Distance(center, new PointF(rect.Left, rect.Top)));
			fDist = Math.Max(fDist, Distance(center, new PointF(rect.Left, rect.Bottom)));
			fDist = Math.Max(fDist, Distance(center, new PointF(rect.Right, rect.Top)));
			fDist = Math.Max(fDist, Distance(center, new PointF(rect.Right, rect.Bottom)));
			return fDist;
		}

		/// <summary>
		/// Result is in radians. Points on the same row or column are answered directly; a point
		/// straight left gives -π, and p equal to center throws ArgumentException.
		/// </summary>
		public static double Angle(PointF center, PointF p) {
			if(p.Y == center.Y) {
				if(p.X < center.X) return -Math.PI;
				if(p.X > center.X) return 0;
				throw new ArgumentException();
			}

			if(p.X == center.X) {
				if(p.Y < center.Y) return -Math.PI / 2;
				return Math.PI / 2;
			}

			return Math.Atan2(p.Y - center.Y, p.X - center.X);
		}

		/// <summary>
		/// Returns the offset that pulls the rectangle back along angle by how far its farthest
		/// corner lies outside radius. Far corner 15, radius 10 and angle 0 give (-5,0); the result
		/// is (0,0) when the rectangle already fits.
		/// </summary>
		public static PointF FitRectangleInCircle(RectangleF rect, PointF center, float radius, double angle) {
			float farCornerDist = FindFarCorner(center, rect);
			PointF target = new PointF();

			if(farCornerDist > radius) {
				target.X = (float)-(Math.Cos(angle) * (farCornerDist - radius));
				target.Y = (float)-(Math.Sin(angle) * (farCornerDist - radius));
			}

			return target;
		}

		/// <summary>
		/// Returns a raw Stopwatch timestamp to pass to TimerStop.
		/// </summary>
		public static long TimerStart() {
			long lStart;

			// Получим время для начала

			lStart = System.Diagnostics.Stopwatch.GetTimestamp();

			return lStart;
		}

		/// <summary>
		/// Elapsed ticks times 1000 divided by frequency, truncated to whole milliseconds: 2500000
		/// ticks at 10000000 per second gives "250 ms".
		/// </summary>
		public static string TimerStop(long lStart) {
			long lEnd;
			long elapsedMs;

			// Получим время окончания

			lEnd = System.Diagnostics.Stopwatch.GetTimestamp();

			// Получим длительность всей операции

			elapsedMs = (lEnd - lStart) * 1000 / frequency; // В миллисекундах

			return string.Format("{0} ms", elapsedMs);
		}

	}
}
