using System;

namespace ProLib
{
    /// <summary>
    /// Every limit here except the nonparametric pair has the form centre ± cutoff × spread ×
    /// sqrt(1 + 1/n). The sqrt term widens the interval to cover a single new observation. For
    /// example, n = 4 gives sqrt(1.25) ≈ 1.118, and as n grows the factor approaches 1.
    /// </summary>
    public class Pred
    {
        /* 
         * Module Pred:  This module contains the subroutines used to generate
         * the Prediction intervals.
        */

        /***************************************************************
        * Normal distribution assumptions and limits for a single observation
        * These functions calculate the prediction limit for a single observation
        * from a sample of data from a normal distribution.
        * Upper Prediction Limit
        *
        * Parameters:
        *    int n is the number of samples
        *    double ConfCoef is the confidence coefficient
        *        a typical number is 0.95
        *    double[] data is an [n] vector of observations
        *            random, positive variables
        *
        * Return:  prediction limits.
        *    double
        *************************************************************/
        public static double 
        calc_Normal_Upper_Limit(
            int n,
            double ConfCoef,
            double[] data)
        {
            double upl;
            double t_cutoff = 0;
            double upl_tvalue;
            // Find mean of raw data
            double mean = GStat.calc_Mean(n, data);
            // Find standard deviation of raw data
            double stdv = GStat.calc_Standard_Deviation(n, mean, data);
            double probability;
            // this method defines confidence at upper tail, so
            // find the equivalent one-tailed probability
            // One-tailed:  ConfCoef
            probability = 1.0 - ((1.0 - ConfCoef) / 2.0);
            // find the T-Value
            t_cutoff = Calc.T_Cutoff(n, probability);
            // T_Cutoff signals an unusable input with NaN. Returning at once keeps NaN from
            // entering the arithmetic and gives callers one value to test for.
            if (Double.IsNaN(t_cutoff))
            {
                return System.Double.NaN;
            }
            upl_tvalue = t_cutoff;// Students t-Test  
            // Uses the mean and the sample standard deviation computed over the first n entries of
            // data.
            upl = mean + upl_tvalue * stdv * System.Math.Sqrt(1.0 + 1.0 / n);
            return upl;
        }

        /// <summary>
        /// Normal distribution assumptions and limits for a single observation
        /// This function calculates the lower prediction limit for a single observation
        /// from a sample of data from a normal distribution.
        /// Lower Prediction Limit
        /// </summary>
        /// <param name="n">number of samples</param>
        /// <param name="ConfCoef">confidence coefficient: a typical number is 0.95</param>
        /// <param name="data">data is an n vector of observations.
        /// Assumption:  random, positive variables</param>
        /// 
        /// <returns>a value based upon Normality and equal
        /// to the one-sided lower prediction limits</returns>
        public static double 
        calc_Normal_Lower_Limit(
            int n,
                double ConfCoef,
                double[] data)
        {
            double lpl;
            double t_cutoff = 0.0;
            double lpl_tvalue;
            double probability;
            // Find mean of raw data
            double mean = GStat.calc_Mean(n, data);
            // Find standard deviation of raw data
            double stdv = GStat.calc_Standard_Deviation(n, mean, data);
            // this method defines confidence at lower tail, so
            // find the equivalent one-tailed probability
            probability = 1.0 - ((1.0 - ConfCoef) / 2.0);

            // find the T-Value
            t_cutoff = Calc.T_Cutoff(n, probability);
            if (Double.IsNaN(t_cutoff))
            {
                return System.Double.NaN;
            }
            lpl_tvalue = t_cutoff; // Students t-Test  
            // This is the mirror of the upper limit: it uses the same cutoff and the same spread
            // term, subtracted instead of added.
            lpl = mean - lpl_tvalue * stdv * System.Math.Sqrt(1.0 + 1.0 / n);          
            return lpl;         
        }

