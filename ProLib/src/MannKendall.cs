using System;

namespace ProLib
{
    /// <summary>
    /// Mann-Kendall trend test on values in time order.
    /// </summary>
    public static partial class MannKendall
    {
        /// <summary>
        /// S = sum over i &lt; j of sign(d[j] - d[i]). ties gets the size of each group of equal
        /// values (a value that occurs once is a group of 1).
        /// </summary>
        public static long calc_S_Value(int n, double[] d, out int[] ties)
        {
            long S = 0;
            int i, j;
            for (i = 0; i < n - 1; i++)
            {
                for (j = i + 1; j < n; j++)
                {
                    if (d[j] > d[i])
                    {
                        S++;
                    }
                    else if (d[j] < d[i])
                    {
                        S--;
                    }
                }
            }

            double[] sorted = new double[n];
            Array.Copy(d, sorted, n);
            Array.Sort(sorted);
            System.Collections.Generic.List<int> groups = new System.Collections.Generic.List<int>();
            for (i = 0; i < n; i = j)
            {
                for (j = i + 1; j < n && sorted[j] == sorted[i]; j++)
                {
                }
                groups.Add(j - i);
            }
            ties = groups.ToArray();

            return S;
        }

        /// <summary>
        /// sqrt((n(n-1)(2n+5) - sum t(t-1)(2t+5)) / 18) over the tie groups; null ties means
        /// none.
        /// </summary>
        public static double calc_SD_of_S(int n, int[] ties)
        {
            double v = (double)n * (n - 1) * (2 * n + 5);
            if (ties != null)
            {
                foreach (int t in ties)
                {
                    v -= (double)t * (t - 1) * (2 * t + 5);
                }
            }
            return System.Math.Sqrt(v / 18.0);
        }

        /// <summary>
        /// Continuity-corrected z: (S - 1)/sd for S &gt; 0, (S + 1)/sd for S &lt; 0, 0 for S = 0.
        /// </summary>
        public static double calc_Standardized_S_Value(long S, double sdS)
        {
            if (S == 0)
            {
                return 0.0;
            }
            return (S - System.Math.Sign(S)) / sdS;
        }

        /// <summary>
        /// One-sided normal critical value z(cc); callers negate it for a decreasing S.
        /// </summary>
        public static double MK_Large_Sample_Critical_Value(double cc)
        {
            return Calc.Normal_Quantile(1.0 - cc);
        }

        /// <summary>
        /// Exact one-sided p-value P(S' &gt;= |S|) of n untied values under no trend. S' = n(n-1)/2
        /// - 2 * (number of inversions), and the inversion counts of a random permutation are built
        /// up one element at a time.
        /// </summary>
        public static double Mann_Kendall_Value(int n, int S)
        {
            if (n < 2)
            {
                return Double.NaN;
            }

            int maxInv = n * (n - 1) / 2;
            double[] prob = new double[maxInv + 1];
            prob[0] = 1.0;
            int top = 0;
            for (int k = 2; k <= n; k++)
            {
                // Adding the k-th element adds 0..k-1 inversions, each with probability 1/k.
                double[] next = new double[maxInv + 1];
                for (int inv = 0; inv <= top; inv++)
                {
                    if (prob[inv] == 0.0)
                    {
                        continue;
                    }
                    double share = prob[inv] / k;
                    for (int add = 0; add < k; add++)
                    {
                        next[inv + add] += share;
                    }
                }
                top += k - 1;
                prob = next;
            }

            // S' >= |S| is inversions <= (maxInv - |S|) / 2.
            int s = System.Math.Abs(S);
            double limit = (maxInv - s) / 2.0;
            double p = 0.0;
            for (int inv = 0; inv <= maxInv && inv <= limit; inv++)
            {
                p += prob[inv];
            }
            return System.Math.Min(p, 1.0);
        }

        /// <summary>
        /// Whole test for one series. critValue is the tabulated p-value for n &lt; 23 and the
        /// signed normal critical value above; trendResult is 1 (increasing), -1 (decreasing) or
        /// 0; approxP is the one-sided normal p-value in the direction of S (NaN for S = 0).
        /// </summary>
        public static void Mann_Kendall_Complete_Analysis(int n, double[] d, double cc, out int trendResult, out long S, out double critValue, out double sdS, out double standardizedS, out double sdSNoTies, out double approxP)
        {
            S = calc_S_Value(n, d, out int[] ties);
            sdS = calc_SD_of_S(n, ties);
            sdSNoTies = calc_SD_of_S(n, null);
            standardizedS = calc_Standardized_S_Value(S, sdS);
            approxP = get_Approximate_P(S, standardizedS);

            critValue = Double.NaN;
            if (n < 23)
            {
                critValue = Mann_Kendall_Value(n, (int)S);
            }
            else if (S != 0)
            {
                critValue = System.Math.Sign(S) * MK_Large_Sample_Critical_Value(cc);
            }

            trendResult = get_Trend(n, S, standardizedS, critValue, cc);
        }

        /// <summary>
        /// The same for one group of a grouped series: critValue is always the signed normal
        /// critical value (NaN for S = 0) and exactP the tabulated p-value (NaN from 23 values on).
        /// </summary>
        public static void Mann_Kendall_Group_Analysis(int n, double[] d, double cc, out int S, out int trendResult, out double critValue, out double standardizedS, out double sdS, out double approxP, out double exactP)
        {
            long s = calc_S_Value(n, d, out int[] ties);
            S = (int)s;
            sdS = calc_SD_of_S(n, ties);
            standardizedS = calc_Standardized_S_Value(s, sdS);
            approxP = get_Approximate_P(s, standardizedS);
            critValue = (s == 0) ? Double.NaN : System.Math.Sign(s) * MK_Large_Sample_Critical_Value(cc);
            exactP = (n < 23) ? Mann_Kendall_Value(n, S) : Double.NaN;

            trendResult = get_Trend(n, s, standardizedS, (n < 23) ? exactP : critValue, cc);
        }

        private static double get_Approximate_P(long S, double z)
        {
            if (S < 0)
            {
                return Calc.Normal_CDF(z);
            }
            if (S > 0)
            {
                return 1.0 - Calc.Normal_CDF(z);
            }
            return Double.NaN;
        }

        /// <summary>
        /// The reports' rule: below 23 values a trend when the tabulated p-value is at most 1 - cc,
        /// from 23 on when z is beyond the signed critical value.
        /// </summary>
        private static int get_Trend(int n, long S, double z, double crit, double cc)
        {
            if (n > 22)
            {
                if (S > 0 && z > crit)
                {
                    return 1;
                }
                if (S < 0 && z < crit)
                {
                    return -1;
                }
                return 0;
            }

            if (S > 0 && 1.0 - cc >= crit)
            {
                return 1;
            }
            if (S < 0 && 1.0 - cc >= crit)
            {
                return -1;
            }
            return 0;
        }
    }
}
