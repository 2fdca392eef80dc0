/*
 * Produces a lognormal background statistics report for data sets that contain non-detects. The
 * settings for precision, k, bootstrap count, confidence coefficient and coverage are read from
 * varValTable. The selected columns, their detect flags and the group names are fetched from dal.
 * An output window is opened and the header of user options is printed once. Each column's values
 * and detect arrays then go to BTVS_wNDs_Lognormal_Body, and the window is shown only after every
 * body has been written.
 */
using ProLib;
using System;
using System.IO;
using System.Windows.Forms;

namespace LorriRa
{
    public partial class Formatter
    {
        public void BTVS_wNDs_Lognormal(ISelectedData selectedData)
        {
            bool ism = false;
            // The casts assume varValTable already holds a value of the matching type under each
            // key.
            bool fullPrecision = (bool)this.varValTable[VAR.b_FULL_PRECISION];
            int nextK = (int)this.varValTable[VAR.i_BS_WND_LOG_K];
            int nBoot = (int)this.varValTable[VAR.i_BS_WND_LOG_NBOOT];
            double confCoef = (double)this.varValTable[VAR.d_BS_WND_LOG_CC];
            double prop = (double)this.varValTable[VAR.d_BS_WND_LOG_COVERAGE];
            int groupColVar = selectedData.GetGroupColVar();
            int[] xselectedColIndices = selectedData.GetXSelectedColIndices();
            int[] destekColIndices = selectedData.GetDetectColIndices();
            string columnName = "";
            object[] data;
            object[] dataDetects;
            string[] varNames;
            string[] groupNames;
            this.dal.GetData(xselectedColIndices, destekColIndices, groupColVar, out data, out dataDetects, out varNames, out groupNames, true);
            Output output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "BTVsWNDsLog");
            // When the first selected X index is -1, the ISM flag makes the first slot use
            // ProLib.BIS arrays instead of data[0].
            if (xselectedColIndices[0] == -1)
            {
                ism = true;
            }
            // Printed before the loop so the options appear once, above every column's results.
            this.BTVS_wNDs_Lognormal_Header(output);
            for (int i = 0; i < data.Length; i++)
            {
                double[] dataArray;
                double[] detectArray;
                // Only index 0 is substituted; every later column still comes from data and
                // dataDetects.
                if (ism && i == 0)
                {
                    dataArray = ProLib.BIS.BIS_WNDS_Data;
                    detectArray = ProLib.BIS.BIS_WNDS_Detects;
                    columnName = "ISM Data";
                }
                else
                {
                    dataArray = (double[])data[i];
                    detectArray = (double[])dataDetects[i];
                    // With a group column, variable "Cu" in group "A" is labelled "Cu (A)";
                    // without one, no parentheses are added.
                    columnName = varNames[i] + ((groupColVar == -1) ? "" : " (") + groupNames[i] + ((groupColVar == -1) ? "" : ")");
                }
                this.BTVS_wNDs_Lognormal_Body(output, fullPrecision, nextK, nBoot, columnName, confCoef, prop, dataArray, detectArray);
            }
            // Shown after the loop so the window opens with all column results already written.
            output.Show();
            LogMessage.LogInformation("Generated Lognormal Background BTV results for uncensored data!");
        }

        /// <summary>
        /// Writes the title and the selected options as two-cell rows: a right-aligned label
        /// spanning 3 columns and a left-aligned value spanning 9.
        /// </summary>
        private void BTVS_wNDs_Lognormal_Header(IOutputFormatter outputF)
        {
            object[] args = new object[2];
            int[] spans = new int[2]
            {
		3,
		9
            };
            System.Drawing.FontStyle[] styles = new System.Drawing.FontStyle[2]
            {
		System.Drawing.FontStyle.Bold,
		System.Drawing.FontStyle.Bold
            };
            // Left as default values, which is FontStyle.Regular, so option rows print in normal
            // weight while the title rows use the bold styles.
            System.Drawing.FontStyle[] optionStyles = new System.Drawing.FontStyle[2];
            System.Drawing.Color[] colors = new System.Drawing.Color[2]
            {
		System.Drawing.Color.Black,
		System.Drawing.Color.Black
            };
            System.Drawing.Color[] optionColors = new System.Drawing.Color[2]
            {
		System.Drawing.Color.Black,
		System.Drawing.Color.Black
            };
            char[] alignments = new char[2]
            {
		'r',
		'l'
            };
            args[0] = "";
            args[1] = "Lognormal Background Statistics for Data Sets with Non-Detects";
            outputF.PrintLine(args, spans, styles, colors, alignments);
            args[0] = "User Selected Options";
            args[1] = "";
            // Uses the bold styles array, so this sub-heading stands out from the option rows
            // below it.
            outputF.PrintLine(args, spans, styles, optionColors, alignments);
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
            args[0] = "From File   ";
            args[1] = this.pathName;
            outputF.PrintLine(args, spans, optionStyles, optionColors, alignments);
            args[0] = "Full Precision   ";
            // Read again from varValTable, so the header shows the table's values at the time it
            // is printed.
            args[1] = ((bool)this.varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
            outputF.PrintLine(args, spans, optionStyles, optionColors, alignments);
            string confidence_Coefficient_String = SForm.get_Confidence_Coefficient_String((double)this.varValTable[VAR.d_BS_WND_LOG_CC]);
            args[0] = "Confidence Coefficient   ";
            // Leading spaces are trimmed so the value sits flush in its left-aligned cell.
            args[1] = confidence_Coefficient_String.TrimStart(' ');
            outputF.PrintLine(args, spans, optionStyles, optionColors, alignments);
            // Coverage is formatted with the same helper as the confidence coefficient.
            string coverage_String = SForm.get_Confidence_Coefficient_String((double)this.varValTable[VAR.d_BS_WND_LOG_COVERAGE]);
            args[0] = "Coverage   ";
            args[1] = coverage_String.TrimStart(' ');
            outputF.PrintLine(args, spans, optionStyles, optionColors, alignments);
            int nextK = (int)this.varValTable[VAR.i_BS_WND_LOG_K];
            args[0] = "Different or Future K Observations   ";
            args[1] = nextK.ToString();
            outputF.PrintLine(args, spans, optionStyles, optionColors, alignments);
            int nBoot = (int)this.varValTable[VAR.i_BS_WND_LOG_NBOOT];
            args[0] = "Number of Bootstrap Operations   ";
            args[1] = nBoot.ToString();
            outputF.PrintLine(args, spans, optionStyles, optionColors, alignments);
            // The width of 12 equals the 3 + 9 spans, so this blank heading crosses the full row.
            outputF.PrintHeading("", 12, System.Drawing.Color.Black);
        }
    }
}
