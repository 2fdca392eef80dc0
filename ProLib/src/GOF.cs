using System;
using System.Collections.Generic;

namespace ProLib
{
	/// <summary>
	/// Goodness-of-fit tests (Shapiro-Wilk, Lilliefors, gamma Anderson-Darling and
	/// Kolmogorov-Smirnov) and the Q-Q plot arrays with their straight-line fits.
	/// </summary>
	public static partial class GOF
	{
		//******************** SHAPIRO-WILK ********************

		// Royston (1992, 1995; AS R94) polynomial coefficients. c1/c2 give the two outermost
		// coefficients, c3/c4 the normalising transform for 4 <= n <= 11, c5/c6 for n >= 12.
		private static readonly double[] SW_C1 = { 0.0, 0.221157, -0.147981, -2.071190, 4.434685, -2.706056 };
		private static readonly double[] SW_C2 = { 0.0, 0.042981, -0.293762, -1.752461, 5.682633, -3.582633 };
		private static readonly double[] SW_C3 = { 0.5440, -0.39978, 0.025054, -6.714e-4 };
		private static readonly double[] SW_C4 = { 1.3822, -0.77857, 0.062767, -0.0020322 };
		private static readonly double[] SW_C5 = { -1.5861, -0.31082, -0.083751, 0.0038915 };
		private static readonly double[] SW_C6 = { -0.4803, -0.082676, 0.0030302 };
		private static readonly double[] SW_G = { -2.273, 0.459 };

		private static double Poly(double[] c, double x)
		{
			double r = 0.0;
			for (int i = c.Length - 1; i >= 0; i--)
			{
				r = r * x + c[i];
			}
			return r;
		}

		/// <summary>
		/// Shapiro-Wilk W with Royston's approximate coefficients, 3 &lt;= n &lt;= 5000. NaN when n is
		/// out of range or all values are equal.
		/// </summary>
		public static double calc_Shapiro_Wilk_Test(int n, double[] d)
		{
			if (n < 3 || n > 5000 || d == null || d.Length < n) return double.NaN;
			double[] x = Sorted_Copy(n, d);
			if (x[n - 1] - x[0] <= 0.0) return double.NaN;
			double[] a = Shapiro_Wilk_Coefficients(n);
			double mean = 0.0;
			for (int i = 0; i < n; i++) mean += x[i];
			mean /= n;
			double ax = 0.0, ss = 0.0;
			for (int i = 0; i < n; i++)
			{
				ax += a[i] * x[i];
				ss += (x[i] - mean) * (x[i] - mean);
			}
			// The coefficients have unit length and sum to zero, so W is the squared correlation
			// between them and the ordered data.
			double w = ax * ax / ss;
			if (w > 1.0) w = 1.0;
			return w;
		}

		/// <summary>
		/// Antisymmetric Shapiro-Wilk coefficients of unit length for ascending data (negative in
		/// the lower half), AS R94.
		/// </summary>
		private static double[] Shapiro_Wilk_Coefficients(int n)
		{
			double[] a = new double[n];
			int half = n / 2;
			if (n == 3)
			{
				a[0] = -Math.Sqrt(0.5);
				a[2] = Math.Sqrt(0.5);
				return a;
			}
			// m holds the lower-half Blom scores (negative), m[0] the smallest.
			double[] m = new double[half];
			double summ2 = 0.0;
			for (int i = 0; i < half; i++)
			{
				m[i] = Calc.Normal_CDF_Inverse((i + 1 - 0.375) / (n + 0.25));
				summ2 += m[i] * m[i];
			}
			summ2 *= 2.0;
			double ssumm2 = Math.Sqrt(summ2);
			double rsn = 1.0 / Math.Sqrt(n);
			double a1 = Poly(SW_C1, rsn) - m[0] / ssumm2;
			double[] up = new double[half];
			int i1;
			double fac;
			if (n > 5)
			{
				i1 = 2;
				double a2 = -m[1] / ssumm2 + Poly(SW_C2, rsn);
				fac = Math.Sqrt((summ2 - 2.0 * m[0] * m[0] - 2.0 * m[1] * m[1]) / (1.0 - 2.0 * a1 * a1 - 2.0 * a2 * a2));
				up[1] = a2;
			}
			else
			{
				i1 = 1;
				fac = Math.Sqrt((summ2 - 2.0 * m[0] * m[0]) / (1.0 - 2.0 * a1 * a1));
			}
			up[0] = a1;
			for (int i = i1; i < half; i++)
			{
				up[i] = -m[i] / fac;
			}
			for (int i = 0; i < half; i++)
			{
				a[i] = -up[i];
				a[n - 1 - i] = up[i];
			}
			return a;
		}

