/*
 * Builds the background-threshold report for one data column with no nondetects. It cleans and
 * sorts the raw values and computes descriptive statistics. It fits gamma, lognormal and normal
 * models, each with goodness-of-fit verdicts, and computes parametric and nonparametric upper
 * limits. It then prints everything through the supplied output formatter. All computation runs
 * first and fills locals that start as NaN, zero or false, so a value whose guarding test fails
 * keeps its start value. Printing runs in a fixed order: general statistics, a validation check
 * that can end the method, critical values, then the normal, gamma, lognormal and nonparametric
 * sections. The range that ConfCoef falls in, and whether next_k exceeds 1, pick each section's
 * row layout.
 */
using System;
using System.Drawing;
using ProLib;

namespace LorriRa {
    public partial class Formatter {
        /// <summary>
        /// Writes the full no-nondetect report for one column to outF and returns nothing. fp_Flag
        /// is passed unchanged to every SForm.get_String call that formats a value. next_k feeds
        /// the next-k prediction limits, and any value above 1 adds rows for them. nboot is passed
        /// only to the bootstrap UTL calls. columnName is printed as the heading and handed to the
        /// validation check. ConfCoef and Coverage drive both the limits and the row layout.
        /// Raw_DataArray is the unprocessed input; only the cleaned array derived from it reaches
        /// the statistics.
        /// </summary>
        private void BTVS_NoNDs_All_Body(IOutputFormatter outF, Boolean fp_Flag, Int32 next_k,
                                         Int32 nboot, string columnName, Double ConfCoef, Double Coverage,
                                         Double[] Raw_DataArray) {
            // No NDs, Parametric & Nonparametric calcs

            #region Parametric & Non Parametric Calcs

            Int32 n = PStat.calc_Number_Observations(Raw_DataArray);
            // The missing count is worked out from the raw count n and the raw array. It is
            // printed only when it is above zero; nothing else in the method uses it.
            Int32 nMissing = PStat.get_No_Observation_Count(n, Raw_DataArray);
            // DataArray is the working array that every later statistic reads. n1, its count, is
            // the sample size passed to nearly every call below and used in every size threshold
            // (3, 10, 50, 2001).
            Double[] DataArray = PStat.get_Data_Fix_Data_Array(n, Raw_DataArray);
            // n1 is used rather than n from here on, so a count that differs from the raw count
            // changes which GOF branch runs and which messages print.
            Int32 n1 = PStat.calc_Number_Observations(DataArray);
            // DataArray_1 is the ordered copy of the working data. The next block reads index 0 as
            // the minimum and index n1 - 1 as the maximum, so it relies on ascending order. The
            // order-statistic UTL block and the nonparametric UPL, USL, percentile and bootstrap
            // calls all take this copy. The Chebyshev and bootstrap-t calls take the unordered
            // DataArray.
            Double[] DataArray_1 = Transform.get_Ordered_Array(n1, DataArray);
            // m comes from the same call on the same array as n1. It is the figure printed as
            // "Total Number of Observations".
            Int32 m = PStat.calc_Number_Observations(DataArray);
            // The distinct count is printed beside the total count and is not used in any
            // computation.
            Int32 DistinctCount = Calc.Distinct_Count(n1, DataArray);

            // All three extremes start as NaN. They stay NaN if the ordered array comes back null,
            // and that is what the General Statistics rows then print.
            Double Minimum = Double.NaN;
            Double Maximum = Double.NaN;
            Double SecondLargest = Double.NaN;
            // Worked example: for working values {3, 1, 2}, the ordered copy is {1, 2, 3}, giving
            // Minimum 1, Maximum 3 and SecondLargest 2. For a single value, Minimum and Maximum
            // are that value and SecondLargest stays NaN.
            if (DataArray_1 != null) {
                Minimum = DataArray_1[0];
                Maximum = DataArray_1[n1 - 1];
                // A second-largest value exists only when there are at least two observations.
                // Otherwise it is left as NaN rather than reusing the maximum.
                if (n1 > 1) {
                    SecondLargest = DataArray_1[n1 - 2];
                }
                else {
                    SecondLargest = Double.NaN;
                }
            }

            // The sample mean is reused for the variance, the coefficient of variation, the
            // skewness, both gamma scale estimates and every normal-theory limit. It must
            // therefore be computed before all of them.
            Double Mean = GStat.calc_Mean(n1, DataArray);
            GStat.calc_Geometric_Mean(n1, DataArray);

            Double Median = GStat.calc_Median(n1, DataArray);
            // The variance takes the mean computed just above, and the standard deviation is then
            // derived from the variance. The order matters because each step consumes the previous
            // result.
            Double Variance = GStat.calc_Variance(n1, Mean, DataArray);
            Double SD = GStat.calc_Standard_Deviation(Variance);
            // CV combines the mean and SD and is printed in General Statistics beside the
            // skewness.
            Double CV = GStat.calc_Coefficient_of_Variation(Mean, SD);
            // Both quartiles come from the ordered copy. Q1 holds the 0.25 quartile, and Q2 holds
            // the 0.75 quartile, which is printed under the label "Third Quartile".
            Double Q1 = Calc.Quartile(n1, 0.25, DataArray_1);
            Double Q2 = Calc.Quartile(n1, 0.75, DataArray_1);
            // Skewness defaults to NaN. It is computed only when the flag test on n1 and SD
            // returns false; otherwise the NaN is what gets printed.
            Double Skewness = Double.NaN;
            if (!Test.get_Skewness_NA_Flag(n1, SD)) {
                Skewness = GStat.calc_Skewness(n1, Mean, SD, DataArray);
            }

            // BTVs
            Double Achieved_Nonparametric_UTL_CC = Double.NaN;
            // These four integers hold the bookkeeping for the order-statistic UTL. They start at
            // zero and are set in the UTL block after the parametric calculations.
            Int32 Original_UTL_order = 0;
            // r is the 1-based rank of the ordered value used as the nonparametric UTL. It is
            // printed as "Order of Statistic" after any clamping to the array length.
            Int32 r = 0;
            Int32 Achieved_Order_UTL = 0;
            Int32 Minimum_Sample_Size_UTL = 0;

            // Starts at zero rather than NaN, but the nonparametric UPL call assigns it before any
            // printing and before the validation return. The zero is therefore never shown.
            Double UPL_Nonparametric = 0;

            // USL is assigned by the nonparametric USL call on the ordered copy before printing,
            // so the NaN start value never reaches the output.
            Double USL = Double.NaN;

            // Both bootstrap UTLs are computed for every input, with nboot passed through. They
            // are printed in the nonparametric section whatever the distribution verdict.
            Double BCA_Bootstrap_UTL = Double.NaN;
            Double Percentile_Bootstrap_UTL = Double.NaN;

            // Chebyshev UPLs are held at ConfCoef and at the fixed levels 0.9 and 0.95. Which of
            // them appear, and in which row, depends on the ConfCoef range in the nonparametric
            // layout.
            Double Chebyshev_UPL = Double.NaN;
            Double Chebyshev90_UPL = Double.NaN;
            Double Chebyshev95_UPL = Double.NaN;

            // Nonparametric percentiles are held at ConfCoef and at fixed 0.90, 0.95 and 0.99. The
            // layout places them so the right column reads in ascending level order.
            Double Nonparametric_Percentile_CC = Double.NaN;
            Double Nonparametric_Percentile_90 = Double.NaN;
            Double Nonparametric_Percentile_95 = Double.NaN;
            Double Nonparametric_Percentile_99 = Double.NaN;

            // All log-based limits stay NaN unless the data pass the log-transform test. They are
            // printed only inside the matching branch, so the NaN start values do not appear in
            // the report.
            Double Log_K_Next_UPL = Double.NaN;
            Double Log_K_Mean_UPL = Double.NaN;
            Double Log_Percentile_CC = Double.NaN;
            Double Log_Percentile_90 = Double.NaN;
            Double Log_Percentile_95 = Double.NaN;
            Double Log_Percentile_99 = Double.NaN;

            // The three lognormal upper limits are filled together in the log branch. The USL uses
            // Log_SD; the UPL and UTL use Log_Variance_SD.
            Double Lognormal_UTL = Double.NaN;
            Double Lognormal_UPL = Double.NaN;
            Double Lognormal_USL = Double.NaN;

            // The normal-theory limits are computed for every input, with no guard, and are always
            // printed in the normal section.
            Double Normal_UTL = Double.NaN;
            Double Normal_UPL = Double.NaN;
            Double Normal_USL = Double.NaN;
            // Normal_k_Star is set only through the out parameter of the normal UTL call.
            Double Normal_k_Star = Double.NaN;

            // The normal next-k limits are computed even when next_k is 1 or less. They are
            // printed only when next_k exceeds 1.
            Double Normal_UPL_k = Double.NaN;
            Double Normal_UPL_Mean_k = Double.NaN;
            Double Normal_CC_P = Double.NaN;
            Double Normal_90_P = Double.NaN;
            Double Normal_95_P = Double.NaN;
            Double Normal_99_P = Double.NaN;

            // Gamma_Flag records whether the gamma estimates could be computed. It gates the gamma
            // calculations and all three gamma print sections: GOF, parameters and limits.
            Boolean Gamma_Flag = false;

            // The gamma parameter estimates stay NaN when Gamma_Flag is false. The Gamma
            // Statistics section then prints a "Not Available" message instead of them.
            Double K_Hat = Double.NaN;
            Double K_Star = Double.NaN;
            Double Theta_Hat = Double.NaN;
            Double Theta_Star = Double.NaN;
            Double V_Star = Double.NaN;
            Double SD_Star = Double.NaN;
            Double NU_Hat = Double.NaN;
            Double NU_Star = Double.NaN;

            // These four GOF values stay NaN when Gamma_Flag is false. They are still passed to
            // the AD and KS pass/fail tests below, which must handle NaN input.
            Double Gamma_A_Square = Double.NaN;
            Double Gamma_A_Square_Critical_Value = Double.NaN;
            Double Gamma_KS_D_Value = Double.NaN;
            Double Gamma_KS_Critical_Value = Double.NaN;

            // Gamma percentiles are held at ConfCoef and at 0.90, 0.95 and 0.99, all taken from
            // the bias-corrected shape and scale.
            Double Gamma_CC_P = Double.NaN;
            Double Gamma_90_P = Double.NaN;
            Double Gamma_95_P = Double.NaN;
            Double Gamma_99_P = Double.NaN;

            // The eight gamma limits come in Wilson Hilferty (WH) and Hawkins Wixley (HW) pairs,
            // covering UPL, next-k UPL, UTL and USL. The print layout always shows both members of
            // a pair together.
            Double Gamma_WH_UPL = Double.NaN;
            Double Gamma_HW_UPL = Double.NaN;
            Double Gamma_WH_Next_K_UPL = Double.NaN;
            Double Gamma_HW_Next_K_UPL = Double.NaN;
            Double Gamma_WH_UTL = Double.NaN;
            Double Gamma_HW_UTL = Double.NaN;
            Double Gamma_HW_USL = Double.NaN;
            Double Gamma_WH_USL = Double.NaN;

            // Everything in this block needs K_Hat, so the whole gamma computation is skipped when
            // the test says it cannot be computed.
            if (Test.can_Calc_K_Hat(n1, DataArray)) {
                Gamma_Flag = true;
                // K_Star is derived from K_Hat, so K_Hat must come first. Theta_Hat pairs the mean
                // with K_Hat, and Theta_Star pairs it with K_Star.
                K_Hat = GAM.calc_K_Hat(n1, DataArray);
                K_Star = GAM.calc_K_Star(n1, K_Hat);
                Theta_Hat = GAM.calc_Theta_Hat(Mean, K_Hat);
                Theta_Star = GAM.calc_Theta_Star(Mean, K_Star);
                // V_Star is shape times scale (k·θ), the gamma mean. It is printed under the label
                // "MLE Mean (bias corrected)". For example, K_Star 2 and Theta_Star 3 give V_Star
                // 6.
                V_Star = K_Star * Theta_Star;
                // SD_Star is the square root of V_Star·Theta_Star, which is θ·√k. Continuing the
                // example, sqrt(6·3) = sqrt(18) ≈ 4.243. It is printed as "MLE Sd (bias
                // corrected)".
                SD_Star = Math.Sqrt(V_Star*Theta_Star);

                // The nu values take n1 together with the matching shape estimate, uncorrected or
                // bias-corrected. They are printed side by side in Gamma Statistics.
                NU_Hat = GAM.calc_NU_Hat(n1, K_Hat);
                NU_Star = GAM.calc_NU_Star(n1, K_Star);
                GAM.calc_P_Chi_Square(ConfCoef, 2.00*K_Star);

                // The Anderson-Darling statistic and its critical value are both computed at 0.95
                // using K_Hat rather than K_Star. This matches the "5%" label in the Gamma GOF
                // output.
                Gamma_A_Square = GOF.calc_Anderson_Darling_A_Square_Value(n1, DataArray);
                Gamma_A_Square_Critical_Value =
                    GOF.calc_Anderson_Darling_Critical_Value(n1, 0.95, K_Hat);
                // The Kolmogorov-Smirnov pair is computed the same way, at 0.95 with K_Hat. The
                // pass/fail checks below compare each statistic with its own critical value.
                Gamma_KS_D_Value = GOF.calc_Kolmogorov_Smirnov_D_Value(n1, DataArray);
                Gamma_KS_Critical_Value =
                    GOF.calc_Kolmogorov_Smirnov_Critical_Value(n1, 0.95, K_Hat);

                // All four gamma percentiles use the bias-corrected K_Star and Theta_Star. Only
                // the probability changes between calls.
                Gamma_CC_P = UBS.calc_Gamma_Percentile(K_Star, Theta_Star, ConfCoef);
                Gamma_90_P = UBS.calc_Gamma_Percentile(K_Star, Theta_Star, 0.90);
                Gamma_95_P = UBS.calc_Gamma_Percentile(K_Star, Theta_Star, 0.95);
                Gamma_99_P = UBS.calc_Gamma_Percentile(K_Star, Theta_Star, 0.99);

                // The WH and HW limits are given the raw DataArray and n1 rather than the
                // estimates computed above. They do their own fitting inside the called methods.
                Gamma_WH_UPL = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UPL(n1, ConfCoef, DataArray);
                Gamma_HW_UPL = GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_UPL(n1, ConfCoef, DataArray);
                Gamma_WH_UTL = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n1, ConfCoef, Coverage, DataArray);
                Gamma_HW_UTL = GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_UTL(n1, ConfCoef, Coverage, DataArray);
                // The next-k versions receive next_k. They are printed only when next_k exceeds 1.
                Gamma_WH_Next_K_UPL = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_Next_K_Prediction_Limits(n1, next_k, ConfCoef, DataArray);
                Gamma_HW_Next_K_UPL = GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_Next_K_Prediction_Limits(n1, next_k, ConfCoef, DataArray);
                Gamma_HW_USL = GAM.calc_Hawkins_Wixley_Gamma_USL(n1, ConfCoef, DataArray);
                Gamma_WH_USL = GAM.calc_Wilson_Hilferty_Gamma_USL(n1, ConfCoef, DataArray);
            }

