using System;

namespace ProLib
{
	/// <summary>
	/// Distribution and special functions. Tail conventions: Normal_Quantile(p) and
	/// Chi_Quantile(df, p) are UPPER-tail critical values (P(X > x) = p), while
	/// Normal_CDF_Inverse(p), Ppchi2(p, df) and the t cutoffs take the LOWER-tail probability.
	/// Arguments out of range give NaN.
	/// </summary>
	public static partial class Calc
	{
		//////////////////////////////////////////////////////////////////////////////
		// Normal distribution

		// Standard normal CDF: Hart (1968, algorithm 5666, as given by West 2005) below |x| = 3,
		// Laplace's continued fraction beyond. The tail is computed directly, so small
		// probabilities keep their relative accuracy (about 1e-15).
		public static double Normal_CDF(double x)
		{
			if (Double.IsNaN(x))
				return Double.NaN;
			double xabs = Math.Abs(x);
			double c;
			if (xabs > 37.0)
			{
				c = 0.0;
			}
			else
			{
				double e = Math.Exp(-xabs * xabs / 2.0);
				double build;
				if (xabs < 3.0)
				{
					build = 3.52624965998911E-02 * xabs + 0.700383064443688;
					build = build * xabs + 6.37396220353165;
					build = build * xabs + 33.912866078383;
					build = build * xabs + 112.079291497871;
					build = build * xabs + 221.213596169931;
					build = build * xabs + 220.206867912376;
					c = e * build;
					build = 8.83883476483184E-02 * xabs + 1.75566716318264;
					build = build * xabs + 16.064177579207;
					build = build * xabs + 86.7807322029461;
					build = build * xabs + 296.564248779674;
					build = build * xabs + 637.333633378831;
					build = build * xabs + 793.826512519948;
					build = build * xabs + 440.413735824752;
					c = c / build;
				}
				else
				{
					build = xabs;
					for (int k = 80; k >= 1; k--)
						build = xabs + k / build;
					c = e / build / 2.5066282746310002;
				}
			}
			return (x > 0.0) ? 1.0 - c : c;
		}

		// Lower-tail inverse: z with Phi(z) = p (Wichura 1988, AS 241 PPND16).
		public static double Normal_CDF_Inverse(double p)
		{
			if (Double.IsNaN(p) || p <= 0.0 || p >= 1.0)
				return Double.NaN;
			double q = p - 0.5;
			double r, val;
			if (Math.Abs(q) <= 0.425)
			{
				r = 0.180625 - q * q;
				return q * (((((((2509.0809287301226727 * r + 33430.575583588128105) * r
					+ 67265.770927008700853) * r + 45921.953931549871457) * r
					+ 13731.693765509461125) * r + 1971.5909503065514427) * r
					+ 133.14166789178437745) * r + 3.387132872796366608)
					/ (((((((5226.495278852545561 * r + 28729.085735721942674) * r
					+ 39307.89580009271061) * r + 21213.794301586595867) * r
					+ 5394.1960214247511077) * r + 687.1870074920579083) * r
					+ 42.313330701600911252) * r + 1.0);
			}
			r = (q < 0.0) ? p : 1.0 - p;
			r = Math.Sqrt(-Math.Log(r));
			if (r <= 5.0)
			{
				r -= 1.6;
				val = (((((((7.7454501427834140764e-4 * r + 0.0227238449892691845833) * r
					+ 0.24178072517745061177) * r + 1.27045825245236838258) * r
					+ 3.64784832476320460504) * r + 5.7694972214606914055) * r
					+ 4.6303378461565452959) * r + 1.42343711074968357734)
					/ (((((((1.05075007164441684324e-9 * r + 5.475938084995344946e-4) * r
					+ 0.0151986665636164571966) * r + 0.14810397642748007459) * r
					+ 0.68976733498510000455) * r + 1.6763848301838038494) * r
					+ 2.05319162663775882187) * r + 1.0);
			}
			else
			{
				r -= 5.0;
				val = (((((((2.01033439929228813265e-7 * r + 2.71155556874348757815e-5) * r
					+ 0.0012426609473880784386) * r + 0.026532189526576123093) * r
					+ 0.29656057182850489123) * r + 1.7848265399172913358) * r
					+ 5.4637849111641143699) * r + 6.6579046435011037772)
					/ (((((((2.04426310338993978564e-15 * r + 1.4215117583164458887e-7) * r
					+ 1.8463183175100546818e-5) * r + 7.868691311456132591e-4) * r
					+ 0.0148753612908506148525) * r + 0.13692988092273580531) * r
					+ 0.59983220655588793769) * r + 1.0);
			}
			return (q < 0.0) ? -val : val;
		}