		/// <summary>
		/// Critical W at level 1 - cc: Royston's normalising transform solved for W. n = 3 uses the
		/// exact distribution; normality is kept when W &gt; the value.
		/// </summary>
		public static double calc_Shapiro_Wilk_Critical(int n, double cc)
		{
			if (n < 3 || n > 5000 || double.IsNaN(cc) || cc <= 0.0 || cc >= 1.0) return double.NaN;
			double alpha = 1.0 - cc;
			if (n == 3)
			{
				// p = (6/pi) (asin(sqrt(W)) - asin(sqrt(3/4))) inverted at p = alpha.
				double s = Math.Sin(Math.PI / 3.0 + alpha * Math.PI / 6.0);
				return s * s;
			}
			// z is the upper alpha point, P(Z > z) = alpha.
			double z = Calc.Normal_Quantile(alpha);
			if (n <= 11)
			{
				double mu = Poly(SW_C3, n);
				double sigma = Math.Exp(Poly(SW_C4, n));
				double gamma = Poly(SW_G, n);
				return 1.0 - Math.Exp(gamma - Math.Exp(-(mu + sigma * z)));
			}
			double ln = Math.Log(n);
			double mu2 = Poly(SW_C5, ln);
			double sigma2 = Math.Exp(Poly(SW_C6, ln));
			return 1.0 - Math.Exp(mu2 + sigma2 * z);
		}

		/// <summary>
		/// Shapiro-Wilk W and its p-value (Royston 1995, AS R94), 3 &lt;= n &lt;= 5000. Returns false
		/// (with NaN outputs) when they cannot be computed.
		/// </summary>
		public static bool Derive_Shapiro_Wilk(int n, double[] d, out double w, out double p)
		{
			w = calc_Shapiro_Wilk_Test(n, d);
			p = double.NaN;
			if (double.IsNaN(w)) return false;
			if (n == 3)
			{
				p = 6.0 / Math.PI * (Math.Asin(Math.Sqrt(w)) - Math.PI / 3.0);
				if (p < 0.0) p = 0.0;
				return true;
			}
			double w1 = 1.0 - w;
			if (w1 <= 0.0)
			{
				p = 1.0;
				return true;
			}
			double y = Math.Log(w1);
			double mu, sigma;
			if (n <= 11)
			{
				double gamma = Poly(SW_G, n);
				if (y >= gamma)
				{
					p = 1e-99;
					return true;
				}
				y = -Math.Log(gamma - y);
				mu = Poly(SW_C3, n);
				sigma = Math.Exp(Poly(SW_C4, n));
			}
			else
			{
				double ln = Math.Log(n);
				mu = Poly(SW_C5, ln);
				sigma = Math.Exp(Poly(SW_C6, ln));
			}
			p = 1.0 - Calc.Normal_CDF((y - mu) / sigma);
			return true;
		}

		//******************** LILLIEFORS ********************

		/// <summary>
		/// Lilliefors statistic: the Kolmogorov-Smirnov distance between the data and the normal
		/// with the sample mean and standard deviation (n - 1 divisor).
		/// </summary>
		public static double calc_Lilliefors_Test(int n, double[] d)
		{
			if (n < 2 || d == null || d.Length < n) return double.NaN;
			double[] x = Sorted_Copy(n, d);
			double mean = 0.0, ss = 0.0;
			for (int i = 0; i < n; i++) mean += x[i];
			mean /= n;
			for (int i = 0; i < n; i++) ss += (x[i] - mean) * (x[i] - mean);
			double sd = Math.Sqrt(ss / (n - 1));
			if (sd <= 0.0 || double.IsNaN(sd)) return double.NaN;
			double[] z = new double[n];
			for (int i = 0; i < n; i++)
			{
				z[i] = Calc.Normal_CDF((x[i] - mean) / sd);
			}
			return Max_ECDF_Distance(n, z);
		}