            // These two overall gamma tests run on every input, whatever Gamma_Flag says. Their
            // results feed both Gamma_Dist_status and the overall distribution verdict used in the
            // nonparametric section.
            Boolean Gamma_GOF_Flag = Test.is_Gamma_Distribution(n1, DataArray);
            Boolean Approximate_Gamma_Flag = Test.is_Approximate_Gamma_Distribution(n1, DataArray);
            // The per-test AD and KS verdicts are decided from the stored statistic and critical
            // value. With Gamma_Flag false, both pairs are NaN going in.
            Boolean Gamma_Distribution_AD = Test.is_AD_Gamma_Distribution(Gamma_A_Square, Gamma_A_Square_Critical_Value);
            Boolean Gamma_Distribution_KS = Test.is_KS_Gamma_Distribution(Gamma_KS_D_Value, Gamma_KS_Critical_Value);
            // All three statuses start negative and are switched only by a passing test. A failing
            // test therefore needs no else branch.
            String Gamma_Dist_status = "Data Not Gamma Distributed at 5% Significance Level";
            String Gamma_Distribution_AD_status = "Data Not Gamma Distributed at 5% Significance Level";
            String Gamma_Distribution_KS_status = "Data Not Gamma Distributed at 5% Significance Level";

            // An exact gamma fit takes precedence over an approximate one. When both flags are
            // false the negative default stays. The result is printed under the two tests in blue
            // or red.
            if (Gamma_GOF_Flag) {
                Gamma_Dist_status = "Detected data appear Gamma Distributed at 5% Significance Level";
            }
            else if (Approximate_Gamma_Flag) {
                Gamma_Dist_status = "Detected data follow Appr. Gamma Distribution at 5% Significance Level";
            }
            // The AD and KS statuses are set independently of each other and of the overall gamma
            // flags. One test can therefore read "appear Gamma" while the other does not.
            if (Gamma_Distribution_AD) {
                Gamma_Distribution_AD_status = "Detected data appear Gamma Distributed at 5% Significance Level";
            }
            if (Gamma_Distribution_KS) {
                Gamma_Distribution_KS_status = "Detected data appear Gamma Distributed at 5% Significance Level";
            }


            // Declared without a value. The compiler accepts this because the if condition below
            // always assigns it before any read.
            Boolean Log_Transformable_Data_Flag;
            // The logged-data summaries stay NaN when the data fail the log test. They are printed
            // only when the flag is true.
            Double Log_Mean = Double.NaN;
            Double Log_SD = Double.NaN;
            Double Log_Variance = Double.NaN;
            Double Log_Variance_SD = Double.NaN;


            // The test result is stored and branched on in one expression. The flag is reused
            // later to gate the log GOF section, the lognormal limits and the "Mean of logged
            // Data" row.
            if (Log_Transformable_Data_Flag = Test.is_Log_Transformable(n1, DataArray)) {
                // The log array and its ordered copy exist only inside this block. The GOF block
                // below builds its own log array again for that reason.
                Double[] Log_DataArray = Transform.get_Log_Transformed_Array(n1, DataArray);
                Double[] Log_DataArray_1 = Transform.get_Ordered_Array(n1, Log_DataArray);

                Log_Mean = GStat.calc_Mean(n1, Log_DataArray);
                // Two spreads are kept. Log_SD comes from the mean-and-data overload; it is
                // printed and feeds the lognormal USL. Log_Variance_SD comes from the variance and
                // feeds the UPLs, the UTL and the percentiles.
                Log_SD = GStat.calc_Standard_Deviation(n1, Log_Mean, Log_DataArray);
                GStat.calc_Median(n1, Log_DataArray);
                Log_Variance = GStat.calc_Variance(n1, Log_Mean, Log_DataArray);
                Log_Variance_SD = GStat.calc_Standard_Deviation(Log_Variance);
                Calc.Quartile(n1, 0.25, Log_DataArray_1);
                Calc.Quartile(n1, 0.75, Log_DataArray_1);

                // The next-k log limits take next_k and the variance-based SD. Like the normal
                // ones, they are printed only when next_k exceeds 1.
                Log_K_Next_UPL = UBS.calc_Log_UPL_Next_K_Observations(n1, next_k, Log_Mean, Log_Variance_SD, ConfCoef);
                Log_K_Mean_UPL = UBS.calc_Log_UP_Mean_Next_K_Observations(n1, next_k, Log_Mean, Log_Variance_SD, ConfCoef);
                // Log percentiles are held at ConfCoef and the three fixed levels. They appear in
                // the lognormal section in ascending level order.
                Log_Percentile_CC = UBS.calc_Log_Percentile(n1, Log_Mean, Log_Variance_SD, ConfCoef);
                Log_Percentile_90 = UBS.calc_Log_Percentile(n1, Log_Mean, Log_Variance_SD, 0.90);
                Log_Percentile_95 = UBS.calc_Log_Percentile(n1, Log_Mean, Log_Variance_SD, 0.95);
                Log_Percentile_99 = UBS.calc_Log_Percentile(n1, Log_Mean, Log_Variance_SD, 0.99);

                // Unlike the normal UTL call, the log UTL takes Coverage before ConfCoef. The
                // order must match the called method's signature.
                Lognormal_UPL = UBS.calc_Log_UPL(n1, Log_Mean, Log_Variance_SD, ConfCoef);
                Lognormal_UTL = UBS.calc_Log_UTL(n1, Log_Mean, Log_Variance_SD, Coverage, ConfCoef);
                // Only the lognormal USL uses Log_SD instead of Log_Variance_SD.
                Lognormal_USL = UBS.calc_Log_USL(n1, Log_Mean, Log_SD, ConfCoef);
            }
            // All lognormal flags stay false when the data are not log-transformable. The status
            // strings then keep their "Not Lognormal" text, and the overall verdict skips the
            // lognormal cases.
            Boolean isLogNormalFlag = false;
            Boolean isApproxLogNormalFlag = false;
            Boolean Lognormal_Flag = false;
            Boolean Approx_Lognormal_Flag = false;
            Boolean isNullDistribution = false;

