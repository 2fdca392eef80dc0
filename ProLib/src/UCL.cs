using System;

namespace ProLib
{
    /// <summary>
    /// Upper confidence limits of the mean. Data arrays are the cleaned values (n of them), with
    /// detect flags 1 = detected and 0 = nondetect where a method takes them. The bootstrap
    /// methods draw with Utility.Rand, the same generator as the Kaplan-Meier versions in KM, so
    /// their results change from run to run.
    /// </summary>
    public static partial class UCL
    {
        /// <summary>
        /// Student's t UCL: mean + t(n-1, cc) * sqrt(var/n). The fourth argument is the variance.
        /// </summary>
        public static double calc_Student_T_UCL(int n, double cc, double mean, double var)
        {
            return KM.calc_Kaplan_Meier_Student_T_UCL(n, cc, mean, System.Math.Sqrt(var));
        }

        /// <summary>
        /// Central limit theorem UCL: mean + z(cc) * sqrt(var/n).
        /// </summary>
        public static double calc_Central_Limit_Theorem_UCL(int n, double cc, double mean, double var)
        {
            if (n < 2 || cc <= 0 || cc >= 1)
            {
                return Double.NaN;
            }

            double z = Calc.Normal_Quantile(1.0 - cc);
            return mean + z * System.Math.Sqrt(var / n);
        }

        /// <summary>
        /// Adjusted CLT UCL (skewness-corrected cutoff), the formula of the Kaplan-Meier version
        /// with the ordinary mean and standard deviation.
        /// </summary>
        public static double calc_Adjusted_CLT_UCL(int n, double cc, double mean, double sd, double[] d)
        {
            if (n < 3)
            {
                return Double.NaN;
            }

            return KM.calc_Kaplan_Meier_Adjusted_CLT_UCL(n, cc, mean, sd, d);
        }

        /// <summary>
        /// Johnson's modified t UCL: mean + mu3/(6 n var) + t(n-1, cc) * sqrt(var/n), where mu3 =
        /// n sum (x - mean)^3 / ((n-1)(n-2)).
        /// </summary>
        public static double calc_Modified_T_UCL(int n, double cc, double mean, double var, double[] d)
        {
            if (n < 3 || var <= 0.0)
            {
                return Double.NaN;
            }

            double t = Calc.T_Cutoff(n, cc);
            if (Double.IsNaN(t))
            {
                return Double.NaN;
            }

            double mu3 = HUH.calc_Sum_Cubed(n, d);
            return mean + mu3 / (6.0 * n * var) + t * System.Math.Sqrt(var / n);
        }

        /// <summary>
        /// Chebyshev UCL: mean + sqrt(1/(1-cc) - 1) * sqrt(var/n). At cc = 0.95 the factor is
        /// sqrt(19), about 4.36.
        /// </summary>
        public static double calc_Chebyshev_UCL(int n, double cc, double mean, double var)
        {
            if (n < 2 || cc <= 0 || cc >= 1)
            {
                return Double.NaN;
            }

            return mean + System.Math.Sqrt(1.0 / (1.0 - cc) - 1.0) * System.Math.Sqrt(var / n);
        }

        /// <summary>
        /// Chebyshev UCL on the lognormal MVUE of the mean and its standard error.
        /// </summary>
        public static double calc_MVUE_Chebyshev_UCL(double cc, double mvueMean, double mvueSE)
        {
            if (cc <= 0 || cc >= 1)
            {
                return Double.NaN;
            }

            return mvueMean + System.Math.Sqrt(1.0 / (1.0 - cc) - 1.0) * mvueSE;
        }

        /// <summary>
        /// Land's H-UCL from the mean and standard deviation of the logged data.
        /// </summary>
        public static double calc_H_UCL(int n, double cc, double meanLog, double sdLog)
        {
            if (n < 2)
            {
                return Double.NaN;
            }

            return KM.calc_Kaplan_Meier_H_UCL(n, cc, meanLog, sdLog);
        }

        /// <summary>
        /// Approximate gamma UCL: 2 n k* mean / chi-square(2 n k*) lower quantile at 1 - cc, the
        /// chi-square value the reports print beside it.
        /// </summary>
        public static double calc_Approximate_Gamma_UCL(int n, double cc, double[] d)
        {
            double kStar = GAM.calc_K_Star(n, d);
            if (Double.IsNaN(kStar))
            {
                return Double.NaN;
            }

            double mean = GStat.calc_Mean(n, d);
            double chi = GAM.calc_Approximate_Chi_Square_Value(n, cc, d);
            return GAM.calc_NU_Star(n, kStar) * mean / chi;
        }

