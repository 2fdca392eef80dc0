/*
 * Writes the heading block of a lognormal UCL report for uncensored full data sets to the given
 * output formatter. It prints a centered bold title and a blank spacer, then label/value rows
 * showing the user's settings, taken from pathName and varValTable, and closes with an empty
 * heading.
 */
using System;
using ProLib;
using System.Drawing;						// For FontStyle
using System.Collections.Generic;			// For List<T>

namespace LorriRa {
	public partial class Formatter {
        #region Uncensored Lognoraml_MVUE with No NDs

        private void UCLS_NoNDs_Lognormal_Header(IOutputFormatter outputF) {
			outputF.PrintLine(new object[] { "Lognormal UCL Statistics for Uncensored Full Data Sets" }, new int[] { 12 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
			outputF.PrintLine(new object[] { "" }, new int[] { 12 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });

			// Widths 3 and 9 add up to the 12 used by the title row; the label is right-aligned
			// and the value left-aligned, and new FontStyle[2] holds default FontStyle.Regular
			// entries.
			outputF.PrintLine(new object[] { "User Selected Options", "" }, new int[] { 3, 9 }, new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
			outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
			outputF.PrintLine(new object[] { "From File   ", pathName }, new int[] { 3, 9 }, new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
			// The unboxing casts here and below throw InvalidCastException unless each varValTable
			// entry holds exactly that type.
			outputF.PrintLine(new object[] { "Full Precision   ", (bool)varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF" }, new int[] { 3, 9 }, new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
			// Leading spaces are trimmed from the formatted coefficient so the percent sign
			// follows the number directly.
			outputF.PrintLine(new object[] { "Confidence Coefficient   ", SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_UCL_FULL_LOG_CC]).TrimStart(' ') + "%" }, new int[] { 3, 9 }, new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
			outputF.PrintLine(new object[] { "Number of Bootstrap Operations   ", ((int)varValTable[VAR.i_UCL_FULL_LOG_NBOOT]).ToString() }, new int[] { 3, 9 }, new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });

			// The empty heading closes the header block.
			outputF.PrintHeading("", 12, Color.Black);
		}
#endregion
	}
}
