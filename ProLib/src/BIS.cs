using System;
using System.Linq;

namespace ProLib
{
    /// <summary>
    /// Holds the running collections of imputed single values in static fields, so every caller
    /// shares one copy. Each update call builds a new array and replaces the old reference rather
    /// than growing it in place.
    /// </summary>
    public class BIS
    {
        // Declare variables and storaeg arrays
        private static double[] ism_Full_Data;
        /// <summary>
        /// ism_WNDS_Data and ism_WNDS_Detects are always replaced together by UpdateBIS_wNDs and
        /// given the same length, so index i in one matches index i in the other.
        /// </summary>
        private static double[] ism_WNDS_Data;
        private static double[] ism_WNDS_Detects;

        #region Properties

        /// <summary>
        /// Declare read only property for update BIS from all available data
        /// This property is updated by the following method:  
        ///     public static void UpdateBIS_Full(double[] newData, double[] ismData) 
        ///     that is located in this module
        ///     </summary>
        /// <returns>returns an array of doubles representing the BIS of all data</returns>
        public static double[] BIS_Full_Data
        {
            get
            {
                // Returns the stored array itself, not a copy, so a caller that writes into it
                // changes the stored collection. The value is null until UpdateBIS_Full has run
                // with at least one non-null argument.
                return ism_Full_Data;
            }
        }

        /// <summary>
        /// Declare read only property for update BIS from NDs 
        /// This property is updated by the following method:  
        ///     public static void 
        ///     UpdateBIS_wNDs(double[] newData, double[] newDetects, double[] ismData, double[] ismDetects)
        /// that is located in this module
        ///     </summary>
        /// <returns>returns an array of doubles representing the BIS of data 
        /// with >j NDS reported
        /// </returns>
        public static double[] BIS_WNDS_Data
        {
            get
            {
                // Same reference semantics as BIS_Full_Data. Pair this with BIS_WNDS_Detects by
                // index only, since both are set in the same call.
                return ism_WNDS_Data;
            }
        }

        /// <summary>
        /// Declare read only property for update BIS from NDs
        /// This property is updated by the following method:  
        ///     public static void 
        ///     UpdateBIS_wNDs(double[] newData, double[] newDetects, double[] ismData, double[] ismDetects)
        /// that is located in this module
        ///     </summary>
        /// <returns>returns an array of doubles representing the BIS of data
        /// with >j NDS reported
        /// </returns>
        public static double[] BIS_WNDS_Detects
        {
            get
            {
                // Flag array parallel to BIS_WNDS_Data, with the same length and order.
                return ism_WNDS_Detects;
            }
        }
        #endregion

        /// <summary>
        /// This method imputes single values by bootstrapping the mean of
        /// randomly drawn increments.
        /// </summary>
        /// <param name="Replicates">The number of imputations in which to perform</param>
        /// <param name="Increments">The number of results in each imputation</param>
        /// <param name="nboot">This is the number of bootstrap iterations to perform</param>
        /// <param name="n">The number of data points from which to perform imputations</param>
        /// <param name="data">The array of x values (concentration) from which an impuation
        /// can be determined</param>
        /// <returns>An array of imputed statistics of size Replicates</returns>
        public static double[] Classical(int Replicates, int Increments, int nboot, int n, double[] data)
        {
            // Each replicate is the average of nboot bootstrap means. Each bootstrap mean is taken
            // over Increments draws, with replacement, from the first n entries of data. For
            // example, Increments 4 and nboot 100 make 400 draws per replicate. If nboot is 0, the
            // division gives 0/0, which is NaN.
            double[] mean_of_boots = new double[Replicates];
            Random rand_valA = Utility.Rand();
            for (int i = 0; i < Replicates; i++)
            {
                double sumB = 0;
                for (int j = 0; j < nboot; j++)
                {
                    double[] bootInc = new double[Increments];
                    for (int k = 0; k < Increments; k++)
                    {
                        // Random.Next(n) returns 0 to n-1, so n must not exceed data.Length.
                        // Entries past index n-1 are never drawn.
                        int iE = rand_valA.Next(n);
                        bootInc[k] = data[iE];
                    }
                    // Only the running sum is kept; the individual bootstrap means are not stored.
                    sumB = sumB + GStat.calc_Mean(Increments, bootInc);
                }
                // mean_of_boots[i] is the BIS or imputed single value
                mean_of_boots[i] = sumB / (double)(nboot);
            }
            return mean_of_boots;
        }