        /// <summary>
        /// Adjusted gamma UCL: as the approximate one with the chi-square quantile taken at the
        /// adjusted level beta (NaN where beta is not tabled).
        /// </summary>
        public static double calc_Adjusted_Gamma_UCL(int n, double cc, double[] d)
        {
            double kStar = GAM.calc_K_Star(n, d);
            if (Double.IsNaN(kStar) || Double.IsNaN(GAM.calc_Crit_Beta(n, cc)))
            {
                return Double.NaN;
            }

            double mean = GStat.calc_Mean(n, d);
            double chi = GAM.calc_Adjusted_Chi_Square_Value(n, cc, d);
            return GAM.calc_NU_Star(n, kStar) * mean / chi;
        }

        /// <summary>
        /// Jackknife UCL of the mean: mean of the pseudo-values n*mean - (n-1)*mean(-i) plus
        /// t(n-1, cc) times their standard error. For the mean it equals the Student's t UCL.
        /// </summary>
        public static double calc_Jackknife_UCL(int n, double cc, double[] d)
        {
            if (n < 2 || cc <= 0 || cc >= 1)
            {
                return Double.NaN;
            }

            int i, k;
            double student_t = Calc.T_Cutoff(n, cc);
            if (Double.IsNaN(student_t))
            {
                return Double.NaN;
            }

            double total = 0.0;
            for (i = 0; i < n; i++)
            {
                total += d[i];
            }
            double mean = total / n;

            double[] est = new double[n];
            double sum = 0.0;
            for (k = 0; k < n; k++)
            {
                double mean2 = (total - d[k]) / (n - 1);
                est[k] = n * mean - (n - 1) * mean2;
                sum += est[k];
            }
            double themean = sum / n;

            sum = 0.0;
            for (k = 0; k < n; k++)
            {
                sum += System.Math.Pow(est[k] - themean, 2);
            }

            // Standard error of the pseudo-value mean: divisor n(n-1).
            return themean + student_t * System.Math.Sqrt(sum / (n * (n - 1.0)));
        }

        /// <summary>
        /// Standard bootstrap UCL: mean + z(cc) * standard deviation of the nboot resample means.
        /// </summary>
        public static double calc_Standard_Bootstrap_UCL(int n, int nboot, double cc, double[] d)
        {
            if (!can_Bootstrap(n, nboot, cc, d))
            {
                return Double.NaN;
            }

            double[] means = get_Bootstrap_Means(n, nboot, d);
            double mean = GStat.calc_Mean(n, d);

            double bmean = 0.0;
            for (int l = 0; l < nboot; l++)
            {
                bmean += means[l];
            }
            bmean /= nboot;

            double ss = 0.0;
            for (int l = 0; l < nboot; l++)
            {
                ss += System.Math.Pow(means[l] - bmean, 2);
            }

            return mean + Calc.Normal_Quantile(1.0 - cc) * System.Math.Sqrt(ss / (nboot - 1));
        }

        /// <summary>
        /// Percentile bootstrap UCL: the cc quantile of the sorted resample means. Example: nboot
        /// = 2000, cc = 0.95 reads sorted index 1899.
        /// </summary>
        public static double calc_Percentile_Bootstrap_UCL(int n, int nboot, double cc, double[] d)
        {
            if (!can_Bootstrap(n, nboot, cc, d))
            {
                return Double.NaN;
            }

            double[] means = get_Bootstrap_Means(n, nboot, d);
            Sort.bobsort(means, 0, nboot - 1);
            return means[(int)(nboot * cc - 1)];
        }

