using System;
using ProLib;

namespace ProLib
{
	/// <summary>
	/// Static routines for gamma-distributed samples. Most methods either estimate the shape k and
	/// scale theta directly, or move the data to a cube-root (Wilson-Hilferty) or fourth-root
	/// (Hawkins-Wixley) scale, compute a normal-theory limit there, and raise the result back to
	/// the original scale.
	/// </summary>
	public class GAM
	{
        /// <summary>
        /// Calculates the MLE of the censored gamma mean.
        /// </summary>
        /// <param name="n">The number of non-missing observations.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The estimated mean (a numeric scalar, or a non-negative double value).</returns>
        public static double calc_Censored_Gamma_Estimated_Mean(int n, double[] data, double[] detects)
        {
            // The mean comes from the ROS-filled array, in which non-detects have already been
            // replaced by estimated values. The non-detects are not handled here.
            double[] gEstGamma = Transform.get_ROS_Gamma_Estimated_Array(n, data, detects);
            // A null array from the ROS step means no filled-in sample could be built. NaN is
            // passed on so callers can tell this apart from a real mean.
            if (gEstGamma == null)
            {
               return double.NaN;
            }
            return GStat.calc_Mean(n, gEstGamma);
        }

        /// <summary>
        /// Calculates the MLE of the censored gamma standard_deviation.
        /// </summary>
        /// <param name="n">The number of non-missing observations.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The estimated standard_deviation (a numeric scalar, or a non-negative double value).</returns>
        public static double calc_Censored_Gamma_Estimated_Stdv(int n, double[] data, double[] detects)
        {
            // The same ROS fill as the mean estimate, so the mean and standard deviation come from
            // the same completed sample.
            double[] gEstGamma = Transform.get_ROS_Gamma_Estimated_Array(n, data, detects);
            if (gEstGamma == null)
            {
               return double.NaN;
            }
            return GStat.calc_Standard_Deviation(n, gEstGamma);
        }

        /// <summary>
        /// get_Crit_Beta - Calculates solutions to quantitative approximation to the incomplete beta function. 
        /// </summary>
        /// <param name="n">Sample size.</param>
        /// <param name="ConfCoef">Confidence coefficient (Needs to be in {0.9, 0.95, 0.975, 0.99}).</param>
        /// <returns>The quantitative approximation to the incomplete beta function.</returns>
        public static double calc_Crit_Beta(int n, double ConfCoef)
        {
            // The piecewise tables below start at n = 5, so smaller samples have no critical
            // value.
            if (n < 5)
            {
                return double.NaN;
            }

            // Exact double comparison. Only the literals 0.9, 0.95, 0.975 and 0.99 select a
            // branch; any other confidence value gives NaN.
            if (ConfCoef == 0.9)
            {
                // For large n each level uses level minus c/n. Example at 0.95 with n = 50: 0.05 -
                // 0.24/50 = 0.0452.
                if (n > 40)
                {
                    return .1 - .264 / n;
                }
                else if (n >= 20)
                {
                    // Between the table anchors the value is linear in n. Example at 0.9 with n =
                    // 15: 0.0724 + 5*0.00142 = 0.0795.
                    return .0866 + (n - 20) * 3.4E-4;
                }
                else if (n >= 10)
                {
                    return .0724 + (n - 10) * .00142;
                }
                else
                {
                    return .0432 + (n - 5) * .00584;
                }
            }
            else if (ConfCoef == .95)
            {
                if (n > 40)
                {
                    return .05 - .24 / n;
                }
                else if (n >= 20)
                {
                    return .038 + (n - 20) * .0003;
                }
                else if (n >= 10)
                {
                    return .0267 + (n - 10) * .00113;
                }
                else
                {
                    return .0086 + (n - 5) * .00362;
                }
            }
            else if (ConfCoef == .975)
            {
                if (n > 40)
                {
                    return .025 - .188 / n;
                }
                else if (n >= 20)
                {
                    return .0159 + (n - 20) * .00017;
                }
                else if (n >= 10)
                {
                    return .0086 + (n - 10) * .00071;
                }
                else
                {
                    return .001 + (n - 5) * .00152;
                }
            }
            else if (ConfCoef != .99)
            {
                return double.NaN;
            }
            else if (n > 40)
            {
                return .01 - .12 / n;
            }
            else if (n >= 20)
            {
                return .0046 + (n - 20) * .00012;
            }
            else if (n >= 10)
            {
                return 1.5E-3 + (n - 10) * 3.1E-4;
            }
            else
            {
                // Like every other branch, this one runs into the next anchor (0.0015 at n = 10).
                return .000001 + (n - 5) * .0003;
            }
        }
        /// <summary>
        /// Calculates a transformed gamma observation.
        /// </summary>
        /// <param name="n">sample size</param>
        /// <param name="ahat">alpha hat - a shape parameter in the Gamma distribution.</param>
        /// <param name="bhat">beta hat - the estimate of the beta distribution from data.</param>
        /// <param name="ordered_data">ordered observations.</param>
        /// <returns> Returns an estimated gamma array.</returns>
        public static double[] get_Z_Array(int n, double ahat, double bhat, double[] ordered_data)
        {
            int i;
            double[] z;

            // The result has length n. The input must be sorted ascending so that z is
            // non-decreasing, which is the order the A-squared sum assumes.
            z = new double[n];
            for (i = 0; i < n; i++)
            {
                // Each value is the fitted gamma CDF at x/bhat, the regularized lower incomplete
                // gamma P(ahat, x/bhat). Every entry lies in [0, 1].
                z[i] = GAM.calc_Incomplete_Gamma_P(ahat, ordered_data[i] / bhat);
            }

            return z;
        }
        /// <summary>
        /// Asquared = A^2  <br/>
        /// Using tau as an argument (see get_Z_Array)
        /// </summary>
        /// <param name="n">The sample size. <br/></param>
        /// <param name="z">(Asquared) The value of the chosen test statistic (AD, KS, CvM etc) for that fit. is the parameter estimation procedure (e.g., MLE, LS, CvM, ADMLE). See pages 63 and 97 in Huber-Carol, et al., for the formulas of the various statistics, as well as Greene (1987) that calculates Sherman's statistic. </param>
        /// <returns></returns>
        public static double calc_A_Sqr(int n, double[] z)
        {
            int i;
            double a;
            double Asq;

            a = 0.0;
            // The index is 1-based to match the Anderson-Darling weights. Term i weighs log z by
            // (2i-1) and log(1-z) by (2n+1-2i). With n = 3, i = 1 gives weights 1 and 5.
            for (i = 1; i <= n; i++)
            {
                double zt1 = (2 * i - 1) * System.Math.Log(z[i - 1]);
                double zt2 = (2 * n + 1 - 2 * i) * System.Math.Log(1 - z[i - 1]);
                a += zt1 + zt2;
            }

            // A z of exactly 0 or 1 sends a log to minus infinity. The sum is clamped to a large
            // finite negative value so Asq stays a finite, very large number instead of infinity.
            if (double.IsNegativeInfinity(a)) a = -1.0e31;

            // Asq = -n - (1/n)*sum. Larger values mean a worse fit.
            Asq = -n - 1.0 / n * a;

            return Asq;
        }

        /// <summary>
        /// Calculates the MLE k-hat for a gamma distribution.
        /// </summary>
        /// <param name="n">sample size</param>
        /// <param name="data">The data set.</param>
        /// <returns> Returns the k_hat.</returns>
        public static double calc_K_Hat(int n, double[] data)
        {
            int i;
            double mean,m;
            double datasum = 0.0;
            double sum_log_data = 0.0;
            // The copy is filled but never read after the loop. Only datasum and sum_log_data feed
            // the result.
            double[] datacopy = new double[n];


            if (n < 1) return double.NaN;

            if (data == null) return double.NaN;

            //copy loop
            for (i = 0; i < n; i++)
            {

                // Any NaN or non-positive value aborts the whole estimate. Log needs x > 0, and
                // the shape estimate is defined only for positive data.
                if (double.IsNaN(data[i])) return double.NaN;
                if  (data[i] <= 0) return double.NaN;

                datacopy[i] = data[i];
                datasum += data[i];
                sum_log_data += System.Math.Log(data[i]);

            }

            mean   = datasum/n;
            // m = log(arithmetic mean) - mean(log x). It is at least 0 by Jensen's inequality and
            // is 0 only when every value is equal.
            m  = System.Math.Log(mean) - sum_log_data/n;

            // If all values are identical, m is 0. The shape estimate would be infinite, so NaN is
            // returned instead.
            if (m  == 0) return double.NaN;


            return(calc_A_Hat(m));

        }

        /// <summary>
        /// Iteravly computes Ahat = First estimate of a parameter (alpha) that controls the shape of the gamma distribution.
        /// </summary>
        /// <param name="m"></param>
        /// <returns>Ahat</returns>
        public static double calc_A_Hat(double m)
        {
             double new1;
             double old;
             double g2;
             double dg2;
             int count = 0;

             if (m == 0) return double.NaN;

             // The starting guess 0.5/m comes from log k - psi(k) ≈ 1/(2k). Example: m = 0.1 gives
             // a start of 5.
             new1 = 0.5 / m;

             do
             {
                 count++;
                 old = new1;
                 // This is Newton's method on g(k) = log k - psi(k) - m, with derivative 1/k -
                 // psi'(k).
                 g2 = System.Math.Log(old) - Calc.Psi(old) - m;
                 dg2 = 1.0 / old - Calc.Psi_Prime(old);
                 new1 = old - (g2 / dg2);
             }
              while(Math.Abs(new1-old) > 0.0000001 && count < 1000);

             return(new1);
        }


        /// <summary>
        /// Calculates the MLE r-star for a gamma distribution to reduce bias in k_hat.
        /// </summary>
        /// <param name="n">sample size</param>
        /// <param name="data">The data set.</param>
        /// <returns> Returns the k_star.</returns>
        public static double calc_K_Star(int n, double[] data)
        {
            double k_hat = 0.0;

            // The correction uses (n-3)/n, so n must be at least 4 to give a positive weight.
            if (n < 4) return double.NaN;

            k_hat = calc_K_Hat(n, data);

            if (double.IsNaN(k_hat)) return double.NaN; 

            // This is a small-sample bias correction of k. Example: n = 10 and khat = 2 give
            // 2*7/10 + 2/30 ≈ 1.4667.
            return(k_hat * (n-3) / n + 2.0 / (3.0 * n));

        }
        /// <summary>
        /// Calculates the MLE r-star for a gamma distribution to reduce bias in k_hat using the r_hat.
        /// </summary>
        /// <param name="n">sample size</param>
        /// <param name="khat">The estimate of k.</param>
        /// <returns> Returns the k_star.</returns>
        public static double calc_K_Star(int n, double khat)
        {
            if (n < 4) return double.NaN;

            return(khat * (n-3) / n + 2.0 / (3.0 * n));

        }

