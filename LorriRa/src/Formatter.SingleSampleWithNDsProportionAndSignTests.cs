/*
 * Runs a one-sample proportion test on one site's data that may contain non-detects, and produces
 * the report for a one-sample sign test on data with non-detects. The proportion body reads its
 * settings from varValTable and drops missing observations. It then computes summary statistics
 * and either a large-sample z test or a small-sample p-value, chosen by the form code, and writes
 * everything through an IOutputFormatter. The public sign-test entry creates an output window,
 * prints the settings header once, passes each site or group to the sign-test body, and shows the
 * window last. The small object, format, style, color and align arrays are reused across PrintLine
 * calls and changed in place, so a color or alignment set for one line carries over to later lines
 * until it is reset.
 */
using FarPoint.Win.Spread;
using ProLib;
using System;
using System.Drawing;
using System.Windows.Forms;
using static ProLib.BIS;
using static ProLib.PStat;
using static ProLib.SForm;

namespace LorriRa
{
    public partial class Formatter
    {

        #region Code Generation Code

        /// <summary>
        /// Reports for a single site. The site's own values are compared with the action level, and
        /// each non-detect is taken at the value stored for it. All numbers are computed first,
        /// then printed. Printing stops early when there are fewer than three detects, or when the
        /// dataset fails the non-detect check against the action level, so those cases never print
        /// a hypothesis block.
        /// </summary>
        private void HT_SS_With_NDs_Proportion_Test_Body(IOutputFormatter outputF, string siteName,
                double[] raw_site_data, double[] raw_site_detects)
        {
            // Every setting is unboxed from varValTable, so a stored value of a different boxed
            // type throws InvalidCastException here rather than being converted.
            bool full_Precision_OK = (bool)varValTable[VAR.b_FULL_PRECISION];

            // The setting read here is the one whose key ends in CC; the code uses it only through
            // 1 - alpha below.
            double alpha = (double)varValTable[VAR.d_HT_SS_WND_PROP_CC];
            double action_Level = (double)varValTable[VAR.d_HT_SS_WND_PROP_COMPLIMIT];
            double supplied_Proportion = (double)varValTable[VAR.d_HT_SS_WND_PROP_PROPORTION];
            // The form code picks the hypothesis: 0 is H0 proportion <= p0, 1 is H0 proportion >=
            // p0, and 2 is H0 proportion = p0 (two-sided). Any other value matches no branch,
            // which leaves test_Stat, critical_Value and p_Value at NaN.
            int form_Code = (int)varValTable[VAR.i_HT_SS_WND_PROP_FORM_CODE];

            int n, n_Missing, n_Detects, n_NonDetects;
            // The extrema and moments start as NaN, so a value that is never assigned prints as
            // NaN instead of a misleading zero.
            double max_Detect = double.NaN;
            double min_Detect = double.NaN;
            double max_NonDetect = double.NaN;
            double min_NonDetect = double.NaN;
            double mean = double.NaN;
            double st_Dev = double.NaN;
            double median = double.NaN;
            double percent_ND;
            int x_Count;
            double sample_Proportion;
            bool do_Not_Reject_H0 = false;
            bool is_Valid_Hypothesis_Test_Dataset;
            bool large_Approximation_OK;
            bool too_Few_Detects, some_Detects_LT_4;
            double test_Stat = double.NaN;
            double critical_Value = double.NaN;
            double p_Value = double.NaN;
            double round_Off_Alpha;

            // round_Off_Alpha is the significance level used for every decision and label below;
            // for example, a stored 0.95 gives 0.05.
            round_Off_Alpha = 1 - alpha;

            // Perform the Test
            int n_Raw_Data = calc_Number_Observations(raw_site_data);
            n_Missing = get_No_Observation_Count(n_Raw_Data, raw_site_data);
            n_Missing = get_No_Observation_Count(n_Raw_Data, raw_site_data);
            // site_Data and site_Detect are the raw arrays with missing observations removed, and
            // they stay index-aligned: entry i of site_Detect flags entry i of site_Data.
            double[] site_Data = get_Data_Fix_Data_Array(n_Raw_Data, raw_site_data, raw_site_detects);    // These are raw data fixed after processing for Missing Data
            double[] site_Detect = get_Data_Fix_Detect_Array(n_Raw_Data, raw_site_data, raw_site_detects);    // These are raw data fixed after processing for Missing Data
            // n is recounted from the cleaned array, so it excludes missing observations and is
            // the sample size used by every test call.
            n = calc_Number_Observations(site_Data);
            double[] obsData = Transform.get_Observed_Data_Array(n, site_Data, site_Detect);
            n_Detects = NDStat.get_Detect_Count(n, site_Detect);
            n_NonDetects = NDStat.get_Nondetect_Count(n, site_Detect);
            // Three detects is the minimum needed to print the test. With exactly three detects
            // the test still runs, but some_Detects_LT_4 adds the reliability warning at the end.
            too_Few_Detects = NDStat.get_Detect_Count(n, site_Detect) < 3;
            some_Detects_LT_4 = NDStat.get_Detect_Count(n, site_Detect) < 4;
            int n_Distinct = Calc.Distinct_Count(n, site_Data);

            // The count passed in is n_Detects, not n, so mean, SD and median describe the
            // detected values, which matches the printed labels "Mean of Detects", "Median of
            // Detects" and "SD of Detects".
            mean = GStat.calc_Mean(n_Detects, obsData);
            st_Dev = GStat.calc_Standard_Deviation(n_Detects, mean, obsData);
            median = GStat.calc_Median(n_Detects, obsData);

            min_NonDetect = NDStat.calc_Minimum_Nondetect(n, site_Data, site_Detect);
            max_NonDetect = NDStat.calc_Maximum_Nondetect(n, site_Data, site_Detect);

            min_Detect = NDStat.calc_Minimum_Detect(n, site_Data, site_Detect);
            max_Detect = NDStat.calc_Maximum_Detect(n, site_Data, site_Detect);

            // The division is done in floating point because of the 100.0 factor; for example, 3
            // non-detects out of 12 gives 25.00%. If n is 0, the result is NaN.
            percent_ND = 100.0 * n_NonDetects / n;

            // The exceedance count and sample proportion are taken from site_Data, non-detects
            // included at their stored values, measured against the action level; the note printed
            // later tells the reader this.
            x_Count = HT.calc_Proportion_One_Sample_xCalc_Value(n, action_Level, site_Data);
            sample_Proportion = HT.calc_Proportion_One_Sample_Proportion_Value(n, action_Level, site_Data);

            // With no non-detects, nothing can be censored at or above the action level, so the
            // validity check is skipped and the data are accepted.
            if (n_NonDetects == 0)
            {
                is_Valid_Hypothesis_Test_Dataset = true;
            }
            else
            {
                // When non-detects are present, HT decides validity from the action level and the
                // detect flags. A false result is reported later as "Some Non-detects >= Action
                // Level" and stops the test.
                is_Valid_Hypothesis_Test_Dataset = HT.is_Valid_Hypothesis_Test_Dataset(n, action_Level, site_Data, site_Detect);
            }

            // See if can be done using large approximation.
            if (HT.can_Calc_Proportion_One_Sample_Large_Test(n, supplied_Proportion))
            {
                large_Approximation_OK = true;

                // Form 1 rejects H0 when z reaches the upper critical value. do_Not_Reject_H0
                // holds only while z is strictly below it.
                if (form_Code == 0)
                {
                    // Form 1
                    test_Stat = HT.calc_Proportion_One_Sample_Large_Test_Value(n, action_Level, supplied_Proportion, site_Data);
                    critical_Value = HT.calc_Proportion_One_Sample_Large_Critical_Value_Form1(n, alpha);
                    p_Value = HT.calc_Proportion_One_Sample_Large_P_Value_Form1(test_Stat);
                    do_Not_Reject_H0 = test_Stat < critical_Value;
                }

                // Form 2 is the mirror case: H0 is kept only while z is strictly above the
                // (lower-tail) critical value returned for Form 2.
                if (form_Code == 1)
                {
                    // Form 2
                    test_Stat = HT.calc_Proportion_One_Sample_Large_Test_Value(n, action_Level, supplied_Proportion, site_Data);
                    critical_Value = HT.calc_Proportion_One_Sample_Large_Critical_Value_Form2(n, alpha);
                    p_Value = HT.calc_Proportion_One_Sample_Large_P_Value_Form2(test_Stat);
                    do_Not_Reject_H0 = test_Stat > critical_Value;
                }

                // In the two-sided form the sign of z picks the tail. For example, with a critical
                // value of 1.96, z = 2.3 fails 2.3 < 1.96 and rejects, and z = -1.5 passes -1.5 >
                // -1.96 and keeps H0.
                if (form_Code == 2)
                {
                    //// Form 3
                    test_Stat = HT.calc_Proportion_One_Sample_Large_Test_Value(n, action_Level, supplied_Proportion, site_Data);
                    critical_Value = HT.calc_Proportion_One_Sample_Large_Critical_Value_2_Sided(n, alpha);
                    p_Value = HT.calc_Proportion_One_Sample_Large_P_Value_2_Sided(test_Stat);
                    if (test_Stat > 0)
                        do_Not_Reject_H0 = test_Stat < critical_Value;
                    else
                        do_Not_Reject_H0 = test_Stat > -critical_Value;
                }
            }
            else
            {
                // Without the large approximation, the decision below uses only the p-value, so
                // critical_Value stays NaN and is not printed on this path.
                large_Approximation_OK = false;
                if (form_Code == 0)
                {
                    // Form 1
                    p_Value = HT.calc_Proportion_One_Sample_Small_P_Value_Form1(n, x_Count, supplied_Proportion);
                }
                if (form_Code == 1)
                {
                    // Form 2
                    p_Value = HT.calc_Proportion_One_Sample_Small_P_Value_Form2(n, x_Count, supplied_Proportion);
                }
                // The two-sided small-sample case still uses the large-sample statistic and its
                // two-sided p-value, which is why its report labels the value "Approximate
                // P-Value" while Forms 1 and 2 print "Exact P-Value".
                if (form_Code == 2)
                {
                    // Form 3
                    test_Stat = HT.calc_Proportion_One_Sample_Large_Test_Value(n, action_Level, supplied_Proportion, site_Data);
                    p_Value = HT.calc_Proportion_One_Sample_Large_P_Value_2_Sided(test_Stat);
                }
                // H0 is kept only when the p-value is strictly above the significance level. For
                // example, a level of 0.05 with p = 0.03 rejects, and p = 0.20 keeps H0; p exactly
                // equal to the level rejects.
                do_Not_Reject_H0 = round_Off_Alpha < p_Value;
            }

            //////////////////////////////////////   Data Have Been Possibly Updated and Summary Ready for Output
            ////////////////// Start Printing the Output

            object[] outObject = new object[1]; int[] outFormat = { 6 }; FontStyle[] outStyle = { FontStyle.Bold }; Color[] outColor = { Color.Black }; char[] outAlign = { 'l' };
            // Blank line, site name, blank line, all bold black and left aligned, to start this
            // site's section.
            outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
            outObject[0] = siteName; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
            outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);

