/*
 * Builds a report of lognormal background statistics for full data sets without nondetects.
 * Options are read from varValTable and the selected columns are fetched through dal. An output
 * window is opened, the options header is printed once, and then a body section is printed for
 * each column with that column's values. The window is shown only after every section has been
 * written. The header reads the same varValTable entries again rather than receiving them as
 * arguments.
 */
using System;
using System.IO;
using System.Drawing;
using ProLib;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// To generate Lognormal background BTVs for uncensored full data sets.
        /// </summary>
        public void BTVS_NoNDs_Lognormal(ISelectedData selectedData)
        {
            // ism becomes true when the first selected column index is -1; the first pass then
            // uses ProLib.BIS.BIS_Full_Data instead of the fetched column.
            bool ism = false;
            // These hard casts throw InvalidCastException if an entry holds another type, and that
            // happens before any window is created.
            bool fullPrecision = (bool)varValTable[VAR.b_FULL_PRECISION];
            int covered = (int)varValTable[VAR.i_BS_FULL_LOG_K];
            int nBoot = (int)varValTable[VAR.i_BS_FULL_LOG_NBOOT];
            double cc = (double)varValTable[VAR.d_BS_FULL_LOG_CC];
            double coverage = (double)varValTable[VAR.d_BS_FULL_LOG_COVERAGE];

            int groupColIndex = selectedData.GetGroupColVar();
            int[] colIndexes = selectedData.GetXSelectedColIndices();

            string groupValue = "";
            System.Object[] colHeaders;
            string[] colLabels;
            string[] groupValues = null;

            double[] dXi = null;

            // colHeaders receives one double[] per column, parallel to colLabels and groupValues,
            // and the loop indexes all three by the same position.
            dal.GetData(colIndexes, groupColIndex, out colHeaders, out colLabels, out groupValues, true);

            Output outForm = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "BTVsNoNDsLog");
            IOutputFormatter outputF = outForm;

            // Only the first index is tested, so colIndexes must be non-empty or this throws.
            if (colIndexes[0] == -1)
            {
                ism = true;
            }

            BTVS_NoNDs_Lognormal_Header(outputF);

            for (int colIndex = 0; colIndex < colHeaders.Length; colIndex++)
            {
                // Only position 0 is replaced; the other entries are used as fetched.
                if (ism && colIndex == 0)
                {
                    dXi = ProLib.BIS.BIS_Full_Data;
                    groupValue = "ISM Data";
                }
                else
                {
                    // With label "Arsenic" and group value "A", this gives "Arsenic (A)". Without
                    // a group column the parentheses are dropped, but groupValues[colIndex] is
                    // still appended.
                    groupValue = colLabels[colIndex] + (groupColIndex == -1 ? "" : " (") + groupValues[colIndex] + (groupColIndex == -1 ? "" : ")");
                    dXi = (double[])colHeaders[colIndex];
                }

                // Every section uses the same options, so all columns are computed under one set
                // of settings.
                BTVS_NoNDs_Lognormal_Body(outputF, fullPrecision, covered, nBoot, groupValue, cc, coverage, dXi);
            }

            outForm.Show();

            LogMessage.LogInformation("Generated Lognormal Background BTV results for uncensored data!");
        }

        private void BTVS_NoNDs_Lognormal_Header(IOutputFormatter outputF)
        {
            System.Object[] s_Array = new System.Object[2];
            // There are two cells, of widths 3 and 9, matching the two entries of s_Array.
            int[] intSize = new int[] { 3, 9 };
            System.Drawing.FontStyle[] fStyle_Bold = new System.Drawing.FontStyle[] { System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold };
            // The default entries are FontStyle.Regular, so the option rows print unbolded, while
            // the title rows use fStyle_Bold.
            System.Drawing.FontStyle[] FontStyle = new System.Drawing.FontStyle[2];

            System.Drawing.Color[] color_Array = new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black };
            System.Drawing.Color[] color3_Array = new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.Black };
            char[] cAlign = new char[] { 'r', 'l' };

            s_Array[0] = "";
            s_Array[1] = "Lognormal Background Statistics for Uncensored Full Data Sets";
            outputF.PrintLine(s_Array, intSize, fStyle_Bold, color_Array, cAlign);

            s_Array[0] = "User Selected Options";
            s_Array[1] = "";
            outputF.PrintLine(s_Array, intSize, fStyle_Bold, color3_Array, cAlign);
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);

            s_Array[0] = "From File   ";
            s_Array[1] = this.pathName;
            outputF.PrintLine(s_Array, intSize, FontStyle, color3_Array, cAlign);

            s_Array[0] = "Full Precision   ";
            s_Array[1] = (bool)varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF";
            outputF.PrintLine(s_Array, intSize, FontStyle, color3_Array, cAlign);

            string cc = ProLib.SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_BS_FULL_LOG_CC]) + "%";
            s_Array[0] = "Confidence Coefficient   ";
            // TrimStart drops any leading spaces from the formatted percentage before it goes into
            // the value cell.
            s_Array[1] = cc.TrimStart(' ');
            outputF.PrintLine(s_Array, intSize, FontStyle, color3_Array, cAlign);

            string coverage = ProLib.SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_BS_FULL_LOG_COVERAGE]) + "%";
            s_Array[0] = "Coverage   ";
            s_Array[1] = coverage.TrimStart(' ');
            outputF.PrintLine(s_Array, intSize, FontStyle, color3_Array, cAlign);

            // These values echo what the body receives, as long as varValTable is not changed
            // between the two reads.
            int covered = (int)varValTable[VAR.i_BS_FULL_LOG_K];
            s_Array[0] = "New or Future K Observations   ";
            s_Array[1] = covered.ToString();
            outputF.PrintLine(s_Array, intSize, FontStyle, color3_Array, cAlign);

            int nBoot = (int)varValTable[VAR.i_BS_FULL_LOG_NBOOT];
            s_Array[0] = "Number of Bootstrap Operations   ";
            s_Array[1] = nBoot.ToString();
            outputF.PrintLine(s_Array, intSize, FontStyle, color3_Array, cAlign);
            // The blank heading separates the options block from the first body section.
            outputF.PrintHeading("", 12, System.Drawing.Color.Black);
        }
    }
}
