using System;

namespace ProLib
{
	/// <summary>
	/// This class is used to compute statistics using the MLE
	/// correction
	/// </summary>
	public class MLE
	{
		public static double calc_MLE_Mean(double meanx, double varx)
		{
			if (double.IsNaN(meanx))
				return double.NaN;
			if (double.IsNaN(varx))
				return double.NaN;
			// This is the lognormal mean exp(mu + s²/2). With meanx = 0 and varx = 1 it gives
			// e^0.5 ≈ 1.649.
			return Math.Exp(meanx + varx/2.0);
		}

		public static double calc_MLE_Stdv(double meanx, double varx)
		{
			if (double.IsNaN(meanx))
				return double.NaN;
			if (double.IsNaN(varx))
				return double.NaN;
			// This is the lognormal deviation. With meanx = 0 and varx = 1 it gives sqrt(e·(e−1))
			// ≈ 2.161.
			return Math.Sqrt(Math.Exp(2.0*meanx+varx)*(Math.Exp(varx)-1.0));
		}

		public static double calc_MLE_CV(double varx)
		{
			if (double.IsNaN(varx))
				return double.NaN;
			// When varx ≤ 0 there is no spread, and -1.0 is returned as a marker instead of a
			// variation coefficient.
			if (Math.Exp(varx) <= 1.0)
				return -1.0;
			return Math.Sqrt(Math.Exp(varx)-1.0);
		}

		public static double calc_MLE_Median(double meanx)
		{
			if (double.IsNaN(meanx))
				return double.NaN;
			return Math.Exp(meanx);
		}

		public static double calc_MLE_Skewness(double varx)
		{
			double cov = 0.0;
			double skew = 0.0;

			cov = calc_MLE_CV(varx);
			// This guard keeps the -1.0 marker from entering the formula, so skewness stays 0 when
			// varx ≤ 0. With varx = ln 2, cv = 1 and skew = 4.
			if (Math.Exp(varx) > 1.0)
				skew = Math.Pow(cov,3.0) + 3.0 * cov;
			return skew;
		}

		public static double calc_MLE_Quantile(double percent, double meanx, double stdx)
		{
			if (double.IsNaN(percent))
				return double.NaN;
			if (double.IsNaN(meanx))
				return double.NaN;
			if (double.IsNaN(meanx))
				return double.NaN;
			// The bounds 0 and 100 are excluded because the normal quantile is infinite there.
			if (percent <= 0.0 || percent >= 100.0)
				return double.NaN;
			// Normal_Quantile takes an upper-tail probability, so percent is the ordinary
			// percentile: percent = 95 gives p = 0.05 and zn ≈ +1.645.
			double p = 1.0 - percent/100.0;
			double zn = Calc.Normal_Quantile(p);
			return Math.Exp(meanx + zn*stdx);
		}

		#region MLE Mean and Stdv 

