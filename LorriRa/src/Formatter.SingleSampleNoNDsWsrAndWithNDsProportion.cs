/*
 * Builds report sections for two one-sample hypothesis tests inside the Formatter partial class.
 * The Wilcoxon signed-rank body reads its settings from varValTable, cleans one site's data,
 * computes summary statistics, counts and T values, picks an exact (n ≤ 20) or large-sample z
 * path, and prints everything through an IOutputFormatter. The proportion test entry point opens
 * an output window, prints a settings header, then fetches data and passes each group, the ISM
 * arrays or a single column to HT_SS_With_NDs_Proportion_Test_Body. The window is shown only after
 * every body call has printed into it.
 */
using System;
using System.Drawing;
using ProLib;

namespace LorriRa {
    public partial class Formatter {
        // Hypothesis test bodies

        private void HT_SS_NoNDs_WSR_Test_Body(IOutputFormatter outputF, string siteName, double[] raw_site_data) {
            // Every numeric value printed below passes this flag as the first argument of
            // SForm.get_String; only the alpha labels pass false instead.
            bool print_in_full_precision = (bool) varValTable[VAR.b_FULL_PRECISION];

            // These are unboxing casts, so each one throws InvalidCastException unless varValTable
            // holds a boxed value of exactly that type (double, int or bool).
            double confidence = (double) varValTable[VAR.d_HT_SS_FULL_WSR_CC];
            double a = (double) varValTable[VAR.d_HT_SS_FULL_WSR_COMPLIMIT];
            double delta = (double) varValTable[VAR.d_HT_SS_FULL_WSR_SUBDIFF];
            // The printed H0 lines show what each form code means: 0 is H0 <= a, 1 is H0 >= a, 2
            // is H0 >= a + delta, and 3 is two-sided = a. A code outside 0–3 leaves the test
            // values NaN and prints no hypothesis section.
            int form = (int) varValTable[VAR.i_HT_SS_FULL_WSR_FORM_CODE];
            int n, count_below, count_equal, count_above;
            bool large;
            bool reject_H0 = false;
            double alpha, missing_count, distinct_count, t_plus, t_minus, SE_of_Mean;
            double test_statistic, critical_value, lower_critical_value, upper_critical_value, p_value;
            // Each branch below overwrites only the values it uses. The small two-sided path
            // leaves critical_value as NaN, and the large paths leave lower_critical_value and
            // upper_critical_value as NaN, so the printing code must read only the fields its
            // branch filled in.
            test_statistic = critical_value = lower_critical_value = upper_critical_value = p_value = double.NaN;

            // For example, a confidence of 0.95 gives alpha = 0.05. In floating point the result
            // may not be exactly 0.05, which matters for the equality check on the p-value at the
            // end.
            alpha = 1.0 - confidence;		// Computed alpha

            // This first count is taken on the raw array and is used only to size the
            // missing-value count and the fix-up call.
            n = PStat.calc_Number_Observations(raw_site_data);
            missing_count = PStat.get_No_Observation_Count(n, raw_site_data);
            // From here on, every statistic uses the array returned here rather than
            // raw_site_data.
            double[] data = PStat.get_Data_Fix_Data_Array(n, raw_site_data);
            // n is recounted on the returned array, so "Number of Valid Observations", the
            // large-sample threshold and every HT call all use this second count.
            n = PStat.calc_Number_Observations(data);
            distinct_count = Calc.Distinct_Count(n, data);

            double minimum = GStat.calc_Minimum(n, data);
            double maximum = GStat.calc_Maximum(n, data);
            double mean = GStat.calc_Mean(n, data);
            double median = GStat.calc_Median(n, data);
            SE_of_Mean = GStat.calc_Standard_Error_of_the_Mean(n, data);
            // SD takes the mean computed above as an argument, so the mean has to be calculated
            // first.
            double SD = GStat.calc_Standard_Deviation(n, mean, data);

            // Form code 2 moves the comparison point to a + delta for the counts and both T
            // values. For example, a = 10 and delta = 2 count and rank the data relative to 12.
            // All other codes use a itself.
            if (form == 2) {
                // Form 2, user gave value without adding difference
                count_below = HT.calc_Single_Sample_Count_Below(n, a + delta, data);
                count_equal = HT.calc_Single_Sample_Count_Equal(n, a + delta, data);
                count_above = HT.calc_Single_Sample_Count_Above(n, a + delta, data);
                t_plus = HT.calc_Wilcoxon_Signed_Rank_Tplus_Value(n, a + delta, data);
                t_minus = HT.calc_Wilcoxon_Signed_Rank_Tminus_Value(n, a + delta, data);
            } else {
                count_below = HT.calc_Single_Sample_Count_Below(n, a, data);
                count_equal = HT.calc_Single_Sample_Count_Equal(n, a, data);
                count_above = HT.calc_Single_Sample_Count_Above(n, a, data);
                t_plus = HT.calc_Wilcoxon_Signed_Rank_Tplus_Value(n, a, data);
                t_minus = HT.calc_Wilcoxon_Signed_Rank_Tminus_Value(n, a, data);
            }

            // The threshold is strict: 20 valid observations take the exact small-sample path, and
            // 21 take the normal-approximation path.
            large = n > 20;
            if (large) {
                // large sample
                double varT;
                // In the large path varT is computed separately in each form block. It uses the
                // same point (a or a + delta) that t_plus was computed at above.
                if (form == 0) {
                    // form 1
                    varT = HT.calc_Wilcoxon_Signed_Rank_varTplus(n, a, data);
                    // For code 0 the statistic is compared against the Form1 critical value, and
                    // reject_H0 is set only when the statistic is strictly below it.
                    test_statistic =
                        HT.calc_Wilcoxon_Signed_Rank_Large_Test_Statistic_Form_1(n, t_plus,
                            varT);
                    critical_value =
                        HT.calc_Wilcoxon_Signed_Rank_Large_Critical_Value_Form1(confidence);
                    p_value =
                        HT.calc_Wilcoxon_Signed_Rank_Large_P_Value_Form1(test_statistic);
                    reject_H0 = test_statistic < critical_value;
                }

                // Code 1 uses the Form_2 statistic, critical value and p-value functions, and
                // reject_H0 is set only when the statistic is strictly above the critical value.
                if (form == 1) {
                    // form 2
                    varT = HT.calc_Wilcoxon_Signed_Rank_varTplus(n, a, data);
                    test_statistic =
                        HT.calc_Wilcoxon_Signed_Rank_Large_Test_Statistic_Form_2(n, t_plus,
                            varT);
                    critical_value =
                        HT.calc_Wilcoxon_Signed_Rank_Large_Critical_Value_Form2(confidence);
                    p_value =
                        HT.calc_Wilcoxon_Signed_Rank_Large_P_Value_Form2(test_statistic);
                    reject_H0 = test_statistic > critical_value;
                }

                // Code 2 calls the same Form_2 functions as code 1. The only difference is that
                // varT here, like t_plus above, is computed at a + delta.
                if (form == 2) {
                    // form 3
                    varT = HT.calc_Wilcoxon_Signed_Rank_varTplus(n, a + delta, data);
                    test_statistic =
                        HT.calc_Wilcoxon_Signed_Rank_Large_Test_Statistic_Form_2(n, t_plus,
                            varT);
                    critical_value =
                        HT.calc_Wilcoxon_Signed_Rank_Large_Critical_Value_Form2(confidence);
                    p_value =
                        HT.calc_Wilcoxon_Signed_Rank_Large_P_Value_Form2(test_statistic);
                    reject_H0 = test_statistic > critical_value;
                }

                if (form == 3) {
                    // two sided
                    varT = HT.calc_Wilcoxon_Signed_Rank_varTplus(n, a, data);
                    test_statistic =
                        HT.calc_Wilcoxon_Signed_Rank_Large_Test_Statistic_2_Sided(n,
                            t_plus, varT);
                    critical_value =
                        HT.calc_Wilcoxon_Signed_Rank_Large_Critical_Value_2_Sided(confidence);
                    // The two-sided p-value is built from both one-sided z statistics, Form_1 and
                    // Form_2, evaluated with the same t_plus and varT, and not from
                    // test_statistic.
                    p_value =
                        HT.calc_Wilcoxon_Signed_Rank_Large_P_Value_2_Sided(HT.
                                calc_Wilcoxon_Signed_Rank_Large_Test_Statistic_Form_1(n,
                                    t_plus, varT),
                            HT.calc_Wilcoxon_Signed_Rank_Large_Test_Statistic_Form_2(n,
                                t_plus, varT));
                    // The two-sided decision compares the absolute value of the statistic, so
                    // statistics of +1.5 and -1.5 lead to the same reject_H0 value.
                    reject_H0 = Math.Abs(test_statistic) < critical_value;
                }
            } else {
                // small

                // T == t_plus
                test_statistic = t_plus;
                // In the small path the test statistic is the raw T+ value. Critical values come
                // from n and confidence alone, and p-values are recomputed from the data, here at
                // a.
                if (form == 0) {
                    // form 1
                    critical_value = HT.
                        calc_Wilcoxon_Signed_Rank_Small_Critical_Value_Form1(n, confidence);
                    p_value = HT.
                        calc_Wilcoxon_Signed_Rank_Small_P_Value_Form1(n, a, data);
                    reject_H0 = test_statistic < critical_value;
                }

                // Code 1 compares T+ strictly above its critical value; code 0 above compares
                // strictly below.
                if (form == 1) {
                    // form 2
                    critical_value = HT.
                        calc_Wilcoxon_Signed_Rank_Small_Critical_Value_Form2(n, confidence);
                    p_value = HT.
                        calc_Wilcoxon_Signed_Rank_Small_P_Value_Form2(n, a, data);
                    reject_H0 = test_statistic > critical_value;
                }

                // Code 2 uses the same Form2 critical value as code 1, which depends only on n and
                // confidence. Only the p-value is computed at a + delta.
                if (form == 2) {
                    // form 3
                    critical_value = HT.
                        calc_Wilcoxon_Signed_Rank_Small_Critical_Value_Form2(n,
                            confidence);
                    p_value = HT.
                        calc_Wilcoxon_Signed_Rank_Small_P_Value_Form2(n, a + delta,
                            data);
                    reject_H0 = test_statistic > critical_value;

                }

                // The two-sided exact test uses two separate bounds and leaves critical_value as
                // NaN.
                if (form == 3) {
                    // two sided
                    lower_critical_value = HT.
                        calc_Wilcoxon_Signed_Rank_Small_Critical_Value_2_Sided_Lower(n,
                            confidence);
                    upper_critical_value = HT.
                        calc_Wilcoxon_Signed_Rank_Small_Critical_Value_2_Sided_Upper(n,
                            confidence);
                    p_value = HT.
                        calc_Wilcoxon_Signed_Rank_Small_P_Value_2_Sided(n, a, data);

                    // Both comparisons are strict. For example, with bounds 8 and 47, T+ = 30
                    // gives true, while T+ = 8 or T+ = 47 gives false.
                    reject_H0 = test_statistic > lower_critical_value && test_statistic < upper_critical_value;
                }
            }

            // Output Results
            outputF.PrintLine(new object[] {""}, new int[] {6}, new[] {FontStyle.Bold}, new[] {Color.Black},
                new[] {'l'});
            // Every PrintLine call passes parallel arrays with one entry per cell: the values,
            // column widths, font styles, colors and alignment characters ('l', 'c' or 'r').
            outputF.PrintLine(new object[] {siteName}, new int[] {6}, new[] {FontStyle.Bold}, new[] {Color.Black},
                new[] {'l'});
            outputF.PrintLine(new object[] {""}, new int[] {6}, new[] {FontStyle.Bold}, new[] {Color.Black},
                new[] {'l'});
            outputF.PrintLine(new object[] {"One Sample Wilcoxon Signed Rank Test"}, new int[] {6},
                new[] {FontStyle.Bold}
                , new[] {Color.Black}, new[] {'c'});
            outputF.PrintLine(new object[] {""}, new int[] {6}, new[] {FontStyle.Bold}, new[] {Color.Black},
                new[] {'c'});
            outputF.PrintLine(new object[] {"Raw Statistics"}, new int[] {6}, new[] {FontStyle.Bold},
                new[] {Color.Black},
                new[] {'c'});
            // Two-cell rows use widths {4, 1}, with the label right-aligned and the value
            // left-aligned. new FontStyle[2] fills both style entries with the default value,
            // FontStyle.Regular.
            outputF.PrintLine(new object[] {"Number of Valid Observations", SForm.get_String(print_in_full_precision,
                    n)},
                new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                new[] {'r', 'l'});
            // The missing-observations row appears only when at least one value was counted as
            // missing; with none, the report goes straight from valid to distinct counts.
            if (missing_count > 0) {
                outputF.PrintLine(new object[] {"Number of Missing Observations", SForm.get_String(print_in_full_precision,
                        missing_count)},
                    new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                    new[] {'r', 'l'});
            }

            outputF.PrintLine(new object[] {"Number of Distinct Observations", SForm.get_String(print_in_full_precision,
                    distinct_count)},
                new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                new[] {'r', 'l'});
            outputF.PrintLine(new object[] {"Minimum", SForm.get_String(print_in_full_precision, minimum)}, new[] {4, 1},
                new FontStyle[2],
                new[] {Color.Black, Color.Black},
                new[] {
                    'r', 'l'
                });
            outputF.PrintLine(new object[] {"Maximum", SForm.get_String(print_in_full_precision, maximum)}, new[] {4, 1},
                new FontStyle[2],
                new[] {Color.Black, Color.Black},
                new[] {
                    'r', 'l'
                });
            outputF.PrintLine(new object[] {"Mean", SForm.get_String(print_in_full_precision, mean)}, new[] {4, 1},
                new FontStyle[2],
                new[] {Color.Black, Color.Black},
                new[] {
                    'r', 'l'
                });
            outputF.PrintLine(new object[] {"Median", SForm.get_String(print_in_full_precision, median)}, new[] {4, 1},
                new FontStyle[2],
                new[] {Color.Black, Color.Black},
                new[] {
                    'r', 'l'
                });
            outputF.PrintLine(new object[] {"SD", SForm.get_String(print_in_full_precision, SD)}, new[] {4, 1},
                new FontStyle[2],
                new[] {Color.Black, Color.Black},
                new[] {
                    'r', 'l'
                });
            outputF.PrintLine(new object[] {"SE of Mean", SForm.get_String(print_in_full_precision, SE_of_Mean)},
                new[] {4, 1},
                new FontStyle[2], new[] {Color.Black, Color.Black},
                new[] {'r', 'l'});
            // The "+ S" wording for code 2 matches the counts, which were taken against a + delta
            // rather than a.
            if (form == 2) {
                // Form 2, user gave value without adding difference
                outputF.PrintLine(new object[] {"Number Above Action Level + S",
                        SForm.get_String(print_in_full_precision, count_above)},
                    new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                    new[] {'r', 'l'});
                outputF.PrintLine(new object[] {"Number Equal Action Level + S",
                        SForm.get_String(print_in_full_precision, count_equal)},
                    new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                    new[] {'r', 'l'});
                outputF.PrintLine(new object[] {"Number Below Action Level + S",
                        SForm.get_String(print_in_full_precision, count_below)},
                    new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                    new[] {'r', 'l'});
            } else {
                outputF.PrintLine(new object[] {"Number Above Action Level", SForm.get_String(print_in_full_precision,
                        count_above)},
                    new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                    new[] {'r', 'l'});
                outputF.PrintLine(new object[] {"Number Equal Action Level", SForm.get_String(print_in_full_precision,
                        count_equal)},
                    new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                    new[] {'r', 'l'});
                outputF.PrintLine(new object[] {"Number Below Action Level", SForm.get_String(print_in_full_precision,
                        count_below)},
                    new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                    new[] {'r', 'l'});
            }

            // T-minus is only reported. Every test decision above uses t_plus alone.
            outputF.PrintLine(new object[] {"T-plus", SForm.get_String(print_in_full_precision, t_plus)}, new[] {4, 1},
                new FontStyle[2],
                new[] {Color.Black, Color.Black},
                new[] {
                    'r', 'l'
                });
            outputF.PrintLine(new object[] {"T-minus", SForm.get_String(print_in_full_precision, t_minus)}, new[] {4, 1},
                new FontStyle[2],
                new[] {Color.Black, Color.Black},
                new[] {
                    'r', 'l'
                });
            outputF.PrintLine(new object[] {""}, new int[] {6}, new[] {FontStyle.Bold}, new[] {Color.Black},
                new[] {'c'});
            // Only one of the four hypothesis blocks below runs, chosen by the same form code that
            // drove the calculations. Each block prints H0, the statistic, critical value(s),
            // p-value and a conclusion.
            if (form == 0) {
                outputF.PrintLine(new object[] {"H0: Sample Mean/Median <= " + SForm.get_String(print_in_full_precision, a).Trim() +
                                                "   (Form 1)"}, new[] {6},
                    new[] {FontStyle.Bold},
                    new[] {Color.Black}, new[] {'l'});
                outputF.PrintLine(new object[] {""}, new[] {6}, new[] {FontStyle.Bold}, new[] {Color.Black}, new[] {'l'});
                // The statistic is labelled as a z statistic or as exact using the same n > 20
                // flag that chose the calculation path.
                if (large) {
                    outputF.PrintLine(new object[] {"Large Sample z-Test Statistic",
                            SForm.get_String(print_in_full_precision, test_statistic)}
                        , new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                    // The alpha shown in the label is always formatted with full precision off,
                    // while the value next to it follows the user's setting.
                    outputF.PrintLine(new object[] {"Critical Value (" + SForm.get_String(false, alpha).Trim() + ")",
                            SForm.get_String(print_in_full_precision,
                                critical_value)}
                        , new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                    outputF.PrintLine(new object[] {"P-Value", SForm.get_String(print_in_full_precision, p_value)},
                        new[] {4, 1},
                        new FontStyle[2],
                        new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                } else {
                    outputF.PrintLine(new object[] {"Exact Test Statistic", SForm.get_String(print_in_full_precision,
                            test_statistic)},
                        new[] {4, 1},
                        new FontStyle[2],
                        new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                    outputF.PrintLine(new object[] {"Critical Value (" + SForm.get_String(false, alpha).Trim() + ")",
                            SForm.get_String(print_in_full_precision,
                                critical_value)}
                        , new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                    outputF.PrintLine(new object[] {"P-Value", SForm.get_String(print_in_full_precision, p_value)},
                        new[] {4, 1},
                        new FontStyle[2],
                        new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                }

                outputF.PrintLine(new object[] {""}, new int[] {6}, new[] {FontStyle.Bold}, new[] {Color.Black},
                    new[] {'l'});
                outputF.PrintLine(new object[] {"Conclusion with Alpha = " + SForm.get_String(false, alpha).Trim()}, new[] {6},
                    new[] {FontStyle.Bold}, new[] {Color.Black}, new[] {'l'});
                // Blue marks the "Do Not Reject" line and red marks the "Reject" line. Which one
                // appears follows reject_H0 exactly as computed above.
                if (reject_H0) {
                    outputF.PrintLine(new object[] {"   Do Not Reject H0, Conclude Mean/Median <= " +
                                                    SForm.get_String(print_in_full_precision, a).Trim()}, new[] {6},
                        new[] {FontStyle.Bold},
                        new[] {Color.Blue}, new[] {'l'});
                } else {
                    outputF.PrintLine(new object[] {"   Reject H0, Conclude Mean/Median > " +
                                                    SForm.get_String(print_in_full_precision, a).Trim()}, new[] {6},
                        new[] {FontStyle.Bold},
                        new[] {Color.Red}, new[] {'l'});
                }
            }

            if (form == 1) {
                // Code 1 prints the same row layout as code 0; only the H0 text, the inequality
                // signs and the conclusion wording differ.
                outputF.PrintLine(new object[] {"H0: Sample Mean/Median >= " + SForm.get_String(print_in_full_precision, a).Trim() +
                                                "   (Form 2)"}, new[] {6},
                    new[] {FontStyle.Bold},
                    new[] {Color.Black}, new[] {'l'});
                outputF.PrintLine(new object[] {""}, new[] {6}, new[] {FontStyle.Bold}, new[] {Color.Black}, new[] {'l'});
                if (large) {
                    outputF.PrintLine(new object[] {"Large Sample z-Test Statistic",
                            SForm.get_String(print_in_full_precision, test_statistic)}
                        , new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                    outputF.PrintLine(new object[] {"Critical Value (" + SForm.get_String(false, alpha).Trim() + ")",
                            SForm.get_String(print_in_full_precision,
                                critical_value)}
                        , new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                    outputF.PrintLine(new object[] {"P-Value", SForm.get_String(print_in_full_precision, p_value)},
                        new[] {4, 1},
                        new FontStyle[2],
                        new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                } else {
                    outputF.PrintLine(new object[] {"Exact Test Statistic", SForm.get_String(print_in_full_precision,
                            test_statistic)},
                        new[] {4, 1},
                        new FontStyle[2],
                        new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                    outputF.PrintLine(new object[] {"Critical Value (" + SForm.get_String(false, alpha).Trim() + ")",
                            SForm.get_String(print_in_full_precision,
                                critical_value)}
                        , new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                    outputF.PrintLine(new object[] {"P-Value", SForm.get_String(print_in_full_precision, p_value)},
                        new[] {4, 1},
                        new FontStyle[2],
                        new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                }

                outputF.PrintLine(new object[] {""}, new int[] {6}, new[] {FontStyle.Bold}, new[] {Color.Black},
                    new[] {'l'});
                outputF.PrintLine(new object[] {"Conclusion with Alpha = " + SForm.get_String(false, alpha).Trim()}, new[] {6},
                    new[] {FontStyle.Bold}, new[] {Color.Black}, new[] {'l'});
                if (reject_H0) {
                    outputF.PrintLine(new object[] {"   Do Not Reject H0, Conclude Mean/Median >= " +
                                                    SForm.get_String(print_in_full_precision, a).Trim()}, new[] {6},
                        new[] {FontStyle.Bold},
                        new[] {Color.Blue}, new[] {'l'});
                } else {
                    outputF.PrintLine(new object[] {"   Reject H0, Conclude Mean/Median < " +
                                                    SForm.get_String(print_in_full_precision, a).Trim()}, new[] {6},
                        new[] {FontStyle.Bold},
                        new[] {Color.Red}, new[] {'l'});
                }
            }

            if (form == 2) {
                // a and delta are printed as two separate strings joined by " + " rather than as
                // their sum. For example, a = 10 and delta = 2 appear as the two numbers, not as
                // 12.
                outputF.PrintLine(new object[] {"H0: Sample Mean/Median >= " + SForm.get_String(print_in_full_precision, a).Trim() +
                                                " + " + SForm.get_String(print_in_full_precision, delta).Trim() + " (Form 2)"},
                    new[] {6},
                    new[] {FontStyle.Bold}, new[] {Color.Black}, new[] {'l'});
                outputF.PrintLine(new object[] {""}, new[] {6}, new[] {FontStyle.Bold}, new[] {Color.Black}, new[] {'l'});
                if (large) {
                    outputF.PrintLine(new object[] {"Large Sample z-Test Statistic",
                            SForm.get_String(print_in_full_precision, test_statistic)}
                        , new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                    outputF.PrintLine(new object[] {"Critical Value (" + SForm.get_String(false, alpha).Trim() + ")",
                            SForm.get_String(print_in_full_precision,
                                critical_value)}
                        , new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                    outputF.PrintLine(new object[] {"P-Value", SForm.get_String(print_in_full_precision, p_value)},
                        new[] {4, 1},
                        new FontStyle[2],
                        new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                } else {
                    outputF.PrintLine(new object[] {"Exact Test Statistic", SForm.get_String(print_in_full_precision,
                            test_statistic)},
                        new[] {4, 1},
                        new FontStyle[2],
                        new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                    outputF.PrintLine(new object[] {"Critical Value (" + SForm.get_String(false, alpha).Trim() + ")",
                            SForm.get_String(print_in_full_precision,
                                critical_value)}
                        , new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                    outputF.PrintLine(new object[] {"P-Value", SForm.get_String(print_in_full_precision, p_value)},
                        new[] {4, 1},
                        new FontStyle[2],
                        new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                }

                outputF.PrintLine(new object[] {""}, new int[] {6}, new[] {FontStyle.Bold}, new[] {Color.Black},
                    new[] {'l'});
                outputF.PrintLine(new object[] {"Conclusion with Alpha = " + SForm.get_String(false, alpha).Trim()}, new[] {6},
                    new[] {FontStyle.Bold}, new[] {Color.Black}, new[] {'l'});
                if (reject_H0) {
                    // The conclusion repeats the "a + delta" wording so that it matches the
                    // shifted comparison point used in the counts and the p-value.
                    outputF.PrintLine(new object[] {"  Do Not Reject H0, Conclude Mean/Median >= " +
                                                    SForm.get_String(print_in_full_precision, a).Trim() + " + " +
                                                    SForm.get_String(print_in_full_precision, delta).Trim()}, new[] {6},
                        new[] {FontStyle.Bold},
                        new[] {Color.Blue}, new[] {'l'});
                } else {
                    outputF.PrintLine(new object[] {"  Reject H0, Conclude Mean/Median < " +
                                                    SForm.get_String(print_in_full_precision, a).Trim() + " + " +
                                                    SForm.get_String(print_in_full_precision, delta).Trim()}, new[] {6},
                        new[] {FontStyle.Bold},
                        new[] {Color.Red}, new[] {'l'});
                }
            }

            if (form == 3) {
                // The two-sided block prints its statistic first and then chooses the
                // critical-value rows separately, because the large and small paths stored their
                // bounds in different variables.
                outputF.PrintLine(new object[] {"H0: Sample Mean/Median = " + SForm.get_String(print_in_full_precision, a).Trim()},
                    new[] {6},
                    new[] {FontStyle.Bold}, new[] {Color.Black}, new[] {'l'});
                outputF.PrintLine(new object[] {""}, new[] {6}, new[] {FontStyle.Bold}, new[] {Color.Black}, new[] {'l'});
                if (large) {
                    outputF.PrintLine(new object[] {"Large Sample z-Test Statistic",
                            SForm.get_String(print_in_full_precision, test_statistic)},
                        new[] {4, 1},
                        new FontStyle[2],
                        new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                } else {
                    outputF.PrintLine(new object[] {"Exact Test Statistic", SForm.get_String(print_in_full_precision,
                            test_statistic)},
                        new[] {4, 1},
                        new FontStyle[2],
                        new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                }
                // The large path prints symmetric bounds, -critical_value and +critical_value. The
                // labels show the tail areas: alpha = 0.05 gives 0.025 and 0.975.
                if (large) {
                    outputF.PrintLine(new object[] {"Lower Critical Value (" + SForm.get_String(false, alpha / 2.0).Trim() + ")",
                            SForm.get_String(print_in_full_precision, -critical_value)}, new[] {4, 1},
                        new FontStyle[2],
                        new[] {Color.Black, Color.Black}, new[] {'r', 'l'});
                    outputF.PrintLine(new object[] {"Upper Critical Value (" + SForm.get_String(false, 1.0 - alpha / 2.0).Trim() +
                                                    ")", SForm.get_String(print_in_full_precision, critical_value)},
                        new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                } else {
                    // The small path prints the two exact bounds filled in by the two-sided
                    // small-sample branch, since critical_value is NaN there.
                    outputF.PrintLine(new object[] {"Lower Critical Value (" + SForm.get_String(false, alpha / 2.0).Trim() + ")",
                        SForm.get_String(print_in_full_precision,
                            lower_critical_value)}, new[] {4, 1}, new FontStyle[2], new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                    outputF.PrintLine(new object[] {"Upper Critical Value (" + SForm.get_String(false, 1.0 - alpha / 2.0).Trim() +
                                                    ")",
                        SForm.get_String(print_in_full_precision, upper_critical_value)}, new[] {4, 1},
                        new FontStyle[2], new[] {Color.Black, Color.Black},
                        new[] {'r', 'l'});
                }

                // Unlike the one-sided blocks, the p-value is printed once here, after either
                // path.
                outputF.PrintLine(new object[] {"P-Value", SForm.get_String(print_in_full_precision, p_value)},
                    new[] {4, 1},
                    new FontStyle[2],
                    new[] {Color.Black, Color.Black},
                    new[] {'r', 'l'});
                outputF.PrintLine(new object[] {""}, new int[] {6}, new[] {FontStyle.Bold}, new[] {Color.Black},
                    new[] {'l'});
                outputF.PrintLine(new object[] {"Conclusion with Alpha = " + SForm.get_String(false, alpha).Trim()}, new[] {6},
                    new[] {FontStyle.Bold}, new[] {Color.Black}, new[] {'l'});
                if (reject_H0) {
                    outputF.PrintLine(new object[] {"   Do Not Reject H0, Conclude Mean/Median = " +
                                                    SForm.get_String(print_in_full_precision, a).Trim()}, new[] {6},
                        new[] {FontStyle.Bold},
                        new[] {Color.Blue}, new[] {'l'});
                } else {
                    outputF.PrintLine(new object[] {"   Reject H0, Conclude Mean/Median <> " +
                                                    SForm.get_String(print_in_full_precision, a).Trim()}, new[] {6},
                        new[] {FontStyle.Bold},
                        new[] {Color.Red}, new[] {'l'});
                }
            }

            // The three comparisons are separate checks, not else-if. If p_value is still NaN (an
            // unrecognised form code), every comparison is false and none of these lines prints.
            if (p_value > alpha) {
                outputF.PrintLine(new object[] {"   P-Value > Alpha (" + SForm.get_String(print_in_full_precision, alpha).Trim() +
                                                ")"}, new[] {6},
                    new[] {FontStyle.Bold},
                    new[] {Color.Blue}, new[] {'l'});
            }

            if (p_value < alpha) {
                outputF.PrintLine(new object[] {"   P-Value < Alpha (" + SForm.get_String(print_in_full_precision, alpha).Trim() +
                                                ")"}, new[] {6},
                    new[] {FontStyle.Bold},
                    new[] {Color.Red}, new[] {'l'});
            }

            // This is exact double equality, so it prints only when the computed p-value and alpha
            // match bit for bit.
            if (p_value == alpha) {
                outputF.PrintLine(new object[] {"   P-Value = Alpha (" + SForm.get_String(print_in_full_precision, alpha).Trim() +
                                                ")"}, new[] {6},
                    new[] {FontStyle.Bold},
                    new[] {Color.Blue}, new[] {'l'});
            }
        }

        // Start (1 Samp WNDs prop test)

        public void HT_SS_With_NDs_Proportion_Test(ISelectedData selectedData) {
            // Create Window

            var o = (Output) WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "Prop_HT_wNDs");
            // For readability
            IOutputFormatter outputF = o;

            // A negative group column index means no grouping was selected, and the else branch
            // below handles that case.
            int gColIndex = selectedData.GetGroupColVar();

            // GetData takes arrays of column indexes, so the single selected column and its detect
            // column are wrapped in one-element arrays.
            int[] x_indexes = new int[1];
            int[] x_detect_indexes = new int[1];

            x_indexes[0] = selectedData.GetSelectedXIndex();
            x_detect_indexes[0] = selectedData.GetSelectedXDetectIndex();

            string siteLabel = "";
            object[] x_data_outer;
            object[] x_detect_data_outer;
            string[] label; // labels for group vars
            string[] header;
            double[] x_data_ = null;
            double[] x_detect_data_ = null;


            // Print header
            HT_SS_With_NDs_Proportion_Test_Header(outputF);


            // --- Get Data
            dal.GetData(x_indexes, x_detect_indexes, gColIndex, out x_data_outer, out x_detect_data_outer,
                out label, out header, true
            );

            // The settings header has already been printed before GetData runs. When a group
            // column is present, the body is called once per group, and x_data_outer,
            // x_detect_data_outer, label and header are read in parallel by the same index.
            if (gColIndex >= 0) {
                for (int i = 0; i < x_data_outer.Length; ++i) {
                    x_data_ = (double[]) x_data_outer[i];
                    x_detect_data_ = (double[]) x_detect_data_outer[i];
                    // Inside this branch gColIndex is at least 0, so the header is always wrapped
                    // in parentheses: label "A" with header "Lead" gives "A (Lead)".
                    siteLabel = label[i] + (gColIndex != -1 ? " (" : "") + header[i] + (gColIndex != -1 ? ")" : "");

                    // User Specified
                    HT_SS_With_NDs_Proportion_Test_Body(outputF, siteLabel,
                        x_data_,
                        x_detect_data_
                    );
                }
            } else {
                // ISM values
                if (x_indexes[0] == -1) {
                    // A selected X index of -1 takes the values and detect flags from the static
                    // BIS arrays instead of the fetched columns, and the site label becomes fixed
                    // text.
                    siteLabel = "ISM Data";
                    x_data_ = BIS.BIS_WNDS_Data;
                    x_detect_data_ = BIS.BIS_WNDS_Detects;
                }
                // Regular Columns Values
                else {
                    // Without grouping, only the first fetched column and its label are used.
                    siteLabel = label[0];
                    x_data_ = (double[]) x_data_outer[0];
                    x_detect_data_ = (double[]) x_detect_data_outer[0];
                }

                // In the ungrouped case this is the only body call, whichever source filled the
                // arrays.
                HT_SS_With_NDs_Proportion_Test_Body(
                    outputF, siteLabel, x_data_, x_detect_data_);
            }

            // The window is shown only after all bodies have printed into it, and the log message
            // is written after that.
            o.Show();
            LogMessage.LogInformation(
                "Generated One Sided Proportion Hypothesis Test Results for Censored Data!");
        }

        /// <summary>
        /// Prints the settings block for the proportion test. It reads the proportion-test entries
        /// of varValTable, not the Wilcoxon ones, and uses widths {12} for title rows and {3, 9}
        /// for label/value rows.
        /// </summary>
        private void HT_SS_With_NDs_Proportion_Test_Header(IOutputFormatter outputF) {
            // output header
            object[] x;
            outputF.PrintLine(new object[] {"One Sample Proportion Test for Data Sets with Non-Detects"}, new[] {12},
                new[] {FontStyle.Bold}, new[] {Color.Black}, new[] {'c'});
            outputF.PrintLine(new object[] {""}, new[] {12}, new[] {FontStyle.Bold}, new[] {Color.Black}, new[] {'c'});
            x = new object[] {"User Selected Options", ""};
            outputF.PrintLine(x, new[] {3, 9}, new FontStyle[2], new[] {Color.Black, Color.Black}, new[] {'r', 'l'});

            // PrintHeaderLine takes the two column widths and both strings directly, instead of
            // the parallel arrays that PrintLine uses.
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);

            // pathName is a member of this class and is printed as it stands.
            x = new object[] {"From File   ", pathName};
            outputF.PrintLine(x, new[] {3, 9}, new FontStyle[2], new[] {Color.Black, Color.Black}, new[] {'r', 'l'});

            x = new object[] {
                "Full Precision   ", (bool) varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF"
            };
            outputF.PrintLine(x, new[] {3, 9}, new FontStyle[2], new[] {Color.Black, Color.Black}, new[] {'r', 'l'});

            // The formatted confidence string may begin with spaces; TrimStart removes them so the
            // value sits against its label.
            string confidence = SForm.get_Confidence_Coefficient_String(
                (double) varValTable[VAR.d_HT_SS_WND_PROP_CC]) + "%";
            x = new object[] {"Confidence Coefficient   ", confidence.TrimStart(' ')};
            outputF.PrintLine(x, new[] {3, 9}, new FontStyle[2], new[] {Color.Black, Color.Black}, new[] {'r', 'l'});

            double h0_prop = (double) varValTable[VAR.d_HT_SS_WND_PROP_PROPORTION];
            // "F3" formats with three decimals in the current culture, so 0.1 prints as "0.100".
            x = new object[] {"User Specified Proportion   ", h0_prop.ToString("F3") + " (P0 of Exceedances of Action Level)"};
            outputF.PrintLine(x, new[] {3, 9}, new FontStyle[2], new[] {Color.Black, Color.Black}, new[] {'r', 'l'});

            double action_level = (double) varValTable[VAR.d_HT_SS_WND_PROP_COMPLIMIT];
            x = new object[] {"Action Level   ", action_level.ToString("F3")};
            outputF.PrintLine(x, new[] {3, 9}, new FontStyle[2], new[] {Color.Black, Color.Black}, new[] {'r', 'l'});

            // This test recognises three form codes, 0, 1 and 2. Code 2 is the two-sided case
            // here, unlike the Wilcoxon body, where code 2 is the shifted one-sided form.
            int form_code = (int) varValTable[VAR.i_HT_SS_WND_PROP_FORM_CODE];
            x = new object[] {"Select Null Hypothesis   ", action_level.ToString("F3")};
            if (form_code == 0)
                x[1] = "Sample Proportion, P of Exceedances of Action Level <= User Specified Proportion (Form 1)";
            else if (form_code == 1)
                x[1] = "Sample Proportion, P of Exceedances of Action Level >= User Specified Proportion (Form 2)";
            else if (form_code == 2)
                x[1] = "Sample Proportion, P of Exceedances of Action Level = User Specified Proportion (2 Sided Alternative)";
            outputF.PrintLine(x, new[] {3, 9}, new FontStyle[2], new[] {Color.Black, Color.Black}, new[] {'r', 'l'});

            // A new array is built for the alternative-hypothesis row; its second cell starts as a
            // copy of the null-hypothesis text and is then replaced according to the form code.
            x = new object[] {"Alternative Hypothesis   ", x[1]};
            if (form_code == 0)
                x[1] = "Sample Proportion, P of Exceedances of Action Level > User Specified Proportion";
            else if (form_code == 1)
                x[1] = "Sample Proportion, P of Exceedances of Action Level < the User Specified Proportion";
            else if (form_code == 2)
                x[1] = "Sample Proportion, P of Exceedances of Action Level <> User Specified Proportion";
            outputF.PrintLine(x, new[] {3, 9}, new FontStyle[2], new[] {Color.Black, Color.Black}, new[] {'r', 'l'});
        }

        // End (1 Samp WNDs prop test)
    }
}