            // The alignment switches to centered here and stays centered, including for the blank
            // line after the statistics, until a hypothesis block sets it back to left.
            outAlign[0] = 'c'; outObject[0] = "One Sample Proportion Test"; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
            outputF.PrintMessageLine(10, FontStyle.Bold, Color.Blue, 'l', "Note: All nondetects are treated as detects at values (e.g., DLs) included in Data File");
            outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
            outObject[0] = "Raw Statistics"; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);

            // Two-cell rows put the label in a right-aligned cell and the value in a left-aligned
            // cell. The style array keeps its default FontStyle (regular) because it is never
            // filled in.
            object[] rawStatsObject = new object[2];
            int[] rawStatsFormat = { 4, 1 };
            FontStyle[] rawStatsStyle = new FontStyle[2];
            Color[] rawStatsColor = { Color.Black, Color.Black };
            char[] rawStatsAlign = { 'r', 'l' };
            rawStatsObject[0] = "Number of Valid Data"; rawStatsObject[1] = get_String(full_Precision_OK, n);
            outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);
            // The missing-observation row appears only when some observations were dropped.
            if (n_Missing > 0)
            {
                rawStatsObject[0] = "Number of Missing Observations"; rawStatsObject[1] = get_String(full_Precision_OK, n_Missing);
                outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);
            }
            rawStatsObject[0] = "Number of Distinct Data"; rawStatsObject[1] = get_String(full_Precision_OK, n_Distinct);
            outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);
            rawStatsObject[0] = "Number of Non-Detects"; rawStatsObject[1] = get_String(full_Precision_OK, n_NonDetects);
            outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);
            rawStatsObject[0] = "Number of Detects"; rawStatsObject[1] = get_String(full_Precision_OK, n_Detects);
            outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);

            // All non-detect rows are skipped for fully detected data, so the min and max
            // non-detect NaN values are never printed in that case.
            if (n_NonDetects > 0)
            {
                rawStatsObject[0] = "Percent Non-Detects"; rawStatsObject[1] = percent_ND.ToString("F2") + "%";
                outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);

                rawStatsObject[0] = "Minimum Non-detect"; rawStatsObject[1] = get_String(full_Precision_OK, min_NonDetect);
                outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);

                // When the dataset failed the validity check, the maximum non-detect row is shown
                // in red to point at the value that triggered it.
                if (!is_Valid_Hypothesis_Test_Dataset)
                {
                    rawStatsColor[0] = rawStatsColor[1] = Color.Red;
                }

                rawStatsObject[0] = "Maximum Non-detect"; rawStatsObject[1] = get_String(full_Precision_OK, max_NonDetect);
                outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);

                // The shared color array is reset at once; otherwise every later statistic row
                // would also print in red.
                rawStatsColor[0] = rawStatsColor[1] = Color.Black;
            }

            rawStatsObject[0] = "Minimum Detect"; rawStatsObject[1] = get_String(full_Precision_OK, min_Detect);
            outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);
            rawStatsObject[0] = "Maximum Detect"; rawStatsObject[1] = get_String(full_Precision_OK, max_Detect);
            outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);

            rawStatsObject[0] = "Mean of Detects"; rawStatsObject[1] = get_String(full_Precision_OK, mean);
            outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);
            rawStatsObject[0] = "Median of Detects"; rawStatsObject[1] = get_String(full_Precision_OK, median);
            outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);
            rawStatsObject[0] = "SD of Detects"; rawStatsObject[1] = get_String(full_Precision_OK, st_Dev);
            outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);
            // The early return discards the already computed test results, so a site with fewer
            // than three detects gets only its raw statistics and this warning.
            if (too_Few_Detects)
            {
                outputF.PrintBlankLine(12);
                outputF.PrintWarningLine("The Data set does not have enough detects to perform hypothesis tests.");
                outputF.PrintWarningLine("Use graphical displays.");
                outputF.PrintBlankLine(12);
                return;
            }
            rawStatsObject[0] = "Number of Exceedances"; rawStatsObject[1] = get_String(full_Precision_OK, x_Count);
            outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);
            rawStatsObject[0] = "Sample Proportion of Exceedances"; rawStatsObject[1] = get_String(full_Precision_OK, sample_Proportion);
            outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);

            outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);

            if (is_Valid_Hypothesis_Test_Dataset == false)
            {
                if (n_NonDetects > 0)
                {
                    outColor[0] = Color.Red;
                    outObject[0] = "Some Non-detects >= Action Level"; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                }
                outObject[0] = "Proportion Test will not be performed"; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                return;
            }

            // The large-sample report shows the z statistic, the critical value or values, the
            // p-value and the conclusion. The decision printed comes from the critical-value
            // comparison made earlier, not from the p-value.
            if (large_Approximation_OK == true)
            {
                if (form_Code == 0)
                {
                    // Left alignment is restored for the hypothesis block, which had been centered
                    // since the title line.
                    outAlign[0] = 'l';
                    outObject[0] = "H0: Sample Proportion <= " + get_String(full_Precision_OK, supplied_Proportion).Trim() + "   (Form 1)"; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    rawStatsObject[0] = "Large Sample z-Test Statistic"; rawStatsObject[1] = get_String(full_Precision_OK, test_Stat);
                    outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);

                    // The level in the label is always formatted with full precision off, whatever
                    // the user setting, so the label stays short.
                    rawStatsObject[0] = "Critical Value (" + (get_String(false, round_Off_Alpha)).Trim() + ")"; rawStatsObject[1] = get_String(full_Precision_OK, critical_Value);
                    outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);

                    rawStatsObject[0] = "P-Value"; rawStatsObject[1] = get_String(full_Precision_OK, p_Value);
                    outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);
                    outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    outObject[0] = "Conclusion with Alpha = " + (get_String(false, round_Off_Alpha)).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    // The rejection wording states the alternative for Form 1, that the proportion
                    // exceeds p0, in red; keeping H0 is shown in blue.
                    if (!do_Not_Reject_H0)
                    {
                        outColor[0] = Color.Red;
                        outObject[0] = "   Reject H0, Conclude Sample Proportion > " + get_String(full_Precision_OK, supplied_Proportion).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    }
                    else
                    {
                        outColor[0] = Color.Blue;
                        outObject[0] = "   Do Not Reject H0, Conclude Sample Proportion <= " + get_String(full_Precision_OK, supplied_Proportion).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    }
                }
                if (form_Code == 1)
                {
                    outAlign[0] = 'l';
                    // Form 2 mirrors Form 1 with the inequalities reversed; the rejection text
                    // concludes that the proportion is below p0.
                    outObject[0] = "H0: Sample Proportion >= " + get_String(full_Precision_OK, supplied_Proportion).Trim() + "   (Form 2)"; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    rawStatsObject[0] = "Large Sample z-Test Statistic"; rawStatsObject[1] = get_String(full_Precision_OK, test_Stat);
                    outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);

                    rawStatsObject[0] = "Critical Value (" + (get_String(false, round_Off_Alpha)).Trim() + ")"; rawStatsObject[1] = get_String(full_Precision_OK, critical_Value);
                    outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);

                    rawStatsObject[0] = "P-Value"; rawStatsObject[1] = get_String(full_Precision_OK, p_Value);
                    outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);
                    outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    outObject[0] = "Conclusion with Alpha = " + (get_String(false, round_Off_Alpha)).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    if (!do_Not_Reject_H0)
                    {
                        outColor[0] = Color.Red;
                        outObject[0] = "   Reject H0, Conclude Sample Proportion < " + get_String(full_Precision_OK, supplied_Proportion).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    }
                    else
                    {
                        outColor[0] = Color.Blue;
                        outObject[0] = "   Do Not Reject H0, Conclude Sample Proportion >= " + get_String(full_Precision_OK, supplied_Proportion).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    }
                }
                if (form_Code == 2)
                {
                    outAlign[0] = 'l';
                    outObject[0] = "H0: Sample Proportion = " + get_String(full_Precision_OK, supplied_Proportion).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    rawStatsObject[0] = "Large Sample z-Test Statistic"; rawStatsObject[1] = get_String(full_Precision_OK, test_Stat);
                    outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);

                    // The two-sided level is split between the tails. For example, a level of 0.05
                    // labels the lower bound 0.025 and the upper bound 0.975.
                    double half_Alpha = round_Off_Alpha / 2;

                    // The lower bound is printed as the negated critical value, matching the
                    // comparison z > -critical_Value used in the decision.
                    rawStatsObject[0] = "Lower Critical Value (" + (get_String(false, half_Alpha)).Trim() + ")"; rawStatsObject[1] = get_String(full_Precision_OK, -critical_Value);
                    outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);

                    rawStatsObject[0] = "Upper Critical Value (" + (get_String(false, 1 - half_Alpha)).Trim() + ")"; rawStatsObject[1] = get_String(full_Precision_OK, critical_Value);
                    outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);

                    rawStatsObject[0] = "P-Value"; rawStatsObject[1] = get_String(full_Precision_OK, p_Value);
                    outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);
                    outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    outObject[0] = "Conclusion with Alpha = " + (get_String(false, round_Off_Alpha)).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    if (!do_Not_Reject_H0)
                    {
                        outColor[0] = Color.Red;
                        outObject[0] = "   Reject H0, Conclude Sample Proportion <> " + get_String(full_Precision_OK, supplied_Proportion).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    }
                    else
                    {
                        outColor[0] = Color.Blue;
                        outObject[0] = "   Do Not Reject H0, Conclude Sample Proportion = " + get_String(full_Precision_OK, supplied_Proportion).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    }
                }

                // The p-value is compared with the level again only to print a colored summary
                // line. Three separate ifs are used; if p_Value is NaN, none of them match, and
                // the blank text set on this line is printed again.
                outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                if (p_Value > round_Off_Alpha)
                {
                    outColor[0] = Color.Blue;
                    outObject[0] = "   P-Value > Alpha (" + get_String(full_Precision_OK, round_Off_Alpha).Trim() + ")";
                }
                if (p_Value < round_Off_Alpha)
                {
                    outColor[0] = Color.Red;
                    outObject[0] = "   P-Value < Alpha (" + get_String(full_Precision_OK, round_Off_Alpha).Trim() + ")";
                }
                if (p_Value == round_Off_Alpha)
                {
                    outColor[0] = Color.Blue;
                    outObject[0] = "   P-Value = Alpha (" + get_String(full_Precision_OK, round_Off_Alpha).Trim() + ")";
                }
                outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
            }
            else
            {
                if (form_Code == 0)
                {
                    // Form 1
                    outAlign[0] = 'l';
                    outObject[0] = "H0: Sample Proportion <= " + get_String(full_Precision_OK, supplied_Proportion).Trim() + "   (Form 1)"; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    rawStatsObject[0] = "Exact P-Value"; rawStatsObject[1] = get_String(full_Precision_OK, p_Value);
                    outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);
                    outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    outObject[0] = "Conclusion with Alpha = " + (get_String(false, round_Off_Alpha)).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    if (!do_Not_Reject_H0)
                    {
                        outColor[0] = Color.Red;
                        outObject[0] = "   Reject H0, Conclude Sample Proportion > " + get_String(full_Precision_OK, supplied_Proportion).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    }
                    else
                    {
                        outColor[0] = Color.Blue;
                        outObject[0] = "   Do Not Reject H0, Conclude Sample Proportion <= " + get_String(full_Precision_OK, supplied_Proportion).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    }
                }

                // Form 2 in the small-sample case concludes that the proportion is below p0 on
                // rejection, as in the large-sample wording.
                if (form_Code == 1)
                {
                    // Form 2
                    outAlign[0] = 'l';
                    outObject[0] = "H0: Sample Proportion >= " + get_String(full_Precision_OK, supplied_Proportion).Trim() + "   (Form 2)"; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    rawStatsObject[0] = "Exact P-Value"; rawStatsObject[1] = get_String(full_Precision_OK, p_Value);
                    outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);
                    outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    outObject[0] = "Conclusion with Alpha = " + (get_String(false, round_Off_Alpha)).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    if (!do_Not_Reject_H0)
                    {
                        outColor[0] = Color.Red;
                        outObject[0] = "   Reject H0, Conclude Sample Proportion < " + get_String(full_Precision_OK, supplied_Proportion).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    }
                    else
                    {
                        outColor[0] = Color.Blue;
                        outObject[0] = "   Do Not Reject H0, Conclude Sample Proportion >= " + get_String(full_Precision_OK, supplied_Proportion).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    }
                }
                if (form_Code == 2)
                {
                    // Form 3
                    outAlign[0] = 'l';
                    outObject[0] = "H0: Sample Proportion = " + get_String(full_Precision_OK, supplied_Proportion).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    rawStatsObject[0] = "Approximate P-Value"; rawStatsObject[1] = get_String(full_Precision_OK, p_Value);
                    outputF.PrintLine(rawStatsObject, rawStatsFormat, rawStatsStyle, rawStatsColor, rawStatsAlign);
                    outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    outObject[0] = "Conclusion with Alpha = " + (get_String(false, round_Off_Alpha)).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    if (!do_Not_Reject_H0)
                    {
                        outColor[0] = Color.Red;
                        outObject[0] = "   Reject H0, Conclude Sample Proportion <> " + get_String(full_Precision_OK, supplied_Proportion).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    }
                    else
                    {
                        outColor[0] = Color.Blue;
                        outObject[0] = "   Do Not Reject H0, Conclude Sample Proportion = " + get_String(full_Precision_OK, supplied_Proportion).Trim(); outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                    }
                }
                // As in the large-sample block, the p-value summary line is colored red when p is
                // below the level and blue otherwise.
                if (p_Value > round_Off_Alpha)
                {
                    outColor[0] = Color.Blue;
                    outObject[0] = "   P-Value > Alpha (" + get_String(full_Precision_OK, round_Off_Alpha).Trim() + ")";
                }
                if (p_Value < round_Off_Alpha)
                {
                    outColor[0] = Color.Red;
                    outObject[0] = "   P-Value < Alpha (" + get_String(full_Precision_OK, round_Off_Alpha).Trim() + ")";
                }
                if (p_Value == round_Off_Alpha)
                {
                    outColor[0] = Color.Blue;
                    outObject[0] = "   P-Value = Alpha (" + get_String(full_Precision_OK, round_Off_Alpha).Trim() + ")";
                }
                outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);
                outObject[0] = ""; outputF.PrintLine(outObject, outFormat, outStyle, outColor, outAlign);

            }
            if (some_Detects_LT_4)
            {
                outputF.PrintBlankLine(12);
                outputF.PrintWarningLine("When a group has fewer than 4 detects. Hypothesis test results may not be relaible.  Supplement your results with graphical displays.");
            }
        }

        /// <summary>
        /// Builds a single report window for the sign test. It prints the settings header once,
        /// then calls the sign-test body once per group when a group column is chosen, or once for
        /// the single selected column or the ISM arrays otherwise. The window is shown only after
        /// all sites are written.
        /// </summary>
        public void HT_SS_With_NDs_Sign_Test(ISelectedData selectedData)
        {
            // The created window is cast to Output and used through its IOutputFormatter
            // interface, so every print call writes into this window.
            Output outputWin = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "Sign_HT_wNDs");
            IOutputFormatter outputF = outputWin;
            int groupVar = selectedData.GetGroupColVar();
            // The column indices are wrapped in one-element arrays because GetData takes arrays of
            // value and detect columns.
            int[] x = new int[1]; int[] d = new int[1];
            x[0] = selectedData.GetSelectedXIndex(); d[0] = selectedData.GetSelectedXDetectIndex();

            String siteName = "";
            Object[] site_Data;
            Object[] site_Detect;
            String[] site_Names;
            String[] group_Names = null;
            double[] raw_site_data = null;
            double[] raw_site_detects = null;

            /////////// Start Printing the Output
            HT_SS_With_NDs_Sign_Test_Header(outputF);

            // site_Data and site_Detect come back as object arrays whose elements are double
            // arrays, one per site or group, in the same order as site_Names and group_Names.
            dal.GetData(x, d, groupVar, out site_Data, out site_Detect, out site_Names, out group_Names, true);
            // A negative groupVar means no grouping, so only the first returned element, or the
            // ISM arrays, are used.
            if (groupVar >= 0)
            {
                for (int k = 0; k < site_Data.Length; k++)
                {
                    raw_site_data = (double[])site_Data[k];
                    raw_site_detects = (double[])site_Detect[k];
                    // Each site name gets its group name appended in parentheses, so the sections
                    // stay apart in the shared window.
                    siteName = site_Names[k] + ((groupVar == -1) ? "" : (" (" + group_Names[k] + ")"));

                    HT_SS_With_NDs_Sign_Test_Body(outputF, siteName, raw_site_data, raw_site_detects);
                }
            }
            else
            {
                // A selected index of -1 means no data column; the report then runs on the value
                // and detect arrays held in BIS and names the site "ISM Data".
                if (x[0] == -1)
                {
                    siteName = "ISM Data";
                    raw_site_data = BIS.BIS_WNDS_Data;
                    raw_site_detects = BIS.BIS_WNDS_Detects;
                }
                else
                {
                    siteName = site_Names[0];
                    raw_site_data = (double[])site_Data[0]; raw_site_detects = (double[])site_Detect[0];
                }
                HT_SS_With_NDs_Sign_Test_Body(outputF, siteName, raw_site_data, raw_site_detects);
            }
            // The window is shown only after every body call has finished writing to it.
            outputWin.Show();
            LogMessage.LogInformation("Generated One Sided Sign Hypothesis Test Results for Censored Data!");
        }

        /// <summary>
        /// Prints the title and the user-selected options for the sign test. All values are read
        /// directly from varValTable, and the header makes no calculations on the data.
        /// </summary>
        private void HT_SS_With_NDs_Sign_Test_Header(IOutputFormatter outputF)
        {
            // Title format
            object[] titleObject = new object[1]; int[] titleLayout = new int[] { 12 }; FontStyle[] titleStyle = new FontStyle[] { FontStyle.Bold }; Color[] titleColor = new Color[] { Color.Black }; char[] titleAlign = new char[] { 'c' };

            // Get constants
            String confidence_Coeff = get_Confidence_Coefficient_String((double)varValTable[(VAR.d_HT_SS_WND_SIGN_CC)]) + "%";
            // These settings are read here and read again further down, just before each is
            // printed.
            Double substantial_Difference = (double)varValTable[VAR.d_HT_SS_WND_SIGN_SUBDIFF],
                action_Level = (double)varValTable[VAR.d_HT_SS_WND_SIGN_COMPLIMIT];
            int form_Code = (int)varValTable[VAR.i_HT_SS_WND_SIGN_FORM_CODE];
            /////////// Start Printing the Output
            //
            // Print Test Title
            //
            titleObject[0] = "One Sample Sign Hypothesis Test for Data Sets with Non-Detects";
            // The title uses a single wide bold centered cell.
            outputF.PrintLine(titleObject, titleLayout, titleStyle, titleColor, titleAlign);
            titleObject[0] = ""; outputF.PrintLine(titleObject, titleLayout, titleStyle, titleColor, titleAlign);

            //
            // Print Test Settings
            //
            // User selected options
            object[] outObject = new object[2];
            // The options rows use a narrow right-aligned label cell and a wider left-aligned
            // value cell.
            int[] outLayout = new int[] { 3, 9 };
            FontStyle[] outFontStyle = new FontStyle[2];
            Color[] outColorStyle = new Color[] { Color.Black, Color.Black };
            char[] outAlignStyle = new char[] { 'r', 'l' };
            outObject[0] = "User Selected Options"; outObject[1] = ""; outputF.PrintLine(outObject, outLayout, outFontStyle, outColorStyle, outAlignStyle);
            // The header line records when the report was computed, using SForm.Date_Time_String.
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);

            // pathName supplies the data file path shown in the header.
            outObject[0] = "From File   "; outObject[1] = pathName; outputF.PrintLine(outObject, outLayout, outFontStyle, outColorStyle, outAlignStyle);
            outObject[0] = "Full Precision   "; outObject[1] = ((bool)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF"; outputF.PrintLine(outObject, outLayout, outFontStyle, outColorStyle, outAlignStyle);
            confidence_Coeff = (String)(get_Confidence_Coefficient_String((double)varValTable[(VAR.d_HT_SS_WND_SIGN_CC)]) + "%");
            outObject[0] = "Confidence Coefficient   "; outObject[1] = confidence_Coeff.TrimStart(' '); outputF.PrintLine(outObject, outLayout, outFontStyle, outColorStyle, outAlignStyle);
            substantial_Difference = (double)varValTable[VAR.d_HT_SS_WND_SIGN_SUBDIFF];
            outObject[0] = "Substantial Difference   "; outObject[1] = substantial_Difference.ToString("F3");
            action_Level = (double)varValTable[VAR.d_HT_SS_WND_SIGN_COMPLIMIT];
            outObject[0] = "Action Level   "; outObject[1] = action_Level.ToString("F3"); outputF.PrintLine(outObject, outLayout, outFontStyle, outColorStyle, outAlignStyle);
            form_Code = (int)varValTable[VAR.i_HT_SS_WND_SIGN_FORM_CODE];
            // The sign test accepts four form codes: 0 and 1 are the one-sided tests against the
            // action level, 2 adds the substantial difference S to the limit, and 3 is the
            // two-sided test. A code outside 0–3 leaves the previous value in outObject[1], so
            // that row repeats the Action Level text.
            outObject[0] = "Selected Null Hypothesis   "; if (form_Code == 0) { outObject[1] = "Median <= Action Level (Form 1)"; }; if (form_Code == 1) { outObject[1] = "Median >= Action Level (Form 2)"; }; if (form_Code == 2) { outObject[1] = "Median >= Action/compliance Limit + Substantial Difference, S (Form 2)"; }; if (form_Code == 3) { outObject[1] = "Median = Action/compliance Limit (Two Sided Alternative)"; }; outputF.PrintLine(outObject, outLayout, outFontStyle, outColorStyle, outAlignStyle);
            // The alternative text is chosen from the same form code as the null-hypothesis line,
            // so the two rows always describe the same form.
            outObject[0] = "Alternative Hypothesis   "; if (form_Code == 0) { outObject[1] = "Median > the Action Level"; }; if (form_Code == 1) { outObject[1] = "Median < the Action Level"; }; if (form_Code == 2) { outObject[1] = "Median < the Action/compliance Limit + Substantial Difference, S"; }; if (form_Code == 3) { outObject[1] = "Median <> Action/compliance Limit"; }; outputF.PrintLine(outObject, outLayout, outFontStyle, outColorStyle, outAlignStyle);
        }

        #endregion Code Generation Code
    }
}