		public static double calc_MLE_Mean(int n, double[] data, double[] detects)
		{
			int i,k;
			int nj = 0;
			double sqrt2pi = Math.Sqrt(2.0*Math.PI);
			double new_g, old_g;
			double s0, mn;
			double r, cij, qr;
			double kj, old_f, cc, new_f;
			double vv = 0.0;
			double uu = 0.0;
			double qq = 0.0;
			double w = 0.0;
			double z = 0.0;
			double x, y;
			double gamma_est;
			double[] derived_data;
			double[] sorted_copy = new double[n];
			double[] sorted_copy_detects = new double[n];

			// With no non-detects there is nothing to correct, so the plain arithmetic mean of the
			// data is returned and no lognormal step is applied.
			if (NDStat.get_Nondetect_Count(n, detects) == 0)
			{
				mn = GStat.calc_Mean(n, data);
				return mn;
			}

			// Make copies of the original data arrays
			for (i=0; i<n; i++)
			{ 
				if (double.IsNaN(data[i]))
					return double.NaN;
				sorted_copy[i] = data[i];
				if (double.IsNaN(detects[i]))
					return double.NaN;
				sorted_copy_detects[i] = detects[i];
			}
			// Later steps read index k-1 as the last non-detect and index k as the first detect,
			// so the sort must leave the k non-detects at the front of both arrays, still paired
			// with their flags.
			Sort.dualsort(0, n-1, sorted_copy, sorted_copy_detects); // Sort lists simultaneously

			// Get array of uncensored observations
			derived_data = NDStat.get_Rightmost_Uncensored_Array(n, data, detects);
			// At least two uncensored values are needed for a mean and a biased variance;
			// otherwise NaN is returned.
			if (derived_data == null || derived_data.Length < 2)
				return double.NaN;
			
			// Find the observed mean and variance from the derived data set
			nj = derived_data.GetLength(0);
			mn = GStat.calc_Mean(nj, derived_data);
			if (double.IsNaN(mn))
				return double.NaN;
			vv = GStat.calc_Biased_Variance(nj, mn, derived_data);
			if (double.IsNaN(vv))
				return double.NaN;
			
			// Get #nondetects
			k = n - nj;

			s0 = calc_MMLE_Mean(n, k, mn, vv, sorted_copy, sorted_copy_detects);
			cc = calc_MMLE_Stdv(n, k, mn, vv, sorted_copy, sorted_copy_detects);

			// Negate the mean and the last non-detect
			mn = -mn;
			x = sorted_copy[k-1];
			cij = -x;

			y = (double) k / (double) n;
			// This is the odds of censoring. For example, k = 3 of n = 10 gives y = 0.3 and
			// gamma_est = 0.3 / 0.7 ≈ 0.4286.
			gamma_est = y / (1.0 - y);

			// Make an initial guess at "h", the last non-detect roughly
			//   converted to units of standardized normal random variable
			//   units (not really a Z variate, but I am too lazy to change
			//   the rest of the language to match the program unit. Yuk).
			z=(cij+s0)/cc;
			// Using method of moments, the initial guess for h is
			r = vv/Math.Pow(cij-mn,2.0);

			// The initial guess r = var/standardized mean^2 is fairly good,
			//    so knowing the answer is within a narrow range we use
			//    direct iteration to find a good value

			for (i=0; i<100; i++)
			{
				// A NaN step is replaced by a tiny positive z so the density and CDF terms stay
				// finite.
				if (double.IsNaN(z))
					z = 0.000000000001;
				uu = Math.Exp(-z*z/2.0)/sqrt2pi;
				qq = Calc.Normal_CDF(-z);
				vv = gamma_est * uu / qq;
				qr = vv * (uu/qq - z);
				w = (1.0-vv*(vv+z)) / Math.Pow(vv + z,2.0) - r;
				uu = (vv*(vv+z)-qr*(z*(vv+z)+2.0)-2.0) / Math.Pow(vv+z,3.0);
				qq = w / uu;
				z = z - qq;
				// The Newton step stops at 1e-6, but the fallback below runs only when the last
				// step is at least 1e-5. Steps between those two limits are accepted without
				// bisection.
				if (Math.Abs(qq) < 0.000001)
					break;
			}

			// If convergence did not occur within 100 iteration,
			//   try an alternate method to get closer to the right
			//   answer. The method is bisection which can be counted
			//   on to work, but it takes a while to converge.
			if (Math.Abs(qq) >= 0.00001)
			{
				// Bisection starts from a fresh bracket of width 2 around the MMLE-based start
				// point, not from where Newton stopped.
				z = (s0-x)/cc;
				new_g = z + 1.0;
				old_g = z - 1.0;
				for (i=0; i<50;i++)
				{
					z = (new_g+old_g)/2.0;
					if (double.IsNaN(z))
						z = 0.000000000001;
					uu = Math.Exp(-z*z/2.0)/sqrt2pi;
					qq = Calc.Normal_CDF(-z);
					vv = gamma_est * uu / qq;
					kj = (1.0-vv*(vv + z))/Math.Pow(vv + z,2.0) - r;
					if (kj <= 0.0)
						new_g = z;
					else
						old_g = z;
					if (Math.Abs(new_g - old_g) < 0.00000001)
						break;
				}
			}

			uu = Math.Exp(-z*z/2.0)/sqrt2pi;
			if (double.IsNaN(z))
				z = -0.000000000001;
			qq = Calc.Normal_CDF(-z);
			vv = gamma_est * uu / qq;
			old_f = vv/(vv + z);
			new_f = old_f;
			// Applying the correction and negating again returns the estimate to the original,
			// unnegated scale.
			mn = -(mn + new_f*(cij - mn));
			return mn;
		}

