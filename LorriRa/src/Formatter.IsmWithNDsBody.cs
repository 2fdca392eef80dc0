/*
 * Builds a two-column text report that compares a discrete data set of detects and non-detects
 * with simulated equivalent data and, when one is supplied, with an existing set of such data. The
 * single method first computes summary and Kaplan-Meier statistics for the discrete data. It then
 * prints either a discrete-only table or a side-by-side table against the existing set. Next it
 * simulates data with BIS.Kaplan_Meiers and prints that set's statistics. When an existing set is
 * present, it also reads the arrays that BIS exposes after BIS.UpdateBIS_wNDs, so that call must
 * come first. The report ends by passing the existing set, possibly null, to BIS_With_NDs_BTVs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using ProLib;


namespace LorriRa
{
    public partial class Formatter
    {             

        //--------------------      
        // Simulated with prev ISM   
        private void BIS_With_NDS_Body(IOutputFormatter outF, Boolean Fp_Flag, int r, int m, int nboot, string varName, string prev_ismName, double[] raw_data, double[] raw_detects, double[] raw_prev_bisData, double[] raw_prev_bisDetects)
        {          
           
             // Width arrays for the formatter's split-row printers. Each array's length matches
             // the number of text arguments of the printer it is given to; for example,
             // two_Pair_Widths has four entries for the label, value, label, value taken by
             // PrintSplitTwoBothColumns.
             int[] label_Value_Widths = new int[] { 5, 1 };
             int[] two_Title_Widths = new int[] { 6, 6 };
             int[] pair_And_Title_Widths = new int[] { 5, 1, 6 };
             int[] title_And_Pair_Widths = new int[] { 6, 5, 1 };
             int[] label_And_Confidence_Widths = new int[] { 4, 1, 1, 1 };
             int[] two_Pair_Widths = new int[] { 5, 1, 5, 1 };
            
            bool antherror, prev_antherror;
            double[] data, detects, prev_bisData, prev_bisDetects, bisData1, bisDetects1;
            // All six arrays start null because they are filled only through out parameters. On
            // the path without an existing set, prev_bisData and prev_bisDetects are never filled,
            // yet they are still passed to BIS.UpdateBIS_wNDs and BIS_With_NDs_BTVs.
            data = null; detects = null; prev_bisData = null; prev_bisDetects = null; bisData1 = null; bisDetects1 = null;

            // raw data
            PStat.Data_Fix(raw_data, raw_detects, out data, out detects, out antherror);
            // N counts the array produced by PStat.Data_Fix, while raw_num_obs and raw_num_miss
            // are counted on raw_data itself. The observation and missing counts printed below
            // therefore describe the input before Data_Fix, and the other statistics describe its
            // output.
            int N = PStat.calc_Number_Observations(data);           
            int raw_num_obs = PStat.calc_Number_Observations(raw_data);            
            int raw_num_miss = PStat.get_No_Observation_Count(raw_data.Length, raw_data);
            double minimum = GStat.calc_Minimum(N, data);
            double maximum = GStat.calc_Maximum(N, data);
            double bar = GStat.calc_Mean(N, data);
            double median = GStat.calc_Median(N, data);
            double geo_bar = GStat.calc_Geometric_Mean(N, data);
            double standard_deviation = GStat.calc_Standard_Deviation(N, data);
            int num_distinct = Calc.Distinct_Count(N, data);
            int num_detect = NDStat.get_Detect_Count(N, detects);
            int num_nondetect = NDStat.get_Nondetect_Count(N, detects);
            // The 100.0 factor makes the division floating point; for example, 3 non-detects among
            // N = 12 gives 25. With N = 0 the result is NaN rather than an exception.
            double percent_nondetect = 100.0 * num_nondetect / N;
            double min_nondetect = GStat.calc_Minimum_Nondetect(N, data, detects);
            double max_nondetect = GStat.calc_Maximum_Nondetect(N, data, detects);

            // detects
            double[] obs = Transform.get_Observed_Data_Array(N, data, detects);
            // obs holds only the detected values and No is their count. Every detect-only
            // statistic in this block uses No as its length, not N.
            int No = PStat.calc_Number_Observations(obs);
            double o_minimum = GStat.calc_Minimum(No, obs);
            double o_maximum = GStat.calc_Maximum(No, obs);
            double o_bar = GStat.calc_Mean(No, obs);
            double o_median = GStat.calc_Median(No, obs);
            double o_geo_bar = GStat.calc_Geometric_Mean(No, obs);
            // The standard deviation is given the mean o_bar computed just above. The CV that
            // follows divides by that mean, so a mean of zero gives infinity or NaN instead of
            // throwing.
            double o_standard_deviation = GStat.calc_Standard_Deviation(No, o_bar, obs);
            double o_cv = o_standard_deviation / o_bar;

            // The Kaplan-Meier calls take the full data with its detect flags, so non-detects take
            // part here, unlike in the detect-only block above.
            double kmMean = KM.calc_Kaplan_Meier_Mean(N, data, detects);
            double kmSEM = KM.calc_Kaplan_Meier_SEM(N, data, detects);
            double kmVar = KM.calc_Kaplan_Meier_Variance(N, data, detects);
            double kmStdDev = KM.calc_Kaplan_Meier_Standard_Deviation(N, data, detects);
            // The coefficient of variation is the KM standard deviation over the KM mean; for
            // example, 2.0 over 8.0 gives 0.25.
            double kmCV = kmStdDev / kmMean;
                      

            // These are declared without values because the simulated-data statistics are assigned
            // only after the branch. diff_Ms is assigned twice: first, in the existing-set branch,
            // as the gap between the discrete and existing KM means, and then again after
            // simulation.
            int No_bis1;
            double minm, maxm, meanm, medm, geo_barm, sdm, km1Mean, km1SEM, km1Var, km1StdDev, km1CV, diff_Ms;

            // If either existing array is null, the discrete-only layout is chosen. The same test
            // is repeated after simulation, so the second table follows the same choice as the
            // first.
            if ((raw_prev_bisData == null) || (raw_prev_bisDetects == null))
            {
                outF.PrintTitleLine(12, varName + " - Discrete Statistics using Detects and Non-Detects");
                // This row appears only when raw_data has missing entries, so the table is one row
                // shorter otherwise.
                if (raw_num_miss > 0)
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of Observations  ", SForm.get_String(Fp_Flag, raw_num_obs), "Number of Missing Observations  ", SForm.get_String(Fp_Flag, raw_num_miss));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Existing Data Set Size (n)  ", SForm.get_String(Fp_Flag, N), "Number of Detects  ", SForm.get_String(Fp_Flag, num_detect));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Minimum  ", SForm.get_String(Fp_Flag, minimum), "Number of Non-Detects  ", SForm.get_String(Fp_Flag, num_nondetect));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean  ", SForm.get_String(Fp_Flag, bar), "Percentage of Non-Detects  ", SForm.get_String(Fp_Flag, percent_nondetect) + "%");
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Geometric Mean  ", SForm.get_String(Fp_Flag, geo_bar), "Number of Distinct Observations  ", SForm.get_String(Fp_Flag, num_distinct));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Median  ", SForm.get_String(Fp_Flag, median), "Minimum Non-Detect  ", SForm.get_String(Fp_Flag, min_nondetect));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Standard Deviation  ", SForm.get_String(Fp_Flag, standard_deviation), "Maximum Non-Detect  ", SForm.get_String(Fp_Flag, max_nondetect));
                // Maximum sits alone on its row with an empty right cell, because the left column
                // of this block has one more entry than the right.
                outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "Maximum  ", SForm.get_String(Fp_Flag, maximum), "");

                // Heading over the right column of the KM block; the left cell is left empty.
                outF.PrintSplitTwoTitle_Title(two_Title_Widths, "", "Detects");

                // The left column's title shares its row with the first detect value, Minimum
                // Detect.
                outF.PrintSplitTwoTitleColumn(title_And_Pair_Widths, "KM Statistics Using Discrete Data", "Minimum Detect    ", SForm.get_String(Fp_Flag, o_minimum));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Mean  ", SForm.get_String(Fp_Flag, kmMean), "Mean Detected  ", SForm.get_String(Fp_Flag, o_bar));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM SEM  ", SForm.get_String(Fp_Flag, kmSEM), "Median Detected  ", SForm.get_String(Fp_Flag, o_median));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Variance  ", SForm.get_String(Fp_Flag, kmVar), "Geometric Mean Detected  ", SForm.get_String(Fp_Flag, o_geo_bar));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Standard Deviation  ", SForm.get_String(Fp_Flag, kmStdDev), "Maximum Detect  ", SForm.get_String(Fp_Flag, o_maximum));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Coeffficient of Variation  ", SForm.get_String(Fp_Flag, kmCV), "Standard Deviation of Detects  ", SForm.get_String(Fp_Flag, o_standard_deviation));

                outF.PrintBlankLine(12);
                // The note depends on num_distinct, the number of distinct values, not on N. For
                // example, 40 values with only 25 distinct ones still trigger it.
                if (num_distinct < 30)
                     outF.PrintMessageLine(12,FontStyle.Bold , Color.Blue , 'c', "Note: It is recommended to have at least 30 observations in the discrete data set to generate ISM equivalent samples.");
                outF.PrintBlankLine(12);                
            }
else
            {
                // prev simulated data
                PStat.Data_Fix(raw_prev_bisData, raw_prev_bisDetects, out prev_bisData, out prev_bisDetects, out prev_antherror);
                // The existing set goes through the same Data_Fix and statistics steps as the
                // discrete data, so both columns of the comparison table are computed the same
                // way. prev_Ni counts the fixed array, while prev_raw_num_1 and prev_raw_num_miss
                // count the raw one.
                int prev_Ni = PStat.calc_Number_Observations(prev_bisData);
                int prev_raw_num_1 = PStat.calc_Number_Observations(raw_prev_bisData);
                int prev_raw_num_miss = PStat.get_No_Observation_Count(raw_prev_bisData.Length, raw_prev_bisData);
                double prev_minimum = GStat.calc_Minimum(prev_Ni, prev_bisData);
                double prev_maximum = GStat.calc_Maximum(prev_Ni, prev_bisData);
                double prev_bar = GStat.calc_Mean(prev_Ni, prev_bisData);
                double prev_median = GStat.calc_Median(prev_Ni, prev_bisData);
                double prev_geo_bar = GStat.calc_Geometric_Mean(prev_Ni, prev_bisData);
                double prev_standard_deviation = GStat.calc_Standard_Deviation(prev_Ni, prev_bisData);
                int prev_num_distinct = Calc.Distinct_Count(prev_Ni, prev_bisData);
                int prev_num_detect = NDStat.get_Detect_Count(prev_Ni, prev_bisDetects);
                int prev_num_nondetect = NDStat.get_Nondetect_Count(prev_Ni, prev_bisDetects);
                // Same percentage formula as for the discrete data, with prev_Ni as the
                // denominator; prev_Ni = 0 gives NaN.
                double prev_percent_nondetect = 100.0 * prev_num_nondetect / prev_Ni;
                double prev_min_nondetect = GStat.calc_Minimum_Nondetect(prev_Ni, prev_bisData, prev_bisDetects);
                double prev_max_nondetect = GStat.calc_Maximum_Nondetect(prev_Ni, prev_bisData, prev_bisDetects);
                
                  // detects
                    double[] prev_obs = Transform.get_Observed_Data_Array(prev_Ni, prev_bisData, prev_bisDetects);
                    // prev_No is the detect count of the existing set and is printed next to No on
                    // the "Number of detects" row.
                    int prev_No = PStat.calc_Number_Observations(prev_obs);
                    double prev_o_minimum = GStat.calc_Minimum(prev_No, prev_obs);
                    double prev_o_maximum = GStat.calc_Maximum(prev_No, prev_obs);
                    double prev_o_bar = GStat.calc_Mean(prev_No, prev_obs);
                    double prev_o_median = GStat.calc_Median(prev_No, prev_obs);
                    double prev_o_geo_bar = GStat.calc_Geometric_Mean(prev_No, prev_obs);
                    double prev_o_standard_deviation = GStat.calc_Standard_Deviation(prev_No, prev_o_bar, prev_obs);

                    double prev_kmMean = KM.calc_Kaplan_Meier_Mean(prev_Ni, prev_bisData, prev_bisDetects);
                    double prev_kmSEM = KM.calc_Kaplan_Meier_SEM(prev_Ni, prev_bisData, prev_bisDetects);
                    double prev_kmVar = KM.calc_Kaplan_Meier_Variance(prev_Ni, prev_bisData, prev_bisDetects);
                    double prev_kmStdDev = KM.calc_Kaplan_Meier_Standard_Deviation(prev_Ni, prev_bisData, prev_bisDetects);
                    // Same ratio as kmCV, built from the existing set's KM standard deviation and
                    // mean.
                    double prev_kmCV = prev_kmStdDev / prev_kmMean;


                    // Two heading rows: fixed column titles first, then the variable name beside
                    // the existing set's name.
                    outF.PrintSplitTwoTitle_Title(two_Title_Widths, "Statistics Discrete Data", "Statistics Existing ISM Data");
                    outF.PrintSplitTwoTitle_Title(two_Title_Widths, varName, prev_ismName);
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Size of Data Set (n)  ", SForm.get_String(Fp_Flag, N), "Size of Exisiting ISM Data Set (k)  ", SForm.get_String(Fp_Flag, prev_Ni));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of detects  ", SForm.get_String(Fp_Flag, No), "Number of detects  ", SForm.get_String(Fp_Flag, prev_No));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Minimum of Detects  ", SForm.get_String(Fp_Flag, o_minimum), "Minimum  ", SForm.get_String(Fp_Flag, prev_o_minimum));                                            
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean of Detects  ", SForm.get_String(Fp_Flag, o_bar), "Mean of ISM Detects  ", SForm.get_String(Fp_Flag, prev_o_bar));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Geometric Mean of Detects  ", SForm.get_String(Fp_Flag, o_geo_bar), "Geometric Mean  of ISM Detects  ", SForm.get_String(Fp_Flag, prev_o_geo_bar));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Median of Detects  ", SForm.get_String(Fp_Flag, o_median), "Median of ISM Detects  ", SForm.get_String(Fp_Flag, prev_o_median));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Maximum of Detects  ", SForm.get_String(Fp_Flag, o_maximum), "Maximum of ISM Detects  ", SForm.get_String(Fp_Flag, prev_o_maximum));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Standard Deviation of Detects  ", SForm.get_String(Fp_Flag, o_standard_deviation), "Standard Deviation of ISM Detects  ", SForm.get_String(Fp_Flag, prev_o_standard_deviation));
                    // Both CVs are computed inline from each set's detect standard deviation and
                    // mean rather than stored; a zero mean gives infinity or NaN.
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Coefficient of Variation of Detects  ", SForm.get_String(Fp_Flag, o_standard_deviation / o_bar), "Coefficient of Variation of ISM Detects  ", SForm.get_String(Fp_Flag, prev_o_standard_deviation / prev_o_bar));
				// The distinct-count row is printed only when at least one set has tied values;
				// for example, N = 20 with 18 distinct values, or prev_Ni = 15 with 15 distinct
				// values on the other side.
				if ((num_distinct < N) || (prev_num_distinct < prev_Ni))
				{
                                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of Distinct Observations  ", SForm.get_String(Fp_Flag, num_distinct), "Number of Distinct Observations  ", SForm.get_String(Fp_Flag, prev_num_distinct));
				}
                    // This comparison KM block has mean, SEM, variance and CV rows but no
                    // standard-deviation row, unlike the discrete-only layout.
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Mean  ", SForm.get_String(Fp_Flag, kmMean), "KM Mean  ", SForm.get_String(Fp_Flag, prev_kmMean));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM SEM  ", SForm.get_String(Fp_Flag, kmSEM), "KM SEM  ", SForm.get_String(Fp_Flag, prev_kmSEM));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Variance  ", SForm.get_String(Fp_Flag, kmVar), "KM Variance  ", SForm.get_String(Fp_Flag, prev_kmVar));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Coeffficient of Variation  ", SForm.get_String(Fp_Flag, kmCV), "KM Coeffficient of Variation  ", SForm.get_String(Fp_Flag, prev_kmCV));
                    // diff_Ms is the absolute gap between the discrete and existing KM means; for
                    // example, 5.4 and 5.1 give 0.3. It is printed just below and is later
                    // overwritten with the simulated-versus-discrete gap.
                    diff_Ms = System.Math.Abs(kmMean - prev_kmMean);
                 
                outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "Difference of ISM and Discrete Means  ", SForm.get_String(Fp_Flag, diff_Ms), "");
                // Same distinct-value note as in the discrete-only layout, printed under the
                // comparison table.
                if (num_distinct < 30)
                     outF.PrintMessageLine(12,FontStyle.Bold , Color.Blue , 'c', "Note: It is recommended to have at least 30 observations in the discrete data set to generate ISM equivalent samples.");

                outF.PrintBlankLine(12);
            }
            

            double[] X;
            // sim new ISM data
            BIS.Kaplan_Meiers(r, m, nboot, N, data, detects, out bisData1, out bisDetects1);
            // BIS.Kaplan_Meiers has just filled bisData1 and bisDetects1 from the discrete data
            // through out parameters. UpdateBIS_wNDs then receives the simulated set together with
            // the existing set, which is null on the discrete-only path. The merged-data branch
            // below reads BIS arrays after this call, so the order must be kept.
            BIS.UpdateBIS_wNDs(bisData1, bisDetects1, prev_bisData, prev_bisDetects);
                    // r is passed as the count of simulated values, both here for the detect
                    // extraction and in the KM calls below, whereas the discrete data uses N.
                    X = Transform.get_Observed_Data_Array(r, bisData1, bisDetects1);
                    No_bis1    = PStat.calc_Number_Observations(X);
                    minm  = GStat.calc_Minimum(No_bis1, X);
                    maxm    = GStat.calc_Maximum(No_bis1, X);
                    meanm   = GStat.calc_Mean(No_bis1, X);
                    medm  = GStat.calc_Median(No_bis1, X);
                    geo_barm    = GStat.calc_Geometric_Mean(No_bis1, X);
                    // As with the discrete data, the detect-only standard deviation is given its
                    // own mean, meanm.
                    sdm   = GStat.calc_Standard_Deviation(No_bis1, meanm, X);

                    km1Mean  = KM.calc_Kaplan_Meier_Mean(r, bisData1, bisDetects1);
                    km1SEM   = KM.calc_Kaplan_Meier_SEM(r, bisData1, bisDetects1);
                    km1Var   = KM.calc_Kaplan_Meier_Variance(r, bisData1, bisDetects1);
                    km1StdDev= KM.calc_Kaplan_Meier_Standard_Deviation(r, bisData1, bisDetects1); ;
                    // CV of the simulated KM statistics; km1Mean = 0 gives infinity or NaN.
                    km1CV    = km1StdDev/ km1Mean;
              

                    // diff_Ms now holds the gap between the simulated and discrete KM means; for
                    // example, km1Mean 6.0 and kmMean 5.4 give 0.6. Both layouts below print this
                    // value.
                    diff_Ms = System.Math.Abs(km1Mean - kmMean);
            if ((raw_prev_bisData == null) || (raw_prev_bisDetects == null))
            {         
                
                // Left column: KM statistics of the simulated set. Right column: detect-only
                // statistics of the same set.
                outF.PrintSplitTwoTitle_Title(two_Title_Widths, "Simulated ISM Equivalent Data", "Statistics for ISM Equivalent Data (Detects Only)");
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of Simulated ISM Replicates (r)  ", SForm.get_String(Fp_Flag, r), "Number of ISM Detects  ", SForm.get_String(Fp_Flag, No_bis1));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Mean  ", SForm.get_String(Fp_Flag, km1Mean), "Minimum  ", SForm.get_String(Fp_Flag, minm));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM SEM  ", SForm.get_String(Fp_Flag, km1SEM), "Mean  ", SForm.get_String(Fp_Flag, meanm));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Variance  ", SForm.get_String(Fp_Flag, km1Var), "Geometric Mean  ", SForm.get_String(Fp_Flag, geo_barm));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Coeffficient of Variation (CV)  ", SForm.get_String(Fp_Flag, km1CV), "Median  ", SForm.get_String(Fp_Flag, medm ));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Standard Deviation  ", SForm.get_String(Fp_Flag, km1StdDev), "Maximum  ", SForm.get_String(Fp_Flag, maxm ));                
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Difference of ISM and Discrete KM Means  ", SForm.get_String(Fp_Flag, diff_Ms), "Standard Deviation  ", SForm.get_String(Fp_Flag, sdm ));
                // CV/RSD is sdm over meanm, the detect-only ratio, which is distinct from the
                // KM-based km1CV printed above.
                outF.PrintSplitTwoTitleColumn(title_And_Pair_Widths, "", "CV/RSD  ", SForm.get_String(Fp_Flag, sdm/meanm));
                outF.PrintBlankLine(12);
           }
		else
            {
                    // These arrays are read from BIS after UpdateBIS_wNDs has received both the
                    // simulated and existing sets, and the right-hand column labels them as the
                    // merged simulated and existing values. M holds the values and M1 holds the
                    // detect flags that go with them.
                    double[] M = BIS.BIS_WNDS_Data;
                    double[] M1 = BIS.BIS_WNDS_Detects;

                    // mNi is the full array length, not a count from
                    // PStat.calc_Number_Observations, so every entry of M is passed on as an
                    // observation to the detect extraction and the KM calls.
                    int mNi = M.Length;

                    double[] X1 = Transform.get_Observed_Data_Array(mNi, M, M1);                    
                    int mNo = PStat.calc_Number_Observations(X1);
                    double nminm = GStat.calc_Minimum(mNo, X1);
                    double nmaxm = GStat.calc_Maximum(mNo, X1);
                    double nmeanm = GStat.calc_Mean(mNo, X1);
                    double nmedm = GStat.calc_Median(mNo, X1);
                    double ngeo_barm = GStat.calc_Geometric_Mean(mNo, X1);
                    // The merged detect-only statistics follow the same order as the simulated
                    // ones, with the standard deviation given nmeanm.
                    double nsdm = GStat.calc_Standard_Deviation(mNo, nmeanm, X1);

                    double nkm1Mean = KM.calc_Kaplan_Meier_Mean(mNi, M, M1);
                    double nkm1SEM = KM.calc_Kaplan_Meier_SEM(mNi, M, M1);
                    double nkm1Var = KM.calc_Kaplan_Meier_Variance(mNi, M, M1);
                    double nkm1StdDev = KM.calc_Kaplan_Meier_Standard_Deviation(mNi, M, M1);
                    double nkm1CV = nkm1StdDev / nkm1Mean;

                    // diff_km measures the merged KM mean against the discrete kmMean. diff_Ms,
                    // printed on the same row, measures the simulated-only KM mean against it.
                    double diff_km = System.Math.Abs(nkm1Mean - kmMean);

                    outF.PrintSplitTwoTitle_Title(two_Title_Widths, "Simulated ISM Equivalent Data", "Merged Simulated ISM and Existing ISM Data");
                    // The left column repeats the simulated set's statistics, while the right
                    // column shows the merged set, so the two can be read row by row.
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of ISM Replicates (r)  ", SForm.get_String(Fp_Flag, r), "No. of Merged Simulated & Existing ISM Values  ", SForm.get_String(Fp_Flag, mNi));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of ISM Detects  ", SForm.get_String(Fp_Flag, No_bis1), "Number of Detects  ", SForm.get_String(Fp_Flag, mNo));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Minimum of ISM Detects  ", SForm.get_String(Fp_Flag, minm), "Minimum of Detects  ", SForm.get_String(Fp_Flag, nminm));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean of ISM Detects  ", SForm.get_String(Fp_Flag, meanm), "Mean of Detects  ", SForm.get_String(Fp_Flag, nmeanm));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Geometric Mean of ISM Detects  ", SForm.get_String(Fp_Flag, geo_barm), "Geometric Mean of ISM/ISM Detects  ", SForm.get_String(Fp_Flag, ngeo_barm));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Median of ISM Detects  ", SForm.get_String(Fp_Flag, medm), "Median of Detects  ", SForm.get_String(Fp_Flag, nmedm));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Maximum of ISM Detects  ", SForm.get_String(Fp_Flag, maxm), "Maximum of Detects  ", SForm.get_String(Fp_Flag, nmaxm));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Standard Deviation of ISM Detects  ", SForm.get_String(Fp_Flag, sdm), "Standard Deviation of Detects  ", SForm.get_String(Fp_Flag, nsdm));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Coefficient of Variation of ISM Detects  ", SForm.get_String(Fp_Flag, sdm / meanm), "Coefficient of Variation of Detects  ", SForm.get_String(Fp_Flag, nsdm / nmeanm));

                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Mean  ", SForm.get_String(Fp_Flag, km1Mean), "KM Mean  ", SForm.get_String(Fp_Flag, nkm1Mean));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM SEM  ", SForm.get_String(Fp_Flag, km1SEM), "KM SEM  ", SForm.get_String(Fp_Flag, nkm1SEM));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Variance  ", SForm.get_String(Fp_Flag, km1Var), "KM Variance  ", SForm.get_String(Fp_Flag, nkm1Var));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Coeffficient of Variation  ", SForm.get_String(Fp_Flag, km1CV), "KM Coeffficient of Variation  ", SForm.get_String(Fp_Flag, nkm1CV));
                    // Last row: each column's KM mean is compared with the discrete KM mean.
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Difference of ISM and Discrete KM Means  ", SForm.get_String(Fp_Flag, diff_Ms), "Difference of Merged ISM and Discrete KM Means  ", SForm.get_String(Fp_Flag, diff_km));

                    outF.PrintBlankLine(12);
                }
            // This call runs on both paths after the tables are printed. On the discrete-only
            // path, prev_bisData and prev_bisDetects are still null.
            BIS_With_NDs_BTVs(outF, Fp_Flag, prev_ismName, prev_bisData, prev_bisDetects);

        }
    }
}
