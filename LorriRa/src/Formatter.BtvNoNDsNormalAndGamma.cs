/*
 * Computes and prints background threshold statistics for one uncensored data column under a
 * normal model, and drives a gamma run across selected columns. The body routine cleans and sorts
 * the column and computes summary statistics, normal and lognormal goodness-of-fit flags, gamma
 * estimates and parametric, nonparametric and bootstrap limits. It then writes general statistics,
 * critical factors, the normal GOF verdict and a block of normal limits through the shared
 * IOutputFormatter. The gamma entry point reads its options from varValTable, fetches data through
 * dal and opens one output window. It prints the header once, then calls BTVS_NoNDs_Gamma_Body for
 * each column and shows the window only after every column is written.
 */
using System;
using System.Drawing;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using System.Reflection;
using ProLib;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Everything is computed before anything past the general statistics is printed, so a
        /// column that fails validation at the early return still pays for every calculation.
        /// fp_Flag is passed to every SForm.get_String call to choose the number formatting, and
        /// next_k is the count of future observations used by the next-k prediction limits.
        /// </summary>
        private void BTVS_NoNDs_Normal_Body(IOutputFormatter outF, Boolean fp_Flag, int next_k, string columnName, double ConfCoef, double Coverage, double[] Raw_DataArray)
        {
            // Passed as the number of bootstrap resamples to the BCA, percentile and bootstrap-t
            // calls further down.
            int Boot_Flag = 2000;
            int index1;
            int index2;
            int index3 = 1;
            int index4 = 0;
            int index7 = 0;

            // Column width splits handed to the formatter, each summing to 12; format5 {5,1,5,1}
            // lays out two label/value pairs, and format3 and format4 lay out one pair beside a
            // title.
            int[] format1 = { 6, 6 };
            int[] format2 = { 4, 8 };
            int[] format3 = { 5, 1, 6 };
            int[] format4 = { 6, 5, 1 };
            int[] format5 = { 5, 1, 5, 1 };
            int[] format6 = { 9, 1, 1, 1 };
            int[] format7 = { 8, 1, 1, 1, 1 };
            int[] format8 = { 8, 1, 1, 1, 1 };
            int[] format9 = { 6, 2, 1, 1, 1, 1 };
            int[] format10 = { 4, 1, 1, 4, 1, 1 };

            // index1 counts the raw entries and index2 is what gets printed as the missing count.
            // Data_Array is the cleaned array, and index4, its length, is the n used by every
            // later statistic.
            index1 = ProLib.PStat.calc_Number_Observations(Raw_DataArray);
            index2 = ProLib.PStat.get_No_Observation_Count(index1, Raw_DataArray);
            double[] Data_Array = ProLib.PStat.get_Data_Fix_Data_Array(index1, Raw_DataArray);
            index4 = ProLib.PStat.calc_Number_Observations(Data_Array);
            double[] OrderedArray = ProLib.Transform.get_Ordered_Array(index4, Data_Array);

            // Recomputes the same count as index4 from the same array, so the "Total Number of
            // Observations" printed from index3 matches the n used in the calculations.
            index3 = ProLib.PStat.calc_Number_Observations(Data_Array);
            index7 = ProLib.Calc.Distinct_Count(index4, Data_Array);

            double minimum = double.NaN;
            double maximum = double.NaN;
            double secondlargest = double.NaN;
            // Extremes come from the sorted copy, which is ascending. For n = 5 the maximum is
            // OrderedArray[4] and the second largest is OrderedArray[3]; with one observation the
            // second largest stays NaN.
            if (OrderedArray != null)
            {
                minimum = OrderedArray[0];
                maximum = OrderedArray[index4 - 1];
                if (index4 > 1)
                {
                    secondlargest = OrderedArray[(index4 - 1) - 1];
                }
                else
                {
                    secondlargest = double.NaN;
                }
            }

            double Mean = ProLib.GStat.calc_Mean(index4, Data_Array);
            double genMean = ProLib.GStat.calc_Geometric_Mean(index4, Data_Array);
            double Median = ProLib.GStat.calc_Median(index4, Data_Array);
            double Variance = ProLib.GStat.calc_Variance(index4, Mean, Data_Array);
            double Stdev = ProLib.GStat.calc_Standard_Deviation(Variance);
            double CV = ProLib.GStat.calc_Coefficient_of_Variation(Mean, Stdev);
            double Qfirst = ProLib.Calc.Quartile(index4, 0.25, OrderedArray);
            double Qthird = ProLib.Calc.Quartile(index4, 0.75, OrderedArray);

            double Skewness = double.NaN;
            // Skewness stays NaN whenever the library reports it cannot be computed for this n and
            // SD, and the printed row then shows that NaN through get_String.
            if (!ProLib.Test.get_Skewness_NA_Flag(index4, Stdev))
            {
                Skewness = ProLib.GStat.calc_Skewness(index4, Mean, Stdev, Data_Array);
            }

            string conf_coeff = ProLib.SForm.get_Confidence_Coefficient_String(ConfCoef);
            string cov_coeff = ProLib.SForm.get_Confidence_Coefficient_String(Coverage);


            // The printed d2max is the square root of what calc_One_Sided_D2Max returns.
            double d2Max = Math.Sqrt(ProLib.UBS.calc_One_Sided_D2Max(index4, ConfCoef));
            double k = ProLib.Tol.calc_Tolerance_K_Factor(index4, Coverage, ConfCoef);

            Boolean SW_Reject_Flag = false;
            double SW_Stat = Double.NaN;
            double SW_Crit = Double.NaN;
            double SW_p_Value = Double.NaN;
            // Shapiro-Wilk is chosen by sample size. For n ≤ 50 the statistic is compared with the
            // 1% table critical value. For 51 to 2000 the p-value route is used. Above 2000
            // neither runs, so SW_Stat stays NaN and the flag stays false.
            if (index4 <= 50)
            {
                SW_Stat = ProLib.GOF.calc_Shapiro_Wilk_Test(index4, Data_Array);
                SW_Crit = ProLib.GOF.calc_Shapiro_Wilk_Critical(index4, (1 - 0.01));
                // Despite its name the flag is true when the test passes: a statistic above the
                // critical value means normality is not rejected, and this selects the "appear
                // Normal" text.
                SW_Reject_Flag = SW_Stat > SW_Crit;
            }
            else if (index4 < 2001)
            {
                ProLib.GOF.Derive_Shapiro_Wilk(index4, Data_Array, out SW_Stat, out SW_p_Value);
                // Same pass sense on the p-value route: a p-value of 0.01 or more keeps normality
                // at the 1% level.
                SW_Reject_Flag = SW_p_Value >= 0.01;
            }
            double Lil_Stat = ProLib.GOF.calc_Lilliefors_Test(index4, Data_Array);
            double Lil_Crit = ProLib.GOF.calc_Lilliefors_Critical(index4, (1 - 0.01));
            // Lilliefors passes in the opposite direction, when its statistic is below the
            // critical value.
            Boolean Lil_Reject_Flag = Lil_Stat < Lil_Crit;

            // GOF_Pass_Flag needs both tests to pass and Approx_GOF_Pass_Flag needs either one.
            // For example, Shapiro-Wilk passing while Lilliefors fails gives the "Approximate
            // Normal" verdict; both failing leaves the "Not Normal" text.
            Boolean GOF_Pass_Flag = SW_Reject_Flag & Lil_Reject_Flag;
            Boolean Approx_GOF_Pass_Flag = SW_Reject_Flag | Lil_Reject_Flag;
            string NN_Str1 = "Data Not Normal at 1% Significance Level";
            string NN_SW_Str = "Data Not Normal at 1% Significance Level";
            string NN_Lil_Str = "Data Not Normal at 1% Significance Level";
            if (GOF_Pass_Flag)
            {
                NN_Str1 = "Data appear Normal at 1% Significance Level";
            }
            else if (Approx_GOF_Pass_Flag)
            {
                NN_Str1 = "Data appear Approximate Normal at 1% Significance Level";
            }
            if (SW_Reject_Flag)
            {
                NN_SW_Str = "Data appear Normal at 1% Significance Level";
            }
            if (Lil_Reject_Flag)
            {
                NN_Lil_Str = "Data appear Normal at 1% Significance Level";
            }


            double gof_Ellipsis;
            double Normal_UTL = ProLib.UBS.calc_Normal_UTL(index4, Mean, Stdev, Coverage, ConfCoef, out gof_Ellipsis);
            double Normal_UPL = ProLib.UBS.calc_Normal_UPL(index4, Mean, Stdev, ConfCoef);
            double Normal_USL = ProLib.UBS.calc_Normal_USL(index4, Mean, Stdev, ConfCoef);
            double c = Math.Sqrt(ProLib.UBS.calc_One_Sided_D2Max(index4, ConfCoef));
            double Normal_UPL_Sample_K = ProLib.UBS.calc_Normal_UPL_Next_K_Observations(index4, next_k, Mean, Stdev, ConfCoef);
            double Normal_UP_Mean = ProLib.UBS.calc_Normal_UP_Mean_Next_K_Observations(index4, next_k, Mean, Stdev, ConfCoef);
            double Normal_Percentile_con = ProLib.UBS.calc_Normal_Percentile(index4, Mean, Stdev, ConfCoef);
            // These three fixed-level percentiles are evaluated at 0.9, 0.95 and 0.99 and are
            // printed under the 90%, 95% and 99% labels. Normal_Percentile_con is the same
            // percentile at the user's confidence level.
            double Normal_Percentile_95 = ProLib.UBS.calc_Normal_Percentile(index4, Mean, Stdev, 0.9);
            double Normal_Percentile_99 = ProLib.UBS.calc_Normal_Percentile(index4, Mean, Stdev, 0.95);
            double Normal_Percentile_99p = ProLib.UBS.calc_Normal_Percentile(index4, Mean, Stdev, 0.99);


            double chi = double.NaN;
            double alpha_cap = double.NaN;
            double k_star = double.NaN;
            double beta = double.NaN;
            double theta_star = double.NaN;
            double adstat = double.NaN;
            double critical_05 = double.NaN;
            double kstat = double.NaN;
            double kscrit = double.NaN;
            double Gamma_99 = double.NaN;
            double Gamma_95;
            double Gamma_90;
            double Gamma_Mean;
            double Gamma_SD;

            // The gamma block runs only when the shape estimate can be computed. Otherwise adstat,
            // critical_05, kstat and kscrit stay NaN and reach the AD and KS checks below in that
            // state.
            if (ProLib.Test.can_Calc_K_Hat(index4, Data_Array))
            {
                alpha_cap = ProLib.GAM.calc_K_Hat(index4, Data_Array);
                k_star = ProLib.GAM.calc_K_Star(index4, alpha_cap);
                beta = ProLib.GAM.calc_Theta_Hat(Mean, alpha_cap);
                theta_star = ProLib.GAM.calc_Theta_Star(Mean, k_star);
                // The gamma SD is theta_star times the square root of k_star; for k_star = 4 and
                // theta_star = 2 this gives sqrt(4·2·2) = 4.
                Gamma_SD = Math.Sqrt(k_star * theta_star * theta_star);
                double alpha_hat = ProLib.GAM.calc_NU_Hat(index4, alpha_cap);
                double Nu_star = ProLib.GAM.calc_NU_Star(index4, k_star);
                // Chi-square quantile at the confidence level with 2·k_star degrees of freedom.
                chi = ProLib.GAM.calc_P_Chi_Square(ConfCoef, 2 * k_star);
                adstat = ProLib.GOF.calc_Anderson_Darling_A_Square_Value(index4, Data_Array);
                critical_05 = ProLib.GOF.calc_Anderson_Darling_Critical_Value(index4, 0.95, alpha_cap);
                kstat = ProLib.GOF.calc_Kolmogorov_Smirnov_D_Value(index4, Data_Array);
                kscrit = ProLib.GOF.calc_Kolmogorov_Smirnov_Critical_Value(index4, 0.95, alpha_cap);
                Gamma_90 = ProLib.UBS.calc_Gamma_Percentile(k_star, theta_star, ConfCoef);
                Gamma_95 = ProLib.UBS.calc_Gamma_Percentile(k_star, theta_star, 0.9);
                Gamma_Mean = ProLib.UBS.calc_Gamma_Percentile(k_star, theta_star, 0.95);
                Gamma_99 = ProLib.UBS.calc_Gamma_Percentile(k_star, theta_star, 0.99);

                double apggawh = ProLib.GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UPL(index4, ConfCoef, Data_Array);
                double apggahw = ProLib.GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_UPL(index4, ConfCoef, Data_Array);
                double apggawhUTL = ProLib.GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(index4, ConfCoef, Coverage, Data_Array);
                double apggahwUTL = ProLib.GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_UTL(index4, ConfCoef, Coverage, Data_Array);
                double apggawhmeanpred = ProLib.GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_Next_K_Prediction_Limits(index4, next_k, ConfCoef, Data_Array);
                double apggahwmeanpred = ProLib.GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_Next_K_Prediction_Limits(index4, next_k, ConfCoef, Data_Array);
                double apggahwUSL = ProLib.GAM.calc_Hawkins_Wixley_Gamma_USL(index4, ConfCoef, Data_Array);
                double apggawhUSL = ProLib.GAM.calc_Wilson_Hilferty_Gamma_USL(index4, ConfCoef, Data_Array);
            }

            Boolean isGammaFlag = ProLib.Test.is_Gamma_Distribution(index4, Data_Array);
            Boolean isApproxGammaFlag = ProLib.Test.is_Approximate_Gamma_Distribution(index4, Data_Array);
            Boolean isADGamma = ProLib.Test.is_AD_Gamma_Distribution(adstat, critical_05);
            Boolean isKSGamma = ProLib.Test.is_KS_Gamma_Distribution(kstat, kscrit);
            Boolean isLogFlag;
            double geoSD = Double.NaN;
            double geoMean = Double.NaN;
            double Log_UPL_Sample_K = double.NaN;
            double Log_UP_Mean = double.NaN;
            double Log_Percentile_con = double.NaN;
            double Log_Percentile_90 = double.NaN;
            double Log_Percentile_95 = double.NaN;
            double Log_Percentile_99 = double.NaN;
            double Log_UPL = double.NaN;
            double Log_UTL = double.NaN;
            double Log_USL = double.NaN;
            Boolean LOG_SW_Reject_Flag;
            Boolean LOG_Lil_Reject_Flag;
            Boolean LOG_GOF_Pass_Flag;
            Boolean LOG_Approx_GOF_Pass_Flag;
            double LOG_SW_Stat;
            double LOG_SW_Crit;
            double LOG_Lil_Stat;
            double LOG_Lil_Crit;
            double LOG_SW_p_Value;

            LOG_SW_Reject_Flag = false;
            LOG_Lil_Reject_Flag = false;
            LOG_GOF_Pass_Flag = false;
            LOG_Approx_GOF_Pass_Flag = false;

            LOG_SW_Stat = double.NaN;
            LOG_SW_Crit = double.NaN;
            LOG_Lil_Stat = double.NaN;
            LOG_Lil_Crit = double.NaN;

            // The log section runs only when the data pass is_Log_Transformable. Otherwise geoMean
            // and geoSD stay NaN, and the "logged Data" row is not printed because it is guarded
            // by the same flag.
            isLogFlag = ProLib.Test.is_Log_Transformable(index4, Data_Array);
            if (isLogFlag)
            {
                double[] Log_Data_Array = ProLib.Transform.get_Log_Transformed_Array(index4, Data_Array);
                double[] Log_OrderedArray = ProLib.Transform.get_Ordered_Array(index4, Log_Data_Array);
                geoMean = ProLib.GStat.calc_Mean(index4, Log_Data_Array);
                geoSD = ProLib.GStat.calc_Standard_Deviation(index4, geoMean, Log_Data_Array);
                double Log_minimum = Log_OrderedArray[index4 - 1];
                double Log_maximum = Log_OrderedArray[0];
                double Log_secondlargest = double.NaN;
                if (index4 > 1)
                {
                    Log_secondlargest = Log_OrderedArray[(index4 - 1) - 1];
                }
                double Log_Median = ProLib.GStat.calc_Median(index4, Log_Data_Array);
                double Log_Variance = ProLib.GStat.calc_Variance(index4, geoMean, Log_Data_Array);
                double Log_Stdev = ProLib.GStat.calc_Standard_Deviation(Log_Variance);
                double Log_Qfirst = ProLib.Calc.Quartile(index4, 0.25, Log_OrderedArray);
                double Log_Qthird = ProLib.Calc.Quartile(index4, 0.75, Log_OrderedArray);
                Log_UPL_Sample_K = ProLib.UBS.calc_Log_UPL_Next_K_Observations(index4, next_k, geoMean, Log_Stdev, ConfCoef);
                Log_UP_Mean = ProLib.UBS.calc_Log_UP_Mean_Next_K_Observations(index4, next_k, geoMean, Log_Stdev, ConfCoef);
                Log_Percentile_con = ProLib.UBS.calc_Log_Percentile(index4, geoMean, Log_Stdev, ConfCoef);
                Log_Percentile_90 = ProLib.UBS.calc_Log_Percentile(index4, geoMean, Log_Stdev, 0.9);
                Log_Percentile_95 = ProLib.UBS.calc_Log_Percentile(index4, geoMean, Log_Stdev, 0.95);
                Log_Percentile_99 = ProLib.UBS.calc_Log_Percentile(index4, geoMean, Log_Stdev, 0.99);
                Log_UPL = ProLib.UBS.calc_Log_UPL(index4, geoMean, Log_Stdev, ConfCoef);
                Log_UTL = ProLib.UBS.calc_Log_UTL(index4, geoMean, Log_Stdev, Coverage, ConfCoef);
                Log_USL = ProLib.UBS.calc_Log_USL(index4, geoMean, geoSD, ConfCoef);

                double[] Log_Data = ProLib.Transform.get_Log_Transformed_Array(index4, Data_Array);
                // The log-scale tests repeat the normal ones at the 10% level (critical values at
                // 1 − 0.1 and a p-value cut of 0.1), using the same sample-size bands of ≤ 50, 51
                // to 2000 and above 2000.
                if (index4 <= 50)
                {
                    LOG_SW_Stat = ProLib.GOF.calc_Shapiro_Wilk_Test(index4, Log_Data);
                    LOG_SW_Crit = ProLib.GOF.calc_Shapiro_Wilk_Critical(index4, (1 - 0.1));
                    LOG_SW_Reject_Flag = LOG_SW_Stat > LOG_SW_Crit;
                }
                else if (index4 < 2001)
                {
                    ProLib.GOF.Derive_Shapiro_Wilk(index4, Log_Data, out LOG_SW_Stat, out LOG_SW_p_Value);
                    LOG_SW_Reject_Flag = LOG_SW_p_Value >= 0.1;
                }
                double LOG_Lil_Stat2 = ProLib.GOF.calc_Lilliefors_Test(index4, Log_Data);
                LOG_Lil_Crit = ProLib.GOF.calc_Lilliefors_Critical(index4, (1 - 0.1));
                LOG_Lil_Reject_Flag = LOG_Lil_Stat2 < LOG_Lil_Crit;
                LOG_GOF_Pass_Flag = LOG_SW_Reject_Flag & LOG_Lil_Reject_Flag;
                LOG_Approx_GOF_Pass_Flag = LOG_SW_Reject_Flag | LOG_Lil_Reject_Flag;
            }

            double achUTL = ProLib.UBS.calc_UTL_Achieve(index4, Coverage, ConfCoef);
            int nOrderR = 0;
            // orderR is the 1-based order statistic chosen for the nonparametric UTL, and order_r
            // is the 0-based index of that order statistic.
            int orderR = ProLib.UBS.calc_UTL_Order(index4, Coverage, ConfCoef);
            int order_r = orderR - 1;
            // nOrderR counts observations from the chosen order statistic to the top. An order
            // below 1 gives 1, and for n ≤ 2000 it is n − (orderR − 1); with n = 20 and orderR =
            // 19 that is 20 − 18 = 2.
            if (orderR < 1)
            {
                nOrderR = 1;
            }
            else
            {
                // An order beyond the sample is clamped to the last element. nOrderR stays 0 on
                // this path and is raised to 1 by the check below.
                if (orderR > OrderedArray.Length)
                {
                    orderR = OrderedArray.Length;
                    double OrderedArray_R = OrderedArray[orderR - 1];
                }
                else
                {
                    double OrderedArray_R = OrderedArray[orderR - 1];
                    // Above 2000 observations the order and count come from the large-sample
                    // routines instead of the direct subtraction.
                    if (index4 > 2000)
                    {
                        order_r = ProLib.UTL.calc_Large_Sample_r(index4, Coverage, ConfCoef);
                        nOrderR = ProLib.UTL.calc_Sample_M(index4, order_r);
                    }
                    else
                    {
                        nOrderR = (index4) - (orderR - 1);
                    }
                }
            }

            // Ensures the minimum-sample call never receives a count of zero.
            if (nOrderR == 0)
            {
                nOrderR = 1;
            }
            double nUTLTest = ProLib.UTL.calc_Minimum_UTL_Sample(index4, nOrderR, Coverage, ConfCoef);
            double ap_Conf = Double.NaN;
            // The achieved confidence is computed only for a valid index, so when orderR is below
            // 1 it stays NaN.
            if (order_r >= 0)
            {
                ProLib.UTL.Achieved_Nonparametric_UTL_Confidence_Coefficient(index4, order_r, Coverage, out ap_Conf);
            }
            double nsComp2nd = ProLib.UTL.calc_Minimum_UTL_Sample_Size_2nd_Largest_Value(index4, Coverage, ConfCoef);
            double nsCompLargest = ProLib.UTL.calc_Minimum_UTL_Sample_Size_Largest_Value(index4, Coverage, ConfCoef);
            // The bootstrap UTLs and the nonparametric UPL, USL and percentiles take the sorted
            // array, while the bootstrap-t and Chebyshev UPLs take the unsorted cleaned array.
            double BCABootUTL = ProLib.UBS.calc_BCA_Bootstrap_UTL(index4, Boot_Flag, ConfCoef, Coverage, OrderedArray);
            double PERBootUTL = ProLib.UBS.calc_Percentile_Bootstrap_UTL(index4, Boot_Flag, ConfCoef, Coverage, OrderedArray);
            double NPupl = ProLib.UBS.calc_Nonparametric_UPL(index4, ConfCoef, OrderedArray);
            double NPusl = ProLib.UBS.calc_Nonparametric_USL(index4, OrderedArray);
            double BootTPL = ProLib.UBS.calc_Bootstrap_T_UPL(index4, Boot_Flag, ConfCoef, Data_Array);
            double upl_ch = ProLib.UBS.calc_Chebyshev_UPL(index4, ConfCoef, Data_Array);
            // upl_ch_95 is evaluated at 0.9 and upl_ch_99 at 0.95, alongside upl_ch at the user's
            // level.
            double upl_ch_95 = ProLib.UBS.calc_Chebyshev_UPL(index4, 0.9, Data_Array);
            double upl_ch_99 = ProLib.UBS.calc_Chebyshev_UPL(index4, 0.95, Data_Array);
            double upl_np_con = ProLib.UBS.calc_Nonparametric_Percentile(index4, ConfCoef, OrderedArray);
            double upl_np_95 = ProLib.UBS.calc_Nonparametric_Percentile(index4, 0.9, OrderedArray);
            double upl_np_99 = ProLib.UBS.calc_Nonparametric_Percentile(index4, 0.95, OrderedArray);
            double upl_np_99p = ProLib.UBS.calc_Nonparametric_Percentile(index4, 0.99, OrderedArray);

            // Output starts here. Every block writes 12-unit-wide rows, beginning with the column
            // name and the general statistics table.
            outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Black, 'l', columnName);
            outF.PrintBlankLine(12);
            outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Black, 'l', "General Statistics");
            outF.PrintSplitTwoBothColumns(format5, "Total Number of Observations", ProLib.SForm.get_String(fp_Flag, index3), "Number of Distinct Observations", ProLib.SForm.get_String(fp_Flag, index7));
            // The missing-count row is printed only when values were missing, and its left pair is
            // left blank so the count sits in the right-hand column.
            if (index2 > 0)
            {
                outF.PrintSplitTwoBothColumns(format5, "", "", "Number of Missing Observations", ProLib.SForm.get_String(fp_Flag, index2));
            }
            outF.PrintSplitTwoBothColumns(format5, "Minimum", ProLib.SForm.get_String(fp_Flag, minimum), "First Quartile", ProLib.SForm.get_String(fp_Flag, Qfirst));
            outF.PrintSplitTwoBothColumns(format5, "Second Largest", ProLib.SForm.get_String(fp_Flag, secondlargest), "Median", ProLib.SForm.get_String(fp_Flag, Median));
            outF.PrintSplitTwoBothColumns(format5, "Maximum", ProLib.SForm.get_String(fp_Flag, maximum), "Third Quartile", ProLib.SForm.get_String(fp_Flag, Qthird));
            outF.PrintSplitTwoBothColumns(format5, "Mean", ProLib.SForm.get_String(fp_Flag, Mean), "SD", ProLib.SForm.get_String(fp_Flag, Stdev));
            outF.PrintSplitTwoBothColumns(format5, "Coefficient of Variation", ProLib.SForm.get_String(fp_Flag, CV), "Skewness", ProLib.SForm.get_String(fp_Flag, Skewness));

            // If validation of the cleaned data reports failure, the method returns after the
            // general statistics and skips the log row, the critical values, the GOF section and
            // all the limits.
            if (validate.Failed_No_NDs(index4, Data_Array, columnName, outF))
            {
                return;
            }
            // And now the log output

            if (isLogFlag)
            {
                outF.PrintSplitTwoBothColumns(format5, "Mean of logged Data", ProLib.SForm.get_String(fp_Flag, geoMean), "SD of logged Data", ProLib.SForm.get_String(fp_Flag, geoSD));
            }
            outF.PrintBlankLine(12);

            // A sample under 10 observations gets an extra note before the critical values.
            if (index4 < 10)
            {
                outF.PrintBlankLine(12);
                outF.PrintWarningLine("Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
                outF.PrintWarningLine("refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance. ");
            }

            outF.PrintTitleLine(12, "Critical Values for Background Threshold Values (BTVs)");
            // The label says "Approximate" when K_Factor returns true for this n, confidence and
            // coverage; the value printed is the same k either way.
            if (ProLib.Test.K_Factor(index4, ConfCoef, Coverage))
            {
                outF.PrintSplitTwoBothColumns(format5, "Approximate Tolerance Factor K (for UTL)", ProLib.SForm.get_String(fp_Flag, k), "d2max (for USL)", ProLib.SForm.get_String(fp_Flag, d2Max));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(format5, "Tolerance Factor K (For UTL)", ProLib.SForm.get_String(fp_Flag, k), "d2max (for USL)", ProLib.SForm.get_String(fp_Flag, d2Max));
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Normal GOF Test");
            // GOF output has three outcomes. Fewer than 3 observations prints a not-enough-data
            // line. Both tests lacking a statistic or critical value prints "Cannot Perform".
            // Otherwise the rows for each available test are printed, followed by the combined
            // verdict.
            if (index4 < 3)
            {
                outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Red, 'c', "Not Enough Data to Perform GOF Test");
            }
            else if ((double.IsNaN(SW_Stat) || double.IsNaN(SW_Crit)) && (double.IsNaN(Lil_Stat) || double.IsNaN(Lil_Crit)))
            {
                outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Red, 'c', "Cannot Perform GOF Test");
            }
            else
            {
                // Shapiro-Wilk rows appear when either the table critical value or the p-value
                // exists. Above 2000 observations neither exists, so only Lilliefors is shown.
                if (!double.IsNaN(SW_Crit) || !double.IsNaN(SW_p_Value))
                {
                    if (index4 <= 50)
                    {
                        outF.PrintSplitTwoColumnTitle(format3, "Shapiro Wilk Test Statistic", ProLib.SForm.get_String(fp_Flag, SW_Stat), "Shapiro Wilk GOF Test");
                        outF.PrintSplitTwoColumnTitle(format3, "1% Shapiro Wilk Critical Value", ProLib.SForm.get_String(fp_Flag, SW_Crit), FontStyle.Regular, NN_SW_Str);
                    }
                    else if (index4 < 2001)
                    {
                        outF.PrintSplitTwoColumnTitle(format3, "Shapiro Wilk Test Statistic", ProLib.SForm.get_String(fp_Flag, SW_Stat), "Normal GOF Test");
                        outF.PrintSplitTwoColumnTitle(format3, "1% Shapiro Wilk P Value", ProLib.SForm.get_String(fp_Flag, SW_p_Value), FontStyle.Regular, NN_SW_Str);
                    }
                }

                if (!double.IsNaN(Lil_Stat) && !double.IsNaN(Lil_Crit))
                {
                    outF.PrintSplitTwoColumnTitle(format3, "Lilliefors Test Statistic", ProLib.SForm.get_String(fp_Flag, Lil_Stat), "Lilliefors GOF Test");
                    outF.PrintSplitTwoColumnTitle(format3, "1% Lilliefors Critical Value", ProLib.SForm.get_String(fp_Flag, Lil_Crit), FontStyle.Regular, NN_Lil_Str);
                }

                // A full or approximate pass prints the verdict in blue, with a reliability note
                // under 10 observations; a failure prints it in red.
                if (GOF_Pass_Flag | Approx_GOF_Pass_Flag)
                {
                    outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Blue, 'c', NN_Str1);
                    if (index4 < 10)
                    {
                        outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                    }
                }
                else
                {
                    outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Red, 'c', NN_Str1);
                }
            }

            //* Printout beginning of BTV Normal data.

            outF.PrintBlankLine(12);

            outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Black, 'c', "Background Statistics Assuming Normal Distribution");

            // The branches place the user's confidence-level percentile in ascending order among
            // the fixed 90%, 95% and 99% percentiles. For example, ConfCoef = 0.925 falls in the
            // second branch and prints 90%, 92.5%, 95%, 99%. Exact values 0.9, 0.95 and 0.99 (and
            // NaN) match no strict comparison and fall to the final else.
            if (ConfCoef < 0.9)
            {
                outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UTL with" + cov_coeff + "% Coverage", ProLib.SForm.get_String(fp_Flag, Normal_UTL), conf_coeff + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_con));
                outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UPL (t)", ProLib.SForm.get_String(fp_Flag, Normal_UPL), "90% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_95));
                // With more than one future observation, the next-k UPL and mean UPL rows are
                // added and the USL moves to its own row. Otherwise the USL takes the third row
                // and the last percentile takes a row of its own.
                if (next_k > 1)
                {
                    outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, Normal_UPL_Sample_K), "95% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_99));
                    outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UPL for Mean of " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, Normal_UP_Mean), "99% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_99p));
                    outF.PrintSplitTwoColumnTitle(format3, conf_coeff + "% USL ", ProLib.SForm.get_String(fp_Flag, Normal_USL), "");
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% USL ", ProLib.SForm.get_String(fp_Flag, Normal_USL), "95% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_99));
                    outF.PrintSplitTwoTitleColumn(format4, "", "99% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_99p));
                }
            }
            else if (ConfCoef > 0.9 && ConfCoef < 0.95)
            {
                outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UTL with" + cov_coeff + "% Coverage", ProLib.SForm.get_String(fp_Flag, Normal_UTL), "90% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_95));
                outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UPL (t)", ProLib.SForm.get_String(fp_Flag, Normal_UPL), conf_coeff + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_con));
                if (next_k > 1)
                {
                    outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, Normal_UPL_Sample_K), "95% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_99));
                    outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UPL for Mean of " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, Normal_UP_Mean), "99% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_99p));
                    outF.PrintSplitTwoColumnTitle(format3, conf_coeff + "% USL ", ProLib.SForm.get_String(fp_Flag, Normal_USL), "");
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% USL ", ProLib.SForm.get_String(fp_Flag, Normal_USL), "95% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_99));
                    outF.PrintSplitTwoTitleColumn(format4, "", "99% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_99p));
                }
            }
            else if (ConfCoef > 0.95 && ConfCoef < 0.99)
            {
                outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UTL with" + cov_coeff + "% Coverage", ProLib.SForm.get_String(fp_Flag, Normal_UTL), "90% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_95));
                outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UPL (t)", ProLib.SForm.get_String(fp_Flag, Normal_UPL), "95% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_99));
                if (next_k > 1)
                {
                    outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, Normal_UPL_Sample_K), conf_coeff + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_con));
                    outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UPL for Mean of " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, Normal_UP_Mean), "99% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_99p));
                    outF.PrintSplitTwoColumnTitle(format3, conf_coeff + "% USL ", ProLib.SForm.get_String(fp_Flag, Normal_USL), "");
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% USL ", ProLib.SForm.get_String(fp_Flag, Normal_USL), conf_coeff + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_con));
                    outF.PrintSplitTwoTitleColumn(format4, "", "99% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_99p));
                }
            }
            else if (ConfCoef > 0.99)
            {
                outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UTL with" + cov_coeff + "% Coverage", ProLib.SForm.get_String(fp_Flag, Normal_UTL), "90% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_95));
                outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UPL (t)", ProLib.SForm.get_String(fp_Flag, Normal_UPL), "95% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_99));
                if (next_k > 1)
                {
                    outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, Normal_UPL_Sample_K), "99% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_99p));
                    outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UPL for Mean of " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, Normal_UP_Mean), conf_coeff + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_con));
                    outF.PrintSplitTwoColumnTitle(format3, conf_coeff + "% USL ", ProLib.SForm.get_String(fp_Flag, Normal_USL), "");
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% USL ", ProLib.SForm.get_String(fp_Flag, Normal_USL), "99% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_99p));
                    outF.PrintSplitTwoTitleColumn(format4, "", conf_coeff + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_con));
                }
            }
            else
            {
                outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UTL with" + cov_coeff + "% Coverage", ProLib.SForm.get_String(fp_Flag, Normal_UTL), "90% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_95));
                outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UPL (t)", ProLib.SForm.get_String(fp_Flag, Normal_UPL), "95% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_99));
                if (next_k > 1)
                {
                    outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UPL for Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, Normal_UPL_Sample_K), "99% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_99p));
                    outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% UPL for Mean of " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, Normal_UP_Mean), conf_coeff + "% USL", ProLib.SForm.get_String(fp_Flag, Normal_USL));
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(format5, conf_coeff + "% USL ", ProLib.SForm.get_String(fp_Flag, Normal_USL), "99% Percentile (z)", ProLib.SForm.get_String(fp_Flag, Normal_Percentile_99p));
                }
            }

            // USL_Note is printed after whichever limits branch ran.
            USL_Note(outF);

            outF.PrintBlankLine(12);
        }

        /// <summary>
        /// The selected columns and the optional group column come from selectedData, and their
        /// data come from dal.GetData. Each column is printed into the same output window through
        /// BTVS_NoNDs_Gamma_Body.
        /// </summary>
        public void BTVS_NoNDs_Gamma(ISelectedData selectedData)
        {

            Boolean isISM_Flag = false;
            Boolean isFull;
            int K_User;
            int nBoot;
            string columnName = "";
            double confCoef;
            double Coverage;
            int m_Group_Selection;
            int[] Index_Array;

            // Options are unboxed from varValTable with direct casts, so an entry stored as a
            // different type throws InvalidCastException before any output is made.
            isFull = (Boolean)varValTable[VAR.b_FULL_PRECISION];
            K_User = (int)varValTable[VAR.i_BS_FULL_GAMMA_K];
            nBoot = (int)varValTable[VAR.i_BS_FULL_GAMMA_NBOOT];
            confCoef = (Double)varValTable[VAR.d_BS_FULL_GAMMA_CC];
            Coverage = (Double)varValTable[VAR.d_BS_FULL_GAMMA_COVERAGE];

            m_Group_Selection = selectedData.GetGroupColVar();
            Index_Array = selectedData.GetXSelectedColIndices();

            object[] DataObject;
            string[] columnNameArray;
            string[] GroupColNameArray = null;
            double[] Raw_DataArray = null;
            dal.GetData(Index_Array, m_Group_Selection, out DataObject, out columnNameArray, out GroupColNameArray, true);

            Output outputWindow = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "BTVsNoNDsGamma");
            IOutputFormatter outF = (IOutputFormatter)outputWindow;
            // A first selected index of −1 marks the ISM case. Then the first loop pass reads
            // ProLib.BIS.BIS_Full_Data instead of DataObject[0] and is labelled "ISM Data".
            if (Index_Array[0] == -1)
            {
                isISM_Flag = true;
            }

            BTVS_NoNDs_Gamma_Header(outF);
            int count = DataObject.Length;
            for (Int32 i = 0; i < count; i++)
            {
                if (isISM_Flag && i == 0)
                {
                    Raw_DataArray = ProLib.BIS.BIS_Full_Data;
                    columnName = "ISM Data";
                }
                else
                {
                    Raw_DataArray = (double[])DataObject[i];
                    // The parentheses are added only when a group column is selected
                    // (m_Group_Selection ≠ −1); for example, column "As" with group "Site1"
                    // becomes "As (Site1)".
                    columnName = columnNameArray[i] + (m_Group_Selection == -1 ? "" : " (") + GroupColNameArray[i] + (m_Group_Selection == -1 ? "" : ")");
                }

                BTVS_NoNDs_Gamma_Body(outF, isFull, K_User, nBoot, columnName, confCoef, Coverage, Raw_DataArray);
            }

            // The window is shown only after every column is written, and one log entry is made
            // for the whole run.
            outputWindow.Show();
            LogMessage.LogInformation("Generated Gamma Background BTV results for uncensored data!");
        }

        /// <summary>
        /// Prints the title and the user's option settings in rows split 3/9 across the 12-unit
        /// width, reading the same varValTable entries as BTVS_NoNDs_Gamma.
        /// </summary>
        private void BTVS_NoNDs_Gamma_Header(IOutputFormatter outputF)
        {
            // text is reused for every row. fontUser is left at default values, which is
            // FontStyle.Regular, so only the first two rows are bold.
            object[] text = new object[2];
            int[] sectionWidth = { 3, 9 };
            FontStyle[] font = { FontStyle.Bold, FontStyle.Bold };
            FontStyle[] fontUser = new FontStyle[2];
            Color[] fontColor = { Color.Black, Color.Black };
            Color[] fontUserColor = { Color.Black, Color.Black };
            char[] alignment = { 'r', 'l' };

            text[0] = "";
            text[1] = "Gamma Background Statistics for Uncensored Full Data Sets";
            outputF.PrintLine(text, sectionWidth, font, fontColor, alignment);

            text[0] = "User Selected Options";
            text[1] = "";
            outputF.PrintLine(text, sectionWidth, font, fontUserColor, alignment);

            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + ProLib.SForm.Date_Time_String);

            text[0] = "From File   ";
            text[1] = pathName;
            outputF.PrintLine(text, sectionWidth, fontUser, fontUserColor, alignment);

            text[0] = "Full Precision   ";
            text[1] = ((Boolean)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
            outputF.PrintLine(text, sectionWidth, fontUser, fontUserColor, alignment);

            string tmp = ProLib.SForm.get_Confidence_Coefficient_String((Double)varValTable[VAR.d_BS_FULL_GAMMA_CC]) + "%";
            text[0] = "Confidence Coefficient   ";
            // TrimStart removes any leading spaces in the formatted percentage, so the value sits
            // flush against the left-aligned column.
            text[1] = tmp.TrimStart(' ');
            outputF.PrintLine(text, sectionWidth, fontUser, fontUserColor, alignment);

            tmp = ProLib.SForm.get_Confidence_Coefficient_String((Double)varValTable[VAR.d_BS_FULL_GAMMA_COVERAGE]) + "%";
            text[0] = "Coverage   ";
            text[1] = tmp.TrimStart(' ');
            outputF.PrintLine(text, sectionWidth, fontUser, fontUserColor, alignment);

            int tmp2 = (int)varValTable[VAR.i_BS_FULL_GAMMA_NBOOT];
            text[0] = "Number of Bootstrap Operations   ";
            text[1] = tmp2.ToString();
            outputF.PrintLine(text, sectionWidth, fontUser, fontUserColor, alignment);
            // The empty heading closes the header block before the per-column output begins.
            outputF.PrintHeading("", 12, Color.Black);
        }
    }
}
