using System;

namespace ProLib
{
	/// <summary>
	/// Critical values and null probabilities for the rank and count tests in HT. Every value is
	/// computed from the exact null distribution (signed-rank sums, Mann-Whitney U, binomial and
	/// hypergeometric counts) instead of being read from a printed table.
	/// </summary>
	public static partial class TBL
	{
		/// <summary>
		/// Exact P(T &lt;= t) for the Wilcoxon signed-rank statistic with n non-zero differences.
		/// </summary>
		/// <param name="n">number of non-zero differences</param>
		/// <param name="d">the statistic (already floored by the caller)</param>
		/// <returns>the lower-tail probability</returns>
		public static double WSR(int n, int d)
		{
			if (n < 0) return double.NaN;
			double[] counts = Signed_Rank_Counts(n);
			int top = counts.Length - 1;
			if (d < 0) return 0.0;
			if (d >= top) return 1.0;
			double total = Math.Pow(2.0, n);
			double sum = 0.0;
			for (int t = 0; t <= d; t++)
			{
				sum += counts[t];
			}
			return sum / total;
		}

		/// <summary>
		/// Lower critical value of the signed-rank statistic: the largest w with P(T &lt;= w) &lt;= a,
		/// so that H0 is rejected when T &lt;= w (or, reflected, T &gt;= n(n+1)/2 - w). When even
		/// P(T = 0) exceeds a no count rejects and -1 is returned.
		/// </summary>
		/// <param name="n">number of non-zero differences</param>
		/// <param name="a">the tail probability (alpha or alpha/2)</param>
		/// <returns>the critical value</returns>
		public static double Wilcoxon_Signed_Rank_W_Stat(int n, double a)
		{
			if (n < 1 || double.IsNaN(a)) return double.NaN;
			double[] counts = Signed_Rank_Counts(n);
			double total = Math.Pow(2.0, n);
			double sum = 0.0;
			int w = -1;
			for (int t = 0; t < counts.Length; t++)
			{
				sum += counts[t];
				if (sum / total > a) break;
				w = t;
			}
			return w;
		}

		/// <summary>
		/// Number of sign assignments of the ranks 1..n that give each signed-rank sum 0..n(n+1)/2.
		/// </summary>
		private static double[] Signed_Rank_Counts(int n)
		{
			int top = n * (n + 1) / 2;
			double[] c = new double[top + 1];
			c[0] = 1.0;
			int reach = 0;
			for (int k = 1; k <= n; k++)
			{
				reach += k;
				// Each rank k is either in the positive sum or not; walking down keeps every rank
				// used at most once.
				for (int s = reach; s >= k; s--)
				{
					c[s] += c[s - k];
				}
			}
			return c;
		}

		/// <summary>
		/// Sign test: lower end of the acceptance region, one more than the largest count k with
		/// P(B &lt;= k) &lt;= a/2 for B ~ Binomial(n, 1/2). Callers subtract 1 to get the largest
		/// count that still rejects; 0 means no count rejects.
		/// </summary>
		/// <param name="n">number of usable (non-tied) observations</param>
		/// <param name="a">two-sided level (twice the one-sided alpha)</param>
		/// <returns>the lower bound</returns>
		public static int get_Sign_Lower(int n, double a)
		{
			if (n < 0) return 0;
			double half = a / 2.0;
			double p = Math.Pow(0.5, n);
			double term = p;
			double cdf = 0.0;
			int k = -1;
			for (int i = 0; i <= n; i++)
			{
				cdf += term;
				if (cdf > half) break;
				k = i;
				term = term * (n - i) / (i + 1);
			}
			return k + 1;
		}

		/// <summary>
		/// Sign test: upper critical count, H0 is rejected when B &gt;= the value. By symmetry it is
		/// n - get_Sign_Lower + 1; n + 1 means no count rejects.
		/// </summary>
		/// <param name="n">number of usable (non-tied) observations</param>
		/// <param name="a">two-sided level (twice the one-sided alpha)</param>
		/// <returns>the upper critical count</returns>
		public static int get_Sign_Upper(int n, double a)
		{
			return n - get_Sign_Lower(n, a) + 1;
		}

		public static double get_WMW_001_One_Sided_Critical_Value(int n, int m)
		{
			return WMW_Critical_Value(n, m, 0.001);
		}

		public static double get_WMW_005_One_Sided_Critical_Value(int n, int m)
		{
			return WMW_Critical_Value(n, m, 0.005);
		}

		public static double get_WMW_01_One_Sided_Critical_Value(int n, int m)
		{
			return WMW_Critical_Value(n, m, 0.01);
		}

		public static double get_WMW_025_One_Sided_Critical_Value(int n, int m)
		{
			return WMW_Critical_Value(n, m, 0.025);
		}

		public static double get_WMW_05_One_Sided_Critical_Value(int n, int m)
		{
			return WMW_Critical_Value(n, m, 0.05);
		}

		public static double get_WMW_1_One_Sided_Critical_Value(int n, int m)
		{
			return WMW_Critical_Value(n, m, 0.1);
		}

