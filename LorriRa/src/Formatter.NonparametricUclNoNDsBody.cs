/*
 * Computes and prints a report of summary statistics and upper confidence limits (UCLs) of the
 * mean for one column of data without nondetects. The method first cleans the raw array and
 * computes every statistic up front: moments; normal, gamma and lognormal fit tests; and
 * parametric, bootstrap and Chebyshev UCLs. The fit results choose a distribution message. Only
 * when no distribution fits is a recommendation code looked up, and it is acted on only at a
 * confidence coefficient of exactly 0.95, where it fills up to three suggested UCL slots. Printing
 * then happens in one pass, with recommended values drawn in blue. Printing stops early, after the
 * basic counts, if the no-nondetect validation fails.
 */
using System;
using System.Drawing;
using ProLib;
using LorriRa;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Every formatted value goes through SForm.get_String with fp_Flag. nboot is the resample
        /// count passed to each bootstrap UCL. ConfCoef sets the level of each user-level UCL and
        /// label, and it is compared exactly with 0.95 to decide whether a recommendation is
        /// produced.
        /// </summary>
        private void UCLS_NoNDs_Nonparametric_Body(IOutputFormatter outF, bool fp_Flag, int nboot, string columnName, double ConfCoef, double[] raw_dataArray)
        {
            // TableAlpha_Colwidths sizes the two-title header row of the normal section, and
            // TableAlpha_Colwidths5 sizes every two-pair label/value row printed by this method.
            int[] TableAlpha_Colwidths = { 6, 6 };
            int[] TableAlpha_Colwidths2 = { 4, 8 };
            int[] TableAlpha_Colwidths3 = { 5, 1, 6 };
            int[] TableAlpha_Colwidths4 = { 6, 5, 1 };
            int[] TableAlpha_Colwidths5 = { 5, 1, 5, 1 };
            int[] TableAlpha_Colwidths6 = { 9, 1, 1, 1 };
            int[] TableAlpha_Colwidths8 = { 8, 1, 1, 1, 1 };
            int[] TableAlpha_Colwidths8b = { 8, 1, 1, 1, 1 };
            int[] TableAlpha_Colwidths10 = { 6, 2, 1, 1, 1, 1 };
            int[] TableAlpha_Colwidths11 = { 4, 1, 1, 4, 1, 1 };
            // Conf_String labels the rows at the user's level. The four fixed-level strings label
            // the Chebyshev rows at 90, 95, 97.5 and 99%, which are always computed so the table
            // can show them next to the user's level.
            String Conf_String = SForm.get_Confidence_Coefficient_String(ConfCoef);
            String Conf_90_String = SForm.get_Confidence_Coefficient_String(0.9);
            String Conf_95_String = SForm.get_Confidence_Coefficient_String(0.95);
            String Conf_975_String = SForm.get_Confidence_Coefficient_String(0.975);
            String Conf_99_String = SForm.get_Confidence_Coefficient_String(0.99);

            // Censored_DL is what gets printed as the number of missing observations.
            // raw_dataArray2 from get_Data_Fix_Data_Array is the array every statistic below
            // reads, and N_Original is its count.
            int N = PStat.calc_Number_Observations(raw_dataArray);
            int Censored_DL = PStat.get_No_Observation_Count(N, raw_dataArray);
            double[] raw_dataArray2 = PStat.get_Data_Fix_Data_Array(N, raw_dataArray);
            int N_Original = PStat.calc_Number_Observations(raw_dataArray2);
            // Distinct values are counted on the fixed array and are printed beside the total
            // count.
            int N_Distinct = Calc.Distinct_Count(N_Original, raw_dataArray2);
            int N_Non_Repeat = PStat.calc_Number_Observations(raw_dataArray2);

            //  original
            double Minimum = GStat.calc_Minimum(N_Original, raw_dataArray2);
            // The maximum is the bound every recommended UCL is compared with to raise the
            // exceeds-maximum warning.
            double Maximum = GStat.calc_Maximum(N_Original, raw_dataArray2);
            double Mean = GStat.calc_Mean(N_Original, raw_dataArray2);
            double Median = GStat.calc_Median(N_Original, raw_dataArray2);
            double Var = GStat.calc_Variance(N_Original, Mean, raw_dataArray2);
            double St_Dev = GStat.calc_Standard_Deviation(Var);
            double CV = GStat.calc_Coefficient_of_Variation(Mean, St_Dev);
            double St_Err = GStat.calc_Standard_Error_of_the_Mean(N_Original, St_Dev);
            // Skew stays NaN when get_Skewness_NA_Flag rejects this count and SD. Any comparison
            // with NaN is false, so the closing negative-skew note is then not printed.
            double Skew = double.NaN;
            if (!Test.get_Skewness_NA_Flag(N_Original, St_Dev))
            {
                Skew = GStat.calc_Skewness(N_Original, Mean, St_Dev, raw_dataArray2);
            }

            //  original
            double Student_t = UCL.calc_Student_T_UCL(N_Original, ConfCoef, Mean, Var);
            // These two values are printed in the right column under the Adjusted-for-Skewness
            // heading. They take the data array as well as the moments.
            double Adj_CLT = UCL.calc_Adjusted_CLT_UCL(N_Original, ConfCoef, Mean, St_Dev, raw_dataArray2);
            double Modified_t = UCL.calc_Modified_T_UCL(N_Original, ConfCoef, Mean, Var, raw_dataArray2);

            //  original
            bool Tested_Normal_0_01 = false;
            bool Tested_Normal = Test.is_Approximate_Norm_Distribution(N_Original, 0.99, raw_dataArray2);
            // All three start as NaN. The small-sample branch fills only the statistic and
            // critical value, and the large-sample branch fills only the statistic and p-value.
            double Sh_Wilk_Test = double.NaN;
            double Sh_Wilk_Crit = double.NaN;
            double Sh_Wilk_P_Value = double.NaN;
            // For n up to 50, the Shapiro-Wilk statistic is compared with its critical value at
            // level 0.99, which is a 1% test. Above 50, Derive_Shapiro_Wilk returns a p-value, and
            // normality holds when p >= 0.01. For example, n = 60 and p = 0.03 gives true, while p
            // = 0.004 gives false.
            if (N_Original <= 50)
            {
                Sh_Wilk_Test = GOF.calc_Shapiro_Wilk_Test(N_Original, raw_dataArray2);
                Sh_Wilk_Crit = GOF.calc_Shapiro_Wilk_Critical(N_Original, 0.99);
                Tested_Normal_0_01 = Test.is_Normal_Distribution_Shapiro_Wilk(Sh_Wilk_Test, Sh_Wilk_Crit);
            }
            else
            {
                GOF.Derive_Shapiro_Wilk(N_Original, raw_dataArray2, out Sh_Wilk_Test, out Sh_Wilk_P_Value);
                Tested_Normal_0_01 = (Sh_Wilk_P_Value >= 0.01);
            }
            // Lilliefors is run at the same 1% level for any n. Passing both tests yields the
            // plain normal message, and passing only one yields the approximate normal message.
            double Lillifors_Test = GOF.calc_Lilliefors_Test(N_Original, raw_dataArray2);
            double Lillifors_Crit = GOF.calc_Lilliefors_Critical(N_Original, 0.99);
            bool Tested_Normal_Lilli = Test.is_Normal_Distribution_Lilliefors(Lillifors_Test, Lillifors_Crit);

            //  original
            double K_Hat = double.NaN;
            double K_Star = double.NaN;
            double Theta_Hat = double.NaN;
            double Theta_Star = double.NaN;
            double St_Err_Mean = double.NaN;
            double NU_Hat = double.NaN;
            double NU_Star = double.NaN;
            double Approximate_Chi_Square = double.NaN;
            double Crit_Beta = double.NaN;
            double Adjusted_Chi_Square = double.NaN;
            double Approximate_Gamma_UCL = double.NaN;
            double Adjusted_Gamma_UCL = double.NaN;
            // All gamma estimates stay NaN unless can_Calc_K_Hat accepts the data. The later
            // Anderson-Darling and Kolmogorov-Smirnov values use the same guard, because their
            // critical values need K_Hat.
            bool Approx_K_Computable = Test.can_Calc_K_Hat(N_Original, raw_dataArray2);
            if (Approx_K_Computable)
            {
                K_Hat = GAM.calc_K_Hat(N_Original, raw_dataArray2);
                K_Star = GAM.calc_K_Star(N_Original, K_Hat);
                Theta_Hat = GAM.calc_Theta_Hat(Mean, K_Hat);
                Theta_Star = GAM.calc_Theta_Star(Mean, K_Star);
                // This is the square root of k* times theta* squared, the gamma variance formula.
                // For example, k* = 2 and theta* = 3 give sqrt(18), about 4.24.
                St_Err_Mean = System.Math.Sqrt(K_Star * Theta_Star * Theta_Star);
                NU_Hat = GAM.calc_NU_Hat(N_Original, K_Hat);
                NU_Star = GAM.calc_NU_Star(N_Original, K_Star);
                Approximate_Chi_Square = GAM.calc_Approximate_Chi_Square_Value(N_Original, ConfCoef, raw_dataArray2);
                // The critical beta and adjusted chi-square are filled only when
                // can_Calc_Crit_Beta accepts this n and level. The adjusted gamma UCL has its own
                // NA test, so either can remain NaN while the approximate values exist.
                if (Test.can_Calc_Crit_Beta(N_Original, ConfCoef))
                {
                    Crit_Beta = Calc.Crit_Beta(N_Original, ConfCoef);
                    Adjusted_Chi_Square = GAM.calc_Adjusted_Chi_Square_Value(N_Original, ConfCoef, raw_dataArray2);
                }
                Approximate_Gamma_UCL = UCL.calc_Approximate_Gamma_UCL(N_Original, ConfCoef, raw_dataArray2);
                if (!Test.get_Adjusted_Gamma_UCL_NA_Flag(N_Original, ConfCoef))
                {
                    Adjusted_Gamma_UCL = UCL.calc_Adjusted_Gamma_UCL(N_Original, ConfCoef, raw_dataArray2);
                }
            }
            //  ---------------------------------------------------------------
            bool Tested_Gamma = Test.is_Gamma_Distribution(N_Original, raw_dataArray2);                   //  original
            bool Tested_Apx_Gamma = Test.is_Approximate_Gamma_Distribution(N_Original, raw_dataArray2);     //  original
            double Stat_A_Square = double.NaN;
            double Crit_A_Square = double.NaN;
            double Stat_D = double.NaN;
            double Crit_D = double.NaN;
            if (Approx_K_Computable)
            {
                // Both gamma critical values are taken at level 0.95 and depend on K_Hat. When
                // K_Hat is unavailable, NaN statistics and critical values are passed to the two
                // flag tests that follow.
                Crit_A_Square = GOF.calc_Anderson_Darling_Critical_Value(N_Original, 0.95, K_Hat);
                Stat_A_Square = GOF.calc_Anderson_Darling_A_Square_Value(N_Original, raw_dataArray2);
                Crit_D = GOF.calc_Kolmogorov_Smirnov_Critical_Value(N_Original, 0.95, K_Hat);
                Stat_D = GOF.calc_Kolmogorov_Smirnov_D_Value(N_Original, raw_dataArray2);
            }
            bool Tested_AD_Gamma = Test.is_AD_Gamma_Distribution(Stat_A_Square, Crit_A_Square);   //  original
            bool Tested_KS_Gamma = Test.is_KS_Gamma_Distribution(Stat_D, Crit_D);                 //  original

            //  original
            bool Tested_Lognormal = false;
            // This flag gates all log-scale work. When it is false, the logged array stays null,
            // the logged statistics and MVUE values stay NaN, the logged row is not printed, and
            // both lognormal flags stay false.
            bool Tested_Lognormal_1 = Test.is_Log_Transformable(N_Original, raw_dataArray2);

            double[] Logged_raw_dataArray = null;
            double Min_Logged;
            double Max_Logged;
            double Mean_Logged = double.NaN;
            double St_Dev_Logged = double.NaN;
            double MVUE_Mean = double.NaN;
            double MVUE_St_Err = double.NaN;
            double Compute_H = double.NaN, H_UCL = double.NaN;
            double MVUE_Cheb_95 = double.NaN, MVUE_Cheb_975 = double.NaN, MVUE_Cheb_99 = double.NaN;
            if (Tested_Lognormal_1)
            {
                //  Only the H-UCL needs the logged NOT nonDetect data set.
                //  Thus, I did not bother to change this data set to
                //  reflect the DL-proxy equation.
                Logged_raw_dataArray = Transform.get_Log_Transformed_Array(N_Original, raw_dataArray2);
                Min_Logged = GStat.calc_Minimum(N_Original, Logged_raw_dataArray);
                Max_Logged = GStat.calc_Maximum(N_Original, Logged_raw_dataArray);
                Mean_Logged = GStat.calc_Mean(N_Original, Logged_raw_dataArray);
                // The log-scale variance uses the overload without a mean argument, and its square
                // root becomes the log-scale SD printed in the general statistics.
                double Var_Logged = GStat.calc_Variance(N_Original, Logged_raw_dataArray);
                St_Dev_Logged = GStat.calc_Standard_Deviation(Var_Logged);
                // The MVUE mean and standard error come from the logged mean and variance.
                // Together they feed the MVUE Chebyshev UCLs that back the Cheb_MUVE
                // recommendation codes.
                MVUE_Mean = MVUE.calc_MVUE_Mean(N_Original, Mean_Logged, Var_Logged);
                MVUE_St_Err = MVUE.calc_MVUE_SE_of_Mean(N_Original, Mean_Logged, Var_Logged);
                // The H-UCL is computed only when can_Calc_H_UCL_For_Data accepts n, the level and
                // the log-scale SD. Otherwise it stays NaN, and that NaN is what any H-UCL
                // recommendation formats and compares.
                if (Test.can_Calc_H_UCL_For_Data(N_Original, ConfCoef, St_Dev_Logged))
                {
                    H_UCL = UCL.calc_H_UCL(N_Original, ConfCoef, Mean_Logged, St_Dev_Logged);
                }
                else
                {
                    H_UCL = double.NaN;
                }
                Compute_H = UCL.calc_MVUE_Chebyshev_UCL(ConfCoef, MVUE_Mean, MVUE_St_Err);
                Compute_H = UCL.calc_MVUE_Chebyshev_UCL(0.90, MVUE_Mean, MVUE_St_Err);
                // The MVUE Chebyshev UCLs are fixed at 95, 97.5 and 99% because only those levels
                // are used by the recommendation cases.
                MVUE_Cheb_95 = UCL.calc_MVUE_Chebyshev_UCL(0.95, MVUE_Mean, MVUE_St_Err);
                MVUE_Cheb_975 = UCL.calc_MVUE_Chebyshev_UCL(0.975, MVUE_Mean, MVUE_St_Err);
                MVUE_Cheb_99 = UCL.calc_MVUE_Chebyshev_UCL(0.99, MVUE_Mean, MVUE_St_Err);
            }
            //  ---------------------------------------------------------------
            bool Tested_Lognormal_0_01 = false;
            bool Tested_LognormalLilli = false;
            double Sh_Wilk_Test_Log = double.NaN;
            double Sh_Wilk_Crit_Log = double.NaN;
            double Sh_Wilk_P_Value_Log = double.NaN;
            if (Tested_Lognormal_1)
            {
                // The log-scale tests use level 0.9, which is 10% significance and matches the
                // lognormal messages. For n up to 50, the statistic is compared with its critical
                // value. Above 50, the data count as lognormal when p >= 0.1, so p = 0.07 at n =
                // 80 fails.
                if (N_Original <= 50)
                {
                    Sh_Wilk_Test_Log = GOF.calc_Shapiro_Wilk_Test(N_Original, Logged_raw_dataArray);
                    Sh_Wilk_Crit_Log = GOF.calc_Shapiro_Wilk_Critical(N_Original, 0.9);
                    Tested_Lognormal_0_01 = Test.is_Lognormal_Distribution_Shapiro_Wilk(Sh_Wilk_Test_Log, Sh_Wilk_Crit_Log);
                }
                else
                {
                    GOF.Derive_Shapiro_Wilk(N_Original, Logged_raw_dataArray, out Sh_Wilk_Test_Log, out Sh_Wilk_P_Value_Log);
                    Tested_Lognormal_0_01 = Sh_Wilk_P_Value_Log >= 0.1;
                }
                double Lillifors_Test_Log = GOF.calc_Lilliefors_Test(N_Original, Logged_raw_dataArray);
                // This reuses the Lilliefors critical-value variable at the 10% level. The 1%
                // normal value was already consumed by Tested_Normal_Lilli, so overwriting it here
                // does not change the normal result.
                Lillifors_Crit = GOF.calc_Lilliefors_Critical(N_Original, 0.9);
                Tested_LognormalLilli = Test.is_Lognormal_Distribution_Lilliefors(Lillifors_Test_Log, Lillifors_Crit);
            }
            //  ---------------------------------------------------------------
            Adj_CLT = UCL.calc_Adjusted_CLT_UCL(N_Original, ConfCoef, Mean, St_Dev, raw_dataArray2);
            Modified_t = UCL.calc_Modified_T_UCL(N_Original, ConfCoef, Mean, Var, raw_dataArray2);
            //  ---------------------------------------------------------------

            double CLT_UCL = UCL.calc_Central_Limit_Theorem_UCL(N_Original, ConfCoef, Mean, Var);
            double Jackknife_UCL = UCL.calc_Jackknife_UCL(N_Original, ConfCoef, raw_dataArray2);
            double Bootstrap = UCL.calc_Standard_Bootstrap_UCL(N_Original, nboot, ConfCoef, raw_dataArray2);
            double Bootstrap_T = UCL.calc_Bootstrap_T_UCL(N_Original, nboot, ConfCoef, raw_dataArray2);
            double Halls_Bootstrap = UCL.calc_Halls_Bootstrap_UCL(N_Original, nboot, ConfCoef, raw_dataArray2);
            double Bootstrap_Perc = UCL.calc_Percentile_Bootstrap_UCL(N_Original, nboot, ConfCoef, raw_dataArray2);
            double Bootstrap_BCA = UCL.calc_BCA_Bootstrap_UCL(N_Original, nboot, ConfCoef, raw_dataArray2);
            //  ---------------------------------------------------------------
            double Cheb_Mean_SD = UCL.calc_Chebyshev_UCL(N_Original, ConfCoef, Mean, Var);
            double Cheb_Mean_SD_90_Conf = UCL.calc_Chebyshev_UCL(N_Original, 0.90, Mean, Var);
            double Cheb_Mean_SD_95_Conf = UCL.calc_Chebyshev_UCL(N_Original, 0.95, Mean, Var);
            double Cheb_Mean_SD_975_Conf = UCL.calc_Chebyshev_UCL(N_Original, 0.975, Mean, Var);
            double Cheb_Mean_SD_99_Conf = UCL.calc_Chebyshev_UCL(N_Original, 0.99, Mean, Var);
            //  ---------------------------------------------------------------
            bool No_Discernible_Distribution = !(Tested_Normal_0_01 | Tested_Normal_Lilli | Tested_Gamma | Tested_Apx_Gamma | Tested_Lognormal_0_01 | Tested_LognormalLilli);
            String Dist_Message_Ucase = "Data appear to follow a Discernible Distribution";
            if (No_Discernible_Distribution)
            {
                Dist_Message_Ucase = "Data do not follow a Discernible Distribution";
            }

            // UCL_done starts true for any level other than exactly 0.95, so the recommendation
            // switch is skipped. A level such as 0.9500001 counts as not 95%.
            bool UCL_done = !(ConfCoef == 0.95);
            UCL_Table Reflook_Code = UCL_Table.NONE;
            // Slot 0 holds this preset text. Printing compares slot 0 with the exact same string
            // to detect that no recommendation was made, so the two literals must stay identical.
            // The three slots match the largest case, which suggests three UCLs.
            String[] Parm_String = { "   Recommendation Provided only for 95% Confidence Coefficient", "", "" };
            String[] Param_Amount_String = { "", "", "" };
            // UCL_done_Warning is raised when any recommended value exceeds the maximum
            // observation. UCL_done_String is raised when bootstrap-t or Hall's bootstrap is
            // recommended, and it triggers the Chebyshev fallback note.
            bool UCL_done_Warning = false;
            bool UCL_done_String = false;
            bool not_available = false;
            // The order gives precedence: normal, then gamma, then approximate gamma, then
            // lognormal, then approximate lognormal. Only the first match runs, so data passing
            // both a gamma test and the lognormal tests get the gamma message. Each parametric
            // branch overwrites slot 0 with advice and leaves Reflook_Code as NONE.
            if (Tested_Normal_0_01 && Tested_Normal_Lilli)
            {
                Parm_String[0] = "Data appear Normal, May want to try Normal Distribution";
                Dist_Message_Ucase = "Data appear Normal Distributed at 1% Significance Level";
            }
            else if (Tested_Normal_0_01 || Tested_Normal_Lilli)
            {
                Parm_String[0] = "Data appear Normal, May want to try Normal Distribution";
                Dist_Message_Ucase = "Data appear Approximate Normal Distributed at 1% Significance Level";
            }
            else if (Tested_Gamma)
            {
                Parm_String[0] = "Data appear Gamma, May want to try Gamma Distribution";
                Dist_Message_Ucase = "Data appear Gamma Distributed at 5% Significance Level";
            }
            else if (Tested_Apx_Gamma)
            {
                Parm_String[0] = "Data appear Approximate Gamma, May want to try Gamma Distribution";
                Dist_Message_Ucase = "Data appear Approximate Gamma Distributed at 5% Significance Level";
            }
            else if (Tested_Lognormal_0_01 && Tested_LognormalLilli)
            {
                Parm_String[0] = "Data appear Lognormal, May want to try Lognormal Distribution";
                Dist_Message_Ucase = "Data appear Lognormal Distributed at 10% Significance Level";
            }
            else if (Tested_Lognormal_0_01 || Tested_LognormalLilli)
            {
                Parm_String[0] = "Data appear Approximate Lognormal, May want to try Lognormal Distribution";
                Dist_Message_Ucase = "Data appear Approximate Lognormal Distributed at 10% Significance Level";
            }
            else
            {
                // The recommendation code is looked up from n and the data only when no
                // distribution fits. This is why the blue highlights below can only appear for
                // data without a discernible distribution.
                Reflook_Code = calc_Recommendation_Code_NonParametric_Distribution(N_Original, raw_dataArray2);
                Dist_Message_Ucase = "Data do not follow a Discernible Distribution";
            }
            // pstrcnt is the next slot to fill. Two-choice cases advance it once to fill slots 0
            // and 1, and the three-choice case advances it twice.
            int pstrcnt = 0;
            if (!UCL_done)
            {
                // The switch runs only at exactly 0.95. Each case writes a formatted value and a
                // label into the current slot and raises the warning when the value exceeds
                // Maximum. Comparisons with NaN are false, so a NaN UCL never raises the warning.
                switch (Reflook_Code)
                {
                    // Two alternatives are filled, and the second label starts with "or" so the
                    // printed row reads as a choice. Both values are checked against the maximum.
                    case UCL_Table.Boot_T_OR_Halls:
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, Bootstrap_T);
                        if (Bootstrap_T > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        Parm_String[pstrcnt] = "95% Bootstrap t UCL";
                        pstrcnt++;
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, Halls_Bootstrap);
                        if (Halls_Bootstrap > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        Parm_String[pstrcnt] = "or 95% Halls Bootstrap UCL";
                        UCL_done_String = true;
                        break;

                    case UCL_Table.Bootstrap_T:
                        Parm_String[pstrcnt] = "95% Bootstrap t UCL";
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, Bootstrap_T);
                        if (Bootstrap_T > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        UCL_done_String = true;
                        break;

                    // The Chebyshev cases fill one slot and do not raise the bootstrap caution.
                    case UCL_Table.Cheb_Mean_SD_95:
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, Cheb_Mean_SD_95_Conf);
                        if (Cheb_Mean_SD_95_Conf > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        Parm_String[pstrcnt] = "95% Chebyshev (Mean, Sd) UCL";
                        break;

                    case UCL_Table.Cheb_Mean_SD_975:
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, Cheb_Mean_SD_975_Conf);
                        if (Cheb_Mean_SD_975_Conf > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        Parm_String[pstrcnt] = "97.5% Chebyshev (Mean, Sd) UCL";
                        break;

                    case UCL_Table.Cheb_Mean_SD_99:
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, Cheb_Mean_SD_99_Conf);
                        if (Cheb_Mean_SD_99_Conf > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        Parm_String[pstrcnt] = "99% Chebyshev (Mean, Sd) UCL";
                        break;

                    // The MVUE Chebyshev values stay NaN when the data could not be
                    // log-transformed, so the suggested amount is whatever SForm.get_String
                    // produces for NaN.
                    case UCL_Table.Cheb_MUVE_95:
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, MVUE_Cheb_95);
                        if (MVUE_Cheb_95 > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        Parm_String[pstrcnt] = "95% Chebyshev (MVUE) UCL";
                        break;

                    case UCL_Table.Cheb_MUVE_975:
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, MVUE_Cheb_975);
                        if (MVUE_Cheb_975 > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        Parm_String[pstrcnt] = "97.5% Chebyshev (MVUE) UCL";
                        break;

                    case UCL_Table.Cheb_MUVE_99:
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, MVUE_Cheb_99);
                        if (MVUE_Cheb_99 > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        Parm_String[pstrcnt] = "99% Chebyshev (MVUE) UCL";
                        break;

                    case UCL_Table.BCA:
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, Bootstrap_BCA);
                        if (Bootstrap_BCA > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        Parm_String[pstrcnt] = "95% BCA Bootstrap UCL";
                        break;

                    // Hall's bootstrap alone raises the bootstrap caution, just as the bootstrap-t
                    // cases do.
                    case UCL_Table.Halls_Bootstrap:
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, Halls_Bootstrap);
                        UCL_done_String = true;
                        if (Halls_Bootstrap > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        Parm_String[pstrcnt] = "95% Hall's Bootstrap UCL";
                        break;

                    // The H-UCL may be NaN here if can_Calc_H_UCL_For_Data rejected the data or
                    // the log transform was not possible.
                    case UCL_Table.HUCL:
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, H_UCL);
                        if (H_UCL > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        Parm_String[pstrcnt] = "95% H-UCL";
                        break;

                    case UCL_Table.Student_T:
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, Student_t);
                        if (Student_t > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        Parm_String[pstrcnt] = "95% Student's-t UCL";
                        break;

                    case UCL_Table.Student_T_OR_Modified_T:
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, Student_t);
                        if (Student_t > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        Parm_String[pstrcnt] = "95% Student's-t UCL";
                        pstrcnt++;
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, Modified_t);
                        if (Modified_t > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        Parm_String[pstrcnt] = "or 95% Modified-t UCL";
                        break;

                    // This case fills all three slots, and the third one prints on its own row.
                    case UCL_Table.Student_T_OR_Modified_T_OR_HUCL:
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, Student_t);
                        if (Student_t > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        Parm_String[pstrcnt] = "95% Student's-t UCL";
                        pstrcnt++;
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, Modified_t);
                        if (Modified_t > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        Parm_String[pstrcnt] = "or 95% Modified-t UCL";
                        pstrcnt++;
                        Param_Amount_String[pstrcnt] = SForm.get_String(fp_Flag, H_UCL);
                        if (H_UCL > Maximum)
                        {
                            UCL_done_Warning = true;
                        }
                        Parm_String[pstrcnt] = "or 95% H-UCL";
                        break;

                    // For example, normally distributed data at 0.95 keep NONE. UCL_done then
                    // turns true, and the suggestion section prints the normal advice text in red
                    // instead of a value table.
                    case UCL_Table.NONE:
                        UCL_done = true;
                        break;

                    // An unlisted code leaves the slots and UCL_done unchanged. Slot 0 still holds
                    // the preset text, so printing reports that no recommendation can be provided.
                    default:
                        break;
                }
            }

            // *********************  Printing
            outF.PrintBlankLine(12);
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);
            outF.PrintBlankLine(12);
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "General Statistics");
            // Each row prints two label/value pairs side by side. The empty first pair keeps the
            // missing-count on the right column.
            outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, "Total Number of Observations", SForm.get_String(fp_Flag, N_Original), "Number of Distinct Observations", SForm.get_String(fp_Flag, N_Distinct));
            outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, "", "", "Number of Missing Observations", SForm.get_String(fp_Flag, Censored_DL));
            outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, "Minimum", SForm.get_String(fp_Flag, Minimum), "Mean", SForm.get_String(fp_Flag, Mean));
            outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, "Maximum", SForm.get_String(fp_Flag, Maximum), "Median", SForm.get_String(fp_Flag, Median));
            // Failed_No_NDs receives the column name and writer. When it returns true, the report
            // ends after the counts, extremes, mean and median, even though every UCL has already
            // been computed.
            if (validate.Failed_No_NDs(N_Original, raw_dataArray2, columnName, outF))
            {
                return;
            }
            outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, "SD", SForm.get_String(fp_Flag, St_Dev), "Std. Error of Mean", SForm.get_String(fp_Flag, St_Err));
            outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, "Coefficient of Variation", SForm.get_String(fp_Flag, CV), "Skewness", SForm.get_String(fp_Flag, Skew));
            // The logged-data row appears only when the log transform was possible; otherwise its
            // values would be NaN.
            if (Tested_Lognormal_1)
            {
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, "Mean of logged Data", SForm.get_String(fp_Flag, Mean_Logged), "SD of logged Data", SForm.get_String(fp_Flag, St_Dev_Logged));
            }
            // A small-sample note is printed for fewer than 10 observations, before any UCL is
            // shown.
            if (N_Original < 10)
            {
                outF.PrintBlankLine(12);
                outF.PrintWarningLine("Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
                outF.PrintWarningLine("refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance, ");
                outF.PrintWarningLine("but note that ITRC may recommend the t-UCL or the Chebyshev UCL for small sample sizes (n < 7).");
                outF.PrintWarningLine(" The Chebyshev UCL often results in gross overestimates of the mean.");
                outF.PrintWarningLine(" Refer to the LorriRa 5.2 Technical Guide for a discussion of the Chebyshev UCL.");
            }
            //		  --------------------------------------------------------------------------------------
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Nonparametric Distribution Free UCL Statistics");
            // Blue marks that no distribution was found and red marks a fitted distribution, using
            // the message chosen by the precedence chain.
            if (No_Discernible_Distribution)
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', Dist_Message_Ucase);
            }
            else
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', Dist_Message_Ucase);
            }
            //		  --------------------------------------------------------------------------------------
            outF.PrintBlankLine(12);
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Assuming Normal Distribution");
            outF.PrintSplitTwoTitle_Title(TableAlpha_Colwidths, (Conf_String + "% Normal UCL"), (Conf_String + "% UCLs (Adjusted for Skewness)"));

            // Blue marks a value that is among the recommendations. Highlighting happens only at
            // exactly 0.95 and only for the codes that recommend Student's-t.
            if (!UCL_done && (Reflook_Code == UCL_Table.Student_T || Reflook_Code == UCL_Table.Student_T_OR_Modified_T
                   || Reflook_Code == UCL_Table.Student_T_OR_Modified_T_OR_HUCL))
            {
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, System.Drawing.Color.Blue, Conf_String + "% Student's-t UCL", SForm.get_String(fp_Flag, Student_t), System.Drawing.Color.Black, Conf_String + "% Adjusted-CLT UCL (Chen-1995)", SForm.get_String(fp_Flag, Adj_CLT));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Conf_String + "% Student's-t UCL", SForm.get_String(fp_Flag, Student_t), Conf_String + "% Adjusted-CLT UCL (Chen-1995)", SForm.get_String(fp_Flag, Adj_CLT));
            }
            // Both cells are passed as blue, but the left pair is empty, so only the modified-t
            // value shows as highlighted.
            if (!UCL_done && (Reflook_Code == UCL_Table.Student_T_OR_Modified_T || Reflook_Code == UCL_Table.Student_T_OR_Modified_T_OR_HUCL))
            {
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Blue, "", "", Color.Blue, Conf_String + "% Modified-t UCL (Johnson-1978)", SForm.get_String(fp_Flag, Modified_t));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, "", "", Conf_String + "% Modified-t UCL (Johnson-1978)", SForm.get_String(fp_Flag, Modified_t));
            }
            //		  --------------------------------------------------------------------------------------
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Nonparametric Distribution Free UCLs");

            outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_String + "% CLT UCL", SForm.get_String(fp_Flag, CLT_UCL), Color.Black, Conf_String + "% BCA Bootstrap UCL", SForm.get_String(fp_Flag, Bootstrap_BCA));
            // The bootstrap-t value is highlighted for either bootstrap-t code, while the standard
            // bootstrap on the same row always stays black.
            if (!UCL_done && (Reflook_Code == UCL_Table.Boot_T_OR_Halls || Reflook_Code == UCL_Table.Bootstrap_T))
            {
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_String + "% Standard Bootstrap UCL", SForm.get_String(fp_Flag, Bootstrap), Color.Blue, Conf_String + "% Bootstrap-t UCL", SForm.get_String(fp_Flag, Bootstrap_T));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_String + "% Standard Bootstrap UCL", SForm.get_String(fp_Flag, Bootstrap), Color.Black, Conf_String + "% Bootstrap-t UCL", SForm.get_String(fp_Flag, Bootstrap_T));
            }
            // Hall's bootstrap is highlighted for its own code and for the bootstrap-t-or-Hall's
            // code.
            if (!UCL_done && (Reflook_Code == UCL_Table.Halls_Bootstrap || Reflook_Code == UCL_Table.Boot_T_OR_Halls))
            {
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Blue, Conf_String + "% Hall's Bootstrap UCL", SForm.get_String(fp_Flag, Halls_Bootstrap), Color.Black, Conf_String + "% Percentile Bootstrap UCL", SForm.get_String(fp_Flag, Bootstrap_Perc));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_String + "% Hall's Bootstrap UCL", SForm.get_String(fp_Flag, Halls_Bootstrap), Color.Black, Conf_String + "% Percentile Bootstrap UCL", SForm.get_String(fp_Flag, Bootstrap_Perc));
            }

            // The Chebyshev rows list the user's level among the fixed ones in ascending order.
            // For example, 0.96 prints 90|95, then 96|97.5, then 99. Levels of exactly 0.90, 0.95,
            // 0.975 or 0.99 match no strict range and fall to the final branch, which prints only
            // the four fixed levels.
            if (ConfCoef < 0.90)
            {
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD), Color.Black, Conf_90_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_90_Conf));
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_95_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_95_Conf), Color.Black, Conf_975_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_975_Conf));
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_99_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_99_Conf), Color.Black, "", "");
            }
            else if (ConfCoef > 0.90 && ConfCoef < 0.95)
            {
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_90_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_90_Conf), Color.Black, Conf_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD));
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_95_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_95_Conf), Color.Black, Conf_975_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_975_Conf));
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_99_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_99_Conf), Color.Black, "", "");
            }
            else if (ConfCoef > 0.95 && ConfCoef < 0.975)
            {
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_90_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_90_Conf), Color.Black, Conf_95_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_95_Conf));
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD), Color.Black, Conf_975_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_975_Conf));
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_99_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_99_Conf), Color.Black, "", "");
            }
            else if (ConfCoef > 0.975 && ConfCoef < 0.99)
            {
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_90_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_90_Conf), Color.Black, Conf_95_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_95_Conf));
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_975_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_975_Conf), Color.Black, Conf_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD));
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_99_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_99_Conf), Color.Black, "", "");
            }
            else if (ConfCoef > 0.99)
            {
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_90_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_90_Conf), Color.Black, Conf_95_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_95_Conf));
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_975_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_975_Conf), Color.Black, Conf_99_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_99_Conf));
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD), Color.Black, "", "");
            }
            else
            {
                // Only this branch can run at exactly 0.95, so it is the only place where a
                // recommended Chebyshev level is drawn in blue.
                if (!UCL_done && Reflook_Code == UCL_Table.Cheb_Mean_SD_95)
                {
                    outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_90_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_90_Conf), Color.Blue, Conf_95_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_95_Conf));
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_90_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_90_Conf), Color.Black, Conf_95_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_95_Conf));
                }

                if (!UCL_done && Reflook_Code == UCL_Table.Cheb_Mean_SD_975)
                {
                    outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Blue, Conf_975_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_975_Conf), Color.Black, Conf_99_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_99_Conf));
                }
                else if (!UCL_done && Reflook_Code == UCL_Table.Cheb_Mean_SD_99)
                {
                    outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_975_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_975_Conf), Color.Blue, Conf_99_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_99_Conf));
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Black, Conf_975_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_975_Conf), Color.Black, Conf_99_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, Cheb_Mean_SD_99_Conf));
                }
            }

            //		  --------------------------------------------------------------------------------------
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Suggested UCL to Use");
            // Slot 0 still equals the preset text in two cases: a level other than 95% with no
            // parametric match, or a code that no switch case handles. The sample-size notice is
            // added only when no distribution fits and n is below 10.
            if (Parm_String[0] == "   Recommendation Provided only for 95% Confidence Coefficient")
            {
                outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Blue, "Recommendation cannot be provided", "", Color.Blue, "", "");
                if (No_Discernible_Distribution && N_Original < 10)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Recommendations are not available due to the sample size and skew of the input data.");
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Consult with a statistician to evaluate the adequacy of your data to support your objectives or explore alternative estimation methods.");
                    outF.PrintBlankLine(12);
                }
            }
            else
            {
                // UCL_done here means either a non-95% level after a parametric match, or the NONE
                // code. In both cases slot 0 holds advice text rather than a UCL label.
                if (UCL_done)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', Parm_String[0]);
                }
                else
                {
                    // Slots 0 and 1 share the first row. Slot 2, filled only by the three-choice
                    // case, gets its own row.
                    if (Parm_String[1] == "")
                    {
                        outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Blue, Parm_String[0], Param_Amount_String[0], Color.Blue, "", "");
                    }
                    else
                    {
                        outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Blue, Parm_String[0], Param_Amount_String[0], Color.Blue, Parm_String[1], Param_Amount_String[1]);
                    }

                    if (Parm_String[2] != "")
                    {
                        outF.PrintSplitTwoBothColumns(TableAlpha_Colwidths5, Color.Blue, Parm_String[2], Param_Amount_String[2], Color.Blue, "", "");
                    }
                }

                if (not_available)
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Warning: One or more Recommended UCL(s) not available!");
                }
                // Both warnings reflect only the flags set in the switch, so they never appear at
                // levels other than 95%.
                if (UCL_done_Warning)
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Recommended UCL exceeds the maximum observation");
                }
                if (UCL_done_String)
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "In Case Bootstrap t and/or Hall's Bootstrap yields an unreasonably large UCL value, use 97.5% or 99% Chebyshev (Mean, Sd) UCL");
                }
            }

            // The extra recommendation notes use the same exact comparison with 0.95 as UCL_done.
            if (ConfCoef == 0.95)
            {
                Approximate_Warning_Recommendation_Note(outF, false);
                Full_Recommendation_Message(outF);
            }
            // A NaN skewness fails this test, so the negative-skew note is printed only for a
            // computed negative value.
            if (Skew < 0)
            {
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Note: For highly negatively-skewed data, confidence limits (e.g., Chen, Johnson, Lognormal, and Gamma) may not be");
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "reliable.  Chen's and Johnson's methods provide adjustments for positvely skewed data sets.");
            }
            outF.PrintBlankLine(12);
        }
    }
}