        /// <summary>
        /// This method calculates the confidence bands for 
        /// the future outcomes of the next k observations given by n independent
        /// normally distributed observations.
        /// 
        /// From: Guttman, Irwin, "Statistical Tolerance Regions: 
        /// Classical and Bayesian", 1970.
        /// </summary>
        /// <param name="n">is the sample size the number of samples</param>
        /// <param name="k">is the future sample size</param>
        /// <param name="mean">is the sample mean</param>
        /// <param name="stdv">is the sample standard deviation</param>
        /// <param name="ConfCoef">ConfCoef is the confidence coefficient</param>
        /// <param name="lpl_next_k">lower predictions limit</param>
        /// <param name="upl_next_k">upper prediction limit</param>
        public static void 
        Normal_PL_Next_K_Observations(
            int n,
            int k,
            double mean,
            double stdv,
            double ConfCoef,
            out double lpl_next_k,
            out double upl_next_k)
        {
            double probability;
            // this method defines confidence at upper tail, so
            // find the equivalent one-tailed probability
            probability = 1.0 - ((1.0 - ConfCoef) / 2.0);

            // find the T-Value
            double t_cutoff = Calc.T_Cutoff(n, k, probability);

            // Both outputs are set to NaN before the check, so an early return still assigns the
            // out parameters and leaves both as NaN.
            lpl_next_k = upl_next_k = Double.NaN;
            if (Double.IsNaN(t_cutoff))
            {
                return;
            }

            // get upper and lower for next k from n
            lpl_next_k = mean - t_cutoff * stdv * System.Math.Sqrt(1.0 + 1.0 / n);
            upl_next_k = mean + t_cutoff * stdv * System.Math.Sqrt(1.0 + 1.0 / n);
        }

        /// <summary>
        /// This method calculates the confidence bands for 
        /// the future outcomes of the next k observations given by n independent
        /// normally distributed y_i values.
        /// </summary>
        /// <param name="n">is the sample size the number of samples</param>
        /// <param name="k">is the future sample size</param>
        /// <param name="ConfCoef">ConfCoef is the confidence coefficient</param>
        
        /// <param name="data">data is an n vector of observations.
        /// Assumption:  random, positive variables</param>
        /// <param name="lpl_next_k">lower predictions limit</param>
        /// <param name="upl_next_k">upper prediction limit</param>
        public static void 
        Normal_PL_Next_K_Observations(
            int n,
            int k,
            double ConfCoef,
            double[] data,
            out double lpl_next_k,
            out double upl_next_k)
        {
            // This overload computes the mean and standard deviation itself from the first n
            // entries, then follows the same steps as the overload that takes them as arguments.
            double mean = GStat.calc_Mean(n, data);
            double stdv = GStat.calc_Standard_Deviation(n, mean, data);

            double probability;
            // this method defines confidence at upper tail, so
            // find the equivalent one-tailed probability
            probability = 1.0 - ((1.0 - ConfCoef) / 2.0);

            // find the T-Value
            double t_cutoff = Calc.T_Cutoff(n, k, probability);

            lpl_next_k = upl_next_k = Double.NaN;
            if (Double.IsNaN(t_cutoff))
            {
                return;
            }

            lpl_next_k = mean - t_cutoff * stdv * System.Math.Sqrt(1.0 + 1.0 / n);
            upl_next_k = mean + t_cutoff * stdv * System.Math.Sqrt(1.0 + 1.0 / n);

        }

        /// <summary>
        /// Normal distribution assumptions and limits for a single observation
        /// This function calculates the upper prediction limit for a single observation
        /// from a sample of data from a log-normal distribution.
        /// </summary>
        /// <param name="n">is the Sample size</param>
        /// <param name="ConfCoef">is the confidence coefficient</param>
        /// <param name="raw_data">raw_data is an n vector of observations.
        /// Assumption:  random, positive variables</param>        
        /// <returns>a value based upon Lognormality and equal
        /// to the one-sided upper prediction limits</returns>
        public static double 
        calc_Log_Upper_Limit(
            int n,
            double ConfCoef,
            double[] raw_data)
        {
            double upl, t_cutoff = 0.0, logupl_tvalue;
            double probability;
            // Find mean of log data
            double meanx = GStat.calc_Meanx(n, raw_data);

            // Find stdvx of log data
            double stdvx = GStat.calc_Stdvx(n, raw_data);
            // this method defines confidence at upper tail, so
            // find the equivalent one-tailed probability
            probability = 1.0 - ((1.0 - ConfCoef) / 2.0);

            // find the T-Value
            t_cutoff = Calc.T_Cutoff(n, probability);
            if (Double.IsNaN(t_cutoff))
            {
                return System.Double.NaN;
            }
            logupl_tvalue = t_cutoff; // Students t-Test   
            // The limit is built on the log scale and then exponentiated. A finite result is
            // therefore always positive, and the interval is not symmetric about the
            // back-transformed mean.
            upl =  System.Math.Exp(meanx + logupl_tvalue * stdvx * System.Math.Sqrt(1.0 + 1.0 / n));
            return upl;           
        }