        /// <summary>
        /// Bias-corrected accelerated bootstrap UCL. The acceleration comes from the leave-one-out
        /// means, the bias from the share of resample means above the sample mean, as in
        /// KM.calc_Kaplan_Meier_BCA_UCL.
        /// </summary>
        public static double calc_BCA_Bootstrap_UCL(int n, int nboot, double cc, double[] d)
        {
            int l, m;
            int nbootlessmean = 0;

            if (!can_Bootstrap(n, nboot, cc, d))
            {
                return Double.NaN;
            }

            double mean = GStat.calc_Mean(n, d);

            double total = 0.0;
            for (l = 0; l < n; l++)
            {
                total += d[l];
            }
            double[] xmean = new double[n];
            double parameter = 0.0;
            for (l = 0; l < n; l++)
            {
                xmean[l] = (total - d[l]) / (n - 1);
                parameter += xmean[l];
            }
            double value = parameter / n;

            double sumcube = 0.0;
            double sumsquare = 0.0;
            for (l = 0; l < n; l++)
            {
                double w = value - xmean[l];
                sumcube += System.Math.Pow(w, 3);
                sumsquare += System.Math.Pow(w, 2);
            }
            double medbias = sumcube / (6 * System.Math.Pow(sumsquare, 1.5));

            double[] means = get_Bootstrap_Means(n, nboot, d);
            for (l = 0; l < nboot; l++)
            {
                if (mean < means[l])
                {
                    nbootlessmean += 1;
                }
            }

            double critval = Calc.Normal_Quantile(1.0 - nbootlessmean / ((double)nboot));
            double conf = Calc.Normal_Quantile(1.0 - cc);
            double added = critval + conf;
            double powval = critval + added / (1.0 - medbias * added);
            double alphaval = powval >= 0 ? Calc.Normal_CDF(powval) : 1 - Calc.Normal_CDF(-powval);

            Sort.bobsort(means, 0, nboot - 1);

            // Adjusted percentile index; NaN when it falls below the first resample.
            m = (int)(nboot * alphaval - 1);
            if (m < 0 || Double.IsNaN(alphaval))
            {
                return Double.NaN;
            }
            return means[System.Math.Min(m, nboot - 1)];
        }

        /// <summary>
        /// Bootstrap-t UCL: mean - t*(1-cc) * s/sqrt(n), t* the sorted (mean* - mean)/(s*/sqrt(n))
        /// of the resamples.
        /// </summary>
        public static double calc_Bootstrap_T_UCL(int n, int nboot, double cc, double[] d)
        {
            int j, l = 0;
            double[] tempdata = new double[n];
            double[] fromdata = new double[nboot];
            System.Random r = Utility.Rand();

            if (!can_Bootstrap(n, nboot, cc, d))
            {
                return Double.NaN;
            }

            double mean = GStat.calc_Mean(n, d);
            double se = GStat.calc_Standard_Deviation(n, mean, d) / System.Math.Sqrt(n);

            // Resamples whose values are all equal have no standard error and are drawn again.
            do
            {
                for (j = 0; j < n; j++)
                {
                    tempdata[j] = d[r.Next(0, n)];
                }

                if (Test.is_Difference(n, tempdata))
                {
                    double tmean = GStat.calc_Mean(n, tempdata);
                    double tse = GStat.calc_Standard_Deviation(n, tmean, tempdata) / System.Math.Sqrt(n);
                    fromdata[l] = (tmean - mean) / tse;
                    l++;
                }
            } while (l < nboot);

            Sort.bobsort(fromdata, 0, nboot - 1);
            int k = (int)(nboot * (1.0 - cc) - 1);
            return mean - fromdata[System.Math.Max(k, 0)] * se;
        }

        /// <summary>
        /// Hall's bootstrap UCL: the skewness-corrected bootstrap-t of
        /// KM.calc_Kaplan_Meier_Halls_Bootstrap_UCL with the sample mean and standard deviation.
        /// </summary>
        public static double calc_Halls_Bootstrap_UCL(int n, int nboot, double cc, double[] d)
        {
            int j, l = 0;
            double mustar, stdstar, skewstar, bootstrap_stat, meanstar;
            double[] tempdata = new double[n];
            double[] fromdata = new double[nboot];
            System.Random r = Utility.Rand();

            if (!can_Bootstrap(n, nboot, cc, d))
            {
                return Double.NaN;
            }

            double mean = GStat.calc_Mean(n, d);
            double stdv = GStat.calc_Standard_Deviation(n, mean, d);
            double V_hat = Calc.V_Hat(n, d);
            if (Double.IsNaN(V_hat))
            {
                return Double.NaN;
            }

            double factor = (double)(n - 1) * (double)(n - 2);
            do
            {
                for (j = 0; j < n; j++)
                {
                    tempdata[j] = d[r.Next(0, n)];
                }

                if (Test.is_Difference(n, tempdata))
                {
                    mustar = 0.0;
                    for (j = 0; j < n; j++)
                    {
                        mustar += tempdata[j];
                    }
                    mustar /= n;

                    stdstar = 0.0;
                    skewstar = 0.0;
                    for (j = 0; j < n; j++)
                    {
                        stdstar += System.Math.Pow(tempdata[j] - mustar, 2);
                        skewstar += System.Math.Pow(tempdata[j] - mustar, 3);
                    }
                    stdstar = System.Math.Sqrt(stdstar / (n - 1));
                    skewstar = (skewstar * n) / factor;
                    skewstar /= System.Math.Pow(stdstar, 3);

                    bootstrap_stat = (mustar != mean) ? (mustar - mean) / stdstar : 0.00000001;
                    // Hall's transformed statistic: t + skew*t^2/3 + skew^2*t^3/27 + skew/(6n).
                    fromdata[l] = bootstrap_stat
                                  + skewstar * bootstrap_stat * bootstrap_stat / 3
                                  + skewstar * skewstar * bootstrap_stat * bootstrap_stat * bootstrap_stat / 27
                                  + skewstar / (6 * n);
                    l++;
                }
            } while (l < nboot);

            Sort.bobsort(fromdata, 0, nboot - 1);
            int k = (int)(nboot * (1.0 - cc) - 1);
            double bootstrap_modt = fromdata[System.Math.Max(k, 0)];

            if (V_hat == 0)
            {
                return 0.0;
            }
            bootstrap_stat = 1.0 + V_hat * (bootstrap_modt - V_hat / (6 * n));
            if (bootstrap_stat > 0)
            {
                meanstar = 3.0 * (System.Math.Pow(bootstrap_stat, (1.0 / 3.0)) - 1.0) / V_hat;
            }
            else
            {
                meanstar = 3.0 * (-1.0 * System.Math.Pow(System.Math.Abs(bootstrap_stat), (1.0 / 3.0)) - 1.0) / V_hat;
            }

            return mean - meanstar * stdv;
        }

