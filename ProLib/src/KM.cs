/*
 * Estimates the mean, standard deviation and standard error of censored data by the Kaplan-Meier
 * method, where each value in data is paired with a flag in detects (1 detected, 0 nondetect), and
 * builds upper confidence limits, prediction limits and gamma parameters on those estimates. The
 * our_ methods do the estimate inline by grouping sorted values into risk sets. Kaplan_Meier sorts
 * a copy, derives per-distinct-value counts, a KM CDF and Alpha weights through the private
 * derive_ helpers, then calls calc_Mu, calc_Sigma and calc_SEM. The calc_ wrappers each rerun
 * Kaplan_Meier and return one output, and most limit and gamma methods call those wrappers; the
 * bootstrap limits resample with a System.Random from Utility.Rand. Checks such as n < 2, NaN
 * entries or every value censored return Double.NaN, or null for the dataset method.
 */
using System;

namespace ProLib
{
    /// <summary>
    /// Holds only static methods and no fields, so results depend on the arguments alone, apart
    /// from the bootstrap methods, whose draws come from Utility.Rand.
    /// </summary>
    public class KM
    {

        /// <summary>
        /// Gets the KM mean as the smallest detected value plus the area between the KM CDF and 1,
        /// summed over the gaps between group values. Worked example, sorted values 1(ND), 2, 3,
        /// 4(ND), 5: groups end at 2, 3 and 5 with risk sizes 2, 3, 5 and one detect each, so the
        /// hazards are 1/2, 2/3, 4/5 and the mean is 2 + 0 + 0.4667×1 + 0.2×2 = 2.8667.
        /// </summary>
        static public double our_Kaplan_Meier_Mean(int n, double[] raw_data, double[] detects)
        {
            int i;
            int j;
            int k;
            int risk_set_size = 0;
            // Per-group arrays with a leading slot 0: risk_set is the count of sorted values up to
            // the group's last index, and uncensored is the number of detects in the group.
            int[] risk_set;
            int[] uncensored;

            bool[] nondetect;
            bool test;
            double mean_estimate,
                smallest_uncensored,
                alpha;

            double[] data = new double[n];
            double[] risk_set_cdf;
            double[] risk_set_haz;
            double[] risk_set_data;
            double[] risk_set_skm;
            double[] risk_set_cer;
            double[] risk_set_skmkm;
            double[] risk_set_prob;

            double[] sorted_detects = new double[n];

            nondetect = new bool[n];

            // Fewer than two values give no estimate.
            if (n < 2)
            {
                return Double.NaN;
            }

            // Copies both inputs so the caller's arrays are not reordered by the sort; a NaN in
            // either array ends the call with NaN.
            for (i = 0; i < n; i++)
            {
                if (Double.IsNaN(raw_data[i]))
                {
                    return Double.NaN;
                }
                else
                {
                    data[i] = raw_data[i];
                }

                if (Double.IsNaN(detects[i]))
                {
                    return Double.NaN;
                }
                else
                {
                    sorted_detects[i] = detects[i];
                }
            }

            // With every value censored there is no detected value to anchor the mean on.
            if (NDStat.get_Number_of_Censored(n, sorted_detects) == n)
            {
                return Double.NaN;
            }

            // With no nondetects the KM estimate reduces to the ordinary sample mean, so GStat
            // computes it directly.
            if (NDStat.get_Nondetect_Count(n, detects) == 0)
            {
                return GStat.calc_Mean(n, data);
            }

            // Sorts values and flags together so each flag stays with its value; the grouping
            // below treats data as ascending.
            Sort.dualsort(0, n - 1, data, sorted_detects);

            // Only a flag equal to 0 marks a nondetect here; any other flag value counts as
            // detected.
            for (i = 0; i < n; i++)
            {
                if (sorted_detects[i] == 0)
                {
                    nondetect[i] = true;
                }
                else
                {
                    nondetect[i] = false;
                }
            }


            // Counting pass: a group extends over sorted values until a run of equal values
            // containing at least one detect ends, and values after the last such run join one
            // final group ending at n - 1. For 1(ND), 2, 3, 4(ND), 5 the groups end at 2, 3 and 5,
            // giving three groups.
            for (i = 0, risk_set_size = 0; ; )
            {
                for (test = false; i + 1 < n; )
                {
                    if (!nondetect[i])
                    {
                        test = true;
                    }
                    if (data[i] == data[i + 1])
                    {
                        i++;
                    }
                    else
                    {
                        if (test)
                        {
                            break;
                        }
                        i++;
                    }
                }
                risk_set_size++;
                i++;
                if (i >= n)
                {
                    break;
                }
            }
            // One extra slot for index 0, which holds the starting point and zero counts; the
            // example needs size 4.
            risk_set_size++;

            risk_set = new int[risk_set_size];
            uncensored = new int[risk_set_size];
            risk_set_skmkm = new double[risk_set_size];
            risk_set_haz = new double[risk_set_size];
            risk_set_data = new double[risk_set_size];
            risk_set_cdf = new double[risk_set_size];
            risk_set_skm = new double[risk_set_size];

            // j starts at 1 because slot 0 is reserved for the smallest detected value.
            j = 1;
            risk_set_skmkm[0] = risk_set[0] = uncensored[0] = 0;
            risk_set_cdf[0] = 0;
            // Start value for a minimum search over detected values; any detected value below it
            // replaces it.
            smallest_uncensored = 1e31;
            for (i = 0; i < n; i++)
            {
                if (nondetect[i] == false && data[i] < smallest_uncensored)
                {
                    smallest_uncensored = data[i];
                }
            }
            // Base of the integration: in the example slot 0 holds 2, the smallest detected value,
            // not the nondetect 1.
            risk_set_data[0] = smallest_uncensored;

            // Fill pass walks the same groups as the counting pass, so j never passes
            // risk_set_size - 1; k counts detects and starts at 1 when the group's first value is
            // detected.
            for (i = 0; ; )
            {
                for (k = (nondetect[i]) ? 0 : 1; i + 1 < n; )
                {
                    if (data[i] == data[i + 1])
                    {
                        i++;
                        if (nondetect[i] == false)
                        {
                            k++;
                        }
                    }
                    else
                    {
                        if (k > 0)
                        {
                            break;
                        }
                        i++;
                        if (nondetect[i] == false)
                        {
                            k++;
                        }
                    }
                }
                risk_set[j] = i + 1;
                uncensored[j] = k;
                // Empirical fraction of values up to this group, e.g. 2/5 = 0.4 for the first
                // group of the example.
                risk_set_cdf[j] = ((double)(i + 1)) / ((double)n);
                risk_set_data[j] = data[i];
                // Share of the risk set that is not detected at this group: (2-1)/2 = 0.5, (3-1)/3
                // = 0.6667, (5-1)/5 = 0.8 in the example.
                risk_set_haz[j] = ((double)(risk_set[j] - uncensored[j])) / ((double)(risk_set[j]));


                j++;
                i++;
                if (i >= n)
                {
                    break;
                }
            }


            // Cumulative products of haz from the top group downward: 0.8, then 0.8×0.6667 =
            // 0.5333, then 0.5333×0.5 = 0.2667.
            alpha = 1.0;
            for (i = 0, j = risk_set_size - 1; i < risk_set_size - 1; i++, j--)
            {
                risk_set_skmkm[i] = alpha * risk_set_haz[j];
                alpha = risk_set_skmkm[i];
            }

            // Reversing makes skm[i] the product of haz over groups i through the last, which is
            // the KM CDF just below that group's value: skm[1..3] = 0.2667, 0.5333, 0.8.
            risk_set_skm[0] = 0;
            for (i = 1; i < risk_set_size; i++)
            {
                risk_set_skm[i] = risk_set_skmkm[risk_set_size - i - 1];
            }


            risk_set_prob = new double[risk_set_size];
            risk_set_cer = new double[risk_set_size];

            // The sum is seeded with the smallest detected value.
            risk_set_prob[0] = risk_set_cer[0] = risk_set_data[0];

            // Each term is (1 - CDF) times the gap to the previous group value; in the example
            // group 1 ends at 2, the same as slot 0, so its term is 0, then (1-0.5333)×1 = 0.4667
            // and (1-0.8)×2 = 0.4.
            for (i = 1; i < risk_set_size; i++)
            {
                risk_set_prob[i] = risk_set_cer[i] = (1.0 - risk_set_skm[i]) * (risk_set_data[i] - risk_set_data[i - 1]);
            }

            risk_set_skmkm[0] = risk_set_cer[0] = 0;
            for (i = 1; i < risk_set_size; i++)
            {
                risk_set_skmkm[i] = risk_set_skm[i] * (risk_set_data[i] - risk_set_data[i - 1]);
                risk_set_cer[i] = risk_set_cdf[i - 1] * (risk_set_data[i] - risk_set_data[i - 1]);
            }

            // Adds up the terms: 2 + 0 + 0.4667 + 0.4 = 2.8667.
            mean_estimate = 0.0;
            for (i = 0; i < risk_set_size; i++)
            {
                mean_estimate += risk_set_prob[i];
            }


            return mean_estimate;

        }



