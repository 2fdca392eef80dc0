/*
 * Builds report sections for data sets that have no nondetects. UCLS_NoNDs_Normal_Body takes one
 * column of values and computes summary statistics, normal goodness-of-fit results, gamma and
 * log-based quantities, and a set of UCLs. When the data pass either normal test and the
 * confidence coefficient is exactly 0.95, it asks calc_Recommendation_Code_Normal_Distribution
 * which UCL to suggest; then it writes everything to the IOutputFormatter in a fixed order.
 * UCLS_NoNDs_Gamma reads its options from varValTable and loads the selected columns through dal.
 * It prints a header once through UCLS_NoNDs_Gamma_Header, then calls UCLS_NoNDs_Gamma_Body for
 * each column, and shows the window only after every column has been written.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ProLib;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Writes one column's normal-distribution section. All statistics, tests and UCLs are
        /// computed first, and only then is output produced. fp_Flag is passed to every
        /// SForm.get_String call, and nboot reaches only the bootstrap UCL calls. ConfCoef sets the
        /// level of the t, adjusted-CLT, modified-t, gamma and H UCLs. The Chebyshev UCLs used by
        /// the recommendation are computed at fixed 0.95, 0.975 and 0.99 levels.
        /// </summary>
        private void UCLS_NoNDs_Normal_Body(IOutputFormatter outF, bool fp_Flag, int nboot, string columnName, double ConfCoef,
            double[] raw_dataArray)
        {
            // Each width array has one entry per cell passed to the matching print call. For
            // example, col_widths_4_col goes with PrintSplitTwoBothColumns calls that pass two
            // label/value pairs on one row.
            int[] col_widths_2_col = new int[2] { 6, 6 };
            int[] col_widths_2_col_HUCL = new int[2] { 4, 8 };
            int[] col_widths_3_col = new int[3] { 5, 1, 6 };
            int[] col_widths_3_col_HUCL = new int[3] { 6, 5, 1 };
            int[] col_widths_4_col = new int[4] { 5, 1, 5, 1 };
            int[] col_Single_Arsenic = new int[4] { 9, 1, 1, 1 };
            int[] col_widths_1_str_4_col = new int[5] { 8, 1, 1, 1, 1 };
            int[] col_widths_2_labels_4_col = new int[5] { 8, 1, 1, 1, 1 };
            int[] col_Variance_Reduction = new int[6] { 6, 2, 1, 1, 1, 1 };
            int[] col_Missing_NDs = new int[6] { 4, 1, 1, 4, 1, 1 };
            // str_ConfCoef is followed by "%" in the UCL table labels, so those labels track
            // ConfCoef. The recommendation labels in the switch below are fixed at 95%.
            string str_ConfCoef = SForm.get_Confidence_Coefficient_String(ConfCoef);
            string str_ConfCoef90Per = SForm.get_Confidence_Coefficient_String(0.90);
            string str_ConfCoef95Per = SForm.get_Confidence_Coefficient_String(0.95);
            string str_ConfCoef975Per = SForm.get_Confidence_Coefficient_String(0.975);
            string str_ConfCoef99Per = SForm.get_Confidence_Coefficient_String(0.99);
            // The missing-observation count and the working array both come from raw_dataArray.
            // After dataArray is built, every statistic, test and UCL in this method uses numObs
            // with dataArray, and never the raw array.
            int numObs_NDRemoved = PStat.calc_Number_Observations(raw_dataArray);
            int numNO_Obs = PStat.get_No_Observation_Count(numObs_NDRemoved, raw_dataArray);
            double[] dataArray = PStat.get_Data_Fix_Data_Array(numObs_NDRemoved, raw_dataArray);
            int numObs = PStat.calc_Number_Observations(dataArray);
            // Distinct count and numNO_Obs only feed the General Statistics rows.
            int numDistinctObs = Calc.Distinct_Count(numObs, dataArray);
            numObs_NDRemoved = PStat.calc_Number_Observations(dataArray);
            double Min = GStat.calc_Minimum(numObs, dataArray);
            double Max = GStat.calc_Maximum(numObs, dataArray);
            double mean = GStat.calc_Mean(numObs, dataArray);
            double Med = GStat.calc_Median(numObs, dataArray);
            double Var = GStat.calc_Variance(numObs, mean, dataArray);
            double sd = GStat.calc_Standard_Deviation(Var);
            double CV = GStat.calc_Coefficient_of_Variation(mean, sd);
            double SE_Of_Mean = GStat.calc_Standard_Error_of_the_Mean(numObs, sd);

            // Skewness stays NaN when get_Skewness_NA_Flag reports it cannot be computed for this
            // numObs and sd. A NaN prints through get_String, and the later skewness < 0 test is
            // false for NaN, so the negative-skew note is skipped.
            double skewness = double.NaN;
            if (!Test.get_Skewness_NA_Flag(numObs, sd))
            {
                skewness = GStat.calc_Skewness(numObs, mean, sd, dataArray);
            }

            // These three UCLs are shown in the Normal UCL table and can also be the suggested
            // UCL. The Student_T cases use t_UCLMean, and the Modified_T cases use modT_UCLMean.
            double t_UCLMean = UCL.calc_Student_T_UCL(numObs, ConfCoef, mean, Var);
            double adjusted_CLT_UCLMean = UCL.calc_Adjusted_CLT_UCL(numObs, ConfCoef, mean, sd, dataArray);
            double modT_UCLMean = UCL.calc_Modified_T_UCL(numObs, ConfCoef, mean, Var, dataArray);

            bool normalLilliefors = false;
            bool normalShapiro = false;
            bool is_Approximate_Normal = Test.is_Approximate_Norm_Distribution(numObs, 0.99, dataArray); 

            // Compute Shapiro-Wilk Statistic
            double Shapiro_Stat = double.NaN;
            double Shapiro_Critical = double.NaN;
            double Shapiro_P = double.NaN;
            // Shapiro-Wilk is run two ways. For n <= 50 the statistic is compared with the 0.99
            // critical value, and Shapiro_P stays NaN. For n > 50 a p-value is derived and the
            // test passes when p >= 0.01, while Shapiro_Critical stays NaN. For example, n = 60
            // with p = 0.02 passes. The output section relies on which of these two stays NaN to
            // pick its rows.
            if (numObs <= 50)
            {
                Shapiro_Stat = GOF.calc_Shapiro_Wilk_Test(numObs, dataArray);
                Shapiro_Critical = GOF.calc_Shapiro_Wilk_Critical(numObs, 0.99);
                normalShapiro = Test.is_Normal_Distribution_Shapiro_Wilk(Shapiro_Stat, Shapiro_Critical);
            }
            else
            {
                GOF.Derive_Shapiro_Wilk(numObs, dataArray, out Shapiro_Stat, out Shapiro_P);
                normalShapiro = Shapiro_P >= 0.01;
            }

            // Lilliefors runs for every sample size at the 0.99 level, so the normal verdict
            // always has this second test.
            double Lilliefors_Stat = GOF.calc_Lilliefors_Test(numObs, dataArray);
            double Lilliefors_Critical = GOF.calc_Lilliefors_Critical(numObs, 0.99);
            normalLilliefors = Test.is_Normal_Distribution_Lilliefors(Lilliefors_Stat, Lilliefors_Critical);

            // Both flags are built from the Shapiro-Wilk and Lilliefors results. If Shapiro-Wilk
            // passes and Lilliefors fails, the strict flag is false and the approximate flag is
            // true, so GOF_message_Norm becomes the "Approximate Normal" text.
            bool AD_KS_Normal_Test = normalShapiro && normalLilliefors;
            bool AD_KS_Approx_Normal_Test = normalShapiro || normalLilliefors;

            // All three messages start as the failing text and are switched to the passing text
            // only by the test flags below.
            string GOF_message_Norm = "Data Not Normal at 1% Significance Level";
            string GOF_message_Shapiro = "Data Not Normal at 1% Significance Level";
            string GOF_message_Lillie = "Data Not Normal at 1% Significance Level";
            if (AD_KS_Normal_Test)
            {
                GOF_message_Norm = "Data appear Normal at 1% Significance Level";
            }
            else if (AD_KS_Approx_Normal_Test)
            {
                GOF_message_Norm = "Data appear Approximate Normal at 1% Significance Level";
            }
            if (normalShapiro)
            {
                GOF_message_Shapiro = "Data appear Normal at 1% Significance Level";
            }
            if (normalLilliefors)
            {
                GOF_message_Lillie = "Data appear Normal at 1% Significance Level";
            }
            // ----------------
            // Start of Gamma Stuff
            // ----------------
            double K_Hat = double.NaN;
            double K_Star = double.NaN;
            double Theta_Hat = double.NaN;
            double Theta_Star = double.NaN;
            double Beta_Hat = double.NaN;
            double NU_Hat = double.NaN;
            double NU_Star = double.NaN;
            double Approx_Chi_Sq = double.NaN;
            double Adj_Chi_Sq = double.NaN;
            double Approx_Gamma_UCL = double.NaN;
            double Ad_Gamma_UCL = double.NaN;

            bool can_Calc_K_Hat = Test.can_Calc_K_Hat(numObs, dataArray);
            if (can_Calc_K_Hat)
            {
                K_Hat = GAM.calc_K_Hat(numObs, dataArray);
                K_Star = GAM.calc_K_Star(numObs, K_Hat);
                Theta_Hat = GAM.calc_Theta_Hat(mean, K_Hat);
                Theta_Star = GAM.calc_Theta_Star(mean, K_Star);
                // Beta_Hat equals Theta_Star times the square root of K_Star for non-negative
                // Theta_Star. For example, K_Star = 4 and Theta_Star = 2.5 give sqrt(4 * 6.25) =
                // 5.
                Beta_Hat = System.Math.Sqrt(K_Star * Theta_Star * Theta_Star);
                NU_Hat = GAM.calc_NU_Hat(numObs, K_Hat);
                NU_Star = GAM.calc_NU_Star(numObs, K_Star);
                Approx_Chi_Sq = GAM.calc_Approximate_Chi_Square_Value(numObs, ConfCoef, dataArray);
                double Beta_Ratio = double.NaN;
                // The adjusted chi-square value is computed only when can_Calc_Crit_Beta allows it
                // for this n and ConfCoef; otherwise Adj_Chi_Sq stays NaN.
                if (Test.can_Calc_Crit_Beta(numObs, ConfCoef))
                {
                    Beta_Ratio = Calc.Crit_Beta(numObs, ConfCoef);
                    Adj_Chi_Sq = GAM.calc_Adjusted_Chi_Square_Value(numObs, ConfCoef, dataArray); 
                }
                Approx_Gamma_UCL = UCL.calc_Approximate_Gamma_UCL(numObs, ConfCoef, dataArray);
                // When the NA flag is set, Ad_Gamma_UCL is NaN. If the Adjusted_Gamma case is then
                // chosen, it raises UCLIsNAFlag instead of comparing with Max.
                if (Test.get_Adjusted_Gamma_UCL_NA_Flag(numObs, ConfCoef))
                {
                    Ad_Gamma_UCL = double.NaN;
                }
                else
                {
                    Ad_Gamma_UCL = UCL.calc_Adjusted_Gamma_UCL(numObs, ConfCoef, dataArray);
                }
            }

            // These two flags are checked only in the recommendation chain, and only after both
            // normal tests have failed. They pick the gamma hint text and set appDistTable.
            bool gammaValid = Test.is_Gamma_Distribution(numObs, dataArray);
            bool approxGammaValid = Test.is_Approximate_Gamma_Distribution(numObs, dataArray);

            double Ad_Sq = double.NaN;
            double Ad_Critical = double.NaN;
            double Ks_D = double.NaN;
            double Ks_Critical = double.NaN;
            // Anderson-Darling and Kolmogorov-Smirnov values use K_Hat at the 0.95 level and stay
            // NaN when K_Hat cannot be computed.
            if (can_Calc_K_Hat)
            {
                Ad_Critical = GOF.calc_Anderson_Darling_Critical_Value(numObs, 0.95, K_Hat);
                Ad_Sq = GOF.calc_Anderson_Darling_A_Square_Value(numObs, dataArray);
                Ks_Critical = GOF.calc_Kolmogorov_Smirnov_Critical_Value(numObs, 0.95, K_Hat);
                Ks_D = GOF.calc_Kolmogorov_Smirnov_D_Value(numObs, dataArray);
            }

            bool gammaAd = Test.is_AD_Gamma_Distribution(Ad_Sq, Ad_Critical);
            bool gammaKs = Test.is_KS_Gamma_Distribution(Ks_D, Ks_Critical);

            bool is_Approximate_LogNormal = false;
            double LogData_Mean = double.NaN;
            double LogData_Variance = double.NaN;
            double LogData_sd = double.NaN;
            double mvue_Log_Mean = double.NaN;
            double mvue_Log_SD = double.NaN;
            double H_UCL = double.NaN;
            double chebUCL_95_TTest = double.NaN;
            double chebUCL_975_TTest = double.NaN;
            double chebUCL_99_TTest = double.NaN;
            double[] transformedData = null;
            // The assignment inside the condition makes is_Approximate_LogNormal mean only that
            // the data can be log-transformed. It gates the log statistics, the lognormal tests,
            // and the "SD of logged Data" row. transformedData stays null otherwise, and every
            // later use sits behind the same flag.
            if (is_Approximate_LogNormal = Test.is_Log_Transformable(numObs, dataArray))
            {
                transformedData = Transform.get_Log_Transformed_Array(numObs, dataArray);
                double t_Min = GStat.calc_Minimum(numObs, transformedData);
                double t_Max = GStat.calc_Maximum(numObs, transformedData);
                LogData_Mean = GStat.calc_Mean(numObs, transformedData);
                LogData_Variance = GStat.calc_Variance(numObs, transformedData);
                LogData_sd = GStat.calc_Standard_Deviation(LogData_Variance);

                // The MVUE mean and standard error feed the Chebyshev MVUE UCLs. The 0.95, 0.975
                // and 0.99 results are the values behind the Cheb_MUVE cases of the switch.
                mvue_Log_Mean = MVUE.calc_MVUE_Mean(numObs, LogData_Mean, LogData_Variance);
                mvue_Log_SD = MVUE.calc_MVUE_SE_of_Mean(numObs, LogData_Mean, LogData_Variance);
                // H_UCL is computed only when can_Calc_H_UCL_For_Data accepts n, ConfCoef and the
                // log SD. Otherwise it is NaN; the HUCL cases then print NaN without raising
                // UCLIsNAFlag, because NaN > Max is false.
                if (Test.can_Calc_H_UCL_For_Data(numObs, ConfCoef, LogData_sd))
                {
                    H_UCL = UCL.calc_H_UCL(numObs, ConfCoef, LogData_Mean, LogData_sd);
                }
                else
                {
                    H_UCL = double.NaN;
                }

                double muve_Log_UCL = UCL.calc_MVUE_Chebyshev_UCL(ConfCoef, mvue_Log_Mean, mvue_Log_SD);
                double muve_Log_UCL90 = UCL.calc_MVUE_Chebyshev_UCL(0.90, mvue_Log_Mean, mvue_Log_SD);
                chebUCL_95_TTest = UCL.calc_MVUE_Chebyshev_UCL(0.95, mvue_Log_Mean, mvue_Log_SD);
                chebUCL_975_TTest = UCL.calc_MVUE_Chebyshev_UCL(0.975, mvue_Log_Mean, mvue_Log_SD);
                chebUCL_99_TTest = UCL.calc_MVUE_Chebyshev_UCL(0.99, mvue_Log_Mean, mvue_Log_SD);
            }

            // Test for Lognormal Distribution
            bool lnormShapiro = false;
            bool lnormLilliefors = false;
            double Shapiro_Stat_L = double.NaN;
            double Shapiro_Critical_L = double.NaN;
            double Shapiro_P_L = double.NaN;
            double Lilliefors_Stat_L = double.NaN;
            double Lilliefors_Critical_L = double.NaN;
            if (is_Approximate_LogNormal)
            {
                if (numObs <= 50)
                {
                    Shapiro_Stat_L = GOF.calc_Shapiro_Wilk_Test(numObs, transformedData);
                    Shapiro_Critical_L = GOF.calc_Shapiro_Wilk_Critical(numObs, 0.90);
                    lnormShapiro = Test.is_Lognormal_Distribution_Shapiro_Wilk(Shapiro_Stat_L, Shapiro_Critical_L);
                }
                else
                {
                    GOF.Derive_Shapiro_Wilk(numObs, transformedData, out Shapiro_Stat_L, out Shapiro_P_L);
                    lnormShapiro = Shapiro_P_L >= 0.1;
                }

                Lilliefors_Stat_L = GOF.calc_Lilliefors_Test(numObs, transformedData);
                Lilliefors_Critical_L = GOF.calc_Lilliefors_Critical(numObs, 0.90);
                lnormLilliefors = Test.is_Lognormal_Distribution_Lilliefors(Lilliefors_Stat_L, Lilliefors_Critical_L);
            }
            UCL.calc_Adjusted_CLT_UCL(numObs, ConfCoef, mean, sd, dataArray); 
            UCL.calc_Modified_T_UCL(numObs, ConfCoef, mean, Var, dataArray); 

            UCL.calc_Central_Limit_Theorem_UCL(numObs, ConfCoef, mean, Var);
            UCL.calc_Jackknife_UCL(numObs, ConfCoef, dataArray);

            // compute standard bootstrap UCL; and t-UCL
            UCL.calc_Standard_Bootstrap_UCL(numObs, nboot, ConfCoef, dataArray);
            // The bootstrap t and Hall's results are kept because the Boot_T_OR_Halls, Bootstrap_T
            // and Halls_Bootstrap cases print them. Each call receives nboot.
            double Bootstrap_T_UCLMean = UCL.calc_Bootstrap_T_UCL(numObs, nboot, ConfCoef, dataArray);
            double Halls_UCLMean = UCL.calc_Halls_Bootstrap_UCL(numObs, nboot, ConfCoef, dataArray);
            UCL.calc_Percentile_Bootstrap_UCL(numObs, nboot, ConfCoef, dataArray);
            UCL.calc_BCA_Bootstrap_UCL(numObs, nboot, ConfCoef, dataArray);
            UCL.calc_Chebyshev_UCL(numObs, ConfCoef, mean, Var);
            UCL.calc_Chebyshev_UCL(numObs, 0.90, mean, Var);
            // Fixed-level Chebyshev (Mean, Sd) UCLs back the Cheb_Mean_SD_95, _975 and _99 cases,
            // whatever ConfCoef is.
            double chebUCL_95 = UCL.calc_Chebyshev_UCL(numObs, 0.95, mean, Var);
            double chebUCL_975 = UCL.calc_Chebyshev_UCL(numObs, 0.975, mean, Var);
            double chebUCL_99 = UCL.calc_Chebyshev_UCL(numObs, 0.99, mean, Var);

            /***************Used to Recommend UCLs */
            bool UCL_Warning_flag = (ConfCoef != 0.95);
            Formatter.UCL_Table table_used = Formatter.UCL_Table.NONE;
            // The two arrays run in parallel: index k of UCL_message_Line is the label and index k
            // of str_UCL_Line is the formatted value for the same suggested UCL.
            string[] UCL_message_Line = new string[3];
            string[] str_UCL_Line = new string[3];
            bool UCL_Greater_Max_flag = false;
            bool UCLIsNAFlag = false;
            bool isGreaterThanHUCL = false;
            // line not displayed if empty string
            str_UCL_Line[0] = "";
            str_UCL_Line[1] = "";
            str_UCL_Line[2] = "";
            // line not displayed if empty string
            UCL_message_Line[0] = "   Recommendation Provided only for 95% Confidence Coefficient";
            UCL_message_Line[1] = "";
            UCL_message_Line[2] = "";

            // appDistTable is false when both normal tests pass and true when only one passes.
            // Next, it is false when both gamma flags hold and true when only the approximate one
            // does; in every other case it stays false. For example, passing only Lilliefors gives
            // true. It is passed to Approximate_Warning_Recommendation_Note at 0.95.
            bool appDistTable = false;
            if (AD_KS_Normal_Test && AD_KS_Approx_Normal_Test)
            {
                appDistTable = false;
            }
            else if (AD_KS_Approx_Normal_Test)
            {
                appDistTable = true;
            }
            else if (gammaValid && approxGammaValid)
            {
                appDistTable = false;
            }
            else if (approxGammaValid)
            {
                appDistTable = true;
            }

            if (normalShapiro && normalLilliefors)
            {
                table_used = calc_Recommendation_Code_Normal_Distribution(numObs, dataArray);
            }
            else if (normalShapiro || normalLilliefors)
            {
                table_used = calc_Recommendation_Code_Normal_Distribution(numObs, dataArray);
            }
            else if (gammaValid)
            {
                UCL_message_Line[0] = "Data appear Gamma, May want to try Gamma Distribution";
            }
            else if (approxGammaValid)
            {
                UCL_message_Line[0] = "Data appear Approximate Gamma, May want to try Gamma Distribution";
            }
            else if (lnormShapiro && lnormLilliefors)
            {
                UCL_message_Line[0] = "Data appear Lognormal, May want to try Lognormal Distribution";
            }
            else if (lnormShapiro || lnormLilliefors)
            {
                UCL_message_Line[0] = "Data appear Approximate Lognormal, May want to try Lognormal Distribution";
            }
            else
            {
                UCL_message_Line[0] = "Data do not follow a Discernible Distribution, May want to try Nonparametric UCLs";
            }
            // set UCL table flag
            if (UCL_Warning_flag == false)
            {
                switch (table_used)
                {
                    case Formatter.UCL_Table.Adjusted_Gamma:
                        {
                            str_UCL_Line[0] = SForm.get_String(fp_Flag, Ad_Gamma_UCL);
                            if (double.IsNaN(Ad_Gamma_UCL))
                            {
                                UCLIsNAFlag = true;
                            }
                            else if (Ad_Gamma_UCL > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[0] = "95% Adjusted Gamma UCL";
                            break;
                        }
                    case Formatter.UCL_Table.Approximate_Gamma:
                        {
                            str_UCL_Line[0] = SForm.get_String(fp_Flag, Approx_Gamma_UCL);
                            if (double.IsNaN(Approx_Gamma_UCL))
                            {
                                UCLIsNAFlag = true;
                            }
                            else if (Approx_Gamma_UCL > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[0] = "95% Approximate Gamma UCL";
                            break;
                        }
                    // Two options go on one row. isGreaterThanHUCL turns on the later note that
                    // points to the 97.5% or 99% Chebyshev UCL when a bootstrap value is
                    // unreasonably large.
                    case Formatter.UCL_Table.Boot_T_OR_Halls:
                        {
                            str_UCL_Line[0] = SForm.get_String(fp_Flag, Bootstrap_T_UCLMean);
                            if (Bootstrap_T_UCLMean > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[0] = "95% Bootstrap t UCL";
                            str_UCL_Line[1] = SForm.get_String(fp_Flag, Halls_UCLMean);
                            if (Halls_UCLMean > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[1] = "or 95% Halls Bootstrap UCL";
                            isGreaterThanHUCL = true;
                            break;
                        }
                    case Formatter.UCL_Table.Bootstrap_T:
                        {
                            UCL_message_Line[0] = "95% Bootstrap t UCL";
                            str_UCL_Line[0] = SForm.get_String(fp_Flag, Bootstrap_T_UCLMean);
                            if (Bootstrap_T_UCLMean > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            isGreaterThanHUCL = true;
                            break;
                        }
                    case Formatter.UCL_Table.Cheb_Mean_SD_95:
                        {
                            str_UCL_Line[0] = SForm.get_String(fp_Flag, chebUCL_95);
                            if (chebUCL_95 > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[0] = "95% Chebyshev (Mean, Sd) UCL";
                            break;
                        }
                    case Formatter.UCL_Table.Cheb_Mean_SD_975:
                        {
                            str_UCL_Line[0] = SForm.get_String(fp_Flag, chebUCL_975);
                            if (chebUCL_975 > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[0] = "97.5% Chebyshev (Mean, Sd) UCL";
                            break;
                        }
                    case Formatter.UCL_Table.Cheb_Mean_SD_99:
                        {
                            str_UCL_Line[0] = SForm.get_String(fp_Flag, chebUCL_99);
                            if (chebUCL_99 > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[0] = "99% Chebyshev (Mean, Sd) UCL";
                            break;
                        }
                    case Formatter.UCL_Table.Cheb_MUVE_95:
                        {
                            str_UCL_Line[0] = SForm.get_String(fp_Flag, chebUCL_95_TTest);
                            if (chebUCL_95_TTest > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[0] = "95% Chebyshev (MVUE) UCL";
                            break;
                        }
                    case Formatter.UCL_Table.Cheb_MUVE_975:
                        {
                            str_UCL_Line[0] = SForm.get_String(fp_Flag, chebUCL_975_TTest);
                            if (chebUCL_975_TTest > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[0] = "97.5% Chebyshev (MVUE) UCL";
                            break;
                        }
                    case Formatter.UCL_Table.Cheb_MUVE_99:
                        {
                            str_UCL_Line[0] = SForm.get_String(fp_Flag, chebUCL_99_TTest);
                            if (chebUCL_99_TTest > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[0] = "99% Chebyshev (MVUE) UCL";
                            break;
                        }
                    // Hall's alone also sets isGreaterThanHUCL, so the same bootstrap note is
                    // printed.
                    case Formatter.UCL_Table.Halls_Bootstrap:
                        {
                            str_UCL_Line[0] = SForm.get_String(fp_Flag, Halls_UCLMean);
                            isGreaterThanHUCL = true;
                            if (Halls_UCLMean > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[0] = "95% Hall's Bootstrap UCL";
                            break;
                        }
                    case Formatter.UCL_Table.HUCL:
                        {
                            str_UCL_Line[0] = SForm.get_String(fp_Flag, H_UCL);
                            if (H_UCL > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[0] = "95% H-UCL";
                            break;
                        }
                    case Formatter.UCL_Table.Student_T:
                        {
                            str_UCL_Line[0] = SForm.get_String(fp_Flag, t_UCLMean);
                            if (double.IsNaN(t_UCLMean))
                            {
                                UCLIsNAFlag = true;
                            }
                            else if (t_UCLMean > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[0] = "95% Student's-t UCL";
                            break;
                        }
                    case Formatter.UCL_Table.Student_T_OR_Modified_T:
                        {
                            str_UCL_Line[0] = SForm.get_String(fp_Flag, t_UCLMean);
                            if (t_UCLMean > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[0] = "95% Student's-t UCL";
                            str_UCL_Line[1] = SForm.get_String(fp_Flag, modT_UCLMean);
                            if (modT_UCLMean > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[1] = "or 95% Modified-t UCL";
                            break;
                        }
                    case Formatter.UCL_Table.Student_T_OR_Modified_T_OR_HUCL:
                        {
                            str_UCL_Line[0] = SForm.get_String(fp_Flag, t_UCLMean);
                            if (t_UCLMean > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[0] = "95% Student's-t UCL";
                            str_UCL_Line[1] = SForm.get_String(fp_Flag, modT_UCLMean);
                            if (modT_UCLMean > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[1] = "or 95% Modified-t UCL";
                            str_UCL_Line[2] = SForm.get_String(fp_Flag, H_UCL);
                            if (H_UCL > Max)
                            {
                                UCL_Greater_Max_flag = true;
                            }
                            UCL_message_Line[2] = "or 95% H-UCL";
                            break;
                        }
                    case Formatter.UCL_Table.NONE:
                        {
                            UCL_Warning_flag = true;
                            break;
                        }
                }
            }
            // ---------------GENERATE OUTPUT BELOW
            outF.PrintBlankLine();

            // Output begins with the column name left-aligned, then the centred "General
            // Statistics" title.
            outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Black, 'l', columnName);
            outF.PrintBlankLine();
            outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Black, 'c', "General Statistics");
            outF.PrintSplitTwoBothColumns(col_widths_4_col, "Total Number of Observations", SForm.get_String(fp_Flag, numObs),
                "Number of Distinct Observations", SForm.get_String(fp_Flag, numDistinctObs));
            // Empty left cells place the missing-observation count in the right-hand pair of the
            // row.
            outF.PrintSplitTwoBothColumns(col_widths_4_col, "", "",  
                "Number of Missing Observations", SForm.get_String(fp_Flag, numNO_Obs));
            outF.PrintSplitTwoBothColumns(col_widths_4_col, "Minimum", SForm.get_String(fp_Flag, Min),
                "Mean", SForm.get_String(fp_Flag, mean));
            outF.PrintSplitTwoBothColumns(col_widths_4_col, "Maximum", SForm.get_String(fp_Flag, Max),
                "Median", SForm.get_String(fp_Flag, Med));
            
            // The validation runs after the first General Statistics rows are written. A column
            // that fails still shows counts, minimum, maximum, mean and median, and the method
            // returns before any GOF or UCL output.
            if (validate.Failed_No_NDs(numObs, dataArray, columnName, outF))
            {
                return;
            }
           // The right-hand cell shows the SD of the logged data when a log transform was
           // possible; otherwise it shows the standard error of the mean.
           if (is_Approximate_LogNormal)
               {
                  outF.PrintSplitTwoBothColumns(col_widths_4_col, "SD", SForm.get_String(fp_Flag, sd),
                   "SD of logged Data", SForm.get_String(fp_Flag, LogData_sd));
               }
           else
               {
               outF.PrintSplitTwoBothColumns(col_widths_4_col, "SD", SForm.get_String(fp_Flag, sd),
              "Std. Error of Mean", SForm.get_String(fp_Flag, SE_Of_Mean));
               }
            outF.PrintSplitTwoBothColumns(col_widths_4_col, "Coefficient of Variation", SForm.get_String(fp_Flag, CV),
                "Skewness", SForm.get_String(fp_Flag, skewness));

            // A fixed five-line small-sample note is printed for any numObs below 10.
            if (numObs < 10)
            {
                outF.PrintBlankLine();
                outF.PrintWarningLine("Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
                outF.PrintWarningLine("refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance, ");
                outF.PrintWarningLine("but note that ITRC may recommend the t-UCL or the Chebyshev UCL for small sample sizes (n < 7).");
                outF.PrintWarningLine(" The Chebyshev UCL often results in gross overestimates of the mean.");
                outF.PrintWarningLine(" Refer to the LorriRa 5.2 Technical Guide for a discussion of the Chebyshev UCL.");
            }

            outF.PrintBlankLine();
            outF.PrintTitleLine(12, "Normal GOF Test");
            // There are three paths. With n < 3, only a message is printed. If either Shapiro-Wilk
            // value is NaN (every n > 50 qualifies, since its critical value stays NaN), the
            // second path prints whatever is available. The last path is for n <= 50 with both
            // values present.
            if (numObs < 3)
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Not Enough Data to Perform GOF Test");
            }
            else if (double.IsNaN(Shapiro_Stat) || (double.IsNaN(Shapiro_Critical)))
            {
                // With no Lilliefors result here, the whole block reduces to "Cannot Perform GOF
                // Test", even if a Shapiro-Wilk p-value exists.
                if (double.IsNaN(Lilliefors_Stat) || (double.IsNaN(Lilliefors_Critical)))
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannot Perform GOF Test");
                }
                else
                {
                    // For n > 50 Shapiro_P is set, so the p-value rows print for n up to 2000. For
                    // example, n = 80 prints the statistic and its p-value. At n >= 2001 no
                    // Shapiro-Wilk rows are printed.
                    if ((!double.IsNaN(Shapiro_Critical)) || (!double.IsNaN(Shapiro_P)))
                    {
                        if (numObs <= 50)
                        {
                            outF.PrintSplitTwoColumnTitle(col_widths_3_col, "Shapiro Wilk Test Statistic", SForm.get_String(fp_Flag, Shapiro_Stat), "Shapiro Wilk GOF Test");
                            outF.PrintSplitTwoColumnTitle(col_widths_3_col, "1% Shapiro Wilk Critical Value", SForm.get_String(fp_Flag, Shapiro_Critical), System.Drawing.FontStyle.Regular, GOF_message_Shapiro);
                        }
                        else if (numObs < 2001)
                        {
                            outF.PrintSplitTwoColumnTitle(col_widths_3_col, "Shapiro Wilk Test Statistic", SForm.get_String(fp_Flag, Shapiro_Stat), "Normal GOF Test");
                            outF.PrintSplitTwoColumnTitle(col_widths_3_col, "1% Shapiro Wilk P Value", SForm.get_String(fp_Flag, Shapiro_P), System.Drawing.FontStyle.Regular, GOF_message_Shapiro);
                        }
                    }
                    if ((!double.IsNaN(Lilliefors_Stat)) && (!double.IsNaN(Lilliefors_Critical)))
                    {
                        outF.PrintSplitTwoColumnTitle(col_widths_3_col, "Lilliefors Test Statistic", SForm.get_String(fp_Flag, Lilliefors_Stat), "Lilliefors GOF Test");
                        outF.PrintSplitTwoColumnTitle(col_widths_3_col, "1% Lilliefors Critical Value", SForm.get_String(fp_Flag, Lilliefors_Critical), System.Drawing.FontStyle.Regular, GOF_message_Lillie);
                    }
                    // The verdict is blue when either test passes and red otherwise. When it
                    // passes with fewer than 10 observations, a reliability note is added.
                    if (AD_KS_Normal_Test || AD_KS_Approx_Normal_Test)
                    {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', GOF_message_Norm);
                        if (numObs < 10)
                        {
                            outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                        }
                    }
                    else
                    {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', GOF_message_Norm);
                    }
                }
            }
            else
            {
                // Both Shapiro-Wilk values are present here, so the critical-value rows print for
                // n <= 50.
                if (numObs <= 50)
                {
                    outF.PrintSplitTwoColumnTitle(col_widths_3_col, "Shapiro Wilk Test Statistic", SForm.get_String(fp_Flag, Shapiro_Stat), "Shapiro Wilk GOF Test");
                    outF.PrintSplitTwoColumnTitle(col_widths_3_col, "1% Shapiro Wilk Critical Value", SForm.get_String(fp_Flag, Shapiro_Critical), System.Drawing.FontStyle.Regular, GOF_message_Shapiro);
                }
                else if (numObs < 2001)
                {
                    outF.PrintSplitTwoColumnTitle(col_widths_3_col, "Shapiro Wilk Test Statistic", SForm.get_String(fp_Flag, Shapiro_Stat), "Normal GOF Test");
                    outF.PrintSplitTwoColumnTitle(col_widths_3_col, "1% Shapiro Wilk P Value", SForm.get_String(fp_Flag, Shapiro_P), System.Drawing.FontStyle.Regular, GOF_message_Shapiro);
                }
                if ((!double.IsNaN(Lilliefors_Stat)) && (!double.IsNaN(Lilliefors_Critical)))
                {
                    outF.PrintSplitTwoColumnTitle(col_widths_3_col, "Lilliefors Test Statistic", SForm.get_String(fp_Flag, Lilliefors_Stat), "Lilliefors GOF Test");
                    outF.PrintSplitTwoColumnTitle(col_widths_3_col, "1% Lilliefors Critical Value", SForm.get_String(fp_Flag, Lilliefors_Critical), System.Drawing.FontStyle.Regular, GOF_message_Lillie);
                }
                if (AD_KS_Normal_Test || AD_KS_Approx_Normal_Test)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', GOF_message_Norm);
                    if (numObs < 10)
                    {
                        outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                    }
                }
                else
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', GOF_message_Norm);
                }
            }
            /*** Normal UCL Table  ******************************/
            outF.PrintBlankLine();
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Assuming Normal Distribution");
            // The table header takes its percentages from ConfCoef. The rows below colour the
            // recommended entries blue only when a recommendation exists.
            outF.PrintSplitTwoTitle_Title(col_widths_2_col, (str_ConfCoef + "% Normal UCL"), (str_ConfCoef + "% UCLs (Adjusted for Skewness)"));
            if (UCL_Warning_flag == false)
            {
                // The Student's-t cell is blue when any t-based option was recommended; the
                // adjusted-CLT cell on the same row stays black.
                if ((table_used == Formatter.UCL_Table.Student_T) || (table_used == Formatter.UCL_Table.Student_T_OR_Modified_T) || (table_used == Formatter.UCL_Table.Student_T_OR_Modified_T_OR_HUCL))
                {
                    outF.PrintSplitTwoBothColumns(col_widths_4_col, System.Drawing.Color.Blue, str_ConfCoef + "% Student's-t UCL", SForm.get_String(fp_Flag, t_UCLMean), System.Drawing.Color.Black, (str_ConfCoef + "% Adjusted-CLT UCL (Chen-1995)"), SForm.get_String(fp_Flag, adjusted_CLT_UCLMean));
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(col_widths_4_col, (str_ConfCoef + "% Student's-t UCL"), SForm.get_String(fp_Flag, t_UCLMean), (str_ConfCoef + "% Adjusted-CLT UCL (Chen-1995)"), SForm.get_String(fp_Flag, adjusted_CLT_UCLMean));
                }
                // Both cells of the modified-t row are blue when modified-t is among the
                // recommended options.
                if ((table_used == Formatter.UCL_Table.Student_T_OR_Modified_T) || (table_used == Formatter.UCL_Table.Student_T_OR_Modified_T_OR_HUCL))
                {
                    outF.PrintSplitTwoBothColumns(col_widths_4_col, System.Drawing.Color.Blue, "", "", System.Drawing.Color.Blue, (str_ConfCoef + "% Modified-t UCL (Johnson-1978)"), SForm.get_String(fp_Flag, modT_UCLMean));
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(col_widths_4_col, "", "", (str_ConfCoef + "% Modified-t UCL (Johnson-1978)"), SForm.get_String(fp_Flag, modT_UCLMean));
                }
            }
            else
            {
                // With no recommendation, both rows print in the plain style with the same values.
                outF.PrintSplitTwoBothColumns(col_widths_4_col, (str_ConfCoef + "% Student's-t UCL"), SForm.get_String(fp_Flag, t_UCLMean), (str_ConfCoef + "% Adjusted-CLT UCL (Chen-1995)"), SForm.get_String(fp_Flag, adjusted_CLT_UCLMean));
                outF.PrintSplitTwoBothColumns(col_widths_4_col, "", "", (str_ConfCoef + "% Modified-t UCL (Johnson-1978)"), SForm.get_String(fp_Flag, modT_UCLMean));
            }
            bool appLogTable = false;
            if (AD_KS_Normal_Test && AD_KS_Approx_Normal_Test)
            {
                appLogTable = false;
            }
            else if (AD_KS_Approx_Normal_Test)
            {
                appLogTable = true;
            }
            else if (gammaValid && approxGammaValid)
            {
                appLogTable = false;
            }
            else if (approxGammaValid)
            {
                appLogTable = true;
            }

            outF.PrintBlankLine();
            outF.PrintTitleLine(12, "Suggested UCL to Use");
            if (UCL_Warning_flag == true)
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', UCL_message_Line[0]);
            }
            else
            {
                if (UCL_message_Line[1] == "")
                {
                    outF.PrintSplitTwoBothColumns(col_widths_4_col, System.Drawing.Color.Blue, UCL_message_Line[0], str_UCL_Line[0],
                        System.Drawing.Color.Blue, "", "");
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(col_widths_4_col, System.Drawing.Color.Blue, UCL_message_Line[0], str_UCL_Line[0],
                        System.Drawing.Color.Blue, UCL_message_Line[1], str_UCL_Line[1]);
                }
                if (UCL_message_Line[2] != "")
                {
                    outF.PrintSplitTwoBothColumns(col_widths_4_col, System.Drawing.Color.Blue, UCL_message_Line[2], str_UCL_Line[2],
                        System.Drawing.Color.Blue, "", "");
                }
                // The three warnings are independent, and each is printed after a blank line in
                // this fixed order.
                if (UCLIsNAFlag)
                {
                    outF.PrintBlankLine();
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Warning: One or more Recommended UCL(s) not available!");
                }
                if (UCL_Greater_Max_flag)
                {
                    outF.PrintBlankLine();
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Recommended UCL exceeds the maximum observation");
                }
                if (isGreaterThanHUCL)
                {
                    outF.PrintBlankLine();
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                        "In Case Bootstrap t and/or Hall's Bootstrap yields an unreasonably large UCL value, use 97.5% or 99% Chebyshev (Mean, Sd) UCL");
                }
            }

            // The same exact 0.95 comparison decides whether the approximation note (driven by
            // appDistTable) and the full recommendation message are added.
            if (ConfCoef == 0.95)
            {
                Approximate_Warning_Recommendation_Note(outF, appDistTable);
                Full_Recommendation_Message(outF);
            }

            // This note shows only for a numeric negative skewness; a NaN skewness never triggers
            // it.
            if (skewness < 0)
            {
                outF.PrintBlankLine();
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                    "Note: For highly negatively-skewed data, confidence limits (e.g., Chen, Johnson, Lognormal, and Gamma) may not be");
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                    "reliable.  Chen's and Johnson's methods provide adjustments for positvely skewed data sets.");
            }
            outF.PrintBlankLine();
        }
        /// <summary>
        /// Gamma Table
        /// </summary>
        public void UCLS_NoNDs_Gamma(ISelectedData selectedData)
        {
            // type_flag records that the first selected index is -1. In that case the first data
            // entry is replaced by BIS.BIS_Full_Data under the name "ISM Data".
            bool type_flag = false;
            // Precision, bootstrap count and confidence coefficient are read from varValTable
            // under the gamma keys. UCLS_NoNDs_Gamma_Header reads the same keys, so the header
            // matches the values used for the body.
            bool fp_Flag = (bool)varValTable[VAR.b_FULL_PRECISION];
            int nboot = (int)varValTable[VAR.i_UCL_FULL_GAMMA_NBOOT];
            double ConfCoef = (double)varValTable[VAR.d_UCL_FULL_GAMMA_CC];
            int grpColNum = selectedData.GetGroupColVar();
            int[] colSelected = selectedData.GetXSelectedColIndices();
            string columnName = "";
            object[] data;
            string[] dataHeader;
            string[] grpHeader = null;
            double[] rawData = null;
            // GetData fills data, dataHeader and grpHeader in parallel, one entry per column or
            // group, and the loop below indexes all three with i.
            dal.GetData(colSelected, grpColNum, out data, out dataHeader, out grpHeader, true);
            // Every column is written into this single output window, and it is shown only after
            // the loop finishes.
            Output outF = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "UCLsNoNDsGamma");
            if (colSelected[0] == -1)
            {
                type_flag = true;
            }
            // The header is printed once, before any column section.
            UCLS_NoNDs_Gamma_Header(outF);
            for (int i = 0; i < data.Length; i++)
            {
                if (type_flag && i == 0)
                {
                    rawData = BIS.BIS_Full_Data;
                    columnName = "ISM Data";
                }
                else
                {
                    rawData = (double[])data[i];
                    // A grouped column gets its group in parentheses; for example, dataHeader
                    // "Lead" with grpHeader "A" gives "Lead (A)". When grpColNum is -1 the
                    // parentheses are left out.
                    columnName = String.Format("{0}{1}{2}{3}", dataHeader[i], grpColNum == -1 ? "" : " (", grpHeader[i], grpColNum == -1 ? "" : ")");
                }
                UCLS_NoNDs_Gamma_Body(outF, fp_Flag, nboot, columnName, ConfCoef, rawData);
            }
            outF.Show();

            // The log entry is written after the window is shown.
            LogMessage.LogInformation("Generated Gamma UCLs results for uncensored data!");
        }
        /// <summary>
        /// UCLS_NoNDs_Gamma_Header(outF)
        /// </summary>
        private void UCLS_NoNDs_Gamma_Header(IOutputFormatter outputF)
        {
            // Single-cell arrays print the centred bold title. The same arrays are reused with an
            // empty string to print the blank row after it.
            object[] strs = new object[1];
            int[] colWidths_Title_CC = new int[] { 12 };
            FontStyle[] fontStyles = new FontStyle[] { FontStyle.Bold };
            Color[] colors = new Color[] { System.Drawing.Color.Black };
            char[] alignments = new char[] { 'c' };

            strs[0] = "Gamma UCL Statistics for Uncensored Full Data Sets";
            outputF.PrintLine(strs, colWidths_Title_CC, fontStyles, colors, alignments);
            strs[0] = "";
            outputF.PrintLine(strs, colWidths_Title_CC, fontStyles, colors, alignments);
            object[] outStr = new object[2];
            int[] widths_2_col = new int[] { 3, 9 };
            // The style array is left with default entries, which are FontStyle.Regular because
            // that member's value is 0, so the option rows print in regular style.
            FontStyle[] printStyles_2_col = new FontStyle[2];
            Color[] colors_2_col = new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black };
            char[] alignments_2_col = new char[] { 'r', 'l' };
            outStr[0] = "User Selected Options";
            outStr[1] = "";
            outputF.PrintLine(outStr, widths_2_col, printStyles_2_col, colors_2_col, alignments_2_col);
            // The date/time row goes through PrintHeaderLine with the same 3 and 9 split as the
            // two-column rows around it.
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
            outStr[0] = "From File   ";
            outStr[1] = pathName;
            outputF.PrintLine(outStr, widths_2_col, printStyles_2_col, colors_2_col, alignments_2_col);
            outStr[0] = "Full Precision   ";
            outStr[1] = (bool)varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF";
            outputF.PrintLine(outStr, widths_2_col, printStyles_2_col, colors_2_col, alignments_2_col);
            // The coefficient string has its leading spaces trimmed and "%" appended, so the value
            // sits flush in its cell.
            string str_conf = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_UCL_FULL_GAMMA_CC]) + "%";
            outStr[0] = "Confidence Coefficient   ";
            outStr[1] = str_conf.TrimStart(' ');
            outputF.PrintLine(outStr, widths_2_col, printStyles_2_col, colors_2_col, alignments_2_col);
            int nboot = (int)varValTable[VAR.i_UCL_FULL_GAMMA_NBOOT];
            outStr[0] = "Number of Bootstrap Operations   ";
            outStr[1] = nboot.ToString();
            outputF.PrintLine(outStr, widths_2_col, printStyles_2_col, colors_2_col, alignments_2_col);
            // An empty heading closes the header block before the per-column sections.
            outputF.PrintHeading("", 12, System.Drawing.Color.Black);
        }

    }
}
