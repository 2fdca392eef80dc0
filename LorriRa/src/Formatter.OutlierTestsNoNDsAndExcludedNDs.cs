/*
 * Builds report output for two analyses: a time-series trend summary returned as an AnalysisStudy,
 * and outlier-test reports written into a new output window. Each outlier entry point opens an
 * "Outlier" window and prints a header of run options. It then pulls one data array per selected
 * column (split by group when a group column is set) through dal and hands each array to a body
 * method. Each body counts the usable observations and picks a test by that count: fewer than 3 or
 * more than 500 gets only a notice, 3 to 24 gets Dixon's test, and 25 to 500 gets Rosner's test.
 * The nondetect variant first passes values and detect arrays through DC.DataFix and
 * NDStat.get_Detection_Array, then calls Dixon and Rosner overloads that take a leading bool and
 * y_nd. The shared fields varValTable, pathName and dal supply the options, the printed file name
 * and the data, and the window is shown only after every column has been written.
 */
using FarPoint.Win.Spread;
using ProLib;
using System;
using System.Drawing;

namespace LorriRa
{
    public partial class Formatter
    {
    #region trend analysis routines

    /// <summary>
    /// Collects the trend-analysis summary into an AnalysisStudy: the common count lines and
    /// line-colour titles come first, then one block per group index 0 to K-1. Every per-group
    /// array and Grp_Items is indexed by K1 without a length check, so each must hold at least K
    /// entries.
    /// </summary>
    AnalysisStudy get_Multi_Event_Data_Time_Series_Legend(int N, int n, int K, bool TS_Line, bool OLS_Line, bool MK_Analysis,
                        int[] MK_n, int[] MK_Trend_Results,
                        int[] MK_Test_Value,
                        double[] MK_S, double[] OLS_S_Vec, double[] OLS_I_Vec,
                                double[] TS_S_Vec, double[] TS_I_Vec,
                     double[] MK_SD_S, double[] MK_Std_SD_S, double[] MK_Tabulated_p_Value, double[] MK_Approximate_p_Value,
                        string[] Grp_Items)
        {
            AnalysisStudy res = new AnalysisStudy();
            res.AddTitle("Time-Series Trend Analysis");
            res.AddNameInteger("# Events/Time Periods", N);
            // The missing count is N - n and is added only when n < N; for N = 12 and n = 10 the
            // line shows 2, while n equal to N adds nothing.
            if (n < N)
            {
                res.AddNameInteger("# Missing Values", N - n);
            }

            // The line titles are added once, before any group block, so they serve as a key for
            // every group listed below.
            if (OLS_Line) res.AddTitle("OLS Regression Line (Blue)");

            if (TS_Line)
            {
                res.AddTitle("Theil-Sen Trend Line (Red)");
            }

            // The per-group loop runs only when at least one of the three outputs is requested;
            // with all three flags false the result holds just the title and counts. Within a
            // group only the sections whose flags are set are added.
            if ((OLS_Line) || (TS_Line) || (MK_Analysis))
            {
                for (int K1 = 0; K1 < K; K1++)
                {

                    // The empty message separates consecutive group blocks in the output.
                    res.AddMessage("");

                    res.AddTitle(Grp_Items[K1]);

                    if (OLS_Line)
                    {
                        res.AddNameValue("OLS Regression Slope", OLS_S_Vec[K1]);
                        res.AddNameValue("OLS Regression Intercept", OLS_I_Vec[K1]);
                    }

                    if (TS_Line)
                    {
                        res.AddNameValue("Theil-Sen Slope", TS_S_Vec[K1]);
                        res.AddNameValue("Theil-Sen Intercept", TS_I_Vec[K1]);

                    }

                    if (MK_Analysis)
                    {
                        // Groups with fewer than 23 observations report the exact statistic S and
                        // a tabulated p-value; 23 or more report the standardized statistic and an
                        // approximate p-value. For example MK_n = 22 takes the first branch and
                        // MK_n = 23 the second.
                        if (MK_n[K1] < 23)
                        {
                            // The extreme int values are kept out of the output, so S is printed
                            // only when it lies strictly between int.MinValue and int.MaxValue;
                            // the tabulated p-value is printed either way.
                            if ((MK_Test_Value[K1] > int.MinValue) && (MK_Test_Value[K1] < int.MaxValue))
                            {
                                res.AddNameInteger("M-K Test Value (S)", MK_Test_Value[K1]);
                            }

                            res.AddNameValue("Tabulated p-value", MK_Tabulated_p_Value[K1]);
                        }
                        else
                        {
                            res.AddNameValue("M-K Standardized Value (S)", MK_Std_SD_S[K1]);
                            res.AddNameValue("Approximate p-value (S)", MK_Approximate_p_Value[K1]);
                        }

                        // Only the sign of MK_Trend_Results decides the message: positive reports
                        // an increasing trend, negative a decreasing one, and zero insufficient
                        // evidence.
                        if (MK_Trend_Results[K1] > 0)
                        {
                            res.AddMessage("Significant evidence of");
                            res.AddMessage("an increasing trend");
                        }
                        else if (MK_Trend_Results[K1] < 0)
                        {
                            res.AddMessage("Significant evidence");
                            res.AddMessage("of a decreasing trend");
                        }
                        else
                        {
                            res.AddMessage("Insufficient evidence");
                            res.AddMessage("of a significant trend");
                        }
                    }
                }
            }
            return res;
        }
    #endregion