		// Upper-tail critical value: z with P(Z > z) = p, so Normal_Quantile(0.05) = +1.645.
		public static double Normal_Quantile(double p)
		{
			return -Normal_CDF_Inverse(p);
		}

		// z with Phi(z) = cc, i.e. Normal_Quantile(1 - cc).
		public static double Z_Cutoff(double cc)
		{
			return Normal_CDF_Inverse(cc);
		}

		//////////////////////////////////////////////////////////////////////////////
		// Gamma family

		private static readonly double[] lanczos = {
			0.99999999999980993, 676.5203681218851, -1259.1392167224028,
			771.32342877765313, -176.61502916214059, 12.507343278686905,
			-0.13857109526572012, 9.9843695780195716e-6, 1.5056327351493116e-7 };

		// ln|Gamma(x)| (Lanczos, g = 7); NaN at 0 and the negative integers.
		public static double Gamma_Log(double x)
		{
			if (Double.IsNaN(x))
				return Double.NaN;
			if (x <= 0.0 && x == Math.Floor(x))
				return Double.NaN;
			if (x < 0.5)
				return Math.Log(Math.PI / Math.Abs(Math.Sin(Math.PI * x))) - Gamma_Log(1.0 - x);
			x -= 1.0;
			double a = lanczos[0];
			double t = x + 7.5;
			for (int i = 1; i < 9; i++)
				a += lanczos[i] / (x + i);
			return 0.91893853320467274178 + (x + 0.5) * Math.Log(t) - t + Math.Log(a);
		}

		public static double Gamma(double x)
		{
			if (Double.IsNaN(x))
				return Double.NaN;
			if (x <= 0.0 && x == Math.Floor(x))
				return Double.NaN;
			if (x < 0.5)
				return Math.PI / (Math.Sin(Math.PI * x) * Gamma(1.0 - x));
			return Math.Exp(Gamma_Log(x));
		}

		// Digamma: recurrence up to x >= 10, then the asymptotic series.
		public static double Psi(double x)
		{
			if (Double.IsNaN(x))
				return Double.NaN;
			if (x <= 0.0 && x == Math.Floor(x))
				return Double.NaN;
			if (x < 0.0)
				return Psi(1.0 - x) - Math.PI / Math.Tan(Math.PI * x);
			double r = 0.0;
			while (x < 10.0)
			{
				r -= 1.0 / x;
				x += 1.0;
			}
			double f = 1.0 / (x * x);
			return r + Math.Log(x) - 0.5 / x
				- f * (1.0 / 12 - f * (1.0 / 120 - f * (1.0 / 252 - f * (1.0 / 240 - f / 132))));
		}

		// Trigamma, for x > 0: recurrence up to x >= 10, then the asymptotic series.
		public static double Psi_Prime(double x)
		{
			if (Double.IsNaN(x) || x <= 0.0)
				return Double.NaN;
			double r = 0.0;
			while (x < 10.0)
			{
				r += 1.0 / (x * x);
				x += 1.0;
			}
			double f = 1.0 / (x * x);
			return r + 1.0 / x + f / 2.0
				+ f / x * (1.0 / 6 - f * (1.0 / 30 - f * (1.0 / 42 - f * (1.0 / 30 - f * 5.0 / 66))));
		}

		//////////////////////////////////////////////////////////////////////////////
		// Beta family

