using System;

namespace ProLib
{
	/// <summary>
	/// Array transformations over the first n entries of cleaned arrays. Detect flag 1 is a
	/// detect, anything else a non-detect.
	/// </summary>
	public static partial class Transform
	{
		// ln of each value; null when any value is NaN or not positive.
		public static double[] get_Log_Transformed_Array(int n, double[] d)
		{
			if (d == null || n < 0)
				return null;
			double[] log_data = new double[n];
			for (int i = 0; i < n; i++)
			{
				if (Double.IsNaN(d[i]) || d[i] <= 0.0)
					return null;
				log_data[i] = Math.Log(d[i]);
			}
			return log_data;
		}

		// The detected values, input order; null when there is none.
		public static double[] get_Observed_Data_Array(int n, double[] d, double[] det)
		{
			double[] observed = NDStat.get_Detection_Array(n, d, det);
			if (observed.Length == 0)
				return null;
			return observed;
		}

		// Ascending sorted copy; the caller's array keeps its order.
		public static double[] get_Ordered_Array(int n, double[] d)
		{
			if (d == null || n < 0)
				return null;
			return GraphLib.get_Ordered_Data(n, d);
		}

		// Copy with each non-detect replaced by half its value (the detection limit).
		public static double[] get_DL_Over_2_Array(int n, double[] d, double[] det)
		{
			if (d == null || det == null || n < 0)
				return null;
			double[] result = new double[n];
			for (int i = 0; i < n; i++)
				result[i] = (det[i] == 1.0) ? d[i] : d[i] / 2.0;
			return result;
		}

		// 1-based ranks in input order; tied values get the average of their ranks.
		public static double[] get_Ranked_Array(int n, double[] d)
		{
			if (d == null || n < 0)
				return null;
			double[] values = new double[n];
			double[] position = new double[n];
			for (int i = 0; i < n; i++)
			{
				values[i] = d[i];
				position[i] = i;
			}
			Sort.DualSortDataOnly(0, n - 1, values, position);
			double[] sortedRank = new double[n];
			for (int i = 0; i < n; i++)
				sortedRank[i] = i + 1;
			int groups;
			int[] ties;
			HT.Adjust_For_Ties(n, values, out groups, out ties, ref sortedRank);
			double[] rank = new double[n];
			for (int i = 0; i < n; i++)
				rank[(int)position[i]] = sortedRank[i];
			return rank;
		}

		public static double[] get_ROS_Gamma_Estimated_Array(int n, double[] d, double[] det)
		{
			return ROS.get_ROS_Gamma_Estimated_Array(n, d, det);
		}

		public static double[] get_ROS_Log_Estimated_Array(int n, double[] d, double[] det)
		{
			return ROS.get_ROS_Log_Estimated_Array(n, d, det);
		}
	}
}
