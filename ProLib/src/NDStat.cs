using System;

namespace ProLib
{
	/// <summary>
	/// Statistics of censored data over the first n entries of cleaned, paired arrays: a detect
	/// flag of 1 is a detect, anything else a non-detect (the value is then its detection limit).
	/// Extremes and summaries of an empty subset are NaN.
	/// </summary>
	public static partial class NDStat
	{
		//////////////////////////////////////////////////////////////////////////////
		// counts

		public static int get_Detect_Count(int n, double[] det)
		{
			if (det == null)
				return 0;
			int count = 0;
			for (int i = 0; i < n; i++)
				if (det[i] == 1.0)
					count++;
			return count;
		}

		public static int get_Nondetect_Count(int n, double[] det)
		{
			if (det == null || n < 1)
				return 0;
			return n - get_Detect_Count(n, det);
		}

		public static int get_Number_of_Censored(int n, double[] det)
		{
			return get_Nondetect_Count(n, det);
		}

		public static int Number_Non_Detects(double[] det)
		{
			if (det == null)
				return 0;
			return get_Nondetect_Count(det.Length, det);
		}

		public static int Nondetect_Distinct_Count(int n, double[] d, double[] det)
		{
			double[] nd = get_Non_Detect_Array(n, d, det);
			return Calc.Distinct_Count(nd.Length, nd);
		}

		//////////////////////////////////////////////////////////////////////////////
		// subsets (input order kept, never null)

		public static double[] get_Detection_Array(int n, double[] d, double[] det)
		{
			return Select(n, d, det, true);
		}

		public static double[] get_Non_Detect_Array(int n, double[] d, double[] det)
		{
			return Select(n, d, det, false);
		}

		public static double[] get_Detect_Limits(int n, double[] d, double[] det)
		{
			return Derive.get_Detect_Limits(n, d, det);
		}

		// Detected values strictly above the largest non-detect (all detects when there is no
		// non-detect); null when there is none.
		public static double[] get_Rightmost_Uncensored_Array(int n, double[] d, double[] det)
		{
			double[] detected = get_Detection_Array(n, d, det);
			double max_nd = calc_Maximum_Nondetect(n, d, det);
			int count = 0;
			double[] tmp = new double[detected.Length];
			for (int i = 0; i < detected.Length; i++)
				if (Double.IsNaN(max_nd) || detected[i] > max_nd)
					tmp[count++] = detected[i];
			if (count == 0)
				return null;
			double[] result = new double[count];
			Array.Copy(tmp, result, count);
			return result;
		}

		public static int get_Rightmost_Uncensored_Count(int n, double[] d, double[] det)
		{
			double[] ru = get_Rightmost_Uncensored_Array(n, d, det);
			return (ru == null) ? 0 : ru.Length;
		}

		//////////////////////////////////////////////////////////////////////////////
		// extremes and summaries

		public static double calc_Maximum_Nondetect(int n, double[] d, double[] det)
		{
			double[] nd = get_Non_Detect_Array(n, d, det);
			return GStat.calc_Maximum(nd.Length, nd);
		}

		public static double calc_Minimum_Nondetect(int n, double[] d, double[] det)
		{
			double[] nd = get_Non_Detect_Array(n, d, det);
			return GStat.calc_Minimum(nd.Length, nd);
		}

		public static double calc_Maximum_Detect(int n, double[] d, double[] det)
		{
			double[] detected = get_Detection_Array(n, d, det);
			return GStat.calc_Maximum(detected.Length, detected);
		}

		public static double calc_Minimum_Detect(int n, double[] d, double[] det)
		{
			double[] detected = get_Detection_Array(n, d, det);
			return GStat.calc_Minimum(detected.Length, detected);
		}

		public static double calc_Median_Detect(int n, double[] d, double[] det)
		{
			double[] detected = get_Detection_Array(n, d, det);
			return GStat.calc_Median(detected.Length, detected);
		}

		public static double calc_Observed_Mean(int n, double[] d, double[] det)
		{
			double[] detected = get_Detection_Array(n, d, det);
			return GStat.calc_Mean(detected.Length, detected);
		}

		public static double calc_Observed_Variance(int n, double[] d, double[] det)
		{
			double[] detected = get_Detection_Array(n, d, det);
			return GStat.calc_Variance(detected.Length, detected);
		}

		private static double[] Select(int n, double[] d, double[] det, bool detects)
		{
			if (d == null || det == null || n < 1)
				return new double[0];
			int count = 0;
			double[] tmp = new double[n];
			for (int i = 0; i < n; i++)
				if ((det[i] == 1.0) == detects)
					tmp[count++] = d[i];
			double[] result = new double[count];
			Array.Copy(tmp, result, count);
			return result;
		}
	}
}
