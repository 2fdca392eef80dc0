/*
 * Builds two report windows of summary statistics for uncensored data, one on the values as read
 * and one on their log transform, each with a header block, a general statistics table and a
 * percentile table. Each public entry method creates an output window, prints the header, fetches
 * the selected columns through the data access layer, then writes one row per column into each
 * table before showing the window. Private helpers come in header/body pairs: a header method
 * prints a table's title and column labels, and a body method computes one column's numbers with
 * ProLib statistics calls and formats them into a row. All of them share the data access layer and
 * the file name and path set by the constructor, and they read the full-precision flag from the
 * shared VarValTable. A table's header must be printed before its rows, and a header's label order
 * must match the cell order its body fills.
 */
using System.Drawing;
using System.Windows.Forms;
using ProLib;

namespace LorriRa
{
    /// <summary>
    /// Reads the selected data through the data access layer, computes the requested
    /// statistics and formats them for display in an output window.
    /// </summary>
    public partial class Formatter
    {
        /// <summary>
        /// Supplies the selected columns. The constructor sets it once, and both public report
        /// methods call GetData on it.
        /// </summary>
        IDataAccessLayer dal;
        /// <summary>
        /// Short file name that the statistics table headings print after "From File: ". The header
        /// block uses pathName instead.
        /// </summary>
        string fileName = "";  // file name with its extension
        string pathName = "";  // full path of the file
        /// <summary>
        /// Shared settings table. b_FULL_PRECISION is unboxed to bool wherever it is read, so a
        /// missing (null) entry throws NullReferenceException and a non-bool entry throws
        /// InvalidCastException.
        /// </summary>
        VarValTable varValTable = VarValTable.CreateInstance();
        Validation validate = new Validation();
        /// <summary>
        /// Constructor.
        /// </summary>
        public Formatter(IDataAccessLayer dataAccessLayer, string filePathName)
        {
            // The layer is stored without a null check, so a null argument fails only later, at
            // the first GetData call.
            dal = dataAccessLayer;
            // The name is rebuilt as the name part, a ".", then the extension part. The dot is
            // inserted even when the extension part comes back empty.
            fileName = ProLib.SForm.Get_Filename_Without_Extension( filePathName)
                     + "." + ProLib.SForm.Get_File_Extension( filePathName);
            // The full path is kept as given, for the header's "From File" row.
            pathName = filePathName;
        }
        /// <summary>
        /// Produces the general statistics report on the values as read. Control runs: create
        /// window, print header block, fetch columns, print statistics header and one row per
        /// column, print percentile header and one row per column, then show the window and log.
        /// The two tables list the same columns in the same order.
        /// </summary>
        public void Summary_Stats_No_NDs_Raw(ISelectedData selectedData )
        {
            // The cast throws InvalidCastException if the generator returns anything other than an
            // Output. The same object is used through IOutputFormatter for printing and directly
            // for Show.
            Output output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT,"Full_Raw_Stats");
            IOutputFormatter outputF = output;
            // Printed first so the options block sits above both tables.
            Summary_Stats_No_NDs_Raw_Header(outputF);