		/// <summary>
		/// This runs the same search as calc_MLE_Mean, and its bisection stops at 1e-6 instead of
		/// 1e-8. The final z feeds the variance correction, not the mean.
		/// </summary>
		public static double calc_MLE_Stdv(int n, double[] data, double[] detects)
		{
			int i,k;
			int nj = 0;
			double sqrt2pi = Math.Sqrt(2.0*Math.PI);
			double new_g, old_g;
			double s0, mn;
			double r, cij, qr;
			double kj, old_f, cc;
			double vv = 0.0;
			double uu = 0.0;
			double qq = 0.0;
			double w = 0.0;
			double z = 0.0;
			double obs_var;
			double vari;
			double x, y;
			double gamma_est;
			double[] derived_data;
			double[] sorted_copy = new double[n];
			double[] sorted_copy_detects = new double[n];

			if (NDStat.get_Nondetect_Count(n, detects) == 0)
			{
				vv = GStat.calc_Variance(n, data);
				if (double.IsNaN(vv))
					return double.NaN;
				return Math.Sqrt(vv);
			}

			// Make copies of the original data arrays
			for (i=0; i<n; i++)
			{ 
				if (double.IsNaN(data[i]))
					return double.NaN;
				sorted_copy[i] = data[i];
				if (double.IsNaN(detects[i]))
					return double.NaN;
				sorted_copy_detects[i] = detects[i];
			}
			// Sort lists simultaneously
			Sort.dualsort(0, n-1, sorted_copy, sorted_copy_detects);

			// Get array of uncensored observations
			derived_data = NDStat.get_Rightmost_Uncensored_Array(n, data, detects);
			if (derived_data == null || derived_data.Length < 2)
				return double.NaN;
			
			// Find the observed mean and variance from the derived data set
			nj = PStat.calc_Number_Observations(derived_data);
			mn = GStat.calc_Mean(nj, derived_data);
			obs_var = GStat.calc_Biased_Variance(nj, mn, derived_data);
			// Get #nondetects
			k = n - nj;

			s0 = calc_MMLE_Mean(n, k, mn, obs_var, sorted_copy, sorted_copy_detects);
			cc = calc_MMLE_Stdv(n, k, mn, obs_var, sorted_copy, sorted_copy_detects);

			// Negate the mean and the last non-detect
			mn = -mn;

			x = sorted_copy[k-1];
			cij = -x;
		
			y = (double) k / (double) n;
			gamma_est = y / (1.0 - y);

			// Make an initial guess at "h", the last non-detect roughly
			//   converted to units of standardized normal random variable
			//   units (not really a Z variate, but I am too lazy to change
			//   the rest of the language to match the program unit. Yuk).
			z=(cij+s0)/cc;
			// Using method of moments, the initial guess for h is
			r = obs_var/Math.Pow(cij-mn,2.0);

			// The initial guess r = var/standardized mean^2 is fairly good,
			//    so knowing the answer is within a narrow range we use
			//    direct iteration to find a good value

			for (i=0; i<100; i++)
			{
				if (double.IsNaN(z))
					z = 0.000000000001;
				uu = Math.Exp(-z*z/2.0)/sqrt2pi;
				qq = Calc.Normal_CDF(-z);
				vv = gamma_est * uu / qq;
				qr = vv * (uu/qq - z);
				w = (1.0-vv*(vv+z)) / Math.Pow(vv + z,2.0) - r;
				uu = (vv*(vv+z)-qr*(z*(vv+z)+2.0)-2.0) / Math.Pow(vv+z,3.0);
				qq = w / uu;
				z = z - qq;
				if (Math.Abs(qq) < 0.000001)
					break;
			}

			// If convergence did not occur within 100 iteration,
			//   try an alternate method to get closer to the right
			//   answer. The method is bisection which can be counted
			//   on to work, but it takes a while to converge.
			if (Math.Abs(qq) >= 0.00001)
			{
				z = (s0-x)/cc;
				new_g = z + 1.0;
				old_g = z - 1.0;
				for (i=0; i<50;i++)
				{
					z = (new_g+old_g)/2.0;
					if (double.IsNaN(z))
						z = 0.000000000001;
					uu = Math.Exp(-z*z/2.0)/sqrt2pi;
					qq = Calc.Normal_CDF(-z);
					vv = gamma_est * uu / qq;
					kj = (1.0-vv*(vv + z))/Math.Pow(vv + z,2.0) - r;
					if (kj <= 0.0)
						new_g = z;
					else
						old_g = z;
					if (Math.Abs(new_g - old_g) < 0.000001)
						break;
				}
			}

			uu = Math.Exp(-z*z/2.0)/sqrt2pi;
			if (double.IsNaN(z))
				z = 0.000000000001;
			qq = Calc.Normal_CDF(-z);
			vv = gamma_est * uu / qq;
			old_f = vv/(vv + z);
			vari = obs_var + old_f*Math.Pow(cij - mn, 2.0);
			// The corrected variance is never allowed below the observed variance of the
			// uncensored values.
			if (vari <= obs_var)
				vari = obs_var;	
			vari = Math.Sqrt(vari);
			return vari;
		}

