/*
 * Produces report output for two-sample hypothesis tests on data with non-detects: a Gehan test
 * body, plus the menu entry and header for the quantile test. The Gehan routine reads its settings
 * from the shared varValTable and cleans each sample's data and detect arrays. It then computes
 * summary statistics for both samples and branches on the form code to pick the critical value,
 * statistic, pass flag and p-value, which it writes row by row to an IOutputFormatter. The
 * quantile entry point gathers two samples from the selection in one of three layouts and opens an
 * output window. It writes the header, passes the arrays on to the body routine and then shows the
 * window.
 */
using System;
using FarPoint.Win.Spread;
using ProLib;
using System.Drawing;
using System.Windows.Forms;

namespace LorriRa
{
    public partial class Formatter
    {





        /***************************************************************************************\
		 * Gehan Test with NonDetects
		 * 
		 *	This function outputs the Gehan Test on non-detect data.
		 *
		\***************************************************************************************/
        private void HT_TS_wNDs_Gehan_Body(IOutputFormatter outputF, string sample1Name, string sample2Name, double[] raw_sample1_data, double[] raw_sample1_detects, double[] raw_sample2_data, double[] raw_sample2_detects)
        {
            // Settings come from the shared varValTable and are unboxed by direct casts, so each
            // entry must already hold the exact boxed type (bool, double or int), or the cast
            // throws InvalidCastException. fullP goes to every SForm.get_String call below and
            // switches the report between full and reduced precision.
            bool fullP = (bool)this.varValTable[VAR.b_FULL_PRECISION];
            // modSubDiff is used only by the FORM_2_WITH_SUBDIFF branch, which passes it to the
            // statistic, the test and the conclusion text, and prints it in the null hypothesis.
            double modSubDiff = (double)this.varValTable[VAR.d_HT_TS_WND_Gehan_SUBDIFF];
            // cc is the confidence coefficient; every critical value, pass flag and printed alpha
            // below is derived from it.
            double cc = (double)this.varValTable[VAR.d_HT_TS_WND_Gehan_CC];
            // formCode selects one of four if blocks, both in the computation and in the printing
            // section, so the two sections must stay in step. If it matches none of them, z,
            // zAlpha and pValue stay NaN, no hypothesis block is printed, and the report ends with
            // P-Value Not Available!
            int formCode = (int)this.varValTable[VAR.i_HT_TS_WND_Gehan_FORM_CODE];

            int n1, n2, noObCount1, noObCount2, numNDs1, numNDs2;
            double minND1, minND2, maxND1, maxND2, minDetect1, minDetect2, maxDetect1, maxDetect2, median1, median2;
            double mean1, mean2, median, stdDev1, stdDev2, kmMean1, kmMean2, kmStdDev1, kmStdDev2;
            // These start as NaN so that an unmatched form code still reaches the NaN check at the
            // end instead of printing a number.
            double z = double.NaN;
            double zAlpha = double.NaN;
            double pValue = double.NaN;
            bool pass = false;
            string conclusion = "";
            // lowAlpha is the test's alpha: for cc = 0.95 it is 0.05. The two-sided printing block
            // changes it temporarily and restores it before the final p-value comparison.
            double lowAlpha = 1.0 - cc;

            // Each sample is counted on its raw arrays first, because that count is what
            // get_No_Observation_Count and both get_Data_Fix calls take. The data and detect
            // arrays are rebuilt together from the raw pair, so they stay index-aligned. n1 is
            // then recounted on the rebuilt data, and every statistic below uses this second count
            // and the rebuilt arrays, not the raw ones.
            n1 = (int)PStat.calc_Number_Observations(raw_sample1_data);
            // This count, taken on the raw arrays, is the one printed in the Number of Missing
            // Observations row.
            noObCount1 = PStat.get_No_Observation_Count(n1, raw_sample1_data);
            double[] sample1_data = PStat.get_Data_Fix_Data_Array(n1, raw_sample1_data, raw_sample1_detects);
            double[] sample1_detects = PStat.get_Data_Fix_Detect_Array(n1, raw_sample1_data, raw_sample1_detects);
            n1 = (int)PStat.calc_Number_Observations(sample1_data);

            // Sample 2 goes through the same steps as sample 1, in the same order.
            n2 = (int)PStat.calc_Number_Observations(raw_sample2_data);
            noObCount2 = PStat.get_No_Observation_Count(n2, raw_sample2_data);
            double[] sample2_data = PStat.get_Data_Fix_Data_Array(n2, raw_sample2_data, raw_sample2_detects);
            double[] sample2_detects = PStat.get_Data_Fix_Detect_Array(n2, raw_sample2_data, raw_sample2_detects);
            n2 = (int)PStat.calc_Number_Observations(sample2_data);

            int noOfDistinctValues1 = Calc.Distinct_Count((int)n1, sample1_data);
            int noOfDistinctValues2 = Calc.Distinct_Count((int)n2, sample2_data);

            // Non-detect counts come from the detect arrays, and detect counts are derived by
            // subtraction. For n1 = 12 with 3 non-detects, n1Detect is 9.
            numNDs1 = (int)HT.calc_Gehan_Number_of_Nondetects((int)n1, sample1_detects);
            numNDs2 = (int)HT.calc_Gehan_Number_of_Nondetects((int)n2, sample2_detects);

            int n1Detect = n1 - numNDs1;
            int n2Detect = n2 - numNDs2;

            // Percentages are computed in floating point, so 3 non-detects out of 12 gives 25.0,
            // printed as 25.00%. With n1 equal to zero the division does not throw; it gives NaN
            // or infinity, which then shows in the Percent Non-detects row.
            double ndPerNum1 = (double)numNDs1 / (double)n1 * 100.0;
            double detectPer1 = (double)n1Detect / (double)n1;
            double ndPerNum2 = (double)numNDs2 / (double)n2 * 100.0;
            double detectPer2 = (double)n2Detect / (double)n2;

            // These feed the minimum and maximum non-detect, minimum and maximum detect, and
            // median of detects rows. Each call gets the rebuilt data together with its matching
            // detect array.
            minND1 = (double)NDStat.calc_Minimum_Nondetect(n1, sample1_data, sample1_detects);
            minND2 = (double)NDStat.calc_Minimum_Nondetect(n2, sample2_data, sample2_detects);
            minDetect1 = (double)NDStat.calc_Minimum_Detect(n1, sample1_data, sample1_detects);
            minDetect2 = (double)NDStat.calc_Minimum_Detect(n2, sample2_data, sample2_detects);
            maxND1 = (double)NDStat.calc_Maximum_Nondetect(n1, sample1_data, sample1_detects);
            maxND2 = (double)NDStat.calc_Maximum_Nondetect(n2, sample2_data, sample2_detects);
            maxDetect1 = (double)NDStat.calc_Maximum_Detect(n1, sample1_data, sample1_detects);
            maxDetect2 = (double)NDStat.calc_Maximum_Detect(n2, sample2_data, sample2_detects);
            median1 = (double)NDStat.calc_Median_Detect(n1, sample1_data, sample1_detects);
            median2 = (double)NDStat.calc_Median_Detect(n2, sample2_data, sample2_detects);

            mean1 = (double)GStat.calc_Mean(n1, sample1_data);
            mean2 = (double)GStat.calc_Mean(n2, sample2_data);
            median = (double)GStat.calc_Median(n1, sample1_data);
            median = (double)GStat.calc_Median(n2, sample2_data);

            // These observed means and variances are the values that reach the Mean of Detects and
            // SD of Detects rows. The standard deviation is derived from the variance rather than
            // computed separately.
            mean1 = (double)NDStat.calc_Observed_Mean(n1, sample1_data, sample1_detects);
            mean2 = (double)NDStat.calc_Observed_Mean(n2, sample2_data, sample2_detects);
            double var1 = (double)NDStat.calc_Observed_Variance(n1, sample1_data, sample1_detects);
            double var2 = (double)NDStat.calc_Observed_Variance(n2, sample2_data, sample2_detects);
            stdDev1 = (double)GStat.calc_Standard_Deviation(var1);
            stdDev2 = (double)GStat.calc_Standard_Deviation(var2);

            // Both arrays are passed here as well; the results are printed as the KM Mean and KM
            // SD rows.
            kmMean1 = (double)KM.calc_Kaplan_Meier_Mean(n1, sample1_data, sample1_detects);
            kmMean2 = (double)KM.calc_Kaplan_Meier_Mean(n2, sample2_data, sample2_detects);

            kmStdDev1 = (double)KM.calc_Kaplan_Meier_Standard_Deviation(n1, sample1_data, sample1_detects);
            kmStdDev2 = (double)KM.calc_Kaplan_Meier_Standard_Deviation(n2, sample2_data, sample2_detects);

            if (formCode == (int)FORM.FORM_1)
            {
                // FORM_1 takes the upper-tail critical value at lowAlpha. For cc = 0.95 the
                // quantile at 0.05 is about +1.645.
                zAlpha = Calc.Normal_Quantile(lowAlpha);
                // zAlpha is only printed. The pass flag comes from the form-specific test call
                // with cc, not from comparing z with zAlpha here.
                z = HT.calc_Gehan_Statistic((int)n1, sample1_data, sample1_detects, (int)n2, sample2_data, sample2_detects);
                pass = HT.do_Gehan_Form_1_Test((int)n1, sample1_data, sample1_detects, (int)n2, sample2_data, sample2_detects, cc);
                // A NaN statistic overrides the pass flag, and the conclusion becomes the fixed
                // not-available text.
                if (Double.IsNaN(z))
                    conclusion = "Conclusion Not Available!";
                else conclusion = HT.get_Form_1_String(pass);
                // The upper-tail p-value is 1 - Phi(z). For z = 2.0 it is about 0.0228, below an
                // alpha of 0.05, so the report ends with the red P-Value < alpha line.
                pValue = 1.0 - Calc.Normal_CDF(z);
            }
            if (formCode == (int)FORM.FORM_2)
            {
                // FORM_2 and FORM_2_WITH_SUBDIFF take the upper-tail quantile at cc itself. For cc = 0.95 this is
                // about -1.645.
                zAlpha = Calc.Normal_Quantile(cc);
                z = HT.calc_Gehan_Statistic((int)n1, sample1_data, sample1_detects, (int)n2, sample2_data, sample2_detects);
                // As in FORM_1, the pass flag comes from the form's own test call, not from z and
                // zAlpha.
                pass = HT.do_Gehan_Form_2_Test((int)n1, sample1_data, sample1_detects, (int)n2, sample2_data, sample2_detects, cc);
                if (Double.IsNaN(z))
                    conclusion = "Conclusion Not Available!";
                else conclusion = HT.get_Form_2_String(pass);
                // Lower-tail p-value, Phi(z), the opposite tail to FORM_1.
                pValue = Calc.Normal_CDF(z);
            }
            // This is like FORM_2, except that modSubDiff is passed as an extra argument to the
            // statistic, the test and the conclusion string. The quantile and the lower-tail
            // p-value are taken as in FORM_2; for z = -2.0, Phi(z) is about 0.0228.
            if (formCode == (int)FORM.FORM_2_WITH_SUBDIFF)
            {
                zAlpha = Calc.Normal_Quantile(cc);
                z = HT.calc_Gehan_Statistic((int)n1, sample1_data, sample1_detects, (int)n2, sample2_data, sample2_detects, modSubDiff);
                pass = HT.do_Gehan_Form_2_Test((int)n1, sample1_data, sample1_detects, (int)n2, sample2_data, sample2_detects, cc, modSubDiff);
                if (Double.IsNaN(z))
                    conclusion = "Conclusion Not Available!";
                else conclusion = HT.get_Form_2_String(pass, modSubDiff);
                pValue = Calc.Normal_CDF(z);
            }
            if (formCode == (int)FORM.TWO_SIDED)
            {
                // The two-sided form splits alpha between two tails. For cc = 0.95 the upper-tail
                // quantile is taken at 0.025, about +1.96.
                zAlpha = Calc.Normal_Quantile(lowAlpha / 2.0);
                z = HT.calc_Gehan_Statistic((int)n1, sample1_data, sample1_detects, (int)n2, sample2_data, sample2_detects);
                // The two-sided test receives cc whole; halving alpha here only sets the printed
                // zAlpha.
                pass = HT.do_Gehan_2_Sided_Test((int)n1, sample1_data, sample1_detects, (int)n2, sample2_data, sample2_detects, cc);
                if (Double.IsNaN(z))
                    conclusion = "Conclusion Not Available!";
                else conclusion = HT.get_Gehan_2_Sided_String(pass);
                // The two-sided p-value comes from its own helper rather than from Normal_CDF.
                pValue = HT.calc_Gehan_Two_Sided_P_Value(z);
            }
            // Every PrintLine call passes five parallel arrays: the cell values, one integer per
            // cell, a font style, a colour and an alignment character ('l', 'c' or 'r'). Adding or
            // removing a cell therefore means changing all five arrays together. A single empty
            // cell prints a blank spacer line.
            outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
            outputF.PrintLine(new object[] { "Sample 1 Data: " + sample1Name }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
            outputF.PrintLine(new object[] { "Sample 2 Data: " + sample2Name }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
            outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'l' });

            // In the Raw Statistics table, a header row labels the samples, then each row puts its
            // label first, sample 1 in the second cell and sample 2 in the third.
            outputF.PrintLine(new object[] { "Raw Statistics" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'c' });
            outputF.PrintLine(new object[] { "", "Sample 1", "Sample 2" }, new int[] { 4, 1, 2 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l' });
            // Counts are cast to double so they go through the same SForm.get_String precision
            // formatting as the statistics. The trailing empty string is a fourth cell, which is
            // why these rows carry four-element arrays.
            outputF.PrintLine(new object[] { "Number of Valid Data    ", SForm.get_String(fullP, (double)n1), SForm.get_String(fullP, (double)n2), "" }, new int[] { 4, 1, 1, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            // This row is printed only when at least one sample had missing observations;
            // otherwise the table goes straight to the non-detect counts.
            if (noObCount1 > 0 || noObCount2 > 0)
                outputF.PrintLine(new object[] { "Number of Missing Observations    ", SForm.get_String(fullP, (double)noObCount1), SForm.get_String(fullP, (double)noObCount2), "" }, new int[] { 4, 1, 1, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });

            outputF.PrintLine(new object[] { "Number of Non-Detects    ", SForm.get_String(fullP, (double)numNDs1), SForm.get_String(fullP, (double)numNDs2), "" }, new int[] { 4, 1, 1, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new object[] { "Number of Detect Data    ", SForm.get_String(fullP, (double)n1Detect), SForm.get_String(fullP, (double)n2Detect), "" }, new int[] { 4, 1, 1, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });

            outputF.PrintLine(new object[] { "Minimum Non-Detect    ", SForm.get_String(fullP, minND1), SForm.get_String(fullP, minND2), "" }, new int[] { 4, 1, 1, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new object[] { "Maximum Non-Detect    ", SForm.get_String(fullP, maxND1), SForm.get_String(fullP, maxND2), "" }, new int[] { 4, 1, 1, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            // Percentages bypass SForm and are always printed with two decimals, whatever the
            // full-precision setting.
            outputF.PrintLine(new object[] { "Percent Non-detects    ", ndPerNum1.ToString("F2") + "%", ndPerNum2.ToString("F2") + "%", "" }, new int[] { 4, 1, 1, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });

            outputF.PrintLine(new object[] { "Minimum Detect    ", SForm.get_String(fullP, minDetect1), SForm.get_String(fullP, minDetect2), "" }, new int[] { 4, 1, 1, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new object[] { "Maximum Detect    ", SForm.get_String(fullP, maxDetect1), SForm.get_String(fullP, maxDetect2), "" }, new int[] { 4, 1, 1, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new object[] { "Mean of Detects    ", SForm.get_String(fullP, mean1), SForm.get_String(fullP, mean2), "" }, new int[] { 4, 1, 1, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new object[] { "Median of Detects    ", SForm.get_String(fullP, median1), SForm.get_String(fullP, median2), "" }, new int[] { 4, 1, 1, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new object[] { "SD of Detects    ", SForm.get_String(fullP, stdDev1), SForm.get_String(fullP, stdDev2), "" }, new int[] { 4, 1, 1, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new object[] { "KM Mean    ", SForm.get_String(fullP, kmMean1), SForm.get_String(fullP, kmMean2), "" }, new int[] { 4, 1, 1, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new object[] { "KM SD    ", SForm.get_String(fullP, kmStdDev1), SForm.get_String(fullP, kmStdDev2), "" }, new int[] { 4, 1, 1, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'c' });
            // This heading opens the test results; the blocks below print the one matching
            // formCode, reusing the z, zAlpha, pValue and conclusion computed above.
            outputF.PrintLine(new object[] { "Sample 1 vs Sample 2 Gehan Test" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'c' });
            outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'c' });
            if (formCode == (int)FORM.FORM_1)
            {
                // FORM_1 states its null hypothesis in terms of Mean/Median, while the other forms
                // say Mean only.
                outputF.PrintLine(new object[] { "H0: Mean/Median of Sample 1 <= Mean/Median of background" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "Gehan z Test Value", SForm.get_String(fullP, z) }, new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                // The label shows alpha (0.05 for cc = 0.95), and the value is the zAlpha chosen
                // by this form's branch above. Trim strips surrounding whitespace from the
                // formatted number so it sits tightly inside the parentheses.
                outputF.PrintLine(new object[] { "Critical z (" + SForm.get_String(fullP, lowAlpha).Trim() + ")", SForm.get_String(fullP, zAlpha) }, new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "P-Value", SForm.get_String(fullP, pValue) }, new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                // The conclusion heading and text are blue whatever the outcome; only the final
                // p-value line changes colour.
                outputF.PrintLine(new object[] { "Conclusion with Alpha = " + SForm.get_String(fullP, lowAlpha).Trim() }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "    " + conclusion }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
            }
            if (formCode == (int)FORM.FORM_2)
            {
                outputF.PrintLine(new object[] { "H0: Mean of Sample 1 >= Mean of background" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "Gehan z Test Value", SForm.get_String(fullP, z) }, new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "Critical z (" + SForm.get_String(fullP, lowAlpha).Trim() + ")", SForm.get_String(fullP, zAlpha) }, new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "P-Value", SForm.get_String(fullP, pValue) }, new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "Conclusion with Alpha = " + SForm.get_String(fullP, lowAlpha).Trim() }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "    " + conclusion }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
            }
            if (formCode == (int)FORM.FORM_2_WITH_SUBDIFF)
            {
                // The printed null hypothesis appends modSubDiff, formatted with the same
                // precision setting as the statistics.
                outputF.PrintLine(new object[] { "H0: Mean of Sample 1 >= Mean of background + " + SForm.get_String(fullP, modSubDiff).Trim() }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "Gehan z Test Value", SForm.get_String(fullP, z) }, new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "Critical z (" + SForm.get_String(fullP, lowAlpha).Trim() + ")", SForm.get_String(fullP, zAlpha) }, new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "P-Value", SForm.get_String(fullP, pValue) }, new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "Conclusion with Alpha = " + SForm.get_String(fullP, lowAlpha).Trim() }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "    " + conclusion }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
            }
            if (formCode == (int)FORM.TWO_SIDED)
            {
                outputF.PrintLine(new object[] { "H0: Mean of Sample 1 = Mean of background" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "Gehan z Test Value", SForm.get_String(fullP, z) }, new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                // lowAlpha is halved and then complemented only to label the two critical values.
                // For cc = 0.95 the lower label reads 0.025 with about -1.96, and the upper label
                // reads 0.975 with about +1.96.
                lowAlpha = lowAlpha / 2.0;
                // The lower critical value is the negated upper one, which relies on the symmetry
                // of the normal distribution.
                outputF.PrintLine(new object[] { "Lower Critical z (" + SForm.get_String(fullP, lowAlpha).Trim() + ")", " " + SForm.get_String(fullP, -zAlpha) }, new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                lowAlpha = 1.0 - lowAlpha;
                outputF.PrintLine(new object[] { "Upper Critical z (" + SForm.get_String(fullP, lowAlpha).Trim() + ")", SForm.get_String(fullP, zAlpha) }, new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "P-Value", SForm.get_String(fullP, pValue) }, new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
                // lowAlpha must be restored to 1 - cc here, because the conclusion heading and the
                // p-value comparison after this block both read it. Left at 0.975, it would print
                // the wrong alpha and compare the p-value against it.
                lowAlpha = 1.0 - cc;
                outputF.PrintLine(new object[] { "Conclusion with Alpha = " + SForm.get_String(fullP, lowAlpha).Trim() }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "    " + conclusion }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
            }
            // The final line compares the p-value with alpha. NaN, which includes an unmatched
            // form code, prints a not-available message; p >= alpha prints a blue line, and p <
            // alpha a red one. With alpha = 0.05, a p-value of 0.0228 takes the red branch and
            // 0.30 the blue one.
            if (Double.IsNaN(pValue))
            {
                outputF.PrintLine(new object[] { "P-Value Not Available!" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'l' });
            }
            else if (pValue >= lowAlpha)
            {
                outputF.PrintLine(new object[] { "    P-Value >= alpha (" + SForm.get_String(fullP, lowAlpha).Trim() + ")" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Blue }, new char[] { 'l' });
            }
            else
            {
                outputF.PrintLine(new object[] { "    P-Value < alpha (" + SForm.get_String(fullP, lowAlpha).Trim() + ")" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Red }, new char[] { 'l' });
            }
            // An empty sub-heading closes the Gehan section.
            outputF.PrintSubHeading("", 7, System.Drawing.Color.Black);
        }





        /***************************************************************************************\
		 * Quantile Test with NonDetects
		 * 
		 *	This algorithm is the menu call for outputting the result of the two sample quantile
		 * test with non-detects.
		 *
		\***************************************************************************************/
        public void HT_TS_wNDs_Quantile(ISelectedData selectedData)
        {
            // The selection is read once and matched to one of three data layouts. Each branch
            // ends with two names and four arrays, a data and a detect array per sample, for the
            // body routine.
            int selxCol = selectedData.GetGroupColVar();
            int[] xSelectedIndices = selectedData.GetXSelectedColIndices();
            int[] xDetectIndices = selectedData.GetDetectColIndices();

            string sample1Name;
            string sample2Name;
            double[] data1;
            double[] detects1;
            double[] data2;
            double[] detects2;
            // A single selected column means the two samples are two groups of one variable. The
            // first two selected group items become sample 1 and sample 2, so at least two group
            // items must be selected, or the array indexing throws.
            if (xSelectedIndices.Length == 1) // One data column
            {
                int xCol = selectedData.GetXSelectedColIndices()[0];
                int xDetectCol = selectedData.GetDetectColIndices()[0];
                string xVarName;
                string group1 = selectedData.GetSelectedGroupItems()[0];
                string group2 = selectedData.GetSelectedGroupItems()[1];
                string[] groups = selectedData.GetSelectedGroupItems();
                // One call takes the group column and both group labels and fills the variable
                // name and both data/detect pairs through out parameters.
                dal.GetData(xCol, xDetectCol, selxCol, group1, group2, out xVarName, out data1, out detects1, out data2, out detects2, true);
                // Sample names join the variable name with the group label; a variable Lead with
                // groups A and B gives Lead(A) and Lead(B).
                sample1Name = xVarName + "(" + group1 + ")";
                sample2Name = xVarName + "(" + group2 + ")";
            }
            else if (xSelectedIndices[0] == -1) // ISM Data
            {
                // A first index of -1 selects this layout. Sample 1 comes from the BIS arrays
                // rather than the data table, and sample 2 is read from the column at the second
                // selected index, with its detects from the second detect index.
                sample1Name = "ISM Data";
                data1 = BIS.BIS_WNDS_Data;
                detects1 = BIS.BIS_WNDS_Detects;
                string sname2;
                dal.GetDataColumn(xSelectedIndices[1], out data2, out sname2);
                dal.GetDetectColumn(xDetectIndices[1], out detects2);
                sample2Name = sname2;
            }
            else
            {
                // Otherwise two data columns were selected. The data access call returns one data
                // array and one detect array per column, and the first two entries become sample 1
                // and sample 2.
                object[] outData;
                object[] outDetects;
                string[] dName;
                string[] varNames;
                dal.GetData(xSelectedIndices, selxCol, out outData, out dName, out varNames, true);
                // This call fills outData, outDetects, dName and varNames, and the assignments
                // below read its results.
                dal.GetData(xSelectedIndices, xDetectIndices, selxCol, out outData, out outDetects, out dName, out varNames, true);

                sample1Name = dName[0];
                sample2Name = dName[1];
                // The object entries are cast to double[], so both outData and outDetects must
                // hold double arrays, or the cast throws InvalidCastException.
                data1 = (double[])outData[0];
                detects1 = (double[])outDetects[0];
                data2 = (double[])outData[1];
                detects2 = (double[])outDetects[1];
            }

            // This creates the output window titled HT Quant_wNDs; it is held as an
            // IOutputFormatter for printing and cast back to Output to call Show. The header is
            // written before the body so it appears first, and the window is shown only after both
            // are written.
            IOutputFormatter outputF = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "HT Quant_wNDs");
            HT_TS_wNDs_Quantile_Header(outputF, sample1Name, sample2Name);
            HT_TS_wNDs_Quantile_Body(outputF, sample1Name, sample2Name, data1, detects1, data2, detects2);
            (outputF as Output).Show();
        }
        /// <summary>
        /// Writes the fixed header of the quantile report: the title, selected options, time stamp,
        /// source file, precision setting, confidence coefficient and hypotheses.
        /// </summary>
        private void HT_TS_wNDs_Quantile_Header(IOutputFormatter outputF, string sample1Name, string sample2Name)
        {
            outputF.PrintLine(new object[] { "Quantile Sample 1 vs Sample 2 Comparison Hypothesis Test for Data Sets with Non-Detects" }, new int[] { 12 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'c' });
            outputF.PrintLine(new object[] { "" }, new int[] { 12 }, new FontStyle[] { FontStyle.Bold }, new Color[] { System.Drawing.Color.Black }, new char[] { 'c' });
            // Header rows use two cells with integers 3 and 9, while full-width lines such as the
            // title use a single cell with 12.
            outputF.PrintLine(new object[] { "User Selected Options", "" }, new int[] { 3, 9 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
            // pathName is a member of the class and supplies the source file shown in the header.
            outputF.PrintLine(new object[] { "From File   ", pathName }, new int[] { 3, 9 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
            // Full precision is reported as ON or OFF from the same table entry that the Gehan
            // body uses for its number formatting.
            outputF.PrintLine(new object[] { "Full Precision   ", (bool)this.varValTable[VAR.b_FULL_PRECISION] == true ? "ON" : "OFF" }, new int[] { 3, 9 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
            // The confidence coefficient comes from the quantile-specific entry, not the Gehan
            // one. The formatted string gets a % appended and has its leading spaces trimmed.
            outputF.PrintLine(new object[] { "Confidence Coefficient   ", (SForm.get_Confidence_Coefficient_String((double)this.varValTable[VAR.d_HT_TS_WND_QUANTILE_CC]) + "%").TrimStart(' ') }, new int[] { 3, 9 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
            // The hypotheses are fixed Form 1 text; no form code is read from varValTable for the
            // header.
            outputF.PrintLine(new object[] { "Null Hypothesis   ", "Sample 1 Concentration <= Sample 2 Concentration (Form 1)" }, new int[] { 3, 9 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintLine(new object[] { "Alternative Hypothesis   ", "Sample 1 Concentration > Sample 2 Concentration" }, new int[] { 3, 9 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });
            // An empty heading line closes the header before the body output follows.
            outputF.PrintHeading("", 12, System.Drawing.Color.Black);
        }

    }
}
