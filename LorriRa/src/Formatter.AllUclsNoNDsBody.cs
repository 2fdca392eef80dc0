/*
 * Computes every statistic for one column of values and prints its UCL report: general statistics,
 * normal, gamma and lognormal goodness-of-fit results with the UCLs under each, nonparametric and
 * bootstrap UCLs, and a suggested UCL. UCLS_NoNDs_All_Body first fills its locals. Most of them
 * start at NaN, so a branch that cannot run leaves NaN for the printer. It then picks a UCL_Table
 * value from the fit flags in a fixed priority and writes rows through the IOutputFormatter in
 * report order. The suggestion and the blue highlighting of recommended rows apply only when
 * ConfCoef is exactly 0.95.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using FarPoint.Win.Spread;
using ProLib;

namespace LorriRa
{
    public partial class Formatter : object
    {
        #region Public Methods

        #region UCL_NoNDs_All

        /// <summary>
        /// Takes the raw column values and writes their report to outF; nothing is returned.
        /// fp_Flag goes to every SForm.get_String call that formats a number, and nboot goes only
        /// to the bootstrap UCL calls. columnName is both the first printed heading and an argument
        /// to validate.Failed_No_NDs. ConfCoef drives every UCL at the requested level, while the
        /// Chebyshev UCLs are also computed at the fixed levels 0.90, 0.95, 0.975 and 0.99. If
        /// validate.Failed_No_NDs reports failure, the method returns after the first four rows of
        /// general statistics.
        /// </summary>
        private void UCLS_NoNDs_All_Body(IOutputFormatter outF, bool fp_Flag, int nboot, string columnName, double ConfCoef, Double[] raw_dataArray)
        {
            #region Variable Declaration and Instantiation
            // wide_Width_Titles has two entries because it goes with PrintSplitTwoTitle_Title,
            // which takes two titles: the normal UCL heading and the skewness-adjusted UCL
            // heading.
            int[] wide_Width_Titles = { 6, 6 };
            int[] right_Number = { 4, 8 };

            // left_Number has three entries for a label, its formatted value and a title or
            // message. The GOF rows use it so that each test statistic or critical value sits
            // beside the test name or the pass/fail message.
            int[] left_Number = { 5, 1, 6 };
            // wide_Title_Number serves the single Approximate Chi Square row, whose first cell is
            // left empty and whose label and value fill the other two cells.
            int[] wide_Title_Number = { 6, 5, 1 };

            // two_Even_Columns lays out most rows of the report: two label/value pairs side by
            // side, with 5 and 1 repeated so both halves get the same split. Passing empty strings
            // for one pair leaves that half blank, as in the Missing Observations row and the
            // modified-t row.
            int[] two_Even_Columns = { 5, 1, 5, 1 };
            int[] full_Column = { 9, 1, 1, 1 };

            int[] four_Even_Column = { 8, 1, 1, 1, 1 };
            int[] four_Different_Column = { 8, 1, 1, 1, 1 };

            int[] six_Column_Width = { 6, 2, 1, 1, 1, 1 };
            int[] many_Even_Column = { 4, 1, 1, 4, 1, 1 };

            // n is the count of the array returned by PStat.get_Data_Fix_Data_Array and is the
            // sample size handed to every statistic, test and UCL below. N is the count of the raw
            // input and is used only to derive that array and nonND_Count.
            int n;
            int nd;
            int distinctCount;        // Number of Distinct Observations

            int N;
            int nonND_Count;

            // warningFlag is reassigned as n < 10 right before each use. unrealFlag holds the
            // validation result that can end the method early.
            bool warningFlag;
            bool unrealFlag;

            double minNonND;          // Minimum of Detected Data
            double maxNonND;          // Maximum of Detected Data

            double Mean;              // Mean of Detected Data
            double Median;            // Median of Detected Data

            double Variance;          // Variance of Detected Data
            double SD;                // Standard Deviation of Detected Data

            double CV;                // Coeff of Variation of Detected Data

            double SE_Mean;           // Standard Error of Mean of Detected Data
            double Skewness;          // Skewness Statistics of Detected Data

            double UCL_Student_t;     // UCL of Detected Data
            double UCL_Chen_95;
            double UCL_Modified_t;

            bool is_Shapiro_Wilk_Test_Available;
            bool is_Shapiro_Wilk_Normal;

            double Shapiro_Wilk_Test;
            double Shapiro_Wilk_Critical;
            double Shapiro_Wilk_P;

            double Lilliefors_Test;
            double Lilliefors_Critical;

            bool is_Lilliefors_Normal;

            bool is_Shapiro_Wilk_Lilliefors_Normal;
            bool is_Shapiro_Wilk_Lilliefors_Normal_or;

            // The three normal GOF messages start with the failing text and are overwritten only
            // when a test passes. Message1 reports the combined Shapiro-Wilk and Lilliefors
            // verdict, Message2 the Lilliefors result and Message3 the Shapiro-Wilk result.
            string GOF_Normal_Message1 = "Data Not Normal at 1% Significance Level";
            string GOF_Normal_Message2 = "Data Not Normal at 1% Significance Level";
            string GOF_Normal_Message3 = "Data Not Normal at 1% Significance Level";

            bool can_Calc_K_Hat;

            double k_Hat;             // k hat and k star for Gamma Dist
            double k_Star;

            double theta_Hat;         // Theta Hat 
            double theta_Star;        // Theta Star

            double MLE_Mean;          // MLE Mean and Sd  
            double MLE_SD;

            double NU_Hat;            // NU Hat
            double NU_Star;           // NU Star

            double appr_Chi_Square;   // Approximate Chi Square

            double Crit_Beta;         // Critical Beta
            double Adj_Chi_Square;    // Adjusted Chi Sq

            double UCL_Appr_Gamma_Pct;   // 95 pct UCLs
            double UCL_Gamma_Pct;

            bool is_Gamma_Distribution;
            bool is_Appr_Gamma_Distribution;

            double AD_Test;              // GOF Test Statistics
            double KS_Test;

            double AD_Pct;
            double KS_Pct;

            bool AD_Result;
            bool KS_Result;

            // Same default-then-overwrite pattern for gamma: Message1 follows
            // is_Gamma_Distribution or is_Appr_Gamma_Distribution, Message2 the Anderson-Darling
            // result and Message3 the Kolmogorov-Smirnov result.
            string GOF_Gamma_Message1 = "Data Not Gamma Distributed at 5% Significance Level";
            string GOF_Gamma_Message2 = "Data Not Gamma Distributed at 5% Significance Level";
            string GOF_Gamma_Message3 = "Data Not Gamma Distributed at 5% Significance Level";

            bool is_Log_Transformed;

            double Min_Log;              // Minimum and Maximum of Logged Data
            double Max_Log;

            double mean_Log;             // Mean  of Logged Data
            double var_Log;              // Var of Logged Data
            double SD_Log;               // SD    of Logged Data

            double mvue_Mean;            // MVUE Mean fo Logged Data
            double mvue_SE_Mean;         // MVUE SE Mean of Logged Data

            double H;

            double UCL_H;                // H-UCL for Detected Data
            double UCL_Chebyshev_Mean;   // Chebyshev UCLs using MVUE Mean and SE Mean of Logged Data       
            double UCL_Chebyshev_90_Pct;
            double UCL_Chebyshev_95_Pct;
            double UCL_Chebyshev_975_Pct;
            double UCL_Chebyshev_99_Pct;

            bool is_Log_Shapiro_Wilk_Lognormal;

            double Log_Shapiro_Wilk_Test;
            double Log_Shapiro_Wilk_Critical;
            double Log_Shapiro_Wilk_P;

            double Log_Lilliefors_Test;
            double Log_Lilliefors_Critical;

            bool is_Lilliefors_Lognormal;
            bool is_Shapiro_Wilk_Lilliefors_Log_Normal;
            bool is_Shapiro_Wilk_Lilliefors_Log_Normal_or;

            // The lognormal messages repeat the pattern at the 10% level: Message1 for the
            // combined verdict, Message2 for Lilliefors and Message3 for Shapiro-Wilk on the
            // logged values. They keep the failing text when the data cannot be log transformed,
            // because both lognormal flags then stay false.
            string lognorm_Test_Message1 = "Data Not Lognormal at 10% Significance Level";
            string lognorm_Test_Message2 = "Data Not Lognormal at 10% Significance Level";
            string lognorm_Test_Message3 = "Data Not Lognormal at 10% Significance Level";

            bool isRun;

            // True only when none of the normal, gamma or lognormal fit flags holds. It selects
            // dist_Message and the colour of that message in the nonparametric section.
            bool NoNDs_Cannot_Run;

            string dist_Message = "Data appear to follow a Discernible Distribution";

            // Chosen in the recommendation step. recom_Header, recom_Detect and every blue
            // highlight switch on this value, but only while isRun is false.
            UCL_Table recomm_table;

            string[] recom_Header;
            string[] recom_Detect;

            // exceedFlag and recomFlag are raised while the recommendation strings are filled, and
            // each adds a warning line under the suggested UCL. bootstrapFlag only adds a trailing
            // blank line there.
            bool exceedFlag;
            bool recomFlag;
            bool bootstrapFlag;
            #endregion

            #region Initiailzations

            // isRun is true for every coefficient other than exactly 0.95, so !isRun guards all
            // recommendation work and highlighting. The comparison is exact double equality: a
            // literal 0.95 matches, while a value such as 0.9500001 counts as a different
            // coefficient and gets no recommendation.
            isRun = (ConfCoef != 0.95);

            {
                string[] header = { "", "", "" };
                // recom_Detect holds up to three formatted UCL values, paired by index with
                // recom_Header. Each brace block builds its own array, so writing to one does not
                // change the other.
                recom_Detect = header;
            }

            {
                string[] header = { "   Recommendation Provided only for 95% Confidence Coefficient", "", "" };
                // Slot 0 starts as a sentinel text that the switch overwrites whenever a
                // recommendation is chosen. The Suggested UCL section compares against this exact
                // string. If it is still present at 0.95, no UCL was chosen. At any other
                // coefficient it is printed as the suggestion line with an empty value beside it.
                // Editing this text requires the same edit in that comparison.
                recom_Header = header;
            }

            #endregion

            #region ConfCoef

            // Label prefixes for the printed UCLs. The four fixed levels go through the same SForm
            // call as ConfCoef, so a ConfCoef row and a fixed-level row print identical prefixes
            // when the two values are equal.
            string ConfCoef_String     = SForm.get_Confidence_Coefficient_String(ConfCoef);

            string ConfCoef_String_90  = SForm.get_Confidence_Coefficient_String(0.90);
            string ConfCoef_String_95  = SForm.get_Confidence_Coefficient_String(0.95);
            string ConfCoef_String_975 = SForm.get_Confidence_Coefficient_String(0.975);
            string ConfCoef_String_99  = SForm.get_Confidence_Coefficient_String(0.99);

            #endregion

            #region N, nonND_Count, distinctCount

            // N counts raw_dataArray. nonND_Count is derived from that array and N and is printed
            // as Number of Missing Observations. sorted_NonND_Array is the array every later step
            // works on, and n is its count.
            N = PStat.calc_Number_Observations(raw_dataArray);

            nonND_Count = PStat.get_No_Observation_Count(N, raw_dataArray);

            Double[] sorted_NonND_Array = PStat.get_Data_Fix_Data_Array(N, raw_dataArray);

            n = PStat.calc_Number_Observations(sorted_NonND_Array);

            // Number of distinct values among the n working values, printed beside the total
            // count.
            distinctCount = Calc.Distinct_Count(n, sorted_NonND_Array);

            nd = PStat.calc_Number_Observations(sorted_NonND_Array);

            #endregion

            #region General Statistics

            // Plain statistics of the working array. Variance, not SD, is passed to the
            // Student's-t, CLT and Chebyshev (Mean, Sd) UCL calls, while SD goes to the
            // adjusted-CLT call and to the skewness.
            minNonND = GStat.calc_Minimum(n, sorted_NonND_Array);
            maxNonND = GStat.calc_Maximum(n, sorted_NonND_Array);

            Mean = GStat.calc_Mean(n, sorted_NonND_Array);
            Median = GStat.calc_Median(n, sorted_NonND_Array);

            Variance = GStat.calc_Variance(n, Mean, sorted_NonND_Array);
            SD = GStat.calc_Standard_Deviation(Variance);

            // CV also decides the closing random-sampling note: when it is above 1.0, four red
            // lines print at the end of the report.
            CV = GStat.calc_Coefficient_of_Variation(Mean, SD);

            SE_Mean = GStat.calc_Standard_Error_of_the_Mean(n, SD);

            // Skewness stays NaN when Test.get_Skewness_NA_Flag reports that it cannot be computed
            // for this n and SD. The NaN is then printed, and the negative-skew note at the end
            // stays silent because NaN < 0.0 is false.
            Skewness = Double.NaN;

            if (!Test.get_Skewness_NA_Flag(n, SD))
            {
                Skewness = GStat.calc_Skewness(n, Mean, SD, sorted_NonND_Array);
            }

            // The normal-section UCLs, all at ConfCoef. The Student's-t and modified-t values can
            // also become recommended UCLs.
            UCL_Student_t = UCL.calc_Student_T_UCL(n, ConfCoef, Mean, Variance);
            UCL_Chen_95 = UCL.calc_Adjusted_CLT_UCL(n, ConfCoef, Mean, SD, sorted_NonND_Array);
            UCL_Modified_t = UCL.calc_Modified_T_UCL(n, ConfCoef, Mean, Variance, sorted_NonND_Array);

            #endregion

            #region GOF

            is_Shapiro_Wilk_Test_Available = Test.is_Approximate_Norm_Distribution(n, 0.99, sorted_NonND_Array);

            // Only one of Shapiro_Wilk_Critical and Shapiro_Wilk_P gets a value below, depending
            // on n, and the other stays NaN. The printing code relies on this to choose between a
            // critical-value row and a P-value row.
            Shapiro_Wilk_Test = Double.NaN;
            Shapiro_Wilk_Critical = Double.NaN;
            Shapiro_Wilk_P = Double.NaN;

            // For n up to 50, the statistic is compared with the critical value for 0.99, which
            // the printed labels call the 1% level.
            if (n <= 50)
            {
                Shapiro_Wilk_Test = GOF.calc_Shapiro_Wilk_Test(n, sorted_NonND_Array);
                Shapiro_Wilk_Critical = GOF.calc_Shapiro_Wilk_Critical(n, 0.99);

                is_Shapiro_Wilk_Normal = Test.is_Normal_Distribution_Shapiro_Wilk(Shapiro_Wilk_Test, Shapiro_Wilk_Critical);
            }
            else
            {
                // Above 50 observations, Derive_Shapiro_Wilk supplies the statistic and a P value
                // through out parameters. The test passes when P is at least 0.01: P = 0.03 passes
                // and P = 0.004 fails. A NaN P value also fails, since any comparison with NaN is
                // false.
                bool result_1 = GOF.Derive_Shapiro_Wilk(n,
                                                sorted_NonND_Array,
                                                out Shapiro_Wilk_Test,
                                                out Shapiro_Wilk_P);

                is_Shapiro_Wilk_Normal = (Shapiro_Wilk_P >= 0.01);
            }

            #region Lilliefors Test

            // Lilliefors runs for every n, at the same 0.99 level as Shapiro-Wilk.
            Lilliefors_Test = GOF.calc_Lilliefors_Test(n, sorted_NonND_Array);
            Lilliefors_Critical = GOF.calc_Lilliefors_Critical(n, 0.99);

            is_Lilliefors_Normal = Test.is_Normal_Distribution_Lilliefors(Lilliefors_Test, Lilliefors_Critical);

            #endregion

            // The AND flag means both normal tests pass; the OR flag means at least one does.
            // Message1 then reads Normal for both, Approximate Normal for one, and keeps the
            // failing text for neither. The same two flags later choose blue or red for that
            // message.
            is_Shapiro_Wilk_Lilliefors_Normal = (is_Shapiro_Wilk_Normal & is_Lilliefors_Normal);
            is_Shapiro_Wilk_Lilliefors_Normal_or = (is_Shapiro_Wilk_Normal || is_Lilliefors_Normal);

            if (is_Shapiro_Wilk_Lilliefors_Normal) GOF_Normal_Message1 = "Data appear Normal at 1% Significance Level";
            else if (is_Shapiro_Wilk_Lilliefors_Normal_or) GOF_Normal_Message1 = "Data appear Approximate Normal at 1% Significance Level";

            if (is_Shapiro_Wilk_Normal) GOF_Normal_Message3 = "Data appear Normal at 1% Significance Level";
            if (is_Lilliefors_Normal) GOF_Normal_Message2 = "Data appear Normal at 1% Significance Level";
            #endregion

            #region Gamma GOF

            // When can_Calc_K_Hat is false, every gamma statistic and gamma UCL below stays at its
            // NaN default. The Anderson-Darling and Kolmogorov-Smirnov tests are skipped, and the
            // printer shows Gamma Statistics Not Available instead of any gamma rows.
            can_Calc_K_Hat = Test.can_Calc_K_Hat(n, sorted_NonND_Array);

            k_Hat = Double.NaN;
            k_Star = Double.NaN;

            theta_Hat = Double.NaN;
            theta_Star = Double.NaN;

            MLE_Mean = Double.NaN;
            MLE_SD = Double.NaN;

            NU_Hat = Double.NaN;
            NU_Star = Double.NaN;

            appr_Chi_Square = Double.NaN;

            Crit_Beta = Double.NaN;
            Adj_Chi_Square = Double.NaN;

            UCL_Appr_Gamma_Pct = Double.NaN;
            UCL_Gamma_Pct = Double.NaN;

            if (can_Calc_K_Hat)
            {
                k_Hat = GAM.calc_K_Hat(n, sorted_NonND_Array);
                k_Star = GAM.calc_K_Star(n, k_Hat);

                theta_Hat = GAM.calc_Theta_Hat(Mean, k_Hat);
                theta_Star = GAM.calc_Theta_Star(Mean, k_Star);

                // The bias-corrected gamma mean and SD follow from shape k star and scale theta
                // star: mean = k*·θ* and SD = sqrt(mean·θ*) = θ*·sqrt(k*). For k* = 2 and θ* = 3,
                // the mean is 6 and the SD is sqrt(18) ≈ 4.243.
                MLE_Mean = k_Star * theta_Star;
                MLE_SD = Math.Sqrt(MLE_Mean * theta_Star);
                NU_Hat = GAM.calc_NU_Hat(n, k_Hat);
                NU_Star = GAM.calc_NU_Star(n, k_Star);

                // The approximate chi-square value and the approximate gamma UCL are computed
                // whenever k hat is. Critical beta and the adjusted chi-square also need
                // Test.can_Calc_Crit_Beta and print as NaN when it fails.
                appr_Chi_Square = GAM.calc_Approximate_Chi_Square_Value(n, ConfCoef, sorted_NonND_Array);

                if (Test.can_Calc_Crit_Beta(n, ConfCoef))
                {
                    Crit_Beta = Calc.Crit_Beta(n, ConfCoef);
                    Adj_Chi_Square = GAM.calc_Adjusted_Chi_Square_Value(n, ConfCoef, sorted_NonND_Array);
                }

                UCL_Appr_Gamma_Pct = UCL.calc_Approximate_Gamma_UCL(n, ConfCoef, sorted_NonND_Array);

                // The adjusted gamma UCL is forced to NaN when Test.get_Adjusted_Gamma_UCL_NA_Flag
                // is set for this n and ConfCoef. If that UCL was recommended, the NaN raises
                // recomFlag and the not-available warning.
                if (Test.get_Adjusted_Gamma_UCL_NA_Flag(n, ConfCoef)) UCL_Gamma_Pct = Double.NaN;
                else UCL_Gamma_Pct = UCL.calc_Adjusted_Gamma_UCL(n, ConfCoef, sorted_NonND_Array);
            }

            // These two flags are computed even when k hat cannot be. They alone, not AD_Result or
            // KS_Result, feed the recommendation choice, gamma Message1, isApprox and
            // NoNDs_Cannot_Run.
            is_Gamma_Distribution = Test.is_Gamma_Distribution(n, sorted_NonND_Array);
            is_Appr_Gamma_Distribution = Test.is_Approximate_Gamma_Distribution(n, sorted_NonND_Array);

            AD_Test = Double.NaN;
            KS_Test = Double.NaN;

            AD_Pct = Double.NaN;
            KS_Pct = Double.NaN;

            // The Anderson-Darling and Kolmogorov-Smirnov critical values are taken at 0.95 using
            // k hat, so they are only computed when k hat exists. Otherwise all four values stay
            // NaN.
            if (can_Calc_K_Hat)
            {
                 AD_Pct = GOF.calc_Anderson_Darling_Critical_Value(n, 0.95, k_Hat);
                 AD_Test = GOF.calc_Anderson_Darling_A_Square_Value(n, sorted_NonND_Array);

                 KS_Pct = GOF.calc_Kolmogorov_Smirnov_Critical_Value(n, 0.95, k_Hat);
                 KS_Test = GOF.calc_Kolmogorov_Smirnov_D_Value(n, sorted_NonND_Array);
            }

            // AD_Result and KS_Result only choose the per-test messages Message2 and Message3.
            AD_Result = Test.is_AD_Gamma_Distribution(AD_Test, AD_Pct);
            KS_Result = Test.is_KS_Gamma_Distribution(KS_Test, KS_Pct);

            // Message1 gets the plain wording when is_Gamma_Distribution holds, and the Appr.
            // wording when only is_Appr_Gamma_Distribution holds.
            if (is_Gamma_Distribution) GOF_Gamma_Message1 = "Detected data appear Gamma Distributed at 5% Significance Level";
            else if (is_Appr_Gamma_Distribution) GOF_Gamma_Message1 = "Detected data follow Appr. Gamma Distribution at 5% Significance Level";

            if (AD_Result) GOF_Gamma_Message2 = "Detected data appear Gamma Distributed at 5% Significance Level";
            if (KS_Result) GOF_Gamma_Message3 = "Detected data appear Gamma Distributed at 5% Significance Level";

            #endregion

            #region Lognormal Statistics

            // All logged statistics stay NaN unless Test.is_Log_Transformable accepts the working
            // array. In that case the lognormal GOF block, the lognormal statistics and the
            // lognormal UCL rows are all skipped, and only Lognormal Statistics Not Available
            // prints.
            is_Log_Transformed = false;

            Min_Log = Double.NaN;
            Max_Log = Double.NaN;
           
            mean_Log = Double.NaN;
            var_Log = Double.NaN;
            SD_Log = Double.NaN;

            mvue_Mean = Double.NaN;
            mvue_SE_Mean = Double.NaN;

            H = Double.NaN;

            UCL_H = Double.NaN;
            UCL_Chebyshev_Mean = Double.NaN;
            UCL_Chebyshev_90_Pct = Double.NaN;
            UCL_Chebyshev_95_Pct = Double.NaN;
            UCL_Chebyshev_975_Pct = Double.NaN;
            UCL_Chebyshev_99_Pct = Double.NaN;

            // Log_NonND stays null when the data cannot be logged. Every later read of it sits
            // behind is_Log_Transformed, so the null is never passed on.
            Double[] Log_NonND = null;

            is_Log_Transformed = Test.is_Log_Transformable(n, sorted_NonND_Array);

            if (is_Log_Transformed)
            {
                Log_NonND = Transform.get_Log_Transformed_Array(n, sorted_NonND_Array);

                Min_Log = GStat.calc_Minimum(n, Log_NonND);
                Max_Log = GStat.calc_Maximum(n, Log_NonND);

                mean_Log = GStat.calc_Mean(n, Log_NonND);
                var_Log = GStat.calc_Variance(n, Log_NonND);
                SD_Log = GStat.calc_Standard_Deviation(var_Log);

                // The MVUE mean and its standard error come from the mean and variance of the
                // logs, not from the raw data. They feed every Chebyshev (MVUE) UCL below.
                mvue_Mean = MVUE.calc_MVUE_Mean(n, mean_Log, var_Log);
                mvue_SE_Mean = MVUE.calc_MVUE_SE_of_Mean(n, mean_Log, var_Log);

                // The H-UCL uses the log mean and log SD. When Test.can_Calc_H_UCL_For_Data
                // rejects this n, ConfCoef and SD_Log, it stays NaN, and that raises recomFlag if
                // an H-UCL was recommended.
                if (Test.can_Calc_H_UCL_For_Data(n, ConfCoef, SD_Log))
                {
                    UCL_H = UCL.calc_H_UCL(n, ConfCoef, mean_Log, SD_Log);
                }
                else
                {
                    UCL_H = Double.NaN;
                }

                // Chebyshev (MVUE) UCLs are computed at ConfCoef and at four fixed levels. The
                // lognormal section lists all four fixed levels and, unless ConfCoef is exactly
                // one of 0.90, 0.95, 0.975 or 0.99, adds a row at ConfCoef.
                UCL_Chebyshev_Mean = UCL.calc_MVUE_Chebyshev_UCL(ConfCoef, mvue_Mean, mvue_SE_Mean);

                UCL_Chebyshev_90_Pct = UCL.calc_MVUE_Chebyshev_UCL(0.90, mvue_Mean, mvue_SE_Mean);
                UCL_Chebyshev_95_Pct = UCL.calc_MVUE_Chebyshev_UCL(0.95, mvue_Mean, mvue_SE_Mean);
                UCL_Chebyshev_975_Pct = UCL.calc_MVUE_Chebyshev_UCL(0.975, mvue_Mean, mvue_SE_Mean);
                UCL_Chebyshev_99_Pct = UCL.calc_MVUE_Chebyshev_UCL(0.99, mvue_Mean, mvue_SE_Mean);
            }
            #endregion

            #region Lognormal GOF

            // Both lognormal flags start false. Without a log transform they stay false, so the
            // lognormal messages keep their failing text and the lognormal branches of the
            // recommendation chain cannot be taken.
            is_Log_Shapiro_Wilk_Lognormal = false;
            is_Lilliefors_Lognormal = false;

            Log_Shapiro_Wilk_Test = Double.NaN;
            Log_Shapiro_Wilk_Critical = Double.NaN;
            Log_Shapiro_Wilk_P = Double.NaN;

            Log_Lilliefors_Test = Double.NaN;
            Log_Lilliefors_Critical = Double.NaN;

            if (is_Log_Transformed)
            {
                // Same split as the normal test but at the 10% level: for n up to 50, the
                // statistic is compared with the critical value for 0.90, and Log_Shapiro_Wilk_P
                // stays NaN.
                if (n <= 50)
                {
                    Log_Shapiro_Wilk_Test = GOF.calc_Shapiro_Wilk_Test(n, Log_NonND);
                    Log_Shapiro_Wilk_Critical = GOF.calc_Shapiro_Wilk_Critical(n, 0.90);

                    is_Log_Shapiro_Wilk_Lognormal = Test.is_Lognormal_Distribution_Shapiro_Wilk(Log_Shapiro_Wilk_Test, Log_Shapiro_Wilk_Critical);
                }
                else
                {
                    bool result_1 = GOF.Derive_Shapiro_Wilk(n,
                                                            Log_NonND,
                                                            out Log_Shapiro_Wilk_Test,
                                                            out Log_Shapiro_Wilk_P);

                    // For more than 50 values, the logged data pass when P is at least 0.1: 0.12
                    // passes and 0.08 fails. Log_Shapiro_Wilk_Critical stays NaN on this path.
                    is_Log_Shapiro_Wilk_Lognormal = (Log_Shapiro_Wilk_P >= 0.1);
                }

                #region Lilliefors Test

                // Lilliefors on the logged values, also at 0.90 and for every n.
                Log_Lilliefors_Test = GOF.calc_Lilliefors_Test(n, Log_NonND);
                Log_Lilliefors_Critical = GOF.calc_Lilliefors_Critical(n, 0.90);

                is_Lilliefors_Lognormal = Test.is_Lognormal_Distribution_Lilliefors(Log_Lilliefors_Test, Log_Lilliefors_Critical);

                #endregion
            }

            // Combined lognormal flags, built the same way as the normal ones. The AND flag
            // outranks the OR flag when Message1 is chosen.
            is_Shapiro_Wilk_Lilliefors_Log_Normal = (is_Log_Shapiro_Wilk_Lognormal & is_Lilliefors_Lognormal);
            is_Shapiro_Wilk_Lilliefors_Log_Normal_or = (is_Log_Shapiro_Wilk_Lognormal || is_Lilliefors_Lognormal);

            if (is_Shapiro_Wilk_Lilliefors_Log_Normal) lognorm_Test_Message1 = "Data appear Lognormal at 10% Significance Level";
            else if (is_Shapiro_Wilk_Lilliefors_Log_Normal_or) lognorm_Test_Message1 = "Data appear Approximate Lognormal at 10% Significance Level";

            if (is_Log_Shapiro_Wilk_Lognormal) lognorm_Test_Message3 = "Data appear Lognormal at 10% Significance Level";
            if (is_Lilliefors_Lognormal) lognorm_Test_Message2 = "Data appear Lognormal at 10% Significance Level";

            #endregion

            #region UCL Statistics

            double UCL_Adjusted_CLT = UCL.calc_Adjusted_CLT_UCL(n, ConfCoef, Mean, SD, sorted_NonND_Array);
            double UCL_Adjusted_Modif_t = UCL.calc_Modified_T_UCL(n, ConfCoef, Mean, Variance, sorted_NonND_Array);
            // The CLT UCL takes the variance, like the Student's-t UCL, and is printed beside the
            // BCA bootstrap UCL in the nonparametric section.
            double UCL_CLT = UCL.calc_Central_Limit_Theorem_UCL(n, ConfCoef, Mean, Variance);

            double UCL_Jackknife = UCL.calc_Jackknife_UCL(n, ConfCoef, sorted_NonND_Array);
            // Every bootstrap UCL call receives nboot, so the resample count set by the caller
            // applies to the standard, bootstrap-t, Hall's, percentile and BCA UCLs alike.
            double UCL_Standard_Bootstrap = UCL.calc_Standard_Bootstrap_UCL(n, nboot, ConfCoef, sorted_NonND_Array);

            double UCL_Bootstrap_t = UCL.calc_Bootstrap_T_UCL(n, nboot, ConfCoef, sorted_NonND_Array);
            double UCL_Halls_Bootstrap = UCL.calc_Halls_Bootstrap_UCL(n, nboot, ConfCoef, sorted_NonND_Array);
            double UCL_Percentile_Bootstrap = UCL.calc_Percentile_Bootstrap_UCL(n, nboot, ConfCoef, sorted_NonND_Array);

            double UCL_BCA_Bootstrap = UCL.calc_BCA_Bootstrap_UCL(n, nboot, ConfCoef, sorted_NonND_Array);
            // Chebyshev (Mean, Sd) UCLs at ConfCoef and at the four fixed levels, mirroring the
            // MVUE set. Only the fixed 95, 97.5 and 99 values can be recommended, and they are
            // read from the fixed-level variables, not from UCL_Chebyshev_Mean_SD.
            double UCL_Chebyshev_Mean_SD = UCL.calc_Chebyshev_UCL(n, ConfCoef, Mean, Variance);

            double UCL_Chebyshev_Mean_SD_90_Pct = UCL.calc_Chebyshev_UCL(n, 0.90, Mean, Variance);
            double UCL_Chebyshev_Mean_SD_95_Pct = UCL.calc_Chebyshev_UCL(n, 0.95, Mean, Variance);
            double UCL_Chebyshev_Mean_SD_975_Pct = UCL.calc_Chebyshev_UCL(n, 0.975, Mean, Variance);
            double UCL_Chebyshev_Mean_SD_99_Pct = UCL.calc_Chebyshev_UCL(n, 0.99, Mean, Variance);

            #endregion

            #region Logical conditions

            // True only when all six flags are false. Each OR flag already covers its AND flag, so
            // the data count as fitting when either normal test, either gamma flag or either
            // logged test passes. For example, data that fail both normal tests and both gamma
            // flags but pass the logged Lilliefors test keep the default dist_Message.
            NoNDs_Cannot_Run = !(is_Log_Shapiro_Wilk_Lognormal | is_Lilliefors_Lognormal | is_Appr_Gamma_Distribution | is_Gamma_Distribution |
                                 is_Shapiro_Wilk_Lilliefors_Normal_or | is_Shapiro_Wilk_Lilliefors_Normal);

            if (NoNDs_Cannot_Run) dist_Message = "Data do not follow a Discernible Distribution";
            #endregion

            #region Decide on Recommendation

            // The recommendation comes from the first distribution that fits, in the order normal,
            // gamma, lognormal, with nonparametric last. Both-pass and one-pass call the same
            // method, so the AND/OR split matters only for messages and isApprox. Data that pass
            // Lilliefors for normality and also fit gamma get a normal-based table. The value is
            // computed at every coefficient but read only while isRun is false.
            if (is_Lilliefors_Normal & is_Shapiro_Wilk_Normal)
            {
                recomm_table = calc_Recommendation_Code_Normal_Distribution(n, sorted_NonND_Array);
            }
            else if (is_Lilliefors_Normal | is_Shapiro_Wilk_Normal)
            {
                recomm_table = calc_Recommendation_Code_Normal_Distribution(n, sorted_NonND_Array);
            }
            else if (is_Gamma_Distribution)
            {
                recomm_table = calc_Recommendation_Code_Gamma_Distribution(n, sorted_NonND_Array);
            }
            else if (is_Appr_Gamma_Distribution)
            {
                recomm_table = calc_Recommendation_Code_Gamma_Distribution(n, sorted_NonND_Array);
            }
            else if (is_Shapiro_Wilk_Lilliefors_Log_Normal)
            {
                recomm_table = calc_Recommendation_Code_Lognormal_Distribution(n, sorted_NonND_Array);
            }
            else if (is_Shapiro_Wilk_Lilliefors_Log_Normal_or)
            {
                recomm_table = calc_Recommendation_Code_Lognormal_Distribution(n, sorted_NonND_Array);
            }
            else
            {
                recomm_table = calc_Recommendation_Code_NonParametric_Distribution(n, sorted_NonND_Array);
            }

            // The three flags are cleared here and set only inside the !isRun switch, so at any
            // coefficient other than 0.95 none of the warning lines they control can print.
            exceedFlag = false;
            recomFlag = false;
            bootstrapFlag = false;
            #endregion

            #region Initailze Strings for Recommendation

            // Fills recom_Header and recom_Detect for the chosen UCL_Table value. Each case
            // formats the recommended UCL and sets recomFlag when it is NaN; otherwise it sets
            // exceedFlag when the UCL is above maxNonND. For example, a UCL of 14.2 with a largest
            // value of 12.0 raises exceedFlag. NONE leaves the sentinel header in place, which
            // later prints Recommendation cannot be provided.
            if (!isRun)
            {
                switch (recomm_table)
                {
                    case UCL_Table.NONE:
                        break;
                    case UCL_Table.Adjusted_Gamma:
                        // recom_Detect[0] is written before the NaN test, so a NaN UCL still
                        // appears as whatever SForm.get_String makes of NaN, with the warning line
                        // below it.
                        recom_Detect[0] = SForm.get_String(fp_Flag, UCL_Gamma_Pct);

                        if (Double.IsNaN(UCL_Gamma_Pct)) recomFlag = true;
                        else if (UCL_Gamma_Pct > maxNonND) exceedFlag = true;

                        recom_Header[0] = "95% Adjusted Gamma UCL";
                        break;
                    case UCL_Table.Approximate_Gamma:
                        recom_Detect[0] = SForm.get_String(fp_Flag, UCL_Appr_Gamma_Pct);

                        if (Double.IsNaN(UCL_Appr_Gamma_Pct)) recomFlag = true;
                        else if (UCL_Appr_Gamma_Pct > maxNonND) exceedFlag = true;

                        recom_Header[0] = "95% Approximate Gamma UCL";
                        break;
                    // Two alternatives fill slots 0 and 1, and the header of slot 1 begins with
                    // or. A NaN in either one raises recomFlag. bootstrapFlag adds a blank line
                    // after the suggested UCL block.
                    case UCL_Table.Boot_T_OR_Halls:
                        recom_Detect[0] = SForm.get_String(fp_Flag, UCL_Bootstrap_t);

                        if (Double.IsNaN(UCL_Bootstrap_t)) recomFlag = true;
                        else if (UCL_Bootstrap_t > maxNonND) exceedFlag = true;

                        recom_Header[0] = "95% Bootstrap t UCL";

                        recom_Detect[1] = SForm.get_String(fp_Flag, UCL_Halls_Bootstrap);

                        if (Double.IsNaN(UCL_Halls_Bootstrap)) recomFlag = true;
                        else if (UCL_Halls_Bootstrap > maxNonND) exceedFlag = true;

                        recom_Header[1] = "or 95% Halls Bootstrap UCL";
                        bootstrapFlag = true;
                        break;
                    case UCL_Table.BCA:
                        recom_Detect[0] = SForm.get_String(fp_Flag, UCL_BCA_Bootstrap);

                        if (UCL_BCA_Bootstrap > maxNonND) exceedFlag = true;

                        recom_Header[0] = "95% BCA Bootstrap UCL";
                        break;
                    case UCL_Table.Bootstrap_T:
                        recom_Header[0] = "95% Bootstrap t UCL";
                        recom_Detect[0] = SForm.get_String(fp_Flag, UCL_Bootstrap_t);

                        if (Double.IsNaN(UCL_Bootstrap_t)) recomFlag = true;
                        else if (UCL_Bootstrap_t > maxNonND) exceedFlag = true;
                        bootstrapFlag = true;
                        break;
                    case UCL_Table.Cheb_Mean_SD_95:
                        recom_Detect[0] = SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_95_Pct);

                        if (Double.IsNaN(UCL_Chebyshev_Mean_SD_95_Pct)) recomFlag = true;
                        else if (UCL_Chebyshev_Mean_SD_95_Pct > maxNonND) exceedFlag = true;

                        recom_Header[0] = "95% Chebyshev (Mean, Sd) UCL";
                        break;
                    case UCL_Table.Cheb_Mean_SD_975:
                        recom_Detect[0] = SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_975_Pct);

                        if (Double.IsNaN(UCL_Chebyshev_Mean_SD_975_Pct)) recomFlag = true;
                        else if (UCL_Chebyshev_Mean_SD_975_Pct > maxNonND) exceedFlag = true;

                        recom_Header[0] = "97.5% Chebyshev (Mean, Sd) UCL";
                        break;
                    case UCL_Table.Cheb_Mean_SD_99:
                        recom_Detect[0] = SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_99_Pct);

                        if (Double.IsNaN(UCL_Chebyshev_Mean_SD_99_Pct)) recomFlag = true;
                        else if (UCL_Chebyshev_Mean_SD_99_Pct > maxNonND) exceedFlag = true;

                        recom_Header[0] = "99% Chebyshev (Mean, Sd) UCL";
                        break;
                    case UCL_Table.Cheb_MUVE_95:
                        recom_Detect[0] = SForm.get_String(fp_Flag, UCL_Chebyshev_95_Pct);

                        if (Double.IsNaN(UCL_Chebyshev_95_Pct)) recomFlag = true;
                        else if (UCL_Chebyshev_95_Pct > maxNonND) exceedFlag = true;

                        recom_Header[0] = "95% Chebyshev (MVUE) UCL";
                        break;
                    case UCL_Table.Cheb_MUVE_975:
                        recom_Detect[0] = SForm.get_String(fp_Flag, UCL_Chebyshev_975_Pct);

                        if (Double.IsNaN(UCL_Chebyshev_975_Pct)) recomFlag = true;
                        else if (UCL_Chebyshev_975_Pct > maxNonND) exceedFlag = true;

                        recom_Header[0] = "97.5% Chebyshev (MVUE) UCL";
                        break;
                    case UCL_Table.Cheb_MUVE_99:
                        recom_Detect[0] = SForm.get_String(fp_Flag, UCL_Chebyshev_99_Pct);

                        if (Double.IsNaN(UCL_Chebyshev_99_Pct)) recomFlag = true;
                        else if (UCL_Chebyshev_99_Pct > maxNonND) exceedFlag = true;

                        recom_Header[0] = "99% Chebyshev (MVUE) UCL";
                        break;
                    // Hall's bootstrap on its own also sets bootstrapFlag, like the other
                    // bootstrap recommendations.
                    case UCL_Table.Halls_Bootstrap:
                        recom_Detect[0] = SForm.get_String(fp_Flag, UCL_Halls_Bootstrap);
                        bootstrapFlag = true;

                        if (Double.IsNaN(UCL_Halls_Bootstrap)) recomFlag = true;
                        else if (UCL_Halls_Bootstrap > maxNonND) exceedFlag = true;

                        recom_Header[0] = "95% Hall's Bootstrap UCL";
                        break;
                    // If HUCL is chosen while the data could not be logged, or the H-UCL check
                    // failed, UCL_H is NaN here and recomFlag is raised.
                    case UCL_Table.HUCL:
                        recom_Detect[0] = SForm.get_String(fp_Flag, UCL_H);

                        if (Double.IsNaN(UCL_H)) recomFlag = true;
                        else if (UCL_H > maxNonND) exceedFlag = true;

                        recom_Header[0] = "95% H-UCL";
                        break;
                    case UCL_Table.Student_T:
                        recom_Detect[0] = SForm.get_String(fp_Flag, UCL_Student_t);

                        if (Double.IsNaN(UCL_Student_t)) recomFlag = true;
                        else if (UCL_Student_t > maxNonND) exceedFlag = true;

                        recom_Header[0] = "95% Student's-t UCL";
                        break;
                    // Two slots are filled. Because the flags are shared, one NaN among the
                    // alternatives is enough for the not-available warning, and one value above
                    // maxNonND is enough for the exceed warning.
                    case UCL_Table.Student_T_OR_Modified_T:
                        recom_Detect[0] = SForm.get_String(fp_Flag, UCL_Student_t);

                        if (Double.IsNaN(UCL_Student_t)) recomFlag = true;
                        else if (UCL_Student_t > maxNonND) exceedFlag = true;

                        recom_Header[0] = "95% Student's-t UCL";
                        recom_Detect[1] = SForm.get_String(fp_Flag, UCL_Modified_t);

                        if (Double.IsNaN(UCL_Modified_t)) recomFlag = true;
                        else if (UCL_Modified_t > maxNonND) exceedFlag = true;

                        recom_Header[1] = "or 95% Modified-t UCL";
                        break;
                    case UCL_Table.Student_T_OR_BCA:
                        recom_Detect[0] = SForm.get_String(fp_Flag, UCL_Student_t);

                        if (Double.IsNaN(UCL_Student_t)) recomFlag = true;
                        else if (UCL_Student_t > maxNonND) exceedFlag = true;

                        recom_Header[0] = "95% Student's-t UCL";
                        recom_Detect[1] = SForm.get_String(fp_Flag, UCL_BCA_Bootstrap);

                        if (Double.IsNaN(UCL_BCA_Bootstrap)) recomFlag = true;
                        else if (UCL_BCA_Bootstrap > maxNonND) exceedFlag = true;

                        recom_Header[1] = "or 95% BCA Bootstrap UCL";
                        break;
                    // This case uses all three slots. Slot 2 is printed on its own row, because
                    // the Suggested UCL section emits a third row only when recom_Header[2] is not
                    // empty.
                    case UCL_Table.Student_T_OR_Modified_T_OR_HUCL:
                        recom_Detect[0] = SForm.get_String(fp_Flag, UCL_Student_t);

                        if (Double.IsNaN(UCL_Student_t)) recomFlag = true;
                        else if (UCL_Student_t > maxNonND) exceedFlag = true;

                        recom_Header[0] = "95% Student's-t UCL";

                        recom_Detect[1] = SForm.get_String(fp_Flag, UCL_Modified_t);

                        if (Double.IsNaN(UCL_Modified_t)) recomFlag = true;
                        else if (UCL_Modified_t > maxNonND) exceedFlag = true;

                        recom_Header[1] = "or 95% Modified-t UCL";

                        recom_Detect[2] = SForm.get_String(fp_Flag, UCL_H);

                        if (Double.IsNaN(UCL_H)) recomFlag = true;
                        else if (UCL_H > maxNonND) exceedFlag = true;

                        recom_Header[2] = "or 95% H-UCL";
                        break;
                }
            }
            #endregion

            #region Normal Stat

                // Begin Detected Data Normal Test

            int Fix_Left_Width = 12;
            int Fix_Left_Width_1 = 12;

            // The report starts with the column name between blank lines, followed by the General
            // Statistics block.
            outF.PrintBlankLine(Fix_Left_Width);
            outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Black, 'l', columnName);
            outF.PrintBlankLine(Fix_Left_Width);

                // "General Statistics",
            outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Black, 'c', "General Statistics");
            // Counts are cast to double so they go through the same SForm.get_String formatting,
            // with fp_Flag, as every other value.
            outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                          "Total Number of Observations",
                                          SForm.get_String(fp_Flag, (double)n),
                                          "Number of Distinct Observations",
                                          SForm.get_String(fp_Flag, (double)distinctCount));

            // An empty left pair leaves the left half blank, so the missing-observation count sits
            // under the distinct count.
            outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                          "",
                                          "",
                                          "Number of Missing Observations",
                                          SForm.get_String(fp_Flag, (double)nonND_Count));

            outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                          "Minimum",
                                          SForm.get_String(fp_Flag, minNonND),
                                          "Mean",
                                          SForm.get_String(fp_Flag, Mean));

            outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                          "Maximum",
                                          SForm.get_String(fp_Flag, maxNonND),
                                          "Median",
                                          SForm.get_String(fp_Flag, Median));

            // Validation runs after min, max, mean and median are printed and before SD, CV and
            // everything below. When validate.Failed_No_NDs returns true, the method returns at
            // once and the column's report ends after these four rows; the rest of the computed
            // statistics is never printed.
            unrealFlag = validate.Failed_No_NDs(n, sorted_NonND_Array, columnName, outF);
            if (unrealFlag) return;

            outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                          "SD",
                                          SForm.get_String(fp_Flag, SD),
                                          "Std. Error of Mean",
                                          SForm.get_String(fp_Flag, SE_Mean));

            outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                          "Coefficient of Variation",
                                          SForm.get_String(fp_Flag, CV),
                                          "Skewness",
                                          SForm.get_String(fp_Flag, Skewness));

            // Sample-size note for fewer than 10 values, printed right after the general
            // statistics. A separate GOF reliability warning uses the same threshold later.
            if (n < 10)
            {
                outF.PrintBlankLine(Fix_Left_Width);
                outF.PrintWarningLine("Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
                outF.PrintWarningLine("refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance, ");
                outF.PrintWarningLine("but note that ITRC may recommend the t-UCL or the Chebyshev UCL for small sample sizes (n < 7).");
                outF.PrintWarningLine(" The Chebyshev UCL often results in gross overestimates of the mean.");
                outF.PrintWarningLine(" Refer to the LorriRa 5.2 Technical Guide for a discussion of the Chebyshev UCL.");
            }

                // Normal GOF Test Available
            outF.PrintBlankLine(Fix_Left_Width);
            outF.PrintTitleLine(Fix_Left_Width, "Normal GOF Test");

            // There are three outcomes. Fewer than 3 values gives Not Enough Data, and both tests
            // unusable gives Cannot Perform GOF Test. Otherwise the rows and the verdict print.
            // Shapiro_Wilk_Critical is never set when n > 50, so the Shapiro-Wilk half of the
            // second condition is true above 50, and the outcome then rests on the Lilliefors
            // values alone.
            if (n < 3)
            {
                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "Not Enough Data to Perform GOF Test");
            }
            else if ((Double.IsNaN(Shapiro_Wilk_Test) ||
                      Double.IsNaN(Shapiro_Wilk_Critical)) &&
                     (Double.IsNaN(Lilliefors_Test) ||
                      Double.IsNaN(Lilliefors_Critical)))
            {
                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "Cannot Perform GOF Test");
            }
            else
            {
                // The Shapiro-Wilk rows print when either the critical value or the P value was
                // computed. They show the critical value for n up to 50 and the P value from 51 to
                // 2000. At 2001 or more, no Shapiro-Wilk rows print and only the Lilliefors rows
                // follow.
                if (!(Double.IsNaN(Shapiro_Wilk_Critical) &&
                      Double.IsNaN(Shapiro_Wilk_P)))
                {
                    if (n <= 50)
                    {
                        outF.PrintSplitTwoColumnTitle(left_Number,
                                                       "Shapiro Wilk Test Statistic", SForm.get_String(fp_Flag, Shapiro_Wilk_Test),
                                                       "Shapiro Wilk GOF Test");

                        outF.PrintSplitTwoColumnTitle(left_Number,
                                                       "1% Shapiro Wilk Critical Value", SForm.get_String(fp_Flag, Shapiro_Wilk_Critical),
                                                       FontStyle.Regular,
                                                       GOF_Normal_Message3);
                    }
                    else if (n < 2001)
                    {
                        outF.PrintSplitTwoColumnTitle(left_Number,
                                                       "Shapiro Wilk Test Statistic", SForm.get_String(fp_Flag, Shapiro_Wilk_Test),
                                                       "Shapiro Wilk GOF Test");

                        outF.PrintSplitTwoColumnTitle(left_Number,
                                                       "1% Shapiro Wilk P Value", SForm.get_String(fp_Flag, Shapiro_Wilk_P),
                                                       FontStyle.Regular,
                                                       GOF_Normal_Message3);
                    }
                }

                // The Lilliefors rows print whenever this branch is reached, with no NaN check of
                // their own.
                outF.PrintSplitTwoColumnTitle(left_Number,
                                              "Lilliefors Test Statistic", SForm.get_String(fp_Flag, Lilliefors_Test),
                                              "Lilliefors GOF Test");

                outF.PrintSplitTwoColumnTitle(left_Number,
                                              "1% Lilliefors Critical Value", SForm.get_String(fp_Flag, Lilliefors_Critical),
                                              FontStyle.Regular, 
                                              GOF_Normal_Message2);

                // The verdict is blue when either normal test passed and red when both failed. Its
                // text comes from Message1, so a single passing test prints the Approximate Normal
                // wording in blue.
                if (is_Shapiro_Wilk_Lilliefors_Normal | is_Shapiro_Wilk_Lilliefors_Normal_or)
                {
                    outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Blue, 'c', GOF_Normal_Message1);

                    // The small-sample GOF warning appears only under a passing verdict, never
                    // under a failing one.
                    warningFlag = (n < 10);

                    if (warningFlag)
                    {
                        outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                    }

                }
                else
                {
                    outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', GOF_Normal_Message1);
                }
            }

                // Assuming Normal Distribution
            outF.PrintBlankLine(Fix_Left_Width);
            outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Black, 'c', "Assuming Normal Distribution");
            // Title row for the normal UCLs: the left column holds the plain normal UCL and the
            // right column the skewness-adjusted ones.
            outF.PrintSplitTwoTitle_Title(wide_Width_Titles,
                                          ConfCoef_String + "% Normal UCL",
                                          ConfCoef_String + "% UCLs (Adjusted for Skewness)");

            // Student's-t turns blue when it is among the recommended UCLs, that is for Student_T
            // and the three combined values that begin with it. Otherwise, and at every
            // coefficient but 0.95, the overload without colour arguments is used. The same
            // isRun-then-switch pattern repeats for each highlightable row below.
            if (!isRun)
            {
                switch (recomm_table)
                {
                    case UCL_Table.Student_T:
                    case UCL_Table.Student_T_OR_Modified_T:
                    case UCL_Table.Student_T_OR_Modified_T_OR_HUCL:
                    case UCL_Table.Student_T_OR_BCA:
                        outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                      Color.Blue,
                                                      ConfCoef_String + "% Student's-t UCL", SForm.get_String(fp_Flag, UCL_Student_t),
                                                      Color.Black,
                                                      ConfCoef_String + "% Adjusted-CLT UCL (Chen-1995)", SForm.get_String(fp_Flag, UCL_Chen_95));
                        break;
                    default:
                        outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                      ConfCoef_String + "% Student's-t UCL", SForm.get_String(fp_Flag, UCL_Student_t),
                                                      ConfCoef_String + "% Adjusted-CLT UCL (Chen-1995)", SForm.get_String(fp_Flag, UCL_Chen_95));
                        break;
                }
            }
            else
            {
                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              ConfCoef_String + "% Student's-t UCL", SForm.get_String(fp_Flag, UCL_Student_t),
                                              ConfCoef_String + "% Adjusted-CLT UCL (Chen-1995)", SForm.get_String(fp_Flag, UCL_Chen_95));
            }

            // The modified-t row leaves its left half empty and is highlighted for the two
            // recommendation values that list a modified-t alternative.
            if (!isRun)
            {
                switch (recomm_table)
                {
                    case UCL_Table.Student_T_OR_Modified_T:
                    case UCL_Table.Student_T_OR_Modified_T_OR_HUCL:
                        outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                      Color.Blue,
                                                      "",
                                                      "",
                                                      Color.Blue,
                                                      ConfCoef_String + "% Modified-t UCL (Johnson-1978)", SForm.get_String(fp_Flag, UCL_Modified_t));
                        break;
                    default:
                        outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                      "",
                                                      "",
                                                      ConfCoef_String + "% Modified-t UCL (Johnson-1978)", SForm.get_String(fp_Flag, UCL_Modified_t));
                        break;
                }
            }
            else
            {
                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              "",
                                              "",
                                              ConfCoef_String + "% Modified-t UCL (Johnson-1978)", SForm.get_String(fp_Flag, UCL_Modified_t));
            }
            #endregion
            #region Gamma Stat

            // Gamma output runs only when k hat could be computed. Otherwise a single red line
            // replaces the gamma GOF test, the gamma statistics and the gamma UCL rows.
            if (can_Calc_K_Hat)
            {
                // GOF Test Available

                if (n < 3)
                {
                    outF.PrintBlankLine(Fix_Left_Width);
                    outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Black, 'c', "Gamma GOF Test");
                    outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "Not Enough Data to Perform GOF Test");
                }
                else if (Double.IsNaN(AD_Test) || Double.IsNaN(AD_Pct))
                {
                    // Only the Anderson-Darling values decide between Cannot Perform and the full
                    // block. The Kolmogorov-Smirnov rows print whenever the Anderson-Darling ones
                    // do.
                    outF.PrintBlankLine(Fix_Left_Width);
                    outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Black, 'c', "Gamma GOF Test");
                    outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "Cannot Perform GOF Test");
                }
                else
                {
                    outF.PrintBlankLine(Fix_Left_Width);
                    outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Black, 'c', "Gamma GOF Test");

                    outF.PrintSplitTwoColumnTitle(left_Number,
                                                      "A-D Test Statistic", SForm.get_String(fp_Flag, AD_Test),
                                                      "Anderson-Darling Gamma GOF Test");

                    outF.PrintSplitTwoColumnTitle(left_Number,
                                                  "5% A-D Critical Value", SForm.get_String(fp_Flag, AD_Pct),
                                                  FontStyle.Regular,
                                                  GOF_Gamma_Message2);

                    outF.PrintSplitTwoColumnTitle(left_Number,
                                                  "K-S Test Statistic", SForm.get_String(fp_Flag, KS_Test),
                                                  "Kolmogorov-Smirnov Gamma GOF Test");

                    outF.PrintSplitTwoColumnTitle(left_Number,
                                                  "5% K-S Critical Value", SForm.get_String(fp_Flag, KS_Pct),
                                                  FontStyle.Regular,
                                                  GOF_Gamma_Message3);

                    // Blue verdict when either gamma flag holds, with the Appr. wording when only
                    // the approximate flag does, followed by the same n < 10 warning as the normal
                    // section.
                    if (is_Gamma_Distribution | is_Appr_Gamma_Distribution)
                    {
                        outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Blue, 'c', GOF_Gamma_Message1);

                        warningFlag = (n < 10);

                        if (warningFlag)
                        {
                            outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                        }

                    }
                    else
                    {
                        outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', GOF_Gamma_Message1);
                    }
                }

                // Gamma Statistics

                if (can_Calc_K_Hat)
                {
                    outF.PrintBlankLine(Fix_Left_Width);
                    outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Black, 'c', "Gamma Statistics");

                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  "k hat (MLE)", SForm.get_String(fp_Flag, k_Hat),
                                                  "k star (bias corrected MLE)", SForm.get_String(fp_Flag, k_Star));

                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  "Theta hat (MLE)", SForm.get_String(fp_Flag, theta_Hat),
                                                  "Theta star (bias corrected MLE)", SForm.get_String(fp_Flag, theta_Star));

                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  "nu hat (MLE)", SForm.get_String(fp_Flag, NU_Hat),
                                                  "nu star (bias corrected)", SForm.get_String(fp_Flag, NU_Star));

                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  "MLE Mean (bias corrected)", SForm.get_String(fp_Flag, MLE_Mean),
                                                  "MLE Sd (bias corrected)", SForm.get_String(fp_Flag, MLE_SD));

                    // The label carries the significance level 1 − ConfCoef, e.g. 0.05 for a 0.95
                    // coefficient, formatted with fp_Flag false and trimmed of surrounding spaces.
                    string temp_String_1 = SForm.get_String(false, (1 - ConfCoef));
                    temp_String_1 = temp_String_1.Trim();

                    outF.PrintSplitTwoTitleColumn(wide_Title_Number,
                                                  "",
                                                  "Approximate Chi Square Value (" + temp_String_1 + ")",
                                                  SForm.get_String(fp_Flag, appr_Chi_Square));

                    // Critical beta and the adjusted chi-square print as NaN when
                    // Test.can_Calc_Crit_Beta rejected this n and ConfCoef.
                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  "Adjusted Level of Significance", SForm.get_String(fp_Flag, Crit_Beta),
                                                  "Adjusted Chi Square Value", SForm.get_String(fp_Flag, Adj_Chi_Square));
                }
            }
            else 
            {
                // Printed without a blank line above it, directly under the normal UCL rows.
                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "Gamma Statistics Not Available");
            }

            // Gamma UCLs

            if (can_Calc_K_Hat)
            {
                outF.PrintBlankLine(Fix_Left_Width);
                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Black, 'c', "Assuming Gamma Distribution");

                // At 0.95, whichever of the two gamma UCLs was recommended turns blue and the
                // other stays black. Any other recommendation or coefficient uses the overload
                // without colour arguments.
                if (!isRun && recomm_table == UCL_Table.Approximate_Gamma)
                {
                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Blue,
                                                  ConfCoef_String + "% Approximate Gamma UCL", SForm.get_String(fp_Flag, UCL_Appr_Gamma_Pct),
                                                  Color.Black,
                                                  ConfCoef_String + "% Adjusted Gamma UCL", SForm.get_String(fp_Flag, UCL_Gamma_Pct));
                }
                else if (!isRun && recomm_table == UCL_Table.Adjusted_Gamma)
                {
                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String + "% Approximate Gamma UCL", SForm.get_String(fp_Flag, UCL_Appr_Gamma_Pct),
                                                  Color.Blue,
                                                  ConfCoef_String + "% Adjusted Gamma UCL", SForm.get_String(fp_Flag, UCL_Gamma_Pct));
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  ConfCoef_String + "% Approximate Gamma UCL", SForm.get_String(fp_Flag, UCL_Appr_Gamma_Pct),
                                                  ConfCoef_String + "% Adjusted Gamma UCL", SForm.get_String(fp_Flag, UCL_Gamma_Pct));
                }

            }
            #endregion
            #region Lognormal Stat

            // The lognormal GOF block mirrors the normal one at 10%, but its Cannot Perform test
            // differs. The Shapiro-Wilk half is true only when both the P value and the critical
            // value are NaN, so for n above 50 a computed P value is enough to reach the result
            // rows.
            if (is_Log_Transformed)
            {
                // GOF Test Available

                outF.PrintBlankLine(Fix_Left_Width);
                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Black, 'c', "Lognormal GOF Test");

                if (n < 3)
                {
                    outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "Not Enough Data to Perform GOF Test");
                }
                else if ((Double.IsNaN(Log_Shapiro_Wilk_P) &&
                          Double.IsNaN(Log_Shapiro_Wilk_Critical)) &&
                         (Double.IsNaN(Log_Lilliefors_Test) ||
                          Double.IsNaN(Log_Lilliefors_Critical)))
                {
                    outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "Cannot Perform GOF Test");
                }
                else
                {
                    // Critical-value rows for n up to 50, P-value rows from 51 to 2000 and none at
                    // 2001 or more, as in the normal section.
                    if (!(Double.IsNaN(Log_Shapiro_Wilk_P) &&
                          Double.IsNaN(Log_Shapiro_Wilk_Critical)))
                    {
                        if (n <= 50)
                        {
                            outF.PrintSplitTwoColumnTitle(left_Number,
                                                           "Shapiro Wilk Test Statistic", SForm.get_String(fp_Flag, Log_Shapiro_Wilk_Test),
                                                           "Shapiro Wilk Lognormal GOF Test");

                            outF.PrintSplitTwoColumnTitle(left_Number,
                                                           "10% Shapiro Wilk Critical Value", SForm.get_String(fp_Flag, Log_Shapiro_Wilk_Critical),
                                                           FontStyle.Regular,
                                                           lognorm_Test_Message3);
                        }
                        else if (n < 2001)
                        {
                            outF.PrintSplitTwoColumnTitle(left_Number,
                                                           "Shapiro Wilk Test Statistic", SForm.get_String(fp_Flag, Log_Shapiro_Wilk_Test),
                                                           "Shapiro Wilk Lognormal GOF Test");

                            outF.PrintSplitTwoColumnTitle(left_Number,
                                                           "10% Shapiro Wilk P Value", SForm.get_String(fp_Flag, Log_Shapiro_Wilk_P),
                                                           FontStyle.Regular,
                                                           lognorm_Test_Message3);
                        }
                    }

                    // Unlike the normal block, the Lilliefors rows here print only when both the
                    // statistic and the critical value are numbers.
                    if (!Double.IsNaN(Log_Lilliefors_Critical) &&
                        !Double.IsNaN(Log_Lilliefors_Test))
                    {
                        outF.PrintSplitTwoColumnTitle(left_Number,
                                                       "Lilliefors Test Statistic", SForm.get_String(fp_Flag, Log_Lilliefors_Test),
                                                       "Lilliefors Lognormal GOF Test");

                        outF.PrintSplitTwoColumnTitle(left_Number,
                                                       "10% Lilliefors Critical Value", SForm.get_String(fp_Flag, Log_Lilliefors_Critical),
                                                       FontStyle.Regular,
                                                       lognorm_Test_Message2);
                    }


                    // Blue when either logged test passed, with Message1 choosing the plain or
                    // Approximate wording, followed by the n < 10 warning; red with the failing
                    // text otherwise.
                    if (is_Shapiro_Wilk_Lilliefors_Log_Normal | is_Shapiro_Wilk_Lilliefors_Log_Normal_or)
                    {
                        outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Blue, 'c', lognorm_Test_Message1);

                        warningFlag = (n < 10);

                        if (warningFlag) outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                    }
                    else
                    {
                        outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', lognorm_Test_Message1);
                    }
                }


                // Lognormal Stat

                outF.PrintBlankLine(Fix_Left_Width);
                // Minimum, maximum, mean and SD of the logged values. The SD shown here is the
                // value later tested against 1.5 and 3.50 in the Suggested UCL section.
                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Black, 'c', "Lognormal Statistics");

                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              "Minimum of Logged Data", SForm.get_String(fp_Flag, Min_Log),
                                              "Mean of logged Data", SForm.get_String(fp_Flag, mean_Log));

                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              "Maximum of Logged Data", SForm.get_String(fp_Flag, Max_Log),
                                              "SD of logged Data", SForm.get_String(fp_Flag, SD_Log));
            }
            else
            {
                // Printed without a blank line above it, in place of both the lognormal GOF block
                // and the lognormal statistics.
                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "Lognormal Statistics Not Available");
            }

            // Lognormal UCLs     
            if (is_Log_Transformed)
            {
                outF.PrintBlankLine(Fix_Left_Width);
                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Black, 'c', "Assuming Lognormal Distribution");

                // Rows are laid out by ConfCoef range so the ConfCoef Chebyshev row is placed
                // among the fixed 90, 95, 97.5 and 99 rows, with the H-UCL at ConfCoef always
                // first. The ranges use strict comparisons, so exactly 0.90, 0.95, 0.975 and 0.99
                // fall to the final else, which prints only fixed-level Chebyshev rows. ConfCoef
                // 0.92 lands in the second branch and 0.975 in the else. No row in the range
                // branches is highlighted.
                if (ConfCoef < 0.90)
                {
                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String + "% H-UCL", SForm.get_String(fp_Flag, UCL_H),
                                                  Color.Black,
                                                  ConfCoef_String + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean));

                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String_90 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_90_Pct),
                                                  Color.Black,
                                                  ConfCoef_String_95 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_95_Pct));

                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String_975 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_975_Pct),
                                                  Color.Black,
                                                  ConfCoef_String_99 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_99_Pct));
                }
                else if (ConfCoef > 0.90 && ConfCoef < 0.95)
                {
                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String + "% H-UCL", SForm.get_String(fp_Flag, UCL_H),
                                                  Color.Black,
                                                  ConfCoef_String_90 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_90_Pct));

                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean),
                                                  Color.Black,
                                                  ConfCoef_String_95 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_95_Pct));

                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String_975 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_975_Pct),
                                                  Color.Black,
                                                  ConfCoef_String_99 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_99_Pct));
                }
                else if (ConfCoef > 0.95 && ConfCoef < 0.975)
                {
                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String + "% H-UCL", SForm.get_String(fp_Flag, UCL_H),
                                                  Color.Black,
                                                  ConfCoef_String_90 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_90_Pct));

                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean),
                                                  Color.Black,
                                                  ConfCoef_String_95 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_95_Pct));

                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String_975 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_975_Pct),
                                                  Color.Black,
                                                  ConfCoef_String_99 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_99_Pct));
                }
                else if (ConfCoef > 0.975 && ConfCoef < 0.99)
                {
                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String + "% H-UCL", SForm.get_String(fp_Flag, UCL_H),
                                                  Color.Black,
                                                  ConfCoef_String_90 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_90_Pct));

                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String_95 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_95_Pct),
                                                  Color.Black,
                                                  ConfCoef_String_975 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_975_Pct));

                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean),
                                                  Color.Black,
                                                  ConfCoef_String_99 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_99_Pct));
                }
                else if (ConfCoef > 0.99)
                {
                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String + "% H-UCL", SForm.get_String(fp_Flag, UCL_H),
                                                  Color.Black,
                                                  ConfCoef_String_90 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_90_Pct));

                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String_95 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_95_Pct),
                                                  Color.Black,
                                                  ConfCoef_String_975 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_975_Pct));

                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String_99 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_99_Pct),
                                                  Color.Black,
                                                  ConfCoef_String + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean));
                }
                else
                {
                    #region

                    // Highlighting is possible in this else branch because !isRun holds only at
                    // 0.95, one of the exact values that reach it. HUCL and the three-way
                    // Student's-t/modified-t/H-UCL recommendation turn the H-UCL cell blue.
                    if (!isRun)
                    {
                        switch (recomm_table)
                        {
                            case UCL_Table.HUCL:
                            case UCL_Table.Student_T_OR_Modified_T_OR_HUCL:
                                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                              Color.Blue,
                                                              ConfCoef_String + "% H-UCL", SForm.get_String(fp_Flag, UCL_H),
                                                              Color.Black,
                                                              ConfCoef_String_90 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_90_Pct));
                                break;
                            default:
                                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                              Color.Black,
                                                              ConfCoef_String + "% H-UCL", SForm.get_String(fp_Flag, UCL_H),
                                                              Color.Black,
                                                              ConfCoef_String_90 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_90_Pct));
                                break;
                        }
                    }
                    else
                    {
                        outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                      Color.Black,
                                                      ConfCoef_String + "% H-UCL", SForm.get_String(fp_Flag, UCL_H),
                                                      Color.Black,
                                                      ConfCoef_String_90 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_90_Pct));
                    }

                    // The 95% and 97.5% Chebyshev (MVUE) UCLs share a row, and whichever one is
                    // recommended is blue.
                    if (!isRun)
                    {
                        switch (recomm_table)
                        {
                            case UCL_Table.Cheb_MUVE_95:
                                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                              Color.Blue,
                                                              ConfCoef_String_95 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_95_Pct),
                                                              Color.Black,
                                                              ConfCoef_String_975 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_975_Pct));
                                break;
                            case UCL_Table.Cheb_MUVE_975:
                                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                              Color.Black,
                                                              ConfCoef_String_95 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_95_Pct),
                                                              Color.Blue,
                                                              ConfCoef_String_975 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_975_Pct));
                                break;
                            default:
                                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                              Color.Black,
                                                              ConfCoef_String_95 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_95_Pct),
                                                              Color.Black,
                                                              ConfCoef_String_975 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_975_Pct));
                                break;
                        }
                    }
                    else
                    {
                        outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                      Color.Black,
                                                      ConfCoef_String_95 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_95_Pct),
                                                      Color.Black,
                                                      ConfCoef_String_975 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_975_Pct));
                    }

                    // The 99% Chebyshev (MVUE) row has an empty right half and is blue only when
                    // Cheb_MUVE_99 is the recommendation.
                    if (!isRun)
                    {
                        switch (recomm_table)
                        {
                            case UCL_Table.Cheb_MUVE_99:
                                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                              Color.Blue,
                                                              ConfCoef_String_99 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_99_Pct),
                                                              Color.Blue,
                                                              "", "");
                                break;
                            default:
                                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                              Color.Black,
                                                              ConfCoef_String_99 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_99_Pct),
                                                              Color.Blue,
                                                              "", "");
                                break;
                        }
                    }
                    else
                    {
                        outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                      Color.Black,
                                                      ConfCoef_String_99 + "% Chebyshev (MVUE) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_99_Pct),
                                                      Color.Blue,
                                                      "", "");
                    }
                    #endregion
                }
            }
            #endregion
            #region NonPara GOF

            outF.PrintBlankLine(Fix_Left_Width);
            outF.PrintTitleLine(Fix_Left_Width, "Nonparametric Distribution Free UCL Statistics");

            // The message comes from dist_Message and is blue when NoNDs_Cannot_Run holds and red
            // otherwise. So the text about not following a discernible distribution shows in blue,
            // and the text about appearing to follow one shows in red.
            if (NoNDs_Cannot_Run)
            {
                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Blue, 'c', dist_Message);
            }
            else
            {
                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', dist_Message);
            }

            #endregion
            #region NonPara UCL Stat

            outF.PrintBlankLine(Fix_Left_Width);
            outF.PrintTitleLine(Fix_Left_Width_1, "Nonparametric Distribution Free UCLs");

            // CLT and BCA rows: BCA turns blue for BCA and for Student_T_OR_BCA, and the CLT cell
            // is never highlighted.
            if (!isRun)
            {
                switch (recomm_table)
                {
                    case UCL_Table.BCA:
                    case UCL_Table.Student_T_OR_BCA:
                        outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                      Color.Black,
                                                      ConfCoef_String + "% CLT UCL", SForm.get_String(fp_Flag, UCL_CLT),
                                                      Color.Blue,
                                                      ConfCoef_String + "% BCA Bootstrap UCL", SForm.get_String(fp_Flag, UCL_BCA_Bootstrap));
                        break;
                    default:
                        outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                      Color.Black,
                                                      ConfCoef_String + "% CLT UCL", SForm.get_String(fp_Flag, UCL_CLT),
                                                      Color.Black,
                                                      ConfCoef_String + "% BCA Bootstrap UCL", SForm.get_String(fp_Flag, UCL_BCA_Bootstrap));
                        break;
                }
            }
            else
            {
                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String + "% CLT UCL", SForm.get_String(fp_Flag, UCL_CLT),
                                              Color.Black,
                                              ConfCoef_String + "% BCA Bootstrap UCL", SForm.get_String(fp_Flag, UCL_BCA_Bootstrap));
            }

            // Bootstrap-t turns blue for Bootstrap_T and Boot_T_OR_Halls; the standard bootstrap
            // UCL is never highlighted.
            if (!isRun)
            {
                switch (recomm_table)
                {
                    case UCL_Table.Boot_T_OR_Halls:
                    case UCL_Table.Bootstrap_T:
                        outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                      Color.Black,
                                                      ConfCoef_String + "% Standard Bootstrap UCL", SForm.get_String(fp_Flag, UCL_Standard_Bootstrap),
                                                      Color.Blue,
                                                      ConfCoef_String + "% Bootstrap-t UCL", SForm.get_String(fp_Flag, UCL_Bootstrap_t));
                        break;
                    default:
                        outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                      Color.Black,
                                                      ConfCoef_String + "% Standard Bootstrap UCL", SForm.get_String(fp_Flag, UCL_Standard_Bootstrap),
                                                      Color.Black,
                                                      ConfCoef_String + "% Bootstrap-t UCL", SForm.get_String(fp_Flag, UCL_Bootstrap_t));
                        break;
                }
            }
            else
            {
                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String + "% Standard Bootstrap UCL", SForm.get_String(fp_Flag, UCL_Standard_Bootstrap),
                                              Color.Black,
                                              ConfCoef_String + "% Bootstrap-t UCL", SForm.get_String(fp_Flag, UCL_Bootstrap_t));
            }

            // Hall's bootstrap turns blue for Halls_Bootstrap and Boot_T_OR_Halls. Under
            // Boot_T_OR_Halls, the bootstrap-t and Hall's cells are therefore blue in two
            // different rows.
            if (!isRun)
            {
                switch (recomm_table)
                {
                    case UCL_Table.Halls_Bootstrap:
                    case UCL_Table.Boot_T_OR_Halls:
                        outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                      Color.Blue,
                                                      ConfCoef_String + "% Hall's Bootstrap UCL", SForm.get_String(fp_Flag, UCL_Halls_Bootstrap),
                                                      Color.Black,
                                                      ConfCoef_String + "% Percentile Bootstrap UCL", SForm.get_String(fp_Flag, UCL_Percentile_Bootstrap));
                        break;
                    default:
                        outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                      Color.Black,
                                                      ConfCoef_String + "% Hall's Bootstrap UCL", SForm.get_String(fp_Flag, UCL_Halls_Bootstrap),
                                                      Color.Black,
                                                      ConfCoef_String + "% Percentile Bootstrap UCL", SForm.get_String(fp_Flag, UCL_Percentile_Bootstrap));
                        break;
                }
            }
            else
            {
                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String + "% Hall's Bootstrap UCL", SForm.get_String(fp_Flag, UCL_Halls_Bootstrap),
                                              Color.Black,
                                              ConfCoef_String + "% Percentile Bootstrap UCL", SForm.get_String(fp_Flag, UCL_Percentile_Bootstrap));
            }

            // Same ConfCoef range layout as the Chebyshev (MVUE) rows, but each range branch
            // prints three rows, the last with an empty right half. Exactly 0.90, 0.95, 0.975 and
            // 0.99 reach the else, which prints two rows of fixed levels only; ConfCoef 0.80 gives
            // the rows (80, 90), (95, 97.5) and (99, empty).
            if (ConfCoef < 0.90)
            {
                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD),
                                              Color.Black,
                                              ConfCoef_String_90 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_90_Pct));

                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String_95 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_95_Pct),
                                              Color.Black,
                                              ConfCoef_String_975 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_975_Pct));

                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String_99 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_99_Pct),
                                              Color.Black,
                                              "", "");
            }
            else if (ConfCoef > 0.90 && ConfCoef < 0.95)
            {
                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String_90 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_90_Pct),
                                              Color.Black,
                                              ConfCoef_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD));

                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String_95 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_95_Pct),
                                              Color.Black,
                                              ConfCoef_String_975 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_975_Pct));

                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String_99 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_99_Pct),
                                              Color.Black,
                                              "", "");
            }
            else if (ConfCoef > 0.95 && ConfCoef < 0.975)
            {
                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String_90 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_90_Pct),
                                              Color.Black,
                                              ConfCoef_String_95 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_95_Pct));

                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD),
                                              Color.Black,
                                              ConfCoef_String_975 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_975_Pct));

                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String_99 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_99_Pct),
                                              Color.Black,
                                              "", "");
            }
            else if (ConfCoef > 0.975 && ConfCoef < 0.99)
            {
                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String_90 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_90_Pct),
                                              Color.Black,
                                              ConfCoef_String_95 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_95_Pct));

                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String_975 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_975_Pct),
                                              Color.Black,
                                              ConfCoef_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD));

                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String_99 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_99_Pct),
                                              Color.Black,
                                              "", "");
            }
            else if (ConfCoef > 0.99)
            {
                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String_90 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_90_Pct),
                                              Color.Black,
                                              ConfCoef_String_95 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_95_Pct));

                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String_975 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_975_Pct),
                                              Color.Black,
                                              ConfCoef_String_99 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_99_Pct));

                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Black,
                                              ConfCoef_String + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD),
                                              Color.Black,
                                              "", "");
            }
            else
            {
                // At exactly 0.95, the recommended Chebyshev (Mean, Sd) level, whether 95, 97.5 or
                // 99, is the blue cell.
                if (!isRun)
                {
                    switch (recomm_table)
                    {
                        case UCL_Table.Cheb_Mean_SD_95:
                            outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                          Color.Black,
                                                          ConfCoef_String_90 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_90_Pct),
                                                          Color.Blue,
                                                          ConfCoef_String_95 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_95_Pct));
                            break;
                        default:
                            outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                          Color.Black,
                                                          ConfCoef_String_90 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_90_Pct),
                                                          Color.Black,
                                                          ConfCoef_String_95 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_95_Pct));
                            break;
                    }
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String_90 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_90_Pct),
                                                  Color.Black,
                                                  ConfCoef_String_95 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_95_Pct));
                }

                if (!isRun)
                {
                    switch (recomm_table)
                    {
                        case UCL_Table.Cheb_Mean_SD_975:
                            outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                          Color.Blue,
                                                          ConfCoef_String_975 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_975_Pct),
                                                          Color.Black,
                                                          ConfCoef_String_99 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_99_Pct));
                            break;
                        case UCL_Table.Cheb_Mean_SD_99:
                            outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                          Color.Black,
                                                          ConfCoef_String_975 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_975_Pct),
                                                          Color.Blue,
                                                          ConfCoef_String_99 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_99_Pct));
                            break;
                        default:
                            outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                          Color.Black,
                                                          ConfCoef_String_975 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_975_Pct),
                                                          Color.Black,
                                                          ConfCoef_String_99 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_99_Pct));
                            break;
                    }
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Black,
                                                  ConfCoef_String_975 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_975_Pct),
                                                  Color.Black,
                                                  ConfCoef_String_99 + "% Chebyshev(Mean, Sd) UCL", SForm.get_String(fp_Flag, UCL_Chebyshev_Mean_SD_99_Pct));
                }
            }
            #endregion
            #region Suggested UCL to Use

            outF.PrintBlankLine(Fix_Left_Width);
            outF.PrintTitleLine(Fix_Left_Width_1, "Suggested UCL to Use");

            // The sentinel header means no UCL_Table case filled slot 0. At 0.95 that happens for
            // UCL_Table.NONE or a value with no case, and this prints Recommendation cannot be
            // provided. At other coefficients the sentinel goes through the else branch as the
            // single suggestion row, because slots 1 and 2 stay empty and every flag stays false.
            if ((recom_Header[0] == "   Recommendation Provided only for 95% Confidence Coefficient") && (ConfCoef == 0.95))
            {
                outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                              Color.Blue,
                                              "Recommendation cannot be provided", "",
                                              Color.Blue,
                                              "", "");

                // Extra explanation when the logged data fit a lognormal distribution and SD_Log
                // is a number of at least 1.5. Data that could not be logged keep SD_Log at NaN
                // and never get this text.
                if ((is_Shapiro_Wilk_Lilliefors_Log_Normal || is_Shapiro_Wilk_Lilliefors_Log_Normal_or) &&
                    (!Double.IsNaN(SD_Log) && SD_Log >= 1.5))
                {
                    outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "Recommendations are not available due to the sample size and skew of the input data.");
                    outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "Consult with a statistician to evaluate the adequacy of your data to support your objectives or explore alternative estimation methods.");
                    outF.PrintBlankLine(Fix_Left_Width);
                }
            }
            else
            {
                // Slot 1 decides whether the first row holds one or two suggested UCLs. Slot 2,
                // when filled, gets a row of its own below it.
                if (recom_Header[1] == "")
                {
                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Blue,
                                                  recom_Header[0], recom_Detect[0],
                                                  Color.Blue,
                                                  "", "");
                }
                else
                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Blue,
                                                  recom_Header[0], recom_Detect[0],
                                                  Color.Blue,
                                                  recom_Header[1], recom_Detect[1]);

                if (!(recom_Header[2] == ""))
                {
                    outF.PrintSplitTwoBothColumns(two_Even_Columns,
                                                  Color.Blue,
                                                  recom_Header[2], recom_Detect[2],
                                                  Color.Blue,
                                                  "", "");
                }

                if (!isRun)
                {
                    switch (recomm_table)
                    {
                        case UCL_Table.HUCL:
                            // The H-UCL caution prints only when HUCL alone was recommended and
                            // the logged SD exceeds 3.50: SD_Log 3.8 prints it and 3.2 does not.
                            // The three-way recommendation that includes the H-UCL does not reach
                            // this case.
                            if (SD_Log > 3.50)
                            {
                                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "The H-UCL should be used with caution if it is much larger than other UCLs.");
                                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "Use of the H-UCL is not supported by simulations in cases of extreme skew (sd of log-transformed data > 3.5)");
                                outF.PrintBlankLine(Fix_Left_Width);
                            }
                            break;
                    }
                }

                // Raised by any recommended UCL that came out NaN, whichever slot it filled.
                if (recomFlag)      // If Recommended UCL not available
                {
                    outF.PrintBlankLine(Fix_Left_Width);
                    outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "Warning: One or more Recommended UCL(s) not available!");
                }

                // Raised when a recommended UCL is above the largest working value. It prints
                // once, however many recommended UCLs exceed that value.
                if (exceedFlag)
                {
                    outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "Recommended UCL exceeds the maximum observation");
                }

                // Only bootstrap recommendations add this blank line after the warnings.
                if (bootstrapFlag)
                {
                    outF.PrintBlankLine(Fix_Left_Width);
                }
            }

            // The random-sampling note depends only on CV, so it prints at any coefficient,
            // including after Recommendation cannot be provided.
            if (CV > 1.0)
            {
                outF.PrintBlankLine(Fix_Left_Width);
                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "The calculated UCLs are based on assumptions that the data were collected in a random and unbiased manner.");
                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "Please verify the data were collected from random locations.");
                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "If the data were collected using judgmental or other non-random methods,");
                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "then contact a statistician to correctly calculate UCLs.");
            }

            // DataDistribution recommendation is only for 95 Pct UCL
            // From both point of Normal and Gamma distribution
            bool isApprox = false;

            // isApprox is true when exactly one normal test passes, or when neither normal test
            // passes and the data are approximately gamma without being gamma. Every other case,
            // including lognormal and nonparametric outcomes, leaves it false. It only feeds the
            // approximate-fit note printed at 0.95.
            if (is_Lilliefors_Normal & is_Shapiro_Wilk_Normal)
            {
                isApprox = false;
            }
            else if (is_Lilliefors_Normal || is_Shapiro_Wilk_Normal)
            {
                isApprox = true;
            }
            else if (is_Gamma_Distribution & is_Appr_Gamma_Distribution)
            {
                isApprox = false;
            }
            else if (is_Appr_Gamma_Distribution)
            {
                isApprox = true;
            }

            // Both closing recommendation notes print only when ConfCoef is exactly 0.95.
            if (ConfCoef == 0.95)
            {
                Approximate_Warning_Recommendation_Note(outF, isApprox);
                Full_Recommendation_Message(outF);
            }

            // Negative-skew note. A NaN skewness never prints it, because the comparison is false.
            if (Skewness < 0.0)
            {
                outF.PrintBlankLine(Fix_Left_Width);
                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "Note: For highly negatively-skewed data, confidence limits (e.g., Chen, Johnson, Lognormal, and Gamma) may not be");
                outF.PrintMessageLine(Fix_Left_Width, FontStyle.Bold, Color.Red, 'c', "reliable.  Chen's and Johnson's methods provide adjustments for positvely skewed data sets.");
            }

            #endregion

            // A trailing blank line separates this column's report from any output that follows.
            // It is skipped when validation returned early.
            outF.PrintBlankLine(Fix_Left_Width);
        }
        #endregion
        #endregion
    }
}