		/// <summary>
		/// Lilliefors critical value at level 1 - cc from the Dallal-Wilkinson (1986) approximation
		/// ln p = -7.01256 D^2 (n + 2.78019) + 2.99587 D sqrt(n + 2.78019) - 0.122119
		/// + 0.974598/sqrt(n) + 1.67997/n, solved for D at p = alpha. Above n = 100 the value at
		/// n = 100 is scaled by (100/n)^0.49. Normality is kept when D &lt; the value.
		/// </summary>
		public static double calc_Lilliefors_Critical(int n, double cc)
		{
			if (n < 4 || double.IsNaN(cc) || cc <= 0.0 || cc >= 1.0) return double.NaN;
			double alpha = 1.0 - cc;
			int nn = n > 100 ? 100 : n;
			double a = -7.01256 * (nn + 2.78019);
			double b = 2.99587 * Math.Sqrt(nn + 2.78019);
			double c = -0.122119 + 0.974598 / Math.Sqrt(nn) + 1.67997 / nn - Math.Log(alpha);
			// a < 0: the larger root is on the falling branch of p(D).
			double disc = b * b - 4.0 * a * c;
			if (disc < 0.0) return double.NaN;
			double dcrit = (-b - Math.Sqrt(disc)) / (2.0 * a);
			if (n > 100)
			{
				dcrit /= Math.Pow(n / 100.0, 0.49);
			}
			return dcrit;
		}

		//******************** GAMMA AD / KS ********************

		/// <summary>
		/// Anderson-Darling A^2 for a gamma fitted by maximum likelihood (k hat, theta hat =
		/// mean / k hat). NaN when the data cannot be fitted (n &lt; 2, values &lt;= 0, all equal).
		/// </summary>
		public static double calc_Anderson_Darling_A_Square_Value(int n, double[] d)
		{
			double[] z = Gamma_Fitted_CDF(n, d);
			if (z == null) return double.NaN;
			return GAM.calc_A_Sqr(n, z);
		}

		/// <summary>
		/// Kolmogorov-Smirnov D (both sides) for a gamma fitted by maximum likelihood.
		/// </summary>
		public static double calc_Kolmogorov_Smirnov_D_Value(int n, double[] d)
		{
			double[] z = Gamma_Fitted_CDF(n, d);
			if (z == null) return double.NaN;
			return Max_ECDF_Distance(n, z);
		}

		/// <summary>
		/// Fitted gamma CDF at the ascending data, or null when no fit exists.
		/// </summary>
		private static double[] Gamma_Fitted_CDF(int n, double[] d)
		{
			if (n < 2 || d == null || d.Length < n) return null;
			double[] x = Sorted_Copy(n, d);
			double khat = GAM.calc_K_Hat(n, x);
			if (double.IsNaN(khat) || khat <= 0.0) return null;
			double mean = 0.0;
			for (int i = 0; i < n; i++) mean += x[i];
			mean /= n;
			return GAM.get_Z_Array(n, khat, mean / khat, x);
		}

		/// <summary>
		/// Gamma Anderson-Darling critical value at level 1 - cc for n values and shape k hat, by
		/// simulation (see Gamma_Null_Quantile). The fit is kept when A^2 &lt; the value.
		/// </summary>
		public static double calc_Anderson_Darling_Critical_Value(int n, double cc, double k)
		{
			return Gamma_Null_Quantile(n, cc, k, true);
		}

		/// <summary>
		/// Gamma Kolmogorov-Smirnov critical value at level 1 - cc for n values and shape k hat, by
		/// simulation. The fit is kept when D &lt; the value.
		/// </summary>
		public static double calc_Kolmogorov_Smirnov_Critical_Value(int n, double cc, double k)
		{
			return Gamma_Null_Quantile(n, cc, k, false);
		}

