/*
 * Writes the background threshold value (BTV) report for one column whose values carry non-detect
 * flags. Each statistic is computed first, and the printing through the IOutputFormatter comes
 * after. The raw arrays pass through DataFix, which gives the count n and the arrays used from
 * then on. A detect column shorter than the data column stops the report after the counts, and a
 * column with no non-detects goes to BTVS_NoNDs_All_Body instead. The estimates come from detects
 * only, DL/2 substitution, Kaplan Meier and ROS imputation under gamma and lognormal models, plus
 * a sorted copy of all values for nonparametric limits. Goodness-of-fit results on the detects
 * pick the message text and colour, and together they decide whether a discernible distribution is
 * reported.
 */
using System;
using System.Drawing;
using ProLib;
using System.Windows.Forms;

using Tools = FarPoint.Win.Spread.CellType;

namespace LorriRa
{
    public partial class Formatter
    {

        /// <summary>
        /// Prints the full BTV block for one column. fp_Flag is passed to every SForm.get_String
        /// call that formats a value. next_k sets the size of the "next k observations" limits,
        /// which are printed only when it is above 1. nboot is the number of bootstrap resamples,
        /// used only by the two ROS lognormal bootstrap UTLs. The method can return early at three
        /// points: after a data/detect length mismatch, after handing off a column with no
        /// non-detects, and when validate.Failed_Data_With_NDs reports a failure after the General
        /// Statistics section.
        /// </summary>
        private void BTVS_wNDs_All_Body(IOutputFormatter outF,
      bool fp_Flag, int next_k, int nboot,
      string columnName, double ConfCoef, double Coverage,
      double[] Raw_DataArray,
      double[] Raw_DetectArray)
        {
            // Column width patterns for the report rows; only the pair-and-title, two-pair and
            // two-label-two-value ones are used here.
            int[] two_Title_Widths = { 6, 6 };
            int[] distribution_Stats_Widths = { 4, 8 };
            // Three widths for rows of the form label, value, title, as used by
            // PrintSplitTwoColumnTitle for GOF test rows and single-value rows.
            int[] pair_And_Title_Widths = { 5, 1, 6 };
            int[] title_And_Pair_Widths = { 6, 5, 1 };
            // Four widths for rows of the form label, value, label, value, as used by every
            // PrintSplitTwoBothColumns call in this method.
            int[] two_Pair_Widths = { 5, 1, 5, 1 };
            int[] gof_Test_Widths = { 9, 1, 1, 1 };
            int[] nonparametric_UPL_Widths = { 8, 1, 1, 1, 1 };
            int[] outlier_Widths = { 8, 1, 1, 1, 1 };
            int[] upl_Widths = { 6, 2, 1, 1, 1, 1 };
            // Six widths for rows of the form label, WH value, HW value, label, WH value, HW
            // value, as used by the Wilson Hilferty / Hawkins Wixley tables.
            int[] two_Label_Two_Value_Widths = { 4, 1, 1, 4, 1, 1 };

            // cc_String labels rows at the user's confidence coefficient. cc_90, cc_95 and cc_99
            // label the fixed percentile rows printed beside it. All of them are trimmed so they
            // can be placed directly in front of "%" in the row labels.
            string cc_String = ProLib.SForm.get_Confidence_Coefficient_String(ConfCoef).Trim();
            string cc_90 = ProLib.SForm.get_Confidence_Coefficient_String(0.90).Trim();
            string cc_95 = ProLib.SForm.get_Confidence_Coefficient_String(0.95).Trim();
            string cc_975 = ProLib.SForm.get_Confidence_Coefficient_String(0.975).Trim();
            string cc_99 = ProLib.SForm.get_Confidence_Coefficient_String(0.99).Trim();

            // Coverage is formatted with the same helper as the confidence coefficients, so UTL
            // labels show it in the same style.
            string cov_String = ProLib.SForm.get_Confidence_Coefficient_String(Coverage).Trim();

            int n;
            // Both counts are taken from the raw array before DataFix runs, so the "Number of
            // Missing Observations" row describes the column as supplied. Every statistic printed
            // afterwards uses n instead.
            int no_Observations = ProLib.PStat.calc_Number_Observations(Raw_DataArray);
            int no_Missing_Obs = ProLib.PStat.get_No_Observation_Count(no_Observations, Raw_DataArray);

            string[] message = null;
            double[] DataArray;
            double[] DetectArray;

            // From here on, n, DataArray and DetectArray are what the calculations use. The raw
            // arrays are read again only for the length check, the missing count and the hand-off
            // to the no-non-detect body.
            ProLib.DC.DataFix(Raw_DataArray, Raw_DetectArray, out n,
              out DataArray, out DetectArray, out message);
            // A data column longer than its detect column cannot be paired value by value. In that
            // case the report shows the two lengths under General Statistics, logs an error naming
            // the column, and prints nothing further for it.
            if (Raw_DataArray.Length > Raw_DetectArray.Length)
            {
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "General Statistics");
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of Data Entries",
                  ProLib.SForm.get_String(fp_Flag, Raw_DataArray.Length),
                  "Number of Detect Entries",
                  ProLib.SForm.get_String(fp_Flag, Raw_DetectArray.Length));
                LogMessage.LogError("Encountered problems with non-detects column: " + columnName + "  Check the data!");
                return;
            }
            // With zero non-detects, the column is reported by the method for data without
            // non-detects, which receives Raw_DataArray rather than the cleaned array. Everything
            // below may assume at least one non-detect. nnd further down recomputes this same
            // count for printing.
            int nndc = ProLib.NDStat.get_Nondetect_Count(n, DetectArray);
            if (nndc == 0)
            {
                BTVS_NoNDs_All_Body(outF, fp_Flag, next_k, nboot, columnName,
                  ConfCoef, Coverage, Raw_DataArray);
                return;
            }

            // UncDataArray holds only the detected values, and n1 is their count. Every statistic
            // labelled "Detected", every GOF test and the detect-only gamma fit use these. n,
            // which counts detects and non-detects together, is used elsewhere.
            double[] UncDataArray = ProLib.Transform.get_Observed_Data_Array(n, DataArray, DetectArray);
            int n1 = ProLib.PStat.calc_Number_Observations(UncDataArray);
            double[] logUncDataArray = ProLib.Transform.get_Log_Transformed_Array(n1, UncDataArray);
            double[] Non_Detect_Array = ProLib.NDStat.get_Non_Detect_Array(n, DataArray, DetectArray);

            // nd counts distinct values over all n entries, ndd counts distinct detected values
            // and ndc counts distinct non-detect values. All three are printed only in General
            // Statistics.
            int nd = ProLib.Calc.Distinct_Count(n, DataArray);
            int ndd = ProLib.Calc.Distinct_Count(n1, UncDataArray);
            int ndc = ProLib.Calc.Distinct_Count(Non_Detect_Array.Length, Non_Detect_Array);
            int ndt = ProLib.NDStat.get_Detect_Count(n, DetectArray);
            int nnd = ProLib.NDStat.get_Nondetect_Count(n, DetectArray);
            // Multiplying by 100.0 first keeps the division in floating point. For example, n = 20
            // with nnd = 5 gives 100.0 * 5 / 20 = 25.0, which prints as "25%".
            double perND = 100.0 * nnd / n;
            int ndn = ProLib.NDStat.Nondetect_Distinct_Count(n, DataArray, DetectArray);
            double minND = ProLib.NDStat.calc_Minimum_Nondetect(n, DataArray, DetectArray);
            double maxND = ProLib.NDStat.calc_Maximum_Nondetect(n, DataArray, DetectArray);

            // The minimum, maximum, mean, variance and SD are computed over detects only. min also
            // decides, when the gamma fit fails, whether the report blames values at or below
            // zero.
            double min = ProLib.GStat.calc_Minimum(n1, UncDataArray);
            double max = ProLib.GStat.calc_Maximum(n1, UncDataArray);

            double mean = ProLib.GStat.calc_Mean(n1, UncDataArray);
            double var = ProLib.GStat.calc_Variance(n1, mean, UncDataArray);
            double sd = ProLib.GStat.calc_Standard_Deviation(var);

            // DONF holds the square root of the one-sided d2max value for n and ConfCoef. That
            // root is the number printed beside the "d2max (for USL)" label.
            double DONF = Math.Sqrt(ProLib.UBS.calc_One_Sided_D2Max((double)n, ConfCoef));

            bool swNormal = false;
            double SW_Stat = double.NaN;
            double SW_CV = double.NaN;
            double SW_PV = double.NaN;
            // The normality check on detects has three size bands. Up to 50 values compare the
            // statistic with the 1% critical value. From 51 to 2000 the p-value from
            // Derive_Shapiro_Wilk is used against 0.01. Above 2000 no Shapiro Wilk test runs, so
            // SW_Stat stays NaN and swNormal stays false.
            if (n1 <= 50)
            {  // Small Sample Sizes
                SW_Stat = ProLib.GOF.calc_Shapiro_Wilk_Test(n1, UncDataArray);
                SW_CV = ProLib.GOF.calc_Shapiro_Wilk_Critical(n1, 0.99);
                swNormal = SW_Stat > SW_CV;
            }
            else if (n1 < 2001)
            {  // Large Sample Sizes
                ProLib.GOF.Derive_Shapiro_Wilk(n1, UncDataArray, out SW_Stat, out SW_PV);
                swNormal = SW_PV >= 0.01;
            }
            // Lilliefors runs for any n1 at the same 1% level, so for samples above 2000 it is the
            // only normality test that can pass.
            double LStat = ProLib.GOF.calc_Lilliefors_Test(n1, UncDataArray);
            double LCrit = ProLib.GOF.calc_Lilliefors_Critical(n1, 0.99);
            bool lillieNormal = LStat < LCrit;

            // isNormal needs both tests to pass and probNormal needs either one. For example, a
            // Shapiro Wilk pass with a Lilliefors fail gives isNormal false and probNormal true,
            // which selects the "Approximate Normal" message.
            bool isNormal = swNormal && lillieNormal;
            bool probNormal = swNormal || lillieNormal;

            // All three messages default to the failing text, and a passing test only upgrades
            // them. The overall message follows isNormal and then probNormal, while the per-test
            // messages follow their own flag.
            string NormalMessage = "Data Not Normal at 1% Significance Level";
            string NormalMessage_sw = "Data Not Normal at 1% Significance Level";
            string NormalMessage_l = "Data Not Normal at 1% Significance Level";

            if (isNormal)
            {
                NormalMessage = "Detected Data appear Normal at 1% Significance Level";
            }
            else if (probNormal)
            {
                NormalMessage = "Detected Data appear Approximate Normal at 1% Significance Level";
            }