        /// <summary>
        /// Repeats the grouping of our_Kaplan_Meier_Mean, then builds a variance from running areas
        /// under the KM CDF, squares them, weights them by d/(r(r-d)) and scales the sum by
        /// M/(M-1), where M is the number of detects. For the example 1(ND), 2, 3, 4(ND), 5 this
        /// gives 0.6422. With fewer than two detects the result stays 0.0.
        /// </summary>
        static public double our_Kaplan_Meier_SEM(int n, double[] raw_data, double[] detects)
        {
            int i;
            int j;
            int k;
            int FD;

            int risk_set_size = 0;
            int[] risk_set;
            int[] uncensored;

            bool[] nondetect;
            bool test;
            double denominator,
                    mean_estimate,
                    D_var_W,
                    var_sum,
                    M,
                    smallest_uncensored,
                    alpha,
                    SEM = 0.0;

            double[] raw_var;
            double[] var_weights;
            double[] data = new double[n];
            double[] risk_set_cdf;
            double[] risk_set_haz;
            double[] risk_set_data;
            double[] risk_set_skm;
            double[] risk_set_cer;
            double[] risk_set_skmkm;
            double[] risk_set_prob;

            double[] sorted_detects = new double[n];

            nondetect = new bool[n];

            if (n < 2)
            {
                return Double.NaN;
            }

            // Unlike the mean routine, flags must be exactly 0 or 1 here; any other flag returns
            // NaN.
            for (i = 0; i < n; i++)
            {
                if (Double.IsNaN(detects[i]))
                {
                    return Double.NaN;
                }
                else if (detects[i] == 1 || detects[i] == 0)
                {
                    sorted_detects[i] = detects[i];
                }
                else
                {
                    return Double.NaN;
                }

                if (Double.IsNaN(raw_data[i]))
                {
                    return Double.NaN;
                }
                else
                {
                    data[i] = raw_data[i];
                }
            }

            if (NDStat.get_Number_of_Censored(n, sorted_detects) == n)
            {
                return Double.NaN;
            }

            if (NDStat.get_Nondetect_Count(n, detects) == 0)
            {
                // All values detected: the ordinary standard error of the mean from GStat.
                return GStat.calc_Standard_Error_of_the_Mean(n, data);
            }

            Sort.dualsort(0, n - 1, data, sorted_detects);

            // FD counts nondetects so the number of detects M = n - FD is available for the final
            // scaling.
            FD = 0;

            for (i = 0; i < n; i++)
            {
                if (sorted_detects[i] == 1)
                {
                    nondetect[i] = false;
                }
                else
                {
                    nondetect[i] = true;
                    FD++;
                }
            }

            for (i = 0, risk_set_size = 0; ; )
            {
                for (test = false; i + 1 < n; )
                {
                    if (!nondetect[i])
                    {
                        test = true;
                    }
                    if (data[i] == data[i + 1])
                    {
                        i++;
                    }
                    else
                    {
                        if (test)
                        {
                            break;
                        }
                        i++;
                    }
                }
                risk_set_size++;
                i++;
                if (i >= n)
                {
                    break;
                }
            }
            risk_set_size++;

            risk_set = new int[risk_set_size];
            uncensored = new int[risk_set_size];
            risk_set_skmkm = new double[risk_set_size];
            risk_set_haz = new double[risk_set_size];
            risk_set_data = new double[risk_set_size];
            risk_set_cdf = new double[risk_set_size];
            risk_set_skm = new double[risk_set_size];

            j = 1; //for uncensored 
            risk_set_skmkm[0] = risk_set[0] = uncensored[0] = 0;
            risk_set_cdf[0] = 0;
            smallest_uncensored = 1e31;
            for (i = 0; i < n; i++)
            {
                if (nondetect[i] == false && data[i] < smallest_uncensored)
                {
                    smallest_uncensored = data[i];
                }
            }
            risk_set_data[0] = smallest_uncensored;

            for (i = 0; ; )
            {
                for (k = (nondetect[i]) ? 0 : 1; i + 1 < n; )
                {
                    if (data[i] == data[i + 1])
                    {
                        i++;
                        if (nondetect[i] == false)
                        {
                            k++;
                        }
                    }
                    else
                    {
                        if (k > 0)
                        {
                            break;
                        }
                        i++;
                        if (nondetect[i] == false)
                        {
                            k++;
                        }
                    }
                }
                risk_set[j] = i + 1;
                uncensored[j] = k;
                risk_set_cdf[j] = ((double)(i + 1)) / ((double)n);
                risk_set_data[j] = data[i];
                risk_set_haz[j] = ((double)(risk_set[j] - uncensored[j])) / ((double)(risk_set[j]));


                j++;
                i++;
                if (i >= n)
                {
                    break;
                }
            }


            alpha = 1.0;
            for (i = 0, j = risk_set_size - 1; i < risk_set_size - 1; i++, j--)
            {
                risk_set_skmkm[i] = alpha * risk_set_haz[j];
                alpha = risk_set_skmkm[i];
            }

            risk_set_skm[0] = 0;
            for (i = 1; i < risk_set_size; i++)
            {
                risk_set_skm[i] = risk_set_skmkm[risk_set_size - i - 1];
            }


            risk_set_prob = new double[risk_set_size];
            risk_set_cer = new double[risk_set_size];

            risk_set_prob[0] = risk_set_cer[0] = risk_set_data[0];

            for (i = 1; i < risk_set_size; i++)
            {
                risk_set_prob[i] = risk_set_cer[i] = (1.0 - risk_set_skm[i]) * (risk_set_data[i] - risk_set_data[i - 1]);
            }

            // skmkm is reused as the area under the KM CDF over each gap: in the example 0,
            // 0.5333×1 = 0.5333, 0.8×2 = 1.6.
            risk_set_skmkm[0] = risk_set_cer[0] = 0;
            for (i = 1; i < risk_set_size; i++)
            {
                risk_set_skmkm[i] = risk_set_skm[i] * (risk_set_data[i] - risk_set_data[i - 1]);
                risk_set_cer[i] = risk_set_cdf[i - 1] * (risk_set_data[i] - risk_set_data[i - 1]);
            }

            mean_estimate = 0.0;
            for (i = 0; i < risk_set_size; i++)
            {
                mean_estimate += risk_set_prob[i];
            }

            // raw_var holds the running sum of those areas; when the lowest sorted value is a
            // nondetect, slots 0 and 1 are set to 0 and summing starts at slot 2. Example: 0, 0,
            // 0.5333, 2.1333.
            raw_var = new double[risk_set_size];

            if (nondetect[0])
            {
                var_sum = 0.0;
                raw_var[0] = raw_var[1] = 0.0;
                for (i = 2; i < risk_set_size; i++)
                {
                    var_sum += risk_set_skmkm[i];
                    raw_var[i] = var_sum;
                }
            }
            else
            {
                var_sum = 0.0;
                raw_var[0] = 0.0;
                for (i = 1; i < risk_set_size; i++)
                {
                    var_sum += risk_set_skmkm[i];
                    raw_var[i] = var_sum;
                }

            }

            // Squares each running area: 0, 0, 0.2844, 4.5511 in the example.
            for (i = 0; i < risk_set_size; i++)
            {
                raw_var[i] = System.Math.Pow(raw_var[i], 2);
            }

            // Weight is the squared area over r(r-d); a zero product gives weight 0, which covers
            // slot 0 because risk_set[0] is 0. Example: 0.2844/(3×2) = 0.0474 and 4.5511/(5×4) =
            // 0.2276.
            var_weights = new double[risk_set_size];
            for (i = 0; i < risk_set_size; i++)
            {
                denominator = risk_set[i] * (risk_set[i] - uncensored[i]);
                if (denominator != 0)
                {
                    var_weights[i] = raw_var[i] / denominator;
                }
                else
                {
                    var_weights[i] = 0.0;
                }
            }

            // mean_estimate is reused as the variance sum, each weight times the detects in its
            // group: 0.0474 + 0.2276 = 0.2750.
            mean_estimate = 0.0;
            for (i = 0; i < risk_set_size; i++)
            {
                mean_estimate += uncensored[i] * var_weights[i];
            }


            // M is the number of detected values, 3 in the example.
            M = (double)(n - FD);

            // With M > 1 the sum is scaled by M/(M-1): 0.2750×3/2 = 0.4125, whose square root is
            // 0.6422.
            if (M > 1)
            {
                D_var_W = mean_estimate * M / (M - 1);
                SEM = System.Math.Sqrt(D_var_W);
            }

            return SEM;
        }

