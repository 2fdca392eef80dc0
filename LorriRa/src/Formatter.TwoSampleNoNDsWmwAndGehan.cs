/*
 * Builds report output for two-sample comparison tests. The full-data Wilcoxon-Mann-Whitney body
 * cleans both samples and computes summary statistics for each. It prints them as a seven-column
 * table, then passes the cleaned data to a large-sample or table-based Mann-Whitney routine,
 * chosen by sample size. The Gehan entry point collects data and detect arrays for two samples
 * from one of three selection layouts and opens an output window. It prints the options header and
 * then the body into that window before showing it. Both paths read their options, such as
 * confidence coefficient, substantial difference, null form and full precision, from the shared
 * varValTable.
 */
using System;
using FarPoint.Win.Spread;
using System.Windows.Forms;
using System.Drawing;
using ProLib;

namespace LorriRa
{
	public partial class Formatter
	{
		// Full data, Wilcoxon-Mann-Whitney Two Sample Comparison Test
		private void HT_TS_NoNDs_WMW_Body(IOutputFormatter outputF, string sample1Name,
			string sample2Name, double[] raw_sample1_data, double[] raw_sample2_data)
		{
			// Options for this test come from varValTable; each unboxing cast needs the stored
			// object to be exactly that type, or an InvalidCastException is thrown.
			double CC = (double)varValTable[VAR.d_HT_TS_FULL_WMW_CC];
			double SUBDIFF = (double)varValTable[VAR.d_HT_TS_FULL_WMW_SUBDIFF];
			int FORM_CODE = (int)varValTable[VAR.i_HT_TS_FULL_WMW_FORM_CODE];
			bool FULL_PRECISION = (bool)varValTable[VAR.b_FULL_PRECISION];

			// The sample is counted raw, its missing entries are counted, and then it is rebuilt
			// by get_Data_Fix_Data_Array; sample1Count is recounted from the rebuilt array, so
			// every statistic and the test below use that length rather than the raw one.
			int sample1Count; int sample1RawCount, sample1NoObservationCount;
			double[] sample1_data;

			sample1RawCount = PStat.calc_Number_Observations(raw_sample1_data);
			sample1NoObservationCount = PStat.get_No_Observation_Count(sample1RawCount, raw_sample1_data);

			sample1_data = PStat.get_Data_Fix_Data_Array(sample1RawCount, raw_sample1_data);
			sample1Count = PStat.calc_Number_Observations(sample1_data);
			
			// Sample 2 goes through the same count, missing-count, rebuild and recount steps as
			// sample 1.
			int sample2Count; int sample2RawCount, sample2NoObservationCount;
			double[] sample2_data;

			sample2RawCount = PStat.calc_Number_Observations(raw_sample2_data);
			sample2NoObservationCount = PStat.get_No_Observation_Count(sample2RawCount, raw_sample2_data);

			sample2_data = PStat.get_Data_Fix_Data_Array(sample2RawCount, raw_sample2_data);
			sample2Count = PStat.calc_Number_Observations(sample2_data);

			int sample1DistinctCount, sample2DistinctCount;
			// Distinct counts and the min, max, mean and median below each take the cleaned count
			// and array, so they describe only the values the test will use.
			sample1DistinctCount = Calc.Distinct_Count(
				sample1Count, sample1_data);
			sample2DistinctCount = Calc.Distinct_Count(
				sample2Count, sample2_data);

			double sample1Min, sample2Min;
			sample1Min = GStat.calc_Minimum(
				sample1Count, sample1_data);
			sample2Min = GStat.calc_Minimum(
				sample2Count, sample2_data);

			double sample1Max, sample2Max;
			sample1Max = GStat.calc_Maximum(
				sample1Count, sample1_data);
			sample2Max = GStat.calc_Maximum(
				sample2Count, sample2_data);

			double sample1Mean, sample2Mean;
			sample1Mean = GStat.calc_Mean(
				sample1Count, sample1_data);
			sample2Mean = GStat.calc_Mean(
				sample2Count, sample2_data);

			double sample1Median, sample2Median;
			sample1Median = GStat.calc_Median(
				sample1Count, sample1_data);
			sample2Median = GStat.calc_Median(
				sample2Count, sample2_data);

			double sample1Variance, sample2Variance;
			// Variance takes the mean computed above, so the mean must be calculated first.
			sample1Variance = GStat.calc_Variance(
				sample1Count, sample1Mean, sample1_data);
			sample2Variance = GStat.calc_Variance(
				sample2Count, sample2Mean, sample2_data);

			double sample1StdDev, sample2StdDev;
			// SD is derived from the variance, and the standard error from the count and the SD,
			// so this order must be kept.
			sample1StdDev = GStat.calc_Standard_Deviation(sample1Variance);
			sample2StdDev = GStat.calc_Standard_Deviation(sample2Variance);

			double sample1StdError, sample2StdError;
			sample1StdError = GStat.calc_Standard_Error_of_the_Mean(
				sample1Count, sample1StdDev);
			sample2StdError = GStat.calc_Standard_Error_of_the_Mean(
				sample2Count, sample2StdDev);

			// PrintLine takes parallel arrays of cell text, column span, font style, colour and
			// alignment ('l', 'c', 'r'); each array needs one entry per cell, and this table's
			// spans total 7.
			outputF.PrintLine(new object[] { ""},
				new int[] { 7 },
				new FontStyle[] { FontStyle.Bold },
				new Color[] { Color.Black },
				new char[] { 'l' }
				);
			outputF.PrintLine(new object[] { "Sample 1 Data: " + sample1Name},
				new int[] { 7 },
				new FontStyle[] { FontStyle.Bold },
				new Color[] { Color.Black },
				new char[] { 'l' }
				);
			outputF.PrintLine(new object[] { "Sample 2 Data: " + sample2Name},
				new int[] { 7 },
				new FontStyle[] { FontStyle.Bold },
				new Color[] { Color.Black },
				new char[] { 'l' }
				);
			outputF.PrintLine(new object[] { ""},
				new int[] { 7 },
				new FontStyle[] { FontStyle.Bold },
				new Color[] { Color.Black },
				new char[] { 'l' }
				);

			outputF.PrintLine(new object[] { "Raw Statistics" },
				new int[] { 7 },
				new FontStyle[] { FontStyle.Bold },
				new Color[] { Color.Black },
				new char[] { 'c' }
				);
			// Column header row: the label cell spans 4 columns, "Sample 1" spans 1 and "Sample 2"
			// spans 2, which fills the 7 columns.
			outputF.PrintLine(new object[] { "", "Sample 1", "Sample 2"},
				new int[] { 4, 1, 2},
				new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular},
				new Color[] { Color.Black, Color.Black, Color.Black },
				new char[] { 'r', 'l', 'l' }
				);
			// The trailing empty cell fills the seventh column (4+1+1+1 = 7) so the row lines up
			// with the header.
			outputF.PrintLine(new object[] { "Number of Valid Observations    ",
												 SForm.get_String(FULL_PRECISION, sample1Count),
												 SForm.get_String(FULL_PRECISION, sample2Count), ""},
				new int[] { 4, 1, 1, 1},
				new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular},
				new Color[] { Color.Black, Color.Black, Color.Black, Color.Black },
				new char[] { 'r', 'l', 'l', 'l' }
				);

