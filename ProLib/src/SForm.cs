using System;
using System.Globalization;
using System.IO;

namespace ProLib
{
	/// <summary>
	/// Number and text formatting for the output grid. Numbers are always written with the
	/// invariant culture (a point as the decimal separator, whatever the machine's locale).
	/// </summary>
	public static partial class SForm
	{
		private static readonly CultureInfo inv = CultureInfo.InvariantCulture;

		//////////////////////////////////////////////////////////////////////////////
		// numbers

		// Full precision: the shortest text that reads back to the same double. Otherwise rounded
		// to three decimals ("0.05", "12.346", "3"); values below 0.001 in size keep three
		// significant digits in exponent form. NaN prints as "N/A".
		public static string get_String(bool fullPrecision, double v)
		{
			if (Double.IsNaN(v))
				return "N/A";
			if (Double.IsInfinity(v))
				return v.ToString(inv);
			if (fullPrecision)
				return v.ToString("R", inv);
			if (v != 0.0 && Math.Abs(v) < 0.0005)
				return v.ToString("0.00E+00", inv);
			string s = Math.Round(v, 3, MidpointRounding.AwayFromZero).ToString("0.###", inv);
			return (s == "-0") ? "0" : s;
		}

		public static string get_String(bool fullPrecision, int v)
		{
			return v.ToString(inv);
		}

		// A confidence coefficient as a percentage without the % sign and with a leading space:
		// 0.95 gives " 95", 0.975 gives " 97.5".
		public static string get_Confidence_Coefficient_String(double cc)
		{
			return " " + Math.Round(cc * 100.0, 3).ToString("0.###", inv);
		}

		public static string get_Coverage_String(double coverage)
		{
			return get_Confidence_Coefficient_String(coverage);
		}

		public static string get_F2_String(double v)
		{
			return v.ToString("F2", inv);
		}

		public static string get_Format_F3_String(double v)
		{
			return v.ToString("F3", inv);
		}

		public static string get_Format_F3_String(double? v)
		{
			return get_Format_F3_String(v ?? Double.NaN);
		}

		public static string get_Format_F4_String(double v)
		{
			return v.ToString("F4", inv);
		}

		// The current date and time, read anew at each use.
		public static string Date_Time_String
		{
			get { return DateTime.Now.ToString("M/d/yyyy h:mm:ss tt", inv); }
		}

		//////////////////////////////////////////////////////////////////////////////
		// text

		// Extension without the dot ("xlsx"), as the callers compare and join it.
		public static string Get_File_Extension(string path)
		{
			if (path == null)
				return null;
			return Path.GetExtension(path).TrimStart('.');
		}

		public static string Get_Filename_Without_Extension(string path)
		{
			if (path == null)
				return null;
			return Path.GetFileNameWithoutExtension(path);
		}

		// Names longer than a column header are cut to its width.
		public static string get_Shorten_Name(string name)
		{
			const int width = 12;
			if (name == null || name.Length <= width)
				return name;
			return name.Substring(0, width);
		}

		public static bool isMultilineString(string s)
		{
			return s != null && s.IndexOf('\n') >= 0;
		}
	}
}