		private static double calc_MMLE_Mean(int n, int k, double obs_mean,
			double obs_vari, double[] ordered_data, double[] ordered_detects)
		{	
			// Derived from EPA report QA/G-9 justifying the use of 
			//   the AMLE program.

			int j = n - k;			
			double root2pi = Math.Sqrt(2.0*Math.PI);
			obs_mean = -obs_mean;
			double last_nd = -ordered_data[n-1];
			double last_det = -ordered_data[k];
			double adj_mean = (last_det-obs_mean)/(last_det - last_nd);
			double adj_var = obs_vari/Math.Pow(last_det - last_nd,2.0);
			double gamma_est = (double) k/(double) n;
			// gamma_est is clamped into the open interval (0, 1) so the inverse normal CDF stays
			// finite.
			if (gamma_est <= 0.0)
				gamma_est = 0.000000000001;
			if (gamma_est >= 1.0)
				gamma_est = 0.999999999999;

			double temp3 = 0.0;
			double temp4 = 0.0;
			double k_stat = Calc.Normal_CDF_Inverse(1.0-gamma_est);
			double temp2 = -Math.Exp(-k_stat*k_stat/2.0)/root2pi * 
				(k_stat - Math.Exp(-k_stat*k_stat/2.0)/root2pi/gamma_est)/gamma_est;
			double temp1 = Math.Exp(-k_stat*k_stat/2.0)/root2pi/gamma_est - temp2*k_stat;
			// These rescale by n / j, where j = n - k is the number of detects, so j must be
			// nonzero.
			temp1 = temp1 * gamma_est * n / j;
			temp2 = temp2 * gamma_est * n / j;

			double cc = (temp3+(adj_mean-temp4)*(temp1 - temp3)/(1.0+temp2-temp4))/2.0;

			double dd = adj_var + adj_mean*adj_mean - temp4 - 
				Math.Pow(adj_mean - temp4,2.0) /(1.0 + temp2 - temp4);
			
			double aa = cc*cc + dd;
			double std_mean;
			// When the quadratic has no real root, the scaled observed deviation is used as the
			// standardized spread.
			if(aa<=0.0)
				std_mean = Math.Sqrt(obs_vari)/(last_det-last_nd);
			else
				std_mean = cc + Math.Sqrt(aa);
			double lambda_est = (adj_mean - temp4)/(1.0 + temp2 - temp4) - 
				(temp1 - temp3)*std_mean/(1.0 + temp2 - temp4);
			// This maps the standardized estimate back to data units and undoes the negation.
			return -(last_det - (last_det - last_nd)*lambda_est);		
		}