		/// <summary>
		/// Lower critical value of the Mann-Whitney U for samples of n and m at one-sided level a.
		/// HT rejects with strict comparisons (U &lt; wc, U &gt; n*m - wc), so the value returned is
		/// one more than the classic tabled value: 1 + the largest u with P(U &lt;= u) &lt;= a. A
		/// return of 0 means no U rejects at this level.
		/// </summary>
		private static double WMW_Critical_Value(int n, int m, double a)
		{
			if (n < 1 || m < 1) return double.NaN;
			double[] counts = Mann_Whitney_Counts(n, m);
			double total = 0.0;
			for (int u = 0; u < counts.Length; u++) total += counts[u];
			double sum = 0.0;
			int last = -1;
			for (int u = 0; u < counts.Length; u++)
			{
				sum += counts[u];
				if (sum / total > a) break;
				last = u;
			}
			return last + 1;
		}

		/// <summary>
		/// Number of arrangements of n first-sample and m second-sample ranks that give each
		/// U = 0..n*m (U = rank sum of the first sample - n(n+1)/2).
		/// </summary>
		private static double[] Mann_Whitney_Counts(int n, int m)
		{
			int big = n + m;
			int maxSum = n * (2 * big - n + 1) / 2;
			// ways[j, s]: subsets of size j of the ranks seen so far with rank sum s.
			double[,] ways = new double[n + 1, maxSum + 1];
			ways[0, 0] = 1.0;
			for (int r = 1; r <= big; r++)
			{
				int jtop = Math.Min(r, n);
				for (int j = jtop; j >= 1; j--)
				{
					for (int s = maxSum; s >= r; s--)
					{
						ways[j, s] += ways[j - 1, s - r];
					}
				}
			}
			int low = n * (n + 1) / 2;
			double[] c = new double[n * m + 1];
			for (int u = 0; u <= n * m; u++)
			{
				c[u] = ways[n, u + low];
			}
			return c;
		}

		public static int get_Quantile_R_10(int n, int m)
		{
			int r, k;
			double alpha;
			Quantile_Design(n, m, 0.10, out r, out k, out alpha);
			return r;
		}

		public static int get_Quantile_R_05(int n, int m)
		{
			int r, k;
			double alpha;
			Quantile_Design(n, m, 0.05, out r, out k, out alpha);
			return r;
		}

		public static int get_Quantile_R_01(int n, int m)
		{
			int r, k;
			double alpha;
			Quantile_Design(n, m, 0.01, out r, out k, out alpha);
			return r;
		}

		public static int get_Quantile_K_10(int n, int m)
		{
			int r, k;
			double alpha;
			Quantile_Design(n, m, 0.10, out r, out k, out alpha);
			return k;
		}

		public static int get_Quantile_K_05(int n, int m)
		{
			int r, k;
			double alpha;
			Quantile_Design(n, m, 0.05, out r, out k, out alpha);
			return k;
		}

		public static int get_Quantile_K_01(int n, int m)
		{
			int r, k;
			double alpha;
			Quantile_Design(n, m, 0.01, out r, out k, out alpha);
			return k;
		}

		public static double get_Quantile_Alpha_10(int n, int m)
		{
			int r, k;
			double alpha;
			Quantile_Design(n, m, 0.10, out r, out k, out alpha);
			return alpha;
		}

		public static double get_Quantile_Alpha_05(int n, int m)
		{
			int r, k;
			double alpha;
			Quantile_Design(n, m, 0.05, out r, out k, out alpha);
			return alpha;
		}

		public static double get_Quantile_Alpha_01(int n, int m)
		{
			int r, k;
			double alpha;
			Quantile_Design(n, m, 0.01, out r, out k, out alpha);
			return alpha;
		}

		/// <summary>
		/// Quantile test design for n site and m background values. Under H0 the number K of site
		/// values among the r largest of the n + m pooled values is hypergeometric. The rule: the
		/// smallest r for which some k &lt;= r has P(K &gt;= k) &lt;= nominal, with the smallest such k
		/// (the exact level closest to the nominal one from below); alpha is that exact level.
		/// When no r qualifies, r = k = 0 and alpha = 0 (the value HT uses for "no table entry").
		/// </summary>
		private static void Quantile_Design(int n, int m, double nominal, out int r, out int k, out double alpha)
		{
			r = 0;
			k = 0;
			alpha = 0.0;
			if (n < 1 || m < 1) return;
			int big = n + m;
			double[] logFact = new double[big + 1];
			for (int i = 1; i <= big; i++) logFact[i] = logFact[i - 1] + Math.Log(i);
			for (int rr = 1; rr <= big; rr++)
			{
				int kmax = Math.Min(rr, n);
				int kmin = Math.Max(0, rr - m);
				// Upper tail P(K >= kk) accumulated from the top down; the first kk that pushes the
				// tail above the nominal level ends the search, the one before it is the answer.
				double tail = 0.0;
				int best = -1;
				double bestTail = 0.0;
				for (int kk = kmax; kk >= kmin; kk--)
				{
					tail += Math.Exp(Log_Choose(logFact, n, kk) + Log_Choose(logFact, m, rr - kk) - Log_Choose(logFact, big, rr));
					if (tail > nominal) break;
					best = kk;
					bestTail = tail;
				}
				if (best >= 0)
				{
					r = rr;
					k = best;
					alpha = bestTail;
					return;
				}
			}
		}

		private static double Log_Choose(double[] logFact, int a, int b)
		{
			return logFact[a] - logFact[b] - logFact[a - b];
		}
	}
}