        /// <summary>
        /// Normal distribution assumptions and limits for a single observation
        /// This function calculates the lower prediction limit for a single observation
        /// from a sample of data from a log-normal distribution.
        /// Lower Prediction Limit
        /// </summary>
        /// <param name="n">is the Sample size</param>
        /// <param name="ConfCoef">is the confidence coefficient</param>
        /// <param name="raw_data">raw_data is an n vector of observations.
        /// Assumption:  random, positive variables</param>
        /// <returns>a value based upon lognormality and equal
        /// to the one-sided lower prediction limits</returns>
        public static double 
        calc_Log_Lower_Limit(
            int n,
            double ConfCoef,
            double[] raw_data)
        {
            double lpl, t_cutoff = 0.0, loglpl_tvalue;
            double probability;

            // Find mean of log data  
            double meanx = GStat.calc_Meanx(n, raw_data);

            // Find stdvx of log data 
            double stdvx = GStat.calc_Stdvx(n, raw_data);
            // this method defines confidence at lower tail, so
            // find the equivalent one-tailed probability
            probability = 1.0 - ((1.0 - ConfCoef) / 2.0);

            // find the T-Value
            t_cutoff = Calc.T_Cutoff(n, probability);
            if (Double.IsNaN(t_cutoff))
            {
                return System.Double.NaN;
            }
            loglpl_tvalue = t_cutoff; // Students t-Test       

           // Exponentiating keeps the lower limit above zero even when the log-scale limit is
           // negative.
           lpl = System.Math.Exp(meanx - loglpl_tvalue * stdvx * System.Math.Sqrt(1.0 + 1.0 / n));           
           return lpl;           
        }

        /// <summary>
        /// This method calculates the confidence bands for 
        /// the future outcomes of the next k observations given by n independent
        /// Log-normally distributed observations.        
        /// </summary>
        /// <param name="n">is the sample size the number of samples</param>
        /// <param name="k">is the future sample size</param>        
        /// <param name="meanx">is the mean 
        ///     based upon log-transformation of data</param> <param name="stdvx">is the sample standard deviation
        ///     based upon log-transformation of data</param> <param name="ConfCoef">ConfCoef is the confidence coefficient</param> 
        /// <param name="lpl_next_k">lower predictions limit</param> 
        /// <param name="upl_next_k">upper prediction limit</param>
        public static void 
        Log_PL_Next_K_Observations(
            int n,
            int k,
            double meanx,
            double stdvx,
            double ConfCoef,            
            out double lpl_next_k,
            out double upl_next_k)
        { 
            double probability;
            // this method defines confidence at upper tail, so
            // find the equivalent one-tailed probability
            probability = 1.0 - ((1.0 - ConfCoef) / 2.0);

            // find the T-Value
            double t_cutoff = Calc.T_Cutoff(n, k, probability);

            // Both outputs are preset to NaN so an early return leaves them NaN. meanx and stdvx
            // must already be on the log scale, because only the limits are exponentiated.
            lpl_next_k = upl_next_k = Double.NaN;
            if (Double.IsNaN(t_cutoff))
            {
                return;
            }

            lpl_next_k = System.Math.Exp(meanx - t_cutoff * stdvx * System.Math.Sqrt(1.0 + 1.0 / n));
            upl_next_k = System.Math.Exp(meanx + t_cutoff * stdvx * System.Math.Sqrt(1.0 + 1.0 / n));
        }

        /// <summary>
        /// Subroutine to calculate Chebyshev prediction limits for a single 
        /// observation from a sample of data from any distribution.
        /// </summary>
        /// <param name="n">number of samples</param>
        /// <param name="ConfCoef">confidence coefficient a typical number is 0.95</param>
        /// <param name="data">is an [n] vector of observations</param>
        /// <param name="cheb_lpl">Chebysev's lower prediciton limit</param>
        /// <param name="cheb_upl">Chebysev's upper prediction limit</param>
        public static void
        calc_Chebyshev_Limits(
            int n,
            double ConfCoef,
            double[] data,
            out double cheb_lpl,
            out double cheb_upl)
        {
            double chebyshev;
            double mean = GStat.calc_Mean(n, data);
            double stdv = GStat.calc_Standard_Deviation(n, mean, data);
            // The cutoff comes from ConfCoef alone and does not depend on n or on any
            // distribution.
            chebyshev = Calc.Chebyshev_Two_Sided_Cutoff(ConfCoef);

            // If the mean, the standard deviation or the cutoff is NaN, both limits are set to NaN
            // together.
            if (Double.IsNaN(mean) || Double.IsNaN(stdv) || Double.IsNaN(chebyshev) )
            {
                cheb_lpl = cheb_upl = Double.NaN;
                return;
            }

            cheb_lpl = mean - chebyshev * stdv * System.Math.Sqrt(1.0 + 1.0 / n);
            cheb_upl = mean + chebyshev * stdv * System.Math.Sqrt(1.0 + 1.0 / n);
        }

        /// Nonparametric prediction limits for any sample 
        
