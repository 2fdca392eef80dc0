using System;

namespace ProLib
{
    /// <summary>
    /// Minimum variance unbiased estimates for lognormal data (Finney; Gilbert 1987, ch. 13),
    /// from n and the mean and variance of the logged values.
    /// </summary>
    public static partial class MVUE
    {
        /// <summary>
        /// MVUE of the mean: exp(meanLog) * g_n(varLog/2).
        /// </summary>
        public static double calc_MVUE_Mean(int n, double meanLog, double varLog)
        {
            return System.Math.Exp(meanLog) * calc_G_n(n, varLog / 2.0);
        }

        /// <summary>
        /// MVUE of the median: exp(meanLog) * g_n(-varLog/(2(n-1))).
        /// </summary>
        public static double calc_MVUE_Median(int n, double meanLog, double varLog)
        {
            return System.Math.Exp(meanLog) * calc_G_n(n, -varLog / (2.0 * (n - 1)));
        }

        /// <summary>
        /// MVUE of the standard deviation: sqrt(exp(2 meanLog) [g_n(2 varLog) - g_n(varLog (n-2)/(n-1))]).
        /// </summary>
        public static double calc_MVUE_Stdv(int n, double meanLog, double varLog)
        {
            double v = System.Math.Exp(2.0 * meanLog)
                       * (calc_G_n(n, 2.0 * varLog) - calc_G_n(n, varLog * (n - 2) / (n - 1)));
            return System.Math.Sqrt(v);
        }

        /// <summary>
        /// Standard error of the MVUE of the mean: sqrt(exp(2 meanLog) [g_n(varLog/2)^2 -
        /// g_n(varLog (n-2)/(n-1))]).
        /// </summary>
        public static double calc_MVUE_SE_of_Mean(int n, double meanLog, double varLog)
        {
            double g = calc_G_n(n, varLog / 2.0);
            double v = System.Math.Exp(2.0 * meanLog) * (g * g - calc_G_n(n, varLog * (n - 2) / (n - 1)));
            return System.Math.Sqrt(v);
        }

        /// <summary>
        /// Finney's series g_n(t) = 1 + (n-1)t/n + sum over k >= 2 of (n-1)^(2k-1) t^k /
        /// (n^k (n+1)(n+3)...(n+2k-3) k!). Term k is term k-1 times (n-1)^2 t / (n (n+2k-3) k).
        /// NaN for n &lt; 2.
        /// </summary>
        private static double calc_G_n(int n, double t)
        {
            if (n < 2 || Double.IsNaN(t))
            {
                return Double.NaN;
            }

            double term = (n - 1.0) * t / n;
            double sum = 1.0 + term;
            for (int k = 2; k < 1000; k++)
            {
                term *= (n - 1.0) * (n - 1.0) * t / (n * (n + 2.0 * k - 3.0) * k);
                sum += term;
                if (System.Math.Abs(term) <= 1e-16 * System.Math.Abs(sum))
                {
                    break;
                }
            }
            return sum;
        }
    }
}