        /// <summary>
        /// Scales a standard error back up by sqrt(n): se 0.5 with n = 16 gives 2.0.
        /// </summary>
        static public double our_Kaplan_Meier_Ad_Hoc_SD(int n, double km_se)
        {
            if (n < 2)
            {
                return Double.NaN;
            }

            return km_se * System.Math.Sqrt(n);
        }

        /// <summary>
        /// Same formula and n &lt; 2 check as our_Kaplan_Meier_Ad_Hoc_SD.
        /// </summary>
        static public double Kaplan_Meier_Ad_Hoc_SD(int n, double km_se)
        {
            if (n < 2)
            {
                return Double.NaN;
            }

            return km_se * System.Math.Sqrt(n);
        }

        /// <summary>
        /// Variance as E[X²] - E[X]², with both moments from calc_Kaplan_Meier_Mean; the squared
        /// values keep the original detect flags.
        /// </summary>
        static public double our_Kaplan_Meier_Variance(int n, double[] data, double[] detects)
        {

            int i;
            double mean = 0.0;
            double mean_ho = 0.0;

            double[] df = new double[n];

            if (n < 2)
            {
                return Double.NaN;
            }

            // All values detected: the ordinary sample variance from GStat.
            if (NDStat.get_Nondetect_Count(n, detects) == 0)
            {
                return GStat.calc_Variance(n, data);
            }


            mean = calc_Kaplan_Meier_Mean(n, data, detects);
            if (Double.IsNaN(mean))
            {
                return Double.NaN;
            }

            // df holds the squared values whose KM mean estimates E[X²].
            for (i = 0; i < n; i++)
            {
                df[i] = System.Math.Pow(data[i], 2);
            }


            mean_ho = calc_Kaplan_Meier_Mean(n, df, detects);
            if (Double.IsNaN(mean_ho))
            {
                return Double.NaN;
            }

            return mean_ho - System.Math.Pow(mean, 2);

        }


        /// <summary>
        /// Square root of calc_Kaplan_Meier_Variance, which squares Kaplan_Meier's Sigma, so a
        /// finite result equals that Sigma.
        /// </summary>
        static public double our_Kaplan_Meier_Standard_Deviation(int n, double[] data, double[] detects)
        {
            double km_variance = 0.0;

            if (n < 2)
            {
                return Double.NaN;
            }

            km_variance = calc_Kaplan_Meier_Variance(n, data, detects);
            if (Double.IsNaN(km_variance))
            {
                return Double.NaN;
            }

            return System.Math.Sqrt(km_variance);
        }

        /// <summary>
        /// Plain square root; Math.Sqrt returns NaN for a negative argument.
        /// </summary>
        static public double calc_Kaplan_Meier_Standard_Deviation(double km_variance)
        {
            return System.Math.Sqrt(km_variance);
        }


        /// <summary>
        /// Prediction limit mean + cutoff × SD × sqrt(1 + 1/n); n = 4 gives a factor of sqrt(1.25)
        /// ≈ 1.118. Only the cutoff is checked for NaN; a NaN mean or SD carries through the
        /// arithmetic into the result.
        /// </summary>
        static public double our_KM_Chebyshev_UPL(int n, double ConfCoef, double[] data, double[] detects)
        {
            double xa_star = 0.0;
            double km_se = 0.0;
            double cheb_upl = 0.0;
            double km_mean = 0.0;

            xa_star = Calc.Chebyshev_Cutoff(ConfCoef);
            if (Double.IsNaN(xa_star))
            {
                return Double.NaN;
            }

            km_mean = calc_Kaplan_Meier_Mean(n, data, detects);

            km_se = calc_Kaplan_Meier_Standard_Deviation(n, data, detects);


            cheb_upl = km_mean + xa_star * km_se * System.Math.Sqrt((1.0 + (1.0 / n)));

            return cheb_upl;
        }




        /// <summary>
        /// Each of these wrappers runs the whole Kaplan_Meier sort-and-derive pipeline, so a method
        /// calling two of them does that work twice.
        /// </summary>
        static public double calc_Kaplan_Meier_Mean(int n, double[] raw_data, double[] detects)
        {
            double km_mean, km_variance, km_sem;
            Kaplan_Meier(n, raw_data, detects, out km_mean, out km_variance, out km_sem);
            return km_mean;
        }

        static public double calc_Kaplan_Meier_SEM(int n, double[] raw_data, double[] detects)
        {
            double km_mean, km_variance, km_sem;
            Kaplan_Meier(n, raw_data, detects, out km_mean, out km_variance, out km_sem);
            return km_sem;
        }

        /// <summary>
        /// Kaplan_Meier's second out argument is Sigma, so this returns Sigma squared: 1.4048² ≈
        /// 1.9733 for the example 1(ND), 2, 3, 4(ND), 5.
        /// </summary>
        static public double calc_Kaplan_Meier_Variance(int n, double[] data, double[] detects)
        {
            double km_mean, km_variance, km_sem;
            Kaplan_Meier(n, data, detects, out km_mean, out km_variance, out km_sem);
            return (km_variance * km_variance);
        }

        /// <summary>
        /// Returns Kaplan_Meier's Sigma directly, 1.4048 for the same example.
        /// </summary>
        static public double calc_Kaplan_Meier_Standard_Deviation(int n, double[] data, double[] detects)
        {
            double km_mean, km_variance, km_sem;
            Kaplan_Meier(n, data, detects, out km_mean, out km_variance, out km_sem);
            return km_variance;
        }


        /// <summary>
        /// Same formula and n &lt; 2 check as our_Kaplan_Meier_Ad_Hoc_SD.
        /// </summary>
        static public double calc_Kaplan_Meier_Ad_Hoc_SD(int n, double km_sem)
        {
            if (n < 2)
            {
                return Double.NaN;
            }

            return km_sem * System.Math.Sqrt(n);
        }

        /// <summary>
        /// Same prediction-limit formula as our_KM_Chebyshev_UPL, but the mean and the Sigma placed
        /// in km_se come from a single Kaplan_Meier run.
        /// </summary>
        static public double calc_KM_Chebyshev_UPL(int n, double ConfCoef, double[] data, double[] detects)
        {
            double xa_star = 0.0;
            double km_se = 0.0;
            double km_sem = 0.0;
            double cheb_upl = 0.0;
            double km_mean = 0.0;

            xa_star = Calc.Chebyshev_Cutoff(ConfCoef);
            if (Double.IsNaN(xa_star))
            {
                return Double.NaN;
            }

            Kaplan_Meier(n, data, detects, out km_mean, out km_se, out km_sem);

            cheb_upl = km_mean + xa_star * km_se * System.Math.Sqrt((1.0 + (1.0 / n)));

            return cheb_upl;
        }