    #region outlier routines

    /// <summary>
    /// Entry point for outlier tests on uncensored data. The header is printed once, then each
    /// returned data array gets its own test section in the same window, in the order dal returns
    /// them.
    /// </summary>
    public void OutlierTestNoNDs(ISelectedData selectedData)
        {
            //appearance of output window
            Output newWin = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "Outlier");
            IOutputFormatter outputF = newWin;

            // The header is written before any data is fetched, so it sits above all column
            // sections.
            OutlierTestNoNDs_Header(outputF);
            //format body text for output
            int[] res_cols = selectedData.GetXSelectedColIndices();
            object[] dataArrs;
            string[] itemOrg;
            string[] groupNames = null;

            string varName = "";
            int group = selectedData.GetGroupColVar();
            // dal fills dataArrs, itemOrg and groupNames in parallel, so index i of each refers to
            // the same column or column-and-group slice.
            dal.GetData(res_cols, group, out dataArrs, out itemOrg, out groupNames, true);

            for (int i = 0; i < dataArrs.Length; i++)
            {
                double[] res_data = (double[])dataArrs[i];
                // With a group column the label becomes the item name followed by the group in
                // parentheses, e.g. "X (A)". When group is -1 the parentheses are dropped but
                // groupNames[i] is still appended, so groupNames must still hold an entry for each
                // array.
                varName = itemOrg[i] + (group == -1 ? "" : " (") + groupNames[i] + (group == -1 ? "" : ")");
                OutlierTestNoNDs_Body(res_data, varName, outputF);
            }
            // The window is shown only after every section has been written, and the log line
            // follows it.
            newWin.Show();
            LogMessage.LogInformation("Generated outlier results!");
        }

