/*
 * Computes summary statistics, normal, gamma and lognormal goodness-of-fit results, lognormal MLE
 * and MVUE estimates, and a range of parametric and nonparametric UCLs for one column with no
 * nondetects, then writes them as a report through an IOutputFormatter. All numbers are computed
 * into locals first, and only then is output written, section by section. This lets the later
 * tables highlight in blue the UCL chosen by the recommendation step. A recommendation is chosen
 * only when the confidence coefficient is exactly 0.95; for any other value the tables still
 * print, but the last section shows a distribution hint or a "cannot be provided" line instead. If
 * the validation call after the basic statistics reports failure, the method returns after the
 * first rows of General Statistics.
 */
using System;
using System.Drawing;
using ProLib;

namespace LorriRa;

public partial class Formatter
{
    /// <summary>
    /// Writes the full report body for one column. fp_Flag goes to every SForm.get_String call that
    /// formats a value, and nboot is passed only to the five bootstrap UCLs. ConfCoef, e.g. 0.95,
    /// is the user's level: it sets the UCLs computed at that level and decides where its own row
    /// is placed among the fixed 90/95/97.5/99% rows. raw_dataArray is used only to count
    /// observations and missing values and to derive data_Array.
    /// </summary>
    private void UCLS_NoNDs_Lognormal_Body(IOutputFormatter outF, bool fp_Flag, int nboot, string columnName,
        double ConfCoef, double[] raw_dataArray)
    {
        // Column width arrays for the output rows. two_Pair_Widths lays out the two label/value
        // pairs per line used by most rows, and pair_And_Title_Widths lays out the GOF rows, which
        // put a label/value pair beside a test title or verdict.
        int[] two_Title_Widths = { 6, 6 };
        int[] distribution_Stats_Widths = { 4, 8 };
        int[] pair_And_Title_Widths = { 5, 1, 6 };
        int[] title_And_Pair_Widths = { 6, 5, 1 };
        int[] two_Pair_Widths = { 5, 1, 5, 1 };
        int[] gof_Test_Widths = { 9, 1, 1, 1 };
        int[] nonparametric_UPL_Widths = { 8, 1, 1, 1, 1 };
        int[] outlier_Widths = { 8, 1, 1, 1, 1 };
        int[] upl_Widths = { 6, 2, 1, 1, 1, 1 };
        int[] two_Label_Two_Value_Widths = { 4, 1, 1, 4, 1, 1 };
        // Labels for the user's coefficient and for the four fixed levels. Each is joined with "%
        // " to build row captions such as "95% Chebyshev (MVUE) UCL".
        string con_Coef_Str = SForm.get_Confidence_Coefficient_String(ConfCoef);
        string ccss900 = SForm.get_Confidence_Coefficient_String(0.9);
        string ccss950 = SForm.get_Confidence_Coefficient_String(0.95);
        string ccss975 = SForm.get_Confidence_Coefficient_String(0.975);
        string ccss990 = SForm.get_Confidence_Coefficient_String(0.99);
        // Every statistic below is computed on data_Array and its own count n. The raw array feeds
        // only raw_n, the missing-observation count printed in General Statistics, and the
        // derivation of data_Array.
        int raw_n = PStat.calc_Number_Observations(raw_dataArray);
        int no_Obs_Count = PStat.get_No_Observation_Count(raw_n, raw_dataArray);
        double[] data_Array = PStat.get_Data_Fix_Data_Array(raw_n, raw_dataArray);
        int n = PStat.calc_Number_Observations(data_Array);
        // The distinct count only feeds the "Number of Distinct Observations" row.
        int dist_n = Calc.Distinct_Count(n, data_Array);
        int q35_n = PStat.calc_Number_Observations(data_Array);
        // Raw-scale summaries. maxx_50 is also the limit for the "Recommended UCL exceeds the
        // maximum observation" warning. sd feeds cv and sem, and variance feeds the t, CLT and
        // Chebyshev (Mean, Sd) UCLs.
        double minn_50 = GStat.calc_Minimum(n, data_Array);
        double maxx_50 = GStat.calc_Maximum(n, data_Array);
        double mean_50 = GStat.calc_Mean(n, data_Array);
        double median = GStat.calc_Median(n, data_Array);
        double variance = GStat.calc_Variance(n, mean_50, data_Array);
        double sd = GStat.calc_Standard_Deviation(variance);
        double cv = GStat.calc_Coefficient_of_Variation(mean_50, sd);
        double sem = GStat.calc_Standard_Error_of_the_Mean(n, sd);
        // Skewness stays NaN when the NA flag is raised for this n and sd. A NaN here also keeps
        // the negative-skew note at the end from printing, because NaN < 0 is false.
        double skew1 = double.NaN;
        if (!Test.get_Skewness_NA_Flag(n, sd)) skew1 = GStat.calc_Skewness(n, mean_50, sd, data_Array);
        // The Student's-t UCL at ConfCoef appears in the report only when a Student_T case of the
        // recommendation switch picks it, not in the nonparametric table.
        double ttest = UCL.calc_Student_T_UCL(n, ConfCoef, mean_50, variance);
        UCL.calc_Adjusted_CLT_UCL(n, ConfCoef, mean_50, sd, data_Array);
        double modtt = UCL.calc_Modified_T_UCL(n, ConfCoef, mean_50, variance, data_Array);
        // Raw-scale normality is tested at the 1% level. For n up to 50, the Shapiro-Wilk
        // statistic H0 is compared with its 0.99 critical value H1; for larger n,
        // Derive_Shapiro_Wilk returns a p-value in H2 that must be at least 0.01. Only one of H1
        // and H2 is assigned. The outcome decides whether the "Data appear Normal" hint is given
        // before any gamma or lognormal check.
        bool NormDist = false;
        bool OK1 = Test.is_Approximate_Norm_Distribution(n, 0.99, data_Array);
        double H0 = double.NaN;
        double H1 = double.NaN;
        double H2 = double.NaN;
        if (n <= 50)
        {
            H0 = GOF.calc_Shapiro_Wilk_Test(n, data_Array);
            H1 = GOF.calc_Shapiro_Wilk_Critical(n, 0.99);
            NormDist = Test.is_Normal_Distribution_Shapiro_Wilk(H0, H1);
        }
        else
        {
            GOF.Derive_Shapiro_Wilk(n, data_Array, out H0, out H2);
            NormDist = H2 >= 0.01;
        }

        // Lilliefors uses the same 1% level. In the recommendation chain, passing either this test
        // or Shapiro-Wilk is enough for the normal hint.
        double H3 = GOF.calc_Lilliefors_Test(n, data_Array);
        double H4 = GOF.calc_Lilliefors_Critical(n, 0.99);
        bool NormDistLillie = Test.is_Normal_Distribution_Lilliefors(H3, H4);
        bool AprrxNormDist = NormDist | NormDistLillie;
        double k1 = double.NaN;
        double K2 = double.NaN;
        double K3 = double.NaN;
        double z1 = double.NaN;
        double z2 = double.NaN;
        // The gamma values are computed only when can_Calc_K_Hat allows it; otherwise k1, K2, K3,
        // z1 and z2 stay NaN. k1 from calc_K_Hat is reused below for the Anderson-Darling and
        // Kolmogorov-Smirnov critical values.
        bool OK2 = Test.can_Calc_K_Hat(n, data_Array);
        if (OK2)
        {
            k1 = GAM.calc_K_Hat(n, data_Array);
            K2 = GAM.calc_K_Star(n, k1);
            GAM.calc_Theta_Hat(mean_50, k1);
            K3 = GAM.calc_Theta_Star(mean_50, K2);
            Math.Sqrt(K2 * K3 * K3);
            GAM.calc_NU_Hat(n, k1);
            GAM.calc_NU_Star(n, K2);
            GAM.calc_Approximate_Chi_Square_Value(n, ConfCoef, data_Array);
            if (Test.can_Calc_Crit_Beta(n, ConfCoef))
            {
                Calc.Crit_Beta(n, ConfCoef);
                GAM.calc_Adjusted_Chi_Square_Value(n, ConfCoef, data_Array);
            }

            // z1 and z2 reach the report only through the Approximate_Gamma and Adjusted_Gamma
            // cases of the recommendation switch. z2 is forced to NaN when the NA flag says the
            // adjusted UCL cannot be computed for this n and ConfCoef.
            z1 = UCL.calc_Approximate_Gamma_UCL(n, ConfCoef, data_Array);
            if (Test.get_Adjusted_Gamma_UCL_NA_Flag(n, ConfCoef)) z2 = double.NaN;
            else z2 = UCL.calc_Adjusted_Gamma_UCL(n, ConfCoef, data_Array);
        }

        // These two flags are checked in the recommendation chain right after normality. Either
        // one yields the Gamma hint and stops the lognormal recommendation from being computed.
        bool gammadist = Test.is_Gamma_Distribution(n, data_Array);
        bool appx_gammadist = Test.is_Approximate_Gamma_Distribution(n, data_Array);
        double ADtest = double.NaN;
        double F1 = double.NaN;
        double K = double.NaN;
        double F2 = double.NaN;
        // The Anderson-Darling and Kolmogorov-Smirnov values at the 5% level depend on k1, so they
        // are computed only together with it. Without k1, all four stay NaN and are passed to the
        // two checks below as NaN.
        if (OK2)
        {
            K = GOF.calc_Anderson_Darling_Critical_Value(n, 0.95, k1);
            ADtest = GOF.calc_Anderson_Darling_A_Square_Value(n, data_Array);
            F2 = GOF.calc_Kolmogorov_Smirnov_Critical_Value(n, 0.95, k1);
            F1 = GOF.calc_Kolmogorov_Smirnov_D_Value(n, data_Array);
        }

        bool AD_GammaDist = Test.is_AD_Gamma_Distribution(ADtest, K);
        bool KS_GammaDist = Test.is_KS_Gamma_Distribution(F1, F2);
        // The log-scale statistics default to NaN and LogData to null. Most later readers are
        // guarded by LogTrans. The MLE/MVUE calls below are not guarded and receive these NaN
        // defaults when the data cannot be log-transformed.
        bool LogTrans = false;
        double LminData = double.NaN;
        double LmaxData = double.NaN;
        double LmeanData = double.NaN;
        double LvarianceData = double.NaN;
        double LsdData = double.NaN;
        double Lmvue = double.NaN;
        double Lsemvue = double.NaN;
        double LHUCLtest = double.NaN;
        double OH0 = double.NaN;
        double OH1 = double.NaN;
        double OH2 = double.NaN;
        double OH3 = double.NaN;
        double OH4 = double.NaN;
        double[] LogData = null;
        // The assignment inside the condition both records LogTrans for the later sections and
        // gates this block. LogData is built only when is_Log_Transformable returns true.
        if (LogTrans = Test.is_Log_Transformable(n, data_Array))
        {
            LogData = Transform.get_Log_Transformed_Array(n, data_Array);
            LminData = GStat.calc_Minimum(n, LogData);
            LmaxData = GStat.calc_Maximum(n, LogData);
            LmeanData = GStat.calc_Mean(n, LogData);
            LvarianceData = GStat.calc_Variance(n, LogData);
            LsdData = GStat.calc_Standard_Deviation(LvarianceData);
            // The MVUE mean and its standard error feed the five Chebyshev (MVUE) UCLs: OH1 at
            // ConfCoef, and OH2, OH3, OH4 and OH0 at 0.90, 0.95, 0.975 and 0.99. OH0 is the 99%
            // value and OH1 the user's level; the tables and switch below depend on this mapping.
            Lmvue = MVUE.calc_MVUE_Mean(n, LmeanData, LvarianceData);
            Lsemvue = MVUE.calc_MVUE_SE_of_Mean(n, LmeanData, LvarianceData);
            // The H-UCL is computed only when can_Calc_H_UCL_For_Data accepts n, ConfCoef and the
            // log-scale sd; otherwise it stays NaN. If an H-UCL recommendation then picks it, the
            // NaN raises the "not available" warning.
            if (Test.can_Calc_H_UCL_For_Data(n, ConfCoef, LsdData))
                LHUCLtest = UCL.calc_H_UCL(n, ConfCoef, LmeanData, LsdData);
            else LHUCLtest = double.NaN;
            OH1 = UCL.calc_MVUE_Chebyshev_UCL(ConfCoef, Lmvue, Lsemvue);
            OH2 = UCL.calc_MVUE_Chebyshev_UCL(0.9, Lmvue, Lsemvue);
            OH3 = UCL.calc_MVUE_Chebyshev_UCL(0.95, Lmvue, Lsemvue);
            OH4 = UCL.calc_MVUE_Chebyshev_UCL(0.975, Lmvue, Lsemvue);
            OH0 = UCL.calc_MVUE_Chebyshev_UCL(0.99, Lmvue, Lsemvue);
        }

        bool LNormDist = false;
        bool LNormDistLillie = false;
        double LH0 = double.NaN;
        double LH1 = double.NaN;
        double LH2 = double.NaN;
        double LH3 = double.NaN;
        double LH4 = double.NaN;
        // Lognormal GOF on LogData uses the 10% level, not the 1% level used for raw-scale
        // normality. For n ≤ 50, the Shapiro-Wilk statistic LH0 is compared with the 0.9 critical
        // value LH1; for n > 50, the p-value LH2 must be at least 0.1. Only one of LH1 and LH2 is
        // assigned, and the GOF printing uses that to choose its rows.
        if (LogTrans)
        {
            if (n <= 50)
            {
                LH0 = GOF.calc_Shapiro_Wilk_Test(n, LogData);
                LH1 = GOF.calc_Shapiro_Wilk_Critical(n, 0.9);
                LNormDist = Test.is_Lognormal_Distribution_Shapiro_Wilk(LH0, LH1);
            }
            else
            {
                GOF.Derive_Shapiro_Wilk(n, LogData, out LH0, out LH2);
                LNormDist = LH2 >= 0.1;
            }

            LH3 = GOF.calc_Lilliefors_Test(n, LogData);
            LH4 = GOF.calc_Lilliefors_Critical(n, 0.9);
            LNormDistLillie = Test.is_Lognormal_Distribution_Lilliefors(LH3, LH4);
        }

        // Verdict strings: cm5 is for Shapiro-Wilk alone, cm4 for Lilliefors alone, and cm3 for
        // both combined. For example, if Shapiro-Wilk passes and Lilliefors fails, cm5 says
        // lognormal, cm4 says not lognormal, and cm3 says approximate lognormal. cm3 says plain
        // lognormal only when both pass.
        string cm3 = "Data Not Lognormal at 10% Significance Level";
        string cm4 = "Data Not Lognormal at 10% Significance Level";
        string cm5 = "Data Not Lognormal at 10% Significance Level";
        if (LNormDist && LNormDistLillie) cm3 = "Data appear Lognormal at 10% Significance Level";
        else if (LNormDist | LNormDistLillie) cm3 = "Data appear Approximate Lognormal at 10% Significance Level";
        if (LNormDist) cm5 = "Data appear Lognormal at 10% Significance Level";
        if (LNormDistLillie) cm4 = "Data appear Lognormal at 10% Significance Level";
        bool ok1 = true;
        // The lognormal MLE and MVUE estimates are derived from the log-scale mean, variance and
        // sd. logmle6 is the quantile at 100×ConfCoef, so ConfCoef 0.97 asks for the 97th
        // percentile. logmle7 to logmle10 are the fixed 80, 90, 95 and 99 percent quantiles.
        double logmle1 = MLE.calc_MLE_Mean(LmeanData, LvarianceData);
        double logmle2 = MLE.calc_MLE_Stdv(LmeanData, LvarianceData);
        double logmle3 = MLE.calc_MLE_CV(LvarianceData);
        double logmle4 = MLE.calc_MLE_Skewness(LvarianceData);
        double logmle5 = MLE.calc_MLE_Median(LmeanData);
        double logmle6 = MLE.calc_MLE_Quantile(100.0 * ConfCoef, LmeanData, LsdData);
        double logmle7 = MLE.calc_MLE_Quantile(80.0, LmeanData, LsdData);
        double logmle8 = MLE.calc_MLE_Quantile(90.0, LmeanData, LsdData);
        double logmle9 = MLE.calc_MLE_Quantile(95.0, LmeanData, LsdData);
        double logmle10 = MLE.calc_MLE_Quantile(99.0, LmeanData, LsdData);
        double logmvue1 = MVUE.calc_MVUE_Median(n, LmeanData, LvarianceData);
        double logmvue2 = MVUE.calc_MVUE_Stdv(n, LmeanData, LvarianceData);
        Lmvue = MVUE.calc_MVUE_Mean(n, LmeanData, LvarianceData);
        Lsemvue = MVUE.calc_MVUE_SE_of_Mean(n, LmeanData, LvarianceData);
        UCL.calc_Adjusted_CLT_UCL(n, ConfCoef, mean_50, sd, data_Array);
        UCL.calc_Modified_T_UCL(n, ConfCoef, mean_50, variance, data_Array);
        // The CLT UCL uses the mean and variance, and the five bootstrap UCLs ns1 to ns5 each take
        // nboot. All six are printed in the nonparametric table whatever the distribution. ns2 and
        // ns3 are also the candidates for the bootstrap recommendations.
        double clt = UCL.calc_Central_Limit_Theorem_UCL(n, ConfCoef, mean_50, variance);
        UCL.calc_Jackknife_UCL(n, ConfCoef, data_Array);
        double ns1 = UCL.calc_Standard_Bootstrap_UCL(n, nboot, ConfCoef, data_Array);
        double ns2 = UCL.calc_Bootstrap_T_UCL(n, nboot, ConfCoef, data_Array);
        double ns3 = UCL.calc_Halls_Bootstrap_UCL(n, nboot, ConfCoef, data_Array);
        double ns4 = UCL.calc_Percentile_Bootstrap_UCL(n, nboot, ConfCoef, data_Array);
        double ns5 = UCL.calc_BCA_Bootstrap_UCL(n, nboot, ConfCoef, data_Array);
        // Chebyshev (Mean, Sd) UCLs at ConfCoef (chen1) and at the fixed levels 0.90, 0.95, 0.975
        // and 0.99 (chen2 to chen5). The fixed ones are printed whatever ConfCoef is, and chen3,
        // chen4 and chen5 are the recommendation candidates.
        double chen1 = UCL.calc_Chebyshev_UCL(n, ConfCoef, mean_50, variance);
        double chen2 = UCL.calc_Chebyshev_UCL(n, 0.9, mean_50, variance);
        double chen3 = UCL.calc_Chebyshev_UCL(n, 0.95, mean_50, variance);
        double chen4 = UCL.calc_Chebyshev_UCL(n, 0.975, mean_50, variance);
        double chen5 = UCL.calc_Chebyshev_UCL(n, 0.99, mean_50, variance);
        // Ok10 true means no recommendation is shown. It starts true for any ConfCoef other than
        // exactly 0.95, and the switch below also sets it true when the recommendation code is
        // NONE. Every blue highlight and every suggested-UCL row below tests !Ok10.
        bool Ok10 = ConfCoef != 0.95;
        // Low_Skw holds the recommended UCL kind and stays NONE unless the lognormal branch of the
        // chain runs. ucl_order and ucl_values hold up to three caption/value pairs for the
        // "Suggested UCL to Use" section. ucl_order[0] starts as a sentinel message that the
        // section later compares against.
        var Low_Skw = UCL_Table.NONE;
        var ucl_order = new string[3];
        var ucl_values = new string[3];
        // Warning flags set while the recommendation is filled in: fullLineOutOfRange when a
        // picked UCL is above the sample maximum, Null_Value when a picked UCL is NaN, and
        // too_Many_UCLs for the bootstrap-t or Hall's picks. Each adds one red line at the end of
        // the suggested-UCL section.
        bool fullLineOutOfRange = false;
        bool Null_Value = false;
        bool too_Many_UCLs = false;
        ucl_values[0] = "";
        ucl_values[1] = "";
        ucl_values[2] = "";
        ucl_order[0] = "   Recommendation Provided only for 95% Confidence Coefficient";
        ucl_order[1] = "";
        ucl_order[2] = "";
        // The recommendation chain is checked in this order: normal (either test), gamma,
        // approximate gamma, lognormal (either test), then nonparametric. Only the lognormal
        // branches set Low_Skw and leave ucl_order[0] as the sentinel; the others overwrite it
        // with a hint and leave Low_Skw at NONE. For example, data that pass Lilliefors for
        // normality never reach the lognormal code, even if they also look lognormal.
        if (NormDist && NormDistLillie) ucl_order[0] = "Data appear Normal, May want to try Normal Distribution";
        else if (NormDist | NormDistLillie)
            ucl_order[0] = "Data appear Normal, May want to try Normal Distribution";
        else if (gammadist) ucl_order[0] = "Data appear Gamma, May want to try Gamma Distribution";
        else if (appx_gammadist) ucl_order[0] = "Data appear Gamma, May want to try Gamma Distribution";
        else if (LNormDist && LNormDistLillie) Low_Skw = calc_Recommendation_Code_Lognormal_Distribution(n, data_Array);
        else if (LNormDist | LNormDistLillie) Low_Skw = calc_Recommendation_Code_Lognormal_Distribution(n, data_Array);
        else ucl_order[0] = "Data do not follow a Discernible Distribution, May want to try Nonparametric UCLs";
        // The switch runs only at ConfCoef 0.95. Each case copies the chosen UCL or UCLs into
        // ucl_values and their captions into ucl_order, then checks each value. Because of the
        // else-if, a NaN value sets Null_Value and skips the maximum check, so one value raises at
        // most one of the two flags.
        if (!Ok10)
            switch (Low_Skw)
            {
                case UCL_Table.Adjusted_Gamma:
                    // The gamma picks report z2 or z1. These stay NaN when can_Calc_K_Hat rejected
                    // the data, so such a pick raises the "not available" warning.
                    ucl_values[0] = SForm.get_String(fp_Flag, z2);
                    if (double.IsNaN(z2)) Null_Value = true;
                    else if (z2 > maxx_50) fullLineOutOfRange = true;
                    ucl_order[0] = "95% Adjusted Gamma UCL";
                    break;
                case UCL_Table.Approximate_Gamma:
                    ucl_values[0] = SForm.get_String(fp_Flag, z1);
                    if (double.IsNaN(z1)) Null_Value = true;
                    else if (z1 > maxx_50) fullLineOutOfRange = true;
                    ucl_order[0] = "95% Approximate Gamma UCL";
                    break;
                // Two candidates: bootstrap-t goes into slot 0 and Hall's into slot 1 with an "or"
                // caption, so both print on one line. too_Many_UCLs adds the note about using a
                // Chebyshev UCL if these values come out too large.
                case UCL_Table.Boot_T_OR_Halls:
                    ucl_values[0] = SForm.get_String(fp_Flag, ns2);
                    if (double.IsNaN(ns2)) Null_Value = true;
                    else if (ns2 > maxx_50) fullLineOutOfRange = true;
                    ucl_order[0] = "95% Bootstrap t UCL";
                    ucl_values[1] = SForm.get_String(fp_Flag, ns3);
                    if (double.IsNaN(ns3)) Null_Value = true;
                    else if (ns3 > maxx_50) fullLineOutOfRange = true;
                    ucl_order[1] = "or 95% Halls Bootstrap UCL";
                    too_Many_UCLs = true;
                    break;
                // Bootstrap_T alone also sets too_Many_UCLs, so the same bootstrap caution is
                // printed.
                case UCL_Table.Bootstrap_T:
                    ucl_order[0] = "95% Bootstrap t UCL";
                    ucl_values[0] = SForm.get_String(fp_Flag, ns2);
                    if (double.IsNaN(ns2)) Null_Value = true;
                    else if (ns2 > maxx_50) fullLineOutOfRange = true;
                    too_Many_UCLs = true;
                    break;
                // The Chebyshev (Mean, Sd) picks use the fixed-level values chen3, chen4 and
                // chen5, not chen1, so each caption's 95, 97.5 or 99 matches its value.
                case UCL_Table.Cheb_Mean_SD_95:
                    ucl_values[0] = SForm.get_String(fp_Flag, chen3);
                    if (double.IsNaN(chen3)) Null_Value = true;
                    else if (chen3 > maxx_50) fullLineOutOfRange = true;
                    ucl_order[0] = "95% Chebyshev (Mean, Sd) UCL";
                    break;
                case UCL_Table.Cheb_Mean_SD_975:
                    ucl_values[0] = SForm.get_String(fp_Flag, chen4);
                    if (double.IsNaN(chen4)) Null_Value = true;
                    else if (chen4 > maxx_50) fullLineOutOfRange = true;
                    ucl_order[0] = "97.5% Chebyshev (Mean, Sd) UCL";
                    break;
                case UCL_Table.Cheb_Mean_SD_99:
                    ucl_values[0] = SForm.get_String(fp_Flag, chen5);
                    if (double.IsNaN(chen5)) Null_Value = true;
                    else if (chen5 > maxx_50) fullLineOutOfRange = true;
                    ucl_order[0] = "99% Chebyshev (Mean, Sd) UCL";
                    break;
                // The Chebyshev (MVUE) picks map 95 to OH3, 97.5 to OH4 and 99 to OH0.
                case UCL_Table.Cheb_MUVE_95:
                    ucl_values[0] = SForm.get_String(fp_Flag, OH3);
                    if (double.IsNaN(OH3)) Null_Value = true;
                    else if (OH3 > maxx_50) fullLineOutOfRange = true;
                    ucl_order[0] = "95% Chebyshev (MVUE) UCL";
                    break;
                case UCL_Table.Cheb_MUVE_975:
                    ucl_values[0] = SForm.get_String(fp_Flag, OH4);
                    if (double.IsNaN(OH4)) Null_Value = true;
                    else if (OH4 > maxx_50) fullLineOutOfRange = true;
                    ucl_order[0] = "97.5% Chebyshev (MVUE) UCL";
                    break;
                case UCL_Table.Cheb_MUVE_99:
                    ucl_values[0] = SForm.get_String(fp_Flag, OH0);
                    if (double.IsNaN(OH0)) Null_Value = true;
                    else if (OH0 > maxx_50) fullLineOutOfRange = true;
                    ucl_order[0] = "99% Chebyshev (MVUE) UCL";
                    break;
                // Hall's alone also triggers the bootstrap caution.
                case UCL_Table.Halls_Bootstrap:
                    ucl_values[0] = SForm.get_String(fp_Flag, ns3);
                    too_Many_UCLs = true;
                    if (double.IsNaN(ns3)) Null_Value = true;
                    else if (ns3 > maxx_50) fullLineOutOfRange = true;
                    ucl_order[0] = "95% Hall's Bootstrap UCL";
                    break;
                // For the H-UCL pick, LHUCLtest is NaN if can_Calc_H_UCL_For_Data refused, and
                // Null_Value then raises the warning. A separate caution for a large log-scale sd
                // is added in the suggested-UCL section.
                case UCL_Table.HUCL:
                    ucl_values[0] = SForm.get_String(fp_Flag, LHUCLtest);
                    if (double.IsNaN(LHUCLtest)) Null_Value = true;
                    else if (LHUCLtest > maxx_50) fullLineOutOfRange = true;
                    ucl_order[0] = "95% H-UCL";
                    break;
                case UCL_Table.Student_T:
                    ucl_values[0] = SForm.get_String(fp_Flag, ttest);
                    if (double.IsNaN(ttest)) Null_Value = true;
                    else if (ttest > maxx_50) fullLineOutOfRange = true;
                    ucl_order[0] = "95% Student's-t UCL";
                    break;
                // Two-candidate cases fill slot 1 with an "or" caption, so both appear on the same
                // output line.
                case UCL_Table.Student_T_OR_Modified_T:
                    ucl_values[0] = SForm.get_String(fp_Flag, ttest);
                    if (double.IsNaN(ttest)) Null_Value = true;
                    else if (ttest > maxx_50) fullLineOutOfRange = true;
                    ucl_order[0] = "95% Student's-t UCL";
                    ucl_values[1] = SForm.get_String(fp_Flag, modtt);
                    if (double.IsNaN(modtt)) Null_Value = true;
                    else if (modtt > maxx_50) fullLineOutOfRange = true;
                    ucl_order[1] = "or 95% Modified-t UCL";
                    break;
                case UCL_Table.Student_T_OR_BCA:
                    ucl_values[0] = SForm.get_String(fp_Flag, ttest);
                    if (double.IsNaN(ttest)) Null_Value = true;
                    else if (ttest > maxx_50) fullLineOutOfRange = true;
                    ucl_order[0] = "95% Student's-t UCL";
                    ucl_values[1] = SForm.get_String(fp_Flag, ns5);
                    if (double.IsNaN(ns5)) Null_Value = true;
                    else if (ns5 > maxx_50) fullLineOutOfRange = true;
                    ucl_order[1] = "or 95% BCA Bootstrap UCL";
                    break;
                // Three candidates: slots 0 and 1 share a line, and the H-UCL in slot 2 is written
                // on its own line after them.
                case UCL_Table.Student_T_OR_Modified_T_OR_HUCL:
                    ucl_values[0] = SForm.get_String(fp_Flag, ttest);
                    if (double.IsNaN(ttest)) Null_Value = true;
                    else if (ttest > maxx_50) fullLineOutOfRange = true;
                    ucl_order[0] = "95% Student's-t UCL";
                    ucl_values[1] = SForm.get_String(fp_Flag, modtt);
                    if (double.IsNaN(modtt)) Null_Value = true;
                    else if (modtt > maxx_50) fullLineOutOfRange = true;
                    ucl_order[1] = "or 95% Modified-t UCL";
                    ucl_values[2] = SForm.get_String(fp_Flag, LHUCLtest);
                    if (double.IsNaN(LHUCLtest)) Null_Value = true;
                    else if (LHUCLtest > maxx_50) fullLineOutOfRange = true;
                    ucl_order[2] = "or 95% H-UCL";
                    break;
                // NONE at 95% means the lognormal code made no pick. Setting Ok10 turns off all
                // highlights and suggested rows. If the lognormal branch ran, ucl_order[0] still
                // holds the sentinel, so the section prints "Recommendation cannot be provided".
                case UCL_Table.NONE:
                    Ok10 = true;
                    break;
                default:
                    break;
            }

        // Output starts here; everything above only computes. The column name heads the block,
        // followed by General Statistics.
        outF.PrintBlankLine(12);
        outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);
        outF.PrintBlankLine(12);
        outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "General Statistics");
        outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Total Number of Observations", SForm.get_String(fp_Flag, n),
            "Number of Distinct Observations", SForm.get_String(fp_Flag, dist_n));
        // The blank left pair puts the missing count in the right column, under the distinct
        // count.
        outF.PrintSplitTwoBothColumns(two_Pair_Widths, "", "", "Number of Missing Observations",
            SForm.get_String(fp_Flag, no_Obs_Count));
        outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Minimum", SForm.get_String(fp_Flag, minn_50), "Mean",
            SForm.get_String(fp_Flag, mean_50));
        outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Maximum", SForm.get_String(fp_Flag, maxx_50), "Median",
            SForm.get_String(fp_Flag, median));
        // This check runs after the count, min/max, mean and median rows are written. If it
        // reports failure, the method returns, so no SD row, GOF test, UCL table or recommendation
        // is written for this column.
        if (validate.Failed_No_NDs(n, data_Array, columnName, outF)) return;
        outF.PrintSplitTwoBothColumns(two_Pair_Widths, "SD", SForm.get_String(fp_Flag, sd), "Std. Error of Mean",
            SForm.get_String(fp_Flag, sem));
        outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Coefficient of Variation", SForm.get_String(fp_Flag, cv), "Skewness",
            SForm.get_String(fp_Flag, skew1));
        // The small-sample note is printed for any n below 10, before the GOF section.
        if (n < 10)
        {
            outF.PrintBlankLine(12);
            outF.PrintWarningLine(
                "Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
            outF.PrintWarningLine(
                "refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance, ");
            outF.PrintWarningLine(
                "but note that ITRC may recommend the t-UCL or the Chebyshev UCL for small sample sizes (n < 7).");
            outF.PrintWarningLine(
                " The Chebyshev UCL often results in gross overestimates of the mean.");
            outF.PrintWarningLine(" Refer to the LorriRa 5.2 Technical Guide for a discussion of the Chebyshev UCL.");
        }

        // The lognormal GOF section is written only when the data were log-transformed. With fewer
        // than 3 observations no test result is shown. If neither Shapiro-Wilk value (critical
        // value or p-value) exists and the Lilliefors pair is incomplete, a "Cannot Perform" line
        // replaces the tables.
        if (LogTrans)
        {
            outF.PrintBlankLine(12);
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Lognormal GOF Test");
            if (n < 3)
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Not Enough Data to Perform GOF Test");
            }
            else if (double.IsNaN(LH2) && double.IsNaN(LH1) && (double.IsNaN(LH3) || double.IsNaN(LH4)))
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannot Perform GOF Test");
            }
            else
            {
                // Shapiro-Wilk rows: for n up to 50, the statistic with the 10% critical value;
                // for 51 to 2000, the statistic with the p-value. For n of 2001 or more, no
                // Shapiro-Wilk rows are written even if a p-value exists, and only the Lilliefors
                // rows remain.
                if (!double.IsNaN(LH1) || !double.IsNaN(LH2))
                {
                    if (n <= 50)
                    {
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "Shapiro Wilk Test Statistic", SForm.get_String(fp_Flag, LH0),
                            "Shapiro Wilk Lognormal GOF Test");
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "10% Shapiro Wilk Critical Value",
                            SForm.get_String(fp_Flag, LH1), FontStyle.Regular, cm5);
                    }
                    else if (n < 2001)
                    {
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "Shapiro Wilk Test Statistic", SForm.get_String(fp_Flag, LH0),
                            "Shapiro Wilk Lognormal GOF Test");
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "10% Shapiro Wilk P Value", SForm.get_String(fp_Flag, LH2),
                            FontStyle.Regular, cm5);
                    }
                }

                // The Lilliefors rows need both the statistic and the critical value.
                if (!double.IsNaN(LH4) && !double.IsNaN(LH3))
                {
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "Lilliefors Test Statistic", SForm.get_String(fp_Flag, LH3),
                        "Lilliefors Lognormal GOF Test");
                    outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "10% Lilliefors Critical Value", SForm.get_String(fp_Flag, LH4),
                        FontStyle.Regular, cm4);
                }

                // The combined verdict cm3 is blue when either test passed and red otherwise. The
                // small-sample warning applies only to a passing verdict with n below 10.
                if (LNormDist | LNormDistLillie)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', cm3);
                    if (n < 10) outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                }
                else
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', cm3);
                }
            }
        }

        // Log-scale min, max, mean and sd; when the data could not be log-transformed, a single
        // red line replaces them.
        if (LogTrans)
        {
            outF.PrintBlankLine(12);
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Logged Statistics");
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Minimum of Logged Data", SForm.get_String(fp_Flag, LminData),
                "Mean of logged Data", SForm.get_String(fp_Flag, LmeanData));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Maximum of Logged Data", SForm.get_String(fp_Flag, LmaxData),
                "SD of logged Data", SForm.get_String(fp_Flag, LsdData));
        }
        else
        {
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Lognormal Statistics Not Available");
        }

        // The MLE quantile rows list the fixed 80, 90, 95 and 99 percent quantiles in ascending
        // order, with the ConfCoef quantile slotted into place. For example, ConfCoef 0.92 takes
        // the 0.9–0.95 branch and prints CV | 80, then 90 | 92, then 95 | 99.
        if (ok1)
        {
            outF.PrintBlankLine(12);
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c',
                "Lognormal Maximum likelihood Estimates (MLEs)");
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "MLE Mean", SForm.get_String(fp_Flag, logmle1), "MLE Standard Deviation",
                SForm.get_String(fp_Flag, logmle2));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "MLE Median", SForm.get_String(fp_Flag, logmle5), "MLE Skewness",
                SForm.get_String(fp_Flag, logmle4));
            if (ConfCoef < 0.8)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "MLE Coefficient of Variation", SForm.get_String(fp_Flag, logmle3),
                    con_Coef_Str + "% " + "MLE Quantile", SForm.get_String(fp_Flag, logmle6));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "80% MLE Quantile", SForm.get_String(fp_Flag, logmle7),
                    "90% MLE Quantile", SForm.get_String(fp_Flag, logmle8));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "95% MLE Quantile", SForm.get_String(fp_Flag, logmle9),
                    "99% MLE Quantile", SForm.get_String(fp_Flag, logmle10));
            }
            else if (ConfCoef > 0.8 && ConfCoef < 0.9)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "MLE Coefficient of Variation", SForm.get_String(fp_Flag, logmle3),
                    "80% MLE Quantile", SForm.get_String(fp_Flag, logmle7));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, con_Coef_Str + "% " + "MLE Quantile",
                    SForm.get_String(fp_Flag, logmle6), "90% MLE Quantile", SForm.get_String(fp_Flag, logmle8));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "95% MLE Quantile", SForm.get_String(fp_Flag, logmle9),
                    "99% MLE Quantile", SForm.get_String(fp_Flag, logmle10));
            }
            else if (ConfCoef > 0.9 && ConfCoef < 0.95)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "MLE Coefficient of Variation",
                    SForm.get_String(fp_Flag, logmle3), "80% MLE Quantile",
                    SForm.get_String(fp_Flag, logmle7));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "90% MLE Quantile",
                    SForm.get_String(fp_Flag, logmle8), con_Coef_Str + "% " + "MLE Quantile",
                    SForm.get_String(fp_Flag, logmle6));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "95% MLE Quantile",
                    SForm.get_String(fp_Flag, logmle9), "99% MLE Quantile",
                    SForm.get_String(fp_Flag, logmle10));
            }
            else if (ConfCoef > 0.95 && ConfCoef < 0.99)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "MLE Coefficient of Variation",
                    SForm.get_String(fp_Flag, logmle3), "80% MLE Quantile",
                    SForm.get_String(fp_Flag, logmle7));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "90% MLE Quantile",
                    SForm.get_String(fp_Flag, logmle8), "95% MLE Quantile",
                    SForm.get_String(fp_Flag, logmle9));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, con_Coef_Str + "% " + "MLE Quantile",
                    SForm.get_String(fp_Flag, logmle6), "99% MLE Quantile",
                    SForm.get_String(fp_Flag, logmle10));
            }
            else if (ConfCoef > 0.99)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "MLE Coefficient of Variation", SForm.get_String(fp_Flag, logmle3),
                    "80% MLE Quantile", SForm.get_String(fp_Flag, logmle7));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "90% MLE Quantile", SForm.get_String(fp_Flag, logmle8),
                    "95% MLE Quantile", SForm.get_String(fp_Flag, logmle9));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "99% MLE Quantile", SForm.get_String(fp_Flag, logmle10),
                    con_Coef_Str + "% " + "MLE Quantile", SForm.get_String(fp_Flag, logmle6));
            }
            else
            {
                // ConfCoef values equal to 0.8, 0.9, 0.95 or 0.99 fail every strict comparison
                // above and land here. At these values the ConfCoef quantile matches a fixed row,
                // so only the four fixed quantiles print, the last one alone beside an empty
                // title.
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "MLE Coefficient of Variation", SForm.get_String(fp_Flag, logmle3),
                    "80% MLE Quantile", SForm.get_String(fp_Flag, logmle7));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "90% MLE Quantile", SForm.get_String(fp_Flag, logmle8),
                    "95% MLE Quantile", SForm.get_String(fp_Flag, logmle9));
                outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "99% MLE Quantile", SForm.get_String(fp_Flag, logmle10),
                    "");
            }

            // The MVUE mean and SEM shown here are the same values that feed the Chebyshev (MVUE)
            // UCLs.
            outF.PrintBlankLine(12);
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c',
                "Lognormal Minimum Variance Unbiased Estimates (MVUEs)");
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "MVUE Mean", SForm.get_String(fp_Flag, Lmvue), "MVUE SD",
                SForm.get_String(fp_Flag, logmvue2));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "MVUE Median", SForm.get_String(fp_Flag, logmvue1), "MVUE SEM",
                SForm.get_String(fp_Flag, Lsemvue));
        }
        else
        {
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                "Lognormal MLE and MVUE Statistics Not Available");
        }

        // The lognormal UCL table shows the H-UCL at ConfCoef and the Chebyshev (MVUE) UCLs at the
        // fixed levels and at ConfCoef, ordered like the MLE quantiles. Unlike the MLE block, the
        // first branch covers every value below 0.9, so 0.8 lands there.
        if (LogTrans)
        {
            outF.PrintBlankLine(12);
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'c', "Assuming Lognormal Distribution");
            if (ConfCoef < 0.9)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, con_Coef_Str + "% " + "H-UCL",
                    SForm.get_String(fp_Flag, LHUCLtest), Color.Black, con_Coef_Str + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH1));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss900 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH2), Color.Black, ccss950 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH3));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss975 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH4), Color.Black, ccss990 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH0));
            }
            else if (ConfCoef > 0.9 && ConfCoef < 0.95)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, con_Coef_Str + "% " + "H-UCL",
                    SForm.get_String(fp_Flag, LHUCLtest), Color.Black, ccss900 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH2));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, con_Coef_Str + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH1), Color.Black, ccss950 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH3));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss975 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH4), Color.Black, ccss990 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH0));
            }
            else if (ConfCoef > 0.95 && ConfCoef < 0.975)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, con_Coef_Str + "% " + "H-UCL",
                    SForm.get_String(fp_Flag, LHUCLtest), Color.Black, ccss900 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH2));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, con_Coef_Str + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH1), Color.Black, ccss950 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH3));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss975 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH4), Color.Black, ccss990 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH0));
            }
            else if (ConfCoef > 0.975 && ConfCoef < 0.99)
            {
                // Worked case: ConfCoef 0.98 prints H-UCL | 90, then 95 | 97.5, then 98 | 99.
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, con_Coef_Str + "% " + "H-UCL",
                    SForm.get_String(fp_Flag, LHUCLtest), Color.Black, ccss900 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH2));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss950 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH3), Color.Black, ccss975 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH4));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, con_Coef_Str + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH1), Color.Black, ccss990 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH0));
            }
            else if (ConfCoef > 0.99)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, con_Coef_Str + "% " + "H-UCL",
                    SForm.get_String(fp_Flag, LHUCLtest), Color.Black, ccss900 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH2));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss950 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH3), Color.Black, ccss975 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH4));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss990 + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH0), Color.Black, con_Coef_Str + "% " + "Chebyshev (MVUE) UCL",
                    SForm.get_String(fp_Flag, OH1));
            }
            else
            {
                // Values equal to 0.9, 0.95, 0.975 or 0.99 reach this branch, and OH1 is not
                // printed because it matches a fixed level. Only here can rows be blue, and only
                // when !Ok10 (exactly 0.95 with a pick). The H-UCL turns blue for the HUCL and
                // Student_T_OR_Modified_T_OR_HUCL picks, and the matching Chebyshev (MVUE) value
                // turns blue for the three Chebyshev (MVUE) picks.
                if (!Ok10 && (Low_Skw == UCL_Table.HUCL ||
                              Low_Skw == UCL_Table.Student_T_OR_Modified_T_OR_HUCL))
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Blue, con_Coef_Str + "% " + "H-UCL",
                        SForm.get_String(fp_Flag, LHUCLtest), Color.Black, ccss900 + "% " + "Chebyshev (MVUE) UCL",
                        SForm.get_String(fp_Flag, OH2));
                else
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, con_Coef_Str + "% " + "H-UCL",
                        SForm.get_String(fp_Flag, LHUCLtest), Color.Black, ccss900 + "% " + "Chebyshev (MVUE) UCL",
                        SForm.get_String(fp_Flag, OH2));
                if (!Ok10 && Low_Skw == UCL_Table.Cheb_MUVE_95)
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Blue, ccss950 + "% " + "Chebyshev (MVUE) UCL",
                        SForm.get_String(fp_Flag, OH3), Color.Black, ccss975 + "% " + "Chebyshev (MVUE) UCL",
                        SForm.get_String(fp_Flag, OH4));
                else if (!Ok10 && Low_Skw == UCL_Table.Cheb_MUVE_975)
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss950 + "% " + "Chebyshev (MVUE) UCL",
                        SForm.get_String(fp_Flag, OH3), Color.Blue, ccss975 + "% " + "Chebyshev (MVUE) UCL",
                        SForm.get_String(fp_Flag, OH4));
                else
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss950 + "% " + "Chebyshev (MVUE) UCL",
                        SForm.get_String(fp_Flag, OH3), Color.Black, ccss975 + "% " + "Chebyshev (MVUE) UCL",
                        SForm.get_String(fp_Flag, OH4));

                if (!Ok10 && Low_Skw == UCL_Table.Cheb_MUVE_99)
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Blue, ccss990 + "% " + "Chebyshev (MVUE) UCL",
                        SForm.get_String(fp_Flag, OH0), Color.Blue, "", "");
                else
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss990 + "% " + "Chebyshev (MVUE) UCL",
                        SForm.get_String(fp_Flag, OH0), Color.Blue, "", "");
            }
        }

        // The nonparametric table is written for every column that passed validation, whatever the
        // distribution and whether or not the data could be log-transformed. Bootstrap-t turns
        // blue for the Boot_T_OR_Halls and Bootstrap_T picks.
        outF.PrintBlankLine(12);
        outF.PrintTitleLine(12, "Nonparametric Distribution Free UCLs");
        outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, con_Coef_Str + "% " + "CLT UCL", SForm.get_String(fp_Flag, clt),
            Color.Black, con_Coef_Str + "% " + "BCA Bootstrap UCL", SForm.get_String(fp_Flag, ns5));
        if (!Ok10 && (Low_Skw == UCL_Table.Boot_T_OR_Halls ||
                      Low_Skw == UCL_Table.Bootstrap_T))
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, con_Coef_Str + "% " + "Standard Bootstrap UCL",
                SForm.get_String(fp_Flag, ns1), Color.Blue, con_Coef_Str + "% " + "Bootstrap-t UCL",
                SForm.get_String(fp_Flag, ns2));
        else
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, con_Coef_Str + "% " + "Standard Bootstrap UCL",
                SForm.get_String(fp_Flag, ns1), Color.Black, con_Coef_Str + "% " + "Bootstrap-t UCL",
                SForm.get_String(fp_Flag, ns2));
        // Hall's turns blue for the Halls_Bootstrap and Boot_T_OR_Halls picks, so in the two-way
        // case both bootstrap values are highlighted.
        if (!Ok10 && (Low_Skw == UCL_Table.Halls_Bootstrap ||
                      Low_Skw == UCL_Table.Boot_T_OR_Halls))
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Blue, con_Coef_Str + "% " + "Hall's Bootstrap UCL",
                SForm.get_String(fp_Flag, ns3), Color.Black, con_Coef_Str + "% " + "Percentile Bootstrap UCL",
                SForm.get_String(fp_Flag, ns4));
        else
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, con_Coef_Str + "% " + "Hall's Bootstrap UCL",
                SForm.get_String(fp_Flag, ns3), Color.Black, con_Coef_Str + "% " + "Percentile Bootstrap UCL",
                SForm.get_String(fp_Flag, ns4));
        // The Chebyshev (Mean, Sd) rows follow the same placement rule as the lognormal table:
        // chen1 is slotted into ascending order among the fixed levels. For example, ConfCoef 0.97
        // prints 90 | 95, then 97 | 97.5, then 99 alone.
        if (ConfCoef < 0.9)
        {
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, con_Coef_Str + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen1), Color.Black, ccss900 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen2));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss950 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen3), Color.Black, ccss975 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen4));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss990 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen5), Color.Black, "", "");
        }
        else if (ConfCoef > 0.9 && ConfCoef < 0.95)
        {
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss900 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen2), Color.Black, con_Coef_Str + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen1));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss950 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen3), Color.Black, ccss975 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen4));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss990 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen5), Color.Black, "", "");
        }
        else if (ConfCoef > 0.95 && ConfCoef < 0.975)
        {
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss900 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen2), Color.Black, ccss950 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen3));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, con_Coef_Str + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen1), Color.Black, ccss975 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen4));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss990 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen5), Color.Black, "", "");
        }
        else if (ConfCoef > 0.975 && ConfCoef < 0.99)
        {
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss900 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen2), Color.Black, ccss950 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen3));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss975 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen4), Color.Black, con_Coef_Str + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen1));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss990 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen5), Color.Black, "", "");
        }
        else if (ConfCoef > 0.99)
        {
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss900 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen2), Color.Black, ccss950 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen3));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss975 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen4), Color.Black, ccss990 + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen5));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, con_Coef_Str + "% " + "Chebyshev(Mean, Sd) UCL",
                SForm.get_String(fp_Flag, chen1), Color.Black, "", "");
        }
        else
        {
            // Exact fixed levels reach this branch. chen1 is not printed, and the 95, 97.5 or 99
            // value turns blue when the matching Cheb_Mean_SD pick was made at 0.95.
            if (!Ok10 && Low_Skw == UCL_Table.Cheb_Mean_SD_95)
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss900 + "% " + "Chebyshev(Mean, Sd) UCL",
                    SForm.get_String(fp_Flag, chen2), Color.Blue, ccss950 + "% " + "Chebyshev(Mean, Sd) UCL",
                    SForm.get_String(fp_Flag, chen3));
            else
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss900 + "% " + "Chebyshev(Mean, Sd) UCL",
                    SForm.get_String(fp_Flag, chen2), Color.Black, ccss950 + "% " + "Chebyshev(Mean, Sd) UCL",
                    SForm.get_String(fp_Flag, chen3));
            if (!Ok10 && Low_Skw == UCL_Table.Cheb_Mean_SD_975)
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Blue, ccss975 + "% " + "Chebyshev(Mean, Sd) UCL",
                    SForm.get_String(fp_Flag, chen4), Color.Black, ccss990 + "% " + "Chebyshev(Mean, Sd) UCL",
                    SForm.get_String(fp_Flag, chen5));
            else if (!Ok10 && Low_Skw == UCL_Table.Cheb_Mean_SD_99)
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss975 + "% " + "Chebyshev(Mean, Sd) UCL",
                    SForm.get_String(fp_Flag, chen4), Color.Blue, ccss990 + "% " + "Chebyshev(Mean, Sd) UCL",
                    SForm.get_String(fp_Flag, chen5));
            else
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Black, ccss975 + "% " + "Chebyshev(Mean, Sd) UCL",
                    SForm.get_String(fp_Flag, chen4), Color.Black, ccss990 + "% " + "Chebyshev(Mean, Sd) UCL",
                    SForm.get_String(fp_Flag, chen5));
        }

        outF.PrintBlankLine(12);
        outF.PrintTitleLine(12, "Suggested UCL to Use");
        // ucl_order[0] still holds the sentinel only when the lognormal branch of the chain ran
        // and no switch case replaced it: either ConfCoef is not 0.95 or the pick was NONE. In
        // that case the skew caution is added when the log-scale sd is a number of at least 1.5.
        if (ucl_order[0] == "   Recommendation Provided only for 95% Confidence Coefficient")
        {
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Blue, "Recommendation cannot be provided", "", Color.Blue, "", "");
            if ((LNormDist | LNormDistLillie) && !double.IsNaN(LsdData) && LsdData >= 1.5)
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                    "Recommendations are not available due to the sample size and skew of the input data.");
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                    "Consult with a statistician to evaluate the adequacy of your data to support your objectives or explore alternative estimation methods.");
                outF.PrintBlankLine(12);
            }
        }
        else
        {
            // With Ok10 true, ucl_order[0] holds a hint from the chain (normal, gamma or
            // nonparametric), printed in red at any ConfCoef. Otherwise the switch filled in a
            // recommendation, which is printed in blue.
            if (Ok10)
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', ucl_order[0]);
            }
            else
            {
                // When slot 1 is empty, only one pair is written on the line. Slot 2, used only by
                // the three-way pick, gets its own line.
                if (ucl_order[1] == "")
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Blue, ucl_order[0], ucl_values[0], Color.Blue, "", "");
                else outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Blue, ucl_order[0], ucl_values[0], Color.Blue, ucl_order[1], ucl_values[1]);
                if (ucl_order[2] != "")
                    outF.PrintSplitTwoBothColumns(two_Pair_Widths, Color.Blue, ucl_order[2], ucl_values[2], Color.Blue, "", "");
            }

            // The H-UCL caution applies only to the single HUCL pick with a log-scale sd above
            // 3.5. The three-way pick that includes the H-UCL does not trigger it.
            if (!Ok10 && Low_Skw == UCL_Table.HUCL && LsdData > 3.5)
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                    "The H-UCL should be used with caution if it is much larger than other UCLs.");
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                    "Use of the H-UCL is not supported by simulations in cases of extreme skew (sd of log-transformed data > 3.5)");
                outF.PrintBlankLine(12);
            }

            // Each warning flag adds at most one line, even when both candidates of a two-way pick
            // trip it.
            if (Null_Value)
            {
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                    "Warning: One or more Recommended UCL(s) not available!");
            }

            if (fullLineOutOfRange)
            {
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                    "Recommended UCL exceeds the maximum observation");
            }

            if (too_Many_UCLs)
            {
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                    "In Case Bootstrap t and/or Hall's Bootstrap yields an unreasonably large UCL value, use 97.5% or 99% Chebyshev (Mean, Sd) UCL");
            }
        }

        // The extra recommendation notes are written only at exactly 0.95, the only level that
        // gets a recommendation. They follow the suggested-UCL lines or the cannot-provide line.
        if (ConfCoef == 0.95) Approximate_Warning_Recommendation_Note(outF, false);
        if (ConfCoef == 0.95)
        {
            Full_Recommendation_Message(outF);
        }

        // The negative-skew note needs a computed skewness below zero; a NaN skewness skips it.
        if (skew1 < 0.0)
        {
            outF.PrintBlankLine(12);
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                "Note: For highly negatively-skewed data, confidence limits (e.g., Chen, Johnson, Lognormal, and Gamma) may not be");
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                "reliable.  Chen's and Johnson's methods provide adjustments for positvely skewed data sets.");
        }

        outF.PrintBlankLine(12);
    }
}