		// Parametric bootstrap settings for the gamma critical values: fixed seed, so the same
		// (n, k, cc) always gives the same value.
		private const int GAMMA_SIM_REPS = 5000;
		private const int GAMMA_SIM_SEED = 8191;
		// Above this size the null distribution of A^2 no longer moves and sqrt(n) D settles, so
		// the simulation runs at this size and D is rescaled by sqrt(size / n).
		private const int GAMMA_SIM_MAX_N = 250;
		private static readonly object gammaSimLock = new object();
		private static readonly Dictionary<string, double[][]> gammaSimCache = new Dictionary<string, double[][]>();

		/// <summary>
		/// cc-quantile of the gamma A^2 (ad = true) or D under H0: samples of size n from a gamma
		/// with shape k (the statistics do not depend on the scale) are fitted again by maximum
		/// likelihood exactly as the data are, GAMMA_SIM_REPS times.
		/// </summary>
		private static double Gamma_Null_Quantile(int n, double cc, double k, bool ad)
		{
			if (n < 4 || double.IsNaN(k) || k <= 0.0 || double.IsInfinity(k)) return double.NaN;
			if (double.IsNaN(cc) || cc <= 0.0 || cc >= 1.0) return double.NaN;
			int ns = n > GAMMA_SIM_MAX_N ? GAMMA_SIM_MAX_N : n;
			double[][] sim = Gamma_Null_Distribution(ns, k);
			double[] stats = ad ? sim[0] : sim[1];
			if (stats.Length == 0) return double.NaN;
			int idx = (int)Math.Ceiling(cc * stats.Length) - 1;
			if (idx < 0) idx = 0;
			if (idx >= stats.Length) idx = stats.Length - 1;
			double q = stats[idx];
			if (!ad && ns < n)
			{
				q *= Math.Sqrt((double)ns / n);
			}
			return q;
		}

		/// <summary>
		/// Sorted simulated A^2 (element 0) and D (element 1) for size n and shape k; cached.
		/// </summary>
		private static double[][] Gamma_Null_Distribution(int n, double k)
		{
			string key = n.ToString() + "|" + k.ToString("R");
			lock (gammaSimLock)
			{
				double[][] hit;
				if (gammaSimCache.TryGetValue(key, out hit)) return hit;
			}
			Random rng = new Random(GAMMA_SIM_SEED);
			double[] logx = new double[n];
			double[] x = new double[n];
			List<double> ads = new List<double>(GAMMA_SIM_REPS);
			List<double> kss = new List<double>(GAMMA_SIM_REPS);
			for (int rep = 0; rep < GAMMA_SIM_REPS; rep++)
			{
				double top = double.NegativeInfinity;
				for (int i = 0; i < n; i++)
				{
					logx[i] = Log_Gamma_Variate(rng, k);
					if (logx[i] > top) top = logx[i];
				}
				// The scale is free, so the sample is shifted to a maximum of 1; for very small
				// shapes the lowest values would otherwise underflow.
				for (int i = 0; i < n; i++)
				{
					x[i] = Math.Exp(logx[i] - top);
					if (x[i] <= 0.0) x[i] = double.Epsilon;
				}
				double[] z = Gamma_Fitted_CDF(n, x);
				if (z == null) continue;
				double a2 = GAM.calc_A_Sqr(n, z);
				double dd = Max_ECDF_Distance(n, z);
				if (double.IsNaN(a2) || double.IsNaN(dd)) continue;
				ads.Add(a2);
				kss.Add(dd);
			}
			double[][] result = new double[][] { ads.ToArray(), kss.ToArray() };
			Array.Sort(result[0]);
			Array.Sort(result[1]);
			lock (gammaSimLock)
			{
				if (gammaSimCache.Count > 64) gammaSimCache.Clear();
				gammaSimCache[key] = result;
			}
			return result;
		}

		/// <summary>
		/// Log of a unit-scale gamma(k) variate: Marsaglia and Tsang (2000), with the
		/// U^(1/k) boost for k &lt; 1 taken on the log scale.
		/// </summary>
		private static double Log_Gamma_Variate(Random rng, double k)
		{
			double boost = 0.0;
			if (k < 1.0)
			{
				boost = Math.Log(1.0 - rng.NextDouble()) / k;
				k += 1.0;
			}
			double dd = k - 1.0 / 3.0;
			double c = 1.0 / Math.Sqrt(9.0 * dd);
			while (true)
			{
				double z, v;
				do
				{
					// Box-Muller standard normal.
					double u1 = 1.0 - rng.NextDouble();
					double u2 = rng.NextDouble();
					z = Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2);
					v = 1.0 + c * z;
				}
				while (v <= 0.0);
				v = v * v * v;
				double u = 1.0 - rng.NextDouble();
				if (Math.Log(u) < 0.5 * z * z + dd - dd * v + dd * Math.Log(v))
				{
					return Math.Log(dd * v) + boost;
				}
			}
		}

