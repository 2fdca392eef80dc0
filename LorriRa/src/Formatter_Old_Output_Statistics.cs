/*
 * Writes the header block of the gamma UCL report for data sets with non-detects: a bold title, a
 * blank line, then label/value rows for the computation time, source file, precision mode,
 * confidence coefficient and bootstrap count, all read from varValTable and SForm.
 */
using System;
using System.Drawing;

using ProLib;

namespace LorriRa {
    public partial class Formatter {
        private void UCLS_wNDs_Gamma_Header(IOutputFormatter outputF) {
            outputF.PrintLine(new Object[] { "Gamma UCL Statistics for Data Sets with Non-Detects" }, new int[] { 12 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black },
                    new char[] { 'c' });
            outputF.PrintLine(new Object[] { "" }, new int[] { 12 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
            // Each label/value row splits a width of 12 into 3 and 9, matching the single 12 used
            // by the title rows.
            outputF.PrintLine(new Object[] { "User Selected Options", "" }, new int[] { 3, 9 }, new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
            outputF.PrintLine(new Object[] { "From File   ", pathName }, new int[] { 3, 9 }, new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            // Unboxing needs the stored value to be exactly a boxed Boolean, otherwise the cast
            // throws InvalidCastException.
            outputF.PrintLine(new Object[] { "Full Precision   ", (((Boolean)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF") }, new int[] { 3, 9 },
                    new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            String _String = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_UCL_WND_GAMMA_CC]) + "%";
            // TrimStart drops only leading spaces, so a returned string such as "  95" prints as
            // "95%".
            outputF.PrintLine(new Object[] { "Confidence Coefficient   ", _String.TrimStart(' ') }, new int[] { 3, 9 }, new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            // As with the flag above, this unboxing throws unless the table holds a boxed Int32.
            Int32 _int = ((Int32)varValTable[VAR.i_UCL_WND_GAMMA_NBOOT]);
            outputF.PrintLine(new Object[] { "Number of Bootstrap Operations   ", _int.ToString() }, new int[] { 3, 9 }, new FontStyle[2], new Color[] { Color.Black, Color.Black },
                    new char[] { 'r', 'l' });
            // An empty heading closes the block, separating it from the output that follows.
            outputF.PrintHeading("", 12, Color.Black);
        }
    }
}
