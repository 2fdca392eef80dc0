using System;
using System.Windows.Forms;

using FarPoint.Win;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;

using ProLib;

namespace LorriRa
{
	public partial class Formatter
	{
		private void BTVS_wNDs_Gamma_Header(IOutputFormatter outputF)
		{
			// The two cells are reused for every row, and the same 3 and 9 go to PrintHeaderLine,
			// so all rows share one two-column layout.
			object[] s = new object[2];
			int[] ints = { 3, 9 };
			System.Drawing.FontStyle[] fStyles = { System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold };
			// Left at default (Regular) styles, so option rows print unbolded, unlike the title
			// rows.
			System.Drawing.FontStyle[] fStyles1 = new System.Drawing.FontStyle[2];
			System.Drawing.Color[] colors = { System.Drawing.Color.Black, System.Drawing.Color.Black };
			System.Drawing.Color[] colors1 = { System.Drawing.Color.Black, System.Drawing.Color.Black };
			char[] cString = { 'r', 'l' };

			s[0] = ""; s[1] = "Gamma Background Statistics for Data Sets with Non-Detects";
			outputF.PrintLine(s, ints, fStyles, colors, cString);

			s[0] = "User Selected Options"; s[1] = "";
			outputF.PrintLine(s, ints, fStyles, colors1, cString);

			outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);

			s[0] = "From File   "; s[1] = pathName;
			outputF.PrintLine(s, ints, fStyles1, colors1, cString);

			// The unboxing cast needs the entry to hold a bool, otherwise it throws.
			s[0] = "Full Precision   "; s[1] = (bool)this.varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF";
			outputF.PrintLine(s, ints, fStyles1, colors1, cString);

			double cc = (double)this.varValTable[VAR.d_BS_WND_GAMMA_CC];
			String cc1 = SForm.get_Confidence_Coefficient_String(cc) + "%";
			// Removes leading spaces from the formatted value so it sits flush in its column.
			s[0] = "Confidence Coefficient   "; s[1] = cc1.TrimStart(new char[] { ' ' });

			outputF.PrintLine(s, ints, fStyles1, colors1, cString);

			double bp = (double)this.varValTable[VAR.d_BS_WND_GAMMA_COVERAGE];
			// Coverage goes through the same helper, so it prints in the same percentage style.
			String bp1 = SForm.get_Confidence_Coefficient_String(bp) + "%";
			s[0] = "Coverage   "; s[1] = bp1.TrimStart(new char[] { ' ' });
			outputF.PrintLine(s, ints, fStyles1, colors1, cString);

			// An empty heading closes the header block.
			outputF.PrintHeading("", 12, System.Drawing.Color.Black);
		}
	}
}