        /// <summary>
        /// Calculates the bias corrected estimate of Theta
        /// </summary>
        /// <param name="mean">The sample mean (average).</param>
        /// <param name="kstar">The bias corrected estimate of k_star</param>
        /// <returns> Returns the theta_star.</returns>
        public static double calc_Theta_Star(double mean, double kstar)
        {
            // Theta is mean divided by k, because a gamma mean equals k*theta. Example: mean 6 and
            // k* = 1.5 give 4. A k of 0 gives infinity or NaN.
            return(mean/kstar);
        }

        /// <summary>
        /// Calculates the estimate of Theta
        /// </summary>
        /// <param name="mean">The sample mean (average).</param>
        /// <param name="khat">The estimate of k.</param>
        /// <returns>Returns the theta_hat.</returns>
        public static double calc_Theta_Hat(double mean, double khat)
        {
            return(mean/khat);
        }

        /// <summary>
        /// Calculates the estimate of make_Nu-hat
        /// </summary>
        /// <param name="n">sample size</param>
        /// <param name="khat">The estimate of k from data.</param>
        /// <returns>make_Nu-hat</returns>
        public static double calc_NU_Hat(int n, double khat)
        {
            // Nu is 2nk, the degrees of freedom of the chi-square used for the mean limits.
            // Example: n = 10 and k = 1.5 give 30.
            return(2.0 * n * khat);
        }

        /// <summary>
        /// Calculates the estimate of Nu-star (make_Nu-star).
        /// </summary>
        /// <param name="n">sample size</param>
        /// <param name="kstar">The bias corrected estimate of k_star.</param>
        /// <returns>make_Nu-star</returns>
        public static double calc_NU_Star(int n, double kstar)
        {
            return(2.0 * n * kstar);
        }

        /// <summary>
        /// Calculates the method-of-moments estimator of the parameter k in the gamma distribution using Kaplan-Meier.
        /// </summary>
        /// <param name="n">The number of observations.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The method-of-moments estimate of k. A nonnegative number.</returns>
        public static double calc_KM_Gamma_K_Hat(int n, double[] data, double[] detects)
        {
            double kmMean = KM.calc_Kaplan_Meier_Mean(n, data, detects);
            double kmVariance = KM.calc_Kaplan_Meier_Variance(n, data, detects);
            // This is the method-of-moments shape estimate, mean squared over variance, taken from
            // the Kaplan-Meier moments. A variance of 0 gives infinity or NaN.
            double kmKHat = kmMean * kmMean / kmVariance;
            return kmKHat;
        }

        /// <summary>
        /// Calculates the method-of-moments estimator of the parameter k in the gamma distribution using Kaplan-Meier.
        /// </summary>
        /// <param name="n">The number of observations.</param>
        /// <param name="km_mean">The Kaplan-Meier mean.</param>
        /// <param name="km_variance">The Kaplan-Meier variance.</param>
        /// <returns>The method-of-moments estimate of k. A nonnegative number.</returns>
        public static double calc_KM_Gamma_K_Hat(int n, double km_mean, double km_variance)
        {
            double km_k_hat = km_mean * km_mean / km_variance;
            return km_k_hat;
        }

        /// <summary>
        /// Calculates the estimator of the gamma distribution parameter nu based
        /// on the Kaplan-Meier method.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>An estimate of nu: a nonnegative number.</returns>
        public static double calc_KM_Gamma_Nu_Hat(int n, double[] data, double[] detects)
        {

            double Kmmean = KM.calc_Kaplan_Meier_Mean(n, data, detects);
            double Kmvariance = KM.calc_Kaplan_Meier_Variance(n, data, detects);
            double Kmkhat = Kmmean * Kmmean / Kmvariance;
            // Here n is the full sample size, including non-detects.
            double Kmnuhat = 2 * n * Kmkhat;

            return Kmnuhat;
        }

        /// <summary>
        /// Calculates the estimator of the gamma distribution parameter nu based
        /// on the Kaplan-Meier method.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="km_k_hat">The estimate of k based on Kaplan-Meier.</param>
        /// <returns>An estimate of nu: a nonnegative number.</returns>
        public static double calc_KM_Gamma_Nu_Hat(int n, double km_k_hat)
        {
            return 2 * n * km_k_hat;
        }

        /// <summary>
        /// Calculates the estimator of the gamma distribution parameter theta based
        /// on the Kaplan-Meier method.
        /// This function estimates theta given the observations and indication of nondetects, whereas
        /// the function km_gamma_toHat estimates theta given the Kaplan-Meier mean and k hat.  Both
        /// make assumptions that the nondetects fall below the smallest detected value.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>An estimate of theta : a nonnegative number.</returns>
        public static double calc_KM_Gamma_Theta_Hat(int n, double[] data, double[] detects)
        {
            double kmMean = KM.calc_Kaplan_Meier_Mean(n, data, detects);
            double kmKHat = calc_KM_Gamma_K_Hat(n, data, detects);
            double kmTHat = kmMean / kmKHat;

            return kmTHat;
        }

        /// <summary>
        /// Calculates the estimator of the gamma distribution parameter theta based
        /// on the Kaplan-Meier method.
        /// This function estimates theta given the Kaplan-Meier mean and k hat.
        /// The function km_gamma_theta_hat takes as input the observations and the non-detects vectors.  <br/>
        /// Both make assumptions that the nondetects fall below the smallest detected value.
        /// </summary>
        /// <param name="km_mean">The Kaplan-Meier mean.</param>
        /// <param name="km_khat">The estimate of k based on Kaplan-Meier.</param>
        /// <returns>An estimate of theta : a nonnegative number.</returns>
        public static double calc_KM_Gamma_Theta_Hat(double km_mean, double km_khat)
        {
            double km_theta_hat = km_mean / km_khat;

            return km_theta_hat;
        }

        /// <summary>
        /// Performs a final bias correction on the estimator of alpha controlling
        /// the shape of the gamma distribution.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>An the final bias correction.</returns>
        public static double calc_K_Star(int n, double[] data, double[] detects)
        {
            if (n < 4)
            {
                return double.NaN;
            }
            double kmMean = KM.calc_Kaplan_Meier_Mean(n, data, detects);
            double kmVariance = KM.calc_Kaplan_Meier_Variance(n, data, detects);
            double kmKHat = kmMean * kmMean / kmVariance;
            // This applies the same (n-3)/n bias correction as the uncensored k*, but to the
            // Kaplan-Meier moment estimate.
            double kmKStar = kmKHat * (n - 3) / n + 2.0 / (3.0 * n);

            return kmKStar;
        }

        /// <summary>
        /// Performs a final bias correction on the estimator of alpha controlling
        /// the shape of the gamma distribution.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="km_khat">The estimate of alpha based on Kaplan-Meier.</param>
        /// <returns>An the final bias correction.</returns>
        public static double calc_KM_Gamma_K_Star(int n, double km_khat)
        {
            if (n < 4)
            {
                return double.NaN;
            }
            double km_kstar = km_khat * (n - 3) / n + 2.0 / (3.0 * n);
            return km_kstar;
        }

        /// <summary>
        /// Calculates the estimator of the gamma distribution parameter nu based on Kaplan-Meier.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>An estimate of nu: a nonnegative number.</returns>
        public static double calc_KM_Gamma_Nu_Star(int n, double[] data, double[] detects)
        {
            double kmMean = KM.calc_Kaplan_Meier_Mean(n, data, detects);
            double kmVariance = KM.calc_Kaplan_Meier_Variance(n, data, detects);
            double kmKHat = kmMean * kmMean / kmVariance;
            // This returns NaN for n < 4, and the NaN carries through to nu.
            double kmKStar = calc_KM_Gamma_K_Star(n, kmKHat);
            double kmNuStar = 2.0 * n * kmKStar;
            return kmNuStar;
        }

        /// <summary>
        /// Calculates the estimator of the gamma distribution parameter nu based on Kaplan-Meier.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="km_kstar">The bias corrected estimate of k based on Kaplan-Meier.</param>
        /// <returns>An estimate of nu: a nonnegative number.</returns>
        public static double calc_KM_Gamma_Nu_Star(int n, double km_kstar)
        {
            double kmNuStar = 2.0 * n * km_kstar;
            return kmNuStar;
        }

        /// <summary>
        /// Performs a final bias correction on the estimator of the scale parameter
        /// controling the speed of decay in the gamma distribution. This estimate is based on
        /// Kaplan-Meier.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>An the final bias correction.</returns>
        public static double calc_KM_Gamma_Theta_Star(int n, double[] data, double[] detects)
        {

            double kmMean = KM.calc_Kaplan_Meier_Mean(n, data, detects);
            double kmKHat = calc_KM_Gamma_K_Hat(n, data, detects);
            double kmKStar = calc_KM_Gamma_K_Star(n, kmKHat);
            double kmThetaStar = (kmMean / kmKStar);

            return kmThetaStar;
        }

        /// <summary>
        /// Performs a final bias correction on the estimator of the scale parameter
        /// controling the speed of decay in the gamma distribution. This estimate is based on
        /// Kaplan-Meier.
        /// </summary>
        /// <param name="km_mean">The Kaplan-Meier mean.</param>
        /// <param name="km_kstar">The bias corrected estimate of k based on Kaplan-Meier.</param>
        /// <returns>An the final bias correction.</returns>
        public static double calc_KM_Gamma_Theta_Star(double km_mean, double km_kstar)
        {

            double kmThetaStar = (km_mean / km_kstar);

            return kmThetaStar;
        }

        /// <summary>
        /// Calculates the (1-alpha) level adjusted upper confidence limit for the mean of a gamma distribution
        /// using the Kaplan-Meier estimators.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The sample adjusted upper confidence limit for the mean of a gamma distribution based on Kaplan-Meier.</returns>
        public static double calc_KM_Gamma_Adjusted_Gamma_UCL(int n, double ConfCoef, double[] data, double[] detects)
        {
            if (data == null) return double.NaN;

            double KMMean = KM.calc_Kaplan_Meier_Mean(n, data, detects);
            double KMKHat = calc_KM_Gamma_K_Hat(n, data, detects);
            double KMKStar = calc_KM_Gamma_K_Star(n, KMKHat);
            double NUStar = calc_KM_Gamma_Nu_Star(n, data, detects);
            // Calc.Crit_Beta is the shared library routine, not this class's calc_Crit_Beta. The
            // adjusted limit takes the chi-square quantile at 1 - beta rather than at the
            // confidence level.
            double CritBeta = Calc.Crit_Beta(n, ConfCoef);
            double a = Calc.Chi_Quantile(NUStar, 1 - CritBeta);
            // The upper limit is 2n * mean * k* / chi-square quantile. A larger quantile gives a
            // tighter limit.
            double Upper_limit = 2.0 * n * KMMean * KMKStar / a;

            return Upper_limit;
        }

