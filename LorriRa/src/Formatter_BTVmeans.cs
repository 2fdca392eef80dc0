/*
 * Writes a background threshold value (BTV) report for one data column that contains non-detects,
 * assuming a lognormal model, through the IOutputFormatter passed in. The raw values and detect
 * flags are normalised by DataFix, and the method then computes everything before printing
 * anything. The computed statistics are the general counts and summaries, lognormal
 * goodness-of-fit tests on the detects, Kaplan-Meier (KM) normal bounds, ROS-imputed lognormal
 * bounds, KM bounds on logged data, and DL/2 lognormal bounds. The sections are then printed in a
 * fixed order. A column with no non-detects is handed to BTVS_NoNDs_Lognormal_Body, and validation
 * or length failures stop the report early.
 */
using System;
using System.Drawing;
using ProLib;
using static ProLib.Transform;
using static ProLib.SForm;
using static ProLib.KM;
using static ProLib.UBS;
using static ProLib.GOF;




namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Builds the whole lognormal-with-non-detects BTV block for columnName. ConfCoef is the
        /// confidence level and Coverage the tolerance coverage, both as fractions. next_k is the
        /// number of future observations for the multi-observation UPL rows, and nboot is the
        /// bootstrap resample count for the ROS UTLs. fp_Flag is passed to every get_String call
        /// that formats a printed value.
        /// </summary>
        private void BTVS_wNDs_Lognormal_Body(IOutputFormatter outF, bool fp_Flag, int next_k, int nboot, string columnName, double ConfCoef,
            double Coverage, double[] Raw_DataArray, double[] Raw_DetectArray)
        {

            // t3 has three entries and is passed only to PrintSplitTwoColumnTitle, while g2 has
            // four entries and is passed only to PrintSplitTwoBothColumns, so each array matches
            // the column layout of the print call it goes with.
            var t3 = new[] { 5, 1, 6 };
            var g2 = new[] { 5, 1, 5, 1 };



            // The level strings are trimmed because they are glued directly in front of "%" in
            // every label, such as C + "% UTL". The three fixed strings for 0.90, 0.95 and 0.99
            // label the fixed percentile rows, which are printed whatever ConfCoef is.
            string C = ProLib.SForm.get_Confidence_Coefficient_String(ConfCoef).Trim();
            string C90 = ProLib.SForm.get_Confidence_Coefficient_String(0.90).Trim();
            string C95 = ProLib.SForm.get_Confidence_Coefficient_String(0.95).Trim();
            string C99 = ProLib.SForm.get_Confidence_Coefficient_String(0.99).Trim();
            string CV = ProLib.SForm.get_Confidence_Coefficient_String(Coverage).Trim();


            int n;
            // N is taken from the raw column before any cleaning and is printed as the
            // missing-observation count only when it is greater than zero.
            int N = ProLib.PStat.get_No_Observation_Count(ProLib.PStat.calc_Number_Observations(Raw_DataArray), Raw_DataArray);
            string[] sFlag = null;
            double[] X, delta;

            // DataFix produces the working sample size n, the values X, the detect flags delta and
            // sFlag. Every statistic below uses n, X and delta rather than the raw arrays.
            ProLib.DC.DataFix(Raw_DataArray, Raw_DetectArray, out n, out X, out delta, out sFlag);


            // When the raw data array is longer than the detect array, the two columns cannot be
            // paired. Only the entry counts are printed, an error is logged naming the column, and
            // the method returns without a report.
            if (Raw_DataArray.Length > Raw_DetectArray.Length)
            {
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "General Statistics");
                outF.PrintSplitTwoBothColumns(g2,
                    "Number of Data Entries", get_String(fp_Flag, Raw_DataArray.Length), "Number of Detect Entries",
                    get_String(fp_Flag, Raw_DetectArray.Length));
                LogMessage.LogError("Encountered problems with non-detects column: " + columnName + "  Check the data!");
                return;
            }

            // With zero non-detects the whole report is delegated to the no-non-detect lognormal
            // body, which receives the raw data only. From here on the code can assume at least
            // one non-detect.
            int m = ProLib.NDStat.get_Nondetect_Count(n, delta);
            if (0 == m)
            {
                BTVS_NoNDs_Lognormal_Body(outF, fp_Flag, next_k, nboot, columnName, ConfCoef, Coverage, Raw_DataArray);
                return;
            }
            // W holds only the detected values and W_nd only the non-detect values. Distinct
            // counts are taken over all n values, over the detects and over the non-detects for
            // the general statistics table.
            var W = ProLib.Transform.get_Observed_Data_Array(n, X, delta);
            int N_w = ProLib.PStat.calc_Number_Observations(W);
            var W_nd = ProLib.NDStat.get_Non_Detect_Array(n, X, delta);
            int DCOUNT = ProLib.Calc.Distinct_Count(n, X);
            int DCOUNT_W = ProLib.Calc.Distinct_Count(N_w, W);
            int DCOUNT_W_ND = ProLib.Calc.Distinct_Count(W_nd.Length, W_nd);
            int m_detects = ProLib.NDStat.get_Detect_Count(n, delta);
            int m_nondetects = ProLib.NDStat.get_Nondetect_Count(n, delta);
            // Percent of non-detects over the cleaned sample, for example 5 non-detects out of n =
            // 20 gives 100.00 * 5 / 20 = 25, printed as "25%". Multiplying by 100.00 first forces
            // floating division so integer truncation cannot occur.
            double percent_nondetects = 100.00 * m_nondetects / n;
            double minND = ProLib.NDStat.calc_Minimum_Nondetect(n, X, delta);
            double maxND = ProLib.NDStat.calc_Maximum_Nondetect(n, X, delta);
            double W_min = ProLib.GStat.calc_Minimum(N_w, W);
            double W_max = ProLib.GStat.calc_Maximum(N_w, W);
            double W_mean = ProLib.GStat.calc_Mean(N_w, W);
            double W_var = ProLib.GStat.calc_Variance(N_w, W_mean, W);
            double W_SD = ProLib.GStat.calc_Standard_Deviation(W_var);
            // The square root of the one-sided d2max value is printed as the "d2max (for USL)"
            // factor in the critical values table.
            double d2max_UPL = Math.Sqrt(ProLib.UBS.calc_One_Sided_D2Max(n, ConfCoef));

            // The mean and SD of the logged detects stay NaN unless the log transform of W returns
            // an array, and they are printed only when is_wLog_Transformable records that success.
            double c4_hat = double.NaN, s_hat = double.NaN;
            double[] logX_w = ProLib.Transform.get_Log_Transformed_Array(N_w, W);
            bool is_wLog_Transformable = logX_w != null;
            if (logX_w != null)
            {
                c4_hat = ProLib.GStat.calc_Mean(N_w, logX_w);
                s_hat = ProLib.GStat.calc_Standard_Deviation(N_w, logX_w);
            }

            // The KM mean and SD computed here feed every normal-based KM bound below: the
            // Chebyshev UPL, the percentiles at ConfCoef, 0.90, 0.95 and 0.99, the UTL, the UPL,
            // the USL and the next-k bounds.
            double KM_Mean = ProLib.KM.calc_Kaplan_Meier_Mean(n, X, delta);

            
            double KM_SD = ProLib.KM.calc_Kaplan_Meier_Standard_Deviation(n, X, delta);
            double KM_Chebyshev_UPL = ProLib.UBS.calc_KM_Chebyshev_UPL(n, ConfCoef, X, delta);
            // Despite its name, KM_USL is the normal percentile at ConfCoef and is printed as the
            // "% KM Percentile (z)" row. The actual USL is KM_USL_, computed a few lines below.
            double KM_USL = ProLib.UBS.calc_Normal_Percentile(n, KM_Mean, KM_SD, ConfCoef);
            double BTV_Zq = ProLib.UBS.calc_Normal_Percentile(n, KM_Mean, KM_SD, 0.90);
            double BTV_Zp = ProLib.UBS.calc_Normal_Percentile(n, KM_Mean, KM_SD, 0.95);
            double BTV_Zr = ProLib.UBS.calc_Normal_Percentile(n, KM_Mean, KM_SD, 0.99);




            double T, K;
            // calc_Normal_UTL returns the UTL value, which is stored in K and printed as the "%
            // UTL ... Coverage" row. The tolerance factor comes back through T and is printed in
            // the critical values table.
            K = ProLib.UBS.calc_Normal_UTL(n, KM_Mean, KM_SD, Coverage, ConfCoef, out T);
            double KM_UPL = ProLib.UBS.calc_Normal_UPL(n, KM_Mean, KM_SD, ConfCoef);
            double KM_USL_ = ProLib.UBS.calc_Normal_USL(n, KM_Mean, KM_SD, ConfCoef);
            double UPL_K_Observations = ProLib.UBS.calc_Normal_UPL_Next_K_Observations(n, next_k, KM_Mean, KM_SD, ConfCoef);
            double UPL_Mean_K_Observations = ProLib.UBS.calc_Normal_UP_Mean_Next_K_Observations(n, next_k, KM_Mean, KM_SD, ConfCoef);


            // Each non-detect is replaced according to get_DL_Over_2_Array to form DL_2. The plain
            // mean and SD of DL_2 are the original-scale figures of the DL/2 section, and its log
            // is used further down.
            var DL_2 = ProLib.Transform.get_DL_Over_2_Array(n, X, delta);
            double DL_2_mean = ProLib.GStat.calc_Mean(n, DL_2);
            double DL_2_SD = ProLib.GStat.calc_Standard_Deviation(n, DL_2_mean, DL_2);


            // isROS_Lognormal gates the log of the full X array (logX_ROS), which the
            // KM-on-logged-data section needs, and the DL/2 lognormal statistics.
            var isROS_Lognormal = ProLib.Test.is_Log_Transformable(n, X);

            double[] logX_ROS = null;
            if (isROS_Lognormal)
            {
                logX_ROS = ProLib.Transform.get_Log_Transformed_Array(n, X); // data with ND 
                logX_w = ProLib.Transform.get_Log_Transformed_Array(N_w, W); // detect
            }

            // The three verdict strings default to the "Not Lognormal" text and are overwritten
            // only inside the log-transformable branch, so a non-transformable column keeps the
            // negative verdict.
            string BTV_Lognormal_Tested = "Data Not Lognormal at 10% Significance Level";
            string lilliefors_BTV_Lognormal_Tested = "Data Not Lognormal at 10% Significance Level";
            string SW_BTV_Lognormal_Tested = "Data Not Lognormal at 10% Significance Level";

            double d_stat_m = double.NaN;
            double d_crit_m = double.NaN;
            double sw_stat = double.NaN, sw_crit_m = double.NaN;
            double sw_p = double.NaN;

            // SW_Lilliefors means both tests accept lognormality and SW_or_lilliefors means at
            // least one does. These two flags choose between the "Lognormal" and "Approximate
            // Lognormal" combined verdicts.
            bool SW_Lilliefors = false;
            bool SW_or_lilliefors = false;
            bool SW_Lognormal = false, Lilliefors_Lognormal = false;
            bool isDataLogTransformable = ProLib.Test.is_Log_Transformable(n, X);
            if (isDataLogTransformable)
            {
                // The Shapiro-Wilk method depends on the number of detects. Up to 50 detects, the
                // statistic is compared to the 10% critical value. From 51 to 2000, the p-value is
                // compared to 0.1. At 2001 or more, no Shapiro-Wilk test runs, so sw_stat stays
                // NaN and SW_Lognormal stays false.
                if (N_w <= 50)
                {
                    sw_stat = ProLib.GOF.calc_Shapiro_Wilk_Test(N_w, logX_w);
                    sw_crit_m = ProLib.GOF.calc_Shapiro_Wilk_Critical(N_w, 0.9);
                    SW_Lognormal = sw_stat > sw_crit_m;
                }
                else if (N_w < 2001)
                {
                    ProLib.GOF.Derive_Shapiro_Wilk(N_w, logX_w, out sw_stat, out sw_p);
                    // if p>=0.1, fail to reject H0 Normality assumptions
                    SW_Lognormal = sw_p >= 0.1;
                }

                // Lilliefors runs for any detect count on the logged detects, and lognormality is
                // accepted when the statistic is below the 10% critical value. With 2500 detects
                // only this test can pass, so a pass yields the "Approximate Lognormal" verdict.
                d_stat_m = ProLib.GOF.calc_Lilliefors_Test(N_w, logX_w);
                d_crit_m = ProLib.GOF.calc_Lilliefors_Critical(N_w, 0.9);
                Lilliefors_Lognormal = d_stat_m < d_crit_m;
                SW_Lilliefors = SW_Lognormal && Lilliefors_Lognormal;
                SW_or_lilliefors = SW_Lognormal || Lilliefors_Lognormal;
                if (SW_Lilliefors)
                    BTV_Lognormal_Tested = "Detected Data appear Lognormal at 10% Significance Level";
                else if (SW_or_lilliefors)
                    BTV_Lognormal_Tested = "Detected Data appear Approximate Lognormal at 10% Significance Level";

                // The per-test verdicts are set separately from the combined one so each test's
                // row in the GOF table can show its own result.
                if (SW_Lognormal)
                    SW_BTV_Lognormal_Tested = "Detected Data appear Lognormal at 10% Significance Level";
                if (Lilliefors_Lognormal)
                    lilliefors_BTV_Lognormal_Tested = "Detected Data appear Lognormal at 10% Significance Level";
            }

            double[] W_Logger = null;
            double logD_mean = double.NaN;
            double logD_SD = double.NaN, logD_UPL = double.NaN, logD_Zp = double.NaN,
                logD_Zq = double.NaN;
            double logD_Zk = double.NaN, logD_Zr = double.NaN, logD_UPL_k = double.NaN, logD_UPL_m = double.NaN,
                logD_UTL = double.NaN;
            double logD_USL = double.NaN;
            // The DL/2 lognormal statistics use the log of DL_2 and are computed only when the
            // full data can be logged. Otherwise they stay NaN.
            if (isROS_Lognormal)
            {
                W_Logger = ProLib.Transform.get_Log_Transformed_Array(n, DL_2);
                logD_mean = ProLib.GStat.calc_Mean(n, W_Logger);
                logD_SD = ProLib.GStat.calc_Standard_Deviation(n, logD_mean, W_Logger);
                logD_UTL = ProLib.UBS.calc_Log_UTL(n, logD_mean, logD_SD, Coverage, ConfCoef);
                logD_UPL = ProLib.UBS.calc_Log_UPL(n, logD_mean, logD_SD, ConfCoef);
                logD_Zp = ProLib.UBS.calc_Log_Percentile(n, logD_mean, logD_SD, ConfCoef);
                logD_Zq = ProLib.UBS.calc_Log_Percentile(n, logD_mean, logD_SD, 0.90);
                // In the log-scale blocks, the Zq, Zk and Zr suffixes are the 0.90, 0.95 and 0.99
                // percentiles, and Zp is the percentile at ConfCoef. Zk fills the 95% row when
                // printing.
                logD_Zk = ProLib.UBS.calc_Log_Percentile(n, logD_mean, logD_SD, 0.95); //zprime
                logD_Zr = ProLib.UBS.calc_Log_Percentile(n, logD_mean, logD_SD, 0.99);
                logD_UPL_k = ProLib.UBS.calc_Log_UPL_Next_K_Observations(n, next_k, logD_mean, logD_SD, ConfCoef);
                logD_UPL_m = ProLib.UBS.calc_Log_UP_Mean_Next_K_Observations(n, next_k, logD_mean, logD_SD, ConfCoef);
                logD_USL = ProLib.UBS.calc_Log_USL(n, logD_mean, logD_SD, ConfCoef);
            }

            double ROS_mean = double.NaN, ROS_ln_mean = double.NaN;
            double ROS_SD = double.NaN, ROS_ln_SD = double.NaN, ROS_ln_UPL = double.NaN,
                ROS_ln_Zp = double.NaN, ROS_ln_Zq = double.NaN;
            double ROS_ln_Zk = double.NaN, ROS_ln_Zr = double.NaN, ROS_ln_UPL_k = double.NaN, ROS_ln_UPL_m = double.NaN,
                ROS_ln_UTL = double.NaN, ROS_BCA = double.NaN;
            double ROS_UTL = double.NaN;
            double ROS_ln_USL = double.NaN;
            double[] Y_ROS;
            double[] XQ_ND, W_ND;
            // Y_ROS_ln is the ROS-imputed sample. Its own mean and SD are printed as "Original
            // Scale", and it is logged below to give the log-scale figures. A null return leaves
            // every ROS_ value NaN and switches the ROS section to the "Data not Log
            // Transformable!" message.
            double[] Y_ROS_ln = ProLib.ROS.get_ROS_Log_Estimated_Array(n, X, delta, out XQ_ND, out W_ND);
            if (Y_ROS_ln != null)
            {
                ROS_mean = ProLib.GStat.calc_Mean(n, Y_ROS_ln);
                ROS_SD = ProLib.GStat.calc_Standard_Deviation(n, ROS_mean, Y_ROS_ln);
                // Both bootstrap UTLs, the percentile one here and the BCA one further down,
                // resample Y_ROS_ln with nboot replicates. The lognormal UTL, UPL, percentiles and
                // USL come from the mean and SD of the logged imputed values.
                ROS_UTL = ProLib.UBS.calc_Percentile_Bootstrap_UTL(n, nboot, ConfCoef, Coverage, Y_ROS_ln);
                Y_ROS = ProLib.Transform.get_Log_Transformed_Array(n, Y_ROS_ln);
                ROS_ln_mean = ProLib.GStat.calc_Mean(n, Y_ROS);
                ROS_ln_SD = ProLib.GStat.calc_Standard_Deviation(n, ROS_ln_mean, Y_ROS);
                ROS_ln_UTL = ProLib.UBS.calc_Log_UTL(n, ROS_ln_mean, ROS_ln_SD, Coverage, ConfCoef);
                ROS_ln_UPL = ProLib.UBS.calc_Log_UPL(n, ROS_ln_mean, ROS_ln_SD, ConfCoef);
                ROS_ln_Zp = ProLib.UBS.calc_Log_Percentile(n, ROS_ln_mean, ROS_ln_SD, ConfCoef);
                ROS_ln_Zq = ProLib.UBS.calc_Log_Percentile(n, ROS_ln_mean, ROS_ln_SD, 0.90);
                ROS_ln_Zk = ProLib.UBS.calc_Log_Percentile(n, ROS_ln_mean, ROS_ln_SD, 0.95); //Zprime
                ROS_ln_Zr = ProLib.UBS.calc_Log_Percentile(n, ROS_ln_mean, ROS_ln_SD, 0.99);
                ROS_ln_UPL_k = ProLib.UBS.calc_Log_UPL_Next_K_Observations(n, next_k, ROS_ln_mean, ROS_ln_SD,
                    ConfCoef);
                ROS_ln_UPL_m = ProLib.UBS.calc_Log_UP_Mean_Next_K_Observations(n, next_k, ROS_ln_mean, ROS_ln_SD,
                    ConfCoef);
                ROS_BCA = ProLib.UBS.calc_BCA_Bootstrap_UTL(n, nboot, ConfCoef, Coverage, Y_ROS_ln);
                ROS_ln_USL = ProLib.UBS.calc_Log_USL(n, ROS_ln_mean, ROS_ln_SD, ConfCoef);
            }


            double km_ln_mean = double.NaN, km_ln_SD = double.NaN, km_ln_Zp = double.NaN, km_ln_T = double.NaN,
                km_ln_UPL = double.NaN;
            double km_ln_USL = double.NaN;
            if (isROS_Lognormal)
            {
                // KM is applied to the logged X values with the original detect flags. The log is
                // increasing, so the ordering of detects and non-detects that KM depends on is
                // kept. When isROS_Lognormal is false these values stay NaN but are still printed
                // in the KM logged-data section.
                km_ln_mean = ProLib.KM.calc_Kaplan_Meier_Mean(n, logX_ROS, delta);
                km_ln_SD = ProLib.KM.calc_Kaplan_Meier_Standard_Deviation(n, logX_ROS, delta);
                km_ln_Zp = ProLib.UBS.calc_Log_Percentile(n, km_ln_mean, km_ln_SD, ConfCoef);
                km_ln_T = ProLib.UBS.calc_Log_UTL(n, km_ln_mean, km_ln_SD, Coverage, ConfCoef);
                km_ln_UPL = ProLib.UBS.calc_Log_UPL(n, km_ln_mean, km_ln_SD, ConfCoef);
                km_ln_USL = ProLib.UBS.calc_Log_USL(n, km_ln_mean, km_ln_SD, ConfCoef);
            }

            // Printing starts here, after all statistics have been computed, with the column name
            // and the general statistics table.
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);
            outF.PrintBlankLine(12);

            outF.PrintTitleLine(12, "General Statistics");
            outF.PrintSplitTwoBothColumns(g2,
                "Total Number of Observations", get_String(fp_Flag, n), "Number of Distinct Observations",
                get_String(fp_Flag, DCOUNT));
            if (N > 0)
                outF.PrintSplitTwoBothColumns(g2,
                    "Number of Missing Observations", get_String(fp_Flag, N), "",
                    "");
            outF.PrintSplitTwoBothColumns(g2,
                "Number of Detects", get_String(fp_Flag, m_detects), "Number of Non-Detects",
                get_String(fp_Flag, m_nondetects));

            outF.PrintSplitTwoBothColumns(g2,
                "Number of Distinct Detects", get_String(fp_Flag, DCOUNT_W), "Number of Distinct Non-Detects",
                get_String(fp_Flag, DCOUNT_W_ND));

            outF.PrintSplitTwoBothColumns(g2,
                "Minimum Detect", get_String(fp_Flag, W_min), "Minimum Non-Detect",
                get_String(fp_Flag, minND));

            outF.PrintSplitTwoBothColumns(g2,
                "Maximum Detect", get_String(fp_Flag, W_max), "Maximum Non-Detect",
                get_String(fp_Flag, maxND));

            outF.PrintSplitTwoBothColumns(g2,
                "Variance Detected", get_String(fp_Flag, W_var),
                "Percent Non-Detects", get_String(fp_Flag, percent_nondetects) + "%");

            outF.PrintSplitTwoBothColumns(g2,
                "Mean Detected", get_String(fp_Flag, W_mean),
                "SD Detected", get_String(fp_Flag, W_SD));

            // The logged-detect mean and SD row appears only when logging the detects succeeded,
            // so NaN values from that transform are never printed.
            if (is_wLog_Transformable)
            {
                outF.PrintSplitTwoBothColumns(g2,
                    "Mean of Detected Logged Data", get_String(fp_Flag, c4_hat),
                    "SD of Detected Logged Data", get_String(fp_Flag, s_hat));
            }


            // When the non-detect validation fails, the report stops after the general statistics.
            // The too-few-detects check does not stop the report; only its return value is unused.
            if (validate.Failed_Data_With_NDs(n, X, delta, columnName, outF))
                return;
            validate.Data_Has_Too_Few_Detects(n, X, delta, outF);

            // Samples under 10 get a two-line incremental sampling note before the critical
            // values.
            if (n < 10)
            {
                outF.PrintBlankLine(12);
                outF.PrintWarningLine(
                    "Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
                outF.PrintWarningLine(
                    "refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance. ");
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Critical Values for Background Threshold Values (BTVs)");

            // K_Factor decides only whether the tolerance factor row is labelled "Approximate".
            // The same T and d2max values are printed in both branches.
            if (ProLib.Test.K_Factor(n, ConfCoef, Coverage))
            {
                outF.PrintSplitTwoBothColumns(g2,
                    "Approximate Tolerance Factor K (for UTL)", get_String(fp_Flag, T), "d2max (for USL)",
                    get_String(fp_Flag, d2max_UPL));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(g2, "Tolerance Factor K (For UTL)", get_String(fp_Flag, T),
                    "d2max (for USL)", get_String(fp_Flag, d2max_UPL));
            }

            if (isDataLogTransformable)
            {
                // Fewer than 3 detects prints "Not Enough Data". Otherwise the GOF table is
                // printed when either test produced both a statistic and a threshold, and "Cannot
                // Perform GOF Test" is printed when neither did.
                if (N_w < 3)
                {
                    outF.PrintBlankLine(12);
                    outF.PrintTitleLine(12, "Lognormal GOF Test on Detected Observations Only");
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Not Enough Data to Perform GOF Test");
                }
                else if (!(double.IsNaN(sw_stat) || double.IsNaN(sw_crit_m)) ||
                         !(double.IsNaN(d_stat_m) || double.IsNaN(d_crit_m)))
                {
                    outF.PrintBlankLine(12);
                    outF.PrintTitleLine(12, "Lognormal GOF Test on Detected Observations Only");
                    // The Shapiro-Wilk rows appear only when a statistic exists together with a
                    // critical value or p-value. The detect-count split repeats the one used in
                    // the computation, so up to 50 detects shows the critical value and 51 to 2000
                    // shows the p-value.
                    if (!double.IsNaN(sw_stat)) // print one of the two
                    {
                        if (!double.IsNaN(sw_crit_m) || !double.IsNaN(sw_p))
                        {
                            if (N_w <= 50)
                            {
                                outF.PrintSplitTwoColumnTitle(t3, "Shapiro Wilk Test Statistic",
                                    get_String(fp_Flag, sw_stat), "Shapiro Wilk GOF Test");
                                outF.PrintSplitTwoColumnTitle(t3, "10% Shapiro Wilk Critical Value",
                                    get_String(fp_Flag, sw_crit_m), FontStyle.Regular, SW_BTV_Lognormal_Tested);
                            }
                            else if (N_w < 2001)
                            {
                                outF.PrintSplitTwoColumnTitle(t3, "Shapiro Wilk Approximate Test Statistic",
                                    get_String(fp_Flag, sw_stat), "Shapiro Wilk GOF Test");
                                outF.PrintSplitTwoColumnTitle(t3, "10% Shapiro Wilk P Value", get_String(fp_Flag, sw_p),
                                    FontStyle.Regular, SW_BTV_Lognormal_Tested);
                            }
                        }
                    }


                    if (!double.IsNaN(d_stat_m) && !double.IsNaN(d_crit_m))
                    {
                        outF.PrintSplitTwoColumnTitle(t3, "Lilliefors Test Statistic", get_String(fp_Flag, d_stat_m),
                            "Lilliefors GOF Test");
                        outF.PrintSplitTwoColumnTitle(t3, "10% Lilliefors Critical Value",
                            get_String(fp_Flag, d_crit_m), FontStyle.Regular,
                            lilliefors_BTV_Lognormal_Tested);
                    }

                    // The combined verdict is printed in blue when at least one test accepts
                    // lognormality, with an extra reliability note when n is under 10. It is
                    // printed in red when neither test accepts it.
                    if (SW_Lilliefors | SW_or_lilliefors)
                    {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', BTV_Lognormal_Tested);
                        if (n < 10)
                            outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                    }
                    else
                    {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', BTV_Lognormal_Tested);
                    }
                }
                else
                {
                    outF.PrintBlankLine(12);
                    outF.PrintTitleLine(12, "Lognormal GOF Test on Detected Observations Only");
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannot Perform GOF Test");
                }
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Kaplan Meier (KM) Background Statistics Assuming Normal Distribution");

            outF.PrintSplitTwoBothColumns(g2,
                "Mean", get_String(fp_Flag, KM_Mean), "SD",
                get_String(fp_Flag, KM_SD));
            // The first KM rows are the normal UTL (K) and the t-based UPL, followed by the next-k
            // rows, which appear only when next_k is greater than 1.
            outF.PrintSplitTwoBothColumns(g2,
                C + "% UTL" + CV + "% Coverage", get_String(fp_Flag, K),
                C + "% KM UPL (t)", get_String(fp_Flag, KM_UPL));

            if (next_k > 1)
                outF.PrintSplitTwoBothColumns(g2,
                    C + "% KM UPL for Next " + next_k.ToString() + " Observations",
                    get_String(fp_Flag, UPL_K_Observations),
                    C + "% KM UPL for Mean of Next " + next_k.ToString() + " Observations",
                    get_String(fp_Flag, UPL_Mean_K_Observations));


            // Each ConfCoef branch puts the ConfCoef percentile row in ascending order among the
            // fixed 90, 95 and 99 percent rows. For example, 0.975 prints 90, 95, 97.5, then 99.
            // Exactly 0.90, 0.95 or 0.99 fall through to the final else, which leaves out the
            // ConfCoef percentile row because it would repeat one of the fixed rows.
            if (ConfCoef < 0.90)
            {
                outF.PrintSplitTwoBothColumns(g2,
                    C + "% KM Chebyshev UPL", get_String(fp_Flag, KM_Chebyshev_UPL),
                    C + "% KM Percentile (z)", get_String(fp_Flag, KM_USL));
                outF.PrintSplitTwoBothColumns(g2,
                    C90 + "% KM Percentile (z)", get_String(fp_Flag, BTV_Zq),
                    C95 + "% KM Percentile (z)", get_String(fp_Flag, BTV_Zp));
                outF.PrintSplitTwoBothColumns(g2,
                    C99 + "% KM Percentile (z)", get_String(fp_Flag, BTV_Zr),
                    C + "% KM USL", get_String(fp_Flag, KM_USL_));
            }
            else if (ConfCoef > 0.90 && ConfCoef < 0.95)
            {
                outF.PrintSplitTwoBothColumns(g2,
                    C + "% KM Chebyshev UPL", get_String(fp_Flag, KM_Chebyshev_UPL),
                    C90 + "% KM Percentile (z)", get_String(fp_Flag, BTV_Zq));
                outF.PrintSplitTwoBothColumns(g2,
                    C + "% KM Percentile (z)", get_String(fp_Flag, KM_USL),
                    C95 + "% KM Percentile (z)", get_String(fp_Flag, BTV_Zp));
                outF.PrintSplitTwoBothColumns(g2,
                    C99 + "% KM Percentile (z)", get_String(fp_Flag, BTV_Zr),
                    C + "% KM USL", get_String(fp_Flag, KM_USL_));
            }
            else if (ConfCoef > 0.95 && ConfCoef < 0.99)
            {
                outF.PrintSplitTwoBothColumns(g2,
                    C + "% KM Chebyshev UPL", get_String(fp_Flag, KM_Chebyshev_UPL),
                    C90 + "% KM Percentile (z)", get_String(fp_Flag, BTV_Zq));
                outF.PrintSplitTwoBothColumns(g2,
                    C95 + "% KM Percentile (z)", get_String(fp_Flag, BTV_Zp),
                    C + "% KM Percentile (z)", get_String(fp_Flag, KM_USL));
                outF.PrintSplitTwoBothColumns(g2,
                    C99 + "% KM Percentile (z)", get_String(fp_Flag, BTV_Zr),
                    C + "% KM USL", get_String(fp_Flag, KM_USL_));
            }
            else if (ConfCoef > 0.99)
            {
                outF.PrintSplitTwoBothColumns(g2,
                    C + "% KM Chebyshev UPL", get_String(fp_Flag, KM_Chebyshev_UPL),
                    C90 + "% KM Percentile (z)", get_String(fp_Flag, BTV_Zq));
                outF.PrintSplitTwoBothColumns(g2,
                    C95 + "% KM Percentile (z)", get_String(fp_Flag, BTV_Zp),
                    C99 + "% KM Percentile (z)", get_String(fp_Flag, BTV_Zr));
                outF.PrintSplitTwoBothColumns(g2,
                    C + "% KM Percentile (z)", get_String(fp_Flag, KM_USL),
                    C + "% KM USL", get_String(fp_Flag, KM_USL_));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(g2,
                    C + "% KM Chebyshev UPL", get_String(fp_Flag, KM_Chebyshev_UPL),
                    C90 + "% KM Percentile (z)", get_String(fp_Flag, BTV_Zq));
                outF.PrintSplitTwoBothColumns(g2,
                    C95 + "% KM Percentile (z)", get_String(fp_Flag, BTV_Zp),
                    C99 + "% KM Percentile (z)", get_String(fp_Flag, BTV_Zr));
                outF.PrintSplitTwoBothColumns(g2,
                    C + "% KM USL", get_String(fp_Flag, KM_USL_), "", "");
            }

            // The ROS section prints statistics only when ROS imputation returned an array. The
            // original-scale mean and SD sit beside their log-scale counterparts, followed by the
            // lognormal, BCA and percentile-bootstrap UTLs and the UPL.
            if (Y_ROS_ln != null)
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12,
                    "Background Lognormal ROS Statistics Assuming Lognormal Distribution Using Imputed Non-Detects");
                outF.PrintSplitTwoBothColumns(g2,
                    "Mean in Original Scale", get_String(fp_Flag, ROS_mean), "Mean in Log Scale",
                    get_String(fp_Flag, ROS_ln_mean));
                outF.PrintSplitTwoBothColumns(g2,
                    "SD in Original Scale", get_String(fp_Flag, ROS_SD), "SD in Log Scale",
                    get_String(fp_Flag, ROS_ln_SD));
                outF.PrintSplitTwoBothColumns(g2,
                    C + "% UTL" + CV + "% Coverage", get_String(fp_Flag, ROS_ln_UTL), C + "% BCA UTL" + CV + "% Coverage", get_String(fp_Flag, ROS_BCA));
                outF.PrintSplitTwoBothColumns(g2,
                    C + "% Bootstrap (%) UTL" + CV + "% Coverage", get_String(fp_Flag, ROS_UTL), C + "% UPL (t)",
                    get_String(fp_Flag, ROS_ln_UPL));
                if (next_k > 1)
                    outF.PrintSplitTwoBothColumns(g2,
                        C + "% UPL for Next " + next_k.ToString() + " Observations",
                        get_String(fp_Flag, ROS_ln_UPL_k),
                        C + "% UPL for Mean of " + next_k.ToString() + " Observations",
                        get_String(fp_Flag, ROS_ln_UPL_m));

                // This uses the same ascending placement of the ConfCoef percentile as the KM
                // block, with the ROS USL on its own row. In the final else branch, for exactly
                // 0.90, 0.95 or 0.99, the USL shares the row with the 99% percentile instead.
                if (ConfCoef < 0.90)
                {
                    outF.PrintSplitTwoBothColumns(g2,
                        C + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zp),
                        C90 + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zq));
                    outF.PrintSplitTwoBothColumns(g2,
                        C95 + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zk),
                        C99 + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zr));
                    outF.PrintSplitTwoBothColumns(g2,
                        C + "% USL", get_String(fp_Flag, ROS_ln_USL), "", "");
                }
                else if (ConfCoef > 0.90 && ConfCoef < 0.95)
                {
                    outF.PrintSplitTwoBothColumns(g2,
                        C90 + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zq),
                        C + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zp));
                    outF.PrintSplitTwoBothColumns(g2,
                        C95 + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zk),
                        C99 + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zr));
                    outF.PrintSplitTwoBothColumns(g2,
                        C + "% USL", get_String(fp_Flag, ROS_ln_USL), "", "");
                }
                else if (ConfCoef > 0.95 && ConfCoef < 0.99)
                {
                    outF.PrintSplitTwoBothColumns(g2,
                        C90 + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zq),
                        C95 + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zk));
                    outF.PrintSplitTwoBothColumns(g2,
                        C + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zp),
                        C99 + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zr));
                    outF.PrintSplitTwoBothColumns(g2,
                        C + "% USL", get_String(fp_Flag, ROS_ln_USL), "", "");
                }
                else if (ConfCoef > 0.99)
                {
                    outF.PrintSplitTwoBothColumns(g2,
                        C90 + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zq),
                        C95 + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zk));
                    outF.PrintSplitTwoBothColumns(g2,
                        C99 + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zr),
                        C + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zp));
                    outF.PrintSplitTwoBothColumns(g2,
                        C + "% USL", get_String(fp_Flag, ROS_ln_USL), "", "");
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(g2,
                        C90 + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zq),
                        C95 + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zk));
                    outF.PrintSplitTwoBothColumns(g2,
                        C99 + "% Percentile (z)", get_String(fp_Flag, ROS_ln_Zr),
                        C + "% USL", get_String(fp_Flag, ROS_ln_USL));
                }
            }
            else
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12,
                    "Background Lognormal ROS Statistics Assuming Lognormal Distribution Using Imputed Non-Detects");
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Data not Log Transformable!");
            }

            outF.PrintBlankLine(12);
            // This section is printed without any guard, so when the full data cannot be logged
            // its six values are passed to get_String as NaN.
            outF.PrintTitleLine(12, "Statistics using KM estimates on Logged Data and Assuming Lognormal Distribution");

            outF.PrintSplitTwoBothColumns(g2,
                "KM Mean of Logged Data", get_String(fp_Flag, km_ln_mean),
                C + "% KM UTL (Lognormal)" + CV + "% Coverage",
                get_String(fp_Flag, km_ln_T));

            outF.PrintSplitTwoBothColumns(g2,
                "KM SD of Logged Data", get_String(fp_Flag, km_ln_SD),
                C + "% KM UPL (Lognormal)",
                get_String(fp_Flag, km_ln_UPL));

            outF.PrintSplitTwoBothColumns(g2,
                C + "% KM Percentile Lognormal (z)", get_String(fp_Flag, km_ln_Zp),
                C + "% KM USL (Lognormal)",
                get_String(fp_Flag, km_ln_USL));

            // The DL/2 section is gated on the ROS array being non-null, although its log-scale
            // values were computed under isROS_Lognormal.
            if (Y_ROS_ln != null)
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Background DL/2 Statistics Assuming Lognormal Distribution");
                outF.PrintSplitTwoBothColumns(g2,
                    "Mean in Original Scale", get_String(fp_Flag, DL_2_mean), "Mean in Log Scale",
                    get_String(fp_Flag, logD_mean));
                outF.PrintSplitTwoBothColumns(g2,
                    "SD in Original Scale", get_String(fp_Flag, DL_2_SD), "SD in Log Scale",
                    get_String(fp_Flag, logD_SD));
                outF.PrintSplitTwoBothColumns(g2,
                    C + "% UTL" + CV + "% Coverage", get_String(fp_Flag, logD_UTL), C + "% UPL (t)",
                    get_String(fp_Flag, logD_UPL));
                if (next_k > 1)
                    outF.PrintSplitTwoBothColumns(g2,
                        C + "% UPL for Next " + next_k.ToString() + " Observations",
                        get_String(fp_Flag, logD_UPL_k),
                        C + "% UPL for Mean of " + next_k.ToString() + " Observations",
                        get_String(fp_Flag, logD_UPL_m));
                // The percentile ordering follows the other sections. The lone USL row is printed
                // with the three-column t3 layout and an empty title, except in the final else
                // branch, where it pairs with the 99% percentile in a g2 row.
                if (ConfCoef < 0.90)
                {
                    outF.PrintSplitTwoBothColumns(g2,
                        C + "% Percentile (z)", get_String(fp_Flag, logD_Zp),
                        C90 + "% Percentile (z)",
                        get_String(fp_Flag, logD_Zq));
                    outF.PrintSplitTwoBothColumns(g2,
                        C95 + "% Percentile (z)", get_String(fp_Flag, logD_Zk),
                        C99 + "% Percentile (z)",
                        get_String(fp_Flag, logD_Zr));
                    outF.PrintSplitTwoColumnTitle(t3, C + "% USL", get_String(fp_Flag, logD_USL), "");
                }
                else if (ConfCoef > 0.90 && ConfCoef < 0.95)
                {
                    outF.PrintSplitTwoBothColumns(g2,
                        C90 + "% Percentile (z)", get_String(fp_Flag, logD_Zq),
                        C + "% Percentile (z)", get_String(fp_Flag, logD_Zp));
                    outF.PrintSplitTwoBothColumns(g2,
                        C95 + "% Percentile (z)", get_String(fp_Flag, logD_Zk),
                        C99 + "% Percentile (z)", get_String(fp_Flag, logD_Zr));
                    outF.PrintSplitTwoColumnTitle(t3, C + "% USL", get_String(fp_Flag, logD_USL), "");
                }
                else if (ConfCoef > 0.95 && ConfCoef < 0.99)
                {
                    outF.PrintSplitTwoBothColumns(g2,
                        C90 + "% Percentile (z)", get_String(fp_Flag, logD_Zq),
                        C95 + "% Percentile (z)", get_String(fp_Flag, logD_Zk));
                    outF.PrintSplitTwoBothColumns(g2,
                        C + "% Percentile (z)", get_String(fp_Flag, logD_Zp),
                        C99 + "% Percentile (z)", get_String(fp_Flag, logD_Zr));
                    outF.PrintSplitTwoColumnTitle(t3, C + "% USL", get_String(fp_Flag, logD_USL), "");
                }
                else if (ConfCoef > 0.99)
                {
                    outF.PrintSplitTwoBothColumns(g2,
                        C90 + "% Percentile (z)", get_String(fp_Flag, logD_Zq),
                        C95 + "% Percentile (z)", get_String(fp_Flag, logD_Zk));
                    outF.PrintSplitTwoBothColumns(g2,
                        C99 + "% Percentile (z)", get_String(fp_Flag, logD_Zr),
                        C + "% Percentile (z)", get_String(fp_Flag, logD_Zp));
                    outF.PrintSplitTwoColumnTitle(t3, C + "% USL", get_String(fp_Flag, logD_USL), "");
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(g2,
                        C90 + "% Percentile (z)", get_String(fp_Flag, logD_Zq),
                        C95 + "% Percentile (z)", get_String(fp_Flag, logD_Zk));
                    outF.PrintSplitTwoBothColumns(g2,
                        C99 + "% Percentile (z)", get_String(fp_Flag, logD_Zr), C + "% USL",
                        get_String(fp_Flag, logD_USL));
                }

                // A red note follows the DL/2 figures stating that they are not a recommended
                // method.
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                    "DL/2 is not a Recommended Method. DL/2 provided for comparisons and historical reasons.");
            }

            // USL_Note is called after every section has been printed, and a trailing blank line
            // closes the column's block.
            USL_Note(outF);

            outF.PrintBlankLine(12);
        }



    }
}