        /// <summary>
        /// Performs the same steps in the same order as Kaplan_Meier and fills the same three out
        /// values.
        /// </summary>
        static public void EPA_Kaplan_Meier(int n, double[] data, double[] detects, out double Mu, out double Sigma, out double SEM)
        {

            double[] sorted_data = new double[n];
            double[] sorted_detects = new double[n];

            Mu = Double.NaN;
            Sigma = Double.NaN;
            SEM = Double.NaN;

            if (n < 2)
            {
                return;
            }

            for (int i = 0; i < n; i++)
            {
                if (Double.IsNaN(data[i]))
                {
                    return;
                }
                sorted_data[i] = data[i];

                if (Double.IsNaN(detects[i]))
                {
                    return;
                }
                sorted_detects[i] = detects[i];
            }

            if (NDStat.get_Number_of_Censored(n, detects) == n)
            {
                return;
            }

            if (NDStat.get_Nondetect_Count(n, detects) == 0)
            {
                Mu = GStat.calc_Mean(n, data);
                Sigma = GStat.calc_Standard_Deviation(n, data);
                SEM = GStat.calc_Standard_Error_of_the_Mean(n, data);
                return;
            }

            Sort.dualsort(0, n - 1, sorted_data, sorted_detects);

            int m = Calc.Distinct_Count(n, data);
            int k = NDStat.Number_Non_Detects(detects);
            int[] Risk_Set = derive_Risk_Set(n, m, sorted_data, sorted_detects);
            int[] Detected = derive_Detected(n, m, sorted_data, sorted_detects);
            double[] KM_CDF = derive_KM_CDF(m, Risk_Set, Detected);
            double[] Xm = derive_Xm(n, m, sorted_data, sorted_detects);
            double[] Alpha = derive_Alpha(m, Xm, KM_CDF);
            Mu = calc_Mu(m, Xm, KM_CDF);
            Sigma = calc_Sigma(m, Mu, Xm, KM_CDF);
            SEM = calc_SEM(n, m, k, Detected, Risk_Set, Alpha);

           
        }

        /// <summary>
        /// Computes the KM mean, standard deviation and standard error in one pass over a sorted
        /// copy. For 1(ND), 2, 3, 4(ND), 5 it gives Mu 2.6, Sigma 1.4048 and SEM 0.8033; the mean
        /// differs from our_Kaplan_Meier_Mean's 2.8667 because the lowest CDF mass sits at the
        /// nondetect value 1 rather than at the smallest detect.
        /// </summary>
        static public void Kaplan_Meier(int n, double[] data, double[] detects, out double Mu, out double Sigma, out double SEM)
        {

            double[] sorted_data = new double[n];
            double[] sorted_detects = new double[n];

            // The outs start as NaN, so each early return below reports NaN for all three.
            Mu = Double.NaN;
            Sigma = Double.NaN;
            SEM = Double.NaN;

            if (n < 2)
            {
                return;
            }

            for (int i = 0; i < n; i++)
            {
                if (Double.IsNaN(data[i]))
                {
                    return;
                }
                sorted_data[i] = data[i];

                if (Double.IsNaN(detects[i]))
                {
                    return;
                }
                sorted_detects[i] = detects[i];
            }

            if (NDStat.get_Number_of_Censored(n, detects) == n)
            {
                return;
            }

            // All values detected: plain sample mean, standard deviation and standard error.
            if (NDStat.get_Nondetect_Count(n, detects) == 0)
            {
                Mu = GStat.calc_Mean(n, data);
                Sigma = GStat.calc_Standard_Deviation(n, data);
                SEM = GStat.calc_Standard_Error_of_the_Mean(n, data);
                return;
            }

            // Only the copies are sorted; the caller's data and detects keep their order.
            Sort.dualsort(0, n - 1, sorted_data, sorted_detects);

            // m is the distinct count of data; it must match the number of distinct sorted values
            // because the derive_ helpers size and index their arrays by it.
            int m = Calc.Distinct_Count(n, data);
            // k, the nondetect count, sets the (n-k)/(n-k-1) factor in calc_SEM.
            int k = NDStat.Number_Non_Detects(detects);
            // Order matters: Risk_Set and Detected feed KM_CDF, Xm and KM_CDF feed Alpha and Mu,
            // Sigma needs Mu, and SEM needs Alpha.
            int[] Risk_Set = derive_Risk_Set(n, m, sorted_data, sorted_detects);
            int[] Detected = derive_Detected(n, m, sorted_data, sorted_detects);
            double[] KM_CDF = derive_KM_CDF(m, Risk_Set, Detected);
            double[] Xm = derive_Xm(n, m, sorted_data, sorted_detects);
            double[] Alpha = derive_Alpha(m, Xm, KM_CDF);
            Mu = calc_Mu(m, Xm, KM_CDF);
            Sigma = calc_Sigma(m, Mu, Xm, KM_CDF);
            SEM = calc_SEM(n, m, k, Detected, Risk_Set, Alpha);


        }


        /// <summary>
        /// Returns exp(mean + s²/2 + s·H/sqrt(n-1)), with H from H_Stat.calc_H_Value. Example: mean
        /// 1, s 0.5, H 2, n 5 gives exp(1 + 0.125 + 0.5) = exp(1.625) ≈ 5.08.
        /// </summary>
        static public double calc_Kaplan_Meier_H_UCL(int n, double ConfCoef, double km_meanx, double km_stdx)
        {
            double logvar = km_stdx * km_stdx;

            double H_stat = 0.0;
            H_stat = H_Stat.calc_H_Value(n, ConfCoef, km_stdx);
            if (Double.IsNaN(H_stat))
            {
                return Double.NaN;
            }

            return System.Math.Exp(km_meanx + logvar / 2.0 + km_stdx * H_stat / System.Math.Sqrt((double)(n - 1)));
        }


        static public double calc_Kaplan_Meier_Wilson_Hilferty_UCL(int n, double ConfCoef, double[] data, double[] detects)
        {
            int i;
            double[] powdata = new double[n];
            // Takes cube roots; a NaN or negative value returns NaN before any estimate is made.
            for (i = 0; i < n; i++)
            {
                if (Double.IsNaN(data[i]) || data[i] < 0.0)
                {
                    return Double.NaN;
                }
                else
                {
                    powdata[i] = System.Math.Pow(data[i], 1.0 / 3.0);
                }
            }

            // Mean and variance (Sigma squared) are estimated on the cube-root scale with the
            // original detect flags.
            double mean = calc_Kaplan_Meier_Mean(n, powdata, detects);
            double var = calc_Kaplan_Meier_Variance(n, powdata, detects);

            double mean_UCL = UCL.calc_Student_T_UCL(n, ConfCoef, mean, var);

            // Cubing returns the limit to the original scale: a limit of 2 on the cube-root scale
            // becomes 8.
            return System.Math.Pow(mean_UCL, 3.0);
        }


        static public double calc_Kaplan_Meier_Chebyshev_UCL(int n, double ConfCoef, double[] data, double[] detects)
        {
            // Chebyshev multiplier sqrt(1/(1-c) - 1): c = 0.95 gives sqrt(20 - 1) ≈ 4.359, so the
            // limit is mean + 4.359 × SEM.
            double xa_star = 0.0;

            //calculate parametric mean and standard error
            if (ConfCoef <= 0 || ConfCoef >= 1)
            {
                return Double.NaN;
            }

            if (n < 2)
            {
                return Double.NaN;
            }

            double km_mean = calc_Kaplan_Meier_Mean(n, data, detects);
            if (Double.IsNaN(km_mean))
            {
                return Double.NaN;
            }

            double km_sem = calc_Kaplan_Meier_SEM(n, data, detects);
            if (Double.IsNaN(km_sem))
            {
                return Double.NaN;
            }



            xa_star = System.Math.Sqrt(1.0 / (1.0 - ConfCoef) - 1.0);
            double cheb_ucl = km_mean + xa_star * km_sem;

            return cheb_ucl;
        }


        //t-Cutoff Upper Confidence Level
        static public double calc_Kaplan_Meier_T_Cutoff_UCL(int n, double ConfCoef, double[] data, double[] detects)
        {
            // Limit mean + t × SEM, with t from Calc.T_Cutoff(n, ConfCoef); each estimate is
            // checked for NaN before use.
            double student_ucl = 0.0;

            if (n < 2)
            {
                return Double.NaN;
            }

            if (ConfCoef <= 0 || ConfCoef >= 1)
            {
                return Double.NaN;
            }

            double km_mean = calc_Kaplan_Meier_Mean(n, data, detects);
            if (Double.IsNaN(km_mean))
            {
                return Double.NaN;
            }

            double km_sem = calc_Kaplan_Meier_SEM(n, data, detects);
            if (Double.IsNaN(km_sem))
            {
                return Double.NaN;
            }


            double t_cutoff = Calc.T_Cutoff(n, ConfCoef);
            if (Double.IsNaN(t_cutoff))
            {
                return Double.NaN;
            }

            student_ucl = km_mean + t_cutoff * km_sem;

            return student_ucl;
        }





