/*
 * Sets up a two-sample quantile test for data without non-detects. The two samples and their names
 * are picked from the current selection in one of three ways, and then an output window is
 * created. Next, a header of the chosen options is printed, the body routine is run on both
 * samples, and the window is shown. The header always states the Form 1 hypothesis, that sample 1
 * is at most sample 2.
 */
using FarPoint.Win.Spread;
using ProLib;
using System;
using System.Drawing;

namespace LorriRa
{
    public partial class Formatter
    {
        public void HT_TS_NoNDs_Quantile(ISelectedData selectedData)
        {
            int groupCol = selectedData.GetGroupColVar();
            var indx = selectedData.GetXSelectedColIndices();
            double[] sample1Data;
            double[] sample2Data;
            string sample1Name;
            string sample2Name;
            string[] selectedItems = null, rowVals = null;
            // With a single selected column, the two samples are the first two selected group
            // items of that column, split by groupCol; the selection must hold at least two items.
            if (indx.Length == 1)
            {
                selectedItems = selectedData.GetSelectedGroupItems();
                this.dal.GetData(indx[0], groupCol, selectedItems[0], selectedItems[1], out sample1Data, out sample1Name, out sample2Data, out sample2Name, true); // groupCol = the grouping variable
            }
            else if (indx[0] == -1)
            {
                sample1Name = "ISM Data";
                sample1Data = BIS.BIS_Full_Data;
                this.dal.GetDataColumn(indx[1], out sample2Data, out sample2Name); // use this when there isISM Data
            }
            else
            {
                // Otherwise the first two selected columns become the samples; each data entry is
                // cast to double[], so an entry of any other type throws InvalidCastException.
                this.dal.GetData(indx, groupCol, out var data, out var headerNames, out rowVals, true);
                sample1Name = headerNames[0];
                sample2Name = headerNames[1];
                sample1Data = (double[])data[0];
                sample2Data = (double[])data[1];
            }

            // The created window is cast to Output so it can be shown later and also passed as the
            // formatter to the header and body routines.
            var ws = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "Quantile_NoNDs");

            IOutputFormatter outputF = ws;
            this.HT_TS_NoNDs_Quantile_Header(outputF, sample1Name, sample2Name);
            this.HT_TS_NoNDs_Quantile_Body(outputF, sample1Name, sample2Name, sample1Data, sample2Data);
            ws.Show();
        }

        private void HT_TS_NoNDs_Quantile_Header(IOutputFormatter outputF, string sample1Name, string sample2Name)
        {
            var headerString = new object[] { "Non-parametric Quantile Hypothosis Test for Uncensored Full Dataset (No NDs)" };
            var dataWidth = new int[] { 12 };
            var fontStyle = new[] { FontStyle.Bold };
            var fontColor = new[] { Color.Black };
            var justify = new[] { 'c' };
            outputF.PrintLine(headerString, dataWidth, fontStyle, fontColor, justify);
            headerString = new object[] { "" };
            outputF.PrintLine(headerString, dataWidth, fontStyle, fontColor, justify);

            var inputString = new object[2];
            var columnWidth = new int[] { 3, 9 };
            var fontStyles = new FontStyle[2];
            var fontColors = new[] { Color.Black, Color.Black };
            var justifies = new[] { 'r', 'l' };

            inputString[0] = "User Selected Options";
            inputString[1] = "";
            outputF.PrintLine(inputString, columnWidth, fontStyles, fontColors, justifies);

            var lineString = SForm.Date_Time_String;
            // The date/time row goes through PrintHeaderLine with column widths 3 and 9, matching
            // the label/value widths of the other rows.
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", $"LorriRa 5.2 {lineString}");
            inputString[0] = "From File   ";
            inputString[1] = this.pathName;
            outputF.PrintLine(inputString, columnWidth, fontStyles, fontColors, justifies);
            inputString[0] = "Full Precision   ";
            inputString[1] = (bool)this.varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF";
            outputF.PrintLine(inputString, columnWidth, fontStyles, fontColors, justifies);

            // The confidence coefficient is read from the quantile-test setting, not from the WSR
            // setting, and shown as a percentage.
            var strCC = $"{SForm.get_Confidence_Coefficient_String((double)this.varValTable[VAR.d_HT_TS_FULL_QUANTILE_CC])}%";
            inputString[0] = "Confidence Coefficient   ";
            inputString[1] = strCC.TrimStart(' '); // added to remove the space created by get_Confidence_Coefficient_String().
            outputF.PrintLine(inputString, columnWidth, fontStyles, fontColors, justifies);

            inputString[0] = "Null Hypothesis   ";
            // The hypothesis text is fixed: every run of this report states Form 1, whatever form
            // settings exist elsewhere.
            inputString[1] = "Sample 1 Concentration <= Sample 2 Concentration (Form 1)";
            outputF.PrintLine(inputString, columnWidth, fontStyles, fontColors, justifies);
            inputString[0] = "Alternative Hypothesis   ";
            inputString[1] = "Sample 1 Concentration > Sample 2 Concentration";
            outputF.PrintLine(inputString, columnWidth, fontStyles, fontColors, justifies);
            outputF.PrintHeading("", 12, Color.Black);
        }
    }
}