		// Regularised incomplete beta I_x(a, b); lnB = ln Gamma(a) + ln Gamma(b) - ln Gamma(a+b)
		// is passed by the caller (AS 63 style). Continued fraction (modified Lentz).
		public static double Incm_Beta(double x, double a, double b, double lnB)
		{
			if (Double.IsNaN(x) || Double.IsNaN(a) || Double.IsNaN(b) || Double.IsNaN(lnB))
				return Double.NaN;
			if (x < 0.0 || x > 1.0 || a <= 0.0 || b <= 0.0)
				return Double.NaN;
			if (x == 0.0)
				return 0.0;
			if (x == 1.0)
				return 1.0;
			double front = Math.Exp(a * Math.Log(x) + b * Math.Log(1.0 - x) - lnB);
			if (x < (a + 1.0) / (a + b + 2.0))
				return front * Beta_Fraction(x, a, b) / a;
			return 1.0 - front * Beta_Fraction(1.0 - x, b, a) / b;
		}

		public static double beta_inc(double x, double a, double b, double lnB)
		{
			return Incm_Beta(x, a, b, lnB);
		}

		private static double Beta_Fraction(double x, double a, double b)
		{
			const double tiny = 1.0e-300;
			const double eps = 1.0e-16;
			double qab = a + b, qap = a + 1.0, qam = a - 1.0;
			double c = 1.0;
			double d = 1.0 - qab * x / qap;
			if (Math.Abs(d) < tiny) d = tiny;
			d = 1.0 / d;
			double h = d;
			for (int m = 1; m <= 100000; m++)
			{
				int m2 = 2 * m;
				double aa = m * (b - m) * x / ((qam + m2) * (a + m2));
				d = 1.0 + aa * d;
				if (Math.Abs(d) < tiny) d = tiny;
				c = 1.0 + aa / c;
				if (Math.Abs(c) < tiny) c = tiny;
				d = 1.0 / d;
				h *= d * c;
				aa = -(a + m) * (qab + m) * x / ((a + m2) * (qap + m2));
				d = 1.0 + aa * d;
				if (Math.Abs(d) < tiny) d = tiny;
				c = 1.0 + aa / c;
				if (Math.Abs(c) < tiny) c = tiny;
				d = 1.0 / d;
				double del = d * c;
				h *= del;
				if (Math.Abs(del - 1.0) < eps)
					break;
			}
			return h;
		}

		private static double Log_Beta(double a, double b)
		{
			return Gamma_Log(a) + Gamma_Log(b) - Gamma_Log(a + b);
		}

		// x with I_x(a, b) = p: bisection on [0, 1] down to the last representable step.
		public static double InverseCumulativeBeta(double p, double a, double b)
		{
			if (Double.IsNaN(p) || p < 0.0 || p > 1.0 || !(a > 0.0) || !(b > 0.0))
				return Double.NaN;
			if (p == 0.0)
				return 0.0;
			if (p == 1.0)
				return 1.0;
			double lnB = Log_Beta(a, b);
			double lo = 0.0, hi = 1.0;
			for (int i = 0; i < 2000; i++)
			{
				double mid = 0.5 * (lo + hi);
				if (mid <= lo || mid >= hi || hi - lo <= 1.0e-15 * mid)
					break;
				if (Incm_Beta(mid, a, b, lnB) < p)
					lo = mid;
				else
					hi = mid;
			}
			return 0.5 * (lo + hi);
		}

		// Upper tail P(F(df1, df2) > f) = I_{df2/(df2 + df1 f)}(df2/2, df1/2).
		public static double calc_F_Distribution_Probability(double f, double df1, double df2)
		{
			if (Double.IsNaN(f) || !(df1 > 0.0) || !(df2 > 0.0))
				return Double.NaN;
			if (f <= 0.0)
				return 1.0;
			double a = df2 / 2.0, b = df1 / 2.0;
			return Incm_Beta(df2 / (df2 + df1 * f), a, b, Log_Beta(a, b));
		}

		//////////////////////////////////////////////////////////////////////////////
		// Student t

		// t quantile at lower-tail probability p with df (possibly fractional) degrees of freedom.
		private static double T_Quantile(double p, double df)
		{
			if (Double.IsNaN(p) || p <= 0.0 || p >= 1.0 || !(df > 0.0))
				return Double.NaN;
			if (p == 0.5)
				return 0.0;
			double q = (p < 0.5) ? p : 1.0 - p;
			// Two-sided tail 2q = I_x(df/2, 1/2) at x = df/(df + t^2).
			double x = InverseCumulativeBeta(2.0 * q, df / 2.0, 0.5);
			double t = Math.Sqrt(df * (1.0 - x) / x);
			return (p < 0.5) ? -t : t;
		}