		private static double calc_MMLE_Stdv(int n, int k, double obs_mean,
			double obs_vari, double[] ordered_data, double[] ordered_detects)
		{
			int j = n - k;			
			double root2pi = Math.Sqrt(2.0*Math.PI);
			obs_mean = -obs_mean;
			double last_nd = -ordered_data[n-1];
			double last_det = -ordered_data[k];
			double adj_mean = (last_det-obs_mean)/(last_det - last_nd);
			double adj_var = obs_vari/Math.Pow(last_det - last_nd,2.0);
			double gamma_est = (double) k/(double) n;
			if (gamma_est <= 0.0)
				gamma_est = 0.000000000001;
			if (gamma_est >= 1.0)
				gamma_est = 0.999999999999;

			double temp3 = 0.0;
			double temp4 = 0.0;
			double k_stat = Calc.Normal_CDF_Inverse(1.0-gamma_est);
			double temp2 = -Math.Exp(-k_stat*k_stat/2.0)/root2pi * 
				(k_stat - Math.Exp(-k_stat*k_stat/2.0)/root2pi/gamma_est)/gamma_est;
			double temp1 = Math.Exp(-k_stat*k_stat/2.0)/root2pi/gamma_est - temp2*k_stat;
			temp1 = temp1 * gamma_est * n / j;
			temp2 = temp2 * gamma_est * n / j;

			double cc = (temp3+(adj_mean-temp4)*(temp1 - temp3)/(1.0+temp2-temp4))/2.0;
			double dd = adj_var + adj_mean*adj_mean - temp4 - 
				Math.Pow(adj_mean - temp4,2.0) /(1.0 + temp2 - temp4);
			double aa = cc*cc + dd;
			double std_mean;
			if(aa<=0.0)
				std_mean = Math.Sqrt(obs_vari)/(last_det-last_nd);
			else
				std_mean = cc + Math.Sqrt(aa);
			return std_mean*(last_det-last_nd);		
		}
		#endregion
		public static string get_Suspect_MLE_String(bool mle_test, double mle_mean)
		{
			if (double.IsNaN(mle_mean))
				return "MLE method failed to converge properly";
			// When mle_test is true, a non-negative mean is reported as exceeding twice the
			// observed mean. The caller decides which case sets the flag.
			if (mle_test)
			{
				if (mle_mean < 0 )
					return "MLE yields a negative mean";
				else
					return "MLE mean exceeds twice the mean of observed data";
			}
			return "MLE appeared to converge properly";
		}

		public static string get_Suspect_MLE_String(int n, double[] data, double[] detects)
		{
			double mean, mle_mean;
			double[] derived_data;
			int rc = NDStat.get_Rightmost_Uncensored_Count(n, data, detects);
			// At least three rightmost detected values are required before any MLE mean is
			// attempted.
			if (rc < 3)
				return "Too Few RightmostDetected values to derive MLE mean";
			
			derived_data = NDStat.get_Rightmost_Uncensored_Array(n, data, detects);
			if (derived_data == null)
				return "Unable to derive MLE mean";

			// This compares n - rc, the count of values treated as non-detects, against 40% of n.
			if ((double) (n - rc) / (double) n > 0.4)
				return "More than 40% of the observations are treated as non-detects";

			mean = GStat.calc_Mean(rc, derived_data);
			if (double.IsNaN(mean))
				return "Unable to derive MLE mean";
			
			mle_mean = calc_MLE_Mean(n, data, detects);
			if (double.IsNaN(mle_mean))
				return "MLE method failed to converge properly";
			if (mle_mean < 0 )
				return "MLE yields a negative mean";
			// The MLE mean is flagged when it is more than double the mean of the rightmost
			// uncensored values.
			if (mle_mean > 2.0*mean)
				return "MLE mean exceeds twice mean of observed data";
			return "MLE appeared to converge properly";
		}
	}
}
