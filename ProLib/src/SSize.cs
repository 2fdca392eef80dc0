using System;

namespace ProLib
{
    /// <summary>
    /// DQO sample sizes (EPA QA/G-4, MARSSIM). alpha is the false rejection rate, beta the false
    /// acceptance rate, delta the width of the gray region, sd the standard deviation; z_a is the
    /// normal quantile with upper tail a, and a two-sided test uses alpha/2. Sizes are rounded up.
    /// </summary>
    public static partial class SSize
    {
        /// <summary>
        /// Estimating a mean to within delta: (z_{(1-cc)/2} sd / delta)^2.
        /// </summary>
        public static int calc_Mean_Sample_Size(double cc, double delta, double sd)
        {
            double z = Calc.Normal_Quantile((1.0 - cc) / 2.0);
            return get_Size(System.Math.Pow(z * sd / delta, 2));
        }

        /// <summary>
        /// One-sample t test: sd^2 (z_alpha + z_beta)^2 / delta^2 + z_alpha^2 / 2.
        /// </summary>
        public static int calc_Single_Sample_t_Test_Single_Side(double alpha, double beta, double delta, double sd)
        {
            return get_Size(calc_One_Sample_t(alpha, beta, delta, sd));
        }

        public static int calc_Single_Sample_t_Test_Double_Sided(double alpha, double beta, double delta, double sd)
        {
            return get_Size(calc_One_Sample_t(alpha / 2.0, beta, delta, sd));
        }

        /// <summary>
        /// Right-sided proportion test (P1 = P0 + delta): [z_alpha sqrt(P0(1-P0)) + z_beta
        /// sqrt(P1(1-P1))]^2 / delta^2. Not feasible when P1 is not inside (0,1).
        /// </summary>
        public static int calc_Single_Sample_Proportion_Form_1(double alpha, double beta, double delta, double p0, out bool feasible)
        {
            return calc_Proportion(alpha, beta, delta, p0, p0 + delta, out feasible);
        }

        /// <summary>
        /// Left-sided proportion test (P1 = P0 - delta).
        /// </summary>
        public static int calc_Single_Sample_Proportion_Form_2(double alpha, double beta, double delta, double p0, out bool feasible)
        {
            return calc_Proportion(alpha, beta, delta, p0, p0 - delta, out feasible);
        }

        /// <summary>
        /// Two-sided proportion test at alpha/2: nLow for P1 = P0 - delta, nHigh for P0 + delta,
        /// each with its feasibility; the result is the larger feasible size, feasible when either
        /// side is.
        /// </summary>
        public static int calc_Single_Sample_Proportion_Form_3(double alpha, double beta, double delta, double p0, out bool feasibleLow, out bool feasibleHigh, out bool feasible, out int nLow, out int nHigh)
        {
            nLow = calc_Proportion(alpha / 2.0, beta, delta, p0, p0 - delta, out feasibleLow);
            nHigh = calc_Proportion(alpha / 2.0, beta, delta, p0, p0 + delta, out feasibleHigh);
            feasible = feasibleLow || feasibleHigh;

            int n = 0;
            if (feasibleLow)
            {
                n = nLow;
            }
            if (feasibleHigh && nHigh > n)
            {
                n = nHigh;
            }
            return n;
        }

        /// <summary>
        /// Sign test (MARSSIM): (z_alpha + z_beta)^2 / (4 (SignP - 1/2)^2), SignP = Phi(delta/sd).
        /// </summary>
        public static int calc_Single_Sample_Sign_Test_Single_Side(double alpha, double beta, double delta, double sd)
        {
            return get_Size(calc_Sign(alpha, beta, delta, sd));
        }

        public static int calc_Single_Sample_Sign_Test_Double_Sided(double alpha, double beta, double delta, double sd)
        {
            return get_Size(calc_Sign(alpha / 2.0, beta, delta, sd));
        }

        /// <summary>
        /// Wilcoxon signed rank test: 1.16 times the one-sample t test size (before rounding).
        /// </summary>
        public static int calc_Single_Sample_WSR_Test_Single_Side(double alpha, double beta, double delta, double sd)
        {
            return get_Size(1.16 * calc_One_Sample_t(alpha, beta, delta, sd));
        }

        public static int calc_Single_Sample_WSR_Test_Double_Sided(double alpha, double beta, double delta, double sd)
        {
            return get_Size(1.16 * calc_One_Sample_t(alpha / 2.0, beta, delta, sd));
        }

        /// <summary>
        /// Two-sample t test, per sample: 2 sd^2 (z_alpha + z_beta)^2 / delta^2 + z_alpha^2 / 4.
        /// </summary>
        public static int calc_Two_Sample_t_Test_Single_Side(double alpha, double beta, double delta, double sd)
        {
            return get_Size(calc_Two_Sample_t(alpha, beta, delta, sd));
        }

        public static int calc_Two_Sample_t_Test_Double_Sided(double alpha, double beta, double delta, double sd)
        {
            return get_Size(calc_Two_Sample_t(alpha / 2.0, beta, delta, sd));
        }

        /// <summary>
        /// Wilcoxon-Mann-Whitney test, per sample: 1.16 times the two-sample t test size.
        /// </summary>
        public static int calc_Two_Sample_WMW_Test_Single_Side(double alpha, double beta, double delta, double sd)
        {
            return get_Size(1.16 * calc_Two_Sample_t(alpha, beta, delta, sd));
        }