			// This row appears only when either sample had missing entries; with counts 0 and 2,
			// both "0" and "2" are printed so the columns stay paired.
			if (sample1NoObservationCount > 0 || sample2NoObservationCount > 0)
				outputF.PrintLine(
					new object[] { "Number of Missing Observations    ",
									SForm.get_String(FULL_PRECISION, sample1NoObservationCount),
									SForm.get_String(FULL_PRECISION, sample2NoObservationCount), ""},
					new int[] { 4, 1, 1, 1},
					new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular},
					new Color[] { Color.Black, Color.Black, Color.Black, Color.Black },
					new char[] { 'r', 'l', 'l', 'l' }
					);

			// This row has three cells spanning 6 of the 7 columns, with no trailing filler cell.
			outputF.PrintLine(new object[] { "Number of Distinct Observations    ",
											 SForm.get_String(FULL_PRECISION, sample1DistinctCount),
											 SForm.get_String(FULL_PRECISION, sample2DistinctCount)},
				new int[] {4, 1, 1},
				new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular},
				new Color[] { Color.Black, Color.Black, Color.Black},
				new char[] { 'r','l', 'l' }
				);
			
			// Min and max are formatted by SForm.get_String, whose precision follows the
			// FULL_PRECISION option.
			outputF.PrintLine(new object[] { "Minimum    ", 
											 SForm.get_String(FULL_PRECISION, sample1Min),
											 SForm.get_String(FULL_PRECISION, sample2Min), ""},
				new int[] {4, 1, 1, 1},
				new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular},
				new Color[] { Color.Black, Color.Black, Color.Black, Color.Black },
				new char[] { 'r', 'l', 'l', 'l' }
				);
			outputF.PrintLine(new object[] { "Maximum    ", 
											 SForm.get_String(FULL_PRECISION, sample1Max),
											 SForm.get_String(FULL_PRECISION, sample2Max), ""},
				new int[] {4, 1, 1, 1},
				new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular },
				new Color[] { Color.Black, Color.Black, Color.Black, Color.Black },
				new char[] { 'r', 'l', 'l', 'l' }			
				);

			outputF.PrintLine(new object[] { "Mean    ", 
											 SForm.get_String(FULL_PRECISION, sample1Mean),
											 SForm.get_String(FULL_PRECISION, sample2Mean), ""},
				new int[] {4, 1, 1, 1},
				new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular },
				new Color[] { Color.Black, Color.Black, Color.Black, Color.Black },
				new char[] { 'r', 'l', 'l', 'l' }			
				);
			outputF.PrintLine(new object[] { "Median    ", 
											 SForm.get_String(FULL_PRECISION, sample1Median),
											 SForm.get_String(FULL_PRECISION, sample2Median), ""},
				new int[] {4, 1, 1, 1},
				new FontStyle[] { FontStyle.Regular, FontStyle.Regular,  FontStyle.Regular, FontStyle.Regular },
				new Color[] { Color.Black, Color.Black, Color.Black, Color.Black },
				new char[] { 'r', 'l', 'l', 'l' }			
				);
			outputF.PrintLine(new object[] { "SD    ", 
											 SForm.get_String(FULL_PRECISION, sample1StdDev),
											 SForm.get_String(FULL_PRECISION, sample2StdDev), ""},
				new int[] {4, 1, 1, 1},
				new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular },
				new Color[] { Color.Black, Color.Black, Color.Black, Color.Black },
				new char[] { 'r', 'l', 'l', 'l' }
				);
			outputF.PrintLine(new object[] { "SE of Mean    ", 
											 SForm.get_String(FULL_PRECISION, sample1StdError),
											 SForm.get_String(FULL_PRECISION, sample2StdError), ""},
				new int[] {4, 1, 1, 1},
				new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular },
				new Color[] { Color.Black, Color.Black, Color.Black, Color.Black },
				new char[] { 'r', 'l', 'l', 'l' }
				);
			outputF.PrintLine(new object[] { ""},
				new int[] { 7 },
				new FontStyle[] { FontStyle.Bold },
				new Color[] { Color.Black },
				new char[] { 'l' }
				);

			// The test routine is chosen on cleaned counts: if either sample has more than 20
			// values the large-sample routine runs, for example 15 and 21, while 20 and 20 go to
			// the table routine; both receive the same arguments and options.
			if (sample1Count > 20 || sample2Count > 20)
				show_Mann_Whitney_Large(false, sample1Count, sample1_data,
					sample2Count, sample2_data, null, FORM_CODE,
					CC, SUBDIFF, outputF, varValTable);
			else
				show_Mann_Whitney_Table(false, sample1Count, sample1_data,
					sample2Count, sample2_data, null, FORM_CODE,
					CC, SUBDIFF, outputF, varValTable);

			// An empty subheading closes the body section after the test output.
			outputF.PrintSubHeading("", 7, Color.Black);
		}
		/// <summary>
		/// Entry point for the Gehan test with non-detects: it resolves two samples and their
		/// detect arrays, then builds and shows an output window.
		/// </summary>
		public void HT_TS_wNDs_Gehan(ISelectedData selectedData)
		{
			// The group column index is passed to every data-access call below, whichever layout
			// is used.
			int groupColVar = selectedData.GetGroupColVar();

			int[] xSelectedColIndices = selectedData.GetXSelectedColIndices();
			int[] detectColIndices = selectedData.GetDetectColIndices();

			string sample1Name, sample2Name;
			double[] sample1Data, sample1Detects;
			double[] sample2Data, sample2Detects;

			//a single column was selected, so split it by the two selected groups
			if (xSelectedColIndices.Length == 1)
			{
				// One selected column is split by group: the first x and detect indices are used,
				// and the first two selected group items become sample 1 and sample 2, so at least
				// two group items must be selected.
				int x = selectedData.GetXSelectedColIndices()[0];
				int d = selectedData.GetDetectColIndices()[0];
				string groupColName;
				string group1 = selectedData.GetSelectedGroupItems()[0];
				string group2 = selectedData.GetSelectedGroupItems()[1];
				string[] temp = selectedData.GetSelectedGroupItems();

				// Returns each group's values and detects along with the group column's name,
				// which is used for the labels.
				dal.GetData(x, d, groupColVar, group1, group2, out groupColName,
					out sample1Data, out sample1Detects,
					out sample2Data, out sample2Detects, true);

				// Labels take the form groupColumn(groupItem), for example "Site(A)" and
				// "Site(B)".
				sample1Name = groupColName + "(" + group1 + ")";
				sample2Name = groupColName + "(" + group2 + ")";
			}
			else if (xSelectedColIndices[0] == -1)
			{
				//hard coded values for BIS data
				sample1Name = "ISM Data";
				// A first x index of -1 makes sample 1 the built-in BIS arrays; sample 2 then
				// reads index 1 of both the x and detect selections, so each needs at least two
				// entries.
				sample1Data = BIS.BIS_WNDS_Data;
				sample1Detects = BIS.BIS_WNDS_Detects;

				// Sample 2's name comes from the data column, not from a group.
				dal.GetDataColumn(xSelectedColIndices[1], out sample2Data, out sample2Name);
				dal.GetDetectColumn(detectColIndices[1], out sample2Detects);
			}
			//otherwise each sample comes from its own selected column
			else
			{
				object[] x, d;
				string[] groupColName;
				string[] columnNames;

				dal.GetData(xSelectedColIndices, groupColVar, out x,
					out groupColName, out columnNames, true);
				// This call fills x with values and d with detects for every selected column, and
				// it overwrites the outputs of the previous call.
				dal.GetData(xSelectedColIndices, detectColIndices, groupColVar,
					out x, out d, out groupColName, out columnNames, true);

				// Names and arrays come from positions 0 and 1, so at least two columns must be
				// selected; the casts need each element to be a double[].
				sample1Name = groupColName[0];
				sample2Name = groupColName[1];

				sample1Data = (double[])x[0];
				sample1Detects = (double[])d[0];
				sample2Data = (double[])x[1];
				sample2Detects = (double[])d[1];
			}

			// The output window comes from the WindowGenerator singleton and is used both as the
			// Output window and as the IOutputFormatter that the printing methods write to.
			WindowGenerator wg = WindowGenerator.GetInstance();
			Output outWin = (Output)wg.CreateWindow(WINDOW_TYPE.OUTPUT, "HT Gehan_wNDs");
			IOutputFormatter outputF = (IOutputFormatter)outWin;

			//specific to this test
			HT_TS_wNDs_Gehan_Header(outputF, sample1Name, sample2Name);
			// The header is printed before the body so the options appear above the results in the
			// same window.
			HT_TS_wNDs_Gehan_Body(outputF, sample1Name, sample2Name,
				sample1Data, sample1Detects, sample2Data, sample2Detects);

			// The window is shown only after all content has been written to it.
			outWin.Show();
		}

		// Gehan Two Sample Test with Non-Detects
		private void HT_TS_wNDs_Gehan_Header(IOutputFormatter outputF,
			string sample1Name, string sample2Name)
		{
			// The Gehan header uses a 12-column layout, unlike the 7 columns of the WMW body;
			// title lines span all 12 columns.
			outputF.PrintLine(new object[] { "Gehan Sample 1 vs Sample 2 " +
					 "Comparison Hypothesis Test for Data Sets with Non-Detects" },
				new int[] {12},
				new FontStyle[] {FontStyle.Bold},
				new Color[] {Color.Black},
				new char[] {'c'}
				);
			outputF.PrintLine(new object[] { ""},
				new int[] {12},
				new FontStyle[] {FontStyle.Bold},
				new Color[] {Color.Black},
				new char[] {'c'}
				);
			// Option rows use a 3-column label and a 9-column value, giving 12.
			outputF.PrintLine(new object[] { "User Selected Options", ""},
				new int[] {3, 9},
				new FontStyle[] {FontStyle.Bold, FontStyle.Bold},
				new Color[] {Color.Black, Color.Black},
				new char[] {'r', 'l'}
				);
			// The computation line joins the program label with SForm's date/time string.
			outputF.PrintHeaderLine(3, 9, "Date/Time of Computation",
				"LorriRa 5.2 " + SForm.Date_Time_String);
			
			// pathName is a class-level field holding the source file shown in the report.
			outputF.PrintLine(new object[] { "From File   ", pathName},
				new int[] {3, 9},
				new FontStyle[] {FontStyle.Regular, FontStyle.Regular},
				new Color[] {Color.Black, Color.Black},
				new char[] {'r', 'l'}
				);
			// The full-precision flag is shown as "ON" or "OFF".
			outputF.PrintLine(new object[] { "Full Precision   ",
					 (bool)varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF" },
				new int[] {3, 9},
				new FontStyle[] {FontStyle.Regular, FontStyle.Regular},
				new Color[] {Color.Black, Color.Black},
				new char[] {'r', 'l'}
				);

			// A "%" is appended to the formatted coefficient, and leading spaces are trimmed
			// before printing.
			string CCString = SForm.get_Confidence_Coefficient_String(
				(double)varValTable[VAR.d_HT_TS_WND_Gehan_CC]) + "%";
			outputF.PrintLine(new object[] { "Confidence Coefficient   ", CCString.TrimStart(' ') },
				new int[] {3, 9},
				new FontStyle[] {FontStyle.Regular, FontStyle.Regular},
				new Color[] {Color.Black, Color.Black},
				new char[] {'r', 'l'}
				);

			// SUBDIFF is printed with three decimals, so 0.5 shows as "0.500".
			double SUBDIFF = (double)varValTable[VAR.d_HT_TS_WND_Gehan_SUBDIFF];
			outputF.PrintLine(new object[] { "Substantial Difference   ",
					 SUBDIFF.ToString("F3") },
				new int[] {3, 9},
				new FontStyle[] {FontStyle.Regular, FontStyle.Regular},
				new Color[] {Color.Black, Color.Black},
				new char[] {'r', 'l'}
				);

			int FORM_CODE = (int)varValTable[VAR.i_HT_TS_WND_Gehan_FORM_CODE];
			// The null-hypothesis text is chosen by a chain of comparisons with FORM values; a
			// code matching none of the four prints an empty cell.
			outputF.PrintLine(new object[] { "Selected Null Hypothesis   ", 
					 FORM_CODE == (int)FORM.FORM_1 ? "Sample 1 Mean/Median <= Sample 2 " +
						 "Mean/Median (Form 1)" :
					 FORM_CODE == (int)FORM.FORM_2 ? "Sample 1 Mean/Median >= Sample 2 " +
						 "Mean/Median (Form 2)" :
					 FORM_CODE == (int)FORM.FORM_2_WITH_SUBDIFF ? "Sample 1 Mean/Median >= Sample 2 " +
						 "Mean/Median plus a Substantial Difference, S (Form 2)" : 
					 FORM_CODE == (int)FORM.TWO_SIDED ? "Sample 1 Mean/Median = Sample 2 " +
						 "Mean/Median (Two Sided Alternative)" : "" },
				new int[] {3, 9},
				new FontStyle[] {FontStyle.Regular, FontStyle.Regular},
				new Color[] {Color.Black, Color.Black},
				new char[] {'r', 'l'}
				);

			// Each alternative is the complement of the null chosen above for the same FORM_CODE,
			// and an unmatched code likewise prints an empty cell.
			outputF.PrintLine(new object[] { "Alternative Hypothesis   ", 
					 FORM_CODE == (int)FORM.FORM_1 ? "Sample 1 Mean/Median > Sample 2 " +
						 "Mean/Median" :
					 FORM_CODE == (int)FORM.FORM_2 ? "Sample 1 Mean/Median < Sample 2 " +
						 "Mean/Median" :
					 FORM_CODE == (int)FORM.FORM_2_WITH_SUBDIFF ? "Sample 1 Mean/Median < Sample 2 " +
						 "Mean/Median plus a Substantial Difference, S" :
					 FORM_CODE == (int)FORM.TWO_SIDED ? "Sample 1 Mean/Median <> Sample 2 " +
						 "Mean/Median" : "" },
				new int[] {3, 9},
				new FontStyle[] {FontStyle.Regular, FontStyle.Regular},
				new Color[] {Color.Black, Color.Black},
				new char[] {'r', 'l'}
				);

			// An empty 12-wide heading closes the header section.
			outputF.PrintHeading("", 12, System.Drawing.Color.Black);
		}
	}
}
