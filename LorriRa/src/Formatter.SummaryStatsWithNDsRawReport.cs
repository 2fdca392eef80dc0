/*
 * Builds the censored-data summary reports that Formatter writes into an output window, one for
 * raw values and one for log-transformed values. Each public entry point creates a window, prints
 * a title block, then prints three tables in fixed order. For every table a header method prints
 * the title and column captions, and a body method prints one row per data entry. A body reduces
 * that entry's data and detect arrays to counts and statistics through the DC, NDStat, KM, GStat
 * and PStat helpers, and formats most numbers with SForm.get_String under the shared
 * full-precision flag. When the first selected index is -1, the BIS arrays add a first row
 * labelled "ISM With NDs Data" to each table, and the window is shown only after all rows are
 * printed.
 */
using FarPoint.Excel;
using FarPoint.Win.Spread.CellType;
using ProLib;
using System.Drawing;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Prints one row for a column without detect flags. It gives percentiles of the
        /// log-transformed values, or a shorter row with the minimum and a red bold message when
        /// Test.is_Log_Transformable rejects the data. NumObs and # Missing are filled in on both
        /// paths from the counts taken before and after the data fix.
        /// </summary>
        private void Summary_Stats_No_NDs_Log_Percentile_Body(string columnName,
            double[] raw_dataArray, IOutputFormatter outputF)
        {
            int count, out_count, miss_count;
            // Unboxes the shared full-precision setting, which every SForm.get_String call below
            // uses; a value that is not a bool throws InvalidCastException.
            bool full_precf = (bool)varValTable[VAR.b_FULL_PRECISION];
            // Only the non-transformable branch assigns a real minimum; the NaN left on the other
            // path is never printed, because min_val is read only in the error row.
            double min_val = double.NaN;
            // raw_out_count comes from the unfixed array and count from the fixed one, and their
            // difference becomes # Missing. Example: 20 observations before the fix and 17 after
            // give miss_count = 3.
            int raw_out_count = PStat.calc_Number_Observations(raw_dataArray);
            double[] observed_dataArray = PStat.get_Data_Fix_Data_Array(raw_out_count, raw_dataArray);
            count = out_count = PStat.calc_Number_Observations(observed_dataArray);
            miss_count = raw_out_count - count;

            double percentile_5, percentile_10, percentile_20,
                percentile_25, percentile_50, percentile_75,
                percentile_80, percentile_90, percentile_95,
                percentile_99;

            // The same flag is tested twice: once to choose what to compute and again to choose
            // which row layout to print.
            bool log_transablef = Test.is_Log_Transformable(count, observed_dataArray);
            if (log_transablef)
            {
                // The percentiles are taken directly from loggedArray and are not mapped back, so
                // the printed values are those of the transformed array.
                double[] loggedArray = Transform.get_Log_Transformed_Array(count, observed_dataArray);
                percentile_5 = GStat.calc_Percentile(count, 0.05, loggedArray);
                percentile_10 = GStat.calc_Percentile(count, 0.1, loggedArray);
                percentile_20 = GStat.calc_Percentile(count, 0.2, loggedArray);
                percentile_25 = GStat.calc_Percentile(count, 0.25, loggedArray);
                percentile_50 = GStat.calc_Percentile(count, 0.5, loggedArray);
                percentile_75 = GStat.calc_Percentile(count, 0.75, loggedArray);
                percentile_80 = GStat.calc_Percentile(count, 0.8, loggedArray);
                percentile_90 = GStat.calc_Percentile(count, 0.9, loggedArray);
                percentile_95 = GStat.calc_Percentile(count, 0.95, loggedArray);
                percentile_99 = GStat.calc_Percentile(count, 0.99, loggedArray);
            }
            else
            {
                // The minimum is needed only here, to pick which error message to print.
                min_val = GStat.calc_Minimum(count, observed_dataArray);
                // All ten percentiles must be assigned on this path too, because C#
                // definite-assignment rules cannot see that the second log_transablef test keeps
                // them from being read.
                percentile_99 = percentile_95 = percentile_90 = percentile_80 =
                    percentile_75 = percentile_50 = percentile_25 = percentile_20 = percentile_10 = percentile_5 = double.NaN;
            }
            if (log_transablef)
            {
                object[] arguments = new object[12];
                // The widths total 13 units, with the label column twice as wide as each of the
                // eleven value columns.
                int[] widths = { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
                char[] aligns = { 'r', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l' };

                arguments[0] = columnName;
                arguments[1] = SForm.get_String(full_precf, out_count);
                arguments[2] = SForm.get_String(full_precf, miss_count);
                arguments[3] = SForm.get_String(full_precf, percentile_10);
                arguments[4] = SForm.get_String(full_precf, percentile_20);
                arguments[5] = SForm.get_String(full_precf, percentile_25);
                arguments[6] = SForm.get_String(full_precf, percentile_50);
                arguments[7] = SForm.get_String(full_precf, percentile_75);
                arguments[8] = SForm.get_String(full_precf, percentile_80);
                arguments[9] = SForm.get_String(full_precf, percentile_90);
                arguments[10] = SForm.get_String(full_precf, percentile_95);
                arguments[11] = SForm.get_String(full_precf, percentile_99);

                outputF.PrintLine(arguments, widths, aligns);
            }
            else
            {
                object[] arguments = new object[5];
                // These five widths also total 13 (2+1+1+3+6), so the minimum and the message fill
                // the same span that the percentile cells take in a transformable row.
                int[] widths = { 2, 1, 1, 3, 6 };

                char[] aligns = { 'r', 'l', 'l', 'c', 'c' };
                // Only the message cell is bold and red; the other four cells keep regular black
                // styling.
                FontStyle[] fonts = { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Bold };
                Color[] colors = { Color.Black, Color.Black, Color.Black, Color.Black, Color.Red };

                arguments[0] = columnName;
                arguments[1] = SForm.get_String(full_precf, out_count);
                arguments[2] = SForm.get_String(full_precf, miss_count);
                arguments[3] = "Minimum Data Value = " + SForm.get_String(full_precf, min_val);

                // A negative minimum selects the '< Zero' text. Any other minimum, including 0 or
                // NaN (since NaN < 0 is false), selects the '= Zero' text. Example: a minimum of
                // -0.4 gives the first message and a minimum of 0 the second.
                if (min_val < 0)
                    arguments[4] = "Dataset contains values < Zero (0.0) - Can't Log Transform!";
                else
                    arguments[4] = "Dataset contains values = Zero (0.0) - Can't Log Transform!";

                // This PrintLine overload takes per-cell fonts and colors; the transformable row
                // uses the overload without them.
                outputF.PrintLine(arguments, widths, fonts, colors, aligns);
            }
        }
        /// <summary>
        /// Entry point for the raw censored report. It opens a window named WND_Raw_Stats and
        /// prints the title block. It then prints the Kaplan-Meier table, the detected-only
        /// statistics table and the percentile table, each as a header followed by one row per
        /// entry, and finally shows the window.
        /// </summary>
        public void Summary_Stats_wNDs_Raw(ISelectedData selectedData)
        {
            // The cast throws InvalidCastException if CreateWindow returns anything other than an
            // Output. The same object serves as the IOutputFormatter for every print call and
            // receives Show at the end.
            Output outputWindow = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "WND_Raw_Stats");
            IOutputFormatter outputF = outputWindow;

            Summary_Stats_wNDs_Header(outputF);

            int index = 0;
            // grouping_col is passed to dal.GetData, and the value -1 makes every row label below
            // drop the parentheses.
            int grouping_col = selectedData.GetGroupColVar();
            int[] colIndices = selectedData.GetXSelectedColIndices();
            int[] secondaryColIndices = selectedData.GetDetectColIndices();

            string columnName = "";
            string[] rowHeaders;
            string[] colHeaders = null;
            object[] colValues;
            object[] secColValues;

            double[] wnds_data = null;
            double[] wnds_detects = null;

            // A first selected index of -1 adds the BIS data as an extra row. Its arrays are read
            // once here and reused by all three tables.
            if (colIndices[0] == -1)
            {
                wnds_data = BIS.BIS_WNDS_Data;
                wnds_detects = BIS.BIS_WNDS_Detects;

                // Starting each column loop at 1 skips entry 0 of the returned arrays, and the BIS
                // row is printed in its place.
                index = 1;
            }

            // GetData fills parallel arrays. For each entry i, colValues[i] and secColValues[i]
            // hold the data and detect arrays, and rowHeaders[i] and colHeaders[i] hold the two
            // parts of its label.
            dal.GetData(colIndices, secondaryColIndices, grouping_col, out colValues, out secColValues, out rowHeaders, out colHeaders, true);
            // count is the number of returned entries, including any entry the BIS row replaces.
            // The headers use it only to choose between two title wordings.
            int count = colValues.Length;

            Summary_Stats_wNDs_KM_Statistics_Header(count, outputF);

            // The BIS row is printed before the column loop, so it heads the table.
            if (colIndices[0] == -1)
            {
                Summary_Stats_wNDs_KM_Statistics_Body("ISM With NDs Data", wnds_data, wnds_detects, outputF);
            }

            // Each entry is cast without a check. An entry that is not a double[] throws
            // InvalidCastException, which stops the report before the window is shown.
            for (int i = index; i < colValues.Length; i++)
            {
                double[] raw_dataArray = (double[])colValues[i];
                double[] raw_detectArray = (double[])secColValues[i];

                // Label example: with a grouping column set, row header 'Zn' and column header
                // 'G1' give 'Zn (G1)'. With grouping_col -1 the two parts are joined with nothing
                // between them.
                columnName = rowHeaders[i] + (grouping_col == -1 ? "" : " (") + colHeaders[i] + (grouping_col == -1 ? "" : ")");
                Summary_Stats_wNDs_KM_Statistics_Body(columnName, raw_dataArray, raw_detectArray, outputF);
            }

            // A table header is printed only after every row of the previous table, so the tables
            // appear one after another rather than interleaved per column.
            Summary_Stats_wNDs_Raw_Statistics_Header(count, outputF);

            if (colIndices[0] == -1)
            {
                Summary_Stats_wNDs_Raw_Statistics_Body("ISM With NDs Data", wnds_data, wnds_detects, outputF);
            }

            for (int i = index; i < colValues.Length; i++)
            {
                double[] raw_dataArray = (double[])colValues[i];
                double[] raw_detectArray = (double[])secColValues[i];

                columnName = rowHeaders[i] + (grouping_col == -1 ? "" : " (") + colHeaders[i] + (grouping_col == -1 ? "" : ")");
                Summary_Stats_wNDs_Raw_Statistics_Body(columnName, raw_dataArray, raw_detectArray, outputF);
            }

            // The percentile table repeats the same pattern: BIS row first when selected, then one
            // row per column.
            Summary_Stats_wNDs_Raw_Percentile_Header(count, outputF);

            if (colIndices[0] == -1)
            {
                Summary_Stats_wNDs_Raw_Percentile_Body("ISM With NDs Data", wnds_data, wnds_detects, outputF);
            }
            for (int i = index; i < colValues.Length; i++)
            {
                double[] raw_dataArray = (double[])colValues[i];
                double[] raw_detectArray = (double[])secColValues[i];

                columnName = rowHeaders[i] + (grouping_col == -1 ? "" : " (") + colHeaders[i] + (grouping_col == -1 ? "" : ")");
                Summary_Stats_wNDs_Raw_Percentile_Body(columnName, raw_dataArray, raw_detectArray, outputF);
            }
            // Show comes after all printing, so the window opens with the three tables already
            // written; the log message follows.
            outputWindow.Show();
            LogMessage.LogInformation("Generated Censored General Statistics!");
        }
        /// <summary>
        /// Prints the title block of the raw report: a bold title, the date and time line, the
        /// options caption, the source path and the full-precision setting, then a blank line.
        /// </summary>
        private void Summary_Stats_wNDs_Header(IOutputFormatter outputF)
        {
            object[] arguments = new object[2];
            int[] widths = { 3, 9 };
            // fon keeps default values, and for FontStyle the default is Regular (0). The option
            // lines therefore print in regular weight, while the title and the caption use the
            // bold fonts array.
            FontStyle[] fonts = { FontStyle.Bold, FontStyle.Bold },
                fon = new FontStyle[2];
            Color[] colors = { Color.Black, Color.Black },
                col = { Color.Black, Color.Black };
            char[] aligns = { 'r', 'l' };

            // The empty first cell (width 3) pushes the title into the wider second cell; the two
            // widths total 12.
            arguments[0] = "";
            arguments[1] = "General Statistics on Uncensored Data";
            outputF.PrintLine(arguments, widths, fonts, colors, aligns);

            outputF.PrintHeaderLine("Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);

            arguments[0] = "User Selected Options";
            arguments[1] = "";
            outputF.PrintLine(arguments, widths, fonts, col, aligns);

            // pathName is a field of this partial class. The trailing spaces in the captions are
            // part of the printed text.
            arguments[0] = "From File   ";
            arguments[1] = pathName;
            outputF.PrintLine(arguments, widths, fon, col, aligns);

            arguments[0] = "Full Precision   ";
            // This reads the same flag the body methods use, so the stated setting matches how
            // every row was formatted.
            arguments[1] = (bool)varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF";
            outputF.PrintLine(arguments, widths, fon, col, aligns);
            outputF.PrintBlankLine(12);
        }
        /// <summary>
        /// Prints the file heading, a blank heading, the Kaplan-Meier table title and its twelve
        /// column captions. The caption order must match the argument order in
        /// Summary_Stats_wNDs_KM_Statistics_Body.
        /// </summary>
        private void Summary_Stats_wNDs_KM_Statistics_Header(int count, IOutputFormatter outputF)
        {
            object[] arguments = new object[1];

            int[] widths = { 12 };

            FontStyle[] fonts = { FontStyle.Bold };

            Color[] col = { Color.Black };

            char[] con = { 'c' };

            // Only this header prints the file heading, so it appears once, above the first table.
            string headerLine = "From File: " + fileName;
            outputF.PrintHeading(headerLine, 13, Color.Black);
            outputF.PrintHeading("", 13, Color.Black);

            object[] argument = new object[12];
            int[] width = { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

            FontStyle[] fone1 = { FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold };
            Color[] color1 = { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black };
            char[] conf = { 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c' };

            // The title text depends on whether more than one entry was returned.
            if (count > 1)
                arguments[0] = "General Statistics for Censored Data Set (with NDs) using Kaplan Meier Method";
            else
                arguments[0] = "General Statistics for Censored Datasets (with NDs) using Kaplan Meier Method";

            // The one-cell title spans width 12 and is centred.
            outputF.PrintLine(arguments, widths, fonts, col, con);
            outputF.PrintSubHeading("", 13, Color.Black);

            // The captions run in the order the KM body fills its arguments: the counts, then the
            // ND share and range, then the four KM estimates.
            argument[0] = "Variable";
            argument[1] = "NumObs";
            argument[2] = "# Missing";
            argument[3] = "Num Ds";
            argument[4] = "NumNDs";
            argument[5] = "% NDs";
            argument[6] = "Min ND";
            argument[7] = "Max ND";
            argument[8] = "KM Mean";
            argument[9] = "KM Var";
            argument[10] = "KM SD";
            argument[11] = "KM CV";
            outputF.PrintLine(argument, width, fone1, color1, conf);
        }
        /// <summary>
        /// Prints one Kaplan-Meier row. DC.DataFix reduces the raw arrays, NDStat counts detects
        /// and NDs and finds the smallest and largest ND, KM gives the mean, standard deviation and
        /// variance, and GStat.calc_CV derives the CV from those.
        /// </summary>
        private void Summary_Stats_wNDs_KM_Statistics_Body(string columnName, double[] raw_dataArray,
           double[] raw_detectArray, IOutputFormatter outputF)
        {
            int out_count;
            bool full_precf = (bool)varValTable[VAR.b_FULL_PRECISION];
            double[] dataArray = null, detectArray = null;
            string[] data_types = null;

            // Here the raw count is the full array length, while the other bodies use
            // PStat.calc_Number_Observations. miss_count is the drop from this length to the
            // out_count that DataFix returns.
            int raw_out_count = raw_dataArray.Length;

            // DataFix returns the fixed arrays together with out_count. Every later call receives
            // out_count, not an array length, as its size.
            DC.DataFix(raw_dataArray, raw_detectArray, out out_count, out dataArray, out detectArray, out data_types);
            int miss_count = raw_out_count - out_count;

            int count = NDStat.get_Detect_Count(out_count, detectArray);
            int nonCount = NDStat.get_Nondetect_Count(out_count, detectArray);
            // The 100.0 literal makes the division floating-point, so the ratio is not truncated
            // to an integer. Example: 3 NDs out of out_count 12 give 100.0 * 3 / 12 = 25.0.
            double nd_percentage = 100.0 * nonCount / out_count;

            double min_ND = NDStat.calc_Minimum_Nondetect(out_count, dataArray, detectArray);
            double max_ND = NDStat.calc_Maximum_Nondetect(out_count, dataArray, detectArray);
            // When DataFix gives back no arrays, an error naming the column is logged and no row
            // is printed; the table continues with the next entry.
            if (dataArray == null || detectArray == null)
            {
                LogMessage.LogError($"Unable to process Data! Please check column: {columnName}");
                return;
            }

            // All three KM calls take the same out_count and arrays. The row prints variance
            // before SD, so the calculation order here does not follow the column order.
            double KM_mean = KM.calc_Kaplan_Meier_Mean(out_count, dataArray, detectArray);
            double KM_stdev = KM.calc_Kaplan_Meier_Standard_Deviation(out_count, dataArray, detectArray);
            double KM_variance = KM.calc_Kaplan_Meier_Variance(out_count, dataArray, detectArray);
            // The CV comes from the KM mean and KM standard deviation, not from the raw values.
            double KM_CV = GStat.calc_CV(KM_mean, KM_stdev);

            object[] arguments = new object[12];
            int[] widths = { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
            char[] aligns = { 'r', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l' };

            arguments[0] = columnName;
            arguments[1] = SForm.get_String(full_precf, out_count);
            arguments[2] = SForm.get_String(full_precf, miss_count);
            arguments[3] = SForm.get_String(full_precf, count);
            arguments[4] = SForm.get_String(full_precf, nonCount);
            // The ND percentage is the one numeric cell that is not passed through
            // SForm.get_String. It always shows two decimals and a percent sign, whatever the
            // full-precision setting; for example 25.0 prints as '  25.00%'.
            arguments[5] = "  " + nd_percentage.ToString("F2") + "%";
            arguments[6] = SForm.get_String(full_precf, min_ND);
            arguments[7] = SForm.get_String(full_precf, max_ND);
            arguments[8] = SForm.get_String(full_precf, KM_mean);
            arguments[9] = SForm.get_String(full_precf, KM_variance);
            arguments[10] = SForm.get_String(full_precf, KM_stdev);
            arguments[11] = SForm.get_String(full_precf, KM_CV);
            outputF.PrintLine(arguments, widths, aligns);
        }
        /// <summary>
        /// Prints a blank line, the detected-only table title and its twelve captions. The caption
        /// order must match Summary_Stats_wNDs_Raw_Statistics_Body.
        /// </summary>
        private void Summary_Stats_wNDs_Raw_Statistics_Header(int count, IOutputFormatter outputF)
        {
            object[] arguments1 = new object[1];

            int[] widths = { 12 };

            FontStyle[] fonts = { FontStyle.Bold };

            Color[] colors = { Color.Black };

            char[] align = { 'c' };

            object[] argument = new object[12];
            int[] width = { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

            FontStyle[] fone1 = { FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold };
            Color[] color1 = { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black };
            char[] conf = { 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c' };


            if (count > 1)
                arguments1[0] = "General Statistics for Raw Data Sets using Detected Data Only";
            else
                arguments1[0] = "General Statistics for Raw Dataset using Detected Data Only";

            // The leading blank line separates this table from the last Kaplan-Meier row.
            outputF.PrintBlankLine(13);
            outputF.PrintLine(arguments1, widths, fonts, colors, align);
            outputF.PrintSubHeading("", 13, Color.Black);

            argument[0] = "Variable";
            argument[1] = "NumObs";
            argument[2] = "# Missing";
            argument[3] = "Minimum";
            argument[4] = "Maximum";
            argument[5] = "Mean";
            argument[6] = "Median";
            argument[7] = "Var";
            argument[8] = "SD";
            argument[9] = "MAD/0.675";
            argument[10] = "Skewness";
            argument[11] = "CV";
            outputF.PrintLine(argument, width, fone1, color1, conf);

        }
        /// <summary>
        /// Prints one row of statistics on the values taken from Transform.get_Observed_Data_Array.
        /// After DataFix, the detect count serves as the sample size for every GStat call.
        /// </summary>
        private void Summary_Stats_wNDs_Raw_Statistics_Body(string columnName, double[] raw_dataArray,
     double[] raw_detectArray,
     IOutputFormatter outputF)
        {
            int count, out_count, miss_count, nonCount;
            bool full_precf = (bool)varValTable[VAR.b_FULL_PRECISION];
            double min_val, max_val, mean, median,
                variance, stdev, CV, MAD_6745, skewness;
            double[] dataArray = null, detectArray = null;
            string[] data_types = null;

            // DataFix overwrites out_count, so the count before the fix is saved in raw_out_count
            // first. Without that copy, miss_count would always be 0.
            out_count = PStat.calc_Number_Observations(raw_dataArray);
            int raw_out_count = out_count;
            DC.DataFix(raw_dataArray, raw_detectArray, out out_count, out dataArray, out detectArray, out data_types);
            // This null check runs before any count is taken, so a failed fix logs an error and
            // prints no row.
            if (dataArray == null || detectArray == null)
            {
                LogMessage.LogError($"Unable to process Data! Please check column: {columnName}");
                return;
            }
            miss_count = raw_out_count - out_count;

            // count is the detect count; it is passed as n to each statistic and printed as
            // NumObs. Example: an out_count of 12 with 9 detects prints NumObs 9, while # Missing
            // still measures the drop to 12.
            count = NDStat.get_Detect_Count(out_count, detectArray);
            nonCount = NDStat.get_Nondetect_Count(out_count, detectArray);

            double[] observed_dataArray = Transform.get_Observed_Data_Array(out_count, dataArray, detectArray);
            min_val = GStat.calc_Minimum(count, observed_dataArray);
            max_val = GStat.calc_Maximum(count, observed_dataArray);
            mean = GStat.calc_Mean(count, observed_dataArray);
            median = GStat.calc_Median(count, observed_dataArray);
            // The standard deviation is derived from this variance, and the CV, MAD and skewness
            // depend on values computed above. These calls must therefore keep their order.
            variance = GStat.calc_Variance(count, mean, observed_dataArray);

            stdev = GStat.calc_Standard_Deviation(variance);
            CV = GStat.calc_CV(mean, stdev);
            // MAD_6745 uses the median computed above and is printed under the 'MAD/0.675'
            // caption.
            MAD_6745 = GStat.calc_MAD_6745(count, median, observed_dataArray);

            // When Test.get_Skewness_NA_Flag is set for this count and standard deviation,
            // skewness is set to NaN instead of being calculated. SForm.get_String then formats
            // that NaN like any other value.
            if (Test.get_Skewness_NA_Flag(count, stdev))
                skewness = double.NaN;
            else
                skewness = GStat.calc_Skewness(count, mean, stdev, observed_dataArray);

            object[] arguments = new object[12];
            // These twelve widths also total 13, matching the other row layouts.
            int[] widths = { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
            char[] aligns = { 'r', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l' };

            arguments[0] = columnName;
            arguments[1] = SForm.get_String(full_precf, count);
            arguments[2] = SForm.get_String(full_precf, miss_count);
            arguments[3] = SForm.get_String(full_precf, min_val);
            arguments[4] = SForm.get_String(full_precf, max_val);
            arguments[5] = SForm.get_String(full_precf, mean);
            arguments[6] = SForm.get_String(full_precf, median);
            arguments[7] = SForm.get_String(full_precf, variance);
            arguments[8] = SForm.get_String(full_precf, stdev);
            arguments[9] = SForm.get_String(full_precf, MAD_6745);
            arguments[10] = SForm.get_String(full_precf, skewness);
            arguments[11] = SForm.get_String(full_precf, CV);
            outputF.PrintLine(arguments, widths, aligns);
        }
        /// <summary>
        /// Prints the percentile table title and twelve captions from 10% to 99%. They must match
        /// the argument order in Summary_Stats_wNDs_Raw_Percentile_Body.
        /// </summary>
        private void Summary_Stats_wNDs_Raw_Percentile_Header(int count, IOutputFormatter outputF)
        {
            object[] arguments1 = new object[1];

            int[] widths = { 12 };

            FontStyle[] fonts = { FontStyle.Bold };

            Color[] colors = { Color.Black };

            char[] align = { 'c' };

            object[] argument = new object[12];
            int[] width = { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

            FontStyle[] fone1 = { FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold };
            Color[] color1 = { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black };
            char[] conf = { 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c' };

            // Blank subheadings above and below set the title apart from the previous table and
            // from the captions.
            outputF.PrintSubHeading("", 13, Color.Black);
            arguments1[0] = "Percentiles using all Detects (Ds) and Non-Detects (NDs)";
            outputF.PrintLine(arguments1, widths, fonts, colors, align);
            outputF.PrintSubHeading("", 13, Color.Black);
            argument[0] = "Variable";
            argument[1] = "NumObs";
            argument[2] = "# Missing";
            argument[3] = "10%ile";
            argument[4] = "20%ile";
            argument[5] = "25%ile(Q1)";
            argument[6] = "50%ile(Q2)";
            argument[7] = "75%ile(Q3)";
            argument[8] = "80%ile";
            argument[9] = "90%ile";
            argument[10] = "95%ile";
            argument[11] = "99%ile";
            outputF.PrintLine(argument, width, fone1, color1, conf);
        }
        /// <summary>
        /// Prints one percentile row. PStat counts observations before and after
        /// PStat.get_Data_Fix_Data_Array, and GStat.calc_Percentile takes each quantile of the
        /// fixed array using the fixed count.
        /// </summary>
        private void Summary_Stats_wNDs_Raw_Percentile_Body(string columnName, double[] raw_dataArray,
       double[] raw_detectArray,
       IOutputFormatter outputF)
        {
            int count, out_count, miss_count;
            bool full_precf = (bool)varValTable[VAR.b_FULL_PRECISION];
            double percentile_5, percentile_10, percentile_20,
                percentile_25, percentile_50, percentile_75,
                percentile_80, percentile_90, percentile_95,
                percentile_99, mean, CV, stdev;

            int raw_out_count = PStat.calc_Number_Observations(raw_dataArray);
            double[] observed_dataArray = PStat.get_Data_Fix_Data_Array(raw_out_count, raw_dataArray);
            count = out_count = PStat.calc_Number_Observations(observed_dataArray);
            // Example: 15 observations before the fix and 14 after print NumObs 14 and # Missing
            // 1.
            miss_count = raw_out_count - count;
            mean = GStat.calc_Mean(count, observed_dataArray);
            stdev = GStat.calc_Standard_Deviation(count, mean, observed_dataArray);
            CV = GStat.calc_CV(mean, stdev);

            // Each quantile is passed as a fraction (0.25 for Q1, 0.5 for the median), and every
            // call receives the same count and array.
            percentile_5 = GStat.calc_Percentile(count, 0.05, observed_dataArray);
            percentile_10 = GStat.calc_Percentile(count, 0.1, observed_dataArray);
            percentile_20 = GStat.calc_Percentile(count, 0.2, observed_dataArray);
            percentile_25 = GStat.calc_Percentile(count, 0.25, observed_dataArray);
            percentile_50 = GStat.calc_Percentile(count, 0.5, observed_dataArray);
            percentile_75 = GStat.calc_Percentile(count, 0.75, observed_dataArray);
            percentile_80 = GStat.calc_Percentile(count, 0.8, observed_dataArray);
            percentile_90 = GStat.calc_Percentile(count, 0.9, observed_dataArray);
            percentile_95 = GStat.calc_Percentile(count, 0.95, observed_dataArray);
            percentile_99 = GStat.calc_Percentile(count, 0.99, observed_dataArray);

            object[] arguments = new object[12];
            int[] widths = { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
            char[] aligns = { 'r', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l' };

            arguments[0] = columnName;
            arguments[1] = SForm.get_String(full_precf, out_count);
            arguments[2] = SForm.get_String(full_precf, miss_count);
            // Cells 3 to 11 follow the captions from 10%ile through 99%ile.
            arguments[3] = SForm.get_String(full_precf, percentile_10);
            arguments[4] = SForm.get_String(full_precf, percentile_20);
            arguments[5] = SForm.get_String(full_precf, percentile_25);
            arguments[6] = SForm.get_String(full_precf, percentile_50);
            arguments[7] = SForm.get_String(full_precf, percentile_75);
            arguments[8] = SForm.get_String(full_precf, percentile_80);
            arguments[9] = SForm.get_String(full_precf, percentile_90);
            arguments[10] = SForm.get_String(full_precf, percentile_95);
            arguments[11] = SForm.get_String(full_precf, percentile_99);
            outputF.PrintLine(arguments, widths, aligns);
        }
        /// <summary>
        /// Entry point for the log-transformed censored report. It follows the same flow as
        /// Summary_Stats_wNDs_Raw, but with its own window name, title block and table methods, and
        /// a different closing log message.
        /// </summary>
        public void Summary_Stats_wNDs_Log(ISelectedData selectedData)
        {
            Output outputWindow = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "WND_Log_Stats");
            IOutputFormatter outputF = outputWindow;
            Summary_Stats_wNDs_Log_Header(outputF);

            int index = 0;
            int grouping_col = selectedData.GetGroupColVar();
            int[] colIndices = selectedData.GetXSelectedColIndices();
            int[] secondaryColIndices = selectedData.GetDetectColIndices();

            string columnName = "";
            string[] rowHeaders;
            string[] colHeaders = null;
            object[] colValues;
            object[] secColValues;

            double[] wnds_data = null;
            double[] wnds_detects = null;

            // Same BIS selection as the raw report: a first index of -1 loads the BIS arrays and
            // makes the column loops start at 1.
            if (colIndices[0] == -1)
            {
                wnds_data = BIS.BIS_WNDS_Data;
                wnds_detects = BIS.BIS_WNDS_Detects;

                index = 1;
            }

            // Data and labels are fetched as in the raw report, so the label rule and the entry
            // count behave the same.
            dal.GetData(colIndices, secondaryColIndices, grouping_col, out colValues, out secColValues, out rowHeaders, out colHeaders, true);
            int count = colValues.Length;
            Summary_Stats_wNDs_Log_KM_Statistics_Header(count, outputF);
            if (colIndices[0] == -1)
            {
                // The BIS row in the log KM table goes through the log KM body, like the columns
                // below.
                Summary_Stats_wNDs_Log_KM_Statistics_Body("ISM With NDs Data", wnds_data, wnds_detects, outputF);
            }

            for (int i = index; i < colValues.Length; i++)
            {
                double[] raw_dataArray = (double[])colValues[i];
                double[] raw_detectArray = (double[])secColValues[i];

                columnName = rowHeaders[i] + (grouping_col == -1 ? "" : " (") + colHeaders[i] + (grouping_col == -1 ? "" : ")");
                Summary_Stats_wNDs_Log_KM_Statistics_Body(columnName, raw_dataArray, raw_detectArray, outputF);
            }

            // The tables again follow in fixed order (KM, statistics, percentiles), each with the
            // BIS row first when it is selected.
            Summary_Stats_wNDs_Log_Statistics_Header(count, outputF);

            if (colIndices[0] == -1)
            {
                Summary_Stats_wNDs_Log_Statistics_Body("ISM With NDs Data", wnds_data, wnds_detects, outputF);
            }

            for (int i = index; i < colValues.Length; i++)
            {
                double[] raw_dataArray = (double[])colValues[i];
                double[] raw_detectArray = (double[])secColValues[i];

                columnName = rowHeaders[i] + (grouping_col == -1 ? "" : " (") + colHeaders[i] + (grouping_col == -1 ? "" : ")");
                Summary_Stats_wNDs_Log_Statistics_Body(columnName, raw_dataArray, raw_detectArray, outputF);
            }

            Summary_Stats_wNDs_Log_Percentile_Header(count, outputF);

            if (colIndices[0] == -1)
            {
                Summary_Stats_wNDs_Log_Percentile_Body("ISM With NDs Data", wnds_data, wnds_detects, outputF);
            }
            for (int i = index; i < colValues.Length; i++)
            {
                double[] raw_dataArray = (double[])colValues[i];
                double[] raw_detectArray = (double[])secColValues[i];

                columnName = rowHeaders[i] + (grouping_col == -1 ? "" : " (") + colHeaders[i] + (grouping_col == -1 ? "" : ")");
                Summary_Stats_wNDs_Log_Percentile_Body(columnName, raw_dataArray, raw_detectArray, outputF);
            }
            outputWindow.Show();
            LogMessage.LogInformation("Generated Censored Log-Transformed General Statistics!");
        }

        /// <summary>
        /// Prints the log report's title block, which differs from Summary_Stats_wNDs_Header only
        /// in the title text.
        /// </summary>
        private void Summary_Stats_wNDs_Log_Header(IOutputFormatter outputF)
        {
            object[] arguments = new object[2];
            int[] widths = { 3, 9 };
            FontStyle[] fonts = { FontStyle.Bold, FontStyle.Bold },
                fon = new FontStyle[2];
            Color[] colors = { Color.Black, Color.Black },
                col = { Color.Black, Color.Black };
            char[] aligns = { 'r', 'l' };
            arguments[0] = "";
            arguments[1] = "Summary Statistics on Censored Log-Transformed Data";
            outputF.PrintLine(arguments, widths, fonts, colors, aligns);

            outputF.PrintHeaderLine("Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);

            arguments[0] = "User Selected Options";
            arguments[1] = "";
            outputF.PrintLine(arguments, widths, fonts, col, aligns);
            arguments[0] = "From File   ";
            arguments[1] = pathName;
            outputF.PrintLine(arguments, widths, fon, col, aligns);
            arguments[0] = "Full Precision   ";
            arguments[1] = (bool)varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF";
            outputF.PrintLine(arguments, widths, fon, col, aligns);
            outputF.PrintBlankLine(12);
        }
    }
}