        /// <summary>
        /// A subroutine to perform the resample procedure 
        /// (interpolation) on the sorted data
        /// </summary>
        /// <param name="n">is the data length</param>
        /// <param name="ConfCoef">is the confidence coefficient</param>
        /// <param name="raw_data">raw_data is an n vector of observations.
        /// Assumption:  random, positive variables</param>
        /// <returns></returns>
        public static double 
        calc_Nonparametric_Upper_Limit(
            int n,
            double ConfCoef,
            double[] raw_data)
        {
            int lo, hi;
            double location = 0.0, fraction = 0.0, orderdiff;
            double prediction_limit = 0.0;
            double ucl_prob;
            // The data are sorted before the size check. For n < 2 the sorted array is discarded
            // and NaN is returned.
            double[] ordered_data = Transform.get_Ordered_Array(n, raw_data);

            if (n < 2)
            {
                return System.Double.NaN;
            }

            // The bounds are open at both ends, so ConfCoef values of 0 and 1 also give NaN.
            if (ConfCoef <= 0 || ConfCoef >= 1)
            {
                return System.Double.NaN;
            }

            // 1 - (1-ConfCoef)/2 is the one-sided value of ConfCoef
            ucl_prob = 1.0 - (1.0 - ConfCoef) / 2.0;

            // Adjust location to avoid out of bounds
            location = ucl_prob * (n + 1);
            // When the position reaches n, no order statistic lies above it, so the sample maximum
            // is returned. For example, n = 9 with ConfCoef 0.9 gives 9.5, which returns the
            // maximum.
            if (location >= n)
            {
                // return maximum 
                return ordered_data[n - 1];
            }

            // Interpolation zone            
            lo = (int)(location - 1.0);
            hi = (int)(location);
            fraction = location - hi;

            // difference between the two values
            orderdiff = ordered_data[hi] - ordered_data[lo];

            // base value increased by the fractional amount
            prediction_limit = ordered_data[lo] + (fraction * orderdiff);
            return prediction_limit;
        }

        /// <summary>
        /// A subroutine to perform the resample procedure 
        /// (interpolation) on the sorted data
        /// </summary>
        /// <param name="n">is the data length</param> 
        /// <param name="ConfCoef">is the confidence coefficient</param>
        /// <param name="raw_data">raw_data is an n vector of observations.
        /// Assumption:  random, positive variables</param>
        /// <returns></returns>
        public static double 
        calc_Nonparametric_Lower_Limit(
            int n,
            double ConfCoef,
            double[] raw_data)
        {
            int lo, hi;
            double location = 0, fraction = 0, orderdiff;
            double prediction_limit = 0;
            double lcl_prob;
            double[] ordered_data = Transform.get_Ordered_Array(n, raw_data);

            if (n < 2)
            {
                return System.Double.NaN;
            }
            if (ConfCoef <= 0 || ConfCoef >= 1)
            {
                return System.Double.NaN;
            }

            // 1 - (1-ConfCoef)/2 is the one-sided value of ConfCoef
            lcl_prob = 1.0 - (1.0 - ConfCoef) / 2.0;
            // Rank position (1 − p)(n + 1) from the bottom. For example, n = 39 and ConfCoef 0.9
            // give 0.05 × 40 = 2.
            location = (1.0 - lcl_prob) * (n + 1);
            if (location < 1.0) { return ordered_data[0]; }

            // Interpolation zone            
            lo = (int)(location - 1.0);
            hi = (int)(location);
            fraction = location - hi;

            // difference between the two values
            orderdiff = ordered_data[hi] - ordered_data[lo];

            // base value increased by the fractional amount
            prediction_limit = ordered_data[lo] + (fraction * orderdiff);
            return prediction_limit;
        }

        /// <summary>
        /// Normal distribution assumptions and limits for a single observation
        /// This function calculates the upper prediction limit for a single observation
        /// from a sample of data from a normal distribution.
        /// </summary>
        /// <param name="n">n is the number of samples</param>
        /// <param name="ConfCoef">is the confidence coefficient
        /// a typical number is 0.95</param>
        /// <param name="data">is an [n] vector of observations
        /// Assumption:  random, positive variables</param>        
        /// <param name="detects">is the array of detection status that
        /// distinguishes between detected (0) and undetected (1)
        /// concentration.  0 -> data is a detect.  >0-> data is a non-detect.</param>
        /// <returns></returns>
        public static double
        calc_Normal_MLE_Upper_Limit(
            int n,
            double ConfCoef,
            double[] data,
            double[] detects)
        {
            double upl;
            double t_cutoff = 0;
            double upl_tvalue;
            // Find MLE mean and standard deviation
            double mean = MLE.calc_MLE_Mean(n, data, detects);
            double stdv = MLE.calc_MLE_Stdv(n, data, detects);
            double probability;
            // this method defines confidence at upper tail, so
            // find the equivalent one-tailed probability
            // One-tailed:  ConfCoef
            probability = 1.0 - ((1.0 - ConfCoef) / 2.0);
            // find the T-Value
            t_cutoff = Calc.T_Cutoff(n, probability);
            if (Double.IsNaN(t_cutoff))
            {
                return System.Double.NaN;
            }
            upl_tvalue = t_cutoff;// Students t-Test  
            upl = mean + upl_tvalue * stdv * System.Math.Sqrt(1.0 + 1.0 / n);
            return upl;
        }

