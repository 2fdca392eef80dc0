using System;

namespace ProLib
{
	public static partial class RobLimits
	{
		// Squared critical value of the largest Mahalanobis distance, ((n-1)^2/n) times the beta
		// quantile at 1 - alpha/n with alpha = 2(1 - cc); callers take its square root.
		public static double calc_One_Sided_D2Max(int n, double cc)
		{
			return UBS.calc_One_Sided_D2Max(n, cc);
		}
	}
}
