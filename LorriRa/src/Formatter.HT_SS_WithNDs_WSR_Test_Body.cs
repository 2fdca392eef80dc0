/*
 * Runs a one-sample Wilcoxon signed rank test of one site's data against an action level and
 * writes the report to the given formatter. Settings come from varValTable. The site data are
 * cleaned of missing entries, summarised for detects and non-detects, and turned by ProLib.HT into
 * the working array that the counts, T-plus and T-minus are taken from. The sample size picks a
 * large-sample z statistic or an exact small-sample test, and hypFormChoice picks the hypothesis
 * form. Printing reuses a few label, colour and justify arrays, so a colour or alignment set for
 * one line carries into later lines until it is reassigned.
 */
using FarPoint.Win.Spread;
using ProLib;
using System;
using System.Drawing;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Runs the one-sample Wilcoxon signed rank test for one site against the action level and
        /// prints the results. hypFormChoice selects the hypothesis: 0 and 1 are Forms 1 and 2, 2
        /// is Form 2 with the substantial difference added, and 3 is two-sided. Any other value
        /// leaves the test values and keep_H0 at their defaults, and no H0 block is printed.
        /// </summary>
        private void HT_SS_With_NDs_WSR_Test_Body(IOutputFormatter outputF, string siteName, double[] raw_site_data, double[] raw_site_detects)
        {
            // full is passed to SForm.get_String for every printed value; alpha in the labels is
            // formatted with false instead, so its format does not follow this switch.
            bool full = (bool)varValTable[VAR.b_FULL_PRECISION];
            // Each setting is unboxed straight to its type, so a value stored in varValTable as
            // any other type throws InvalidCastException here, before anything is printed.
            double CC = (double)varValTable[VAR.d_HT_SS_WND_WSR_CC];
            double cmpliance_Limit = (double)varValTable[VAR.d_HT_SS_WND_WSR_COMPLIMIT];
            // start_diff is used only when hypFormChoice is 2, where it shifts the comparison
            // point upward from the action level.
            double start_diff = (double)varValTable[VAR.d_HT_SS_WND_WSR_SUBDIFF];
            int hypFormChoice = (int)varValTable[VAR.i_HT_SS_WND_WSR_FORM_CODE];
            int n, no_NDs, no_DET, n_LT, n_EQ, n_GT, xDistinct;
            bool large = false, noDetect = false, drawWarning, multipleNDs;
            // NaN defaults show up in the output if a hypothesis form leaves a value unset. critical_Lower
            // and critical_Upper are set only in the small-sample two-sided case.
            double test_Statistic = double.NaN, critical_Value = double.NaN, p_Value = double.NaN, critical_Lower = double.NaN, critical_Upper = double.NaN;
            bool keep_H0 = false;
            double stat1, stat2;
            double dl_min, dl_max, min_val, max_val, mean_val, median_val, sd_val, perc_ND,std_Form3, cc1;

            // CC is the confidence coefficient, so a CC of 0.95 gives alpha 0.05; the two-sided
            // labels then show 0.025 and 0.975.
            cc1 = 1.00 - CC; // alpha
            int no_obs = ProLib.PStat.calc_Number_Observations(raw_site_data);
            // no_obs_count is printed as the number of missing observations, and only when it is
            // above zero.
            int no_obs_count = PStat.get_No_Observation_Count(no_obs, raw_site_data);

            ProLib.PStat.get_No_Observation_Count(no_obs, raw_site_data);
            // t1 holds the data values and t2 the matching detect flags after the observation
            // fix-up; every later routine takes n from t1, so n is the count printed as valid
            // data.
            var t1 = ProLib.PStat.get_Data_Fix_Data_Array(no_obs, raw_site_data, raw_site_detects);
            var t2 = ProLib.PStat.get_Data_Fix_Detect_Array(no_obs, raw_site_data, raw_site_detects);
            n = ProLib.PStat.calc_Number_Observations(t1);
            var full_data = ProLib.Transform.get_Observed_Data_Array(n, t1, t2);

            // calc data Statistics
            no_DET = ProLib.NDStat.get_Detect_Count(n, t2);
            no_NDs = ProLib.NDStat.get_Nondetect_Count(n, t2);
            // The two thresholds split the detect count three ways: 0 to 2 detects print only a
            // warning, exactly 3 run the test and add a reliability warning, and 4 or more run it
            // without the warning.
            noDetect = (no_DET < 3);
            drawWarning = (no_DET < 4);
            // Distinct values are counted over all of t1, detects and non-detects together.
            xDistinct = ProLib.Calc.Distinct_Count(n, t1); // all Data but missing.
            mean_val = ProLib.GStat.calc_Mean(no_DET, full_data);
            sd_val = ProLib.GStat.calc_Standard_Deviation(no_DET, mean_val, full_data);
            median_val = ProLib.GStat.calc_Median(no_DET, full_data);
            min_val = ProLib.NDStat.calc_Minimum_Nondetect(n, t1, t2);
            max_val = ProLib.NDStat.calc_Maximum_Nondetect(n, t1, t2);
            dl_min = ProLib.NDStat.calc_Minimum_Detect(n, t1, t2);
            dl_max = ProLib.NDStat.calc_Maximum_Detect(n, t1, t2);
            // The multiplication by 100.0 makes this a floating-point division, so 3 non-detects
            // out of 12 give 25.0, and an n of 0 yields NaN instead of throwing.
            perc_ND = 100.0 * no_NDs / n;
            // True only when the non-detects do not all share one value, for example NDs at 0.5
            // and 1.0; a single ND level, or min and max that compare equal, leaves it false.
            multipleNDs = (min_val < max_val);
            // ht_n_data is the array the test actually ranks; the printed note states that
            // non-detects in it are replaced by DL/2.
            var ht_n_data = ProLib.HT.get_New_WSR_DL_Over_2_Array(n, t1, t2, out double[] new_TV_Array);
            // Despite its name, std_Form3 is the median of ht_n_data and is printed as the median
            // of the processed data.
            std_Form3 = ProLib.GStat.calc_Median(n, ht_n_data);
            ProLib.GStat.calc_Median(new_TV_Array.Length, new_TV_Array);
            // Form 2 compares against the action level plus the substantial difference, for
            // example 10 + 2 = 12, so the three counts and both rank sums are all measured from
            // 12; every other form measures from the action level alone.
            if (hypFormChoice == 2)
            {
                n_LT = ProLib.HT.calc_Single_Sample_Count_Below(n, cmpliance_Limit + start_diff, ht_n_data);
                n_EQ = ProLib.HT.calc_Single_Sample_Count_Equal(n, cmpliance_Limit + start_diff, ht_n_data);
                n_GT = ProLib.HT.calc_Single_Sample_Count_Above(n, cmpliance_Limit + start_diff, ht_n_data);
                stat1 = ProLib.HT.calc_Wilcoxon_Signed_Rank_Tplus_Value(n, cmpliance_Limit + start_diff, ht_n_data);
                stat2 = ProLib.HT.calc_Wilcoxon_Signed_Rank_Tminus_Value(n, cmpliance_Limit + start_diff, ht_n_data);
            }
            else
            {
                n_LT = ProLib.HT.calc_Single_Sample_Count_Below(n, cmpliance_Limit, ht_n_data);
                n_EQ = ProLib.HT.calc_Single_Sample_Count_Equal(n, cmpliance_Limit, ht_n_data);
                n_GT = ProLib.HT.calc_Single_Sample_Count_Above(n, cmpliance_Limit, ht_n_data);
                stat1 = ProLib.HT.calc_Wilcoxon_Signed_Rank_Tplus_Value(n, cmpliance_Limit, ht_n_data);
                stat2 = ProLib.HT.calc_Wilcoxon_Signed_Rank_Tminus_Value(n, cmpliance_Limit, ht_n_data);
            }

            // Exactly 20 values still use the exact small-sample tables; 21 switches to the z
            // approximation.
            large = (n > 20);
            if (large)
            {
                // The four form blocks are separate ifs, not else-ifs; at most one matches, and an
                // unmatched code leaves the NaN defaults and keep_H0 false.
                if (hypFormChoice == 0)
                {
                    // The variance of T-plus is taken from the same action level used for stat1,
                    // so the z value stays consistent with the counted ranks.
                    var varTplus = ProLib.HT.calc_Wilcoxon_Signed_Rank_varTplus(n, cmpliance_Limit, ht_n_data);
                    test_Statistic = ProLib.HT.calc_Wilcoxon_Signed_Rank_Large_Test_Statistic_Form_2(n, stat1, varTplus);
                    critical_Value = ProLib.HT.calc_Wilcoxon_Signed_Rank_Large_Critical_Value_Form1(CC);
                    p_Value = ProLib.HT.calc_Wilcoxon_Signed_Rank_Large_P_Value_Form1(test_Statistic);
                    // Form 1 keeps H0 only while z is strictly below the critical value; a z equal
                    // to it rejects.
                    keep_H0 = (test_Statistic < critical_Value);
                }

                if (hypFormChoice == 1)
                {
                    var varTplus = ProLib.HT.calc_Wilcoxon_Signed_Rank_varTplus(n, cmpliance_Limit, ht_n_data);
                    test_Statistic = ProLib.HT.calc_Wilcoxon_Signed_Rank_Large_Test_Statistic_Form_2(n, stat1, varTplus);
                    critical_Value = ProLib.HT.calc_Wilcoxon_Signed_Rank_Large_Critical_Value_Form2(CC);
                    p_Value = ProLib.HT.calc_Wilcoxon_Signed_Rank_Large_P_Value_Form2(test_Statistic);
                    // Here the comparison runs the other way: H0 is kept only when z is strictly
                    // above the critical value, and equality rejects.
                    keep_H0 = (test_Statistic > critical_Value);
                }

                if (hypFormChoice == 2)
                {
                    // The variance uses the shifted point, matching the stat1 that was computed
                    // from cmpliance_Limit + start_diff.
                    var varTplus = ProLib.HT.calc_Wilcoxon_Signed_Rank_varTplus(n, cmpliance_Limit + start_diff, ht_n_data);
                    test_Statistic = ProLib.HT.calc_Wilcoxon_Signed_Rank_Large_Test_Statistic_Form_2(n, stat1, varTplus);
                    critical_Value = ProLib.HT.calc_Wilcoxon_Signed_Rank_Large_Critical_Value_Form2(CC);
                    p_Value = ProLib.HT.calc_Wilcoxon_Signed_Rank_Large_P_Value_Form2(test_Statistic);
                    keep_H0 = (test_Statistic > critical_Value);
                }

                if (hypFormChoice == 3)
                {
                    var varTplus = ProLib.HT.calc_Wilcoxon_Signed_Rank_varTplus(n, cmpliance_Limit, ht_n_data);
                    // The two-sided case has its own statistic routine; it is this value, not
                    // z_LT_GT or z_LE_GE, that is printed and tested.
                    test_Statistic = ProLib.HT.calc_Wilcoxon_Signed_Rank_Large_Test_Statistic_2_Sided(n, stat1, varTplus);
                    critical_Value = ProLib.HT.calc_Wilcoxon_Signed_Rank_Large_Critical_Value_2_Sided(CC);
                    // The two-sided p-value combines two z variants of the same T-plus. The
                    // statistic that is printed and compared is the two-sided one in test_Statistic.
                    var z_LT_GT = ProLib.HT.calc_Wilcoxon_Signed_Rank_Large_Test_Statistic_Form_1(n, stat1, varTplus);
                    var z_LE_GE = ProLib.HT.calc_Wilcoxon_Signed_Rank_Large_Test_Statistic_Form_2(n, stat1, varTplus);
                    p_Value = ProLib.HT.calc_Wilcoxon_Signed_Rank_Large_P_Value_2_Sided(z_LT_GT, z_LE_GE);
                    // Two-sided: H0 is kept when |z| is below the upper critical value. The lower
                    // critical value is printed as -critical_Value.
                    keep_H0 = (Math.Abs(test_Statistic) < critical_Value);
                }
            }
            else
            {
                // In small samples the statistic is the raw T-plus rank sum, compared directly
                // with tabled critical values for n and CC.
                test_Statistic = stat1;
                if (hypFormChoice == 0)
                {
                    critical_Value = ProLib.HT.calc_Wilcoxon_Signed_Rank_Small_Critical_Value_Form1(n, CC);
                    p_Value = ProLib.HT.calc_Wilcoxon_Signed_Rank_Small_P_Value_Form1(n, cmpliance_Limit, ht_n_data);
                    // Form 1 exact test: H0 is kept while T-plus stays below the critical value.
                    keep_H0 = (test_Statistic < critical_Value);
                }

                if (hypFormChoice == 1)
                {
                    critical_Value = ProLib.HT.calc_Wilcoxon_Signed_Rank_Small_Critical_Value_Form2(n, CC);
                    p_Value = ProLib.HT.calc_Wilcoxon_Signed_Rank_Small_P_Value_Form2(n, cmpliance_Limit, ht_n_data);
                    // Form 2 exact test: H0 is kept while T-plus is above the critical value.
                    keep_H0 = (test_Statistic > critical_Value);
                }

                if (hypFormChoice == 2)
                {
                    critical_Value = ProLib.HT.calc_Wilcoxon_Signed_Rank_Small_Critical_Value_Form2(n, CC);
                    // The p-value for form 2 is computed at the shifted point, while the critical
                    // value depends only on n and CC.
                    p_Value = ProLib.HT.calc_Wilcoxon_Signed_Rank_Small_P_Value_Form2(n, cmpliance_Limit + start_diff, ht_n_data);
                    keep_H0 = (test_Statistic > critical_Value);
                }

                if (hypFormChoice == 3)
                {
                    critical_Lower = ProLib.HT.calc_Wilcoxon_Signed_Rank_Small_Critical_Value_2_Sided_Lower(n, CC);
                    critical_Upper = ProLib.HT.calc_Wilcoxon_Signed_Rank_Small_Critical_Value_2_Sided_Upper(n, CC);
                    p_Value = ProLib.HT.calc_Wilcoxon_Signed_Rank_Small_P_Value_2_Sided(n, cmpliance_Limit, ht_n_data);
                    // Both bounds are strict, so a T-plus equal to either one rejects; with bounds
                    // 8 and 47, T-plus 8 rejects and 9 keeps H0.
                    keep_H0 = (critical_Lower < test_Statistic && test_Statistic < critical_Upper);
                }
            }

            // These one-cell arrays drive every full-width line: width 6, bold, black,
            // left-justified at first; later code changes justify[0] and fontColors[0] in place,
            // and those changes stick.
            var headerString = new object[1];
            var dataWidth = new int[] { 6 };
            var fontStyles = new FontStyle[] { FontStyle.Bold };
            var fontColors = new Color[] { Color.Black };
            var justify = new char[] { 'l' };
            headerString[0] = "";
            outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
            headerString[0] = siteName;
            // The site name is printed on its own line between blank lines, ahead of the test
            // title.
            outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);

            headerString[0] = "";
            outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
            // From here on, full-width lines are centred until a hypothesis block sets justify
            // back to 'l'.
            justify[0] = 'c';
            headerString[0] = "One Sample Wilcoxon Signed Rank Test";
            outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);

            headerString[0] = "";
            outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
            headerString[0] = "Raw Statistics";
            outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);

            // Two-column rows pair a right-justified label (width 4) with a left-justified value
            // (width 1); fontStyles2 is left at its default, which is FontStyle.Regular.
            var inputString = new object[2];
            var columnWidth = new[] { 4, 1 };
            var fontStyles2 = new FontStyle[2];
            var fontColors2 = new[] { Color.Black, Color.Black };
            var justifies2 = new[] { 'r', 'l' };

            // print data statistics

            inputString[0] = "Number of Valid Data";
            inputString[1] = SForm.get_String(full, n);
            outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);

            // The missing-observation line appears only when there are missing entries, so the row
            // count of this table can vary between sites.
            if (no_obs_count > 0)
            {
                inputString[0] = "Number of Missing Observations";
                inputString[1] = SForm.get_String(full, no_obs_count);
                outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
            }

            inputString[0] = "Number of Distinct Data";
            inputString[1] = SForm.get_String(full, xDistinct);
            outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);

            inputString[0] = "Number of Non-Detects";
            inputString[1] = SForm.get_String(full, no_NDs);
            outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);

            inputString[0] = "Number of Detects";
            inputString[1] = SForm.get_String(full, no_DET);
            outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
            inputString[0] = "Percent Non-Detects";
            // The percentage always uses two decimals via ToString("F2"), whether or not full
            // precision is on.
            inputString[1] = perc_ND.ToString("F2") + "%";
            outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);

            inputString[0] = "Minimum Non-detect";
            inputString[1] = SForm.get_String(full, min_val);
            outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);

            inputString[0] = "Maximum Non-detect";
            inputString[1] = SForm.get_String(full, max_val);
            outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
            inputString[0] = "Minimum Detect";
            inputString[1] = SForm.get_String(full, dl_min);
            outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
            inputString[0] = "Maximum Detect";
            inputString[1] = SForm.get_String(full, dl_max);
            outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);

            inputString[0] = "Mean of Detects";
            inputString[1] = SForm.get_String(full, mean_val);
            outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
            inputString[0] = "Median of Detects";
            inputString[1] = SForm.get_String(full, median_val);
            outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);

            inputString[0] = "SD of Detects";
            inputString[1] = SForm.get_String(full, sd_val);
            outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
            // This line prints the median of the DL/2-processed array, which can differ from the
            // median of detects printed just above it.
            inputString[0] = "Median of Processed Data used in WSR";
            inputString[1] = SForm.get_String(full, std_Form3);
            outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);

            // With fewer than 3 detects the report stops after the raw statistics: the counts,
            // rank sums and test results computed above are never printed.
            if (noDetect)
            {
                outputF.PrintBlankLine(12);
                outputF.PrintWarningLine("The Data set does not have enough detects to perform hypothesis tests.");
                outputF.PrintWarningLine("Use graphical displays.");
                outputF.PrintBlankLine(12);
            }
            else
            {
                // Form 2 labels the counts with "+ S" because they were taken at the shifted
                // point; all other forms count against the action level itself.
                if (hypFormChoice == 2)
                {
                    inputString[0] = "Number Above Action Level + S";
                    inputString[1] = SForm.get_String(full, n_GT);
                    outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                    inputString[0] = "Number Equal Action Level + S";
                    inputString[1] = SForm.get_String(full, n_EQ);
                    outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                    inputString[0] = "Number Below Action Level + S";
                    inputString[1] = SForm.get_String(full, n_LT);
                    outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                }
                else
                {
                    inputString[0] = "Number Above Action Level";
                    inputString[1] = SForm.get_String(full, n_GT);
                    outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                    inputString[0] = "Number Equal Action Level";
                    inputString[1] = SForm.get_String(full, n_EQ);
                    outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                    inputString[0] = "Number Below Action Level";
                    inputString[1] = SForm.get_String(full, n_LT);
                    outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                }

                // T-plus and T-minus are printed for every form; in small samples T-plus is also
                // the exact test statistic shown below.
                inputString[0] = "T-plus";
                inputString[1] = SForm.get_String(full, stat1);
                outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                inputString[0] = "T-minus";
                inputString[1] = SForm.get_String(full, stat2);
                outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);

                headerString[0] = "";
                outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);

                // Each form block prints its H0 line, the statistic labelled by sample size, the
                // critical value, the p-value and a coloured conclusion, and each resets justify
                // to 'l' first because the earlier header left it centred.
                if (hypFormChoice == 0)
                {
                    justify[0] = 'l';
                    headerString[0] = "H0: Sample Median <= " + SForm.get_String(full, cmpliance_Limit).Trim() +
                                      "   (Form 1)";
                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                    headerString[0] = "";
                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                    if (large)
                    {
                        inputString[0] = "Large Sample z-Test Statistic";
                    }
                    else
                    {
                        inputString[0] = "Exact Test Statistic";
                    }

                    inputString[1] = SForm.get_String(full, test_Statistic);
                    outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                    // The critical value label carries alpha, e.g. "Critical Value (0.05)" when CC
                    // is 0.95.
                    inputString[0] = "Critical Value (" + SForm.get_String(false, cc1).Trim() + ")";
                    inputString[1] = SForm.get_String(full, critical_Value);
                    outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                    inputString[0] = "P-Value";
                    inputString[1] = SForm.get_String(full, p_Value);
                    outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                    headerString[0] = "";
                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                    headerString[0] = "Conclusion with Alpha = " + SForm.get_String(false, cc1).Trim();
                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                    if (keep_H0)
                    {
                        // The conclusion colour is written into the shared fontColors array: blue
                        // when H0 is kept, red when it is rejected. It stays in effect until the
                        // p-value lines overwrite it.
                        fontColors[0] = Color.Blue;
                        headerString[0] = "   Do Not Reject H0, Conclude Mean/Median <= " + SForm.get_String(full, cmpliance_Limit).Trim();
                    }
                    else
                    {
                        fontColors[0] = Color.Red;
                        headerString[0] = "   Reject H0, Conclude Mean/Median > " + SForm.get_String(full, cmpliance_Limit).Trim();
                    }

                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                }

                if (hypFormChoice == 1)
                {
                    justify[0] = 'l';
                    headerString[0] = "H0: Sample Median >= " + SForm.get_String(full, cmpliance_Limit).Trim() +
                                      "   (Form 2)";
                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                    headerString[0] = "";
                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                    if (large)
                    {
                        inputString[0] = "Large Sample z-Test Statistic";
                    }
                    else
                    {
                        inputString[0] = "Exact Test Statistic";
                    }

                    inputString[1] = SForm.get_String(full, test_Statistic);
                    outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                    inputString[0] = "Critical Value (" + SForm.get_String(false, cc1).Trim() + ")";
                    inputString[1] = SForm.get_String(full, critical_Value);
                    outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                    inputString[0] = "P-Value";
                    inputString[1] = SForm.get_String(full, p_Value);
                    outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                    headerString[0] = "";
                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                    headerString[0] = "Conclusion with Alpha = " + SForm.get_String(false, cc1).Trim();
                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                    if (keep_H0)
                    {
                        fontColors[0] = Color.Blue;
                        headerString[0] = "   Do Not Reject H0, Conclude Mean/Median >= " + SForm.get_String(full, cmpliance_Limit).Trim();
                    }
                    else
                    {
                        fontColors[0] = Color.Red;
                        headerString[0] = "   Reject H0, Conclude Mean/Median < " + SForm.get_String(full, cmpliance_Limit).Trim();
                    }

                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                }

                if (hypFormChoice == 2)
                {
                    justify[0] = 'l';
                    // The form 2 hypothesis line shows the action level and the substantial
                    // difference separately, e.g. "10 + 2", rather than their sum.
                    headerString[0] = "H0: Sample Median >= " + SForm.get_String(full, cmpliance_Limit).Trim() + " + " +
                                      SForm.get_String(full, start_diff).Trim() + " (Form 2)";
                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                    headerString[0] = "";
                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                    if (large)
                    {
                        inputString[0] = "Large Sample z-Test Statistic";
                    }
                    else
                    {
                        inputString[0] = "Exact Test Statistic";
                    }

                    inputString[1] = SForm.get_String(full, test_Statistic);
                    outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                    inputString[0] = "Critical Value (" + SForm.get_String(false, cc1).Trim() + ")";
                    inputString[1] = SForm.get_String(full, critical_Value);
                    outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                    inputString[0] = "P-Value";
                    inputString[1] = SForm.get_String(full, p_Value);
                    outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                    headerString[0] = "";
                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                    headerString[0] = "Conclusion with Alpha = " + SForm.get_String(false, cc1).Trim();
                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                    if (keep_H0)
                    {
                        fontColors[0] = Color.Blue;
                        headerString[0] = "  Do Not Reject H0, Conclude Mean/Median >= " + SForm.get_String(full, cmpliance_Limit).Trim() + " + " +
                                          SForm.get_String(full, start_diff).Trim();
                    }
                    else
                    {
                        fontColors[0] = Color.Red;
                        headerString[0] = "  Reject H0, Conclude Mean/Median < " + SForm.get_String(full, cmpliance_Limit).Trim() + " + " +
                                          SForm.get_String(full, start_diff).Trim();
                    }

                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                }

                if (hypFormChoice == 3)
                {
                    justify[0] = 'l';
                    // Form 3 is two-sided, so the conclusion below uses "=" or "<>" instead of a
                    // one-sided inequality.
                    headerString[0] = "H0: Sample Median = " + SForm.get_String(full, cmpliance_Limit).Trim();
                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                    headerString[0] = "";
                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                    if (large)
                    {
                        inputString[0] = "Large Sample z-Test Statistic";
                    }
                    else
                    {
                        inputString[0] = "Exact Test Statistic";
                    }

                    inputString[1] = SForm.get_String(full, test_Statistic);
                    outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                    // The large-sample critical value is symmetric, so the lower bound is -critical_Value.
                    // Small samples use separate tabled bounds.
                    if (large)
                    {
                        // Both two-sided bounds are labelled with alpha split across the tails;
                        // with alpha 0.05 the labels read 0.025 and 0.975.
                        inputString[0] = "Lower Critical Value (" + SForm.get_String(false, cc1 / 2).Trim() + ")";
                        // The large-sample z test is symmetric, so one critical value serves both
                        // tails and the lower bound is printed as its negative.
                        inputString[1] = SForm.get_String(full, -critical_Value);
                        outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                        inputString[0] = "Upper Critical Value (" + SForm.get_String(false, 1 - cc1 / 2).Trim() + ")";
                        inputString[1] = SForm.get_String(full, critical_Value);
                        outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                    }
                    else
                    {
                        inputString[0] = "Lower Critical Value (" + SForm.get_String(false, cc1 / 2).Trim() + ")";
                        // The small-sample bounds are the tabled values set only in this case, so
                        // they are printed as computed, not mirrored.
                        inputString[1] = SForm.get_String(full, critical_Lower);
                        outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                        inputString[0] = "Upper Critical Value (" + SForm.get_String(false, 1 - cc1 / 2).Trim() + ")";
                        inputString[1] = SForm.get_String(full, critical_Upper);
                        outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                    }

                    inputString[0] = "P-Value";
                    inputString[1] = SForm.get_String(full, p_Value);
                    outputF.PrintLine(inputString, columnWidth, fontStyles2, fontColors2, justifies2);
                    headerString[0] = "";
                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                    headerString[0] = "Conclusion with Alpha = " + SForm.get_String(false, cc1).Trim();
                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                    if (keep_H0)
                    {
                        fontColors[0] = Color.Blue;
                        headerString[0] = "   Do Not Reject H0, Conclude Mean/Median = " +
                                         SForm.get_String(full, cmpliance_Limit).Trim();
                    }
                    else
                    {
                        fontColors[0] = Color.Red;
                        headerString[0] = "   Reject H0, Conclude Mean/Median <> " + SForm.get_String(full, cmpliance_Limit).Trim();
                    }

                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                }

                // The p-value line is independent of the keep_H0 decision. If p_Value is NaN, none of the
                // three comparisons holds, and the line reprints whatever headerString last held.
                if (p_Value > cc1)
                {
                    fontColors[0] = Color.Blue;
                    // This line formats alpha with the full-precision setting, unlike the
                    // conclusion line above, so the two may show alpha with different digits.
                    headerString[0] = "   P-Value > Alpha (" + SForm.get_String(full, cc1).Trim() + ")";
                }

                if (p_Value < cc1)
                {
                    fontColors[0] = Color.Red;
                    headerString[0] = "   P-Value < Alpha (" + SForm.get_String(full, cc1).Trim() + ")";
                }

                // Exact equality is checked last. It applies only when the p-value and alpha are
                // bitwise equal doubles and prints blue, like the greater-than case.
                if (p_Value == cc1)
                {
                    fontColors[0] = Color.Blue;
                    headerString[0] = "   P-Value = Alpha (" + SForm.get_String(full, cc1).Trim() + ")";
                }

                outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);

                headerString[0] = "";
                // This blank line uses whatever colour the p-value line left in fontColors[0].
                outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);

                // Shown only when the non-detects carry more than one value, so a single common
                // detection limit prints no such notice.
                if (multipleNDs)
                {
                    fontColors[0] = Color.Blue;
                    headerString[0] = "Dataset contains multiple Non-Detect values!";
                    outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);
                }

                // The DL/2 note is printed in red after every completed test, for all four forms
                // and both sample sizes.
                fontColors[0] = Color.Red;
                headerString[0] = "    All NDs are replaced by their respective DL/2";
                outputF.PrintLine(headerString, dataWidth, fontStyles, fontColors, justify);

                // Inside this branch at least 3 detects are present, so this warning appears only
                // when the count is exactly 3.
                if (drawWarning)
                {
                    outputF.PrintBlankLine(12);
                    outputF.PrintWarningLine("When a group has fewer than 4 detects. Hypothesis test results may not be relaible.  " +
                                      "Supplement your results with graphical displays.");
                    outputF.PrintBlankLine(12);
                }
            }
        }
    }
}
