using System;

namespace ProLib
{
	/// <summary>
	/// Observation counts and missing-value clean-up. A value is missing when it is NaN,
	/// infinite or at or above 1.0E+31 (the worksheet's placeholder for blank or text cells).
	/// The cleaned arrays keep the input order; paired data and detect arrays stay paired by
	/// index, and detect flags come out as exactly 1 (detect) or 0 (non-detect).
	/// </summary>
	public static partial class PStat
	{
		public static int calc_Number_Observations(double[] d)
		{
			if (d == null)
				return 0;
			return d.Length;
		}

		// Number of missing entries among d[0..n-1].
		public static int get_No_Observation_Count(int n, double[] d)
		{
			if (d == null)
				return 0;
			int count = 0;
			for (int i = 0; i < n && i < d.Length; i++)
				if (is_Missing(d[i]))
					count++;
			return count;
		}

		// The non-missing values of d[0..n-1]; an empty array when nothing is left.
		public static double[] get_Data_Fix_Data_Array(int n, double[] d)
		{
			return Fix(n, d, null, false);
		}

		// Rows i < n whose value is not missing and that have a detect flag.
		public static double[] get_Data_Fix_Data_Array(int n, double[] d, double[] det)
		{
			return Fix(n, d, det, false);
		}

		// The flags of the rows kept by get_Data_Fix_Data_Array(n, d, det), as 0/1.
		public static double[] get_Data_Fix_Detect_Array(int n, double[] d, double[] det)
		{
			return Fix(n, d, det, true);
		}

		// Both arrays at once over the whole raw column; error is true when the detect column
		// is missing, shorter than the data, or holds flags other than 0 and 1 on kept rows.
		public static void Data_Fix(double[] rawData, double[] rawDetects, out double[] data, out double[] detects, out bool error)
		{
			int N = calc_Number_Observations(rawData);
			data = get_Data_Fix_Data_Array(N, rawData, rawDetects);
			detects = get_Data_Fix_Detect_Array(N, rawData, rawDetects);
			error = (rawDetects == null || rawDetects.Length < N);
			for (int i = 0; !error && i < N; i++)
				if (!is_Missing(rawData[i]) && rawDetects[i] != 0.0 && rawDetects[i] != 1.0)
					error = true;
		}

		private static bool is_Missing(double v)
		{
			return Double.IsNaN(v) || Double.IsInfinity(v) || v >= 1.0E+31;
		}

		private static double[] Fix(int n, double[] d, double[] det, bool flags)
		{
			if (d == null)
				return new double[0];
			int N = Math.Min(n, d.Length);
			if (det != null && det.Length < N)
				N = det.Length;
			double[] tmp = new double[Math.Max(N, 0)];
			int count = 0;
			for (int i = 0; i < N; i++)
			{
				if (is_Missing(d[i]))
					continue;
				if (flags)
					tmp[count++] = (det[i] == 1.0) ? 1.0 : 0.0;
				else
					tmp[count++] = d[i];
			}
			double[] result = new double[count];
			Array.Copy(tmp, result, count);
			return result;
		}
	}
}