		/// <summary>
		/// max over i of (i/n - z_i, z_i - (i-1)/n) for ascending fitted CDF values z.
		/// </summary>
		private static double Max_ECDF_Distance(int n, double[] z)
		{
			double dmax = 0.0;
			for (int i = 0; i < n; i++)
			{
				double plus = (i + 1.0) / n - z[i];
				double minus = z[i] - (double)i / n;
				if (plus > dmax) dmax = plus;
				if (minus > dmax) dmax = minus;
			}
			return dmax;
		}

		//******************** Q-Q ARRAYS ********************

		/// <summary>
		/// Blom scores: the normal quantiles at (i - 3/8)/(n + 1/4), i = 1..n, ascending.
		/// </summary>
		public static double[] get_Full_QQ_Normal_X_Array(int n)
		{
			if (n < 0) n = 0;
			double[] x = new double[n];
			for (int i = 0; i < n; i++)
			{
				x[i] = Calc.Normal_CDF_Inverse((i + 1 - 0.375) / (n + 0.25));
			}
			return x;
		}

		public static double[] get_Fill_Full_QQ_Normal_X_Array(int n)
		{
			return get_Full_QQ_Normal_X_Array(n);
		}

		public static double[] get_Full_QQ_Log_X_Array(int n)
		{
			return get_Full_QQ_Normal_X_Array(n);
		}

		public static double[] get_Full_QQ_X_Array(int n)
		{
			return get_Full_QQ_Normal_X_Array(n);
		}

		/// <summary>
		/// Ascending copy of the first n values.
		/// </summary>
		public static double[] get_Full_QQ_Normal_Y_Array(int n, double[] d)
		{
			return Sorted_Copy(n, d);
		}

		/// <summary>
		/// Ascending copy of the first n values; the callers pass data that are already logged.
		/// </summary>
		public static double[] get_Full_QQ_Log_Y_Array(int n, double[] logData)
		{
			return Sorted_Copy(n, logData);
		}

		public static double[] get_Full_QQ_Y_Array(int n, double[] d)
		{
			return Sorted_Copy(n, d);
		}

		/// <summary>
		/// Gamma quantiles theta*/2 chi2((i - 1/2)/n; 2 k*), i = 1..n, with k* and theta* estimated
		/// from the data (as GOF_Exclude_NDs.Gamma does).
		/// </summary>
		public static double[] get_Full_QQ_Gamma_X_Array(int n, double[] d)
		{
			double[] x = Sorted_Copy(n, d);
			double khat = GAM.calc_K_Hat(n, x);
			double kstar = GAM.calc_K_Star(n, khat);
			double mean = 0.0;
			for (int i = 0; i < n; i++) mean += x[i];
			mean /= n;
			double thetastar = GAM.calc_Theta_Star(mean, kstar);
			double[] q = new double[n];
			for (int i = 0; i < n; i++)
			{
				q[i] = Calc.Ppchi2((i + 0.5) / n, 2.0 * kstar) * thetastar / 2.0;
			}
			return q;
		}

		public static double[] get_Full_QQ_Gamma_Y_Array(int n, double[] d)
		{
			return Sorted_Copy(n, d);
		}

		//******************** Q-Q LINES ********************

		public static double calc_Raw_QQ_Slope(int n, double[] sortedY)
		{
			double slope, intercept, r;
			Line_Fit(n, get_Full_QQ_Normal_X_Array(n), Sorted_Copy(n, sortedY), out slope, out intercept, out r);
			return slope;
		}

		public static double calc_Raw_QQ_Intercept(int n, double[] sortedY)
		{
			double slope, intercept, r;
			Line_Fit(n, get_Full_QQ_Normal_X_Array(n), Sorted_Copy(n, sortedY), out slope, out intercept, out r);
			return intercept;
		}

