/*
 * Builds a report of lognormal upper confidence limit (UCL) statistics for data sets that contain
 * non-detects. UCLS_wNDs_Lognormal reads the user options from varValTable and fetches the
 * selected columns through dal. It opens one output window and prints the shared header once, then
 * calls UCLS_wNDs_Lognormal_Body for each data set. The body cleans the values with DC.DataFix and
 * hands data with no non-detects to UCLS_NoNDs_Lognormal_Body. Otherwise it computes detect-only,
 * goodness-of-fit, DL/2, ROS and Kaplan-Meier statistics and picks a recommendation before
 * printing anything, then prints fixed sections and can return early after a failed check.
 */
using ProLib;
using System;
using System.Drawing;

namespace LorriRa
{
    public partial class Formatter
    {
       
        #region UCLS_wNDs_Lognormal Methods

        /// <summary>
        /// Entry point for one report. The window is shown only after every data set has been
        /// written to it, so all sections appear together.
        /// </summary>
        public void UCLS_wNDs_Lognormal(ISelectedData selectedData)
        {
            // Set when no x column was selected. The first iteration then reads the BIS arrays
            // instead of fetched data.
            bool no_xdata = false;
            // The options are read once, so every data set in the report uses the same precision,
            // bootstrap count and confidence coefficient. The casts throw if the table holds a
            // different type.
            bool full_precision_flag = (bool)varValTable[VAR.b_FULL_PRECISION];
            int nboot = (int)varValTable[VAR.i_UCL_WND_LOG_NBOOT];
            double conf_coef = (double)varValTable[VAR.d_UCL_WND_LOG_CC];

            int group_col_var = selectedData.GetGroupColVar();
            int[] xCol_array = selectedData.GetXSelectedColIndices();
            int[] detectCol_array = selectedData.GetDetectColIndices();
            string cname = "";

            // The out arrays are parallel: index i of dataArray_array, detectArray_array,
            // columnNameArray and byCatNameArray all describe the same data set. The loop below
            // runs once per entry of dataArray_array.
            dal.GetData(xCol_array, detectCol_array, group_col_var, out object[] dataArray_array, out object[] detectArray_array, out string[] columnNameArray, out string[] byCatNameArray, true);

            // The concrete Output is kept for Show(); the IOutputFormatter view of the same object
            // is what the header and body print through.
            Output output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "UCLwNDsLog");
            IOutputFormatter outputF = output;

            // A first index of -1 is the marker for "no x column selected".
            if (xCol_array[0] == -1)
                no_xdata = true;

            // Printed once, before the loop, so the options block sits above every data set's
            // section.
            UCLS_wNDs_Lognormal_Header(outputF);

            for (int i = 0; i < dataArray_array.Length; i++)
            {
                double[] raw_dataArray;
                double[] raw_detectArray;

                // Only iteration 0 is replaced by the BIS data; any later iterations still use the
                // fetched arrays.
                if (no_xdata == true && i == 0)
                {
                    raw_dataArray = BIS.BIS_WNDS_Data;
                    raw_detectArray = BIS.BIS_WNDS_Detects;
                    cname = "ISM Data";
                }
                else
                {
                    raw_dataArray = (double[])dataArray_array[i];
                    raw_detectArray = (double[])detectArray_array[i];
                    // With grouping, a column "Pb" and category "Site A" give "Pb (Site A)". When
                    // group_col_var is -1 the parentheses are dropped, but byCatNameArray[i] is
                    // still appended directly after the column name.
                    cname = columnNameArray[i] + (group_col_var == -1 ? "" : " (") + byCatNameArray[i] + (group_col_var == -1 ? "" : ")");
                }

                // Each call prints one complete section, or only part of one if the body returns
                // early.
                UCLS_wNDs_Lognormal_Body(outputF, full_precision_flag, nboot, cname, conf_coef, raw_dataArray, raw_detectArray);
            }

            output.Show();

            LogMessage.LogInformation("Generated Lognormal UCLs with NDs results!");
        }



        /// <summary>
        /// Writes the report header on a 12-unit line width, matching the width of 12 the body
        /// uses. It prints a bold centred title and a blank line, then an options block in 3/9
        /// columns: date/time, source file, precision flag, confidence coefficient and bootstrap
        /// count. It ends with an empty heading line.
        /// </summary>
        private void UCLS_wNDs_Lognormal_Header(IOutputFormatter outputF)
        {
            object[] tmpArray = new object[1];
            int[] tmpWidth = { 12 };
            FontStyle[] tmpFontStyle = { FontStyle.Bold };
            Color[] tmpFontColor = { Color.Black };
            char[] tmpAlign = { 'c' };

            tmpArray[0] = "Lognormal UCL Statistics for Data Sets with Non-Detects";

            outputF.PrintLine(tmpArray, tmpWidth, tmpFontStyle, tmpFontColor, tmpAlign);

            tmpArray[0] = "";
            outputF.PrintLine(tmpArray, tmpWidth, tmpFontStyle, tmpFontColor, tmpAlign);

            object[] tmpArray2 = new object[2];
            int[] tmpWidth2 = { 3, 9 };
            // A fresh FontStyle array holds zeros, which is FontStyle.Regular, so the option rows
            // print unbolded.
            FontStyle[] tmpFontStyle2 = new FontStyle[2];
            Color[] tmpFontColor2 = { Color.Black, Color.Black };
            char[] tmpAlign2 = { 'r', 'l' };

            tmpArray2[0] = "User Selected Options";
            tmpArray2[1] = "";
            outputF.PrintLine(tmpArray2, tmpWidth2, tmpFontStyle2, tmpFontColor2, tmpAlign2);

            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
            tmpArray2[0] = "From File   ";
            tmpArray2[1] = pathName;
            outputF.PrintLine(tmpArray2, tmpWidth2, tmpFontStyle2, tmpFontColor2, tmpAlign2);
            tmpArray2[0] = "Full Precision   ";
            // Read from varValTable again rather than passed in; it matches the body's values
            // because both come from the same table.
            tmpArray2[1] = ((bool)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
            outputF.PrintLine(tmpArray2, tmpWidth2, tmpFontStyle2, tmpFontColor2, tmpAlign2);
            string cc_str = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_UCL_WND_LOG_CC]) + "%";
            tmpArray2[0] = "Confidence Coefficient   ";
            // Leading spaces are stripped from the formatted coefficient so the value starts at
            // the left edge of its column.
            tmpArray2[1] = cc_str.TrimStart(new char[] { ' ' });
            outputF.PrintLine(tmpArray2, tmpWidth2, tmpFontStyle2, tmpFontColor2, tmpAlign2);
            int no_of_boot = (int)varValTable[VAR.i_UCL_WND_LOG_NBOOT];
            tmpArray2[0] = "Number of Bootstrap Operations   ";
            tmpArray2[1] = no_of_boot.ToString();
            outputF.PrintLine(tmpArray2, tmpWidth2, tmpFontStyle2, tmpFontColor2, tmpAlign2);