        /// <summary>
        /// Normal distribution assumptions and limits for a single observation
        /// This function calculates the lower prediction limit for a single observation
        /// from a sample of data from a normal distribution.
        /// </summary>
        /// <param name="n">n is the number of samples</param>
        /// <param name="ConfCoef">is the confidence coefficient
        /// a typical number is 0.95</param>
        /// <param name="data">is an [n] vector of observations
        /// Assumption:  random, positive variables</param>  
        /// <param name="detects">is the array of detection status that
        /// distinguishes between detected (0) and undetected (1)
        /// concentration.  0 -> data is a detect.  >0-> data is a non-detect.</param>
        /// <returns></returns>
        public static double 
        calc_Normal_MLE_Lower_Limit(
            int n,
            double ConfCoef,
            double[] data,
            double[] detects)
        {
            // Mirror of calc_Normal_MLE_Upper_Limit: same maximum-likelihood estimates and same
            // cutoff, subtracted instead of added.
            double lpl;
            double t_cutoff = 0.0;
            double lpl_tvalue;
            double probability;
            // Find MLE mean
            double mean = MLE.calc_MLE_Mean(n, data, detects);
            // Find MLE standard deviation
            double stdv = MLE.calc_MLE_Stdv(n, data, detects);
            // this method defines confidence at lower tail, so
            // find the equivalent one-tailed probability
            probability = 1.0 - ((1.0 - ConfCoef) / 2.0);

            // find the T-Value
            t_cutoff = Calc.T_Cutoff(n, probability);
            if (Double.IsNaN(t_cutoff))
            {
                return System.Double.NaN;
            }
            lpl_tvalue = t_cutoff; // Students t-Test  
            lpl = mean - lpl_tvalue * stdv * System.Math.Sqrt(1.0 + 1.0 / n);
            return lpl;
        }

        /// <summary>
        /// This method calculates the confidence bands for 
        /// the future outcomes of the next k observations given by n independent
        /// normally distributed observations.
        /// </summary>
        /// <param name="n">is the sample size the number of samples</param>
        /// <param name="k">is the future sample size</param>        
        /// <param name="ConfCoef">ConfCoef is the confidence coefficient</param>        
        /// <param name="data">data is an n vector of observations.
        /// Assumption:  random, positive variables</param>
        /// <param name="detects">is the array of detection status that
        /// distinguishes between detected (0) and undetected (1)
        /// concentration.  0 -> data is a detect.  >0-> data is a non-detect.</param>
        /// <param name="lpl_next_k">lower predictions limit</param>
        /// <param name="upl_next_k">upper prediction limit</param>
        public static void
        KM_Normal_PL_Next_K_Observations(
            int n,
            int k,
            double ConfCoef,
            double[] data,
            double[] detects,
            out double lpl_next_k,
            out double upl_next_k)
        {
            // The Kaplan-Meier mean and standard deviation replace the sample statistics. k still
            // affects only the cutoff.
            double mean = KM.calc_Kaplan_Meier_Mean(n, data, detects);
            double stdv = KM.calc_Kaplan_Meier_Standard_Deviation(n, data, detects);

            double probability;
            // this method defines confidence at upper tail, so
            // find the equivalent one-tailed probability
            probability = 1.0 - ((1.0 - ConfCoef) / 2.0);

            // find the T-Value
            double t_cutoff = Calc.T_Cutoff(n, k, probability);

            // Both outputs are preset to NaN, so an early return leaves both NaN.
            lpl_next_k = upl_next_k = Double.NaN;
            if (Double.IsNaN(t_cutoff))
            {
                return;
            }

            lpl_next_k = mean - t_cutoff * stdv * System.Math.Sqrt(1.0 + 1.0 / n);
            upl_next_k = mean + t_cutoff * stdv * System.Math.Sqrt(1.0 + 1.0 / n);

        }

