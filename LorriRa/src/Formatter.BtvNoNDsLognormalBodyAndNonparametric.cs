/*
 * Computes summary statistics, goodness-of-fit results and upper background limits for a column of
 * values with no nondetects, and writes a report centred on the lognormal fit. The private body
 * method turns the raw array into Fixed_Data and its sorted copy X. It derives normal, gamma,
 * lognormal and nonparametric quantities from them. It then prints general statistics, the K and
 * d2max factors, the lognormal GOF tests and a table of lognormal limits whose row layout depends
 * on ConfCoef and next_k. The public method reads its settings from varValTable and loads the
 * selected columns through dal. It opens one output window, prints a header once, then calls
 * BTVS_NoNDs_Nonparametric_Body for each column before showing the window.
 */
using System;
using System.Drawing;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Works in two phases: every statistic is computed first, then the report is printed. The
        /// validation check partway through the printing can return early, leaving only the general
        /// statistics block written. All output goes through outF, and fp_Flag is passed to every
        /// SForm.get_String call. ConfCoef sets the confidence level of each limit, Coverage the
        /// proportion for the tolerance limits, and next_k the number of future observations for
        /// the next-k prediction rows.
        /// </summary>
        private void BTVS_NoNDs_Lognormal_Body(IOutputFormatter outF, bool fp_Flag, int next_k, int nboot,
            string columnName, double ConfCoef, double Coverage, double[] Raw_DataArray)
        {
            // N counts the raw entries and NO_Count the ones reported as missing. Fixed_Data is
            // the array every later statistic uses, and n, its own count, is the sample size
            // printed as Total Number of Observations and used from here on.
            int N = ProLib.PStat.calc_Number_Observations(Raw_DataArray);
            int NO_Count = ProLib.PStat.get_No_Observation_Count(N, Raw_DataArray);
            double[] Fixed_Data = ProLib.PStat.get_Data_Fix_Data_Array(N, Raw_DataArray);
            int n = ProLib.PStat.calc_Number_Observations(Fixed_Data);
            // X is the ordered copy that the quartiles, the extremes and the nonparametric
            // order-statistic lookups index into.
            double[] X = ProLib.Transform.get_Ordered_Array(n, Fixed_Data);
            ProLib.PStat.calc_Number_Observations(Fixed_Data);
            int Distinct_Count = ProLib.Calc.Distinct_Count(n, Fixed_Data);

            double Minimum = Double.NaN;
            double Maximum = Double.NaN;
            double Second_Largest = Double.NaN;
            // When X is null the three extremes stay NaN. For a sorted X of {1, 3, 7}, Minimum is
            // 1, Maximum 7 and Second_Largest 3. With a single value, Second_Largest is NaN
            // because there is no X[n - 2].
            if (X != null)
            {
                Minimum = X[0];
                Maximum = X[n - 1];
                if (n > 1)
                {
                    Second_Largest = X[n - 2];
                }
                else
                {
                    Second_Largest = Double.NaN;
                }
            }

            double Mean = ProLib.GStat.calc_Mean(n, Fixed_Data);
            double gMean = ProLib.GStat.calc_Geometric_Mean(n, Fixed_Data);
            double Median = ProLib.GStat.calc_Median(n, Fixed_Data);
            // SD comes from the variance taken around Mean, so Mean must be computed first; CV
            // then combines Mean and SD.
            double SD = ProLib.GStat.calc_Standard_Deviation(ProLib.GStat.calc_Variance(n, Mean, Fixed_Data));
            double CV = ProLib.GStat.calc_Coefficient_of_Variation(Mean, SD);
            double Quart1 = ProLib.Calc.Quartile(n, 0.25, X);
            double Quart3 = ProLib.Calc.Quartile(n, 0.75, X);
            // Skewness stays NaN when get_Skewness_NA_Flag reports it cannot be computed for this
            // n and SD, and that NaN is what the Skewness row receives.
            double Skewness = Double.NaN;
            if (!ProLib.Test.get_Skewness_NA_Flag(n, SD))
            {
                Skewness = ProLib.GStat.calc_Skewness(n, Mean, SD, Fixed_Data);
            }

            // Each cw array is a layout argument whose length matches the cells of the print call
            // it goes to. cw5 has four entries for the two label/value pairs of
            // PrintSplitTwoBothColumns. cw3 has three for the label, value and title of
            // PrintSplitTwoColumnTitle, and cw4 three for the title, label and value of
            // PrintSplitTwoTitleColumn.
            int[] cw1 = { 6, 6 };
            int[] cw2 = { 4, 8 };
            int[] cw3 = { 5, 1, 6 };
            int[] cw4 = { 6, 5, 1 };
            int[] cw5 = { 5, 1, 5, 1 };
            int[] cw6 = { 9, 1, 1, 1 };
            int[] cw7 = { 8, 1, 1, 1, 1 };
            int[] cw8 = { 8, 1, 1, 1, 1 };
            int[] cw9 = { 6, 2, 1, 1, 1, 1 };
            int[] cw10 = { 4, 1, 1, 4, 1, 1 };

            // Coverage_SL is the string form of ConfCoef and prefixes every limit label;
            // Coverage_NL is the string form of Coverage and appears only in the UTL label.
            string Coverage_SL = ProLib.SForm.get_Confidence_Coefficient_String(ConfCoef);
            string Coverage_NL = ProLib.SForm.get_Confidence_Coefficient_String(Coverage);

            // d2max is the square root of what calc_One_Sided_D2Max returns for n and ConfCoef,
            // and is printed beside K in the critical values row.
            double d2max = Math.Sqrt(ProLib.UBS.calc_One_Sided_D2Max(n, ConfCoef));
            // K depends on n, Coverage and ConfCoef; the same value is printed whichever label
            // ProLib.Test.K_Factor selects further down.
            double K = ProLib.Tol.calc_Tolerance_K_Factor(n, Coverage, ConfCoef);

            // Shapiro-Wilk runs on the untransformed data at the 1% level. Up to 50 values, the
            // statistic is compared with the 0.99 critical value and passes when greater. From 51
            // to 2000, a p-value is derived and passes when at least 0.01, so n = 120 takes the
            // p-value branch. Above 2000 no test runs: the statistic and p-value stay NaN and the
            // flag stays false.
            double SW_T = Double.NaN;
            double SW_Crit = Double.NaN;
            double SW_P = Double.NaN;
            bool SW_Pass_Flag = false;
            if (n <= 50)
            {
                SW_T = ProLib.GOF.calc_Shapiro_Wilk_Test(n, Fixed_Data);
                SW_Crit = ProLib.GOF.calc_Shapiro_Wilk_Critical(n, 0.99);
                SW_Pass_Flag = SW_T > SW_Crit;
            }
            else if (n < 2001)
            {
                ProLib.GOF.Derive_Shapiro_Wilk(n, Fixed_Data, out SW_T, out SW_P);
                SW_Pass_Flag = SW_P >= 0.01;
            }

            // Lilliefors passes in the opposite direction to Shapiro-Wilk, when its statistic is
            // below the 0.99 critical value. Both_Pass_Flag needs both tests to pass and
            // Atleast_One_Pass_Flag either one.
            double Lill_T = ProLib.GOF.calc_Lilliefors_Test(n, Fixed_Data);
            double Lill_Crit = ProLib.GOF.calc_Lilliefors_Critical(n, 0.99);
            bool Lill_Pass_Flag = Lill_T < Lill_Crit;
            bool Both_Pass_Flag = SW_Pass_Flag & Lill_Pass_Flag;
            bool Atleast_One_Pass_Flag = SW_Pass_Flag | Lill_Pass_Flag;

            //normal bgrd stats
            double UTL = Double.NaN;
            // calc_Normal_UTL gives two results from one call: the return value goes to UTL_95 and
            // the out argument fills UTL.
            double UTL_95 = ProLib.UBS.calc_Normal_UTL(n, Mean, SD, Coverage, ConfCoef, out UTL);
            double UPL = ProLib.UBS.calc_Normal_UPL(n, Mean, SD, ConfCoef);
            double USL = ProLib.UBS.calc_Normal_USL(n, Mean, SD, ConfCoef);
            d2max = Math.Sqrt(ProLib.UBS.calc_One_Sided_D2Max(n, ConfCoef));
            // UPL_next_k and UP_next_k are computed for next_k future observations, the second for
            // their mean, both at ConfCoef.
            double UPL_next_k = ProLib.UBS.calc_Normal_UPL_Next_K_Observations(n, next_k, Mean, SD, ConfCoef);
            double UP_next_k = ProLib.UBS.calc_Normal_UP_Mean_Next_K_Observations(n, next_k, Mean, SD, ConfCoef);
            // PCT_95 is taken at ConfCoef itself, while the other three use fixed levels that do
            // not follow their names: PCT_90U is the 0.95 percentile and PCT_95U the 0.99 one.
            double PCT_95 = ProLib.UBS.calc_Normal_Percentile(n, Mean, SD, ConfCoef);
            double PCT_90 = ProLib.UBS.calc_Normal_Percentile(n, Mean, SD, 0.9);
            double PCT_90U = ProLib.UBS.calc_Normal_Percentile(n, Mean, SD, 0.95);
            double PCT_95U = ProLib.UBS.calc_Normal_Percentile(n, Mean, SD, 0.99);

            // Gamma BTV Statistics
            double ct_K_Hat = Double.NaN;
            double ct_K_Star = Double.NaN;
            double ct_Theta_Hat = Double.NaN;
            double ct_Theta_Star = Double.NaN;
            double ct_SD_Star = Double.NaN;
            double ct_NU_Hat = Double.NaN;
            double ct_NU_Star = Double.NaN;
            double ct_P_0 = Double.NaN;
            double AD_A2 = Double.NaN;
            double AD_Critical = Double.NaN;
            double KS_D = Double.NaN;
            double KS_Critical = Double.NaN;

            // Gamma estimates are filled only when can_Calc_K_Hat allows it for this data.
            // Otherwise every ct_ value and the Anderson-Darling and Kolmogorov-Smirnov values
            // stay NaN, and those NaNs are what the AD and KS checks after the block receive.
            if (ProLib.Test.can_Calc_K_Hat(n, Fixed_Data))
            {
                ct_K_Hat = ProLib.GAM.calc_K_Hat(n, Fixed_Data);
                // K_Star is derived from n and K_Hat, and each Theta comes from Mean and its
                // matching shape estimate, so K_Hat must be computed before the other three.
                ct_K_Star = ProLib.GAM.calc_K_Star(n, ct_K_Hat);
                ct_Theta_Hat = ProLib.GAM.calc_Theta_Hat(Mean, ct_K_Hat);
                ct_Theta_Star = ProLib.GAM.calc_Theta_Star(Mean, ct_K_Star);
                // ct_SD_Star is the square root of shape times scale squared: a K_Star of 2 and
                // Theta_Star of 3 give the square root of 18, about 4.24.
                ct_SD_Star = Math.Sqrt(ct_K_Star * ct_Theta_Star * ct_Theta_Star);
                ct_NU_Hat = ProLib.GAM.calc_NU_Hat(n, ct_K_Hat);
                ct_NU_Star = ProLib.GAM.calc_NU_Star(n, ct_K_Star);
                // The chi-square call takes ConfCoef with 2 * K_Star as its second argument, which
                // is 4 when K_Star is 2.
                ct_P_0 = ProLib.GAM.calc_P_Chi_Square(ConfCoef, 2 * ct_K_Star);
                AD_A2 = ProLib.GOF.calc_Anderson_Darling_A_Square_Value(n, Fixed_Data);
                // Both gamma critical values are taken at 0.95 and need K_Hat from above.
                AD_Critical = ProLib.GOF.calc_Anderson_Darling_Critical_Value(n, 0.95, ct_K_Hat);
                KS_D = ProLib.GOF.calc_Kolmogorov_Smirnov_D_Value(n, Fixed_Data);
                KS_Critical = ProLib.GOF.calc_Kolmogorov_Smirnov_Critical_Value(n, 0.95, ct_K_Hat);

                ProLib.UBS.calc_Gamma_Percentile(ct_K_Star, ct_Theta_Star, ConfCoef);
                ProLib.UBS.calc_Gamma_Percentile(ct_K_Star, ct_Theta_Star, 0.9);
                ProLib.UBS.calc_Gamma_Percentile(ct_K_Star, ct_Theta_Star, 0.95);
                ProLib.UBS.calc_Gamma_Percentile(ct_K_Star, ct_Theta_Star, 0.99);

                // Approx Gamma BTV Statistics
                ProLib.GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UPL(n, ConfCoef, Fixed_Data);
                ProLib.GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_UPL(n, ConfCoef, Fixed_Data);
                ProLib.GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, ConfCoef, Coverage, Fixed_Data);
                ProLib.GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_UTL(n, ConfCoef, Coverage, Fixed_Data);
                ProLib.GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_Next_K_Prediction_Limits(n, next_k, ConfCoef, Fixed_Data);
                ProLib.GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_Next_K_Prediction_Limits(n, next_k, ConfCoef, Fixed_Data);
                ProLib.GAM.calc_Hawkins_Wixley_Gamma_USL(n, ConfCoef, Fixed_Data);
                ProLib.GAM.calc_Wilson_Hilferty_Gamma_USL(n, ConfCoef, Fixed_Data);

            }

            // These two gamma checks take the data directly, so they run even when the estimation
            // block above was skipped.
            bool Gamma_Pass_Flag = ProLib.Test.is_Gamma_Distribution(n, Fixed_Data);
            bool Gamma_Approx_Flag = ProLib.Test.is_Approximate_Gamma_Distribution(n, Fixed_Data);
            ProLib.Test.is_AD_Gamma_Distribution(AD_A2, AD_Critical);
            ProLib.Test.is_KS_Gamma_Distribution(KS_D, KS_Critical);

            // Lognormal BTV Statistics
            double Log_Mean = Double.NaN;
            double Log_SD = Double.NaN;
            double Log_SD_a = Double.NaN;
            double Log_X = Double.NaN;
            double Log_X1 = Double.NaN;
            double Log_X2 = Double.NaN;
            double Log_Median = Double.NaN;
            double Log_Q1 = Double.NaN;
            double Log_Q3 = Double.NaN;
            double Log_UPL_95 = Double.NaN;
            double Log_UPL_90 = Double.NaN;
            double Log_UPL_95_L = Double.NaN;
            double Log_UPL_PCT_90 = Double.NaN;
            double Log_PCT_95 = Double.NaN;
            double Log_PCT_90 = Double.NaN;
            double Log_PCT_95_U = Double.NaN;
            double Log_PCT_99_U = Double.NaN;
            double Log_USL = Double.NaN;

            // Everything lognormal hinges on is_Log_Transformable. When it is false, every Log_
            // value stays NaN and the log GOF flags stay false. The report then prints a
            // cannot-compute message instead of the lognormal sections.
            bool LN_Trans_Flag = ProLib.Test.is_Log_Transformable(n, Fixed_Data);
            if (LN_Trans_Flag)
            {
                // LX is the sorted copy of the logged values; the extremes and quartiles read from
                // it, while the mean and deviations use Log_Data.
                double[] Log_Data = ProLib.Transform.get_Log_Transformed_Array(n, Fixed_Data);
                double[] LX = ProLib.Transform.get_Ordered_Array(n, Log_Data);

                Log_Mean = ProLib.GStat.calc_Mean(n, Log_Data);
                // Two log standard deviations are kept: Log_SD from the mean-and-data overload and
                // Log_SD_a from the variance path. Log_SD is printed as SD of logged Data and
                // feeds the USL. Every other log limit and percentile below takes Log_SD_a.
                Log_SD = ProLib.GStat.calc_Standard_Deviation(n, Log_Mean, Log_Data);
                // Log_X1 is the largest logged value and Log_X2 the smallest. Log_X, the second
                // largest, is set only when n > 1 and otherwise stays NaN.
                Log_X1 = LX[n - 1];
                Log_X2 = LX[0];
                if (n > 1)
                {
                    Log_X = LX[n - 2];
                }
                Log_Median = ProLib.GStat.calc_Median(n, Log_Data);
                Log_SD_a = ProLib.GStat.calc_Standard_Deviation(ProLib.GStat.calc_Variance(n, Log_Mean, Log_Data));
                Log_Q1 = ProLib.Calc.Quartile(n, 0.25, LX);
                Log_Q3 = ProLib.Calc.Quartile(n, 0.75, LX);

                // These names do not match the report labels. Log_UPL_90 is printed as the UPL for
                // the next next_k observations and Log_UPL_PCT_90 as the UPL for their mean, both
                // at ConfCoef.
                Log_UPL_90 = ProLib.UBS.calc_Log_UPL_Next_K_Observations(n, next_k, Log_Mean, Log_SD_a, ConfCoef);
                Log_UPL_PCT_90 = ProLib.UBS.calc_Log_UP_Mean_Next_K_Observations(n, next_k, Log_Mean, Log_SD_a, ConfCoef);
                // Log_PCT_95 is the percentile at ConfCoef and is labelled with Coverage_SL. The
                // other three are at 0.9, 0.95 and 0.99 and carry fixed 90%, 95% and 99% labels.
                Log_PCT_95 = ProLib.UBS.calc_Log_Percentile(n, Log_Mean, Log_SD_a, ConfCoef);
                Log_PCT_90 = ProLib.UBS.calc_Log_Percentile(n, Log_Mean, Log_SD_a, 0.9);
                Log_PCT_95_U = ProLib.UBS.calc_Log_Percentile(n, Log_Mean, Log_SD_a, 0.95);
                Log_PCT_99_U = ProLib.UBS.calc_Log_Percentile(n, Log_Mean, Log_SD_a, 0.99);

                // Log_UPL_95 is printed as the single UPL (t) and Log_UPL_95_L as the UTL with
                // Coverage_NL coverage. Log_USL is the only one given Log_SD rather than Log_SD_a.
                Log_UPL_95 = ProLib.UBS.calc_Log_UPL(n, Log_Mean, Log_SD_a, ConfCoef);
                Log_UPL_95_L = ProLib.UBS.calc_Log_UTL(n, Log_Mean, Log_SD_a, Coverage, ConfCoef);
                Log_USL = ProLib.UBS.calc_Log_USL(n, Log_Mean, Log_SD, ConfCoef);
            }

            Boolean Log_SW_Pass_Flag = false;
            Boolean Log_Lill_Pass_Flag = false;
            Boolean Log_Both_Pass_Flag = false;
            Boolean Log_Atleast_One_Pass_Flag = false;
            double SW_LogData_T = Double.NaN;
            double SW_LogData_Crit = Double.NaN;
            double SW_LogData_P = Double.NaN;
            double Lill_LogData_T = Double.NaN;
            double Lill_LogData_Crit = Double.NaN;
            // The log GOF tests run at the 10% level, unlike the 1% level of the raw-data tests.
            // Up to 50 values they use 0.9 critical values, and from 51 to 2000 they need a
            // p-value of at least 0.1. Above 2000 there is no Shapiro-Wilk result, so
            // Log_SW_Pass_Flag stays false and only Lilliefors can pass.
            if (LN_Trans_Flag)
            {
                // Log_Data is rebuilt here from Fixed_Data because the earlier array was scoped to
                // the block above.
                double[] Log_Data = ProLib.Transform.get_Log_Transformed_Array(n, Fixed_Data);
                if (n <= 50)
                {
                    SW_LogData_T = ProLib.GOF.calc_Shapiro_Wilk_Test(n, Log_Data);
                    SW_LogData_Crit = ProLib.GOF.calc_Shapiro_Wilk_Critical(n, 0.9);
                    Log_SW_Pass_Flag = SW_LogData_T > SW_LogData_Crit;
                }
                else if (n < 2001)
                {
                    ProLib.GOF.Derive_Shapiro_Wilk(n, Log_Data, out SW_LogData_T, out SW_LogData_P);
                    Log_SW_Pass_Flag = SW_LogData_P >= 0.1;
                }

                Lill_LogData_T = ProLib.GOF.calc_Lilliefors_Test(n, Log_Data);
                Lill_LogData_Crit = ProLib.GOF.calc_Lilliefors_Critical(n, 0.9);
                Log_Lill_Pass_Flag = Lill_LogData_T < Lill_LogData_Crit;
                Log_Both_Pass_Flag = Log_SW_Pass_Flag & Log_Lill_Pass_Flag;
                Log_Atleast_One_Pass_Flag = Log_SW_Pass_Flag | Log_Lill_Pass_Flag;
            }

            // All three titles start as the failing message and change only when a flag passes, so
            // any test that did not pass leaves the failing text.
            string SWLL_Title = "Data Not Lognormal at 10% Significance Level";
            string SWLL2_Title = "Data Not Lognormal at 10% Significance Level";
            string SW_Title = "Data Not Lognormal at 10% Significance Level";



            // SWLL_Title combines both tests: both passing gives Lognormal, exactly one gives
            // Approximate Lognormal, and none keeps Not Lognormal. For example, with Shapiro-Wilk
            // passing and Lilliefors failing, SWLL_Title reads Approximate, SW_Title says appear
            // Lognormal and SWLL2_Title stays Not Lognormal.
            if (Log_SW_Pass_Flag & Log_Lill_Pass_Flag)
            {
                SWLL_Title = "Data appear Lognormal at 10% Significance Level";
            }
            else if (Log_SW_Pass_Flag | Log_Lill_Pass_Flag)
            {
                SWLL_Title = "Data appear Approximate Lognormal at 10% Significance Level";
            }
            // SW_Title follows Shapiro-Wilk alone and SWLL2_Title Lilliefors alone; each is
            // printed beside its own test's critical value row.
            if (Log_SW_Pass_Flag == true)
            {
                SW_Title = "Data appear Lognormal at 10% Significance Level";
            }
            if (Log_Lill_Pass_Flag == true)
            {
                SWLL2_Title = "Data appear Lognormal at 10% Significance Level";
            }

            ProLib.UBS.calc_UTL_Achieve(n, Coverage, ConfCoef);
            // r is the 1-based order statistic for the nonparametric UTL, and achieved_r is the
            // matching zero-based index into X. M starts at 0 and is derived from them below.
            int M = 0;
            int r = ProLib.UBS.calc_UTL_Order(n, Coverage, ConfCoef);
            int achieved_r = r - 1;
            // An r below 1 sets M to 1 and leaves achieved_r negative, so the achieved confidence
            // is not computed and stays NaN. An r beyond the end of X is clamped to X.Length.
            // Otherwise, for n up to 2000, M counts the values from position r to the end: with n
            // = 20 and r = 19, M = 20 - 18 = 2. Above 2000, achieved_r and M come from the
            // large-sample routines instead.
            if (r < 1)
            {
                M = 1;
            }
            else if (r > X.Length)
            {
                r = X.Length;
                double UTL_95_np = X[r - 1];
            }
            else
            {
                double UTL_95_np = X[r - 1];
                if (n > 2000)
                {
                    achieved_r = ProLib.UTL.calc_Large_Sample_r(n,
                        Coverage, ConfCoef);
                    M = ProLib.UTL.calc_Sample_M(n, achieved_r);
                }
                else
                {
                    M = n - (r - 1);
                }
            }

            // M never leaves this point as 0: the clamped-r branch does not set it, and a routine
            // result of 0 is also raised to 1.
            if (M == 0)
            {
                M = 1;
            }

            ProLib.UTL.calc_Minimum_UTL_Sample(n, M, Coverage, ConfCoef);

            double Achieved_Conf = Double.NaN;
            // Achieved_Conf needs a non-negative index; for n > 2000 the index passed is the
            // large-sample achieved_r rather than r - 1.
            if (achieved_r >= 0)
            {
                ProLib.UTL.Achieved_Nonparametric_UTL_Confidence_Coefficient(n, achieved_r, Coverage, out Achieved_Conf);
            }
            ProLib.UTL.calc_Minimum_UTL_Sample_Size_2nd_Largest_Value(n, Coverage, ConfCoef);
            ProLib.UTL.calc_Minimum_UTL_Sample_Size_Largest_Value(n, Coverage, ConfCoef);

            ProLib.UBS.calc_BCA_Bootstrap_UTL(n, nboot, ConfCoef, Coverage, X);
            ProLib.UBS.calc_Percentile_Bootstrap_UTL(n, nboot, ConfCoef, Coverage, X);
            ProLib.UBS.calc_Nonparametric_UPL(n, ConfCoef, X);
            ProLib.UBS.calc_Nonparametric_USL(n, X);
            ProLib.UBS.calc_Bootstrap_T_UPL(n, nboot, ConfCoef, Fixed_Data);
            ProLib.UBS.calc_Chebyshev_UPL(n, ConfCoef, Fixed_Data);
            ProLib.UBS.calc_Chebyshev_UPL(n, 0.9, Fixed_Data);
            ProLib.UBS.calc_Chebyshev_UPL(n, 0.95, Fixed_Data);
            ProLib.UBS.calc_Nonparametric_Percentile(n, ConfCoef, X);
            ProLib.UBS.calc_Nonparametric_Percentile(n, 0.9, X);
            ProLib.UBS.calc_Nonparametric_Percentile(n, 0.95, X);
            ProLib.UBS.calc_Nonparametric_Percentile(n, 0.99, X);

            //Finally generate output
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);
            outF.PrintBlankLine(12);
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', "General Statistics");
            outF.PrintSplitTwoBothColumns(cw5, "Total Number of Observations",
                ProLib.SForm.get_String(fp_Flag, (double)n),
                "Number of Distinct Observations",
                ProLib.SForm.get_String(fp_Flag, (double)Distinct_Count));
            // The missing-observations row appears only when NO_Count is positive. Its left label
            // and value are blank, so the count sits in the right-hand pair.
            if (NO_Count > 0)
            {
                outF.PrintSplitTwoBothColumns(cw5, "", "",
                    "Number of Missing Observations", ProLib.SForm.get_String(fp_Flag, (double)NO_Count));
            }
            outF.PrintSplitTwoBothColumns(cw5, "Minimum", ProLib.SForm.get_String(fp_Flag, Minimum),
                "First Quartile", ProLib.SForm.get_String(fp_Flag, Quart1));
            outF.PrintSplitTwoBothColumns(cw5, "Second Largest", ProLib.SForm.get_String(fp_Flag, Second_Largest),
                "Median", ProLib.SForm.get_String(fp_Flag, Median));
            outF.PrintSplitTwoBothColumns(cw5, "Maximum", ProLib.SForm.get_String(fp_Flag, Maximum),
                "Third Quartile", ProLib.SForm.get_String(fp_Flag, Quart3));
            outF.PrintSplitTwoBothColumns(cw5, "Mean", ProLib.SForm.get_String(fp_Flag, Mean),
                "SD", ProLib.SForm.get_String(fp_Flag, SD));
            outF.PrintSplitTwoBothColumns(cw5, "Coefficient of Variation", ProLib.SForm.get_String(fp_Flag, CV),
                "Skewness", ProLib.SForm.get_String(fp_Flag, Skewness));

            // When validate.Failed_No_NDs reports a failure, the method returns here, after the
            // general statistics. The log row, critical values, GOF results, lognormal limits and
            // USL note are then not written.
            if (validate.Failed_No_NDs(n, Fixed_Data, columnName, outF))
            {
                return;
            }

            // Printed only for log-transformable data, since otherwise both values are NaN.
            if (LN_Trans_Flag)
            {
                outF.PrintSplitTwoBothColumns(cw5, "Mean of logged Data", ProLib.SForm.get_String(fp_Flag, Log_Mean),
                    "SD of logged Data", ProLib.SForm.get_String(fp_Flag, Log_SD));
            }

            outF.PrintBlankLine(12);
            // Samples of fewer than 10 values get the incremental sampling note after an extra
            // blank line.
            if (n < 10)
            {
                outF.PrintBlankLine(12);
                outF.PrintWarningLine("Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
                outF.PrintWarningLine("refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance. ");
            }

            outF.PrintTitleLine(12, "Critical Values for Background Threshold Values (BTVs)");

            // K_Factor only chooses between the Approximate and the plain label; both branches
            // print the same K and d2max.
            if (ProLib.Test.K_Factor(n, ConfCoef, Coverage))

            {
                outF.PrintSplitTwoBothColumns(cw5, "Approximate Tolerance Factor K (for UTL)", ProLib.SForm.get_String(fp_Flag, K),
                    "d2max (for USL)", ProLib.SForm.get_String(fp_Flag, d2max));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(cw5, "Tolerance Factor K (For UTL)", ProLib.SForm.get_String(fp_Flag, K),
                    "d2max (for USL)", ProLib.SForm.get_String(fp_Flag, d2max));
            }

            if (LN_Trans_Flag)
            {
                // With fewer than 3 values, the GOF section prints only a not-enough-data line;
                // otherwise the full test tables follow.
                if (n < 3)
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c',
                        "Lognormal GOF Test");
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                        "Not Enough Data to Perform GOF Test");
                }
                else if (LN_Trans_Flag)
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c',
                        "Lognormal GOF Test");

                    // The Shapiro-Wilk rows mirror the branch that computed them: the critical
                    // value up to 50 values, the p-value from 51 to 2000. Above 2000 there are no
                    // Shapiro-Wilk rows, leaving only the Lilliefors rows.
                    if (n <= 50)
                    {
                        outF.PrintSplitTwoColumnTitle(cw3, "Shapiro Wilk Test Statistic",
                            ProLib.SForm.get_String(fp_Flag, SW_LogData_T),
                            "Shapiro Wilk Lognormal GOF Test");
                        outF.PrintSplitTwoColumnTitle(cw3, "10% Shapiro Wilk Critical Value",
                            ProLib.SForm.get_String(fp_Flag, SW_LogData_Crit),
                            FontStyle.Regular, SW_Title);
                    }
                    else if (n < 2001)
                    {
                        outF.PrintSplitTwoColumnTitle(cw3, "Shapiro Wilk Test Statistic",
                            ProLib.SForm.get_String(fp_Flag, SW_LogData_T),
                            "Shapiro Wilk Lognormal GOF Test");
                        outF.PrintSplitTwoColumnTitle(cw3, "10% Shapiro Wilk P Value",
                            ProLib.SForm.get_String(fp_Flag, SW_LogData_P),
                            FontStyle.Regular, SW_Title);
                    }

                    outF.PrintSplitTwoColumnTitle(cw3, "Lilliefors Test Statistic",
                        ProLib.SForm.get_String(fp_Flag, Lill_LogData_T),
                        "Lilliefors Lognormal GOF Test");
                    outF.PrintSplitTwoColumnTitle(cw3, "10% Lilliefors Critical Value",
                        ProLib.SForm.get_String(fp_Flag, Lill_LogData_Crit),
                        FontStyle.Regular, SWLL2_Title);

                    // The combined condition holds whenever at least one log test passed, so the
                    // verdict is blue then and red only when both failed. The small-sample warning
                    // follows only a passing verdict.
                    if (Log_Both_Pass_Flag | Log_Atleast_One_Pass_Flag)
                    {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c',
                            SWLL_Title);
                        if (n < 10)
                        {
                            outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                        }
                    }
                    else
                    {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                            SWLL_Title);
                    }
                }
            }

            if (LN_Trans_Flag)
            {
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c',
                "Background Statistics assuming Lognormal Distribution");
                // The branches place the Coverage_SL percentile (Log_PCT_95) among the fixed 90%,
                // 95% and 99% percentiles in ascending order. It comes first below 0.9, second
                // between 0.9 and 0.95, third between 0.95 and 0.99, and last above 0.99. The
                // final else takes a ConfCoef of exactly 0.9, 0.95 or 0.99. There Log_PCT_95 was
                // computed with the same arguments as one of the fixed rows, so it is not printed
                // separately.
                if (ConfCoef < 0.9)
                {
                    outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UTL with" + Coverage_NL + "% Coverage",
                        ProLib.SForm.get_String(fp_Flag, Log_UPL_95_L), Coverage_SL + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_95));
                    outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UPL (t)",
                        ProLib.SForm.get_String(fp_Flag, Log_UPL_95), "90% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_90));
                    // With next_k above 1, the next-k and mean-of-next-k rows are added and the
                    // USL moves to a row of its own with an empty title. Otherwise the USL pairs
                    // with a percentile, and the last percentile gets a row with a blank title
                    // cell.
                    if (next_k > 1)
                    {
                        outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UPL for Next " + next_k + " Observations",
                            ProLib.SForm.get_String(fp_Flag, Log_UPL_90), "95% Percentile (z)",
                            ProLib.SForm.get_String(fp_Flag, Log_PCT_95_U));
                        outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UPL for Mean of " + next_k + " Observations",
                            ProLib.SForm.get_String(fp_Flag, Log_UPL_PCT_90), "99% Percentile (z)",
                            ProLib.SForm.get_String(fp_Flag, Log_PCT_99_U));
                        outF.PrintSplitTwoColumnTitle(cw3, Coverage_SL + "% USL",
                            ProLib.SForm.get_String(fp_Flag, Log_USL), "");
                    }
                    else
                    {
                        outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% USL",
                        ProLib.SForm.get_String(fp_Flag, Log_USL), "95% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_95_U));
                        outF.PrintSplitTwoTitleColumn(cw4, "", "99% Percentile (z)",
                            ProLib.SForm.get_String(fp_Flag, Log_PCT_99_U));
                    }
                }
                else if (ConfCoef > 0.9 && ConfCoef < 0.95)
                {
                    outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UTL with" + Coverage_NL + "% Coverage",
                        ProLib.SForm.get_String(fp_Flag, Log_UPL_95_L), "90% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_90));
                    outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UPL (t)",
                        ProLib.SForm.get_String(fp_Flag, Log_UPL_95), Coverage_SL + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_95));
                    if (next_k > 1)
                    {
                        outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UPL for Next " + next_k + " Observations",
                            ProLib.SForm.get_String(fp_Flag, Log_UPL_90), "95% Percentile (z)",
                            ProLib.SForm.get_String(fp_Flag, Log_PCT_95_U));
                        outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UPL for Mean of " + next_k + " Observations",
                            ProLib.SForm.get_String(fp_Flag, Log_UPL_PCT_90), "99% Percentile (z)",
                            ProLib.SForm.get_String(fp_Flag, Log_PCT_99_U));
                        outF.PrintSplitTwoColumnTitle(cw3, Coverage_SL + "% USL",
                            ProLib.SForm.get_String(fp_Flag, Log_USL), "");
                    }
                    else
                    {
                        outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% USL",
                        ProLib.SForm.get_String(fp_Flag, Log_USL), "95% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_95_U));
                        outF.PrintSplitTwoTitleColumn(cw4, "", "99% Percentile (z)",
                            ProLib.SForm.get_String(fp_Flag, Log_PCT_99_U));
                    }
                }
                else if (ConfCoef > 0.95 && ConfCoef < 0.99)
                {
                    outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UTL with" + Coverage_NL + "% Coverage",
                        ProLib.SForm.get_String(fp_Flag, Log_UPL_95_L), "90% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_90));
                    outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UPL (t)",
                        ProLib.SForm.get_String(fp_Flag, Log_UPL_95), "95% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_95_U));
                    if (next_k > 1)
                    {
                        outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UPL for Next " + next_k + " Observations",
                        ProLib.SForm.get_String(fp_Flag, Log_UPL_90), Coverage_SL + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_95));
                        outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UPL for Mean of " + next_k + " Observations",
                            ProLib.SForm.get_String(fp_Flag, Log_UPL_PCT_90), "99% Percentile (z)",
                            ProLib.SForm.get_String(fp_Flag, Log_PCT_99_U));
                        outF.PrintSplitTwoColumnTitle(cw3, Coverage_SL + "% USL",
                            ProLib.SForm.get_String(fp_Flag, Log_USL), "");
                    }
                    else
                    {
                        outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% USL",
                        ProLib.SForm.get_String(fp_Flag, Log_USL), Coverage_SL + "% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_95));
                        outF.PrintSplitTwoTitleColumn(cw4, "", "99% Percentile (z)",
                            ProLib.SForm.get_String(fp_Flag, Log_PCT_99_U));
                    }
                }
                else if (ConfCoef > 0.99)
                {
                    outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UTL with" + Coverage_NL + "% Coverage",
                        ProLib.SForm.get_String(fp_Flag, Log_UPL_95_L), "90% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_90));
                    outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UPL (t)",
                        ProLib.SForm.get_String(fp_Flag, Log_UPL_95), "95% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_95_U));
                    if (next_k > 1)
                    {
                        outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UPL for Next " + next_k + " Observations",
                        ProLib.SForm.get_String(fp_Flag, Log_UPL_90), "99% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_99_U));
                        outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UPL for Mean of " + next_k + " Observations",
                            ProLib.SForm.get_String(fp_Flag, Log_UPL_PCT_90), Coverage_SL + "% Percentile (z)",
                            ProLib.SForm.get_String(fp_Flag, Log_PCT_95));
                        outF.PrintSplitTwoColumnTitle(cw3, Coverage_SL + "% USL",
                            ProLib.SForm.get_String(fp_Flag, Log_USL), "");
                    }
                    else
                    {
                        outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% USL",
                        ProLib.SForm.get_String(fp_Flag, Log_USL), "99% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_99_U));
                        outF.PrintSplitTwoTitleColumn(cw4, "", Coverage_SL + "% Percentile (z)",
                            ProLib.SForm.get_String(fp_Flag, Log_PCT_95));
                    }
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UTL with" + Coverage_NL + "% Coverage",
                        ProLib.SForm.get_String(fp_Flag, Log_UPL_95_L), "90% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_90));
                    outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UPL (t)",
                        ProLib.SForm.get_String(fp_Flag, Log_UPL_95), "95% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_95_U));
                    // With an exact confidence value there are only three percentiles to place.
                    // The USL therefore pairs with the mean-of-next-k row, or with the 99%
                    // percentile when next_k is not above 1.
                    if (next_k > 1)
                    {
                        outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UPL for Next " + next_k + " Observations",
                        ProLib.SForm.get_String(fp_Flag, Log_UPL_90), "99% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_99_U));
                        outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% UPL for Mean of " + next_k + " Observations",
                            ProLib.SForm.get_String(fp_Flag, Log_UPL_PCT_90), Coverage_SL + "% USL",
                            ProLib.SForm.get_String(fp_Flag, Log_USL));
                    }
                    else
                    {
                        outF.PrintSplitTwoBothColumns(cw5, Coverage_SL + "% USL",
                        ProLib.SForm.get_String(fp_Flag, Log_USL), "99% Percentile (z)",
                        ProLib.SForm.get_String(fp_Flag, Log_PCT_99_U));
                    }
                }
            }
            else
            {
                // Only a negative Minimum gets the values-at-or-below-zero message. A Minimum of
                // zero or NaN, or any other case is_Log_Transformable refused, prints the generic
                // message.
                if (Minimum < 0)
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                    "Dataset Contains Values <= 0 - Cannot Compute Log Statistics");
                }
                else
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                        "Cannot Compute Log Statistics");
                }

            }


            // USL_Note is reached on every path that passes validation, after either the lognormal
            // table or the cannot-compute message.
            USL_Note(outF);

            outF.PrintBlankLine(12);
        }

        public void BTVS_NoNDs_Nonparametric(ISelectedData selectedData)
        {
            bool UCL_Flag = false;
            // Settings are unboxed with explicit casts, so each varValTable entry must hold
            // exactly a bool, int or double as cast here, or an InvalidCastException is thrown.
            bool fp_Flag = (bool)varValTable[VAR.b_FULL_PRECISION];
            int nboot = (int)varValTable[VAR.i_BS_FULL_NP_NBOOT];
            double ConfCoef = (double)varValTable[VAR.d_BS_FULL_NP_CC];
            double Coverage = (double)varValTable[VAR.d_BS_FULL_NP_COVERAGE];

            // A grouping index of -1 means no grouping, which the title logic below checks.
            int groupingColumnIndex = selectedData.GetGroupColVar();
            int[] dataColumnIndices = selectedData.GetXSelectedColIndices();
            string title = "";
            Object[] columnData;
            string[] columnNames;
            string[] groupingData = null;
            double[] filteredData = null;

            dal.GetData(dataColumnIndices, groupingColumnIndex, out columnData, out columnNames, out groupingData, true);

            // The window is created under the name BTVsNoNDsNP and used through its
            // IOutputFormatter interface for all printing.
            Output output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "BTVsNoNDsNP");
            IOutputFormatter outF = output as IOutputFormatter;

            // A first data index of -1 makes the first column slot use ProLib.BIS.BIS_Full_Data,
            // titled ISM Data, instead of columnData[0].
            if (dataColumnIndices[0] == -1)
            {
                UCL_Flag = true;
            }

            // The header is written once for all columns. Each body call appends to the same
            // formatter, and output.Show runs only after the loop.
            BTVS_NoNDs_Nonparametric_Header(outF);
            for (int i = 0; i < columnData.Length; i++)
            {
                if (UCL_Flag && i == 0)
                {
                    filteredData = ProLib.BIS.BIS_Full_Data;
                    title = "ISM Data";
                }
                else
                {
                    filteredData =(double[])columnData[i] ;
                    // With grouping, the title is the column name followed by the group value in
                    // parentheses, for example Arsenic (Area1). Without grouping, the parentheses
                    // are replaced by empty strings.
                    title = columnNames[i] + ((groupingColumnIndex == -1) ? "" : " (") + groupingData[i] + ((groupingColumnIndex == -1) ? "" : ")");
                }

                // fp_Flag, nboot, ConfCoef and Coverage are the same for every column; only
                // filteredData and title change per pass.
                BTVS_NoNDs_Nonparametric_Body(outF, fp_Flag, nboot, title, ConfCoef, Coverage, filteredData); 
            }
            output.Show();

            LogMessage.LogInformation("Generated Lognormal Background BTV results for uncensored data!");
        }
    }
}
