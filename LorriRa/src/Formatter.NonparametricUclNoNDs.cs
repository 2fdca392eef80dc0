/*
 * Produces the nonparametric UCL report for uncensored data sets in a new output window. The
 * public entry point reads the full-precision flag, bootstrap count and confidence coefficient
 * from varValTable, fetches the selected columns (split by the grouping column when one is chosen)
 * through dal, and prints the options header. It then calls UCLS_NoNDs_Nonparametric_Body once per
 * data set, passing those same settings, and finally shows the window and logs a message. The
 * header must be written before the per-data-set calls so that it sits above their output.
 */
using FarPoint.Excel;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;
using ProLib;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace LorriRa
{
    public partial class Formatter
    {
        public void UCLS_NoNDs_Nonparametric(ISelectedData selectedData)
        {
            bool isISM = false;
            bool fullPrecision = (bool)varValTable[VAR.b_FULL_PRECISION];
            int NBOOT_UCL = (int)varValTable[VAR.i_UCL_FULL_NP_NBOOT];
            double CC_UCL = (double)varValTable[VAR.d_UCL_FULL_NP_CC];
            int indexOfGroupingVariable = selectedData.GetGroupColVar();
            int[] selColM = selectedData.GetXSelectedColIndices();
            string datasetLabel = "";
            object[] groupedDatasets; string[] colNames; string[] groups = null; double[] dataSet = null;

            dal.GetData(selColM, indexOfGroupingVariable, out groupedDatasets, out colNames, out groups, true);

            Output output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "UCLsNoNDsNP");
            IOutputFormatter outputF = output as IOutputFormatter;

            // A first selected index of -1 marks ISM input, which swaps the first data set for
            // ProLib.BIS.BIS_Full_Data further down.
            if (selColM[0] == -1)
            {
                isISM = true;
            }

            UCLS_NoNDs_Nonparametric_Header(outputF);

            // Runs once per entry of groupedDatasets, so groups[i] and colNames[i] are read at the
            // same index as each data set.
            for(int i = 0; i < groupedDatasets.Length; i++)
            {
                // In ISM mode only index 0 is swapped; any later entries still come from
                // groupedDatasets.
                if(isISM && i == 0)
                {
                    dataSet = ProLib.BIS.BIS_Full_Data;
                    datasetLabel = "ISM Data";
                }
                else
                {
                    dataSet = (double[])groupedDatasets[i];
                    // With a grouping column, column "Lead" and group "A" give "Lead (A)"; with
                    // none (-1) the parentheses are dropped and groups[i] is appended directly.
                    datasetLabel = colNames[i] + (indexOfGroupingVariable == -1 ? "" : " (") +
                                   groups[i] + (indexOfGroupingVariable == -1 ? "" : ")") ;
                }
                UCLS_NoNDs_Nonparametric_Body(outputF, fullPrecision, NBOOT_UCL, datasetLabel, CC_UCL, dataSet);
            }

            output.Show();
            LogMessage.LogInformation("Generated Nonparametric UCLs results for uncensored data!");
        }

        /// <summary>
        /// Prints the title block and the option values that UCLS_NoNDs_Nonparametric also passes
        /// to the body calls.
        /// </summary>
        private void UCLS_NoNDs_Nonparametric_Header(IOutputFormatter outputF)
        {
            // Printing Title and User Options
            outputF.PrintLine(
                new object[] { "Nonparametric UCL Statistics for Uncensored Full Data Sets" },
                new int[] { 12 },
                new FontStyle[] { FontStyle.Bold },
                new Color[] { Color.Black },
                new char[] { 'c' });
            outputF.PrintLine(
                new object[] { "" },
                new int[] { 12 },
                new FontStyle[] { FontStyle.Bold },
                new Color[] { Color.Black },
                new char[] { 'c' });
            // Each PrintLine call takes parallel arrays of cell values, widths, font styles,
            // colours and alignments ('r', 'l', 'c'); here widths 3 and 9 put a right-aligned
            // label beside a left-aligned value.
            outputF.PrintLine(
                new object[] { "User Selected Options", "" },
                new int[] { 3, 9 },
                new FontStyle[2],
                new Color[] { Color.Black, Color.Black },
                new char[] { 'r', 'l' });
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
            // new FontStyle[2] leaves both cells at the enum default, FontStyle.Regular.
            outputF.PrintLine(
                new object[] { "From File   ", pathName },
                new int[] { 3, 9 },
                new FontStyle[2],
                new Color[] { Color.Black, Color.Black },
                new char[] { 'r', 'l' });
            outputF.PrintLine(
                new object[] { "Full Precision   ", ((bool)varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF" ) },
                new int[] { 3, 9 },
                new FontStyle[2],
                new Color[] { Color.Black, Color.Black },
                new char[] { 'r', 'l' });
            // Leading spaces from the formatted coefficient are removed so the value lines up with
            // the other left-aligned entries.
            string tempS = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_UCL_FULL_NP_CC]) + "%";
            outputF.PrintLine(
                new object[] { "Confidence Coefficient   ", tempS.TrimStart(' ') },
                new int[] { 3, 9 },
                new FontStyle[2],
                new Color[] { Color.Black, Color.Black },
                new char[] { 'r', 'l' });
            int tempI = (int)varValTable[VAR.i_UCL_FULL_NP_NBOOT];
            outputF.PrintLine(
                new object[] { "Number of Bootstrap Operations   ", tempI.ToString() },
                new int[] { 3, 9 },
                new FontStyle[2],
                new Color[] { Color.Black, Color.Black },
                new char[] { 'r', 'l' });
            // An empty heading adds a gap between this header and the first data set's output.
            outputF.PrintHeading("", 12, Color.Black);
        }
    }
}