        //z-Cutoff Upper Confidence Level
        static public double calc_Kaplan_Meier_Z_UCL(int n, double ConfCoef, double[] data, double[] detects)
        {
            // Limit mean + z × SEM, with z taken from the normal quantile at 1 - ConfCoef.
            double student_ucl = 0.0;

            if (ConfCoef <= 0 || ConfCoef >= 1)
            {
                return Double.NaN;
            }

            if (n < 2)
            {
                return Double.NaN;
            }

            double km_mean = calc_Kaplan_Meier_Mean(n, data, detects);
            if (Double.IsNaN(km_mean))
            {
                return Double.NaN;
            }

            double km_sem = calc_Kaplan_Meier_SEM(n, data, detects);
            if (Double.IsNaN(km_sem))
            {
                return Double.NaN;
            }


            double z_cutoff = Calc.Normal_Quantile(1.0 - ConfCoef);

            student_ucl = km_mean + z_cutoff * km_sem;

            return student_ucl;
        }



        /// <summary>
        /// Percentile bootstrap: resamples (value, flag) pairs with replacement, takes the KM mean
        /// of each accepted resample, sorts the nboot means and returns the one at the ConfCoef
        /// position. Needs nboot ≥ 100, ConfCoef inside (0, 1), at least 5 distinct (value, flag)
        /// combinations as counted by Calc and at least 4 distinct values.
        /// </summary>
        static public double calc_Kaplan_Meier_Percentile_UCL(int n, int nboot, double ConfCoef, double[] data, double[] detects)
        {
            int i, j, k;
            int l = 0;
            double km_mean;
            double[] tempdata = new double[n];
            double[] tempdetects = new double[n];
            double[] fromdata = new double[nboot];
            System.Random r = Utility.Rand();

            if (nboot < 100)
            {
                return Double.NaN;
            }

            if (ConfCoef <= 0 || ConfCoef >= 1)
            {
                return Double.NaN;
            }

            if (Calc.Distinct_Count(n, data, detects) < 5)
            {
                return Double.NaN;
            }


            if (Calc.Distinct_Count(n, data) < 4)
            {
                return Double.NaN;
            }

            km_mean = calc_Kaplan_Meier_Mean(n, data, detects);
            if (Double.IsNaN(km_mean))
            {
                return Double.NaN;
            }


            // A resample rejected by Test.is_Difference does not advance l, so the loop runs until
            // nboot resamples have been accepted.
            do
            {
                fromdata[l] = 0;
                for (i = 0; i < n; i++)
                {
                    // Random.Next(0, n) excludes n, so j stays in 0..n-1; value and flag are
                    // copied from the same index.
                    j = r.Next(0, n);
                    tempdata[i] = data[j];
                    tempdetects[i] = detects[j];
                }

                if (Test.is_Difference(n, tempdata))
                {
                    fromdata[l] = calc_Kaplan_Meier_Mean(n, tempdata, tempdetects);
                    l++;
                }

            } while (l < nboot);

            Sort.bobsort(fromdata, 0, nboot - 1);
            // The cast truncates: nboot 1000 and ConfCoef 0.95 give k = 949, the 950th smallest
            // mean.
            k = (int)(nboot * ConfCoef - 1);
            return fromdata[k];
        }




        /// <summary>
        /// Standard error as Sigma/sqrt(n): Sigma 2 and n 4 give 1.
        /// </summary>
        static public double Generic_SEM(int n, double Sigma)
        {
            return Sigma / System.Math.Sqrt(Convert.ToDouble(n));
        }






        /*
        //The Upper Confidence Level (UCL) based upon Student's t-statistic is: 
        // UCL = Mean + t*(Standard Deviation/SquareRoot(Sample Size))
        */
        static public double calc_Kaplan_Meier_Student_T_UCL(int n, double ConfCoef, double km_mean, double km_stdv)
        {
            // Example: t 2, standard deviation 3 and n 9 add 2 × 3/3 = 2 to the mean.
            double student_ucl = 0.0;
            double t_alpha = 0.0;

            if (n < 2)
            {
                return Double.NaN;
            }

            t_alpha = Calc.T_Cutoff(n, ConfCoef);
            if (Double.IsNaN(t_alpha))
            {
                return Double.NaN;
            }

            student_ucl = km_mean + t_alpha * (km_stdv / System.Math.Sqrt((double)n));
            return student_ucl;
        }


        /// <summary>
        /// sqrt(variance/n) is the standard deviation over sqrt(n); Calc.ModCon_Value, given the z
        /// cutoff, the data and the standard deviation, supplies the multiplier placed on it.
        /// </summary>
        static public double calc_Kaplan_Meier_Adjusted_CLT_UCL(int n, double ConfCoef, double km_mean, double km_stdv, double[] data)
        {
            double km_clt_ucl = 0.0;
            double xa_star = 0.0;
            double modcon_value = 0.0;
            double variance = 0.0;

            xa_star = Calc.Z_Cutoff(ConfCoef);
            if (Double.IsNaN(xa_star))
            {
                return Double.NaN;
            }

            variance = km_stdv * km_stdv;
            modcon_value = Calc.ModCon_Value(n, km_stdv, xa_star, data);
            km_clt_ucl = km_mean + modcon_value * System.Math.Sqrt(variance / n);
            return km_clt_ucl;
        }


        // Kaplan-Meier Hall's Bootstrap

        static public double calc_Kaplan_Meier_Halls_Bootstrap_UCL(int n, int nboot, double ConfCoef, double[] data, double[] detects)
        {
            // Hall's bootstrap: resamples only the values, not the flags, forms a
            // skewness-corrected statistic from each resample's plain moments, and inverts the
            // chosen lower-tail percentile into an upper limit around the KM mean with Sigma as
            // the scale. Needs nboot ≥ 100, ConfCoef inside (0, 1), n ≥ 5 and at least 5 distinct
            // values.
            int j, k;
            int l = 0;

            double km_mean, km_stdv, mustar, stdstar, meanstar, skewstar, bootstrap_modt, bootstrap_stat, V_hat;
            double[] tempdata = new double[n];
            double[] fromdata = new double[nboot];
            System.Random r = Utility.Rand();

            if (nboot < 100)
            {
                return Double.NaN;
            }

            if (ConfCoef <= 0 || ConfCoef >= 1)
            {
                return Double.NaN;
            }

            if (n < 5)
            {
                return Double.NaN;
            }

            if (Calc.Distinct_Count(n, data) < 5)
            {
                return Double.NaN;
            }


            km_mean = calc_Kaplan_Meier_Mean(n, data, detects);
            if (Double.IsNaN(km_mean))
            {
                return Double.NaN;
            }

            // This wrapper returns Kaplan_Meier's Sigma, which serves as the scale of the final
            // limit.
            km_stdv = calc_Kaplan_Meier_Standard_Deviation(n, data, detects);
            if (Double.IsNaN(km_stdv))
            {
                return Double.NaN;
            }

            V_hat = Calc.V_Hat(n, data);
            if (Double.IsNaN(V_hat))
            {
                return Double.NaN;
            }

            // (n-1)(n-2) is computed once for the skewness correction; n ≥ 5 keeps it positive.
            double factor = (double)(n - 1) * (double)(n - 2);
            do
            {
                fromdata[l] = 0.0;
                //resampled with replacement

                for (j = 0; j < n; j++)
                {
                    k = r.Next(0, n);
                    tempdata[j] = data[k];
                }

                if (Test.is_Difference(n, tempdata))
                {
                    double var_numerator = 0.0;
                    for (j = 0; j < n; j++)
                    {
                        var_numerator += tempdata[j];
                    }
                    // Resample moments use every value as given; detect flags play no part inside
                    // the loop.
                    mustar = var_numerator / n;

                    stdstar = 0.0;
                    skewstar = 0.0;
                    for (j = 0; j < n; j++)
                    {
                        stdstar += System.Math.Pow(tempdata[j] - mustar, 2);
                        skewstar += System.Math.Pow(tempdata[j] - mustar, 3);
                    }

                    // Standard deviation with n - 1 and skewness adjusted by n/((n-1)(n-2)) and
                    // divided by the cube of that deviation.
                    stdstar = System.Math.Sqrt(stdstar / (n - 1));
                    skewstar = (skewstar * n) / factor;
                    skewstar /= System.Math.Pow(stdstar, 3);

                    // An exact tie with the KM mean gives 1e-8 in place of 0.
                    if (mustar != km_mean)
                    {
                        bootstrap_stat = (mustar - km_mean) / stdstar;
                    }
                    else
                    {
                        bootstrap_stat = 0.00000001;
                    }
                    // Hall's transform t + γt²/3 + γ²t³/27 + γ/(6n), where γ is the resample
                    // skewness.
                    fromdata[l] = bootstrap_stat
                                   + skewstar
                                   * bootstrap_stat * bootstrap_stat
                                   / 3
                                   + skewstar * skewstar
                                   * bootstrap_stat
                                   * bootstrap_stat
                                   * bootstrap_stat
                                   / 27
                                   + skewstar / (6 * n);
                    l++;
                }
            } while (l < nboot);


            Sort.bobsort(fromdata, 0, nboot - 1);

            // Lower-tail index: nboot 1000 and ConfCoef 0.95 give (int)(50 - 1) = 49, the 50th
            // smallest value.
            k = (int)(nboot * (1.0 - ConfCoef) - 1);

            bootstrap_modt = fromdata[k];
            // A zero V_hat would divide by zero in the inversion, so the method returns 0.0 there.
            if (V_hat == 0)
            {
                return 0.0;
            }
            // Inverts the transform with a cube root; the else branch takes the real cube root of
            // a negative argument as minus the root of its absolute value.
            bootstrap_stat = 1.0 + V_hat * (bootstrap_modt - V_hat / (6 * n));
            if (bootstrap_stat > 0)
            {
                meanstar = 3.0 * (System.Math.Pow(bootstrap_stat, (1.0 / 3.0)) - 1.0) / V_hat;
            }
            else
            {
                meanstar = 3.0 * (-1.0 * System.Math.Pow(System.Math.Abs(bootstrap_stat), (1.0 / 3.0)) - 1.0) / V_hat;
            }

            // The limit subtracts the inverted statistic, a negative lower-tail value raising it
            // above the mean.
            return km_mean - meanstar * km_stdv;
        }





