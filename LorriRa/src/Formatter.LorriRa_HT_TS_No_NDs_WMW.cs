/*
 * Builds two reports that compare two samples in an output window: one is the body of a two-sample
 * t-test with an F test on the variances, and the other is a header listing the user options for a
 * Wilcoxon-Mann-Whitney comparison. HT_TS_No_NDs_WMW is the entry point shown here. It pulls both
 * samples and their names from the current selection, opens an output window, writes the header
 * and then the body, and only then shows the window. Every setting is read by key from
 * varValTable: the t-test body reads the T_TEST keys and the header reads the WMW keys. The t-test
 * body computes all of its statistics first, branching on the form code, and prints afterwards. It
 * reuses a few small formatting arrays whose entries are changed in place between PrintLine calls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ProLib;

namespace LorriRa
{
	public partial class Formatter
	{
        /// <summary>
        /// Computes descriptive statistics for both samples, then a pooled and a
        /// Welch-Satterthwaite t-test in the shape chosen by the form code, then an F test on the
        /// variances, and prints all of it to outputF in that order. Nothing is printed until every
        /// value is computed, so each print block only reads variables that were filled above it.
        /// </summary>
        private void HT_TS_NoNDs_t_Test_Body(IOutputFormatter outputF, string sample1Name, string sample2Name, double[] raw_sample1_data, double[] raw_sample2_data)
        {
            // These one-cell formatting arrays are shared by every single-column line. Later code
            // changes align, fontStyle and colors in place, so each PrintLine uses whatever the
            // most recent assignment left there. Reordering lines can therefore change how titles
            // and conclusions look.
            int[] widths = { 7 };
            FontStyle[] fontStyle = { FontStyle.Bold };
            Color[] colors = { Color.Black };
            char[] align = { 'l' };

            // Each setting is unboxed from varValTable by key. The stored object must be exactly
            // bool, double or int as cast, or the unboxing throws.
            bool b_FULL_PRECISION = (bool)varValTable[VAR.b_FULL_PRECISION];
            double d_HT_TS_FULL_T_TEST_CC = (double)varValTable[VAR.d_HT_TS_FULL_T_TEST_CC];
            double d_HT_TS_FULL_T_TEST_SUBDIFF = (double)varValTable[VAR.d_HT_TS_FULL_T_TEST_SUBDIFF];
            int formCode = (int)varValTable[VAR.i_HT_TS_FULL_T_TEST_FORM_CODE];
            const string str_Conclusion_Header = "Conclusion with Alpha = ";

            // alpha is the significance level. A confidence coefficient of 0.95 gives alpha =
            // 0.05, which labels the one-sided critical column, heads each conclusion and is the
            // cutoff for the F-test p-value.
            double alpha = 1.0 - d_HT_TS_FULL_T_TEST_CC;

            #region Compute Statistics

            // Test results start as NaN and strings start empty. Each form branch below fills only
            // the values it uses. If the form code matches none of the four forms, they stay unset
            // and the t-test section prints only its title.
            double df_T = Double.NaN;
            double df_Satt = Double.NaN;
            double poolVar = Double.NaN;
            double s1_mean = Double.NaN;
            double s2_mean = Double.NaN;
            double stu_t = Double.NaN;
            double stu_p = Double.NaN;
            double s1_var = Double.NaN;
            double s2_var = Double.NaN;
            double satt_t = Double.NaN;
            double satt_p = Double.NaN;
            double crit_t_pooled = Double.NaN;
            double crit_t_pooled_p = Double.NaN;
            double crit_t_pooled_n = Double.NaN;
            double crit_t_satt = Double.NaN;
            double crit_t_satt_p = Double.NaN;
            double crit_t_satt_n = Double.NaN;

            bool stu_in_range = false;
            bool satt_in_range = false;

            string stu_concl_p = "";
            string satt_concl_n = "";
            string sd11_dist_label = "";

            #endregion

            // The raw length includes missing entries. The missing count is taken from the raw
            // array, while s1_no_obs and every later statistic use the array returned by
            // get_Data_Fix_Data_Array.
            int s1_raw_no_obs = raw_sample1_data.Length;
            int s1_no_missing = PStat.get_No_Observation_Count(s1_raw_no_obs, raw_sample1_data);
            double[] s1_data = PStat.get_Data_Fix_Data_Array(s1_raw_no_obs, raw_sample1_data);
            var s1_no_obs = PStat.calc_Number_Observations(s1_data);

            int s2_raw_no_obs = raw_sample2_data.Length;
            int s2_no_missing = PStat.get_No_Observation_Count(s2_raw_no_obs, raw_sample2_data);
            double[] s2_data = PStat.get_Data_Fix_Data_Array(s2_raw_no_obs, raw_sample2_data);
            var s2_no_obs = PStat.calc_Number_Observations(s2_data);

            // The distinct-value counts are only printed in the Raw Statistics table and feed no
            // test.
            var s1_no_distinct = Calc.Distinct_Count(s1_no_obs, s1_data);
            var s2_no_distinct = Calc.Distinct_Count(s2_no_obs, s2_data);

            var s1_min = GStat.calc_Minimum(s1_no_obs, s1_data);
            var s2_min = GStat.calc_Minimum(s2_no_obs, s2_data);
            var s1_max = GStat.calc_Maximum(s1_no_obs, s1_data);
            var s2_max = GStat.calc_Maximum(s2_no_obs, s2_data);
            // Assigned to the NaN-initialised variables declared above, because the mean also
            // feeds the standard deviation and variance calls that follow.
            s1_mean = GStat.calc_Mean(s1_no_obs, s1_data);
            s2_mean = GStat.calc_Mean(s2_no_obs, s2_data);
            var s1_median = GStat.calc_Median(s1_no_obs, s1_data);
            var s2_median = GStat.calc_Median(s2_no_obs, s2_data);
            var s1_sem = GStat.calc_Standard_Error_of_the_Mean(s1_no_obs, s1_data);
            var s2_sem = GStat.calc_Standard_Error_of_the_Mean(s2_no_obs, s2_data);
            var s1_sd = GStat.calc_Standard_Deviation(s1_no_obs, s1_mean, s1_data);
            var s2_sd = GStat.calc_Standard_Deviation(s2_no_obs, s2_mean, s2_data);
            // The two variances are printed under Test of Equality of Variances, not in the Raw
            // Statistics table.
            s1_var = GStat.calc_Variance(s1_no_obs, s1_mean, s1_data);
            s2_var = GStat.calc_Variance(s2_no_obs, s2_mean, s2_data);
            // poolVar is only used to print the Pooled SD as its square root.
            poolVar = HT.calc_Pooled_Variance(s1_no_obs, s1_data, s2_no_obs, s2_data);

            // These default t values take no hypothesised difference. The FORM_2_WITH_SUBDIFF
            // branch replaces stu_t and satt_t with versions that take the substantial difference,
            // but keeps df_T and df_Satt as computed here.
            stu_t = HT.calc_Pooled_Two_Sample_T_Test_Value(s1_no_obs, s1_data, s2_no_obs, s2_data);
            df_T = HT.calc_Pooled_Degrees_of_Freedom(s1_no_obs, s2_no_obs);

            satt_t = HT.calc_Satterthwaite_Test_Value(s1_no_obs, s1_data, s2_no_obs, s2_data);
            df_Satt = HT.calc_Satterthwaite_Degrees_of_Freedom(s1_no_obs, s1_data, s2_no_obs, s2_data);

            #region Pooled t-Test

            string stu_form1_res = "";
            string stu_formgt_res = "";
            string stu_formlt_res = "";
            // Form 1 fills crit_t_pooled, crit_t_satt, stu_p and crit_t_satt_p, along with the two
            // conclusion strings stu_form1_res and sd11_dist_label.
            if (formCode == (int)FORM.FORM_1)
            {   // FORM 1
                stu_form1_res = HT.get_Form_1_String(HT.do_Pooled_Two_Sample_T_Test_Form_1_Test(s1_no_obs, s1_data, s2_no_obs, s2_data, d_HT_TS_FULL_T_TEST_CC));
                stu_p = HT.calc_T_Distribution_P_Value_Form_1(stu_t, df_T);
                // The pooled cutoff is given df_T + 1, truncated to int, so a df_T of 20 passes
                // 21.
                crit_t_pooled = Calc.T_Cutoff((int)(df_T + 1.0), d_HT_TS_FULL_T_TEST_CC);
                // The Satterthwaite df is fractional, so one is added and the result is rounded.
                // For example, 17.4 becomes 18.4 and then 18. Math.Round rounds halves to even, so
                // 18.5 becomes 18.
                crit_t_satt = Calc.T_Cutoff((int)(Math.Round(df_Satt + 1.0, 0)), d_HT_TS_FULL_T_TEST_CC);
                // This conclusion compares satt_t against crit_t_satt, so crit_t_satt must be
                // assigned before this line.
                sd11_dist_label = HT.get_Form_1_String(HT.do_Satterthwaite_Form_1_Test(satt_t, crit_t_satt));
                // The Satterthwaite p-value is stored in crit_t_satt_p, which is the variable the
                // table prints in the Satterthwaite P-Value column for all three one-sided forms.
                crit_t_satt_p = HT.calc_T_Distribution_P_Value_Form_1(satt_t, df_Satt);
            }
            // Form 2 stores the critical values negated, so the table shows a lower cutoff. A
            // cutoff of 1.725 is stored and printed as -1.725.
            if (formCode == (int)FORM.FORM_2)
            {   // FORM gt
                stu_p = HT.calc_T_Distribution_P_Value_Form_2(stu_t, df_T);
                crit_t_pooled_n = -Calc.T_Cutoff((int)(df_T + 1.0), d_HT_TS_FULL_T_TEST_CC);
                stu_formgt_res = HT.get_Form_2_String(HT.do_Pooled_Two_Sample_T_Test_Form_2_Test(s1_no_obs, s1_data, s2_no_obs, s2_data, d_HT_TS_FULL_T_TEST_CC));
                crit_t_satt_p = HT.calc_T_Distribution_P_Value_Form_2(satt_t, df_Satt);
                crit_t_satt_n = -Calc.T_Cutoff((int)(Math.Round(df_Satt + 1.0, 0)), d_HT_TS_FULL_T_TEST_CC);
                satt_concl_n = HT.get_Form_2_String(HT.do_Satterthwaite_Form_2_Test(s1_no_obs, s1_data, s2_no_obs, s2_data, d_HT_TS_FULL_T_TEST_CC));
            }
            // This form recomputes both t values against the substantial difference, then judges
            // each one with its own positive cutoff.
            if (formCode == (int)FORM.FORM_2_WITH_SUBDIFF)
            {   // FORM lt sd
                // Overwrites the stu_t computed above with one that takes
                // d_HT_TS_FULL_T_TEST_SUBDIFF. df_T is left unchanged.
                stu_t = HT.calc_Pooled_Two_Sample_T_Test_Value(s1_no_obs, s1_data, s2_no_obs, s2_data, d_HT_TS_FULL_T_TEST_SUBDIFF);
                crit_t_pooled_n = -Calc.T_Cutoff((int)(df_T + 1.0), d_HT_TS_FULL_T_TEST_CC);
                // For this form the pooled p-value goes into crit_t_pooled_p rather than stu_p,
                // and the table reads it from there.
                crit_t_pooled_p = HT.calc_T_Distribution_P_Value_Form_2(stu_t, df_T);
                // Negating crit_t_pooled_n again passes the positive cutoff to the decision. The
                // substantial difference is passed to get_Form_2_String together with the
                // decision.
                stu_formlt_res = HT.get_Form_2_String(HT.do_Two_Sample_T_Test_Form_2_Test(stu_t, -crit_t_pooled_n), d_HT_TS_FULL_T_TEST_SUBDIFF);
                // satt_t is replaced in the same way, and the crit_t_satt_p on the next line is
                // computed from this new value.
                satt_t = HT.calc_Satterthwaite_Test_Value(s1_no_obs, s1_data, s2_no_obs, s2_data, d_HT_TS_FULL_T_TEST_SUBDIFF);
                crit_t_satt_p = HT.calc_T_Distribution_P_Value_Form_2(satt_t, df_Satt);
                crit_t_satt_n = -Calc.T_Cutoff((int)(Math.Round(df_Satt + 1.0, 0)), d_HT_TS_FULL_T_TEST_CC);
                satt_concl_n = HT.get_Form_2_String(HT.do_Satterthwaite_Form_2_Test(satt_t, -crit_t_satt_n), d_HT_TS_FULL_T_TEST_SUBDIFF);
            }

            // The two-sided form fills crit_t_pooled, crit_t_satt, stu_p and satt_p, and turns two
            // in-range flags into conclusion strings.
            if (formCode == (int)FORM.TWO_SIDED)
            {   // FORM 12sd
                stu_t = HT.calc_Pooled_Two_Sample_T_Test_Value(s1_no_obs, s1_data, s2_no_obs, s2_data);
                // The critical value here is given s1_no_obs + s2_no_obs - 1 rather than df_T.
                // With 10 and 12 observations that is 21.
                crit_t_pooled = HT.calc_Student_t_One_Sample_Critical_Value_2_Sided(s1_no_obs + s2_no_obs - 1, d_HT_TS_FULL_T_TEST_CC);
                stu_p = HT.calc_T_Distribution_P_Value_2_Sided(stu_t, df_T);
                // The two comparisons together amount to |stu_t| < crit_t_pooled. With a cutoff of
                // 2.086, t = -1.5 is in range and t = 2.5 is not. A value exactly at the cutoff
                // counts as out of range.
                if (stu_t < 0) stu_in_range = (stu_t > -crit_t_pooled);
                else stu_in_range = (stu_t < crit_t_pooled);
                stu_concl_p = HT.get_Two_Sided_String(stu_in_range);
                satt_t = HT.calc_Satterthwaite_Test_Value(s1_no_obs, s1_data, s2_no_obs, s2_data);
                // Uses the same rounding of df_Satt + 1 as Form 1 before the two-sided cutoff is
                // looked up.
                crit_t_satt = HT.calc_Student_t_One_Sample_Critical_Value_2_Sided((int)(Math.Round(df_Satt + 1.0, 0)), d_HT_TS_FULL_T_TEST_CC);
                satt_p = HT.calc_T_Distribution_P_Value_2_Sided(satt_t, df_Satt);
                if (satt_t < 0) satt_in_range = (satt_t > -crit_t_satt);
                else satt_in_range = (satt_t < crit_t_satt);
                satt_concl_n = HT.get_Two_Sided_String(satt_in_range);
            }

            #endregion

            #region F Test

            // The F test runs for every form code, independent of the t-test branches, and its
            // p-value drives the variance conclusion printed at the end.
            double d_num = HT.calc_Test_Of_Dispersion_Num_Df(s1_no_obs, s1_data, s2_no_obs, s2_data);
            double d_den = HT.calc_Test_Of_Dispersion_Den_Df(s1_no_obs, s1_data, s2_no_obs, s2_data);
            double F_test = HT.calc_Test_Of_Dispersion_Test_Value(s1_no_obs, s1_data, s2_no_obs, s2_data);
            double F_test_p = HT.calc_F_Distribution_P_Value(F_test, d_num, d_den);

            #endregion

            #region Print Output

            // Printing starts here. The title lines are left aligned and bold, using the initial
            // one-cell formatting.
            outputF.PrintLine(new object[] { "" }, widths, fontStyle, colors, align);
            outputF.PrintLine(new object[] { "Sample 1 Data: " + sample1Name }, widths, fontStyle, colors, align);
            outputF.PrintLine(new object[] { "Sample 2 Data: " + sample2Name }, widths, fontStyle, colors, align);
            outputF.PrintLine(new object[] { "" }, widths, fontStyle, colors, align);
            // align[0] stays 'c' until a form branch sets it back to 'l', so the Raw Statistics
            // and t-test titles are centred.
            align[0] = 'c';
            // Each layout keeps parallel arrays for text, width, style, colour and alignment, one
            // entry per column. All arrays of a layout must have the same length as its object
            // array.
            object[] headings = { "", "Sample 1", "Sample 2" };
            int[] headings_w = { 4, 1, 2 };
            FontStyle[] headings_f = { FontStyle.Bold, FontStyle.Bold, FontStyle.Bold };
            Color[] headings_c = { Color.Black, Color.Black, Color.Black };
            char[] headings_a = { 'r', 'l', 'l' };
            // linebuffr holds a label, Sample 1, Sample 2 and a spare fourth column that is kept
            // empty.
            object[] linebuffr = { "", "", "", "" };
            int[] linebuffr_w = { 4, 1, 1, 1 };
            FontStyle[] linebuffr_f = { FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold };
            Color[] linebuffr_c = { Color.Black, Color.Black, Color.Black, Color.Black };
            char[] linebuffr_a = { 'r', 'l', 'l', 'l' };
            // lineh is the five-column t-test table used by the three one-sided forms: method, DF,
            // t value, one critical value and P-value.
            object[] lineh = { "", "", "", "", "" };
            int[] lineh_w = { 3, 1, 1, 1, 1 };
            FontStyle[] lineh_f = { FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold };
            Color[] lineh_c = { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black };
            char[] lineh_a = { 'l', 'c', 'c', 'c', 'c' };
            // linehb adds a sixth column, so the two-sided form can show both a lower and an upper
            // critical value.
            object[] linehb = { "", "", "", "", "", "" };
            int[] linehb_w = { 3, 1, 1, 1, 1, 1 };
            FontStyle[] linehb_f = { FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold };
            Color[] linehb_c = { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black };
            char[] linehb_a = { 'l', 'c', 'c', 'c', 'c', 'c' };
            // lineh2 is the four-column F-test row: numerator DF, denominator DF, F value and
            // P-value.
            object[] lineh2 = { "", "", "", "" };
            int[] lineh2_w = { 2, 2, 2, 1 };
            FontStyle[] lineh2_f = { FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold };
            Color[] lineh2_c = { Color.Black, Color.Black, Color.Black, Color.Black };
            char[] lineh2_a = { 'c', 'c', 'c', 'c' };

            outputF.PrintLine(new object[] { "" }, widths, fontStyle, colors, align);
            outputF.PrintLine(new object[] { "Raw Statistics" }, widths, fontStyle, colors, align);
            headings[0] = "";
            headings[1] = "Sample 1";
            headings[2] = "Sample 2";
            outputF.PrintLine(headings, headings_w, headings_f, headings_c, headings_a);

            linebuffr[0] = "Number of Valid Observations   ";
            // SForm.get_String receives the full-precision flag with each value, so the user
            // option decides the formatting of every number in this table.
            linebuffr[1] = SForm.get_String(b_FULL_PRECISION, s1_no_obs);
            linebuffr[2] = SForm.get_String(b_FULL_PRECISION, s2_no_obs);
            linebuffr[3] = "";
            outputF.PrintLine(linebuffr, linebuffr_w, linebuffr_f, linebuffr_c, linebuffr_a);
            // The missing-observations row is printed only when at least one sample had missing
            // entries.
            if (s1_no_missing > 0 || s2_no_missing > 0)
            {
                linebuffr[0] = "Number of Missing Observations   ";
                linebuffr[1] = SForm.get_String(b_FULL_PRECISION, s1_no_missing);
                linebuffr[2] = SForm.get_String(b_FULL_PRECISION, s2_no_missing);
                linebuffr[3] = "";
                outputF.PrintLine(linebuffr, linebuffr_w, linebuffr_f, linebuffr_c, linebuffr_a);
            }
            // linebuffr[3] is not reset on the following rows because it still holds the empty
            // string set above.
            linebuffr[0] = "Number of Distinct Observations   ";
            linebuffr[1] = SForm.get_String(b_FULL_PRECISION, s1_no_distinct);
            linebuffr[2] = SForm.get_String(b_FULL_PRECISION, s2_no_distinct);
            outputF.PrintLine(linebuffr, linebuffr_w, linebuffr_f, linebuffr_c, linebuffr_a);
            linebuffr[0] = "Minimum   ";
            linebuffr[1] = SForm.get_String(b_FULL_PRECISION, s1_min);
            linebuffr[2] = SForm.get_String(b_FULL_PRECISION, s2_min);
            outputF.PrintLine(linebuffr, linebuffr_w, linebuffr_f, linebuffr_c, linebuffr_a);
            linebuffr[0] = "Maximum   ";
            linebuffr[1] = SForm.get_String(b_FULL_PRECISION, s1_max);
            linebuffr[2] = SForm.get_String(b_FULL_PRECISION, s2_max);
            outputF.PrintLine(linebuffr, linebuffr_w, linebuffr_f, linebuffr_c, linebuffr_a);
            linebuffr[0] = "Mean   ";
            linebuffr[1] = SForm.get_String(b_FULL_PRECISION, s1_mean);
            linebuffr[2] = SForm.get_String(b_FULL_PRECISION, s2_mean);
            outputF.PrintLine(linebuffr, linebuffr_w, linebuffr_f, linebuffr_c, linebuffr_a);
            linebuffr[0] = "Median   ";
            linebuffr[1] = SForm.get_String(b_FULL_PRECISION, s1_median);
            linebuffr[2] = SForm.get_String(b_FULL_PRECISION, s2_median);
            outputF.PrintLine(linebuffr, linebuffr_w, linebuffr_f, linebuffr_c, linebuffr_a);
            linebuffr[0] = "SD   ";
            linebuffr[1] = SForm.get_String(b_FULL_PRECISION, s1_sd);
            linebuffr[2] = SForm.get_String(b_FULL_PRECISION, s2_sd);
            outputF.PrintLine(linebuffr, linebuffr_w, linebuffr_f, linebuffr_c, linebuffr_a);
            linebuffr[0] = "SE of Mean   ";
            linebuffr[1] = SForm.get_String(b_FULL_PRECISION, s1_sem);
            linebuffr[2] = SForm.get_String(b_FULL_PRECISION, s2_sem);
            outputF.PrintLine(linebuffr, linebuffr_w, linebuffr_f, linebuffr_c, linebuffr_a);

            outputF.PrintLine(new object[] { "" }, widths, fontStyle, colors, align);
            outputF.PrintLine(new object[] { "Sample 1 vs Sample 2 Two-Sample t-Test" }, widths, fontStyle, colors, align);
            outputF.PrintLine(new object[] { "" }, widths, fontStyle, colors, align);

            #region Pooled

            // FORM_1 and FORM_2 print the same table layout with a single one-sided critical value.
            if (formCode == (int)FORM.FORM_1)   // Form 1
            {
                // fontStyle[0] is still Bold here because nothing earlier changed it. The other
                // branches set Bold explicitly before their H0 line.
                align[0] = 'l';
                outputF.PrintLine(new object[] { "H0: Mean of Sample 1 - Mean of Sample 2 <= 0" }, widths, fontStyle, colors, align);
                lineh[0] = "";
                lineh[1] = "";
                lineh[2] = "t-Test";
                lineh[3] = "Critical";
                lineh[4] = "";
                outputF.PrintLine(lineh, lineh_w, lineh_f, lineh_c, lineh_a);
                lineh[0] = "Method";
                lineh[1] = "DF";
                lineh[2] = "Value";
                // The critical-column heading embeds alpha, formatted by SForm.get_String without
                // full precision and trimmed of padding.
                lineh[3] = "t (" + SForm.get_String(false, alpha).Trim() + ")";
                lineh[4] = "P-Value";
                outputF.PrintLine(lineh, lineh_w, lineh_f, lineh_c, lineh_a);
                lineh[0] = "Pooled (Equal Variance)";
                // df_T is passed as a boxed double and left to the formatter, while df_Satt is
                // formatted to one decimal.
                lineh[1] = df_T;
                lineh[2] = stu_t.ToString("F3");
                lineh[3] = crit_t_pooled.ToString("F3");
                lineh[4] = stu_p.ToString("F3");
                outputF.PrintLine(lineh, lineh_w, lineh_f, lineh_c, lineh_a);
                lineh[0] = "Welch-Satterthwaite (Unequal Variance)";
                lineh[1] = df_Satt.ToString("F1");
                lineh[2] = satt_t.ToString("F3");
                lineh[3] = crit_t_satt.ToString("F3");
                // crit_t_satt_p holds the Satterthwaite p-value computed in the Form 1 branch
                // above.
                lineh[4] = crit_t_satt_p.ToString("F3");
                outputF.PrintLine(lineh, lineh_w, lineh_f, lineh_c, lineh_a);
                align[0] = 'l';
                fontStyle[0] = FontStyle.Regular;
                // The Pooled SD is the square root of poolVar, so a pooled variance of 4.0 prints
                // as 2.000.
                outputF.PrintLine(new object[] { "Pooled SD " + Math.Sqrt(poolVar).ToString("F3") }, widths, fontStyle, colors, align);
                align[0] = 'l';
                fontStyle[0] = FontStyle.Regular;
                outputF.PrintLine(new object[] { str_Conclusion_Header + alpha.ToString("F3") }, widths, fontStyle, colors, align);
                align[0] = 'l';
                // Conclusions are printed in blue. colors[0] is set back to Black at the end of
                // the block so later lines are not tinted.
                colors[0] = Color.Blue;
                outputF.PrintLine(new object[] { "  Student t (Pooled) Test: " + stu_form1_res }, widths, fontStyle, colors, align);
                outputF.PrintLine(new object[] { "  Welch-Satterthwaite Test: " + sd11_dist_label }, widths, fontStyle, colors, align);
                outputF.PrintLine(new object[] { "" }, widths, fontStyle, colors, align);
                colors[0] = Color.Black;
            }
            if (formCode == (int)FORM.FORM_2)   // Form gt
            {
                align[0] = 'l';
                fontStyle[0] = FontStyle.Bold;
                outputF.PrintLine(new object[] { "H0: Mean of Sample 1 - Mean of Sample 2 >= 0" }, widths, fontStyle, colors, align);
                lineh[0] = "";
                lineh[1] = "";
                lineh[2] = "t-Test";
                lineh[3] = "Critical";
                lineh[4] = "";
                outputF.PrintLine(lineh, lineh_w, lineh_f, lineh_c, lineh_a);
                lineh[0] = "Method";
                lineh[1] = "DF";
                lineh[2] = "Value";
                lineh[3] = "t (" + SForm.get_String(false, alpha).Trim() + ")";
                lineh[4] = "P-Value";
                outputF.PrintLine(lineh, lineh_w, lineh_f, lineh_c, lineh_a);
                lineh[0] = "Pooled (Equal Variance)";
                lineh[1] = df_T;
                lineh[2] = stu_t.ToString("F3");
                // Both critical values in this form are the negated cutoffs stored by the Form 2
                // computation branch.
                lineh[3] = crit_t_pooled_n.ToString("F3");
                lineh[4] = stu_p.ToString("F3");
                outputF.PrintLine(lineh, lineh_w, lineh_f, lineh_c, lineh_a);
                lineh[0] = "Welch-Satterthwaite (Unequal Variance)";
                lineh[1] = df_Satt.ToString("F1");
                lineh[2] = satt_t.ToString("F3");
                lineh[3] = crit_t_satt_n.ToString("F3");
                lineh[4] = crit_t_satt_p.ToString("F3");
                outputF.PrintLine(lineh, lineh_w, lineh_f, lineh_c, lineh_a);
                align[0] = 'l';
                fontStyle[0] = FontStyle.Regular;
                outputF.PrintLine(new object[] { "Pooled SD: " + Math.Sqrt(poolVar).ToString("F3") }, widths, fontStyle, colors, align);
                align[0] = 'l';
                fontStyle[0] = FontStyle.Regular;
                outputF.PrintLine(new object[] { str_Conclusion_Header + alpha.ToString("F3") }, widths, fontStyle, colors, align);
                align[0] = 'l';
                colors[0] = Color.Blue;
                outputF.PrintLine(new object[] { "  Student t (Pooled) Test: " + stu_formgt_res }, widths, fontStyle, colors, align);
                outputF.PrintLine(new object[] { " Welch-Satterthwaite Test: " + satt_concl_n }, widths, fontStyle, colors, align);
                outputF.PrintLine(new object[] { "" }, widths, fontStyle, colors, align);
                colors[0] = Color.Black;
            }
            if (formCode == (int)FORM.FORM_2_WITH_SUBDIFF) // Form lt sd
            {
                align[0] = 'l';
                fontStyle[0] = FontStyle.Bold;
                // H0 shows the substantial difference to two decimals, so 1.5 prints as 1.50.
                outputF.PrintLine(new object[] { "H0: Mean of Sample 1 - Mean of Sample 2 >= " + d_HT_TS_FULL_T_TEST_SUBDIFF.ToString("F2") }, widths, fontStyle, colors, align);
                lineh[0] = "";
                lineh[1] = "";
                lineh[2] = "t-Test";
                lineh[3] = "Critical";
                lineh[4] = "";
                outputF.PrintLine(lineh, lineh_w, lineh_f, lineh_c, lineh_a);
                lineh[0] = "Method";
                lineh[1] = "DF";
                lineh[2] = "Value";
                lineh[3] = "t (" + SForm.get_String(false, alpha).Trim() + ")";
                lineh[4] = "P-Value";
                outputF.PrintLine(lineh, lineh_w, lineh_f, lineh_c, lineh_a);
                lineh[0] = "Pooled (Equal Variance)";
                lineh[1] = df_T;
                lineh[2] = stu_t.ToString("F3");
                lineh[3] = crit_t_pooled_n.ToString("F3");
                // The pooled p-value for this form is read from crit_t_pooled_p, where the
                // computation branch stored it.
                lineh[4] = crit_t_pooled_p.ToString("F3");
                outputF.PrintLine(lineh, lineh_w, lineh_f, lineh_c, lineh_a);
                lineh[0] = "Welch-Satterthwaite (Unequal Variance)";
                lineh[1] = df_Satt.ToString("F1");
                lineh[2] = satt_t.ToString("F3");
                lineh[3] = crit_t_satt_n.ToString("F3");
                lineh[4] = crit_t_satt_p.ToString("F3");
                outputF.PrintLine(lineh, lineh_w, lineh_f, lineh_c, lineh_a);
                align[0] = 'l';
                fontStyle[0] = FontStyle.Regular;
                outputF.PrintLine(new object[] { "Pooled SD: " + Math.Sqrt(poolVar).ToString("F3") }, widths, fontStyle, colors, align);
                align[0] = 'l';
                fontStyle[0] = FontStyle.Regular;
                outputF.PrintLine(new object[] { str_Conclusion_Header + alpha.ToString("F3") }, widths, fontStyle, colors, align);
                align[0] = 'l';
                colors[0] = Color.Blue;
                // stu_formlt_res was built with the positive pooled cutoff and the substantial
                // difference.
                outputF.PrintLine(new object[] { "  Student t (Pooled): " + stu_formlt_res }, widths, fontStyle, colors, align);
                outputF.PrintLine(new object[] { "  Welch-Satterthwaite: " + satt_concl_n }, widths, fontStyle, colors, align);
                colors[0] = Color.Black;
            }
            if (formCode == (int)FORM.TWO_SIDED) // Form 12 sd
            {
                align[0] = 'l';
                fontStyle[0] = FontStyle.Bold;
                outputF.PrintLine(new object[] { "H0: Mean of Sample 1 = Mean of Sample 2" }, widths, fontStyle, colors, align);
                linehb[0] = "";
                linehb[1] = "";
                linehb[2] = "t-Test";
                linehb[3] = "Lower C.Val";
                linehb[4] = "Upper C.Val";
                linehb[5] = "";
                outputF.PrintLine(linehb, linehb_w, linehb_f, linehb_c, linehb_a);
                // alpha2 splits alpha between the two tails. A confidence coefficient of 0.95
                // gives 0.025 for the lower heading and 0.975 for the upper one.
                double alpha2 = (1.0 - d_HT_TS_FULL_T_TEST_CC) / 2.0;
                linehb[0] = "Method";
                linehb[1] = "DF";
                linehb[2] = "Value";
                linehb[3] = "t (" + SForm.get_String(false, alpha2).Trim() + ")";
                linehb[4] = "t (" + SForm.get_String(false, 1.0 - alpha2).Trim() + ")";
                linehb[5] = "P-Value";
                outputF.PrintLine(linehb, linehb_w, linehb_f, linehb_c, linehb_a);
                linehb[0] = "Pooled (Equal Variance)";
                linehb[1] = df_T;
                linehb[2] = stu_t.ToString("F3");
                // Only the positive two-sided cutoff was stored, so the lower critical value is
                // printed as its negation.
                linehb[3] = (-crit_t_pooled).ToString("F3");
                linehb[4] = crit_t_pooled.ToString("F3");
                linehb[5] = stu_p.ToString("F3");
                outputF.PrintLine(linehb, linehb_w, linehb_f, linehb_c, linehb_a);
                linehb[0] = "Welch-Satterthwaite (Unequal Variance)";
                linehb[1] = df_Satt.ToString("F1");
                linehb[2] = satt_t.ToString("F3");
                linehb[3] = (-crit_t_satt).ToString("F3");
                linehb[4] = crit_t_satt.ToString("F3");
                // satt_p is filled only in the two-sided branch. The one-sided forms print
                // crit_t_satt_p instead.
                linehb[5] = satt_p.ToString("F3");
                outputF.PrintLine(linehb, linehb_w, linehb_f, linehb_c, linehb_a);
                align[0] = 'l';
                fontStyle[0] = FontStyle.Regular;
                outputF.PrintLine(new object[] { "Pooled SD: " + Math.Sqrt(poolVar).ToString("F3") }, widths, fontStyle, colors, align);
                align[0] = 'l';
                // colors[0] turns blue before the conclusion header here, so in this form the
                // header line is blue as well as the two conclusions.
                colors[0] = Color.Blue;
                fontStyle[0] = FontStyle.Regular;
                outputF.PrintLine(new object[] { str_Conclusion_Header + alpha.ToString("F3") }, widths, fontStyle, colors, align);
                align[0] = 'l';
                outputF.PrintLine(new object[] { "  Student t (Pooled): " + stu_concl_p }, widths, fontStyle, colors, align);
                outputF.PrintLine(new object[] { "  Welch-Satterthwaite: " + satt_concl_n }, widths, fontStyle, colors, align);
                colors[0] = Color.Black;
            }

            #endregion

            // The form branches leave fontStyle Regular and align left, so both are set again for
            // the centred, bold F-test title.
            outputF.PrintLine(new object[] { "" }, widths, fontStyle, colors, align);
            align[0] = 'c';
            fontStyle[0] = FontStyle.Bold;
            outputF.PrintLine(new object[] { "Test of Equality of Variances" }, widths, fontStyle, colors, align);
            outputF.PrintLine(new object[] { "" }, widths, fontStyle, colors, align);
            // The Sample 2 cell is cleared because linebuffr still holds the Sample 2 standard
            // error from the SE of Mean row. Both variances appear in the Sample 1 column.
            linebuffr[0] = "Variance of Sample 1   ";
            linebuffr[1] = SForm.get_String(b_FULL_PRECISION, s1_var);
            linebuffr[2] = "";
            linebuffr[3] = "";
            outputF.PrintLine(linebuffr, linebuffr_w, linebuffr_f, linebuffr_c, linebuffr_a);
            linebuffr[0] = "Variance of Sample 2   ";
            linebuffr[1] = SForm.get_String(b_FULL_PRECISION, s2_var);
            linebuffr[2] = "";
            linebuffr[3] = "";
            outputF.PrintLine(linebuffr, linebuffr_w, linebuffr_f, linebuffr_c, linebuffr_a);
            outputF.PrintLine(new object[] { "" }, widths, fontStyle, colors, align);
            lineh2[0] = "Numerator DF";
            lineh2[1] = "Denominator DF";
            lineh2[2] = "F-Test Value";
            lineh2[3] = "P-Value";
            outputF.PrintLine(lineh2, lineh2_w, lineh2_f, lineh2_c, lineh2_a);
            // d_num and d_den are placed as boxed doubles with no explicit format, unlike the F
            // value and p-value.
            lineh2[0] = d_num;
            lineh2[1] = d_den;
            lineh2[2] = F_test.ToString("F3");
            lineh2[3] = F_test_p.ToString("F3");
            outputF.PrintLine(lineh2, lineh2_w, lineh2_f, lineh2_c, lineh2_a);
            align[0] = 'l';
            fontStyle[0] = FontStyle.Regular;
            // This conclusion header shows alpha to two decimals, while the t-test headers use
            // three.
            outputF.PrintLine(new object[] { str_Conclusion_Header + alpha.ToString("F2") }, widths, fontStyle, colors, align);
            // A p-value of 0.03 against an alpha of 0.05 reports unequal variances. A p-value
            // exactly equal to alpha falls to the equal branch.
            if (F_test_p < alpha)
            {
                colors[0] = Color.Blue;
                outputF.PrintLine(new object[] { " Two variances are not equal" }, widths, fontStyle, colors, align);
            }
            else
            {
                colors[0] = Color.Blue;
                outputF.PrintLine(new object[] { " Two variances appear to be equal" }, widths, fontStyle, colors, align);
            }
            // PrintSubHeading closes the report. It takes its own colour, so the blue left in
            // colors[0] does not carry into it.
            outputF.PrintSubHeading("", 7, Color.Black);

            #endregion
        }
        /// <summary>
        /// Gets two samples and their display names from the current selection in one of three
        /// ways, then writes the header and body into a new output window. All four out values are
        /// assigned on every path before they are used.
        /// </summary>
        public void HT_TS_No_NDs_WMW(ISelectedData selectedData)
        {
            int grpCol = selectedData.GetGroupColVar();
            int[] selCols = selectedData.GetXSelectedColIndices();

            string col1Name, col2Name;
            double[] sample1_data, sample2_data;

            // A single selected column is split by the group column. The first two selected group
            // items define sample 1 and sample 2, so at least two group items must be selected.
            if (selCols.Length == 1)
            {
                string[] ss = selectedData.GetSelectedGroupItems();
                dal.GetData(selCols[0], grpCol, ss[0], ss[1], out sample1_data, out col1Name, out sample2_data, out col2Name, true);
            }
            else if (selCols[0] == -1)
            {
                // A first selected index of -1 takes sample 1 from BIS.BIS_Full_Data, labelled
                // "ISM Data", and sample 2 from the column at selCols[1].
                col1Name = "ISM Data";
                sample1_data = BIS.BIS_Full_Data;
                dal.GetDataColumn(selCols[1], out sample2_data, out col2Name);
            }
            else
            {
                // With several columns selected, only the first two names and data arrays are
                // used, and each data entry must be a double[] for the casts to succeed.
                object[] data;
                string[] names = null;
                string[] grpItem = null;
                dal.GetData(selCols, grpCol, out data, out names, out grpItem, true);
                col1Name = names[0];
                col2Name = names[1];
                sample1_data = (double[])data[0];
                sample2_data = (double[])data[1];
            }

            // The created window is cast to Output, which is also used through IOutputFormatter.
            // Both references point to the same window.
            Output window = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "HT WMW nNDs");
            IOutputFormatter outputF = window;
            // The header is printed before the body so that PrintLine output appears in that
            // order.
            HT_TS_NoNDs_WMW_Header(outputF, col1Name, col2Name);
            HT_TS_NoNDs_WMW_Body(outputF, col1Name, col2Name, sample1_data, sample2_data);
            // The window is shown only after both header and body have been written into it.
            window.Show();
        }
        /// <summary>
        /// Prints the WMW report title and one row per user option, each read from varValTable with
        /// its WMW key. It closes with a heading line of the same width as the title.
        /// </summary>
        private void HT_TS_NoNDs_WMW_Header(IOutputFormatter outputF, string sample1Name, string sample2Name)
        {
            // The title spans width n1W. The option rows split it as 3 + 9, which also adds up to
            // 12, and PrintHeaderLine uses the same 3 and 9.
            const int n1W = 12;
            int[] widths = { n1W };
            FontStyle[] fontStyle = { FontStyle.Bold };
            Color[] colors = { Color.Black };
            char[] align = { 'c' };

            outputF.PrintLine(new object[] { "Wilcoxon-Mann-Whitney Sample 1 vs Sample 2 Comparison Test for Uncensor Full Data Sets without NDs" }, widths, fontStyle, colors, align);
            outputF.PrintLine(new object[] { "" }, widths, fontStyle, colors, align);

            int[] optionWidths = { 3, 9 };
            FontStyle[] optionStyles = { FontStyle.Bold, FontStyle.Regular };
            Color[] optionColors = { Color.Black, Color.Black };
            char[] aligns = { 'r', 'l' };
            object[] optionRow = { "User Selected Options", "" };
            outputF.PrintLine(optionRow, optionWidths, optionStyles, optionColors, aligns);
            // The computation line combines the application's product version with the date-time
            // string from SForm.
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa " + Application.ProductVersion + " " + SForm.Date_Time_String);
            optionRow[0] = "From File   ";
            optionRow[1] = pathName;
            outputF.PrintLine(optionRow, optionWidths, optionStyles, optionColors, aligns);
            optionRow[0] = "Full Precision   ";
            // The full-precision flag is shown as ON or OFF. It is read from the same key the
            // t-test body uses.
            optionRow[1] = ((bool)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
            outputF.PrintLine(optionRow, optionWidths, optionStyles, optionColors, aligns);
            // The confidence-coefficient text has a percent sign appended, and leading spaces are
            // trimmed before printing.
            string s = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_HT_TS_FULL_WMW_CC]) + "%";
            optionRow[0] = "Confidence Coefficient   ";
            optionRow[1] = s.TrimStart(' ');
            outputF.PrintLine(optionRow, optionWidths, optionStyles, optionColors, aligns);
            // The substantial difference is shown to three decimals.
            double d = (double)varValTable[VAR.d_HT_TS_FULL_WMW_SUBDIFF];
            optionRow[0] = "Substantial Difference   ";
            optionRow[1] = d.ToString("F3");
            outputF.PrintLine(optionRow, optionWidths, optionStyles, optionColors, aligns);
            // The form code selects both the null and the alternative text. In each of the four
            // forms the alternative is the complement of the null.
            int formCode = (int)varValTable[VAR.i_HT_TS_FULL_WMW_FORM_CODE];
            optionRow[0] = "Selected Null Hypothesis   ";
            if (formCode == (int)FORM.FORM_1)
                optionRow[1] = "Sample 1 Mean/Median <= Sample 2 Mean/Median (Form 1)";
            else if (formCode == (int)FORM.FORM_2)
                optionRow[1] = "Sample 1 Mean/Median >= Sample 2 Mean/Median (Form 2)";
            else if (formCode == (int)FORM.FORM_2_WITH_SUBDIFF)
                optionRow[1] = "Sample 1 Mean/Median >= Sample 2 Mean/Median Plus Substantial Difference, S (Form 2)";
            else if (formCode == (int)FORM.TWO_SIDED)
                optionRow[1] = "Sample 1 Mean/Median = Sample 2 Mean/Median (Two Sided Alternative)";
            outputF.PrintLine(optionRow, optionWidths, optionStyles, optionColors, aligns);
            optionRow[0] = "Alternative Hypothesis   ";
            if (formCode == (int)FORM.FORM_1)
                optionRow[1] = "Sample 1 Mean/Median > Sample 2 Mean/Median";
            else if (formCode == (int)FORM.FORM_2)
                optionRow[1] = "Sample 1 Mean/Median < Sample 2 Mean/Median";
            else if (formCode == (int)FORM.FORM_2_WITH_SUBDIFF)
                optionRow[1] = "Sample 1 Mean/Median < Sample 2 Mean/Median Plus Substantial Difference, S";
            else if (formCode == (int)FORM.TWO_SIDED)
                optionRow[1] = "Sample 1 Mean/Median <> Sample 2 Mean/Median";
            outputF.PrintLine(optionRow, optionWidths, optionStyles, optionColors, aligns);
            // PrintHeading with width n1W closes the options block before the body starts.
            outputF.PrintHeading("", n1W, Color.Black);
        }
    }
}