		public static double calc_Raw_QQ_Correlation_Coefficient(int n, double[] sortedY)
		{
			double slope, intercept, r;
			Line_Fit(n, get_Full_QQ_Normal_X_Array(n), Sorted_Copy(n, sortedY), out slope, out intercept, out r);
			return r;
		}

		public static double calc_Gamma_QQ_Slope(int n, double[] sortedY)
		{
			double slope, intercept, r;
			Line_Fit(n, get_Full_QQ_Gamma_X_Array(n, sortedY), Sorted_Copy(n, sortedY), out slope, out intercept, out r);
			return slope;
		}

		public static double calc_Gamma_QQ_Intercept(int n, double[] sortedY)
		{
			double slope, intercept, r;
			Line_Fit(n, get_Full_QQ_Gamma_X_Array(n, sortedY), Sorted_Copy(n, sortedY), out slope, out intercept, out r);
			return intercept;
		}

		public static double calc_Gamma_QQ_Correlation_Coefficient(int n, double[] sortedY)
		{
			double slope, intercept, r;
			Line_Fit(n, get_Full_QQ_Gamma_X_Array(n, sortedY), Sorted_Copy(n, sortedY), out slope, out intercept, out r);
			return r;
		}

		public static double calc_Censored_Data_QQ_Slope(int n, double[] x, double[] y)
		{
			double slope, intercept, r;
			Line_Fit(n, x, y, out slope, out intercept, out r);
			return slope;
		}

		public static double calc_Censored_Data_QQ_Intercept(int n, double[] x, double[] y)
		{
			double slope, intercept, r;
			Line_Fit(n, x, y, out slope, out intercept, out r);
			return intercept;
		}

		public static double calc_Censored_Data_QQ_Correlation_Coefficient(int n, double[] x, double[] y)
		{
			double slope, intercept, r;
			Line_Fit(n, x, y, out slope, out intercept, out r);
			return r;
		}

		/// <summary>
		/// Least-squares line of y on x over the first n pairs and the Pearson correlation.
		/// </summary>
		private static void Line_Fit(int n, double[] x, double[] y, out double slope, out double intercept, out double r)
		{
			slope = intercept = r = double.NaN;
			if (n < 2 || x == null || y == null || x.Length < n || y.Length < n) return;
			double mx = 0.0, my = 0.0;
			for (int i = 0; i < n; i++)
			{
				mx += x[i];
				my += y[i];
			}
			mx /= n;
			my /= n;
			double sxx = 0.0, syy = 0.0, sxy = 0.0;
			for (int i = 0; i < n; i++)
			{
				sxx += (x[i] - mx) * (x[i] - mx);
				syy += (y[i] - my) * (y[i] - my);
				sxy += (x[i] - mx) * (y[i] - my);
			}
			slope = sxy / sxx;
			intercept = my - slope * mx;
			r = sxy / Math.Sqrt(sxx * syy);
		}

		//******************** Q-Q CORRELATIONS ********************

		public static double calc_Normal_Correlation_Coefficient(int n, double[] d)
		{
			return calc_Raw_QQ_Correlation_Coefficient(n, d);
		}

		public static double calc_Lognormal_Correlation_Coefficient(int n, double[] d)
		{
			double[] logs = Log_Copy(n, d);
			if (logs == null) return double.NaN;
			return calc_Raw_QQ_Correlation_Coefficient(n, logs);
		}

		public static double calc_Gamma_Correlation_Coefficient(int n, double[] d)
		{
			return calc_Gamma_QQ_Correlation_Coefficient(n, d);
		}

		/// <summary>Detected values only.</summary>
		public static double calc_Normal_Correlation_Coefficient_No_NDs(int n, double[] d, double[] det)
		{
			double[] x = Detects_Only(n, d, det);
			return calc_Normal_Correlation_Coefficient(x.Length, x);
		}

		/// <summary>Non-detects at their detection limits.</summary>
		public static double calc_Normal_Correlation_Coefficient_With_NDs(int n, double[] d, double[] det)
		{
			return calc_Normal_Correlation_Coefficient(n, d);
		}