            // The Shapiro-Wilk values stay NaN when no Shapiro-Wilk branch runs, as happens for n1
            // of 2001 or more.
            Double SW_Test = Double.NaN;
            Double SW_Test_Critical = Double.NaN;
            Double SW_P_Value = Double.NaN;

            Double L_Test = Double.NaN;
            Double L_Test_Critical = Double.NaN;
            // The log array is rebuilt here because the one created above belongs to the earlier
            // block's scope.
            if (Log_Transformable_Data_Flag) {
                Double[] Log_DataArray = Transform.get_Log_Transformed_Array(n1, DataArray);
                // For up to 50 observations, the statistic is compared with the critical value at
                // 0.90 (the 10% level) and passes when it is larger.
                if (n1 <= 50) {
                    SW_Test = GOF.calc_Shapiro_Wilk_Test(n1, Log_DataArray);
                    SW_Test_Critical = GOF.calc_Shapiro_Wilk_Critical(n1, 0.90);
                    isLogNormalFlag = SW_Test > SW_Test_Critical;
                }
                else if (n1 < 2001) {
                    // From 51 to 2000 observations, the test yields a statistic and a p-value
                    // through out parameters. It passes when the p-value is at least 0.100. For
                    // 2001 or more, neither branch runs, so isLogNormalFlag stays false.
                    GOF.Derive_Shapiro_Wilk(n1, Log_DataArray, out SW_Test, out SW_P_Value);
                    isLogNormalFlag = SW_P_Value >= 0.100;
                }

                // Lilliefors runs for every sample size and passes when the statistic is below the
                // 0.90 critical value. This is the opposite direction to the Shapiro-Wilk
                // comparison.
                L_Test = GOF.calc_Lilliefors_Test(n1, Log_DataArray);
                L_Test_Critical = GOF.calc_Lilliefors_Critical(n1, 0.90);
                isApproxLogNormalFlag = L_Test < L_Test_Critical;

                // The exact lognormal verdict needs both tests to pass, the approximate one needs
                // either. For example, Shapiro-Wilk passing with Lilliefors failing gives
                // Lognormal_Flag false and Approx_Lognormal_Flag true.
                Lognormal_Flag = isLogNormalFlag && isApproxLogNormalFlag;
                Approx_Lognormal_Flag = isLogNormalFlag || isApproxLogNormalFlag;
            }

            // Three separate messages are kept. Distribution_status follows Lilliefors alone,
            // SW_Distribution_test_Title follows Shapiro-Wilk alone, and Distribution_Big_Title
            // gives the combined verdict. Each starts negative.
            String Distribution_status = "Data Not Lognormal at 10% Significance Level";
            String SW_Distribution_test_Title = "Data Not Lognormal at 10% Significance Level";
            String Distribution_Big_Title = "Data Not Lognormal at 10% Significance Level";
            // The combined title checks "both pass" first, so the "Approximate" wording appears
            // only when exactly one test passes.
            if (isLogNormalFlag && isApproxLogNormalFlag) {
                Distribution_Big_Title = "Data appear Lognormal at 10% Significance Level";
            }
            else if (isLogNormalFlag || isApproxLogNormalFlag) {
                Distribution_Big_Title = "Data appear Approximate Lognormal at 10% Significance Level";
            }

            if (isLogNormalFlag) {
                SW_Distribution_test_Title = "Data appear Lognormal at 10% Significance Level";
            }
            // Despite its general name, Distribution_status reflects only the Lilliefors result.
            // It is printed on the Lilliefors critical-value row.
            if (isApproxLogNormalFlag) {
                Distribution_status = "Data appear Lognormal at 10% Significance Level";
            }

            // Normal GOF
            Boolean Normal_SW_Flag = false;
            // The normal Shapiro-Wilk values stay NaN when n1 is 2001 or more. That affects which
            // GOF rows print below.
            Double Normal_SW_Test = Double.NaN;
            Double Normal_SW_Test_Critical = Double.NaN;
            Double Normal_SW_Test_P_Value = Double.NaN;
            // The normal tests use the 1% level: a 0.99 critical value here and a p-value of at
            // least 0.01 for 51 to 2000 observations. The lognormal tests use 10%.
            if (n1 <= 50) {
                Normal_SW_Test = GOF.calc_Shapiro_Wilk_Test(n1, DataArray);
                Normal_SW_Test_Critical = GOF.calc_Shapiro_Wilk_Critical(n1, 0.99);
                Normal_SW_Flag = Normal_SW_Test > Normal_SW_Test_Critical;
            }
            else if (n1 < 2001) {
                GOF.Derive_Shapiro_Wilk(n1, DataArray, out Normal_SW_Test, out Normal_SW_Test_P_Value);
                Normal_SW_Flag = Normal_SW_Test_P_Value >= 0.01;
            }
            // Normal Lilliefors runs for every n1, on the untransformed data. It passes when the
            // statistic is below the 0.99 critical value.
            Double Normal_L_Test = GOF.calc_Lilliefors_Test(n1, DataArray);
            Double Normal_L_Test_Critical = GOF.calc_Lilliefors_Critical(n1, 0.99);
            Boolean Normal_L_Flag = Normal_L_Test < Normal_L_Test_Critical;
            // The same both-or-either rule as for lognormal: isNormalFlag needs both tests,
            // isApproxNormalFlag needs either.
            Boolean isNormalFlag = Normal_SW_Flag && Normal_L_Flag;
            Boolean isApproxNormalFlag = Normal_SW_Flag || Normal_L_Flag;

            // The combined normal title starts negative. It becomes "Approximate Normal" only when
            // exactly one of the two tests passes.
            String Normal_Distribution_Big_Title = "Data Not Normal at 1% Significance Level";
            String Normal_L_Distribution_status = "Data Not Normal at 1% Significance Level";
            String Normal_SW_Distribution_status = "Data Not Normal at 1% Significance Level";
            if (isNormalFlag) {
                Normal_Distribution_Big_Title = "Data appear Normal at 1% Significance Level";
            }
            else if (isApproxNormalFlag) {
                Normal_Distribution_Big_Title = "Data appear Approximate Normal at 1% Significance Level";
            }
            // The per-test statuses are set independently, so each printed row can disagree with
            // the combined title.
            if (Normal_SW_Flag) {
                Normal_SW_Distribution_status = "Data appear Normal at 1% Significance Level";
            }
            if (Normal_L_Flag) {
                Normal_L_Distribution_status = "Data appear Normal at 1% Significance Level";
            }

            // UBS

            Double K_Factor = Tol.calc_Tolerance_K_Factor(n1, Coverage, ConfCoef);
            // The normal UTL also returns Normal_k_Star through its out parameter. The K_Factor
            // computed just above is the value printed as the tolerance factor.
            Normal_UTL = UBS.calc_Normal_UTL(n1, Mean, SD, Coverage, ConfCoef, out Normal_k_Star);
            Normal_UPL = UBS.calc_Normal_UPL(n1, Mean, SD, ConfCoef);
            Normal_USL = UBS.calc_Normal_USL(n1, Mean, SD, ConfCoef);
            // The value kept here is squared in form: the report prints its square root as "d2max
            // (for USL)".
            Double D2Max_UPL = UBS.calc_One_Sided_D2Max(n1, ConfCoef);

            // The next-k UPL and the UPL for the mean of next_k observations are both computed
            // from the sample mean and SD of the untransformed data.
            Normal_UPL_k = UBS.calc_Normal_UPL_Next_K_Observations(n1, next_k, Mean, SD, ConfCoef);
            Normal_UPL_Mean_k = UBS.calc_Normal_UP_Mean_Next_K_Observations(n1, next_k, Mean, SD, ConfCoef);
            // Normal percentiles are held at ConfCoef and the three fixed levels. They are placed
            // in ascending level order in the normal section.
            Normal_CC_P = UBS.calc_Normal_Percentile(n1, Mean, SD, ConfCoef);
            Normal_90_P = UBS.calc_Normal_Percentile(n1, Mean, SD, 0.90);
            Normal_95_P = UBS.calc_Normal_Percentile(n1, Mean, SD, 0.95);
            Normal_99_P = UBS.calc_Normal_Percentile(n1, Mean, SD, 0.99);

            // Nonparametric BTV compute
            UPL_Nonparametric = UBS.calc_Nonparametric_UPL(n1, ConfCoef, DataArray_1);

            // Both bootstrap UTLs work on the ordered copy. nboot, ConfCoef and Coverage are
            // passed through unchanged.
            BCA_Bootstrap_UTL = UBS.calc_BCA_Bootstrap_UTL(n1, nboot, ConfCoef, Coverage, DataArray_1);
            Percentile_Bootstrap_UTL = UBS.calc_Percentile_Bootstrap_UTL(n1, nboot, ConfCoef, Coverage, DataArray_1);

