/*
 * Reads the background-statistic options from varValTable, loads the selected columns (split by
 * group when one is chosen) and opens one output window. The header is written once, then
 * BTVS_NoNDs_Normal_Body writes one block per loaded array into the same window, and only then is
 * the window shown. The header reads its option values from varValTable again, so it matches the
 * body only while the table is left unchanged between the two.
 */
using System;
using ProLib;
using System.Drawing;
using System.IO;


namespace LorriRa
{
	/// <summary>
	/// Formatter functions which format output for background threshold values (BTVs).
	/// </summary>
	public partial class Formatter
	{
		#region Background Threshold Values (BTVs) sections

		public void BTVS_NoNDs_Normal( ISelectedData selectedData )
		{
			bool issmName = false;
			bool fullPrecision = (bool)varValTable[ VAR.b_FULL_PRECISION ];
			int kRuns = (int)varValTable[ VAR.i_BS_FULL_NORMAL_K ];
			double confCoeff = (double)varValTable[ VAR.d_BS_FULL_NORMAL_CC ];
			double coverage = (double)varValTable[ VAR.d_BS_FULL_NORMAL_COVERAGE ];
			// xGroupVariable is -1 when user wants no group. xSelectedIndices contains colNums
			// that are to be analyzed.
			int xGroupVariable = selectedData.GetGroupColVar();
			int[] xSelectedIndices = selectedData.GetXSelectedColIndices();
			string topTitle = "";

			// xGroupNames and groupNames are indexed in step with xGroupMatrix, and the loop below
			// pairs them by that same index to build each block title.
			dal.GetData( xSelectedIndices, xGroupVariable, out object[] xGroupMatrix, out string[] xGroupNames, out string[] groupNames, true );

			Output outputWindow = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "BTVsNoNDsNormal");
			IOutputFormatter outputF = outputWindow;

			// A first selected index of -1 means the ISM data is analyzed first.
			if( xSelectedIndices[ 0 ] == -1 )
				issmName = true;

			// Start writing everything out...
			BTVS_NoNDs_Normal_Header( outputF );
			// The loop runs over every slot of xGroupMatrix, but when the ISM flag is set, slot 0
			// is never read and BIS.BIS_Full_Data is used in its place.
			double[] lclArray = null;    // current local column var we are cycling
			for( int colIndex = 0; colIndex < xGroupMatrix.Length; colIndex++ )
			{
				if( issmName && colIndex == 0 )
				{
					lclArray = ProLib.BIS.BIS_Full_Data;
					topTitle = "ISM Data";
				}
				else
				{
					lclArray = ( double[] )xGroupMatrix[ colIndex ];
					// With a group chosen, a column "Lead" and a group item "A" give the title
					// "Lead (A)"; with no group the two names are joined without parentheses.
					topTitle = xGroupNames[ colIndex ] + ( xGroupVariable == -1 ? "" : " (" ) + groupNames[ colIndex ] + ( xGroupVariable == -1 ? "" : ")" );
				}
				BTVS_NoNDs_Normal_Body( outputF, fullPrecision, kRuns, topTitle, confCoeff, coverage, lclArray );

			}
			outputWindow.Show();
			LogMessage.LogInformation( "Generated Normal Background BTV results for uncensored data!" );
		}

		private void BTVS_NoNDs_Normal_Header( IOutputFormatter outputF )
		{
			// Write the title and notices about the governing assumptions.
			object[] titleLine = new object[ 1 ];
			// Every line in this header uses widths adding to 12 (12 here, 3 + 9 below), so the
			// title and option rows span the same width.
			int[] titleWidths = new int[] { 12 };
			FontStyle[] titleStyles = new FontStyle[] { FontStyle.Bold };
			Color[] titleColors = new Color[] { Color.Black };
			char[] titleAligns = new char[] { 'c' };
			titleLine[ 0 ] = "Normal Background Statistics for Uncensored Full Data Sets";
			outputF.PrintLine( titleLine, titleWidths, titleStyles, titleColors, titleAligns );
			// The same one-cell array is reused with empty text to print a blank line under the
			// title.
			titleLine[ 0 ] = "";
			outputF.PrintLine( titleLine, titleWidths, titleStyles, titleColors, titleAligns );

			object[] optionLine = new object[ 2 ];
			int[] optionWidths = new int[] { 3, 9 };
			// Left unfilled, both entries default to FontStyle.Regular, whose value is zero.
			FontStyle[] optionStyles = new FontStyle[ 2 ];
			Color[] optionColors = new Color[] { Color.Black, Color.Black };
			char[] optionAligns = new char[] { 'r', 'l' };
			optionLine[ 0 ] = "User Selected Options";
			optionLine[ 1 ] = "";
			outputF.PrintLine( optionLine, optionWidths, optionStyles, optionColors, optionAligns );
			outputF.PrintHeaderLine( 3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String );
			optionLine[ 0 ] = "From File   ";
			optionLine[ 1 ] = pathName;
			outputF.PrintLine( optionLine, optionWidths, optionStyles, optionColors, optionAligns );
			optionLine[ 0 ] = "Full Precision   ";
			optionLine[ 1 ] = ( bool )varValTable[ VAR.b_FULL_PRECISION ] ? "ON" : "OFF";
			outputF.PrintLine( optionLine, optionWidths, optionStyles, optionColors, optionAligns );
			string temp = (SForm.get_Confidence_Coefficient_String( ( double )varValTable[ VAR.d_BS_FULL_NORMAL_CC ] ) + "%");
			optionLine[ 0 ] = "Confidence Coefficient   ";
			// Removes the leading blanks from the formatted percentage so it sits flush against
			// the left-aligned value cell.
			optionLine[ 1 ] = temp.TrimStart( ' ' );
			outputF.PrintLine( optionLine, optionWidths, optionStyles, optionColors, optionAligns );
			temp = (SForm.get_Confidence_Coefficient_String( ( double )varValTable[ VAR.d_BS_FULL_NORMAL_COVERAGE ] ) + "%");
			optionLine[ 0 ] = "Coverage   ";
			optionLine[ 1 ] = temp.TrimStart( ' ' );
			outputF.PrintLine( optionLine, optionWidths, optionStyles, optionColors, optionAligns );
			int k = (int)varValTable[ VAR.i_BS_FULL_NORMAL_K ];
			optionLine[ 0 ] = "New or Future K Observations   ";
			optionLine[ 1 ] = k.ToString();
			outputF.PrintLine( optionLine, optionWidths, optionStyles, optionColors, optionAligns );
			outputF.PrintHeading( "", 12, Color.Black );
		}
		#endregion
	}
}
