/*
 * Builds the report text for one-sample hypothesis tests on uncensored data without nondetects. It
 * has a one-sample proportion test body, plus the entry point and header for the one-sample sign
 * test. The sign-test entry point opens an output window and fetches the selected variable's data,
 * split by site and optional group. It prints the shared header once, writes one body section per
 * site, and then shows the window. The proportion body reads its settings from the shared
 * varValTable, removes what the fix-up call discards, computes summary statistics, runs either a
 * large-sample z test or a small-sample binomial test, and prints the conclusion. Every row goes
 * through IOutputFormatter.PrintLine with parallel arrays of values, integer sizes, font styles,
 * colors and alignment characters, one entry per cell.
 */
using FarPoint.Win.Spread;
using ProLib;
using System.Drawing;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Writes one site's proportion-test section. Its settings come from varValTable rather
        /// than parameters, so every site in a run shares the same confidence coefficient,
        /// comparison limit, hypothesized proportion and form code. form_code 0 is Form 1 (H0
        /// proportion &lt;= value), 1 is Form 2 (&gt;=) and 2 is two-sided. With any other code no
        /// test value is computed and no hypothesis or conclusion block is printed; only the
        /// statistics and blank lines appear.
        /// </summary>
        void HT_SS_NoNDs_Proportion_Test_Body(IOutputFormatter outputF, string siteName, double[] raw_site_data)
        {
            // full_precision is passed to each SForm.get_String call that formats a statistic or
            // result. The labels that embed alpha ("Critical Value (...)" and "Conclusion with
            // Alpha = ...") pass false instead, so they use the short form whatever the setting.
            bool full_precision = (bool)(varValTable[VAR.b_FULL_PRECISION]);
            double cc = (double)(varValTable[VAR.d_HT_SS_FULL_PROP_CC]);
            double compLimit = (double)(varValTable[VAR.d_HT_SS_FULL_PROP_COMPLIMIT]);
            double proportion = (double)(varValTable[VAR.d_HT_SS_FULL_PROP_PROPORTION]);
            int form_code = (int)(varValTable[VAR.i_HT_SS_FULL_PROP_FORM_CODE]);

            int N, miss_obs_count, dist_obs_count, xcalc;
            double alpha, min, max, mean, median, sd, se, prop, crit, p, pval;
            bool canDoLargeTest, valid;

            // Each result is assigned only inside a form-specific branch, so these defaults give
            // every path a value. In the small-sample Form 1 and Form 2 paths, p and crit stay
            // NaN, but those paths never print them.
            valid = true;
            pval = double.NaN;
            crit = double.NaN;
            p = double.NaN;

            // alpha is the complement of the confidence coefficient. For example, cc = 0.95 gives
            // alpha = 0.05, and that alpha is used both in the decisions and in the printed
            // labels.
            alpha = 1.0 - cc;
            // N is counted twice. The first count, on the incoming array, is what the
            // missing-observation count is taken against. After the array is replaced by the fixed
            // version, N is recounted so that every later statistic receives a count that matches
            // the array it is given.
            N = PStat.calc_Number_Observations(raw_site_data);

            miss_obs_count = PStat.get_No_Observation_Count(N, raw_site_data);
            // Reassigning the parameter only changes the local reference. The caller's variable
            // still points to the array it passed in.
            raw_site_data = PStat.get_Data_Fix_Data_Array(N, raw_site_data);
            N = PStat.calc_Number_Observations(raw_site_data);

            // Descriptive statistics for the report. They are printed but do not take part in the
            // test decision below.
            dist_obs_count = Calc.Distinct_Count(N, raw_site_data);
            min = GStat.calc_Minimum(N, raw_site_data);
            max = GStat.calc_Maximum(N, raw_site_data);
            mean = GStat.calc_Mean(N, raw_site_data);
            median = GStat.calc_Median(N, raw_site_data);
            se = GStat.calc_Standard_Error_of_the_Mean(N, raw_site_data);
            sd = GStat.calc_Standard_Deviation(N, mean, raw_site_data);
            // xcalc and prop both compare the data against compLimit. They are printed as the
            // number and the sample proportion of exceedances, and xcalc also feeds the
            // small-sample binomial p-values.
            xcalc = HT.calc_Proportion_One_Sample_xCalc_Value(N, compLimit, raw_site_data);
            prop = HT.calc_Proportion_One_Sample_Proportion_Value(N, compLimit, raw_site_data);

            // Whether the large-sample z test applies depends only on N and the hypothesized
            // proportion. The same flag later chooses which report block is printed, which keeps
            // the printed labels in step with the values computed here.
            canDoLargeTest = HT.can_Calc_Proportion_One_Sample_Large_Test(N, proportion);
            if (canDoLargeTest)
            {
                // Form 1 rejects when the z statistic reaches the critical value. valid stays true
                // only while p is strictly below crit, so p == crit counts as a rejection.
                if (form_code == 0)
                {
                    p = HT.calc_Proportion_One_Sample_Large_Test_Value(N, compLimit, proportion, raw_site_data);
                    crit = HT.calc_Proportion_One_Sample_Large_Critical_Value_Form1(N, cc);
                    pval = HT.calc_Proportion_One_Sample_Large_P_Value_Form1(p);
                    valid = p < crit;
                }
                // Form 2 keeps H0 only while p is strictly above crit. Equality again counts as a
                // rejection.
                if (form_code == 1)
                {
                    p = HT.calc_Proportion_One_Sample_Large_Test_Value(N, compLimit, proportion, raw_site_data);
                    crit = HT.calc_Proportion_One_Sample_Large_Critical_Value_Form2(N, cc);
                    pval = HT.calc_Proportion_One_Sample_Large_P_Value_Form2(p);
                    valid = p > crit;
                }
                // In the two-sided case, the sign of p picks which bound is checked: a positive p
                // is compared with crit, and a zero or negative p with -crit. This treats crit as
                // the upper bound and -crit as the lower bound, matching the pair printed later.
                // Example with crit = 1.96: p = 2.1 rejects, p = -1.5 does not reject, and p = 0
                // does not reject because 0 > -1.96.
                if (form_code == 2)
                {
                    p = HT.calc_Proportion_One_Sample_Large_Test_Value(N, compLimit, proportion, raw_site_data);
                    crit = HT.calc_Proportion_One_Sample_Large_Critical_Value_2_Sided(N, cc);
                    pval = HT.calc_Proportion_One_Sample_Large_P_Value_2_Sided(p);
                    if (p > 0) valid = p < crit;
                    else valid = p > -crit;
                }
            }
            else
            {
                // The small-sample path uses binomial p-values built from N, the exceedance count
                // and the hypothesized proportion. Forms 1 and 2 compute no z statistic and no
                // critical value.
                if (form_code == 0)
                {
                    pval = HT.calc_Proportion_One_Sample_Small_P_Value_Form1(N, xcalc, proportion);
                    valid = pval > alpha;
                }
                if (form_code == 1)
                {
                    pval = HT.calc_Proportion_One_Sample_Small_P_Value_Form2(N, xcalc, proportion);
                    valid = pval > alpha;
                }
                // The two-sided small-sample case reuses the large-sample z statistic and its
                // two-sided p-value. That is why the report later labels this value "Approximate
                // P-Value".
                if (form_code == 2)
                {
                    p = HT.calc_Proportion_One_Sample_Large_Test_Value(N, compLimit, proportion, raw_site_data);
                    pval = HT.calc_Proportion_One_Sample_Large_P_Value_2_Sided(p);
                    if (pval > alpha) valid = true;
                    else valid = false;
                }
                // This assignment sets valid from pval for every small-sample form, giving the
                // same result each branch already set. For a form code outside 0..2, pval is still
                // NaN; any comparison with NaN is false, so valid becomes false.
                valid = alpha < pval;
            }

            // Section opener: a blank line, the site name, another blank line and the centered
            // test title. Size 6 with a single cell is used for full-line rows throughout this
            // section.
            outputF.PrintLine(new object[] { "" }, new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
            outputF.PrintLine(new object[] { siteName }, new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
            outputF.PrintLine(new object[] { "" }, new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
            outputF.PrintLine(new object[] { "One Sample Proportion Test" }, new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
            outputF.PrintLine(new object[] { "" }, new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });

            // Statistics block. Each row has two cells: the label right-aligned in the first cell,
            // and the formatted value left-aligned in the second.
            outputF.PrintLine(new object[] { "Raw Statistics" },
                new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
            outputF.PrintLine(new object[] { "Number of Valid Observations", SForm.get_String(full_precision, N) },
                new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            // The missing-observation row is printed only when at least one observation was
            // counted as missing.
            if (miss_obs_count > 0)
            {
                outputF.PrintLine(new object[] { "Number of Missing Observations", SForm.get_String(full_precision, miss_obs_count) },
                    new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            }
            outputF.PrintLine(new object[] { "Number of Distinct Observations", SForm.get_String(full_precision, dist_obs_count) },
                new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintLine(new object[] { "Minimum", SForm.get_String(full_precision, min) },
                new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintLine(new object[] { "Maximum", SForm.get_String(full_precision, max) },
                new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintLine(new object[] { "Mean", SForm.get_String(full_precision, mean) },
                new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintLine(new object[] { "Median", SForm.get_String(full_precision, median) },
                new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintLine(new object[] { "SD", SForm.get_String(full_precision, sd) },
                new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintLine(new object[] { "SE of Mean", SForm.get_String(full_precision, se) },
                new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            // These two rows are the inputs to the test decision: the count and the share of
            // values compared against compLimit.
            outputF.PrintLine(new object[] { "Number of Exceedances", SForm.get_String(full_precision, xcalc) },
                new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintLine(new object[] { "Sample Proportion of Exceedances", SForm.get_String(full_precision, prop) },
                new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintLine(new object[] { "" }, new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });

            // The large-sample report mirrors the computation branch above. For each form it
            // prints the hypothesis, z statistic, critical value(s), p-value and conclusion, with
            // do-not-reject in blue and reject in red.
            if (canDoLargeTest)
            {
                if (form_code == 0)
                {
                    // The hypothesized proportion is trimmed before being joined into the
                    // sentence, so padding from get_String does not leave gaps in the text.
                    outputF.PrintLine(new object[] { "H0: Sample Proportion <= " + SForm.get_String(full_precision, proportion).Trim() + "   (Form 1)" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "Large Sample z-Test Statistic", SForm.get_String(full_precision, p) },
                        new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                    // The label shows alpha in the short form, while the critical value itself
                    // follows the full-precision setting.
                    outputF.PrintLine(new object[] { "Critical Value (" + SForm.get_String(false, alpha).Trim() + ")", SForm.get_String(full_precision, crit) },
                        new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                    outputF.PrintLine(new object[] { "P-Value", SForm.get_String(full_precision, pval) },
                        new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                    outputF.PrintLine(new object[] { "" }, new int[] { 6, },
                        new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
                    outputF.PrintLine(new object[] { "Conclusion with Alpha = " + SForm.get_String(false, alpha).Trim() },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
                    // valid comes from the Form 1 comparison p < crit above. The conclusion text
                    // states the matching side of the hypothesized proportion.
                    if (valid)
                    {
                        outputF.PrintLine(new object[] { "   Do Not Reject H0, Conclude Sample Proportion <= " + SForm.get_String(full_precision, proportion).Trim() },
                            new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'c' });
                    }
                    else
                    {
                        outputF.PrintLine(new object[] { "   Reject H0, Conclude Sample Proportion > " + SForm.get_String(full_precision, proportion).Trim() },
                            new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'c' });
                    }
                }

                if (form_code == 1)
                {
                    outputF.PrintLine(new object[] { "H0: Sample Proportion >= " + SForm.get_String(full_precision, proportion).Trim() + "   (Form 2)" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "Large Sample z-Test Statistic", SForm.get_String(full_precision, p) },
                        new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                    outputF.PrintLine(new object[] { "Critical Value (" + SForm.get_String(false, alpha).Trim() + ")", SForm.get_String(full_precision, crit) },
                        new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                    outputF.PrintLine(new object[] { "P-Value", SForm.get_String(full_precision, pval) },
                        new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                    outputF.PrintLine(new object[] { "" }, new int[] { 6, },
                        new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
                    outputF.PrintLine(new object[] { "Conclusion with Alpha = " + SForm.get_String(false, alpha).Trim() },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
                    // valid here comes from the Form 2 comparison p > crit, so the rejected side
                    // is "<" rather than ">".
                    if (valid)
                    {
                        outputF.PrintLine(new object[] { "   Do Not Reject H0, Conclude Sample Proportion >= " + SForm.get_String(full_precision, proportion).Trim() },
                            new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'c' });
                    }
                    else
                    {
                        outputF.PrintLine(new object[] { "   Reject H0, Conclude Sample Proportion < " + SForm.get_String(full_precision, proportion).Trim() },
                            new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'c' });
                    }
                }

                if (form_code == 2)
                {
                    outputF.PrintLine(new object[] { "H0: Sample Proportion = " + SForm.get_String(full_precision, proportion).Trim() },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "Large Sample z-Test Statistic", SForm.get_String(full_precision, p) },
                        new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                    // The two-sided critical values are printed as the symmetric pair -crit and
                    // crit, labelled with alpha/2 and 1 - alpha/2. With alpha = 0.05, the labels
                    // show 0.025 and 0.975.
                    double oneSideAlpha = alpha / 2;
                    outputF.PrintLine(new object[] { "Lower Critical Value (" + SForm.get_String(false, oneSideAlpha).Trim() + ")", SForm.get_String(full_precision, -crit) },
                        new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                    outputF.PrintLine(new object[] { "Upper Critical Value (" + SForm.get_String(false, 1 - oneSideAlpha).Trim() + ")", SForm.get_String(full_precision, crit) },
                        new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                    outputF.PrintLine(new object[] { "P-Value", SForm.get_String(full_precision, pval) },
                        new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                    outputF.PrintLine(new object[] { "" }, new int[] { 6, },
                        new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
                    outputF.PrintLine(new object[] { "Conclusion with Alpha = " + SForm.get_String(false, alpha).Trim() },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
                    // valid comes from the sign-dependent bound check above. Reject is reported as
                    // "<>" because either tail can trigger it.
                    if (valid)
                    {
                        outputF.PrintLine(new object[] { "   Do Not Reject H0, Conclude Sample Proportion = " + SForm.get_String(full_precision, proportion).Trim() },
                            new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'c' });
                    }
                    else
                    {
                        outputF.PrintLine(new object[] { "   Reject H0, Conclude Sample Proportion <> " + SForm.get_String(full_precision, proportion).Trim() },
                            new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'c' });
                    }
                }

                outputF.PrintLine(new object[] { "" },
                    new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
                // These are three separate comparisons rather than an if/else chain. For a real
                // pval exactly one of them prints. A NaN pval, which occurs with a form code
                // outside 0..2, makes all three false, so none prints. Equality is shown in red,
                // the same color as a p-value below alpha.
                if (pval > alpha)
                {
                    // Here alpha is formatted with the full-precision setting, unlike the
                    // "Conclusion with Alpha" label, which always uses the short form.
                    outputF.PrintLine(new object[] { "   P-Value > Alpha (" + SForm.get_String(full_precision, alpha).Trim() + ")" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'c' });
                }
                if (pval < alpha)
                {
                    outputF.PrintLine(new object[] { "   P-Value < Alpha (" + SForm.get_String(full_precision, alpha).Trim() + ")" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'c' });
                }
                if (pval == alpha)
                {
                    outputF.PrintLine(new object[] { "   P-Value = Alpha (" + SForm.get_String(full_precision, alpha).Trim() + ")" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'c' });
                }
            }
            else
            { // Small sample size Test
                // The small-sample report prints no test statistic or critical-value rows. Forms 1
                // and 2 show only the binomial p-value and the conclusion.
                if (form_code == 0)
                {
                    outputF.PrintLine(new object[] { "H0: Sample Proportion <= " + SForm.get_String(full_precision, proportion).Trim() + "   (Form 1)" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "P-Value Based Upon BD (Binomial Dist)", SForm.get_String(full_precision, pval) },
                        new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                    outputF.PrintLine(new object[] { "" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
                    outputF.PrintLine(new object[] { "Conclusion with Alpha = " + SForm.get_String(false, alpha).Trim() },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
                    // valid here equals pval > alpha, as set by the final assignment in the
                    // computation branch.
                    if (valid)
                    {
                        outputF.PrintLine(new object[] { "   Do Not Reject H0, Conclude Sample Proportion <= " + SForm.get_String(full_precision, proportion).Trim() },
                            new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'c' });
                    }
                    else
                    {
                        outputF.PrintLine(new object[] { "   Reject H0, Conclude Sample Proportion > " + SForm.get_String(full_precision, proportion).Trim() },
                            new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'c' });
                    }
                }

                if (form_code == 1) // Form 2 Test
                {
                    outputF.PrintLine(new object[] { "H0: Sample Proportion >= " + SForm.get_String(full_precision, proportion).Trim() + "   (Form 2)" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "P-Value Based Upon BD (Binomial Dist)", SForm.get_String(full_precision, pval) },
                        new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                    outputF.PrintLine(new object[] { "" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
                    outputF.PrintLine(new object[] { "Conclusion with Alpha = " + SForm.get_String(false, alpha).Trim() },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
                    if (valid)
                    {
                        outputF.PrintLine(new object[] { "   Do Not Reject H0, Conclude Sample Proportion >= " + SForm.get_String(full_precision, proportion).Trim() },
                            new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'c' });
                    }
                    else
                    {
                        outputF.PrintLine(new object[] { "   Reject H0, Conclude Sample Proportion < " + SForm.get_String(full_precision, proportion).Trim() },
                            new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'c' });
                    }
                }

                // For the two-sided form, the p-value comes from the z approximation computed
                // above, which is why it is labelled "Approximate P-Value" rather than a binomial
                // p-value.
                if (form_code == 2)
                {
                    outputF.PrintLine(new object[] { "H0: Sample Proportion = " + SForm.get_String(full_precision, proportion).Trim() },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "Approximate P-Value", SForm.get_String(full_precision, pval) },
                        new int[] { 4, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                    outputF.PrintLine(new object[] { "" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
                    outputF.PrintLine(new object[] { "Conclusion with Alpha = " + SForm.get_String(false, alpha).Trim() },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
                    if (valid)
                    {
                        outputF.PrintLine(new object[] { "   Do Not Reject H0, Conclude Sample Proportion = " + SForm.get_String(full_precision, proportion).Trim() },
                            new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'c' });
                    }
                    else
                    {
                        outputF.PrintLine(new object[] { "   Reject H0, Conclude Sample Proportion <> " + SForm.get_String(full_precision, proportion).Trim() },
                            new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'c' });
                    }
                }

                // These are the same p-value versus alpha comparisons as in the large-sample path.
                // Here the separating blank line is printed after these rows instead of before
                // them.
                if (pval > alpha)
                {
                    outputF.PrintLine(new object[] { "   P-Value > Alpha (" + SForm.get_String(full_precision, alpha).Trim() + ")" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'c' });
                }
                if (pval < alpha)
                {
                    outputF.PrintLine(new object[] { "   P-Value < Alpha (" + SForm.get_String(full_precision, alpha).Trim() + ")" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'c' });
                }
                if (pval == alpha)
                {
                    outputF.PrintLine(new object[] { "   P-Value = Alpha (" + SForm.get_String(full_precision, alpha).Trim() + ")" },
                        new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'c' });
                }

                outputF.PrintLine(new object[] { "" },
                    new int[] { 6 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
            }
        }

        /// <summary>
        /// Public entry point for the sign test. It creates the output window, reads the selected
        /// data, prints the header once, writes one body section per site or group, shows the
        /// window and logs completion.
        /// </summary>
        public void HT_SS_NoNDs_Sign_Test(ISelectedData selectedData)
        {
            // The window comes from the WindowGenerator singleton and is cast with "as" to Output.
            // The same object is used as the IOutputFormatter for printing and as the Output whose
            // Show is called at the end.
            Output output = ((WindowGenerator.GetInstance()).CreateWindow(WINDOW_TYPE.OUTPUT, "Sign_HT_NoNDs") as Output);
            IOutputFormatter outputF = output;

            // GetData takes an array of variable indices. Here it is a one-element array holding
            // the user's selected X index, which is -1 in the case handled below with BIS data.
            int[] selectedVar = new int[1];
            selectedVar[0] = selectedData.GetSelectedXIndex();//get the index of the user selected variable
            int groupColIndex = selectedData.GetGroupColVar();

            object[] arrayOfRawSiteArrays;
            string[] siteNameArray, groupNameArray;
            // GetData fills three parallel out arrays indexed by site: the raw data arrays (held
            // as objects and cast to double[] below), the site names and the group names.
            dal.GetData(selectedVar, groupColIndex, out arrayOfRawSiteArrays, out siteNameArray, out groupNameArray, true);

            double[] raw_site_data = null;
            string siteName = "";

            // The header is printed once, before any site section, so a single header covers every
            // group in the window.
            HT_SS_NoNDs_Sign_Test_Header(outputF);

            // A group column index of 0 or more means a grouping column was chosen. In that case
            // every entry of arrayOfRawSiteArrays gets its own section.
            if (groupColIndex >= 0)
            {
                for (int i = 0; i < arrayOfRawSiteArrays.Length; i++)
                {
                    raw_site_data = (double[])arrayOfRawSiteArrays[i];
                    // Inside this branch groupColIndex is never -1, so both conditionals add the
                    // parentheses. For example, site "A" with group "G1" becomes "A (G1)".
                    siteName = siteNameArray[i] + (groupColIndex == -1 ? "" : " (") + groupNameArray[i] + (groupColIndex == -1 ? "" : ")");
                    HT_SS_NoNDs_Sign_Test_Body(outputF, siteName, raw_site_data);
                }
            }
            else
            {
                // Without grouping, a selected index of -1 takes its data from BIS.BIS_Full_Data
                // under the name "ISM Data" instead of from the GetData results. Otherwise only
                // the first site array and name are used.
                if (selectedVar[0] == -1)
                {
                    siteName = "ISM Data";
                    raw_site_data = BIS.BIS_Full_Data;
                }
                else
                {
                    raw_site_data = (double[])arrayOfRawSiteArrays[0];
                    siteName = siteNameArray[0];
                }
                HT_SS_NoNDs_Sign_Test_Body(outputF, siteName, raw_site_data);
            }

            // The window is shown only after all sections are written. The log message then
            // records the run.
            output.Show();
            LogMessage.LogInformation("Generated One Sided Sign Hypothesis Test Results for Uncensored Data!");
        }

        /// <summary>
        /// The header lists the run options from the sign-test keys in varValTable. These keys are
        /// separate from the proportion-test keys read by the body above, so the two tests keep
        /// independent settings.
        /// </summary>
        void HT_SS_NoNDs_Sign_Test_Header(IOutputFormatter outputF)
        {
            outputF.PrintLine(new object[] { "One Sample Sign Test for Uncensored Full Data Sets without NDs" },
                new int[] { 12 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
            outputF.PrintLine(new object[] { "" },
                new int[] { 12 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
            outputF.PrintLine(new object[] { "User Selected Options", "" },
                new int[] { 3, 9 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            // PrintHeaderLine writes the date/time row using the same 3 and 9 sizes as the
            // surrounding two-cell rows.
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
            // pathName is a Formatter member set outside this method. It is printed as given.
            outputF.PrintLine(new object[] { "From File   ", pathName },
                 new int[] { 3, 9 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintLine(new object[] { "Full Precision   ", ((bool)(varValTable[VAR.b_FULL_PRECISION])) ? "ON" : "OFF" },
                new int[] { 3, 9 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            // The confidence coefficient string gets "%" appended, and its leading spaces are
            // trimmed so it lines up at the left of the value cell.
            string hcc = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_HT_SS_FULL_SIGN_CC]) + "%";
            outputF.PrintLine(new object[] { "Confidence Coefficient   ", (hcc).TrimStart(' ') },
                 new int[] { 3, 9 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            // In this method, sd holds the substantial difference, not a standard deviation. "F3"
            // gives three decimals, so 1.5 prints as "1.500", with the current culture's decimal
            // separator.
            double sd = (double)varValTable[VAR.d_HT_SS_FULL_SIGN_SUBDIFF];
            outputF.PrintLine(new object[] { "Substantial Difference   ", sd.ToString("F3") },
                 new int[] { 3, 9 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            double a = (double)varValTable[VAR.d_HT_SS_FULL_SIGN_COMPLIMIT];
            outputF.PrintLine(new object[] { "Action Level   ", a.ToString("F3") },
                 new int[] { 3, 9 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            // The sign-test form codes differ from the proportion body: 0 is Form 1, 1 is Form 2,
            // 2 is Form 2 with the substantial difference S added to the action level, and any
            // other value selects the two-sided alternative. The null and alternative strings
            // below follow this same mapping.
            int formCode = (int)varValTable[VAR.i_HT_SS_FULL_SIGN_FORM_CODE];
            outputF.PrintLine(new object[] { "Selected Null Hypothesis   ", formCode == 0 ? "Median <= Action Level (Form 1)" : (formCode == 1 ? "Median >= Action Level (Form 2)" : (formCode == 2 ?
                 "Median >= Action/compliance Limit + Substantial Difference, S (Form 2)" : "Median = Action/compliance Limit (2 Sided Alternative)")) },
                 new int[] { 3, 9 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            // The alternative text is built from the same nested conditionals as the null row, so
            // each form code produces a matching pair of lines.
            outputF.PrintLine(new object[] { "Alternative Hypothesis   ", formCode == 0 ? "Median > the Action Level" : (formCode == 1 ? "Median < the Action Level" : (formCode == 2 ?
                "Median < the Action/compliance Limit + Substantial Difference, S" : "Median <> Action/compliance Limit")) },
                 new int[] { 3, 9 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
        }
    }
}
