using System;

namespace ProLib
{
    /// <summary>
    /// One-way analysis of variance, classical (F test) and nonparametric (Kruskal-Wallis).
    /// Groups are the labels of a group vector parallel to the data.
    /// </summary>
    public static partial class ANOVA
    {
        /// <summary>
        /// True when the groups allow the test: at least two groups, each with at least 3
        /// observations (the reports warn "Some groups have &lt; 3 observations" otherwise).
        /// </summary>
        public static bool ANOVA_Test(string[] groupIds, double[] d)
        {
            if (groupIds == null || d == null)
            {
                return false;
            }

            string[] items = GraphLib.get_Group_Items(groupIds);
            if (items == null || items.Length < 2)
            {
                return false;
            }

            foreach (string item in items)
            {
                int count = 0;
                for (int i = 0; i < groupIds.Length && i < d.Length; i++)
                {
                    if (groupIds[i] == item)
                    {
                        count++;
                    }
                }
                if (count < 3)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Total sum of squares about the grand mean.
        /// </summary>
        public static double calc_SSTotal(int n, double grandMean, double[] d)
        {
            double ss = 0.0;
            for (int i = 0; i < n; i++)
            {
                ss += (d[i] - grandMean) * (d[i] - grandMean);
            }
            return ss;
        }

        /// <summary>
        /// Between-groups sum of squares: sum of n_i (mean_i - grand mean)^2.
        /// </summary>
        public static double calc_SSBetween(int k, int[] groupSizes, double grandMean, double[] groupMeans)
        {
            double ss = 0.0;
            for (int i = 0; i < k; i++)
            {
                ss += groupSizes[i] * (groupMeans[i] - grandMean) * (groupMeans[i] - grandMean);
            }
            return ss;
        }

        /// <summary>
        /// [0-2] SS between, within, total; [3-5] their DOF k-1, n-k, n-1; [6-7] MS between,
        /// within; [8] F; [9] p-value P(F(k-1, n-k) &gt; F).
        /// </summary>
        public static double[] get_Classical_ANOVA_Table_LorriRa(int n, int k, double ssTotal, double ssBetween)
        {
            double[] a = new double[10];
            a[0] = ssBetween;
            a[1] = ssTotal - ssBetween;
            a[2] = ssTotal;
            a[3] = k - 1;
            a[4] = n - k;
            a[5] = n - 1;
            a[6] = a[0] / a[3];
            a[7] = a[1] / a[4];
            a[8] = a[6] / a[7];
            a[9] = Calc.calc_F_Distribution_Probability(a[8], a[3], a[4]);
            return a;
        }

        /// <summary>
        /// Kruskal-Wallis summary. groups in first-appearance order (as GraphLib.get_Group_Items),
        /// K groups, N values, Ni per group, tieSizes the sizes of the groups of tied values,
        /// overallMeanRank (N+1)/2, and per group the median, mean rank and z = (mean rank -
        /// (N+1)/2) / sqrt((N+1)(N/Ni - 1)/12). Ranks of ties are averaged.
        /// </summary>
        public static void get_Nonparametric_ANOVA_Table(int n, string[] groupIds, double[] d, out string[] groups, out int K, out int N, out int[] Ni, out int[] tieSizes, out double overallMeanRank, out double[] medians, out double[] meanRanks, out double[] z)
        {
            int i, j, g;
            N = n;

            // Mid-ranks of the values.
            int[] order = new int[n];
            double[] sorted = new double[n];
            for (i = 0; i < n; i++)
            {
                order[i] = i;
                sorted[i] = d[i];
            }
            Array.Sort(sorted, order);

            double[] rank = new double[n];
            System.Collections.Generic.List<int> ties = new System.Collections.Generic.List<int>();
            for (i = 0; i < n; i = j)
            {
                for (j = i + 1; j < n && sorted[j] == sorted[i]; j++)
                {
                }
                double mid = (i + 1 + j) / 2.0;
                for (int t = i; t < j; t++)
                {
                    rank[order[t]] = mid;
                }
                ties.Add(j - i);
            }
            tieSizes = ties.ToArray();

            string[] ids = new string[n];
            Array.Copy(groupIds, ids, n);
            groups = GraphLib.get_Group_Items(ids);
            K = groups.Length;
            Ni = new int[K];
            medians = new double[K];
            meanRanks = new double[K];
            z = new double[K];
            overallMeanRank = (n + 1) / 2.0;

            for (g = 0; g < K; g++)
            {
                System.Collections.Generic.List<double> values = new System.Collections.Generic.List<double>();
                double rankSum = 0.0;
                for (i = 0; i < n; i++)
                {
                    if (ids[i] == groups[g])
                    {
                        values.Add(d[i]);
                        rankSum += rank[i];
                    }
                }
                Ni[g] = values.Count;
                values.Sort();
                int m = values.Count;
                medians[g] = (m % 2 == 1) ? values[m / 2] : (values[m / 2 - 1] + values[m / 2]) / 2.0;
                meanRanks[g] = rankSum / m;
                z[g] = (meanRanks[g] - overallMeanRank) / System.Math.Sqrt((n + 1.0) * ((double)n / m - 1.0) / 12.0);
            }
        }

        /// <summary>
        /// H = 12/(n(n+1)) * sum Ni (mean rank_i - overall mean rank)^2.
        /// </summary>
        public static double Nonparametric_ANOVA_H_Stat(int n, int[] Ni, double overallMeanRank, double[] meanRanks)
        {
            double sum = 0.0;
            for (int i = 0; i < Ni.Length; i++)
            {
                sum += Ni[i] * (meanRanks[i] - overallMeanRank) * (meanRanks[i] - overallMeanRank);
            }
            return 12.0 / (n * (n + 1.0)) * sum;
        }

        /// <summary>
        /// H corrected for ties: H / (1 - sum(t^3 - t)/(n^3 - n)).
        /// </summary>
        public static double Nonparametric_ANOVA_H_Adjusted_Stat(int n, double h, int[] tieSizes)
        {
            double sum = 0.0;
            foreach (int t in tieSizes)
            {
                sum += (double)t * t * t - t;
            }
            return h / (1.0 - sum / ((double)n * n * n - n));
        }

        /// <summary>
        /// Upper chi-square tail with K - 1 degrees of freedom: 1 - P((K-1)/2, h/2).
        /// </summary>
        public static double Nonparametric_ANOVA_H_P_Value_LorriRa(int K, double h)
        {
            if (K < 2 || Double.IsNaN(h))
            {
                return Double.NaN;
            }
            return 1.0 - GAM.calc_Incomplete_Gamma_P((K - 1) / 2.0, h / 2.0);
        }
    }
}
