/*
 * Computes and prints upper confidence limits (UCLs) for the mean of data columns that contain
 * non-detects, in the normal-distribution report variant, and runs the per-column loop for the
 * gamma variant. UCLS_wNDs_Normal_Body passes one column's values and detect flags through
 * DC.DataFix and works from its out arrays. When nothing is censored it hands the column to the
 * no-non-detect routine; otherwise it computes detects-only summaries, normality tests, DL/2
 * substitution statistics and KM results, then writes them to the IOutputFormatter in a fixed
 * section order. A recommendation is built only when the confidence coefficient is exactly 0.95,
 * and the UCL_WNDS value it returns decides which printed UCLs are shown in blue. UCLS_wNDs_Gamma
 * reads its settings from varValTable, loads the selected columns, opens one output window, writes
 * a header, calls UCLS_wNDs_Gamma_Body once per column and then shows the window.
 */
using DravoTec.WinForms;
using FarPoint.Win.Spread;
using ProLib;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Statistical;
using FarPoint.Win.Spread.Model;


namespace LorriRa
{
    public partial class Formatter
    {
        #region Methods

        /// <summary>
        /// Builds the whole report block for one column: the Calculations region computes every
        /// value first, and the Messages region prints them, so a value added to the output must be
        /// computed above. fp_Flag is passed to every SForm.get_String call to pick the number
        /// format, and nboot sets the resampling count for the bootstrap-based KM calls. ConfCoef
        /// is used both as a UCL level and, through exact equality with 0.95, to decide whether a
        /// recommendation and the closing notes are produced.
        /// </summary>
        private void UCLS_wNDs_Normal_Body(IOutputFormatter outF, bool fp_Flag, int nboot, string columnName, double ConfCoef,double[] raw_dataArray, double[] raw_detectArray)
        {
            #region Calculations

            int Total;
            string[] Raw_Detect_Flag;
            double[] ROS_DataArray;
            double[] ROS_CensoredArray;

            // Total and the ROS arrays come back through out parameters. Every later calculation
            // uses Total with ROS_DataArray and ROS_CensoredArray rather than the raw inputs,
            // except the missing-observation count and the no-non-detect fallback, which both use
            // raw_dataArray.
            DC.DataFix(raw_dataArray, raw_detectArray, out Total, out ROS_DataArray, out ROS_CensoredArray, out Raw_Detect_Flag);

            // A data column longer than its detect column stops the method after logging an error
            // with the column name, so nothing at all is printed for that column.
            if (raw_dataArray.Length > raw_detectArray.Length)
            {
                LogMessage.LogError("Encountered problems with non-detects column: " + columnName + ". Check the data!");
                return;
            }

            // With zero non-detects the column is reported by the no-ND normal routine instead,
            // using the raw values; everything below therefore runs only when at least one value
            // is censored.
            if (NDStat.get_Nondetect_Count(Total, ROS_CensoredArray) == 0)
            {
                this.UCLS_NoNDs_Normal_Body(outF, fp_Flag, nboot, columnName, ConfCoef, raw_dataArray);
                return;
            }

            int[] tablewidth = { 6, 6 };		// to match the width of font.
            int[] GOFInformationStatisticsAsStringLength = { 5, 1, 6 };		// to match the width of font.
            int[] metadataAsStringWidth = { 5, 1, 5, 1 };

            // CC labels the user's own level; the four fixed-level strings label the extra BCA and
            // Chebyshev rows, which are printed alongside CC in ascending order.
            string CC = SForm.get_Confidence_Coefficient_String(ConfCoef);
            string CC_90 = SForm.get_Confidence_Coefficient_String(0.90);
            string CC_95 = SForm.get_Confidence_Coefficient_String(0.95);
            string CC_975 = SForm.get_Confidence_Coefficient_String(0.975);
            string CC_99 = SForm.get_Confidence_Coefficient_String(0.99);

            // Counts missing entries in the raw column; the count is printed only when it is
            // greater than zero.
            int wm_Obs = PStat.get_No_Observation_Count(PStat.calc_Number_Observations(raw_dataArray), raw_dataArray);
            int ND_Count = NDStat.get_Nondetect_Count(Total, ROS_CensoredArray);
            // Percentage of censored values over the ROS total, e.g. 3 non-detects among 12 values
            // gives 100.0 * 3 / 12 = 25.0; the 100.0 factor makes the division floating point.
            double ND_Percent = (100.0 * ND_Count) / Total;

            // The left-censored count is whatever is not in the rightmost uncensored run, e.g.
            // Total 12 with 8 rightmost uncensored gives 4, which is 33.3 percent.
            int Uncensored_Rightmost = NDStat.get_Rightmost_Uncensored_Count(Total, ROS_DataArray, ROS_CensoredArray);
            int Censored_Leftmost = Total - Uncensored_Rightmost;
            double Censored_Leftmost_Percent = (100.0 * Censored_Leftmost) / Total;

            // Smallest and largest non-detect values appear next to the detect minimum and maximum
            // in the General Statistics table; ND_Array is used only for the distinct non-detect
            // count.
            double ND_Min = NDStat.calc_Minimum_Nondetect(Total, ROS_DataArray, ROS_CensoredArray);
            double ND_Max = NDStat.calc_Maximum_Nondetect(Total, ROS_DataArray, ROS_CensoredArray);
            double[] ND_Array = NDStat.get_Non_Detect_Array(Total, ROS_DataArray, ROS_CensoredArray);

            //Calculate Observed Data General Statistics
            double[] Observed_Array = Transform.get_Observed_Data_Array(Total, ROS_DataArray, ROS_CensoredArray);
            // Observed_Count is the sample size for every detects-only statistic and
            // goodness-of-fit test below, and it selects the Shapiro-Wilk variant.
            int Observed_Count = PStat.calc_Number_Observations(Observed_Array);

            // Distinct counts are reported for all values, for detects and for non-detects; each
            // call is given the length of the array it scans.
            int distinct_Total = Calc.Distinct_Count(Total, ROS_DataArray);
            int distinct_Observed = Calc.Distinct_Count(Observed_Count, Observed_Array);
            int distinct_ND = Calc.Distinct_Count(ND_Array.Length, ND_Array);

            //Data and Statistic Information
            ProLib.Test.is_Left_Censored_Dataset(Total, ROS_DataArray, ROS_CensoredArray);

            //Detects Information
            double Observed_Min = GStat.calc_Minimum(Observed_Count, Observed_Array);
            // These detects-only figures feed both the General Statistics rows and, for the
            // maximum, the recommendation helper, which compares the recommended UCL against it.
            double Observed_Max = GStat.calc_Maximum(Observed_Count, Observed_Array);
            double Observed_Mean = GStat.calc_Mean(Observed_Count, Observed_Array);
            double Observed_Median = GStat.calc_Median(Observed_Count, Observed_Array);

            // Variance is computed before the standard deviation because the SD call derives from
            // it, and CV then uses the mean and SD.
            double Observed_Variance = GStat.calc_Variance(Observed_Count, Observed_Mean, Observed_Array);
            double Observed_SD = GStat.calc_Standard_Deviation(Observed_Variance);

            double Observed_CV = GStat.calc_Coefficient_of_Variation(Observed_Mean, Observed_SD);
            double Observed_Skew = GStat.calc_Skewness(Observed_Count, Observed_Array);
            double Observed_Kurtosis = GStat.calc_Kurtosis(Observed_Count, Observed_Array);

            //Log Transformed Stuff
            double Log_Obs_Mean = Double.NaN, Log_Obs_SD = Double.NaN;
            // Log_Observed_Array stays null when the data are not log-transformable and is passed
            // in that state to the lognormal tests further down; the log mean and SD likewise stay
            // NaN and are printed only when the flag is true.
            double[] Log_ND_Array, Log_Observed_Array = null;

            // This single flag gates the logged-detect statistics here, the log-scale DL/2 values
            // and H-statistic UCL, and whether the DL/2 table has a log-transformed column.
            bool b_LogTransformable = ProLib.Test.is_Log_Transformable(Total, ROS_DataArray);

            if (b_LogTransformable)
            {
                Log_ND_Array = Transform.get_Log_Transformed_Array(Total, ROS_DataArray);
                Log_Observed_Array = Transform.get_Log_Transformed_Array(Observed_Count, Observed_Array);

                Log_Obs_Mean = GStat.calc_Mean(Observed_Count, Log_Observed_Array);
                Log_Obs_SD = GStat.calc_Standard_Deviation(Observed_Count, Log_Obs_Mean, Log_Observed_Array);
            }

            //Test Data is normal or not
            bool b_Data_Normal = false;
            double SW_Stat = Double.NaN, SW_Critical_01sig = Double.NaN, SW_p_Value = Double.NaN;

            // Shapiro-Wilk is chosen by detect count: up to 50 the statistic is compared with the
            // 1% critical value, e.g. n = 30 with W = 0.95 and a critical value of 0.90 counts as
            // normal.
            if (Observed_Count <= 50)
            {
                SW_Stat = GOF.calc_Shapiro_Wilk_Test(Observed_Count, Observed_Array);
                SW_Critical_01sig = GOF.calc_Shapiro_Wilk_Critical(Observed_Count, 0.99);

                b_Data_Normal = SW_Stat > SW_Critical_01sig;
            }
            else if (Observed_Count < 2001)
            {
                // From 51 to 2000 detects the p-value is used instead and normality needs p >=
                // 0.01; above 2000 neither branch runs, so SW_Stat stays NaN, b_Data_Normal stays
                // false and only Lilliefors can mark the data normal.
                GOF.Derive_Shapiro_Wilk(Observed_Count, Observed_Array, out SW_Stat, out SW_p_Value);

                b_Data_Normal = SW_p_Value >= 0.01;
            }

            // Lilliefors runs for every detect count; the data pass when the statistic is strictly
            // below the 1% critical value.
            double Lilliefors_Stat = GOF.calc_Lilliefors_Test(Observed_Count, Observed_Array);
            double Lilliefors_Critical = GOF.calc_Lilliefors_Critical(Observed_Count, 0.99);
            bool b_Lilliefors_Normal = Lilliefors_Stat < Lilliefors_Critical;

            // b_Appr_Normal needs both tests to pass, b_SWLill_Normal needs at least one. For
            // example Shapiro-Wilk passing and Lilliefors failing gives false and true, which
            // selects the "Approximate Normal" wording below.
            bool b_Appr_Normal = b_Data_Normal && b_Lilliefors_Normal;
            bool b_SWLill_Normal = b_Data_Normal || b_Lilliefors_Normal;

            // All three messages start as "Not Normal" and are overwritten only by the conditions
            // that follow, so each message always holds one of two fixed strings.
            string GOF_Message = "Detected Data Not Normal at 1% Significance Level";
            string SW_Message = "Detected Data Not Normal at 1% Significance Level";
            string Lill_Message = "Detected Data Not Normal at 1% Significance Level";

            if (b_Appr_Normal) GOF_Message = "Detected Data appear Normal at 1% Significance Level";
            else if (b_SWLill_Normal) GOF_Message = "Detected Data appear Approximate Normal at 1% Significance Level";

            //Shapiro Wilk GOF Values
            if (b_Data_Normal) SW_Message = "Detected Data appear Normal at 1% Significance Level";


            //Lilliefors GOF Values
            if (b_Lilliefors_Normal) Lill_Message = "Detected Data appear Normal at 1% Significance Level";

            //DL/2 Stats
            double[] DLOver2Array = Transform.get_DL_Over_2_Array(Total, ROS_DataArray, ROS_CensoredArray);

            // DL/2 mean and SD are taken over all Total values, with non-detects replaced as the
            // DL/2 transform returns them.
            double Mean_DLOver2 = GStat.calc_Mean(Total, DLOver2Array);
            double SD_DLOver2 = GStat.calc_Standard_Deviation(Total, Mean_DLOver2, DLOver2Array);

            double t_UCL_DLOver2 = UCL.calc_Censored_DL_Over_2_UCL(Total, ConfCoef, ROS_DataArray, ROS_CensoredArray);
            // NaN defaults keep the log-scale DL/2 values defined when the data are not
            // log-transformable; in that case they are never printed.
            double Mean_DLOver2_Log = Double.NaN, SD_DLOver2_Log = Double.NaN, H_UCL_DLOver2_Log = Double.NaN;

            if (b_LogTransformable)
            {
                double[] Log_DLOver2Array = Transform.get_Log_Transformed_Array(Total, DLOver2Array);

                Mean_DLOver2_Log = GStat.calc_Mean(Total, Log_DLOver2Array);
                SD_DLOver2_Log = GStat.calc_Standard_Deviation(Total, Mean_DLOver2_Log, Log_DLOver2Array);

                ProLib.Test.get_Calc_Log_DL2_UCL_Info_String(Total, ConfCoef, ROS_DataArray, ROS_CensoredArray);

                // The H-statistic UCL is computed only when the eligibility test allows it,
                // otherwise it is set to NaN and printed in that form in the DL/2 table.
                if (ProLib.Test.can_Calc_Log_DL_Over_2_H_Stat_UCL_For_Data(Total, ConfCoef, ROS_DataArray, ROS_CensoredArray))
                {
                    H_UCL_DLOver2_Log = UCL.calc_Log_DL_Over_2_H_Stat_UCL(Total, ConfCoef, ROS_DataArray, ROS_CensoredArray);
                }
                else
                {
                    H_UCL_DLOver2_Log = Double.NaN;
                }
            }

            //KM Method for Data

            double KM_Mean = KM.calc_Kaplan_Meier_Mean(Total, ROS_DataArray, ROS_CensoredArray);
            double KM_SEM = KM.calc_Kaplan_Meier_SEM(Total, ROS_DataArray, ROS_CensoredArray);
            double KM_Var = KM.calc_Kaplan_Meier_Variance(Total, ROS_DataArray, ROS_CensoredArray);
            double KM_SD = KM.calc_Kaplan_Meier_Standard_Deviation(Total, ROS_DataArray, ROS_CensoredArray);

            double KM_t_UCL = KM.calc_Kaplan_Meier_T_Cutoff_UCL(Total, ConfCoef, ROS_DataArray, ROS_CensoredArray);
            double KM_z_UCL = KM.calc_Kaplan_Meier_Z_UCL(Total, ConfCoef, ROS_DataArray, ROS_CensoredArray);

            UCL.calc_Kaplan_Meier_Jackknife_UCL(Total, ConfCoef, ROS_DataArray, ROS_CensoredArray);
            // The bootstrap-t, BCA and percentile calls take nboot, so their cost grows with the
            // configured resample count; BCA is also computed at fixed 0.975 and 0.95 for the BCA
            // row.
            double KM_Boot_t_UCL = UCL.calc_Kaplan_Meier_Bootstrap_T_UCL(Total, nboot, ConfCoef, ROS_DataArray, ROS_CensoredArray);
            double KM_BCA_UCL = UCL.calc_Kaplan_Meier_BCA_UCL(Total, nboot, ConfCoef, ROS_DataArray, ROS_CensoredArray);
            double KM_BCA_UCL_97 = UCL.calc_Kaplan_Meier_BCA_UCL(Total, nboot, 0.975, ROS_DataArray, ROS_CensoredArray);
            double KM_BCA_UCL_95 = UCL.calc_Kaplan_Meier_BCA_UCL(Total, nboot, 0.95, ROS_DataArray, ROS_CensoredArray);
            double KM_Perc_UCL = KM.calc_Kaplan_Meier_Percentile_UCL(Total, nboot, ConfCoef, ROS_DataArray, ROS_CensoredArray);
            // Chebyshev UCLs are computed at ConfCoef and at four fixed levels so the Chebyshev
            // section can print a complete ascending ladder whatever level the user chose.
            double KM_Cheb_UCL = KM.calc_Kaplan_Meier_Chebyshev_UCL(Total, ConfCoef, ROS_DataArray, ROS_CensoredArray);
            double KM_Cheb_UCL_90 = KM.calc_Kaplan_Meier_Chebyshev_UCL(Total, 0.90, ROS_DataArray, ROS_CensoredArray);
            double KM_Cheb_UCL_95 = KM.calc_Kaplan_Meier_Chebyshev_UCL(Total, 0.95, ROS_DataArray, ROS_CensoredArray);
            double KM_Cheb_UCL_975 = KM.calc_Kaplan_Meier_Chebyshev_UCL(Total, 0.975, ROS_DataArray, ROS_CensoredArray);
            double KM_Cheb_UCL_99 = KM.calc_Kaplan_Meier_Chebyshev_UCL(Total, 0.99, ROS_DataArray, ROS_CensoredArray);

            //Determine suggested UCL to use.
            bool b_Normal = false, b_Can_Use_EPA_t = false, b_Use_Default_UCL = false;

            // Gamma and lognormal checks run on detects only. They decide only which advisory text
            // replaces a recommendation when the normality tests fail at 0.95, and the lognormal
            // checks are given the 0.90 level.
            bool b_Gamma = ProLib.Test.is_Gamma_Distribution(Observed_Count, Observed_Array);
            bool b_Approx_Gamma = ProLib.Test.is_Approximate_Gamma_Distribution(Observed_Count, Observed_Array);

            bool b_Log_Dist = ProLib.Test.is_Log_Distribution(Observed_Count, 0.90, Log_Observed_Array);
            bool b_Approx_Log_Dist = ProLib.Test.is_Approximate_Log_Distribution(Observed_Count, 0.90, Log_Observed_Array);

            // UCLRecArray1 holds recommendation labels and UCLRecArray2 the matching values at the
            // same index; the first label is preset to the 95%-only notice in case no branch below
            // replaces it.
            string[] UCLRecArray1 = new string[3];
            string[] UCLRecArray2 = new string[3];

            UCLRecArray2[0] = "";
            UCLRecArray2[1] = "";
            UCLRecArray2[2] = "";

            UCLRecArray1[0] = "   Recommendation Provided only for 95% Confidence Coefficient";
            UCLRecArray1[1] = "";
            UCLRecArray1[2] = "";

            // Stays NONE unless the recommendation helper sets it, and NONE means no UCL row is
            // printed in blue.
            UCL_WNDS UCLsAvailable = UCL_WNDS.NONE;

            // A recommendation is built only when ConfCoef equals 0.95 exactly and the detects
            // pass at least one normality test. The helper fills the first two label/value pairs,
            // the two warning flags and UCLsAvailable, using the detect maximum and the KM t and
            // percentile UCLs.
            if ((ConfCoef == 0.95) && (b_Appr_Normal || b_SWLill_Normal))
            {
                /* Determine the UCL recommendation, but now
                 * it also includes NDs in its approximation.
                 */

                Normal_wNDs_Recommendation(fp_Flag, Observed_Max, KM_t_UCL, KM_Perc_UCL, out b_Normal, out b_Can_Use_EPA_t, out UCLsAvailable, out UCLRecArray1[0], out UCLRecArray1[1], out UCLRecArray2[0], out UCLRecArray2[1]); ;
            }
            else if (ConfCoef != 0.95)
            {
                UCLRecArray1[0] = "   Recommendation Provided only for 95% Confidence Coefficient";
                b_Use_Default_UCL = true;
            }
            else if (b_Gamma || b_Approx_Gamma)
            {
                UCLRecArray1[0] = "   Data appear Gamma, May want to try Gamma Distribution";
                b_Use_Default_UCL = true;
            }
            else if (b_Log_Dist || b_Approx_Log_Dist)
            {
                UCLRecArray1[0] = "   Data appear Lognormal, May want to try Lognormal Distribution";
                b_Use_Default_UCL = true;
            }
            else
            {
                UCLRecArray1[0] = "   Data do not follow a Discernible Distribution, Might Want to try Nonparametric UCLs";
                b_Use_Default_UCL = true;
            }

            #endregion Calculations

            #region Messages

            //Window Title
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);
            outF.PrintBlankLine(12);

