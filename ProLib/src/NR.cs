using System;

namespace ProLib
{
	/// <summary>
	/// The trend plots' regression line of values (y) on events (x).
	/// </summary>
	public static partial class NR
	{
		public static void Narains_Slope_Intercept(int n, double[] x, double[] y, out double slope, out double intercept)
		{
			OLS.OLS_Slope_Intercept(n, x, y, out slope, out intercept);
		}
	}
}