        /// <summary>
        /// This method imputes single values from data with non-detects using
        /// Kaplan-Meier means of bootstrapped increments.
        /// </summary>
        /// <param name="Replicates">The number of imputations in which to perform</param>
        /// <param name="Increments">The number of results in each imputation</param>
        /// <param name="nBoot">This is the number of bootstrap iterations to perform</param>
        /// <param name="n">The number of data points from which to perform imputations</param>
        /// <param name="data">The array of x values (concentration) from which an impuation
        ///  can be determined</param>
        /// <param name="detects">The array of detection status values, where 1 = detected
        ///  and 0 = non-detected</param>
        /// <param name="ism">The imputed array containing imputed results equal to the lenght of
        /// the number of replicates fed in</param>
        /// <param name="det">This output is either 1 or 0, the detection status of each imputed
        /// array element, where 1 = detected and 0 = non-detected</param>
        public static void
        Kaplan_Meiers(
            int Replicates,
            int Increments,
            int nBoot,
            int n,
            double[] data,
            double[] detects,
            out double[] ism,
            out double[] det)
        {
            // A single generator is used for every draw in this call, so the replicates come from
            // one random stream.
            Random rand_valA = Utility.Rand();
            Calculate_Median_of_Non_Detects(n, data, detects);
            ism = new double[Replicates];
            det = new double[Replicates];
            // There are two stages. The inner loop makes nBoot censored bootstrap estimates, each
            // with its own detect flag. The outer step then treats those estimates as a new
            // censored sample to give one imputed value and flag per replicate.
            for (int i = 0; i < Replicates; i++)
            {
                double[] bootEstimates = new double[nBoot];
                double[] bootDetects = new double[nBoot];
                for (int j = 0; j < nBoot; j++)
                {
                    double[] incValues = new double[Increments];
                    double[] incDetects = new double[Increments];
                    for (int k = 0; k < Increments; k++)
                    {
                        // Value and flag are drawn with the same index, so each pair stays
                        // together in the resample.
                        int iE = rand_valA.Next(n);
                        incValues[k] = data[iE];
                        incDetects[k] = detects[iE];
                    }

                    // When the nondetect count reaches Increments - 1 or more, the Kaplan-Meier
                    // mean is not used. The increment is instead reduced to the median of its
                    // non-detects and flagged 0. For example, with Increments 3, two or three
                    // non-detects take this branch.
                    if (NDStat.get_Nondetect_Count(Increments, incDetects) >= Increments - 1)
                    {
                        bootEstimates[j] = Calculate_Median_of_Non_Detects(Increments, incValues, incDetects);
                        bootDetects[j] = 0;
                    }
                    else
                    {
                        bootEstimates[j] = KM.calc_Kaplan_Meier_Mean(Increments, incValues, incDetects);
                        bootDetects[j] = 1;
                    }
                }
                // check if all are non-detects
                if (NDStat.get_Nondetect_Count(nBoot, bootDetects) == nBoot)
                {
                    ism[i] = Calculate_Median_of_Non_Detects(nBoot, bootEstimates, bootDetects);
                    det[i] = 0;
                }
                else
                {
                    ism[i] = KM.calc_Kaplan_Meier_Mean(nBoot, bootEstimates, bootDetects);
                    det[i] = 1;
                }
            }
        }

        /// <summary>
        /// Takes the median of the entries whose flag is exactly 0, among the first n entries. It
        /// returns 0.0 when no entry has flag 0, so callers get 0.0 rather than NaN on a sample
        /// with no flagged entries.
        /// </summary>
        private static double
          Calculate_Median_of_Non_Detects(int n, double[] data, double[] detects)
        {
            int ii = 0;
            // Sized for the worst case in which all n entries are flagged. Only the first ii slots
            // are passed to the median.
            double[] eData = new double[n];
            for (int i = 0; i < n; i++)
            {
                if (detects[i] == 0)
                {
                    eData[ii] = data[i];
                    ii = ii + 1;
                }
            }
            if (ii == 0)
            {
                return 0.0;
            }
            else
            {
                return GStat.calc_Median(ii, eData);
            }
        }

