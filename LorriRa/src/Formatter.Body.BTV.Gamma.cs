/*
 * Builds the gamma-based background threshold value report for one data column that contains
 * non-detects, and writes it through outF. The raw values and detect flags are first cleaned by
 * DC.DataFix into a count n, the values yrows and the censoring flags censArray, and later
 * calculations work from these rather than the raw arrays. Every statistic is computed up front:
 * detected-only summaries, Kaplan-Meier normal limits, a gamma fit on the detects, a gamma ROS fit
 * on imputed data, and gamma limits built from KM estimates. Output then follows in a fixed
 * section order, with each section gated by a flag or a NaN check. The method returns early on
 * mismatched input lengths or failed validation, and hands off to the no-non-detect body when
 * nothing is censored.
 */
using System;
using System.Drawing;
using ProLib;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Fills the report for one column. ConfCoef and Coverage are fractions such as 0.95, and
        /// next_k sets the size of the next-k prediction limits. fp_Flag is passed to every
        /// SForm.get_String call, so it controls how each number is formatted. The column header
        /// has already been printed when the method reaches validation, so an early return there
        /// still leaves the general statistics in the output.
        /// </summary>
        private void BTVS_wNDs_Gamma_Body(IOutputFormatter outF, bool fp_Flag, int nboot, int next_k, string columnName,
            double ConfCoef, double Coverage, double[] Raw_DataArray, double[] Raw_DetectArray)
        {
            // Column width sets for the layouts used below: a label, value and message row, two
            // label-value pairs, and two labels each with a WH and an HW value.
            int[] pair_And_Title_Widths = { 5, 1, 6 };
            int[] two_Pair_Widths = { 5, 1, 5, 1 };
            int[] two_Label_Two_Value_Widths = { 4, 1, 1, 4, 1, 1 };
            // The trimmed level strings are joined straight into labels, as in CC + "% KM USL".
            // The fixed 90, 95 and 99 strings label the rows at standard levels, which appear
            // beside the row at the chosen level.
            string CC = SForm.get_Confidence_Coefficient_String(ConfCoef).Trim();
            string CC90 = SForm.get_Confidence_Coefficient_String(0.90).Trim();
            string CC95 = SForm.get_Confidence_Coefficient_String(0.95).Trim();
            string CC99 = SForm.get_Confidence_Coefficient_String(0.99).Trim();
            string CC_Coverage = SForm.get_Confidence_Coefficient_String(Coverage).Trim();

            int n;
            // Missing entries are counted from the raw array before any cleaning. The count is
            // printed only when it is greater than zero.
            int missingObsCount = PStat.get_No_Observation_Count(PStat.calc_Number_Observations(Raw_DataArray), Raw_DataArray);
            string[] others = null;
            double[] yrows, censArray;
            // From here on, n and the cleaned arrays define the sample. The raw arrays are used
            // again only for the length check below and for the hand-off when there are no
            // non-detects.
            DC.DataFix(Raw_DataArray, Raw_DetectArray, out n, out yrows, out censArray, out others);

            // A raw value array longer than its detect array cannot be paired entry by entry. The
            // report then shows only the header and the two lengths, logs an error and stops, so
            // no statistics are printed.
            if (Raw_DataArray.Length > Raw_DetectArray.Length)
            {
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "General Statistics");
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of Data Entries", SForm.get_String(fp_Flag, Raw_DataArray.Length),
                    "Number of Detect Entries", SForm.get_String(fp_Flag, Raw_DetectArray.Length));
                LogMessage.LogError("Encountered problems with non-detects column: " + columnName + "  Check the data!");
                return;
            }

            // A count of zero means every value is a detect. The plain gamma report then handles
            // the column, using the raw values, and no non-detect sections are printed here.
            int nondetSize = NDStat.get_Nondetect_Count(n, censArray);

            if (nondetSize == 0)
            {
                this.BTVS_NoNDs_Gamma_Body(outF, fp_Flag, next_k, nboot, columnName, ConfCoef, Coverage, Raw_DataArray);
                return;
            }

            // yAllCens holds only the detected values, and nUncen counts them. All detected-only
            // statistics and both gamma goodness-of-fit tests use this pair instead of n.
            double[] yAllCens = Transform.get_Observed_Data_Array(n, yrows, censArray);
            int nUncen = PStat.calc_Number_Observations(yAllCens);

            double[] NonDetects = NDStat.get_Non_Detect_Array(n, yrows, censArray);

            // There are three distinct counts: one over all cleaned values, one over the detects
            // and one over the non-detects. They fill the distinct-count rows of the General
            // Statistics table.
            int nd1 = Calc.Distinct_Count(n, yrows);
            int nd2 = Calc.Distinct_Count(nUncen, yAllCens);
            int nd3 = Calc.Distinct_Count(NonDetects.Length, NonDetects);
            int detSize = NDStat.get_Detect_Count(n, censArray);
            nondetSize = NDStat.get_Nondetect_Count(n, censArray);
            // This is a percentage on a 0 to 100 scale, and "%" is added at print time. For
            // example, 5 non-detects out of n = 20 gives 100.0 * 5 / 20 = 25.0.
            double Pct_ND = 100.0 * nondetSize / n;
            double minND = NDStat.calc_Minimum_Nondetect(n, yrows, censArray);
            double maxND = NDStat.calc_Maximum_Nondetect(n, yrows, censArray);
            double minUncen = GStat.calc_Minimum(nUncen, yAllCens);
            double maxUncen = GStat.calc_Maximum(nUncen, yAllCens);
            double meanUncen = GStat.calc_Mean(nUncen, yAllCens);
            // In spite of its name, stdDevUncen receives the variance from calc_Variance. The next
            // line takes its square root for sdUncen, and the "Variance Detected" row prints
            // stdDevUncen.
            double stdDevUncen = GStat.calc_Variance(nUncen, meanUncen, yAllCens);
            double sdUncen = GStat.calc_Standard_Deviation(stdDevUncen);
            // The square root of the one-sided D2max value is printed as the d2max critical value
            // for the USL.
            double d2max = Math.Sqrt(UBS.calc_One_Sided_D2Max(n, ConfCoef));
            double logmeanUncensored = double.NaN;
            double logsdUncensored = double.NaN;
            // A null result means the detects could not be log-transformed. The flag below then
            // keeps the log mean and log SD at NaN and hides their output row.
            double[] yAllLogs = Transform.get_Log_Transformed_Array(nUncen, yAllCens);

            bool cant_Calculate_Log_Stats = (yAllLogs == null);
            if (!cant_Calculate_Log_Stats)
            {
                logmeanUncensored = GStat.calc_Mean(nUncen, yAllLogs);
                logsdUncensored = GStat.calc_Standard_Deviation(nUncen, yAllLogs);
            }

            // m1 gets its value only as the out parameter of calc_Normal_UTL further down, and it
            // is then printed as the tolerance factor K. The KM mean, SEM, variance and SD use all
            // n values together with their censoring flags.
            double m1, mean = KM.calc_Kaplan_Meier_Mean(n, yrows, censArray);
            double sem = KM.calc_Kaplan_Meier_SEM(n, yrows, censArray);
            double variance = KM.calc_Kaplan_Meier_Variance(n, yrows, censArray);
            double sd = KM.calc_Kaplan_Meier_Standard_Deviation(n, yrows, censArray);
            double Chebyshev_UCL = UBS.calc_KM_Chebyshev_UPL(n, ConfCoef, yrows, censArray);
            // Normal percentiles are computed at the chosen level and at the fixed 90, 95 and 99
            // levels. This lets the KM table show the chosen level in its sorted position among
            // the standard ones.
            double percentileConfCoef = UBS.calc_Normal_Percentile(n, mean, sd, ConfCoef);
            double percentile90 = UBS.calc_Normal_Percentile(n, mean, sd, 0.90);
            double percentile95 = UBS.calc_Normal_Percentile(n, mean, sd, 0.95);
            double percentile99 = UBS.calc_Normal_Percentile(n, mean, sd, 0.99);
            double ttUTL = UBS.calc_Normal_UTL(n, mean, sd, Coverage, ConfCoef, out m1);
            double upl_t_Confidence_Coefficient = UBS.calc_Normal_UPL(n, mean, sd, ConfCoef);
            // Although the name says upl, this value is the normal USL at ConfCoef, and it is
            // printed as the "KM USL".
            double upl_z_Confidence_Coefficient = UBS.calc_Normal_USL(n, mean, sd, ConfCoef);
            // These two next-k limits are printed only when next_k is greater than 1.
            double upl_t_next_k = UBS.calc_Normal_UPL_Next_K_Observations(n, next_k, mean, sd, ConfCoef);
            double upl_t_mean_next_k = UBS.calc_Normal_UP_Mean_Next_K_Observations(n, next_k, mean, sd, ConfCoef);

            // The gamma values for detects stay NaN unless can_Calc_K_Hat accepts the detects. The
            // same flag also gates the goodness-of-fit statistics and both detected-data gamma
            // sections of the report.
            double kHat = double.NaN;
            double kStar = double.NaN;
            double theta = double.NaN;
            double thetaStar = double.NaN;
            double nuHat = double.NaN;
            double nuStar = double.NaN;
            double meanStar = double.NaN;
            double sdStar = double.NaN;
            double chi_p = double.NaN;
            bool can_do_gamma = Test.can_Calc_K_Hat(nUncen, yAllCens);
            if (can_do_gamma)
            {
                kHat = GAM.calc_K_Hat(nUncen, yAllCens);
                kStar = GAM.calc_K_Star(nUncen, kHat);
                theta = GAM.calc_Theta_Hat(meanUncen, kHat);
                thetaStar = GAM.calc_Theta_Star(meanUncen, kStar);
                nuHat = GAM.calc_NU_Hat(nUncen, kHat);
                nuStar = GAM.calc_NU_Star(nUncen, kStar);
                // A gamma distribution with shape k and scale theta has mean k·theta and SD
                // theta·sqrt(k), which is sqrt(mean·theta). For example, kStar = 2 and thetaStar =
                // 3 give meanStar = 6 and sdStar = sqrt(18) ≈ 4.24.
                meanStar = kStar * thetaStar;
                sdStar = Math.Sqrt(meanStar * thetaStar);
                // This is the chi-square percentile at ConfCoef with 2·k* degrees of freedom. It
                // is printed as "Percentile of Chisquare (2kstar)".
                chi_p = GAM.calc_P_Chi_Square(ConfCoef, 2.0 * kStar);
            }
            // Use Gamma ROS to estimate non-detects and compute general stats for the imputed data:
            double min1 = double.NaN;
            double max1 = double.NaN;
            double mean1 = double.NaN;
            double sd1 = double.NaN;
            double cv1 = double.NaN;
            double median = double.NaN;
            double kHat1 = double.NaN;
            double kStar1 = double.NaN;
            double thetaHat1 = double.NaN;
            double thetaStar1 = double.NaN;
            double nuHat1 = double.NaN;
            double nuStar1 = double.NaN;
            double mean_Corrected = double.NaN;
            double sd_Corrected = double.NaN;
            double p75 = double.NaN;
            double p80 = double.NaN;
            double p90 = double.NaN;
            double p95 = double.NaN;
            double chi_1 = double.NaN;
            double UPL_WH = double.NaN;
            double UPL_HW = double.NaN;
            double UTL_WH = double.NaN;
            double UTL_HW = double.NaN;
            double UPL_k = double.NaN;
            double UPL_k_HW = double.NaN;
            double USL_WH = double.NaN;
            double USL_HW = double.NaN;

            // The ROS array replaces each non-detect with an imputed value, so the statistics
            // below use n values. A null result leaves every ROS value at NaN and hides the whole
            // ROS section and its WH/HW table.
            double[] obs2 = ROS.get_ROS_Gamma_Estimated_Array(n, yrows, censArray);
            bool cannot_Do_ROS = (obs2 == null);
            if (!cannot_Do_ROS)
            {
                min1 = GStat.calc_Minimum(n, obs2);
                max1 = GStat.calc_Maximum(n, obs2);
                mean1 = GStat.calc_Mean(n, obs2);
                var variance1 = GStat.calc_Variance(n, mean1, obs2);
                sd1 = GStat.calc_Standard_Deviation(variance1);
                cv1 = GStat.calc_Coefficient_of_Variation(mean1, sd1);
                median = GStat.calc_Median(n, obs2);
                // The gamma fit on the imputed data needs its own can_Calc_K_Hat check. When that
                // check fails, the minimum, mean, median, SD and CV are still printed, with the
                // fitted values shown as NaN.
                if (Test.can_Calc_K_Hat(n, obs2))
                {
                    kHat1 = GAM.calc_K_Hat(n, obs2);
                    kStar1 = GAM.calc_K_Star(n, kHat1);
                    thetaHat1 = GAM.calc_Theta_Hat(mean1, kHat1);
                    thetaStar1 = GAM.calc_Theta_Star(mean1, kStar1);
                    nuHat1 = GAM.calc_NU_Hat(n, kHat1);
                    nuStar1 = GAM.calc_NU_Star(n, kStar1);
                    mean_Corrected = kStar1 * thetaStar1;
                    sd_Corrected = Math.Sqrt(mean_Corrected * thetaStar1);
                    // The variable names do not match their levels. p80 holds the 0.90 percentile,
                    // p90 the 0.95, p95 the 0.99, and p75 the percentile at ConfCoef. The print
                    // code labels them CC90, CC95, CC99 and CC to match.
                    p80 = UBS.calc_Gamma_Percentile(kStar1, thetaStar1, 0.90);
                    p90 = UBS.calc_Gamma_Percentile(kStar1, thetaStar1, 0.95);
                    p95 = UBS.calc_Gamma_Percentile(kStar1, thetaStar1, 0.99);
                    p75 = UBS.calc_Gamma_Percentile(kStar1, thetaStar1, ConfCoef);
                    chi_1 = GAM.calc_P_Chi_Square(ConfCoef, 2.0 * kStar1);
                }
                // The WH and HW limits are computed from obs2 whenever ROS succeeded, even if the
                // k-hat check above failed.
                UPL_WH = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UPL(n, ConfCoef, obs2);
                UPL_HW = GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_UPL(n, ConfCoef, obs2);
                UTL_WH = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, ConfCoef, Coverage, obs2);
                UTL_HW = GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_UTL(n, ConfCoef, Coverage, obs2);
                UPL_k = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_Next_K_Prediction_Limits(n, next_k, ConfCoef, obs2);
                UPL_k_HW = GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_Next_K_Prediction_Limits(n, next_k, ConfCoef, obs2);
                USL_WH = GAM.calc_Wilson_Hilferty_Gamma_USL(n, ConfCoef, obs2);
                USL_HW = GAM.calc_Hawkins_Wixley_Gamma_USL(n, ConfCoef, obs2);
            }
            // use KM Gamma to compute Kstar, thetaStar, nuStar etc.
            double K_hatKM = GAM.calc_KM_Gamma_K_Hat(n, yrows, censArray);
            double v_hat = GAM.calc_KM_Gamma_Nu_Hat(n, yrows, censArray);
            double theta_hatKM = GAM.calc_Theta_Hat(mean, K_hatKM);
            double K_starKM = GAM.calc_KM_Gamma_K_Star(n, K_hatKM);
            double nuStarKM = GAM.calc_KM_Gamma_Nu_Star(n, yrows, censArray);
            // The star scale comes from the same calc_Theta_Hat routine, given the KM mean and the
            // bias-corrected shape, in the same way that the starred parameters pair with k*
            // above.
            double theta_starKM = GAM.calc_Theta_Hat(mean, K_starKM);
            double percentile_KM_Ch = GAM.calc_KM_Gamma_Percentile(n, ConfCoef, yrows, censArray);
            // percentile_KM95gamma holds the 0.80 percentile and is printed as the 80% row.
            // percentile_KM95gamma1 holds the 0.95 percentile.
            double percentile_KM95gamma = GAM.calc_KM_Gamma_Percentile(n, 0.80, yrows, censArray);
            double percentile_KM90gamma = GAM.calc_KM_Gamma_Percentile(n, 0.90, yrows, censArray);
            double percentile_KM95gamma1 = GAM.calc_KM_Gamma_Percentile(n, 0.95, yrows, censArray);
            double percentile_KM99gamma = GAM.calc_KM_Gamma_Percentile(n, 0.99, yrows, censArray);
            // The KM UTL routines take Coverage before ConfCoef, while the ROS UTL routines above
            // take ConfCoef before Coverage. Check this order when adding or editing calls.
            double UTL_KM_HW = GAM._calc_Hawkins_Wixley_KM_Gamma_Rightsided_UTL(n, Coverage, ConfCoef, yrows, censArray);
            double UPL_KM_HW = GAM.calc_Hawkins_Wixley_KM_Gamma_Rightsided_UPL(n, ConfCoef, yrows, censArray);
            double USL_KM_HW = GAM.calc_Hawkins_Wixley_KM_Gamma_USL(n, ConfCoef, yrows, censArray);
            // front is the HW gamma percentile at ConfCoef. It is printed in the HW column next to
            // the WH percentile, percentile_km.
            double front = GAM.calc_Hawkins_Wixley_Approximate_Gamma_Percentile(n, ConfCoef, yrows, censArray);
            double utl_rtl_km = GAM.calc_Wilson_Hilferty_KM_Gamma_Rightsided_UTL(n, Coverage, ConfCoef, yrows, censArray);
            double upl_rtl_km = GAM.calc_Wilson_Hilferty_KM_Gamma_Rightsided_UPL(n, ConfCoef, yrows, censArray);
            double percentile_km = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Percentile(n, ConfCoef, yrows, censArray);
            double usl_rtl_km = GAM.calc_Wilson_Hilferty_KM_Gamma_USL(n, ConfCoef, yrows, censArray);

            // isNormal ends up holding the outcome of the K-S gamma test, not a normality test. It
            // decides only GammaMsg2.
            bool isNormal = false;
            // Both overall gamma tests run on the detects even when can_do_gamma is false. Their
            // results are read only inside the can_do_gamma blocks.
            bool KS_GOF_Julia = Test.is_Gamma_Distribution(nUncen, yAllCens);
            bool globalGOF = Test.is_Approximate_Gamma_Distribution(nUncen, yAllCens);
            // Each of the three messages starts out as the "not gamma" text and is replaced only
            // when its own test passes. GammaMsg is the overall verdict, GammaMsg1 belongs to A-D
            // and GammaMsg2 to K-S.
            string GammaMsg = "Data Not Gamma Distributed at 5% Significance Level";
            string GammaMsg1 = "Data Not Gamma Distributed at 5% Significance Level";
            string GammaMsg2 = "Data Not Gamma Distributed at 5% Significance Level";
            double cv_AD1 = double.NaN;
            double ADstats = double.NaN;
            double critical_Value_KS1 = double.NaN;
            double d = double.NaN;
            if (can_do_gamma)
            {
                // The critical values are taken at 0.95, which matches the 5% significance level
                // in the messages, and they depend on the fitted kHat.
                cv_AD1 = GOF.calc_Anderson_Darling_Critical_Value(nUncen, 0.95, kHat);
                ADstats = GOF.calc_Anderson_Darling_A_Square_Value(nUncen, yAllCens);
                critical_Value_KS1 = GOF.calc_Kolmogorov_Smirnov_Critical_Value(nUncen, 0.95, kHat);
                d = GOF.calc_Kolmogorov_Smirnov_D_Value(nUncen, yAllCens);
                bool ADTest = Test.is_AD_Gamma_Distribution(ADstats, cv_AD1);
                isNormal = Test.is_KS_Gamma_Distribution(d, critical_Value_KS1);
                // KS_GOF_Julia takes priority. The approximate-gamma message is used only when
                // that test fails and globalGOF passes.
                if (KS_GOF_Julia)
                {
                    GammaMsg = "Detected data appear Gamma Distributed at 5% Significance Level";
                }
                else
                {
                    if (globalGOF)
                    {
                        GammaMsg = "Detected data follow Appr. Gamma Distribution at 5% Significance Level";
                    }
                }
                if (ADTest)
                {
                    GammaMsg1 = "Detected data appear Gamma Distributed at 5% Significance Level";
                }

                if (isNormal)
                {
                    GammaMsg2 = "Detected data appear Gamma Distributed at 5% Significance Level";
                }
            }
            // The header and general statistics are printed before any validation, so they appear
            // even when the report stops right after them.
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "General Statistics");
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Total Number of Observations", SForm.get_String(fp_Flag, n),
                "Number of Distinct Observations", SForm.get_String(fp_Flag, nd1));
            if (missingObsCount > 0)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of Missing Observations", SForm.get_String(fp_Flag, missingObsCount), "", "");
            }
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of Detects", SForm.get_String(fp_Flag, detSize),
                "Number of Non-Detects", SForm.get_String(fp_Flag, nondetSize));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of Distinct Detects", SForm.get_String(fp_Flag, nd2), "Number of Distinct Non-Detects",
                SForm.get_String(fp_Flag, nd3));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Minimum Detect", SForm.get_String(fp_Flag, minUncen), "Minimum Non-Detect",
                SForm.get_String(fp_Flag, minND));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Maximum Detect", SForm.get_String(fp_Flag, maxUncen), "Maximum Non-Detect",
                SForm.get_String(fp_Flag, maxND));
            // This row labelled variance prints stdDevUncen, which holds the variance, next to the
            // non-detect percentage.
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Variance Detected", SForm.get_String(fp_Flag, stdDevUncen), "Percent Non-Detects",
                SForm.get_String(fp_Flag, Pct_ND) + "%");
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean Detected", SForm.get_String(fp_Flag, meanUncen), "SD Detected", SForm.get_String(fp_Flag, sdUncen));
            if (cant_Calculate_Log_Stats == false)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean of Detected Logged Data", SForm.get_String(fp_Flag, logmeanUncensored),
                    "SD of Detected Logged Data", SForm.get_String(fp_Flag, logsdUncensored));
            }
            // When validation fails, the report ends after the general statistics and nothing else
            // is printed. The too-few-detects check that follows writes to outF but does not end
            // the report.
            if (validate.Failed_Data_With_NDs(n, yrows, censArray, columnName, outF)) return;
            validate.Data_Has_Too_Few_Detects(n, yrows, censArray, outF);
            // With fewer than 10 values, a note on incremental sampling guidance is added. The
            // goodness-of-fit section adds a separate small-sample warning.
            if (n < 10)
            {
                outF.PrintBlankLine(12);
                outF.PrintWarningLine("Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
                outF.PrintWarningLine("refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance. ");
            }
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Critical Values for Background Threshold Values (BTVs)");
            // Both branches print the same m1 and d2max values. The K_Factor test decides only
            // whether the tolerance factor label says "Approximate".
            bool isK = Test.K_Factor(n, ConfCoef, Coverage);
            if (isK)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Approximate Tolerance Factor K (for UTL)", SForm.get_String(fp_Flag, m1),
                    "d2max (for USL)", SForm.get_String(fp_Flag, d2max));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Tolerance Factor K (For UTL)", SForm.get_String(fp_Flag, m1),
                   "d2max (for USL)", SForm.get_String(fp_Flag, d2max));
            }
            if (can_do_gamma)
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Gamma GOF Tests on Detected Observations Only");
                // The test statistics are not printed when there are fewer than 3 detects. A NaN
                // statistic or critical value prints the cannot-perform message instead.
                if (nUncen < 3)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Not Enough Data to Perform GOF Test");
                }
                else
                {
                    if (double.IsNaN(ADstats) || (double.IsNaN(cv_AD1)))
                    {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannot Perform Gamma GOF test");
                    }
                    else
                    {
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "A-D Test Statistic", SForm.get_String(fp_Flag, ADstats), "Anderson-Darling GOF Test");
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "5% A-D Critical Value", SForm.get_String(fp_Flag, cv_AD1), FontStyle.Regular,
                            GammaMsg1);
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "K-S Test Statistic", SForm.get_String(fp_Flag, d), "Kolmogorov-Smirnov GOF");
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "5% K-S Critical Value", SForm.get_String(fp_Flag, critical_Value_KS1), FontStyle.Regular,
                            GammaMsg2);
                        // The overall verdict is blue when either overall gamma test passed and
                        // red otherwise. The small-sample warning is shown only with a passing
                        // verdict.
                        if (KS_GOF_Julia || globalGOF)
                        {
                            outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', GammaMsg);
                            if (n < 10)
                            {
                                outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                            }
                        }
                        else
                        {
                            outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', GammaMsg);
                        }
                    }
                }
            }
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Kaplan Meier (KM) Background Statistics Assuming Normal Distribution");
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Mean", SForm.get_String(fp_Flag, mean), "KM SD", SForm.get_String(fp_Flag, sd));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC + "% UTL" + CC_Coverage + "% Coverage", SForm.get_String(fp_Flag, ttUTL),
                CC + "% KM UPL (t)", SForm.get_String(fp_Flag, upl_t_Confidence_Coefficient));
            if (next_k > 1)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC + "% KM UPL for Next " + next_k.ToString() + " Observations", SForm.get_String(fp_Flag, upl_t_next_k),
                   CC + "% KM UPL for Mean of Next " + next_k.ToString() + " Observations", SForm.get_String(fp_Flag, upl_t_mean_next_k));
            }
            // The branches keep the percentile rows in ascending level order. For example,
            // ConfCoef = 0.975 takes the third branch and prints 90, 95, 97.5 and 99. The exact
            // values 0.90, 0.95 and 0.99 match none of the strict comparisons, so they reach the
            // final else, where the fixed rows already cover the chosen level and the USL stands
            // alone.
            if (ConfCoef < 0.9)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC + "% KM Chebyshev UPL", SForm.get_String(fp_Flag, Chebyshev_UCL),
                    CC + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentileConfCoef));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC90 + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentile90),
                    CC95 + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentile95));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC99 + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentile99),
                    CC + "% KM USL", SForm.get_String(fp_Flag, upl_z_Confidence_Coefficient));
            }
            else if ((ConfCoef > 0.90) && (ConfCoef < 0.95))
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC + "% KM Chebyshev UPL", SForm.get_String(fp_Flag, Chebyshev_UCL),
                  CC90 + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentile90));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentileConfCoef),
                    CC95 + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentile95));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC99 + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentile99),
                    CC + "% KM USL", SForm.get_String(fp_Flag, upl_z_Confidence_Coefficient));
            }
            else if ((ConfCoef > 0.95) && (ConfCoef < 0.99))
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC + "% KM Chebyshev UPL", SForm.get_String(fp_Flag, Chebyshev_UCL),
                    CC90 + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentile90));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC95 + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentile95),
                    CC + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentileConfCoef));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC99 + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentile99),
                    CC + "% KM USL", SForm.get_String(fp_Flag, upl_z_Confidence_Coefficient));
            }
            else if ((ConfCoef > 0.99))
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC + "% KM Chebyshev UPL", SForm.get_String(fp_Flag, Chebyshev_UCL),
                    CC90 + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentile90));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC95 + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentile95),
                    CC99 + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentile99));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentileConfCoef),
                    CC + "% KM USL", SForm.get_String(fp_Flag, upl_z_Confidence_Coefficient));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC + "% KM Chebyshev UPL", SForm.get_String(fp_Flag, Chebyshev_UCL),
                    CC90 + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentile90));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC95 + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentile95),
                    CC99 + "% KM Percentile (z)", SForm.get_String(fp_Flag, percentile99));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC + "% KM USL", SForm.get_String(fp_Flag, upl_z_Confidence_Coefficient), "", "");
            }

            // When the detects cannot be fitted, a non-positive minimum detect gets its own
            // message. Any other failure gets the generic message.
            if (can_do_gamma)
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Gamma Statistics on Detected Data Only");
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "k hat (MLE)", SForm.get_String(fp_Flag, kHat), "k star (bias corrected MLE)", SForm.get_String(fp_Flag, kStar));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Theta hat (MLE)", SForm.get_String(fp_Flag, theta), "Theta star (bias corrected MLE)", SForm.get_String(fp_Flag, thetaStar));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "nu hat (MLE)", SForm.get_String(fp_Flag, nuHat), "nu star (bias corrected)", SForm.get_String(fp_Flag, nuStar));
                outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "MLE Mean (bias corrected)", SForm.get_String(fp_Flag, meanStar), "");
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "MLE Sd (bias corrected)", SForm.get_String(fp_Flag, sdStar), CC + "% Percentile of Chisquare (2kstar)", SForm.get_String(fp_Flag, chi_p));
            }
            else if (minUncen <= 0)
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Gamma Statistics on Detected Data Only");
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Dataset Contains Values <= 0 - Cannot Compute Gamma General!");
            }
            else
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Gamma Statistics on Detected Data Only");
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannot Compute Gamma Statistics!");
            }
            // This section describes the ROS-imputed data: a note, then the summaries, the gamma
            // fit and the percentiles, followed by the WH/HW limit table.
            if (cannot_Do_ROS == false)
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Gamma ROS Statistics using Imputed Non-Detects");
                this.GROS_Note(outF);
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Minimum", SForm.get_String(fp_Flag, min1), "Mean", SForm.get_String(fp_Flag, mean1));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Maximum", SForm.get_String(fp_Flag, max1), "Median", SForm.get_String(fp_Flag, median));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "SD", SForm.get_String(fp_Flag, sd1), "CV", SForm.get_String(fp_Flag, cv1));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "k hat (MLE)", SForm.get_String(fp_Flag, kHat1), "k star (bias corrected MLE)",
                    SForm.get_String(fp_Flag, kStar1));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Theta hat (MLE)", SForm.get_String(fp_Flag, thetaHat1), "Theta star (bias corrected MLE)",
                    SForm.get_String(fp_Flag, thetaStar1));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "nu hat (MLE)", SForm.get_String(fp_Flag, nuHat1), "nu star (bias corrected)", SForm.get_String(fp_Flag, nuStar1));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "MLE Mean (bias corrected)", SForm.get_String(fp_Flag, mean_Corrected), "MLE Sd (bias corrected)",
                    SForm.get_String(fp_Flag, sd_Corrected));
                // The same level-ordering rule as in the KM table applies here, with the
                // chi-square percentile on its own row beside a blank cell. The exact values 0.90,
                // 0.95 and 0.99 reach the final else, which pairs the chi-square percentile with
                // the 90% row.
                if (ConfCoef < 0.9)
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "", "", CC + "% Percentile of Chisquare (2kstar)", SForm.get_String(fp_Flag, chi_1));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC + "% Percentile", SForm.get_String(fp_Flag, p75), CC90 + "% Percentile",
                        SForm.get_String(fp_Flag, p80));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC95 + "% Percentile", SForm.get_String(fp_Flag, p90), CC99 + "% Percentile ", SForm.get_String(fp_Flag, p95));
                }
                else if ((ConfCoef > 0.90) && ConfCoef < 0.95)
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "", "", CC + "% Percentile of Chisquare (2kstar)", SForm.get_String(fp_Flag, chi_1));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC90 + "% Percentile ", SForm.get_String(fp_Flag, p80), CC + "% Percentile", SForm.get_String(fp_Flag, p75));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC95 + "% Percentile", SForm.get_String(fp_Flag, p90), CC99 + "% Percentile", SForm.get_String(fp_Flag, p95));
                }
                else if ((ConfCoef > 0.95) && (ConfCoef < 0.99))
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "", "", CC + "% Percentile of Chisquare (2kstar)", SForm.get_String(fp_Flag, chi_1));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC90 + "% Percentile ", SForm.get_String(fp_Flag, p80), CC95 + "% Percentile", SForm.get_String(fp_Flag, p90));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC + "% Percentile", SForm.get_String(fp_Flag, p75), CC99 + "% Percentile", SForm.get_String(fp_Flag, p95));
                }
                else if ((ConfCoef > 0.99))
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "", "", CC + "% Percentile of Chisquare (2kstar)", SForm.get_String(fp_Flag, chi_1));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC90 + "% Percentile ", SForm.get_String(fp_Flag, p80), CC95 + "% Percentile", SForm.get_String(fp_Flag, p90));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC99 + "% Percentile", SForm.get_String(fp_Flag, p95), CC + "% Percentile", SForm.get_String(fp_Flag, p75));
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC + "% Percentile of Chisquare (2kstar)", SForm.get_String(fp_Flag, chi_1), CC90 + "% Percentile",
                        SForm.get_String(fp_Flag, p80));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC95 + "% Percentile", SForm.get_String(fp_Flag, p90), CC99 + "% Percentile ", SForm.get_String(fp_Flag, p95));
                }
                outF.PrintTitleLine(12, "The following statistics are computed using Gamma ROS Statistics on Imputed Data");
                outF.PrintTitleLine(12, "Upper Limits using Wilson Hilferty (WH) and Hawkins Wixley (HW) Methods");
                // This header row puts the WH and HW column titles over both label-value groups of
                // the table below.
                outF.PrintSplitTwo_TwoColumns(two_Label_Two_Value_Widths, "", "     WH", "    HW", "", "     WH", "    HW");
                outF.PrintSplitTwo_TwoColumns(two_Label_Two_Value_Widths, CC + "% Approx. Gamma UTL with " + CC_Coverage + "% Coverage", SForm.get_String(
                        fp_Flag, UTL_WH), SForm.get_String(fp_Flag, UTL_HW), CC + "% Approx. Gamma UPL", SForm.get_String(fp_Flag, UPL_WH), SForm.get_String(
                        fp_Flag, UPL_HW));
                // The next-k row is shown only for next_k greater than 1. Otherwise the USL row is
                // printed with an empty right-hand group.
                if (next_k > 1)
                {
                    outF.PrintSplitTwo_TwoColumns(two_Label_Two_Value_Widths, CC + "% Gamma USL", SForm.get_String(fp_Flag, USL_WH), SForm.get_String(fp_Flag, USL_HW),
                            CC + "% UPL for Next " + next_k.ToString() + " Observations", SForm.get_String(fp_Flag, UPL_k), SForm.get_String(fp_Flag, UPL_k_HW));
                }
                else
                {
                    outF.PrintSplitTwo_TwoColumns(two_Label_Two_Value_Widths, CC + "% Gamma USL", SForm.get_String(fp_Flag, USL_WH), SForm.get_String(fp_Flag, USL_HW), "",
                          "", "");
                }
            }
            // A NaN KM mean hides both KM-based gamma sections, even though their values were
            // computed above.
            if (!double.IsNaN(mean))
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Estimates of Gamma Parameters using KM Estimates");
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean (KM)", SForm.get_String(fp_Flag, mean), "SD (KM)", SForm.get_String(fp_Flag, sd));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Variance (KM)", SForm.get_String(fp_Flag, variance), "SE of Mean (KM)", SForm.get_String(fp_Flag, sem));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "k hat (KM)", SForm.get_String(fp_Flag, K_hatKM),
                     "k star (KM)", SForm.get_String(fp_Flag, K_starKM));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "nu hat (KM)", SForm.get_String(fp_Flag, v_hat), "nu star (KM)", SForm.get_String(fp_Flag, nuStarKM));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "theta hat (KM)", SForm.get_String(fp_Flag, theta_hatKM), "theta star (KM)", SForm.get_String(fp_Flag, theta_starKM));
                // Exact equality is used here. At the standard levels the fixed 80% row is shown.
                // At any other level, such as 0.975, the row at the chosen level takes its place
                // beside the 90% value.
                if (ConfCoef == 0.80 || ConfCoef == 0.90 || ConfCoef == 0.95 || ConfCoef == 0.99)
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "80% gamma percentile (KM)", SForm.get_String(fp_Flag, percentile_KM95gamma),
                                           "90% gamma percentile (KM)", SForm.get_String(fp_Flag, percentile_KM90gamma));
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, CC + "% gamma percentile (KM)", SForm.get_String(fp_Flag, percentile_KM_Ch),
                                  "90% gamma percentile (KM)", SForm.get_String(fp_Flag, percentile_KM90gamma));
                }
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "95% gamma percentile (KM)", SForm.get_String(fp_Flag, percentile_KM95gamma1),
                    "99% gamma percentile (KM)", SForm.get_String(fp_Flag, percentile_KM99gamma));
            }
            // The table is laid out the same way as the ROS WH/HW table, but its limits come from
            // the KM estimates rather than from imputed data.
            if (!double.IsNaN(mean))
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "The following statistics are computed using gamma distribution and KM estimates");
                outF.PrintTitleLine(12, "Upper Limits using Wilson Hilferty (WH) and Hawkins Wixley (HW) Methods");
                outF.PrintSplitTwo_TwoColumns(two_Label_Two_Value_Widths, "", "     WH", "    HW", "", "     WH", "    HW");
                outF.PrintSplitTwo_TwoColumns(two_Label_Two_Value_Widths, CC + "% Approx. Gamma UTL with " + CC_Coverage + "% Coverage", SForm.get_String(
                        fp_Flag, utl_rtl_km), SForm.get_String(fp_Flag, UTL_KM_HW), CC + "% Approx. Gamma UPL", SForm.get_String(fp_Flag, upl_rtl_km), SForm.get_String(
                        fp_Flag, UPL_KM_HW));
                // The percentile row puts the WH value (percentile_km) and the HW value (front)
                // side by side, followed by the WH and HW USLs.
                outF.PrintSplitTwo_TwoColumns(two_Label_Two_Value_Widths, CC + "% KM Gamma Percentile", SForm.get_String(fp_Flag, percentile_km),
                     SForm.get_String(fp_Flag, front), CC + "% Gamma USL", SForm.get_String(fp_Flag, usl_rtl_km), SForm.get_String(fp_Flag,
                         USL_KM_HW));
            }
            // The USL note is the last output of the report.
            outF.PrintBlankLine(12);
            this.USL_Note(outF);
        }
    }
}
