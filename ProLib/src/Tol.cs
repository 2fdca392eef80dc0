using System;

namespace ProLib
{
	/// <summary>
	/// One-sided normal tolerance limits. K is exact: K sqrt(n) is the cc quantile of the
	/// non-central t distribution with n - 1 degrees of freedom and non-centrality
	/// z_coverage sqrt(n), so that x + K s exceeds the coverage quantile with probability cc.
	/// </summary>
	public static partial class Tol
	{
		public static double calc_Tolerance_K_Factor(int n, double cov, double cc)
		{
			if (n < 2 || Double.IsNaN(cov) || Double.IsNaN(cc) || cov <= 0.0 || cov >= 1.0 || cc <= 0.0 || cc >= 1.0)
				return Double.NaN;
			double df = n - 1.0;
			double delta = Calc.Z_Cutoff(cov) * Math.Sqrt(n);

			// bracket the quantile, then bisect
			double step = Math.Max(1.0, Math.Abs(delta));
			double lo = delta - step, hi = delta + step;
			for (int i = 0; i < 200 && Noncentral_T_CDF(lo, df, delta) > cc; i++)
				lo -= (step *= 2.0);
			step = Math.Max(1.0, Math.Abs(delta));
			for (int i = 0; i < 200 && Noncentral_T_CDF(hi, df, delta) < cc; i++)
				hi += (step *= 2.0);
			for (int i = 0; i < 200; i++)
			{
				double mid = 0.5 * (lo + hi);
				if (mid <= lo || mid >= hi || hi - lo <= 1.0e-13 * Math.Abs(mid))
					break;
				if (Noncentral_T_CDF(mid, df, delta) < cc)
					lo = mid;
				else
					hi = mid;
			}
			return 0.5 * (lo + hi) / Math.Sqrt(n);
		}

		public static double calc_Normal_Upper_Limit(int n, double cov, double cc, double[] d)
		{
			return UBS.calc_Normal_UTL(n, cc, cov, d);
		}

		public static double calc_Normal_Lower_Limit(int n, double cov, double cc, double[] d)
		{
			double mean = GStat.calc_Mean(n, d);
			double sd = GStat.calc_Standard_Deviation(n, mean, d);
			return mean - calc_Tolerance_K_Factor(n, cov, cc) * sd;
		}

		// P(T <= t) for the non-central t with df degrees of freedom and non-centrality delta
		// (Benton and Krishnamoorthy 2003): the Poisson-weighted incomplete-beta series is summed
		// outward from its largest term, so large delta does not underflow.
		private static double Noncentral_T_CDF(double t, double df, double delta)
		{
			if (t < 0.0)
				return 1.0 - Noncentral_T_CDF(-t, df, -delta);
			if (t == 0.0)
				return Calc.Normal_CDF(-delta);

			const double eps = 1.0e-14;
			const int maxiter = 100000;
			double x = t * t / (t * t + df);
			double lambda = delta * delta / 2.0;
			double b = df / 2.0;
			int k = (int)lambda;
			double lx = Math.Log(x), l1x = Math.Log(1.0 - x);

			// Poisson weights P_k and Q_k at the middle term
			double pk = Math.Exp(-lambda + (lambda > 0.0 ? k * Math.Log(lambda) : 0.0) - Calc.Gamma_Log(k + 1.0));
			double qk = Math.Exp(-lambda + (lambda > 0.0 ? k * Math.Log(lambda) : 0.0) - Calc.Gamma_Log(k + 1.5));
			double a1 = k + 0.5, a2 = k + 1.0;
			double beta_p = Calc.Incm_Beta(x, a1, b, Calc.Gamma_Log(a1) + Calc.Gamma_Log(b) - Calc.Gamma_Log(a1 + b));
			double beta_q = Calc.Incm_Beta(x, a2, b, Calc.Gamma_Log(a2) + Calc.Gamma_Log(b) - Calc.Gamma_Log(a2 + b));
			// g(a) = Gamma(a+b)/(Gamma(a+1)Gamma(b)) x^a (1-x)^b, with I_x(a+1,b) = I_x(a,b) - g(a)
			double g_p = Math.Exp(Calc.Gamma_Log(a1 + b) - Calc.Gamma_Log(a1 + 1.0) - Calc.Gamma_Log(b) + a1 * lx + b * l1x);
			double g_q = Math.Exp(Calc.Gamma_Log(a2 + b) - Calc.Gamma_Log(a2 + 1.0) - Calc.Gamma_Log(b) + a2 * lx + b * l1x);
			double c = delta / Math.Sqrt(2.0);

			double sum = pk * beta_p + c * qk * beta_q;
			double poisson_left = 1.0 - pk;

			// forward from k
			double pf = pk, qf = qk, bpf = beta_p, bqf = beta_q, gpf = g_p, gqf = g_q;
			for (int i = 1; i <= maxiter; i++)
			{
				int j = k + i;
				bpf -= gpf;
				bqf -= gqf;
				gpf *= x * (j - 0.5 + b) / (j + 0.5);
				gqf *= x * (j + b) / (j + 1.0);
				pf *= lambda / j;
				qf *= lambda / (j + 0.5);
				sum += pf * bpf + c * qf * bqf;
				poisson_left -= pf;
				if (poisson_left * Math.Max(bpf, 0.0) <= eps || pf == 0.0 && qf == 0.0)
					break;
			}

			// backward from k - 1
			double pb = pk, qb = qk, bpb = beta_p, bqb = beta_q, gpb = g_p, gqb = g_q;
			for (int j = k - 1; j >= 0; j--)
			{
				// g(a-1) = g(a) a / (x (a - 1 + b))
				gpb *= (j + 1.5) / (x * (j + 0.5 + b));
				gqb *= (j + 2.0) / (x * (j + 1.0 + b));
				bpb += gpb;
				bqb += gqb;
				pb *= (j + 1.0) / lambda;
				qb *= (j + 1.5) / lambda;
				double term = pb * bpb + c * qb * bqb;
				sum += term;
				if (Math.Abs(term) <= eps * Math.Abs(sum) && pb < eps)
					break;
			}

			double cdf = Calc.Normal_CDF(-delta) + 0.5 * sum;
			return Math.Min(Math.Max(cdf, 0.0), 1.0);
		}
	}
}