        /// <summary>
        /// Method to update ISM_Full_Data
        /// </summary>
        /// <param name="newData"></param>
        /// <param name="ismData"></param>
        public static void UpdateBIS_Full(double[] newData, double[] ismData)
        {
            // Combines the stored values with a new batch into a fresh array. Stored values come
            // first and new values follow, so the order of the collection matches the order of the
            // calls. If both arguments are null, the collection is cleared to null.
            if ((newData == null) &&
            (ismData == null))
            {
                ism_Full_Data = null;
                return;
            }
            else if (ismData == null)
            {
                ism_Full_Data = new double[newData.Length];
                for (int i = 0; i < newData.Length; i++)
                {
                    ism_Full_Data[i] = newData[i];
                }
                return;
            }
            else if (newData == null)
            {
                ism_Full_Data = new double[ismData.Length];
                for (int i = 0; i < ismData.Length; i++)
                {
                    ism_Full_Data[i] = ismData[i];
                }
                return;
            }
            else
            {
                // The combined length is the sum of both lengths. For example, 3 stored values
                // plus 2 new ones give 5, with the new ones at indices 3 and 4.
                ism_Full_Data = new double[ismData.Length + newData.Length];
                for (int i = 0; i < ismData.Length; i++)
                {
                    ism_Full_Data[i] = ismData[i];
                }
                for (int i = 0; i < (newData.Length); i++)
                {
                    ism_Full_Data[ismData.Length + i] = newData[i];
                }
                return;
            }

        }
    
        /// <summary>
        /// Convenience method to update the imputed single values with data with Ndets
        /// </summary>
        /// <param name="newData"></param>
        /// <param name="newDetects"></param>
        /// <param name="ismData"></param>
        /// <param name="ismDetects"></param>
        public static void
        UpdateBIS_wNDs(
            double[] newData,
            double[] newDetects,
            double[] ismData,
            double[] ismDetects)
        {
            int n1;
            int n2;
            int nn;
            // Same merge as UpdateBIS_Full, but each values array is paired with its flag array. A
            // non-null values array requires its flag array to be non-null too, or reading .Length
            // throws NullReferenceException.
            if ((newData == null) && (ismData == null))
            {
                ism_WNDS_Data = null;
                ism_WNDS_Detects = null;
                return;
            }
            else if (ismData == null)
            {
                n1 = newData.Length;
                // The pair is cut to the shorter of the values and flags, so the two stored arrays
                // always have equal length. For example, 5 values with 4 flags keep 4 pairs and
                // drop the fifth value.
                if (n1 > newDetects.Length)
                {
                    n1 = newDetects.Length;
                }
                ism_WNDS_Data = new double[n1];
                ism_WNDS_Detects = new double[n1];
                for (int i = 0; i < n1; i++)
                {
                    ism_WNDS_Data[i] = newData[i];
                    ism_WNDS_Detects[i] = newDetects[i];
                }
                return;
            }
            else if (newData == null)
            {
                n1 = ismData.Length;
                if (n1 > ismDetects.Length)
                {
                    n1 = ismDetects.Length;
                }
                ism_WNDS_Data = new double[n1];
                ism_WNDS_Detects = new double[n1];
                for (int i = 0; i < n1; i++)
                {
                    ism_WNDS_Data[i] = ismData[i];
                    ism_WNDS_Detects[i] = ismDetects[i];
                }
                return;
            }
            else
            {
                n1 = newData.Length;
                if (n1 > newDetects.Length)
                {
                    n1 = newDetects.Length;
                }
                n2 = ismData.Length;
                if (n2 > ismDetects.Length)
                {
                    n2 = ismDetects.Length;
                }
                // Stored pairs fill indices 0 to n2-1 and new pairs follow at n2 onward. For
                // example, n2 = 3 and n1 = 2 give nn = 5.
                nn = n1 + n2;
                ism_WNDS_Data = new double[nn];
                ism_WNDS_Detects = new double[nn];
                for (int i = 0; i < n2; i++)
                {
                    ism_WNDS_Data[i] = ismData[i];
                    ism_WNDS_Detects[i] = ismDetects[i];
                }
                for (int i = 0; i < n1; i++)
                {
                    ism_WNDS_Data[n2 + i] = newData[i];
                    ism_WNDS_Detects[n2 + i] = newDetects[i];
                }
                return;
            }
        }
    }
}