        /// <summary>
        ///  Calculates the approximate (1-alpha) level upper confidence limit for the mean of a gamma distribution
        ///  using the Kaplan-Meier estimators.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The approximate (1-alpha) level upper confidence limit for the mean of a gamma distribution based on Kaplan Meier.</returns>
        public static double calc_KM_Gamma_Approximate_Gamma_UCL(int n, double ConfCoef, double[] data, double[] detects)
        {
            if (data == null) return double.NaN;

            double KMMean = KM.calc_Kaplan_Meier_Mean(n, data, detects);
            double KMKHat = calc_KM_Gamma_K_Hat(n, data, detects);
            double KMKStar = calc_KM_Gamma_K_Star(n, KMKHat);
            double NUStar = calc_KM_Gamma_Nu_Star(n, data, detects);
            // The approximate version uses the confidence coefficient directly as the probability
            // of the quantile.
            double a = Calc.Chi_Quantile(NUStar, ConfCoef);
            double Upper_limit = 2.0 * n * KMMean * KMKStar / a;

            return Upper_limit;
        }
        /// <summary>
        /// calc_Ppchi2 - Calculates the lower percentage point of the chi square distribution with the specified degrees of freedom.
        /// </summary>
        /// <param name="alpha"> Confidence coefficient for an upper bound: provide 1 - conf_level.</param>
        /// <param name="df"> Degrees of freedom for the specified statistic: which needs to be a positive number.</param>
        /// <returns></returns>
        private static double calc_Ppchi2(double alpha, double df)
        {
            // The probability must lie strictly inside (0,1) and df must be positive. Otherwise
            // NaN is returned before any iteration starts.
            if (alpha <= 0.0 || alpha >= 1.0) return double.NaN;


            if (df <= 0.0) return double.NaN;

            double a, x, c, ch, q;
            double[] p = new double[6];
            double[] t = new double[7];

            double eps1 = 0.01;
            double eps2 = 0.0000005; /* eps used to control accuracy: */
            // This is the log of Gamma(df/2). It is computed once and reused by every branch and
            // by each correction step.
            double alrn = Calc.Gamma_Log(df / 2.0);
            double g = df * 0.5;
            c = g - 1.0;

  /***if U has a chi square distribution of n df, then:
       Pr {U < pchi2 (p, n)} = p, where 0 < p < 1 ***/

            if (df < -1.24 * System.Math.Log(alpha))
            {
  /*****  This is Best's approximation taken from Kennedy & Gentle *****/

                ch = System.Math.Pow(alpha * g * System.Math.Exp(alrn + g * 0.6931471805), 1 / g);
                if(ch-eps2 < 0)
                    return ch;

            }
            else if (df <= 0.32)
            {
                ch = 0.4;
                a = System.Math.Log(1.0 - alpha);
                do
                {
                    q = ch;
                    p[1] = 1.0 + ch * (4.67 + ch);
                    p[2] = ch * (6.73 + ch * (6.66 + ch));
                    p[3] = -0.5 + (4.67 + 2.0 * ch) / p[1] - (6.73 + ch * 13.32 + 3.0 * ch) / p[2];
                    ch -= (1.0 - System.Math.Exp(a + alrn + 0.5 * ch + (c) * 0.6931471805)
                        * p[2] / p[1]) / p[3];
                }
                while (System.Math.Abs(q / ch - 1.0) > eps1);
            }
            else
            {
    /**** If df is large, roughly normal, with the mean = df
      and variance = 2 * df.  Thus, chi-squared = df + sqrt(2 * df) * x,
      where x is the standard (abscissa) of the Normal curve with a given
      area "P" to its left.  Details: American Statistician,
      Feb. 73, pages 46 and 47  ****/

                x = Calc.Normal_CDF_Inverse(alpha);
                p[1] = 0.222222 / df;
                ch = df * System.Math.Pow(x * System.Math.Sqrt(p[1]) + 1.0 - p[1], 3);

                // When the cube approximation lands far in the upper tail, it is replaced by a
                // log-based start, which is more accurate there.
                if (ch > 2.2 * df + 6)
                    ch = -2.0 * (System.Math.Log(1.0 - alpha) - c * System.Math.Log(0.5 * ch) + alrn);
            }

            // All branches meet here. A higher-order series correction is repeated until the
            // relative change is below 5e-7, using the incomplete gamma at ch/2.
            do
            {
                q = ch;
                p[1] = 0.5 * ch;
                // The arguments are passed in the order (x, shape, log-gamma), which matches the
                // signature of calc_Incomplete_Gamma.
                p[2] = alpha - calc_Incomplete_Gamma(p[1], g, alrn);
                p[3] = p[2] * System.Math.Exp(g * 0.6931471805 + alrn + p[1] - c * System.Math.Log(ch));
                p[4] = p[3] / ch;
                p[5] = 0.5 * p[3] - p[4] * c;

                t[1] = (210.0 + p[5] *
                   (140.0 + p[5] *
                   (105.0 + p[5] *
                   (84.0 + p[5] *
                   (70.0 + p[5] * 60.0))))) / 420.0;

                t[2] = (420.0 + p[5] *
                   (735.0 + p[5] *
                   (966.0 + p[5] *
                   (1141.0 + 1278.0 * p[5])))) / 2520.0;

                t[3] = (210.0 + p[5] *
                   (462.0 + p[5] *
                   (707.0 + 932.0 * p[5]))) / 2520.0;

                t[4] = (252.0 + p[5] *
                   (672.0 + 1182.0 * p[5]) + c * (294.0 + p[5] *
                   (889.0 + 1740.0 * p[5]))) / 5040.0;

                t[5] = (84.0 + 264.0 * p[5] + c * (175.0 + 606.0 * p[5])) / 2520.0;

                t[6] = (120.0 + c * (346.0 + 127.0 * c)) / 5040.0;

                ch += p[3] * (1.0 + 0.5 * p[3] * t[1] - p[4] * c * (t[1] - p[4] *
                (t[2] - p[4] * (t[3] - p[4] * (t[4] - p[4] *
                    (t[5] - p[4] * t[6]))))));

            }

            while (Math.Abs(q / ch - 1.0) > eps2);

           return(ch);
        }

        /// <summary>
        /// Calculates the (1-alpha) upper confidence limit for the mean of a gamma distribution
        /// using the approximate chi-square method.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <returns>The approximate chi-square value.</returns>
        public static double calc_Approximate_Chi_Square_Value(int n, double ConfCoef, double[] data)
        {
            double kStar = 0.0;
            double nuStar = 0.0;
            double chiSquareStar = 0.0;

            kStar = calc_K_Star(n, data);
            nuStar = calc_NU_Star(n, kStar);
            chiSquareStar = Calc.Chi_Quantile(nuStar, ConfCoef);

            return (chiSquareStar);
        }

        /// <summary>
        /// calc_P_Chi_Square - Calculates the percentage point of the chi square distribution with the specified degrees of freedom.
        /// </summary>
        /// <param name="alpha"> Confidence coefficient for an upper bound: provide 1 - conf_level.</param>
        /// <param name="degrees_of_freedom"> Degrees of freedom for the specified statistic: which needs to be a positive number.</param>
        /// <returns></returns>
        public static double calc_P_Chi_Square(double alpha, double degrees_of_freedom)
        {
            double lower_perc_pt = 0.0;

            lower_perc_pt = calc_Ppchi2(alpha, degrees_of_freedom);

            return (lower_perc_pt);
        }

        /// <summary>
        /// calc_P_Chi_Square - Calculates the percentage point of the chi square distribution with the specified degrees of freedom related
        /// to the gamma nu_hat statistic.
        /// </summary>
        /// <param name="alpha">The specified confidence coefficient.</param>
        /// <param name="Nu_Hat">The gamma distribution statistic value related to the chi square percentile. </param>
        /// <returns></returns>
        public static double calc_P_Chi_Square_Nu_Hat(double alpha, double Nu_Hat)
        {
            double lower_perc_pt = 0.0;

            // The degrees of freedom handed on are twice the nu supplied.
            lower_perc_pt = calc_Ppchi2(alpha, 2.0 * Nu_Hat);

            return (lower_perc_pt);
        }
        /// <summary>
        /// calc_P_Chi_Square - Calculates the percentage point of the chi square distribution with the specified degrees of freedom related
        /// to the gamma nu_star statistic.
        /// </summary>
        /// <param name="alpha">The specified confidence coefficient.</param>
        /// <param name="Nu_Star">The gamma distribution statistic value related to the chi square percentile. </param>
        /// <returns></returns>
        public static double calc_P_Chi_Square_Nu_Star(double alpha, double Nu_Star)
        {
            double lower_perc_pt = 0.0;

            lower_perc_pt = calc_Ppchi2(alpha, 2.0 * Nu_Star);

            return (lower_perc_pt);
        }
        /// <summary>
        /// Calculates the (1-alpha) upper confidence limit for the mean of a gamma distribution
        /// using the adjusted chi-square method.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <returns>The approximate chi-square value.</returns>
        public static double calc_Adjusted_Chi_Square_Value(int n, double ConfCoef, double[] data)
        {
            double kStar = 0.0;
            double nuStar = 0.0;
            double critBeta = 0.0;
            double adjChiSquareStar = 0.0;

            kStar = calc_K_Star(n, data);
            nuStar = calc_NU_Star(n, kStar);
            critBeta = calc_Crit_Beta(n, ConfCoef);
            // This calls this class's own Cornish-Fisher quantile, not the Calc library one.
            adjChiSquareStar = calc_Chi_Quantile(nuStar, 1 - critBeta);

            return (adjChiSquareStar);
        }

        /// <summary>
        /// Calculates the hybrid approximate chi upper confidence limit using Kaplan-Meier for estimating the mean and
        /// variance of the distribution.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The upper confidence limit.</returns>
        public static double _calc_Hybrid_Approximate_Chi(int n, double ConfCoef, double[] data, double[] detects)
        {
            if (data == null) return double.NaN;

            // The hybrid versions return only the chi-square quantile, not a finished limit. The
            // caller must combine it with the mean and k*.
            double KMNUStar = calc_KM_Gamma_Nu_Star(n, data, detects);

            double ChiQuantile = Calc.Chi_Quantile(KMNUStar, ConfCoef);

            return ChiQuantile;

        }

        /// <summary>
        /// Calculates the hybrid adjusted chi upper confidence limit using Kaplan-Meier for estimating the mean and
        /// variance of the distribution.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The upper confidence limit.</returns>
        public static double _calc_Hybrid_Adjusted_Chi(int n, double ConfCoef, double[] data, double[] detects)
        {
            if(data == null) return double.NaN;

            double KMNUStar = calc_KM_Gamma_Nu_Star(n, data, detects);

            double CritBeta = Calc.Crit_Beta(n, ConfCoef);

            double a = Calc.Chi_Quantile(KMNUStar, 1 - CritBeta);

            return a;
        }

        /// <summary>
        /// Calculates the (1-alpha) level upper confidence limit for the mean of a gamma distribution
        /// using the Kaplan-Meier estimators based on the adjusted chi-square method.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The adjusted chi square value associating the upper confidence limits.</returns>
        public static double calc_KM_Gamma_Adjusted_Chi(int n, double ConfCoef, double[] data, double[] detects)
        {
            if(data == null) return double.NaN;

            double KMNUStar = calc_KM_Gamma_Nu_Star(n, data, detects);

            double CritBeta = Calc.Crit_Beta(n, ConfCoef);

            return Calc.Chi_Quantile(KMNUStar, 1 - CritBeta);
        }