        public static double calc_Kaplan_Meier_BCA_UCL(int n, int nboot, double cc, double[] d, double[] det)
        {
            return KM.calc_Kaplan_Meier_BCA_UCL(n, nboot, cc, d, det);
        }

        public static double calc_Kaplan_Meier_Bootstrap_T_UCL(int n, int nboot, double cc, double[] d, double[] det)
        {
            return KM.calc_Kaplan_Meier_Bootstrap_T_UCL(n, nboot, cc, d, det);
        }

        public static double calc_Kaplan_Meier_Jackknife_UCL(int n, double cc, double[] d, double[] det)
        {
            return KM.calc_Kaplan_Meier_Jackknife_UCL(n, cc, d, det);
        }

        /// <summary>
        /// Student's t UCL of the data with each nondetect replaced by half its detection limit.
        /// </summary>
        public static double calc_Censored_DL_Over_2_UCL(int n, double cc, double[] d, double[] det)
        {
            double[] dl2 = Transform.get_DL_Over_2_Array(n, d, det);
            if (dl2 == null)
            {
                return Double.NaN;
            }

            double mean = GStat.calc_Mean(n, dl2);
            double var = GStat.calc_Variance(n, mean, dl2);
            return calc_Student_T_UCL(n, cc, mean, var);
        }

        /// <summary>
        /// H-UCL of the logged data with each nondetect replaced by half its detection limit.
        /// </summary>
        public static double calc_Log_DL_Over_2_H_Stat_UCL(int n, double cc, double[] d, double[] det)
        {
            double[] dl2 = Transform.get_DL_Over_2_Array(n, d, det);
            if (dl2 == null)
            {
                return Double.NaN;
            }

            double[] logdata = Transform.get_Log_Transformed_Array(n, dl2);
            if (logdata == null)
            {
                return Double.NaN;
            }

            double meanLog = GStat.calc_Mean(n, logdata);
            double sdLog = GStat.calc_Standard_Deviation(n, meanLog, logdata);
            return calc_H_UCL(n, cc, meanLog, sdLog);
        }

        /// <summary>
        /// The bootstrap UCLs need a level inside (0,1), at least 100 resamples, and, so that
        /// resamples with spread keep coming, at least 5 values of which 4 distinct (the limits
        /// KM's bootstrap UCLs use).
        /// </summary>
        private static bool can_Bootstrap(int n, int nboot, double cc, double[] d)
        {
            if (nboot < 100 || cc <= 0 || cc >= 1 || n < 5)
            {
                return false;
            }

            return Calc.Distinct_Count(n, d) >= 4;
        }

        /// <summary>
        /// nboot means of resamples of size n drawn with replacement; resamples whose values are
        /// all equal are drawn again, as in KM.
        /// </summary>
        private static double[] get_Bootstrap_Means(int n, int nboot, double[] d)
        {
            int i, l = 0;
            double[] tempdata = new double[n];
            double[] means = new double[nboot];
            System.Random r = Utility.Rand();

            do
            {
                double sum = 0.0;
                for (i = 0; i < n; i++)
                {
                    tempdata[i] = d[r.Next(0, n)];
                    sum += tempdata[i];
                }

                if (Test.is_Difference(n, tempdata))
                {
                    means[l] = sum / n;
                    l++;
                }
            } while (l < nboot);

            return means;
        }
    }
}