        /// <summary>
        /// Prints the report banner and the run options: computation date/time, source file and
        /// whether full precision is on. The two-column layout uses widths 4 and 8, with the label
        /// right-aligned and the value left-aligned.
        /// </summary>
        private void OutlierTestNoNDs_Header(IOutputFormatter outputF)
        {
            //crate contents
            object[] cells = new object[2];
            int[] headerColLens = { 4, 8 };
            FontStyle[] fontStyles = { FontStyle.Bold, FontStyle.Bold };
            FontStyle[] fontStyles2 = new FontStyle[headerColLens.Length];//default:FontStyle.Regular;
            Color[] headerColColors = { Color.Black, Color.Black };
            Color[] headerColColors2 = new Color[] { Color.Black, Color.Black };
            char[] headerColAlign = { 'r', 'l' };

            //start content
            cells[0] = "";
            cells[1] = "Outlier Tests for Selected Uncensored Variables";
            outputF.PrintLine(cells, headerColLens, fontStyles, headerColColors, headerColAlign);

            cells[0] = "User Selected Options";
            cells[1] = "";
            outputF.PrintLine(cells, headerColLens, fontStyles, headerColColors2, headerColAlign);

            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
            cells[0] = "From File   "; cells[1] = pathName;
            outputF.PrintLine(cells, headerColLens, fontStyles2, headerColColors2, headerColAlign);

            // The option value is cast to bool and shown as ON or OFF.
            cells[0] = "Full Precision   "; cells[1] = (bool)(varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
            outputF.PrintLine(cells, headerColLens, fontStyles2, headerColColors2, headerColAlign);

            cells[0] = "Test for Suspected Outliers with Dixon test   "; cells[1] = 1;
            int num_outliers = (int)(varValTable[VAR.i_OT_FULL_NUM_OUTLIERS]);
            cells[0] = "Test for Suspected Outliers with Rosner test   "; cells[1] = num_outliers.ToString();
            // An empty heading closes the header block before the first column's section.
            outputF.PrintHeading("", 12, Color.Black);
        }

        private void OutlierTestNoNDs_Body(double[] raw_data, string columnName, IOutputFormatter outputF)
        {
            // The observation count is taken on the raw array, the array for testing is built from
            // it, and the count is taken again on that array. This way the choice of test uses the
            // count after the fix step.
            int n = PStat.calc_Number_Observations(raw_data);
            double[] data = PStat.get_Data_Fix_Data_Array(n, raw_data);
            n = PStat.calc_Number_Observations(data);

            // The Rosner suspected-outlier count comes from the shared option table and is read
            // for every column, though only the Rosner branch uses it.
            int num_outliers = (int)(varValTable[VAR.i_OT_FULL_NUM_OUTLIERS]);
            // Thresholds: n below 3 or above 500 prints only the sample-size notice, n from 3 to
            // 24 runs Dixon's test, and n from 25 to 500 runs Rosner's test. For example n = 24
            // runs Dixon and n = 25 runs Rosner.
            if (n < 3) OutlierTest_No_Test(columnName, outputF);
            else if (n < 25) OutlierTest_Dixon_Test(n, data, columnName, outputF);
            else if (n < 501) OutlierTest_Rosner_Test(n, num_outliers, data, columnName, outputF);
            else OutlierTest_No_Test(columnName, outputF);
        }

        /// <summary>
        /// Writes a blank line and the sample-size notice for columns outside the 3 to 500 range.
        /// The notice does not include columnName.
        /// </summary>
        private void OutlierTest_No_Test(string columnName, IOutputFormatter outputF)
        {
            //crate contents
            object[] cellParams2 = new object[1];
            int[] paramHeaderColLens2 = { 5 };
            FontStyle[] fontStyles2 = { FontStyle.Bold };
            Color[] paramColColors2 = { Color.Black };
            char[] paramAlign2 = { 'c' };
            cellParams2[0] = "";
            outputF.PrintLine(cellParams2, paramHeaderColLens2, fontStyles2, paramColColors2, paramAlign2);

            //start print values
            cellParams2[0] = "Available only for sample sizes 3 to 500";
            outputF.PrintLine(cellParams2, paramHeaderColLens2, fontStyles2, paramColColors2, paramAlign2);
        }

        /// <summary>
        /// Runs and prints Rosner's test for up to num_outliers suspected outliers. It prints the
        /// mean and SD and stops early when the SD is below 1e-10. Otherwise it gets from UOut the
        /// suspected values, test statistics, critical values and flags at 0.95 and 0.99, finds how
        /// many outliers each level confirms, prints one table row per step and closes with a
        /// summary per level. num_outliers sizes every per-step array, so it must be zero or more;
        /// with zero the table has no rows and both levels report no potential outlier.
        /// </summary>
        private void OutlierTest_Rosner_Test(int n, int num_outliers, double[] data, string columnName, IOutputFormatter outputF)
        {

            int num_outliers_05 = 0, num_outliers_01 = 0;
            int i;
            // calc_sd_zero stays false for the whole method and is passed as the first argument of
            // every SForm.get_String call below.
            bool calc_sd_zero = false;

            object[] headerContent = new object[1];
            int[] headerColLens = { 8 };
            FontStyle[] fontStyles = { FontStyle.Bold };
            Color[] headerColColors = { Color.Black };
            char[] headerColAlign = { 'c' };

            object[] neededContent = new object[1];
            int[] neededInts = { 12 };
            FontStyle[] neededfontStyles = new FontStyle[] { FontStyle.Regular };
            Color[] neededcolColors = { Color.Black };
            char[] neededAlign = { 'l' };

            object[] paramContent = new object[2];
            int[] paramColLens = { 3, 2 };
            FontStyle[] paramfontStyles = { FontStyle.Bold, FontStyle.Bold };
            Color[] paramcolColors = new Color[] { Color.Black, Color.Black };
            char[] paramAlign = { 'r', 'l' };

            // Eight equal-width, right-aligned columns for the Rosner table; the FontStyle array
            // keeps its default values, which are FontStyle.Regular.
            object[] cellParams = new object[8];
            int[] calcColLens = { 1, 1, 1, 1, 1, 1, 1, 1 };
            FontStyle[] calcColfontStyles = new FontStyle[8];
            Color[] calcColColors = new Color[] { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black };
            char[] calcColAlign = new char[] { 'r', 'r', 'r', 'r', 'r', 'r', 'r', 'r' };

            //start outlier test content
            headerContent[0] = "";
            outputF.PrintLine(headerContent, headerColLens, fontStyles, headerColColors, headerColAlign);
            headerContent[0] = "Rosner's Outlier Test for " + columnName;
            outputF.PrintLine(headerContent, headerColLens, fontStyles, headerColColors, headerColAlign);
            
            outputF.PrintBlankLine(7);
            outputF.PrintBlankLine(5);
            paramContent[0] = "Mean"; paramContent[1] = SForm.get_String(false, GStat.calc_Mean(n, data));
            outputF.PrintLine(paramContent, paramColLens, paramfontStyles, paramcolColors, paramAlign);
            paramContent[0] = "Standard Deviation"; paramContent[1] = SForm.get_String(false, GStat.calc_Standard_Deviation(n, data));
            outputF.PrintLine(paramContent, paramColLens, paramfontStyles, paramcolColors, paramAlign);
            //test for sd = 0
            if (GStat.calc_Standard_Deviation(n, data) < 1e-10)
            {
                neededcolColors[0] = Color.Red;
                outputF.PrintBlankLine(12);
                neededContent[0] = "Since there is little variation Rosner Test won't work - No calculations will be performed";
                outputF.PrintBlankLine(12);
                neededcolColors[0] = Color.Blue;
                neededContent[0] = "Note: Since SD is small the chances of having an outlier in this dataset are also small.";
                outputF.PrintBlankLine(12);
                return;
            }

            #region eval
            //generate outlier summary and decide on critical values
            double[] Rosner_Test_Values = new double[num_outliers];
            double[] critical_R95 = new double[num_outliers], critical_R99 = new double[num_outliers];
            bool[] is_outlier_95 = new bool[num_outliers], is_outlier_99 = new bool[num_outliers];

            // Each row i of Rosner_sus_values describes step i+1: column 0 holds the mean, 1 the
            // sd, 2 the suspected value and 3 its observation number, matching the table headings
            // printed below.
            double[,] Rosner_sus_values = UOut.calc_Rosner_Suspected_Outlier_Values(n, num_outliers, data);
            Rosner_Test_Values = UOut.calc_Rosner_Test_Values(n, num_outliers, data);
            for (i = 0; i < num_outliers; ++i)
            {
                critical_R95[i] = UOut.get_R95(n, i + 1);
                critical_R99[i] = UOut.get_R95(n, i + 1);
            }

            is_outlier_95 = UOut.calc_Rosner_Test(data, 0.95, num_outliers);
            is_outlier_99 = UOut.calc_Rosner_Test(data, 0.99, num_outliers);

            // Critical values for step i+1 at 5% and 1% come from get_R95 and get_R99 with the
            // sample size. This keeps critical_R95[i] and critical_R99[i] aligned with row i of
            // the table.
            for (i = 0; i < num_outliers; ++i)
            {
                critical_R95[i] = UOut.get_R95(n, i + 1);
                critical_R99[i] = UOut.get_R99(n, i + 1);
            }

            //now we determine the largest number of outliers 
            //which confirm there are outliers
            num_outliers_05 = num_outliers;
            // Steps down from the last step to the largest k whose flag is set; the first k
            // suspected values are then all reported, even if an earlier step's flag is false. For
            // flags {true, false, true, false} with num_outliers = 4, the loop stops at k = 3.
            while (num_outliers_05 > 0 && !is_outlier_95[num_outliers_05 - 1])
                --num_outliers_05;
            String outliers_05 = null;
            // The comma list is built only when two or more outliers are confirmed, the only case
            // that prints it. With exactly one, the value is printed directly and outliers_05
            // stays null.
            if (num_outliers_05 > 1) outliers_05 = SForm.get_String(calc_sd_zero, Rosner_sus_values[0, 2]).Trim();
            for (i = 1; i < num_outliers_05; ++i)
            {
                outliers_05 += ", " + SForm.get_String(calc_sd_zero, Rosner_sus_values[i, 2]).Trim();
            }
            // Same step-down search for the 1% level. It is independent of the 5% result, so the
            // two counts can differ.
            num_outliers_01 = num_outliers;
            while (num_outliers_01 > 0 && !is_outlier_99[num_outliers_01 - 1])
                --num_outliers_01;

            String outliers_01 = null;
            if (num_outliers_01 > 1) outliers_01 = SForm.get_String(calc_sd_zero, Rosner_sus_values[0, 2]).Trim();
            for (i = 1; i < num_outliers_01; ++i)
            {
                outliers_01 += ", " + SForm.get_String(calc_sd_zero, Rosner_sus_values[i, 2]).Trim();
            }
            #endregion

            paramContent[0] = "Number of data"; paramContent[1] = "  " + n.ToString();
            outputF.PrintLine(paramContent, paramColLens, paramfontStyles, paramcolColors, paramAlign);
            // This line shows the requested suspected count, not the number confirmed at either
            // level.
            paramContent[0] = "Number of suspected outliers"; paramContent[1] = "  " + num_outliers.ToString();
            outputF.PrintLine(paramContent, paramColLens, paramfontStyles, paramcolColors, paramAlign);
            outputF.PrintBlankLine(7);

            //start content
            cellParams[0] = ""; cellParams[1] = ""; cellParams[2] = "";
            // Two heading rows give each of the eight columns a two-line caption.
            cellParams[3] = "Potential"; cellParams[4] = "Obs."; cellParams[5] = "Test"; cellParams[6] = "Critical"; cellParams[7] = "Critical";
            outputF.PrintLine(cellParams, calcColLens, calcColfontStyles, calcColColors, calcColAlign);
            cellParams[0] = "#"; cellParams[1] = "Mean"; cellParams[2] = "sd"; cellParams[3] = "outlier"; cellParams[4] = "Number"; cellParams[5] = "value"; cellParams[6] = "value (5%)"; cellParams[7] = "value (1%)";
            outputF.PrintLine(cellParams, calcColLens, calcColfontStyles, calcColColors, calcColAlign);

            // One row is printed per requested step, whether or not that step is confirmed as an
            // outlier.
            for (i = 0; i < num_outliers; ++i)
            {
                cellParams[0] = (i + 1).ToString();
                cellParams[1] = SForm.get_String(calc_sd_zero, Rosner_sus_values[i, 0]);
                cellParams[2] = SForm.get_String(calc_sd_zero, Rosner_sus_values[i, 1]);
                cellParams[3] = SForm.get_String(calc_sd_zero, Rosner_sus_values[i, 2]);
                // The observation number is stored as a double. Adding 0.01 before the int cast
                // keeps a value just below a whole number from truncating down, e.g. 6.995 becomes
                // 7.005 and truncates to 7 instead of 6.
                cellParams[4] = SForm.get_String(calc_sd_zero, (double)(int)(Rosner_sus_values[i, 3] + .01));
                cellParams[5] = SForm.get_String(calc_sd_zero, Rosner_Test_Values[i]);
                cellParams[6] = SForm.get_String(calc_sd_zero, critical_R95[i]);
                cellParams[7] = SForm.get_String(calc_sd_zero, critical_R99[i]);
                outputF.PrintLine(cellParams, calcColLens, calcColfontStyles, calcColColors, calcColAlign);
            }
            outputF.PrintBlankLine(8);
            #region results printout
            //5% Significance Level Printout
            if (num_outliers_05 > 0)
            {
                // Five percent summary: a single confirmed outlier is named inline in red, several
                // are listed after a red caption, and none gives a blue no-outlier line.
                if (num_outliers_05 == 1)
                {
                    neededcolColors[0] = Color.Black;
                    neededContent[0] = "For 5% Significance Level, there is 1 Potential Outlier";
                    outputF.PrintLine(neededContent, neededInts, neededfontStyles, neededcolColors, neededAlign);

                    neededcolColors[0] = Color.Red;
                    neededContent[0] = "Potential outliers is: " + SForm.get_String(calc_sd_zero, Rosner_sus_values[0, 2]).Trim();
                    outputF.PrintLine(neededContent, neededInts, neededfontStyles, neededcolColors, neededAlign);

                }
                else
                {
                    neededcolColors[0] = Color.Black;
                    neededContent[0] = "For 5% significance level, there are " + num_outliers_05.ToString() + " Potential Outliers";
                    outputF.PrintLine(neededContent, neededInts, neededfontStyles, neededcolColors, neededAlign);

                    neededcolColors[0] = Color.Red;
                    neededContent[0] = "Potential outliers are: ";
                    outputF.PrintLine(neededContent, neededInts, neededfontStyles, neededcolColors, neededAlign);

                    neededcolColors[0] = Color.Black;
                    // When the joined list exceeds 120 characters, each value goes on its own
                    // indented line using double.ToString rather than SForm.get_String. Shorter
                    // lists print as one comma-separated line.
                    if (outliers_05.Length > 120)
                        for (i = 0; i < num_outliers_05; ++i)
                        {
                            neededContent[0] = "                         " + (Rosner_sus_values[i, 2].ToString()).Trim();
                            outputF.PrintLine(neededContent, neededInts, neededfontStyles, neededcolColors, neededAlign);
                        }
                    else
                    {
                        neededContent[0] = outliers_05;
                        outputF.PrintLine(neededContent, neededInts, neededfontStyles, neededcolColors, neededAlign);
                    }
                }
            }
            else
            {
                neededcolColors[0] = Color.Blue;
                neededContent[0] = "For 5% Significance Level, there is no Potential Outlier ";
                outputF.PrintLine(neededContent, neededInts, neededfontStyles, neededcolColors, neededAlign);
            }

            // The 1% block mirrors the 5% block using num_outliers_01 and outliers_01; its
            // long-list lines use a two-space indent instead of the longer one above.
            outputF.PrintBlankLine(7);
            //1% Significance Level Printout
            if (num_outliers_01 > 0)
            {
                if (num_outliers_01 == 1)
                {
                    neededcolColors[0] = Color.Black;
                    neededContent[0] = "For 1% Significance Level, there is 1 Potential Outlier";
                    outputF.PrintLine(neededContent, neededInts, neededfontStyles, neededcolColors, neededAlign);

                    neededcolColors[0] = Color.Red;
                    neededContent[0] = "Potential outliers is: " + SForm.get_String(calc_sd_zero, Rosner_sus_values[0, 2]).Trim();
                    outputF.PrintLine(neededContent, neededInts, neededfontStyles, neededcolColors, neededAlign);

                }
                else
                {
                    neededcolColors[0] = Color.Black;
                    neededContent[0] = "For 1% Significance Level, there are " + num_outliers_01.ToString() + " Potential Outliers";
                    outputF.PrintLine(neededContent, neededInts, neededfontStyles, neededcolColors, neededAlign);

                    neededcolColors[0] = Color.Red;
                    neededContent[0] = "Potential outliers are: ";
                    outputF.PrintLine(neededContent, neededInts, neededfontStyles, neededcolColors, neededAlign);

                    neededcolColors[0] = Color.Black;
                    if (outliers_01.Length > 120)
                        for (i = 0; i < num_outliers_01; ++i)
                        {
                            neededContent[0] = "  " + (Rosner_sus_values[i, 2].ToString()).Trim();
                            outputF.PrintLine(neededContent, neededInts, neededfontStyles, neededcolColors, neededAlign);
                        }
                    else
                    {
                        neededContent[0] = outliers_01;
                        outputF.PrintLine(neededContent, neededInts, neededfontStyles, neededcolColors, neededAlign);
                    }
                }
            }
            else
            {
                neededcolColors[0] = Color.Blue;
                neededContent[0] = "For 1% Significance Level, there is no Potential Outlier ";
                outputF.PrintLine(neededContent, neededInts, neededfontStyles, neededcolColors, neededAlign);
            }
            outputF.PrintBlankLine(7);
            #endregion
        }

        /// <summary>
        /// Prints Dixon's test for the largest and smallest values. TH and TL are computed on the
        /// ascending copy, while the flags come from do_Dixon_Test on the data as given; results
        /// for true are reported against the largest value and those for false against the
        /// smallest. Critical values are looked up at 0.90, 0.95 and 0.99 and labelled 10%, 5% and
        /// 1%.
        /// </summary>
        private void OutlierTest_Dixon_Test(int n, double[] data, string columnName, IOutputFormatter outputF)
        {
            // The sorted copy gives the candidates directly: ascending_data[n - 1] is the
            // upper-tail value and ascending_data[0] the lower-tail value. The only caller in this
            // file passes n from 3 to 24.
            double[] ascending_data = Transform.get_Ordered_Array(n, data);
            //result printouts
            double TH = UOut.calc_Dixon_Test_High_Values(n, ascending_data);
            double TL = UOut.calc_Dixon_Test_Low_Values(n, ascending_data);
            double Crit10 = UOut.get_Dixon_Test_Critical_Value(n, 0.90);
            double Crit05 = UOut.get_Dixon_Test_Critical_Value(n, 0.95);
            double Crit01 = UOut.get_Dixon_Test_Critical_Value(n, 0.99);
            bool TH_Bool10 = UOut.do_Dixon_Test(data, 0.90, true);
            bool TH_Bool05 = UOut.do_Dixon_Test(data, 0.95, true);
            bool TH_Bool01 = UOut.do_Dixon_Test(data, 0.99, true);
            bool TL_Bool10 = UOut.do_Dixon_Test(data, 0.90, false);
            bool TL_Bool05 = UOut.do_Dixon_Test(data, 0.95, false);
            bool TL_Bool01 = UOut.do_Dixon_Test(data, 0.99, false);

            //crate contents
            object[] headerContent = new object[1];
            int[] headerColLens = { 5 };
            FontStyle[] fontStyles = { FontStyle.Bold };
            Color[] headerColColors = { Color.Black };
            char[] headerColAlign = { 'c' };

            object[] contents = new object[1];
            int[] headeremphColLens = { 5 };
            FontStyle[] fontStyles2 = new FontStyle[] { FontStyle.Regular };
            Color[] colColors = { Color.Black };
            char[] headeremphColAlign = { 'l' };

            //start outlier test content
            headerContent[0] = "";
            outputF.PrintLine(headerContent, headerColLens, fontStyles, headerColColors, headerColAlign);
            headerContent[0] = "Dixon's Outlier Test for " + columnName;
            outputF.PrintLine(headerContent, headerColLens, fontStyles, headerColColors, headerColAlign);

            outputF.PrintSubHeading("");
            fontStyles2[0] = FontStyle.Regular;
            contents[0] = "Number of Observations = " + (n).ToString();
            outputF.PrintLine(contents, headeremphColLens, fontStyles2, colColors, headeremphColAlign);
            // Critical values are printed with default double formatting, while the test
            // statistics below use three decimals (F3).
            contents[0] = "10% critical value: " + (Crit10).ToString();
            outputF.PrintLine(contents, headeremphColLens, fontStyles2, colColors, headeremphColAlign);
            contents[0] = "5% critical value: " + (Crit05).ToString();
            outputF.PrintLine(contents, headeremphColLens, fontStyles2, colColors, headeremphColAlign);
            contents[0] = "1% critical value: " + (Crit01).ToString();
            outputF.PrintLine(contents, headeremphColLens, fontStyles2, colColors, headeremphColAlign);

            outputF.PrintSubHeading("");
            // The upper-tail candidate is the maximum of the sorted copy, concatenated with
            // default double formatting.
            contents[0] = "1.  Observation Value " + ascending_data[n - 1] + " is a Potential Outlier (Upper Tail)?";
            // The question line is bold; the style goes back to Regular before the statistic line.
            fontStyles2[0] = FontStyle.Bold;
            outputF.PrintLine(contents, headeremphColLens, fontStyles2, colColors, headeremphColAlign);

            outputF.PrintSubHeading("");
            contents[0] = "Test Statistic: " + TH.ToString("F3");
            fontStyles2[0] = FontStyle.Regular;
            outputF.PrintLine(contents, headeremphColLens, fontStyles2, colColors, headeremphColAlign);
            outputF.PrintSubHeading("");
            // A true flag is reported in black as not an outlier and a false flag in red as an
            // outlier. colColors and fontStyles2 are shared by every line, so each branch sets the
            // colour before printing.
            if (TH_Bool10)
            {
                contents[0] = "For 10% significance level, " + ascending_data[n - 1] + " is not an outlier.";
                colColors[0] = Color.Black;
            }
            else
            {
                colColors[0] = Color.Red;
                contents[0] = "For 10% significance level, " + ascending_data[n - 1] + " is an outlier. ";
            }
            outputF.PrintLine(contents, headeremphColLens, fontStyles2, colColors, headeremphColAlign);
            if (TH_Bool05)
            {
                colColors[0] = Color.Black;
                contents[0] = "For 5% significance level, " + ascending_data[n - 1] + " is not an outlier.";
            }
            else
            {
                colColors[0] = Color.Red;
                contents[0] = "For 5% significance level, " + ascending_data[n - 1] + " is an outlier.";
            }
            outputF.PrintLine(contents, headeremphColLens, fontStyles2, colColors, headeremphColAlign);
            if (TH_Bool01)
            {
                colColors[0] = Color.Black;
                contents[0] = "For 1% significance level, " + ascending_data[n - 1] + " is not an outlier.";
            }
            else
            {
                colColors[0] = Color.Red;
                contents[0] = "For 1% significance level, " + ascending_data[n - 1] + " is an outlier.";
            }
            outputF.PrintLine(contents, headeremphColLens, fontStyles2, colColors, headeremphColAlign);
            outputF.PrintSubHeading("");

            //Printing for lower tails:
            colColors[0] = Color.Black;
            contents[0] = "2. Observation Value " + ascending_data[0] + " is a Potential Outlier (Lower Tail)?";
            fontStyles2[0] = FontStyle.Bold;
            outputF.PrintLine(contents, headeremphColLens, fontStyles2, colColors, headeremphColAlign);

            outputF.PrintSubHeading("");
            contents[0] = "Test Statistic: " + TL.ToString("F3");
            fontStyles2[0] = FontStyle.Regular;
            outputF.PrintLine(contents, headeremphColLens, fontStyles2, colColors, headeremphColAlign);
            outputF.PrintSubHeading("");
            if (TL_Bool10)
            {
                contents[0] = "For 10% significance level, " + ascending_data[0] + " is not an outlier.";
                colColors[0] = Color.Black;
            }
            else
            {
                colColors[0] = Color.Red;
                contents[0] = "For 10% significance level, " + ascending_data[0] + " is an outlier. ";
            }
            outputF.PrintLine(contents, headeremphColLens, fontStyles2, colColors, headeremphColAlign);
            if (TL_Bool05)
            {
                colColors[0] = Color.Black;
                contents[0] = "For 5% significance level, " + ascending_data[0] + " is not an outlier.";
            }
            else
            {
                contents[0] = "For 5% significance level, " + ascending_data[0] + " is an outlier.";
                colColors[0] = Color.Red;
            }
            outputF.PrintLine(contents, headeremphColLens, fontStyles2, colColors, headeremphColAlign);
            if (TL_Bool01)
            {
                colColors[0] = Color.Black;
                contents[0] = "For 1% significance level, " + ascending_data[0] + " is not an outlier.";
            }
            else
            {
                colColors[0] = Color.Red;
                contents[0] = "For 1% significance level, " + ascending_data[0] + " is an outlier.";
            }
            outputF.PrintLine(contents, headeremphColLens, fontStyles2, colColors, headeremphColAlign);
            outputF.PrintSubHeading("");
        }

        /// <summary>
        /// Entry point for outlier tests on data with a detect column per result column. It mirrors
        /// OutlierTestNoNDs, except that dal also returns detectArrs, which must line up index for
        /// index with dataArrs.
        /// </summary>
        public void OutlierTestWNDsExcludedNDs(ISelectedData selectedData)
        {
            //appearance of output window
            Output newWin = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "Outlier");
            IOutputFormatter outputF = newWin;

            OutlierTestWNDsExcludedNDs_Header(outputF);
            //format body text for output
            int[] res_cols = selectedData.GetXSelectedColIndices();
            int[] detectCols = selectedData.GetDetectColIndices();
            object[] dataArrs, detectArrs;
            string[] itemOrg;
            string[] groupNames = null;

            string varName = "";
            int group = selectedData.GetGroupColVar();
            // This GetData overload fills dataArrs and detectArrs in parallel, with itemOrg and
            // groupNames at the same indices.
            dal.GetData(res_cols, detectCols, group, out dataArrs, out detectArrs, out itemOrg, out groupNames, true);

            for (int i = 0; i < dataArrs.Length; i++)
            {
                double[] res_data = (double[])dataArrs[i];
                double[] detects = (double[])detectArrs[i];
                varName = itemOrg[i] + (group == -1 ? "" : " (") + groupNames[i] + (group == -1 ? "" : ")");
                OutlierTestWNDsExcludedNDs_Body(res_data, detects, varName, outputF);
            }
            newWin.Show();
            LogMessage.LogInformation("Generated results!");
        }

