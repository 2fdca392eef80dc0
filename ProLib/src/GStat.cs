/*
 * Supplies shared random numbers and skewness-based statistics. Utility holds a clock-seeded
 * generator created on first Rand call and a second one whose calls are serialized with a lock.
 * HUH computes an adjusted third-moment sum and uses it to shift a z cutoff or form a skew ratio.
 */
using System;

namespace ProLib
{
	public class Utility
	{
		public static System.Random Rand(){
			if (rand == null){
				rand = new System.Random((int) System.DateTime.Now.Ticks);
			}
			return rand;
		}
		private static System.Random rand = null;
		private static System.Random random = new System.Random();
		public static double NextDouble()
		{
			lock (random)
			{
				return random.NextDouble();
			}
		}
		public static int Next(int val)
		{
			lock (random)
			{
				return random.Next(val);
			}
		}
		public static int Next(int min, int max)
		{
			lock (random)
			{
				return random.Next(min, max);
			}
		}
	}
	

	public class HUH
	{

		public static double calc_ModCon_Value(int n, double stdv, double zcut, double[] data) {
			double sum_cubed    = 0.0;
			double mcv          = 0.0;

			sum_cubed = calc_Sum_Cubed(n, data);

			// Shifts zcut by the cubed sum scaled by (1+2·zcut²)/(6·√n·stdv³); a NaN sum carries
			// through.
			mcv = (zcut + (sum_cubed * (1+2.0*zcut*zcut))/(6.0*Math.Sqrt(n)*Math.Pow(stdv,3.0)));

			return mcv;
		} 

		/// <summary>
		/// Returns n·Σ(x−mean)³/((n−1)(n−2)) over the first n values, or NaN when n&lt;3 or any
		/// value is NaN.
		/// </summary>
		public static double calc_Sum_Cubed(int n, double[] data) {

			int i;

			double sum       = 0.0;
			double mean      = 0.0;
			double xd_Cubed  = 0.0;

			if (n < 3) {
				return Double.NaN;
			}
			for (i=0; i<n; i++) {
				if (Double.IsNaN(data[i])) {
					return Double.NaN;
				}
				sum    += data[i];
			}
			mean    = sum / n;
			for (i=0; i<n; i++) {
				xd_Cubed  += Math.Pow(data[i]-mean, 3.0);
			}

			return ((n * xd_Cubed)/((n-1.0)*(n-2)));
		}

		public static double calc_AA(int n, double[] data) {

			double stdv    = 0.0;
			double AM      = 0.0;
			double sumCube = 0.0;

			if (n < 3) {
				return Double.NaN;
			}

			stdv = GStat.calc_Standard_Deviation(n,data);
			sumCube = calc_Sum_Cubed(n, data);
			// A zero sum yields NaN instead of a zero ratio.
			if (sumCube==0.0) {
				return Double.NaN;
			}
			AM       = sumCube / Math.Pow(stdv,3.0);
			return (AM / (6.0*Math.Sqrt(n)));
		}

	}

}