            // Becomes 1 when the sentinel below is present, so both column loops skip rawData[0].
            int startIndex = 0;
            int groupCol = selectedData.GetGroupColVar();
            int[] indices = selectedData.GetXSelectedColIndices();
            string reportColumnName = "";
            string[] varNames;
            string[] groupNames = null;
            object[] rawData;
            double[] x = null;
            // A first selected index of -1 marks the ISM full-data case. Its row is built from
            // ProLib.BIS.BIS_Full_Data rather than from rawData, and it is printed ahead of the
            // data-layer columns in each table.
            if (indices[0] == -1) // ISM Full Data
            {
                x = ProLib.BIS.BIS_Full_Data;
                startIndex = 1;
            }
            // Fills rawData with one double[] per column, and fills varNames and groupNames with
            // one entry per column at the same positions, for the selected indices and grouping
            // column.
            dal.GetData( indices, groupCol, out rawData, out varNames, out groupNames, true);
            // count is the full rawData length, including slot 0 even when the loops skip it. It
            // only chooses a singular or plural title: a value of 2 gives "Data Sets", a value of
            // 1 gives "Dataset".
            int count = rawData.Length;
            Summary_Stats_No_NDs_Raw_Statistics_Header(count, outputF);
            if (indices[0] == -1) // ISM Full Data
            {
                Summary_Stats_No_NDs_Raw_Statistics_Body("ISM Full Data", x, outputF);
            }
            // Each rawData entry must be a double[], or the cast throws. varNames and groupNames
            // must be at least as long as rawData.
            for (int col = startIndex; col < rawData.Length; col++)
            {
                double[] rawDataArray = (double[])rawData[col];
                // With grouping, the label becomes name plus group in parentheses: "Lead" and
                // "Site A" give "Lead (Site A)". With groupCol -1, groupNames[col] is still
                // appended without parentheses, so a null entry adds nothing. A null groupNames
                // array would throw here.
                reportColumnName = varNames[col]
                                 + ( (groupCol == -1) ? "" : " (" )
                                 + groupNames[col]
                                 + ( (groupCol == -1) ? "" :  ")" );
                Summary_Stats_No_NDs_Raw_Statistics_Body(reportColumnName,rawDataArray, outputF);
            }
            // The second table repeats the same column walk, so the rows line up with the
            // statistics table.
            Summary_Stats_No_NDs_Raw_Percentile_Header(count, outputF);
            if (indices[0] == -1) // ISM Full Data
            {
                Summary_Stats_No_NDs_Raw_Percentile_Body("ISM Full Data", x, outputF);
            }
            for (int col = startIndex; col < rawData.Length; col++)
            {
                double[] rawDataArray = (double[])rawData[col];
                reportColumnName = varNames[col]
                                 + ((groupCol == -1) ? "" : " (")
                                 + groupNames[col]
                                 + ((groupCol == -1) ? "" : ")");
                Summary_Stats_No_NDs_Raw_Percentile_Body(reportColumnName,rawDataArray, outputF);
            }
            // Shown only after every row has been written to the window.
            output.Show();
            LogMessage.LogInformation("Generated Uncensored General Statistics!");
        }
        /// <summary>
        /// Prints the report title, the computation time stamp and a "User Selected Options" block
        /// with the source path and the full-precision state, followed by a blank separator.
        /// </summary>
        private void Summary_Stats_No_NDs_Raw_Header(IOutputFormatter outputF)
        {
            object[] outputValue = new object[2];
            int[] columnWidth = { 3, 9 };
            System.Drawing.FontStyle[] columnBold = { FontStyle.Bold, FontStyle.Bold };
            System.Drawing.FontStyle[] columnPlain = { FontStyle.Regular, FontStyle.Regular };
            System.Drawing.Color[] color = { Color.Black, Color.Black };
            System.Drawing.Color[] colorRed = { Color.Black, Color.Black };
            char[] alignment = { 'r', 'l' };

            // The empty first cell pushes the title into the wider, left-aligned second column.
            outputValue[0] = "";
            outputValue[1] = "General Statistics on Uncensored Full Data";
            outputF.PrintLine(outputValue, columnWidth, columnBold, color, alignment);
            outputF.PrintHeaderLine( "Date/Time of Computation",
                                     "LorriRa 5.2 " + ProLib.SForm.Date_Time_String );
            outputValue[0] = "User Selected Options";
            outputValue[1] = "";
            outputF.PrintLine(outputValue, columnWidth, columnBold, colorRed, alignment);
            outputValue[0] = "From File   ";
            outputValue[1] = pathName;
            outputF.PrintLine(outputValue, columnWidth, columnPlain, colorRed, alignment);
            outputValue[0] = "Full Precision   ";
            // The same flag decides how every body row formats its numbers, so this ON/OFF line
            // describes the rows that follow.
            outputValue[1] = ((bool)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
            outputF.PrintLine(outputValue, columnWidth, columnPlain, colorRed, alignment);
            outputF.PrintBlankLine(12);
        }
        /// <summary>
        /// Prints the statistics table's headings: the short file name, a blank heading, a singular
        /// or plural title, a blank sub-heading, then twelve bold, centred column labels.
        /// </summary>
        private void Summary_Stats_No_NDs_Raw_Statistics_Header(int count, IOutputFormatter outputF)
        {
            object[] outputValue = new object[1];
            int[] columnWidth1 = { 12 };
            System.Drawing.FontStyle[] columnBold1 = { FontStyle.Bold };
            System.Drawing.Color[] color1 = { Color.Black };
            char[] alignment1 = { 'c' };

            // Twelve cells, one per label. The widths give the variable name 2 units and each
            // statistic 1 unit, which is the same layout the body rows use.
            object[] values = new object[12];
            int[] columnWidths = { 2, 1, 1,  1, 1, 1, 1, 1, 1, 1, 1, 1 };

            System.Drawing.FontStyle[] colBoldStyle =
            {
                FontStyle.Bold, FontStyle.Bold, FontStyle.Bold,
                FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold,
                FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold
            };
            System.Drawing.FontStyle[] colNormStyle =
            {
                FontStyle.Regular, FontStyle.Regular, FontStyle.Regular,
                FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular,
                FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular,
                FontStyle.Regular
            };
            System.Drawing.Color[] colColor =
            {
                Color.Black, Color.Black, Color.Black,
                Color.Black, Color.Black, Color.Black, Color.Black,
                Color.Black, Color.Black, Color.Black, Color.Black,
                Color.Black, Color.Black, Color.Black
            };
            char[] colAlignment = { 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c' };
            char[] alignment = { 'r', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l' };
            string fileDes = "From File: " + fileName;
            outputF.PrintHeading( fileDes, 13, Color.Black );
            outputF.PrintHeading( "" , 13, Color.Black );
            // A value above 1 means more than one column came back, so the plural title is used.
            if (count > 1)
            {
                outputValue[0] = "General Statistics for Uncensored Data Sets";
            }
            else
            {
                outputValue[0] = "General Statistics for Uncensored Dataset";
            }
            outputF.PrintLine(outputValue, columnWidth1, columnBold1, color1, alignment1);
            outputF.PrintSubHeading( "", 13, Color.Black );
            // The label order here is a contract with the body: index 1 is NumObs, 2 is # Missing,
            // 3 to 11 run from Minimum to CV. Changing one side requires the same change in
            // Summary_Stats_No_NDs_Raw_Statistics_Body.
            values[0] = "Variable";
            values[1] = "NumObs";
            values[2] = "# Missing";
            values[3] = "Minimum";
            values[4] = "Maximum";
            values[5] = "Mean";
            values[6] = "Geo-Mean";
            values[7] = "SD";
            values[8] = "SEM";
            values[9] = "MAD/0.675";
            values[10] = "Skewness";
            values[11] = "CV";
            outputF.PrintLine(values, columnWidths, colBoldStyle, colColor, colAlignment);
        }
        /// <summary>
        /// Computes and prints one row of the general statistics table for a single column. The
        /// counts and statistics are taken from the array returned by get_Data_Fix_Data_Array, not
        /// from the raw array, and each value is formatted according to the full-precision flag.
        /// </summary>
        private void Summary_Stats_No_NDs_Raw_Statistics_Body( string columnName, 
                                                               double[] raw_dataArray, 
                                                               IOutputFormatter outputF)
        {
            // n counts observations in the raw array. It is compared with the count after fixing
            // to give the missing count.
            int n = ProLib.PStat.calc_Number_Observations(raw_dataArray);
            int n_used = 0;
            int n_missing = 0;

            bool fullPrecision = (bool)varValTable[VAR.b_FULL_PRECISION];

            double minimum;
            double maximum;
            double mean;
            double geom_mean;
            double median;
            double sd;
            double sem;
            double mad_6745;
            double skewness;
            double cv;

            // All statistics below use this fixed array together with n_used.
            double[] data = ProLib.PStat.get_Data_Fix_Data_Array(n, raw_dataArray);

            // following will realy calculate nV_used since there are no NDs
            n_used = n_missing = ProLib.PStat.calc_Number_Observations(data);
            // Recomputed because the chained assignment just above leaves n_missing equal to
            // n_used. For example, 10 raw observations and 8 after fixing give 2 missing.
            n_missing = n - n_used;
            // Every statistic is computed over the first n_used entries of the fixed data, so
            // entries dropped by the fix step do not count.
            minimum = ProLib.GStat.calc_Minimum(n_used, data);
            maximum = ProLib.GStat.calc_Maximum(n_used, data);
            mean = ProLib.GStat.calc_Mean(n_used, data);
            geom_mean = ProLib.GStat.calc_Geometric_Mean(n_used, data);
            median = ProLib.GStat.calc_Median(n_used, data);
            // Variance is computed once from the mean above, and SD is derived from it, so SD, SEM
            // and CV all rest on the same mean.
            double variance = ProLib.GStat.calc_Variance(n_used, mean, data);
            sd = ProLib.GStat.calc_Standard_Deviation(variance);
            // SEM is derived from n_used and sd.
            sem = ProLib.GStat.calc_Standard_Error_of_the_Mean(n_used, sd);
            // The spread measure is taken around the median computed just above and printed under
            // the "MAD/0.675" label.
            mad_6745 = ProLib.GStat.calc_MAD_6745(n_used, median, data);
            // When the test on n_used and sd reports skewness as not available, NaN is stored, and
            // get_String formats it like any other value.
            if (ProLib.Test.get_Skewness_NA_Flag(n_used, sd))
            {
                skewness = double.NaN;
            }
            else
            {
                skewness = ProLib.GStat.calc_Skewness(n_used, mean, sd, data);
            }
            if (!ProLib.Test.get_Kurtosis_NA_Flag(n_used, sd))
            {
                double kurtosis = ProLib.GStat.calc_Kurtosis(n_used, mean, sd, data);
            }
            // CV comes from the mean and SD computed above.
            cv = ProLib.GStat.calc_CV(mean, sd);

            // Fills the row in the same cell order as the header labels. This PrintLine overload
            // takes no font or colour arrays.
            object[] values = new object[12];
            int[] columnWidths = { 2, 1, 1, 1, 1, 1,  1, 1, 1, 1, 1, 1 };
            char[] colAlignment = { 'r', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l' };
            values[0] = columnName;
            // The counts are converted to double so that they go through the same get_String
            // formatter as the statistics.
            values[1] = ProLib.SForm.get_String(fullPrecision, (double)n_used);
            values[2] = ProLib.SForm.get_String(fullPrecision, (double)n_missing);
            values[3] = ProLib.SForm.get_String(fullPrecision, minimum);
            values[4] = ProLib.SForm.get_String(fullPrecision, maximum);
            values[5] = ProLib.SForm.get_String(fullPrecision, mean);
            values[6] = ProLib.SForm.get_String(fullPrecision, geom_mean);
            values[7] = ProLib.SForm.get_String(fullPrecision, sd);
            values[8] = ProLib.SForm.get_String(fullPrecision, sem);
            values[9] = ProLib.SForm.get_String(fullPrecision, mad_6745);
            values[10] = ProLib.SForm.get_String(fullPrecision, skewness);
            values[11] = ProLib.SForm.get_String(fullPrecision, cv);
            outputF.PrintLine(values, columnWidths, colAlignment);
        }
        /// <summary>
        /// Prints the percentile table's headings: a blank sub-heading, a singular or plural title,
        /// another blank sub-heading, and twelve labels from Variable through 99%ile.
        /// </summary>
        private void Summary_Stats_No_NDs_Raw_Percentile_Header(int count, IOutputFormatter outputF)
        {
            object[] outputValue = new object[1];
            int[] columnWidth1 = { 12 };
            System.Drawing.FontStyle[] columnBold1 = { FontStyle.Bold };
            System.Drawing.Color[] color1 = { Color.Black };
            char[] alignment1 = { 'c' };

            object[] values = new object[12];
            int[] columnWidths = { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

            System.Drawing.FontStyle[] colBoldStyle =
            {
                FontStyle.Bold, FontStyle.Bold, FontStyle.Bold,
                FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold,
                FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold
            };
            System.Drawing.FontStyle[] colNormStyle =
            {
                FontStyle.Regular, FontStyle.Regular, FontStyle.Regular,
                FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular,
                FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular,
                FontStyle.Regular
            };
            System.Drawing.Color[] colColor =
            {
                Color.Black, Color.Black, Color.Black,
                Color.Black, Color.Black, Color.Black, Color.Black,
                Color.Black, Color.Black, Color.Black, Color.Black,
                Color.Black, Color.Black, Color.Black
            };
            char[] colAlignment = { 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c' };
            char[] alignment = { 'r', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l' };

            // The file-name heading is not repeated because the statistics table above already
            // printed it.
            outputF.PrintSubHeading("", 13, Color.Black);
            if (count > 1)
            {
                outputValue[0] = "Percentiles for Uncensored Data Sets";
            }
            else
            {
                outputValue[0] = "Percentiles for Uncensored Dataset";
            }
            outputF.PrintLine(outputValue, columnWidth1, columnBold1, color1, alignment1);
            outputF.PrintSubHeading("", 13, Color.Black);
            // This label order must match the body's cells: name, two counts, then the nine
            // percentiles in ascending order.
            values[0] = "Variable";
            values[1] = "NumObs";
            values[2] = "# Missing";
            values[3] = "10%ile";
            values[4] = "20%ile";
            values[5] = "25%ile(Q1)";
            values[6] = "50%ile(Q2)";
            values[7] = "75%ile(Q3)";
            values[8] = "80%ile";
            values[9] = "90%ile";
            values[10] = "95%ile";
            values[11] = "99%ile";
            outputF.PrintLine(values, columnWidths, colBoldStyle, colColor, colAlignment);
        }
        /// <summary>
        /// Computes and prints one percentile row for a column. It uses the same counting and
        /// fixing steps as the statistics body, then calls calc_Percentile for each fraction.
        /// </summary>
        private void Summary_Stats_No_NDs_Raw_Percentile_Body(string columnName,
                                                              double[] raw_dataArray, 
                                                              IOutputFormatter outputF)
        {
            int n = ProLib.PStat.calc_Number_Observations(raw_dataArray);
            int n_used = 0;
            int n_missing = 0;

            bool fullPrecision = (bool)varValTable[VAR.b_FULL_PRECISION];

            double percentile50;
            double percentile75;
            double percentile90;
            double percentile95;
            double percentile99;

            double percentile05;
            double percentile10;
            double percentile20;
            double percentile25;
            double percentile80;
            double[] data = ProLib.PStat.get_Data_Fix_Data_Array(n, raw_dataArray);

            // following will realy calculate nV_used since there are no NDs
            n_used = n_missing = ProLib.PStat.calc_Number_Observations(data);
            // Same rule as in the statistics row: the raw count minus the fixed count, so both
            // tables report identical NumObs and # Missing for a column.
            n_missing = n - n_used;

            double mean = ProLib.GStat.calc_Mean(n_used, data);
            double sd = ProLib.GStat.calc_Standard_Deviation(n_used, mean, data);
            double cv = ProLib.GStat.calc_Coefficient_of_Variation(mean, sd);

            // Each call takes a fraction between 0 and 1 over the n_used fixed values. The 0.25,
            // 0.50 and 0.75 results appear under the Q1, Q2 and Q3 labels.
            percentile05 = ProLib.GStat.calc_Percentile(n_used, 0.05, data);
            percentile10 = ProLib.GStat.calc_Percentile(n_used, 0.10, data);
            percentile20 = ProLib.GStat.calc_Percentile(n_used, 0.20, data);
            percentile25 = ProLib.GStat.calc_Percentile(n_used, 0.25, data);
            percentile50 = ProLib.GStat.calc_Percentile(n_used, 0.50, data);
            percentile75 = ProLib.GStat.calc_Percentile(n_used, 0.75, data);
            percentile80 = ProLib.GStat.calc_Percentile(n_used, 0.80, data);
            percentile90 = ProLib.GStat.calc_Percentile(n_used, 0.90, data);
            percentile95 = ProLib.GStat.calc_Percentile(n_used, 0.95, data);
            percentile99 = ProLib.GStat.calc_Percentile(n_used, 0.99, data);

            // The twelve cells hold the name, the two counts, and nine percentiles from the 10th
            // to the 99th. values[3] through values[11] line up with the header labels "10%ile"
            // through "99%ile".
            object[] values = new object[12];
            int[] columnWidths = { 2, 1, 1,  1, 1, 1, 1,  1, 1, 1, 1, 1 };
            char[] colAlignment = { 'r', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l' };
            values[0] = columnName;
            values[1] = ProLib.SForm.get_String(fullPrecision, (double)n_used);
            values[2] = ProLib.SForm.get_String(fullPrecision, (double)n_missing);
            values[3] = ProLib.SForm.get_String(fullPrecision, percentile10);
            values[4] = ProLib.SForm.get_String(fullPrecision, percentile20);
            values[5] = ProLib.SForm.get_String(fullPrecision, percentile25);
            values[6] = ProLib.SForm.get_String(fullPrecision, percentile50);
            values[7] = ProLib.SForm.get_String(fullPrecision, percentile75);
            values[8] = ProLib.SForm.get_String(fullPrecision, percentile80);
            values[9] = ProLib.SForm.get_String(fullPrecision, percentile90);
            values[10] = ProLib.SForm.get_String(fullPrecision, percentile95);
            values[11] = ProLib.SForm.get_String(fullPrecision, percentile99);
            outputF.PrintLine(values, columnWidths, colAlignment);
        }

        //========= Full Summary Statistics on ND = 0 - Log Transform
        public void Summary_Stats_No_NDs_Log(ISelectedData selectedData)
        {
            // Same sequence as the report on the values as read, with its own window name and
            // titles and the Log body methods. The transform is applied per row inside those
            // bodies, so the data arrays fetched here are untransformed.
            Output output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT,"Full_Log_Stats");
            IOutputFormatter outputF = output;

            Summary_Stats_No_NDs_Log_Header(outputF);

            int startIndex = 0;
            int groupCol = selectedData.GetGroupColVar();
            int[] indices = selectedData.GetXSelectedColIndices();
            string reportColumnName = "";
            string[] varNames;
            string[] groupNames = null;
            object[] rawData;
            double[] x = null;
            // The ISM full-data sentinel works the same way here: BIS_Full_Data becomes the first
            // row, and the loops start at 1.
            if (indices[0] == -1) // ISM Full Data
            {
                x = ProLib.BIS.BIS_Full_Data;
                startIndex = 1;
            }
            // Uses the same GetData call as the report on the values as read, so both reports list
            // the same columns.
            dal.GetData( indices, groupCol, out rawData, out varNames, out groupNames, true);
            // Only the length is used here, to choose between singular and plural titles.
            int count = rawData.Length;
            Summary_Stats_No_NDs_Log_Statistics_Header(count, outputF);
            if (indices[0] == -1) // ISM Full Data
            {
                Summary_Stats_No_NDs_Log_Statistics_Body("ISM Full Data", x, outputF);
            }
            for (int col = startIndex; col < rawData.Length; col++)
            {
                double[] rawDataArray = (double[])rawData[col];
                // Label format: "Name (Group)" when grouped, otherwise name and group concatenated
                // directly.
                reportColumnName = varNames[col]
                                 + ((groupCol == -1) ? "" : " (")
                                 + groupNames[col]
                                 + ((groupCol == -1) ? "" : ")");
                Summary_Stats_No_NDs_Log_Statistics_Body(reportColumnName,rawDataArray, outputF);
            }
            // The percentile table follows the statistics rows and lists the same columns in the
            // same order.
            Summary_Stats_No_NDs_Log_Percentile_Header(count, outputF);
            if (indices[0] == -1) // ISM Full Data
            {
                Summary_Stats_No_NDs_Log_Percentile_Body("ISM Full Data", x, outputF);
            }
            for (int col = startIndex; col < rawData.Length; col++)
            {
                double[] rawDataArray = (double[])rawData[col];
                reportColumnName = varNames[col]
                                 + ((groupCol == -1) ? "" : " (")
                                 + groupNames[col]
                                 + ((groupCol == -1) ? "" : ")");
                Summary_Stats_No_NDs_Log_Percentile_Body( reportColumnName,rawDataArray, outputF);
            }
            // The window is shown only after both tables are complete, and the log line is written
            // after that.
            output.Show();
            LogMessage.LogInformation("Generated Uncensored Log-Transformed General Statistics!");
        }
        /// <summary>
        /// Prints the same options block as the header for the values as read; only the title
        /// differs.
        /// </summary>
        private void Summary_Stats_No_NDs_Log_Header(IOutputFormatter outputF)
        {
            object[] outputValue = new object[2];
            int[] columnWidth = { 3, 9 };
            System.Drawing.FontStyle[] columnBold = { FontStyle.Bold, FontStyle.Bold };
            System.Drawing.FontStyle[] columnPlain = { FontStyle.Regular, FontStyle.Regular };
            System.Drawing.Color[] color = { Color.Black, Color.Black };
            System.Drawing.Color[] colorRed = { Color.Black, Color.Black };
            char[] alignment = { 'r', 'l' };

            outputValue[0] = "";
            outputValue[1] = "General Statistics on Uncensored Log-Transformed Data";
            outputF.PrintLine(outputValue, columnWidth, columnBold, color, alignment);
            outputF.PrintHeaderLine( "Date/Time of Computation",
                                     "LorriRa 5.2 " + ProLib.SForm.Date_Time_String );
            outputValue[0] = "User Selected Options";
            outputValue[1] = "";
            outputF.PrintLine(outputValue, columnWidth, columnBold, colorRed, alignment);
            outputValue[0] = "From File   ";
            outputValue[1] = pathName;
            outputF.PrintLine(outputValue, columnWidth, columnPlain, colorRed, alignment);
            outputValue[0] = "Full Precision   ";
            outputValue[1] = ((bool)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
            outputF.PrintLine(outputValue, columnWidth, columnPlain, colorRed, alignment);
            outputF.PrintBlankLine(12);
        }
        /// <summary>
        /// Prints the log statistics table's headings. The labels differ from the table for the
        /// values as read: Variance and Kurtosis take the places of Geo-Mean and SEM.
        /// </summary>
        private void Summary_Stats_No_NDs_Log_Statistics_Header(int count, IOutputFormatter outputF)
        {
            object[] outputValue = new object[1];
            int[] columnWidth1 = { 13 };
            System.Drawing.FontStyle[] columnBold1 = { FontStyle.Bold };
            System.Drawing.Color[] color1 = { Color.Black };
            char[] alignment1 = { 'c' };

            object[] values = new object[12];
            int[] columnWidths = { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

            System.Drawing.FontStyle[] colBoldStyle =
            {
                FontStyle.Bold, FontStyle.Bold, FontStyle.Bold,   FontStyle.Bold, FontStyle.Bold, FontStyle.Bold,
                FontStyle.Bold, FontStyle.Bold, FontStyle.Bold,   FontStyle.Bold, FontStyle.Bold, FontStyle.Bold
            };
            System.Drawing.FontStyle[] colNormStyle =
            {
                FontStyle.Regular, FontStyle.Regular, FontStyle.Regular,   FontStyle.Regular, FontStyle.Regular, FontStyle.Regular,
                FontStyle.Regular, FontStyle.Regular, FontStyle.Regular,   FontStyle.Regular, FontStyle.Regular, FontStyle.Regular
            };
            System.Drawing.Color[] colColor =
            {
                Color.Black, Color.Black, Color.Black,     Color.Black, Color.Black, Color.Black,
                Color.Black, Color.Black, Color.Black,     Color.Black, Color.Black, Color.Black,    Color.Black, Color.Black
            };
            char[] colAlignment = { 'c', 'c', 'c',  'c', 'c', 'c',  'c', 'c', 'c',   'c', 'c', 'c' };

            char[] alignment = { 'r', 'l', 'l',  'l', 'l', 'l',  'l', 'l', 'l',   'l', 'l', 'l' };
            string fileDes = "From File: " + fileName;

            outputF.PrintHeading( fileDes, 13, Color.Black );
            outputF.PrintHeading( "", 13, Color.Black );
            // The count only switches the title between plural and singular.
            if (count > 1)
            {
                outputValue[0] = "General Statistics for Uncensored Log-Transformed Data Sets";
            }
            else
            {
                outputValue[0] = "General Statistics for Uncensored Log-Transformed Dataset";
            }
            outputF.PrintLine(outputValue, columnWidth1, columnBold1, color1, alignment1);
            outputF.PrintSubHeading( "", 13, Color.Black );
            // This order must match Summary_Stats_No_NDs_Log_Statistics_Body: index 6 is Variance
            // and index 10 is Kurtosis.
            values[0] = "Variable";
            values[1] = "NumObs";
            values[2] = "# Missing";
            values[3] = "Minimum";
            values[4] = "Maximum";
            values[5] = "Mean";
            values[6] = "Variance";
            values[7] = "SD";
            values[8] = "MAD/0.675";
            values[9] = "Skewness";
            values[10] = "Kurtosis";
            values[11] = "CV";
            outputF.PrintLine(values, columnWidths, colBoldStyle, colColor, colAlignment);
        }
        /// <summary>
        /// Computes one row of log-scale statistics for a column. If the fixed data pass
        /// is_Log_Transformable, it logs them and prints a twelve-cell row of statistics. Otherwise
        /// it prints a five-cell warning row that reports the minimum of the untransformed data.
        /// </summary>
        private void Summary_Stats_No_NDs_Log_Statistics_Body( string columnName, 
                                                               double[] raw_dataArray, 
                                                               IOutputFormatter outputF)
        {
            int n = ProLib.PStat.calc_Number_Observations(raw_dataArray);
            int n_used = 0;
            int n_missing = 0;

            bool fullPrecision = (bool)varValTable[VAR.b_FULL_PRECISION];

            double minimum;
            double minimum0 = double.NaN;
            double maximum;
            double variance;
            double mean;
            double median;
            double sd;
            double mad_6745;
            double skewness;
            double kurtosis;
            double cv;

            // Entries are fixed first, so only the n_used retained values are tested and
            // transformed.
            double[] data = ProLib.PStat.get_Data_Fix_Data_Array(n, raw_dataArray);

            // following will realy calculate nV_used since there are no NDs
            n_used = n_missing = ProLib.PStat.calc_Number_Observations(data);

            n_used = ProLib.PStat.calc_Number_Observations(data);
            // Missing count is the raw count minus the fixed count. For example, 12 and 9 give 3.
            n_missing = n - n_used;

            // This one flag decides both which values are computed and, further down, which row
            // layout is printed.
            bool logTransFlag = ProLib.Test.is_Log_Transformable(n_used, data);
            if (logTransFlag)
            {

                // Every statistic in this branch uses logData, so minimum, maximum, mean and the
                // rest are on the log scale, not the original one.
                double[] logData = ProLib.Transform.get_Log_Transformed_Array(n_used, data);

                minimum = ProLib.GStat.calc_Minimum(n_used, logData);
                maximum = ProLib.GStat.calc_Maximum(n_used, logData);
                mean = ProLib.GStat.calc_Mean(n_used, logData);
                median = ProLib.GStat.calc_Median(n_used, logData);
                // Variance is stored in its own cell here, and SD is derived from it.
                variance = ProLib.GStat.calc_Variance(n_used, mean, logData);
                sd = ProLib.GStat.calc_Standard_Deviation(variance);
                mad_6745 = ProLib.GStat.calc_MAD_6745(n_used, median, logData);
                // Skewness and kurtosis each become NaN when their availability test on n_used and
                // sd says so.
                if (ProLib.Test.get_Skewness_NA_Flag(n_used, sd))
                {
                    skewness = double.NaN;
                }
                else
                {
                    skewness = ProLib.GStat.calc_Skewness(n_used, mean, sd, logData);
                }
                if (ProLib.Test.get_Kurtosis_NA_Flag(n_used, sd))
                {
                    kurtosis = double.NaN;
                }
                else
                {
                    kurtosis = ProLib.GStat.calc_Kurtosis(n_used, mean, sd, logData);
                }
                // CV is computed from the log-scale mean and SD.
                cv = ProLib.GStat.calc_CV(mean, sd);
            }
            else //// if (logTransFlag)
            {
                // Only the untransformed minimum is kept, for the warning text. Every log-scale
                // statistic is set to NaN.
                minimum0 = ProLib.GStat.calc_Minimum(n_used, data);

                minimum = maximum = variance = mean = median = sd = mad_6745 = skewness = kurtosis = cv = double.NaN;
            }


            // Picks the row layout: the full twelve-cell statistics row, or the warning row.
            if (logTransFlag)
            {
                object[] values = new object[12];
                // Same widths and alignment as the header, so the cells fall under their labels.
                int[] columnWidths = { 2, 1, 1,  1, 1, 1,  1, 1, 1, 1, 1, 1 };
                char[] colAlignment = { 'r', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l' };
                values[0] = columnName;
                values[1] = ProLib.SForm.get_String(fullPrecision, (double)n_used);
                values[2] = ProLib.SForm.get_String(fullPrecision, (double)n_missing);
                values[3] = ProLib.SForm.get_String(fullPrecision, minimum);
                values[4] = ProLib.SForm.get_String(fullPrecision, maximum);
                values[5] = ProLib.SForm.get_String(fullPrecision, mean);
                values[6] = ProLib.SForm.get_String(fullPrecision, variance);
                values[7] = ProLib.SForm.get_String(fullPrecision, sd);
                values[8] = ProLib.SForm.get_String(fullPrecision, mad_6745);
                values[9] = ProLib.SForm.get_String(fullPrecision, skewness);
                values[10] = ProLib.SForm.get_String(fullPrecision, kurtosis);
                values[11] = ProLib.SForm.get_String(fullPrecision, cv);
                outputF.PrintLine(values, columnWidths, colAlignment);
            }
            else //// if (logTransFlag)
            {
                object[] values1 = new object[5];
                // The five widths add up to 13 (2+1+1+3+6), the same total as the twelve-cell
                // layout (2 plus eleven 1s), so the warning row spans the table. The last cell is
                // bold and red.
                int[] columnWidths1 = { 2, 1, 1, 3, 6 };
                System.Drawing.FontStyle[] columnStyle1 =
                { FontStyle.Regular,  FontStyle.Regular, FontStyle.Regular,  FontStyle.Regular,FontStyle.Bold };
                System.Drawing.Color[] columnColor1 =
                { Color.Black,   Color.Black, Color.Black,  Color.Black, Color.Red };
                char[] alignment1 = { 'r', 'l', 'l', 'c', 'c' };

                values1[0] = columnName;
                values1[1] = ProLib.SForm.get_String(fullPrecision, (double)n_used);
                values1[2] = ProLib.SForm.get_String(fullPrecision, (double)n_missing);
                // Reports the untransformed minimum, formatted with the same precision setting as
                // the other cells.
                values1[3] = "Minimum Data Value = " + ProLib.SForm.get_String(fullPrecision, minimum0);
                // A negative minimum, such as -2.0, selects the "< Zero" text. Any other value,
                // including 0.0 and NaN (since NaN < 0.0 is false), selects the "= Zero" text.
                if (minimum0 < 0.0)
                {
                    values1[4] = "Dataset contains values < Zero (0.0) - Can't Log Transform!";
                }
                else ////if (minimum0 < 0.0)
                {
                    values1[4] = "Dataset contains values = Zero (0.0) - Can't Log Transform!";
                }
                outputF.PrintLine(values1, columnWidths1, columnStyle1, columnColor1, alignment1);
            }
        }
        /// <summary>
        /// Prints the log percentile table's headings. The labels and layout are the same as the
        /// percentile table for the values as read; only the titles say Log-Transformed.
        /// </summary>
        private void Summary_Stats_No_NDs_Log_Percentile_Header(int count, IOutputFormatter outputF)
        {
            object[] outputValue = new object[1];
            int[] columnWidth1 = { 12 };
            System.Drawing.FontStyle[] columnBold1 = { FontStyle.Bold };
            System.Drawing.Color[] color1 = { Color.Black };
            char[] alignment1 = { 'c' };

            object[] values = new object[12];
            int[] columnWidths = { 2, 1, 1, 1, 1,  1, 1, 1, 1, 1, 1, 1 };

            System.Drawing.FontStyle[] colBoldStyle =
            {
                FontStyle.Bold, FontStyle.Bold, FontStyle.Bold,   FontStyle.Bold, FontStyle.Bold, FontStyle.Bold,
                FontStyle.Bold, FontStyle.Bold, FontStyle.Bold,   FontStyle.Bold, FontStyle.Bold, FontStyle.Bold
            };
            System.Drawing.FontStyle[] colNormStyle =
            {
                FontStyle.Regular, FontStyle.Regular, FontStyle.Regular,   FontStyle.Regular, FontStyle.Regular, FontStyle.Regular,
                FontStyle.Regular, FontStyle.Regular, FontStyle.Regular,   FontStyle.Regular, FontStyle.Regular, FontStyle.Regular
            };
            System.Drawing.Color[] colColor =
            {
                Color.Black, Color.Black, Color.Black,  Color.Black, Color.Black, Color.Black,
                Color.Black, Color.Black, Color.Black,  Color.Black, Color.Black, Color.Black, Color.Black, Color.Black
            };
            char[] colAlignment = { 'c', 'c', 'c', 'c', 'c',  'c', 'c', 'c', 'c',   'c', 'c', 'c' };

            char[] alignment = { 'r', 'l', 'l', 'l', 'l',  'l', 'l', 'l', 'l',   'l', 'l', 'l' };

            // No file-name heading here, because it was printed once above the log statistics
            // table.
            outputF.PrintSubHeading("", 13, Color.Black);
            if (count > 1)
            {
                outputValue[0] = "Percentiles for Uncensored Log-Transformed Data Sets";
            }
            else
            {
                outputValue[0] = "Percentiles for Uncensored Log-Transformed Dataset";
            }
            outputF.PrintLine(outputValue, columnWidth1, columnBold1, color1, alignment1);
            outputF.PrintSubHeading("", 13, Color.Black);
            // This label order has to match the cells that the log percentile rows fill.
            values[0] = "Variable";
            values[1] = "NumObs";
            values[2] = "# Missing";
            values[3] = "10%ile";
            values[4] = "20%ile";
            values[5] = "25%ile(Q1)";
            values[6] = "50%ile(Q2)";
            values[7] = "75%ile(Q3)";
            values[8] = "80%ile";
            values[9] = "90%ile";
            values[10] = "95%ile";
            values[11] = "99%ile";
            outputF.PrintLine(values, columnWidths, colBoldStyle, colColor, colAlignment);
        }
    }
}