            outputF.PrintHeading("", 12, Color.Black);

        }

        /// <summary>
        /// Computes every statistic for one data set first, then prints the sections in order. The
        /// order is general statistics, lognormal GOF tests, ROS, KM on logged data, DL/2 and the
        /// suggested UCL. It returns early when the non-detect column is inconsistent, when there
        /// are no non-detects, when validation fails, or when the data cannot be log-transformed.
        /// </summary>
        private void UCLS_wNDs_Lognormal_Body(IOutputFormatter outF, bool fp_Flag, int nboot, string columnName, double ConfCoef, double[] raw_dataArray, double[] raw_detectArray)
        {
            int n;
            string[] header;
            double[] data_use_Type;
            double[] data_use_Detect;
            // DataFix yields the count n, the values, a detect-indicator array and a header. The
            // statistics below work on these outputs, not on the raw arrays, except the
            // missing-count and no-ND paths, which use raw_dataArray.
            DC.DataFix(raw_dataArray, raw_detectArray, out n, out data_use_Type, out data_use_Detect, out header);

            // This check runs after DataFix. A values array longer than its detect array only logs
            // an error, and nothing is printed for this data set.
            if (raw_dataArray.Length > raw_detectArray.Length)
            {
                LogMessage.LogError("Encountered problems with non-detects column: " + columnName + ". Check the data!");
                return;
            }

            // With zero non-detects the no-ND lognormal routine prints the whole section from the
            // raw values, and nothing else from this method is printed.
            if (NDStat.get_Nondetect_Count(n, data_use_Detect) == 0)
            {
                UCLS_NoNDs_Lognormal_Body(outF, fp_Flag, nboot, columnName, ConfCoef, raw_dataArray);
                return;
            }

            // Each layout adds up to the 12-unit line width: 6+6, 5+1+6 and 5+1+5+1.
            int[] col_widths = { 6, 6 };
            int[] col_3_1 = { 5, 1, 6 };
            int[] col_2fx_2fx = { 5, 1, 5, 1 };

            // Kept untrimmed here and used as the prefix of "% ..." labels such as "95% t UCL".
            string cc_str = SForm.get_Confidence_Coefficient_String(ConfCoef);

            // Count of missing observations in the raw column; a row for it is printed only when
            // it is above zero.
            int m_detect = PStat.get_No_Observation_Count(PStat.calc_Number_Observations(raw_dataArray), raw_dataArray);
            int mnd_n = NDStat.get_Nondetect_Count(n, data_use_Detect);
            // Past the no-ND return, mnd_n is positive. Example: n = 20 with 5 non-detects gives
            // 25.0, printed as "25%" (subject to SForm formatting).
            double mnd_n_percent = (100.0 * mnd_n) / n;
            double minND = NDStat.calc_Minimum_Nondetect(n, data_use_Type, data_use_Detect);
            double maxND = NDStat.calc_Maximum_Nondetect(n, data_use_Type, data_use_Detect);
            double[] ND_array = NDStat.get_Non_Detect_Array(n, data_use_Type, data_use_Detect);
            // data_array holds the detected values only, and data_p is their count. Every
            // statistic labelled "Detects" uses this pair, while n-based statistics use all
            // values.
            double[] data_array = Transform.get_Observed_Data_Array(n, data_use_Type, data_use_Detect);
            int data_p = PStat.calc_Number_Observations(data_array);

            // Distinct counts are taken separately over all values, over detects and over the
            // non-detect array.
            int num_distinct = Calc.Distinct_Count(n, data_use_Type);
            int num_distinct_p = Calc.Distinct_Count(data_p, data_array);
            int num_distinct_nd = Calc.Distinct_Count(ND_array.Length, ND_array);

            double min_orig = GStat.calc_Minimum(data_p, data_array);
            double max_orig = GStat.calc_Maximum(data_p, data_array);
            double mean_orig = GStat.calc_Mean(data_p, data_array);
            double median_orig = GStat.calc_Median(data_p, data_array);
            double variance_orig = GStat.calc_Variance(data_p, mean_orig, data_array);
            double sd_orig = GStat.calc_Standard_Deviation(variance_orig);
            double cv_orig = GStat.calc_Coefficient_of_Variation(mean_orig, sd_orig);
            double skewness_orig = GStat.calc_Skewness(data_p, data_array);
            double kurtosis_orig = GStat.calc_Kurtosis(data_p, data_array);
            // These stay NaN when the data are not log-transformable. They are printed only inside
            // log-transformable branches, and sd_log is NaN-checked before its own warning.
            double mean_log = double.NaN;
            double sd_log = double.NaN;

            double[] data_array_log = null;
            double[] data_array_log_P = null;

            // The test covers all n values, detects and non-detects alike, so one non-positive
            // value of either kind blocks every log-scale statistic.
            bool is_log_trans = Test.is_Log_Transformable(n, data_use_Type);

            if (is_log_trans == true)
            {
                // The all-values log array feeds the Kaplan-Meier estimates; the detects-only log
                // array feeds the mean/SD of logged detects and the GOF tests.
                data_array_log = Transform.get_Log_Transformed_Array(n, data_use_Type);
                data_array_log_P = Transform.get_Log_Transformed_Array(data_p, data_array);

                mean_log = GStat.calc_Mean(data_p, data_array_log_P);
                sd_log = GStat.calc_Standard_Deviation(data_p, mean_log, data_array_log_P);
            }

            // _02 holds the Shapiro-Wilk outcome and _01 the Lilliefors outcome. The combined
            // flags below are built from these two.
            bool isLog_wNDs_Normal_01 = false;
            bool isLog_wNDs_Normal_02 = false;
            bool isApproxLog_wNDs_Normal = false;
            bool isExactLog_wNDs_Normal = false;

            double SH_Stat = double.NaN;
            double SH_Crit_10 = double.NaN;
            double p_value1 = double.NaN;
            double Lill_Stat = double.NaN;
            double Lill_Crit_10 = double.NaN;

            // The conclusions default to the failing text and are replaced only when the matching
            // test passes. They keep this text when no test runs.
            string shapiroConclusion = "Detected Data Not Lognormal at 10% Significance Level";
            string shapiroConclusion2 = "Detected Data Not Lognormal at 10% Significance Level";
            string lilliConclusion = "Detected Data Not Lognormal at 10% Significance Level";

            if (is_log_trans == true)
            {// Perform Lognormal GOF Tests
                // Up to 50 detects, the statistic is compared with the 10% critical value (0.90
                // level) and passes when greater. From 51 to 2000, the approximate test passes
                // when its p-value is at least 0.10. Above 2000, Shapiro-Wilk is skipped: SH_Stat
                // stays NaN and _02 false, so only Lilliefors can pass.
                if (data_p <= 50)// Shapiro-Wilk test applicable for sample sizes <= 50
                {
                    SH_Stat = GOF.calc_Shapiro_Wilk_Test(data_p, data_array_log_P);
                    SH_Crit_10 = GOF.calc_Shapiro_Wilk_Critical(data_p, 0.90);
                    isLog_wNDs_Normal_02 = SH_Stat > SH_Crit_10;
                }
                else if (data_p < 2001)// Shapiro-Wilk approx test applicable for sample sizes <= 2000
                {
                    GOF.Derive_Shapiro_Wilk(data_p, data_array_log_P, out SH_Stat, out p_value1);
                    // In this range the report prints the p-value, but the critical value is still
                    // filled because the NaN check in the printing code tests SH_Crit_10.
                    SH_Crit_10 = GOF.calc_Shapiro_Wilk_Critical(data_p, 0.90);
                    isLog_wNDs_Normal_02 = (p_value1 >= 0.10);
                }
                // Lilliefors runs for every detect count and passes when its statistic is below
                // the 10% critical value.
                Lill_Stat = GOF.calc_Lilliefors_Test(data_p, data_array_log_P);
                Lill_Crit_10 = GOF.calc_Lilliefors_Critical(data_p, 0.90);
                isLog_wNDs_Normal_01 = (Lill_Stat < Lill_Crit_10);

                // With both tests passing, the conclusion is "appear Lognormal"; with exactly one
                // passing, it is "appear Approximate Lognormal". Example: Shapiro-Wilk passes and
                // Lilliefors fails, so the first flag is false, the second true, and the
                // approximate text is used.
                isApproxLog_wNDs_Normal = isLog_wNDs_Normal_02 & isLog_wNDs_Normal_01;
                isExactLog_wNDs_Normal = isLog_wNDs_Normal_02 | isLog_wNDs_Normal_01;

                if (isApproxLog_wNDs_Normal)
                {
                    shapiroConclusion = "Detected Data appear Lognormal at 10% Significance Level";
                }
                else if (isExactLog_wNDs_Normal)
                {
                    shapiroConclusion = "Detected Data appear Approximate Lognormal at 10% Significance Level";
                }

                if (isLog_wNDs_Normal_02)
                {
                    shapiroConclusion2 = "Detected Data appear Lognormal at 10% Significance Level";
                }

                if (isLog_wNDs_Normal_01)
                {
                    lilliConclusion = "Detected Data appear Lognormal at 10% Significance Level";
                }
            }

            // The DL/2 array spans all n values; its normal-scale mean, SD and t UCL are computed
            // whether or not the data can be logged.
            double[] DL_halfArray = Transform.get_DL_Over_2_Array(n, data_use_Type, data_use_Detect);
            double mean_dlhalf = GStat.calc_Mean(n, DL_halfArray);
            double sd_dlhalf = GStat.calc_Standard_Deviation(n, mean_dlhalf, DL_halfArray);
            double DLhalf_UCL = UCL.calc_Censored_DL_Over_2_UCL(n, ConfCoef, data_use_Type, data_use_Detect);

            double mean_loghalf = double.NaN;
            double sd_loghalf = double.NaN;
            double DL_LogUCLOA = double.NaN;

            if (is_log_trans == true)
            {// Compute Log DL/2 Statistics
                double[] DL_halfArray_Log = Transform.get_Log_Transformed_Array(n, DL_halfArray);
                mean_loghalf = GStat.calc_Mean(n, DL_halfArray_Log);
                sd_loghalf = GStat.calc_Standard_Deviation(n, mean_loghalf, DL_halfArray_Log);

                // The log H-statistic UCL is computed only when the Test guard allows it;
                // otherwise it stays NaN and is printed as such.
                if (Test.can_Calc_Log_DL_Over_2_H_Stat_UCL_For_Data(n, ConfCoef, data_use_Type, data_use_Detect))
                {
                    DL_LogUCLOA = UCL.calc_Log_DL_Over_2_H_Stat_UCL(n, ConfCoef, data_use_Type, data_use_Detect);
                }
                else
                {
                    DL_LogUCLOA = double.NaN;
                }
            }

            double mean_LogROS = double.NaN;
            double sd_LogROS = double.NaN;
            double mean_ROS_orig = double.NaN;
            double mean_ROS_Geo = double.NaN;
            double sd_ROS_orig = double.NaN;
            double ROS_student_T_UCL = double.NaN;
            double ROS_Boot_T_UCL = double.NaN;
            double ROS_Bca_UCL = double.NaN;
            double ROS_Boot_P_UCL = double.NaN;
            double ROS_H_UCL = double.NaN;

            // ROS returns an n-length array of values. A null result from the log transform of
            // that array is treated as ROS failure, and the whole ROS section is then skipped in
            // printing.
            double[] ROS_ML_Improved = ROS.get_ROS_Log_Estimated_Array(n, data_use_Type, data_use_Detect);
            double[] Log_ROS_ML = Transform.get_Log_Transformed_Array(n, ROS_ML_Improved);

            bool ROSFail = (Log_ROS_ML == null);

            if (!ROSFail)
            { // Compute ROS Log Improved2 Statistics
                mean_LogROS = GStat.calc_Mean(n, Log_ROS_ML);
                sd_LogROS = GStat.calc_Standard_Deviation(n, mean_LogROS, Log_ROS_ML);
                mean_ROS_orig = GStat.calc_Mean(n, ROS_ML_Improved);
                mean_ROS_Geo = GStat.calc_Geometric_Mean(n, ROS_ML_Improved);
                sd_ROS_orig = GStat.calc_Standard_Deviation(n, mean_ROS_orig, ROS_ML_Improved);
                // This call takes a variance, so the ROS standard deviation is squared here.
                ROS_student_T_UCL = UCL.calc_Student_T_UCL(n, ConfCoef, mean_ROS_orig, sd_ROS_orig * sd_ROS_orig);
                // The three bootstrap UCLs each resample nboot times, so their cost grows with the
                // user's bootstrap count.
                ROS_Boot_T_UCL = UCL.calc_Bootstrap_T_UCL(n, nboot, ConfCoef, ROS_ML_Improved);
                ROS_Bca_UCL = UCL.calc_BCA_Bootstrap_UCL(n, nboot, ConfCoef, ROS_ML_Improved);
                ROS_Boot_P_UCL = UCL.calc_Percentile_Bootstrap_UCL(n, nboot, ConfCoef, ROS_ML_Improved);
                ROS_H_UCL = UCL.calc_H_UCL(n, ConfCoef, mean_LogROS, sd_LogROS);
            }

            // The KM log statistics stay NaN for data that cannot be logged. That case returns
            // before the KM section prints, so these NaNs are not shown.
            double KM_SEM = double.NaN;
            double KM_UCL_Orig = double.NaN;
            double KM_Mean_Log = double.NaN;
            double KM_SD_Log = double.NaN;
            double KM_HUCL = double.NaN;
            double KM_HStat = double.NaN;

            if (is_log_trans == true)
            {// Compute KM Log statistics on Logged data
                KM_Mean_Log = KM.calc_Kaplan_Meier_Mean(n, data_array_log, data_use_Detect);
                KM_SD_Log = KM.calc_Kaplan_Meier_Standard_Deviation(n, data_array_log, data_use_Detect);
                KM_SEM = KM.calc_Kaplan_Meier_SEM(n, data_array_log, data_use_Detect);
                // The t UCL is formed on the log scale and then exponentiated back to the original
                // scale. It is used only as an input to the recommendation.
                KM_UCL_Orig = Math.Exp(UCL.calc_Student_T_UCL(n, ConfCoef, KM_Mean_Log, KM_SD_Log));
                KM_HUCL = UCL.calc_H_UCL(n, ConfCoef, KM_Mean_Log, KM_SD_Log);
                KM_HStat = H_Stat.calc_H_Value(n, ConfCoef, KM_SD_Log);
            }

            // These KM UCLs work on the original-scale values and do not depend on
            // log-transformability. The Chebyshev ones use fixed 95%, 97.5% and 99% levels
            // regardless of ConfCoef.
            double KMT_UCL_Orig = KM.calc_Kaplan_Meier_T_Cutoff_UCL(n, ConfCoef, data_use_Type, data_use_Detect);
            double KM_Boot_T_UCL_Orig = UCL.calc_Kaplan_Meier_Bootstrap_T_UCL(n, nboot, ConfCoef, data_use_Type, data_use_Detect);
            double KM_Bca_UCL_Orig = UCL.calc_Kaplan_Meier_BCA_UCL(n, nboot, ConfCoef, data_use_Type, data_use_Detect);
            double KM_Chebyshev95_UCL_Orig = KM.calc_Kaplan_Meier_Chebyshev_UCL(n, 0.95, data_use_Type, data_use_Detect);
            double KM_Chebyshev975_UCL_Orig = KM.calc_Kaplan_Meier_Chebyshev_UCL(n, 0.975, data_use_Type, data_use_Detect);
            double KM_Chebyshev99_UCL_Orig = KM.calc_Kaplan_Meier_Chebyshev_UCL(n, 0.99, data_use_Type, data_use_Detect);

            // True means "print rec_line[0] as a plain red message". It starts true for any
            // coefficient other than exactly 0.95, and the normal, gamma and nonparametric
            // branches also set it. Only the lognormal branch at 0.95 leaves it false and prints
            // UCL values.
            bool recommend_UCLflag = (ConfCoef != 0.95);
            // The distribution checks run on detects only; the normal checks use a 0.99 level.
            bool isData_Normal_Recommended = Test.is_Norm_Distribution(data_p, 0.99, data_array);
            bool isData_ApproxNorm_Recommended = Test.is_Approximate_Norm_Distribution(data_p, 0.99, data_array);
            bool isData_Gamma_Recommended = Test.is_Gamma_Distribution(data_p, data_array);
            bool isData_ApproxGamma_Recommended = Test.is_Approximate_Gamma_Distribution(data_p, data_array);

            // Determine suggested UCL to use
            bool exceeds_max_flag = false;
            bool notAvailFlag = false;
            // Log_wNDs_Recommendation fills only slots 0 and 1 through out parameters; slot 2
            // keeps the empty string.
            string[] rec_line = new string[3];
            string[] recommendation_value_line = new string[3];
            recommendation_value_line[0] = "";
            recommendation_value_line[1] = "";
            recommendation_value_line[2] = "";

            rec_line[0] = "   Recommendation Provided only for 95% Confidence Coefficient";
            rec_line[1] = "";
            rec_line[2] = "";
            Formatter.UCL_WNDS UCLUsed = UCL_WNDS.NONE;

            // The branch order sets priority: normal before gamma before lognormal. Example:
            // detects that pass both a normal and a lognormal test get only the "try Normal"
            // message.
            if (ConfCoef != 0.95)
            {
                rec_line[0] = "   Recommendation Provided only for 95% Confidence Coefficient";
            }
            else if (isData_Normal_Recommended | isData_ApproxNorm_Recommended)
            {
                recommend_UCLflag = true;
                rec_line[0] = "   Data appear Normal, May want to try Normal Distribution.";
            }
            else if (isData_Gamma_Recommended | isData_ApproxGamma_Recommended)
            {
                recommend_UCLflag = true;
                rec_line[0] = "   Data appear Gamma, May want to try Gamma Distribution";
            }
            else if (isLog_wNDs_Normal_01 | isLog_wNDs_Normal_02)
            {
                // The helper returns the chosen UCL kind, the warning flags and up to two
                // label/value pairs. Setting rec_line[0] to "" makes the printing code report that
                // no recommendation can be provided.
                Log_wNDs_Recommendation(n, fp_Flag, max_orig, mnd_n_percent, sd_log, KM_UCL_Orig, KM_HUCL, KM_Chebyshev95_UCL_Orig, KM_Chebyshev975_UCL_Orig, KM_Chebyshev99_UCL_Orig, KM_Bca_UCL_Orig, KMT_UCL_Orig, KM_Boot_T_UCL_Orig, out exceeds_max_flag, out notAvailFlag, out UCLUsed, out rec_line[0], out rec_line[1], out recommendation_value_line[0], out recommendation_value_line[1]);
            }
            else
            {
                rec_line[0] = "   Data do not follow a Discernible Distribution, Might Want to try Nonparametric UCLs";
                recommend_UCLflag = true;
            }

            // Get and Print Conclusion and header
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);
            outF.PrintBlankLine(12);
            // Everything printed below uses values computed above; an early return leaves the
            // lines already printed for this data set in the window.
            outF.PrintTitleLine(12, "General Statistics");
            outF.PrintSplitTwoBothColumns(col_2fx_2fx, "Total Number of Observations", SForm.get_String(fp_Flag, n), "Number of Distinct Observations", SForm.get_String(fp_Flag, num_distinct));

            // The missing-observations row appears only when at least one observation is missing,
            // with an empty left half.
            if (m_detect > 0)
            {
                outF.PrintSplitTwoBothColumns(col_2fx_2fx, "", "", "Number of Missing Observations", SForm.get_String(fp_Flag, m_detect));
            }

            outF.PrintSplitTwoBothColumns(col_2fx_2fx, "Number of Detects", SForm.get_String(fp_Flag, data_p), "Number of Non-Detects", SForm.get_String(fp_Flag, mnd_n));
            outF.PrintSplitTwoBothColumns(col_2fx_2fx, "Number of Distinct Detects", SForm.get_String(fp_Flag, num_distinct_p), "Number of Distinct Non-Detects", SForm.get_String(fp_Flag, num_distinct_nd));

            // Validation runs after the counts are printed. On failure the rest of the section,
            // detect statistics included, is skipped.
            if (validate.Failed_Data_With_NDs(n, data_use_Type, data_use_Detect, columnName, outF))
            {
                return;
            }

            outF.PrintSplitTwoBothColumns(col_2fx_2fx, "Minimum Detect", SForm.get_String(fp_Flag, min_orig), "Minimum Non-Detect", SForm.get_String(fp_Flag, minND));
            outF.PrintSplitTwoBothColumns(col_2fx_2fx, "Maximum Detect", SForm.get_String(fp_Flag, max_orig), "Maximum Non-Detect", SForm.get_String(fp_Flag, maxND));
            outF.PrintSplitTwoBothColumns(col_2fx_2fx, "Variance Detects", SForm.get_String(fp_Flag, variance_orig), "Percent Non-Detects", SForm.get_String(fp_Flag, mnd_n_percent) + "%");
            outF.PrintSplitTwoBothColumns(col_2fx_2fx, "Mean Detects", SForm.get_String(fp_Flag, mean_orig), "SD Detects", SForm.get_String(fp_Flag, sd_orig));
            outF.PrintSplitTwoBothColumns(col_2fx_2fx, "Median Detects", SForm.get_String(fp_Flag, median_orig), "CV Detects", SForm.get_String(fp_Flag, cv_orig));
            outF.PrintSplitTwoBothColumns(col_2fx_2fx, "Skewness Detects", SForm.get_String(fp_Flag, skewness_orig), "Kurtosis Detects", SForm.get_String(fp_Flag, kurtosis_orig));

            if (is_log_trans == true)
            {
                outF.PrintSplitTwoBothColumns(col_2fx_2fx, "Mean of Logged Detects", SForm.get_String(fp_Flag, mean_log), "SD of Logged Detects", SForm.get_String(fp_Flag, sd_log));
            }

            // The result is not checked, so printing continues whatever this finds.
            validate.Data_Has_Too_Few_Detects(n, data_use_Type, data_use_Detect, outF);

            // The small-sample note depends on the total count n, detects and non-detects
            // together.
            if (n < 10)
            {
                outF.PrintBlankLine(12);
                outF.PrintWarningLine("Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
                outF.PrintWarningLine("refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance, ");
                outF.PrintWarningLine("but note that ITRC may recommend the t-UCL or the Chebyshev UCL for small sample sizes (n < 7).");
                outF.PrintWarningLine(" The Chebyshev UCL often results in gross overestimates of the mean.");
                outF.PrintWarningLine(" Refer to the LorriRa 5.2 Technical Guide for a discussion of the Chebyshev UCL.");
            }

            // Data that cannot be logged end the section here, so GOF, ROS, KM, DL/2 and
            // recommendation output never appear for them. The message names the cause when the
            // minimum detect or minimum non-detect is at most zero.
            if (!is_log_trans)
            {
                if (min_orig <= 0 || minND <= 0)
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Dataset Contains Values <= 0 - Cannot Compute Lognormal Statistics");
                    return;
                }
                else
                {
                    outF.PrintBlankLine(12);
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannot Compute Lognormal Statistics");
                    return;
                }
            }

            if (is_log_trans == true)
            {
                // With fewer than 3 detects, no test values are printed, only the message.
                if (data_p < 3)
                {
                    outF.PrintBlankLine(12);
                    outF.PrintTitleLine(12, "Lognormal GOF Test on Detected Observations Only");
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Not Enough Data to Perform GOF Test");
                }
                else if (double.IsNaN(SH_Stat) || double.IsNaN(SH_Crit_10))
                {
                    if (double.IsNaN(Lill_Stat) || double.IsNaN(Lill_Crit_10))
                    {
                        outF.PrintBlankLine(12);
                        outF.PrintTitleLine(12, "Lognormal GOF Test on Detected Observations Only");
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannot Perform GOF Test");
                    }
                    else
                    {
                        outF.PrintBlankLine(12);
                        outF.PrintTitleLine(12, "Lognormal GOF Test on Detected Observations Only");
                        // The Shapiro-Wilk rows print only when the statistic exists and either
                        // its critical value or its p-value exists. The detect count chooses
                        // between the exact and approximate labels.
                        if (!double.IsNaN(SH_Stat)) if (!double.IsNaN(SH_Crit_10) || !double.IsNaN(p_value1))
                            {
                                if (data_p <= 50)
                                {
                                    outF.PrintSplitTwoColumnTitle(col_3_1, "Shapiro Wilk Test Statistic", SForm.get_String(fp_Flag, SH_Stat), "Shapiro Wilk GOF Test");
                                    outF.PrintSplitTwoColumnTitle(col_3_1, "10% Shapiro Wilk Critical Value", SForm.get_String(fp_Flag, SH_Crit_10), FontStyle.Regular, shapiroConclusion2);
                                }
                                else if (data_p < 2001)
                                {
                                    outF.PrintSplitTwoColumnTitle(col_3_1, "Shapiro Wilk Approximate Test Statistic", SForm.get_String(fp_Flag, SH_Stat), "Shapiro Wilk GOF Test");
                                    // For 51 to 2000 detects, the second row shows the p-value
                                    // rather than the critical value, and the same Shapiro-Wilk
                                    // conclusion is attached.
                                    outF.PrintSplitTwoColumnTitle(col_3_1, "10% Shapiro Wilk P Value", SForm.get_String(fp_Flag, p_value1), FontStyle.Regular, shapiroConclusion2);
                                }

                            }

                        if (!double.IsNaN(Lill_Stat) && !double.IsNaN(Lill_Crit_10))
                        {
                            outF.PrintSplitTwoColumnTitle(col_3_1, "Lilliefors Test Statistic", SForm.get_String(fp_Flag, Lill_Stat), "Lilliefors GOF Test");
                            outF.PrintSplitTwoColumnTitle(col_3_1, "10% Lilliefors Critical Value", SForm.get_String(fp_Flag, Lill_Crit_10), FontStyle.Regular, lilliConclusion);
                        }

                        // The approximate flag implies the exact flag, so blue means at least one
                        // test passed, and red means neither did.
                        if (isApproxLog_wNDs_Normal || isExactLog_wNDs_Normal)
                        {
                            outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', shapiroConclusion);
                            // Fewer than 10 detects add a reliability note under a passing
                            // conclusion.
                            if (data_p < 10)
                            {
                                outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                            }
                        }
                        else
                        {
                            outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', shapiroConclusion);
                        }
                    }
                }
                else
                {
                    // Both Shapiro-Wilk values are present here; the output matches the branch
                    // above, including the Lilliefors rows and the combined conclusion.
                    outF.PrintBlankLine(12);
                    outF.PrintTitleLine(12, "Lognormal GOF Test on Detected Observations Only");
                    if (!double.IsNaN(SH_Stat)) if (!double.IsNaN(SH_Crit_10) || !double.IsNaN(p_value1))
                        {
                            if (data_p <= 50)
                            {
                                outF.PrintSplitTwoColumnTitle(col_3_1, "Shapiro Wilk Test Statistic", SForm.get_String(fp_Flag, SH_Stat), "Shapiro Wilk GOF Test");
                                outF.PrintSplitTwoColumnTitle(col_3_1, "10% Shapiro Wilk Critical Value", SForm.get_String(fp_Flag, SH_Crit_10), FontStyle.Regular, shapiroConclusion2);
                            }
                            else if (data_p < 2001)
                            {
                                outF.PrintSplitTwoColumnTitle(col_3_1, "Shapiro Wilk Approximate Test Statistic", SForm.get_String(fp_Flag, SH_Stat), "Shapiro Wilk GOF Test");
                                outF.PrintSplitTwoColumnTitle(col_3_1, "10% Shapiro Wilk P Value", SForm.get_String(fp_Flag, p_value1), FontStyle.Regular, shapiroConclusion2);
                            }

                        }

                    if (!double.IsNaN(Lill_Stat) && !double.IsNaN(Lill_Crit_10))
                    {
                        outF.PrintSplitTwoColumnTitle(col_3_1, "Lilliefors Test Statistic", SForm.get_String(fp_Flag, Lill_Stat), "Lilliefors GOF Test");
                        outF.PrintSplitTwoColumnTitle(col_3_1, "10% Lilliefors Critical Value", SForm.get_String(fp_Flag, Lill_Crit_10), FontStyle.Regular, lilliConclusion);
                    }

                    if (isApproxLog_wNDs_Normal || isExactLog_wNDs_Normal)
                    {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', shapiroConclusion);
                        if (data_p < 10)
                        {
                            outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                        }
                    }
                    else
                    {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', shapiroConclusion);
                    }
                }
            }

            // Printed only when the ROS log transform succeeded.
            if (!ROSFail)
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Lognormal ROS Statistics Using Imputed Non-Detects");
                outF.PrintSplitTwoBothColumns(col_2fx_2fx, "Mean in Original Scale", SForm.get_String(fp_Flag, mean_ROS_orig), "Mean in Log Scale", SForm.get_String(fp_Flag, mean_LogROS));
                outF.PrintSplitTwoBothColumns(col_2fx_2fx, "SD in Original Scale", SForm.get_String(fp_Flag, sd_ROS_orig), "SD in Log Scale", SForm.get_String(fp_Flag, sd_LogROS));
                outF.PrintSplitTwoBothColumns(col_2fx_2fx, "Geometric d_mean", SForm.get_String(fp_Flag, mean_ROS_Geo), cc_str + "% Percentile Bootstrap UCL", SForm.get_String(fp_Flag, ROS_Boot_P_UCL));
                outF.PrintSplitTwoBothColumns(col_2fx_2fx, cc_str + "% t UCL (assumes normality of ROS data)", SForm.get_String(fp_Flag, ROS_student_T_UCL), cc_str + "% BCA Bootstrap UCL", SForm.get_String(fp_Flag, ROS_Bca_UCL));
                outF.PrintSplitTwoBothColumns(col_2fx_2fx, cc_str + "% Bootstrap t UCL", SForm.get_String(fp_Flag, ROS_Boot_T_UCL), cc_str + "% H-UCL (Log ROS)", SForm.get_String(fp_Flag, ROS_H_UCL));
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Statistics using KM estimates on Logged Data and Assuming Lognormal Distribution");
            // The KM geometric mean is the exponential of the KM mean of logged values; a logged
            // mean of 1.0 prints about 2.718.
            outF.PrintSplitTwoBothColumns(col_2fx_2fx, "KM Mean (logged)", SForm.get_String(fp_Flag, KM_Mean_Log), "KM Geo Mean", SForm.get_String(fp_Flag, Math.Exp(KM_Mean_Log)));
            outF.PrintSplitTwoBothColumns(col_2fx_2fx, "KM SD (logged)", SForm.get_String(fp_Flag, KM_SD_Log), cc_str + "% Critical H Value (KM-Log)", SForm.get_String(fp_Flag, KM_HStat));

            // The H-UCL row is highlighted in blue only when the lognormal recommendation chose
            // one of the three KM H-UCL kinds. The hard-coded "95%" label matches, because this
            // flag is false only at a coefficient of 0.95.
            if (!recommend_UCLflag)
            {
                if (UCLUsed == Formatter.UCL_WNDS.KM_HUCL || UCLUsed == Formatter.UCL_WNDS.KM_T_OR_KM_HUCL || UCLUsed == Formatter.UCL_WNDS.KM_BOOT_T_OR_KM_HUCL)
                {
                    outF.PrintSplitTwoBothColumns(col_2fx_2fx, Color.Black, "KM Standard Error of Mean (logged)", SForm.get_String(fp_Flag, KM_SEM), Color.Blue, "95% H-UCL (KM -Log)", SForm.get_String(fp_Flag, KM_HUCL));
                }
                else
                {
                    outF.PrintSplitTwoBothColumns(col_2fx_2fx, "KM Standard Error of Mean (logged)", SForm.get_String(fp_Flag, KM_SEM), cc_str + "% H-UCL (KM -Log)", SForm.get_String(fp_Flag, KM_HUCL));
                }
            }
            else
            {
                outF.PrintSplitTwoBothColumns(col_2fx_2fx, "KM Standard Error of Mean (logged)", SForm.get_String(fp_Flag, KM_SEM), cc_str + "% H-UCL (KM -Log)", SForm.get_String(fp_Flag, KM_HUCL));
            }

            // For log-transformable data, the DL/2 normal and log-scale results are printed side
            // by side under two titles.
            if (is_log_trans == true)
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "DL/2 Statistics");
                outF.PrintSplitTwoTitle_Title(col_widths, "DL/2 Normal", "DL/2 Log-Transformed");
                outF.PrintSplitTwoBothColumns(col_2fx_2fx, "Mean in Original Scale", SForm.get_String(fp_Flag, mean_dlhalf), "Mean in Log Scale", SForm.get_String(fp_Flag, mean_loghalf));
                outF.PrintSplitTwoBothColumns(col_2fx_2fx, "SD in Original Scale", SForm.get_String(fp_Flag, sd_dlhalf), "SD in Log Scale", SForm.get_String(fp_Flag, sd_loghalf));
                outF.PrintSplitTwoBothColumns(col_2fx_2fx, cc_str + "% t UCL (Assumes normality)", SForm.get_String(fp_Flag, DLhalf_UCL), cc_str + "% H-Stat UCL", SForm.get_String(fp_Flag, DL_LogUCLOA));
            }
            else
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "DL/2 Statistics");
                outF.PrintSplitTwoBothColumns(col_2fx_2fx, "Mean in Original Scale", SForm.get_String(fp_Flag, mean_dlhalf), "SD in Original Scale", SForm.get_String(fp_Flag, sd_dlhalf));
                outF.PrintSplitTwoBothColumns(col_2fx_2fx, cc_str + "% t UCL (Assumes normality)", SForm.get_String(fp_Flag, DLhalf_UCL), "", "");
            }
            // This note prints whenever the DL/2 section prints.
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "DL/2 is not a recommended method, provided for comparisons and historical reasons");

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Suggested UCL to Use");

            // An empty first line comes only from Log_wNDs_Recommendation, because every other
            // branch sets text.
            if (rec_line[0] == "")
            {
                outF.PrintSplitTwoBothColumns(col_2fx_2fx, Color.Blue, "Recommendation cannot be provided", "", Color.Blue, "", "");
                // The extra explanation appears only when a lognormal test passed and the SD of
                // logged detects is known and at least 1.5.
                if ((isLog_wNDs_Normal_01 | isLog_wNDs_Normal_02) && !double.IsNaN(sd_log) && sd_log >= 1.5)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Recommendations are not available due to the sample size and skew of the input data.");
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Consult with a statistician to evaluate the adequacy of your data to support your objectives or explore alternative estimation methods.");
                    outF.PrintBlankLine(12);
                }
            }
            else
            {
                // Non-lognormal suggestions and non-0.95 coefficients print a single red message
                // instead of UCL values.
                if (recommend_UCLflag)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', rec_line[0]);
                }
                else
                {
                    // One or two blue label/value pairs are printed, depending on whether the
                    // helper returned a second line.
                    if (rec_line[1] == "")
                    {
                        outF.PrintSplitTwoBothColumns(col_2fx_2fx, Color.Blue, rec_line[0], recommendation_value_line[0], Color.Blue, "", "");
                    }
                    else
                    {
                        outF.PrintSplitTwoBothColumns(col_2fx_2fx, Color.Blue, rec_line[0], recommendation_value_line[0], Color.Blue, rec_line[1], recommendation_value_line[1]);
                    }

                    if (rec_line[2] != "")
                    {
                        outF.PrintSplitTwoBothColumns(col_2fx_2fx, Color.Blue, rec_line[2], recommendation_value_line[2], Color.Blue, "", "");
                    }
                }

                if (!recommend_UCLflag)
                {
                    // The extreme-skew caution needs both a KM_HUCL choice and an SD of logged
                    // detects above 3.5.
                    if (UCLUsed == Formatter.UCL_WNDS.KM_HUCL && sd_log > 3.5)
                    {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "The H-UCL should be used with caution if it is much larger than other UCLs.");
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Use of the H-UCL is not supported by simulations in cases of extreme skew (sd of log-transformed data > 3.5)");
                        outF.PrintBlankLine(12);
                    }
                }

                // Both warning flags start false and can only be set by Log_wNDs_Recommendation.
                if (notAvailFlag)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Warning: One or more Recommended UCL(s) not available!");
                }

                if (exceeds_max_flag)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Warning: Recommended UCL exceeds the maximum observation");
                }
            }

            // The shared recommendation note is printed only for an exactly 0.95 coefficient.
            if (ConfCoef == 0.95)
            {
                WNDS_Recommendation_Note(outF);
            }

            // The trailing blank line separates this data set from the next section in the same
            // window.
            outF.PrintBlankLine(12);
        }
        #endregion
    }
}