		/// <summary>Non-detects at half their detection limits.</summary>
		public static double calc_Normal_Correlation_Coefficient_With_DL2(int n, double[] d, double[] det)
		{
			return calc_Normal_Correlation_Coefficient(n, Half_DL_Copy(n, d, det));
		}

		/// <summary>Non-detects imputed by normal ROS.</summary>
		public static double calc_Normal_Correlation_Coefficient_ROS(int n, double[] d, double[] det)
		{
			double[] x = ROS.get_ROS_Normal_Estimated_Array(n, d, det);
			if (x == null) return double.NaN;
			return calc_Normal_Correlation_Coefficient(n, x);
		}

		public static double calc_Lognormal_Correlation_Coefficient_No_NDs(int n, double[] d, double[] det)
		{
			double[] x = Detects_Only(n, d, det);
			return calc_Lognormal_Correlation_Coefficient(x.Length, x);
		}

		public static double calc_Lognormal_Correlation_Coefficient_With_NDs(int n, double[] d, double[] det)
		{
			return calc_Lognormal_Correlation_Coefficient(n, d);
		}

		public static double calc_Lognormal_Correlation_Coefficient_With_DL2(int n, double[] d, double[] det)
		{
			return calc_Lognormal_Correlation_Coefficient(n, Half_DL_Copy(n, d, det));
		}

		/// <summary>Non-detects imputed by lognormal ROS.</summary>
		public static double calc_Lognormal_Correlation_Coefficient_ROS(int n, double[] d, double[] det)
		{
			double[] x = ROS.get_ROS_Log_Estimated_Array(n, d, det);
			if (x == null) return double.NaN;
			return calc_Lognormal_Correlation_Coefficient(n, x);
		}

		public static double calc_Gamma_Correlation_Coefficient_No_NDs(int n, double[] d, double[] det)
		{
			double[] x = Detects_Only(n, d, det);
			return calc_Gamma_Correlation_Coefficient(x.Length, x);
		}

		public static double calc_Gamma_Correlation_Coefficient_With_NDs(int n, double[] d, double[] det)
		{
			return calc_Gamma_Correlation_Coefficient(n, d);
		}

		public static double calc_Gamma_Correlation_Coefficient_With_DL2(int n, double[] d, double[] det)
		{
			return calc_Gamma_Correlation_Coefficient(n, Half_DL_Copy(n, d, det));
		}

		/// <summary>Non-detects imputed by gamma ROS.</summary>
		public static double calc_Gamma_Correlation_Coefficient_ROS(int n, double[] d, double[] det)
		{
			double[] x = ROS.get_ROS_Gamma_Estimated_Array(n, d, det);
			if (x == null) return double.NaN;
			return calc_Gamma_Correlation_Coefficient(n, x);
		}

		//******************** CENSORED Q-Q ARRAYS ********************

		// The censored plots show the detects only, each at the plotting position of its rank
		// among all n values (non-detects before detects at equal values), as GOF_Exclude_NDs.

		public static double[] get_WND_QQ_Normal_X_Array(int n, double[] d, double[] det)
		{
			double[] x, y;
			Censored_Normal_QQ(n, d, det, out x, out y);
			return x;
		}

		public static double[] get_WND_QQ_Normal_Y_Array(int n, double[] d, double[] det)
		{
			double[] x, y;
			Censored_Normal_QQ(n, d, det, out x, out y);
			return y;
		}

		/// <summary>
		/// The callers pass data that are already logged, so the normal positions apply as they
		/// are.
		/// </summary>
		public static double[] get_WND_QQ_Log_X_Array(int n, double[] d, double[] det)
		{
			return get_WND_QQ_Normal_X_Array(n, d, det);
		}

		public static double[] get_WND_QQ_Log_Y_Array(int n, double[] d, double[] det)
		{
			return get_WND_QQ_Normal_Y_Array(n, d, det);
		}

		public static double[] get_WND_QQ_Exclude_NDs_Log_X_Array(int n, double[] d, double[] det)
		{
			return get_WND_QQ_Normal_X_Array(n, d, det);
		}

		public static double[] get_WND_QQ_Gamma_X_Array(int n, double[] d, double[] det)
		{
			double[] x, y;
			Censored_Gamma_QQ(n, d, det, out x, out y);
			return x;
		}