        /// <summary>
        /// Calculates the (1-alpha) level upper confidence limit for the mean of a gamma distribution
        /// using the Kaplan-Meier estimators based on the approximate chi-square method.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The approximate chi value associating with the upper confidence limits.</returns>
        public static double calc_KM_Gamma_Approximate_Chi(int n, double ConfCoef, double[] data, double[] detects)
        {
            if (data == null) return double.NaN;

            double KMNUStar = calc_KM_Gamma_Nu_Star(n, data, detects);
                                                     
            return Calc.Chi_Quantile(KMNUStar, ConfCoef);
        }

        /// <summary>
        /// Calculates the Chi Quantile -
        /// Probability Quantile / Important distance (importance mixture)
        /// Find important distance given probability.  If X is the returned quantile, then P(D &lt; X) = p.
        /// </summary>
        /// <param name="nue"> Degrees of freedom, a single number. </param>
        /// <param name="p"> Probabilities, a single number. </param>
        /// <returns>The quantile -- a single double.</returns>
        public static double calc_Chi_Quantile(double nue, double p)
        {
            int i;
            double b, w, q;
            double[] t = new double[11];
            double[] d = new double[11];
            double[] h = new double[7];
            double[] fact = new double[7];
            double[] z = new double[7];

            // fact[i] = 2^(i-1)*(i-1)!*nu, which is the i-th cumulant of a chi-square with nu
            // degrees of freedom. Example with nu = 10: fact[2] = 2*1*10 = 20.
            fact[1] = nue;
            w = 1.0;

            for (i = 2; i < 7; ++i)
            {
                w *= (i - 1);
                fact[i] = System.Math.Exp((i - 1) * System.Math.Log(2.0)) * w * nue;
            }

            // The standardized cumulant ratios drive the Cornish-Fisher expansion. For a
            // chi-square the skewness is sqrt(8/nu) and the excess kurtosis is 12/nu.
            h[1] = System.Math.Sqrt(8.0 / nue);
            h[2] = 12.0 / nue;

            for (i = 3; i < 7; ++i)
            {
                h[i - 2] = fact[i] / System.Math.Sqrt(System.Math.Exp(i * System.Math.Log(fact[2])));
            }

            // The expansion starts from the standard normal quantile q and corrects it using
            // Hermite-type polynomials in q.
            q = Calc.Normal_Quantile(p);
            z[1] = q;
            z[2] = q * q - 1.0;
            z[3] = q * q * q - 3.0 * q;
            z[4] = q * q * q * q - 6.0 * q * q + 3.0;
            z[5] = q * q * q * q * q - 10.0 * q * q * q + 15.0 * q;

            d[0] = h[1];
            d[1] = h[2];
            d[2] = h[1] * h[1];
            d[3] = h[3];
            d[4] = h[1] * h[2];
            d[5] = System.Math.Pow(h[1], 3);
            d[6] = h[4];
            d[7] = h[2] * h[2];
            d[8] = h[1] * h[3];
            d[9] = h[1] * h[1] * h[2];
            d[10] = System.Math.Pow(h[1], 4);

            t[0] = z[2] / 6.0;
            t[1] = z[3] / 24.0;
            t[2] = -(2.0 * z[3] + z[1]) / 36.0;
            t[3] = z[4] / 120.0;
            t[4] = -(z[4] + z[2]) / 24.0;
            t[5] = (12.0 * z[4] + 19.0 * z[2]) / 324.0;
            t[6] = z[5] / 720.0;
            t[7] = -(3.0 * z[5] + 6.0 * z[3] + 2.0 * z[1]) / 384.0;
            t[8] = -(2.0 * z[5] + 3.0 * z[3]) / 180.0;
            t[9] = (14.0 * z[5] + 37.0 * z[3] + 8.0 * z[1]) / 288.0;
            t[10] = -(252.0 * z[5] + 832.0 * z[3] + 227.0 * z[1]) / 7776.0;

            b = q;

            for (i = 0; i < 11; ++i)
            {
                b += d[i] * t[i];
            }

            // The corrected z is mapped back to the chi-square scale as mean + z*sd, that is nu +
            // b*sqrt(2nu). The accuracy falls off for small nu.
            return nue + b * System.Math.Sqrt(2.0 * nue);
        }

        /// <summary>
        /// Calculates the (when ConfCoef = 0.95) 95th percentile of the gamma distribution using standard estimation procedures: MLE and Bias Correction
        /// </summary>
        /// <param name="K_star">The bias corrected k hat.</param>
        /// <param name="Theta_star">The bias corrected theta hat.</param>
        /// <param name="ConfCoef">The confidence coefficient. In the case of a percentile with a desired confidence of 0.95, this would be 0.95. </param>
        /// <returns>The gamma percentile</returns>
        public static double calc_Gamma_Percentile(double K_star, double Theta_star, double ConfCoef)
        {
            double p = 0;
            double GammaPercentile = 0;

            // X ~ Gamma(k, theta) means 2X/theta is chi-square with 2k degrees of freedom. So the
            // p-quantile of X is chi2_p(2k)*theta/2. ConfCoef is the lower-tail probability here.
            p = calc_Ppchi2(ConfCoef, 2.0 * K_star);

            GammaPercentile = p * Theta_star / 2.0;

            return GammaPercentile;
        }


        /// <summary>
        /// Calculates the (when ConfCoef = 0.95) 95th percentile of the gamma distribution using standard estimation procedures:  Kaplan Meier, MLE and Bias Correction
        /// </summary>
        /// <param name="KM_K_star">The bias corrected k hat based on Kaplan-Meier.</param>
        /// <param name="KM_Theta_star">The bias corrected theta hat based on Kaplan-Meier.</param>
        /// <param name="ConfCoef">The confidence coefficient. In the case of a percentile with a desired confidence of 0.95, this would be 0.95. </param>
        /// <returns>The gamma percentile based on Kaplan-Meier.</returns>
        public static double calc_KM_Gamma_Percentile(double KM_K_star, double KM_Theta_star, double ConfCoef)
        {
            double p = 0;
            double GammaPercentile = 0;

            p = calc_Ppchi2(ConfCoef, 2.0 * KM_K_star);

            GammaPercentile = p * KM_Theta_star / 2.0;

            return GammaPercentile;

        }

        /// <summary>
        /// Calculates the (when ConfCoef = 0.95) 95th percentile of the gamma distribution using standard estimation procedures:  Kaplan Meier, MLE and Bias Correction
        /// </summary>
        /// <param name="n">Sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient. In the case of a percentile with a desired confidence of 0.95, this would be 0.95. </param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The gamma percentile based on Kaplan-Meier.</returns>
        public static double calc_KM_Gamma_Percentile(int n, double ConfCoef, double[] data, double[] detects)
        {
            double KM_Mean = KM.calc_Kaplan_Meier_Mean(n, data, detects);
            double KMKHat = calc_KM_Gamma_K_Hat(n, data, detects);
            // This is the overload of calc_K_Star that takes k-hat directly.
            double KM_KStar = calc_K_Star(n, KMKHat);
            double KM_Theta_Star = calc_Theta_Star(KM_Mean, KM_KStar);
            double p = calc_Ppchi2(ConfCoef, 2.0 * KM_KStar);
            double GammaPercentile = p * KM_Theta_Star / 2.0;

            return GammaPercentile;

        }

        /// <summary>
        /// Calculates the mme of k when Kaplan-Meier data is used
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="data">The observations.</param>
        /// <param name="detects">Vector that flags the non-detect data.</param>
        /// <returns></returns>
        public static double calc_KM_K_Hat(int n, double[] data, double[] detects)
        {
            int i;
            double m;
            double km_mean = 0.0;
            double sum_log_data = 0.0;


            if (n < 1) return double.NaN;

            if (data == null) return double.NaN;

            for (i = 0; i < n; i++)
            {

                if (double.IsNaN(data[i])) return double.NaN;
                if (double.IsNaN(detects[i])) return double.NaN;
                sum_log_data += System.Math.Log(data[i]);
            }

            km_mean = KM.calc_Kaplan_Meier_Mean(n, data, detects);
            m = System.Math.Log(km_mean) - sum_log_data / n;
            if (m == 0) return double.NaN;


            return (calc_A_Hat(m));

        }
        /// <summary>
        /// Calculates the incomplete gamma distribution. <br/>
        /// Code help from Statistical Computing in Pascal (Jennison, 1972). 
        /// </summary>
        /// <param name="x">The x value to calculate is the density for.</param>
        /// <param name="gp">The gp.</param>
        /// <param name="g">The g.</param>
        /// <returns></returns>
        public static double calc_Incomplete_Gamma(double x, double gp, double g)
        {
            double a, b, c, d, q, h, i;
            double change = 100.0;
            double eps2 = 1.0e-8;
            double[] B = new double[7];

            if (gp <= 0)
            {
                return double.NaN;
            }
            // Negative x has no value. NaN is returned before the log in the next step can run.
            if (x < 0)
            {
                return double.NaN;
            }
            // a = x^gp * e^-x / e^g. Here g is expected to be log Gamma(gp), so the result is a
            // regularized probability.
            a = System.Math.Exp(gp * System.Math.Log(x) - x - g);

            // Above the shape, with x > 1, a continued fraction gives the upper tail. Otherwise a
            // power series gives the lower tail directly.
            if ((x > 1) && (x >= gp))
            {
                q = 1.0 - gp;
                h = q + x + 1.0;
                c = 0.0;
                B[1] = 1.0;
                B[2] = x;
                B[3] = x + 1.0;
                B[4] = x * h;
                b = B[3] / B[4];

                do
                {
                    q += 1.0;
                    h += 2.0;
                    c += 1.0;
                    i = q * c;
                    B[5] = h * B[3] - i * B[1];
                    B[6] = h * B[4] - i * B[2];

                    // A zero denominator skips the ratio for this step. The recurrence continues,
                    // and the previous estimate b is kept.
                    if (B[6] != 0)
                    {

                        d = B[5] / B[6];
                        change = System.Math.Abs(b - d);

                        // When the change is small enough the loop is left immediately, so the
                        // final rescale of the B terms is skipped.
                        if (change < eps2)
                        {
                            break; //need break statement to replicate Pascal code.

                        }

                        b = d;
                    }

                    B[1] = B[3];
                    B[2] = B[4];
                    B[3] = B[5];
                    B[4] = B[6];

                    // The recurrence terms grow geometrically. All four are scaled down together,
                    // which leaves the ratios B5/B6 unchanged and stops overflow.
                    if (System.Math.Abs(B[5]) > (1.0e30))
                    {
                        B[1] = B[1] / (1.0e30);
                        B[2] = B[2] / (1.0e30);
                        B[3] = B[3] / (1.0e30);
                        B[4] = B[4] / (1.0e30);
                    }
                } while (change > eps2);

                // The continued fraction gives the upper tail Q. The lower probability is 1 - a*b.
                b = 1.0 - a * b;
            }
            else
            {
                b = 1.0;
                c = 1.0;
                d = gp;

                do
                {
                    d += 1.0;
                    c *= x / d;
                    b += c;
                }
                while (c > 1.0e-8);

                b *= a / gp;
            }

            return (b);
        }
        /// <summary>
        /// Calcs the incomplete gamma_ p.
        /// </summary>
        /// <param name="a">Gamma Shape Parameter.</param>
        /// <param name="x">Quantile of interest.</param>
        /// <returns></returns>
        public static double calc_Incomplete_Gamma_P(double a, double x)
        {
            if (x < 0.0)
                return double.NaN;


            if (a <= 0.0)
            {

                return double.NaN;
            }

            // The series converges fast for x < a + 1 and the continued fraction for larger x.
            // Both branches return the regularized lower P(a, x).
            if (x < a + 1.0)
            {
                /*  Use the series representation.  */
                return calc_Incomplete_Gamma_By_Series(a, x);
            }
            else
            {
                /*  Use the continued fraction representation.  */
                return (1.0 - calc_Incomplete_Gamma_By_Fraction(a, x));
            }
        }