        public static int calc_Two_Sample_WMW_Test_Double_Sided(double alpha, double beta, double delta, double sd)
        {
            return get_Size(1.16 * calc_Two_Sample_t(alpha / 2.0, beta, delta, sd));
        }

        /// <summary>
        /// MARSSIM WRS test, both populations together: (z_alpha + z_beta)^2 / (3 (Pr - 1/2)^2),
        /// Pr = Phi(delta / (sd sqrt 2)).
        /// </summary>
        public static int calc_Two_Sample_WRS_MARSSIM_Test_Single_Side(double alpha, double beta, double delta, double sd)
        {
            return get_Size(calc_WRS(alpha, beta, delta, sd));
        }

        public static int calc_Two_Sample_WRS_MARSSIM_Test_Double_Sided(double alpha, double beta, double delta, double sd)
        {
            return get_Size(calc_WRS(alpha / 2.0, beta, delta, sd));
        }

        /// <summary>
        /// Acceptance sampling, exact: the smallest n with P(Binomial(n, p) &lt;= allowed) &lt;=
        /// 1 - cc, p the proportion of non-conforming items. Example: none allowed, cc 0.95, p
        /// 0.05 gives 59 (0.95^59 = 0.048).
        /// </summary>
        public static int calc_Tolerance_Exact(int allowedExceedances, double cc, double coverage)
        {
            double p = coverage;
            if (allowedExceedances < 0 || cc <= 0 || cc >= 1 || p <= 0 || p >= 1)
            {
                return 0;
            }

            for (int n = allowedExceedances + 1; n < 10000000; n++)
            {
                double cdf = 0.0;
                for (int k = 0; k <= allowedExceedances; k++)
                {
                    cdf += System.Math.Exp(log_Choose(n, k) + k * System.Math.Log(p) + (n - k) * System.Math.Log(1.0 - p));
                }
                if (cdf <= 1.0 - cc)
                {
                    return n;
                }
            }
            return 0;
        }

        /// <summary>
        /// Acceptance sampling, the chi-square (Tukey-Scheffe) approximation of
        /// UTL.calc_Minimum_UTL_Sample with m = allowed + 1 and coverage 1 - p.
        /// </summary>
        public static int calc_Tolerance_Approximate(int allowedExceedances, double cc, double coverage)
        {
            return UTL.calc_Minimum_UTL_Sample(0, allowedExceedances + 1, 1.0 - coverage, cc);
        }

        private static double calc_One_Sample_t(double alpha, double beta, double delta, double sd)
        {
            double za = Calc.Normal_Quantile(alpha);
            double zb = Calc.Normal_Quantile(beta);
            return sd * sd * (za + zb) * (za + zb) / (delta * delta) + 0.5 * za * za;
        }

        private static double calc_Two_Sample_t(double alpha, double beta, double delta, double sd)
        {
            double za = Calc.Normal_Quantile(alpha);
            double zb = Calc.Normal_Quantile(beta);
            return 2.0 * sd * sd * (za + zb) * (za + zb) / (delta * delta) + 0.25 * za * za;
        }

        private static double calc_Sign(double alpha, double beta, double delta, double sd)
        {
            double za = Calc.Normal_Quantile(alpha);
            double zb = Calc.Normal_Quantile(beta);
            double signP = Calc.Normal_CDF(delta / sd);
            return (za + zb) * (za + zb) / (4.0 * (signP - 0.5) * (signP - 0.5));
        }

        private static double calc_WRS(double alpha, double beta, double delta, double sd)
        {
            double za = Calc.Normal_Quantile(alpha);
            double zb = Calc.Normal_Quantile(beta);
            double pr = Calc.Normal_CDF(delta / (sd * System.Math.Sqrt(2.0)));
            return (za + zb) * (za + zb) / (3.0 * (pr - 0.5) * (pr - 0.5));
        }

        private static int calc_Proportion(double alpha, double beta, double delta, double p0, double p1, out bool feasible)
        {
            feasible = (p0 > 0.0 && p0 < 1.0 && p1 > 0.0 && p1 < 1.0 && delta > 0.0);
            if (!feasible)
            {
                return 0;
            }

            double za = Calc.Normal_Quantile(alpha);
            double zb = Calc.Normal_Quantile(beta);
            double root = za * System.Math.Sqrt(p0 * (1.0 - p0)) + zb * System.Math.Sqrt(p1 * (1.0 - p1));
            return get_Size(root * root / (delta * delta));
        }

        private static double log_Choose(int n, int k)
        {
            double s = 0.0;
            for (int i = 1; i <= k; i++)
            {
                s += System.Math.Log(n - k + i) - System.Math.Log(i);
            }
            return s;
        }

        /// <summary>
        /// Rounds up; a value within 1e-9 of an integer counts as that integer. NaN or infinite
        /// gives 0.
        /// </summary>
        private static int get_Size(double n)
        {
            if (Double.IsNaN(n) || Double.IsInfinity(n) || n > int.MaxValue)
            {
                return 0;
            }
            return (int)System.Math.Ceiling(n - 1e-9);
        }
    }
}