        /// <summary>
        /// Normal distribution assumptions and limits for a single observation
        /// This function calculates the upper prediction limit for a single observation
        /// from a sample of data from a log-nnormal distribution.
        /// </summary>
        /// <param name="n">n is the number of samples</param>
        /// <param name="ConfCoef">is the confidence coefficient
        /// a typical number is 0.95</param>
        /// <param name="data">is an [n] vector of observations
        /// Assumption:  random, positive variables</param> 
        /// <param name="detects">is the array of detection status that
        /// distinguishes between detected (0) and undetected (1)
        /// concentration.  0 -> data is a detect.  >0-> data is a non-detect.</param>
        /// 
        /// <returns></returns>
        public static double
        calc_Log_ROS_Upper_Limit(
            int n,
            double ConfCoef,
            double[] data,
            double[] detects)
        {
            double upl, t_cutoff = 0.0, logupl_tvalue;

            // this method defines confidence at upper tail, so
            // find the equivalent one-tailed probability
            double probability = 1.0 - ((1.0 - ConfCoef) / 2.0);


            // calculate ROS estimated values
            double[] rosArray = Transform.get_ROS_Log_Estimated_Array(n, data, detects);
            // Find mean of log data
            double meanx = GStat.calc_Meanx(n, rosArray);

            // Find stdvx of log data
            double stdvx = GStat.calc_Stdvx(n, rosArray);

            // find the T-Value
            t_cutoff = Calc.T_Cutoff(n, probability);
            if (Double.IsNaN(t_cutoff))
            {
                return System.Double.NaN;
            }
            logupl_tvalue = t_cutoff; // Students t-Test   
            // Exponentiated as in calc_Log_Upper_Limit, so a finite result is always positive.
            upl =  System.Math.Exp(meanx + logupl_tvalue * stdvx * System.Math.Sqrt(1.0 + 1.0 / n));           
            return upl;
        }

        /// <summary>
        /// Normal distribution assumptions and limits for a single observation
        /// This function calculates the lower prediction limit for a single observation
        /// from a sample of data from a log-normal distribution.
        /// Lower Prediction Limit
        /// </summary>
        /// <param name="n">n is the number of samples</param>
        /// <param name="ConfCoef">is the confidence coefficient
        /// a typical number is 0.95</param>
        /// <param name="data">is an [n] vector of observations
        /// Assumption:  random, positive variables</param> 
        /// <param name="detects">is the array of detection status that
        /// distinguishes between detected (0) and undetected (1)
        /// concentration.  0 -> data is a detect.  >0-> data is a non-detect.</param> 
        /// 
        /// <returns></returns>
        public static double
        calc_Log_ROS_Lower_Limit(
            int n,
            double ConfCoef,
            double[] data,
            double[] detects)
        {
            double lpl, t_cutoff = 0.0, loglpl_tvalue;
            double probability;

            // this method defines confidence at lower tail, so
            // find the equivalent one-tailed probability
            probability = 1.0 - ((1.0 - ConfCoef) / 2.0);


            // calculate ROS estimated values
            double[] rosArray = Transform.get_ROS_Log_Estimated_Array(n, data, detects);
            // Find mean of log data  
            double meanx = GStat.calc_Meanx(n, rosArray);

            // Find stdvx of log data 
            double stdvx = GStat.calc_Stdvx(n, rosArray);
            
            // find the T-Value
            t_cutoff = Calc.T_Cutoff(n, probability);
            if (Double.IsNaN(t_cutoff))
            {
                return System.Double.NaN;
            }
            loglpl_tvalue = t_cutoff; // Students t-Test       
            lpl =  System.Math.Exp(meanx - loglpl_tvalue * stdvx * System.Math.Sqrt(1.0 + 1.0 / n));           
            return lpl;
        }

        /// <summary>
        /// This method calculates the confidence bands for 
        /// the future outcomes of the next k observations given by n independent
        /// Log-normally distributed observations.         
        /// </summary>
        /// <param name="n">is the sample size the number of samples</param>
        /// <param name="k">is the future sample size</param>        
        /// <param name="ConfCoef">ConfCoef is the confidence coefficient</param>        
        /// <param name="data">data is an n vector of observations.
        /// Assumption:  random, positive variables</param>
        /// <param name="detects">is the array of detection status that
        /// distinguishes between detected (0) and undetected (1)
        /// concentration.  0 -> data is a detect.  >0-> data is a non-detect.</param>
        /// <param name="lpl_next_k">lower predictions limit</param>
        /// <param name="upl_next_k">upper prediction limit</param>
        public static void
        KM_Log_PL_Next_K_Observations(
            int n,
            int k,
            double ConfCoef,
            double[] data,
            double[] detects,
            out double lpl_next_k,
            out double upl_next_k)
        {
            // The data are log-transformed before the Kaplan-Meier step, so meanx and stdvx are on
            // the log scale and the flags still line up with the data by index.
            double[] rosArray= Transform.get_Log_Transformed_Array(n, data);

            double meanx = KM.calc_Kaplan_Meier_Mean(n, rosArray, detects);
            double stdvx = KM.calc_Kaplan_Meier_Standard_Deviation(n, rosArray, detects);
            double probability;

            // this method defines confidence at upper tail, so
            // find the equivalent one-tailed probability
            probability = 1.0 - ((1.0 - ConfCoef) / 2.0);

            // find the T-Value
            double t_cutoff = Calc.T_Cutoff(n, k, probability);

            lpl_next_k = upl_next_k = Double.NaN;
            if (Double.IsNaN(t_cutoff))
            {
                return;
            }

            // Limits are exponentiated back from the log scale, so finite results are positive and
            // asymmetric about exp(meanx).
            lpl_next_k =  System.Math.Exp(meanx - t_cutoff * stdvx * System.Math.Sqrt(1.0 + 1.0 / n));
            upl_next_k =  System.Math.Exp(meanx + t_cutoff * stdvx * System.Math.Sqrt(1.0 + 1.0 / n));

        }