        /// <summary>
        /// Same header as the uncensored version, but the banner says nondetects are excluded and
        /// the Rosner count is read from the ExcludeNDs option key.
        /// </summary>
        private void OutlierTestWNDsExcludedNDs_Header(IOutputFormatter outputF)
        {
            //crate contents
            object[] cells = new object[2];
            int[] headerColLens = { 4, 8 };
            FontStyle[] fontStyles = { FontStyle.Bold, FontStyle.Bold };
            FontStyle[] fontStyles2 = new FontStyle[headerColLens.Length];//default:FontStyle.Regular;
            Color[] headerColColors = { Color.Black, Color.Black };
            Color[] headerColColors2 = new Color[] { Color.Black, Color.Black };
            char[] headerColAlign = { 'r', 'l' };

            //start content
            cells[0] = "";
            cells[1] = "Outlier Tests for Selected Variables excluding nondetects";
            outputF.PrintLine(cells, headerColLens, fontStyles, headerColColors, headerColAlign);

            cells[0] = "User Selected Options";
            cells[1] = "";
            outputF.PrintLine(cells, headerColLens, fontStyles, headerColColors2, headerColAlign);

            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);

            cells[0] = "From File   "; cells[1] = pathName;
            outputF.PrintLine(cells, headerColLens, fontStyles2, headerColColors2, headerColAlign);

