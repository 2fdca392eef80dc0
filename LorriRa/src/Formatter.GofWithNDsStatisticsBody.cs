/*
 * Computes and prints goodness-of-fit results for one data column that contains non-detects (NDs).
 * It compares normal, gamma and lognormal fits across four ways of handling the NDs: detects only,
 * NDs set to the detection limit (DL), NDs set to half of it, and values imputed by regression on
 * order statistics (ROS). The method cleans the raw values together with their detect flags,
 * counts detects and NDs, and passes columns with no NDs to the no-ND routine. It then fills a
 * large set of local statistics, test values and conclusion labels, each starting as NaN or empty
 * so that skipped tests still leave something to print. Finally it writes the summary, parameter
 * and test tables through the supplied IOutputFormatter, and stops early if validation rejects the
 * data.
 */
using ProLib;
using System;
using System.Drawing;

namespace LorriRa {
    public partial class Formatter {
        /// <summary>
        /// raw_dataArray and raw_detectArray are parallel arrays: the values and their detect
        /// flags. varValTable must hold a boxed bool for full precision and a boxed double for the
        /// confidence coefficient. Unboxing a null or a value of another type in the two casts
        /// below throws before any output is written. Every row this method prints goes through
        /// outputF, and the method returns nothing. When the method exits early, the caller sees
        /// only the rows written up to that point.
        /// </summary>
        private void GOF_wNDs_Statistics_Body(string columnName, double[] raw_dataArray, double[] raw_detectArray, IOutputFormatter outputF) {
            // Population confidence coefficient and output precision
            bool b_full_precision = ((bool)(varValTable[VAR.b_FULL_PRECISION]));
            // c is passed to every Shapiro-Wilk, Lilliefors, Anderson-Darling and
            // Kolmogorov-Smirnov critical value and decision below. Its complement, 1 - c, becomes
            // the alpha shown in the table headers. For example, c = 0.95 gives Sig_Level = 0.05,
            // which is printed as "Conclusion with Alpha(0.05)" and also as the "Crit. (0.05)"
            // header.
            double c = (double)(varValTable[VAR.d_GOF_STATS_WND_CC]);

            // Get the alpha value to help display the results below
            double Sig_Level = (1.0 - c);

            // Number of observations
            int NOfRaw;
            // Count of data with NDs
            int N; 
            // Count of NDs
            int NN;
            // Count of Detects
            int ND;
            String[] Issues = null;
            // Count of missing data
            int NMissing;

            // set when there is too little data to run the tests
            bool TestIsNormal = false;
            // full data set is log transformable
            bool TestIsLogNormal = false;
            // detects only
            bool TestIsLogNormalD = false;

            // Non-Detects only
            double XNDMax = Double.NaN, XNDMin = Double.NaN, XND = Double.NaN, XNDSD = Double.NaN, XNDMed = Double.NaN;
            // Each NaN-initialised group in this block feeds one row of the output tables. A group
            // keeps its NaN values whenever the section that fills it is skipped, for example
            // because there are too few detects or the data cannot be log transformed. Those NaN
            // values are then handed to SForm.get_String exactly as they are.
            double Pct_ND = Double.NaN;
            // Detects only
            double XDMax = Double.NaN, XDMin = Double.NaN, XD = Double.NaN, XDSD = Double.NaN, XDMed = Double.NaN;
            // The suffix says which series a parameter belongs to, as the printing code shows. "2"
            // is detects only, no suffix is NDs = DL, "3" is NDs = DL/2, and "DLGAM" is the gamma
            // ROS estimates. Each set fills one row of the "K hat / K Star / Theta hat / Log Mean
            // / Log Stdv / Log CV" table.
            double HatK2 = double.NaN, StarK2 = double.NaN, HatTheta2 = double.NaN, LogMean2 = double.NaN, LogSD2 = double.NaN, LogCV2 = Double.NaN;

            // NDs = DL
            double Max = Double.NaN, Min = Double.NaN, X = Double.NaN, XSD = Double.NaN, XMed = Double.NaN;
            // Filled only when the whole series is log transformable and N > 3 (K and theta), or N
            // > 2 (the log mean, SD and CV computed in the lognormal section). These values are
            // printed in the "Statistics (NDs = DL)" parameter row.
            double HatK = double.NaN, StarK = double.NaN, HatTheta = double.NaN, LogMean = double.NaN, LogSD = double.NaN, LogCV = Double.NaN;

            // NDs = DL/2
            double Max2 = Double.NaN, Min2 = Double.NaN, X2 = Double.NaN, XSD2 = Double.NaN, XMed2 = Double.NaN;
            // Max2 through XMed2 are assigned only inside the lognormal branch further down. As a
            // result, the "Statistics (All: NDs treated as DL/2 value)" row keeps NaN values when
            // the full series is not log transformable.
            double HatK3 = double.NaN, StarK3 = double.NaN, HatTheta3 = double.NaN, LogMean3 = double.NaN, LogSD3 = double.NaN, LogCV3 = Double.NaN;

            // Normal ROS
            double XMaxN = Double.NaN, XMinN = Double.NaN, XN = Double.NaN, XSDN = Double.NaN, XMedN = Double.NaN;

            // Gamma ROS
            double XMaxDLGAM = Double.NaN, XMinDLGAM = Double.NaN, XMeanDLGAM = Double.NaN, XStdevDLGAM = Double.NaN, XMedianDLGAM = Double.NaN;
            // Summary statistics and gamma parameters of the gamma ROS imputed series. They are
            // printed only when TestIsLogNormal ends up true.
            double HatKDLGAM = Double.NaN, StarKDLGAM = Double.NaN, HatThetaDLGAM = Double.NaN, XMeanLogDLGAM = Double.NaN, XStdevLogDLGAM = Double.NaN, XCVLogDLGAM = Double.NaN;

            // Lognormal ROS
            double XMaxLN = Double.NaN, XMinLN = Double.NaN, XNMeanLog = Double.NaN, XStdevNLog = Double.NaN, XMedNLog = Double.NaN;
            // The log-scale mean, SD and CV of the lognormal ROS estimates. They are the only
            // numbers in the "Lognormal ROS Estimates" parameter row, whose three gamma columns
            // print "--".
            double XMeanLogLN = Double.NaN, XStdevLogLN = Double.NaN, XCVLogLN = Double.NaN;

            // Normal GOF results
            double SWStat_ND = Double.NaN, SWCri_ND = Double.NaN, SWApr_ND = Double.NaN, SWPVal_ND = Double.NaN;
            // Each normal test keeps its statistic and critical value, or for large samples an
            // approximate statistic and p-value. It also keeps a boolean conclusion and a text
            // label. The boolean picks blue or red for the conclusion cell, and the label is the
            // text shown in it. Suffix _ND here means the detects-only series.
            bool IsNormal_SW_ND = false;
            // An empty label means either that the section never ran or that the test ran but
            // produced NaN values. Both cases print as a blank conclusion coloured red, because
            // the flag stays false.
            String Label_SW_ND = "";
            double LStat_ND = Double.NaN, LCri_ND = Double.NaN;
            bool IsNormal_L_ND = false;
            String Label_L_ND = "";

            // The _DLWND suffix is the full series with NDs kept at their detection limit, which
            // is printed under "NDs = DL".
            double SWStat_DLWND = Double.NaN, SWCri_DLWND = Double.NaN, SWPVal_DLWND = Double.NaN, SWApr_DLWND = Double.NaN;
            bool IsNormal_SW_DLWND = false;
            String Label_SW_DLWND = "";
            double LStat_DLWND = Double.NaN, LCri_DLWND = Double.NaN;
            bool IsNormal_L_DLWND = false;
            String Label_L_DLWND = "";

            // The _DLDivTWND suffix is the full series with NDs at half the detection limit, which
            // is printed under "NDs = DL/2".
            double SWStat_DLDivTWND = Double.NaN, SWCri_DLDivTWND = Double.NaN, SWPVal_DLDivTWND = Double.NaN, SWApr_DLDivTWND = Double.NaN;
            bool IsNormal_SW_DLDivTWND = false;
            String Label_SW_DLDivTWND = "";
            double LStat_DLDivTWND = Double.NaN, LCri_DLDivTWND = Double.NaN;
            bool IsNormal_L_DLDivTWND = false;
            String Label_L_DLDivTWND = "";

            // These hold results for the normal ROS imputed series, printed as "Normal ROS
            // Estimates".
            double SWStat_Normal_ROSEstimated = Double.NaN, SWCri_Normal_ROSEstimated = Double.NaN, SWPVal_Normal_ROSEstimated = Double.NaN, SWApr_Normal_ROSEstimated = Double.NaN;
            bool IsNormal_SW_ROS = false;
            String Label_SW_ROS = "";
            double LStat_Normal_ROSEstimated = Double.NaN, LCri_Normal_ROSEstimated = Double.NaN;
            bool IsNormal_L_ROS = false;
            String Label_L_ROS = "";

            // Gamma GOF results
            double ASqStat_ND = Double.NaN, ASqCri_ND = Double.NaN, KSStat_ND = Double.NaN, KSCri_ND = Double.NaN;
            // For each gamma series, the Anderson-Darling row prints with an empty conclusion. The
            // Kolmogorov-Smirnov row then carries the single combined conclusion and colour.
            bool IsGamma_ND = false;
            String Label_Gamma_ND = "";
            double ASqStat_DLWND = Double.NaN, ASqCri_DLWND = Double.NaN, KSStat_DLWND = Double.NaN, KSCri_DLWND = Double.NaN;
            bool IsGamma_DLWND = false;
            String Label_Gamma_DLWND = "";
            // Despite the naming, these four values and the flag and label below them belong to
            // the NDs = DL/2 series. They are printed in the "(NDs = DL/2)" Anderson-Darling and
            // Kolmogorov-Smirnov rows.
            double ADStatAPItoDL_G_ND = Double.NaN, ADStatAPItoDL_G_NDCrit = Double.NaN, KSStatAPItoDL_G_ND = Double.NaN, KSStatAPItoDL_G_NDCrit = Double.NaN;
            bool IsGamma_DLDivTWND = false;
            String Label_Gamma_DLDivTWND = "";
            // These belong to the gamma ROS estimates and are printed as "(Gamma ROS Estimates)"
            // and "(Gamma ROS Est.)".
            double ADStatAPItoDL_G_Est = Double.NaN, ADStatAPItoDL_G_EstCrit = Double.NaN, KSStatAPItoDL_G_Est = Double.NaN, KSStatAPItoDL_G_EstCrit = Double.NaN;
            bool IsGamma_ROSEst = false;
            String Label_Gamma_ROSEst = "";

            // Lognormal GOF results
            double SWStat_DLWDLog = Double.NaN, SWCri_DLWDLog = Double.NaN, SWPVal_DLWDLog = Double.NaN, SWApr_DLWDLog = Double.NaN;
            // The _DLWDLog values are the lognormal tests on the log-transformed detects, printed
            // as "(Detects Only)" in the lognormal section.
            bool IsLogNormal_SW_ND = false;
            String Label_LogSW_ND = "";
            double LStat_DLWDLog = Double.NaN, LCri_DLWDLog = Double.NaN;
            bool IsLogNormal_L_ND = false;
            String Label_LogL_ND = "";

            // The _DLWDNLog values are the lognormal tests on the log of the full series with NDs
            // = DL.
            double SWStat_DLWDNLog = Double.NaN, SWCri_DLWDNLog = Double.NaN, SWPVal_DLWDNLog = Double.NaN, SWApr_DLWDNLog = Double.NaN;
            bool IsLogNormal_SW_DLWND = false;
            String Label_LogSW_DLWND = "";
            double LStat_DLWDNLog = Double.NaN, LCri_DLWDNLog = Double.NaN;
            bool IsLogNormal_L_DLWND = false;
            String Label_LogL_DLWND = "";

            // The _NDDivTwLog and _DLDivTWNDLog values are the lognormal tests on the log of the
            // NDs = DL/2 series.
            double SWStat_NDDivTwLog = Double.NaN, SWCri_NDDivTwLog = Double.NaN, SWPVal_NDDivTwLog = Double.NaN, SWApr_NDDivTwLog = Double.NaN;
            bool IsLogNormal_SW_DLDivTWND = false;
            String Label_LogSW_DLDivTWND = "";
            double LStat_DLDivTWNDLog = Double.NaN, LCri_DLDivTWNDLog = Double.NaN;
            bool IsLogNormal_L_DLDivTWND = false;
            String Label_LogL_DLDivTWND = "";

            // The _DLWDN and _LogROS values are the lognormal tests on the log of the lognormal
            // ROS estimates.
            double SWStat_DLWDN = Double.NaN, SWCri_DLWDN = Double.NaN, SWPVal_DLWDN = Double.NaN, SWApr_DLWDN = Double.NaN;
            bool IsLogNormal_SW_ROS = false;
            String Label_LogSW_ROS = "";
            double LStat_LogROS = Double.NaN, LCri_LogROS = Double.NaN;
            bool IsLogNormal_L_ROS = false;
            String Label_LogL_ROS = "";

            // Correlation coefficients
            double CC_NormalWND = Double.NaN, CC_ND_As_DL_With_NDs = Double.NaN, CC_ND_As_DL_Div_2_WND = Double.NaN, CC_AWithNDs = Double.NaN;
            // This line and the two around it each hold the four values of one "Correlation
            // Coefficient R" row. The values follow the printed column order: No NDs, NDs = DL,
            // NDs = DL/2, ROS. The lines cover the normal, gamma and lognormal sections in turn.
            double CC_GammaWND = Double.NaN, CC_Gamma_DL_With_NDs = Double.NaN, CC_Gamma_DL_Div_2_WND = Double.NaN, CC_GammaROS = Double.NaN;
            double CC_LogNormalH = Double.NaN, CC_LogNormalWND = Double.NaN, CC_Log_DLWND = Double.NaN, CC_AWithNDsLOG = Double.NaN;

            // Array roles, as their assignments show. Susbt3 holds the detects only and Susbt3Log
            // their logs. Rult2 is the log of mDataArray (NDs at DL), and dlOver2Array is the NDs
            // = DL/2 series with Rult4 as its log. Rult5 is the log of the gamma ROS estimates and
            // Rult3 the log of the lognormal ROS estimates.
            double[] mDataArray, detectArray, NondetectArray, Susbt3, Susbt3Log, Rult2, dlOver2Array, Rult4, Normal_ROSEstimArray;
            double[] Gamma_ROSEstimArray = null;
            double[] Rult5;
            double[] Log_ROSEstimArray = null;
            double[] Rult3;

            // Both counts come from the raw array before any cleaning, and they are printed as
            // "Num Obs" and "Num Miss". N, which DataFix sets next, is the count printed as "Num
            // Valid".
            NOfRaw = PStat.calc_Number_Observations(raw_dataArray);
            NMissing = PStat.get_No_Observation_Count(NOfRaw, raw_dataArray);

            // DataFix produces N, the cleaned values and the cleaned detect flags. Every statistic
            // after this point uses mDataArray and detectArray, never the raw arrays. The one
            // exception is the handoff to the no-ND routine.
            DC.DataFix(raw_dataArray, raw_detectArray, out N, out mDataArray, out detectArray, out Issues);

            // stop on a mismatch between the data set and the detects set
            if (raw_dataArray.Length > raw_detectArray.Length) {
                LogMessage.LogError(
                    "Encountered problems with non-detects column: " + columnName +
                    ". Check the data!");
                return;
            }

            // ND and NN are both counted from the cleaned detect flags over the N valid entries.
            // They become the "Detects" and "NDs" columns and the sample sizes for every
            // detects-only test.
            ND = NDStat.get_Detect_Count(N, detectArray);
            NN = NDStat.get_Nondetect_Count(N, detectArray);

            // Data without any ND is handled by the routine for data without NDs
            if (NN <= 0) {
                // A column without NDs has all of its output produced by the no-ND routine, which
                // receives the raw data array. This method then prints nothing itself.
                GOF_No_NDs_Statistics_Body(columnName, raw_dataArray, outputF);
                return;
            }

            // Multiplying by 100.0 first makes the division floating point, so integer division
            // cannot truncate the result to 0. For example, N = 20 and NN = 5 give 100.0 * 5 / 20
            // = 25.0, which is printed later as "25.00%".
            Pct_ND = 100.0 * NN / N;

            // This series feeds every "NDs = DL/2" row, along with its log-transformed form Rult4.
            dlOver2Array = Transform.get_DL_Over_2_Array(N, mDataArray, detectArray);

            // Gamma/Gaussian Regression on Order Statistics Approach
            // to Estimating ND Values from Lognormal/Normal Distribution:
            // (USEPA 2009, Statistical Analysis of Groundwater Monitoring Data
            //  at RCRA Facilities, Unified Guidance).
            Normal_ROSEstimArray = ROS.get_ROS_Normal_Estimated_Array(N, mDataArray, detectArray);
            // All three ROS imputations are built from the cleaned values and flags before any
            // test runs. Log_ROSEstimArray is read only in the lognormal section further down.
            Gamma_ROSEstimArray  = ROS.get_ROS_Gamma_Estimated_Array(N, mDataArray, detectArray);
            Log_ROSEstimArray    = ROS.get_ROS_Log_Estimated_Array(N, mDataArray, detectArray);

            // detects only dataset (no NDs)
            Susbt3 = Transform.get_Observed_Data_Array(N, mDataArray, detectArray);

            // With fewer than two valid values or fewer than two detects, TestIsNormal becomes
            // true and the whole test section below is skipped. For example, N = 10 with a single
            // detect gives Susbt3.Length = 1, so every statistic and label keeps its initial NaN
            // or empty value.
            if (N < 2 || Susbt3 == null || Susbt3.Length < 2) {
                // no tests if there's only 0 or 1 element
                TestIsNormal = true;
            } else {
                // executed when data contain some NDs
                if (NN > 0) {
                    // Summary statistics for the NDs alone, taken over the NN extracted ND values.
                    // They are filled only when there are at least two detects, because they sit
                    // inside the else branch.
                    XNDMin = NDStat.calc_Minimum_Nondetect(N, mDataArray, detectArray);
                    XNDMax = NDStat.calc_Maximum_Nondetect(N, mDataArray, detectArray);

                    // need to create a list of NDs only and calc mean
                    NondetectArray = NDStat.get_Non_Detect_Array(N, mDataArray, detectArray);
                    XND = GStat.calc_Mean(NN, NondetectArray);
                    XNDSD = GStat.calc_Standard_Deviation(NN, XND, NondetectArray);
                    XNDMed = GStat.calc_Median(NN, NondetectArray);
                }

                // Detect statistics use ND as the count together with the detects-only array
                // Susbt3. They fill the "Statistics (Detects Only)" row.
                XDMin = NDStat.calc_Minimum_Detect(N, mDataArray, detectArray);
                XDMax = NDStat.calc_Maximum_Detect(N, mDataArray, detectArray);

                // calc stats for detects only
                XD = GStat.calc_Mean(ND, Susbt3);
                XDSD = GStat.calc_Standard_Deviation(ND, XD, Susbt3);
                XDMed = GStat.calc_Median(ND, Susbt3);
            }

            // Everything up to the layout arrays runs only when enough data exist. Otherwise the
            // output tables are printed with their NaN and empty initial values.
            if (!TestIsNormal) {

                // These fill the normal "Correlation Coefficient R" row. The columns are
                // CC_NormalWND (No NDs), CC_ND_As_DL_With_NDs (NDs = DL), CC_ND_As_DL_Div_2_WND
                // (NDs = DL/2) and CC_AWithNDs (Normal ROS).
                CC_AWithNDs = GOF.calc_Normal_Correlation_Coefficient_ROS(N, mDataArray, detectArray);
                CC_NormalWND = GOF.calc_Normal_Correlation_Coefficient_No_NDs(N, mDataArray, detectArray);
                CC_ND_As_DL_With_NDs = GOF.calc_Normal_Correlation_Coefficient_With_NDs(N, mDataArray, detectArray);
                CC_ND_As_DL_Div_2_WND = GOF.calc_Normal_Correlation_Coefficient_With_DL2(N, mDataArray, detectArray);
                CC_AWithNDs = GOF.calc_Normal_Correlation_Coefficient(N, Normal_ROSEstimArray);

                // ***** BEGIN Normal (detect only) ***********************************************
                if (ND > 2 && ND <= 50) {
                    // The exact Shapiro-Wilk test with a critical value covers 3 to 50 detects.
                    // The next branch's condition would allow 8 to 2000, but because this branch
                    // catches 3 to 50, it actually runs only for 51 to 2000. Counts of 0 to 2, and
                    // counts above 2000, both end up with "Not Available".
                    SWStat_ND = GOF.calc_Shapiro_Wilk_Test(ND, Susbt3);
                    SWCri_ND = GOF.calc_Shapiro_Wilk_Critical(ND, c);
                    // The assignment inside the condition stores the conclusion flag and tests it
                    // in the same step. The label checks run in order: a pass gives "Appear
                    // Normal", a NaN statistic or critical value gives a blank, and anything else
                    // gives "Not Normal".
                    if (IsNormal_SW_ND = Test.is_Normal_Distribution_Shapiro_Wilk(SWStat_ND, SWCri_ND)) {
                        Label_SW_ND = "Data Appear Normal";
                    } else if (Double.IsNaN(SWStat_ND) || Double.IsNaN(SWCri_ND)) {
                        Label_SW_ND = "";
                    } else {
                        Label_SW_ND = "Data Not Normal";
                    }
                } else if (ND > 7 && ND <= 2000) {
                    // For large samples, Derive_Shapiro_Wilk outputs the approximate statistic and
                    // p-value that the table prints. The conclusion itself comes from a separate
                    // call that takes ND, c and the data. A NaN p-value with a failed test leaves
                    // the label blank.
                    GOF.Derive_Shapiro_Wilk(ND, Susbt3, out SWApr_ND, out SWPVal_ND);
                    if (IsNormal_SW_ND = Test.is_Normal_Distribution_Shapiro_Wilk(ND, c, Susbt3)) {
                        Label_SW_ND = "Data Appear Normal";
                    } else if (Double.IsNaN(SWPVal_ND)) {
                        Label_SW_ND = "";
                    } else {
                        Label_SW_ND = "Data Not Normal";
                    }
                } else if (ND > 2000) {
                    Label_SW_ND = "Shapiro-Wilk Test Not Available";
                } else {
                    Label_SW_ND = "Shapiro-Wilk Test Not Available";
                }

                if (ND > 2) {
                    // Lilliefors has no upper size limit here, so it runs for any count above 2.
                    // The critical value depends on both the count and c.
                    LStat_ND = GOF.calc_Lilliefors_Test(ND, Susbt3);
                    LCri_ND = GOF.calc_Lilliefors_Critical(ND, c);
                    if (IsNormal_L_ND = Test.is_Normal_Distribution_Lilliefors(LStat_ND, LCri_ND)) {
                        Label_L_ND = "Data Appear Normal";
                    } else if (Double.IsNaN(LStat_ND) || Double.IsNaN(LCri_ND)) {
                        Label_L_ND = "";
                    } else {
                        Label_L_ND = "Data Not Normal";
                    }
                } else {
                    Label_L_ND = "Lilliefors Test Not Available";
                }
                // ***** END Normal (detect only) *************************************************


                // ***** BEGIN NDs as DL ************************************************************
                if (N > 2 && N <= 50) {
                    // This block repeats the same size scheme on the full cleaned series, using N
                    // instead of ND. The values printed as "NDs = DL" come from this series.
                    SWStat_DLWND = GOF.calc_Shapiro_Wilk_Test(N, mDataArray);
                    SWCri_DLWND = GOF.calc_Shapiro_Wilk_Critical(N, c);
                    if (IsNormal_SW_DLWND = Test.is_Normal_Distribution_Shapiro_Wilk(SWStat_DLWND, SWCri_DLWND)) {
                        Label_SW_DLWND = "Data Appear Normal";
                    } else if (Double.IsNaN(SWStat_DLWND) || Double.IsNaN(SWCri_DLWND)) {
                        Label_SW_DLWND = "";
                    } else {
                        Label_SW_DLWND = "Data Not Normal";
                    }
                } else if (N > 7 && N <= 2000) {
                    // For N from 51 to 2000, the approximate statistic and p-value are printed in
                    // the large-sample table rather than the small-sample one.
                    GOF.Derive_Shapiro_Wilk(N, mDataArray, out SWApr_DLWND, out SWPVal_DLWND);
                    if (IsNormal_SW_DLWND = Test.is_Normal_Distribution_Shapiro_Wilk(N, c, mDataArray)) {
                        Label_SW_DLWND = "Data Appear Normal";
                    } else if (Double.IsNaN(SWPVal_DLWND)) {
                        Label_SW_DLWND = "";
                    } else {
                        Label_SW_DLWND = "Data Not Normal";
                    }
                } else if (N > 2000) {
                    Label_SW_DLWND = "Shapiro-Wilk Test Not Available";
                } else {
                    Label_SW_DLWND = "Shapiro-Wilk Test Not Available";
                }

                if (N > 2) {
                    LStat_DLWND = GOF.calc_Lilliefors_Test(N, mDataArray);
                    LCri_DLWND = GOF.calc_Lilliefors_Critical(N, c);
                    if (IsNormal_L_DLWND = Test.is_Normal_Distribution_Lilliefors(LStat_DLWND, LCri_DLWND)) {
                        Label_L_DLWND = "Data Appear Normal";
                    } else if (Double.IsNaN(LStat_DLWND) || Double.IsNaN(LCri_DLWND)) {
                        Label_L_DLWND = "";
                    } else {
                        Label_L_DLWND = "Data Not Normal";
                    }
                } else {
                    Label_L_DLWND = "Lilliefors Test Not Available";
                }

                // X, the mean of the NDs = DL series, is read again by the gamma block as the mean
                // for theta hat. These lines must therefore run before that block.
                Min = GStat.calc_Minimum(N, mDataArray);
                Max = GStat.calc_Maximum(N, mDataArray);
                X = GStat.calc_Mean(N, mDataArray);
                XSD = GStat.calc_Standard_Deviation(N, X, mDataArray);
                XMed = GStat.calc_Median(N, mDataArray);
                // ***** END NDs as DL **************************************************************


                // ***** BEGIN NDs as DL/2 **********************************************************
                if (N > 2 && N <= 50) {
                    // Same tests on the NDs = DL/2 series. They are evaluated with N because that
                    // series has one entry per valid value.
                    SWStat_DLDivTWND = GOF.calc_Shapiro_Wilk_Test(N, dlOver2Array);
                    SWCri_DLDivTWND = GOF.calc_Shapiro_Wilk_Critical(N, c);
                    if (IsNormal_SW_DLDivTWND = Test.is_Normal_Distribution_Shapiro_Wilk(SWStat_DLDivTWND, SWCri_DLDivTWND)) {
                        Label_SW_DLDivTWND = "Data Appear Normal";
                    } else if (Double.IsNaN(SWStat_DLDivTWND) || Double.IsNaN(SWCri_DLDivTWND)) {
                        Label_SW_DLDivTWND = "";
                    } else {
                        Label_SW_DLDivTWND = "Data Not Normal";
                    }
                } else if (N > 7 && N <= 2000) {
                    GOF.Derive_Shapiro_Wilk(N, dlOver2Array, out SWApr_DLDivTWND, out SWPVal_DLDivTWND);
                    if (IsNormal_SW_DLDivTWND = Test.is_Normal_Distribution_Shapiro_Wilk(N, c, dlOver2Array)) {
                        Label_SW_DLDivTWND = "Data Appear Normal";
                    } else if (Double.IsNaN(SWPVal_DLDivTWND)) {
                        Label_SW_DLDivTWND = "";
                    } else {
                        Label_SW_DLDivTWND = "Data Not Normal";
                    }
                } else if (N > 2000) {
                    Label_SW_DLDivTWND = "Shapiro-Wilk Test Not Available";
                } else {
                    Label_SW_DLDivTWND = "Shapiro-Wilk Test Not Available";
                }

                if (N > 2) {
                    LStat_DLDivTWND = GOF.calc_Lilliefors_Test(N, dlOver2Array);
                    LCri_DLDivTWND = GOF.calc_Lilliefors_Critical(N, c);
                    if (IsNormal_L_DLDivTWND = Test.is_Normal_Distribution_Lilliefors(LStat_DLDivTWND, LCri_DLDivTWND)) {
                        Label_L_DLDivTWND = "Data Appear Normal";
                    } else if (Double.IsNaN(LStat_DLDivTWND) || Double.IsNaN(LCri_DLDivTWND)) {
                        Label_L_DLDivTWND = "";
                    } else {
                        Label_L_DLDivTWND = "Data Not Normal";
                    }
                } else {
                    Label_L_DLDivTWND = "Lilliefors Test Not Available";
                }
                // ***** END NDs as DL/2 ************************************************************

                // ***** BEGIN Normal ROS ***********************************************************
                Normal_ROSEstimArray = ROS.get_ROS_Normal_Estimated_Array(N, mDataArray, detectArray);

                // These summary statistics of the normal ROS imputed series fill the "Statistics
                // (Normal ROS Imputed Data)" row.
                XMinN = GStat.calc_Minimum(N, Normal_ROSEstimArray);
                XMaxN = GStat.calc_Maximum(N, Normal_ROSEstimArray);
                XN = GStat.calc_Mean(N, Normal_ROSEstimArray);
                XSDN = GStat.calc_Standard_Deviation(N, XN, Normal_ROSEstimArray);
                XMedN = GStat.calc_Median(N, Normal_ROSEstimArray);

                if (N > 2 && N <= 50) {
                    SWStat_Normal_ROSEstimated = GOF.calc_Shapiro_Wilk_Test(N, Normal_ROSEstimArray);
                    SWCri_Normal_ROSEstimated = GOF.calc_Shapiro_Wilk_Critical(N, c);
                    if (IsNormal_SW_ROS = Test.is_Normal_Distribution_Shapiro_Wilk(SWStat_Normal_ROSEstimated, SWCri_Normal_ROSEstimated)) {
                        Label_SW_ROS = "Data Appear Normal";
                    } else if (Double.IsNaN(SWStat_Normal_ROSEstimated) || Double.IsNaN(SWCri_Normal_ROSEstimated)) {
                        Label_SW_ROS = "";
                    } else {
                        Label_SW_ROS = "Data Not Normal";
                    }
                } else if (N > 2 && N <= 2000) {
                    // This condition accepts N from 3 to 2000, but the branch above takes 3 to 50.
                    // So, as in the other sections, this branch effectively runs for 51 to 2000.
                    GOF.Derive_Shapiro_Wilk(N, Normal_ROSEstimArray, out SWApr_Normal_ROSEstimated, out SWPVal_Normal_ROSEstimated);
                    if (IsNormal_SW_ROS = Test.is_Normal_Distribution_Shapiro_Wilk(N, c, Normal_ROSEstimArray)) {
                        Label_SW_ROS = "Data Appear Normal";
                    } else if (Double.IsNaN(SWPVal_Normal_ROSEstimated)) {
                        Label_SW_ROS = "";
                    } else {
                        Label_SW_ROS = "Data Not Normal";
                    }
                } else if (N > 2000) {
                    Label_SW_ROS = "Shapiro-Wilk Test Not Available";
                } else {
                    Label_SW_ROS = "Shapiro-Wilk Test Not Available";
                }

                if (N > 2) {
                    // Lilliefors result for the normal ROS estimates. It is printed
                    // unconditionally later, with "Not Available" when N is 2 or less.
                    LStat_Normal_ROSEstimated = GOF.calc_Lilliefors_Test(N, Normal_ROSEstimArray);
                    LCri_Normal_ROSEstimated = GOF.calc_Lilliefors_Critical(N, c);
                    if (IsNormal_L_ROS = Test.is_Normal_Distribution_Lilliefors(LStat_Normal_ROSEstimated, LCri_Normal_ROSEstimated)) {
                        Label_L_ROS = "Data Appear Normal";
                    } else if (Double.IsNaN(LStat_Normal_ROSEstimated) || Double.IsNaN(LCri_Normal_ROSEstimated)) {
                        Label_L_ROS = "";
                    } else {
                        Label_L_ROS = "Data Not Normal";
                    }
                } else {
                    Label_L_ROS = "Lilliefors Test Not Available";
                }
                // ***** END Normal ROS *************************************************************

                // ***** BEGIN Gamma (detects only) *************************************************
                if (ND > 3) {
                    // The assignment both records whether the detects can be log transformed and
                    // gates this block. TestIsLogNormalD also decides whether the lognormal
                    // section is printed. The block needs at least four detects.
                    if (TestIsLogNormalD = Test.is_Log_Transformable(ND, Susbt3)) {
                        XD = GStat.calc_Mean(ND, Susbt3);
                        // K hat is computed from the detects themselves. K star and theta hat are
                        // then derived from K hat and the detect mean XD, which is recomputed just
                        // above.
                        HatK2 = GAM.calc_K_Hat(ND, Susbt3);
                        StarK2 = GAM.calc_K_Star(ND, HatK2);

                        HatTheta2 = GAM.calc_Theta_Hat(XD, HatK2);
                        double StarTheta2 = GAM.calc_Theta_Star(XD, StarK2);

                        // Detects only log transformed data
                        Susbt3Log = Transform.get_Log_Transformed_Array(ND, Susbt3);
                        // The log-scale mean, SD and CV of the detects fill the last three cells
                        // of the "Statistics (Detects Only)" parameter row.
                        LogMean2 = GStat.calc_Mean(ND, Susbt3Log);
                        LogSD2 = GStat.calc_Standard_Deviation(ND, Susbt3Log);
                        LogCV2 = GStat.calc_Coefficient_of_Variation(LogMean2, LogSD2);

                        // The Anderson-Darling and Kolmogorov-Smirnov critical values depend on
                        // the series' own K hat as well as on the count and c. That is why HatK2
                        // must be computed first.
                        ASqStat_ND = GOF.calc_Anderson_Darling_A_Square_Value(ND, Susbt3);
                        ASqCri_ND = GOF.calc_Anderson_Darling_Critical_Value(ND, c, HatK2);
                        KSStat_ND = GOF.calc_Kolmogorov_Smirnov_D_Value(ND, Susbt3);
                        KSCri_ND = GOF.calc_Kolmogorov_Smirnov_Critical_Value(ND, c, HatK2);

                        // Labels are tried in order: full gamma, then approximate gamma (which
                        // also sets the flag true and colours the cell blue), then a blank if any
                        // of the four test values is NaN, and otherwise "Not Gamma".
                        if (IsGamma_ND = Test.is_Gamma_Distribution(ND, HatK2, c, Susbt3)) Label_Gamma_ND = "Detected Data Appear Gamma Distributed";
                        else if (IsGamma_ND = Test.is_Approximate_Gamma_Distribution(ND, HatK2, c, Susbt3)) Label_Gamma_ND = "Detected Data appear Approximate Gamma Distribution";
                        else if (Double.IsNaN(ASqStat_ND) || Double.IsNaN(ASqCri_ND) || Double.IsNaN(KSStat_ND) || Double.IsNaN(KSCri_ND)) Label_Gamma_ND = "";
                        else Label_Gamma_ND = "Data Not Gamma Distributed";
                    }
                }
                // ***** END Gamma (detects only) ***************************************************

                // ***** BEGIN Gamma NDs as DL ******************************************************
                if (N > 3) {
                    // Every gamma fit for the NDs = DL, NDs = DL/2 and gamma ROS series sits
                    // inside this test. If N is 3 or less, or the series cannot be log
                    // transformed, all of those values stay NaN and their labels stay blank. For
                    // example, N = 3 skips this block entirely.
                    if (TestIsLogNormal = Test.is_Log_Transformable(N, mDataArray)) {
                        HatK = GAM.calc_K_Hat(N, mDataArray);
                        StarK = GAM.calc_K_Star(N, HatK);
                        // This uses X, computed in the NDs = DL section, as the sample mean for
                        // the theta estimates.
                        HatTheta = GAM.calc_Theta_Hat(X, HatK);
                        double StarTheta = GAM.calc_Theta_Star(X, StarK);

                        // These fill the gamma "Correlation Coefficient R" row in the order No
                        // NDs, NDs = DL, NDs = DL/2, Gamma ROS.
                        CC_GammaWND = GOF.calc_Gamma_Correlation_Coefficient_No_NDs(N, mDataArray, detectArray);
                        CC_Gamma_DL_With_NDs = GOF.calc_Gamma_Correlation_Coefficient_With_NDs(N, mDataArray, detectArray);
                        CC_Gamma_DL_Div_2_WND = GOF.calc_Gamma_Correlation_Coefficient_With_DL2(N, mDataArray, detectArray);
                        CC_GammaROS = GOF.calc_Gamma_Correlation_Coefficient_ROS(N, mDataArray, detectArray);

                        ASqStat_DLWND = GOF.calc_Anderson_Darling_A_Square_Value(N, mDataArray);
                        ASqCri_DLWND = GOF.calc_Anderson_Darling_Critical_Value(N, c, HatK);
                        KSStat_DLWND = GOF.calc_Kolmogorov_Smirnov_D_Value(N, mDataArray);
                        KSCri_DLWND = GOF.calc_Kolmogorov_Smirnov_Critical_Value(N, c, HatK);

                        // The same label order applies as for the detects-only gamma test, this
                        // time using HatK and the NDs = DL series.
                        if (IsGamma_DLWND = Test.is_Gamma_Distribution(N, HatK, c, mDataArray)) Label_Gamma_DLWND = "Data Appear Gamma Distributed";
                        else if (IsGamma_DLWND = Test.is_Approximate_Gamma_Distribution(N, HatK, c, mDataArray)) Label_Gamma_DLWND = "Detected Data appear Approximate Gamma Distribution";
                        else if (Double.IsNaN(ASqStat_DLWND) || Double.IsNaN(ASqCri_DLWND) || Double.IsNaN(KSStat_DLWND) || Double.IsNaN(KSCri_DLWND)) Label_Gamma_DLWND = "";
                        else Label_Gamma_DLWND = "Data Not Gamma Distributed";

                        // ***** NDs as DL/2 ************************************************************
                        X2 = GStat.calc_Mean(N, dlOver2Array);
                        // The gamma parameters and log-scale statistics of the NDs = DL/2 series
                        // fill the "Statistics (NDs = DL/2)" parameter row.
                        HatK3 = GAM.calc_K_Hat(N, dlOver2Array);
                        StarK3 = GAM.calc_K_Star(N, HatK3);
                        HatTheta3 = GAM.calc_Theta_Hat(X2, HatK3);
                        double StarTheta3 = GAM.calc_Theta_Star(X2, StarK3);
                        // Rult4 is built here for the log statistics. It is built again in the
                        // lognormal section, because that section can run with N = 3, when this
                        // block does not.
                        Rult4 = Transform.get_Log_Transformed_Array(N, dlOver2Array);
                        LogMean3 = GStat.calc_Mean(N, Rult4);
                        LogSD3 = GStat.calc_Standard_Deviation(N, Rult4);
                        LogCV3 = GStat.calc_Coefficient_of_Variation(LogMean3, LogSD3);

                        // ***** Gamma ROS Estimates ****************************************************
                        Gamma_ROSEstimArray = ROS.get_ROS_Gamma_Estimated_Array(N, mDataArray, detectArray);

                        // These gamma ROS summary statistics fill the "Statistics (Gamma ROS
                        // Imputed Data)" row.
                        XMinDLGAM = GStat.calc_Minimum(N, Gamma_ROSEstimArray);
                        XMaxDLGAM = GStat.calc_Maximum(N, Gamma_ROSEstimArray);
                        XMeanDLGAM = GStat.calc_Mean(N, Gamma_ROSEstimArray);
                        XStdevDLGAM = GStat.calc_Standard_Deviation(N, XMeanDLGAM, Gamma_ROSEstimArray);
                        XMedianDLGAM = GStat.calc_Median(N, Gamma_ROSEstimArray);

                        // K hat for the gamma ROS series is also used for that series'
                        // Anderson-Darling and Kolmogorov-Smirnov critical values further down.
                        HatKDLGAM = GAM.calc_K_Hat(N, Gamma_ROSEstimArray);
                        StarKDLGAM = GAM.calc_K_Star(N, HatKDLGAM);
                        HatThetaDLGAM = GAM.calc_Theta_Hat(XMeanDLGAM, HatKDLGAM);
                        double StarThetaDLGAM = GAM.calc_Theta_Star(XMeanDLGAM, StarKDLGAM);
                        Rult5 = Transform.get_Log_Transformed_Array(N, Gamma_ROSEstimArray);
                        XMeanLogDLGAM = GStat.calc_Mean(N, Rult5);
                        XStdevLogDLGAM = GStat.calc_Standard_Deviation(N, Rult5);
                        XCVLogDLGAM = GStat.calc_Coefficient_of_Variation(XMeanLogDLGAM, XStdevLogDLGAM);

                        // Anderson Darling and Kolmogorov Smirnov tests for NDs = DL/2
                        ADStatAPItoDL_G_ND = GOF.calc_Anderson_Darling_A_Square_Value(N, dlOver2Array);
                        // The NDs = DL/2 critical values use HatK3, the K hat of that same series.
                        // Each series is judged against critical values from its own shape
                        // estimate.
                        ADStatAPItoDL_G_NDCrit = GOF.calc_Anderson_Darling_Critical_Value(N, c, HatK3);
                        KSStatAPItoDL_G_ND = GOF.calc_Kolmogorov_Smirnov_D_Value(N, dlOver2Array);
                        KSStatAPItoDL_G_NDCrit = GOF.calc_Kolmogorov_Smirnov_Critical_Value(N, c, HatK3);

                        // Conclusion for the NDs = DL/2 series, using the same label order as the
                        // other gamma tests.
                        if (IsGamma_DLDivTWND = Test.is_Gamma_Distribution(N, HatK3, c, dlOver2Array)) Label_Gamma_DLDivTWND = "Data Appear Gamma Distributed";
                        else if (IsGamma_DLDivTWND = Test.is_Approximate_Gamma_Distribution(N, HatK3, c, dlOver2Array)) Label_Gamma_DLDivTWND = "Detected Data appear Approximate Gamma Distribution";
                        else if (Double.IsNaN(ADStatAPItoDL_G_ND) || Double.IsNaN(ADStatAPItoDL_G_NDCrit) || Double.IsNaN(KSStatAPItoDL_G_ND) || Double.IsNaN(KSStatAPItoDL_G_NDCrit)) Label_Gamma_DLDivTWND = "";
                        else Label_Gamma_DLDivTWND = "Data Not Gamma Distributed";

                        // Anderson Darling and Kolmogorov Smirnov tests for the Gamma ROS estimates
                        ADStatAPItoDL_G_Est = GOF.calc_Anderson_Darling_A_Square_Value(N, Gamma_ROSEstimArray);
                        // The gamma ROS critical values use HatKDLGAM, the K hat of the gamma ROS
                        // estimates.
                        ADStatAPItoDL_G_EstCrit = GOF.calc_Anderson_Darling_Critical_Value(N, c, HatKDLGAM);
                        KSStatAPItoDL_G_Est = GOF.calc_Kolmogorov_Smirnov_D_Value(N, Gamma_ROSEstimArray);
                        KSStatAPItoDL_G_EstCrit = GOF.calc_Kolmogorov_Smirnov_Critical_Value(N, c, HatKDLGAM);

                        // The conclusion for the gamma ROS estimates is printed in the
                        // "Kolmogorov-Smirnov (Gamma ROS Est.)" row.
                        if (IsGamma_ROSEst = Test.is_Gamma_Distribution(N, HatKDLGAM, c, Gamma_ROSEstimArray)) Label_Gamma_ROSEst = "Data Appear Gamma Distributed";
                        else if (IsGamma_ROSEst = Test.is_Approximate_Gamma_Distribution(N, HatKDLGAM, c, Gamma_ROSEstimArray)) Label_Gamma_ROSEst = "Detected Data appear Approximate Gamma Distribution";
                        else if (Double.IsNaN(ADStatAPItoDL_G_Est) || Double.IsNaN(ADStatAPItoDL_G_EstCrit) || Double.IsNaN(KSStatAPItoDL_G_Est) || Double.IsNaN(KSStatAPItoDL_G_EstCrit)) Label_Gamma_ROSEst = "";
                        else Label_Gamma_ROSEst = "Data Not Gamma Distributed";
                    }
                }  // END N > 3

                // ***** BEGIN Lognormal (detects only) *********************************************
                CC_LogNormalH = GOF.calc_Lognormal_Correlation_Coefficient_No_NDs(N, mDataArray, detectArray);

                // CC_LogNormalH, computed just above, is assigned whenever the test section runs.
                // The detects-only lognormal tests below need more than two detects that can be
                // log transformed.
                if (ND > 2 && Test.is_Log_Transformable(ND, Susbt3)) {
                    // Susbt3Log is rebuilt here because the gamma block that also creates it
                    // requires at least four detects. With ND = 3, this line is its only
                    // assignment.
                    Susbt3Log = Transform.get_Log_Transformed_Array(ND, Susbt3);

                    if (ND > 2 && ND <= 50) {
                        SWStat_DLWDLog = GOF.calc_Shapiro_Wilk_Test(ND, Susbt3Log);
                        SWCri_DLWDLog = GOF.calc_Shapiro_Wilk_Critical(ND, c);
                        if (IsLogNormal_SW_ND = Test.is_Lognormal_Distribution_Shapiro_Wilk(SWStat_DLWDLog, SWCri_DLWDLog)) {
                            Label_LogSW_ND = "Data Appear Lognormal";
                        } else if (Double.IsNaN(SWStat_DLWDLog) || Double.IsNaN(SWCri_DLWDLog)) {
                            Label_LogSW_ND = "";
                        } else {
                            Label_LogSW_ND = "Data Not Lognormal";
                        }
                    } else if (ND > 7 && ND <= 2000) {
                        // For large samples, the conclusion applies the normal Shapiro-Wilk
                        // decision to the logged detects, so passing means the detects appear
                        // lognormal.
                        GOF.Derive_Shapiro_Wilk(ND, Susbt3Log, out SWApr_DLWDLog, out SWPVal_DLWDLog);
                        if (IsLogNormal_SW_ND = Test.is_Normal_Distribution_Shapiro_Wilk(ND, c, Susbt3Log)) {
                            Label_LogSW_ND = "Data Appear Lognormal";
                        } else if (Double.IsNaN(SWPVal_DLWDLog)) {
                            Label_LogSW_ND = "";
                        } else {
                            Label_LogSW_ND = "Data Not Lognormal";
                        }
                    } else if (ND > 2000) {
                        Label_LogSW_ND = "Shapiro-Wilk Test Not Available";
                    } else {
                        Label_LogSW_ND = "Shapiro-Wilk Test Not Available";
                    }

                    if (ND > 2) {
                        // Lilliefors is applied to the log values, so a pass is reported as "Data
                        // Appear Lognormal".
                        LStat_DLWDLog = GOF.calc_Lilliefors_Test(ND, Susbt3Log);
                        LCri_DLWDLog = GOF.calc_Lilliefors_Critical(ND, c);
                        if (IsLogNormal_L_ND = Test.is_Normal_Distribution_Lilliefors(LStat_DLWDLog, LCri_DLWDLog)) {
                            Label_LogL_ND = "Data Appear Lognormal";
                        } else if (Double.IsNaN(LStat_DLWDLog) || Double.IsNaN(LCri_DLWDLog)) {
                            Label_LogL_ND = "";
                        } else {
                            Label_LogL_ND = "Data Not Lognormal";
                        }
                    } else {
                        Label_LogL_ND = "Lilliefors Test Not Available";
                    }
                }
                // ***** END Lognormal (detects only) ***********************************************

                if (N > 2) {
                    // This reassigns TestIsLogNormal with the lower N > 2 threshold, so its value
                    // from the gamma block is replaced. The final value decides whether the ROS
                    // imputed rows, the parameter table and the lognormal section are printed.
                    if (TestIsLogNormal = Test.is_Log_Transformable(N, mDataArray)) {

                        // ***** BEGIN Lognormal NDs as DL **********************************************
                        Rult2 = Transform.get_Log_Transformed_Array(N, mDataArray);

                        double is1 = GStat.calc_Minimum(N, Rult2);
                        double is2 = GStat.calc_Maximum(N, Rult2);
                        double is3 = GStat.calc_Median(N, Rult2);

                        // Lognormal parameters computation for NDs = DL
                        double MDLWLogMean = GStat.calc_Mean(N, Rult2);
                        // The log-scale mean and SD of the NDs = DL series are copied into LogMean
                        // and LogSD below. Those fill the "Statistics (NDs = DL)" parameter row.
                        double MDLWLSD = GStat.calc_Standard_Deviation(N, MDLWLogMean, Rult2);

                        // These fill the lognormal "Correlation Coefficient R" row in the order
                        // NDs = DL, NDs = DL/2, Log ROS. CC_LogNormalH supplies the "No NDs"
                        // column.
                        CC_LogNormalWND = GOF.calc_Lognormal_Correlation_Coefficient_With_NDs(N, mDataArray, detectArray);
                        CC_Log_DLWND = GOF.calc_Lognormal_Correlation_Coefficient_With_DL2(N, mDataArray, detectArray);
                        CC_AWithNDsLOG = GOF.calc_Lognormal_Correlation_Coefficient_ROS(N, mDataArray, detectArray);

                        LogMean = MDLWLogMean;
                        LogSD = MDLWLSD;
                        LogCV = GStat.calc_Coefficient_of_Variation(LogMean, LogSD);

                        if (N > 2 && N <= 50) {
                            // The exact Shapiro-Wilk test on the log of the NDs = DL series runs
                            // for N from 3 to 50, and its statistic and critical value are printed
                            // in the small-sample table.
                            SWStat_DLWDNLog = GOF.calc_Shapiro_Wilk_Test(N, Rult2);
                            SWCri_DLWDNLog = GOF.calc_Shapiro_Wilk_Critical(N, c);
                            if (IsLogNormal_SW_DLWND = Test.is_Normal_Distribution_Shapiro_Wilk(SWStat_DLWDNLog, SWCri_DLWDNLog)) {
                                Label_LogSW_DLWND = "Data Appear Lognormal";
                            } else if (Double.IsNaN(SWStat_DLWDNLog) || Double.IsNaN(SWCri_DLWDNLog)) {
                                Label_LogSW_DLWND = "";
                            } else {
                                Label_LogSW_DLWND = "Data Not Lognormal";
                            }
                        } else if (N > 7 && N <= 2000) {
                            // This branch runs only for N from 51 to 2000 and prints the
                            // approximate statistic and p-value. A NaN p-value with a failed test
                            // leaves the label blank.
                            GOF.Derive_Shapiro_Wilk(N, Rult2, out SWApr_DLWDNLog, out SWPVal_DLWDNLog);
                            if (IsLogNormal_SW_DLWND = Test.is_Lognormal_Distribution_Shapiro_Wilk(N, c, mDataArray)) {
                                Label_LogSW_DLWND = "Data Appear Lognormal";
                            } else if (Double.IsNaN(SWPVal_DLWDNLog)) {
                                Label_LogSW_DLWND = "";
                            } else {
                                Label_LogSW_DLWND = "Data Not Lognormal";
                            }
                        } else if (N > 2000) {
                            Label_LogSW_DLWND = "Shapiro-Wilk Test Not Available";
                        } else {
                            Label_LogSW_DLWND = "Shapiro-Wilk Test Not Available";
                        }

                        if (N > 2) {
                            // Lilliefors on the log of the NDs = DL series runs for every N above
                            // 2 that reaches this branch.
                            LStat_DLWDNLog = GOF.calc_Lilliefors_Test(N, Rult2);
                            LCri_DLWDNLog = GOF.calc_Lilliefors_Critical(N, c);
                            if (IsLogNormal_L_DLWND = Test.is_Normal_Distribution_Lilliefors(LStat_DLWDNLog, LCri_DLWDNLog)) {
                                Label_LogL_DLWND = "Data Appear Lognormal";
                            } else if (Double.IsNaN(LStat_DLWDNLog) || Double.IsNaN(LCri_DLWDNLog)) {
                                Label_LogL_DLWND = "";
                            } else {
                                Label_LogL_DLWND = "Data Not Lognormal";
                            }
                        } else {
                            Label_LogL_DLWND = "Lilliefors Test Not Available";
                        }
                        // ***** END Lognormal NDs as DL ************************************************

                        // ***** BEGIN Lognormal NDs as DL/2 ********************************************
                        Rult4 = Transform.get_Log_Transformed_Array(N, dlOver2Array);

                        // The DL/2 summary statistics printed in the "NDs treated as DL/2" row are
                        // filled only here. They therefore stay NaN unless the full series is log
                        // transformable.
                        if (N > 2 && NN > 0) {
                            Min2 = GStat.calc_Minimum(N, dlOver2Array);
                            Max2 = GStat.calc_Maximum(N, dlOver2Array);
                            X2 = GStat.calc_Mean(N, dlOver2Array);
                            XSD2 = GStat.calc_Standard_Deviation(N, X2, dlOver2Array);
                            XMed2 = GStat.calc_Median(N, dlOver2Array);
                        }

                        if (N > 2 && N <= 50) {
                            // The exact Shapiro-Wilk test on the log of the NDs = DL/2 series
                            // (Rult4) runs for N from 3 to 50.
                            SWStat_NDDivTwLog = GOF.calc_Shapiro_Wilk_Test(N, Rult4);
                            SWCri_NDDivTwLog = GOF.calc_Shapiro_Wilk_Critical(N, c);
                            if (IsLogNormal_SW_DLDivTWND = Test.is_Lognormal_Distribution_Shapiro_Wilk(SWStat_NDDivTwLog, SWCri_NDDivTwLog)) {
                                Label_LogSW_DLDivTWND = "Data Appear Lognormal";
                            } else if (Double.IsNaN(SWStat_NDDivTwLog) || Double.IsNaN(SWCri_NDDivTwLog)) {
                                Label_LogSW_DLDivTWND = "";
                            } else {
                                Label_LogSW_DLDivTWND = "Data Not Lognormal";
                            }
                        } else if (N > 7 && N <= 2000) {
                            GOF.Derive_Shapiro_Wilk(N, Rult4, out SWApr_NDDivTwLog, out SWPVal_NDDivTwLog);
                            // Here the conclusion compares the p-value with alpha directly. For
                            // example, with c = 0.95 a p-value of 0.08 exceeds 0.05 and gives
                            // "Appear Lognormal", while 0.03 does not. A NaN p-value compares
                            // false and falls through to the blank label.
                            if (IsLogNormal_SW_DLDivTWND = SWPVal_NDDivTwLog > 1.0 - c) {
                                Label_LogSW_DLDivTWND = "Data Appear Lognormal";
                            } else if (Double.IsNaN(SWPVal_NDDivTwLog)) {
                                Label_LogSW_DLDivTWND = "";
                            } else {
                                Label_LogSW_DLDivTWND = "Data Not Lognormal";
                            }
                        } else if (N > 2000) {
                            Label_LogSW_DLDivTWND = "Shapiro-Wilk Test Not Available";
                        } else {
                            Label_LogSW_DLDivTWND = "Shapiro-Wilk Test Not Available";
                        }

                        if (N > 2) {
                            // Lilliefors on the log of the NDs = DL/2 series.
                            LStat_DLDivTWNDLog = GOF.calc_Lilliefors_Test(N, Rult4);
                            LCri_DLDivTWNDLog = GOF.calc_Lilliefors_Critical(N, c);
                            if (IsLogNormal_L_DLDivTWND = Test.is_Lognormal_Distribution_Lilliefors(LStat_DLDivTWNDLog, LCri_DLDivTWNDLog)) {
                                Label_LogL_DLDivTWND = "Data Appear Lognormal";
                            } else if (Double.IsNaN(LStat_DLDivTWNDLog) || Double.IsNaN(LCri_DLDivTWNDLog)) {
                                Label_LogL_DLDivTWND = "";
                            } else {
                                Label_LogL_DLDivTWND = "Data Not Lognormal";
                            }
                        } else {
                            Label_LogL_DLDivTWND = "Lilliefors Test Not Available";
                        }
                        // ***** END Lognormal NDs as DL/2 **********************************************

                        // **************** BEGIN ROS Lognormal ***************************************
                        XMinLN = GStat.calc_Minimum(N, Log_ROSEstimArray);
                        // These statistics describe the lognormal ROS array built near the top.
                        // They are computed only in this branch and fill the "Statistics
                        // (Lognormal ROS Imputed Data)" row.
                        XMaxLN = GStat.calc_Maximum(N, Log_ROSEstimArray);
                        XNMeanLog = GStat.calc_Mean(N, Log_ROSEstimArray);
                        XStdevNLog = GStat.calc_Standard_Deviation(N, XNMeanLog, Log_ROSEstimArray);
                        XMedNLog = GStat.calc_Median(N, Log_ROSEstimArray);

                        // Rult3 is the log of the lognormal ROS estimates. Its mean, SD and CV are
                        // the three numbers printed in the "Lognormal ROS Estimates" parameter
                        // row.
                        Rult3 = Transform.get_Log_Transformed_Array(N, Log_ROSEstimArray);
                        XMeanLogLN = GStat.calc_Mean(N, Rult3);
                        XStdevLogLN = GStat.calc_Standard_Deviation(N, Rult3);
                        XCVLogLN = GStat.calc_Coefficient_of_Variation(XMeanLogLN, XStdevLogLN);

                        if (N > 2 && N <= 50) {
                            // Shapiro-Wilk on the logged lognormal ROS estimates: exact for N from
                            // 3 to 50, approximate for 51 to 2000.
                            SWStat_DLWDN = GOF.calc_Shapiro_Wilk_Test(N, Rult3);
                            SWCri_DLWDN = GOF.calc_Shapiro_Wilk_Critical(N, c);
                            if (IsLogNormal_SW_ROS = Test.is_Lognormal_Distribution_Shapiro_Wilk(SWStat_DLWDN, SWCri_DLWDN)) {
                                Label_LogSW_ROS = "Data Appear Lognormal";
                            } else if (Double.IsNaN(SWStat_DLWDN) || Double.IsNaN(SWCri_DLWDN)) {
                                Label_LogSW_ROS = "";
                            } else {
                                Label_LogSW_ROS = "Data Not Lognormal";
                            }
                        } else if (N > 7 && N <= 2000) {
                            GOF.Derive_Shapiro_Wilk(N, Rult3, out SWApr_DLWDN, out SWPVal_DLWDN);
                            // This comparison uses >= rather than >, so a p-value exactly equal to
                            // alpha, such as 0.05 with c = 0.95, counts as lognormal. If either
                            // Derive output is NaN, the label is blank.
                            if (IsLogNormal_SW_ROS = SWPVal_DLWDN >= 1.0 - c) {
                                Label_LogSW_ROS = "Data Appear Lognormal";
                            } else if (Double.IsNaN(SWApr_DLWDN) || Double.IsNaN(SWPVal_DLWDN)) {
                                Label_LogSW_ROS = "";
                            } else {
                                Label_LogSW_ROS = "Data Not Lognormal";
                            }
                        } else if (N > 2000) {
                            Label_LogSW_ROS = "Shapiro-Wilk Test Not Available";
                        } else {
                            Label_LogSW_ROS = "Shapiro-Wilk Test Not Available";
                        }

                        if (N > 2) {
                            // Lilliefors on the logged lognormal ROS estimates, printed as
                            // "Lilliefors (Lognormal ROS Estimates)".
                            LStat_LogROS = GOF.calc_Lilliefors_Test(N, Rult3);
                            LCri_LogROS = GOF.calc_Lilliefors_Critical(N, c);
                            if (IsLogNormal_L_ROS = Test.is_Lognormal_Distribution_Lilliefors(LStat_LogROS, LCri_LogROS)) {
                                Label_LogL_ROS = "Data Appear Lognormal";
                            } else if (Double.IsNaN(LStat_LogROS) || Double.IsNaN(LCri_LogROS)) {
                                Label_LogL_ROS = "";
                            } else {
                                Label_LogL_ROS = "Data Not Lognormal";
                            }
                        } else {
                            Label_LogL_ROS = "Lilliefors Test Not Available";
                        }
                        // **************** END ROS Lognormal *****************************************
                    }
                }  // N > 2
            }  // TestIsNormal

            // Column widths, font styles, colours and alignments of the output tables
            int[] C1 = { 10 };
            // This single-column layout is used for titles and blank lines. A1 and Colors1 are
            // changed in place later, so each row picks up whatever alignment and colour they hold
            // at the time it is printed.
            FontStyle[] F1 = { FontStyle.Bold };
            Color[] Colors1 = { Color.Black };
            char[] A1 = { 'l' };

            // The seven-column layout matches every seven-cell row: a wide label column of width 4
            // followed by six value columns. L2 centres the header rows. N11 right-aligns the
            // label and left-aligns the values. The new FontStyle arrays default to
            // FontStyle.Regular.
            int[] C2 = { 4, 1, 1, 1, 1, 1, 1 };
            FontStyle[] F2 = new FontStyle[7];
            Color[] Colors2 = { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black };
            char[] L2 = { 'c', 'c', 'c', 'c', 'c', 'c', 'c' };
            char[] N11 = { 'r', 'l', 'l', 'l', 'l', 'l', 'l' };

            // This four-column layout is used for every test row. Colors3[3] is rewritten before
            // each row to colour only the conclusion cell: blue when the flag is true, red
            // otherwise.
            int[] C3 = { 4, 1, 1, 4 };
            FontStyle[] F3 = new FontStyle[4];
            Color[] Colors3 = { Color.Black, Color.Black, Color.Black, Color.Black };
            char[] L3 = { 'c', 'c', 'c', 'c' };
            char[] N33 = { 'r', 'l', 'l', 'l' };

            // The six-column layout is used for the correlation coefficient rows, whose last cell
            // is always empty.
            int[] C4 = { 4, 1, 1, 1, 1, 2 };
            FontStyle[] F4 = new FontStyle[6];
            Color[] Colors4 = { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black };
            char[] L4 = { 'c', 'c', 'c', 'c', 'c', 'c' };
            char[] N55 = { 'r', 'l', 'l', 'l', 'l', 'l' };

            // The column name is printed in bold, left aligned, between two blank lines.
            outputF.PrintLine(new Object[] { "" }, C1, F1, Colors1, A1);
            outputF.PrintLine(new Object[] { columnName }, C1, F1, Colors1, A1);
            outputF.PrintLine(new Object[] { "" }, C1, F1, Colors1, A1);
            // From here on, blank separator rows use centre alignment, until the final note
            // switches back to left.
            A1[0] = 'c';


            // Table ---------------------------------------------------------------
            // | NumObs | Missing | Valid | Detects | NDs | % NDs |
            outputF.PrintLine(
                new Object[] { "", "Num Obs", "Num Miss", "Num Valid", "Detects", "NDs", "% NDs" },
                C2, F2, Colors2, L2);
            // The "% NDs" cell is formatted directly with two decimals rather than through SForm.
            // For example, Pct_ND = 25 prints as "  25.00%".
            outputF.PrintLine(
                new Object[] {
                    "Raw Statistics",
                    SForm.get_String(b_full_precision, (double)NOfRaw),
                    SForm.get_String(b_full_precision, (double)NMissing),
                    SForm.get_String(b_full_precision, (double)N),
                    SForm.get_String(b_full_precision, (double)ND),
                    SForm.get_String(b_full_precision, (double)NN),
                    "  " + Pct_ND.ToString("F2").Trim() + "%"},
                C2, F2, Colors2, N11);


            // output "FAILED" and messages if list is unusable and stop here
            if (validate.Failed_Data_With_NDs(N, mDataArray, detectArray, columnName, outputF)) {
                // The counts table has already been printed before this validation. A rejected
                // data set therefore still shows its counts, followed by whatever the validator
                // writes, and then nothing else.
                return;
            }

            outputF.PrintLine(new Object[] { "" }, C1, F1, Colors1, A1);

            // ROWS  -------------------------------------------------------------------
            //       |        | Number  | Minimum  | Maximum | Mean  | Median | SD    |
            outputF.PrintLine(
                new Object[] { "", "Number", "Minimum", "Maximum", "Mean", "Median", "SD" },
                C2, F2, Colors2, L2);
            // This row prints the ND-only statistics, which stay NaN when there were fewer than
            // two detects.
            outputF.PrintLine(
                new Object[] { "Statistics (Non-Detects Only)", 
                    SForm.get_String(b_full_precision, (double)NN),
                    SForm.get_String(b_full_precision, XNDMin), 
                    SForm.get_String(b_full_precision, XNDMax),
                    SForm.get_String(b_full_precision, XND), 
                    SForm.get_String(b_full_precision, XNDMed), 
                    SForm.get_String(b_full_precision, XNDSD)  },
                C2, F2, Colors2, N11);
            // Detect statistics in the same column order as the header: count, minimum, maximum,
            // mean, median and SD.
            outputF.PrintLine(
                new Object[] { "Statistics (Detects Only)", 
                    SForm.get_String(b_full_precision, (double)ND),
                    SForm.get_String(b_full_precision, XDMin),
                    SForm.get_String(b_full_precision, XDMax),
                    SForm.get_String(b_full_precision, XD),
                    SForm.get_String(b_full_precision, XDMed),
                    SForm.get_String(b_full_precision, XDSD) },
                C2, F2, Colors2, N11);

            // This row uses the NDs = DL summary statistics computed at the start of the test
            // section.
            outputF.PrintLine(
                new Object[] { "Statistics (All: NDs treated as DL value)",
                    SForm.get_String(b_full_precision, (double)N),
                    SForm.get_String(b_full_precision, Min),
                    SForm.get_String(b_full_precision, Max),
                    SForm.get_String(b_full_precision, X),
                    SForm.get_String(b_full_precision, XMed),
                    SForm.get_String(b_full_precision, XSD) },
                C2, F2, Colors2, N11);

            // This row uses Min2 through XSD2, which only the log-transformable branch fills.
            outputF.PrintLine(
                new Object[] { "Statistics (All: NDs treated as DL/2 value)",
                    SForm.get_String(b_full_precision, (double)N),
                    SForm.get_String(b_full_precision, Min2),
                    SForm.get_String(b_full_precision, Max2),
                    SForm.get_String(b_full_precision, X2),
                    SForm.get_String(b_full_precision, XMed2),
                    SForm.get_String(b_full_precision, XSD2) },
                C2, F2, Colors2, N11);


            // Statistics of the normal ROS imputed series, which are available whenever the test
            // section ran.
            outputF.PrintLine(
                new Object[] { "Statistics (Normal ROS Imputed Data)",
                    SForm.get_String(b_full_precision, (double)N),
                    SForm.get_String(b_full_precision, XMinN),
                    SForm.get_String(b_full_precision, XMaxN),
                    SForm.get_String(b_full_precision, XN),
                    SForm.get_String(b_full_precision, XMedN),
                    SForm.get_String(b_full_precision, XSDN)},
                C2, F2, Colors2, N11);


            // Uses the TestIsLogNormal value last assigned in the lognormal section. When it is
            // true but N = 3, the gamma ROS row still prints, with NaN values, because the gamma
            // block needs N > 3.
            if (TestIsLogNormal) {
                outputF.PrintLine(
                    new Object[] { "Statistics (Gamma ROS Imputed Data)",
                        SForm.get_String(b_full_precision, (double)N),
                        SForm.get_String(b_full_precision, XMinDLGAM),
                        SForm.get_String(b_full_precision, XMaxDLGAM),
                        SForm.get_String(b_full_precision, XMeanDLGAM),
                        SForm.get_String(b_full_precision, XMedianDLGAM),
                        SForm.get_String(b_full_precision, XStdevDLGAM)},
                    C2, F2, Colors2, N11);

                outputF.PrintLine(
                    new Object[] { "Statistics (Lognormal ROS Imputed Data)",
                        SForm.get_String(b_full_precision, (double)N),
                        SForm.get_String(b_full_precision, XMinLN),
                        SForm.get_String(b_full_precision, XMaxLN),
                        SForm.get_String(b_full_precision, XNMeanLog),
                        SForm.get_String(b_full_precision, XMedNLog),
                        SForm.get_String(b_full_precision, XStdevNLog)},
                    C2, F2, Colors2, N11);


                outputF.PrintLine(new Object[] { "" }, C1, F1, Colors1, A1);
                // This header starts the gamma-and-log parameter table, which has the same
                // seven-column layout as the summary statistics.
                outputF.PrintLine(new Object[] { "", "K hat", "K Star", "Theta hat", "Log Mean", "Log Stdv", "Log CV" },
                    C2, F2, Colors2, L2);

                // Detects-only parameters from the gamma block. They stay NaN when ND is 3 or less
                // or the detects cannot be log transformed.
                outputF.PrintLine(
                    new Object[] { "Statistics (Detects Only)",
                        SForm.get_String(b_full_precision, HatK2),
                        SForm.get_String(b_full_precision, StarK2),
                        SForm.get_String(b_full_precision, HatTheta2),
                        SForm.get_String(b_full_precision, LogMean2),
                        SForm.get_String(b_full_precision, LogSD2),
                        SForm.get_String(b_full_precision, LogCV2)},
                    C2, F2, Colors2, N11);

                outputF.PrintLine(
                    new Object[] { "Statistics (NDs = DL) ",
                        SForm.get_String(b_full_precision, HatK),
                        SForm.get_String(b_full_precision, StarK),
                        SForm.get_String(b_full_precision, HatTheta),
                        SForm.get_String(b_full_precision, LogMean),
                        SForm.get_String(b_full_precision, LogSD),
                        SForm.get_String(b_full_precision, LogCV)},
                    C2, F2, Colors2, N11);

                outputF.PrintLine(
                    new Object[] { "Statistics (NDs = DL/2) ",
                        SForm.get_String(b_full_precision, HatK3),
                        SForm.get_String(b_full_precision, StarK3),
                        SForm.get_String(b_full_precision, HatTheta3),
                        SForm.get_String(b_full_precision, LogMean3),
                        SForm.get_String(b_full_precision, LogSD3),
                        SForm.get_String(b_full_precision, LogCV3)},
                    C2, F2, Colors2, N11);

                outputF.PrintLine(
                    new Object[] { "Statistics (Gamma ROS Estimates) ",
                        SForm.get_String(b_full_precision, HatKDLGAM),
                        SForm.get_String(b_full_precision, StarKDLGAM),
                        SForm.get_String(b_full_precision, HatThetaDLGAM),
                        SForm.get_String(b_full_precision, XMeanLogDLGAM),
                        SForm.get_String(b_full_precision, XStdevLogDLGAM),
                        SForm.get_String(b_full_precision, XCVLogDLGAM)},
                    C2, F2, Colors2, N11);

                // The lognormal ROS row has no K values, so columns 1 to 3 are centred to hold the
                // "--" placeholders.
                N11[4] = N11[5] = N11[6] = 'l';
                N11[1] = N11[2] = N11[3] = 'c';
                outputF.PrintLine(new Object[] { "Statistics (Lognormal ROS Estimates) ",
                        "--", "--", "--",
                        SForm.get_String(b_full_precision, XMeanLogLN),
                        SForm.get_String(b_full_precision, XStdevLogLN),
                        SForm.get_String(b_full_precision, XCVLogLN)},
                    C2, F2, Colors2, N11);
                // Puts columns 1 to 3 of N11 back to left alignment after the "--" row.
                N11[1] = N11[2] = N11[3] = 'l';
            }

            // Generate Goodness of Fit Output
            outputF.PrintLine(new Object[] { "" }, C1, F1, Colors1, A1);
            // The normal goodness-of-fit section: a correlation row, then Shapiro-Wilk rows split
            // by sample size, then four Lilliefors rows.
            outputF.PrintLine(new Object[] { "Normal GOF Test Results" }, C1, F1, Colors1, A1);
            outputF.PrintLine(new Object[] { "" }, C1, F1, Colors1, A1);


            // Table ---------------------------------------------------------------
            //             | No NDs | NDs = DL | NDs = DL/2 | Normal ROS | |
            outputF.PrintLine(new Object[] { "", "No NDs", "NDs = DL", "NDs = DL/2", "Normal ROS", "" },
                C4, F4, Colors4, L4);

            // Correlation Coefficient R          
            outputF.PrintLine(new Object[] { "Correlation Coefficient R", 
                SForm.get_String(b_full_precision, CC_NormalWND), 
                SForm.get_String(b_full_precision, CC_ND_As_DL_With_NDs),
                SForm.get_String(b_full_precision, CC_ND_As_DL_Div_2_WND),
                SForm.get_String(b_full_precision, CC_AWithNDs), 
                ""},
                C4, F4, Colors4, N55);

            // A blank line separates the correlation row from the test tables.
            outputF.PrintLine(new Object[] { "" }, C1, F1, Colors1, A1);

            // Shapiro - Wilk Normality Test, approximate test for large samples
            if ((ND > 50 && ND <= 2000) || (N > 50 && N <= 2000)) {
                // The large-sample header is printed if any series falls in 51 to 2000. ND cannot
                // exceed N, so a detects-only row here implies that N is also above 50.
                outputF.PrintLine(new Object[] { "", "Apr. Test", "P Value", "Conclusion with Alpha(" + SForm.get_String(b_full_precision, Sig_Level).Trim() + ")" },
                    C3, F3, Colors3, L3);
            }
            if (ND > 50 && ND <= 2000) {
                // The detects-only row appears in this table only when ND is from 51 to 2000.
                // Otherwise it appears in the small-sample table below or not at all.
                Colors3[3] = IsNormal_SW_ND ? Color.Blue : Color.Red;
                outputF.PrintLine(
                    new Object[] {
                        "Shapiro-Wilk (Detects Only)",
                        SForm.get_String(b_full_precision, SWApr_ND),
                        SForm.get_String(b_full_precision, SWPVal_ND),
                        Label_SW_ND },
                    C3, F3, Colors3, N33);
            }
            if (N > 50 && N <= 2000) {
                // The three full-series rows share one size test on N, because the DL, DL/2 and
                // normal ROS series all have N entries.
                Colors3[3] = IsNormal_SW_DLWND ? Color.Blue : Color.Red;
                outputF.PrintLine(new Object[] {
                        "Shapiro-Wilk (NDs = DL)",
                        SForm.get_String(b_full_precision, SWApr_DLWND),
                        SForm.get_String(b_full_precision, SWPVal_DLWND),
                        Label_SW_DLWND },
                    C3, F3, Colors3, N33);

                Colors3[3] = IsNormal_SW_DLDivTWND ? Color.Blue : Color.Red;
                outputF.PrintLine(new Object[] {
                        "Shapiro-Wilk (NDs = DL/2)",
                        SForm.get_String(b_full_precision, SWApr_DLDivTWND),
                        SForm.get_String(b_full_precision, SWPVal_DLDivTWND),
                        Label_SW_DLDivTWND },
                    C3, F3, Colors3, N33);

                // ROS Replaced
                Colors3[3] = IsNormal_SW_ROS ? Color.Blue : Color.Red;
                outputF.PrintLine(new Object[] {
                        "Shapiro-Wilk (Normal ROS Estimates)",
                        SForm.get_String(b_full_precision, SWApr_Normal_ROSEstimated),
                        SForm.get_String(b_full_precision, SWPVal_Normal_ROSEstimated),
                        Label_SW_ROS},
                    C3, F3, Colors3, N33);
            }

            // Test value Crit. Conclusion with Alpha( 0.15 )
            Colors3[3] = Color.Black;
            // Colors3[3] is reset to black just above so this header row is not coloured by the
            // previous conclusion.
            outputF.PrintLine( new Object[] {
                    "",
                    "Test value",
                    "Crit. (" + SForm.get_String(b_full_precision, 1.0 - c).Trim() + ")",
                    "Conclusion with Alpha(" + SForm.get_String(b_full_precision, Sig_Level).Trim() + ")" },
                C3, F3, Colors3, L3);

            // A mixed case is possible. For example, N = 60 with ND = 40 puts the detects-only
            // Shapiro-Wilk row here, while the three full-series rows go to the large-sample
            // table.
            if (ND > 2 && ND <= 50) {
                Colors3[3] = IsNormal_SW_ND ? Color.Blue : Color.Red;
                outputF.PrintLine(new Object[] {
                        "Shapiro-Wilk (Detects Only)",
                        SForm.get_String(b_full_precision, SWStat_ND),
                        SForm.get_String(b_full_precision, SWCri_ND),
                        Label_SW_ND},
                    C3, F3, Colors3, N33);
            }

            if (N > 2 && N <= 50) {
                Colors3[3] = IsNormal_SW_DLWND ? Color.Blue : Color.Red;
                outputF.PrintLine(new Object[] {
                        "Shapiro-Wilk (NDs = DL)",
                        SForm.get_String(b_full_precision, SWStat_DLWND),
                        SForm.get_String(b_full_precision, SWCri_DLWND),
                        Label_SW_DLWND },
                    C3, F3, Colors3, N33);

                Colors3[3] = IsNormal_SW_DLDivTWND ? Color.Blue : Color.Red;
                outputF.PrintLine(new Object[] {
                        "Shapiro-Wilk (NDs = DL/2)",
                        SForm.get_String(b_full_precision, SWStat_DLDivTWND),
                        SForm.get_String(b_full_precision, SWCri_DLDivTWND),
                        Label_SW_DLDivTWND },
                    C3, F3, Colors3, N33);

                Colors3[3] = IsNormal_SW_ROS ? Color.Blue : Color.Red;
                outputF.PrintLine(new Object[] {
                        "Shapiro-Wilk (Normal ROS Estimates)",
                        SForm.get_String(b_full_precision, SWStat_Normal_ROSEstimated),
                        SForm.get_String(b_full_precision, SWCri_Normal_ROSEstimated),
                        Label_SW_ROS },
                    C3, F3, Colors3, N33);
            }

            // Lilliefors Test
            Colors3[3] = IsNormal_L_ND ? Color.Blue : Color.Red;
            // Lilliefors rows are printed whatever the sample size. When the test was skipped, the
            // statistic and critical value are NaN and the label is either "Not Available" or
            // blank.
            outputF.PrintLine(
                new Object[] { "Lilliefors (Detects Only)", SForm.get_String(b_full_precision, LStat_ND), SForm.get_String(b_full_precision, LCri_ND), Label_L_ND },
                C3, F3, Colors3, N33);

            Colors3[3] = IsNormal_L_DLWND ? Color.Blue : Color.Red;
            outputF.PrintLine(
                new Object[] { "Lilliefors (NDs = DL)", SForm.get_String(b_full_precision, LStat_DLWND), SForm.get_String(b_full_precision, LCri_DLWND), Label_L_DLWND },
                C3, F3, Colors3, N33);

            Colors3[3] = IsNormal_L_DLDivTWND ? Color.Blue : Color.Red;
            outputF.PrintLine(
                new Object[] { "Lilliefors (NDs = DL/2)", SForm.get_String(b_full_precision, LStat_DLDivTWND), SForm.get_String(b_full_precision, LCri_DLDivTWND), Label_L_DLDivTWND },
                C3, F3, Colors3, N33);

            Colors3[3] = IsNormal_L_ROS ? Color.Blue : Color.Red;
            outputF.PrintLine(
                new Object[] { "Lilliefors (Normal ROS Estimates)", SForm.get_String(b_full_precision, LStat_Normal_ROSEstimated), SForm.get_String(b_full_precision, LCri_Normal_ROSEstimated), Label_L_ROS },
                C3, F3, Colors3, N33);

            // Resets the conclusion colour so the gamma section headers print in black.
            Colors3[3] = Color.Black;
            outputF.PrintLine(new Object[] { "" }, C1, F1, Colors1, A1);

            // Gamma GOF Test Results
            outputF.PrintLine(new Object[] { "Gamma GOF Test Results" }, C1, F1, Colors1, A1);
            outputF.PrintLine(new Object[] { "" }, C1, F1, Colors1, A1);

            // Table ---------------------------------------------------------------
            //             | No NDs | NDs = DL | NDs = DL/2 | Gamma ROS | |
            outputF.PrintLine(new Object[] { "", "No NDs", "NDs = DL", "NDs = DL/2", "Gamma ROS", "" },
                C4, F4, Colors4, L4);

            // Correlation Coefficient R          
            outputF.PrintLine(new Object[] { 
                    "Correlation Coefficient R", 
                    SForm.get_String(b_full_precision, CC_GammaWND),
                    SForm.get_String(b_full_precision, CC_Gamma_DL_With_NDs),
                    SForm.get_String(b_full_precision, CC_Gamma_DL_Div_2_WND),
                    SForm.get_String(b_full_precision, CC_GammaROS), 
                    "" },
                C4, F4, Colors4, N55);
            outputF.PrintLine(new Object[] { "" }, C1, F1, Colors1, A1);

            // Test value Crit. Conclusion with Alpha( 0.15 )
            outputF.PrintLine(new Object[] {
                    "",
                    "Test value",
                    "Crit. (" + SForm.get_String(b_full_precision, 1.0 - c).Trim() + ")",
                    "Conclusion with Alpha(" + SForm.get_String(b_full_precision, Sig_Level).Trim() + ")" },
                C3, F3, Colors3, L3);

            if (NN > 0) {
                // The Anderson-Darling row has an empty conclusion. Its colour is the one left
                // over from the previous row. The Kolmogorov-Smirnov row that follows carries the
                // combined gamma conclusion for the detects.
                outputF.PrintLine(new Object[] {
                        "Anderson-Darling (Detects Only)", SForm.get_String(b_full_precision, ASqStat_ND), SForm.get_String(b_full_precision, ASqCri_ND), "" },
                    C3, F3, Colors3, N33);

                Colors3[3] = IsGamma_ND ? Color.Blue : Color.Red;
                outputF.PrintLine(
                    new Object[] { "Kolmogorov-Smirnov (Detects Only)", SForm.get_String(b_full_precision, KSStat_ND), SForm.get_String(b_full_precision, KSCri_ND), Label_Gamma_ND },
                    C3, F3, Colors3, N33);
            }

            // This row prints the NDs = DL Anderson-Darling values, which stay NaN when the gamma
            // block was skipped.
            outputF.PrintLine(new Object[] {
                        NN == 0 ? "Anderson-Darling (Full: no NDs)" : "Anderson-Darling (NDs = DL)",
                        SForm.get_String(b_full_precision, ASqStat_DLWND), SForm.get_String(b_full_precision, ASqCri_DLWND), "" },
                C3, F3, Colors3, N33);

            Colors3[3] = IsGamma_DLWND ? Color.Blue : Color.Red;
            outputF.PrintLine(new Object[] {
                        NN == 0 ? "Kolmogorov-Smirnov (Full: no NDs)" : "Kolmogorov-Smirnov (NDs = DL)",
                        SForm.get_String(b_full_precision, KSStat_DLWND), SForm.get_String(b_full_precision, KSCri_DLWND), Label_Gamma_DLWND },
                C3, F3, Colors3, N33);

            if (NN > 0) {
                outputF.PrintLine(new Object[] {
                        "Anderson-Darling (NDs = DL/2)", SForm.get_String(b_full_precision, ADStatAPItoDL_G_ND), SForm.get_String(b_full_precision, ADStatAPItoDL_G_NDCrit), "" },
                    C3, F3, Colors3, N33);
                Colors3[3] = IsGamma_DLDivTWND ? Color.Blue : Color.Red;
                outputF.PrintLine(new Object[] {
                        "Kolmogorov-Smirnov (NDs = DL/2)", SForm.get_String(b_full_precision, KSStatAPItoDL_G_ND), SForm.get_String(b_full_precision, KSStatAPItoDL_G_NDCrit), Label_Gamma_DLDivTWND },
                    C3, F3, Colors3, N33);
                outputF.PrintLine(new Object[] {
                        "Anderson-Darling (Gamma ROS Estimates)", SForm.get_String(b_full_precision, ADStatAPItoDL_G_Est), SForm.get_String(b_full_precision, ADStatAPItoDL_G_EstCrit), "" },
                    C3, F3, Colors3, N33);
                Colors3[3] = IsGamma_ROSEst ? Color.Blue : Color.Red;
                outputF.PrintLine(new Object[] {
                        "Kolmogorov-Smirnov (Gamma ROS Est.)", SForm.get_String(b_full_precision, KSStatAPItoDL_G_Est), SForm.get_String(b_full_precision, KSStatAPItoDL_G_EstCrit), Label_Gamma_ROSEst },
                    C3, F3, Colors3, N33);
            }

            // The lognormal section is printed if either the detects alone or the full series
            // could be log transformed. Any part that did not run shows NaN values and blank
            // labels.
            if (TestIsLogNormal || TestIsLogNormalD) {
                outputF.PrintLine(new Object[] { "" }, C1, F1, Colors1, A1);
                Colors3[3] = Color.Black;
                outputF.PrintLine(new Object[] { "Lognormal GOF Test Results" }, C1, F1, Colors1, A1);
                outputF.PrintLine(new Object[] { "" }, C1, F1, Colors1, A1);

                // Table ---------------------------------------------------------------
                //             | No NDs | NDs = DL | NDs = DL/2 | Log ROS | |
                outputF.PrintLine(new Object[] { "", "No NDs", "NDs = DL", "NDs = DL/2", "Log ROS", "" },
                    C4, F4, Colors4, L4);

                // Correlation Coefficient R
                outputF.PrintLine(new Object[] { 
                        "Correlation Coefficient R", 
                        SForm.get_String(b_full_precision, CC_LogNormalH),
                        SForm.get_String(b_full_precision, CC_LogNormalWND), 
                        SForm.get_String(b_full_precision, CC_Log_DLWND),
                        SForm.get_String(b_full_precision, CC_AWithNDsLOG), 
                        "" },
                    C4, F4, Colors4, N55);

                outputF.PrintLine(new Object[] { "" }, C1, F1, Colors1, A1);

                // Shapiro - Wilk Test, approximate test for large samples
                if ((ND > 50 && ND <= 2000) || N > 50 && N <= 2000) {
                    // In the condition above, && binds tighter than ||, so the missing parentheses
                    // give the same meaning as the normal section's header condition.
                    outputF.PrintLine(new Object[] { "", "Apr. Test", "P Value", "Conclusion with Alpha(" + SForm.get_String(b_full_precision, Sig_Level).Trim() + ")" },
                        C3, F3, Colors3, L3);
                }
                if (ND > 50 && ND <= 2000) {
                    Colors3[3] = IsLogNormal_SW_ND ? Color.Blue : Color.Red;
                    outputF.PrintLine(
                        new Object[] {
                            "Shapiro-Wilk (Detects Only)",
                            SForm.get_String(b_full_precision, SWApr_DLWDLog),
                            SForm.get_String(b_full_precision, SWPVal_DLWDLog),
                            Label_LogSW_ND },
                        C3, F3, Colors3, N33);
                }
                if (N > 50 && N <= 2000) {
                    Colors3[3] = IsLogNormal_SW_DLWND ? Color.Blue : Color.Red;
                    outputF.PrintLine(new Object[] {
                            "Shapiro-Wilk (NDs = DL)",
                            SForm.get_String(b_full_precision, SWApr_DLWDNLog),
                            SForm.get_String(b_full_precision, SWPVal_DLWDNLog),
                            Label_LogSW_DLWND },
                        C3, F3, Colors3, N33);

                    Colors3[3] = IsLogNormal_SW_DLDivTWND ? Color.Blue : Color.Red;
                    outputF.PrintLine(new Object[] {
                            "Shapiro-Wilk (NDs = DL/2)",
                            SForm.get_String(b_full_precision, SWApr_NDDivTwLog),
                            SForm.get_String(b_full_precision, SWPVal_NDDivTwLog),
                            Label_LogSW_DLDivTWND },
                        C3, F3, Colors3, N33);

                    // ROS Replaced
                    Colors3[3] = IsLogNormal_SW_ROS ? Color.Blue : Color.Red;
                    outputF.PrintLine(new Object[] {
                            "Shapiro-Wilk (Lognormal ROS Estimates)",
                            SForm.get_String(b_full_precision, SWApr_DLWDN),
                            SForm.get_String(b_full_precision, SWPVal_DLWDN),
                            Label_LogSW_ROS },
                        C3, F3, Colors3, N33);
                }

                // Test value Crit. Conclusion with Alpha( 0.15 )
                Colors3[3] = Color.Black;
                // This is the small-sample header for the lognormal tests, mirroring the normal
                // section.
                outputF.PrintLine(new Object[] {
                        "",
                        "Test value",
                        "Crit. (" + SForm.get_String(b_full_precision, 1.0 - c).Trim() + ")",
                        "Conclusion with Alpha(" + SForm.get_String(b_full_precision, Sig_Level).Trim() + ")" },
                    C3, F3, Colors3, L3);

                if (ND > 2 && ND <= 50) {
                    Colors3[3] = IsLogNormal_SW_ND ? Color.Blue : Color.Red;
                    outputF.PrintLine(new Object[] {
                            "Shapiro-Wilk (Detects Only)",
                            SForm.get_String(b_full_precision, SWStat_DLWDLog),
                            SForm.get_String(b_full_precision, SWCri_DLWDLog),
                            Label_LogSW_ND },
                        C3, F3, Colors3, N33);
                }

                if (N > 2 && N <= 50) {
                    Colors3[3] = IsLogNormal_SW_DLWND ? Color.Blue : Color.Red;
                    outputF.PrintLine(new Object[] {
                            "Shapiro-Wilk (NDs = DL)",
                            SForm.get_String(b_full_precision, SWStat_DLWDNLog),
                            SForm.get_String(b_full_precision, SWCri_DLWDNLog),
                            Label_LogSW_DLWND },
                        C3, F3, Colors3, N33);

                    Colors3[3] = IsLogNormal_SW_DLDivTWND ? Color.Blue : Color.Red;
                    outputF.PrintLine(new Object[] {
                            "Shapiro-Wilk (NDs = DL/2)",
                            SForm.get_String(b_full_precision, SWStat_NDDivTwLog),
                            SForm.get_String(b_full_precision, SWCri_NDDivTwLog),
                            Label_LogSW_DLDivTWND },
                        C3, F3, Colors3, N33);

                    // ROS Replaced
                    Colors3[3] = IsLogNormal_SW_ROS ? Color.Blue : Color.Red;
                    outputF.PrintLine(new Object[] {
                            "Shapiro-Wilk (Lognormal ROS Estimates)",
                            SForm.get_String(b_full_precision, SWStat_DLWDN),
                            SForm.get_String(b_full_precision, SWCri_DLWDN),
                            Label_LogSW_ROS },
                        C3, F3, Colors3, N33);
                }

                // Lilliefors Test
                Colors3[3] = IsLogNormal_L_ND ? Color.Blue : Color.Red;
                // The lognormal Lilliefors rows, like the normal ones, are printed unconditionally
                // within this section.
                outputF.PrintLine(new Object[] {
                        "Lilliefors (Detects Only)",
                        SForm.get_String(b_full_precision, LStat_DLWDLog),
                        SForm.get_String(b_full_precision, LCri_DLWDLog),
                        Label_LogL_ND },
                    C3, F3, Colors3, N33);

                Colors3[3] = IsLogNormal_L_DLWND ? Color.Blue : Color.Red;
                outputF.PrintLine(new Object[] {
                        "Lilliefors (NDs = DL)",
                        SForm.get_String(b_full_precision, LStat_DLWDNLog),
                        SForm.get_String(b_full_precision, LCri_DLWDNLog),
                        Label_LogL_DLWND },
                    C3, F3, Colors3, N33);

                Colors3[3] = IsLogNormal_L_DLDivTWND ? Color.Blue : Color.Red;
                outputF.PrintLine(new Object[] { 
                        "Lilliefors (NDs = DL/2)",
                        SForm.get_String(b_full_precision, LStat_DLDivTWNDLog),
                        SForm.get_String(b_full_precision, LCri_DLDivTWNDLog),
                        Label_LogL_DLDivTWND },
                    C3, F3, Colors3, N33);

                Colors3[3] = IsLogNormal_L_ROS ? Color.Blue : Color.Red;
                outputF.PrintLine(new Object[] {
                        "Lilliefors (Lognormal ROS Estimates)",
                        SForm.get_String(b_full_precision, LStat_LogROS),
                        SForm.get_String(b_full_precision, LCri_LogROS),
                        Label_LogL_ROS }, 
                    C3, F3, Colors3, N33);
            }

            // The closing note is left aligned and red. A1 and Colors1 are first set back to
            // centre and black for the blank line before it.
            A1[0] = 'c';
            Colors1[0] = Color.Black;
            outputF.PrintLine(new Object[] { "" }, C1, F1, Colors1, A1);
            A1[0] = 'l';
            Colors1[0] = Color.Red;
            outputF.PrintLine(new Object[] { "Note: Substitution methods such as DL or DL/2 are not recommended." }, C1, F1, Colors1, A1);
        }
    }
}