        // Kaplan-Meier BCA Bootstrap

        static public double calc_Kaplan_Meier_BCA_UCL(int n, int nboot, double ConfCoef, double[] data, double[] detects)
        {
            // BCA bootstrap: a leave-one-out (jackknife) pass gives an acceleration term, a
            // resampling pass gives the bootstrap means and a bias term, and both shift the
            // percentile that is returned. Needs nboot ≥ 100, ConfCoef inside (0, 1), n ≥ 5, at
            // least 5 distinct (value, flag) combinations and at least 4 distinct values.
            int i, j, k, l, m;
            int nbootlessmean = 0;

            double km_mean;
            double medbias;
            double sumcube, sumsquare;
            double parameter, value, w;
            double[] fromdata = new double[nboot];
            System.Random r = Utility.Rand();

            if (nboot < 100)
            {
                return Double.NaN;
            }

            if (ConfCoef <= 0 || ConfCoef >= 1)
            {
                return Double.NaN;
            }

            if (n < 5)
            {
                return Double.NaN;
            }

            if (Calc.Distinct_Count(n, data, detects) < 5)
            {
                return Double.NaN;
            }

            // tempx holds n - 1 values for the jackknife; tempdetects has n slots and is shared
            // with the bootstrap pass, only its first n - 1 used in the jackknife.
            double[] tempx = new double[n - 1];
            double[] tempdata = new double[n];
            double[] tempdetects = new double[n];
            double[] xmean = new double[n];
            if (Calc.Distinct_Count(n, data) < 4)
            {
                return Double.NaN;
            }

            km_mean = calc_Kaplan_Meier_Mean(n, data, detects);
            if (Double.IsNaN(km_mean))
            {
                return Double.NaN;
            }


            parameter = 0;
            // Jackknife: the KM mean with observation l left out, plus their running total for the
            // average.
            for (l = 0; l < n; l++)
            {
                j = 0;
                for (i = 0; i < n; i++)
                {
                    if (i != l)
                    {
                        tempx[j] = data[i];
                        tempdetects[j] = detects[i];
                        j++;
                    }
                }
                xmean[l] = calc_Kaplan_Meier_Mean(n - 1, tempx, tempdetects);
                parameter += xmean[l];
            }
            value = parameter / n;


            // Acceleration Σw³ / (6(Σw²)^1.5), with w the gap between the jackknife average and
            // each leave-one-out mean.
            sumcube = 0;
            sumsquare = 0;
            for (l = 0; l < n; l++)
            {
                w = value - xmean[l];
                sumcube += System.Math.Pow(w, 3);
                sumsquare += System.Math.Pow(w, 2);
            }
            sumsquare = 6 * System.Math.Pow(sumsquare, 1.5);
            medbias = sumcube / sumsquare;

            l = 0;
            do
            {
                fromdata[l] = 0.0;
                parameter = 0.0;
                //resampled with replacement

                for (j = 0; j < n; j++)
                {
                    k = r.Next(0, n);
                    tempdata[j] = data[k];
                    tempdetects[j] = detects[k];
                }

                if (Test.is_Difference(n, tempdata))
                {
                    value = calc_Kaplan_Meier_Mean(n, tempdata, tempdetects);
                    fromdata[l] = value;
                    // Counts resamples whose KM mean exceeds the full-data KM mean.
                    if (km_mean < value)
                    {
                        nbootlessmean += 1;
                    }
                    l++;
                }
            } while (l < nboot);

            // Bias term: the normal quantile at one minus that share; 500 of 1000 above gives the
            // quantile at 0.5, i.e. 0.
            double critval = Calc.Normal_Quantile(1.0 - nbootlessmean / ((double)nboot));
            double conf = Calc.Normal_Quantile(1.0 - ConfCoef);
            double added = critval + conf;
            // With bias 0 and acceleration 0 powval reduces to conf, so alphaval becomes
            // Normal_CDF(conf).
            double powval = critval + added / (1.0 - medbias * added);
            // Normal_CDF is only called at non-negative arguments; a negative powval uses 1 -
            // Φ(-x).
            double alphaval = powval >= 0 ? Calc.Normal_CDF(powval) : 1 - Calc.Normal_CDF(-powval);

            Sort.bobsort(fromdata, 0, nboot - 1);

            // Truncated index of the adjusted percentile; a negative index returns NaN.
            m = (int)(nboot * alphaval - 1);

            if (m < 0)
            {
                return Double.NaN;
            }
            return fromdata[m];
        }




        // Kaplan-Meier Jackknife
        static public double calc_Kaplan_Meier_Jackknife_UCL(int n, double ConfCoef, double[] data, double[] detects)
        {

            // Jackknife limit: builds n pseudo-values from leave-one-out KM means, then returns
            // their average plus t × their standard error. Needs ConfCoef inside (0, 1), n ≥ 5 and
            // at least 4 distinct values.
            if (ConfCoef <= 0 || ConfCoef >= 1)
            {
                return Double.NaN;
            }

            if (n < 5)
            {
                return Double.NaN;
            }

            if (Calc.Distinct_Count(n, data) < 4)
            {
                return Double.NaN;
            }

            int i, j, k;
            double mean, mean2, sd;
            double[] est = new double[n];
            double[] tempdata = new double[n - 1];
            double[] tempdetects = new double[n - 1];

            double student_t = Calc.T_Cutoff(n, ConfCoef);
            if (Double.IsNaN(student_t))
            {
                return Double.NaN;
            }

            mean = calc_Kaplan_Meier_Mean(n, data, detects);
            if (Double.IsNaN(mean))
            {
                return Double.NaN;
            }

            // Pseudo-value n·mean - (n-1)·mean without k: n 5, mean 2.6 and leave-one-out mean 2.5
            // give 13 - 10 = 3.0.
            for (k = 0; k < n; k++)
            {
                j = 0;
                for (i = 0; i < n; i++)
                {
                    if (i != k)
                    {
                        tempdata[j] = data[i];
                        tempdetects[j] = detects[i];
                        j++;
                    }
                }
                mean2 = calc_Kaplan_Meier_Mean(n - 1, tempdata, tempdetects);
                est[k] = n * mean - (n - 1) * mean2;
            }

            double sum = 0;
            for (k = 0; k < n; k++)
            {
                sum = sum + est[k];
            }

            double themean = sum / n;

            sum = 0;
            for (k = 0; k < n; k++)
            {
                sum = sum + System.Math.Pow((est[k] - themean), 2);
            }

            // Standard error of the pseudo-value average, sqrt(Σ(est - avg)² / (n(n-1))).
            sd = System.Math.Sqrt(sum / (n * (n - 1)));

            double ucl = themean + student_t * sd;
            return ucl;
        }




