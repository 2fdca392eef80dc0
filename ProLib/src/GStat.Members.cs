using System;

namespace ProLib
{
	/// <summary>
	/// Descriptive statistics over the first n entries of cleaned arrays. Variances use the
	/// divisor n - 1 (the Biased forms n). Median and percentiles sort a copy, so the caller's
	/// array keeps its order.
	/// </summary>
	public static partial class GStat
	{
		//////////////////////////////////////////////////////////////////////////////
		// location and extremes

		public static double calc_Mean(int n, double[] d)
		{
			if (d == null || n < 1)
				return Double.NaN;
			double sum = 0.0;
			for (int i = 0; i < n; i++)
				sum += d[i];
			return sum / n;
		}

		public static double calc_Minimum(int n, double[] d)
		{
			if (d == null || n < 1)
				return Double.NaN;
			double min = d[0];
			for (int i = 1; i < n; i++)
				if (d[i] < min)
					min = d[i];
			return min;
		}

		public static double calc_Maximum(int n, double[] d)
		{
			if (d == null || n < 1)
				return Double.NaN;
			double max = d[0];
			for (int i = 1; i < n; i++)
				if (d[i] > max)
					max = d[i];
			return max;
		}

		public static double calc_Median(int n, double[] d)
		{
			if (d == null || n < 1)
				return Double.NaN;
			return GraphLib.calc_Median(n, Transform.get_Ordered_Array(n, d));
		}

		// Interpolated order statistic at position p(n - 1) of the sorted values, p in [0, 1].
		public static double calc_Percentile(int n, double p, double[] d)
		{
			if (d == null || n < 1)
				return Double.NaN;
			return Calc.Percentile(n, p, Transform.get_Ordered_Array(n, d));
		}

		public static double calc_Geometric_Mean(int n, double[] d)
		{
			return Math.Exp(calc_Meanx(n, d));
		}

		// Mean of ln(x).
		public static double calc_Meanx(int n, double[] d)
		{
			double[] log_data = Transform.get_Log_Transformed_Array(n, d);
			if (log_data == null)
				return Double.NaN;
			return calc_Mean(n, log_data);
		}

		// Standard deviation (n - 1) of ln(x).
		public static double calc_Stdvx(int n, double[] d)
		{
			double[] log_data = Transform.get_Log_Transformed_Array(n, d);
			if (log_data == null)
				return Double.NaN;
			return calc_Standard_Deviation(n, log_data);
		}

		public static int calc_Distinct_Count(int n, double[] d)
		{
			return Calc.Distinct_Count(n, d);
		}

		public static double calc_Maximum_Nondetect(int n, double[] d, double[] det)
		{
			return NDStat.calc_Maximum_Nondetect(n, d, det);
		}

		public static double calc_Minimum_Nondetect(int n, double[] d, double[] det)
		{
			return NDStat.calc_Minimum_Nondetect(n, d, det);
		}

		//////////////////////////////////////////////////////////////////////////////
		// spread

		public static double calc_Variance(int n, double m, double[] d)
		{
			if (d == null || n < 2)
				return Double.NaN;
			return Sum_Squares(n, m, d) / (n - 1.0);
		}

		public static double calc_Variance(int n, double[] d)
		{
			return calc_Variance(n, calc_Mean(n, d), d);
		}

		public static double calc_Biased_Variance(int n, double m, double[] d)
		{
			if (d == null || n < 1)
				return Double.NaN;
			return Sum_Squares(n, m, d) / n;
		}

		public static double calc_Biased_Standard_Deviation(int n, double[] d)
		{
			return Math.Sqrt(calc_Biased_Variance(n, calc_Mean(n, d), d));
		}

		public static double calc_Standard_Deviation(int n, double m, double[] d)
		{
			return Math.Sqrt(calc_Variance(n, m, d));
		}

		public static double calc_Standard_Deviation(int n, double[] d)
		{
			return Math.Sqrt(calc_Variance(n, d));
		}

		public static double calc_Standard_Deviation(double var)
		{
			return Math.Sqrt(var);
		}

		public static double calc_Standard_Error_of_the_Mean(int n, double[] d)
		{
			return calc_Standard_Error_of_the_Mean(n, calc_Standard_Deviation(n, d));
		}

		public static double calc_Standard_Error_of_the_Mean(int n, double sd)
		{
			if (n < 1)
				return Double.NaN;
			return sd / Math.Sqrt(n);
		}

		public static double calc_Coefficient_of_Variation(double mean, double sd)
		{
			return sd / mean;
		}

		public static double calc_CV(double mean, double sd)
		{
			return calc_Coefficient_of_Variation(mean, sd);
		}

		// Median absolute deviation from the median, divided by 0.6745 (normal-consistent).
		public static double calc_MAD_6745(int n, double median, double[] d)
		{
			if (d == null || n < 1)
				return Double.NaN;
			double[] deviation = new double[n];
			for (int i = 0; i < n; i++)
				deviation[i] = Math.Abs(d[i] - median);
			return calc_Median(n, deviation) / 0.6745;
		}

		//////////////////////////////////////////////////////////////////////////////
		// shape

		// n/((n-1)(n-2)) sum((x - mean)/sd)^3; NaN for n < 3 or sd = 0.
		public static double calc_Skewness(int n, double mean, double sd, double[] d)
		{
			if (d == null || n < 3 || !(sd > 0.0))
				return Double.NaN;
			double sum = 0.0;
			for (int i = 0; i < n; i++)
				sum += Math.Pow((d[i] - mean) / sd, 3.0);
			return n * sum / ((n - 1.0) * (n - 2.0));
		}

		public static double calc_Skewness(int n, double[] d)
		{
			double mean = calc_Mean(n, d);
			return calc_Skewness(n, mean, calc_Standard_Deviation(n, mean, d), d);
		}

		// Excess kurtosis n(n+1)/((n-1)(n-2)(n-3)) sum((x - mean)/sd)^4 - 3(n-1)^2/((n-2)(n-3));
		// NaN for n < 4 or sd = 0.
		public static double calc_Kurtosis(int n, double mean, double sd, double[] d)
		{
			if (d == null || n < 4 || !(sd > 0.0))
				return Double.NaN;
			double sum = 0.0;
			for (int i = 0; i < n; i++)
				sum += Math.Pow((d[i] - mean) / sd, 4.0);
			return n * (n + 1.0) * sum / ((n - 1.0) * (n - 2.0) * (n - 3.0))
				- 3.0 * (n - 1.0) * (n - 1.0) / ((n - 2.0) * (n - 3.0));
		}

		public static double calc_Kurtosis(int n, double[] d)
		{
			double mean = calc_Mean(n, d);
			return calc_Kurtosis(n, mean, calc_Standard_Deviation(n, mean, d), d);
		}

		private static double Sum_Squares(int n, double m, double[] d)
		{
			double sum = 0.0;
			for (int i = 0; i < n; i++)
				sum += (d[i] - m) * (d[i] - m);
			return sum;
		}
	}
}