        /// <summary>
        /// Calculates the gamma_incomplete series -- the incomplete gamma distribution. 
        /// </summary>
        /// <param name="a">Gamma Shape Parameter.</param>
        /// <param name="x"> Quantile of interest.</param>
        /// <returns></returns>
        private static double calc_Incomplete_Gamma_By_Series(double a, double x)
        {
            int n;
            double term_calc;
            double newAP;
            double DEL;
            double EPS;

            EPS = 3.0e-08;
            // P(a, 0) = 0. The early return also keeps the log of 0 out of the result.
            if (x == 0.0)
                return 0.0;
            newAP = a;
            DEL = 1.0 / a;
            term_calc = 1.0 / a;
            
            // The loop is capped at 100 terms. If it does not converge, the partial sum is still
            // scaled and returned.
            for (n = 0; n < 100; n++)
            {
                newAP += 1.0;
                term_calc *= x / newAP;
                DEL += term_calc;
                if (System.Math.Abs(term_calc) < System.Math.Abs(DEL) * EPS)
                {
                    double ret_val = DEL * System.Math.Exp(-x + (a) * System.Math.Log(x) - Calc.Gamma_Log(a));
                    return (ret_val);
                }
            }

            {
                double ret_val = DEL * System.Math.Exp(-x + (a) * System.Math.Log(x) - Calc.Gamma_Log(a));
                return (ret_val);
            }
        }
        /// <summary>
        /// Calculates the gamma_incomplete fraction. -- the incomplete gamma distribution. 
        /// </summary>
        /// <param name="a">Gamma Shape Parameter.</param>
        /// <param name="x">Quantile of interest.</param>
        /// <returns></returns>
        private static double calc_Incomplete_Gamma_By_Fraction(double a, double x)
        {
            double b;
            double c;
            double d;
            double h;
            double an;
            double cn;
            double del;
            double del_old;
            double fac;
            double g;
            double norm;

            int n, ITMAX;
            double EPS;
            ITMAX = 10000;
            EPS =  0.00000003;
            norm = 1.0;
            del_old = 0;
            fac = 1;
            g = 0;
            an = 1;
            b = x;

            /* Numerical Recipes, chap 6 pg 227 */
            for (n = 1; n <= ITMAX; n++)
            {
                c = n;
                d = c - a;
                // fac and g are the renormalized numerator and denominator of the continued
                // fraction. Multiplying by norm = 1/b keeps them bounded.
                fac = (b + fac * d) * norm;
                g = (an + g * d) * norm;
                cn = c * norm;
                b = x * fac + cn * b;
                an = x * g + cn * an;
                if (b != 0)
                {
                    norm = 1.0 / b;
                    del = an * norm;
                    if (System.Math.Abs((del - del_old) / del) < EPS)
                    {
                        h = System.Math.Exp(-x + a * System.Math.Log(x) - Calc.Gamma_Log(a)) * del;
                        return (h);
                    }
                    else
                    {
                        del_old = del;
                    }
                }
            }
            // If there is no convergence within 10000 iterations, the upper tail is 0, so the
            // caller's 1 - Q becomes 1.
            return 0.0;
        }
        /// <summary>
        /// Calculates the Wilson-Hilferty Approximate Upper Prediction Limit
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static double calc_Wilson_Hilferty_Approximate_Gamma_UPL(int n, double ConfCoef, double[] data)
        {
            int i;
            double[] wilson_hilferty_data = new double[n];
            for (i = 0; i < n; i++)
            {
                // A negative value aborts, because its cube root is not taken here. Zero is
                // accepted and maps to 0.
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                wilson_hilferty_data[i] = System.Math.Pow(data[i], (1.0 / 3.0));
            }
            double wilsonHilferyUPL = Pred.calc_Normal_Upper_Limit(n, ConfCoef, wilson_hilferty_data);
            // Cubing returns the limit on the cube-root scale to the original units. Cubing is
            // monotone, so the ordering of limits is kept.
            return System.Math.Pow(wilsonHilferyUPL, 3);
        }

        /// <summary>
        /// Calculates the Wilson-Hilferty Approximate Lower Prediction Limit
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A data vector of reals.</param>
        /// <returns></returns>
        public static double calc_Wilson_Hilferty_Approximate_Gamma_LPL(int n, double ConfCoef, double[] data)
        {
            int i;
            double[] wilson_hilferty_data = new double[n];
            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                wilson_hilferty_data[i] = System.Math.Pow(data[i], (1.0 / 3.0));
            }
            double wilsonHilferyLPL = Pred.calc_Normal_Lower_Limit(n, ConfCoef, wilson_hilferty_data);
            return System.Math.Pow(wilsonHilferyLPL, 3);
        }

        /// <summary>
        /// Calculates the (1-alpha) level Hawkins-Wixley (Right-sided) Prediction Limit
        ///  using the Hawkins-Wixley transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A data vector of reals.</param>
        /// <returns></returns>
        public static double calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_UPL(int n, double ConfCoef, double[] data)
        {
            int i;
            double[] hwData = new double[n];

            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                // The Hawkins-Wixley transform uses the fourth root, and the limit is raised back
                // with the fourth power.
                hwData[i] = System.Math.Pow(data[i], 1.0 / 4.0);
            }

            double hwUPL = UBS.calc_Normal_UPL(n, ConfCoef, hwData);