        // Kaplan-Meier Bootstrap-t
        static public double calc_Kaplan_Meier_Bootstrap_T_UCL(int n, int nboot, double ConfCoef, double[] data, double[] detects)
        {
            // Bootstrap-t: studentizes each accepted resample's KM mean by its own KM SEM, takes
            // the lower-tail percentile and subtracts it times the full-data SEM. Needs nboot ≥
            // 100, ConfCoef inside (0, 1), n ≥ 5 and at least 5 distinct (value, flag)
            // combinations.
            int j, k;
            int nbootcount = 0;

            double km_mean, km_stdv;
            double[] tempdata = new double[n],
                tempdetects = new double[n],
                fromdata = new double[nboot];
            System.Random r = Utility.Rand();


            if (nboot < 100)
            {
                return Double.NaN;
            }

            if (ConfCoef <= 0 || ConfCoef >= 1)
            {
                return Double.NaN;
            }

            if (n < 5)
            {
                return Double.NaN;
            }

            if (Calc.Distinct_Count(n, data, detects) < 5)
            {
                return Double.NaN;
            }

            km_mean = calc_Kaplan_Meier_Mean(n, data, detects);
            if (Double.IsNaN(km_mean))
            {
                return Double.NaN;
            }

            // km_stdv holds the KM standard error, not a standard deviation.
            km_stdv = calc_Kaplan_Meier_SEM(n, data, detects);
            if (Double.IsNaN(km_stdv))
            {
                return Double.NaN;
            }


            do
            {
                fromdata[nbootcount] = 0.0;
                //resampled with replacement

                for (j = 0; j < n; j++)
                {
                    // Draws n (value, flag) pairs by index with replacement.
                    for (j = 0; j < n; j++)
                    {
                        k = r.Next(0, n);
                        tempdata[j] = data[k];
                        tempdetects[j] = detects[k];
                    }
                }
                // A resample is accepted only with at least 4 detected values and a pass from
                // Test.is_Difference; rejected ones leave nbootcount unchanged.
                if ((n - NDStat.get_Nondetect_Count(n, tempdetects)) >= 4)
                {
                    if (Test.is_Difference(n, tempdata))
                    {

                        double tmean = calc_Kaplan_Meier_Mean(n, tempdata, tempdetects);
                        double sem = calc_Kaplan_Meier_SEM(n, tempdata, tempdetects);

                        // Studentized statistic (resample mean - full mean) / resample SEM.
                        fromdata[nbootcount] = (tmean - km_mean) / sem;

                        nbootcount++;
                    }
                }
            } while (nbootcount < nboot);

            Sort.bobsort(fromdata, 0, nboot - 1);

            // Lower-tail index: nboot 1000 and ConfCoef 0.95 give 49.
            k = (int)(nboot * (1 - ConfCoef) - 1);
            double bootstrap_modt_stat = fromdata[k];

            double bootstrap_ucl = km_mean - bootstrap_modt_stat * km_stdv;
            return bootstrap_ucl;
        }



        /// <summary>
        /// Standard error as sqrt((n-k)/(n-k-1) × Σ Alpha[i]² × D/(R(R-D))), with D and R taken at
        /// index i + 1. For 1(ND), 2, 3, 4(ND), 5: terms 0.0356, 0.1067, 0 and 0.288 sum to 0.4302,
        /// times 3/2 gives 0.6453, root 0.8033.
        /// </summary>
        static private double calc_SEM(int n, int m, int k, int[] D, int[] Risk_Set, double[] Alpha)
        {
            double var_w = 0.0;

            for (int i = 0; i < m - 1; i++)
            {
                var_w += (Alpha[i] * Alpha[i]) * (Convert.ToDouble(D[i + 1]) / ((Convert.ToDouble(Risk_Set[i + 1]) * (Convert.ToDouble(Risk_Set[i + 1]) - Convert.ToDouble(D[i + 1])))));
            }
            return (System.Math.Sqrt((Convert.ToDouble(n - k) / Convert.ToDouble(n - k - 1)) * var_w));
        }


        /// <summary>
        /// Returns the KM mean and passes out Sigma and each intermediate array. On early returns,
        /// and in the all-detected branch that returns the plain mean, the arrays stay null and
        /// Sigma stays NaN.
        /// </summary>
        static public double calc_EPA_Kaplan_Meier_Mean(int n, double[] data, double[] detects, out double Sigma, out int[] Risk_Set, out int[] Detected, out double[] KM_CDF, out double[] Xm, out double[] Fkm, out double[] Alpha)
        {
            double[] sorted_data = new double[n];
            double[] sorted_detects = new double[n];
            Sigma = Double.NaN;

            Risk_Set = null;
            Detected = null;
            KM_CDF = null;
            Xm = null;
            Fkm = null;
            Alpha = null;

            if (n < 2)
            {
                return Double.NaN;
            }

            for (int i = 0; i < n; i++)
            {
                if (Double.IsNaN(data[i]))
                {
                    return Double.NaN;
                }
                sorted_data[i] = data[i];

                if (Double.IsNaN(detects[i]))
                {
                    return Double.NaN;
                }
                sorted_detects[i] = detects[i];
            }

            if (NDStat.get_Number_of_Censored(n, detects) == n)
            {
                return Double.NaN;
            }

            if (NDStat.get_Nondetect_Count(n, detects) == 0)
            {
                return GStat.calc_Mean(n, data);
            }

            Sort.dualsort(0, n - 1, sorted_data, sorted_detects);
            int m = Calc.Distinct_Count(n, data);
            Risk_Set = derive_Risk_Set(n, m, sorted_data, sorted_detects);
            Detected = derive_Detected(n, m, sorted_data, sorted_detects);
            KM_CDF = derive_KM_CDF(m, Risk_Set, Detected);
            Xm = derive_Xm(n, m, sorted_data, sorted_detects);
            Fkm = derive_Fkm(n, m, KM_CDF);
            Alpha = derive_Alpha(m, Xm, KM_CDF);
            double mu = calc_Mu(m, Xm, KM_CDF);
            Sigma = calc_Sigma(m, mu, Xm, KM_CDF);
            return mu;
        }


        /// <summary>
        /// Returns the distinct sorted values Xm used by the KM estimate, or null on invalid input.
        /// With no nondetects it returns the caller's own data array, the same reference and not a
        /// copy.
        /// </summary>
        static public double[] calc_EPA_Kaplan_Meier_Dataset(int n, double[] data, double[] detects)
        {
            int[] Risk_Set = null;
            int[] Detected = null;
            double[] sorted_data = new double[n];
            double[] sorted_detects = new double[n];
            double[] KM_CDF = null;
            double[] Xm = null;
            double[] Fkm = null,
                      Alpha = null;

            if (n < 2)
            {
                return null;
            }

            for (int i = 0; i < n; i++)
            {
                if (Double.IsNaN(data[i]))
                {
                    return null;
                }
                sorted_data[i] = data[i];

                if (Double.IsNaN(detects[i]))
                {
                    return null;
                }
                sorted_detects[i] = detects[i];
            }

            if (NDStat.get_Number_of_Censored(n, detects) == n)
            {
                return null;
            }

            if (NDStat.get_Nondetect_Count(n, detects) == 0)
            {
                return data;
            }


            Sort.dualsort(0, n - 1, sorted_data, sorted_detects);
            int m = Calc.Distinct_Count(n, data);
            Risk_Set = derive_Risk_Set(n, m, sorted_data, sorted_detects);
            Detected = derive_Detected(n, m, sorted_data, sorted_detects);
            KM_CDF = derive_KM_CDF(m, Risk_Set, Detected);
            Xm = derive_Xm(n, m, sorted_data, sorted_detects);
            Fkm = derive_Fkm(n, m, KM_CDF);
            Alpha = derive_Alpha(m, Xm, KM_CDF);
            double mu = calc_Mu(m, Xm, KM_CDF);
            double sigma = calc_Sigma(m, mu, Xm, KM_CDF);
            return Xm;

        }

        /// <summary>
        /// Mean as Σ Xm[i] × CDF jump at i, with the whole CDF[0] mass at the lowest value:
        /// 1×0.2667 + 2×0.2667 + 3×0.2667 + 4×0 + 5×0.2 = 2.6.
        /// </summary>
        static private double calc_Mu(int m, double[] Xm, double[] CDF)
        {
            double data = Xm[0] * CDF[0];
            for (int i = 1; i < m; i++)
            {
                data += Xm[i] * (CDF[i] - CDF[i - 1]);
            }
            return data;
        }