        /// <summary>
        /// This procedure calculates an upper prediction limit using a modified Chebyshev equation.  
        /// </summary>
        /// <param name="n">n is the number of samples</param>
        /// <param name="ConfCoef">ConfCoef is the confidence coefficient</param>   
        /// <param name="data">is an [n] vector of observations
        /// Assumption:  random, positive variables</param>     
        /// <param name="detects">is the array of detection status that
        /// distinguishes between detected (0) and undetected (1)
        /// concentration.  0 -> data is a detect.  >0-> data is a non-detect.</param>
        /// 
        /// <returns>value of this Chebysev upper prediction limit</returns>
        public static double
        calc_KM_Chebyshev_Upper_Limit(
            int n,
            double ConfCoef,
            double[] data,
            double[] detects)
        {
            double mean = 0;
            double stdv = 0;
            double chebyshev = 0;
            double upl;
            // The cutoff is checked before the Kaplan-Meier statistics are computed, so a bad
            // ConfCoef returns NaN without any estimation work. A NaN mean or standard deviation
            // is not checked and passes through into the result.
            chebyshev = Calc.Chebyshev_Two_Sided_Cutoff(ConfCoef);
            if (Double.IsNaN(chebyshev))
            {
                return System.Double.NaN;
            }
            mean = KM.calc_Kaplan_Meier_Mean(n, data, detects);
            stdv = KM.calc_Kaplan_Meier_Standard_Deviation(n, data, detects);
            upl = mean + chebyshev * stdv * System.Math.Sqrt(1.0 + 1.0 / n);
            return upl;
        }

        /// <summary>
        /// This procedure calculates a lower prediction limit using a modified Chebyshev equation.
        /// </summary>
        /// <param name="n">n is the number of samples</param>
        /// <param name="ConfCoef">ConfCoef is the confidence coefficient</param>   
        /// <param name="data">is an [n] vector of observations
        /// Assumption:  random, positive variables</param>        
        /// <param name="detects">is the array of detection status that
        /// distinguishes between detected (0) and undetected (1)
        /// concentration.  0 -> data is a detect.  >0-> data is a non-detect.</param>
        /// 
        /// <returns></returns>
        public static double
        calc_KM_Chebyshev_Lower_Limit(
            int n,
            double ConfCoef,
            double[] data,
            double[] detects)
        {
            double mean = 0;
            double stdv = 0;
            double chebyshev = 0;
            double lpl;

            // Same order as the upper Chebyshev limit: the cutoff is checked first, then the
            // Kaplan-Meier statistics are computed.
            chebyshev = Calc.Chebyshev_Two_Sided_Cutoff(ConfCoef);
            if (Double.IsNaN(chebyshev))
            {
                return System.Double.NaN;
            }
            mean = KM.calc_Kaplan_Meier_Mean(n, data, detects);
            stdv = KM.calc_Kaplan_Meier_Standard_Deviation(n, data, detects);
            lpl = mean - chebyshev * stdv * System.Math.Sqrt(1.0 + 1.0 / n);
            return lpl;

        }

