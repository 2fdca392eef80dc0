/*
 * Computes descriptive statistics, normal, gamma and lognormal goodness-of-fit results and a set
 * of bootstrap and Chebyshev UCLs for one column, then writes them as a formatted report with one
 * suggested UCL. The gamma body works in two phases: it computes every value and chooses a
 * recommendation before it prints anything, so the printing blocks only read flags and strings set
 * earlier. A specific recommendation is produced only when ConfCoef is exactly 0.95; any other
 * coefficient gives a hint line or a "cannot be provided" line instead. The public lognormal
 * method reads precision, bootstrap count and confidence coefficient from varValTable, opens an
 * output window, and runs a per-column body for every selected column before showing the window.
 */
using ProLib;
using System;
using System.Drawing;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// This method formats Gamma Method output for UCLs using full precision or normal precision.
        /// </summary>
        /// <param name="outF">IOutputFormatter object.</param>
        /// <param name="fp_Flag">True to use full precision, false otherwise.</param>
        /// <param name="nboot">Bootstrap iteration.</param>
        /// <param name="columnName">Column header name.</param>
        /// <param name="ConfCoef">Confidence coefficient.</param>
        /// <param name="raw_dataArray">Raw data array.</param>
        private void UCLS_NoNDs_Gamma_Body(IOutputFormatter outF, bool fp_Flag, int nboot, string columnName, double ConfCoef, double[] raw_dataArray)
        {
            // Format cell widths.

            int[] pair_And_Title_Widths = { 5, 1, 6 };  // should sum to 13
            // Each width array goes with one print call: pair_And_Title_Widths with
            // PrintSplitTwoColumnTitle in the GOF rows, title_And_Pair_Widths with
            // PrintSplitTwoTitleColumn in the chi-square row, and two_Pair_Widths with every
            // PrintSplitTwoBothColumns row.
            int[] title_And_Pair_Widths = { 6, 5, 1 };  // should sum to 13
            int[] two_Pair_Widths = { 5, 1, 5, 1 };     // should sum to 13
            // sConfCoef is the label prefix for the gamma UCL rows, so those rows show the chosen
            // coefficient rather than a fixed 95.
            string sConfCoef = SForm.get_Confidence_Coefficient_String(ConfCoef);
            string x90 = SForm.get_Confidence_Coefficient_String(0.90);
            string x95 = SForm.get_Confidence_Coefficient_String(0.95);
            string x975 = SForm.get_Confidence_Coefficient_String(0.975);
            string x99 = SForm.get_Confidence_Coefficient_String(0.99);

            // clean array.

            int rdaLen = PStat.calc_Number_Observations(raw_dataArray);
            // The missing count comes from the raw array and is printed as "Number of Missing
            // Observations"; every statistic after this point uses cleaned_daArray and its own
            // count clanLen, not rdaLen.
            int num_NDs_Inc_MVs = PStat.get_No_Observation_Count(rdaLen, raw_dataArray);
            double[] cleaned_daArray = PStat.get_Data_Fix_Data_Array(rdaLen, raw_dataArray);

            //number of observations

            int clanLen = PStat.calc_Number_Observations(cleaned_daArray);

            //distinct observations

            int dist_Count = Calc.Distinct_Count(clanLen, cleaned_daArray);

            // ND Observations. 

            int nd_Count = PStat.calc_Number_Observations(cleaned_daArray);

            //GENERAL STATISTICS

            // minimum value

            double min = GStat.calc_Minimum(clanLen, cleaned_daArray);

            // maximum value

            double max = GStat.calc_Maximum(clanLen, cleaned_daArray);

            // mean value

            double mean = GStat.calc_Mean(clanLen, cleaned_daArray);

            // median value

            double median = GStat.calc_Median(clanLen, cleaned_daArray);

            //sample varience

            double variance = GStat.calc_Variance(clanLen, mean, cleaned_daArray);

            //sample standard deviation

            double sd = GStat.calc_Standard_Deviation(variance);

            // coef of variation

            double cv = GStat.calc_Coefficient_of_Variation(mean, sd);

            // standard error

            double se = GStat.calc_Standard_Error_of_the_Mean(clanLen, sd);

            // skewness

            double skew = double.NaN;

            // When the flag says skewness is not available, skew stays NaN; NaN prints as the
            // skewness value, and because NaN < 0.0 is false it also suppresses the negative-skew
            // note at the end.
            if (!Test.get_Skewness_NA_Flag(clanLen, sd))
            {
                skew = GStat.calc_Skewness(clanLen, mean, sd, cleaned_daArray);
            }

            // student T 95 UCL

            double student95 = UCL.calc_Student_T_UCL(clanLen, ConfCoef, mean, variance);

            //approximate stuff

            double adjusted = UCL.calc_Adjusted_CLT_UCL(clanLen, ConfCoef, mean, sd, cleaned_daArray);
            double modstu95 = UCL.calc_Modified_T_UCL(clanLen, ConfCoef, mean, variance, cleaned_daArray);

            // GOF test: norm

            bool test_isNormal = false;
            bool approx_test_isNormal = Test.is_Approximate_Norm_Distribution(clanLen, 0.99, cleaned_daArray);
            // These start as NaN because only one Shapiro-Wilk path fills them; the small-sample
            // path sets W and sw, the large-sample path sets W and swVal.
            double W = double.NaN;
            double sw = double.NaN;
            double swVal = double.NaN;

            // Up to 50 observations, the W statistic is compared with a tabled critical value at
            // 0.99. Above 50, a p-value is derived instead and compared with 0.01.
            if (clanLen <= 50)
            {
                W = GOF.calc_Shapiro_Wilk_Test(clanLen, cleaned_daArray);
                sw = GOF.calc_Shapiro_Wilk_Critical(clanLen, 0.99);
                test_isNormal = Test.is_Normal_Distribution_Shapiro_Wilk(W, sw);
            }
            else
            {
                GOF.Derive_Shapiro_Wilk(clanLen, cleaned_daArray, out W, out swVal);
                // Normality is accepted when the p-value is at least 0.01; for example, p = 0.03
                // passes and p = 0.004 fails.
                test_isNormal = swVal >= (0.01);
            }

            // Lilliefors runs for every sample size at the same 0.99 level, and its outcome is
            // combined with Shapiro-Wilk in the recommendation chain further down.
            double lsl = GOF.calc_Lilliefors_Test(clanLen, cleaned_daArray);
            double ksl = GOF.calc_Lilliefors_Critical(clanLen, 0.99);
            bool test_isNormalL = Test.is_Normal_Distribution_Lilliefors(lsl, ksl);
            bool test_isNormalF = test_isNormal && test_isNormalL;
            bool test_isNormalT = test_isNormal || test_isNormalL;


            //GAMMA

            bool can_calc_K = false;
            // All gamma values default to NaN, so when K cannot be estimated they stay NaN. If the
            // recommendation switch later picks a gamma UCL in that state, it shows NaN and sets
            // naFlag.
            double K = double.NaN;
            double k_star = double.NaN;
            double theta = double.NaN;
            double theta_star = double.NaN;
            double mle_mean = double.NaN;
            double mle_sd = double.NaN;
            double nu_hat = double.NaN;
            double nu_star = double.NaN;
            double ca_chi_sq_095 = double.NaN;

            double adj_level_of_sig = double.NaN;
            double adj_chi_sq = double.NaN;
            double approx_gammaUCL = double.NaN;
            double adjusted_gamUCL = double.NaN;      

            // The assignment inside the condition stores the result in can_calc_K, which later
            // gates the A-D/K-S critical values and the GOF, Gamma Statistics and gamma UCL output
            // blocks.
            if (can_calc_K = Test.can_Calc_K_Hat(clanLen, cleaned_daArray))
            {
    
                K = GAM.calc_K_Hat(clanLen, cleaned_daArray);
                k_star = GAM.calc_K_Star(clanLen, K);
                theta = GAM.calc_Theta_Hat(mean, K);
                theta_star = GAM.calc_Theta_Star(mean, k_star);
                // The mean and SD are built from the bias-corrected shape and scale: mean =
                // k*theta and sd = sqrt(k*theta^2). For k_star = 2 and theta_star = 3, mle_mean =
                // 6 and mle_sd = sqrt(6*3) = sqrt(18), about 4.243.
                mle_mean = k_star * theta_star;
                mle_sd = Math.Sqrt(mle_mean * theta_star);
                nu_hat = GAM.calc_NU_Hat(clanLen, K);
                nu_star = GAM.calc_NU_Star(clanLen, k_star);
                ca_chi_sq_095 = GAM.calc_Approximate_Chi_Square_Value(clanLen, ConfCoef, cleaned_daArray);

                // The adjusted level of significance and the adjusted chi-square value are
                // computed only when Crit_Beta can be evaluated for this n and ConfCoef; otherwise
                // both print as NaN in the Gamma Statistics block.
                if (Test.can_Calc_Crit_Beta(clanLen, ConfCoef))
                {
                    adj_level_of_sig = Calc.Crit_Beta(clanLen, ConfCoef);  // crit_beta
                    adj_chi_sq = GAM.calc_Adjusted_Chi_Square_Value(clanLen, ConfCoef, cleaned_daArray); //1_99
                }

                //calculate UCL value

                approx_gammaUCL = UCL.calc_Approximate_Gamma_UCL(clanLen, ConfCoef, cleaned_daArray);

                // When the NA flag is set, the adjusted gamma UCL is left as NaN on purpose, so it
                // prints as NaN and, if it is the recommended UCL, raises naFlag.
                if (Test.get_Adjusted_Gamma_UCL_NA_Flag(clanLen, ConfCoef))
                {
                    adjusted_gamUCL = double.NaN;
                }
                else
                {
                    adjusted_gamUCL = UCL.calc_Adjusted_Gamma_UCL(clanLen, ConfCoef, cleaned_daArray);
                }
            }

            //### GAMMA STATISTICS ### 

            // is gamma

            bool test_isGamma = Test.is_Gamma_Distribution(clanLen, cleaned_daArray);
            // Both gamma tests run whether or not K could be estimated. Together they drive gam1,
            // the recommendation chain and approx_Test_isGamma.
            bool test_approx_isGamma = Test.is_Approximate_Gamma_Distribution(clanLen, cleaned_daArray);
            double ad = double.NaN;
            double ks = double.NaN;
            double adcv = double.NaN;
            double kscv = double.NaN;

            // The A-D and K-S critical values depend on the estimated shape K at the 5% level, so
            // they are computed only when K exists; otherwise ad, ks and both critical values stay
            // NaN.
            if (can_calc_K)
            {
                adcv = GOF.calc_Anderson_Darling_Critical_Value(clanLen, 0.95, K);
                ad = GOF.calc_Anderson_Darling_A_Square_Value(clanLen, cleaned_daArray);
                kscv = GOF.calc_Kolmogorov_Smirnov_Critical_Value(clanLen, 0.95, K);
                ks = GOF.calc_Kolmogorov_Smirnov_D_Value(clanLen, cleaned_daArray);
            }

            // test_AD and test_KS only set the per-test verdict lines gam2 and gam3. The overall
            // verdict gam1 comes from test_isGamma and test_approx_isGamma instead.
            bool test_AD = Test.is_AD_Gamma_Distribution(ad, adcv);
            bool test_KS = Test.is_KS_Gamma_Distribution(ks, kscv);
            // All three verdicts start as "Not Gamma" and are only upgraded by a passing test, so
            // a test that cannot run leaves its line negative.
            string gam1 = "Data Not Gamma Distributed at 5% Significance Level";
            string gam2 = "Data Not Gamma Distributed at 5% Significance Level";
            string gam3 = "Data Not Gamma Distributed at 5% Significance Level";

            // An exact gamma fit takes precedence over an approximate one, so gam1 shows the
            // approximate wording only when the exact test fails.
            if (test_isGamma)
            {
                gam1 = "Data appear Gamma Distributed at 5% Significance Level";
            }
            else if (test_approx_isGamma)
            {
                gam1 = "Data appear to Follow Approximate Gamma Distribution at 5% Significance Level";
            }

            if (test_AD)
                gam2 = "Data appear Gamma Distributed at 5% Significance Level";

            if (test_KS)
                gam3 = "Data appear Gamma Distributed at 5% Significance Level";

            //### LOGNORMAL STATISTICS ###

            bool can_log = false;
            // The lognormal values default to NaN and log_daArray to null; they are filled only
            // when the data can be log-transformed, and any Cheb_MUVE or HUCL recommendation
            // otherwise shows NaN.
            double logMean = double.NaN;
            double logSD = double.NaN;
            double logVar = double.NaN;
            double h = double.NaN;
            double mvue = double.NaN;
            double sem_mvue = double.NaN;
            double oD_95 = double.NaN;
            double oD_975 = double.NaN;
            double oD_99 = double.NaN;
            double[] log_daArray = null;

            // The assignment records log-transformability in can_log. That result later decides
            // whether the lognormal GOF tests run and whether the SD row shows "SD of logged Data"
            // or "Std. Error of Mean".
            if (can_log = Test.is_Log_Transformable(clanLen, cleaned_daArray))
            {
                log_daArray = Transform.get_Log_Transformed_Array(clanLen, cleaned_daArray);
                GStat.calc_Minimum(clanLen, log_daArray);
                GStat.calc_Maximum(clanLen, log_daArray);
                logMean = GStat.calc_Mean(clanLen, log_daArray);
                logVar = GStat.calc_Variance(clanLen, log_daArray);
                logSD = GStat.calc_Standard_Deviation(logVar);
                // The MVUE of the mean and its standard error are both derived from the log-scale
                // mean and variance, and they feed the Chebyshev (MVUE) UCLs below.
                mvue = MVUE.calc_MVUE_Mean(clanLen, logMean, logVar);
                sem_mvue = MVUE.calc_MVUE_SE_of_Mean(clanLen, logMean, logVar);

                // calculate stuff

                if (Test.can_Calc_H_UCL_For_Data(clanLen, ConfCoef, logSD))
                {
                    // The H-UCL is computed only when the test accepts this n, ConfCoef and log
                    // SD; otherwise h stays NaN, which the HUCL and three-way Student-t
                    // recommendations turn into naFlag.
                    h = UCL.calc_H_UCL(clanLen, ConfCoef, logMean, logSD);
                }
                else
                {
                    h = double.NaN;
                }

                UCL.calc_MVUE_Chebyshev_UCL(ConfCoef, mvue, sem_mvue);
                UCL.calc_MVUE_Chebyshev_UCL(0.90, mvue, sem_mvue);
                // These MVUE Chebyshev limits use fixed levels 0.95, 0.975 and 0.99, not ConfCoef.
                // The Cheb_MUVE_95/975/99 recommendation cases read them directly.
                oD_95 = UCL.calc_MVUE_Chebyshev_UCL(0.95, mvue, sem_mvue);
                oD_975 = UCL.calc_MVUE_Chebyshev_UCL(0.975, mvue, sem_mvue);
                oD_99 = UCL.calc_MVUE_Chebyshev_UCL(0.99, mvue, sem_mvue);
            }

            bool test_isLogn = false;
            bool test_isLognormal = false;
            double W2 = double.NaN;
            double sw2 = double.NaN;
            double Lilliefors2 = double.NaN;
            double swVal2 = double.NaN;

            // The lognormal GOF tests use the 10% level on the n ≤ 50, large-sample Shapiro-Wilk
            // and Lilliefors paths. If can_log is
            // false, both flags stay false, so the lognormal hints cannot be chosen.
            if (can_log)
            {
                // GOF test: lognorm

                if (clanLen <= 50)
                {
                    // Same split as the normal test but at the 0.90 level: W against a tabled
                    // critical value up to n = 50, and a derived p-value against 0.10 above that.
                    W2 = GOF.calc_Shapiro_Wilk_Test(clanLen, log_daArray);
                    sw2 = GOF.calc_Shapiro_Wilk_Critical(clanLen, 0.90);
                    test_isLogn = Test.is_Lognormal_Distribution_Shapiro_Wilk(W2, sw2);
                }
                else
                {
                    GOF.Derive_Shapiro_Wilk(clanLen, log_daArray, out W2, out swVal2);
                    test_isLogn = swVal2 >= (0.10);
                }

                // Lilliefors on the logged data at 0.90. With test_isLogn it forms the "both" and
                // "either" lognormal branches of the recommendation chain.
                double lsl2 = GOF.calc_Lilliefors_Test(clanLen, log_daArray);
                Lilliefors2 = GOF.calc_Lilliefors_Critical(clanLen, 0.90);
                test_isLognormal = Test.is_Lognormal_Distribution_Lilliefors(lsl2, Lilliefors2);
            }

            //BOOTSTRAP UCL STATISTICS
            
            double nct = UCL.calc_Adjusted_CLT_UCL(clanLen, ConfCoef, mean, sd, cleaned_daArray);
            double mt = UCL.calc_Modified_T_UCL(clanLen, ConfCoef, mean, variance, cleaned_daArray);
            // The bootstrap UCLs each use nboot resamples at ConfCoef. bt and hb feed the
            // bootstrap recommendation cases, which also raise the warning about unreasonably
            // large bootstrap values.
            double cc = UCL.calc_Central_Limit_Theorem_UCL(clanLen, ConfCoef, mean, variance);
            double jk = UCL.calc_Jackknife_UCL(clanLen, ConfCoef, cleaned_daArray);
            double sb = UCL.calc_Standard_Bootstrap_UCL(clanLen, nboot, ConfCoef, cleaned_daArray);
            double bt = UCL.calc_Bootstrap_T_UCL(clanLen, nboot, ConfCoef, cleaned_daArray);
            double hb = UCL.calc_Halls_Bootstrap_UCL(clanLen, nboot, ConfCoef, cleaned_daArray);
            double pb = UCL.calc_Percentile_Bootstrap_UCL(clanLen, nboot, ConfCoef, cleaned_daArray);
            double bca = UCL.calc_BCA_Bootstrap_UCL(clanLen, nboot, ConfCoef, cleaned_daArray);
            double ch95 = UCL.calc_Chebyshev_UCL(clanLen, ConfCoef, mean, variance);
            UCL.calc_Chebyshev_UCL(clanLen, 0.90, mean, variance);
            // ch95 uses ConfCoef, while ch95_2, ch975 and ch99 use fixed levels; the Cheb_Mean_SD
            // recommendation cases read only the fixed-level values.
            double ch95_2 = UCL.calc_Chebyshev_UCL(clanLen, 0.95, mean, variance);
            double ch975 = UCL.calc_Chebyshev_UCL(clanLen, 0.975, mean, variance);
            double ch99 = UCL.calc_Chebyshev_UCL(clanLen, 0.99, mean, variance);

            // now output

            bool approx95Flag = ConfCoef != 0.95;  
            UCL_Table rec95 = Formatter.UCL_Table.NONE;
            // rStr holds up to three recommendation labels and snum their formatted values; slots
            // 1 and 2 stay empty unless a case offers alternatives. rStr[0] starts as a sentinel
            // that the output section compares against exactly.
            string[] rStr = new string[3];
            string[] snum = new string[3];
            bool equalsFlag = false, naFlag = false, approx_BOOT_flag = false;
            snum[0] = "";
            snum[1] = "";
            snum[2] = "";
            rStr[0] = "   Recommendation Provided only for 95% Confidence Coefficient";
            rStr[1] = "";
            rStr[2] = "";
            bool approx_Test_isGamma = false;

            // approx_Test_isGamma is true only when the approximate gamma test passes and the
            // exact one fails; it is passed to the approximate-warning note printed for ConfCoef
            // 0.95.
            if (test_isGamma & test_approx_isGamma)
            {
                approx_Test_isGamma = false;
            }
            else if (test_approx_isGamma)
            {
                approx_Test_isGamma = true;
            }

            // Checked in order of preference: both normal tests, either normal test, exact gamma,
            // approximate gamma, both lognormal tests, either lognormal test, then nonparametric.
            // Only the gamma branches set rec95; every other branch writes a hint string into
            // rStr[0]. Normal data therefore never reaches a gamma recommendation code, and rec95
            // stays NONE.
            if (test_isNormal & test_isNormalL)
            {
                rStr[0] = "Data appear Normal, May want to try Normal Distribution";
            }
            else if (test_isNormal | test_isNormalL)
            {
                rStr[0] = "Data appear Approximate Normal, May want to try Normal Distribution";
            }
            else if (test_isGamma)
            {
                // The recommendation code is derived from the cleaned data; the switch below maps
                // it to one, two or three candidate UCLs.
                rec95 = calc_Recommendation_Code_Gamma_Distribution(clanLen, cleaned_daArray);
            }
            else if (test_approx_isGamma)
            {
                rec95 = calc_Recommendation_Code_Gamma_Distribution(clanLen, cleaned_daArray);
            }
            else if (test_isLogn & test_isLognormal)
            {
                rStr[0] = "Data appear Lognormal, May want to try Lognormal Distribution";
            }
            else if (test_isLogn | test_isLognormal)
            {
                rStr[0] = "Data appear Approximate Lognormal, May want to try Lognormal Distribution";
            }
            else
            {
                rStr[0] = "Data do not follow a Discernible Distribution, May want to try Nonparametric Distribution";
            }

            if (!approx95Flag)
            {
                // Each case formats its value(s) into snum, sets naFlag when any chosen value is
                // NaN, and otherwise sets equalsFlag when a value exceeds the sample maximum. The
                // flags are shared across all values of a case, so one NaN among two or three
                // alternatives is enough to raise the warning.
                switch (rec95)
                {
                    case Formatter.UCL_Table.Adjusted_Gamma:
                        snum[0] = SForm.get_String(fp_Flag, adjusted_gamUCL);

                        if (double.IsNaN(adjusted_gamUCL))
                        {
                            naFlag = true;
                        }
                        else if (adjusted_gamUCL > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[0] = "95% Adjusted Gamma UCL";
                        break;

                    case Formatter.UCL_Table.Approximate_Gamma:
                        snum[0] = SForm.get_String(fp_Flag, approx_gammaUCL);

                        if (double.IsNaN(approx_gammaUCL))
                        {
                            naFlag = true;
                        }
                        else if (approx_gammaUCL > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[0] = "95% Approximate Gamma UCL";
                        break;

                    // This case offers two alternatives: bootstrap-t in slot 0 and Hall's
                    // bootstrap in slot 1, which is printed next to it on the same row.
                    case Formatter.UCL_Table.Boot_T_OR_Halls:
                        snum[0] = SForm.get_String(fp_Flag, bt);

                        if (double.IsNaN(bt))
                        {
                            naFlag = true;
                        }
                        else if (bt > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[0] = "95% Bootstrap t UCL";
                        snum[1] = SForm.get_String(fp_Flag, hb);

                        if (double.IsNaN(hb))
                        {
                            naFlag = true;
                        }
                        else if (hb > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[1] = "or 95% Halls Bootstrap UCL";
                        approx_BOOT_flag = true;
                        break;

                    case Formatter.UCL_Table.Bootstrap_T:
                        rStr[0] = "95% Bootstrap t UCL";
                        snum[0] = SForm.get_String(fp_Flag, bt);

                        if (double.IsNaN(bt))
                        {
                            naFlag = true;
                        }
                        else if (bt > max)
                        {
                            equalsFlag = true;
                        }

                        approx_BOOT_flag = true;
                        break;
                        
                    case Formatter.UCL_Table.Cheb_Mean_SD_95:
                        snum[0] = SForm.get_String(fp_Flag, ch95_2);

                        if (double.IsNaN(ch95_2))
                        {
                            naFlag = true;
                        }
                        else if (ch95_2 > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[0] = "95% Chebyshev (Mean, Sd) UCL";
                        break;

                    case Formatter.UCL_Table.Cheb_Mean_SD_975:
                        snum[0] = SForm.get_String(fp_Flag, ch975);

                        if (double.IsNaN(ch975))
                        {
                            naFlag = true;
                        }
                        else if (ch975 > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[0] = "97.5% Chebyshev (Mean, Sd) UCL";
                        break;
                        
                    case Formatter.UCL_Table.Cheb_Mean_SD_99:
                        snum[0] = SForm.get_String(fp_Flag, ch99);

                        if (double.IsNaN(ch99))
                        {
                            naFlag = true;
                        }
                        else if (ch99 > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[0] = "99% Chebyshev (Mean, Sd) UCL";
                        break;

                    case Formatter.UCL_Table.Cheb_MUVE_95:
                        snum[0] = SForm.get_String(fp_Flag, oD_95);

                        if (double.IsNaN(oD_95))
                        {
                            naFlag = true;
                        }
                        else if (oD_95 > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[0] = "95% Chebyshev (MVUE) UCL";
                        break;

                    case Formatter.UCL_Table.Cheb_MUVE_975:
                        snum[0] = SForm.get_String(fp_Flag, oD_975);

                        if (double.IsNaN(oD_975))
                        {
                            naFlag = true;
                        }
                        else if (oD_975 > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[0] = "97.5% Chebyshev (MVUE) UCL";
                        break;

                    case Formatter.UCL_Table.Cheb_MUVE_99:
                        snum[0] = SForm.get_String(fp_Flag, oD_99);

                        if (double.IsNaN(oD_99))
                        {
                            naFlag = true;
                        }
                        else if (oD_99 > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[0] = "99% Chebyshev (MVUE) UCL";
                        break;

                    case Formatter.UCL_Table.Halls_Bootstrap:
                        snum[0] = SForm.get_String(fp_Flag, hb);
                        approx_BOOT_flag = true;

                        if (double.IsNaN(hb))
                        {
                            naFlag = true;
                        }
                        else if (hb > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[0] = "95% Hall's Bootstrap UCL";
                        break;

                    case Formatter.UCL_Table.HUCL:
                        snum[0] = SForm.get_String(fp_Flag, h);

                        if (double.IsNaN(h))
                        {
                            naFlag = true;
                        }
                        else if (h > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[0] = "95% H-UCL";
                        break;

                    case Formatter.UCL_Table.Student_T:
                        snum[0] = SForm.get_String(fp_Flag, student95);

                        if (double.IsNaN(student95))
                        {
                            naFlag = true;
                        }
                        else if (student95 > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[0] = "95% Student's-t UCL";
                        break;

                    case Formatter.UCL_Table.Student_T_OR_Modified_T:
                        snum[0] = SForm.get_String(fp_Flag, student95);

                        if (double.IsNaN(student95))
                        {
                            naFlag = true;
                        }
                        else if (student95 > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[0] = "95% Student's-t UCL";
                        snum[1] = SForm.get_String(fp_Flag, modstu95);

                        if (double.IsNaN(modstu95))
                        {
                            naFlag = true;
                        }
                        else if (modstu95 > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[1] = "or 95% Modified-t UCL";
                        break;

                    // This case fills all three slots; slot 2 (H-UCL) is printed on its own row
                    // after the Student's-t / Modified-t row.
                    case Formatter.UCL_Table.Student_T_OR_Modified_T_OR_HUCL:
                        snum[0] = SForm.get_String(fp_Flag, student95);

                        if (double.IsNaN(student95))
                        {
                            naFlag = true;
                        }
                        else if (student95 > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[0] = "95% Student's-t UCL";
                        snum[1] = SForm.get_String(fp_Flag, modstu95);

                        if (double.IsNaN(modstu95))
                        {
                            naFlag = true;
                        }
                        else if (modstu95 > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[1] = "or 95% Modified-t UCL";
                        snum[2] = SForm.get_String(fp_Flag, h);

                        if (double.IsNaN(h))
                        {
                            naFlag = true;
                        }
                        else if (h > max)
                        {
                            equalsFlag = true;
                        }

                        rStr[2] = "or 95% H-UCL";
                        break;

                    case Formatter.UCL_Table.NONE:
                        // With no recommendation code, approx95Flag is switched on so the output
                        // prints rStr[0] as a red message instead of a label and value pair.
                        approx95Flag = true;
                        break;

                    default:
                        break;
                }
            }


            // OUTPUT

            outF.PrintBlankLine(12);
            // Each column's block starts with its name. The caller builds that name, so a grouped
            // column shows as column plus group in parentheses.
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);
            outF.PrintBlankLine(12);

            // GENERAL STATS

            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "General Statistics");
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Total Number of Observations", SForm.get_String(fp_Flag, clanLen), "Number of Distinct Observations", SForm.get_String(fp_Flag, dist_Count));
            // The left half is blanked so the missing-observation count lines up under "Number of
            // Distinct Observations".
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "", "", "Number of Missing Observations", SForm.get_String(fp_Flag, num_NDs_Inc_MVs));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Minimum", SForm.get_String(fp_Flag, min), "Mean", SForm.get_String(fp_Flag, mean));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Maximum", SForm.get_String(fp_Flag, max), "Median", SForm.get_String(fp_Flag, median));

            // The validation runs after the first four General Statistics rows are printed. If it
            // fails, the method returns and none of the later sections are written for this
            // column.
            if (validate.Failed_No_NDs(clanLen, cleaned_daArray, columnName, outF))
                return;

            // The second column of the SD row depends on can_log: it shows the SD of the logged
            // data when logs were taken, and the standard error of the mean otherwise.
            if (can_log)  //lognormal sd label
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "SD", SForm.get_String(fp_Flag, sd), "SD of logged Data", SForm.get_String(fp_Flag, logSD));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "SD", SForm.get_String(fp_Flag, sd), "Std. Error of Mean", SForm.get_String(fp_Flag, se));
            }

            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Coefficient of Variation", SForm.get_String(fp_Flag, cv), "Skewness", SForm.get_String(fp_Flag, skew));

            // The small-sample note appears for fewer than 10 observations, independent of the
            // recommendation and the confidence coefficient.
            if (clanLen < 10)
            {
                outF.PrintBlankLine(12);
                outF.PrintWarningLine("Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
                outF.PrintWarningLine("refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance, ");
                outF.PrintWarningLine("but note that ITRC may recommend the t-UCL or the Chebyshev UCL for small sample sizes (n < 7).");
                outF.PrintWarningLine(" The Chebyshev UCL often results in gross overestimates of the mean.");
                outF.PrintWarningLine(" Refer to the LorriRa 5.2 Technical Guide for a discussion of the Chebyshev UCL.");
            }

            // GOF TEST

            if (can_calc_K)
            {
                // Fewer than 3 observations, or a NaN A-D statistic or critical value, replaces
                // the GOF table with a red message. The K-S values are not checked here and print
                // as they are.
                if (clanLen < 3)
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Gamma GOF Test");
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Not Enough Data to Perform GOF Test");
                }
                else if (double.IsNaN(ad) || double.IsNaN(adcv))
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Gamma GOF Test");
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannot Perform GOF Test");
                }
                else
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Gamma GOF Test");
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "A-D Test Statistic", SForm.get_String(fp_Flag, ad), "Anderson-Darling Gamma GOF Test");
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "5% A-D Critical Value", SForm.get_String(fp_Flag, adcv), FontStyle.Regular, gam2);
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "K-S Test Statistic", SForm.get_String(fp_Flag, ks), "Kolmogorov-Smirnov Gamma GOF Test");
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "5% K-S Critical Value", SForm.get_String(fp_Flag, kscv), FontStyle.Regular, gam3);

                    // gam1 is shown in blue when the exact or approximate gamma test passed and in
                    // red otherwise. The small-sample reliability note is printed only for a
                    // passing verdict.
                    if (test_isGamma | test_approx_isGamma)
                    {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', gam1);
                        if (clanLen < 10)
                        {
                            outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                        }
                    }
                    else
                    {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', gam1);
                    }
                }
            }

            // GAMMA STATISTICS

            if (can_calc_K)
            {
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Gamma Statistics");
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "k hat (MLE)", SForm.get_String(fp_Flag, K), "k star (bias corrected MLE)", SForm.get_String(fp_Flag, k_star));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Theta hat (MLE)", SForm.get_String(fp_Flag, theta), "Theta star (bias corrected MLE)", SForm.get_String(fp_Flag, theta_star));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "nu hat (MLE)", SForm.get_String(fp_Flag, nu_hat), "nu star (bias corrected)", SForm.get_String(fp_Flag, nu_star));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "MLE Mean (bias corrected)", SForm.get_String(fp_Flag, mle_mean), "MLE Sd (bias corrected)", SForm.get_String(fp_Flag, mle_sd));
                // The chi-square label shows 1 - ConfCoef formatted with normal precision and
                // trimmed, so 0.95 yields a label built from 0.05.
                string prob7 = SForm.get_String(false, 1.0 - ConfCoef).Trim();
                outF.PrintSplitTwoTitleColumn(title_And_Pair_Widths, "", "Approximate Chi Square Value (" + prob7 + ")", SForm.get_String(fp_Flag, ca_chi_sq_095));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Adjusted Level of Significance", SForm.get_String(fp_Flag, adj_level_of_sig), "Adjusted Chi Square Value", SForm.get_String(fp_Flag, adj_chi_sq));
            }
            else
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Gamma Statistics Not Available");
            }

            // GAMMA UCL

            if (can_calc_K)
            {
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Assuming Gamma Distribution");

                // The recommended gamma UCL is highlighted in blue only when ConfCoef is 0.95 and
                // the code picked that gamma UCL. Every other case prints both values in the
                // default colour.
                if (!approx95Flag && rec95 == Formatter.UCL_Table.Approximate_Gamma)
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Blue, sConfCoef + "% Approximate Gamma UCL", SForm.get_String(fp_Flag, approx_gammaUCL), Color.Black, sConfCoef + "% Adjusted Gamma UCL", SForm.get_String(fp_Flag, adjusted_gamUCL));
                }
                else if (!approx95Flag && rec95 == Formatter.UCL_Table.Adjusted_Gamma)
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, sConfCoef + "% Approximate Gamma UCL", SForm.get_String(fp_Flag, approx_gammaUCL), Color.Blue, sConfCoef + "% Adjusted Gamma UCL", SForm.get_String(fp_Flag, adjusted_gamUCL));
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, sConfCoef + "% Approximate Gamma UCL", SForm.get_String(fp_Flag, approx_gammaUCL), sConfCoef + "% Adjusted Gamma UCL", SForm.get_String(fp_Flag, adjusted_gamUCL));
                }
            }

            // RECOMMENDATION
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Suggested UCL to Use");

            // The sentinel is still in rStr[0] only when ConfCoef is not 0.95 and a gamma branch
            // of the chain won, because every other branch overwrites it. The reply is then
            // "Recommendation cannot be provided".
            if (rStr[0] == "   Recommendation Provided only for 95% Confidence Coefficient")
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Blue, "Recommendation cannot be provided", "", Color.Blue, "", "");
                // For a gamma or approximate-gamma fit with fewer than 10 observations, a further
                // red explanation is added under the "cannot be provided" line.
                if ((test_isGamma | test_approx_isGamma) && (clanLen < 10))
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Recommendations are not available due to the sample size and skew of the input data.");
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Consult with a statistician to evaluate the adequacy of your data to support your objectives or explore alternative estimation methods.");
                    outF.PrintBlankLine(12);
                }
            }
            else
            {
                // A red hint is printed for a non-0.95 coefficient whose chain branch wrote a
                // hint, and for a 0.95 run whose switch found no recommendation code.
                if (approx95Flag)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', rStr[0]);
                }
                else
                {
                    // When rStr[1] is empty only the first label and value are printed, with the
                    // right half blank; otherwise the two alternatives share one row.
                    if (rStr[1] == "")
                    {
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Blue, rStr[0], snum[0], Color.Blue, "", "");
                    }
                    else
                    {
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Blue, rStr[0], snum[0], Color.Blue, rStr[1], snum[1]);
                    }

                    // A third alternative exists only for the Student-t / Modified-t / H-UCL case
                    // and gets its own row.
                    if (rStr[2] != "")
                    {
                        outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Blue, rStr[2], snum[2], Color.Blue, "", "");
                    }
                }

                // The warnings follow the recommendation: naFlag and equalsFlag come from the
                // switch. approx_BOOT_flag is set only by the bootstrap cases, where Hall's or
                // bootstrap-t values may be extreme.
                if (naFlag)
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Warning: One or more Recommended UCL(s) not available!");
                }

                if (equalsFlag)
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Recommended UCL exceeds the maximum observation");
                }

                if (approx_BOOT_flag)
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "In Case Bootstrap t and/or Hall's Bootstrap yields an unreasonably large UCL value, use 97.5% or 99% Chebyshev (Mean, Sd) UCL");
                }
            }

            // print out notes
            if (ConfCoef == 0.95)
            {
                // The approximate-gamma note and the full recommendation message appear only when
                // the coefficient compares exactly equal to 0.95.
                Approximate_Warning_Recommendation_Note(outF, approx_Test_isGamma);
                Full_Recommendation_Message(outF);
            }

            //MESSAGE FOR SKEWNESS=NEGATIVE

            if (skew < 0.0)
            {
                // The negative-skew caution prints only for a real negative skewness; a NaN
                // skewness never triggers it.
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Note: For highly negatively-skewed data, confidence limits (e.g., Chen, Johnson, Lognormal, and Gamma) may not be");
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "reliable.  Chen's and Johnson's methods provide adjustments for positvely skewed data sets.");
            }

            outF.PrintBlankLine(12);
        }

        /// <summary>
        /// This method formats the Lognormal Method output for UCLs using full precision or normal precision.
        /// </summary>
        /// <param name="selectedData">ISelectedData object.</param>
        public void UCLS_NoNDs_Lognormal(ISelectedData selectedData)
        {
            // isISMDataSelected is set when the first selected index is -1; in that case column 0
            // of the output is replaced by the stored ISM data.
            bool isISMDataSelected = false;
            // The run settings are read once from varValTable and cast directly, so each key must
            // already hold a bool, an int and a double respectively. The same values are used for
            // every column.
            bool fp_Flag = (bool)varValTable[VAR.b_FULL_PRECISION];
            int nboot = (int)varValTable[VAR.i_UCL_FULL_LOG_NBOOT];
            double ConfCoef = (double)varValTable[VAR.d_UCL_FULL_LOG_CC];
            int groupColumnIndex = selectedData.GetGroupColVar();
            int[] xSelectedColIndices = selectedData.GetXSelectedColIndices();
            string statisticsColName = "";
            object[] rDa;
            string[] cName;
            string[] gName = null;
            double[] displayArray = null;
            // GetData fills rDa with one array per selected column (or group), together with
            // parallel name arrays cName and gName indexed the same way.
            dal.GetData(xSelectedColIndices, groupColumnIndex, out rDa, out cName, out gName, true);
            Output o = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "UCLsNoNDsLog");
            IOutputFormatter outF = o;

            if (xSelectedColIndices[0] == -1)
            {
                isISMDataSelected = true;
            }

            // The header is printed once before the loop, and each column's body is then appended
            // to the same output window in order.
            UCLS_NoNDs_Lognormal_Header(outF);

            for (int i = 0; i < rDa.Length; i++)
            {
                if (isISMDataSelected && i == 0)
                {
                    // For ISM data, index 0 takes BIS.BIS_Full_Data instead of rDa[0] and is
                    // labelled "ISM Data"; every later index uses its own entry from rDa.
                    displayArray = BIS.BIS_Full_Data;
                    statisticsColName = "ISM Data";
                }
                else
                {
                    displayArray = (double[])rDa[i];
                    // With a group column the label is "name (group)", for example "Lead" and
                    // "Site A" give "Lead (Site A)". Without one the parentheses are dropped, but
                    // gName[i] is still appended.
                    statisticsColName = cName[i] + (groupColumnIndex == -1 ? "" : " (") + gName[i] + (groupColumnIndex == -1 ? "" : ")");
                }

                //Format Lognormal Method output: For no non-detects case.
                UCLS_NoNDs_Lognormal_Body(outF, fp_Flag, nboot, statisticsColName, ConfCoef, displayArray);
            }

            // The window is shown only after every column has been written, and the log entry is
            // made after that.
            o.Show();
            LogMessage.LogInformation("Generated Lognormal UCLs results for uncensored data!");
        }
    }
}