        /// <summary>
        /// Square root of Σ (Xm - Mu)² × CDF jump, the same weights as calc_Mu and no n - 1 factor;
        /// the example gives 1.9733 and root 1.4048.
        /// </summary>
        static private double calc_Sigma(int m, double Mu, double[] Xm, double[] CDF)
        {
            double data = System.Math.Pow(Xm[0] - Mu, 2) * CDF[0];
            for (int i = 1; i < m; i++)
            {
                data += System.Math.Pow(Xm[i] - Mu, 2) * (CDF[i] - CDF[i - 1]);
            }
            return System.Math.Sqrt(data);
        }

        /// <summary>
        /// Copies the KM CDF except its last entry, set to (n - 0.375)/(n + 0.25): n 5 gives
        /// 4.625/5.25 ≈ 0.881.
        /// </summary>
        static private double[] derive_Fkm(int n, int m, double[] KM_CDF)
        {
            double[] Fkm = new double[m];
            for (int i = 0; i < m - 1; i++)
            {
                Fkm[i] = KM_CDF[i];
            }
            Fkm[m - 1] = (n - .375) / (n + .25);
            return Fkm;
        }


        /// <summary>
        /// Alpha[i] is the running area under the KM CDF from Xi[0] up to Xi[i+1], each gap times
        /// the CDF at its left end; the last entry is 0. Example: 0.2667, 0.8, 1.6, 2.4, 0.
        /// </summary>
        static private double[] derive_Alpha(int m, double[] Xi, double[] CDF)
        {
            double[] Alpha = new double[m];
            for (int i = 0; i < m - 1; i++)
            {
                double sum = 0;
                for (int j = 0; j <= i; j++)
                {
                    sum += (Xi[j + 1] - Xi[j]) * CDF[j];
                }
                Alpha[i] = sum;
            }
            Alpha[m - 1] = 0;
            return Alpha;
        }

        /// <summary>
        /// Keeps the first of each run of equal sorted values, so Xm lists the distinct values in
        /// sorted order; m must equal the number of runs or indexing runs past the array.
        /// </summary>
        static private double[] derive_Xm(int n, int m, double[] sorted_data, double[] sorted_detects)
        {

            int jndex = 0;
            double[] Xm = new double[m];

            for (int i = 0; i < n; i++)
            {
                if (i == 0)
                {
                    Xm[jndex] = sorted_data[i];
                }
                else
                {
                    if (sorted_data[i - 1] != sorted_data[i])
                    {
                        jndex++;
                        Xm[jndex] = sorted_data[i];
                    }
                }
            }
            return Xm;

        }

        /// <summary>
        /// First pass packs the detected values (flag 1) to the front of Detected in sorted order;
        /// second pass keeps each entry that differs from the one before it, and the kept entries
        /// are copied into an array of exactly that length.
        /// </summary>
        static private double[] derive_Distinct_Detect_Set(int n, double[] sorted_data, double[] sorted_detects)
        {

            int jndex = 0;
            double[] Detected = new double[n];
            double[] Xm = new double[n];
            for (int i = 0; i < n; i++)
            {
                if (sorted_detects[i] == 1)
                {
                    Detected[jndex] = sorted_data[i];
                    jndex++;
                }
            }

            jndex = 1;
            Xm[0] = Detected[0];
            for (int i = 1; i < n; i++)
            {
                if (Detected[i - 1] != Detected[i])
                {
                    Xm[jndex] = Detected[i];
                    jndex++;
                }
            }

            double[] data = new double[jndex];
            for (int i = 0; i < jndex; i++)
            {
                data[i] = Xm[i];
            }
            return data;
        }

        /// <summary>
        /// KM_CDF[i] is the product of (1 - D/R) over the distinct values above i, and the top
        /// value gets 1. With R = 1..5 and D = 0,1,1,0,1: 0.2667, 0.5333, 0.8, 0.8, 1.
        /// </summary>
        static private double[] derive_KM_CDF(int m, int[] Risk_Set, int[] Detected)
        {

            double[] KM_CDF = new double[m];
            for (int i = 0; i < m - 1; i++)
            {
                KM_CDF[i] = 1 - (double)Detected[i + 1] / (double)Risk_Set[i + 1];
                for (int j = i + 2; j < m; j++)
                {
                    KM_CDF[i] *= (1 - (double)Detected[j] / (double)Risk_Set[j]);
                }
            }
            KM_CDF[m - 1] = 1;
            return KM_CDF;
        }

        /// <summary>
        /// Counts detects per distinct value; only a flag equal to 1 counts. For 1(ND), 2, 3,
        /// 4(ND), 5 this gives 0, 1, 1, 0, 1.
        /// </summary>
        static private int[] derive_Detected(int n, int m, double[] sorted_data, double[] sorted_detects)
        {

            int jndex = 0;
            int[] Detected = new int[m];
            for (int i = 0; i < m; i++)
            {
                Detected[i] = 0;
            }

            for (int i = 0; i < n; i++)
            {
                if (i == 0)
                {
                    if (sorted_detects[0] == 1)
                    {
                        Detected[0] = 1;
                    }
                }
                else
                {
                    if (sorted_data[i - 1] == sorted_data[i])
                    {
                        if (sorted_detects[i] == 1)
                        {
                            Detected[jndex] += 1;
                        }
                    }
                    else
                    {
                        jndex++;
                        if (sorted_detects[i] == 1)
                        {
                            Detected[jndex] += 1;
                        }
                    }
                }
            }
            return Detected;
        }

        /// <summary>
        /// Risk_Set[j] is the number of sorted values up to and including the last copy of distinct
        /// value j: 1, 1, 2 gives 2, 3, while five distinct values give 1..5.
        /// </summary>
        static private int[] derive_Risk_Set(int n, int m, double[] sorted_data, double[] sorted_detects)
        {
            int jndex = 0;
            int[] Risk_Set = new int[m];
            Risk_Set[jndex] = 1;
            for (int i = 1; i < n; i++)
            {
                if (sorted_data[i - 1] == sorted_data[i])
                {
                    Risk_Set[jndex] = i + 1;
                }
                else
                {
                    jndex++;
                    Risk_Set[jndex] = i + 1;
                }
            }
            return Risk_Set;
        }













        static public double my_Kaplan_Meier_Mean(int n, double[] raw_data, double[] detects)
        {
            return Double.NaN;
        }



        static public double my_Kaplan_Meier_SEM(int n, double[] raw_data, double[] detects)
        {
            return Double.NaN;
        }


        static public double my_Kaplan_Meier_Variance(int n, double[] data, double[] detects)
        {
            return Double.NaN;
        }



        static public double my_Kaplan_Meier_Standard_Deviation(int n, double[] data, double[] detects)
        {
            return Double.NaN;
        }


        static public double my_KM_Chebyshev_UPL(int n, double ConfCoef, double[] data, double[] detects)
        {
            return Double.NaN;
        }




        /// <summary>
        /// Gamma shape as mean²/variance, with the variance being Sigma squared: 2.6²/1.9733 ≈
        /// 3.426 for the running example.
        /// </summary>
        static public double calc_KM_Gamma_K_Hat(int n, double[] data, double[] detects)
        {
            double km_mean = calc_Kaplan_Meier_Mean(n, data, detects);
            double km_var = calc_Kaplan_Meier_Variance(n, data, detects);
            double khat = (km_mean * km_mean) / km_var;
            return khat;
        }



        /// <summary>
        /// Degrees of freedom 2nk: 2 × 5 × 3.426 ≈ 34.26 for the example.
        /// </summary>
        static public double calc_KM_Gamma_Nu_Hat(int n, double[] data, double[] detects)
        {
            double km_mean = calc_Kaplan_Meier_Mean(n, data, detects);
            double km_var = calc_Kaplan_Meier_Variance(n, data, detects);
            double khat = (km_mean * km_mean) / km_var;
            double nuhat = 2 * n * khat;
            return nuhat;
        }


        /// <summary>
        /// Scale as mean/k, which equals variance/mean: 2.6/3.426 ≈ 0.759.
        /// </summary>
        static public double calc_KM_Gamma_Theta_Hat(int n, double[] data, double[] detects)
        {
            double km_mean = calc_Kaplan_Meier_Mean(n, data, detects);
            double khat = calc_KM_Gamma_K_Hat(n, data, detects);
            double thetahat = km_mean / khat;
            return thetahat;
        }
    }
}