            // The nonparametric percentiles also read the ordered copy, at ConfCoef and at 0.9,
            // 0.95 and 0.99.
            Nonparametric_Percentile_CC = UBS.calc_Nonparametric_Percentile(n1, ConfCoef, DataArray_1);
            Nonparametric_Percentile_90 = UBS.calc_Nonparametric_Percentile(n1, 0.9, DataArray_1);
            Nonparametric_Percentile_95 = UBS.calc_Nonparametric_Percentile(n1, 0.95, DataArray_1);
            Nonparametric_Percentile_99 = UBS.calc_Nonparametric_Percentile(n1, 0.99, DataArray_1);

            // USL
            USL = UBS.calc_Nonparametric_USL(n1, DataArray_1);
            UBS.calc_Bootstrap_T_UPL(n1, nboot, ConfCoef, DataArray);

            // The Chebyshev UPLs take the unordered working array, at ConfCoef, 0.9 and 0.95.
            Chebyshev_UPL = UBS.calc_Chebyshev_UPL(n1, ConfCoef, DataArray);
            Chebyshev90_UPL = UBS.calc_Chebyshev_UPL(n1, 0.9, DataArray);
            Chebyshev95_UPL = UBS.calc_Chebyshev_UPL(n1, 0.95, DataArray);

            #endregion

            #region BTVS_Output
            // No NDs - Output

            Double Test_P = Double.NaN;
            // Exact_f_Achieved_CC is filled through the out parameter of the achieved-confidence
            // call. It stays NaN, and prints that way, when that call is skipped.
            Double Exact_f_Achieved_CC = Double.NaN;
            {
                UBS.calc_UTL_Achieve(n1, Coverage, ConfCoef);

                Achieved_Order_UTL = 0;
                // r is the 1-based order used for the UTL, and Original_UTL_order starts as r - 1.
                // A negative Original_UTL_order later suppresses the achieved-confidence
                // calculation.
                r = UBS.calc_UTL_Order(n1, Coverage, ConfCoef);
                Original_UTL_order = r - 1;
                // An order below 1 leaves Test_P as NaN and sets the achieved order to 1.
                // Original_UTL_order is then negative, so the achieved confidence stays NaN.
                if (r < 1) {
                    Achieved_Order_UTL = 1;
                } else {
                    // An order past the end is clamped to the largest value, and the clamped r is
                    // what gets printed. Achieved_Order_UTL stays 0 on this path and is raised to
                    // 1 below. Example: n1 = 10 and r = 12 give r = 10 and Test_P =
                    // DataArray_1[9], the maximum.
                    if (r > DataArray_1.Length) {
                        r = DataArray_1.Length;
                        Test_P = DataArray_1[r - 1];
                    } else {
                        // Converts the 1-based order to an index. Example: n1 = 20 and r = 19 give
                        // Test_P = DataArray_1[18], the second largest value.
                        Test_P = DataArray_1[r - 1];
                        // Above 2000 observations, Original_UTL_order is replaced by the
                        // large-sample result and the achieved order is derived from it. r and
                        // Test_P still come from the first order calculation.
                        if (n1 > 2000) {
                            Original_UTL_order = UTL.calc_Large_Sample_r(n1, Coverage, ConfCoef);
                            Achieved_Order_UTL = UTL.calc_Sample_M(n1, Original_UTL_order);
                        } else {
                            // Counts the chosen value's position from the top of the sorted data.
                            // In the n1 = 20, r = 19 example, 20 - 18 = 2, meaning the second
                            // largest. r = 20 would give 1, the maximum.
                            Achieved_Order_UTL = n1 - (r - 1);
                        }
                    }
                }
                // Floor for the paths that leave the achieved order at zero, such as the clamp
                // branch. It keeps the minimum-sample-size call below from receiving 0.
                if (Achieved_Order_UTL == 0)
                    Achieved_Order_UTL = 1;


                // The minimum sample size uses the achieved order found above. That is why this
                // call must come after the branching on r.
                Minimum_Sample_Size_UTL =
                    UTL.calc_Minimum_UTL_Sample(n1, Achieved_Order_UTL, Coverage, ConfCoef);
                Achieved_Nonparametric_UTL_CC = Double.NaN;
                // The achieved confidence is computed only for a non-negative order, so r < 1
                // leaves both it and Exact_f_Achieved_CC as NaN.
                if (Original_UTL_order >= 0) {
                    Achieved_Nonparametric_UTL_CC =
                        UTL.Achieved_Nonparametric_UTL_Confidence_Coefficient(n1, Original_UTL_order,
                                                                              Coverage, out Exact_f_Achieved_CC);
                }

                UTL.calc_Minimum_UTL_Sample_Size_2nd_Largest_Value(n1, Coverage, ConfCoef);
                UTL.calc_Minimum_UTL_Sample_Size_Largest_Value(n1, Coverage, ConfCoef);
            }

      

            // Builds the overall verdict in fixed priority order: normal, approximate normal,
            // gamma, approximate gamma, lognormal, approximate lognormal, and otherwise none. For
            // example, data that are approximately normal and also gamma are reported as
            // approximate normal.
            String OverallTest_Title = null;
            if (isNormalFlag) {
                OverallTest_Title = "Data appear Normal at 1% Significance Level";
            } else if (isApproxNormalFlag) {
                OverallTest_Title =
                    "Data appear Approximate Normal at 1% Significance Level";
            } else if (Gamma_GOF_Flag) {
                OverallTest_Title =
                    "Data appear Gamma Distributed at 5% Significance Level";
            } else if (Approximate_Gamma_Flag) {
                OverallTest_Title =
                    "Data appear Approximate Gamma Distribution at 5% Significance Level";
            } else if (Lognormal_Flag) {
                OverallTest_Title =
                    "Data appear Lognormal at 10% Significance Level";
            } else if (Approx_Lognormal_Flag) {
                OverallTest_Title =
                    "Data appear Approximate Lognormal at 10% Significance Level";
            } else {
                OverallTest_Title =
                    "Data do not follow a Discernible Distribution";
            }

            // The column name is printed first as a bold left-aligned heading, followed by one
            // blank line.
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);
            outF.PrintBlankLine(12);

            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', "General Statistics");