		// t quantile with n - 1 degrees of freedom at lower-tail probability p (positive for p > 0.5).
		public static double T_Cutoff(int n, double p)
		{
			if (n < 2)
				return Double.NaN;
			return T_Quantile(p, n - 1.0);
		}

		// Bonferroni form for the next k observations: the quantile at 1 - (1 - p)/k, n - 1 df.
		public static double T_Cutoff(int n, int k, double p)
		{
			if (n < 2 || k < 1 || Double.IsNaN(p) || p <= 0.0 || p >= 1.0)
				return Double.NaN;
			return T_Quantile(1.0 - (1.0 - p) / k, n - 1.0);
		}

		// t quantile at (1 + central)/2 with df degrees of freedom (df may be fractional).
		public static double Generic_T_Cutoff(double central, double df)
		{
			if (Double.IsNaN(central) || central <= -1.0 || central >= 1.0)
				return Double.NaN;
			return T_Quantile((1.0 + central) / 2.0, df);
		}

		//////////////////////////////////////////////////////////////////////////////
		// Chi-square

		// Lower tail: x with P(chi2(df) < x) = p (AS 91 in GAM).
		public static double Ppchi2(double p, double df)
		{
			return GAM.calc_P_Chi_Square(p, df);
		}

		// Upper tail: x with P(chi2(df) > x) = p.
		public static double Chi_Quantile(double df, double p)
		{
			if (Double.IsNaN(p))
				return Double.NaN;
			return Ppchi2(1.0 - p, df);
		}

		// Upper tail as well, so InverseChi(1 - p, df) equals Ppchi2(p, df).
		public static double InverseChi(double q, double df)
		{
			return Chi_Quantile(df, q);
		}

		// Adjusted significance level beta of the adjusted gamma UCL (piecewise fit in GAM).
		public static double Crit_Beta(int n, double cc)
		{
			return GAM.calc_Crit_Beta(n, cc);
		}

		//////////////////////////////////////////////////////////////////////////////
		// Binomial

		// C(n, k) as a double; 0 outside 0 <= k <= n.
		public static double Binomial_Coefficient(int n, int k)
		{
			if (n < 0 || k < 0 || k > n)
				return 0.0;
			if (k > n - k)
				k = n - k;
			double result = 1.0;
			for (int i = 1; i <= k; i++)
				result = result * (n - k + i) / i;
			return Math.Round(result) < 9.0e15 ? Math.Round(result) : result;
		}

		// P(Bin(n, p) <= i - 1): the confidence that the i-th smallest of n values is an upper
		// limit of the p-coverage quantile. 1 for i > n, 0 for i < 1.
		public static double Central_Binomial_Coefficient(int n, int i, double p)
		{
			if (n < 1 || Double.IsNaN(p) || p <= 0.0 || p >= 1.0)
				return Double.NaN;
			if (i > n)
				return 1.0;
			if (i < 1)
				return 0.0;
			return Binomial_CDF(i - 1, n, p);
		}

		private static double Binomial_CDF(int k, int n, double p)
		{
			if (k < 0)
				return 0.0;
			if (k >= n)
				return 1.0;
			double lp = Math.Log(p), lq = Math.Log(1.0 - p);
			double lnf = Gamma_Log(n + 1.0);
			double sum = 0.0;
			for (int j = 0; j <= k; j++)
				sum += Math.Exp(lnf - Gamma_Log(j + 1.0) - Gamma_Log(n - j + 1.0) + j * lp + (n - j) * lq);
			return Math.Min(sum, 1.0);
		}

