/*
 * Builds the formatted text reports for a Wilcoxon-Mann-Whitney two-sample section, classical and
 * Kruskal-Wallis one-way ANOVA, and ordinary least squares regression. Each public entry reads its
 * columns through dal, opens an Output window, and prints a header once. It then prints a body for
 * each selected variable or group, and shows the window only after everything is written. The
 * Mann-Whitney section instead writes into a formatter and a VarValTable passed in by its caller.
 * It first computes every statistic for the chosen form, then prints the hypothesis, and may stop
 * early before printing any numbers. The ANOVA and regression code reads the class's own
 * varValTable flag for full precision and uses fileName in its headers.
 */
using System;
using System.Drawing;
using ProLib;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Computes the WMW statistics for one FormCode and prints them as a block: title, null
        /// hypothesis, then either a reason for skipping or the statistics, critical values,
        /// p-value and conclusion. Sample 1 is aocdataArray with n values and sample 2 is
        /// backdataArray with m values.
        /// </summary>
        private void show_Mann_Whitney_Table(
            bool no_detects,
            int n,
            double[] aocdataArray,
            int m,
            double[] backdataArray,
            double[] back_detects,
            int FormCode,
            double ConfCoef,
            double SubDiff,
            IOutputFormatter outputF,
            VarValTable varValTable)
        {
            bool full_precision = (bool)varValTable[VAR.b_FULL_PRECISION];
            // Checked here but acted on only after the hypothesis is printed; a constant sample in
            // either group suppresses all numeric output.
            bool All_Same = Test.All_Values_Same(n, aocdataArray) || Test.All_Values_Same(m, backdataArray);

            // Filled as an out argument by the statistic calls in whichever FORM branch runs, then
            // passed to the tie-adjusted SD of U below.
            int[] ties_size = null;

            // alpha is the complement of the confidence coefficient, e.g. 0.95 gives 0.05; it is
            // printed in the critical value label and in the conclusion heading.
            double alp = 1.0 - ConfCoef;

            // Everything starts as NaN or empty, so if FormCode matches none of the FORM branches
            // these values keep their initial state.
            double stat = double.NaN, crit = double.NaN, crit2 = double.NaN;
            double critval = double.NaN, critval2 = double.NaN, W_stat = double.NaN;
            string conclus = "";
            double w_pval = double.NaN;
            double wLarge_stat = double.NaN;

            // Form 1
            if (FormCode == (int)FORM.FORM_1)
            {
                W_stat = HT.calc_Wilcoxon_Mann_Whitney_Table_Wstat(n, aocdataArray, m, backdataArray);

                stat = HT.calc_Wilcoxon_Mann_Whitney_Table_Test_Value(n, aocdataArray, m, backdataArray, out ties_size);
                // The table critical value is looked up at the full alpha, and Form 1 reflects it
                // to the upper tail. For example, with n = 4 and m = 5, a table value of 4 gives
                // critval = 20 - 4 = 16.
                crit = HT.calc_Wilcoxon_Mann_Whitney_Table_Critical_Value(n, m, 1.0 - ConfCoef);
                critval = n * m - crit;
                conclus = HT.get_Form_1_String(HT.do_Wilcoxon_Mann_Whitney_Form_1_Test(n, aocdataArray, m, backdataArray, ConfCoef));

                // This second call overwrites ties_size from the table call above, so the array
                // from the large-sample statistic is the one that reaches the SD calculation.
                wLarge_stat = HT.calc_Wilcoxon_Mann_Whitney_Large_Test_Value_Form_1(n, aocdataArray, m, backdataArray, out ties_size);
                w_pval = HT.calc_P_Value_Form_1(wLarge_stat);
            }

            //Form 2
            if (FormCode == (int)FORM.FORM_2)
            {
                W_stat = HT.calc_Wilcoxon_Mann_Whitney_Table_Wstat(n, aocdataArray, m, backdataArray);

                stat = HT.calc_Wilcoxon_Mann_Whitney_Table_Test_Value(n, aocdataArray, m, backdataArray, out ties_size);
                critval = HT.calc_Wilcoxon_Mann_Whitney_Table_Critical_Value(n, m, 1.0 - ConfCoef);
                conclus = HT.get_Form_2_String(HT.do_Wilcoxon_Mann_Whitney_Form_2_Test(n, aocdataArray, m, backdataArray, ConfCoef));

                wLarge_stat = HT.calc_Wilcoxon_Mann_Whitney_Large_Test_Value_Form_2(n, aocdataArray, m, backdataArray, out ties_size);
                w_pval = HT.calc_P_Value_Form_2(wLarge_stat);
            }

            //Form 3
            if (FormCode == (int)FORM.FORM_2_WITH_SUBDIFF)
            {
                // This branch differs from Form 2 only in passing SubDiff into every statistic,
                // into the test, and into the conclusion text, which also receives SubDiff.
                W_stat = HT.calc_Wilcoxon_Mann_Whitney_Table_Wstat(n, aocdataArray, m, backdataArray, SubDiff);

                stat = HT.calc_Wilcoxon_Mann_Whitney_Table_Test_Value(n, aocdataArray, m, backdataArray, SubDiff, out ties_size);
                critval = HT.calc_Wilcoxon_Mann_Whitney_Table_Critical_Value(n, m, 1.0 - ConfCoef);

                conclus = HT.get_Form_2_String(HT.do_Wilcoxon_Mann_Whitney_Form_2_Test(n, aocdataArray, m, backdataArray, SubDiff, ConfCoef), SubDiff);

                wLarge_stat = HT.calc_Wilcoxon_Mann_Whitney_Large_Test_Value_Form_2(n, aocdataArray, m, backdataArray, SubDiff, out ties_size);
                w_pval = HT.calc_P_Value_Form_2(wLarge_stat);
            }
            //Form 4
            if (FormCode == (int)FORM.TWO_SIDED)
            {
                W_stat = HT.calc_Wilcoxon_Mann_Whitney_Table_Wstat(n, aocdataArray, m, backdataArray);
                stat = HT.calc_Wilcoxon_Mann_Whitney_Table_Test_Value(n, aocdataArray, m, backdataArray, out ties_size);
                // The two-sided lookup splits alpha between the tails, so ConfCoef 0.95 queries
                // the table at 0.025.
                crit = HT.calc_Wilcoxon_Mann_Whitney_Table_Critical_Value(n, m, (1.0 - ConfCoef) / 2.0);
                critval = n * m - crit;
                // crit and its reflection n*m - crit are ordered into a lower bound critval2 and
                // an upper bound crit. For example, with n = 5, m = 6 and a table value of 4, the
                // bounds are 4 and 26, and a U statistic from 4 to 26 inclusive gives
                // get_2_Sided_String(true).
                critval2 = crit < critval ? crit : critval;
                crit = crit > critval ? crit : critval;
                conclus = HT.get_2_Sided_String(stat >= critval2 && stat <= crit);
                wLarge_stat = HT.calc_Wilcoxon_Mann_Whitney_Large_Test_Value_2_Sided(n, aocdataArray, m, backdataArray, out ties_size);
                // The p-value is taken from the two-sided standardized statistic, recomputed with
                // the same arguments as the line above.
                w_pval = HT.calc_P_Value_2_Sided(HT.calc_Wilcoxon_Mann_Whitney_Large_Test_Value_2_Sided(n, aocdataArray, m, backdataArray, out ties_size));
            }

            // These run after the branches because the SD needs the ties_size array that only the
            // branches assign.
            double U_Mean = HT.calc_Wilcoxon_Mann_Whitney_Mean_of_U(n, m);
            double U_SD = HT.calc_Wilcoxon_Mann_Whitney_SD_of_U(n, m, ties_size);

            // The title and blank line are printed before any check, so every call leaves at least
            // this heading in the output.
            outputF.PrintLine(
                new object[] { "Wilcoxon-Mann-Whitney (WMW) Test" }, new int[] { 7 }, 
                FontStyle.Bold, Color.Black, 'c');

            outputF.PrintLine(
                new object[] { "" }, new int[] { 7 }, FontStyle.Bold, Color.Black, 'l');

            //** Hypo
            if (FormCode == (int)FORM.FORM_1)
            {
                outputF.PrintLine(
                    new object[] { "H0: Mean/Median of Sample 1 <= Mean/Median of Sample 2" }, new int[] { 7 }, 
                    FontStyle.Bold, Color.Black, 'l');
            }

            if (FormCode == (int)FORM.FORM_2)
            {
                outputF.PrintLine(
                    new object[] { "H0: Mean/Median of Sample 1 >= Mean/Median of Sample 2" }, new int[] { 7 }, 
                    FontStyle.Bold, Color.Black, 'l');
            }

            // This matches the literal codes 2 and 3, not FORM members. Code 2 appends the
            // formatted SubDiff to the hypothesis, and code 3 prints a blank line followed by the
            // equality hypothesis.
            switch (FormCode)
            {
                case 2:
                    outputF.PrintLine(
                        new object[] { "H0: Mean/Median of Sample 1 >= Mean/Median of Sample 2 + " + SForm.get_String(full_precision, SubDiff).Trim() }, 
                        new int[] { 7 }, 
                        FontStyle.Bold, Color.Black, 'l');
                    break;
                case 3:
                    outputF.PrintLine(
                        new object[] { "" }, new int[] { 7 }, 
                        FontStyle.Bold, Color.Black, 'l');
                    outputF.PrintLine(
                        new object[] { "H0: Mean/Median of Sample 1 = Mean/Median of Sample 2" }, new int[] { 7 }, 
                        FontStyle.Bold, Color.Black, 'l');
                    break;
            }

            // Codes outside 0 to 3 stop after the heading, and the statistics computed above are
            // discarded.
            if (FormCode < 0 || FormCode > 3)
            {
                return;
            }

            // This check comes after the hypothesis, so a skipped analysis still names the test
            // and its null hypothesis before the red notice.
            if (no_detects)
            {
                outputF.PrintLine(
                    new object[] { "There are no detects in at least on of the groups - no analysis will be performed" }, new int[] { 7 }, 
                    FontStyle.Bold, Color.Red, 'l');
                outputF.PrintLine(
                    new object[] { "Graphical displays may be helpful!" }, new int[] { 7 }, 
                    FontStyle.Bold, Color.Blue, 'l');
                return;
            }

            // This uses the flag computed at entry from the first n values of sample 1 and the
            // first m values of sample 2.
            if (All_Same)
            {
                outputF.PrintLine(
                    new object[] { "All observations are identical in at least one group" }, new int[] { 7 }, 
                    FontStyle.Bold, Color.Red, 'l');

                outputF.PrintLine(
                    new object[] { "No analysis will be performed" }, new int[] { 7 }, 
                    FontStyle.Bold, Color.Red, 'l');

                return;
            }

            outputF.PrintLine(
                new object[] { "" }, new int[] { 7 }, 
                FontStyle.Bold, Color.Black, 'l');
            
            // Each statistic line is printed as a right-aligned label cell and a left-aligned
            // value cell, using the widths 4 and 1.
            outputF.PrintLine(
                new object[] { "Sample 1 Rank Sum W-Stat", SForm.get_String(full_precision, W_stat) }, new int[] { 4, 1 }, 
                new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });

            outputF.PrintLine(
                new object[] { "WMW U-Stat", SForm.get_String(full_precision, stat) }, new int[] { 4, 1 }, 
                new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });

            outputF.PrintLine(
                new object[] { "Mean (U)", SForm.get_String(full_precision, U_Mean) }, new int[] { 4, 1 }, 
                new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });

            outputF.PrintLine(
                new object[] { "SD(U) - Adj ties", SForm.get_String(full_precision, U_SD) }, new int[] { 4, 1 }, 
                new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });

            // Code 3 omits the single critical value line. For the two-sided form, this line shows
            // critval, which holds n*m - crit from before the reordering.
            if (FormCode != 3)
            {
                outputF.PrintLine(
                    new object[] 
                    {
                        "WMW U-Stat Critical Value (" + SForm.get_String(full_precision, alp).Trim() + ")",
                        " " + SForm.get_String(full_precision, critval)
                    }, 
                    new int[] { 4, 1 }, 
                    new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            }

            if (FormCode == (int)FORM.TWO_SIDED)
            {
                // Labels show the tail levels, e.g. alpha 0.05 yields 0.025 for the lower bound
                // and 0.975 for the upper bound; crit was reassigned above to hold the larger
                // bound.
                double alp2 = alp / 2.0;
                outputF.PrintLine(
                    new object[]
                    {
                        "Lower U-Stat Critical Value (" + SForm.get_String(full_precision, alp2).Trim() + ")",
                        " " + SForm.get_String(full_precision, critval2)
                    }, 
                    new int[] { 4, 1 }, 
                    new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });

                outputF.PrintLine(
                    new object[]
                    {
                        "Upper U-Stat Critical Value (" + SForm.get_String(full_precision, 1.0 - alp2).Trim() + ")",
                        SForm.get_String(full_precision, crit)
                    }, 
                    new int[] { 4, 1 }, 
                    new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            }

            // The large-sample statistic and p-value are printed for every code that reaches here,
            // including codes 0 to 3 that matched no FORM branch, in which case they print as NaN.
            outputF.PrintLine(
                new object[] { "Standardized WMW U-Stat", SForm.get_String(full_precision, wLarge_stat) }, new int[] { 4, 1 }, 
                new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });

            outputF.PrintLine(
                new object[] { "Approximate P-Value", SForm.get_String(full_precision, w_pval) }, new int[] { 4, 1 }, 
                new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });

            outputF.PrintLine(
                new object[] { "" }, new int[] { 7 }, FontStyle.Bold, Color.Black, 'l');

            // The heading shows the full alpha even for the two-sided form, whose critical values
            // were taken at alpha / 2.
            outputF.PrintLine(
                new object[] { "Conclusion with Alpha = " + SForm.get_String(full_precision, alp).Trim() }, new int[] { 7 }, 
                FontStyle.Bold, Color.Blue, 'l');

            outputF.PrintLine(
                new object[] { "    " + conclus }, new int[] { 7 }, FontStyle.Bold, Color.Blue, 'l');

            // Only the two-sided form adds a trailing blank line after the conclusion.
            if (FormCode == (int)FORM.TWO_SIDED)
            {
                outputF.PrintLine(
                    new object[] { "" }, new int[] { 7 }, 
                    FontStyle.Bold, Color.Blue, 'l');
            }
        }

        /// <summary>
        /// Classical one-way ANOVA entry: one shared group column, then one report body for each
        /// selected X column, all written to a single output window.
        /// </summary>
        public void ANOVA_Classical(ISelectedData selectedData)
        {
            int[] XselectedIndices = selectedData.GetXSelectedColIndices();
            int groupIndex = selectedData.GetGroupColVar();
            string ID;
            // The group labels are fetched once and the same vector is passed to every variable's
            // body, so it must line up row for row with each data column.
            dal.GetGroupColumn(groupIndex, out var ID_Vector, out ID);
            // Each entry of Raw_DataTableList is cast to double[] in the loop, so GetData must
            // return numeric arrays in the same order as Raw_varNames.
            dal.GetData(XselectedIndices, -1, out var Raw_DataTableList, out var Raw_varNames, out var _, true);

            // The nonparametric entry creates its window with this same "ANOVACLASS" key.
            Output output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "ANOVACLASS");
            IOutputFormatter outF = output;
            
            ANOVA_Classical_Header(outF);
            for (int i = 0; i < Raw_DataTableList.Length; i++)
            {
                double[] Raw_DataArray = (double[])Raw_DataTableList[i];
                string varName = Raw_varNames[i];
                ANOVA_Classical_Body(
                    outF,
                    varName,
                    ID_Vector,
                    Raw_DataArray);
            }

            // The window is shown only after all variable bodies have been printed.
            output.Show();
        }

        private void ANOVA_Classical_Header(IOutputFormatter outF)
        {
            outF.PrintHeaderTitle(3, 9, "Classical Oneway ANOVA");
            outF.PrintHeaderLine("Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
            outF.PrintHeaderLine("From File", fileName);
            // The header reports the class's own full-precision flag, which is the same flag each
            // body reads when it formats numbers.
            string option_O = (bool)varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF";
            outF.PrintHeaderLine("Full Precision", option_O);
            outF.PrintBlankLine(12);
        }

        private void ANOVA_Classical_Body(
            IOutputFormatter outF,
            string varName,
            string[] Raw_Grp_Vector,
            double[] Raw_DataArray)
        {
            bool full_precision = (bool)varValTable[VAR.b_FULL_PRECISION];
            // The width arrays have two and five cells, matching the number of values in the
            // two-column and five-column print calls that use them.
            int[] Form1Format = new int[] { 3, 1 };
            int[] singleValueFormat = new int[] { 3, 1, 1, 1, 1 };

            // DataFix pairs the values with their group labels and returns the count n. The third
            // out argument, named individualDataIDStr here, is the one used for group items,
            // extraction and ANOVA_Test.
            DC.DataFix(
                Raw_DataArray, Raw_Grp_Vector,
                out int n,
                out var individualDataArray,
                out var individualDataIDStr,
                out var individualDataID);

            double X_Bar = GStat.calc_Mean(n, individualDataArray);
            double Std = GStat.calc_Standard_Deviation(n, X_Bar, individualDataArray);
            // The grand variance is the square of the grand SD, and the per-group variances below
            // are derived the same way.
            double Var = Std * Std;

            // The order of U_Grp_Items fixes the row order of the group table, and the per-group
            // arrays are indexed in parallel with it.
            string[] U_Grp_Items = GraphLib.get_Group_Items(individualDataIDStr);
            var individualGroupSizes = new int[U_Grp_Items.Length];
            var M_X_Bar = new double[U_Grp_Items.Length];
            var M_Std = new double[U_Grp_Items.Length];
            var M_Var = new double[U_Grp_Items.Length];

            for (int i = 0; i < U_Grp_Items.Length; i++)
            {
                // Extract returns only the values whose label matches this group item, and their
                // count becomes the group size used by SSBetween.
                DC.Extract(
                    individualDataArray, U_Grp_Items[i], individualDataIDStr, individualDataID,
                    out int selectedSize,
                    out double[] selectedData,
                    out var _);

                individualGroupSizes[i] = selectedSize;
                M_X_Bar[i] = GStat.calc_Mean(selectedSize, selectedData);
                M_Std[i] = GStat.calc_Standard_Deviation(selectedSize, M_X_Bar[i], selectedData);
                M_Var[i] = M_Std[i] * M_Std[i];
            }

            // SS total is taken around the grand mean, and SS between comes from the group sizes
            // and the group means against that grand mean. Both are combined with n and the group
            // count into the ten-entry table described at Print_ANOVA_Table.
            double SS_T = ANOVA.calc_SSTotal(n, X_Bar, individualDataArray);
            double SSBetween = ANOVA.calc_SSBetween(U_Grp_Items.Length, individualGroupSizes, X_Bar, M_X_Bar);

            double[] A_Tab = ANOVA.get_Classical_ANOVA_Table_LorriRa(n, U_Grp_Items.Length, SS_T, SSBetween);

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(4, varName);
            outF.PrintBlankLine(4);
            outF.PrintFiveColumnLine(
                singleValueFormat,
                "Group", "Obs", "Mean", "SD", "Variance");

            for (int i = 0; i < U_Grp_Items.Length; i++)
            {
                // Group sizes are cast to double so they go through the same number formatter as
                // the other statistics.
                outF.PrintFiveColumnLine(
                    singleValueFormat,
                    U_Grp_Items[i], SForm.get_String(full_precision, (double)individualGroupSizes[i]),
                    SForm.get_String(full_precision, M_X_Bar[i]),
                    SForm.get_String(full_precision, M_Std[i]),
                    SForm.get_String(full_precision, M_Var[i]));
            }

            // The summary row reuses the grand n, mean, SD and variance computed from all the data
            // before it was grouped.
            outF.PrintFiveColumnLine(
                singleValueFormat,
                "Grand Statistics (All data)",
                SForm.get_String(full_precision, (double)n), SForm.get_String(full_precision, X_Bar),
                SForm.get_String(full_precision, Std), SForm.get_String(full_precision, Var));

            outF.PrintBlankLine(8);

            // When ANOVA_Test returns false, only the warnings print; A_Tab is computed but its
            // table, pooled SD and R-Sq are skipped.
            if (ANOVA.ANOVA_Test(individualDataIDStr, individualDataArray))
            {
                Print_ANOVA_Table(A_Tab, outF);
                // A_Tab[7] is the within-groups mean square, so a value of 4 prints a pooled SD of
                // 2.
                outF.PrintTwoColumnLine(
                    Form1Format,
                    "Pooled Standard Deviation  ", SForm.get_String(full_precision, Math.Sqrt(A_Tab[7])));
                // R-Sq is 1 - SSwithin / SStotal, e.g. 30 and 120 give 0.75. This is double
                // division, so a zero SS total yields a non-finite value rather than an exception.
                outF.PrintTwoColumnLine(
                    Form1Format,
                    "R-Sq  ", SForm.get_String(full_precision, 1.0 - A_Tab[1] / A_Tab[2]));
            }
            else
            {
                outF.PrintWarningLine("Some groups have < 3 observations ANOVA Results based on such data sets may not be reliable.");
                outF.PrintWarningLine("You may want to perform ANOVA without groups with too few observations.");
            }

            outF.PrintBlankLine(12);
            outF.PrintMessageLine(
                12,
                FontStyle.Bold, Color.Blue, 'l',
                "Note: A p-value <= 0.05 (or some other selected level) suggests that there are significant differences in ");
            outF.PrintMessageLine(
                12,
                FontStyle.Bold, Color.Blue, 'l',
                "mean/median characteristics of the various groups at 0.05 or other selected level of significance");
            outF.PrintMessageLine(
                12,
                FontStyle.Bold, Color.Blue, 'l',
                "A p-value > 0.05 (or other selected level) suggests that mean/median characteristics of the various groups are comparable.");
            outF.PrintBlankLine(12);
        }

        /// <summary>
        /// Kruskal-Wallis entry with the same flow as the classical one: a shared group column, a
        /// header, one body for each X column, then Show.
        /// </summary>
        public void ANOVA_Nonparametric(ISelectedData selectedData)
        {
            int[] XselectedIndices = selectedData.GetXSelectedColIndices();
            int groupIndex = selectedData.GetGroupColVar();
            // Only the label values are kept here; the group column's name is discarded.
            dal.GetGroupColumn(groupIndex, out string[] ID_Vector, out var _);
            dal.GetData(XselectedIndices, -1, out var Raw_DataTableList, out var Raw_varNames, out var _, true);

            Output output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "ANOVACLASS");
            IOutputFormatter outF = output;

            ANOVA_Nonparametric_Header(outF);
            for (int i = 0; i < Raw_DataTableList.Length; i++)
            {
                double[] Raw_DataArray = (double[])Raw_DataTableList[i];
                string varName = Raw_varNames[i];
                ANOVA_Nonparametric_Body(
                    outF,
                    varName,
                    ID_Vector,
                    Raw_DataArray);
            }

            output.Show();
        }

        private void ANOVA_Nonparametric_Header(IOutputFormatter outF)
        {
            outF.PrintHeaderTitle(3, 9, "Nonparametric Oneway ANOVA (Kruskal-Wallis Test)");
            outF.PrintHeaderLine("Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
            outF.PrintHeaderLine("From File", fileName);
            string option_O = (bool)varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF";
            outF.PrintHeaderLine("Full Precision", option_O);
            outF.PrintBlankLine(12);
        }

        private void ANOVA_Nonparametric_Body(
            IOutputFormatter outF,
            string varName,
            string[] Raw_Grp_Vector,
            double[] Raw_DataArray)
        {
            bool full_precision = (bool)varValTable[VAR.b_FULL_PRECISION];
            int[] UGroupFormat = new int[] { 2, 1, 1, 2 };
            int[] singleValueFormat = new int[] { 2, 1, 1, 1, 1 };

            // The out arguments are positional, so individualDataID here receives the same third
            // output that the classical body names individualDataIDStr. That third output is what
            // goes to the table builder and to ANOVA_Test.
            DC.DataFix(
                Raw_DataArray, Raw_Grp_Vector,
                out int n,
                out var individualDataArray,
                out var individualDataID,
                out var individualDataIDStr);

            // A single call ranks the data and returns the distinct groups, their count K, N,
            // group sizes Ni, tie sizes, T, and per-group medians, average ranks and Z values, all
            // indexed in parallel.
            ANOVA.get_Nonparametric_ANOVA_Table(
                n, individualDataID, individualDataArray,
                out var U_Grp_Items,
                out int K,
                out int N,
                out var Ni,
                out var TieSizeArray,
                out var T,
                out var MedianArray,
                out var AveRankArray,
                out var ZArray);

            // The tie-adjusted H is derived from the plain H and the tie sizes. Both p-values are
            // taken with K, and the DOF column prints K - 1.
            double h_Stat = ANOVA.Nonparametric_ANOVA_H_Stat(n, Ni, T, AveRankArray);
            double h_Stat_Adjusted = ANOVA.Nonparametric_ANOVA_H_Adjusted_Stat(n, h_Stat, TieSizeArray);

            double h_Stat_Pval = ANOVA.Nonparametric_ANOVA_H_P_Value_LorriRa(K, h_Stat);
            double h_Stat_Adjusted_Pval = ANOVA.Nonparametric_ANOVA_H_P_Value_LorriRa(K, h_Stat_Adjusted);

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(4, varName);
            outF.PrintBlankLine(4);
            outF.PrintFiveColumnLine(
                singleValueFormat,
                "   Group     ", "       Obs ", "   Median ", "  Ave Rank", "          Z");

            // m indexes the groups here, running in parallel over U_Grp_Items, Ni, MedianArray,
            // AveRankArray and ZArray.
            for (int m = 0; m < K; m++)
            {
                outF.PrintFiveColumnLine(
                    singleValueFormat,
                    U_Grp_Items[m] + "   ", "    " + Ni[m],
                    SForm.get_String(full_precision, MedianArray[m]),
                    SForm.get_String(full_precision, AveRankArray[m]),
                    SForm.get_String(full_precision, ZArray[m]));
            }

            // The overall row puts T under the Ave Rank heading and leaves the Z cell empty.
            double Median = GStat.calc_Median(n, individualDataArray);
            outF.PrintFiveColumnLine(
                singleValueFormat,                
                "Overall   ", "    " + n,
                SForm.get_String(full_precision, Median),
                SForm.get_String(full_precision, T), "");

            outF.PrintBlankLine(6);

            // As in the classical body, a false result prints the warnings in place of the H
            // statistics.
            if (ANOVA.ANOVA_Test(individualDataID, individualDataArray))
            {

                outF.PrintFourColumnLine(
                    UGroupFormat,
                    "K-W (H-Stat)", "     DOF", "   P-Value",
                    "(Approx. Chisquare)");
                // Two rows follow the heading: the plain H with its p-value, then the tie-adjusted
                // H with its own p-value.
                outF.PrintFourColumnLine(
                    UGroupFormat,
                    SForm.get_String(full_precision, h_Stat) + "   ",
                    SForm.get_String(full_precision, (double)(K - 1)),
                    SForm.get_String(full_precision, h_Stat_Pval), "");
                outF.PrintFourColumnLine(
                    UGroupFormat,
                    SForm.get_String(full_precision, h_Stat_Adjusted) + "   ",
                    SForm.get_String(full_precision, (double)(K - 1)),
                    SForm.get_String(full_precision, h_Stat_Adjusted_Pval),
                    "     (Adjusted for Ties)");
            }
            else
            {
                outF.PrintWarningLine("Some groups have < 3 observations ANOVA Results based on such data sets may not be reliable.");
                outF.PrintWarningLine("You may want to perform ANOVA without groups with too few observations.");
            }

            outF.PrintBlankLine(10);
            outF.PrintMessageLine(
                10,
                FontStyle.Bold, Color.Blue, 'l',
                "Note: A p-value <= 0.05 (or some other selected level) suggests that there are significant differences in ");
            outF.PrintMessageLine(
                10,
                FontStyle.Bold, Color.Blue, 'l',
                "mean/median characteristics of the various groups at 0.05 or other selected level of significance");
            outF.PrintMessageLine(
                10,
                FontStyle.Bold, Color.Blue, 'l',
                "A p-value > 0.05 (or other selected level) suggests that mean/median characteristics of the various groups are comparable.");
            outF.PrintBlankLine(12);
        }

        /// <summary>
        /// Prints the ten-entry table: indices 0 to 2 are the between, within and total SS; 3 to 5
        /// the matching DOF; 6 and 7 the between and within MS; 8 the F ratio; and 9 its p-value.
        /// </summary>
        private void Print_ANOVA_Table(double[] A_Tab, IOutputFormatter outF)
        {
            int[] Tfmt = new int[] { 2, 1, 1, 1, 1, 1 };

            double SS = A_Tab[0], SSW = A_Tab[1], SST = A_Tab[2];
            double DOF = A_Tab[3], DOFW = A_Tab[4], DOFT = A_Tab[5];
            double MS = A_Tab[6], MSW = A_Tab[7];
            double F = A_Tab[8], PF = A_Tab[9];

            outF.PrintTitleLine(7, "Classical One-Way Analysis of Variance Table");
            outF.PrintSixColumnLine(
                Tfmt,
                "Source  ", "   SS", "   DOF", "   MS", "V.R.(F Stat)", " P-Value");

            // Every cell is formatted with the precision flag false, whatever the user's
            // full-precision option is.
            outF.PrintSixColumnLine(
                Tfmt,
                "Between Groups  ",
                SForm.get_String(false, SS), SForm.get_String(false, DOF),
                SForm.get_String(false, MS), SForm.get_String(false, F),
                SForm.get_String(false, PF));

            // The within and total rows leave their F and p-value cells empty, and the total row
            // also leaves MS empty.
            outF.PrintSixColumnLine(
                Tfmt,
                "Within Groups  ",
                SForm.get_String(false, SSW), SForm.get_String(false, DOFW),
                SForm.get_String(false, MSW), "", "");

            outF.PrintSixColumnLine(
                Tfmt,
                "Total  ",
                SForm.get_String(false, SST), SForm.get_String(false, DOFT),
                "", "", "");

            outF.PrintBlankLine(8);
        }

        /// <summary>
        /// OLS entry: regresses the selected Y column on the selected X column, either once over
        /// all rows or once for each group.
        /// </summary>
        public void OLS_Regression(ISelectedData selectedData)
        {
            int groupColumnIndex = selectedData.GetSelectedGroupIndex();
            int YColumnIndex = selectedData.GetSelectedYIndex();
            int XColumnIndex = selectedData.GetSelectedXIndex();

            dal.GetDataColumn(YColumnIndex, out double[] Y_Data, out var Yvarname);
            dal.GetDataColumn(XColumnIndex, out double[] X_Data, out var Xvarname);

            // All regression bodies, grouped or not, print into this single "REGRESS" window after
            // the header.
            Output output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "REGRESS");
            IOutputFormatter outF = output;
            OLS_Regression_Header(outF);

            // A negative group index means no grouping, so the full columns go to one body under
            // their own names.
            if (groupColumnIndex < 0)
            {
                OLS_Regression_Body(Yvarname, Xvarname, Y_Data, X_Data, outF);
            }
            else
            {
                dal.GetGroupColumn(groupColumnIndex, out var grpVector, out var _);
                int m = grpVector.Length;
                // m is the length of the group column, and it serves as the row count for the
                // group extraction below.
                var U_ID_Vector = MatVec.get_Ordered_Group_Items_Vector(m, grpVector);
                for (int i = 0; i < U_ID_Vector.Length; i++)
                {
                    // Y and X are filtered by the same group item against the same grpVector, so
                    // their values stay paired row by row within the group.
                    var groupYdata = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(m, U_ID_Vector[i], grpVector, Y_Data);
                    var groupXdata = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(m, U_ID_Vector[i], grpVector, X_Data);

                    // Each group's variable names get the group item as a suffix, e.g. "Lead" in
                    // group "A" becomes "Lead_A".
                    string Y_name = Yvarname + "_" + U_ID_Vector[i];
                    string X_name = Xvarname + "_" + U_ID_Vector[i];

                    OLS_Regression_Body(Y_name, X_name, groupYdata, groupXdata, outF);
                }
            }

            // The window is shown only after every group's regression has been printed.
            output.Show();
        }

    }
}
