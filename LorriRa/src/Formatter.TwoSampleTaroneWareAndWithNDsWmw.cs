/*
 * Builds report text for two-sample comparisons of data with non-detects, writing everything
 * through an IOutputFormatter. HT_TS_wNDs_WMW is the public entry point. It pulls two samples and
 * their detect arrays from the selected data, opens an output window, writes the header from
 * HT_TS_wNDs_WMW_Header, hands the samples to HT_TS_wNDs_WMW_Body, and only then shows the window.
 * HT_TS_wNDs_Tarone_Ware_Body is a separate body routine that adjusts both samples, computes
 * summary statistics and a test decision, then prints a summary table followed by either the test
 * results or an error message. The header and the Tarone-Ware body both read their options
 * (precision, confidence coefficient, form code, substantial difference) from the shared
 * varValTable, each under its own set of keys.
 */
using FarPoint.Win.Spread;

using ProLib;
using System;
using System.IO;
using System.Windows.Forms;

namespace LorriRa
{
    public partial class Formatter
    {
        // These methods belong to the part of LorriRa that is associated with the hypothesis testing tests (and the errors, etc.).
        // This includes the methods that perform the actual output formatting.

        private void HT_TS_wNDs_Tarone_Ware_Body(IOutputFormatter outputF, string sample1Name, string sample2Name, double[] raw_sample1_data, double[] raw_sample1_detects,
                                                double[] raw_sample2_data, double[] raw_sample2_detects)
        {
            // raw sample 1 and sample 2 data come in from the input gateway and need to be cleaned up in various ways,
            // e.g. adjust for missing values, impact bad data points, re-adjust ND portion of sample to accomodate bad data points, etc.
            int s2_n_observations = raw_sample2_data.Length;
            // Takes a paired value array and detect array for each sample and reads its options
            // from varValTable. It computes every number before printing anything. The summary
            // table is printed even when a sample has no detects; in that case only the test
            // section is replaced by an error message. The counts taken from the raw lengths here
            // are replaced further down by counts recomputed from the adjusted arrays, so no later
            // step uses the raw lengths.
            int s1_n_observations = raw_sample1_data.Length;
            // This flag is passed to every SForm.get_String call below, so it changes the
            // formatting of all numeric cells except the two percent cells, which always use a
            // fixed two-decimal format.
            bool full_precision_OK = (bool)varValTable[VAR.b_FULL_PRECISION];              // full precision display is enabled or not
            // Compared against FORM.FORM_1, FORM_2, FORM_2_WITH_SUBDIFF and TWO_SIDED. Both the
            // calculation block and the printing block branch on this value, so a new form needs a
            // matching branch in each.
            int formCode = (int)varValTable[VAR.i_HT_TS_WND_TARONE_WARE_FORM_CODE];       // hypothesis form
            // Only the FORM_2_WITH_SUBDIFF path reads this value. It is passed into the adjustment
            // of sample 2 and also appears in the printed null hypothesis and the conclusion
            // phrase.
            double Subdiff = (double)varValTable[VAR.d_HT_TS_WND_TARONE_WARE_SUBDIFF];
            double cc = (double)varValTable[VAR.d_HT_TS_WND_TARONE_WARE_CC];              // confidence coefficient desired
            // Alpha is the significance level shown in the labels and used in the final p-value
            // comparison; for cc = 0.95 it is 0.05. The two-sided printing branch halves it for
            // its critical-value labels and then restores it.
            double alpha = 1.0 - cc;
            double z;
            // All three results start as NaN. They stay NaN when the test block is skipped or when
            // formCode matches none of the four branches.
            double wmw_statistic = double.NaN;			                            // test statistic
            double quantile = double.NaN;
            double pValue = double.NaN;

            int numSample1MissingDataValues;
            int numSample2MissingDataValues;

            // accept_H0 alone selects the conclusion phrase. The later "P-Value >= alpha" line is
            // decided separately from pValue, so this method does not tie the two together.
            bool accept_H0 = false;
            string hypoTestingPhrase = "";
            bool errorDetected = false;

            // z has the same value as alpha and is used only as the probability passed to the form
            // 1 quantile.
            z = 1.0 - cc;

            // Each sample goes through the same four steps in this order: count, count missing
            // values, build the adjusted value and detect arrays from the raw pair, then recount
            // on the adjusted values. The missing-value count needs the first count. Everything
            // after this block uses only the adjusted arrays and the recount.
            s1_n_observations = PStat.calc_Number_Observations(raw_sample1_data);
            numSample1MissingDataValues = PStat.get_No_Observation_Count(s1_n_observations, raw_sample1_data);
            double[] s1_Data = PStat.get_Data_Fix_Data_Array(s1_n_observations, raw_sample1_data, raw_sample1_detects);
            double[] s1_Detects = PStat.get_Data_Fix_Detect_Array(s1_n_observations, raw_sample1_data, raw_sample1_detects);
            // From here on, s1_n_observations is the count of the adjusted array. Every later
            // statistic and the "Number of Valid Data" row use this count.
            s1_n_observations = PStat.calc_Number_Observations(s1_Data);

            // Same sequence as sample 1. The two samples are processed independently and can end
            // with different counts.
            s2_n_observations = PStat.calc_Number_Observations(raw_sample2_data);
            numSample2MissingDataValues = PStat.get_No_Observation_Count(s2_n_observations, raw_sample2_data);
            double[] s2_Data = PStat.get_Data_Fix_Data_Array(s2_n_observations, raw_sample2_data, raw_sample2_detects);
            double[] s2_Detects = PStat.get_Data_Fix_Detect_Array(s2_n_observations, raw_sample2_data, raw_sample2_detects);
            s2_n_observations = PStat.calc_Number_Observations(s2_Data);

            int n1Unique = Calc.Distinct_Count(s1_n_observations, s1_Data);
            int n2Unique = Calc.Distinct_Count(s2_n_observations, s2_Data);
            // The detect counts below are derived from these non-detect counts by subtraction. For
            // example, 10 observations with 3 non-detects leaves 7 detects, and the no-detect
            // error check rests on that result.
            int s1_n_NDs = HT.calc_Gehan_Number_of_Nondetects(s1_n_observations, s1_Detects);
            int s2_n_NDs = HT.calc_Gehan_Number_of_Nondetects(s2_n_observations, s2_Detects);
            int s1_n_Detects = s1_n_observations - s1_n_NDs;
            int s2_n_Detects = s2_n_observations - s2_n_NDs;

            // The percent values are scaled by 100, while s1_PD and s2_PD stay as fractions; 3
            // non-detects out of 8 gives 37.5 and 0.625. The operands are doubles, so a zero
            // observation count gives NaN or infinity here instead of an exception.
            double s1_PND = ((double)s1_n_NDs / (double)s1_n_observations) * 100.0;
            double s1_PD = (double)s1_n_Detects / (double)s1_n_observations;
            double s2_PND = ((double)s2_n_NDs / (double)s2_n_observations) * 100.0;
            double s2_PD = (double)s2_n_Detects / (double)s2_n_observations;

            // we can't perform the analysis where one or both groups has no detected observations
            errorDetected = (s1_n_Detects == 0 || s2_n_Detects == 0);

            // sample 1
            double s1_Minimum_Nondetect = NDStat.calc_Minimum_Nondetect(s1_n_observations, s1_Data, s1_Detects);
            // These minimum, maximum, median, mean and spread values for both samples are computed
            // before errorDetected is acted on. The summary table therefore gets them in the
            // normal path and the error path alike. With no detects in a sample, the detect-based
            // values are whatever the called methods return for that case.
            double s2_Minimum_Nondetect = NDStat.calc_Minimum_Nondetect(s2_n_observations, s2_Data, s2_Detects);
            double s1_Minimim_Detect = NDStat.calc_Minimum_Detect(s1_n_observations, s1_Data, s1_Detects);
            double s2_Minimim_Detect = NDStat.calc_Minimum_Detect(s2_n_observations, s2_Data, s2_Detects);

            double s1_Maximum_Nondetect = NDStat.calc_Maximum_Nondetect(s1_n_observations, s1_Data, s1_Detects);
            double s2_Maximum_Nondetect = NDStat.calc_Maximum_Nondetect(s2_n_observations, s2_Data, s2_Detects);
            double s1_Maximum_Detect = NDStat.calc_Maximum_Detect(s1_n_observations, s1_Data, s1_Detects);
            double s2_Maximum_Detect = NDStat.calc_Maximum_Detect(s2_n_observations, s2_Data, s2_Detects);

            double s1_Median_Detect = NDStat.calc_Median_Detect(s1_n_observations, s1_Data, s1_Detects);
            double s2_Median_Detect = NDStat.calc_Median_Detect(s2_n_observations, s2_Data, s2_Detects);

            // calc_Mean and calc_Median receive only the adjusted values, without the detect
            // arrays, so non-detect entries count at the values stored in s1_Data and s2_Data.
            double s1_Mean = GStat.calc_Mean(s1_n_observations, s1_Data);
            double s2_Mean = GStat.calc_Mean(s2_n_observations, s2_Data);
            double s1_Median = GStat.calc_Median(s1_n_observations, s1_Data);
            double s2_Median = GStat.calc_Median(s2_n_observations, s2_Data);

            // The observed mean and variance take the detect arrays. The standard deviation is
            // then derived from the variance by GStat.calc_Standard_Deviation, so the "SD of
            // Detects" row follows whatever the variance call returns.
            double s1_ND_Mean = NDStat.calc_Observed_Mean(s1_n_observations, s1_Data, s1_Detects);
            double s2_ND_Mean = NDStat.calc_Observed_Mean(s2_n_observations, s2_Data, s2_Detects);
            double s1_ND_Var = NDStat.calc_Observed_Variance(s1_n_observations, s1_Data, s1_Detects);
            double s2_ND_Var = NDStat.calc_Observed_Variance(s2_n_observations, s2_Data, s2_Detects);
            double s1_ND_SD = GStat.calc_Standard_Deviation(s1_ND_Var);
            double s2_ND_SD = GStat.calc_Standard_Deviation(s2_ND_Var);

            // The values from these KM calls go straight to the "KM Mean" and "KM SD" rows of the
            // table and nowhere else.
            double s1_KM_Mean = KM.calc_Kaplan_Meier_Mean(s1_n_observations, s1_Data, s1_Detects);
            double s2_KM_Mean = KM.calc_Kaplan_Meier_Mean(s2_n_observations, s2_Data, s2_Detects);
            double s1_KM_stdev = KM.calc_Kaplan_Meier_Standard_Deviation(s1_n_observations, s1_Data, s1_Detects);
            double s2_KM_stdev = KM.calc_Kaplan_Meier_Standard_Deviation(s2_n_observations, s2_Data, s2_Detects);

            // When a sample has no detects, this whole block is skipped. The method then returns
            // before the test section is printed, so the NaN results are never shown.
            if (!errorDetected)
            {
                // The separate ifs (not else-ifs) are mutually exclusive, because formCode holds
                // one value. A code outside 0..3 leaves every result at NaN.
                if (formCode == (int)FORM.FORM_1)
                {
                    // form 1
                    quantile = Calc.Normal_Quantile(z);
                    // Both samples are passed as they were adjusted above. Only the
                    // substantial-difference branch alters sample 2 before this call.
                    wmw_statistic = HT.Tarone_Ware_Statistic(s1_n_observations, s1_Data, s1_Detects, s2_n_observations, s2_Data, s2_Detects);
                    // H0 is kept only when the statistic is strictly below the critical value, so
                    // a statistic exactly equal to it leads to rejection.
                    accept_H0 = (wmw_statistic < quantile);
                    hypoTestingPhrase = HT.get_Form_1_Sample1_Sample2_String(accept_H0);
                    // Upper-tail p-value: one minus the CDF at the statistic. A larger statistic
                    // gives a smaller p-value, which matches the rejection direction just above.
                    pValue = 1.0 - Calc.Normal_CDF(wmw_statistic);
                }
                if (formCode == (int)FORM.FORM_2)
                {
                    // form 2
                    quantile = Calc.Normal_Quantile(cc);
                    wmw_statistic = HT.Tarone_Ware_Statistic(s1_n_observations, s1_Data, s1_Detects, s2_n_observations, s2_Data, s2_Detects);
                    // H0 is kept only when the statistic is strictly above the critical value, so
                    // equality leads to rejection.
                    accept_H0 = (wmw_statistic > quantile);
                    hypoTestingPhrase = HT.get_Form_2_Sample1_Sample2_String(accept_H0);
                    // Lower-tail p-value: the CDF at the statistic itself, the mirror image of the
                    // form 1 calculation.
                    pValue = Calc.Normal_CDF(wmw_statistic);
                }
                if (formCode == (int)FORM.FORM_2_WITH_SUBDIFF)
                {
                    // form 2
                    quantile = Calc.Normal_Quantile(cc);
                    // Sample 2 values are replaced by the array returned from the adjustment call
                    // that takes Subdiff. s2_n_observations and s2_Detects are passed alongside it
                    // unchanged.
                    wmw_statistic = HT.Tarone_Ware_Statistic(s1_n_observations, s1_Data, s1_Detects, s2_n_observations,
                                    HT.Tarone_Ware_Adjust_Back_Data_For_Substantial_Difference(s2_n_observations, Subdiff, s2_Data, s2_Detects), s2_Detects);
                    accept_H0 = (wmw_statistic > quantile);
                    // This overload also receives Subdiff, so the conclusion phrase can include
                    // the difference.
                    hypoTestingPhrase = HT.get_Form_2_Sample1_Sample2_String(accept_H0, Subdiff);
                    pValue = Calc.Normal_CDF(wmw_statistic);
                }
                if (formCode == (int)FORM.TWO_SIDED)
                {
                    // form 3
                    double cc_over2 = (1.0 - cc) / (2.0);
                    // The upper-tail quantile is taken at (1 - cc) / 2, so for cc = 0.95 it is
                    // about +1.96, usually positive.
                    // Both branches below form the interval between -|quantile| and +|quantile|,
                    // whatever the sign.
                    quantile = Calc.Normal_Quantile(cc_over2);
                    // The two-sided form calls the statistic with both samples unadjusted, exactly
                    // as form 1 and plain form 2 do.
                    wmw_statistic = HT.Tarone_Ware_Statistic(s1_n_observations, s1_Data, s1_Detects, s2_n_observations, s2_Data, s2_Detects);
                    // Math.Abs never returns a negative value, so the comparison against whichever
                    // bound is negative always holds, and each branch reduces to |statistic| <
                    // |quantile|. For example, quantile 1.96 with statistic -2.1 gives 2.1, which
                    // is not below 1.96, so H0 is rejected. A quantile of exactly 0 takes the else
                    // branch and always rejects. A NaN quantile also rejects, because every
                    // comparison with NaN is false.
                    if (quantile > 0.0)
                    {
                        accept_H0 = (((-quantile) < Math.Abs(wmw_statistic)) && (Math.Abs(wmw_statistic) < quantile));
                    }
                    else
                    {
                        accept_H0 = ((quantile < Math.Abs(wmw_statistic)) && (Math.Abs(wmw_statistic) < (-quantile)));
                    }
                    // The phrase depends only on accept_H0, just as in the one-sided forms.
                    hypoTestingPhrase = HT.get_Form_3_Sample1_Sample2_String(accept_H0);
                    // The two-sided p-value comes from its own HT call rather than from
                    // Calc.Normal_CDF as in the one-sided forms.
                    pValue = HT.calc_P_Value_2_Sided(wmw_statistic);
                }
            }

            // print title and data
            outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
            // Every PrintLine call passes parallel arrays with one element per cell: the text, an
            // int, a FontStyle, a Color and a char. A cell added to any row needs an entry in all
            // five arrays. The sample titles are printed before the error check, so they always
            // appear.
            outputF.PrintLine(new object[] { "Sample 1 Data: " + sample1Name }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
            outputF.PrintLine(new object[] { "Sample 2 Data: " + sample2Name }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'l' });

            // print data summaries
            outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
            // The whole summary table below is printed whether or not errorDetected is set.
            outputF.PrintLine(new object[] { "Raw Statistics" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'c' });
            // The column heading row passes three cells, while the data rows below pass a fourth,
            // empty cell.
            outputF.PrintLine(new string[] { "", "Sample 1", "Sample 2" }, new int[] { 4, 1, 2 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l' });
            // Counts are cast to double so they go through the same SForm.get_String formatting as
            // the statistics, which means the full-precision flag affects them too.
            outputF.PrintLine(new string[] { "Number of Valid Data    ", SForm.get_String(full_precision_OK, (double)s1_n_observations), SForm.get_String(full_precision_OK, (double)s2_n_observations), "" },
                new int[] { 4, 1, 1, 1 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            // This row appears only when at least one sample had missing values. The counts were
            // taken from the raw arrays, before adjustment.
            if (numSample1MissingDataValues > 0 || numSample2MissingDataValues > 0)
            {
                outputF.PrintLine(new string[] { "Number of Missing Observations    ", SForm.get_String(full_precision_OK, (double)numSample1MissingDataValues), SForm.get_String(full_precision_OK, (double)numSample2MissingDataValues), "" },
                    new int[] { 4, 1, 1, 1 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                    new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            }
            // These counts come from the adjusted arrays, so together they add up to the "Number
            // of Valid Data" row, not to the raw lengths.
            outputF.PrintLine(new string[] { "Number of Non-Detects    ", SForm.get_String(full_precision_OK, (double)s1_n_NDs), SForm.get_String(full_precision_OK, (double)s2_n_NDs), "" }, new int[] { 4, 1, 1, 1 },
                new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new string[] { "Number of Detects    ", SForm.get_String(full_precision_OK, (double)s1_n_Detects), SForm.get_String(full_precision_OK, (double)s2_n_Detects), "" }, new int[] { 4, 1, 1, 1 },
                new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new string[] { "Minimum Non-Detect    ", SForm.get_String(full_precision_OK, s1_Minimum_Nondetect), SForm.get_String(full_precision_OK, s2_Minimum_Nondetect), "" }, new int[] { 4, 1, 1, 1 },
                new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new string[] { "Maximum Non-Detect    ", SForm.get_String(full_precision_OK, s1_Maximum_Nondetect), SForm.get_String(full_precision_OK, s2_Maximum_Nondetect), "" }, new int[] { 4, 1, 1, 1 },
                new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            // These two cells bypass SForm and always use two decimals followed by a percent sign,
            // so 37.5 prints as "37.50%" whatever full_precision_OK is. ToString uses the current
            // culture's decimal separator.
            outputF.PrintLine(new string[] { "Percent Non-detects    ", s1_PND.ToString("F2") + "%", s2_PND.ToString("F2") + "%", "" },
                new int[] { 4, 1, 1, 1 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new string[] { "Minimum Detect    ", SForm.get_String(full_precision_OK, s1_Minimim_Detect), SForm.get_String(full_precision_OK, s2_Minimim_Detect), "" }, new int[] { 4, 1, 1, 1 },
                new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new string[] { "Maximum Detect    ", SForm.get_String(full_precision_OK, s1_Maximum_Detect), SForm.get_String(full_precision_OK, s2_Maximum_Detect), "" }, new int[] { 4, 1, 1, 1 },
                new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            // The "of Detects" rows show the observed values computed with the detect arrays, not
            // the plain GStat mean and median computed above.
            outputF.PrintLine(new string[] { "Mean of Detects    ", SForm.get_String(full_precision_OK, s1_ND_Mean), SForm.get_String(full_precision_OK, s2_ND_Mean), "" }, new int[] { 4, 1, 1, 1 },
                new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new string[] { "Median of Detects    ", SForm.get_String(full_precision_OK, s1_Median_Detect), SForm.get_String(full_precision_OK, s2_Median_Detect), "" }, new int[] { 4, 1, 1, 1 },
                new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new string[] { "SD of Detects    ", SForm.get_String(full_precision_OK, s1_ND_SD), SForm.get_String(full_precision_OK, s2_ND_SD), "" }, new int[] { 4, 1, 1, 1 },
                new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            // The KM rows are printed for both samples even in the error path, using the values
            // computed before the check.
            outputF.PrintLine(new string[] { "KM Mean    ", SForm.get_String(full_precision_OK, s1_KM_Mean), SForm.get_String(full_precision_OK, s2_KM_Mean), "" }, new int[] { 4, 1, 1, 1 },
                new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new string[] { "KM SD    ", SForm.get_String(full_precision_OK, s1_KM_stdev), SForm.get_String(full_precision_OK, s2_KM_stdev), "" }, new int[] { 4, 1, 1, 1 },
                new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });

            outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'c' });
            // The centred section title is printed before the error check, so the error message
            // appears under it.
            outputF.PrintLine(new object[] { "Sample 1 vs Sample 2 Tarone-Ware Test" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'c' });
            outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'c' });

            // This is the only early return. The error path prints two lines and skips the
            // hypothesis section, the p-value line and the closing PrintSubHeading.
            if (errorDetected)
            {
                // So, we can't perform the analysis where one or both groups have no detected observations
                outputF.PrintLine(new object[] { "There are no detects in at least on of the groups - no analysis will be performed!" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Red }, new char[] { 'c' });
                outputF.PrintLine(new object[] { "Graphical displays may be helpful!" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Blue }, new char[] { 'c' });
                return;
            }

            // The four printing branches mirror the four calculation branches and test the same
            // formCode. With an unknown code none of them prints, and only the final p-value line
            // and the closing sub-heading follow.
            if (formCode == (int)FORM.FORM_1)
            {
                // The printed H0 text is fixed for each form. The wording that says whether it is
                // rejected comes from hypoTestingPhrase, set in the calculation block.
                outputF.PrintLine(new object[] { "H0: Mean/Median of Sample 1 <= Mean/Median of Sample 2" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                // print results of TEST
                outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new string[] { "TW Statistic", SForm.get_String(full_precision_OK, wmw_statistic) }, new int[] { 4, 1 },
                            new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular }, new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black },
                            new char[] { 'r', 'l' });
                // The label carries alpha in brackets, trimmed of SForm padding, and the value is
                // the quantile computed for this form.
                outputF.PrintLine(new string[] { "TW Critical Value (" + SForm.get_String(full_precision_OK, alpha).Trim() + ")", SForm.get_String(full_precision_OK, quantile) },
                            new int[] { 4, 1 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                            new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new string[] { "P-Value", SForm.get_String(full_precision_OK, pValue) }, new int[] { 4, 1 },
                            new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular }, new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black },
                            new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                // The conclusion heading repeats alpha and is followed by the indented phrase
                // chosen from accept_H0.
                outputF.PrintLine(new object[] { "Conclusion with Alpha = " + SForm.get_String(full_precision_OK, alpha).Trim() }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "    " + hypoTestingPhrase }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
            }

            if (formCode == (int)FORM.FORM_2)
            {
                // Same layout as form 1: H0 text, blank line, statistic, critical value, p-value,
                // then the conclusion.
                outputF.PrintLine(new object[] { "H0: Mean/Median of Sample 1 >= Mean/Median of Sample 2" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                // print results of TEST
                outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new string[] { "TW Statistic", SForm.get_String(full_precision_OK, wmw_statistic) }, new int[] { 4, 1 },
                            new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular }, new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black },
                            new char[] { 'r', 'l' });
                // For form 2 the printed critical value is the quantile taken at cc, while the
                // label still shows alpha.
                outputF.PrintLine(new string[] { "TW Critical Value (" + SForm.get_String(full_precision_OK, alpha).Trim() + ")", SForm.get_String(full_precision_OK, quantile) }, new int[] { 4, 1 },
                            new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                            new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new string[] { "P-Value", SForm.get_String(full_precision_OK, pValue) }, new int[] { 4, 1 },
                            new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular }, new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black },
                            new char[] { 'r', 'l' });
                // print conclusion
                outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "Conclusion with Alpha = " + SForm.get_String(full_precision_OK, alpha).Trim() }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "    " + hypoTestingPhrase }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
            }

