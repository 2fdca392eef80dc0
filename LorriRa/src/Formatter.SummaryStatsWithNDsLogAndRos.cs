/*
 * Prints three log-scale summary tables for data with non-detects and adds ROS-imputed columns to
 * a worksheet. Each table has a Header method that prints its title and column names, and a Body
 * method that prints one row for one variable. Every Body runs the raw values through DataFix or
 * PStat, counts detects and missing values, and tests whether the data can be log-transformed;
 * that test chooses between a full statistics row and a short message row. Normal_ROS and
 * Gamma_ROS fetch each selected column or group through dal, check it, and write the ROS result
 * back as new columns.
 */
using ProLib;
using System;
using System.Drawing;

namespace LorriRa
{
    /// <summary>
    /// "Formatter" represents the type that generates reports that
    ///      will be output to the Results Window and standard
    ///      Excel Workbook.
    /// </summary>
    public partial class Formatter
    {
       
        #region Private Methods

        /// <summary>
        /// Print header for the KM statistics and Data
        /// </summary>
        /// <param name="count"></param>
        /// <param name="outputF"></param>
        /// 
        private void Summary_Stats_wNDs_Log_KM_Statistics_Header(int count, IOutputFormatter outputF)
        { 
            // Single title cell with width 12. Its text is filled in below once count has decided
            // between singular and plural wording.
            object[] heading1 = new object[] { "" };
            int[] length_heading1 = new int[] { 12 };

            System.Drawing.FontStyle[] fontStyle_heading1 = new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold };
            System.Drawing.Color[] colors_heading1 = new System.Drawing.Color[] { System.Drawing.Color.Black };
            char[] alignment_heading1 = new char[] { 'c' };

            object[] heading2 = new object[] { "", "" };
            int[] length_heading2 = new int[] { 5, 8 };