        /// <summary>
        /// Normal distribution assumptions and limits for a single observation
        /// This function calculates the upper prediction limit for a single observation
        /// from a sample of parameters determined by Kaplan-Meier censored normal regression 
        /// methods.
        /// </summary>
        /// <param name="n">n is the number of samples</param>
        /// <param name="ConfCoef">is the confidence coefficient
        /// a typical number is 0.95</param>
        /// <param name="data">is an [n] vector of observations
        /// Assumption:  random, positive variables</param>
        /// <param name="detects">is the array of detection status that
        /// distinguishes between detected (0) and undetected (1)
        /// concentration.  0 -> data is a detect.  >0-> data is a non-detect.</param>
        /// <returns></returns>
        public static double
        calc_KM_T_Upper_Limit(
            int n,
            double ConfCoef,
            double[] data,
            double[] detects)
        {
            double upl;
            double t_cutoff = 0;
            double upl_tvalue;
            // Find Kaplan-Meier mean and standard deviation
            double mean = KM.calc_Kaplan_Meier_Mean(n, data, detects);
            double stdv = KM.calc_Kaplan_Meier_Standard_Deviation(n, data, detects);
            double probability;
            // this method defines confidence at upper tail, so
            // find the equivalent one-tailed probability
            // One-tailed:  ConfCoef
            probability = 1.0 - ((1.0 - ConfCoef) / 2.0);
            // find the T-Value
            t_cutoff = Calc.T_Cutoff(n, probability);
            if (Double.IsNaN(t_cutoff))
            {
                return System.Double.NaN;
            }
            upl_tvalue = t_cutoff;// Students t-Test  
            upl = mean + upl_tvalue * stdv * System.Math.Sqrt(1.0 + 1.0 / n);
            return upl;
        }

        /// <summary>
        /// Normal distribution assumptions and limits for a single observation
        /// This function calculates the lower prediction limit for a single observation
        /// from a sample of parameters determined by Kaplan-Meier censored normal regression 
        /// methods.
        /// </summary>
        /// <param name="n">n is the number of samples</param>
        /// <param name="ConfCoef">is the confidence coefficient
        /// a typical number is 0.95</param>
        /// <param name="data">is an [n] vector of observations
        /// Assumption:  random, positive variables</param>  
        /// <param name="detects">is the array of detection status that
        /// distinguishes between detected (0) and undetected (1)
        /// concentration.  0 -> data is a detect.  >0-> data is a non-detect.</param>
        /// <returns></returns>
        public static double 
        calc_KM_T_Lower_Limit(
            int n,
            double ConfCoef,
            double[] data,
            double[] detects)
        {
            double lpl;
            double t_cutoff = 0.0;
            double lpl_tvalue;
            double probability;
            // Find Kaplan-Meier mean
            double mean = KM.calc_Kaplan_Meier_Mean(n, data, detects);
            // Find Kaplan-Meier standard deviation
            double stdv =   KM.calc_Kaplan_Meier_Standard_Deviation(n, data, detects);
            // this method defines confidence at lower tail, so
            // find the equivalent one-tailed probability
            probability = 1.0 - ((1.0 - ConfCoef) / 2.0);

            // find the T-Value
            t_cutoff = Calc.T_Cutoff(n, probability);
            if (Double.IsNaN(t_cutoff))
            {
                return System.Double.NaN;
            }
            lpl_tvalue = t_cutoff; // Students t-Test  
            lpl = mean - lpl_tvalue * stdv * System.Math.Sqrt(1.0 + 1.0 / n);
            return lpl;
        }

        
        /// <summary>
        /// This procedure calculates a symmetric prediction interval
        /// using a Z-statistic.  
        /// </summary>
        /// <param name="n">n is the number of samples</param>
        /// <param name="ConfCoef">confidence coefficient</param>
        /// <param name="data">is an [n] vector of observations
        /// Assumption:  random, positive variables</param>        
        /// <param name="detects">is the array of detection status that
        /// distinguishes between detected (0) and undetected (1)
        /// concentration.  0 -> data is a detect.  >0-> data is a non-detect.</param>
        /// <param name="lpl">lower prediction limit</param>
        /// <param name="upl">upper prediction limit</param>
        public static void
        KM_Z_Prediction_Limits(
            int n,
            double ConfCoef,
            double[] data,
            double[] detects,
            out double lpl,
            out double upl)
        {
            // With ConfCoef 0.95 this gives 0.975, so the quantile is requested at 0.025.
            double probability = 1.0 - (1.0 - ConfCoef) / 2.0;
            double mean = KM.calc_Kaplan_Meier_Mean(n, data, detects);
            double stdv = KM.calc_Kaplan_Meier_Standard_Deviation(n, data, detects);
            double zValue = Calc.Normal_Quantile(1.0 - probability);

            // Both outputs start as NaN. They stay NaN unless probability is strictly between 0
            // and 1 and the quantile, mean and standard deviation are all not NaN.
            lpl = upl = Double.NaN;
            if (probability <= 0.0 || probability >= 1.0 ||
                Double.IsNaN(zValue) || Double.IsNaN(mean) || Double.IsNaN(stdv))
            {
                return;
            }

            lpl = mean - zValue * stdv * System.Math.Sqrt(1.0 + 1.0 / n);
            upl = mean + zValue * stdv * System.Math.Sqrt(1.0 + 1.0 / n);
        }

    }
}