		public static double[] get_WND_QQ_Gamma_Y_Array(int n, double[] d, double[] det)
		{
			double[] x, y;
			Censored_Gamma_QQ(n, d, det, out x, out y);
			return y;
		}

		public static double[] get_WND_QQ_Exclude_NDs_Gamma_X_Array(int n, double[] d, double[] det)
		{
			return get_WND_QQ_Gamma_X_Array(n, d, det);
		}

		private static void Censored_Normal_QQ(int n, double[] d, double[] det, out double[] x, out double[] y)
		{
			double[] data, flags;
			Sorted_Pairs(n, d, det, out data, out flags);
			List<double> xs = new List<double>();
			List<double> ys = new List<double>();
			for (int i = 0; i < n; i++)
			{
				if (flags[i] == 1.0)
				{
					xs.Add(Calc.Normal_CDF_Inverse((i + 1 - 0.375) / (n + 0.25)));
					ys.Add(data[i]);
				}
			}
			x = xs.ToArray();
			y = ys.ToArray();
		}

		private static void Censored_Gamma_QQ(int n, double[] d, double[] det, out double[] x, out double[] y)
		{
			double[] data, flags;
			Sorted_Pairs(n, d, det, out data, out flags);
			string[] labels = new string[n];
			for (int i = 0; i < n; i++) labels[i] = "";
			int nn;
			string[] obs;
			GOF_Exclude_NDs.Gamma(n, data, flags, labels, out nn, out x, out y, out obs);
		}

		//******************** HELPERS ********************

		/// <summary>
		/// Removes the null entries; null when nothing is left.
		/// </summary>
		public static object[] Strip_null_objects_from_object_vector(object[] v)
		{
			if (v == null) return null;
			List<object> kept = new List<object>();
			foreach (object o in v)
			{
				if (o != null) kept.Add(o);
			}
			if (kept.Count == 0) return null;
			return kept.ToArray();
		}

		private static double[] Sorted_Copy(int n, double[] d)
		{
			if (d == null) return null;
			if (n > d.Length) n = d.Length;
			if (n < 0) n = 0;
			double[] x = new double[n];
			Array.Copy(d, x, n);
			Array.Sort(x);
			return x;
		}

		/// <summary>Logs of the first n values, null when any is not positive.</summary>
		private static double[] Log_Copy(int n, double[] d)
		{
			if (d == null || d.Length < n) return null;
			double[] x = new double[n];
			for (int i = 0; i < n; i++)
			{
				if (!(d[i] > 0.0)) return null;
				x[i] = Math.Log(d[i]);
			}
			return x;
		}

		/// <summary>Detected values (flag 1) among the first n, input order.</summary>
		private static double[] Detects_Only(int n, double[] d, double[] det)
		{
			List<double> x = new List<double>();
			for (int i = 0; i < n; i++)
			{
				if (det[i] == 1.0) x.Add(d[i]);
			}
			return x.ToArray();
		}

		/// <summary>The first n values with every non-detect replaced by half its limit.</summary>
		private static double[] Half_DL_Copy(int n, double[] d, double[] det)
		{
			double[] x = new double[n];
			for (int i = 0; i < n; i++)
			{
				x[i] = det[i] == 1.0 ? d[i] : d[i] / 2.0;
			}
			return x;
		}

		/// <summary>
		/// Ascending copy of the first n values with their flags; at equal values a non-detect
		/// comes before a detect.
		/// </summary>
		private static void Sorted_Pairs(int n, double[] d, double[] det, out double[] data, out double[] flags)
		{
			int[] idx = new int[n];
			for (int i = 0; i < n; i++) idx[i] = i;
			Array.Sort(idx, (p, q) =>
			{
				int c = d[p].CompareTo(d[q]);
				if (c != 0) return c;
				double fp = det[p] == 1.0 ? 1.0 : 0.0;
				double fq = det[q] == 1.0 ? 1.0 : 0.0;
				c = fp.CompareTo(fq);
				return c != 0 ? c : p.CompareTo(q);
			});
			data = new double[n];
			flags = new double[n];
			for (int i = 0; i < n; i++)
			{
				data[i] = d[idx[i]];
				flags[i] = det[idx[i]] == 1.0 ? 1.0 : 0.0;
			}
		}
	}
}