            outF.PrintTitleLine(12, "General Statistics");
            //General Statistics
            outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                "Total Number of Observations", SForm.get_String(fp_Flag, (double)Total),
                "Number of Distinct Observations", SForm.get_String(fp_Flag, (double)distinct_Total));


            // The missing-observation row leaves its left pair blank so the count lines up under
            // the distinct-observation column.
            if (wm_Obs > 0)
            {
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    "", "", "Number of Missing Observations", SForm.get_String(fp_Flag, (double)wm_Obs));
            }

            outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                "Number of Detects", SForm.get_String(fp_Flag, (double)Observed_Count),
                "Number of Non-Detects", SForm.get_String(fp_Flag, (double)ND_Count));

            outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                "Number of Distinct Detects", SForm.get_String(fp_Flag, (double)distinct_Observed),
                "Number of Distinct Non-Detects", SForm.get_String(fp_Flag, (double)distinct_ND));

            //Data Checks
            if (validate.Failed_Data_With_NDs(Total, ROS_DataArray, ROS_CensoredArray, columnName, outF))
            {
                return;
            }

            // From here each row pairs a detects-only statistic with a non-detect statistic or a
            // further detect statistic.
            outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                 "Minimum Detect", SForm.get_String(fp_Flag, Observed_Min),
                 "Minimum Non-Detect", SForm.get_String(fp_Flag, ND_Min));

            outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                 "Maximum Detect", SForm.get_String(fp_Flag, Observed_Max),
                 "Maximum Non-Detect", SForm.get_String(fp_Flag, ND_Max));

            outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                 "Variance Detects", SForm.get_String(fp_Flag, Observed_Variance),
                 "Percent Non-Detects", SForm.get_String(fp_Flag, ND_Percent) + "%");

            outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                 "Mean Detects", SForm.get_String(fp_Flag, Observed_Mean),
                 "SD Detects", SForm.get_String(fp_Flag, Observed_SD));

            outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                 "Median Detects", SForm.get_String(fp_Flag, Observed_Median),
                 "CV Detects", SForm.get_String(fp_Flag, Observed_CV));

            outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                 "Skewness Detects", SForm.get_String(fp_Flag, Observed_Skew),
                 "Kurtosis Detects", SForm.get_String(fp_Flag, Observed_Kurtosis));

            // The logged-detect row appears only when the data are log-transformable, since
            // otherwise both values are still NaN.
            if (b_LogTransformable)
            {
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    "Mean of Logged Detects", SForm.get_String(fp_Flag, Log_Obs_Mean),
                    "SD of Logged Detects", SForm.get_String(fp_Flag, Log_Obs_SD));
            }

            validate.Data_Has_Too_Few_Detects(Total, ROS_DataArray, ROS_CensoredArray, outF);


            // The small-sample note depends on Total, which includes non-detects, not on the
            // detect count.
            if (Total < 10)
            {
                outF.PrintBlankLine(12);
                outF.PrintWarningLine("Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
                outF.PrintWarningLine("refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance, ");
                outF.PrintWarningLine("but note that ITRC may recommend the t-UCL or the Chebyshev UCL for small sample sizes (n < 7).");
                outF.PrintWarningLine(" The Chebyshev UCL often results in gross overestimates of the mean.");
                outF.PrintWarningLine(" Refer to the LorriRa 5.2 Technical Guide for a discussion of the Chebyshev UCL.");

            }

            //General GOF Statistics
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Normal GOF Test on Detects Only");

            // Fewer than 3 detects prints a red notice instead of any goodness-of-fit rows.
            if (Observed_Count < 3)
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Not Enough Data to Perform GOF Test");
            }
            else if ((Double.IsNaN(SW_Stat) || Double.IsNaN(SW_Critical_01sig)) &&
                    (Double.IsNaN(Lilliefors_Stat) || Double.IsNaN(Lilliefors_Critical)))
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannot Perform GOF Test");
            }
            else
            {
                //Shapiro Wilk GOF Values
                if (!Double.IsNaN(SW_Stat) && (!Double.IsNaN(SW_Critical_01sig) || !Double.IsNaN(SW_p_Value)))
                {
                    // The two layouts mirror the test variant chosen earlier: a critical value for
                    // up to 50 detects, a p-value for 51 to 2000.
                    if (Observed_Count <= 50)
                    {
                        outF.PrintSplitTwoColumnTitle(GOFInformationStatisticsAsStringLength,
                         "Shapiro Wilk Test Statistic", SForm.get_String(fp_Flag, SW_Stat),
                         "Shapiro Wilk GOF Test");

                        outF.PrintSplitTwoColumnTitle(GOFInformationStatisticsAsStringLength,
                            "1% Shapiro Wilk Critical Value", SForm.get_String(fp_Flag, SW_Critical_01sig),
                            FontStyle.Regular, SW_Message);
                    }
                    else if (Observed_Count < 2001)
                    {
                        outF.PrintSplitTwoColumnTitle(GOFInformationStatisticsAsStringLength,
                        "Shapiro Wilk Test Statistic", SForm.get_String(fp_Flag, SW_Stat),
                        "Normal GOF Test on Detected Observations Only");

                        outF.PrintSplitTwoColumnTitle(GOFInformationStatisticsAsStringLength,
                            "1% Shapiro Wilk P Value", SForm.get_String(fp_Flag, SW_p_Value),
                            FontStyle.Regular, SW_Message);
                    }
                }

                //Lilliefors GOF Values
                if (!Double.IsNaN(Lilliefors_Stat) && !Double.IsNaN(Lilliefors_Critical))
                {
                    outF.PrintSplitTwoColumnTitle(GOFInformationStatisticsAsStringLength,
                     "Lilliefors Test Statistic", SForm.get_String(fp_Flag, Lilliefors_Stat),
                     "Lilliefors GOF Test");

                    outF.PrintSplitTwoColumnTitle(GOFInformationStatisticsAsStringLength,
                        "1% Lilliefors Critical Value", SForm.get_String(fp_Flag, Lilliefors_Critical),
                        FontStyle.Regular, Lill_Message);
                }

                // The overall verdict is blue when at least one test passed and red otherwise; the
                // small-sample caution is added only in the blue case with fewer than 10 detects.
                if (b_Appr_Normal || b_SWLill_Normal)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c',
                        GOF_Message);
                    if (Observed_Count < 10)
                    {
                        outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                    }

                }
                else
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                        GOF_Message);
                }
            }

            // KM Based UCLs.
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Kaplan-Meier (KM) Statistics using Normal Critical Values and other Nonparametric UCLs");

            outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                "KM Mean", SForm.get_String(fp_Flag, KM_Mean),
                "KM Variance", SForm.get_String(fp_Flag, KM_Var));

            outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                "KM SD", SForm.get_String(fp_Flag, KM_SD),
                "KM Standard Error of Mean", SForm.get_String(fp_Flag, KM_SEM));

            //Prints the other 2 BCA limits.
            if (ConfCoef < 0.95)
            {
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                 Color.Black, CC + "% KM (BCA) UCL", SForm.get_String(fp_Flag, KM_BCA_UCL),
                Color.Black, "95% KM (BCA) UCL", SForm.get_String(fp_Flag, KM_BCA_UCL_95));
            }
            else if (ConfCoef > 0.95)
            {
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                Color.Black, "95% KM (BCA) UCL", SForm.get_String(fp_Flag, KM_BCA_UCL_95),
                Color.Black, CC + "% KM (BCA) UCL", SForm.get_String(fp_Flag, KM_BCA_UCL));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                Color.Black, "95% KM (BCA) UCL", SForm.get_String(fp_Flag, KM_BCA_UCL_95),
                Color.Black, "97.5% KM (BCA) UCL", SForm.get_String(fp_Flag, KM_BCA_UCL_97));
            }


            // Which of the KM t and percentile values turns blue follows UCLsAvailable. The KM_T
            // case prints both in black, and with no recommendation the labels use the user's
            // level.
            if (!b_Use_Default_UCL && UCLsAvailable == UCL_WNDS.KM_T)
            {
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    Color.Black, "95% KM (t) UCL", SForm.get_String(fp_Flag, KM_t_UCL),
                    Color.Black, "95% KM (Percentile Bootstrap) UCL", SForm.get_String(fp_Flag, KM_Perc_UCL));

            }
            else if (!b_Use_Default_UCL && UCLsAvailable == UCL_WNDS.KM_T_OR_KM_BOOT_PERCT)
            {
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    Color.Black, "95% KM (t) UCL", SForm.get_String(fp_Flag, KM_t_UCL),
                    Color.Blue, "95% KM (Percentile Bootstrap) UCL", SForm.get_String(fp_Flag, KM_Perc_UCL));
            }
            else if (!b_Use_Default_UCL && UCLsAvailable == UCL_WNDS.KM_T_OR_KM_HUCL)
            {
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    Color.Blue, "95% KM (t) UCL", SForm.get_String(fp_Flag, KM_t_UCL),
                    Color.Black, "95% KM (Percentile Bootstrap) UCL", SForm.get_String(fp_Flag, KM_Perc_UCL));
            }
            else
            {
                //Put in as is.
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    CC + "% KM (t) UCL", SForm.get_String(fp_Flag, KM_t_UCL),
                    CC + "% KM (Percentile Bootstrap) UCL", SForm.get_String(fp_Flag, KM_Perc_UCL));
            }

            // Only the KM_BOOT_T recommendation highlights the bootstrap-t value; otherwise the z
            // and bootstrap-t rows use the user's level in their labels.
            if (!b_Use_Default_UCL && UCLsAvailable == UCL_WNDS.KM_BOOT_T)
            {
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    Color.Black, "95% KM (z) UCL", SForm.get_String(fp_Flag, KM_z_UCL),
                    Color.Blue, "95% KM Bootstrap t UCL", SForm.get_String(fp_Flag, KM_Boot_t_UCL));
            }
            else
            {
                //Put in as is.
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    CC + "% KM (z) UCL", SForm.get_String(fp_Flag, KM_z_UCL),
                    CC + "% KM Bootstrap t UCL", SForm.get_String(fp_Flag, KM_Boot_t_UCL));
            }

            //Chebyshev UCLs
            if (ConfCoef < 0.90)
            {
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    CC + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL),
                    CC_90 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_90));

                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    CC_95 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_95),
                    CC_975 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_975));

                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                   CC_99 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_99),
                    "", "");
            }
            else if (ConfCoef > 0.90 && ConfCoef < 0.95)
            {
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    CC_90 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_90),
                    CC + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL));

                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    CC_95 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_95),
                    CC_975 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_975));

                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                   CC_99 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_99),
                    "", "");
            }
            else if (ConfCoef > 0.95 && ConfCoef < 0.975)
            {
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    CC_90 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_90),
                    CC_95 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_95));

                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                   CC + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL),
                    CC_975 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_975));

                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    CC_99 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_99),
                    "", "");
            }
            else if (ConfCoef > 0.975 && ConfCoef < 0.99)
            {
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    CC_90 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_90),
                    CC_95 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_95));

                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                   CC_975 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_975),
                    CC + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL));

                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    CC_99 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_99),
                     "", "");
            }
            else if (ConfCoef > 0.99)
            {
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    CC_90 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_90),
                    CC_95 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_95));

                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                   CC_975 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_975),
                    CC_99 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_99));

                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    CC + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL),
                    "", "");
            }
            else
            {
                if (!b_Use_Default_UCL && UCLsAvailable == UCL_WNDS.KM_CHEB_95)
                {
                    outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                        Color.Black, "90% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_90),
                        Color.Blue, "95% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_95));
                }
                else
                {
                    //Put in as is.
                    outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                        Color.Black, "90% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_90),
                        Color.Black, "95% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_95));
                }

                // The 97.5% and 99% values are highlighted together or singly according to the
                // three Chebyshev recommendation values; any other state prints both in black.
                if (!b_Use_Default_UCL && UCLsAvailable == UCL_WNDS.KM_CHEB_975_OR_KM_CHEB_99)
                {
                    outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                        Color.Blue, "97.5% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_975),
                        Color.Blue, "99% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_99));
                }
                else if (!b_Use_Default_UCL && UCLsAvailable == UCL_WNDS.KM_CHEB_975)
                {
                    outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                        Color.Blue, "97.5% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_975),
                        Color.Black, "99% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_99));
                }
                else if (!b_Use_Default_UCL && UCLsAvailable == UCL_WNDS.KM_CHEB_99)
                {
                    outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                        Color.Black, "97.5% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_975),
                        Color.Blue, "99% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_99));
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                        Color.Black, "97.5% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_975),
                        Color.Black, "99% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheb_UCL_99));
                }
            }

            // With log-transformable data the DL/2 table has a normal column and a log column
            // ending in the t UCL and the H-statistic UCL; otherwise only the original-scale mean,
            // SD and t UCL are printed.
            if (b_LogTransformable)
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "DL/2 Statistics");
                outF.PrintSplitTwoTitle_Title(tablewidth,
                    "DL/2 Normal", "DL/2 Log-Transformed");

                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    "Mean in Original Scale", SForm.get_String(fp_Flag, Mean_DLOver2),
                    "Mean in Log Scale", SForm.get_String(fp_Flag, Mean_DLOver2_Log));
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    "SD in Original Scale", SForm.get_String(fp_Flag, SD_DLOver2),
                    "SD in Log Scale", SForm.get_String(fp_Flag, SD_DLOver2_Log));
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    (CC + "% t UCL (Assumes normality)"), SForm.get_String(fp_Flag, t_UCL_DLOver2),
                     CC + "% H-Stat UCL", SForm.get_String(fp_Flag, H_UCL_DLOver2_Log));
            }
            else
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "DL/2 Statistics");
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                     "Mean in Original Scale", SForm.get_String(fp_Flag, Mean_DLOver2),
                     "SD in Original Scale", SForm.get_String(fp_Flag, SD_DLOver2));
                outF.PrintSplitTwoBothColumns(metadataAsStringWidth,
                    (CC + "% t UCL (Assumes normality)"), SForm.get_String(fp_Flag, t_UCL_DLOver2),
                    "", "");
            }
            // This red disclaimer is printed after the DL/2 table on both branches.
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                "DL/2 is not a recommended method, provided for comparisons and historical reasons");

            /* Print recommended UCL.
             */
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Suggested UCL to Use");

            // Without a recommendation only the stored advisory text is printed, in red; otherwise
            // the recommended label/value pairs are printed in blue.
            if (b_Use_Default_UCL)
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', UCLRecArray1[0]);
            }
            else
            {
                // A second pair is printed beside the first only when the helper filled its label,
                // otherwise the right side is left blank.
                if (UCLRecArray1[1] == "")
                {
                    outF.PrintSplitTwoBothColumns(metadataAsStringWidth, Color.Blue, UCLRecArray1[0], UCLRecArray2[0], Color.Blue, "", "");
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(metadataAsStringWidth, Color.Blue, UCLRecArray1[0], UCLRecArray2[0], Color.Blue, UCLRecArray1[1], UCLRecArray2[1]);
                }

                if (UCLRecArray1[2] != "")
                {
                    outF.PrintSplitTwoBothColumns(metadataAsStringWidth, Color.Blue, UCLRecArray1[2], UCLRecArray2[2], Color.Blue, "", "");
                }

                // Each out flag from the helper maps to one red warning: b_Can_Use_EPA_t adds the
                // "not available" line and b_Normal adds the "exceeds the maximum observation"
                // line.
                if (b_Can_Use_EPA_t)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Warning: One or more Recommended UCL(s) not available!");
                }

                if (b_Normal)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Warning: Recommended UCL exceeds the maximum observation");
                }
            }

            //Print notes.
            bool b_SWLill_Normal2 = false;

            if (b_Appr_Normal && b_SWLill_Normal)
            {
                b_SWLill_Normal2 = false;
            }
            else if (b_SWLill_Normal)
            {
                b_SWLill_Normal2 = true;
            }

            // The closing notes follow the same exact-0.95 rule as the recommendation, so other
            // levels print no notes.
            if (ConfCoef == 0.95)
            {
                Approximate_Warning_Recommendation_Note(outF, b_SWLill_Normal2);
                WNDS_Recommendation_Note(outF);
            }

            outF.PrintBlankLine(12);
            #endregion Messages

        }

        /// <summary>
        /// Runs the gamma variant over every selected column. Settings come from varValTable, and
        /// each unboxing cast throws if the stored value has a different type. All columns are
        /// written into one output window, which is shown only after the loop, so an exception in
        /// any column's body leaves the window unshown.
        /// </summary>
        public void UCLS_wNDs_Gamma(ISelectedData selectedData)
        {
            #region Variables

            bool b_ISMonly = false;
            // b_FullPrecision becomes the fp_Flag format switch, nboot the resample count and
            // ConfidenceCoefficient the level for every column.
            bool b_FullPrecision = (bool)varValTable[VAR.b_FULL_PRECISION];
            int nboot = (int)varValTable[VAR.i_UCL_WND_GAMMA_NBOOT];
            double ConfidenceCoefficient = (double)varValTable[VAR.d_UCL_WND_GAMMA_CC];

            // A value of -1 means no grouping column, which also changes how each column's title
            // is built below.
            int c_GroupedColumn = selectedData.GetGroupColVar();

            int[] selectedColumns = selectedData.GetXSelectedColIndices();
            int[] detectColumns = selectedData.GetDetectColIndices();

            string tempName = "";

            object[] data;
            object[] detect;

            string[] ColNames;
            string[] ColValues = null;

            double[] dataArray = null;
            double[] detectArray = null;

            #endregion Variables

            #region Informations

            // GetData fills data, detect, ColNames and ColValues as arrays indexed alike, one
            // entry per column or column-group combination, and the loop relies on that shared
            // indexing.
            dal.GetData(selectedColumns, detectColumns, c_GroupedColumn, out data, out detect,
                out ColNames, out ColValues, true);

            //Check if has only ISM data.
            if (selectedColumns[0] == -1)
            {
                b_ISMonly = true;
            }

            Output output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "UCLwNDsGamma");
            IOutputFormatter outF = output;

            UCLS_wNDs_Gamma_Header(outF);

            // The loop runs data.Length times even in ISM-only mode, and only index 0 is replaced
            // by the BIS values.
            for (int i = 0; i < data.Length; i++)
            {
                if (b_ISMonly && i == 0)
                {
                    dataArray = BIS.BIS_WNDS_Data;
                    detectArray = BIS.BIS_WNDS_Detects;
                    tempName = "ISM Data";
                }
                else
                {
                    dataArray = (double[])data[i];
                    detectArray = (double[])detect[i];
                    // With grouping the group value is wrapped in parentheses, e.g. column "X" and
                    // value "G1" give "X (G1)"; without grouping ColValues[i] is appended directly
                    // with no separator.
                    tempName = ColNames[i] + (c_GroupedColumn == -1 ? "" : " (") + ColValues[i] + (c_GroupedColumn == -1 ? "" : ")");
                }

                // Each call appends one column's block to the same formatter, in the order the
                // columns were returned.
                UCLS_wNDs_Gamma_Body(outF, b_FullPrecision, nboot, tempName, ConfidenceCoefficient, dataArray, detectArray);
            }

            // The window is shown after all blocks are written, and the log entry is written after
            // it is shown.
            output.Show();
            LogMessage.LogInformation("Generated Gamma UCLs with NDs results!");

            #endregion Informations
        }

        #endregion Methods
    }
}