            if (formCode == (int)FORM.FORM_2_WITH_SUBDIFF)
            {
                // The null hypothesis text appends Subdiff as formatted by SForm.get_String and
                // trimmed, so the shifted comparison is visible in the report.
                outputF.PrintLine(new object[] { "H0: Mean/Median of Sample 1 >= Mean/Median of Sample 2 + " + SForm.get_String(full_precision_OK, Subdiff).Trim() }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                // print results of TEST
                outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new string[] { "TW Statistic", SForm.get_String(full_precision_OK, wmw_statistic) }, new int[] { 4, 1 },
                            new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular }, new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black },
                            new char[] { 'r', 'l' });
                // The critical value printed here is the same quantile plain form 2 uses; the
                // substantial difference shows up only in the sample 2 input and the text.
                outputF.PrintLine(new string[] { "TW Critical Value (" + SForm.get_String(full_precision_OK, alpha).Trim() + ")", SForm.get_String(full_precision_OK, quantile) }, new int[] { 4, 1 },
                            new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                            new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new string[] { "P-Value", SForm.get_String(full_precision_OK, pValue) }, new int[] { 4, 1 },
                            new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular }, new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black },
                            new char[] { 'r', 'l' });
                // print conclusion
                outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "Conclusion with Alpha = " + SForm.get_String(full_precision_OK, alpha).Trim() }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "    " + hypoTestingPhrase }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
            }

            if (formCode == (int)FORM.TWO_SIDED)
            {
                // The two-sided section prints two critical values instead of one, both derived
                // from the single quantile computed above.
                outputF.PrintLine(new object[] { "H0: Mean/Median of Sample 1 = Mean/Median of Sample 2" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                // print results of TEST
                outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new string[] { "TW Statistic", SForm.get_String(full_precision_OK, wmw_statistic) }, new int[] { 4, 1 },
                            new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular }, new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black },
                            new char[] { 'r', 'l' });
                // alpha is halved only for the two critical-value labels. For cc = 0.95 the lower
                // label shows 0.025 and the upper label shows 1 - 0.025 = 0.975.
                alpha = alpha / 2.0;
                // The lower critical value is printed as the negative of the quantile, so the two
                // printed bounds are symmetric around zero.
                outputF.PrintLine(new string[] { "Lower TW Critical Value(" + SForm.get_String(full_precision_OK, alpha).Trim() + ")", " " + SForm.get_String(full_precision_OK, (-quantile)) },
                            new int[] { 4, 1 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                            new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new string[] { "Upper TW Critical Value (" + SForm.get_String(full_precision_OK, (1.0 - (alpha))).Trim() + ")", SForm.get_String(full_precision_OK, quantile) },
                            new int[] { 4, 1 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                            new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                // The p-value printed here is the two-sided value from the HT call, compared below
                // with the full alpha, not the halved one.
                outputF.PrintLine(new string[] { "P-Value", SForm.get_String(full_precision_OK, pValue) }, new int[] { 4, 1 },
                            new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular }, new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black },
                            new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                // alpha must be restored here, before the conclusion heading and the p-value
                // comparison below; without this reset both would use the halved value.
                alpha = 1.0 - cc;
                outputF.PrintLine(new object[] { "Conclusion with Alpha = " + SForm.get_String(full_precision_OK, alpha).Trim() }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "    " + hypoTestingPhrase }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
            }

            // This runs after every branch and compares the p-value with the full alpha. Because
            // the error path has already returned, pValue here is always the one computed for the
            // chosen form. If formCode is outside 0..3, pValue stays NaN, the comparison is
            // false, and the "P-Value < alpha" line is printed.
            if (pValue >= alpha)
            {
                // Which of these two lines is printed depends only on pValue, not on accept_H0.
                // Equality goes to the ">=" line in blue, and the other case is printed in red.
                outputF.PrintLine(new object[] { "    P-Value >= alpha (" + SForm.get_String(full_precision_OK, alpha).Trim() + ")" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
            }
            else
            {
                outputF.PrintLine(new object[] { "    P-Value < alpha (" + SForm.get_String(full_precision_OK, alpha).Trim() + ")" }, new int[] { 7 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                    new System.Drawing.Color[] { System.Drawing.Color.Red }, new char[] { 'l' });
            }

            // Closes the report section. Only the normal path reaches it, since the error path has
            // already returned.
            outputF.PrintSubHeading("", 7, System.Drawing.Color.Black);
        }

        //--------------------------------------------------------
        public void HT_TS_wNDs_WMW(ISelectedData selectedData)
        {
            // Gathers two samples and their detect arrays in one of three ways depending on the
            // column selection, then writes the WMW report into a new output window. The branches
            // are tested in order, so a single selected column always takes the first branch, even
            // if its index is -1. An empty selection reaches xSelectedCols[0] and throws
            // IndexOutOfRangeException.
            int groupCol = selectedData.GetGroupColVar();
            int[] xSelectedCols = selectedData.GetXSelectedColIndices();
            int[] detectSelectedCols = selectedData.GetDetectColIndices();
            string sample1Name;
            string sample2Name;
            double[] sample1Data;
            double[] sample1Detects;
            double[] sample2Data;
            double[] sample2Detects;
            object[] tempdata = null;
            object[] tempdetects = null;
            string[] colTitles = null;
            string[] variableNames = null;

            // One value column split by the group column. The first two selected group items
            // become sample 1 and sample 2, and only the first value and detect column indices are
            // read.
            if (xSelectedCols.Length == 1)
            {
                // Two group independent sample case
                int x_Column = selectedData.GetXSelectedColIndices()[0];
                int detect_Column = selectedData.GetDetectColIndices()[0];
                string varName;
                string sampleName1 = selectedData.GetSelectedGroupItems()[0];
                string sampleName2 = selectedData.GetSelectedGroupItems()[1];
                selectedData.GetSelectedGroupItems();

                // dal.GetData fills all four arrays and the variable name through out parameters.
                // The name is combined with each group item to form labels, so a variable "X" with
                // group "A" gives "X(A)".
                dal.GetData(x_Column, detect_Column, groupCol, sampleName1, sampleName2, out varName, out sample1Data, out sample1Detects, out sample2Data, out sample2Detects, true);
                sample1Name = varName + "(" + sampleName1 + ")";
                sample2Name = varName + "(" + sampleName2 + ")";
            }
            else if (xSelectedCols[0] == -1)
            {
                // ISM
                sample1Name = "ISM Data";
                // Sample 1 comes from the BIS_WNDS_Data and BIS_WNDS_Detects fields of BIS rather
                // than from a column. Sample 2 uses the second selected value index and the second
                // detect index, so both index arrays need at least two entries.
                sample1Data = BIS.BIS_WNDS_Data;
                sample1Detects = BIS.BIS_WNDS_Detects;
                dal.GetDataColumn(xSelectedCols[1], out sample2Data, out sample2Name);
                dal.GetDetectColumn(detectSelectedCols[1], out sample2Detects);
            }
            else
            {
                // n-group or stacked 2 group case
                dal.GetData(xSelectedCols, groupCol, out tempdata, out colTitles, out variableNames, true);
                // This call fills tempdata, colTitles and variableNames again, along with
                // tempdetects, so the values used below are the ones it returns.
                dal.GetData(xSelectedCols, detectSelectedCols, groupCol, out tempdata, out tempdetects, out colTitles, out variableNames, true);
                // Only the first two entries are used: index 0 becomes sample 1 and index 1
                // becomes sample 2. Each entry is cast to double[], which throws
                // InvalidCastException if the element holds an object of another type.
                sample1Name = colTitles[0];
                sample2Name = colTitles[1];
                sample1Data = (double[])tempdata[0];
                sample1Detects = (double[])tempdetects[0];
                sample2Data = (double[])tempdata[1];
                sample2Detects = (double[])tempdetects[1];
            }

            // errors should be taken care of before getting to this point!
            Output output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "WMW_wNDs");
            IOutputFormatter outputFormatter = output;
            // The header is written before the body, and the window is shown only after both, so
            // all text is in place when it appears.
            HT_TS_wNDs_WMW_Header(outputFormatter, sample1Name, sample2Name);
            HT_TS_wNDs_WMW_Body(outputFormatter, sample1Name, sample2Name, sample1Data, sample1Detects, sample2Data, sample2Detects);
            output.Show();
        }

        /// <summary>
        /// Writes the title and the option summary for the WMW report. It reads precision,
        /// confidence coefficient, substantial difference and form code from varValTable under the
        /// WMW keys, not the Tarone-Ware keys used by the body above, and prints pathName from the
        /// shared class state.
        /// </summary>
        private void HT_TS_wNDs_WMW_Header(IOutputFormatter outputF, string sample1Name, string sample2Name)
        {
            // The title and the blank line after it pass 12 as their int, while the option rows
            // below split the same total as 3 and 9.
            outputF.PrintLine(new object[] { "Wilcoxon-Mann-Whitney Sample 1 vs Sample 2 Comparison Test for Data Sets with Non-Detects" },
                new int[] { 12 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold }, new System.Drawing.Color[] { System.Drawing.Color.Black },
                new char[] { 'c' });
            outputF.PrintLine(new object[] { "" }, new int[] { 12 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold }, new System.Drawing.Color[] { System.Drawing.Color.Black },
                new char[] { 'c' });

            outputF.PrintLine(new object[] { "User Selected Options", "" }, new int[] { 3, 9 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
            // PrintHeaderLine takes the two ints and two strings directly instead of parallel
            // arrays. The value joins fixed text with SForm.Date_Time_String.
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
            outputF.PrintLine(new object[] { "From File   ", pathName }, new int[] { 3, 9 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintLine(new object[] { "Full Precision   ", ((bool)varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF") }, new int[] { 3, 9 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });

            // The confidence coefficient is formatted by SForm, given a percent sign, and stripped
            // of leading spaces only; trailing spaces from SForm are kept.
            string cc_Str = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_HT_TS_WND_WMW_CC]) + "%";
            char[] trimChars = new char[] { ' ' };
            outputF.PrintLine(new object[] { "Confidence Coefficient   ", cc_Str.TrimStart(trimChars) }, new int[] { 3, 9 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
            double subdiff = (double)varValTable[VAR.d_HT_TS_WND_WMW_SUBDIFF];
            // hypothesis_Str starts as the substantial difference with three decimals, so 2.5
            // becomes "2.500". It is overwritten for each of the four known form codes. That
            // number is therefore printed only when formCode matches none of them, and then on
            // both the null line and the alternative line.
            string hypothesis_Str = subdiff.ToString("F3");
            int formCode = (int)varValTable[VAR.i_HT_TS_WND_WMW_FORM_CODE];
            if (formCode == (int)FORM.FORM_1)
            {
                hypothesis_Str = "Sample 1 Mean/Median <= Sample 2 Mean/Median (Form 1)";
            }
            else if (formCode == (int)FORM.FORM_2)
            {
                hypothesis_Str = "Sample 1 Mean/Median >= Sample 2 Mean/Median (Form 2)";
            }
            else if (formCode == (int)FORM.FORM_2_WITH_SUBDIFF)
            {
                hypothesis_Str = "Sample 1 Mean/Median >= Sample 2 Mean/Median plus a Substantial Difference, S (Form 2)";
            }
            else if (formCode == (int)FORM.TWO_SIDED)
            {
                hypothesis_Str = "Sample 1 Mean/Median = Sample 2 Mean/Median (2 Sided Alternative";
            }
            outputF.PrintLine(new object[] { "Selected Null Hypothesis   ", hypothesis_Str }, new int[] { 3, 9 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular }, new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black },
                new char[] { 'r', 'l' });
            // The same variable is reused for the alternative text, where each known form maps to
            // the opposite of its null statement.
            if (formCode == (int)FORM.FORM_1)
            {
                hypothesis_Str = "Sample 1 Mean/Median > Sample 2 Mean/Median";
            }
            else if (formCode == (int)FORM.FORM_2)
            {
                hypothesis_Str = "Sample 1 Mean/Median < Sample 2 Mean/Median";
            }
            else if (formCode == (int)FORM.FORM_2_WITH_SUBDIFF)
            {
                hypothesis_Str = "Sample 1 Mean/Median < Sample 2 Mean/Median plus a Substantial Difference, S";
            }
            else if (formCode == (int)FORM.TWO_SIDED)
            {
                hypothesis_Str = "Sample 1 Mean/Median <> Sample 2 Mean/Median";
            }
            outputF.PrintLine(new object[] { "Alternative Hypothesis   ", hypothesis_Str }, new int[] { 3, 9 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular }, new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black },
                new char[] { 'r', 'l' });

            // PrintHeading ends the header block before the body writes its output.
            outputF.PrintHeading("", 12, System.Drawing.Color.Black);
        }
    }
}
