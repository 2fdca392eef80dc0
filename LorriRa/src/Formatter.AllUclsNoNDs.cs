/*
 * Builds an output window of UCL statistics for uncensored full data sets. UCLS_NoNDs_All reads
 * the precision, bootstrap count and confidence coefficient from varValTable and loads the
 * selected columns through dal. It prints the header through UCLS_NoNDs_All_Header, then one body
 * section per column into the same window, and shows the window last. The header rereads the same
 * varValTable entries, so its option lines match the values passed to each body.
 */
using ProLib;
using System;
using System.Drawing;

namespace LorriRa
{
    /// <summary>
    /// This class formats the output of the analysis as required
    /// for the UI implementation.
    /// </summary>
    public partial class Formatter
    {
        #region All UCLs Form Results + Methods

        /// <summary>
        /// Generates the header and body results for selected columns without non-detects.
        /// </summary>
        /// <param name="selectedData">Selects the columns to compute the statistics for.</param>
        public void UCLS_NoNDs_All(ISelectedData selectedData)
        {
            // Set when the first selected column index is -1; column 0 then takes its data from
            // BIS_Full_Data instead of the fetched column.
            bool ism = false;

            bool fullPrecision = (bool)varValTable[VAR.b_FULL_PRECISION];
            int numOfBootstrapOperations = (int)varValTable[VAR.i_UCL_FULL_ALL_NBOOT];
            double confidenceCoeff = (double)varValTable[VAR.d_UCL_FULL_ALL_CC];
            int grouping = selectedData.GetGroupColVar();

            // get the selected columns (save them)
            int[] columns = selectedData.GetXSelectedColIndices();
            string label = "";

            // populate the dal with the data to work on
            object[] objColumns;
            string[] columnNames;
            string[] filterValues = null;
            // Fills objColumns, columnNames and filterValues side by side; the loop below reads
            // all three with the same index col.
            this.dal.GetData(columns, grouping, out objColumns, out columnNames, out filterValues, true);

            // create an instance of the output
            Output window = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "UCLsNoNDsAll");
            IOutputFormatter output = window;

            if (columns[0] == -1)
                ism = true;

            // print the header
            UCLS_NoNDs_All_Header(output);

            // handle an ISM data set
            int col;
            double[] data = null;
            for (col = 0; col < objColumns.Length; col++)
            {

                if (ism && col == 0)
                {
                    data = ProLib.BIS.BIS_Full_Data;
                    label = "ISM Data";
                }
                else
                {
                    data = (double[])objColumns[col];
                    // With grouping on, column "Conc" and filter value "A" give the label "Conc
                    // (A)".
                    label = columnNames[col] + (grouping == -1 ? "" : " (") + filterValues[col] + (grouping == -1 ? "" : ")");
                }
                // Every column uses the same settings and writes its section after the previous
                // one in the same output.
                UCLS_NoNDs_All_Body(output, fullPrecision, numOfBootstrapOperations, label,
                confidenceCoeff, data);
            }

            // The window is shown only after the header and every column section have been
            // printed.
            window.Show();
            LogMessage.LogInformation("Generated All UCLs results for uncensored data!");
        }
        private void UCLS_NoNDs_All_Header(IOutputFormatter outputF)
        {

            // PrintLine takes parallel arrays with one entry per cell, so this row is one bold,
            // centered cell at size 12.
            object[] args = { null };
            int[] fontSize = { 12 };
            FontStyle[] style = { FontStyle.Bold };
            Color[] color = { Color.Black };
            char[] justification = { 'c' };

            args[0] = "UCL Statistics for Uncensored Full Data Sets";
            outputF.PrintLine(args, fontSize, style, color, justification);
            // Prints an empty line between the title and the options block.
            args[0] = "";
            outputF.PrintLine(args, fontSize, style, color, justification);

            object[] args1 = { null, null };
            // Two cells per row: a right-justified label and a left-justified value. style1 is
            // zero-filled, which is FontStyle.Regular.
            int[] fontSize1 = { 3, 9 };
            FontStyle[] style1 = new FontStyle[2];
            Color[] color1 = { Color.Black, Color.Black };
            char[] justification1 = { 'r', 'l' };

            args1[0] = "User Selected Options";
            args1[1] = "";
            outputF.PrintLine(args1, fontSize1, style1, color1, justification1);
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + ProLib.SForm.Date_Time_String);
            args1[0] = "From File   ";
            args1[1] = pathName;
            outputF.PrintLine(args1, fontSize1, style1, color1, justification1);
            args1[0] = "Full Precision   ";
            args1[1] = (bool)this.varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF";
            outputF.PrintLine(args1, fontSize1, style1, color1, justification1);
            string CCStr = SForm.get_Confidence_Coefficient_String((double)this.varValTable[VAR.d_UCL_FULL_ALL_CC]) + "%";
            char[] TRIMS = { ' ' };
            args1[0] = "Confidence Coefficient   ";
            // TrimStart drops any leading spaces from the formatted coefficient, so " 95%" is
            // printed as "95%".
            args1[1] = CCStr.TrimStart(TRIMS);
            outputF.PrintLine(args1, fontSize1, style1, color1, justification1);
            int NBootOps = (int)this.varValTable[VAR.i_UCL_FULL_ALL_NBOOT];
            args1[0] = "Number of Bootstrap Operations   ";
            args1[1] = NBootOps.ToString();
            outputF.PrintLine(args1, fontSize1, style1, color1, justification1);
            // An empty heading ends the header block before the per-column sections.
            outputF.PrintHeading("", 12, Color.Black);
        }
        #endregion

    }
}
