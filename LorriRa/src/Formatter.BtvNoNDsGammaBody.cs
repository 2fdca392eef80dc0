/*
 * Produces a background threshold value report for one data column with no nondetects. It drops
 * missing observations from the raw array, computes descriptive statistics, runs normality tests
 * on the raw and log-transformed values, fits a gamma distribution with goodness-of-fit tests, and
 * derives gamma-based upper limits. Every statistic is computed first, in local variables, before
 * anything is written; the results then go to the IOutputFormatter as a fixed sequence of
 * sections. The only early exit comes after the general statistics, when validate.Failed_No_NDs
 * reports a failure. Gamma sections depend on whether the shape estimate could be computed, and
 * the background table's layout depends on where ConfCoef falls relative to 0.90, 0.95 and 0.99.
 */
using System;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Writes its section straight to outF and returns nothing. fp_Flag is passed unchanged to
        /// every ProLib.SForm.get_String call, so each printed value is formatted through it.
        /// next_k adds rows of prediction limits for the next k observations only when it is above
        /// 1, and nboot is passed to the bootstrap limit calls.
        /// </summary>
        private void BTVS_NoNDs_Gamma_Body(IOutputFormatter outF, bool fp_Flag, int next_k, int nboot, string columnName, double ConfCoef, double Coverage, double[] Raw_DataArray)
        {
            int no_Observations_Count;
            double[] OData;
            double min;
            double maximum_X1;
            double maximum_X2;
            double median;
            double SD;
            int size;
            double[] OrderedData;
            int count_Distinct;
            // Column-width layouts: pair_And_Title_Widths goes with PrintSplitTwoColumnTitle (label, value, title)
            // and two_Pair_Widths with PrintSplitTwoBothColumns (two label/value pairs). Each array has to
            // keep the shape its print call expects.
            int[] pair_And_Title_Widths = { 5, 1, 6 };
            int[] two_Pair_Widths = { 5, 1, 5, 1 };
            // The value calc_Number_Observations returns for the raw array is passed to
            // get_No_Observation_Count and get_Data_Fix_Data_Array. The first gives the figure
            // printed as Number of Missing Observations; the second gives the array that every
            // later statistic uses.
            int no_Detect_Count = ProLib.PStat.calc_Number_Observations(Raw_DataArray);
            no_Observations_Count = ProLib.PStat.get_No_Observation_Count(no_Detect_Count, Raw_DataArray);
            OData = ProLib.PStat.get_Data_Fix_Data_Array(no_Detect_Count, Raw_DataArray);
            // size is recounted from OData rather than taken from the raw array, so all later
            // calls receive the count of the retained values, not of the raw input.
            size = ProLib.PStat.calc_Number_Observations(OData);
            // Two views of the data are kept. OrderedData is sorted and serves the minimum,
            // maximum, quartiles and the order-statistic limits. OData, in its own order, feeds
            // the moments, the goodness-of-fit tests and the gamma fits.
            OrderedData = ProLib.Transform.get_Ordered_Array(size, OData);
            size = ProLib.PStat.calc_Number_Observations(OData);
            count_Distinct = ProLib.Calc.Distinct_Count(size, OData);
            // These NaN defaults remain when OrderedData is null, so the Minimum, Maximum and
            // Second Largest rows still print, showing whatever get_String produces for NaN.
            min = double.NaN;
            maximum_X1 = double.NaN;
            maximum_X2 = double.NaN;
            if (OrderedData != null)
            {
                min = OrderedData[0];
                maximum_X1 = OrderedData[size - 1];
                // The second largest value needs at least two observations, so with size 1 it
                // stays NaN. With sorted data {2, 5, 9} the three fields become 2, 9 and 5.
                maximum_X2 = size > 1 ? OrderedData[size - 2] : double.NaN;
            }
            double mean = ProLib.GStat.calc_Mean(size, OData);
            _ = ProLib.GStat.calc_Geometric_Mean(size, OData);
            median = ProLib.GStat.calc_Median(size, OData);
            // The printed SD comes from calc_Standard_Deviation applied to calc_Variance(size,
            // mean, OData); CV is then derived from mean and this SD.
            SD = ProLib.GStat.calc_Standard_Deviation(ProLib.GStat.calc_Variance(size, mean, OData));
            double CV = ProLib.GStat.calc_Coefficient_of_Variation(mean, SD);
            double Q25 = ProLib.Calc.Quartile(size, 0.25, OrderedData);
            double Q75 = ProLib.Calc.Quartile(size, 0.75, OrderedData);
            double skewness = double.NaN;
            // Skewness is computed only when get_Skewness_NA_Flag, given size and SD, does not
            // mark it unavailable; otherwise the Skewness row shows NaN.
            if (!ProLib.Test.get_Skewness_NA_Flag(size, SD))
            {
                skewness = ProLib.GStat.calc_Skewness(size, mean, SD, OData);
            }
            // Label text for the confidence and coverage percentages. Both go through the same
            // formatter and prefix the row titles in the background statistics table.
            string ConfCoefIntString = ProLib.SForm.get_Confidence_Coefficient_String(ConfCoef);
            string CoverageIntString = ProLib.SForm.get_Confidence_Coefficient_String(Coverage);
            // d2max is printed beside the tolerance factor as the value for the USL; it is the
            // square root of what calc_One_Sided_D2Max returns for this size and ConfCoef.
            double d2max = Math.Sqrt(ProLib.UBS.calc_One_Sided_D2Max(size, ConfCoef));
            double tolerance_K = ProLib.Tol.calc_Tolerance_K_Factor(size, Coverage, ConfCoef);
            bool SW_N_FAIL = false;
            double SW_A = double.NaN;
            double SW_Critical = double.NaN;
            double SW_pValue = double.NaN;
            // Shapiro-Wilk is applied in one of two ways, by sample size. Up to 50 values the
            // statistic is compared with the 0.99 critical value, and SW_N_FAIL is true when the
            // statistic is larger. From 51 to 2000 values the p-value is derived, and SW_N_FAIL is
            // true when it is at least 0.01. Above 2000 neither branch runs, so SW_A stays NaN and
            // SW_N_FAIL stays false. For example, size 30 takes the first branch and size 400 the
            // second.
            if (size <= 50)
            {
                SW_A = ProLib.GOF.calc_Shapiro_Wilk_Test(size, OData);
                SW_Critical = ProLib.GOF.calc_Shapiro_Wilk_Critical(size, 0.99);
                SW_N_FAIL = SW_A > SW_Critical;
            }
            else if (size < 2001)
            {
                ProLib.GOF.Derive_Shapiro_Wilk(size, OData, out SW_A, out SW_pValue);
                SW_N_FAIL = SW_pValue >= 0.01;
            }
            // The Lilliefors statistic is computed with no size cutoff, and LF_N_FAIL is true when
            // it falls below the 0.99 critical value. SW_LF_N_Test_Both_Fail then requires both
            // flags to be true.
            double sw_Lilliefors = ProLib.GOF.calc_Lilliefors_Test(size, OData);
            double LF_Critical = ProLib.GOF.calc_Lilliefors_Critical(size, 0.99);
            bool LF_N_FAIL = sw_Lilliefors < LF_Critical;
            bool SW_LF_N_Test_Both_Fail = SW_N_FAIL && LF_N_FAIL;
            _ = SW_N_FAIL || LF_N_FAIL;
            double UTL_Percentile_Normal = double.NaN;
            _ = ProLib.UBS.calc_Normal_UTL(size, mean, SD, Coverage, ConfCoef, out UTL_Percentile_Normal);
            _ = ProLib.UBS.calc_Normal_UPL(size, mean, SD, ConfCoef);
            _ = ProLib.UBS.calc_Normal_USL(size, mean, SD, ConfCoef);
            _ = Math.Sqrt(ProLib.UBS.calc_One_Sided_D2Max(size, ConfCoef));
            _ = ProLib.UBS.calc_Normal_UPL_Next_K_Observations(size, next_k, mean, SD, ConfCoef);
            _ = ProLib.UBS.calc_Normal_UP_Mean_Next_K_Observations(size, next_k, mean, SD, ConfCoef);
            _ = ProLib.UBS.calc_Normal_Percentile(size, mean, SD, ConfCoef);
            _ = ProLib.UBS.calc_Normal_Percentile(size, mean, SD, 0.9);
            _ = ProLib.UBS.calc_Normal_Percentile(size, mean, SD, 0.95);
            _ = ProLib.UBS.calc_Normal_Percentile(size, mean, SD, 0.99);
            bool gamma_Computed = false;
            double k_Hat = double.NaN;
            double k_Star = double.NaN;
            double theta_Hat = double.NaN;
            double theta_Star = double.NaN;
            double NU_Hat = double.NaN;
            double NU_Star = double.NaN;
            double P_chi_Square = double.NaN;
            double MLE_Mean = double.NaN;
            double MLE_SD = double.NaN;
            double AD_Value = double.NaN;
            double KS_Value = double.NaN;
            double AD_Critical = double.NaN;
            double KS_Critical = double.NaN;
            double gamma_UPL = double.NaN;
            double gamma_90Per = double.NaN;
            double gamma_95Per = double.NaN;
            double gamma_99Per = double.NaN;
            double gamma_WH_UPL = double.NaN;
            double gamma_HW_UPL = double.NaN;
            double gamma_WH_UTL = double.NaN;
            double gamma_HW_UTL = double.NaN;
            double gamma_HW_USL = double.NaN;
            double gamma_WH_USL = double.NaN;
            double gamma_WH_Pred = double.NaN;
            double gamma_HW_Pred = double.NaN;
            // The assignment inside the condition stores the result of can_Calc_K_Hat in
            // gamma_Computed. That flag later chooses between printing the gamma sections and
            // printing the not-available messages. When it is false, every gamma estimate, test
            // value and limit above keeps its NaN default.
            if (gamma_Computed = ProLib.Test.can_Calc_K_Hat(size, OData))
            {
                // k star is derived from size and k hat, and each theta from the sample mean and
                // its own k, so the hat pair and the star pair stay matched.
                k_Hat = ProLib.GAM.calc_K_Hat(size, OData);
                k_Star = ProLib.GAM.calc_K_Star(size, k_Hat);
                theta_Hat = ProLib.GAM.calc_Theta_Hat(mean, k_Hat);
                theta_Star = ProLib.GAM.calc_Theta_Star(mean, k_Star);
                // The fitted mean and SD come from the star pair: the mean is k star times theta
                // star, and the SD works out to theta star times the square root of k star. With k
                // star 2 and theta star 3, the mean is 6 and the SD is sqrt(6 * 3), about 4.243.
                MLE_Mean = k_Star * theta_Star;
                MLE_SD = Math.Sqrt(MLE_Mean * theta_Star);
                NU_Hat = ProLib.GAM.calc_NU_Hat(size, k_Hat);
                NU_Star = ProLib.GAM.calc_NU_Star(size, k_Star);
                // The second argument is twice k star, so a k star of 2 passes 4.
                P_chi_Square = ProLib.GAM.calc_P_Chi_Square(ConfCoef, 2 * k_Star);
                AD_Value = ProLib.GOF.calc_Anderson_Darling_A_Square_Value(size, OData);
                // Both critical values are taken at 0.95 and depend on k hat, matching the "5% ...
                // Critical Value" labels in the GOF block. The test statistics themselves are
                // computed from OData alone.
                AD_Critical = ProLib.GOF.calc_Anderson_Darling_Critical_Value(size, 0.95, k_Hat);
                KS_Value = ProLib.GOF.calc_Kolmogorov_Smirnov_D_Value(size, OData);
                KS_Critical = ProLib.GOF.calc_Kolmogorov_Smirnov_Critical_Value(size, 0.95, k_Hat);
                // gamma_UPL is the gamma percentile at ConfCoef itself and is printed as the
                // ConfCoef% Percentile row. It sits next to the fixed 90, 95 and 99 percent
                // percentiles, which come from the same k star and theta star.
                gamma_UPL = ProLib.UBS.calc_Gamma_Percentile(k_Star, theta_Star, ConfCoef);
                gamma_90Per = ProLib.UBS.calc_Gamma_Percentile(k_Star, theta_Star, 0.9);
                gamma_95Per = ProLib.UBS.calc_Gamma_Percentile(k_Star, theta_Star, 0.95);
                gamma_99Per = ProLib.UBS.calc_Gamma_Percentile(k_Star, theta_Star, 0.99);
                // Each limit is computed twice, once with the Wilson-Hilferty and once with the
                // Hawkins-Wixley approximation, both from size, ConfCoef and OData. The table
                // prints them side by side or in consecutive rows labelled WH and HW.
                gamma_WH_UPL = ProLib.GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UPL(size, ConfCoef, OData);
                gamma_HW_UPL = ProLib.GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_UPL(size, ConfCoef, OData);
                gamma_WH_UTL = ProLib.GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(size, ConfCoef, Coverage, OData);
                gamma_HW_UTL = ProLib.GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_UTL(size, ConfCoef, Coverage, OData);
                gamma_WH_Pred = ProLib.GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_Next_K_Prediction_Limits(size, next_k, ConfCoef, OData);
                gamma_HW_Pred = ProLib.GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_Next_K_Prediction_Limits(size, next_k, ConfCoef, OData);
                gamma_HW_USL = ProLib.GAM.calc_Hawkins_Wixley_Gamma_USL(size, ConfCoef, OData);
                gamma_WH_USL = ProLib.GAM.calc_Wilson_Hilferty_Gamma_USL(size, ConfCoef, OData);
            }
            // These four flags are evaluated whether or not gamma_Computed is true, but the
            // statements built from them are printed only inside the gamma_Computed GOF branch.
            bool Gamma_N_Pass = ProLib.Test.is_Gamma_Distribution(size, OData);
            bool Gamma_Appr_N_Pass = ProLib.Test.is_Approximate_Gamma_Distribution(size, OData);
            bool AD_N_Pass = ProLib.Test.is_AD_Gamma_Distribution(AD_Value, AD_Critical);
            bool KS_N_Pass = ProLib.Test.is_KS_Gamma_Distribution(KS_Value, KS_Critical);
            // Each statement starts as the rejection text and is replaced only by a passing test.
            // For the combined statement the exact gamma pass takes precedence: the approximate
            // text is used only when is_Gamma_Distribution is false and
            // is_Approximate_Gamma_Distribution is true.
            string fit_Statement_Gamma = "Data Not Gamma Distributed at 5% Significance Level";
            string fit_Statement_AD_Gamma = "Data Not Gamma Distributed at 5% Significance Level";
            string fit_Statement_KS_Gamma = "Data Not Gamma Distributed at 5% Significance Level";
            if (Gamma_N_Pass)
            {
                fit_Statement_Gamma = "Detected data appear Gamma Distributed at 5% Significance Level";
            }
            else if (Gamma_Appr_N_Pass)
            {
                fit_Statement_Gamma = "Detected data follow Appr. Gamma Distribution at 5% Significance Level";
            }
            if (AD_N_Pass)
            {
                fit_Statement_AD_Gamma = "Detected data appear Gamma Distributed at 5% Significance Level";
            }
            if (KS_N_Pass)
            {
                fit_Statement_KS_Gamma = "Detected data appear Gamma Distributed at 5% Significance Level";
            }
            bool log_TransformFlag;
            double logSD = double.NaN;
            double logMean = double.NaN;
            double logSDs = double.NaN;
            // As with gamma_Computed, the assignment in the condition stores whether the data can
            // be log transformed. When it cannot, logMean and logSD keep NaN and the Mean of
            // logged Data row is skipped later.
            if (log_TransformFlag = ProLib.Test.is_Log_Transformable(size, OData))
            {
                double[] OLogData = ProLib.Transform.get_Log_Transformed_Array(size, OData);
                double[] logOrder = ProLib.Transform.get_Ordered_Array(size, OLogData);
                logMean = ProLib.GStat.calc_Mean(size, OLogData);
                // Two spreads of the logged data are kept. logSD, from calc_Standard_Deviation
                // with the mean and the data, is the one printed and passed to calc_Log_USL.
                // logSDs, from calc_Standard_Deviation applied to calc_Variance, feeds the other
                // log-based limits and percentiles.
                logSD = ProLib.GStat.calc_Standard_Deviation(size, logMean, OLogData);
                _ = logOrder[size - 1];
                _ = logOrder[0];
                // The guard keeps the size - 2 index from going below zero when only one value is
                // present.
                if (size > 1)
                {
                    _ = logOrder[size - 2];
                }
                _ = ProLib.GStat.calc_Median(size, OLogData);
                logSDs = ProLib.GStat.calc_Standard_Deviation(ProLib.GStat.calc_Variance(size, logMean, OLogData));
                _ = ProLib.Calc.Quartile(size, 0.25, logOrder);
                _ = ProLib.Calc.Quartile(size, 0.75, logOrder);
                _ = ProLib.UBS.calc_Log_UPL_Next_K_Observations(size, next_k, logMean, logSDs, ConfCoef);
                _ = ProLib.UBS.calc_Log_UP_Mean_Next_K_Observations(size, next_k, logMean, logSDs, ConfCoef);
                _ = ProLib.UBS.calc_Log_Percentile(size, logMean, logSDs, ConfCoef);
                _ = ProLib.UBS.calc_Log_Percentile(size, logMean, logSDs, 0.9);
                _ = ProLib.UBS.calc_Log_Percentile(size, logMean, logSDs, 0.95);
                _ = ProLib.UBS.calc_Log_Percentile(size, logMean, logSDs, 0.99);
                _ = ProLib.UBS.calc_Log_UPL(size, logMean, logSDs, ConfCoef);
                _ = ProLib.UBS.calc_Log_UTL(size, logMean, logSDs, Coverage, ConfCoef);
                _ = ProLib.UBS.calc_Log_USL(size, logMean, logSD, ConfCoef);
            }
            bool SW_N_FAIL_LOG = false;
            bool LF_N_FAIL_LOG = false;
            bool SW_LF_N_Test_Both_Fail_LOG = false;
            bool SW_LF_Test_AnyOne_Fail_LOG = false;
            double OLog_SW_A = double.NaN;
            double OLog_SW_Critical = double.NaN;
            double OLog_SW_pValue = double.NaN;
            double OLog_LF_Cirtical = double.NaN;
            // The log-scale normality tests mirror the raw-scale ones but at the 0.90 level: the
            // 0.90 critical value for 50 or fewer values, and a p-value threshold of 0.1 for 51 to
            // 2000 values. Above 2000 only the Lilliefors test sets a flag. The logged array is
            // rebuilt here from OData because the earlier one was local to its block.
            if (log_TransformFlag)
            {
                double[] OLogData = ProLib.Transform.get_Log_Transformed_Array(size, OData);
                if (size <= 50)
                {
                    OLog_SW_A = ProLib.GOF.calc_Shapiro_Wilk_Test(size, OLogData);
                    OLog_SW_Critical = ProLib.GOF.calc_Shapiro_Wilk_Critical(size, 0.90);
                    SW_N_FAIL_LOG = OLog_SW_A > OLog_SW_Critical;
                }
                else if (size < 2001)
                {
                    ProLib.GOF.Derive_Shapiro_Wilk(size, OLogData, out OLog_SW_A, out OLog_SW_pValue);
                    SW_N_FAIL_LOG = OLog_SW_pValue >= 0.1;
                }
                double sw_Lilliefors_LOG = ProLib.GOF.calc_Lilliefors_Test(size, OLogData);
                OLog_LF_Cirtical = ProLib.GOF.calc_Lilliefors_Critical(size, 0.9);
                LF_N_FAIL_LOG = sw_Lilliefors_LOG < OLog_LF_Cirtical;
                SW_LF_N_Test_Both_Fail_LOG = SW_N_FAIL_LOG && LF_N_FAIL_LOG;
                SW_LF_Test_AnyOne_Fail_LOG = SW_N_FAIL_LOG || LF_N_FAIL_LOG;
            }
            _ = ProLib.UBS.calc_UTL_Achieve(size, Coverage, ConfCoef);
            int m1 = 0;
            // calc_UTL_Order gives a one-based rank in the sorted data, and sub holds its
            // zero-based index, taken before any clamping. A rank below 1 forces m1 to 1. A rank
            // past the end of OrderedData is clamped to the last position, while sub keeps the
            // unclamped index. Otherwise m1 counts the values from that rank to the largest: size
            // 20 and rank 19 give m1 = 20 - 18 = 2.
            int order = ProLib.UBS.calc_UTL_Order(size, Coverage, ConfCoef);
            int sub = order - 1;
            if (order < 1)
            {
                m1 = 1;
            }
            else if (order > OrderedData.Length)
            {
                order = OrderedData.Length;
                _ = OrderedData[order - 1];
            }
            else
            {
                _ = OrderedData[order - 1];
                if (size > 2000)
                {
                    // For more than 2000 values, the index and m1 come from the large-sample
                    // routines instead of the rank returned above, so sub is overwritten here.
                    sub = ProLib.UTL.calc_Large_Sample_r(size, Coverage, ConfCoef);
                    m1 = ProLib.UTL.calc_Sample_M(size, sub);
                }
                else
                {
                    m1 = size - (order - 1);
                }
            }
            // m1 is never passed on as zero. Any path that leaves it at 0, such as the
            // clamped-rank branch, gets 1.
            if (m1 == 0)
            {
                m1 = 1;
            }
            _ = ProLib.UTL.calc_Minimum_UTL_Sample(size, m1, Coverage, ConfCoef);
            double UTL_Ach_Coef = double.NaN;
            // The achieved confidence coefficient is computed only for a non-negative index. With
            // a rank below 1, sub is negative and UTL_Ach_Coef stays NaN.
            if (sub >= 0)
            {
                _ = ProLib.UTL.Achieved_Nonparametric_UTL_Confidence_Coefficient(size, sub, Coverage, out UTL_Ach_Coef);
            }
            _ = ProLib.UTL.calc_Minimum_UTL_Sample_Size_2nd_Largest_Value(size, Coverage, ConfCoef);
            _ = ProLib.UTL.calc_Minimum_UTL_Sample_Size_Largest_Value(size, Coverage, ConfCoef);
            _ = ProLib.UBS.calc_BCA_Bootstrap_UTL(size, nboot, ConfCoef, Coverage, OrderedData);
            _ = ProLib.UBS.calc_Percentile_Bootstrap_UTL(size, nboot, ConfCoef, Coverage, OrderedData);
            _ = ProLib.UBS.calc_Nonparametric_UPL(size, ConfCoef, OrderedData);
            _ = ProLib.UBS.calc_Nonparametric_USL(size, OrderedData);
            _ = ProLib.UBS.calc_Bootstrap_T_UPL(size, nboot, ConfCoef, OData);
            _ = ProLib.UBS.calc_Chebyshev_UPL(size, ConfCoef, OData);
            _ = ProLib.UBS.calc_Chebyshev_UPL(size, 0.9, OData);
            _ = ProLib.UBS.calc_Chebyshev_UPL(size, 0.95, OData);
            _ = ProLib.UBS.calc_Nonparametric_Percentile(size, ConfCoef, OrderedData);
            _ = ProLib.UBS.calc_Nonparametric_Percentile(size, 0.9, OrderedData);
            _ = ProLib.UBS.calc_Nonparametric_Percentile(size, 0.95, OrderedData);
            _ = ProLib.UBS.calc_Nonparametric_Percentile(size, 0.99, OrderedData);
            // Output starts here, after every statistic has been computed. It writes the column
            // name in bold, a blank line and the General Statistics heading, then rows of two
            // label/value pairs.
            outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Black, 'l', columnName);
            outF.PrintBlankLine(12);
            outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Black, 'l', "General Statistics");
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Total Number of Observations", ProLib.SForm.get_String(fp_Flag, size), "Number of Distinct Observations", ProLib.SForm.get_String(fp_Flag, count_Distinct));
            // The missing-observation row appears only when some values were dropped. Its left
            // pair is empty, so the count sits in the right-hand column.
            if (no_Observations_Count > 0)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "", "", "Number of Missing Observations", ProLib.SForm.get_String(fp_Flag, no_Observations_Count));
            }
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Minimum", ProLib.SForm.get_String(fp_Flag, min), "First Quartile", ProLib.SForm.get_String(fp_Flag, Q25));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Second Largest", ProLib.SForm.get_String(fp_Flag, maximum_X2), "Median", ProLib.SForm.get_String(fp_Flag, median));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Maximum", ProLib.SForm.get_String(fp_Flag, maximum_X1), "Third Quartile", ProLib.SForm.get_String(fp_Flag, Q75));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean", ProLib.SForm.get_String(fp_Flag, mean), "SD", ProLib.SForm.get_String(fp_Flag, SD));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Coefficient of Variation", ProLib.SForm.get_String(fp_Flag, CV), "Skewness", ProLib.SForm.get_String(fp_Flag, skewness));
            // The validation call is given size, OData, the column name and outF. When it reports
            // failure, the method returns right after the general statistics, so no log, BTV,
            // gamma or USL-note output follows.
            if (validate.Failed_No_NDs(size, OData, columnName, outF))
            {
                return;
            }
            if (log_TransformFlag)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean of logged Data", ProLib.SForm.get_String(fp_Flag, logMean), "SD of logged Data", ProLib.SForm.get_String(fp_Flag, logSD));
            }
            outF.PrintBlankLine(12);
            // Fewer than 10 values adds a blank line and a two-line small-sample warning before
            // the critical values.
            if (size < 10)
            {
                outF.PrintBlankLine(12);
                outF.PrintWarningLine("Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
                outF.PrintWarningLine("refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance. ");
            }
            outF.PrintTitleLine(12, "Critical Values for Background Threshold Values (BTVs)");
            // The K_Factor test only chooses the label, "Approximate Tolerance Factor K" or
            // "Tolerance Factor K"; the same tolerance_K and d2max values are printed either way.
            if (ProLib.Test.K_Factor(size, ConfCoef, Coverage))
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Approximate Tolerance Factor K (for UTL)", ProLib.SForm.get_String(fp_Flag, tolerance_K), "d2max (for USL)", ProLib.SForm.get_String(fp_Flag, d2max));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Tolerance Factor K (For UTL)", ProLib.SForm.get_String(fp_Flag, tolerance_K), "d2max (for USL)", ProLib.SForm.get_String(fp_Flag, d2max));
            }
            // A gamma fit leads to one of three outcomes. Fewer than 3 values prints a
            // not-enough-data message. A NaN A-D statistic or critical value prints that the test
            // cannot be performed. Otherwise the A-D and K-S rows are printed, each with its own
            // conclusion, followed by the combined statement.
            if (gamma_Computed)
            {
                if (size < 3)
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Black, 'c', "Gamma GOF Test");
                    outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Red, 'c', "Not Enough Data to Perform GOF Test");
                }
                else if (double.IsNaN(AD_Value) || double.IsNaN(AD_Critical))
                {
                    outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Red, 'c', "Cannot Perform GOF Test");
                }
                else
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Black, 'c', "Gamma GOF Test");
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "A-D Test Statistic", ProLib.SForm.get_String(fp_Flag, AD_Value), "Anderson-Darling Gamma GOF Test");
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "5% A-D Critical Value", ProLib.SForm.get_String(fp_Flag, AD_Critical), System.Drawing.FontStyle.Regular, fit_Statement_AD_Gamma);
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "K-S Test Statistic", ProLib.SForm.get_String(fp_Flag, KS_Value), "Kolmogorov-Smirnov Gamma GOF Test");
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "5% K-S Critical Value", ProLib.SForm.get_String(fp_Flag, KS_Critical), System.Drawing.FontStyle.Regular, fit_Statement_KS_Gamma);
                    // The combined statement is blue when either the exact or the approximate
                    // gamma test passed and red otherwise. The small-sample warning is added only
                    // in the passing case.
                    if (Gamma_N_Pass || Gamma_Appr_N_Pass)
                    {
                        outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Blue, 'c', fit_Statement_Gamma);
                        if (size < 10)
                        {
                            outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                        }
                    }
                    else
                    {
                        outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Red, 'c', fit_Statement_Gamma);
                    }
                }
            }
            // The gamma estimates are printed as hat/star pairs on four rows. Without a fit, the
            // heading is followed by a red not-available line instead.
            if (gamma_Computed)
            {
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Black, 'c', "Gamma Statistics");
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "k hat (MLE)", ProLib.SForm.get_String(fp_Flag, k_Hat), "k star (bias corrected MLE)", ProLib.SForm.get_String(fp_Flag, k_Star));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Theta hat (MLE)", ProLib.SForm.get_String(fp_Flag, theta_Hat), "Theta star (bias corrected MLE)", ProLib.SForm.get_String(fp_Flag, theta_Star));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "nu hat (MLE)", ProLib.SForm.get_String(fp_Flag, NU_Hat), "nu star (bias corrected)", ProLib.SForm.get_String(fp_Flag, NU_Star));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "MLE Mean (bias corrected)", ProLib.SForm.get_String(fp_Flag, MLE_Mean), "MLE Sd (bias corrected)", ProLib.SForm.get_String(fp_Flag, MLE_SD));
            }
            else
            {
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Black, 'c', "Gamma Statistics");
                outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Red, 'c', "Gamma Statistics Not Available");
            }
            // This branch explains a missing fit. Only a negative minimum selects the first
            // message. A NaN minimum, left by a null OrderedData, compares false and takes the
            // generic message.
            if (!gamma_Computed)
            {
                if (min < 0.0)
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Red, 'c', "Dataset Contains Values <= 0 - Cannot Compute Gamma Statistics");
                }
                else
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Red, 'c', "Cannot Compute Gamma Statistics!");
                }
            }
            else
            {
                // The background table keeps the WH and HW limits in the left column and the
                // percentiles in the right. ConfCoef selects one of five layouts, each placing the
                // ConfCoef% percentile in ascending order among the fixed 90, 95 and 99 percent
                // ones. The bands are open intervals, so exactly 0.90, 0.95 or 0.99 falls to the
                // last branch, as does a NaN ConfCoef, since every comparison with it is false.
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Black, 'c', "Background Statistics Assuming Gamma Distribution");
                // Below 0.90 the ConfCoef% percentile heads the right column. With ConfCoef 0.85
                // and next_k above 1, the order is 85, 90, 95 and 99 percent.
                if (ConfCoef < 0.90)
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% Wilson Hilferty (WH) Approx. Gamma UPL", ProLib.SForm.get_String(fp_Flag, gamma_WH_UPL), ConfCoefIntString + "% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_UPL));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% Hawkins Wixley (HW) Approx. Gamma UPL", ProLib.SForm.get_String(fp_Flag, gamma_HW_UPL), "90% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_90Per));
                    // With next_k above 1, two rows of next-k prediction limits are added and the
                    // UTL pair moves to a row of its own. Otherwise the UTL rows take the places
                    // of the prediction rows, beside the remaining percentiles.
                    if (next_k > 1)
                    {
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, gamma_WH_Pred), "95% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_95Per));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% HW UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, gamma_HW_Pred), "99% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_99Per));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_WH_UTL), ConfCoefIntString + "% HW Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_HW_UTL));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH USL", ProLib.SForm.get_String(fp_Flag, gamma_WH_USL), ConfCoefIntString + "% HW USL", ProLib.SForm.get_String(fp_Flag, gamma_HW_USL));
                    }
                    else
                    {
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_WH_UTL), "95% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_95Per));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% HW Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_HW_UTL), "99% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_99Per));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH USL", ProLib.SForm.get_String(fp_Flag, gamma_WH_USL), ConfCoefIntString + "% HW USL", ProLib.SForm.get_String(fp_Flag, gamma_HW_USL));
                    }
                }
                else if (ConfCoef > 0.90 && ConfCoef < 0.95)
                {
                    // Between 0.90 and 0.95 the ConfCoef% percentile comes second, so the right
                    // column reads 90 percent, the ConfCoef percentile, then 95 and 99 percent.
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% Wilson Hilferty (WH) Approx. Gamma UPL", ProLib.SForm.get_String(fp_Flag, gamma_WH_UPL), "90% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_90Per));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% Hawkins Wixley (HW) Approx. Gamma UPL", ProLib.SForm.get_String(fp_Flag, gamma_HW_UPL), ConfCoefIntString + "% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_UPL));
                    if (next_k > 1)
                    {
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, gamma_WH_Pred), "95% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_95Per));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% HW UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, gamma_HW_Pred), "99% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_99Per));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_WH_UTL), ConfCoefIntString + "% HW Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_HW_UTL));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH USL", ProLib.SForm.get_String(fp_Flag, gamma_WH_USL), ConfCoefIntString + "% HW USL", ProLib.SForm.get_String(fp_Flag, gamma_HW_USL));
                    }
                    else
                    {
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_WH_UTL), "95% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_95Per));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% HW Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_HW_UTL), "99% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_99Per));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH USL", ProLib.SForm.get_String(fp_Flag, gamma_WH_USL), ConfCoefIntString + "% HW USL", ProLib.SForm.get_String(fp_Flag, gamma_HW_USL));
                    }
                }
                else if (ConfCoef > 0.95 && ConfCoef < 0.99)
                {
                    // Between 0.95 and 0.99 the ConfCoef% percentile goes third, after 90 and 95
                    // percent. When next_k is 1 or less, it pairs with the WH UTL row.
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% Wilson Hilferty (WH) Approx. Gamma UPL", ProLib.SForm.get_String(fp_Flag, gamma_WH_UPL), "90% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_90Per));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% Hawkins Wixley (HW) Approx. Gamma UPL", ProLib.SForm.get_String(fp_Flag, gamma_HW_UPL), "95% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_95Per));
                    if (next_k > 1)
                    {
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, gamma_WH_Pred), ConfCoefIntString + "% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_UPL));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% HW UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, gamma_HW_Pred), "99% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_99Per));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_WH_UTL), ConfCoefIntString + "% HW Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_HW_UTL));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH USL", ProLib.SForm.get_String(fp_Flag, gamma_WH_USL), ConfCoefIntString + "% HW USL", ProLib.SForm.get_String(fp_Flag, gamma_HW_USL));
                    }
                    else
                    {
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_WH_UTL), ConfCoefIntString + "% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_UPL));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% HW Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_HW_UTL), "99% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_99Per));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH USL", ProLib.SForm.get_String(fp_Flag, gamma_WH_USL), ConfCoefIntString + "% HW USL", ProLib.SForm.get_String(fp_Flag, gamma_HW_USL));
                    }
                }
                else if (ConfCoef > 0.99)
                {
                    // Above 0.99 the ConfCoef% percentile comes last, after 99 percent. It pairs
                    // with the HW prediction limit or, without next-k rows, with the HW UTL.
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% Wilson Hilferty (WH) Approx. Gamma UPL", ProLib.SForm.get_String(fp_Flag, gamma_WH_UPL), "90% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_90Per));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% Hawkins Wixley (HW) Approx. Gamma UPL", ProLib.SForm.get_String(fp_Flag, gamma_HW_UPL), "95% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_95Per));
                    if (next_k > 1)
                    {
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, gamma_WH_Pred), "99% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_99Per));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% HW UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, gamma_HW_Pred), ConfCoefIntString + "% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_UPL));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_WH_UTL), ConfCoefIntString + "% HW Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_HW_UTL));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH USL", ProLib.SForm.get_String(fp_Flag, gamma_WH_USL), ConfCoefIntString + "% HW USL", ProLib.SForm.get_String(fp_Flag, gamma_HW_USL));
                    }
                    else
                    {
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_WH_UTL), "99% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_99Per));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% HW Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_HW_UTL), ConfCoefIntString + "% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_UPL));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH USL", ProLib.SForm.get_String(fp_Flag, gamma_WH_USL), ConfCoefIntString + "% HW USL", ProLib.SForm.get_String(fp_Flag, gamma_HW_USL));
                    }
                }
                else
                {
                    // Here ConfCoef equals a fixed level or is NaN, so no separate ConfCoef%
                    // percentile row is printed; the right column holds only 90, 95 and 99
                    // percent.
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% Wilson Hilferty (WH) Approx. Gamma UPL", ProLib.SForm.get_String(fp_Flag, gamma_WH_UPL), "90% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_90Per));
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% Hawkins Wixley (HW) Approx. Gamma UPL", ProLib.SForm.get_String(fp_Flag, gamma_HW_UPL), "95% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_95Per));
                    if (next_k > 1)
                    {
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, gamma_WH_Pred), "99% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_99Per));
                        // With one percentile fewer than rows, this row uses the label/value/title
                        // layout with an empty title, so the right column stays blank.
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, ConfCoefIntString + "% HW UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, gamma_HW_Pred), "");
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_WH_UTL), ConfCoefIntString + "% HW Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_HW_UTL));
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH USL", ProLib.SForm.get_String(fp_Flag, gamma_WH_USL), ConfCoefIntString + "% HW USL", ProLib.SForm.get_String(fp_Flag, gamma_HW_USL));
                    }
                    else
                    {
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_WH_UTL), "99% Percentile", ProLib.SForm.get_String(fp_Flag, gamma_99Per));
                        // Same blank right column as in the next-k layout, here beside the HW UTL.
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, ConfCoefIntString + "% HW Approx. Gamma UTL with" + CoverageIntString + "% Coverage", ProLib.SForm.get_String(fp_Flag, gamma_HW_UTL), "");
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, ConfCoefIntString + "% WH USL", ProLib.SForm.get_String(fp_Flag, gamma_WH_USL), ConfCoefIntString + "% HW USL", ProLib.SForm.get_String(fp_Flag, gamma_HW_USL));
                    }
                }
            }
            // The USL note and the closing blank line end every report that passes validation,
            // whether or not a gamma fit was possible.
            USL_Note(outF);
            outF.PrintBlankLine(12);
        }
    }
}
