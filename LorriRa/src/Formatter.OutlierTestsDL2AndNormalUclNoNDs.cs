/*
 * Writes report sections into an output window for two analyses: outlier tests with nondetects
 * replaced by half their value, and the header and per-dataset loop for normal UCL statistics on
 * uncensored data. Each public entry point creates an output window, prints a header from
 * varValTable settings and pathName, and fetches one dataset per selected column or group through
 * dal.GetData. It passes each dataset to a body method, then shows the window and logs a message.
 * For outliers, the body cleans the data with DataFix and halves each nondetect. It then picks
 * Dixon's test for 3 to 24 values, Rosner's test for 25 to 500, and OutlierTest_No_Test otherwise.
 * All printing goes through IOutputFormatter.PrintLine with parallel arrays of values, widths,
 * font styles, colours and justification characters, kept at equal length in every call here.
 */
using System;
using ProLib;
using System.Linq;

namespace LorriRa
{
    /// <summary>
    /// This partial class is used to handle user output files
    /// </summary>
    public partial class Formatter
    {
        /// <summary>
        /// This function handles details of low-level formatting
        /// Basic high level description is to the left, numerical
        /// values to the right
        /// </summary>
        private void OutlierTest_Dixon_Test(bool DL2_Flag, int n, double[] data, double[] detects, string columnName, IOutputFormatter outputF)
        {
            // Sorts the n values so index 0 holds the lower-tail candidate and index n-1 the
            // upper-tail candidate; the tail labels printed later rely on this order. The caller
            // in this class passes n between 3 and 24, so both ends always exist.
            double[] ordered_data = Transform.get_Ordered_Array(n, data);
            // Both statistics and the three critical values are computed up front, so the printing
            // below only formats results. The critical values depend on n alone; for example,
            // every dataset of ten values gets the same three thresholds.
            double Stat_High = UOut.calc_Dixon_Test_High_Values(n, ordered_data);
            double Stat_Low = UOut.calc_Dixon_Test_Low_Values(n, ordered_data);
            double CriticalValue_10 = UOut.get_Dixon_Test_Critical_Value(n, 0.90);
            double CriticalValue_5 = UOut.get_Dixon_Test_Critical_Value(n, 0.95);
            double CriticalValue_1 = UOut.get_Dixon_Test_Critical_Value(n, 0.99);
            // The significance flags come from the unsorted data array at 90%, 95% and 99%
            // confidence, for the high end (true argument) and the low end (false). Below, a true
            // flag is printed as "not an outlier" in black and a false flag as "is an outlier" in
            // red.
            bool Sig_10_High = ProLib.UOut.do_Dixon_Test(data, 0.90, true);
            bool Sig_5_High = ProLib.UOut.do_Dixon_Test(data, 0.95, true);
            bool Sig_1_High = ProLib.UOut.do_Dixon_Test(data, 0.99, true);
            bool Sig_10_Low = ProLib.UOut.do_Dixon_Test(data, 0.90, false);
            bool Sig_5_Low = ProLib.UOut.do_Dixon_Test(data, 0.95, false);
            bool Sig_1_Low = ProLib.UOut.do_Dixon_Test(data, 0.99, false);

            // Total N counts every entry of the detects array, detected or not, while ndCount is
            // derived from the same array by NDStat; for example, 12 entries with 3 nondetects
            // give Total N = 12 and Number NDs = 3.
            int totalDataCount = detects.Length;
            int ndCount = NDStat.get_Nondetect_Count(totalDataCount, detects);

            // Two sets of parallel print arrays are used: the first for centred bold titles, the
            // second for left-justified body lines whose single style and colour entries are
            // changed in place before each PrintLine call.
            object[] valuesArray = new object[1];
            int[] colWidthsArray = { 5 };
            System.Drawing.FontStyle[] fsForPrintArray = { System.Drawing.FontStyle.Bold };
            System.Drawing.Color[] fcForPrintArray = { System.Drawing.Color.Black };
            char[] justiyForPrintArray = { 'c' };

            object[] valuesArray1 = new object[1];
            int[] colWidthsArray1 = { 5 };
            // A new FontStyle array holds the enum default, Regular, so body lines print in
            // regular type until the style is set to Bold for the tail headings.
            System.Drawing.FontStyle[] fsForPrintArray1 = new System.Drawing.FontStyle[1];
            System.Drawing.Color[] fcForPrintArray1 = { System.Drawing.Color.Black };
            char[] justiyForPrintArray1 = { 'l' };

            // An empty first line separates this block from whatever the window already holds.
            valuesArray[0] = "";
            outputF.PrintLine(valuesArray, colWidthsArray, fsForPrintArray, fcForPrintArray, justiyForPrintArray);
            valuesArray[0] = "Dixon's Outlier Test for " + columnName;
            outputF.PrintLine(valuesArray, colWidthsArray, fsForPrintArray, fcForPrintArray, justiyForPrintArray);
            // A blank subheading separates the centred title from the left-justified count lines.
            outputF.PrintSubHeading("");
            valuesArray1[0] = "Total N = " + totalDataCount.ToString();
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
            valuesArray1[0] = "Number NDs = " + ndCount.ToString();
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);