            // Each {5, 1, 5, 1} row prints two label-value pairs side by side. The total count
            // printed here is m.
            outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                          "Total Number of Observations", SForm.get_String(fp_Flag, m),
                                          "Number of Distinct Observations", SForm.get_String(fp_Flag, DistinctCount));

            // The missing-observation row is added only when there are missing values. Its left
            // pair is blank so the count lines up in the right column.
            if (nMissing > 0) {
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                              "", "",
                                              "Number of Missing Observations", SForm.get_String(fp_Flag, nMissing));
            }

            // The extremes go in the left column and the quartiles in the right. Pairing Maximum
            // with the 0.75 quartile held in Q2 matches the low-to-high reading order.
            outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                          "Minimum", SForm.get_String(fp_Flag, Minimum),
                                          "First Quartile", SForm.get_String(fp_Flag, Q1));

            outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                          "Second Largest", SForm.get_String(fp_Flag, SecondLargest),
                                          "Median", SForm.get_String(fp_Flag, Median));

            outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                          "Maximum", SForm.get_String(fp_Flag, Maximum),
                                          "Third Quartile", SForm.get_String(fp_Flag, Q2));

            // Mean and SD are printed from the untransformed data. The logged versions follow
            // later, only when the data are log-transformable.
            outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                          "Mean", SForm.get_String(fp_Flag, Mean),
                                          "SD", SForm.get_String(fp_Flag, SD));


            outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                          "Coefficient of Variation", SForm.get_String(fp_Flag, CV),
                                          "Skewness", SForm.get_String(fp_Flag, Skewness));

            // The validation runs only after General Statistics has printed, so those rows appear
            // even when it fails. On failure the method returns and every later section is
            // skipped, although all statistics were already computed.
            if (validate.Failed_No_NDs(n1, DataArray, columnName, outF)) {
                return;
            }

            // The logged mean and SD row appears only for log-transformable data. It uses Log_SD,
            // not the variance-based SD.
            if (Log_Transformable_Data_Flag) {
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                              "Mean of logged Data", SForm.get_String(fp_Flag, Log_Mean),
                                              "SD of logged Data", SForm.get_String(fp_Flag, Log_SD));
            }

            outF.PrintBlankLine(12);
            // For fewer than 10 observations, an extra blank line and a two-line small-sample
            // warning are added before the critical-values title.
            if (n1 < 10) {
                outF.PrintBlankLine(12);
                outF.PrintWarningLine("Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
                outF.PrintWarningLine("refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance. ");
            }
            outF.PrintTitleLine(12, "Critical Values for Background Threshold Values (BTVs)");

            // The test picks only the label, "Approximate" or not. The same K_Factor value is
            // printed either way. d2max is shown as the square root of D2Max_UPL.
            if (Test.K_Factor(n1, ConfCoef, Coverage)) {
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                              "Approximate Tolerance Factor K (for UTL)", SForm.get_String(fp_Flag, K_Factor),
                                              "d2max (for USL)", SForm.get_String(fp_Flag, Math.Sqrt(D2Max_UPL)));
            }
            else {
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                              "Tolerance Factor K (For UTL)", SForm.get_String(fp_Flag, K_Factor),
                                              "d2max (for USL)", SForm.get_String(fp_Flag, Math.Sqrt(D2Max_UPL)));
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Normal GOF Test");
            // Fewer than 3 observations print only a "not enough data" message. Otherwise the test
            // rows need at least one usable statistic-and-critical pair, or the "Cannot Perform"
            // message is printed instead.
            if (n1 < 3) {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Not Enough Data to Perform GOF Test");
            } else if ((!Double.IsNaN(Normal_SW_Test) && !Double.IsNaN(Normal_SW_Test_Critical)) || (!Double.IsNaN(Normal_L_Test) && !Double.IsNaN(Normal_L_Test_Critical))) {
                // Shapiro Wilk Normal GOF test
                if (!Double.IsNaN(Normal_SW_Test_Critical) || !Double.IsNaN(Normal_SW_Test_P_Value)) {
                    // The Shapiro-Wilk rows follow the same size split as the calculation. Up to
                    // 50 observations print the critical value; 51 to 2000 print the p-value. For
                    // 2001 or more no Shapiro-Wilk rows appear.
                    if (n1 <= 50) {
                        outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, "Shapiro Wilk Test Statistic", SForm.get_String(fp_Flag, Normal_SW_Test),
                                                      "Shapiro Wilk GOF Test");
                        outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, "1% Shapiro Wilk Critical Value", SForm.get_String(fp_Flag, Normal_SW_Test_Critical),
                                                      FontStyle.Regular, Normal_SW_Distribution_status);
                    } else if (n1 < 2001) {
                        outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, "Shapiro Wilk Test Statistic", SForm.get_String(fp_Flag, Normal_SW_Test),
                                                      "Normal GOF Test");
                        outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, "1% Shapiro Wilk P Value", SForm.get_String(fp_Flag, Normal_SW_Test_P_Value),
                                                      FontStyle.Regular, Normal_SW_Distribution_status);
                    }
                }
                // The Lilliefors rows print only when both the statistic and the critical value
                // are numbers. The status shown comes from Normal_L_Distribution_status.
                if (!Double.IsNaN(Normal_L_Test) && !Double.IsNaN(Normal_L_Test_Critical)) {
                    // Lilliefors Normal GOF test
                    outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, "Lilliefors Test Statistic", SForm.get_String(fp_Flag, Normal_L_Test),
                                                  "Lilliefors GOF Test");
                    outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, "1% Lilliefors Critical Value", SForm.get_String(fp_Flag, Normal_L_Test_Critical),
                                                  FontStyle.Regular, Normal_L_Distribution_status);
                }
                // The combined verdict is blue when the data pass as normal or approximately
                // normal and red otherwise. The small-sample note follows only a passing verdict.
                if ( isNormalFlag || isApproxNormalFlag ) {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', Normal_Distribution_Big_Title);
                    if (n1 < 10) outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                } else {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', Normal_Distribution_Big_Title);
                }
            } else {
                // Reached when n1 is at least 3 but neither the Shapiro-Wilk pair nor the
                // Lilliefors pair is usable.
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannot Perform GOF Test");
            }
            outF.PrintBlankLine(12);
            // The normal limits section is printed for every input that passed validation,
            // whatever the normal GOF verdict.
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Background Statistics Assuming Normal Distribution");

            // Rows are chosen by the ConfCoef range. The left column runs UTL, UPL, next-k UPL,
            // mean-of-next-k UPL, USL, and the right column holds the percentiles in ascending
            // level order. Below 0.9, the ConfCoef percentile comes first, before 90%, 95% and
            // 99%.
            if (ConfCoef < 0.9) {
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% UTL with"
                                                              , SForm.get_Confidence_Coefficient_String(Coverage), "% Coverage")
                                              , SForm.get_String(fp_Flag, Normal_UTL)
                                              , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% Percentile (z)")
                                              , SForm.get_String(fp_Flag, Normal_CC_P));

                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% UPL (t)")
                                              , SForm.get_String(fp_Flag, Normal_UPL)
                                              , "90% Percentile (z)"
                                              , SForm.get_String(fp_Flag, Normal_90_P)
                    );
                // When next_k exceeds 1, the two next-k UPL rows take the 95% and 99% percentiles,
                // and USL gets a row of its own. Otherwise USL moves up beside the 95% percentile.
                if (next_k > 1) {
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Next ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Normal_UPL_k)
                                                  , "95% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Normal_95_P));

                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Mean of ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Normal_UPL_Mean_k)
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Normal_99_P));

                    // The empty title string leaves the right half blank, because every percentile
                    // has already been placed.
                    outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef),
                                                                                  "% USL ")
                                                  , SForm.get_String(fp_Flag, Normal_USL)
                                                  , "");
                }
                else {
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef),
                                                                                      "% USL ")
                                                  , SForm.get_String(fp_Flag, Normal_USL)
                                                  , "95% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Normal_95_P));

                    // The title-column call leaves the left half blank so the 99% percentile still
                    // appears under the right-hand column.
                    outF.PrintSplitTwoTitleColumn(new[] { 6, 5, 1 }, ""
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Normal_99_P));
                }
            } else if (ConfCoef > 0.9 && ConfCoef < 0.95) {
                // Between 0.9 and 0.95, exclusive, the ConfCoef percentile goes second, after 90%
                // and before 95%, so the right column stays in ascending order.
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% UTL with"
                                                              , SForm.get_Confidence_Coefficient_String(Coverage), "% Coverage")
                                              , SForm.get_String(fp_Flag, Normal_UTL)
                                              , "90% Percentile (z)"
                                              , SForm.get_String(fp_Flag, Normal_90_P));
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% UPL (t)")
                                              , SForm.get_String(fp_Flag, Normal_UPL)
                                              , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% Percentile (z)")
                                              , SForm.get_String(fp_Flag, Normal_CC_P));
                if (next_k > 1) {
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Next ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Normal_UPL_k)
                                                  , "95% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Normal_95_P));
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Mean of ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Normal_UPL_Mean_k)
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Normal_99_P));
                    outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL ")
                                                  , SForm.get_String(fp_Flag, Normal_USL)
                                                  , "");
                }
                else {
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL ")
                                                  , SForm.get_String(fp_Flag, Normal_USL)
                                                  , "95% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Normal_95_P));
                    outF.PrintSplitTwoTitleColumn(new[] { 6, 5, 1 }, ""
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Normal_99_P));
                }
            } else if (ConfCoef > 0.95 && ConfCoef < 0.99) {
                // Between 0.95 and 0.99, exclusive, the ConfCoef percentile goes third, between
                // 95% and 99%. Without next-k rows it sits beside USL.
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% UTL with"
                                                              , SForm.get_Confidence_Coefficient_String(Coverage), "% Coverage")
                                              , SForm.get_String(fp_Flag, Normal_UTL)
                                              , "90% Percentile (z)"
                                              , SForm.get_String(fp_Flag, Normal_90_P));
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% UPL (t)")
                                              , SForm.get_String(fp_Flag, Normal_UPL)
                                              , "95% Percentile (z)"
                                              , SForm.get_String(fp_Flag, Normal_95_P));
                if (next_k > 1) {
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Next ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Normal_UPL_k)
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% Percentile (z)")
                                                  , SForm.get_String(fp_Flag, Normal_CC_P));
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Mean of ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Normal_UPL_Mean_k)
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Normal_99_P));
                    outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL ")
                                                  , SForm.get_String(fp_Flag, Normal_USL)
                                                  , "");
                }
                else {
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL ")
                                                  , SForm.get_String(fp_Flag, Normal_USL)
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% Percentile (z)")
                                                  , SForm.get_String(fp_Flag, Normal_CC_P));
                    outF.PrintSplitTwoTitleColumn(new[] { 6, 5, 1 }, ""
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Normal_99_P));
                }
            } else if (ConfCoef > 0.99) {
                // Above 0.99, the ConfCoef percentile is placed last. Without next-k rows it goes
                // into the final title-column row.
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% UTL with"
                                                              , SForm.get_Confidence_Coefficient_String(Coverage), "% Coverage")
                                              , SForm.get_String(fp_Flag, Normal_UTL)
                                              , "90% Percentile (z)"
                                              , SForm.get_String(fp_Flag, Normal_90_P));
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% UPL (t)")
                                              , SForm.get_String(fp_Flag, Normal_UPL)
                                              , "95% Percentile (z)"
                                              , SForm.get_String(fp_Flag, Normal_95_P));
                if (next_k > 1) {
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Next ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Normal_UPL_k)
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Normal_99_P));
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Mean of ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Normal_UPL_Mean_k)
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% Percentile (z)")
                                                  , SForm.get_String(fp_Flag, Normal_CC_P));
                    outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL ")
                                                  , SForm.get_String(fp_Flag, Normal_USL)
                                                  , "");
                }
                else {
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL ")
                                                  , SForm.get_String(fp_Flag, Normal_USL)
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Normal_99_P));
                    outF.PrintSplitTwoTitleColumn(new[] { 6, 5, 1 }, ""
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% Percentile (z)")
                                                  , SForm.get_String(fp_Flag, Normal_CC_P));
                }
            } else {
                // Reached when ConfCoef is exactly 0.9, 0.95 or 0.99, or is NaN, because every
                // range test above is strict. No separate ConfCoef percentile row is printed, only
                // the fixed 90%, 95% and 99% ones.
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% UTL with"
                                                              , SForm.get_Confidence_Coefficient_String(Coverage), "% Coverage")
                                              , SForm.get_String(fp_Flag, Normal_UTL)
                                              , "90% Percentile (z)"
                                              , SForm.get_String(fp_Flag, Normal_90_P));
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% UPL (t)")
                                              , SForm.get_String(fp_Flag, Normal_UPL)
                                              , "95% Percentile (z)"
                                              , SForm.get_String(fp_Flag, Normal_95_P));
                if (next_k > 1) {
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Next ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Normal_UPL_k)
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Normal_99_P));
                    // With next-k rows present, USL moves into the right column beside the
                    // mean-of-next-k UPL, because the fixed percentiles are already used up.
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Mean of ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Normal_UPL_Mean_k)
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL")
                                                  , SForm.get_String(fp_Flag, Normal_USL));
                }
                else {
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL ")
                                                  , SForm.get_String(fp_Flag, Normal_USL)
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Normal_99_P));
                }
            }

            // -----------------
            // Gamma Statistics
            // -----------------

            if (Gamma_Flag) {
                // The gamma GOF section is printed only when the gamma estimates exist. Fewer than
                // 3 observations print the "not enough data" message instead of test rows.
                if (n1 < 3) {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Gamma GOF Test");
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Not Enough Data to Perform GOF Test");
                } else if (Double.IsNaN(Gamma_A_Square) || Double.IsNaN(Gamma_A_Square_Critical_Value)) {
                        outF.PrintBlankLine(12);
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Gamma GOF Test");
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannot Perform GOF Test");
                } else {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Gamma GOF Test");
                    // Each test gets two rows: the statistic with the test title, then the 5%
                    // critical value with that test's own status string.
                    outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, "A-D Test Statistic", SForm.get_String(fp_Flag, Gamma_A_Square),
                                                  "Anderson-Darling Gamma GOF Test");
                    outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, "5% A-D Critical Value", SForm.get_String(fp_Flag, Gamma_A_Square_Critical_Value),
                                                  FontStyle.Regular, Gamma_Distribution_AD_status);
                    outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, "K-S Test Statistic", SForm.get_String(fp_Flag, Gamma_KS_D_Value),
                                                  "Kolmogorov-Smirnov Gamma GOF Test");
                    outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, "5% K-S Critical Value", SForm.get_String(fp_Flag, Gamma_KS_Critical_Value),
                                                  FontStyle.Regular, Gamma_Distribution_KS_status);

                    // Blue for an exact or approximate gamma fit, red otherwise. The printed
                    // message is Gamma_Dist_status, whose exact-fit wording takes precedence.
                    if (Gamma_GOF_Flag | Approximate_Gamma_Flag) {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', Gamma_Dist_status);
                        if (n1 < 10) outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                    } else {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', Gamma_Dist_status);
                    }
                }
            }
            if (Gamma_Flag) {
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Gamma Statistics");
                // The parameter rows pair each uncorrected estimate with its bias-corrected
                // counterpart: shape, scale, nu, then mean and SD.
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                              "k hat (MLE)", SForm.get_String(fp_Flag, K_Hat),
                                              "k star (bias corrected MLE)", SForm.get_String(fp_Flag, K_Star));
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                              "Theta hat (MLE)", SForm.get_String(fp_Flag, Theta_Hat),
                                              "Theta star (bias corrected MLE)", SForm.get_String(fp_Flag, Theta_Star));
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                              "nu hat (MLE)", SForm.get_String(fp_Flag, NU_Hat),
                                              "nu star (bias corrected)", SForm.get_String(fp_Flag, NU_Star));
                // The mean shown is V_Star (K_Star·Theta_Star) and the SD is SD_Star, both built
                // from the bias-corrected estimates.
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                              "MLE Mean (bias corrected)", SForm.get_String(fp_Flag, V_Star),
                                              "MLE Sd (bias corrected)", SForm.get_String(fp_Flag, SD_Star));
            } else {
                // Without gamma estimates, a "Not Available" message replaces the parameter rows.
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Gamma Statistics");
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Gamma Statistics Not Available");
            }

            if (Gamma_Flag) {
                outF.PrintBlankLine(12);
                // The gamma limits section uses the same ConfCoef ranges as the normal one. The
                // left column runs WH UPL, HW UPL, next-k WH/HW UPLs, then a WH|HW UTL row and a
                // WH|HW USL row. The percentiles take the right column of the first four rows in
                // ascending level order.
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Background Statistics Assuming Gamma Distribution");

                if (ConfCoef < 0.9) {
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                                  String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                , "% Wilson Hilferty (WH) Approx. Gamma UPL")
                                                  , SForm.get_String(fp_Flag, Gamma_WH_UPL)
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% Percentile")
                                                  , SForm.get_String(fp_Flag, Gamma_CC_P));

                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% Hawkins Wixley (HW) Approx. Gamma UPL")
                                                  , SForm.get_String(fp_Flag, Gamma_HW_UPL)
                                                  , "90% Percentile"
                                                  , SForm.get_String(fp_Flag, Gamma_90_P)
                        );
                    // With next_k above 1, the two next-k rows carry the 95% and 99% percentiles.
                    // The UTL and USL rows then pair WH with HW and hold no percentiles.
                    if (next_k > 1) {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH UPL for Next ", next_k.ToString()
                                                                      , " Observations")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_Next_K_UPL)
                                                      , "95% Percentile"
                                                      , SForm.get_String(fp_Flag, Gamma_95_P));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW UPL for Next ", next_k.ToString()
                                                                      , " Observations")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_Next_K_UPL)
                                                      , "99% Percentile"
                                                      , SForm.get_String(fp_Flag, Gamma_99_P));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_UTL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_UTL)
                            );
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH USL")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_USL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW USL")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_USL));
                    }
                    else {
                        // Without next-k rows, the 95% and 99% percentiles move beside the WH and
                        // HW UTLs, and the USL pair is printed last.
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_UTL)
                                                      , "95% Percentile"
                                                      , SForm.get_String(fp_Flag, Gamma_95_P));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_UTL)
                                                      , "99% Percentile"
                                                      , SForm.get_String(fp_Flag, Gamma_99_P));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH USL")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_USL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW USL")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_USL));
                    }
                } else if (ConfCoef > 0.9 && ConfCoef < 0.95) {
                    // Between 0.9 and 0.95, exclusive, the ConfCoef percentile sits beside the HW
                    // UPL, between 90% and 95%.
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                                  String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                , "% Wilson Hilferty (WH) Approx. Gamma UPL")
                                                  , SForm.get_String(fp_Flag, Gamma_WH_UPL)
                                                  , "90% Percentile"
                                                  , SForm.get_String(fp_Flag, Gamma_90_P));
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% Hawkins Wixley (HW) Approx. Gamma UPL")
                                                  , SForm.get_String(fp_Flag, Gamma_HW_UPL)
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% Percentile")
                                                  , SForm.get_String(fp_Flag, Gamma_CC_P));
                    if (next_k > 1) {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH UPL for Next ", next_k.ToString()
                                                                      , " Observations")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_Next_K_UPL)
                                                      , "95% Percentile"
                                                      , SForm.get_String(fp_Flag, Gamma_95_P));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW UPL for Next ", next_k.ToString()
                                                                      , " Observations")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_Next_K_UPL)
                                                      , "99% Percentile"
                                                      , SForm.get_String(fp_Flag, Gamma_99_P));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_UTL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_UTL));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH USL")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_USL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW USL")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_USL));
                    }
                    else {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_UTL)
                                                      , "95% Percentile"
                                                      , SForm.get_String(fp_Flag, Gamma_95_P));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_UTL)
                                                      , "99% Percentile"
                                                      , SForm.get_String(fp_Flag, Gamma_99_P));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH USL")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_USL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW USL")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_USL));
                    }
                } else if (ConfCoef > 0.95 && ConfCoef < 0.99) {
                    // Between 0.95 and 0.99, exclusive, the ConfCoef percentile goes beside the WH
                    // next-k UPL, or beside the WH UTL when there are no next-k rows.
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                                  String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                , "% Wilson Hilferty (WH) Approx. Gamma UPL")
                                                  , SForm.get_String(fp_Flag, Gamma_WH_UPL)
                                                  , "90% Percentile"
                                                  , SForm.get_String(fp_Flag, Gamma_90_P));
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% Hawkins Wixley (HW) Approx. Gamma UPL")
                                                  , SForm.get_String(fp_Flag, Gamma_HW_UPL)
                                                  , "95% Percentile"
                                                  , SForm.get_String(fp_Flag, Gamma_95_P));
                    if (next_k > 1) {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH UPL for Next ", next_k.ToString()
                                                                      , " Observations")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_Next_K_UPL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% Percentile")
                                                      , SForm.get_String(fp_Flag, Gamma_CC_P));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW UPL for Next ", next_k.ToString()
                                                                      , " Observations")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_Next_K_UPL)
                                                      , "99% Percentile"
                                                      , SForm.get_String(fp_Flag, Gamma_99_P));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_UTL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_UTL));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH USL")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_USL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW USL")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_USL));
                    }
                    else {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_UTL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% Percentile")
                                                      , SForm.get_String(fp_Flag, Gamma_CC_P));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_UTL)
                                                      , "99% Percentile"
                                                      , SForm.get_String(fp_Flag, Gamma_99_P));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH USL")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_USL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW USL")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_USL));
                    }
                } else if (ConfCoef > 0.99) {
                    // Above 0.99, the ConfCoef percentile is placed after 99%: beside the HW
                    // next-k UPL, or beside the HW UTL.
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                                  String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                , "% Wilson Hilferty (WH) Approx. Gamma UPL")
                                                  , SForm.get_String(fp_Flag, Gamma_WH_UPL)
                                                  , "90% Percentile"
                                                  , SForm.get_String(fp_Flag, Gamma_90_P));
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% Hawkins Wixley (HW) Approx. Gamma UPL")
                                                  , SForm.get_String(fp_Flag, Gamma_HW_UPL)
                                                  , "95% Percentile"
                                                  , SForm.get_String(fp_Flag, Gamma_95_P));
                    if (next_k > 1) {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH UPL for Next ", next_k.ToString()
                                                                      , " Observations")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_Next_K_UPL)
                                                      , "99% Percentile"
                                                      , SForm.get_String(fp_Flag, Gamma_99_P));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW UPL for Next ", next_k.ToString()
                                                                      , " Observations")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_Next_K_UPL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% Percentile")
                                                      , SForm.get_String(fp_Flag, Gamma_CC_P));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_UTL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_UTL));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH USL")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_USL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW USL")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_USL));
                    }
                    else {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_UTL)
                                                      , "99% Percentile"
                                                      , SForm.get_String(fp_Flag, Gamma_99_P));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_UTL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% Percentile")
                                                      , SForm.get_String(fp_Flag, Gamma_CC_P));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH USL")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_USL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW USL")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_USL));
                    }
                } else {
                    // Handles ConfCoef of exactly 0.9, 0.95 or 0.99, or NaN. Only the three fixed
                    // percentiles print, so one next-k or UTL row ends with a blank right half.
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                                  String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                , "% Wilson Hilferty (WH) Approx. Gamma UPL")
                                                  , SForm.get_String(fp_Flag, Gamma_WH_UPL)
                                                  , "90% Percentile"
                                                  , SForm.get_String(fp_Flag, Gamma_90_P));
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% Hawkins Wixley (HW) Approx. Gamma UPL")
                                                  , SForm.get_String(fp_Flag, Gamma_HW_UPL)
                                                  , "95% Percentile"
                                                  , SForm.get_String(fp_Flag, Gamma_95_P));
                    if (next_k > 1) {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH UPL for Next ", next_k.ToString()
                                                                      , " Observations")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_Next_K_UPL)
                                                      , "99% Percentile"
                                                      , SForm.get_String(fp_Flag, Gamma_99_P));
                        // The title variant with an empty title leaves the right half blank, since
                        // the fixed percentiles are already placed.
                        outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW UPL for Next ", next_k.ToString()
                                                                      , " Observations")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_Next_K_UPL)
                                                      , "");
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_UTL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_UTL));
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH USL")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_USL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW USL")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_USL));
                    }
                    else {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_UTL)
                                                      , "99% Percentile"
                                                      , SForm.get_String(fp_Flag, Gamma_99_P));
                        outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW Approx. Gamma UTL with"
                                                                      , SForm.get_Confidence_Coefficient_String(Coverage)
                                                                      , "% Coverage")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_UTL)
                                                      , "");
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% WH USL")
                                                      , SForm.get_String(fp_Flag, Gamma_WH_USL)
                                                      , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                      , "% HW USL")
                                                      , SForm.get_String(fp_Flag, Gamma_HW_USL));
                    }
                }
            } else if (Minimum < 0) {
                // Chosen when gamma could not be computed and the smallest value is below zero. A
                // NaN Minimum fails this comparison and falls through to the generic message.
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Dataset Contains Values <= 0 - Cannot Compute Gamma Statistics");
            }
            else {
                outF.PrintBlankLine(12);
                // Covers every other case where gamma estimates were not available, including
                // non-negative data.
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannot Compute Gamma Statistics!");
            }

            if (Log_Transformable_Data_Flag) {
                // The lognormal GOF section mirrors the gamma one. It appears only for
                // log-transformable data, and fewer than 3 observations print just the "not enough
                // data" message.
                if (n1 < 3) {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Lognormal GOF Test");
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Not Enough Data to Perform GOF Test");
                } else {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Lognormal GOF Test");

                    // The Shapiro-Wilk rows follow the size split used in the calculation. For
                    // 2001 or more observations no Shapiro-Wilk rows print, and only Lilliefors
                    // appears.
                    if (n1 <= 50) {
                        outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, "Shapiro Wilk Test Statistic",
                                                      SForm.get_String(fp_Flag, SW_Test),
                                                      "Shapiro Wilk Lognormal GOF Test");
                        outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, "10% Shapiro Wilk Critical Value",
                                                      SForm.get_String(fp_Flag, SW_Test_Critical), FontStyle.Regular,
                                                      SW_Distribution_test_Title);
                    } else if (n1 < 2001) {
                        outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, "Shapiro Wilk Test Statistic",
                                                      SForm.get_String(fp_Flag, SW_Test),
                                                      "Shapiro Wilk Lognormal GOF Test");
                        outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, "10% Shapiro Wilk P Value",
                                                      SForm.get_String(fp_Flag, SW_P_Value),
                                                      FontStyle.Regular,
                                                      SW_Distribution_test_Title);
                    }

                    // The Lilliefors rows always print in this branch. They carry
                    // Distribution_status, which follows the Lilliefors result alone.
                    outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, "Lilliefors Test Statistic",
                                                  SForm.get_String(fp_Flag, L_Test),
                                                  "Lilliefors Lognormal GOF Test");
                    outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, "10% Lilliefors Critical Value",
                                                  SForm.get_String(fp_Flag, L_Test_Critical), FontStyle.Regular,
                                                  Distribution_status);
                    // Blue when either lognormal flag is set, red otherwise. The message is the
                    // combined title, which reads "Approximate" when exactly one test passed.
                    if (Lognormal_Flag || Approx_Lognormal_Flag) {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', Distribution_Big_Title);
                        if (n1 < 10)
                            outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                    } else {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', Distribution_Big_Title);
                    }
                }
            }
            if (Log_Transformable_Data_Flag) {
                outF.PrintBlankLine(12);
                // The lognormal limits use the same row pattern and ConfCoef ranges as the normal
                // section, with the log-based values put in place of the normal ones.
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c',
                                      "Background Statistics assuming Lognormal Distribution");

                // Below 0.9, the ConfCoef percentile opens the right column beside the UTL,
                // followed by 90%, 95% and 99%.
                if (ConfCoef < 0.9) {
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(
                                                      SForm.get_Confidence_Coefficient_String(ConfCoef), "% UTL with"
                                                      , SForm.get_Confidence_Coefficient_String(Coverage), "% Coverage")
                                                  , SForm.get_String(fp_Flag, Lognormal_UTL)
                                                  , String.Concat(
                                                      SForm.get_Confidence_Coefficient_String(ConfCoef),
                                                      "% Percentile (z)")
                                                  , SForm.get_String(fp_Flag, Log_Percentile_CC)
                        );
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(
                                                      SForm.get_Confidence_Coefficient_String(ConfCoef), "% UPL (t)")
                                                  , SForm.get_String(fp_Flag, Lognormal_UPL)
                                                  , "90% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_90)
                        );

                    // With next_k above 1, the two next-k rows carry 95% and 99%, and USL gets a
                    // row with a blank right half.
                    if (next_k > 1) {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Next ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Log_K_Next_UPL)
                                                  , "95% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_95)
                            );
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Mean of ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Log_K_Mean_UPL)
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_99)
                            );
                        outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL")
                                                  , SForm.get_String(fp_Flag, Lognormal_USL)
                                                  , "");
                    }   else {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL")
                                                  , SForm.get_String(fp_Flag, Lognormal_USL)
                                                  , "95% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_95)
                            );

                        outF.PrintSplitTwoTitleColumn(new[] { 6, 5, 1 }, ""
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_99)
                            );
                    }
                }  else if (ConfCoef > 0.9 && ConfCoef < 0.95) {
                    // Between 0.9 and 0.95, exclusive, the ConfCoef percentile sits beside the
                    // UPL, between 90% and 95%.
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(
                                                      SForm.get_Confidence_Coefficient_String(ConfCoef), "% UTL with"
                                                      , SForm.get_Confidence_Coefficient_String(Coverage), "% Coverage")
                                                  , SForm.get_String(fp_Flag, Lognormal_UTL)
                                                  , "90% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_90)
                        );
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(
                                                      SForm.get_Confidence_Coefficient_String(ConfCoef), "% UPL (t)")
                                                  , SForm.get_String(fp_Flag, Lognormal_UPL)
                                                  , String.Concat(
                                                      SForm.get_Confidence_Coefficient_String(ConfCoef),
                                                      "% Percentile (z)")
                                                  , SForm.get_String(fp_Flag, Log_Percentile_CC)
                        );
                    if (next_k > 1) {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Next ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Log_K_Next_UPL)
                                                  , "95% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_95)
                            );
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Mean of ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Log_K_Mean_UPL)
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_99)
                            );
                        outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL")
                                                  , SForm.get_String(fp_Flag, Lognormal_USL)
                                                  , "");
                    }   else {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL")
                                                  , SForm.get_String(fp_Flag, Lognormal_USL)
                                                  , "95% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_95)
                            );

                        outF.PrintSplitTwoTitleColumn(new[] { 6, 5, 1 }, ""
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_99)
                            );
                    }
                } else if (ConfCoef > 0.95 && ConfCoef < 0.99) {
                    // Between 0.95 and 0.99, exclusive, the ConfCoef percentile sits between 95%
                    // and 99%: beside the next-k UPL, or beside USL.
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(
                                                      SForm.get_Confidence_Coefficient_String(ConfCoef), "% UTL with"
                                                      , SForm.get_Confidence_Coefficient_String(Coverage), "% Coverage")
                                                  , SForm.get_String(fp_Flag, Lognormal_UTL)
                                                  , "90% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_90)
                        );
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(
                                                      SForm.get_Confidence_Coefficient_String(ConfCoef), "% UPL (t)")
                                                  , SForm.get_String(fp_Flag, Lognormal_UPL)
                                                  , "95% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_95)
                        );
                    if (next_k > 1) {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Next ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Log_K_Next_UPL)
                                                  , String.Concat(
                                                      SForm.get_Confidence_Coefficient_String(ConfCoef),
                                                      "% Percentile (z)")
                                                  , SForm.get_String(fp_Flag, Log_Percentile_CC)
                            );
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Mean of ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Log_K_Mean_UPL)
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_99)
                            );
                        outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL")
                                                  , SForm.get_String(fp_Flag, Lognormal_USL)
                                                  , "");
                    }   else {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL")
                                                  , SForm.get_String(fp_Flag, Lognormal_USL)
                                                  , String.Concat(
                                                      SForm.get_Confidence_Coefficient_String(ConfCoef),
                                                      "% Percentile (z)")
                                                  , SForm.get_String(fp_Flag, Log_Percentile_CC)
                            );

                        outF.PrintSplitTwoTitleColumn(new[] { 6, 5, 1 }, ""
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_99)
                            );
                    }
                } else if (ConfCoef > 0.99) {

                    // Above 0.99, the ConfCoef percentile comes last: beside the mean-of-next-k
                    // UPL, or alone in the closing title-column row.
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(
                                                      SForm.get_Confidence_Coefficient_String(ConfCoef), "% UTL with"
                                                      , SForm.get_Confidence_Coefficient_String(Coverage), "% Coverage")
                                                  , SForm.get_String(fp_Flag, Lognormal_UTL)
                                                  , "90% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_90)
                        );
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(
                                                      SForm.get_Confidence_Coefficient_String(ConfCoef), "% UPL (t)")
                                                  , SForm.get_String(fp_Flag, Lognormal_UPL)
                                                  , "95% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_95)
                        );
                    if (next_k > 1) {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Next ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Log_K_Next_UPL)
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_99)
                            );
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Mean of ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Log_K_Mean_UPL)
                                                  , String.Concat(
                                                      SForm.get_Confidence_Coefficient_String(ConfCoef),
                                                      "% Percentile (z)")
                                                  , SForm.get_String(fp_Flag, Log_Percentile_CC)
                            );
                        outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL")
                                                  , SForm.get_String(fp_Flag, Lognormal_USL)
                                                  , "");
                    }   else {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL")
                                                  , SForm.get_String(fp_Flag, Lognormal_USL)
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_99)
                            );

                        outF.PrintSplitTwoTitleColumn(new[] { 6, 5, 1 }, ""
                                                  , String.Concat(
                                                      SForm.get_Confidence_Coefficient_String(ConfCoef),
                                                      "% Percentile (z)")
                                                  , SForm.get_String(fp_Flag, Log_Percentile_CC)
                            );
                    }
                } else {
                    // Reached for ConfCoef of exactly 0.9, 0.95 or 0.99, or NaN. Only the fixed
                    // percentiles print, and with next-k rows USL moves into the right column.
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(
                                                      SForm.get_Confidence_Coefficient_String(ConfCoef), "% UTL with"
                                                      , SForm.get_Confidence_Coefficient_String(Coverage), "% Coverage")
                                                  , SForm.get_String(fp_Flag, Lognormal_UTL)
                                                  , "90% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_90)
                        );
                    outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(
                                                      SForm.get_Confidence_Coefficient_String(ConfCoef), "% UPL (t)")
                                                  , SForm.get_String(fp_Flag, Lognormal_UPL)
                                                  , "95% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_95)
                        );
                    if (next_k > 1) {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Next ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Log_K_Next_UPL)
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_99)
                            );
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                                  , "% UPL for Mean of ", next_k.ToString()
                                                                  , " Observations")
                                                  , SForm.get_String(fp_Flag, Log_K_Mean_UPL)
                                                  , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL")
                                                  , SForm.get_String(fp_Flag, Lognormal_USL)
                            );
                    }   else {
                        outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL")
                                                  , SForm.get_String(fp_Flag, Lognormal_USL)
                                                  , "99% Percentile (z)"
                                                  , SForm.get_String(fp_Flag, Log_Percentile_99)
                            );
                    }
                }
            } else if (Minimum < 0) {
                // Used when the data failed the log test and the smallest value is negative. Any
                // other failure gets the generic message below.
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Dataset Contains Values <= 0 - Cannot Compute Log Statistics");
            }
            else {
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannot Compute Log Statistics");
            }

            outF.PrintBlankLine(12);
            // The nonparametric section is printed for every input that passed validation,
            // whatever the parametric GOF results.
            outF.PrintTitleLine(12, "Nonparametric Distribution Free Background Statistics");
            if (isNullDistribution) {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', "Data do not follow a Discernible Distribution");
            } else {
                // Prints the overall verdict built earlier from the normal, gamma and lognormal
                // flags in their fixed priority order.
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', OverallTest_Title);
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Nonparametric Upper Limits for Background Threshold Values");

            // Shows the order r after any clamping, with the ordered value at that rank as the
            // nonparametric UTL. When r was below 1, the UTL prints as NaN.
            outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 },
                                          "Order of Statistic, order", SForm.get_String(fp_Flag, r),
                                          String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% UTL with"
                                                        , SForm.get_Confidence_Coefficient_String(Coverage), "% Coverage")
                                          , SForm.get_String(fp_Flag, Test_P)
                );
            // The f value and achieved confidence are NaN whenever the order was negative, because
            // the achieved-confidence call was then skipped.
            outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                          , "Approx, f used to compute achieved CC" , SForm.get_String(fp_Flag, Exact_f_Achieved_CC)
                                          , "Approximate Actual Confidence Coefficient achieved by UTL", SForm.get_String(fp_Flag, Achieved_Nonparametric_UTL_CC)
                );
            // The left pair is blank so the minimum sample size lines up in the right column
            // beneath the achieved confidence.
            outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                          , " ", " "
                                          , "Approximate Sample Size needed to achieve specified CC" , SForm.get_String(fp_Flag, Minimum_Sample_Size_UTL)
                );
            // The percentile and BCA bootstrap UTLs are printed side by side for every ConfCoef.
            // Only the rows after this depend on the range.
            outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                          , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                          , "% Percentile Bootstrap UTL with"
                                                          , SForm.get_Confidence_Coefficient_String(Coverage)
                                                          , "% Coverage")
                                          , SForm.get_String(fp_Flag, Percentile_Bootstrap_UTL)
                                          , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef)
                                                          , "% BCA Bootstrap UTL with", SForm.get_Confidence_Coefficient_String(Coverage)
                                                          , "% Coverage")
                                          , SForm.get_String(fp_Flag, BCA_Bootstrap_UTL)
                );
            // Rows are chosen by the ConfCoef range. The left column holds the nonparametric UPL,
            // the Chebyshev UPLs and finally USL, and the right column holds the percentiles in
            // ascending level order. Below 0.9, the ConfCoef percentile comes first.
            if (ConfCoef < 0.9) {
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(
                                                  SForm.get_Confidence_Coefficient_String(ConfCoef), "% UPL")
                                              , SForm.get_String(fp_Flag, UPL_Nonparametric)
                                              , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef),
                                                              "% Percentile")
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_CC)
                    );
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(
                                                  SForm.get_Confidence_Coefficient_String(ConfCoef), "% Chebyshev UPL")
                                              , SForm.get_String(fp_Flag, Chebyshev_UPL)
                                              , "90% Percentile"
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_90)
                    );
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, "90% Chebyshev UPL"
                                              , SForm.get_String(fp_Flag, Chebyshev90_UPL)
                                              , "95% Percentile"
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_95)
                    );
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, "95% Chebyshev UPL"
                                              , SForm.get_String(fp_Flag, Chebyshev95_UPL)
                                              , "99% Percentile"
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_99)
                    );
                outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL")
                                              , SForm.get_String(fp_Flag, USL), ""
                    );

            } else if (ConfCoef > 0.9 && ConfCoef < 0.95) {
                // Between 0.9 and 0.95, exclusive, the ConfCoef percentile goes second, and the
                // ConfCoef Chebyshev UPL is placed after the 90% one.
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(
                                                  SForm.get_Confidence_Coefficient_String(ConfCoef), "% UPL")
                                              , SForm.get_String(fp_Flag, UPL_Nonparametric)
                                              , "90% Percentile"
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_90)
                    );
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, "90% Chebyshev UPL"
                                              , SForm.get_String(fp_Flag, Chebyshev90_UPL)
                                              , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef),
                                                              "% Percentile")
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_CC)
                    );
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(
                                                  SForm.get_Confidence_Coefficient_String(ConfCoef), "% Chebyshev UPL")
                                              , SForm.get_String(fp_Flag, Chebyshev_UPL)
                                              , "95% Percentile"
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_95)
                    );
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, "95% Chebyshev UPL"
                                              , SForm.get_String(fp_Flag, Chebyshev95_UPL)
                                              , "99% Percentile"
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_99)
                    );
                outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL")
                                              , SForm.get_String(fp_Flag, USL)
                                              , ""
                    );
            } else if (ConfCoef > 0.95 && ConfCoef < 0.99) {
                // Between 0.95 and 0.99, exclusive, the ConfCoef percentile and the ConfCoef
                // Chebyshev UPL share the third row, between the 95% and 99% entries.
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(
                                                  SForm.get_Confidence_Coefficient_String(ConfCoef), "% UPL")
                                              , SForm.get_String(fp_Flag, UPL_Nonparametric)
                                              , "90% Percentile"
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_90)
                    );
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, "90% Chebyshev UPL"
                                              , SForm.get_String(fp_Flag, Chebyshev90_UPL)
                                              , "95% Percentile"
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_95)
                    );
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(
                                                  SForm.get_Confidence_Coefficient_String(ConfCoef), "% Chebyshev UPL")
                                              , SForm.get_String(fp_Flag, Chebyshev_UPL)
                                              , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef),
                                                              "% Percentile")
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_CC)
                    );
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, "95% Chebyshev UPL"
                                              , SForm.get_String(fp_Flag, Chebyshev95_UPL)
                                              , "99% Percentile"
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_99)
                    );
                outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL")
                                              , SForm.get_String(fp_Flag, USL)
                                              , ""
                    );
            } else if (ConfCoef > 0.99) {

                // Above 0.99, the ConfCoef percentile is placed last, beside the 95% Chebyshev
                // UPL.
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(
                                                  SForm.get_Confidence_Coefficient_String(ConfCoef), "% UPL")
                                              , SForm.get_String(fp_Flag, UPL_Nonparametric)
                                              , "90% Percentile"
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_90)
                    );
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, "90% Chebyshev UPL"
                                              , SForm.get_String(fp_Flag, Chebyshev90_UPL)
                                              , "95% Percentile"
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_95)
                    );
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(
                                                  SForm.get_Confidence_Coefficient_String(ConfCoef), "% Chebyshev UPL")
                                              , SForm.get_String(fp_Flag, Chebyshev_UPL)
                                              , "99% Percentile"
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_99)
                    );
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, "95% Chebyshev UPL"
                                              , SForm.get_String(fp_Flag, Chebyshev95_UPL)
                                              , String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef),
                                                              "% Percentile")
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_CC)
                    );
                outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL")
                                              , SForm.get_String(fp_Flag, USL)
                                              , ""
                    );
            } else {
                // Reached for ConfCoef of exactly 0.9, 0.95 or 0.99, or NaN. Neither the ConfCoef
                // Chebyshev UPL nor the ConfCoef percentile is printed, only the fixed-level rows
                // and USL.
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }
                                              , String.Concat(
                                                  SForm.get_Confidence_Coefficient_String(ConfCoef), "% UPL")
                                              , SForm.get_String(fp_Flag, UPL_Nonparametric)
                                              , "90% Percentile"
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_90)
                    );
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, "90% Chebyshev UPL"
                                              , SForm.get_String(fp_Flag, Chebyshev90_UPL)
                                              , "95% Percentile"
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_95)
                    );
                outF.PrintSplitTwoBothColumns(new[] { 5, 1, 5, 1 }, "95% Chebyshev UPL"
                                              , SForm.get_String(fp_Flag, Chebyshev95_UPL)
                                              , "99% Percentile"
                                              , SForm.get_String(fp_Flag, Nonparametric_Percentile_99)
                    );
                outF.PrintSplitTwoColumnTitle(new[] { 5, 1, 6 }, String.Concat(SForm.get_Confidence_Coefficient_String(ConfCoef), "% USL")
                                              , SForm.get_String(fp_Flag, USL)
                                              , ""
                    );
            }
             // Called after the USL rows so its output follows the nonparametric table. A closing
             // blank line ends the column's report.
             USL_Note(outF);
            outF.PrintBlankLine(12);

            #endregion
        }
    }

}