            if (swNormal)
            {
                NormalMessage_sw =
                "Detected Data appear Normal at 1% Significance Level";
            }
            if (lillieNormal)
            {
                NormalMessage_l =
                "Detected Data appear Normal at 1% Significance Level";
            }

            // The DL/2 arrays cover all n entries, with non-detects replaced as computed by
            // get_DL_Over_2_Array. The mean and SD below therefore use n rather than n1.
            double[] DLS2array = ProLib.Transform.get_DL_Over_2_Array(n, DataArray, DetectArray);
            double meanDLS2 = ProLib.GStat.calc_Mean(n, DLS2array);
            double sdDLS2 = ProLib.GStat.calc_Standard_Deviation(n, meanDLS2, DLS2array);
            double semDLS2 = ProLib.GStat.calc_Standard_Error_of_the_Mean(n, sdDLS2);
            // The tolerance factor from this call is discarded. The K printed under "Critical
            // Values" comes from the KM normal UTL call further down.
            double UTLdls2 = ProLib.UBS.calc_Normal_UTL(n, meanDLS2, sdDLS2, Coverage, ConfCoef, out double _);
            double UPLdls2 = ProLib.UBS.calc_Normal_UPL(n, meanDLS2, sdDLS2, ConfCoef);
            double NUCLChebyshev = ProLib.UBS.calc_Chebyshev_UPL(n, ConfCoef, DLS2array);
            double USL_DLS2 = ProLib.UBS.calc_Normal_USL(n, meanDLS2, sdDLS2, ConfCoef);
            // Percentiles are computed at ConfCoef and at the fixed 0.90, 0.95 and 0.99. The
            // printing code chooses which of them to show, and in what order, from the band
            // ConfCoef falls in.
            double UPperCLDls2 = ProLib.UBS.calc_Normal_Percentile(n, meanDLS2, sdDLS2, ConfCoef);
            double TenP_DLS2 = ProLib.UBS.calc_Normal_Percentile(n, meanDLS2, sdDLS2, 0.90);
            double FifP_DLS2 = ProLib.UBS.calc_Normal_Percentile(n, meanDLS2, sdDLS2, 0.95);
            double NinP_DLS2 = ProLib.UBS.calc_Normal_Percentile(n, meanDLS2, sdDLS2, 0.99);
            // These two limits are printed only when next_k is above 1. They are computed
            // unconditionally.
            double UPL_Next_k_DLS2 = ProLib.UBS.calc_Normal_UPL_Next_K_Observations(n, next_k,
            meanDLS2, sdDLS2, ConfCoef);
            double UP_Next_k_DLS2 = ProLib.UBS.calc_Normal_UP_Mean_Next_K_Observations(n, next_k,
            meanDLS2, sdDLS2, ConfCoef);

            // The Kaplan Meier estimates use every entry together with its detect flag, not just
            // the detects. A NaN KMMean later hides both KM gamma sections.
            double KMMean = ProLib.KM.calc_Kaplan_Meier_Mean(n, DataArray, DetectArray);
            double KMSEM = ProLib.KM.calc_Kaplan_Meier_SEM(n, DataArray, DetectArray);
            double KMVar = ProLib.KM.calc_Kaplan_Meier_Variance(n, DataArray, DetectArray);
            double KMSD = ProLib.KM.calc_Kaplan_Meier_Standard_Deviation(n, DataArray, DetectArray);
            // This KM Chebyshev UPL is printed at the very end, in the nonparametric section,
            // beside the nonparametric USL.
            double KM_NUCLChebyshev = ProLib.UBS.calc_KM_Chebyshev_UPL(n, ConfCoef, DataArray, DetectArray);
            double Cic = ProLib.UBS.calc_Normal_Percentile(n, KMMean, KMSD, ConfCoef);
            double Ten = ProLib.UBS.calc_Normal_Percentile(n, KMMean, KMSD, 0.90);
            double Fiftyfive = ProLib.UBS.calc_Normal_Percentile(n, KMMean, KMSD, 0.95);
            double Ninetynine = ProLib.UBS.calc_Normal_Percentile(n, KMMean, KMSD, 0.99);
            // kFactor is the tolerance factor returned with the KM normal UTL. It is printed as
            // "Tolerance Factor K" whichever label Test.K_Factor selects.
            double UTLKMnorm = ProLib.UBS.calc_Normal_UTL(n, KMMean, KMSD, Coverage,
            ConfCoef, out double kFactor);
            // NUPLChebyshev is the normal-theory UPL from the KM mean and SD. It is printed as the
            // "% KM UPL (t)" row.
            double NUPLChebyshev = ProLib.UBS.calc_Normal_UPL(n, KMMean, KMSD, ConfCoef);
            double USL_NormTheory = ProLib.UBS.calc_Normal_USL(n, KMMean, KMSD, ConfCoef);
            double UPL_Next_k = ProLib.UBS.calc_Normal_UPL_Next_K_Observations(n, next_k, KMMean, KMSD, ConfCoef);
            double UP_Next_k = ProLib.UBS.calc_Normal_UP_Mean_Next_K_Observations(n, next_k, KMMean, KMSD, ConfCoef);

            // These stay NaN unless canDoMLE allows the gamma fit on detects. Their section is
            // printed only when canDoMLE is true.
            double k_Hat = double.NaN;
            double k_Star = double.NaN;
            double Theta_Hat = double.NaN;
            double Theta_Hat_Star = double.NaN;
            double NU_Hat = double.NaN;
            double NU_Hat_Star = double.NaN;
            double TMLE_Mean = double.NaN;
            double TMLE_SD = double.NaN;
            double Chi_Value = double.NaN;

            // canDoMLE decides whether gamma estimates can be taken from the detected values. It
            // gates both the detect-only gamma statistics and the gamma GOF tests. isNUCL depends
            // only on n and ConfCoef.
            bool canDoMLE = ProLib.Test.can_Calc_K_Hat(n1, UncDataArray);
            bool isNUCL = ProLib.Test.get_Adjusted_Gamma_UCL_NA_Flag(n, ConfCoef);

            if (canDoMLE)
            {
                k_Hat = ProLib.GAM.calc_K_Hat(n1, UncDataArray);
                k_Star = ProLib.GAM.calc_K_Star(n1, k_Hat);
                Theta_Hat = ProLib.GAM.calc_Theta_Hat(mean, k_Hat);
                Theta_Hat_Star = ProLib.GAM.calc_Theta_Star(mean, k_Star);
                NU_Hat = ProLib.GAM.calc_NU_Hat(n1, k_Hat);
                NU_Hat_Star = ProLib.GAM.calc_NU_Star(n1, k_Star);
                // The bias-corrected mean is k star times theta star, and the SD is the square
                // root of mean times theta star. For example, k star = 2 and theta star = 3 give
                // mean 6 and SD sqrt(18) ≈ 4.243.
                TMLE_Mean = k_Star * Theta_Hat_Star;
                TMLE_SD = Math.Sqrt(TMLE_Mean * Theta_Hat_Star);
                // Chi_Value is the chi-square percentile at ConfCoef with 2 × k star degrees of
                // freedom. It is printed as "Percentile of Chisquare (2kstar)".
                Chi_Value = ProLib.GAM.calc_P_Chi_Square(ConfCoef, 2.0 * k_Star);
                double AppChi_Value = ProLib.GAM.calc_Approximate_Chi_Square_Value(n1, ConfCoef, UncDataArray);
                // The adjusted gamma UCL is computed only when the flag for n and ConfCoef is
                // false.
                if (!isNUCL)
                {
                    double Adj_Gam_UCL = ProLib.UCL.calc_Adjusted_Gamma_UCL(n, ConfCoef, DataArray);
                }
            }

            // Each ROS gamma value defaults to NaN. The whole section is skipped when the imputed
            // array is null. The k, theta, nu and percentile rows stay NaN, but are still printed,
            // when k hat cannot be computed from the imputed data.
            double u_Stat_Min = double.NaN;
            double u_Stat_Max = double.NaN;
            double u_Stat_Mean = double.NaN;
            double u_Stat_Median = double.NaN;
            double u_Stat_SD = double.NaN;
            double u_Stat_CV = double.NaN;
            double u_Stat_k_Hat = double.NaN;
            double u_Stat_k_Star = double.NaN;
            double u_Stat_Theta_Hat = double.NaN;
            double u_Stat_Theta_Star = double.NaN;
            double u_Stat_NU_Hat = double.NaN;
            double u_Stat_NU_Star = double.NaN;
            double u_Stat_TMLE_Mean = double.NaN;
            double u_Stat_TMLE_SD = double.NaN;
            double chi_Value_90_percentile = double.NaN;
            double chi_Value_95_percentile = double.NaN;
            double chi_Value_99_percentile = double.NaN;
            double chi_Value_CC_percentile = double.NaN;
            double chi_Value = double.NaN;
            double Upper_Limit_Wilson_Hilferty_Approximate_Gamma = double.NaN;
            double Upper_Limit_Hawkins_Wixley_Approximate_Gamma = double.NaN;
            double Upper_Limit_Wilson_Hilferty_Approximate_Gamma_UPL = double.NaN;
            double Upper_Limit_Hawkins_Wixley_Approximate_Gamma_UPL = double.NaN;
            double Upper_Limit_Wilson_Hilferty_Approximate_Gamma_USL = double.NaN;
            double Upper_Limit_Hawkins_Wixley_Approximate_Gamma_USL = double.NaN;
            double Upper_Limit_Wilson_Hilferty_Approximate_Gamma_UPL_Next_k = double.NaN;
            double Upper_Limit_Hawkins_Wixley_Approximate_Gamma_UPL_Next_k = double.NaN;

            // The gamma ROS routine returns one value per entry, n in all, with non-detects
            // imputed. A null result clears ros_G, which skips both the computation and the
            // printing of that section.
            double[] ROS_Gamma_Estimated_Array = ProLib.ROS.get_ROS_Gamma_Estimated_Array(n, DataArray, DetectArray);