            // A negative limit on the root scale becomes positive after the fourth power.
            return System.Math.Pow(hwUPL, 4.0);
        }

        /// <summary>
        /// Calculates the (1-alpha) level KM Hawkins-Wixley (Right-sided) Prediction Limit
        /// using the Hawkins-Wixley transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The Rightsided Hawkins-Wixley Prediction Limit.</returns>
        public static double calc_Hawkins_Wixley_KM_Gamma_Rightsided_UPL(int n, double ConfCoef, double[] data, double[] detects)
        {
            int i;
            double[] hwdata = new double[n];

            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                hwdata[i] = System.Math.Pow(data[i], 1.0 / 4.0);
            }

            // The Kaplan-Meier moments are taken on the transformed values. The root is monotone,
            // so the detect and non-detect ordering is unchanged.
            double KM_mean = KM.calc_Kaplan_Meier_Mean(n, hwdata, detects);
            double KM_sd = KM.calc_Kaplan_Meier_Standard_Deviation(n, hwdata, detects);

            double hwKMUPL = UBS.calc_Normal_UPL(n, KM_mean, KM_sd, ConfCoef);

            return System.Math.Pow(hwKMUPL, 4.0);
        }

        /// <summary>
        /// Calculates the (1-alpha) level Right-sided Wilson-Hilferty Upper Prediction Limit
        /// from the gamma shape and scale parameters using the Wilson-Hilferty transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="shape">The shape parameter.</param>
        /// <param name="scale">The scale parameter.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <returns>The right-sided UPL value.</returns>
        public static double _calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UPL(int n, double shape, double scale, double ConfCoef)
        {
            // These are the model-based moments of the cube root of Gamma(shape, scale), used in
            // place of sample moments.
            double mu_wil_hil = calc_Approximate_Gamma_WH_Mu_Y(shape, scale);

            double sigma_wil_hil = calc_Approximate_Gamma_WH_Sigma_Y(shape, scale, mu_wil_hil);

            double wilUPL = UBS.calc_Normal_UPL(n, mu_wil_hil, sigma_wil_hil, ConfCoef);

            // A negative transformed limit is clamped to 0 here, because a gamma variable cannot
            // be negative.
            if (wilUPL < 0) return 0.0;

            return System.Math.Pow(wilUPL, 3.0);
        }

        /// <summary>
        /// Calculates the (1-alpha) level Right-sided Wilson-Hilferty Upper Prediction Limit
        /// using the Wilson-Hilferty transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A data vector of reals.</param>
        /// <returns></returns>
        public static double calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UPL(int n, double ConfCoef, double[] data)
        {
            int i;
            double[] wildata = new double[n];

            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                wildata[i] = System.Math.Pow(data[i], (1.0 / 3.0));
            }

            double wilUPL = UBS.calc_Normal_UPL(n, ConfCoef, wildata);

            return System.Math.Pow(wilUPL, 3.0);
        }

        /// <summary>
        /// Calculates the (1-alpha) level KM Wilson-Hilferty (Right-sided) Prediction Limit
        /// using the Wilson-Hilferty transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The Rightsided Wilson-Hilferty Prediction Limit.</returns>
        public static double calc_Wilson_Hilferty_KM_Gamma_Rightsided_UPL(int n, double ConfCoef, double[] data, double[] detects)
        {
            int i;
            double[] wildata = new double[n];

            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                wildata[i] = System.Math.Pow(data[i], (1.0 / 3.0));
            }

            double KM_mean = KM.calc_Kaplan_Meier_Mean(n, wildata, detects);
            double KM_sd = KM.calc_Kaplan_Meier_Standard_Deviation(n, wildata, detects);

            double wilKMUPL = UBS.calc_Normal_UPL(n, KM_mean, KM_sd, ConfCoef);

            return System.Math.Pow(wilKMUPL, 3.0);
        }

        /// <summary>
        /// Calculates the (1-alpha) level KM Hawkins-Wixley (Right-sided) Tolerance Limit
        /// using the Hawkins-Wixley transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="Coverage">The desired portion of the underlying population.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns></returns>
        public static double _calc_Hawkins_Wixley_KM_Gamma_Rightsided_UTL(int n, double ConfCoef, double Coverage, double[] data, double[] detects)
        {
            int i;
            double[] hwdata = new double[n];

            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                hwdata[i] = System.Math.Pow(data[i], (1.0 / 4.0));
            }

            double KM_mean = KM.calc_Kaplan_Meier_Mean(n, hwdata, detects);
            double KM_sd = KM.calc_Kaplan_Meier_Standard_Deviation(n, hwdata, detects);

            double hwKMUTL = UBS.calc_Normal_UTL(n, KM_mean, KM_sd, Coverage, ConfCoef);

            return System.Math.Pow(hwKMUTL, 4.0);
        }

        /// <summary>
        /// Calculates the Hawkins-Wixley Approximate Upper Prediction Limit
        /// using the Hawkins-Wixley transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A data vector of reals.</param>
        /// <returns></returns>
        public static double calc_Hawkins_Wixley_Approximate_Gamma_UPL(int n, double ConfCoef, double[] data)
        {
            int i;
            double[] hw_data = new double[n];
            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                hw_data[i] = System.Math.Pow(data[i], (1.0 / 4.0));
            }
            double hwUPL = Pred.calc_Normal_Upper_Limit(n, ConfCoef, hw_data);
            return System.Math.Pow(hwUPL, 4);
        }

        /// <summary>
        /// Calculates the (1-alpha) level Wilson Hilferty Upper Simultaneous Tolerance Limit
        /// using the Wilson Hilferty transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="shape">The shape parameter associated with the random variable.</param>
        /// <param name="scale">The scale parameter associated with the random variable.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <returns>The USL value.</returns>
        public static double calc_Wilson_Hilferty_Gamma_USL(int n, double shape, double scale, double ConfCoef)
        {
            double mu_wil_hil = calc_Approximate_Gamma_WH_Mu_Y(shape, scale);
            double sigma_wil_hil = calc_Approximate_Gamma_WH_Sigma_Y(shape, scale, mu_wil_hil);
            // calc_One_Sided_D2Max receives the untransformed probability
            double df_2 = System.Math.Sqrt(RobLimits.calc_One_Sided_D2Max(n, ConfCoef));
            double usl = mu_wil_hil + df_2 * sigma_wil_hil;
            return System.Math.Pow(usl, 3.0);
        }

        /// <summary>
        /// Calculates the (1-alpha) level Wilson Hilferty Upper Simultaneous Tolerance Limit
        /// using the Wilson Hilferty transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <returns>The USL value.</returns>
        public static double calc_Wilson_Hilferty_Gamma_USL(int n, double ConfCoef, double[] data)
        {
            double gam_mean, gam_sd, df_2, usl;

            int i;
            double[] wilson_hilferty_data = new double[n];

            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                wilson_hilferty_data[i] = System.Math.Pow(data[i], (1.0 / 3.0));
            }

            gam_mean = GStat.calc_Mean(n, wilson_hilferty_data);
            gam_sd = GStat.calc_Standard_Deviation(n, gam_mean, wilson_hilferty_data);

            df_2 = System.Math.Sqrt(RobLimits.calc_One_Sided_D2Max(n, ConfCoef));

            usl = gam_mean + df_2 * gam_sd;

            return System.Math.Pow(usl, 3.0);
        }

        /// <summary>
        /// Calculates the (1-alpha) level Wilson Hilferty Upper Simultaneous Tolerance Limit
        /// using the Kaplan Meier and Wilson Hilferty transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The USL value.</returns>
        public static double calc_Wilson_Hilferty_KM_Gamma_USL(int n, double ConfCoef, double[] data, double[] detects)
        {
            double KM_mean, KM_sd, df_2, usl;

            int i;
            double[] wilson_hilferty_data = new double[n];

            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                wilson_hilferty_data[i] = System.Math.Pow(data[i], (1.0 / 3.0));
            }

            KM_mean = KM.calc_Kaplan_Meier_Mean(n, wilson_hilferty_data, detects);
            KM_sd = KM.calc_Kaplan_Meier_Standard_Deviation(n, wilson_hilferty_data, detects);

            df_2 = System.Math.Sqrt(RobLimits.calc_One_Sided_D2Max(n, ConfCoef));

            usl = KM_mean + df_2 * KM_sd;

            return System.Math.Pow(usl, 3.0);
        }

        /// <summary>
        /// Calculates the (1-alpha) level Hawkins-Wixley Upper Simultaneous Prediction Limit
        /// using the Hawkins-Wixley transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <returns>The USL value.</returns>
        public static double calc_Hawkins_Wixley_Gamma_USL(int n, double ConfCoef, double[] data)
        {
            double hw_mean, hw_sd, df_2, usl;

            int i;
            double[] hw_data = new double[n];

            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                hw_data[i] = System.Math.Pow(data[i], (1.0 / 4.0));
            }

            hw_mean = GStat.calc_Mean(n, hw_data);
            hw_sd = GStat.calc_Standard_Deviation(n, hw_mean, hw_data);

            df_2 = System.Math.Sqrt(RobLimits.calc_One_Sided_D2Max(n, ConfCoef));
            usl = hw_mean + df_2 * hw_sd;

            return System.Math.Pow(usl, 4.0);
        }

        /// <summary>
        /// Calculates the (1-alpha) level Hawkins-Wixley Upper Simultaneous Prediction Limit
        /// using the Kaplan Meier and Hawkins-Wixley transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The USL value.</returns>
        public static double calc_Hawkins_Wixley_KM_Gamma_USL(int n, double ConfCoef, double[] data, double[] detects)
        {
            double hw_mean, hw_sd, df_2, usl;

            int i;
            double[] hw_data = new double[n];

            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                hw_data[i] = System.Math.Pow(data[i], (1.0 / 4.0));
            }

            hw_mean = KM.calc_Kaplan_Meier_Mean(n, hw_data, detects);
            hw_sd = KM.calc_Kaplan_Meier_Standard_Deviation(n, hw_data, detects);

            df_2 = System.Math.Sqrt(RobLimits.calc_One_Sided_D2Max(n, ConfCoef));
            usl = hw_mean + df_2 * hw_sd;

            return System.Math.Pow(usl, 4.0);
        }

        /// <summary>
        /// Calculates the Hawkins-Wixley Approximate Lower Prediction Limit
        /// using the Hawkins-Wixley transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A data vector of reals.</param>
        /// <returns></returns>
        public static double calc_Hawkins_Wixley_Approximate_Gamma_LPL(int n, double ConfCoef, double[] data)
        {
            int i;
            double[] hw_data = new double[n];
            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                hw_data[i] = System.Math.Pow(data[i], (1.0 / 4.0));
            }
            double hwLPL = Pred.calc_Normal_Lower_Limit(n, ConfCoef, hw_data);
            return System.Math.Pow(hwLPL, 4);
        }
        /// <summary>
        /// Wilson-Hilferty Approximate Gamma Next K Prediction Limits
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="next_k">The number of future observations to predict.</param>
        /// <param name="ConfCoef">Confidence Coefficient.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="LPL_Next_K">The lower prediction limit.</param>
        /// <param name="UPL_Next_K">The upper prediction limit.</param>
        public static void Wilson_Hilferty_Approximate_Gamma_Next_K_Prediction_Limits(int n, int next_k,
           double ConfCoef, double[] data, out double LPL_Next_K, out double UPL_Next_K)
        {
            int i;
            double WilsonHilfertyLowerLimit = 0;
            double WilsonHilfertyUpperLimit = 0;

            double[] wilsonHilfertyData = new double[n];
            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0))
                {
                    LPL_Next_K = double.NaN;
                    UPL_Next_K = double.NaN;

                    return;
                }
                wilsonHilfertyData[i] = System.Math.Pow(data[i], (1.0 / 3.0));
            }

            Pred.Normal_PL_Next_K_Observations(n, next_k,
               ConfCoef, wilsonHilfertyData, out WilsonHilfertyLowerLimit, out WilsonHilfertyUpperLimit);

            LPL_Next_K = System.Math.Pow(WilsonHilfertyLowerLimit, 3);
            UPL_Next_K = System.Math.Pow(WilsonHilfertyUpperLimit, 3);
        }

        /// <summary>
        /// Wilson-Hilferty Approximate Gamma Rightsided Next K Prediction Limits.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="next_k">The next_k sample size.</param>
        /// <param name="ConfCoef">Confidence Coefficient.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <returns>The Wilson-Hilferty Right-sided UPL of Next K Observations Limit.</returns>
        public static double calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_Next_K_Prediction_Limits(int n, int next_k,
            double ConfCoef, double[] data)
        {
            int i;
            double wilUPL = 0.0;
            double[] wildata = new double[n];
            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0))
                {
                    return double.NaN;
                }

                wildata[i] = System.Math.Pow(data[i], (1.0 / 3.0));
            }

            wilUPL = UBS.calc_Normal_UPL_Next_K_Observations(n, next_k, ConfCoef, wildata);

            return System.Math.Pow(wilUPL, 3);
        }

        /// <summary>
        /// KM Wilson-Hilferty Approximate Gamma Next K UPL.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="next_k">The next_k sample size.</param>
        /// <param name="ConfCoef">Confidence Coefficient.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The Wilson-Hilferty Right-sided UPL of Next K Observations Limit.</returns>
        public static double calc_Wilson_Hilferty_KM_Gamma_Next_K_UPL(int n, int next_k, double ConfCoef, double[] data, double[] detects)
        {
            int i;
            double wilUPL = 0.0;
            double[] wildata = new double[n];
            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0))
                {
                    return double.NaN;
                }
                wildata[i] = System.Math.Pow(data[i], (1.0 / 3.0));
            }
            double KM_mean = KM.calc_Kaplan_Meier_Mean(n, wildata, detects);
            double KM_sd = KM.calc_Kaplan_Meier_Standard_Deviation(n, wildata, detects);
            wilUPL = UBS.calc_Normal_UP_Mean_Next_K_Observations(n, next_k, KM_mean, KM_sd, ConfCoef);

            return System.Math.Pow(wilUPL, 3);
        }

        /// <summary>
        /// Hawkins-Wixley Approximate Gamma Next K Prediction Limits
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="next_k">The number of future observations to predict.</param>
        /// <param name="ConfCoef">Confidence Coefficient.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="LPL_Next_K">The lower prediction limit.</param>
        /// <param name="UPL_Next_K">The upper prediction limit.</param>
        public static void Hawkins_Wixley_Approximate_Gamma_Next_K_Prediction_Limits(int n, int next_k,
           double ConfCoef, double[] data, out double LPL_Next_K, out double UPL_Next_K)
        {
            int i;
            double HawkinsWixleyLowerLimit = 0;
            double HawkinsWixleyUpperLimit = 0;

            double[] hwData = new double[n];
            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0))
                {
                    LPL_Next_K = double.NaN;
                    UPL_Next_K = double.NaN;

                    return;
                }
                hwData[i] = System.Math.Pow(data[i], (1.0 / 4.0));
            }

            Pred.Normal_PL_Next_K_Observations(n, next_k,
               ConfCoef, hwData, out HawkinsWixleyLowerLimit, out HawkinsWixleyUpperLimit);

            LPL_Next_K = System.Math.Pow(HawkinsWixleyLowerLimit, 4);
            UPL_Next_K = System.Math.Pow(HawkinsWixleyUpperLimit, 4);
        }

        /// <summary>
        /// Hawkins-Wixley Approximate Gamma Rightsided Next K Prediction Limits.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="next_k">The next_k sample size.</param>
        /// <param name="ConfCoef">Confidence Coefficient.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <returns>The Hawkins-Wixley Right-sided UPL of Next K Observations Limit.</returns>
        public static double calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_Next_K_Prediction_Limits(int n, int next_k,
            double ConfCoef, double[] data)
        {
            int i;
            double hwUPL = 0.0;
            double[] hwdata = new double[n];
            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0))
                {
                    return double.NaN;
                }

                hwdata[i] = System.Math.Pow(data[i], (1.0 / 4.0));
            }

            hwUPL = UBS.calc_Normal_UPL_Next_K_Observations(n, next_k, ConfCoef, hwdata);

            return System.Math.Pow(hwUPL, 4);
        }

        /// <summary>
        /// KM Hawkins-Wixley Approximate Gamma Next K UPL.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="next_k">The next_k sample size.</param>
        /// <param name="ConfCoef">Confidence Coefficient.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The Hawkins-Wixley Right-sided UPL of Next K Observations Limit.</returns>
        public static double calc_Hawkins_Wixley_KM_Gamma_Next_K_UPL(int n, int next_k, double ConfCoef, double[] data, double[] detects)
        {
            int i;
            double hwUPL = 0.0;
            double[] hwdata = new double[n];
            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0))
                {
                    return double.NaN;
                }
                hwdata[i] = System.Math.Pow(data[i], (1.0 / 4.0));
            }
            double KM_mean = KM.calc_Kaplan_Meier_Mean(n, hwdata, detects);
            double KM_sd = KM.calc_Kaplan_Meier_Standard_Deviation(n, hwdata, detects);
            hwUPL = UBS.calc_Normal_UP_Mean_Next_K_Observations(n, next_k, KM_mean, KM_sd, ConfCoef);

            return System.Math.Pow(hwUPL, 4);
        }

        /// <summary>
        /// Calculates the (1-alpha) level Right-sided Wilson Hilferty Upper Tolerance Limit
        /// using the Wilson Hilferty transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="shape">The shape parameter.</param>
        /// <param name="scale">The scale parameter.</param>
        /// <param name="Coverage">The desired portion of the underlying population.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <returns>The right-sided UTL value.</returns>
        public static double calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(int n, double shape, double scale, double Coverage,
              double ConfCoef)
        {
            double mu_wil_hil = calc_Approximate_Gamma_WH_Mu_Y(shape, scale);

            double sigma_wil_hil = calc_Approximate_Gamma_WH_Sigma_Y(shape, scale, mu_wil_hil);

            double wilUTL = UBS.calc_Normal_UTL(n, mu_wil_hil, sigma_wil_hil, Coverage, ConfCoef);

            if (wilUTL < 0) return 0.0;

            return System.Math.Pow(wilUTL, 3.0);
        }

        /// <summary>
        /// Calculates the (1-alpha) level Right-sided Wilson Hilferty Upper Tolerance Limit
        /// using the Wilson Hilferty transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="Coverage">The desired portion of the underlying population.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <returns>The right-sided UTL value.</returns>
        public static double calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(int n, double ConfCoef, double Coverage, double[] data)
        {
            int i;
            double[] wildata = new double[n];

            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                wildata[i] = System.Math.Pow(data[i], (1.0 / 3.0));
            }

            // The argument order is (ConfCoef, Coverage), while the KM overload passes (Coverage,
            // ConfCoef).
            double wilUTL = UBS.calc_Normal_UTL(n, ConfCoef, Coverage, wildata);

            return System.Math.Pow(wilUTL, 3.0);
        }

        /// <summary>
        /// Calculates the (1-alpha) level Right-sided Wilson Hilferty Upper Tolerance Limit
        /// using the Kaplan-Meier estimators with the Wilson Hilferty transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="Coverage">The desired portion of the underlying population.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The right-sided UTL value.</returns>
        public static double calc_Wilson_Hilferty_KM_Gamma_Rightsided_UTL(int n, double ConfCoef, double Coverage, double[] data, double[] detects)
        {
            int i;
            double[] wildata = new double[n];

            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                wildata[i] = System.Math.Pow(data[i], (1.0 / 3.0));
            }

            double KM_mean = KM.calc_Kaplan_Meier_Mean(n, wildata, detects);
            double KM_sd = KM.calc_Kaplan_Meier_Standard_Deviation(n, wildata, detects);
            double wilKMUTL = UBS.calc_Normal_UTL(n, KM_mean, KM_sd, Coverage, ConfCoef);

            return System.Math.Pow(wilKMUTL, 3.0);
        }

        /// <summary>
        /// This function is used only for testing. It computes the Wilson Hilferty percentile
        /// with Kaplan Meier estimators.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The (1-alpha) level Wilson Hilferty Percentile.</returns>
        public static double calc_Wilson_Hilferty_Approximate_Gamma_Percentile_OLD_WAY(int n, double ConfCoef, double[] data, double[] detects)
        {
            int i;
            double[] wildata = new double[n];

            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                wildata[i] = System.Math.Pow(data[i], (1.0 / 3.0));
            }

            double KM_mean = KM.calc_Kaplan_Meier_Mean(n, wildata, detects);
            double KM_sd = KM.calc_Kaplan_Meier_Standard_Deviation(n, wildata, detects);
            double wilPercentile = UBS.calc_Normal_Percentile(n, KM_mean, KM_sd, ConfCoef);

            return System.Math.Pow(wilPercentile, 3.0);

        }
        /// <summary>
        /// Calculates the (1-alpha) level Right-sided Wilson Hilferty Upper Simultaneous Limit
        /// using the Kaplan-Meier estimators with the Wilson Hilferty transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The right-sided Wilson-Hilferty USL value.</returns>
        public static double calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_USL(int n, double ConfCoef, double[] data, double[] detects)
        {
            int i;
            double[] wildata = new double[n];

            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                wildata[i] = System.Math.Pow(data[i], (1.0 / 3.0));
            }

            double KM_mean = KM.calc_Kaplan_Meier_Mean(n, wildata, detects);
            double KM_sd = KM.calc_Kaplan_Meier_Standard_Deviation(n, wildata, detects);
            double wilkmusl = UBS.calc_Normal_USL(n, KM_mean, KM_sd, ConfCoef);

            return System.Math.Pow(wilkmusl, 3.0);
        }

        /// <summary>
        /// Desciption: Given data, calculate the (1-alpha) level Wilson Hilferty upper tolerance limit.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="Coverage">The desired portion of the underlying population.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <returns>The UTL value.</returns>
        public static double calc_Wilson_Hilferty_Approximate_Gamma_UTL(int n, double ConfCoef, double Coverage, double[] data)
        {
            int i;
            double[] wilson_hilferty_data = new double[n];

            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                wilson_hilferty_data[i] = System.Math.Pow(data[i], (1.0 / 3.0));
            }

            // Tol.calc_Normal_Upper_Limit takes Coverage before ConfCoef.
            double utlValue = Tol.calc_Normal_Upper_Limit(n, Coverage, ConfCoef, wilson_hilferty_data);

            return System.Math.Pow(utlValue, 3);
        }

        /// <summary>
        /// Desciption: Given data, calculate the (1-alpha) level Wilson Hilferty lower tolerance limit.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="Coverage">The desired portion of the underlying population.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <returns>The LTL value.</returns>
        public static double calc_Wilson_Hilferty_Approximate_Gamma_LTL(int n, double ConfCoef, double Coverage, double[] data)
        {
            int i;
            double[] wilson_hilferty_data = new double[n];

            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                wilson_hilferty_data[i] = System.Math.Pow(data[i], (1.0 / 3.0));
            }

            double ltlValue = Tol.calc_Normal_Lower_Limit(n, Coverage, ConfCoef, wilson_hilferty_data);

            return System.Math.Pow(ltlValue, 3);
        }

        /// <summary>
        /// Calculates the (1-alpha) level Hawkins-Wixley (Right-Sided) Tolerance Limit
        /// using the Hawkins-Wixley transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="Coverage">The desired portion of the underlying population.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <returns>The Rightsided UTL value.</returns>
        public static double calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_UTL(int n, double ConfCoef, double Coverage, double[] data)
        {
            int i;
            double[] hwdata = new double[n];

            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                hwdata[i] = System.Math.Pow(data[i], (1.0 / 4.0));
            }

            double hwUTL = UBS.calc_Normal_UTL(n, ConfCoef, Coverage, hwdata);

            return System.Math.Pow(hwUTL, 4);
        }

        /// <summary>
        /// Calculates the (1-alpha) level Hawkins-Wixley Upper Tolerance Limit
        /// using the Hawkins-Wixley transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="Coverage">The desired portion of the underlying population.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <returns></returns>
        public static double calc_Hawkins_Wixley_Approximate_Gamma_UTL(int n, double ConfCoef, double Coverage, double[] data)
        {
            int i;
            double[] hw_data = new double[n];
            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                hw_data[i] = System.Math.Pow(data[i], (1.0 / 4.0));
            }
            double hwUTL = Tol.calc_Normal_Upper_Limit(n, Coverage, ConfCoef, hw_data);

            return System.Math.Pow(hwUTL, 4);
        }

        /// <summary>
        /// Calculates the (1-alpha) level Hawkins-Wixley (Lower) Tolerance Limit
        /// using the Hawkins-Wixley transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="Coverage">The desired portion of the underlying population.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <returns></returns>
        public static double calc_Hawkins_Wixley_Approximate_Gamma_LTL(int n, double ConfCoef, double Coverage, double[] data)
        {
            int i;
            double[] hw_data = new double[n];
            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                hw_data[i] = System.Math.Pow(data[i], (1.0 / 4.0));
            }
            double hwLTL = Tol.calc_Normal_Lower_Limit(n, Coverage, ConfCoef, hw_data);

            return System.Math.Pow(hwLTL, 4);
        }

        /// <summary>
        /// Calculates the Hawkins-Wixley Approximate Percentile.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="percentile">The desired percentile.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The Hawkins-Wixley percentile.</returns>
        public static double calc_Hawkins_Wixley_Approximate_Gamma_Percentile(int n, double percentile, double[] data, double[] detects)
        {

            double[] hw_data = new double[n];
            int i;

            for (i = 0; i < n; i++)
            {
                hw_data[i] = System.Math.Pow(data[i], (1.0 / 4.0));
            }

            double hw_data_mean = KM.calc_Kaplan_Meier_Mean(n, hw_data, detects);
            double hw_data_mean_sd = KM.calc_Kaplan_Meier_Standard_Deviation(n, hw_data, detects);
            // Abs makes the quantile positive. A percentile below 0.5 therefore gives the same
            // value as its mirror above 0.5.
            double z = System.Math.Abs(Calc.Normal_Quantile(percentile));
            double percentile_value = hw_data_mean + z * hw_data_mean_sd;

            return System.Math.Pow(percentile_value, 4);
        }

        /// <summary>
        /// Calculates the Wilson Hilferty Approximate Gamma percentile. 
        /// </summary>
        /// <param name="shape">The shape parameter.</param>
        /// <param name="scale">The scale parameter.</param>
        /// <param name="percentile">The desired percentile.</param>
        /// <returns>The Wilson Hilferty percentile.</returns>
        public static double calc_Wilson_Hilferty_Approximate_Gamma_Percentile(double shape, double scale, double percentile)
        {
            double wil_hil_mu = calc_Approximate_Gamma_WH_Mu_Y(shape, scale);
            double wil_hil_sigma = calc_Approximate_Gamma_WH_Sigma_Y(shape, scale, wil_hil_mu);

            double z = System.Math.Abs(Calc.Normal_Quantile(percentile));
            double percentile_wil_hil_vol = System.Math.Pow(wil_hil_mu + z * wil_hil_sigma, 3);

            if (percentile_wil_hil_vol < 0) return 0.0;

            return percentile_wil_hil_vol;
        }

        /// <summary>
        /// Calculates the CDF for the gamma distribution using the Chi square distribution.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="shape">The shape parameter.</param>
        /// <param name="scale">The scale parameter.</param>
        /// <param name="percentile">The percentile of interest.</param>
        /// <returns></returns>
        public static double calc_Wilson_Hilferty_Approximate_Gamma_Percentile(int n, double shape, double scale, double percentile)
        {
            // The Wilson-Hilferty percentile of this shape and scale, as the overload above gives it.
            return calc_Wilson_Hilferty_Approximate_Gamma_Percentile(shape, scale, percentile);
        }

        /// <summary>
        /// Calculates the Wilson Hilferty Approximate Gamma percentile using the Kaplan-Meier estimators.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="percentile">The desired percentile.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <returns>The Wilson Hilferty percentile.</returns>
        public static double calc_Wilson_Hilferty_Approximate_Gamma_Percentile(int n, double percentile, double[] data, double[] detects)
        {
            double[] wh_data = new double[n];
            int i;

            for (i = 0; i < n; i++)
            {
                wh_data[i] = System.Math.Pow(data[i], (1.0 / 3.0));
            }

            double wh_data_mean = KM.calc_Kaplan_Meier_Mean(n, wh_data, detects);
            double wh_data_sd = KM.calc_Kaplan_Meier_Standard_Deviation(n, wh_data, detects);
            double z = System.Math.Abs(Calc.Normal_Quantile(percentile));
            // Cubing keeps the sign, so a negative transformed value is caught by the zero clamp
            // below.
            double percentile_value = System.Math.Pow(wh_data_mean + z * wh_data_sd, 3);

            if (percentile_value < 0) return 0.0;

            return percentile_value;
        }

        /// <summary>
        /// Calculates the Wilson Hilferty Approximate Gamma percentile using the bias corrected
        /// estimates of the shape and scale parameters.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="percentile">The desired percentile.</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <returns>The Wilson Hilferty percentile.</returns>
        public static double calc_Wilson_Hilferty_Approximate_Gamma_Percentile(int n, double percentile, double[] data)
        {
            double kstar = calc_K_Star(n, data);
            double mean = GStat.calc_Mean(n, data);
            double thetastar = calc_Theta_Star(mean, kstar);
            double mustar = calc_Approximate_Gamma_WH_Mu_Y(kstar, thetastar);
            double sigstar = calc_Approximate_Gamma_WH_Sigma_Y(kstar, thetastar, mustar);

            double z = System.Math.Abs(Calc.Normal_Quantile(percentile));
            double percentile_wilson_hilferty = System.Math.Pow(mustar + z * sigstar, 3);

            if (percentile_wilson_hilferty < 0) return 0.0;

            return percentile_wilson_hilferty;
        }

        /// <summary>
        /// Calculates the approximate mean of the cube root of a gamma random variable
        /// (Wilson-Hilferty transformation).
        /// </summary>
        /// <param name="kstar">The shape parameter.</param>
        /// <param name="theta_star">The scale parameter.</param>
        /// <returns>The approximate mean of the transformed variable.</returns>
        private static double calc_Approximate_Gamma_WH_Mu_Y(double kstar, double theta_star)
        {
            // E[X^(1/3)] = theta^(1/3) * Gamma(k + 1/3) / Gamma(k), which is the exact mean of the
            // cube root of a gamma variable.
            double thetaCubeRoot = System.Math.Pow(theta_star, 1.0 / 3.0);
            double muLeft = Calc.Gamma(kstar + 1.0 / 3.0);
            double muRight = Calc.Gamma(kstar);
            double muApprox = thetaCubeRoot * muLeft / muRight;

            return (muApprox);
        }

        /// <summary>
        /// Calculates the approximate standard deviation of the cube root of a gamma random variable
        /// (Wilson-Hilferty transformation).
        /// </summary>
        /// <param name="kstar">The shape parameter.</param>
        /// <param name="theta_star">The scale parameter.</param>
        /// <param name="mu_Y">The approximate mean of the transformed variable.</param>
        /// <returns>The approximate standard deviation of the transformed variable.</returns>
        private static double calc_Approximate_Gamma_WH_Sigma_Y(double kstar, double theta_star, double mu_Y)
        {
            double s1 = Calc.Gamma(kstar + 2.0 / 3.0);
            double s2 = Calc.Gamma(kstar);
            // The variance is E[X^(2/3)] - mu^2. The square root taken next gives NaN if rounding
            // makes the variance negative.
            double sigmaApprox = System.Math.Pow(theta_star, 2.0 / 3.0) * s1 / s2 - System.Math.Pow(mu_Y, 2);
            sigmaApprox = System.Math.Sqrt(sigmaApprox);

            return (sigmaApprox);
        }

        /// <summary>
        /// Calculates the approximate mean of the fourth root of a gamma random variable
        /// (Hawkins-Wixley transformation).
        /// </summary>
        /// <param name="kstar">The shape parameter.</param>
        /// <param name="theta_star">The scale parameter.</param>
        /// <returns>The approximate mean of the transformed variable.</returns>
        private static double calc_Approximate_Gamma_HW_Mu_Y(double kstar, double theta_star)
        {
            // This is the same construction with the exponent 1/4: E[X^(1/4)] = theta^(1/4) *
            // Gamma(k + 1/4) / Gamma(k).
            double thetaCubeRoot = System.Math.Pow(theta_star, 1.0 / 4.0);
            double muLeft = Calc.Gamma(kstar + 1.0 / 4.0);
            double muRight = Calc.Gamma(kstar);
            double muApprox = thetaCubeRoot * muLeft / muRight;

            return (muApprox);
        }

        /// <summary>
        /// Calculates the approximate standard deviation of the fourth root of a gamma random variable
        /// (Hawkins-Wixley transformation).
        /// </summary>
        /// <param name="kstar">The shape parameter.</param>
        /// <param name="theta_star">The scale parameter.</param>
        /// <param name="mu_Y">The approximate mean of the transformed variable.</param>
        /// <returns>The approximate standard deviation of the transformed variable.</returns>
        private static double calc_Approximate_Gamma_HW_Sigma_Y(double kstar, double theta_star, double mu_Y)
        {
            double s1 = Calc.Gamma(kstar + 1.00 / 2.0);
            double s2 = Calc.Gamma(kstar);
            // E[X^(1/2)] = sqrt(theta) * Gamma(k + 1/2) / Gamma(k), and subtracting mu^2 gives the
            // variance of the fourth root.
            double sigmaApprox = System.Math.Sqrt(theta_star) * s1 / s2 - System.Math.Pow(mu_Y, 2);
            sigmaApprox = System.Math.Sqrt(sigmaApprox);

            return (sigmaApprox);
        }
        /// <summary>
        /// Calculates the Wilson-Hilferty Approximate Upper Prediction Limit
        /// using the Kaplan Meier method with the Wilson Hilferty transformation.
        /// </summary>
        /// <param name="n">The sample size.</param>
        /// <param name="ConfCoef">The confidence coefficient associated with the uppper confidence limit.</param>
        /// <param name="detects">A logical vector indicating which values in the numeric vector x are detects (trues) and non-detects (false).</param>
        /// <param name="data">A numeric vector containing the observations.</param>
        /// <returns></returns>
        public static double calc_Wilson_Hilferty_KM_Approximate_Gamma_Rightsided_UPL(int n, double ConfCoef, double[] detects, double[] data)
        {
            int i;
            double[] c = new double[n];
            for (i = 0; i < n; i++)
            {
                if (double.IsNaN(data[i]) || (data[i] < 0)) return double.NaN;
                c[i] = System.Math.Pow(data[i], (1.0 / 3.0));
            }

            double KM_mean = KM.calc_Kaplan_Meier_Mean(n, c, detects);

            double KM_sd = KM.calc_Kaplan_Meier_Standard_Deviation(n, c, detects);

            double t = Calc.T_Cutoff(n, ConfCoef);

            // A NaN t cutoff, for example from an unsupported n or confidence value, is passed on
            // before any arithmetic.
            if (double.IsNaN(t)) return double.NaN;

            // This is the normal prediction limit for one future value on the cube-root scale:
            // mean + t*sd*sqrt(1 + 1/n). Example with n = 9: the factor is sqrt(10/9) ≈ 1.054.
            double wilsonhilfertyKMUPL = KM_mean + t * KM_sd * System.Math.Sqrt(1.0 + 1.0 / n);

            return (System.Math.Pow(wilsonhilfertyKMUPL, 3));
        }

        /// <summary>
        /// Calculates the Fn -- the derivative of the log gamma function.
        /// </summary>
        /// <param name="x">The x value to calculate is the density for.</param>
        /// <returns>The Fn value associated with the given x in the gamma density.</returns>
        public static double _calc_Fn_Gamma(double x)
        {
            int i, n;
            double t1, t2, t3, t4, t5, t6, t7, t8, t9, xint;
            double Fn = 0.0;
            double p = 0.0;
            double q = 0.0;
            /* x must be > 0 */
            xint = x;
            // The value is split into an integer part n and a fraction t2. The polynomial q
            // approximates Gamma(1 + t2) on [0,1).
            n = ((int)xint);
            t1 = n;
            t2 = xint - t1;
            t3 = t2 * t2;
            t4 = t3 * t2;
            t5 = t4 * t2;
            t6 = t5 * t2;
            t7 = t6 * t2;
            t8 = t7 * t2;
            t9 = t8 * t2;
            q = 1.0 + -0.577191652 * t2
               + 0.988205891 * t3 + -0.897056937 * t4
               + 0.918206857 * t5 + -0.756704078 * t6
             + 0.482199394 * t7 + -0.193527818 * t8
             + 0.035868343 * t9;

            if (xint > 2.0)
            {
                Fn = 0.0;
                // For x > 2, log(t2+1) + ... + log(t2+n-1) is added. This moves the result back
                // from Gamma(1 + t2) to Gamma(x) through the recurrence Gamma(z+1) = z*Gamma(z).
                for (i = 1; i < n; i++)
                {
                    p += System.Math.Log(t2 + i);
                }
                Fn = Fn + p + System.Math.Log(q);
            }
            else if ((xint >= 1.0) && (xint <= 2.0))
            {
                Fn = System.Math.Log(q);
            }
            else if (xint < 1.0 && xint > 0.0)
            {
                // For 0 < x < 1, n is 0 and t2 = x, so log Gamma(x) = log Gamma(1+x) - log x.
                Fn = System.Math.Log(q) - System.Math.Log(t2);
            }
            else
            {
                // Non-positive x has no log-gamma value here, so a large sentinel is returned
                // instead.
                Fn = 1.0E+31;
            }

            return (Fn);
        }
	}
}
