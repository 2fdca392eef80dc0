/*
 * Prints the report for upper confidence limits (UCLs) on data sets with non-detects: first a
 * header block, then the per-column results. The header takes its option values from varValTable,
 * pathName and SForm. The body passes the raw values and detect flags through DC.DataFix and
 * counts the non-detects. A column with no non-detects is routed to the full-data all-UCL report.
 * Otherwise the normal, gamma, lognormal and nonparametric reports are written in that order.
 */
using FarPoint.Win.Spread;
using ProLib;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Include following output in the Output_OPTIONS Window:
        /// 1. In File: path_name
        /// 2. Full Precision : ON / OFF
        /// 3. Confidence Coefficient: 95%
        /// 4. Number of Bootstrap Operations: 2000
        /// nlines = 4
        /// </summary>
        private void UCLS_wNDs_All_Header(IOutputFormatter outputF)
        {
            // Across every row, the int array adds up to 12. The title fills all 12 in one cell,
            // while each option row splits them 3 and 9 between a label cell and a value cell.
            outputF.PrintLine(new object[] { "UCL Statistics for Data Sets with Non-Detects" },
                new int[] { 12 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'c' });

            outputF.PrintLine(new object[] { "" },
                new int[] { 12 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold },
                new System.Drawing.Color[] { System.Drawing.Color.Black }, new char[] { 'c' });

            outputF.PrintLine(new object[] { "User Selected Options", "" },
                new int[] { 3, 9 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });

            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
            outputF.PrintLine(new object[] { "From File   ", pathName },
                new int[] { 3, 9 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });

            // These unboxing casts need varValTable to hold a Boolean, a Double and an int under
            // these keys. A missing entry or a wrong type throws, and the options block is left
            // half printed.
            outputF.PrintLine(new object[] { "Full Precision   ", ((Boolean)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF" },
                new int[] { 3, 9 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });

            // TrimStart strips the leading spaces from the formatted coefficient, so the "%" sign
            // sits right after the number.
            outputF.PrintLine(new object[] { "Confidence Coefficient   ", SForm.get_Confidence_Coefficient_String((Double)varValTable[VAR.d_UCL_WND_ALL_CC]).TrimStart(' ') + "%" },
                             new int[] { 3, 9 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                             new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });

            outputF.PrintLine(new object[] { "Number of Bootstrap Operations   ", ((int)varValTable[VAR.i_UCL_WND_ALL_NBOOT]).ToString() },
                             new int[] { 3, 9 }, new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular },
                             new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black }, new char[] { 'r', 'l' });

            // The empty heading puts a blank line after the options block.
            outputF.PrintHeading("", 12, System.Drawing.Color.Black);
        }

        /// <summary>
        /// All UCLs for one column with NDs: the normal, gamma, lognormal and nonparametric
        /// reports one after another, each with its own goodness-of-fit results and
        /// recommendation. A column without non-detects gets the full-data all-UCL report.
        /// </summary>
        private void UCLS_wNDs_All_Body(IOutputFormatter outF, bool fp_Flag, int nboot, string columnName, double ConfCoef, double[] raw_dataArray, double[] raw_detectArray)
        {
            int Total;
            string[] Raw_Detect_Flag;
            double[] dataArray;
            double[] censoredArray;

            // DataFix returns Total, the cleaned values, the censored values and the detect flags.
            // Only Total and censoredArray are used below, to count the non-detects.
            DC.DataFix(raw_dataArray, raw_detectArray, out Total, out dataArray, out censoredArray, out Raw_Detect_Flag);
            // When there are more values than detect flags, an error naming the column is logged
            // and nothing is printed for that column.
            if (raw_dataArray.Length > raw_detectArray.Length)
            {
                LogMessage.LogError("Encountered problems with non-detects column: " + columnName + ". Check the data!");
                return;
            }
            // With zero non-detects, only raw_dataArray is passed on, and the report without
            // non-detects takes over.
            if (NDStat.get_Nondetect_Count(Total, censoredArray) == 0)
            {
                UCLS_NoNDs_All_Body(outF, fp_Flag, nboot, columnName, ConfCoef, raw_dataArray);
                return;
            }

            // Each report receives the raw arrays, not the DataFix outputs. The sections appear in
            // the output in the order of these calls.
            UCLS_wNDs_Normal_Body(outF, fp_Flag, nboot, columnName, ConfCoef, raw_dataArray, raw_detectArray);
            UCLS_wNDs_Gamma_Body(outF, fp_Flag, nboot, columnName, ConfCoef, raw_dataArray, raw_detectArray);
            UCLS_wNDs_Lognormal_Body(outF, fp_Flag, nboot, columnName, ConfCoef, raw_dataArray, raw_detectArray);
            UCLS_wNDs_Nonparametric_Body(outF, fp_Flag, nboot, columnName, ConfCoef, raw_dataArray, raw_detectArray);
        }
    }
}