            // With DL2_Flag set, n also counts the halved nondetects, so detects are n minus
            // ndCount (n = 10 and ndCount = 3 give 7), and n gets its own line; otherwise n itself
            // is reported as the detect count.
            if (DL2_Flag)
            {
                valuesArray1[0] = "Number Detects = " + (n - ndCount).ToString();
                outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
                valuesArray1[0] = "Number Data (n) = " + n.ToString();
                outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
            }
            else
            {
                valuesArray1[0] = "Number Detects = " + n.ToString();
                outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
            }

            valuesArray1[0] = "10% critical value: " + CriticalValue_10.ToString();
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
            valuesArray1[0] = "5% critical value: " + CriticalValue_5.ToString();
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
            valuesArray1[0] = "1% critical value: " + CriticalValue_1.ToString();
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);

            // The note tells the reader how nondetects entered the test, matching the flag the
            // caller passed.
            if (DL2_Flag)
                valuesArray1[0] = "Note: NDs replaced by DL/2 in Outlier Test";
            else
                valuesArray1[0] = "Note: NDs excluded from Outlier Test";

            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
            outputF.PrintSubHeading("");
            // Upper-tail section: the largest ordered value is named as the candidate, and its
            // statistic is printed to three decimals before the three verdict lines.
            valuesArray1[0] = "1.  Data Value " + ordered_data[n - 1].ToString() + " is a Potential Outlier (Upper Tail)?";
            fsForPrintArray1[0] = System.Drawing.FontStyle.Bold;
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);

            outputF.PrintSubHeading("");
            valuesArray1[0] = "Test Statistic: " + Stat_High.ToString("F3");
            fsForPrintArray1[0] = System.Drawing.FontStyle.Regular;
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
            outputF.PrintSubHeading("");

            // Each branch sets the colour explicitly, so red left by an earlier outlier verdict
            // cannot carry over onto a "not an outlier" line.
            if (Sig_10_High)
            {
                valuesArray1[0] = "For 10% significance level, " + ordered_data[n - 1].ToString() + " is not an outlier.";
                fcForPrintArray1[0] = System.Drawing.Color.Black;
            }
            else
            {
                fcForPrintArray1[0] = System.Drawing.Color.Red;
                valuesArray1[0] = "For 10% significance level, " + ordered_data[n - 1].ToString() + " is an outlier. ";
            }
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);

            if (Sig_5_High)
            {
                fcForPrintArray1[0] = System.Drawing.Color.Black;
                valuesArray1[0] = "For 5% significance level, " + ordered_data[n - 1].ToString() + " is not an outlier.";
            }
            else
            {
                fcForPrintArray1[0] = System.Drawing.Color.Red;
                valuesArray1[0] = "For 5% significance level, " + ordered_data[n - 1].ToString() + " is an outlier.";
            }
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);

            if (Sig_1_High)
            {
                fcForPrintArray1[0] = System.Drawing.Color.Black;
                valuesArray1[0] = "For 1% significance level, " + ordered_data[n - 1].ToString() + " is not an outlier.";
            }
            else
            {
                fcForPrintArray1[0] = System.Drawing.Color.Red;
                valuesArray1[0] = "For 1% significance level, " + ordered_data[n - 1].ToString() + " is an outlier.";
            }
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
            outputF.PrintSubHeading("");


            // The colour array is shared by every body line, so it is reset to black here;
            // otherwise a red 1% verdict above would colour the lower-tail heading.
            fcForPrintArray1[0] = System.Drawing.Color.Black;

            // The lower-tail section repeats the upper-tail layout using ordered_data[0], Stat_Low
            // and the low-end flags.
            valuesArray1[0] = "2. Data Value " + ordered_data[0].ToString() + " is a Potential Outlier (Lower Tail)?";
            fsForPrintArray1[0] = System.Drawing.FontStyle.Bold;
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);

            outputF.PrintSubHeading("");
            valuesArray1[0] = "Test Statistic: " + Stat_Low.ToString("F3");
            fsForPrintArray1[0] = System.Drawing.FontStyle.Regular;
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
            outputF.PrintSubHeading("");

            if (Sig_10_Low)
            {
                valuesArray1[0] = "For 10% significance level, " + ordered_data[0].ToString() + " is not an outlier.";
                fcForPrintArray1[0] = System.Drawing.Color.Black;
            }
            else
            {
                fcForPrintArray1[0] = System.Drawing.Color.Red;
                valuesArray1[0] = "For 10% significance level, " + ordered_data[0].ToString() + " is an outlier. ";
            }
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);

            if (Sig_5_Low)
            {
                fcForPrintArray1[0] = System.Drawing.Color.Black;
                valuesArray1[0] = "For 5% significance level, " + ordered_data[0].ToString() + " is not an outlier.";
            }
            else
            {
                fcForPrintArray1[0] = System.Drawing.Color.Red;
                valuesArray1[0] = "For 5% significance level, " + ordered_data[0].ToString() + " is an outlier.";
            }
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);

            if (Sig_1_Low)
            {
                fcForPrintArray1[0] = System.Drawing.Color.Black;
                valuesArray1[0] = "For 1% significance level, " + ordered_data[0].ToString() + " is not an outlier.";
            }
            else
            {
                fcForPrintArray1[0] = System.Drawing.Color.Red;
                valuesArray1[0] = "For 1% significance level, " + ordered_data[0].ToString() + " is an outlier.";
            }
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
            outputF.PrintSubHeading("");
        }

        /// <summary>
        /// This function handles details of low-level formatting
        /// Basic high level description is to the left, numerical
        /// values to the right
        /// </summary>
        public void OutlierTestWNDsDL2( ISelectedData selectedData )
        {
            // The cast to Output requires the window factory to return that type for
            // WINDOW_TYPE.OUTPUT. The same object is used through IOutputFormatter for all
            // printing and is shown at the end.
            Output outputWindow = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "Outlier");

            IOutputFormatter outputF = outputWindow as IOutputFormatter;

            // The header is written once, before any dataset, so it heads every per-column section
            // that follows.
            OutlierTestWNDsDL2_Header( outputF );

            // Column selections come from the caller's ISelectedData; a group column of -1 is
            // treated below as no grouping.
            int[] xCols = selectedData.GetXSelectedColIndices();
            int[] detectCols = selectedData.GetDetectColIndices();
            int groupCol = selectedData.GetGroupColVar();
            
            object[] xsArray;
            object[] ysArray;
            string[] groupNames;
            string[] colNames = null;

            string groupWithColName = "";

            // GetData fills parallel arrays. Entry i of xsArray holds the values and entry i of
            // ysArray the matching detect flags for one column or group, named by groupNames[i]
            // and colNames[i].
            dal.GetData(xCols, detectCols, groupCol, out xsArray, out ysArray, out groupNames, out colNames, true);
            
            for(int i = 0; i < xsArray.Length; i++ )
            {
                double[] xs = (double[])xsArray[i];
                double[] ysDetcts = (double[])ysArray[i];
                // With grouping, the label reads group and then column in parentheses, for example
                // "Site A (Lead)"; without grouping, the two strings are joined with nothing
                // between them.
                groupWithColName = groupNames[i] + ((groupCol == -1) ? "" : " (") 
                                    + colNames[i] + ((groupCol == -1) ? "" : ")");
                OutlierTestWNDsDL2_Body(xs, ysDetcts, groupWithColName, outputF);
            }

            // The window is shown only after every dataset has been written; a dataset whose body
            // returns early leaves the other sections in place.
            outputWindow.Show();
            LogMessage.LogInformation("Generated outlier results!");
        }

        /// <summary>
        /// Prints the report title and the user-option block, reading pathName and varValTable
        /// without changing any state.
        /// </summary>
        private void OutlierTestWNDsDL2_Header(IOutputFormatter outputF)
        {
            object[] valuesArray = new object[2];
            int[] colWidthsArray = { 4, 8 };
            System.Drawing.FontStyle[] fsForPrintArray = { System.Drawing.FontStyle.Bold, 
                                                           System.Drawing.FontStyle.Bold };

            // Default-initialised styles are Regular, so the option rows print in regular type
            // while the title rows use the bold array.
            System.Drawing.FontStyle[] fsForPrintArray1 = new System.Drawing.FontStyle[2];
            System.Drawing.Color[] fcForPrintArray = { System.Drawing.Color.Black, 
                                                       System.Drawing.Color.Black };

            System.Drawing.Color[] fcForPrintArray1 = { System.Drawing.Color.Black, 
                                                        System.Drawing.Color.Black };

            char[] justiyForPrintArray1 = { 'r', 'l' };
            valuesArray[0] = "";
            valuesArray[1] = "Outlier Tests for Selected Variables replacing nondetects with 1/2 the Detection Limit";
            outputF.PrintLine(valuesArray, colWidthsArray, fsForPrintArray, fcForPrintArray, justiyForPrintArray1);
            valuesArray[0] = "User Selected Options";
            valuesArray[1] = "";
            outputF.PrintLine(valuesArray, colWidthsArray, fsForPrintArray, fcForPrintArray1, justiyForPrintArray1);

            // The date/time row goes through PrintHeaderLine with widths 3 and 9, rather than the
            // two-column PrintLine used around it.
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + ProLib.SForm.Date_Time_String);
            valuesArray[0] = "From File   ";
            valuesArray[1] = pathName;
            outputF.PrintLine(valuesArray, colWidthsArray, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);

            valuesArray[0] = "Full Precision   ";
            // The unboxing cast needs the table entry to hold a bool; any other stored type throws
            // InvalidCastException.
            valuesArray[1] = ((bool)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
            outputF.PrintLine(valuesArray, colWidthsArray, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);


            valuesArray[0] = "Test for Suspected Outliers with Dixon test   ";
            valuesArray[1] = 1;

            int value = (int)varValTable[VAR.i_OT_WND_DL2_NUM_OUTLIERS];

            valuesArray[0] = "Test for Suspected Outliers for Rosner test   ";
            valuesArray[1] = value.ToString();

            // An empty heading closes the header block before the first dataset section.
            outputF.PrintHeading("", 12, System.Drawing.Color.Black);
        }
        /// <summary>
        /// Cleans one dataset, replaces nondetects with half their value, and chooses the outlier
        /// test by the count of usable values.
        /// </summary>
        private void OutlierTestWNDsDL2_Body(double[] raw_data, double[] raw_detects, string columnName, IOutputFormatter outputF)
        {
            int i;
            string[] detect_Qualifiers = null;
            double[] wnds_data = null;
            double[] detects = null;
            int numData;
            // DataFix gives the usable count in numData plus the cleaned values and their detect
            // flags; only the first numData entries are read afterwards.
            ProLib.DC.DataFix(raw_data, raw_detects, out numData, out wnds_data, out detects, out detect_Qualifiers);

            // If cleaning fails, an error naming the column is logged and nothing is printed for
            // it; the caller's loop then moves on to the next dataset.
            if ((wnds_data == null) || (detects == null))
            {
                LogMessage.LogError("Unable to process Data! Please check column: " + columnName);
                return;
            }
            // A detect flag of 0.0 marks a nondetect, whose value is halved in place; a nondetect
            // of 4.0 enters the tests as 2.0, while detects keep their value.
            for (i = 0; i < numData; i++)
            {
                if (detects[i] == 0.0)
                {
                    wnds_data[i] = wnds_data[i] / 2.0;
                }
            }
            // The number of suspected outliers for Rosner's test comes from the user settings and
            // is read even when Dixon's test or no test is chosen.
            int num_outliers = (int)varValTable[VAR.i_OT_WND_DL2_NUM_OUTLIERS];

            // Size bands: fewer than 3 values or more than 500 get no test, 3 to 24 get Dixon's
            // test, and 25 to 500 get Rosner's; numData = 24 runs Dixon and 25 runs Rosner. The
            // true argument tells each test that nondetects were halved.
            if (numData < 3)
            {
                OutlierTest_No_Test(columnName, outputF);
            }
            else if (numData <= 24)
            {
                OutlierTest_Dixon_Test(true, numData, wnds_data, detects, columnName, outputF);
            }
            else if (numData <= 500)
            {
                OutlierTest_Rosner_Test(true, numData, num_outliers, wnds_data, detects, columnName, outputF);
            }
            else
            {
                OutlierTest_No_Test(columnName, outputF);
            }
        }

        /// <summary>
        /// This function handles details of low-level formatting
        /// Basic high level description is to the left, numerical
        /// values to the right
        /// </summary>
        private void OutlierTest_Rosner_Test(bool DL2_Flag, int n, int num_outliers, double[] data, 
                                             double[] detects, string columnName, IOutputFormatter outputF)
        {
            // As in the Dixon report, Total N and the nondetect count come from the detects array,
            // while n counts the values actually tested.
            int total_data_count = detects.Length;
            int nd_count = NDStat.get_Nondetect_Count(total_data_count, detects);
            int j;
            int num_outliers_5 = 0;
            int num_outliers_1 = 0;
            // Both flags stay false throughout this method, so get_String always receives false
            // here, regardless of the Full Precision setting shown in the header.
            bool precision_flag = false;
            bool mean_sd_flag = false;
            object[] valuesArray = new object[1];
            // Three print layouts share this method: a centred bold title, a wide left-justified
            // message line, and a two-column label/value row. The eight-column layout below holds
            // the results table.
            int[] colWidthsArray = { 8 };
            System.Drawing.FontStyle[] fsForPrintArray = { System.Drawing.FontStyle.Bold };
            System.Drawing.Color[] fcForPrintArray = { System.Drawing.Color.Black };
            char[] justiyForPrintArray = { 'c' };

            object[] valuesArray1 = new object[1];
            int[] colWidthsArray1 = { 12 };
            System.Drawing.FontStyle[] fsForPrintArray1 = new System.Drawing.FontStyle[1];
            System.Drawing.Color[] fcForPrintArray1 = { System.Drawing.Color.Black };
            char[] justiyForPrintArray1 = { 'l' };

            object[] valuesArray2 = new object[2];
            int[] colWidthsArray2 = { 3, 2 };
            System.Drawing.FontStyle[] fsForPrintArray2 = { System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold };
            System.Drawing.Color[] fcForPrintArray2 = { System.Drawing.Color.Black, System.Drawing.Color.Black };
            char[] justiyForPrintArray2 = { 'r', 'l' };

            // The per-step arrays are indexed by j from 0 to num_outliers - 1, one entry per
            // suspected outlier.
            double[] Stats_Array = new double[num_outliers];
            double[] Critical_5_Array = new double[num_outliers];
            double[] Critical_1_Array = new double[num_outliers];
            bool[] Sig5_Bools = new bool[num_outliers];
            bool[] Sig1_Bools = new bool[num_outliers];
            string high5str = null;
            string high1str = null;
            object[] valuesArray3 = new object[8];
            int[] colWidthsArray3 = { 1, 1, 1, 1, 1, 1, 1, 1 };
            System.Drawing.FontStyle[] fsForPrintArray3 = new System.Drawing.FontStyle[8];
            System.Drawing.Color[] fcForPrintArray3 = { System.Drawing.Color.Black, 
                                                        System.Drawing.Color.Black , 
                                                        System.Drawing.Color.Black , 
                                                        System.Drawing.Color.Black , 
                                                        System.Drawing.Color.Black , 
                                                        System.Drawing.Color.Black , 
                                                        System.Drawing.Color.Black , 
                                                        System.Drawing.Color.Black };
            char[] justiyForPrintArray3 = { 'r', 'r', 'r', 'r', 'r', 'r', 'r', 'r' };

            valuesArray[0] = "";
            outputF.PrintLine(valuesArray, colWidthsArray, fsForPrintArray, fcForPrintArray, justiyForPrintArray);
            valuesArray[0] = "Rosner's Outlier Test for " + num_outliers.ToString() + " Outliers in " + columnName;
            outputF.PrintLine(valuesArray, colWidthsArray, fsForPrintArray, fcForPrintArray, justiyForPrintArray);
            outputF.PrintBlankLine(7);
            outputF.PrintBlankLine(5);

            valuesArray2[0] = "Total N";
            valuesArray2[1] = ProLib.SForm.get_String(mean_sd_flag, (double)total_data_count);
            outputF.PrintLine(valuesArray2, colWidthsArray2, fsForPrintArray2, fcForPrintArray2, justiyForPrintArray2);
            valuesArray2[0] = "Number NDs";
            valuesArray2[1] = ProLib.SForm.get_String(mean_sd_flag, (double)nd_count);
            outputF.PrintLine(valuesArray2, colWidthsArray2, fsForPrintArray2, fcForPrintArray2, justiyForPrintArray2);
            valuesArray2[0] = "Number Detects";
            // This is the same detect count as in the Dixon report. With DL2_Flag it is n -
            // nd_count, so 30 values with 4 nondetects give 26; otherwise it is n.
            valuesArray2[1] = ProLib.SForm.get_String(mean_sd_flag, (double)(DL2_Flag ? n - nd_count : n));
            outputF.PrintLine(valuesArray2, colWidthsArray2, fsForPrintArray2, fcForPrintArray2, justiyForPrintArray2);

            if (DL2_Flag)
            {
                valuesArray2[0] = "Mean with NDs=DL/2";
            }
            else
            {
                valuesArray2[0] = "Mean of Detects";
            }

            // Mean and SD are taken over the n tested values, which include halved nondetects when
            // DL2_Flag is set; hence the two different labels.
            valuesArray2[1] = ProLib.SForm.get_String(mean_sd_flag, ProLib.GStat.calc_Mean(n, data));
            outputF.PrintLine(valuesArray2, colWidthsArray2, fsForPrintArray2, fcForPrintArray2, justiyForPrintArray2);

            if (DL2_Flag)
            {
                valuesArray2[0] = "SD with NDs=DL/2";
            }
            else
            {
                valuesArray2[0] = "SD of Detects";
            }
            valuesArray2[1] = ProLib.SForm.get_String(mean_sd_flag, ProLib.GStat.calc_Standard_Deviation(n, data));
            outputF.PrintLine(valuesArray2, colWidthsArray2, fsForPrintArray2, fcForPrintArray2, justiyForPrintArray2);

            // An SD below 1e-10, as when every value is equal, ends the report for this dataset
            // after two messages, with no table or verdicts printed.
            if (ProLib.GStat.calc_Standard_Deviation(n, data) < 0.0000000001)
            {
                fcForPrintArray1[0] = System.Drawing.Color.Red;
                outputF.PrintBlankLine(12);
                valuesArray1[0] = "Since there is little variation Rosner Test won't work - No calculations will be performed";
                outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
                outputF.PrintBlankLine(12);
                fcForPrintArray1[0] = System.Drawing.Color.Blue;
                valuesArray1[0] = "Note: Since SD is small the chances of having an outlier in this dataset are also small.";
                outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
                outputF.PrintBlankLine(12);
                return;
            }

            // Row j of Outlier_Array describes step j: column 0 is the mean, 1 the SD, 2 the
            // suspected value and 3 its observation number, matching the table headings printed
            // below.
            double[,] Outlier_Array = ProLib.UOut.calc_Rosner_Suspected_Outlier_Values(n, num_outliers, data);
            Stats_Array = ProLib.UOut.calc_Rosner_Test_Values(n, num_outliers, data);

            for (j = 0; j < num_outliers; j++)
            {
                Critical_5_Array[j] = ProLib.UOut.get_R95(n, j + 1);
                Critical_1_Array[j] = ProLib.UOut.get_R95(n, j + 1);
            }

            // Significance flags come back per step at 95% and 99% confidence and replace the
            // arrays allocated above.
            Sig5_Bools = ProLib.UOut.calc_Rosner_Test(data, 0.95, num_outliers);
            Sig1_Bools = ProLib.UOut.calc_Rosner_Test(data, 0.99, num_outliers);

            // The table's critical values are set here: the 5% column from get_R95 and the 1%
            // column from get_R99, both for n values at step j + 1.
            for (j = 0; j < num_outliers; j++)
            {
                Critical_5_Array[j] = ProLib.UOut.get_R95(n, j + 1);
                Critical_1_Array[j] = ProLib.UOut.get_R99(n, j + 1);
            }

            // The 5% outlier count is the highest step whose flag is true, and all earlier
            // suspects count too. With 4 suspects and flags {true, false, true, false}, the scan
            // stops at step 3, so num_outliers_5 = 3; all false gives 0.
            num_outliers_5 = num_outliers;

            while ((num_outliers_5 > 0) && (Sig5_Bools[num_outliers_5 - 1] == false))
            {
                num_outliers_5--;
            }

            // For two or more outliers, their column-2 values are joined with commas, for example
            // "98.2, 87.5", into one verdict line. With a single outlier the string stays null and
            // is not read.
            if (num_outliers_5 > 1)
            {
                high5str = ProLib.SForm.get_String(precision_flag, Outlier_Array[0, 2]).Trim();

                for (j = 1; j < num_outliers_5; j++)
                {
                    high5str = high5str +
                               ", " +
                               ProLib.SForm.get_String(precision_flag, Outlier_Array[j, 2]).Trim();
                }
            }

            // The same backward scan over the 1% flags gives num_outliers_1, and high1str is built
            // the same way.
            num_outliers_1 = num_outliers;

            while ((num_outliers_1 > 0) && (Sig1_Bools[num_outliers_1 - 1] == false))
            {
                num_outliers_1--;
            }

            if (num_outliers_1 > 1)
            {
                high1str = ProLib.SForm.get_String(precision_flag, Outlier_Array[0, 2]).Trim();

                for (j = 1; j < num_outliers_1; j++)
                {
                    high1str = high1str +
                               ", " +
                               ProLib.SForm.get_String(precision_flag, Outlier_Array[j, 2]).Trim();
                }
            }

            // The leading spaces in these values offset them from the label column.
            valuesArray2[0] = "Number of data";
            valuesArray2[1] = "  " + n.ToString();
            outputF.PrintLine(valuesArray2, colWidthsArray2, fsForPrintArray2, fcForPrintArray2, justiyForPrintArray2);
            valuesArray2[0] = "Number of suspected outliers";
            valuesArray2[1] = "  " + num_outliers.ToString();
            outputF.PrintLine(valuesArray2, colWidthsArray2, fsForPrintArray2, fcForPrintArray2, justiyForPrintArray2);

            // The note row records how nondetects were treated, and its value cell is left as
            // spaces.
            if (DL2_Flag)
            {
                valuesArray2[0] = "NDs replaced with half value.";
            }
            else
            {
                valuesArray2[0] = "NDs not included in the following:";
            }

            valuesArray2[1] = "  ";
            outputF.PrintLine(valuesArray2, colWidthsArray2, fsForPrintArray2, fcForPrintArray2, justiyForPrintArray2);
            outputF.PrintBlankLine(7);

            // Two header rows stack to form the eight column titles, such as "Potential" over
            // "outlier" and "Critical" over "value (5%)". Every cell is right-justified in regular
            // type, because the style array is default-initialised.
            valuesArray3[0] = "";
            valuesArray3[1] = "";
            valuesArray3[2] = "";
            valuesArray3[3] = "Potential";
            valuesArray3[4] = "Obs.";
            valuesArray3[5] = "Test";
            valuesArray3[6] = "Critical";
            valuesArray3[7] = "Critical";
            outputF.PrintLine(valuesArray3, colWidthsArray3, fsForPrintArray3, fcForPrintArray3, justiyForPrintArray3);

            valuesArray3[0] = "#";
            valuesArray3[1] = "Mean";
            valuesArray3[2] = "sd";
            valuesArray3[3] = "outlier";
            valuesArray3[4] = "Number";
            valuesArray3[5] = "value";
            valuesArray3[6] = "value (5%)";
            valuesArray3[7] = "value (1%)";
            outputF.PrintLine(valuesArray3, colWidthsArray3, fsForPrintArray3, fcForPrintArray3, justiyForPrintArray3);

            // Every step is listed, significant or not, so once the SD check passes the table has
            // num_outliers rows.
            for (j = 0; j < num_outliers; j++)
            {
                valuesArray3[0] = (j + 1).ToString();
                valuesArray3[1] = ProLib.SForm.get_String(false, Outlier_Array[j, 0]);
                valuesArray3[2] = ProLib.SForm.get_String(false, Outlier_Array[j, 1]);
                valuesArray3[3] = ProLib.SForm.get_String(false, Outlier_Array[j, 2]);
                // Adding 0.01 before truncating to int guards against an observation number stored
                // just short of a whole number; 6.9999999 becomes 7 rather than 6.
                valuesArray3[4] = ProLib.SForm.get_String(false, (double)(int)(Outlier_Array[j, 3] + 0.01));
                valuesArray3[5] = ProLib.SForm.get_String(false, Stats_Array[j]);
                valuesArray3[6] = ProLib.SForm.get_String(false, Critical_5_Array[j]);
                valuesArray3[7] = ProLib.SForm.get_String(false, Critical_1_Array[j]);
                outputF.PrintLine(valuesArray3, colWidthsArray3, fsForPrintArray3, fcForPrintArray3, justiyForPrintArray3);
            }

            outputF.PrintBlankLine(8);

            // For the 5% verdict, one outlier prints its value in red, several print high5str in
            // red, and none prints a blue note.
            if (num_outliers_5 > 0)
            {
                if (num_outliers_5 == 1)
                {
                    fcForPrintArray1[0] = System.Drawing.Color.Black;
                    valuesArray1[0] = "For 5% Significance Level, there is 1 Potential Outlier";
                    outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);

                    fcForPrintArray1[0] = System.Drawing.Color.Red;
                    valuesArray1[0] = "Therefore, Observation " + ProLib.SForm.get_String(precision_flag, Outlier_Array[0, 2]).Trim();
                    valuesArray1[0] = valuesArray1[0] + " is a Potential Statistical Outlier";
                    outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
                }
                else
                {
                    fcForPrintArray1[0] = System.Drawing.Color.Black;
                    valuesArray1[0] = "For 5% significance level, there are " + num_outliers_5.ToString() + " Potential Outliers";
                    outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);

                    fcForPrintArray1[0] = System.Drawing.Color.Red;
                    // Past 120 characters, the joined list is not printed as one line; instead,
                    // each value is printed indented on a line of its own.
                    if (high5str.Length > 120)
                    {
                        for (j = 0; j < num_outliers_5; j++)
                        {
                            valuesArray1[0] = "   " + Outlier_Array[j, 2].ToString().Trim();
                            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
                        }
                    }
                    else
                    {
                        valuesArray1[0] = high5str;
                        outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
                    }
                }
            }
            else
            {
                fcForPrintArray1[0] = System.Drawing.Color.Blue;
                valuesArray1[0] = "For 5% Significance Level, there is no Potential Outlier ";
                outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
            }
            outputF.PrintBlankLine(7);

            // For several outliers at 1%, high1str is printed in red, or split one value per line
            // past 120 characters; zero outliers give a blue note.
            if (num_outliers_1 > 0)
            {
                if (num_outliers_1 == 1)
                {
                    fcForPrintArray1[0] = System.Drawing.Color.Black;
                    valuesArray1[0] = "For 1% Significance Level, there is 1 Potential Outlier";
                    outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
                    fcForPrintArray1[0] = System.Drawing.Color.Red;
                }
                else
                {
                    fcForPrintArray1[0] = System.Drawing.Color.Black;
                    valuesArray1[0] = "For 1% Significance Level, there are " + num_outliers_1.ToString() + " Potential Outliers";
                    outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);

                    fcForPrintArray1[0] = System.Drawing.Color.Red;

                    if (high1str.Length > 120)
                    {
                        for (j = 0; j < num_outliers_1; j++)
                        {
                            valuesArray1[0] = "  " + Outlier_Array[j, 2].ToString().Trim();
                            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
                        }
                    }
                    else
                    {
                        valuesArray1[0] = high1str;
                        outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
                    }

                }
            }
            else
            {
                fcForPrintArray1[0] = System.Drawing.Color.Blue;
                valuesArray1[0] = "For 1% Significance Level, there is no Potential Outlier ";
                outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);
            }
            outputF.PrintBlankLine(7);
        }

        /// <summary>
        /// Builds the normal UCL report for uncensored data. It reads the bootstrap count,
        /// precision flag and confidence coefficient once, then runs the body for each dataset.
        /// </summary>
        public void UCLS_NoNDs_Normal( ISelectedData selectedData )
        {
            bool ism_flag = false;

            // The unboxing casts require the table to hold an int, a bool and a double for these
            // three keys, or InvalidCastException is thrown.
            int bootstrap_reps = (int)varValTable[ VAR.i_UCL_FULL_NORMAL_NBOOT ];
            bool mean_sd_flag = (bool)varValTable[ VAR.b_FULL_PRECISION ];
            double confidence_coeff = (double)varValTable[ VAR.d_UCL_FULL_NORMAL_CC ];

            int groupCol = selectedData.GetGroupColVar();
            int[] xCols = selectedData.GetXSelectedColIndices();
            
            string colName = "";

            object[] xsArray;
            string[] groupNames;
            string[] colNames;
            double[] xs = null;
            
            // This GetData overload takes no detect columns and returns only values per column or
            // group, with their names.
            dal.GetData( xCols, groupCol, out xsArray, out groupNames, out colNames, true);

            Output outputWindow = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "UCLsNoNDsNormal");
            IOutputFormatter outputF = outputWindow as IOutputFormatter;

            // An x-column index of -1 in the first slot sets ism_flag; xCols must hold at least
            // one entry for this check to run.
            if( xCols[0] == -1 )
            {
                ism_flag = true;
            }

            UCLS_NoNDs_Normal_Header( outputF );
            for(int i = 0; i < xsArray.Length; i++)
            {
                // With ism_flag set, the first dataset is replaced by BIS.BIS_Full_Data under the
                // label "ISM Data". All other datasets come from xsArray, with the group/column
                // label built as in the outlier report.
                if (ism_flag && (i == 0) )
                {
                    xs = BIS.BIS_Full_Data;
                    colName = "ISM Data";
                }
                else
                {
                    xs = (double[])xsArray[i];
                    colName = groupNames[i] + ((groupCol == -1) ? "" : " (") + colNames[i] + ((groupCol == -1) ? "" : ")");
                }

                // Each call receives the settings read at the start of this method, together with
                // that dataset's label and values.
                UCLS_NoNDs_Normal_Body(outputF, mean_sd_flag, bootstrap_reps, colName, confidence_coeff, xs);
            }

            // The window is shown and the log entry written only after all datasets have been
            // printed.
            outputWindow.Show();
            LogMessage.LogInformation("Generated Normal UCLs results for uncensored data!");
        }

        /// <summary>
        /// Prints the UCL report title and the option block: source file, precision setting and
        /// confidence coefficient.
        /// </summary>
        private void UCLS_NoNDs_Normal_Header(IOutputFormatter outputF)
        {
            object[] valuesArray = new object[1];
            int[] colWidthsArray = { 12 };
            System.Drawing.FontStyle[] fsForPrintArray = { System.Drawing.FontStyle.Bold };
            System.Drawing.Color[] fcForPrintArray = { System.Drawing.Color.Black };
            char[] justiyForPrintArray = { 'c' };

            // The title and an empty spacer line use a single centred bold column of width 12.
            valuesArray[0] = "Normal UCL Statistics for Uncensored Full Data Sets";
            outputF.PrintLine(valuesArray, colWidthsArray, fsForPrintArray, fcForPrintArray, justiyForPrintArray);
            valuesArray[0] = "";
            outputF.PrintLine(valuesArray, colWidthsArray, fsForPrintArray, fcForPrintArray, justiyForPrintArray);

            object[] valuesArray1 = new object[2];
            int[] colWidthsArray1 = { 3, 9 };
            // Default-initialised styles print the option rows in regular type.
            System.Drawing.FontStyle[] fsForPrintArray1 = new System.Drawing.FontStyle[2];
            System.Drawing.Color[] fcForPrintArray1 = { System.Drawing.Color.Black, System.Drawing.Color.Black };
            char[] justiyForPrintArray1 = { 'r', 'l' };

            valuesArray1[0] = "User Selected Options";
            valuesArray1[1] = "";
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);

            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + ProLib.SForm.Date_Time_String);

            valuesArray1[0] = "From File   ";
            valuesArray1[1] = pathName;
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);

            valuesArray1[0] = "Full Precision   ";
            valuesArray1[1] = ((bool)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);

            // SForm formats the confidence coefficient and "%" is appended; TrimStart then removes
            // any leading spaces so the value sits against the label column.
            String confidenceString = ProLib.SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_UCL_FULL_NORMAL_CC]) + "%";

            valuesArray1[0] = "Confidence Coefficient   ";
            valuesArray1[1] = confidenceString.TrimStart(' ');
            outputF.PrintLine(valuesArray1, colWidthsArray1, fsForPrintArray1, fcForPrintArray1, justiyForPrintArray1);

            int value = (int)varValTable[VAR.i_UCL_FULL_NORMAL_NBOOT];
            valuesArray1[0] = "Number of Bootstrap Operations   ";
            valuesArray1[1] = value.ToString();

            // An empty heading ends the header block before the first dataset's statistics.
            outputF.PrintHeading("", 12, System.Drawing.Color.Black);
        }
    }
}