		// Smallest k with P(Bin(n, 1/2) <= k) >= p (final) and the value before it (prev), with
		// their CDFs.
		public static void Inverse_Binomial_CDF(int n, double p, out int finalVal, out int prevVal, out double finalCdf, out double prevCdf)
		{
			finalVal = 0;
			prevVal = 0;
			finalCdf = Double.NaN;
			prevCdf = Double.NaN;
			if (n < 1 || Double.IsNaN(p) || p < 0.0 || p > 1.0)
				return;
			int k = 0;
			double cdf = Binomial_CDF(0, n, 0.5);
			double prev = 0.0;
			while (cdf < p && k < n)
			{
				prev = cdf;
				k++;
				cdf = Binomial_CDF(k, n, 0.5);
			}
			finalVal = k;
			finalCdf = cdf;
			prevVal = k - 1;
			prevCdf = prev;
		}

		//////////////////////////////////////////////////////////////////////////////
		// Cutoffs

		// One-sided Chebyshev factor sqrt(1/(1 - cc) - 1).
		public static double Chebyshev_Cutoff(double cc)
		{
			if (Double.IsNaN(cc) || cc <= 0.0 || cc >= 1.0)
				return Double.NaN;
			return Math.Sqrt(1.0 / (1.0 - cc) - 1.0);
		}

		// Two-sided Chebyshev factor sqrt(1/(1 - cc)).
		public static double Chebyshev_Two_Sided_Cutoff(double cc)
		{
			if (Double.IsNaN(cc) || cc <= 0.0 || cc >= 1.0)
				return Double.NaN;
			return Math.Sqrt(1.0 / (1.0 - cc));
		}

		public static double ModCon_Value(int n, double sd, double z, double[] d)
		{
			return HUH.calc_ModCon_Value(n, sd, z, d);
		}

		// Skewness estimate n sum (x - mean)^3 / ((n - 1)(n - 2) s^3); NaN for n < 3 or s = 0.
		public static double V_Hat(int n, double[] d)
		{
			if (d == null || n < 3)
				return Double.NaN;
			double sd = GStat.calc_Standard_Deviation(n, d);
			if (Double.IsNaN(sd) || sd == 0.0)
				return Double.NaN;
			double cubed = HUH.calc_Sum_Cubed(n, d);
			if (Double.IsNaN(cubed))
				return Double.NaN;
			if (cubed == 0.0)
				return 0.0;
			return cubed / Math.Pow(sd, 3.0);
		}

		//////////////////////////////////////////////////////////////////////////////
		// Counts and order statistics

		public static int Distinct_Count(int n, double[] d)
		{
			if (d == null || n < 1)
				return 0;
			double[] ordered = Transform.get_Ordered_Array(n, d);
			int count = 1;
			for (int i = 1; i < n; i++)
				if (ordered[i] != ordered[i - 1])
					count++;
			return count;
		}

		// Distinct (value, detect flag) pairs; a flag of 1 is a detect, anything else a non-detect.
		public static int Distinct_Count(int n, double[] d, double[] det)
		{
			if (d == null || det == null || n < 1)
				return 0;
			double[] values = new double[n];
			double[] flags = new double[n];
			for (int i = 0; i < n; i++)
			{
				values[i] = d[i];
				flags[i] = (det[i] == 1.0) ? 1.0 : 0.0;
			}
			Sort.dualsort(0, n - 1, values, flags);
			int count = 1;
			for (int i = 1; i < n; i++)
				if (values[i] != values[i - 1] || flags[i] != flags[i - 1])
					count++;
			return count;
		}

		// Interpolated order statistic at position p(n - 1) of a sorted array.
		public static double Percentile(int n, double p, double[] sorted)
		{
			if (Double.IsNaN(p) || p < 0.0 || p > 1.0)
				return Double.NaN;
			return UBS.calc_Nonparametric_Percentile(n, p, sorted);
		}

		public static double Quartile(int n, double p, double[] sorted)
		{
			return Percentile(n, p, sorted);
		}

		// Sizes of the groups of tied values (groups of two or more); null when there are no ties.
		public static int[] get_Ties_Vector(int n, double[] d)
		{
			if (d == null || n < 2)
				return null;
			double[] ordered = Transform.get_Ordered_Array(n, d);
			double[] rank = new double[n];
			int groups;
			int[] ties;
			HT.Adjust_For_Ties(n, ordered, out groups, out ties, ref rank);
			return ties;
		}
	}
}
