/*
 * Writes background-threshold reports for data sets without nondetects into an output formatter.
 * Each report is a header of the user-chosen settings followed by a per-column body of statistics.
 * The nonparametric header reads its settings from varValTable. The nonparametric body instead
 * receives the confidence coefficient, coverage and bootstrap count as arguments. It removes
 * missing entries from the raw column, runs normal, gamma and lognormal goodness-of-fit tests to
 * choose one distribution message, derives the order-statistic UTL and other nonparametric limits
 * through ProLib, and prints them. BTVS_NoNDs_All reads its own settings, fetches every selected
 * column or group through dal, prints one header into a new output window, then one body per
 * group, and shows the window at the end.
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
      /// Prints the user selected options for the nonparametric background statistics.
      /// </summary>
      /// <param name="outputF">The output formatter.</param>
      private void BTVS_NoNDs_Nonparametric_Header(IOutputFormatter outputF)
      {
         // Write to Output Window
         object[] objs = new object[2];
         // Field Lengths
         int[] fl = { 3, 9 };
         // Font Styles
         FontStyle[] fs1 = { FontStyle.Bold, FontStyle.Bold };
         // Left as default entries, so both columns of the option rows use FontStyle.Regular (the
         // enum's zero value), while the two title rows use the bold fs1.
         FontStyle[] fs2 = new FontStyle[2];
         // fc1 and fc2 hold the same colours; only the first title row uses fc1, and every later
         // row uses fc2.
         Color[] fc1 = { Color.Black, Color.Black };
         Color[] fc2 = { Color.Black, Color.Black };
         // Holds one alignment code per column, matching the two widths in fl and the two-element
         // objs that every PrintLine below reuses.
         char[] ta = { 'r', 'l' };
         objs[0] = "";
         objs[1] = "Nonparametric Background Statistics for Uncensored Full Data Sets";
         outputF.PrintLine(objs, fl, fs1, fc1, ta);
         objs[0] = "User Selected Options";
         objs[1] = "";
         outputF.PrintLine(objs, fl, fs1, fc2, ta);
         // The computation time is taken from SForm.Date_Time_String at the moment this header is
         // printed, not when the statistics are computed.
         outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
         objs[0] = "From File   ";
         objs[1] = pathName;
         outputF.PrintLine(objs, fl, fs2, fc2, ta);
         objs[0] = "Full Precision   ";
         // The setting is stored boxed in varValTable, so this unboxing cast throws
         // InvalidCastException if the entry holds anything other than a bool.
         objs[1] = ((bool)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
         outputF.PrintLine(objs, fl, fs2, fc2, ta);
         // The coefficient is formatted by SForm and given a % suffix. Leading spaces are trimmed
         // so any padding produced by the formatter is dropped from the printed value.
         string s1 = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_BS_FULL_NP_CC]) + "%";
         char[] space = { ' ' };
         objs[0] = "Confidence Coefficient   ";
         objs[1] = s1.TrimStart(space);
         outputF.PrintLine(objs, fl, fs2, fc2, ta);
         // Coverage goes through the same formatter and trimming as the confidence coefficient, so
         // both rows print alike.
         string s2 = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_BS_FULL_NP_COVERAGE]) + "%";
         objs[0] = "Coverage   ";
         objs[1] = s2.TrimStart(space);
         outputF.PrintLine(objs, fl, fs2, fc2, ta);
         // The bootstrap count is printed only. The body receives its own nboot argument rather
         // than reading this entry.
         int nBoot = (int)varValTable[VAR.i_BS_FULL_NP_NBOOT];
         objs[0] = "Number of Bootstrap Operations   ";
         objs[1] = nBoot.ToString();
         outputF.PrintLine(objs, fl, fs2, fc2, ta);
         // An empty 12-point heading ends the options block.
         outputF.PrintHeading("", 12, Color.Black);
      }

      /// <summary>
      /// Computes and prints one column's nonparametric background statistics. Missing entries are
      /// counted and removed first, and every later statistic uses the cleaned Columnvalues and its
      /// recounted size. step is fixed at 1, so the next-k limits are computed for one future
      /// observation. The early return after the general statistics stops all BTV output when
      /// validation fails.
      /// </summary>
      void BTVS_NoNDs_Nonparametric_Body(IOutputFormatter outF, bool fp_Flag, int nboot, string columnName, double ConfCoef, double Coverage, double[] Raw_DataArray)
      {
         int step = 1;
         // nat counts the raw array including missing entries. MisObsCount and the cleaned array
         // are both derived from it, and Number_Observations is then recounted on the cleaned
         // array.
         int nat = ProLib.PStat.calc_Number_Observations(Raw_DataArray);
         int MisObsCount = ProLib.PStat.get_No_Observation_Count(nat, Raw_DataArray);
         double[] Columnvalues = ProLib.PStat.get_Data_Fix_Data_Array(nat, Raw_DataArray);
         int Number_Observations = ProLib.PStat.calc_Number_Observations(Columnvalues);
         // Ordered_Array is used as ascending below: index 0 becomes Minimum, the last index
         // becomes Maximum, and r - 1 picks the r-th smallest value for the UTL.
         double[] Ordered_Array = ProLib.Transform.get_Ordered_Array(Number_Observations, Columnvalues);

         int fdSize = ProLib.PStat.calc_Number_Observations(Columnvalues);
         int nd = ProLib.Calc.Distinct_Count(Number_Observations, Columnvalues);
         double Minimum = double.NaN;
         double Maximum = double.NaN;
         double Second_Largest = double.NaN;
         // If no ordered array is returned, Minimum, Maximum and Second_Largest stay NaN. With a
         // single observation, Second_Largest stays NaN because index n - 2 would be -1.
         if (Ordered_Array != null)
         {
            Minimum = (double)Ordered_Array[0];
            Maximum = (double)Ordered_Array[Number_Observations - 1];
            if (Number_Observations > 1)
            {
               Second_Largest = Ordered_Array[Number_Observations - 2];
            }
            else
            {
               Second_Largest = double.NaN;
            }
         }
         double Mean = ProLib.GStat.calc_Mean(Number_Observations, Columnvalues);
         double DE_Mean = ProLib.GStat.calc_Geometric_Mean(Number_Observations, Columnvalues);
         double Median = ProLib.GStat.calc_Median(Number_Observations, Columnvalues);
         double SD = ProLib.GStat.calc_Standard_Deviation(ProLib.GStat.calc_Variance(Number_Observations, Mean, Columnvalues));
         double CV = ProLib.GStat.calc_Coefficient_of_Variation(Mean, SD);
         double Qrt1 = ProLib.Calc.Quartile(Number_Observations, 0.25, Ordered_Array);
         double Qrt3 = ProLib.Calc.Quartile(Number_Observations, 0.75, Ordered_Array);
         double Sk = double.NaN;
         // Skewness is computed only when ProLib does not flag it as unavailable for this count
         // and SD; otherwise it prints as NaN.
         if (!ProLib.Test.get_Skewness_NA_Flag(Number_Observations, SD))
         {
            Sk = ProLib.GStat.calc_Skewness(Number_Observations, Mean, SD, Columnvalues);
         }
         int[] fl1 = { 6, 6 };
         int[] fl2 = { 4, 8 };
         int[] fl3 = { 5, 1, 6 };
         int[] fl4 = { 6, 5, 1 };
         int[] fl = { 5, 1, 5, 1 };
         int[] fl22 = { 9, 1, 1, 1 };
         int[] fl5 = { 8, 1, 1, 1, 1 };
         int[] fl6 = { 8, 1, 1, 1, 1 };
         int[] fl77 = { 6, 2, 1, 1, 1, 1 };
         int[] fl8 = { 4, 1, 1, 4, 1, 1 };
         string ConfC = ProLib.SForm.get_Confidence_Coefficient_String(ConfCoef);
         string Cover = ProLib.SForm.get_Confidence_Coefficient_String(Coverage);
         // The square root of calc_One_Sided_D2Max is the value printed as d2max beside the
         // tolerance factor.
         double d2max = System.Math.Sqrt(ProLib.UBS.calc_One_Sided_D2Max(Number_Observations, ConfCoef));
         double Krf = ProLib.Tol.calc_Tolerance_K_Factor(Number_Observations, Coverage, ConfCoef);
         double wtest = double.NaN;//Shapiro_Wilk_Test
         double wcrit = double.NaN;//Wilk-Shapiro critical_value
         double pv = double.NaN;
         bool sGof = false;
         // Normality is tested at the 1% level. For n up to 50, the Shapiro-Wilk statistic must
         // exceed its 0.99 critical value. For 51 to 2000, the p-value from Derive_Shapiro_Wilk
         // must be at least 0.01. Above 2000, sGof stays false, so only the Lilliefors result can
         // mark the data as approximately normal.
         if (Number_Observations <= 50)
         {
            wtest = ProLib.GOF.calc_Shapiro_Wilk_Test(Number_Observations, Columnvalues);
            wcrit = ProLib.GOF.calc_Shapiro_Wilk_Critical(Number_Observations, 0.99);
            sGof = (wtest > wcrit);
         }
         else if (Number_Observations < 2001)
         {
            ProLib.GOF.Derive_Shapiro_Wilk(Number_Observations, Columnvalues, out wtest, out pv);
            sGof = pv >= 0.01;
         }

         // Lilliefors passes when its statistic is below the 0.99 critical value. shaPiroLillie
         // needs both tests to pass and selects the Normal message; shaPiroLillieA needs either
         // one and selects Approximate Normal. Example: with n = 3000 and Lilliefors passing,
         // shaPiroLillie is false and shaPiroLillieA is true.
         double ltest = ProLib.GOF.calc_Lilliefors_Test(Number_Observations, Columnvalues);
         double lcrit = ProLib.GOF.calc_Lilliefors_Critical(Number_Observations, 0.99);
         bool shaPiro = (ltest < lcrit);
         bool shaPiroLillie = sGof && shaPiro;
         bool shaPiroLillieA = sGof || shaPiro;
         double NTLc = double.NaN;
         double UTL_Normal = ProLib.UBS.calc_Normal_UTL(Number_Observations, Mean, SD, Coverage, ConfCoef, out NTLc);
         double UPL_Normal = ProLib.UBS.calc_Normal_UPL(Number_Observations, Mean, SD, ConfCoef);
         double USL_Normal = ProLib.UBS.calc_Normal_USL(Number_Observations, Mean, SD, ConfCoef);
         double d2max_USL = Math.Sqrt(ProLib.UBS.calc_One_Sided_D2Max(Number_Observations, ConfCoef));
         double UPL_Next_K_Normal = ProLib.UBS.calc_Normal_UPL_Next_K_Observations(Number_Observations, step, Mean, SD, ConfCoef);
         double UPL_Mean_Normal = ProLib.UBS.calc_Normal_UP_Mean_Next_K_Observations(Number_Observations, step, Mean, SD, ConfCoef);
         double Normal_Percentile = ProLib.UBS.calc_Normal_Percentile(Number_Observations, Mean, SD, ConfCoef);
         double Normal_90_Percentile = ProLib.UBS.calc_Normal_Percentile(Number_Observations, Mean, SD, 0.90);
         double Normal_95_Percentile = ProLib.UBS.calc_Normal_Percentile(Number_Observations, Mean, SD, 0.95);
         double Normal_99_Percentile = ProLib.UBS.calc_Normal_Percentile(Number_Observations, Mean, SD, 0.99);
         double k_Hat = double.NaN;
         double k_Star = double.NaN;
         double theta_Hat = double.NaN;
         double theta_Star = double.NaN;
         double NU_Hat = double.NaN;
         double NU_Star = double.NaN;
         double PChi = double.NaN;

         double Anderson_Darling = double.NaN;
         double Anderson_Crit = double.NaN;
         double Kolmogorov_Smirnov = double.NaN;
         double Kolmogorov_Smirnov_Crit = double.NaN;

         double Gamma_UPL = double.NaN;
         double WH_Gam_UPL = double.NaN;
         double WH_Gam_UTL = double.NaN;
         double Gam_UTL = double.NaN;
         double WH_UPL_Next_K = double.NaN;
         double Gam_UPL_Next_K = double.NaN;
         double USL_Gamma = double.NaN;
         double USL_Gamma_AD = double.NaN;

         // Gamma estimates and gamma-based limits are computed only when can_Calc_K_Hat allows it.
         // Otherwise they stay NaN, and the AD and KS flags below receive NaN statistics and
         // critical values.
         if (ProLib.Test.can_Calc_K_Hat(Number_Observations, Columnvalues))
         {

            k_Hat = ProLib.GAM.calc_K_Hat(Number_Observations, Columnvalues);
            k_Star = ProLib.GAM.calc_K_Star(Number_Observations, k_Hat);
            theta_Hat = ProLib.GAM.calc_Theta_Hat(Mean, k_Hat);
            theta_Star = ProLib.GAM.calc_Theta_Star(Mean, k_Star);
            double Gamma_SD = Math.Sqrt(k_Star * theta_Star * theta_Star);
            NU_Hat = ProLib.GAM.calc_NU_Hat(Number_Observations, k_Hat);
            NU_Star = ProLib.GAM.calc_NU_Star(Number_Observations, k_Star);
            PChi = ProLib.GAM.calc_P_Chi_Square(ConfCoef, 2.0 * k_Star);

            Anderson_Darling = ProLib.GOF.calc_Anderson_Darling_A_Square_Value(Number_Observations, Columnvalues);
            Anderson_Crit = ProLib.GOF.calc_Anderson_Darling_Critical_Value(Number_Observations, 0.95, k_Hat);

            Kolmogorov_Smirnov = ProLib.GOF.calc_Kolmogorov_Smirnov_D_Value(Number_Observations, Columnvalues);
            Kolmogorov_Smirnov_Crit = ProLib.GOF.calc_Kolmogorov_Smirnov_Critical_Value(Number_Observations, 0.95, k_Hat);

            Gamma_UPL = ProLib.UBS.calc_Gamma_Percentile(k_Star, theta_Star, ConfCoef);
            // Inside this block, the three Normal_*_Percentile variables are overwritten with
            // gamma percentiles from k_Star and theta_Star, replacing the normal values computed
            // above.
            Normal_90_Percentile = ProLib.UBS.calc_Gamma_Percentile(k_Star, theta_Star, 0.90);
            Normal_95_Percentile = ProLib.UBS.calc_Gamma_Percentile(k_Star, theta_Star, 0.95);
            Normal_99_Percentile = ProLib.UBS.calc_Gamma_Percentile(k_Star, theta_Star, 0.99);
            WH_Gam_UPL = ProLib.GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UPL(Number_Observations, ConfCoef, Columnvalues);
            double Gamma_UPL_AD = ProLib.GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_UPL(Number_Observations, ConfCoef, Columnvalues);
            WH_Gam_UTL = ProLib.GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(Number_Observations, ConfCoef, Coverage, Columnvalues);
            Gam_UTL = ProLib.GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_UTL(Number_Observations, ConfCoef, Coverage, Columnvalues);
            WH_UPL_Next_K = ProLib.GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_Next_K_Prediction_Limits(Number_Observations, step, ConfCoef, Columnvalues);
            Gam_UPL_Next_K = ProLib.GAM.calc_Hawkins_Wixley_Approximate_Gamma_Rightsided_Next_K_Prediction_Limits(Number_Observations, step, ConfCoef, Columnvalues);
            USL_Gamma_AD = ProLib.GAM.calc_Hawkins_Wixley_Gamma_USL(Number_Observations, ConfCoef, Columnvalues);
            USL_Gamma = ProLib.GAM.calc_Wilson_Hilferty_Gamma_USL(Number_Observations, ConfCoef, Columnvalues);


         }

         // G_Flag and Aprox_G_Flag are computed directly from the data, independent of the block
         // above. They are the gamma results that take part in choosing the distribution message.
         bool G_Flag = ProLib.Test.is_Gamma_Distribution(Number_Observations, Columnvalues);
         bool Aprox_G_Flag = ProLib.Test.is_Approximate_Gamma_Distribution(Number_Observations, Columnvalues);

         bool G_Flag_AD = ProLib.Test.is_AD_Gamma_Distribution(Anderson_Darling, Anderson_Crit);
         bool G_Flag_KS = ProLib.Test.is_KS_Gamma_Distribution(Kolmogorov_Smirnov, Kolmogorov_Smirnov_Crit);

         // Lflag gates every log statistic and both lognormal tests below. When it is false, the
         // log values stay NaN and the lognormal flags stay false.
         bool Lflag = ProLib.Test.is_Log_Transformable(Number_Observations, Columnvalues);

         double logMean = double.NaN;
         double logSD = double.NaN;
         double logSD_Direct = double.NaN;
         double logMinimum = double.NaN;
         double logMaximum = double.NaN;
         double logSecond_Largest = double.NaN;
         double logMedian = double.NaN;
         double logVariance = double.NaN;
         double logQrt1 = double.NaN;
         double logQrt3 = double.NaN;
         double LUPLN;
         double LUP_MeanN;
         double Log_Default;
         double Log_Percentile_90;
         double Log_Percentile_95;
         double Log_Percentile_99;
         double LogUPL;
         double LogUTL;
         double LogUSL;
         if (Lflag)
         {
            double[] Log_Transformed_DataArray = ProLib.Transform.get_Log_Transformed_Array(Number_Observations, Columnvalues);
            double[] Ordered_Log = ProLib.Transform.get_Ordered_Array(Number_Observations, Log_Transformed_DataArray);
            logMean = ProLib.GStat.calc_Mean(Number_Observations, Log_Transformed_DataArray);
            // logSD_Direct is computed from the mean and data directly, while logSD is derived
            // from logVariance. The printed SD of logged data and LogUSL use logSD_Direct; the
            // other log limits use logSD.
            logSD_Direct = ProLib.GStat.calc_Standard_Deviation(Number_Observations, logMean, Log_Transformed_DataArray);
            logMinimum = Ordered_Log[Number_Observations - 1];
            logMaximum = Ordered_Log[0];
            if (Number_Observations > 1)
               logSecond_Largest = Ordered_Log[Number_Observations - 2];
            logMedian = ProLib.GStat.calc_Median(Number_Observations, Log_Transformed_DataArray);
            logVariance = ProLib.GStat.calc_Variance(Number_Observations, logMean, Log_Transformed_DataArray);
            logSD = ProLib.GStat.calc_Standard_Deviation(logVariance);
            logQrt1 = ProLib.Calc.Quartile(Number_Observations, 0.25, Ordered_Log);
            logQrt3 = ProLib.Calc.Quartile(Number_Observations, 0.75, Ordered_Log);
            LUPLN = ProLib.UBS.calc_Log_UPL_Next_K_Observations(Number_Observations, step, logMean, logSD, ConfCoef);
            LUP_MeanN = ProLib.UBS.calc_Log_UP_Mean_Next_K_Observations(Number_Observations, step, logMean, logSD, ConfCoef);
            Log_Default = ProLib.UBS.calc_Log_Percentile(Number_Observations, logMean, logSD, ConfCoef);
            Log_Percentile_90 = ProLib.UBS.calc_Log_Percentile(Number_Observations, logMean, logSD, 0.90);
            Log_Percentile_95 = ProLib.UBS.calc_Log_Percentile(Number_Observations, logMean, logSD, 0.95);
            Log_Percentile_99 = ProLib.UBS.calc_Log_Percentile(Number_Observations, logMean, logSD, 0.99);
            LogUPL = ProLib.UBS.calc_Log_UPL(Number_Observations, logMean, logSD, ConfCoef);
            LogUTL = ProLib.UBS.calc_Log_UTL(Number_Observations, logMean, logSD, Coverage, ConfCoef);
            LogUSL = ProLib.UBS.calc_Log_USL(Number_Observations, logMean, logSD_Direct, ConfCoef);
         }

         bool t_Log_Normal_SW = false;
         bool t_Log_Normal_LI = false;
         bool t_Log_Normal_SW_LI = false;
         bool t_Log_Normal_SW_LI_A = false;
         bool t_No_Distribution = false;
         double wtestN = double.NaN;//Shapiro_Wilk_Test
         double wcritN = double.NaN;//Wilk-Shapiro critical_value
         double pvN = double.NaN;

         // Lognormality is tested at the 10% level with the same size split as the normal test.
         // For n up to 50, the statistic is compared with the 0.90 critical value. For 51 to 2000,
         // the p-value must be at least 0.10. Above 2000, the Shapiro-Wilk flag stays false.
         if (Lflag)
         {
            double[] Log_Transf = ProLib.Transform.get_Log_Transformed_Array(Number_Observations, Columnvalues);
            if (Number_Observations <= 50)
            {
               wtestN = ProLib.GOF.calc_Shapiro_Wilk_Test(Number_Observations, Log_Transf);
               wcritN = ProLib.GOF.calc_Shapiro_Wilk_Critical(Number_Observations, 0.90);
               t_Log_Normal_SW = (wtestN > wcritN);
            }
            else if (Number_Observations < 2001)
            {
               ProLib.GOF.Derive_Shapiro_Wilk(Number_Observations, Log_Transf, out wtestN, out pvN);
               t_Log_Normal_SW = (pvN >= 0.10);
            }

            double ltestA = ProLib.GOF.calc_Lilliefors_Test(Number_Observations, Log_Transf);
            double lcritA = ProLib.GOF.calc_Lilliefors_Critical(Number_Observations, 0.90);
            // Lilliefors on the logged data passes below its 0.90 critical value. The AND and OR
            // combinations select the Lognormal and Approximate Lognormal messages, in the same
            // way as for normality.
            t_Log_Normal_LI = (ltestA < lcritA);
            t_Log_Normal_SW_LI = (t_Log_Normal_SW && t_Log_Normal_LI);
            t_Log_Normal_SW_LI_A = (t_Log_Normal_SW || t_Log_Normal_LI);
         }
         double U_NTLc = ProLib.UBS.calc_UTL_Achieve(Number_Observations, Coverage, ConfCoef);
         int k_Flag = 0;
         // r is the 1-based order statistic used as the nonparametric UTL. exactR holds the same
         // order for printing and for the achieved-confidence call.
         int r = ProLib.UBS.calc_UTL_Order(Number_Observations, Coverage, ConfCoef);
         int exactR = r;
         double UTLv = double.NaN;
         // r is handled in three cases. Below 1, UTLv stays NaN and k_Flag becomes 1. Above the
         // sample size, r and exactR are clamped to n and the largest value is used. Otherwise
         // UTLv is the r-th smallest value. Example: n = 20 and r = 19 give UTLv =
         // Ordered_Array[18] and k_Flag = 20 - 18 = 2, the count of values at or above the UTL.
         if (r < 1)
         {
            k_Flag = 1;
         }
         else if (r > Ordered_Array.Length)
         {
            r = exactR = Ordered_Array.Length;
            UTLv = Ordered_Array[r - 1]; ;
         }
         else
         {
            UTLv = Ordered_Array[r - 1];
            // Above 2000 observations, exactR is recomputed by the large-sample rule. The printed
            // order and the achieved confidence then use exactR, while UTLv is still chosen by r.
            if (Number_Observations > 2000)
            {
               exactR = ProLib.UTL.calc_Large_Sample_r(Number_Observations, Coverage, ConfCoef);
               k_Flag = ProLib.UTL.calc_Sample_M(Number_Observations, exactR);
            }
            else
            {
               k_Flag = Number_Observations - (r - 1);
            }
         }
         // Raises a zero k_Flag to 1 before the sample-size call. This also covers the clamped
         // branch, which leaves k_Flag at 0.
         if (k_Flag == 0)
            k_Flag = 1;

         // U_kFC is the only one of these sample-size results that is printed, on the "Approximate
         // Sample Size needed" row.
         int U_kFC = ProLib.UTL.calc_Minimum_UTL_Sample(Number_Observations, k_Flag, Coverage, ConfCoef);
         int U_kc = ProLib.UTL.calc_Minimum_UTL_Sample_Size_Largest_Value(Number_Observations, Coverage, ConfCoef);
         double U_NTL = double.NaN;
         double frf = double.NaN;
         // The achieved confidence and f are computed only for a non-negative exactR. A negative
         // order leaves both printed as NaN, while r = 0 still reaches the call.
         if (exactR >= 0)
         {
            U_NTL = ProLib.UTL.Achieved_Nonparametric_UTL_Confidence_Coefficient(Number_Observations, exactR, Coverage, out frf);
         }
         int nl2T = ProLib.UTL.calc_Minimum_UTL_Sample_Size_2nd_Largest_Value(Number_Observations, Coverage, ConfCoef);
         int nl2 = ProLib.UTL.calc_Minimum_UTL_Sample_Size_Largest_Value(Number_Observations, Coverage, ConfCoef);
         // All bootstrap, nonparametric, Chebyshev and percentile limits are computed before
         // printing, so each confidence branch below only chooses which rows to show. The
         // bootstrap limits use nboot resamples.
         double BCA_UTL = ProLib.UBS.calc_BCA_Bootstrap_UTL(Number_Observations, nboot, ConfCoef, Coverage, Ordered_Array);
         double PB_UTL = ProLib.UBS.calc_Percentile_Bootstrap_UTL(Number_Observations, nboot, ConfCoef, Coverage, Ordered_Array);
         double NPUPL = ProLib.UBS.calc_Nonparametric_UPL(Number_Observations, ConfCoef, Ordered_Array);
         double USL_NP = ProLib.UBS.calc_Nonparametric_USL(Number_Observations, Ordered_Array);
         double b_T_UPL = ProLib.UBS.calc_Bootstrap_T_UPL(Number_Observations, nboot, ConfCoef, Columnvalues);
         double Chb_UPL = ProLib.UBS.calc_Chebyshev_UPL(Number_Observations, ConfCoef, Columnvalues);
         double Chb_UPL_90 = ProLib.UBS.calc_Chebyshev_UPL(Number_Observations, 0.90, Columnvalues);
         double Chb_UPL_95 = ProLib.UBS.calc_Chebyshev_UPL(Number_Observations, 0.95, Columnvalues);
         double NP_Percenlite = ProLib.UBS.calc_Nonparametric_Percentile(Number_Observations, ConfCoef, Ordered_Array);
         double NP_Percenlite_90 = ProLib.UBS.calc_Nonparametric_Percentile(Number_Observations, 0.90, Ordered_Array);
         double NP_Percenlite_95 = ProLib.UBS.calc_Nonparametric_Percentile(Number_Observations, 0.95, Ordered_Array);
         double NP_Percenlite_99 = ProLib.UBS.calc_Nonparametric_Percentile(Number_Observations, 0.99, Ordered_Array);
         // The first passing test in this chain wins: normal, approximate normal, gamma,
         // approximate gamma, lognormal, approximate lognormal, then none. Example: data passing
         // only the Lilliefors normal test and the gamma test are reported as Approximate Normal.
         string dField = null;
         if (shaPiroLillie)
         {
            dField = "Data appear Normal at 1% Significance Level";
         }
         else if (shaPiroLillieA)
         {
            dField = "Data appear Approximate Normal at 1% Significance Level";
         }
         else if (G_Flag)
         {
            dField = "Data appear Gamma Distributed at 5% Significance Level";
         }
         else if (Aprox_G_Flag)
         {
            dField = "Data appear Approximate Gamma Distribution at 5% Significance Level";
         }
         else if (t_Log_Normal_SW_LI)
         {
            dField = "Data appear Lognormal at 10% Significance Level";
         }
         else if (t_Log_Normal_SW_LI_A)
         {
            dField = "Data appear Approximate Lognormal at 10% Significance Level";
         }
         else
         {
            dField = "Data do not follow a Discernible Distribution";
         }

         // Printing begins with the column name and the general statistics. These rows appear even
         // when validation fails further down.
         outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);
         outF.PrintBlankLine(12);
         outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', "General Statistics");
         outF.PrintSplitTwoBothColumns(fl, "Total Number of Observations", SForm.get_String(fp_Flag, (double)Number_Observations), "Number of Distinct Observations", SForm.get_String(fp_Flag, (double)nd));
         // The missing-count row appears only when entries were removed, with its left half left
         // blank.
         if (MisObsCount > 0)
         {
            outF.PrintSplitTwoBothColumns(fl, "", "", "Number of Missing Observations", SForm.get_String(fp_Flag, (double)MisObsCount));
         }
         outF.PrintSplitTwoBothColumns(fl, "Minimum", SForm.get_String(fp_Flag, Minimum), "First Quartile", SForm.get_String(fp_Flag, Qrt1));
         outF.PrintSplitTwoBothColumns(fl, "Second Largest", SForm.get_String(fp_Flag, Second_Largest), "Median", SForm.get_String(fp_Flag, Median));
         outF.PrintSplitTwoBothColumns(fl, "Maximum", SForm.get_String(fp_Flag, Maximum), "Third Quartile", SForm.get_String(fp_Flag, Qrt3));
         outF.PrintSplitTwoBothColumns(fl, "Mean", SForm.get_String(fp_Flag, Mean), "SD", SForm.get_String(fp_Flag, SD));
         outF.PrintSplitTwoBothColumns(fl, "Coefficient of Variation", SForm.get_String(fp_Flag, CV), "Skewness", SForm.get_String(fp_Flag, Sk));
         // When validation fails, the method returns here. No log summary, critical values,
         // nonparametric limits or USL note are printed for this column.
         if (validate.Failed_No_NDs(Number_Observations, Columnvalues, columnName, outF))
         {
            return;
         }
         if (Lflag)
         {
            // The printed SD of logged data is logSD_Direct, not the variance-based logSD.
            outF.PrintSplitTwoBothColumns(fl, "Mean of logged Data", SForm.get_String(fp_Flag, logMean), "SD of logged Data", SForm.get_String(fp_Flag, logSD_Direct));
         }
         outF.PrintBlankLine(12);
         // The sample-size warning is added only below 10 observations, preceded by an extra blank
         // line.
         if (Number_Observations < 10)
         {
            outF.PrintBlankLine(12);
            outF.PrintWarningLine("Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
            outF.PrintWarningLine("refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance. ");
         }
         outF.PrintTitleLine(12, "Critical Values for Background Threshold Values (BTVs)");
         // ProLib.Test.K_Factor only decides whether the label reads "Approximate"; the same Krf
         // and d2max values are printed in both branches.
         if (ProLib.Test.K_Factor(Number_Observations, ConfCoef, Coverage))
         {
            outF.PrintSplitTwoBothColumns(fl, "Approximate Tolerance Factor K (for UTL)", SForm.get_String(fp_Flag, Krf), "d2max (for USL)", SForm.get_String(fp_Flag, d2max));
         }
         else
         {
            outF.PrintSplitTwoBothColumns(fl, "Tolerance Factor K (For UTL)", SForm.get_String(fp_Flag, Krf), "d2max (for USL)", SForm.get_String(fp_Flag, d2max));
         }
         outF.PrintBlankLine(12);
         outF.PrintTitleLine(12, "Nonparametric Distribution Free Background Statistics");
         // t_No_Distribution is never set true in this method, so the red dField message is the
         // line printed.
         if (t_No_Distribution)
         {
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', "Data do not follow a Discernible Distribution");
         }
         else
         {
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', dField);
         }
         outF.PrintBlankLine(12);
         outF.PrintTitleLine(12, "Nonparametric Upper Limits for Background Threshold Values");
         // This row shows exactR, which for more than 2000 observations can differ from the r that
         // chose UTLv.
         outF.PrintSplitTwoBothColumns(fl, "Order of Statistic, r", SForm.get_String(fp_Flag, (double)exactR), ConfC + "% UTL with" + Cover + "% Coverage", SForm.get_String(fp_Flag, UTLv));
         outF.PrintSplitTwoBothColumns(fl, "Approx, f used to compute achieved CC", SForm.get_String(fp_Flag, frf), "Approximate Actual Confidence Coefficient achieved by UTL", SForm.get_String(fp_Flag, U_NTL));
         outF.PrintSplitTwoBothColumns(fl, " ", " ", "Approximate Sample Size needed to achieve specified CC", SForm.get_String(fp_Flag, (double)U_kFC));
         outF.PrintSplitTwoBothColumns(fl, ConfC + "% Percentile Bootstrap UTL with" + Cover + "% Coverage", SForm.get_String(fp_Flag, PB_UTL), ConfC + "% BCA Bootstrap UTL with" + Cover + "% Coverage", SForm.get_String(fp_Flag, BCA_UTL));
         // Row layout depends on where ConfCoef falls among 0.90, 0.95 and 0.99; the ConfC
         // percentile row is slotted so the percentile column rises in order. A value exactly
         // equal to one of those levels, or NaN, falls to the final else, which prints only the
         // fixed-level rows. Example: 0.95 gives the 90%, 95% and 99% rows plus the USL.
         if (ConfCoef < 0.9)
         {
            outF.PrintSplitTwoBothColumns(fl, ConfC + "% UPL", SForm.get_String(fp_Flag, NPUPL), ConfC + "% Percentile", SForm.get_String(fp_Flag, NP_Percenlite));
            outF.PrintSplitTwoBothColumns(fl, ConfC + "% Chebyshev UPL", SForm.get_String(fp_Flag, Chb_UPL), "90% Percentile", SForm.get_String(fp_Flag, NP_Percenlite_90));
            outF.PrintSplitTwoBothColumns(fl, "90% Chebyshev UPL", SForm.get_String(fp_Flag, Chb_UPL_90), "95% Percentile", SForm.get_String(fp_Flag, NP_Percenlite_95));
            outF.PrintSplitTwoBothColumns(fl, "95% Chebyshev UPL", SForm.get_String(fp_Flag, Chb_UPL_95), "99% Percentile", SForm.get_String(fp_Flag, NP_Percenlite_99));
            outF.PrintSplitTwoColumnTitle(fl3, ConfC + "% USL", SForm.get_String(fp_Flag, USL_NP), "");
         }
         else if (ConfCoef > 0.9 && ConfCoef < 0.95)
         {
            outF.PrintSplitTwoBothColumns(fl, ConfC + "% UPL", SForm.get_String(fp_Flag, NPUPL), "90% Percentile", SForm.get_String(fp_Flag, NP_Percenlite_90));
            outF.PrintSplitTwoBothColumns(fl, "90% Chebyshev UPL", SForm.get_String(fp_Flag, Chb_UPL_90), ConfC + "% Percentile", SForm.get_String(fp_Flag, NP_Percenlite));
            outF.PrintSplitTwoBothColumns(fl, ConfC + "% Chebyshev UPL", SForm.get_String(fp_Flag, Chb_UPL), "95% Percentile", SForm.get_String(fp_Flag, NP_Percenlite_95));
            outF.PrintSplitTwoBothColumns(fl, "95% Chebyshev UPL", SForm.get_String(fp_Flag, Chb_UPL_95), "99% Percentile", SForm.get_String(fp_Flag, NP_Percenlite_99));
            outF.PrintSplitTwoColumnTitle(fl3, ConfC + "% USL", SForm.get_String(fp_Flag, USL_NP), "");
         }
         else if (ConfCoef > 0.95 && ConfCoef < 0.99)
         {
            outF.PrintSplitTwoBothColumns(fl, ConfC + "% UPL", SForm.get_String(fp_Flag, NPUPL), "90% Percentile", SForm.get_String(fp_Flag, NP_Percenlite_90));
            outF.PrintSplitTwoBothColumns(fl, "90% Chebyshev UPL", SForm.get_String(fp_Flag, Chb_UPL_90), "95% Percentile", SForm.get_String(fp_Flag, NP_Percenlite_95));
            outF.PrintSplitTwoBothColumns(fl, ConfC + "% Chebyshev UPL", SForm.get_String(fp_Flag, Chb_UPL), ConfC + "% Percentile", SForm.get_String(fp_Flag, NP_Percenlite));
            outF.PrintSplitTwoBothColumns(fl, "95% Chebyshev UPL", SForm.get_String(fp_Flag, Chb_UPL_95), "99% Percentile", SForm.get_String(fp_Flag, NP_Percenlite_99));
            outF.PrintSplitTwoColumnTitle(fl3, ConfC + "% USL", SForm.get_String(fp_Flag, USL_NP), "");
         }
         else if (ConfCoef > 0.99)
         {
            outF.PrintSplitTwoBothColumns(fl, ConfC + "% UPL", SForm.get_String(fp_Flag, NPUPL), "90% Percentile", SForm.get_String(fp_Flag, NP_Percenlite_90));
            outF.PrintSplitTwoBothColumns(fl, "90% Chebyshev UPL", SForm.get_String(fp_Flag, Chb_UPL_90), "95% Percentile", SForm.get_String(fp_Flag, NP_Percenlite_95));
            outF.PrintSplitTwoBothColumns(fl, ConfC + "% Chebyshev UPL", SForm.get_String(fp_Flag, Chb_UPL), "99% Percentile", SForm.get_String(fp_Flag, NP_Percenlite_99));
            outF.PrintSplitTwoBothColumns(fl, "95% Chebyshev UPL", SForm.get_String(fp_Flag, Chb_UPL_95), ConfC + "% Percentile", SForm.get_String(fp_Flag, NP_Percenlite));
            outF.PrintSplitTwoColumnTitle(fl3, ConfC + "% USL", SForm.get_String(fp_Flag, USL_NP), "");
         }
         else
         {
            outF.PrintSplitTwoBothColumns(fl, ConfC + "% UPL", SForm.get_String(fp_Flag, NPUPL), "90% Percentile", SForm.get_String(fp_Flag, NP_Percenlite_90));
            outF.PrintSplitTwoBothColumns(fl, "90% Chebyshev UPL", SForm.get_String(fp_Flag, Chb_UPL_90), "95% Percentile", SForm.get_String(fp_Flag, NP_Percenlite_95));
            outF.PrintSplitTwoBothColumns(fl, "95% Chebyshev UPL", SForm.get_String(fp_Flag, Chb_UPL_95), "99% Percentile", SForm.get_String(fp_Flag, NP_Percenlite_99));
            outF.PrintSplitTwoColumnTitle(fl3, ConfC + "% USL", SForm.get_String(fp_Flag, USL_NP), "");
         }
         // The USL note follows the limits. It is skipped when validation returned early.
         USL_Note(outF);
         outF.PrintBlankLine(12);
      }
      

      /// <summary>
      /// Computes and shows the background statistics for all selected data sets.
      /// </summary>
      /// <param name="selectedData">The selected columns and group variable.</param>
      public void BTVS_NoNDs_All(ISelectedData selectedData)
      {
         // isISMData becomes true when the first selected index is -1. The settings below come
         // from the ALL keys of varValTable, not the nonparametric keys read by the first header.
         bool isISMData = false;
         bool fp_Flag = (bool)varValTable[VAR.b_FULL_PRECISION];
         int kSize = (int)varValTable[VAR.i_BS_FULL_ALL_K];
         int nComputes = (int)varValTable[VAR.i_BS_FULL_ALL_NBOOT];
         double conf_coef = (double)varValTable[VAR.d_BS_FULL_ALL_CC];
         double coverage = (double)varValTable[VAR.d_BS_FULL_ALL_COVERAGE];

         // A gbVar of -1 means no grouping, which changes how column names are built below.
         // gbIndices must hold at least one entry because index 0 is read.
         int gbVar = selectedData.GetGroupColVar();
         int[] gbIndices = selectedData.GetXSelectedColIndices();

         string columnName = "";
         // groupDatas, varNames and groupNames are indexed together with the same i in the loop
         // below.
         dal.GetData(gbIndices, gbVar, out object[] groupDatas, out string[] varNames, out string[] groupNames, true);

         // One output window is created for the whole run. Every group's body prints into it, and
         // it is shown only after the loop.
         Output output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "BTVsNoNDsAll");
         IOutputFormatter outputF = output;
         if (gbIndices[0] == -1)
            isISMData = true;

         BTVS_NoNDs_All_Header(outputF);
         for (int i = 0; i < groupDatas.Length; i++)
         {
            double[] columnFiltered;
            // With ISM data, the first group's fetched values are replaced by
            // ProLib.BIS.BIS_Full_Data and labelled "ISM Data". Later groups use their fetched
            // columns.
            if (isISMData && i == 0)
            {
               columnFiltered = ProLib.BIS.BIS_Full_Data;
               columnName = "ISM Data";
            }
            else
            {
               columnFiltered = (double[])groupDatas[i];
               // With grouping, the name is the variable plus the group in parentheses, e.g. Pb
               // and Site A give "Pb (Site A)". With gbVar -1, groupNames[i] is appended directly
               // with no separator.
               columnName = varNames[i] + (gbVar == -1 ? "" : " (") + groupNames[i] + (gbVar == -1 ? "" : ")");
            }
            // kSize and nComputes are passed unchanged to every group, so all bodies share the
            // settings printed once in the header.
            BTVS_NoNDs_All_Body(outputF, fp_Flag, kSize, nComputes, columnName, conf_coef, coverage, columnFiltered);
         }

         output.Show();
         // The log entry is written after the window is shown.
         LogMessage.LogInformation("Generated All Background BTV results!");
      }

      /// <summary>
      /// Uses the same layout as the nonparametric header but reads the ALL keys of varValTable,
      /// adds a row for the number of future K observations, and prints a title without the word
      /// Nonparametric.
      /// </summary>
      private void BTVS_NoNDs_All_Header(IOutputFormatter outputF)
      {
         // #Intro
         object[] objs = new object[2];
         // Field Lengths
         int[] fl = { 3, 9 };
         // Font Styles
         FontStyle[] fs1 = { FontStyle.Bold, FontStyle.Bold };
         FontStyle[] fs2 = new FontStyle[2];
         Color[] fc1 = { Color.Black, Color.Black };
         Color[] fc2 = { Color.Black, Color.Black };
         char[] ta = { 'r', 'l' };
         objs[0] = "";
         objs[1] = "Background Statistics for Uncensored Full Data Sets";
         outputF.PrintLine(objs, fl, fs1, fc1, ta);
         objs[0] = "User Selected Options";
         objs[1] = "";
         outputF.PrintLine(objs, fl, fs1, fc2, ta);
         outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
         objs[0] = "From File   ";
         objs[1] = pathName;
         outputF.PrintLine(objs, fl, fs2, fc2, ta);
         objs[0] = "Full Precision   ";
         objs[1] = ((bool)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
         outputF.PrintLine(objs, fl, fs2, fc2, ta);
         string s1 = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_BS_FULL_ALL_CC]) + "%";
         char[] space = { ' ' };
         objs[0] = "Confidence Coefficient   ";
         objs[1] = s1.TrimStart(space);
         outputF.PrintLine(objs, fl, fs2, fc2, ta);
         string s2 = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_BS_FULL_ALL_COVERAGE]) + "%";
         objs[0] = "Coverage   ";
         objs[1] = s2.TrimStart(space);
         outputF.PrintLine(objs, fl, fs2, fc2, ta);
         // Reads the same entry that BTVS_NoNDs_All passes to each body as kSize, so the printed
         // value matches the one used.
         int kSize = (int)varValTable[VAR.i_BS_FULL_ALL_K];
         objs[0] = "New or Future K Observations   ";
         objs[1] = kSize.ToString();
         outputF.PrintLine(objs, fl, fs2, fc2, ta);
         // The bootstrap count printed here is the same entry BTVS_NoNDs_All passes to each body
         // as nComputes.
         int nBoot = (int)varValTable[VAR.i_BS_FULL_ALL_NBOOT];
         objs[0] = "Number of Bootstrap Operations   ";
         objs[1] = nBoot.ToString();
         outputF.PrintLine(objs, fl, fs2, fc2, ta);
         outputF.PrintHeading("", 12, Color.Black);
      }



   }
}