            cells[0] = "Full Precision   "; cells[1] = (bool)(varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
            outputF.PrintLine(cells, headerColLens, fontStyles2, headerColColors2, headerColAlign);

            cells[0] = "Test for Suspected Outliers with Dixon test   "; cells[1] = 1;
            // Reads the Rosner count from the ExcludeNDs key, the same key the body uses for this
            // variant.
            int num_outliers = (int)(varValTable[VAR.i_OT_WND_ExcludeNDs_NUM_OUTLIERS]);

            cells[0] = "Test for Suspected Outliers for Rosner test   "; cells[1] = num_outliers.ToString();
            outputF.PrintHeading("", 12, Color.Black);
        }

        /// <summary>
        /// Cleans one column together with its detect values, builds the array the tests run on and
        /// dispatches by its size. It uses the same thresholds as OutlierTestNoNDs_Body: below 3 or
        /// above 500 gives the notice, 3 to 24 Dixon, 25 to 500 Rosner.
        /// </summary>
        private void OutlierTestWNDsExcludedNDs_Body(double[] raw_data, double[] raw_detects, string columnName, IOutputFormatter outputF)
        {
            int n, n_nds;
            String[] msg = null;
            double[] x_nd = null;
            double[] y_nd = null;

            // Check for Errors in Input Data - Covering all Data Sets including ND and Regular data sets
            DC.DataFix(raw_data, raw_detects, out n_nds, out x_nd, out y_nd, out msg);
            if (x_nd == null || y_nd == null)
            {
                LogMessage.LogError("Unable to process Data! Please check column: " + columnName);
                return;
            }

            //get ndstat:
            double[] detection_data_no_nds = NDStat.get_Detection_Array(n_nds, x_nd, y_nd);
            n = PStat.calc_Number_Observations(detection_data_no_nds);

            int num_outliers = (int)(varValTable[VAR.i_OT_WND_ExcludeNDs_NUM_OUTLIERS]);

            // These Dixon and Rosner calls use the overloads that take a leading false and the
            // y_nd array in addition to the test data.
            if (n < 3) OutlierTest_No_Test(columnName, outputF);
            else if (n < 25) OutlierTest_Dixon_Test(false, n, detection_data_no_nds, y_nd, columnName, outputF);
            else if (n < 501) OutlierTest_Rosner_Test(false, n, num_outliers, detection_data_no_nds, y_nd, columnName, outputF);
            else OutlierTest_No_Test(columnName, outputF);
        }
    #endregion
    }
}