            bool ros_G = ROS_Gamma_Estimated_Array != null;
            if (ros_G)
            {
                u_Stat_Min = ProLib.GStat.calc_Minimum(n, ROS_Gamma_Estimated_Array);
                u_Stat_Max = ProLib.GStat.calc_Maximum(n, ROS_Gamma_Estimated_Array);
                u_Stat_Mean = ProLib.GStat.calc_Mean(n, ROS_Gamma_Estimated_Array);
                u_Stat_SD = ProLib.GStat.calc_Standard_Deviation(ProLib.GStat.calc_Variance(n, u_Stat_Mean, ROS_Gamma_Estimated_Array));
                u_Stat_CV = ProLib.GStat.calc_Coefficient_of_Variation(u_Stat_Mean, u_Stat_SD);
                u_Stat_Median = ProLib.GStat.calc_Median(n, ROS_Gamma_Estimated_Array);

                // The imputed array gets its own k hat check, separate from canDoMLE on the
                // detects, because it holds different values and length n.
                bool canDoMLE_U = ProLib.Test.can_Calc_K_Hat(n, ROS_Gamma_Estimated_Array);

                if (canDoMLE_U)
                {
                    u_Stat_k_Hat = ProLib.GAM.calc_K_Hat(n, ROS_Gamma_Estimated_Array);
                    u_Stat_k_Star = ProLib.GAM.calc_K_Star(n, u_Stat_k_Hat);
                    u_Stat_Theta_Hat = ProLib.GAM.calc_Theta_Hat(u_Stat_Mean, u_Stat_k_Hat);
                    u_Stat_Theta_Star = ProLib.GAM.calc_Theta_Star(u_Stat_Mean, u_Stat_k_Star);
                    u_Stat_NU_Hat = ProLib.GAM.calc_NU_Hat(n, u_Stat_k_Hat);
                    u_Stat_NU_Star = ProLib.GAM.calc_NU_Star(n, u_Stat_k_Star);
                    u_Stat_TMLE_Mean = u_Stat_k_Star * u_Stat_Theta_Star;
                    u_Stat_TMLE_SD = Math.Sqrt(u_Stat_TMLE_Mean * u_Stat_Theta_Star);
                    // These gamma percentiles at the three fixed levels and at ConfCoef are
                    // printed in the same band-dependent order as the normal percentiles.
                    chi_Value_90_percentile = ProLib.UBS.calc_Gamma_Percentile(u_Stat_k_Star, u_Stat_Theta_Star, 0.90);
                    chi_Value_95_percentile = ProLib.UBS.calc_Gamma_Percentile(u_Stat_k_Star, u_Stat_Theta_Star, 0.95);
                    chi_Value_99_percentile = ProLib.UBS.calc_Gamma_Percentile(u_Stat_k_Star, u_Stat_Theta_Star, 0.99);
                    chi_Value_CC_percentile = ProLib.UBS.calc_Gamma_Percentile(u_Stat_k_Star, u_Stat_Theta_Star, ConfCoef);
                    chi_Value = ProLib.GAM.calc_P_Chi_Square(ConfCoef, 2.0 * u_Stat_k_Star);
                }

                // The Wilson Hilferty and Hawkins Wixley limits depend only on ros_G, not on
                // canDoMLE_U. They are computed from the imputed array whether or not k hat was
                // available.
                Upper_Limit_Wilson_Hilferty_Approximate_Gamma = ProLib.GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, ConfCoef, Coverage, ROS_Gamma_Estimated_Array);
                Upper_Limit_Hawkins_Wixley_Approximate_Gamma = ProLib.GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_UTL(n, ConfCoef, Coverage, ROS_Gamma_Estimated_Array);
                Upper_Limit_Wilson_Hilferty_Approximate_Gamma_UPL = ProLib.GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UPL(n, ConfCoef, ROS_Gamma_Estimated_Array);
                Upper_Limit_Hawkins_Wixley_Approximate_Gamma_UPL = ProLib.GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_UPL(n, ConfCoef, ROS_Gamma_Estimated_Array);
                Upper_Limit_Wilson_Hilferty_Approximate_Gamma_USL = ProLib.GAM.calc_Wilson_Hilferty_Gamma_USL(n, ConfCoef, ROS_Gamma_Estimated_Array);
                Upper_Limit_Hawkins_Wixley_Approximate_Gamma_USL = ProLib.GAM.calc_Hawkins_Wixley_Gamma_USL(n, ConfCoef, ROS_Gamma_Estimated_Array);
                Upper_Limit_Wilson_Hilferty_Approximate_Gamma_UPL_Next_k = ProLib.GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_Next_K_Prediction_Limits(n, next_k, ConfCoef, ROS_Gamma_Estimated_Array);
                Upper_Limit_Hawkins_Wixley_Approximate_Gamma_UPL_Next_k = ProLib.GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_Next_K_Prediction_Limits(n, next_k, ConfCoef, ROS_Gamma_Estimated_Array);
            }

            // These are the KM-based gamma parameters. Each theta is the KM mean passed with the
            // matching k to the same calc_Theta_Hat used for the detect-only fit.
            double kStar = ProLib.GAM.calc_KM_Gamma_K_Hat(n, DataArray, DetectArray);
            double vStar = ProLib.GAM.calc_KM_Gamma_Nu_Hat(n, DataArray, DetectArray);
            double thetaStar = ProLib.GAM.calc_Theta_Hat(KMMean, kStar);
            double kStarPlus = ProLib.GAM.calc_KM_Gamma_K_Star(n, kStar);
            double vStarPlus = ProLib.GAM.calc_KM_Gamma_Nu_Star(n, kStarPlus);
            double thetaStarPlus = ProLib.GAM.calc_Theta_Hat(KMMean, kStarPlus);
            // Each percentile variable holds the probability passed here: percentile80 at 0.80,
            // percentile95 at 0.90, percentile99 at 0.95 and percentileCC at 0.99. The printed
            // labels follow these probabilities, and cic_gam holds the one at ConfCoef.
            double cic_gam = ProLib.GAM.calc_KM_Gamma_Percentile(n, ConfCoef, DataArray, DetectArray);
            double percentile80 = ProLib.GAM.calc_KM_Gamma_Percentile(n, 0.80, DataArray, DetectArray);
            double percentile95 = ProLib.GAM.calc_KM_Gamma_Percentile(n, 0.90, DataArray, DetectArray);
            double percentile99 = ProLib.GAM.calc_KM_Gamma_Percentile(n, 0.95, DataArray, DetectArray);
            double percentileCC = ProLib.GAM.calc_KM_Gamma_Percentile(n, 0.99, DataArray, DetectArray);
            // UTL_WH, UPL_WH and USL_HW come from Hawkins Wixley routines and fill the HW column
            // of the KM gamma table. The Wilson_ variables fill the WH column.
            double UTL_WH = ProLib.GAM._calc_Hawkins_Wixley_KM_Gamma_Rightsided_UTL(n, Coverage, ConfCoef, DataArray, DetectArray);
            double UPL_WH = ProLib.GAM.calc_Hawkins_Wixley_KM_Gamma_Rightsided_UPL(n, ConfCoef, DataArray, DetectArray);
            double USL_HW = ProLib.GAM.calc_Hawkins_Wixley_KM_Gamma_USL(n, ConfCoef, DataArray, DetectArray);
            double HW_percentile = ProLib.GAM.calc_Hawkins_Wixley_Approximate_Gamma_Percentile(n, ConfCoef, DataArray, DetectArray);
            double Wilson_Kye_percentile = ProLib.GAM.calc_Wilson_Hilferty_Approximate_Gamma_Percentile(n, ConfCoef, DataArray, DetectArray);
            double Wilson_KM_gamma_UTL = ProLib.GAM.calc_Wilson_Hilferty_KM_Gamma_Rightsided_UTL(n, Coverage, ConfCoef, DataArray, DetectArray);
            double Wilson_KM_gamma_UPL = ProLib.GAM.calc_Wilson_Hilferty_KM_Gamma_Rightsided_UPL(n, ConfCoef, DataArray, DetectArray);
            double Wilson_KM_gamma_USL = ProLib.GAM.calc_Wilson_Hilferty_KM_Gamma_USL(n, ConfCoef, DataArray, DetectArray);

            bool goodGamma = false;
            // These two gamma tests run regardless of canDoMLE. They drive both the overall gamma
            // message and shouldBNPFlag, while the A-D and K-S results below affect only their own
            // message lines.
            bool gammaDistr = ProLib.Test.is_Gamma_Distribution(n1, UncDataArray);
            bool appGammaDistr = ProLib.Test.is_Approximate_Gamma_Distribution(n1, UncDataArray);

            // The gamma messages default to the failing text at 5%. They can change only inside
            // the canDoMLE block, because the critical values need k_Hat.
            string gammaMessage = "Data Not Gamma Distributed at 5% Significance Level";
            string gammaMessage_ad = "Data Not Gamma Distributed at 5% Significance Level";
            string gammaMessage_ks = "Data Not Gamma Distributed at 5% Significance Level";

            double ad = double.NaN;
            double ad_k = double.NaN;
            double ks_k = double.NaN;
            double ks = double.NaN;

            if (canDoMLE)
            {
                // Both critical values are taken at 0.95 and depend on k_Hat. That is why these
                // tests sit inside the same canDoMLE gate as the gamma fit.
                ad = ProLib.GOF.calc_Anderson_Darling_Critical_Value(n1, 0.95, k_Hat);
                ad_k = ProLib.GOF.calc_Anderson_Darling_A_Square_Value(n1, UncDataArray);
                ks = ProLib.GOF.calc_Kolmogorov_Smirnov_Critical_Value(n1, 0.95, k_Hat);
                ks_k = ProLib.GOF.calc_Kolmogorov_Smirnov_D_Value(n1, UncDataArray);

                bool isGood_ad = ProLib.Test.is_AD_Gamma_Distribution(ad_k, ad);
                // goodGamma is the K-S verdict alone. It selects the K-S message line and takes no
                // part in the overall gamma message.
                goodGamma = ProLib.Test.is_KS_Gamma_Distribution(ks_k, ks);

                if (gammaDistr)
                {
                    gammaMessage = "Detected data appear Gamma Distributed at 5% Significance Level";
                }
                else if (appGammaDistr)
                {
                    gammaMessage = "Detected data follow Appr. Gamma Distribution at 5% Significance Level";
                }

                if (isGood_ad)
                {
                    gammaMessage_ad = "Detected data appear Gamma Distributed at 5% Significance Level";
                }

                if (goodGamma)
                {
                    gammaMessage_ks = "Detected data appear Gamma Distributed at 5% Significance Level";
                }
            }

            double meanLSData = double.NaN;
            double sdLSData = double.NaN;
            double[] LSDataArray = null;
            double[] uncLSDataArray = null;

            // canLog is tested on all n entries, including the non-detect values. LSDataArray logs
            // every entry and uncLSDataArray logs only the detects. The detect-only log mean and
            // SD are printed under General Statistics.
            bool canLog = ProLib.Test.is_Log_Transformable(n, DataArray);
            if (canLog)
            {
                LSDataArray = ProLib.Transform.get_Log_Transformed_Array(n, DataArray);
                uncLSDataArray = ProLib.Transform.get_Log_Transformed_Array(n1, UncDataArray);
                double minLSND = ProLib.NDStat.calc_Minimum_Nondetect(n, LSDataArray, DetectArray);
                double maxLSND = ProLib.NDStat.calc_Maximum_Nondetect(n, LSDataArray, DetectArray);
                double maxLS = ProLib.GStat.calc_Maximum(n1, uncLSDataArray);
                double minLS = ProLib.GStat.calc_Minimum(n1, uncLSDataArray);
                meanLSData = ProLib.GStat.calc_Mean(n1, uncLSDataArray);
                sdLSData = ProLib.GStat.calc_Standard_Deviation(ProLib.GStat.calc_Variance(n1, meanLSData, uncLSDataArray));
            }

            // The lognormal flags default to false so that, when canLog fails, they add nothing to
            // shouldBNPFlag.
            bool lsWNormal = false;
            bool lsLNormal = false;
            bool probLogNormal = false;
            bool lsLogNormal = false;

            double LS_SW_Stat = double.NaN;
            double LS_SW_CV = double.NaN;
            double LS_SW_PV = double.NaN;
            double LS_LStat = double.NaN;
            double LS_LCrit = double.NaN;


            string LSNormalMessage = "Data Not Lognormal at 10% Significance Level";
            string LSNormalMessage_sw = "Data Not Lognormal at 10% Significance Level";
            string LSNormalMessage_l = "Data Not Lognormal at 10% Significance Level";

            if (canLog)
            {
                // This mirrors the normal test on the logged detects at the 10% level: a critical
                // value at 0.90 for up to 50 values, a p-value against 0.10 for 51 to 2000, and no
                // Shapiro Wilk test above that.
                if (n1 <= 50)
                {  // Small Sample Sizes
                    LS_SW_Stat = ProLib.GOF.calc_Shapiro_Wilk_Test(n1, uncLSDataArray);
                    LS_SW_CV = ProLib.GOF.calc_Shapiro_Wilk_Critical(n1, 0.90);
                    lsWNormal = LS_SW_Stat > LS_SW_CV;
                }
                else if (n1 < 2001)
                {  // Large Sample Sizes
                    ProLib.GOF.Derive_Shapiro_Wilk(n1, uncLSDataArray, out LS_SW_Stat, out LS_SW_PV);
                    lsWNormal = LS_SW_PV >= 0.10;
                }
                LS_LStat = ProLib.GOF.calc_Lilliefors_Test(n1, uncLSDataArray);
                LS_LCrit = ProLib.GOF.calc_Lilliefors_Critical(n1, 0.90);
                lsLNormal = LS_LStat < LS_LCrit;

                // isLogNormal needs both tests to pass and probLogNormal either one. The same
                // upgrade-only message scheme as the normal test applies.
                bool isLogNormal = lsWNormal && lsLNormal;
                probLogNormal = lsWNormal || lsLNormal;

                if (isLogNormal)
                {
                    LSNormalMessage = "Detected Data appear Lognormal at 10% Significance Level";
                }
                else if (probLogNormal)
                {
                    LSNormalMessage = "Detected Data appear Approximate Lognormal at 10% Significance Level";
                }
                if (lsWNormal)
                {
                    LSNormalMessage_sw = "Detected Data appear Lognormal at 10% Significance Level";
                }
                if (lsLNormal)
                {
                    LSNormalMessage_l = "Detected Data appear Lognormal at 10% Significance Level";
                }
            }
            // The DL/2 lognormal values stay NaN unless canLog holds. Their section is printed
            // under the ros_L check.
            double[] uncLSDL2Array = null;
            double meanLSDL2 = double.NaN;
            double sdLSDL2 = double.NaN;
            double UTLLSDL2 = double.NaN;
            double UPLLSDL2 = double.NaN;
            double UPerCLLSDL2 = double.NaN;
            double TenLSDL2 = double.NaN;
            double FifLSDL2 = double.NaN;
            double NinLSDL2 = double.NaN;
            double UPL_Next_k_LSDL2 = double.NaN;
            double UP_Next_k_LSDL2 = double.NaN;
            double LSLogNormalUSL = double.NaN;

            if (canLog)
            {
                // This logs the DL/2-substituted array over all n entries. These values then feed
                // the lognormal UTL, UPL, percentiles, next-k limits and USL.
                uncLSDL2Array = ProLib.Transform.get_Log_Transformed_Array(n, DLS2array);
                meanLSDL2 = ProLib.GStat.calc_Mean(n, uncLSDL2Array);
                sdLSDL2 = ProLib.GStat.calc_Standard_Deviation(n, meanLSDL2, uncLSDL2Array);
                UTLLSDL2 = ProLib.UBS.calc_Log_UTL(n, meanLSDL2, sdLSDL2, Coverage, ConfCoef);
                UPLLSDL2 = ProLib.UBS.calc_Log_UPL(n, meanLSDL2, sdLSDL2, ConfCoef);
                UPerCLLSDL2 = ProLib.UBS.calc_Log_Percentile(n, meanLSDL2, sdLSDL2, ConfCoef);
                TenLSDL2 = ProLib.UBS.calc_Log_Percentile(n, meanLSDL2, sdLSDL2, 0.90);
                FifLSDL2 = ProLib.UBS.calc_Log_Percentile(n, meanLSDL2, sdLSDL2, 0.95);
                NinLSDL2 = ProLib.UBS.calc_Log_Percentile(n, meanLSDL2, sdLSDL2, 0.99);
                UPL_Next_k_LSDL2 = ProLib.UBS.calc_Log_UPL_Next_K_Observations(n, next_k,
                meanLSDL2, sdLSDL2, ConfCoef);
                UP_Next_k_LSDL2 = ProLib.UBS.calc_Log_UP_Mean_Next_K_Observations(n, next_k,
                meanLSDL2, sdLSDL2, ConfCoef);
                LSLogNormalUSL = ProLib.UBS.calc_Log_USL(n, meanLSDL2, sdLSDL2, ConfCoef);
            }

            double meanLSData_ROS = double.NaN;
            double sdLSData_ROS = double.NaN;
            double LSData_Percentile_UTL_ROS = double.NaN;
            // The lognormal ROS array is in the original scale, which is why its mean and SD are
            // printed as "in Original Scale". A null result clears ros_L and replaces the section
            // with a "not log transformable" message.
            double[] LSData_ROS_Estimated_Array = ProLib.ROS.get_ROS_Log_Estimated_Array(n, DataArray, DetectArray);
            double UTL_BCA_ROS_L = double.NaN;

            double meanLSData_ROS_T = double.NaN;
            double sdLSData_ROS_T = double.NaN;
            double UTL_LS_Norm_ROS_T = double.NaN;
            double UPL_LS_Norm_ROS_T = double.NaN;
            double UPLLS_k_ROS_T = double.NaN;
            double UPL_C_LS_k_ROS_T = double.NaN;
            double UPLC_LS_ROS_T = double.NaN;
            double TenC_LS_ROS_T = double.NaN;
            double FifC_LS_ROS_T = double.NaN;
            double NinC_LS_ROS_T = double.NaN;
            double Mean_UPLLS_k_ROS_T = double.NaN;
            double LSData_ROS_T1 = double.NaN;
            double[] LSData_ROS_T = null;

            bool ros_L = LSData_ROS_Estimated_Array != null;
            if (ros_L)
            {
                meanLSData_ROS = ProLib.GStat.calc_Mean(n, LSData_ROS_Estimated_Array);
                sdLSData_ROS = ProLib.GStat.calc_Standard_Deviation(n, meanLSData_ROS, LSData_ROS_Estimated_Array);
                // Both bootstrap UTLs, this percentile one and the BCA one below, resample the
                // original-scale imputed values nboot times. The other limits in this block work
                // from their logs.
                LSData_Percentile_UTL_ROS = ProLib.UBS.calc_Percentile_Bootstrap_UTL(n, nboot, ConfCoef, Coverage, LSData_ROS_Estimated_Array);
                // The limits from here on come from the mean and SD of the logged imputed data and
                // are printed as the lognormal ROS limits.
                LSData_ROS_T = ProLib.Transform.get_Log_Transformed_Array(n, LSData_ROS_Estimated_Array);
                meanLSData_ROS_T = ProLib.GStat.calc_Mean(n, LSData_ROS_T);
                sdLSData_ROS_T = ProLib.GStat.calc_Standard_Deviation(n, meanLSData_ROS_T, LSData_ROS_T);
                UTL_LS_Norm_ROS_T = ProLib.UBS.calc_Log_UTL(n, meanLSData_ROS_T, sdLSData_ROS_T, Coverage, ConfCoef);
                UPL_LS_Norm_ROS_T = ProLib.UBS.calc_Log_UPL(n, meanLSData_ROS_T, sdLSData_ROS_T, ConfCoef);
                UPLLS_k_ROS_T = ProLib.UBS.calc_Log_UPL_Next_K_Observations(n, next_k, meanLSData_ROS_T, sdLSData_ROS_T, ConfCoef);
                UPL_C_LS_k_ROS_T = ProLib.UBS.calc_Log_Percentile(n, meanLSData_ROS_T, sdLSData_ROS_T, ConfCoef);
                // The percentile at ConfCoef is kept under both names, and the report prints
                // UPLC_LS_ROS_T.
                UPLC_LS_ROS_T = UPL_C_LS_k_ROS_T;
                TenC_LS_ROS_T = ProLib.UBS.calc_Log_Percentile(n, meanLSData_ROS_T, sdLSData_ROS_T, 0.90);
                FifC_LS_ROS_T = ProLib.UBS.calc_Log_Percentile(n, meanLSData_ROS_T, sdLSData_ROS_T, 0.95);
                NinC_LS_ROS_T = ProLib.UBS.calc_Log_Percentile(n, meanLSData_ROS_T, sdLSData_ROS_T, 0.99);
                Mean_UPLLS_k_ROS_T = ProLib.UBS.calc_Log_UP_Mean_Next_K_Observations(n, next_k, meanLSData_ROS_T, sdLSData_ROS_T, ConfCoef);
                UTL_BCA_ROS_L = ProLib.UBS.calc_BCA_Bootstrap_UTL(n, nboot, ConfCoef, Coverage, LSData_ROS_Estimated_Array);
                LSData_ROS_T1 = ProLib.UBS.calc_Log_USL(n, meanLSData_ROS_T, sdLSData_ROS_T, ConfCoef);
            }

            double KM_mean_LSData = double.NaN;
            double KM_SD_LSData = double.NaN;
            double kmPercentileLSData = double.NaN;
            double UTL_KM_Log = double.NaN;
            double UPL_KM_Log = double.NaN;
            double USL_KM_Log = double.NaN;

            // The KM estimates are taken on the logged values of all entries with their detect
            // flags. The section is printed even when canLog is false, in which case every value
            // in it is NaN.
            if (canLog)
            {
                KM_mean_LSData = ProLib.KM.calc_Kaplan_Meier_Mean(n, LSDataArray, DetectArray);
                KM_SD_LSData = ProLib.KM.calc_Kaplan_Meier_Standard_Deviation(n, LSDataArray, DetectArray);
                kmPercentileLSData = ProLib.UBS.calc_Log_Percentile(n, KM_mean_LSData, KM_SD_LSData, ConfCoef);
                UTL_KM_Log = ProLib.UBS.calc_Log_UTL(n, KM_mean_LSData, KM_SD_LSData, Coverage, ConfCoef);
                UPL_KM_Log = ProLib.UBS.calc_Log_UPL(n, KM_mean_LSData, KM_SD_LSData, ConfCoef);
                USL_KM_Log = ProLib.UBS.calc_Log_USL(n, KM_mean_LSData, KM_SD_LSData, ConfCoef);
            }

            // The copies are made so that sorting does not reorder DataArray and DetectArray,
            // which later validation and output calls still read in their original order.
            double[] DataAR = new double[n];
            double[] DetectAR = new double[n];
            for (int i = 0; i < n; i++)
            {
                DataAR[i] = DataArray[i];
                DetectAR[i] = DetectArray[i];
            }
            // Sorting the two arrays together keeps each detect flag with its value. The
            // nonparametric UTL below reads DataAR by order position.
            ProLib.Sort.dualsort(0, n - 1, DataAR, DetectAR);

            int dTNTL = 0;
            int ntl_;
            // pit is the 1-based order statistic used for the nonparametric UTL. The branches
            // below clamp it to the sample and set k to the same order and the count dTNTL of
            // values at or above it.
            int pit = ProLib.UBS.calc_UTL_Order(n, Coverage, ConfCoef);
            ProLib.UBS.calc_ND_Order(n, DetectAR);
            ProLib.UBS.calc_UTL_Achieve(n, Coverage, ConfCoef);
            // aNCON, k, pit_uval and achfnl keep these defaults when the branch below does not
            // assign them. For example, pit_uval stays NaN when pit is below 1.
            double aNCON = double.NaN;
            ProLib.UTL.calc_Minimum_UTL_Sample_Size_Largest_Value(n, Coverage, ConfCoef);
            int k = 0;
            double pit_uval = double.NaN;
            double achfnl = double.NaN;
            if (!(DataAR is null))
            {
                // k holds the same 1-based order, at most n, and it is what the report prints as r.
                // With pit = 18 and n = 20, k = 18, pit_uval = DataAR[17] and dTNTL = 20 - 17 = 3.
                k = Math.Min(pit, DataAR.Length);
                // A pit below 1 leaves pit_uval as NaN and sets dTNTL to 1. k then holds pit
                // itself, since it is already below n.
                if (pit < 1)
                {
                    dTNTL = 1;
                }
                else if (pit > DataAR.Length)
                {
                    // A pit past the end is clamped to n, so the UTL becomes the largest value.
                    // dTNTL stays 0 here and is raised to 1 just below.
                    pit = DataAR.Length;
                    pit_uval = DataAR[pit - 1];
                }
                else
                {
                    pit_uval = DataAR[pit - 1];
                    // Above 2000 values, k is replaced by the large-sample r and dTNTL by
                    // calc_Sample_M, while pit_uval keeps the value at position pit.
                    if (n > 2000)
                    {
                        k = ProLib.UTL.calc_Large_Sample_r(n, Coverage, ConfCoef);
                        dTNTL = ProLib.UTL.calc_Sample_M(n, k);
                    }
                    else
                    {
                        // This counts the values at or above position pit.
                        dTNTL = n - (pit - 1);
                    }
                }
                // Forcing at least 1 gives calc_Minimum_UTL_Sample a positive count in the clamped
                // branch, where dTNTL would otherwise be 0.
                if (dTNTL == 0) { dTNTL = 1; }
                // ntl_ is the sample size needed to reach the requested coverage and confidence
                // with dTNTL values at or above the UTL. It is printed as "Approximate Sample Size
                // needed".
                ntl_ = ProLib.UTL.calc_Minimum_UTL_Sample(n, dTNTL, Coverage, ConfCoef);
                // aNCON is the confidence coefficient actually achieved by order k at this
                // coverage. achfnl returns the f value printed beside it.
                aNCON = ProLib.UTL.Achieved_Nonparametric_UTL_Confidence_Coefficient(n, k, Coverage, out achfnl);
            }
            else
            {
                pit_uval = Double.NaN;
                // -1 marks the sample size as not computed, and it is printed as given.
                ntl_ = -1;
            }

            // The nonparametric UPL and USL use the sorted copy of all n values, detects and
            // non-detects alike, as the section title states.
            double msUpperPLx = ProLib.UBS.calc_Nonparametric_UPL(n, ConfCoef, DataAR);
            double USL_NP_Dist_Fr = ProLib.UBS.calc_Nonparametric_USL(n, DataAR);

            // The nonparametric note says no distribution was found only when all six tests fail:
            // Shapiro Wilk and Lilliefors normal, gamma and approximate gamma, and Shapiro Wilk
            // and Lilliefors lognormal.
            bool shouldBNPFlag = !(swNormal || lillieNormal || appGammaDistr || gammaDistr || lsWNormal || lsLNormal);
            string tMessage1 = "Data appear to follow a Discernible Distribution";
            if (shouldBNPFlag) { tMessage1 = "Data do not follow a Discernible Distribution"; }

            // Printing starts here. Everything above is computed even when validation below stops
            // the report after General Statistics.
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "General Statistics");
            // Total observations uses the count n from DataFix, while missing observations uses
            // the count taken from the raw array.
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Total Number of Observations",
              ProLib.SForm.get_String(fp_Flag, n),
              "Number of Missing Observations", ProLib.SForm.get_String(fp_Flag, no_Missing_Obs));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of Distinct Observations",
              ProLib.SForm.get_String(fp_Flag, nd), "", "");
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of Detects",
              ProLib.SForm.get_String(fp_Flag, ndt), "Number of Non-Detects", ProLib.SForm.get_String(fp_Flag, nnd));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of Distinct Detects",
              ProLib.SForm.get_String(fp_Flag, ndd), "Number of Distinct Non-Detects", ProLib.SForm.get_String(fp_Flag, ndc));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Minimum Detect",
              ProLib.SForm.get_String(fp_Flag, min),
              "Minimum Non-Detect",
              ProLib.SForm.get_String(fp_Flag, minND));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Maximum Detect",
              ProLib.SForm.get_String(fp_Flag, max),
              "Maximum Non-Detect", ProLib.SForm.get_String(fp_Flag, maxND));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Variance Detected",
              ProLib.SForm.get_String(fp_Flag, var),
              "Percent Non-Detects", ProLib.SForm.get_String(fp_Flag, perND) + "%");
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean Detected",
            ProLib.SForm.get_String(fp_Flag, mean), "SD Detected", ProLib.SForm.get_String(fp_Flag, sd));
            // The logged detect statistics are printed only when every entry could be logged, so
            // they do not appear as NaN.
            if (canLog)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean of Detected Logged Data",
                ProLib.SForm.get_String(fp_Flag, meanLSData),
                "SD of Detected Logged Data", ProLib.SForm.get_String(fp_Flag, sdLSData));
            }

            // After General Statistics, a failed validation of the non-detect data ends the report
            // for this column.
            if (validate.Failed_Data_With_NDs(n, DataArray, DetectArray, columnName, outF))
            {
                return;
            }
            // The return value is ignored here, so the report goes on whatever this check finds.
            // outF is passed so it can print to the same report.
            validate.Data_Has_Too_Few_Detects(n, DataArray, DetectArray, outF);

            // The small-sample note is printed once, before the first statistical section,
            // whenever n is below 10.
            if (n < 10)
            {
                outF.PrintBlankLine(12);
                outF.PrintWarningLine(
              "Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
                outF.PrintWarningLine("refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance. ");
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Critical Values for Background Threshold Values (BTVs)");
            // Test.K_Factor only switches the label between approximate and exact. Both branches
            // print the same kFactor and DONF values.
            if (ProLib.Test.K_Factor(n, ConfCoef, Coverage))
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Approximate Tolerance Factor K (for UTL)", ProLib.SForm.get_String(fp_Flag, kFactor), "d2max (for USL)", ProLib.SForm.get_String(fp_Flag, DONF));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Tolerance Factor K (For UTL)", ProLib.SForm.get_String(fp_Flag, kFactor), "d2max (for USL)", ProLib.SForm.get_String(fp_Flag, DONF));
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Normal GOF Test on Detects Only");
            // Fewer than 3 detects skips the normal tests. Otherwise the section is skipped as a
            // whole only when the Shapiro Wilk p-value and critical value are both NaN and a
            // Lilliefors value is NaN too.
            if (n1 < 3)
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Not Enough Data to Perform GOF Test");
            }
            else if (((Double.IsNaN(SW_PV)) && (Double.IsNaN(SW_CV))) && ((Double.IsNaN(LStat)) || Double.IsNaN(LCrit)))
            {

                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannot Perform GOF Test");
            }
            else
            {
                // The Shapiro Wilk rows follow the size bands of the test itself: a critical value
                // for up to 50 detects, a p-value for 51 to 2000, and no row beyond that.
                if ((!(Double.IsNaN(SW_Stat))) && (!(Double.IsNaN(SW_CV))) && (n1 <= 50))
                {

                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "Shapiro Wilk Test Statistic", ProLib.SForm.get_String(fp_Flag, SW_Stat),
                      "Shapiro Wilk GOF Test");
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "1% Shapiro Wilk Critical Value", ProLib.SForm.get_String(fp_Flag, SW_CV),
                      FontStyle.Regular, NormalMessage_sw);
                }
                else if ((!(Double.IsNaN(SW_Stat))) && (!(Double.IsNaN(SW_PV))) && (n1 < 2001))
                {

                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "Shapiro Wilk Test Statistic", ProLib.SForm.get_String(fp_Flag, SW_Stat),
                      "Normal GOF Test on Detected Observations Only");
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "1% Shapiro Wilk P Value", ProLib.SForm.get_String(fp_Flag, SW_PV),
                      FontStyle.Regular, NormalMessage_sw);
                }
                // Lilliefors rows are printed whenever both numbers exist, in addition to any
                // Shapiro Wilk rows.
                if ((!(Double.IsNaN(LStat))) && (!(Double.IsNaN(LCrit))))
                {

                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "Lilliefors Test Statistic", ProLib.SForm.get_String(fp_Flag, LStat),
                      "Lilliefors GOF Test");
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "1% Lilliefors Critical Value", ProLib.SForm.get_String(fp_Flag, LCrit),
                      FontStyle.Regular, NormalMessage_l);
                }
                // isNormal implies probNormal, so either test passing gives the blue message. That
                // message reads "Normal" or "Approximate Normal" depending on whether both tests
                // passed.
                if (probNormal || isNormal)
                {
                  outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', NormalMessage);
                  if (n < 10)
                  {
                    outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                  }
                }
                else
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', NormalMessage);
                }
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Kaplan Meier (KM) Background Statistics Assuming Normal Distribution");
            // The KM normal rows use the KM mean and SD over all entries, not the detect-only mean
            // and SD from General Statistics.
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Mean", ProLib.SForm.get_String(fp_Flag, KMMean),
              "KM SD", ProLib.SForm.get_String(fp_Flag, KMSD));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% UTL" + cov_String + "% Coverage", ProLib.SForm.get_String(fp_Flag, UTLKMnorm),
              cc_String + "% KM UPL (t)", ProLib.SForm.get_String(fp_Flag, NUPLChebyshev));
            // With next_k of 1 or less, the next-k rows are left out, although their values were
            // computed.
            if (next_k > 1)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% KM UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, UPL_Next_k),
                cc_String + "% KM UPL for Mean of Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, UP_Next_k));
            }
            // The bands put ConfCoef's percentile among the fixed 90, 95 and 99 rows in ascending
            // order. For example, 0.975 prints 90/95, then 97.5/99, then USL. Exactly 0.90, 0.95
            // or 0.99 falls to the final branch, which leaves out the ConfCoef percentile and
            // pairs 99 with the USL.
            if (ConfCoef < 0.90)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% KM Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, Cic),
                cc_90 + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, Ten));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_95 + "% KM Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, Fiftyfive),
                cc_99 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Ninetynine));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% KM USL",
                ProLib.SForm.get_String(fp_Flag, USL_NormTheory), "", "");
            }
            else if (ConfCoef > 0.90 && ConfCoef < 0.95)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% KM Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, Ten),
                cc_String + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, Cic));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_95 + "% KM Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, Fiftyfive),
                cc_99 + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, Ninetynine));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% KM USL",
                ProLib.SForm.get_String(fp_Flag, USL_NormTheory), "", "");
            }
            else if (ConfCoef > 0.95 && ConfCoef < 0.99)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% KM Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, Ten),
                cc_95 + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, Fiftyfive));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% KM Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, Cic),
                cc_99 + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, Ninetynine));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% KM USL",
                ProLib.SForm.get_String(fp_Flag, USL_NormTheory), "", "");
            }
            else if (ConfCoef > 0.99)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% KM Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, Ten),
                cc_95 + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, Fiftyfive));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_99 + "% KM Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, Ninetynine),
                cc_String + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, Cic));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% KM USL",
                ProLib.SForm.get_String(fp_Flag, USL_NormTheory), "", "");
            }
            else
            {
                // This branch is also taken for exactly 0.90, 0.95 or 0.99, where the ConfCoef
                // percentile would match one of the fixed rows.
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% KM Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, Ten),
                cc_95 + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, Fiftyfive));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_99 + "% KM Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, Ninetynine),
                cc_String + "% KM USL",
                ProLib.SForm.get_String(fp_Flag, USL_NormTheory));
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "DL/2 Substitution Background Statistics Assuming Normal Distribution");
            // The DL/2 normal section shows the same rows as the KM normal section and uses the
            // same ConfCoef bands to order them.
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean", ProLib.SForm.get_String(fp_Flag, meanDLS2), "SD", ProLib.SForm.get_String(fp_Flag, sdDLS2));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% UTL" + cov_String + "% Coverage", ProLib.SForm.get_String(fp_Flag, UTLdls2), cc_String + "% UPL (t)", ProLib.SForm.get_String(fp_Flag, UPLdls2));
            if (next_k > 1)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, UPL_Next_k_DLS2),
                cc_String + "% UPL for Mean of Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, UP_Next_k_DLS2));
            }
            if (ConfCoef < 0.90)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, UPperCLDls2),
                cc_90 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, TenP_DLS2));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_95 + "% Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, FifP_DLS2),
                cc_99 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, NinP_DLS2));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% USL",
                ProLib.SForm.get_String(fp_Flag, USL_DLS2), "", "");
            }
            else if (ConfCoef > 0.90 && ConfCoef < 0.95)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, TenP_DLS2),
                cc_String + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, UPperCLDls2));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_95 + "% Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, FifP_DLS2),
                cc_99 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, NinP_DLS2));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% USL",
                ProLib.SForm.get_String(fp_Flag, USL_DLS2), "", "");
            }
            else if (ConfCoef > 0.95 && ConfCoef < 0.99)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, TenP_DLS2),
                cc_95 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, FifP_DLS2));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, UPperCLDls2),
                cc_99 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, NinP_DLS2));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% USL",
                ProLib.SForm.get_String(fp_Flag, USL_DLS2), "", "");
            }
            else if (ConfCoef > 0.99)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, TenP_DLS2),
                cc_95 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, FifP_DLS2));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_99 + "% Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, NinP_DLS2),
                cc_String + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, UPperCLDls2));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% USL",
                ProLib.SForm.get_String(fp_Flag, USL_DLS2), "", "");
            }
            else
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, TenP_DLS2),
                cc_95 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, FifP_DLS2));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_99 + "% Percentile (z)",
                ProLib.SForm.get_String(fp_Flag, NinP_DLS2),
                cc_String + "% USL",
                ProLib.SForm.get_String(fp_Flag, USL_DLS2));
            }
            // This DL/2 note is printed unconditionally after the DL/2 normal section.
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "DL/2 is not a recommended method. DL/2 provided for comparisons and historical reasons");

            // The gamma GOF section appears only when k hat could be computed from the detects,
            // since the critical values depend on it.
            if (canDoMLE)
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Gamma GOF Tests on Detected Observations Only");
                if (n1 < 3)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Not Enough Data to Perform GOF Test");
                }
                else if ((Double.IsNaN(ad_k)) || (Double.IsNaN(ad)))
                {
                    // Only the A-D values are checked for NaN before printing. If they are
                    // present, the K-S rows are printed too.
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannnot Perform Gamma GOF test");
                }
                else
                {
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "A-D Test Statistic", ProLib.SForm.get_String(fp_Flag, ad_k),
                      "Anderson-Darling GOF Test");
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "5% A-D Critical Value", ProLib.SForm.get_String(fp_Flag, ad),
                      FontStyle.Regular, gammaMessage_ad);

                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "K-S Test Statistic", ProLib.SForm.get_String(fp_Flag, ks_k),
                        "Kolmogorov-Smirnov GOF");
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "5% K-S Critical Value", ProLib.SForm.get_String(fp_Flag, ks),
                        FontStyle.Regular, gammaMessage_ks);

                    // The overall verdict uses the separate gamma and approximate-gamma tests. The
                    // A-D and K-S lines above only show their individual results.
                    if (gammaDistr || appGammaDistr)
                    {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', gammaMessage);
                        if (n < 10)
                        {
                            outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                        }
                    }
                    else
                    {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', gammaMessage);
                    }
                }

            }


            // When the fit fails, the message depends on the detect minimum. Values at or below
            // zero get a specific reason, and anything else gets a general one.
            if (canDoMLE)
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Gamma Statistics on Detected Data Only");
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "k hat (MLE)", ProLib.SForm.get_String(fp_Flag, k_Hat),
                  "k star (bias corrected MLE)", ProLib.SForm.get_String(fp_Flag, k_Star));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Theta hat (MLE)", ProLib.SForm.get_String(fp_Flag, Theta_Hat),
                  "Theta star (bias corrected MLE)", ProLib.SForm.get_String(fp_Flag, Theta_Hat_Star));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "nu hat (MLE)", ProLib.SForm.get_String(fp_Flag, NU_Hat),
                  "nu star (bias corrected)", ProLib.SForm.get_String(fp_Flag, NU_Hat_Star));
                // An empty title gives this row a single label and value.
                outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "MLE Mean (bias corrected)", ProLib.SForm.get_String(fp_Flag, TMLE_Mean),
                  "");
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "MLE Sd (bias corrected)", ProLib.SForm.get_String(fp_Flag, TMLE_SD),
                  cc_String + "% Percentile of Chisquare (2kstar)", ProLib.SForm.get_String(fp_Flag, Chi_Value));
            }
            else if (min <= 0)
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Gamma Statistics on Detected Data Only");
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                    "Dataset Contains Values <= 0 - Cannot Compute Gamma Statistics!");
            }
            else
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Gamma Statistics on Detected Data Only");
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                    "Cannot Compute Gamma Statistics!");
            }

            if (ros_G)
            {
              outF.PrintBlankLine(12);
              outF.PrintTitleLine(12, "Gamma ROS Statistics using Imputed Non-Detects");
              // GROS_Note writes its note between the title and the first row of values.
              GROS_Note(outF);
              outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Minimum", ProLib.SForm.get_String(fp_Flag, u_Stat_Min),
                "Mean", ProLib.SForm.get_String(fp_Flag, u_Stat_Mean));
              outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Maximum", ProLib.SForm.get_String(fp_Flag, u_Stat_Max),
                "Median", ProLib.SForm.get_String(fp_Flag, u_Stat_Median));
              outF.PrintSplitTwoBothColumns(two_Pair_Widths, "SD", ProLib.SForm.get_String(fp_Flag, u_Stat_SD),
                          "CV", ProLib.SForm.get_String(fp_Flag, u_Stat_CV));
              outF.PrintSplitTwoBothColumns(two_Pair_Widths, "k hat (MLE)", ProLib.SForm.get_String(fp_Flag, u_Stat_k_Hat),
                "k star (bias corrected MLE)", ProLib.SForm.get_String(fp_Flag, u_Stat_k_Star));
              outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Theta hat (MLE)", ProLib.SForm.get_String(fp_Flag, u_Stat_Theta_Hat),
                "Theta star (bias corrected MLE)", ProLib.SForm.get_String(fp_Flag, u_Stat_Theta_Star));
              outF.PrintSplitTwoBothColumns(two_Pair_Widths, "nu hat (MLE)", ProLib.SForm.get_String(fp_Flag, u_Stat_NU_Hat),
                "nu star (bias corrected)", ProLib.SForm.get_String(fp_Flag, u_Stat_NU_Star));
              outF.PrintSplitTwoBothColumns(two_Pair_Widths, "MLE Mean (bias corrected)", ProLib.SForm.get_String(fp_Flag, u_Stat_TMLE_Mean),
                "MLE Sd (bias corrected)", ProLib.SForm.get_String(fp_Flag, u_Stat_TMLE_SD));

              // The chi-square row is placed first, with an empty left half, followed by the gamma
              // percentiles in the same ConfCoef bands as the normal sections. In the final branch
              // the chi-square value shares the first row with the 90% percentile, and the
              // ConfCoef percentile is left out.
              if (ConfCoef < 0.90)
              {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "", "",
                  cc_String + "% Percentile of Chisquare (2kstar)", ProLib.SForm.get_String(fp_Flag, chi_Value));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% Percentile", ProLib.SForm.get_String(fp_Flag, chi_Value_CC_percentile),
                                    cc_90 + "% Percentile", ProLib.SForm.get_String(fp_Flag, chi_Value_90_percentile));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_95 + "% Percentile", ProLib.SForm.get_String(fp_Flag, chi_Value_95_percentile),
                                    cc_99 + "% Percentile ", ProLib.SForm.get_String(fp_Flag, chi_Value_99_percentile));
              }
              else if (ConfCoef > 0.90 && ConfCoef < 0.95)
              {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "", "",
                  cc_String + "% Percentile of Chisquare (2kstar)", ProLib.SForm.get_String(fp_Flag, chi_Value));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% Percentile ", ProLib.SForm.get_String(fp_Flag, chi_Value_90_percentile),
                                    cc_String + "% Percentile", ProLib.SForm.get_String(fp_Flag, chi_Value_CC_percentile));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_95 + "% Percentile", ProLib.SForm.get_String(fp_Flag, chi_Value_95_percentile),
                                    cc_99 + "% Percentile", ProLib.SForm.get_String(fp_Flag, chi_Value_99_percentile));
              }
              else if (ConfCoef > 0.95 && ConfCoef < 0.99)
              {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "", "",
                  cc_String + "% Percentile of Chisquare (2kstar)", ProLib.SForm.get_String(fp_Flag, chi_Value));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% Percentile ", ProLib.SForm.get_String(fp_Flag, chi_Value_90_percentile),
                                    cc_95 + "% Percentile", ProLib.SForm.get_String(fp_Flag, chi_Value_95_percentile));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% Percentile", ProLib.SForm.get_String(fp_Flag, chi_Value_CC_percentile),
                                    cc_99 + "% Percentile", ProLib.SForm.get_String(fp_Flag, chi_Value_99_percentile));
              }
              else if (ConfCoef > 0.99)
              {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "", "",
                  cc_String + "% Percentile of Chisquare (2kstar)", ProLib.SForm.get_String(fp_Flag, chi_Value));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% Percentile ", ProLib.SForm.get_String(fp_Flag, chi_Value_90_percentile),
                                    cc_95 + "% Percentile", ProLib.SForm.get_String(fp_Flag, chi_Value_95_percentile));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_99 + "% Percentile", ProLib.SForm.get_String(fp_Flag, chi_Value_99_percentile),
                                    cc_String + "% Percentile", ProLib.SForm.get_String(fp_Flag, chi_Value_CC_percentile));
              }
              else
              {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% Percentile of Chisquare (2kstar)", ProLib.SForm.get_String(fp_Flag, chi_Value),
                                    cc_90 + "% Percentile", ProLib.SForm.get_String(fp_Flag, chi_Value_90_percentile));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_95 + "% Percentile", ProLib.SForm.get_String(fp_Flag, chi_Value_95_percentile),
                                    cc_99 + "% Percentile ", ProLib.SForm.get_String(fp_Flag, chi_Value_99_percentile));
              }

              // The WH/HW limits below use the imputed ROS data whether or not the k and theta
              // rows above hold numbers.
              outF.PrintTitleLine(12, "The following statistics are computed using Gamma ROS Statistics on Imputed Data");
              outF.PrintTitleLine(12, "Upper Limits using Wilson Hilferty (WH) and Hawkins Wixley (HW) Methods");
              // This header row puts "WH" and "HW" above the two value columns of each half. The
              // leading spaces roughly centre the captions.
              outF.PrintSplitTwo_TwoColumns(two_Label_Two_Value_Widths, "", "     WH", "    HW", "", "     WH", "    HW");
              outF.PrintSplitTwo_TwoColumns(two_Label_Two_Value_Widths, cc_String + "% Approx. Gamma UTL with " + cov_String + "% Coverage",
                ProLib.SForm.get_String(fp_Flag, Upper_Limit_Wilson_Hilferty_Approximate_Gamma), ProLib.SForm.get_String(fp_Flag, Upper_Limit_Hawkins_Wixley_Approximate_Gamma),
                cc_String + "% Approx. Gamma UPL",
                ProLib.SForm.get_String(fp_Flag, Upper_Limit_Wilson_Hilferty_Approximate_Gamma_UPL), ProLib.SForm.get_String(fp_Flag, Upper_Limit_Hawkins_Wixley_Approximate_Gamma_UPL));
              // With next_k above 1, the USL shares its row with the next-k UPL. Otherwise it
              // stands alone with an empty right half.
              if (next_k > 1)
              {
                outF.PrintSplitTwo_TwoColumns(two_Label_Two_Value_Widths, cc_String + "% Gamma USL",
                  ProLib.SForm.get_String(fp_Flag, Upper_Limit_Wilson_Hilferty_Approximate_Gamma_USL), ProLib.SForm.get_String(fp_Flag, Upper_Limit_Hawkins_Wixley_Approximate_Gamma_USL),
                  cc_String + "% UPL for Next " + next_k.ToString() + " Observations",
                  ProLib.SForm.get_String(fp_Flag, Upper_Limit_Wilson_Hilferty_Approximate_Gamma_UPL_Next_k), ProLib.SForm.get_String(fp_Flag, Upper_Limit_Hawkins_Wixley_Approximate_Gamma_UPL_Next_k));
              }
              else
              {
                outF.PrintSplitTwo_TwoColumns(two_Label_Two_Value_Widths, cc_String + "% Gamma USL",
                  ProLib.SForm.get_String(fp_Flag, Upper_Limit_Wilson_Hilferty_Approximate_Gamma_USL), ProLib.SForm.get_String(fp_Flag, Upper_Limit_Hawkins_Wixley_Approximate_Gamma_USL),
                  "", "", "");
              }
            }

            // Both KM gamma sections depend only on the KM mean being a number, not on canDoMLE or
            // ros_G.
            if (!Double.IsNaN(KMMean))
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Estimates of Gamma Parameters using KM Estimates");
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean (KM)", ProLib.SForm.get_String(fp_Flag, KMMean),
                  "SD (KM)", ProLib.SForm.get_String(fp_Flag, KMSD));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Variance (KM)", ProLib.SForm.get_String(fp_Flag, KMVar),
                  "SE of Mean (KM)", ProLib.SForm.get_String(fp_Flag, KMSEM));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "k hat (KM)", ProLib.SForm.get_String(fp_Flag, kStar),
                  "k star (KM)", ProLib.SForm.get_String(fp_Flag, kStarPlus));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "nu hat (KM)", ProLib.SForm.get_String(fp_Flag, vStar),
                  "nu star (KM)", ProLib.SForm.get_String(fp_Flag, vStarPlus));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "theta hat (KM)", ProLib.SForm.get_String(fp_Flag, thetaStar),
                  "theta star (KM)", ProLib.SForm.get_String(fp_Flag, thetaStarPlus));
                // The comparison is exact double equality, so only a ConfCoef equal to one of
                // these literals shows the fixed 80% row. Any other value prints the ConfCoef
                // percentile in its place.
                if (ConfCoef == 0.80 || ConfCoef == 0.90 || ConfCoef == 0.95 || ConfCoef == 0.99)
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, "80% gamma percentile (KM)", ProLib.SForm.get_String(fp_Flag, percentile80),
                      "90% gamma percentile (KM)", ProLib.SForm.get_String(fp_Flag, percentile95));
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% gamma percentile (KM)", ProLib.SForm.get_String(fp_Flag, cic_gam),
                      "90% gamma percentile (KM)", ProLib.SForm.get_String(fp_Flag, percentile95));
                }
                // These two rows print the 0.95 and 0.99 percentiles held by percentile99 and
                // percentileCC, labelled by probability.
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "95% gamma percentile (KM)", ProLib.SForm.get_String(fp_Flag, percentile99),
                  "99% gamma percentile (KM)", ProLib.SForm.get_String(fp_Flag, percentileCC));
            }

            if (!Double.IsNaN(KMMean))
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "The following statistics are computed using gamma distribution and KM estimates");
                outF.PrintTitleLine(12, "Upper Limits using Wilson Hilferty (WH) and Hawkins Wixley (HW) Methods");

                outF.PrintSplitTwo_TwoColumns(two_Label_Two_Value_Widths, "", "     WH", "    HW", "", "     WH", "    HW");
                // The left value in each pair is the Wilson Hilferty limit and the right is
                // Hawkins Wixley, matching the header row.
                outF.PrintSplitTwo_TwoColumns(two_Label_Two_Value_Widths, cc_String + "% Approx. Gamma UTL with " + cov_String + "% Coverage",
                ProLib.SForm.get_String(fp_Flag, Wilson_KM_gamma_UTL), ProLib.SForm.get_String(fp_Flag, UTL_WH),
                cc_String + "% Approx. Gamma UPL",
                ProLib.SForm.get_String(fp_Flag, Wilson_KM_gamma_UPL), ProLib.SForm.get_String(fp_Flag, UPL_WH));
                outF.PrintSplitTwo_TwoColumns(two_Label_Two_Value_Widths, cc_String + "% KM Gamma Percentile",
                ProLib.SForm.get_String(fp_Flag, Wilson_Kye_percentile), ProLib.SForm.get_String(fp_Flag, HW_percentile),
                cc_String + "% Gamma USL",
                ProLib.SForm.get_String(fp_Flag, Wilson_KM_gamma_USL), ProLib.SForm.get_String(fp_Flag, USL_HW));
            }

            // The lognormal GOF section appears only when every entry could be logged.
            if (canLog)
            {
                if (n1 < 3)
                {
                    outF.PrintBlankLine(12);
                    outF.PrintTitleLine(12, "Lognormal GOF Test on Detected Observations Only");
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Not Enough Data to Perform GOF Test");
                }
                else if (((Double.IsNaN(LS_SW_Stat)) || (Double.IsNaN(LS_SW_CV))) && ((Double.IsNaN(LS_LStat)) || (Double.IsNaN(LS_LCrit))))
                {
                    // For more than 50 detects, LS_SW_CV is never set, so this message then
                    // depends on a Lilliefors value being NaN.
                    outF.PrintBlankLine(12);
                    outF.PrintTitleLine(12, "Lognormal GOF Test on Detected Observations Only");
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannot Perform GOF Test");
                }
                else
                {
                    outF.PrintBlankLine(12);
                    outF.PrintTitleLine(12, "Lognormal GOF Test on Detected Observations Only");
                    // As in the normal section, detects of 50 or fewer show the 10% critical
                    // value, and 51 to 2000 show the p-value.
                    if ((!(Double.IsNaN(LS_SW_Stat))) && (!(Double.IsNaN(LS_SW_CV))) && (n1 <= 50))
                    {
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "Shapiro Wilk Test Statistic", ProLib.SForm.get_String(fp_Flag, LS_SW_Stat),
                          "Shapiro Wilk GOF Test");
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "10% Shapiro Wilk Critical Value", ProLib.SForm.get_String(fp_Flag, LS_SW_CV),
                          FontStyle.Regular, LSNormalMessage_sw);
                    }
                    else if ((!(Double.IsNaN(LS_SW_Stat))) && (!(Double.IsNaN(LS_SW_PV))) && (n1 < 2001))
                    {
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "Shapiro Wilk Approximate Test Statistic", ProLib.SForm.get_String(fp_Flag, LS_SW_Stat),
                          "Shapiro Wilk GOF Test");
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "10% Shapiro Wilk P Value", ProLib.SForm.get_String(fp_Flag, LS_SW_PV),
                          FontStyle.Regular, LSNormalMessage_sw);
                    }
                    if ((!(Double.IsNaN(LS_LStat))) && (!(Double.IsNaN(LS_LCrit))))
                    {
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "Lilliefors Test Statistic", ProLib.SForm.get_String(fp_Flag, LS_LStat),
                          "Lilliefors GOF Test");
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "10% Lilliefors Critical Value", ProLib.SForm.get_String(fp_Flag, LS_LCrit),
                          FontStyle.Regular, LSNormalMessage_l);
                    }
                    // Either test passing gives the blue message. LSNormalMessage then reads
                    // "Lognormal" or "Approximate Lognormal" depending on whether both tests
                    // passed.
                    if (lsWNormal || lsLNormal)
                    {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', LSNormalMessage);
                        if (n < 10)
                        {
                            outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                        }
                    }
                    else
                    {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', LSNormalMessage);
                    }
                }
            }

            // This section depends on the ROS lognormal array, not on canLog.
            if (ros_L)
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Background Lognormal ROS Statistics Assuming Lognormal Distribution Using Imputed Non-Detects");
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean in Original Scale", ProLib.SForm.get_String(fp_Flag, meanLSData_ROS),
                    "Mean in Log Scale", ProLib.SForm.get_String(fp_Flag, meanLSData_ROS_T));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "SD in Original Scale", ProLib.SForm.get_String(fp_Flag, sdLSData_ROS),
                    "SD in Log Scale", ProLib.SForm.get_String(fp_Flag, sdLSData_ROS_T));
              // The parametric UTL from logged imputed data is shown beside the two bootstrap UTLs
              // computed from the original-scale imputed values.
              outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% UTL" + cov_String + "% Coverage", ProLib.SForm.get_String(fp_Flag, UTL_LS_Norm_ROS_T),
                    cc_String + "% BCA UTL" + cov_String + "% Coverage", ProLib.SForm.get_String(fp_Flag, UTL_BCA_ROS_L));
              outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% Bootstrap (%) UTL" + cov_String + "% Coverage", ProLib.SForm.get_String(fp_Flag, LSData_Percentile_UTL_ROS),
                    cc_String + "% UPL (t)", ProLib.SForm.get_String(fp_Flag, UPL_LS_Norm_ROS_T));
                if (next_k > 1)
                {
                    // These labels read "Mean of" without "Next", unlike the KM and DL/2 normal
                    // rows.
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, UPLLS_k_ROS_T),
                        cc_String + "% UPL for Mean of " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, Mean_UPLLS_k_ROS_T));
                }
                // The same ConfCoef bands order the lognormal ROS percentiles. The final branch
                // pairs the 99% percentile with the USL.
                if (ConfCoef < 0.90)
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, UPLC_LS_ROS_T),
                        cc_90 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, TenC_LS_ROS_T));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_95 + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, FifC_LS_ROS_T),
                        cc_99 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, NinC_LS_ROS_T));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% USL",
                        ProLib.SForm.get_String(fp_Flag, LSData_ROS_T1), "", "");
                }
                else if (ConfCoef > 0.90 && ConfCoef < 0.95)
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, TenC_LS_ROS_T),
                        cc_String + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, UPLC_LS_ROS_T));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_95 + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, FifC_LS_ROS_T),
                        cc_99 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, NinC_LS_ROS_T));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% USL",
                        ProLib.SForm.get_String(fp_Flag, LSData_ROS_T1), "", "");
                }
                else if (ConfCoef > 0.95 && ConfCoef < 0.99)
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, TenC_LS_ROS_T),
                        cc_95 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, FifC_LS_ROS_T));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, UPLC_LS_ROS_T),
                        cc_99 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, NinC_LS_ROS_T));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% USL",
                        ProLib.SForm.get_String(fp_Flag, LSData_ROS_T1), "", "");
                }
                else if (ConfCoef > 0.99)
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, TenC_LS_ROS_T),
                        cc_95 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, FifC_LS_ROS_T));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_99 + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, NinC_LS_ROS_T),
                        cc_String + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, UPLC_LS_ROS_T));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% USL",
                        ProLib.SForm.get_String(fp_Flag, LSData_ROS_T1), "", "");
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, TenC_LS_ROS_T),
                        cc_95 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, FifC_LS_ROS_T));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_99 + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, NinC_LS_ROS_T),
                        cc_String + "% USL",
                        ProLib.SForm.get_String(fp_Flag, LSData_ROS_T1));
                }
            }
            else
            {
              // A null ROS lognormal array is reported as data that cannot be log transformed.
              outF.PrintBlankLine(12);
              outF.PrintTitleLine(12, "Background Lognormal ROS Statistics Assuming Lognormal Distribution Using Imputed Non-Detects");
              outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Data not Log Transformable!");
            }


            // This section is printed without a check, so all its values are NaN when canLog is
            // false.
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Statistics using KM estimates on Logged Data and Assuming Lognormal Distribution");
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Mean of Logged Data", ProLib.SForm.get_String(fp_Flag, KM_mean_LSData),
                cc_String + "% KM UTL (Lognormal)" + cov_String + "% Coverage", ProLib.SForm.get_String(fp_Flag, UTL_KM_Log));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM SD of Logged Data", ProLib.SForm.get_String(fp_Flag, KM_SD_LSData),
                cc_String + "% KM UPL (Lognormal)", ProLib.SForm.get_String(fp_Flag, UPL_KM_Log));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% KM Percentile Lognormal (z)", ProLib.SForm.get_String(fp_Flag, kmPercentileLSData),
                cc_String + "% KM USL (Lognormal)", ProLib.SForm.get_String(fp_Flag, USL_KM_Log));

            // The DL/2 lognormal section is shown under ros_L. Its original-scale mean and SD
            // reuse the DL/2 normal values computed over all n entries.
            if (ros_L)
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Background DL/2 Statistics Assuming Lognormal Distribution");
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean in Original Scale", ProLib.SForm.get_String(fp_Flag, meanDLS2),
                    "Mean in Log Scale", ProLib.SForm.get_String(fp_Flag, meanLSDL2));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "SD in Original Scale", ProLib.SForm.get_String(fp_Flag, sdDLS2),
                    "SD in Log Scale", ProLib.SForm.get_String(fp_Flag, sdLSDL2));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% UTL" + cov_String + "% Coverage", ProLib.SForm.get_String(fp_Flag, UTLLSDL2),
                    cc_String + "% UPL (t)", ProLib.SForm.get_String(fp_Flag, UPLLSDL2));
                if (next_k > 1)
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, UPL_Next_k_LSDL2),
                        cc_String + "% UPL for Mean of " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, UP_Next_k_LSDL2));
                }
                if (ConfCoef < 0.90)
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, UPerCLLSDL2),
                        cc_90 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, TenLSDL2));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_95 + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, FifLSDL2),
                        cc_99 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, NinLSDL2));
                    // In the first four bands the USL gets its own single-value row. In the final
                    // branch it shares the row with the 99% percentile.
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, cc_String + "% USL",
                        ProLib.SForm.get_String(fp_Flag, LSLogNormalUSL), "");
                }
                else if (ConfCoef > 0.90 && ConfCoef < 0.95)
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, TenLSDL2),
                        cc_String + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, UPerCLLSDL2));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_95 + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, FifLSDL2),
                        cc_99 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, NinLSDL2));
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, cc_String + "% USL",
                        ProLib.SForm.get_String(fp_Flag, LSLogNormalUSL), "");
                }
                else if (ConfCoef > 0.95 && ConfCoef < 0.99)
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, TenLSDL2),
                        cc_95 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, FifLSDL2));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, UPerCLLSDL2),
                        cc_99 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, NinLSDL2));
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, cc_String + "% USL",
                        ProLib.SForm.get_String(fp_Flag, LSLogNormalUSL), "");
                }
                else if (ConfCoef > 0.99)
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, TenLSDL2),
                        cc_95 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, FifLSDL2));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_99 + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, NinLSDL2),
                        cc_String + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, UPerCLLSDL2));
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, cc_String + "% USL",
                        ProLib.SForm.get_String(fp_Flag, LSLogNormalUSL), "");
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_90 + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, TenLSDL2),
                        cc_95 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, FifLSDL2));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_99 + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, NinLSDL2),
                        cc_String + "% USL",
                        ProLib.SForm.get_String(fp_Flag, LSLogNormalUSL));
                }
                // This DL/2 note appears only with the DL/2 lognormal section.
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "DL/2 is not a Recommended Method. DL/2 provided for comparisons and historical reasons.");
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Nonparametric Distribution Free Background Statistics");
            // The colours here are the reverse of the GOF sections: blue marks that no
            // distribution was found, so these limits are the relevant ones, and red marks that
            // one was found.
            if (shouldBNPFlag)
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', tMessage1);
            }
            else
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', tMessage1);
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Nonparametric Upper Limits for BTVs"
            + "(no distinction made between detects and nondetects)");
            // r is k, the order used to pick pit_uval, except in the large-sample branch.
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Order of Statistic, r", ProLib.SForm.get_String(fp_Flag, k),
                cc_String + "% UTL with" + cov_String + "% Coverage", ProLib.SForm.get_String(fp_Flag, pit_uval));
            // achfnl and aNCON keep their NaN defaults when the order statistic was never
            // computed.
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Approx, f used to compute achieved CC", ProLib.SForm.get_String(fp_Flag, achfnl),
                "Approximate Actual Confidence Coefficient achieved by UTL", ProLib.SForm.get_String(fp_Flag, aNCON));
            // ntl_ prints as -1 when the sample size was not computed.
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Approximate Sample Size needed to achieve specified CC", ProLib.SForm.get_String(fp_Flag, ntl_),
                cc_String + "% UPL", ProLib.SForm.get_String(fp_Flag, msUpperPLx));
            // The KM Chebyshev UPL is the only value in this section that uses the detect flags,
            // through the Kaplan Meier computation.
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, cc_String + "% USL", ProLib.SForm.get_String(fp_Flag, USL_NP_Dist_Fr),
              cc_String + "% KM Chebyshev UPL", ProLib.SForm.get_String(fp_Flag, KM_NUCLChebyshev));
            // USL_Note adds its note after the last row of limits.
            USL_Note(outF);

            // A trailing blank line closes this column's block in the report.
            outF.PrintBlankLine(12);
        }

    }
}