            System.Drawing.FontStyle[] fontStyle_heading2 = new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold };
            System.Drawing.Color[] colors_heading2 = new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black };
            char[] alignment_heading2 = new char[] { 'c', 'c' };

            // These column names must stay in the same order as the cells that
            // Summary_Stats_wNDs_Log_KM_Statistics_Body puts in its results array, or values will
            // print under the wrong heading.
            object[] subHeading = new object[] { "Variable", "NumObs", "# Missing", "Num Ds", "NumNDs", "% NDs", "Min ND", "Max ND", "KM Mean", "KM Var", "KM SD", "KM CV" };
            int[] length_subHeading = new int[] { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

            System.Drawing.FontStyle[] fontStyle_subHeading = new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
            System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
            System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
            System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold };

            System.Drawing.FontStyle[] fontStyle_detail = new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
            System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
            System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
            System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold };

            
            
            System.Drawing.Color[] colors_subHeading = new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black,
            System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black,
            System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black,
            System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black};

            char[] alignment_subHeading = new char[] { 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c' };
            char[] alignment_detail = new char[] { 'r', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l' };
                        
            // fileName is class state, not a parameter. It must be set before this header is
            // printed, because it becomes the first heading line, followed by a blank heading
            // line.
            string content = "From File: " + fileName;
            outputF.PrintHeading(content, 13, System.Drawing.Color.Black);
            outputF.PrintHeading("", 13, System.Drawing.Color.Black);
            // When count is greater than 1, several data sets are being reported, so the title
            // says "Data Sets"; a single set gets "Datasets".
            if (count > 1)
            {
                heading1[0] = "General Statistics for Log-Transformed Censored Data Sets (with NDs) using Kaplan Meier Method";
            }
            else
            {
                heading1[0] = "General Statistics for Log-Transformed Censored Datasets (with NDs) using Kaplan Meier Method";
            }
            // This overload takes one width, font style, color and alignment per cell. The
            // heading1 arrays each hold exactly one entry to match the single title cell.
            outputF.PrintLine(heading1, length_heading1, fontStyle_heading1, colors_heading1, alignment_heading1);
            // A blank sub-heading 13 units wide separates the title from the column-name row.
            outputF.PrintSubHeading("", 13, System.Drawing.Color.Black);
            // These assignments write the same text the array initializer already holds. Because
            // they run last, the names printed are the ones set here, so a rename has to be made
            // in both places to stay consistent.
            subHeading[0] = "Variable";
            subHeading[1] = "NumObs";
            subHeading[2] = "# Missing";
            subHeading[3] = "Num Ds";
            subHeading[4] = "NumNDs";
            subHeading[5] = "% NDs";
            subHeading[6] = "Min ND";
            subHeading[7] = "Max ND";
            subHeading[8] = "KM Mean";
            subHeading[9] = "KM Var";
            subHeading[10] = "KM SD";
            subHeading[11] = "KM CV";
            outputF.PrintLine(subHeading, length_subHeading, fontStyle_subHeading, colors_subHeading, alignment_subHeading);
        }

        /// <summary>
        /// Prints one Kaplan-Meier row for a single column. It cleans the raw values, derives
        /// counts and the percentage of NDs, and then either prints KM statistics of the
        /// log-transformed values or a row that says the data could not be log-transformed.
        /// </summary>
        private void Summary_Stats_wNDs_Log_KM_Statistics_Body(string columnName, double[] raw_dataArray, double[] raw_detectArray, IOutputFormatter outputF)
        {
            int    observedCount;
            int    missingCount;
            int    detectCount;
            int    nondetectCount;
            double percentNDs;

            double  minOfND;
            double  maxOfND;
            double  kmMean;
            double  kmStdDev;
            double  kmVariance;
            double  kmSEM;
            double  kmCV;

            // The full-precision setting comes from the shared varValTable and is passed to every
            // SForm.get_String call below, so one switch controls the number format of every cell
            // in the row.
            bool showFullPrecision = (bool)varValTable[VAR.b_FULL_PRECISION];

            double[] detectArray = null;
            double[] dataArray    = null;
            double[] logDataArray = null;
            string[] fixedFlags = null;

            // totalCount is the raw array length, so it includes entries that DataFix does not
            // count as observed. That difference becomes the "# Missing" column.
            int totalCount = raw_dataArray.Length;
            // DataFix returns the count of usable values and the matching data and detect arrays.
            // All later calls take observedCount and these arrays, never the raw ones.
            DC.DataFix(raw_dataArray, raw_detectArray, out observedCount, out dataArray, out detectArray,out fixedFlags);
            // Example: 20 raw entries of which DataFix keeps 17 gives observedCount 17 and
            // missingCount 3.
            missingCount   = totalCount - observedCount;
            detectCount    = NDStat.get_Detect_Count(observedCount, detectArray);
            nondetectCount = NDStat.get_Nondetect_Count(observedCount, detectArray);
           
            // The (double) cast makes the division floating point. Example: 4 NDs out of 16
            // observed gives 25.0, printed later as "25.00%"; with integer math, 1 out of 3 would
            // become 33 instead of 33.33. If observedCount is 0 and there are no NDs, 0.0/0 gives
            // NaN.
            percentNDs = (double)100 * nondetectCount / observedCount;
           
            // Both branches print the counts and the % NDs. Only the transformable branch computes
            // any log-scale statistics.
            if (Test.is_Log_Transformable(observedCount, dataArray))
            {
                // The log array holds observedCount values and lines up index by index with
                // detectArray. That pairing is what lets the ND minimum, the ND maximum and the KM
                // calls tell detects from non-detects.
                logDataArray = Transform.get_Log_Transformed_Array(observedCount, dataArray);

                // The minimum and maximum ND are taken from the log values, so they are reported
                // on the log scale like the rest of the row.
                minOfND = NDStat.calc_Minimum_Nondetect(observedCount, logDataArray, detectArray);
                maxOfND = NDStat.calc_Maximum_Nondetect(observedCount, logDataArray, detectArray);

                // If either array is null, the method logs an error naming the column and returns
                // without printing a row for it.
                if (logDataArray == null || detectArray == null)
                {
                    LogMessage.LogError("Unable to process Data! Please check column: " + columnName);
                    return;
                }


               
                // Every KM statistic is computed from the same log values and detect flags, so the
                // mean, SD, variance and CV in the row all describe the log-transformed data.
                kmMean = KM.calc_Kaplan_Meier_Mean(observedCount, logDataArray, detectArray);
                kmStdDev = KM.calc_Kaplan_Meier_Standard_Deviation(observedCount, logDataArray, detectArray);
                kmVariance = KM.calc_Kaplan_Meier_Variance(observedCount, logDataArray, detectArray);
                kmSEM = KM.calc_Kaplan_Meier_SEM(observedCount, logDataArray, detectArray);
                // The CV is derived from the KM mean and KM SD just computed, rather than from
                // ordinary sample moments.
                kmCV = GStat.calc_CV(kmMean, kmStdDev);

                // There are twelve cells, in the same order as the KM header: the counts first,
                // then % NDs, the ND range and the KM moments. The % NDs cell is built by hand
                // with "F2", which gives two decimals (for example 12.5 becomes "12.50"), and two
                // leading spaces.
                object[] results = new object[]{columnName,
                                        SForm.get_String(showFullPrecision, observedCount),
                                        SForm.get_String(showFullPrecision, missingCount),
                                        SForm.get_String(showFullPrecision, detectCount),
                                        SForm.get_String(showFullPrecision, nondetectCount),
                                        "  " + percentNDs.ToString("F2") + "%",
    
                                        SForm.get_String(showFullPrecision, minOfND),
                                        SForm.get_String(showFullPrecision, maxOfND),
                                        SForm.get_String(showFullPrecision, kmMean),
                                        SForm.get_String(showFullPrecision, kmVariance),
                                        SForm.get_String(showFullPrecision, kmStdDev),
                                        SForm.get_String(showFullPrecision, kmCV)
                                        };

                int[] length_heading = new int[] { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

                System.Drawing.FontStyle[] fontStyle_heading = new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
                System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
                System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
                System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold };

                System.Drawing.FontStyle[] fontStyle_detail = new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
                System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
                System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
                System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold };

                System.Drawing.Color[] colors = new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black,
                System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black,
                System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black,
                System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black};

                // The first cell, the variable name, is right-aligned and every statistic is
                // left-aligned. PrintLine here receives only widths and alignment.
                char[] alignment = new char[] { 'r', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l' };

                outputF.PrintLine(results, length_heading, alignment);
            }
            else
            {
                // The widths add up to 13 units (2+1+1+1+1+1+6), so the 6-unit message fills the
                // space the statistics columns would take and the row lines up with the header.
                int[] lengthArray = new int[] { 2, 1, 1, 1, 1, 1, 6 };
                // The message takes the place of all six statistics columns, so the counts and %
                // NDs stay in the same columns as in a full row.
                outputF.PrintSevenColumnLine(lengthArray,
                   columnName,
                   SForm.get_String(showFullPrecision, observedCount),
                   SForm.get_String(showFullPrecision, missingCount),
                   SForm.get_String(showFullPrecision, detectCount),
                   SForm.get_String(showFullPrecision, nondetectCount),
                    "  " + percentNDs.ToString("F2") + "%",
                   "Unable to Log-Transform Dataset!");
            }
            
        }

        /// <summary>
        /// Print header for the General statistics and Data
        /// </summary>
        /// <param name="count"></param>
        /// <param name="outputF"></param>
        /// 
        private void Summary_Stats_wNDs_Log_Statistics_Header(int count, IOutputFormatter outputF)
        {
            // Title cell for the detected-only table; its text depends on count, as in the KM
            // header.
            object[] heading1 = new object[] { "" };
            int[] length_heading1 = new int[] { 12 };

            System.Drawing.FontStyle[] fontStyle_heading1 = new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold };
            System.Drawing.Color[] colors_heading1 = new System.Drawing.Color[] { System.Drawing.Color.Black };
            char[] alignment_heading1 = new char[] { 'c' };

            object[] heading2 = new object[] { "", "" };
            int[] length_heading2 = new int[] { 5, 8 };

            System.Drawing.FontStyle[] fontStyle_heading2 = new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold };
            System.Drawing.Color[] colors_heading2 = new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black };
            char[] alignment_heading2 = new char[] { 'c', 'c' };

            // These names must match the order of the results array in
            // Summary_Stats_wNDs_Log_Statistics_Body, cell for cell.
            object[] subHeading = new object[] { "Variable", "NumObs", "# Missing", "Minimum", "Maximum", "Mean", "Median", "Var", "SD", "MAD/0.675", "Skewness", "CV" };
            int[] length_subHeading = new int[] { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

            System.Drawing.FontStyle[] fontStyle_subHeading = new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
            System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
            System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
            System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold };

            System.Drawing.FontStyle[] fontStyle_detail = new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
            System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
            System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
            System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold };
           
            System.Drawing.Color[] colors_subHeading = new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black,
            System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black,
            System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black,
            System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black};

            char[] alignment_subHeading = new char[] { 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c' };
            char[] alignment_detail = new char[] { 'r', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l' };
          
            outputF.PrintBlankLine(13);
            // A count greater than 1 selects the plural "Data Sets" wording.
            if (count > 1)
            {
                heading1[0] = "General Statistics for Log-Transformed Data Sets using Detected Data Only";
            }
            else
            {
                heading1[0] = "General Statistics for Log-Transformed Dataset using Detected Data Only";
            }
            outputF.PrintLine(heading1, length_heading1, fontStyle_heading1, colors_heading1, alignment_heading1);
            outputF.PrintSubHeading("", 13, System.Drawing.Color.Black);
            
            // These assignments repeat the initializer values and are the last to set them, so
            // they decide what gets printed.
            subHeading[0] = "Variable";
            subHeading[1] = "NumObs";
            subHeading[2] = "# Missing";
            subHeading[3] = "Minimum";
            subHeading[4] = "Maximum";
            subHeading[5] = "Mean";
            subHeading[6] = "Median";
            subHeading[7] = "Var";
            subHeading[8] = "SD";
            subHeading[9] = "MAD/0.675";
            subHeading[10] = "Skewness";
            subHeading[11] = "CV";
            outputF.PrintLine(subHeading, length_subHeading, fontStyle_subHeading, colors_subHeading, alignment_subHeading);
        }

        /// <summary>
        /// Prints one row of ordinary statistics computed from the log of the detected values only.
        /// When the column cannot be log-transformed, it prints a row that reports the minimum
        /// value instead.
        /// </summary>
        private void Summary_Stats_wNDs_Log_Statistics_Body(string columnName, double[] raw_dataArray, double[] raw_detectArray, IOutputFormatter outputF)
        {
            int observedCount;
            int totalCount;
            int detectCount;
            int missingCount;
            int nondetectCount;
          

            bool showFullPrecision = (bool)varValTable[VAR.b_FULL_PRECISION];

            double minimum;
            double maximum;
            double mean;
            double median;
            double variance;
            double stdDev;
            double CV;
            double MAD;
            double skewness;
            double percentNDs;

            double[] detectArray = null, dataArray = null, obsDataArray = null;
            double[] logObsDataArray = null;
            string[] fixedFlags = null;
            // totalCount here comes from PStat.calc_Number_Observations, not from the array length
            // as in the KM body, and it is the base for missingCount below.
            totalCount = PStat.calc_Number_Observations(raw_dataArray);
            DC.DataFix(raw_dataArray, raw_detectArray, out observedCount, out dataArray, out detectArray, out fixedFlags);
            // A null array from DataFix ends processing for this column with a logged error,
            // before any count is taken.
            if (dataArray == null || detectArray == null)
            {
                LogMessage.LogError("Unable to process Data! Please check column: " + columnName);
                return;
            }
            // Example: 12 counted raw observations with 10 kept by DataFix gives 2 missing.
            missingCount = totalCount - observedCount;
            detectCount = NDStat.get_Detect_Count(observedCount, detectArray);
            nondetectCount = NDStat.get_Nondetect_Count(observedCount, detectArray);

            percentNDs = (double)100 * nondetectCount / observedCount;

            // obsDataArray holds only the detected values. Every statistic below is computed over
            // detectCount values, not observedCount.
            obsDataArray = Transform.get_Observed_Data_Array(observedCount, dataArray, detectArray);

            // The transformability test looks at all observed values, NDs included, even though
            // only detects are transformed. A column can therefore fall into the message branch
            // because of a non-detect value.
            if (Test.is_Log_Transformable(observedCount, dataArray))
            {
                // The log transform is applied to the detected values only, so minimum, maximum
                // and every moment below are on the log scale.
                logObsDataArray = Transform.get_Log_Transformed_Array(detectCount, obsDataArray);
                minimum = GStat.calc_Minimum(detectCount, logObsDataArray);
                maximum = GStat.calc_Maximum(detectCount, logObsDataArray);

                mean = GStat.calc_Mean(detectCount, logObsDataArray);
                median = GStat.calc_Median(detectCount, logObsDataArray);
                // Variance needs the mean just computed, the SD is derived from the variance, and
                // the CV from the mean and SD. This order of calls cannot be rearranged.
                variance = GStat.calc_Variance(detectCount, mean, logObsDataArray);
                stdDev = GStat.calc_Standard_Deviation(variance);
                CV = GStat.calc_CV(mean, stdDev);
                // MAD is computed around the median from the line above; the header labels this
                // column "MAD/0.675".
                MAD = GStat.calc_MAD_6745(detectCount, median, logObsDataArray);

                // When get_Skewness_NA_Flag is true for this detectCount and SD, skewness is set
                // to NaN instead of being computed, and SForm then formats that NaN like any other
                // value.
                if (Test.get_Skewness_NA_Flag(detectCount, stdDev))
                {
                    skewness = double.NaN;
                }
                else
                {
                    skewness = GStat.calc_Skewness(detectCount, mean, stdDev, logObsDataArray);
                }

               


                // The "NumObs" cell holds detectCount, not observedCount, because every statistic
                // in this row is based on the detected values alone.
                object[] results = new object[]{columnName,
                                        SForm.get_String(showFullPrecision, detectCount),
                                        SForm.get_String(showFullPrecision, missingCount),
                                        SForm.get_String(showFullPrecision, minimum),
                                        SForm.get_String(showFullPrecision, maximum),
                                        SForm.get_String(showFullPrecision, mean),
                                        SForm.get_String(showFullPrecision, median),
                                        SForm.get_String(showFullPrecision, variance),
                                        SForm.get_String(showFullPrecision, stdDev),
                                        SForm.get_String(showFullPrecision, MAD),
                                        SForm.get_String(showFullPrecision, skewness),
                                        SForm.get_String(showFullPrecision, CV)
                                        };

                // Twelve widths, one for each result cell. The name gets 2 units and each
                // statistic gets 1.
                int[] length_heading = new int[] { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

                char[] alignment = new char[] { 'r', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l' };

                outputF.PrintLine(results, length_heading, alignment);
            }
            else
            {
                // The minimum is taken over all observed values on the original scale, so the
                // message shows the value the log test was checking.
                minimum = GStat.calc_Minimum(observedCount, dataArray);

                // The widths total 13 units (2+1+2+8). The message sits in the last, wide cell and
                // extends past the statistics columns.
                int[] lengthArray = new int[] { 2, 1, 2, 8 };
                outputF.PrintFourColumnLine(lengthArray,
                     columnName,
                     SForm.get_String(showFullPrecision, detectCount),
                     SForm.get_String(showFullPrecision, missingCount),
                     "Data was not Log-Transformable - Minimum value was " + SForm.get_String(showFullPrecision, minimum).Trim());
            }
        }


        /// <summary>
        /// Print header for the General statistics and Data
        /// </summary>
        /// <param name="count"></param>
        /// <param name="outputF"></param>
        /// 
        private void Summary_Stats_wNDs_Log_Percentile_Header(int count, IOutputFormatter outputF)
        {
            // Title cell; the text set below does not depend on count.
            object[] heading1 = new object[] { "" };
            int[] length_heading1 = new int[] { 12 };

            System.Drawing.FontStyle[] fontStyle_heading1 = new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold };
            System.Drawing.Color[] colors_heading1 = new System.Drawing.Color[] { System.Drawing.Color.Black };
            char[] alignment_heading1 = new char[] { 'c' };

            // Percentile column names, in the same order as the results cells in
            // Summary_Stats_wNDs_Log_Percentile_Body.
            object[] subHeading = new object[] { "Variable", "NumObs", "# Missing", "10%ile", "20%ile", "25%ile(Q1)", "50%ile(Q2)", "75%ile(Q3)", "80%ile",
             "90%ile", "95%ile", "99%ile" };
            int[] length_subHeading = new int[] { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

            System.Drawing.FontStyle[] fontStyle_subHeading = new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
            System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
            System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold };

            System.Drawing.FontStyle[] fontStyle_detail = new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold,
            System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold };
          

            System.Drawing.Color[] colors_subHeading = new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black,
            System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black,
            System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black,
            System.Drawing.Color.Black, System.Drawing.Color.Black };

            char[] alignment_subHeading = new char[] { 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c', 'c',
            'c', 'c', 'c' };
            char[] alignment_detail = new char[] { 'r', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l' };

            // The title is printed between two blank 13-unit sub-headings, so the table is set off
            // from the one above it.
            outputF.PrintSubHeading("", 13, System.Drawing.Color.Black);
            heading1[0] = "Percentiles using all Detects (Ds) and Non-Detects (NDs) on Log-Transformed Data";
            outputF.PrintLine(heading1, length_heading1, fontStyle_heading1, colors_heading1, alignment_heading1);
            outputF.PrintSubHeading("", 13, System.Drawing.Color.Black);
         
            subHeading[0] = "Variable";
            subHeading[1] = "NumObs";
            subHeading[2] = "# Missing";
            
            subHeading[3] = "10%ile";
            subHeading[4] = "20%ile";
            subHeading[5] = "25%ile(Q1)";
            subHeading[6] = "50%ile(Q2)";
            subHeading[7] = "75%ile(Q3)";
            subHeading[8] = "80%ile";
            subHeading[9] = "90%ile";
            subHeading[10] = "95%ile";
            subHeading[11] = "99%ile";
            outputF.PrintLine(subHeading, length_subHeading, fontStyle_subHeading, colors_subHeading, alignment_subHeading);
        }

        /// <summary>
        /// Prints one row of percentiles of the log-transformed values. The detect column is never
        /// read, so NDs count at their reported values along with the detects.
        /// </summary>
        private void Summary_Stats_wNDs_Log_Percentile_Body(string columnName, double[] raw_dataArray, double[] raw_detectArray, IOutputFormatter outputF)
        {
            int observedCount;
            int detectCount;
            int missingCount;
          

            bool showFullPrecision = (bool)varValTable[VAR.b_FULL_PRECISION];

            double p05;
            double p10;
            double p20;
            double p25;
            double median;
            double p75;
            double p80;
            
            double p90;
            double p95;
            double p99;
            double mean;
            double stdDev;
            double CV;
            // raw_detectArray is not used anywhere in this method; all counts come from the data
            // column alone.
            int totalCount = PStat.calc_Number_Observations(raw_dataArray);
            // get_Data_Fix_Data_Array cleans only the values, and observedCount is then recounted
            // from the cleaned array.
            double[] dataArray = PStat.get_Data_Fix_Data_Array(totalCount, raw_dataArray);
            observedCount = PStat.calc_Number_Observations(dataArray);
            // Because no detect flags are read, every observed value is treated as a detect, so
            // the "NumObs" cell equals observedCount.
            detectCount = observedCount;
            // Example: 15 raw observations with 14 left after the fix gives 1 missing.
            missingCount = totalCount - observedCount;
           
            mean = GStat.calc_Mean(observedCount, dataArray);
            stdDev = GStat.calc_Standard_Deviation(observedCount, mean, dataArray);
            CV = GStat.calc_CV(mean, stdDev);

            // If the test fails, no percentiles are computed and a four-cell message row is
            // printed instead.
            if (Test.is_Log_Transformable(observedCount, dataArray))
            {
                double[] logdataArray = Transform.get_Log_Transformed_Array(observedCount, dataArray);
                 // Each call takes a fraction between 0 and 1 (0.1 for the 10th percentile, 0.5
                 // for the median) over the observedCount log values.
                 p05 = GStat.calc_Percentile(observedCount, 0.05, logdataArray);
                 p10 = GStat.calc_Percentile(observedCount, 0.1, logdataArray);
                 p20 = GStat.calc_Percentile(observedCount, 0.2, logdataArray);
                 p25 = GStat.calc_Percentile(observedCount, 0.25, logdataArray);
                 median = GStat.calc_Percentile(observedCount, 0.5, logdataArray);
                 p75 = GStat.calc_Percentile(observedCount, 0.75, logdataArray);
                 p80 = GStat.calc_Percentile(observedCount, 0.8, logdataArray);
                 p90 = GStat.calc_Percentile(observedCount, 0.9, logdataArray);
                 p95 = GStat.calc_Percentile(observedCount, 0.95, logdataArray);
                 p99 = GStat.calc_Percentile(observedCount, 0.99, logdataArray);

                // Twelve cells: the name, two counts and nine percentiles from 10% to 99%,
                // matching the header columns one for one.
                object[] results = new object[]{columnName,
                                        SForm.get_String(showFullPrecision, detectCount),
                                        SForm.get_String(showFullPrecision, missingCount),

                                        SForm.get_String(showFullPrecision, p10),
                                        SForm.get_String(showFullPrecision, p20),
                                        SForm.get_String(showFullPrecision, p25),
                                        SForm.get_String(showFullPrecision, median),
                                        SForm.get_String(showFullPrecision, p75),
                                        SForm.get_String(showFullPrecision, p80),
                                        SForm.get_String(showFullPrecision, p90),
                                        SForm.get_String(showFullPrecision, p95),
                                        SForm.get_String(showFullPrecision, p99),
                    };

                // One width per result cell, with 2 units for the name and 1 for each percentile.
                int[] length_heading = new int[] { 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

                char[] alignment = new char[] { 'r', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l' };

                outputF.PrintLine(results, length_heading, alignment);
            }
            else
            {
                // The widths total 13 units (2+1+1+9), so the message takes the whole width of the
                // percentile columns.
                int[] lengthArray = new int[] { 2, 1, 1, 9 };
                outputF.PrintFourColumnLine(lengthArray,
                     columnName,
                     SForm.get_String(showFullPrecision, detectCount),
                     SForm.get_String(showFullPrecision, missingCount),
                     "Unable to Log-Transform Data");
            }
           
            
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Normal_ROS() generates a new column in the Worksheet with Robust ROS imputed for NDs
        /// using Normal Distribution.
        /// </summary>
        /// <param name="selectedData">Indexes and Groups</param>
        /// <param name="ws">Current Worksheet.</param>
        public void Normal_ROS(ISelectedData selectedData, Worksheet ws)
        {
            // The percentile and quantile columns are added only when the matching display
            // settings are true. The main NROS column is always attempted.
            bool showQuantile = (bool)varValTable[VAR.b_Display_NROS_Quantiles];
            bool showPercentile = (bool)varValTable[VAR.b_Display_NROS_Percentiles];

            int observedCount;
            // groupColumnIndex is -1 when no group column is selected; the name-building ternaries
            // below test for exactly that value.
            int groupColumnIndex = selectedData.GetGroupColVar();
            int[] dataColIndexes = selectedData.GetXSelectedColIndices();
            int[] detectColIndexes = selectedData.GetDetectColIndices();
            object[] XArrays;
            object[] YArrays;

            double[] dataArray = null;
            double[] detectArray = null;
            string[] fixedFlags = null;

            string[] colNames;
            string[] gNames;

            // GetData fills parallel arrays: XArrays[i] and YArrays[i] hold the values and detect
            // flags for one column (or one column and group), with colNames[i] and gNames[i]
            // naming it.
            dal.GetData(dataColIndexes, detectColIndexes, groupColumnIndex, out XArrays, out YArrays, out colNames, out gNames, true);

            // Each pass handles one column or column/group pair. A failed check moves on to the
            // next pass with continue.
            for (int index = 0; index < XArrays.Length; index++)
            {
                double[] data = (double[])XArrays[index];
                double[] detect = (double[])YArrays[index];

                // DataFix runs again on each pair, and its outputs are the only arrays passed to
                // ROS.
                DC.DataFix(data, detect, out observedCount, out dataArray, out detectArray, out fixedFlags);


                // A null array, or more values than detect flags, means the pair cannot be matched
                // row by row, so an error is logged and the pair is skipped.
                if (dataArray == null || detectArray == null || dataArray.Length > detectArray.Length)
                {
                    LogMessage.LogError("Unable to generate ROS Data.  Please Check Data for " + colNames[index] + (groupColumnIndex == -1 ? "" : " (") + gNames[index] + (groupColumnIndex == -1 ? "" : ")"));
                    continue;
                }

                // With no detected values there is nothing to fit, so the pair is skipped with an
                // error.
                if (NDStat.get_Detect_Count(observedCount, detectArray) < 1)
                {
                    LogMessage.LogError("All Values are reported as NDs, Unable to generate ROS Data.  Please Check Data for " + colNames[index] + (groupColumnIndex == -1 ? "" : " (") + gNames[index] + (groupColumnIndex == -1 ? "" : ")"));
                    continue;
                }
                // If DataFix shortened either array, the pair is skipped with an information
                // message. ROS therefore only runs on arrays as long as the input that GetData
                // returned.
                if (dataArray.Length < data.Length || detectArray.Length < detect.Length)
                {
                    LogMessage.LogInformation("Bad Data was removed.  Please Check Data for " + colNames[index] + (groupColumnIndex == -1 ? "" : " (") + gNames[index] + (groupColumnIndex == -1 ? "" : ")"));
                    continue;
                }

                double[] quantileArray = null, percentileArray = null;
                // Besides the imputed values, this call returns percentile and quantile arrays
                // through out parameters; those fill the optional columns below.
                double[] arrayOfROSData = ROS.get_ROS_Normal_Position_Array(false, observedCount, dataArray, detectArray, out percentileArray, out quantileArray);

                // With a group selected, the name is the prefix, the column name and the group in
                // parentheses. For example, column "Lead" in group "Well1" gives "NROS_Lead
                // (Well1)".
                string colROSName = "NROS_" + colNames[index] + (groupColumnIndex == -1 ? "" : " (") + gNames[index] + (groupColumnIndex == -1 ? "" : ")");
                string colPercentileName = "NROS_Percentile_" + colNames[index] + (groupColumnIndex == -1 ? "" : " (") + gNames[index] + (groupColumnIndex == -1 ? "" : ")");
                string colQuantileName = "NROS_Quantile_" + colNames[index] + (groupColumnIndex == -1 ? "" : " (") + gNames[index] + (groupColumnIndex == -1 ? "" : ")");

                // A null ROS result logs a warning and returns from the whole method, so any
                // remaining columns or groups are not processed.
                if (arrayOfROSData != null)
                {
                    // isValidColumnName decides whether the column may be added. When it is false,
                    // the log reports that the name already exists and nothing is written.
                    if (dal.isValidColumnName(colROSName))
                    {
                        dal.AddColumn(colROSName, arrayOfROSData);
                        LogMessage.LogInformation("Generated Normal ROS Imputed ND Data in Column: " + colROSName);
                        // The worksheet is marked as modified after each column that is added.
                        ws.Is_Modified();
                    }
                    else
                        LogMessage.LogWarning(colROSName + " already exists in this worksheet!");
                }
                else
                {
                    LogMessage.LogWarning("Could not generated Normal ROS Imputed ND Data for " + colROSName);
                    return;
                }
                // The percentile column is added from the percentileArray that the ROS call
                // returned, under the same existing-name check.
                if (showPercentile)
                {
                    if (dal.isValidColumnName(colPercentileName))
                    {
                        dal.AddColumn(colPercentileName, percentileArray);
                        LogMessage.LogInformation("Generated Normal ROS Imputed ND Data in Column: " + colPercentileName);
                        ws.Is_Modified();
                    }
                    else
                        LogMessage.LogWarning(colPercentileName + " already exists in this worksheet!");
                }
                // The quantile column comes from quantileArray and follows the same add-or-warn
                // pattern.
                if (showQuantile)
                {
                    if (dal.isValidColumnName(colQuantileName))
                    {
                        dal.AddColumn(colQuantileName, quantileArray);
                        LogMessage.LogInformation("Generated Normal ROS Imputed ND Data in Column: " + colQuantileName);
                        ws.Is_Modified();
                    }
                    else
                        LogMessage.LogWarning(colQuantileName + " already exists in this worksheet!");
                }
            }
        }


        /// <summary>
        /// Gamma_ROS() generates a new column in the Worksheet with Robust ROS imputed for NDs
        /// using Gamma Distribution.
        /// </summary>
        /// <param name="selectedData">Indexes and Groups</param>
        /// <param name="ws">Current Worksheet.</param>
        public void Gamma_ROS(ISelectedData selectedData, Worksheet ws)
        {
            // The gamma display settings control only the optional percentile and quantile
            // columns; the GROS column is always attempted.
            bool showQuantile = (bool)varValTable[VAR.b_Display_GROS_Quantiles];
            bool showPercentile = (bool)varValTable[VAR.b_Display_GROS_Percentiles];

            int observedCount;
            // As in Normal_ROS, -1 means no group column and controls whether the group name is
            // put in parentheses.
            int groupColumnIndex = selectedData.GetGroupColVar();
            int[] dataColIndexes = selectedData.GetXSelectedColIndices();
            int[] detectColIndexes = selectedData.GetDetectColIndices();
            object[] XArrays;
            object[] YArrays;
            string[] colNames;
            string[] gNames;

            double[] dataArray = null;
            double[] detectArray = null;
            string[] fixedFlags = null;

            // Parallel arrays of values, detect flags, column names and group names are returned,
            // one entry for each column or group.
            dal.GetData(dataColIndexes, detectColIndexes, groupColumnIndex, out XArrays, out YArrays, out colNames, out gNames, true);

            for (int index = 0; index < XArrays.Length; index++)
            {
                double[] data = (double[])XArrays[index];
                double[] detect = (double[])YArrays[index];

                DC.DataFix(data, detect, out observedCount, out dataArray, out detectArray, out fixedFlags);


                // The checks below match Normal_ROS: unmatched or null arrays, no detects, or
                // values removed by DataFix each skip the pair.
                if (dataArray == null || detectArray == null || dataArray.Length > detectArray.Length)
                {
                    LogMessage.LogError("Unable to generate ROS Data.  Please Check Data for " + colNames[index] + (groupColumnIndex == -1 ? "" : " (") + gNames[index] + (groupColumnIndex == -1 ? "" : ")"));
                    continue;
                }

                if (NDStat.get_Detect_Count(observedCount, detectArray) < 1)
                {
                    LogMessage.LogError("All Values are reported as NDs, Unable to generate ROS Data.  Please Check Data for " + colNames[index] + (groupColumnIndex == -1 ? "" : " (") + gNames[index] + (groupColumnIndex == -1 ? "" : ")"));
                    continue;
                }
                if (dataArray.Length < data.Length || detectArray.Length < detect.Length)
                {
                    LogMessage.LogInformation("Bad Data was removed.  Please Check Data for " + colNames[index] + (groupColumnIndex == -1 ? "" : " (") + gNames[index] + (groupColumnIndex == -1 ? "" : ")"));
                    continue;
                }

                double[] quantileArray = null, percentileArray = null;
                // The gamma counterpart of the normal ROS call, taking the same inputs and
                // returning the same out arrays.
                double[] arrayOfROSData = ROS.get_ROS_Gamma_Position_Array(false, observedCount, dataArray, detectArray, out percentileArray, out quantileArray);

                // Names follow the Normal_ROS pattern with the prefixes "GROS_", "GROS_Quantile_"
                // and "GROS_Percentile_".
                string colROSName = "GROS_" + colNames[index] + (groupColumnIndex == -1 ? "" : " (") + gNames[index] + (groupColumnIndex == -1 ? "" : ")");
                string colQuantileName = "GROS_Quantile_" + colNames[index] + (groupColumnIndex == -1 ? "" : " (") + gNames[index] + (groupColumnIndex == -1 ? "" : ")");
                string colPercentileName = "GROS_Percentile_" + colNames[index] + (groupColumnIndex == -1 ? "" : " (") + gNames[index] + (groupColumnIndex == -1 ? "" : ")");

                // As in Normal_ROS, a null result logs a warning and ends the method for all
                // remaining pairs.
                if (arrayOfROSData != null)
                {
                    if (dal.isValidColumnName(colROSName))
                    {
                        dal.AddColumn(colROSName, arrayOfROSData);
                        LogMessage.LogInformation("Generated Gamma ROS Imputed ND Data in Column: GROS_" + colROSName);
                        // The kstar warning is logged each time a GROS column is added, along with
                        // the information message.
                        LogMessage.LogWarning("Gamma ROS Estimates may be unreliable when kstar is < 0.1");
                        ws.Is_Modified();
                    }
                    else
                        LogMessage.LogWarning(colROSName + " already exists in this worksheet!");
                }
                else
                {
                    LogMessage.LogWarning("Could not generated Gamma ROS Imputed ND Data for " + colROSName);
                    return;
                }
                // The percentile column is written only when the setting is on and the name passes
                // isValidColumnName.
                if (showPercentile)
                {
                    if (dal.isValidColumnName(colPercentileName))
                    {
                        dal.AddColumn(colPercentileName, percentileArray);
                        LogMessage.LogInformation("Generated Normal ROS Imputed ND Data in Column: Percentile_" + colPercentileName);
                        ws.Is_Modified();
                    }
                    else
                        LogMessage.LogWarning("Percentile_" + colPercentileName + " already exists in this worksheet!");
                }
                // The quantile column follows the same pattern, using quantileArray from the gamma
                // ROS call.
                if (showQuantile)
                {
                    if (dal.isValidColumnName(colQuantileName))
                    {
                        dal.AddColumn(colQuantileName, quantileArray);
                        LogMessage.LogInformation("Generated Normal ROS Imputed ND Data in Column: " + colQuantileName);
                        ws.Is_Modified();
                    }
                    else
                        LogMessage.LogWarning(colQuantileName + " already exists in this worksheet!");
                }
            }
        }
        #endregion

    }
}
