/*
 * Builds the text reports for two-sample hypothesis tests on full data sets without nondetects.
 * The quantile report body reads its options from varValTable, cleans each raw sample and computes
 * summary statistics. It then runs the quantile test through ProLib.HT and prints a statistics
 * table, the test values and a colored conclusion. The t-test entry point picks the two samples
 * according to the user's selection and creates an output window. It prints the shared header,
 * which lists the user options from varValTable, then the t-test body, and shows the window last.
 */
using System;
using System.Drawing;
using ProLib;

namespace LorriRa
{
	public partial class Formatter
	{
		/// <summary>
		/// Writes the statistics table and quantile test result for two samples to outputF; it does
		/// not print a header, so the caller must print one first if the report needs it.
		/// </summary>
		private void HT_TS_NoNDs_Quantile_Body(IOutputFormatter outputF, string sample1Name, string sample2Name,
		                                       double[] raw_sample1_data, double[] raw_sample2_data)
		{
			// Settings come from the shared varValTable and are cast directly, so each key must
			// already hold a value of the cast type or the cast throws.
			bool fullPrecision = (bool)varValTable[VAR.b_FULL_PRECISION];

			// The confidence coefficient cc drives R, K and alpha below.
			double cc = (double)varValTable[VAR.d_HT_TS_FULL_QUANTILE_CC];
			double substDiff = (double)varValTable[VAR.d_HT_TS_FULL_QUANTILE_SUBDIFF];
			int formCode = (int)varValTable[VAR.i_HT_TS_FULL_QUANTILE_FORM_CODE];

			int n1, n2, nd1, nd2, d1, d2;
			int[] conclusion_stat;
			double[] largest_data;
			bool conclusion = false;

			double min_S1, min_S2, max_S1, max_S2, mean_S1, mean_S2;
			double median_S1, median_S2, var_S1, var_S2, sd_S1, sd_S2, sem_S1, sem_S2;

			double alpha, P;

			// All four tie-related counts start at zero and are overwritten by the quantile calls
			// below before they are read.
			int R = 0, R1 = 0, K = 0, K1 = 0, X_R = 0;

			// The first count covers the raw array and is used only to count missing entries and
			// build the fixed array.
			n1 = ProLib.PStat.calc_Number_Observations(raw_sample1_data);
			nd1 = ProLib.PStat.get_No_Observation_Count(n1, raw_sample1_data);
			double[] sample1_data = ProLib.PStat.get_Data_Fix_Data_Array(n1, raw_sample1_data);
			// The count is recomputed on the fixed array, and every statistic after this point
			// uses that recomputed n1 with sample1_data, not the raw array.
			n1 = ProLib.PStat.calc_Number_Observations(sample1_data);

			n2 = ProLib.PStat.calc_Number_Observations(raw_sample2_data);
			nd2 = ProLib.PStat.get_No_Observation_Count(n2, raw_sample2_data);
			// Sample 2 goes through the same three steps as sample 1, and nd2 likewise keeps the
			// missing count from the raw data.
			double[] sample2_data = ProLib.PStat.get_Data_Fix_Data_Array(n2, raw_sample2_data);
			n2 = ProLib.PStat.calc_Number_Observations(sample2_data);

			d1 = ProLib.Calc.Distinct_Count(n1, sample1_data);
			d2 = ProLib.Calc.Distinct_Count(n2, sample2_data);

			min_S1 = ProLib.GStat.calc_Minimum(n1, sample1_data);
			min_S2 = ProLib.GStat.calc_Minimum(n2, sample2_data);

			max_S1 = ProLib.GStat.calc_Maximum(n1, sample1_data);
			max_S2 = ProLib.GStat.calc_Maximum(n2, sample2_data);

			mean_S1 = ProLib.GStat.calc_Mean(n1, sample1_data);
			mean_S2 = ProLib.GStat.calc_Mean(n2, sample2_data);

			median_S1 = ProLib.GStat.calc_Median(n1, sample1_data);
			median_S2 = ProLib.GStat.calc_Median(n2, sample2_data);

			// Variance takes the mean just computed, so the mean must be calculated first.
			var_S1 = ProLib.GStat.calc_Variance(n1, mean_S1, sample1_data);
			var_S2 = ProLib.GStat.calc_Variance(n2, mean_S2, sample2_data);

			// The standard deviation is derived from the variance and the standard error from the
			// standard deviation, so these three steps must stay in this order.
			sd_S1 = ProLib.GStat.calc_Standard_Deviation(var_S1);
			sd_S2 = ProLib.GStat.calc_Standard_Deviation(var_S2);

			sem_S1 = ProLib.GStat.calc_Standard_Error_of_the_Mean(n1, sd_S1);
			sem_S2 = ProLib.GStat.calc_Standard_Error_of_the_Mean(n2, sd_S2);

			// R and K depend only on the two sample sizes and cc, while P is then derived from R
			// and K.
			R = ProLib.HT.calc_Quantile_R_Value(n1, n2, cc);
			K = ProLib.HT.calc_Quantile_K_Value(n1, n2, cc);
			P = ProLib.HT.calc_Quantile_P_Value(R, K, n1, n2);

			alpha = ProLib.HT.calc_Quantile_Alpha_Value(n1, n2, cc);

			// The tie-adjusted R1 comes back with the ranked largest values and their
			// per-observation flags in the two out arrays, which the count of sample 1
			// observations below consumes.
			R1 = ProLib.HT.calc_Quantile_Largest(R, n1, sample1_data, n2, sample2_data,
			                                     out largest_data, out conclusion_stat);

			// K grows by however much ties pushed R up; for example R = 10, K = 7 and R1 = 12 give
			// K1 = 9.
			K1 = K + (R1 - R);

			X_R = ProLib.HT.calc_Quantile_Site_Observations_in_R(R1, conclusion_stat, largest_data);

			// conclusion is true when fewer than K1 of the R1 largest values come from sample 1.
			// With K1 = 9, an X_R of 8 gives true and the report says do not reject H0, while an
			// X_R of 9 gives false and the report says reject.
			conclusion = X_R < K1;

			// Every PrintLine call passes five parallel arrays holding the cell values, column
			// spans, font styles, colors and 'l', 'c' or 'r' alignment, one entry per cell.
			// Single-cell rows span 7 columns, matching the 4 + 1 + 1 + 1 statistic rows.
			outputF.PrintLine(new object[]{""}, new int[]{ 7 }, new FontStyle[]{ FontStyle.Bold }, new Color[]{ Color.Black }, new char[]{ 'l' });
			outputF.PrintLine(new object[]{"Sample 1 Data: " + sample1Name}, new int[]{ 7 }, new FontStyle[]{ FontStyle.Bold }, new Color[]{ Color.Black }, new char[]{ 'l' });
			outputF.PrintLine(new object[]{"Sample 2 Data: " + sample2Name}, new int[]{ 7 }, new FontStyle[]{ FontStyle.Bold }, new Color[]{ Color.Black }, new char[]{ 'l' });
			outputF.PrintLine(new object[]{""}, new int[]{ 7 }, new FontStyle[]{ FontStyle.Bold }, new Color[]{ Color.Black }, new char[]{ 'l' });

			outputF.PrintLine(new object[]{"Raw Statistics"}, new int[]{ 7 }, new FontStyle[]{ FontStyle.Bold }, new Color[]{ Color.Black }, new char[]{ 'c' });
			// The blank first cell spans the 4 label columns so that the two sample headings sit
			// above the value columns.
			outputF.PrintLine(new object[]{"", "Sample 1", "Sample 2"}, new int[]{ 4, 1, 2 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black, Color.Black }, new char[]{ 'r', 'l', 'l' });

			// Each statistic row ends with an empty cell so that its spans add up to 7, like the
			// single-cell rows.
			outputF.PrintLine(new object[]{"Number of Valid Observations    ", ProLib.SForm.get_String(fullPrecision, n1), ProLib.SForm.get_String(fullPrecision, n2), ""}, new int[]{ 4, 1, 1, 1 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black, Color.Black, Color.Black }, new char[]{ 'r', 'l', 'l', 'l' });

			// The missing-observation row appears only when at least one sample had missing
			// entries in its raw data.
			if (nd1 > 0 || nd2 > 0) {
				outputF.PrintLine(new object[]{"Number of Missing Observations    ", ProLib.SForm.get_String(fullPrecision, nd1), ProLib.SForm.get_String(fullPrecision, nd2), ""}, new int[]{ 4, 1, 1, 1 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black, Color.Black, Color.Black }, new char[]{ 'r', 'l', 'l', 'l' });
			}

			outputF.PrintLine(new object[]{"Number of Distinct Observations    ", ProLib.SForm.get_String(fullPrecision, d1), ProLib.SForm.get_String(fullPrecision, d2), ""}, new int[]{ 4, 1, 1, 1 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black, Color.Black, Color.Black }, new char[]{ 'r', 'l', 'l', 'l' });

			outputF.PrintLine(new object[]{"Minimum    ", ProLib.SForm.get_String(fullPrecision, min_S1), ProLib.SForm.get_String(fullPrecision, min_S2), ""}, new int[]{ 4, 1, 1, 1 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black, Color.Black, Color.Black }, new char[]{ 'r', 'l', 'l', 'l' });

			outputF.PrintLine(new object[]{"Maximum    ", ProLib.SForm.get_String(fullPrecision, max_S1), ProLib.SForm.get_String(fullPrecision, max_S2), ""}, new int[]{ 4, 1, 1, 1 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black, Color.Black, Color.Black }, new char[]{ 'r', 'l', 'l', 'l' });

			outputF.PrintLine(new object[]{"Mean    ", ProLib.SForm.get_String(fullPrecision, mean_S1), ProLib.SForm.get_String(fullPrecision, mean_S2), ""}, new int[]{ 4, 1, 1, 1 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black, Color.Black, Color.Black }, new char[]{ 'r', 'l', 'l', 'l' });

			outputF.PrintLine(new object[]{"Median    ", ProLib.SForm.get_String(fullPrecision, median_S1), ProLib.SForm.get_String(fullPrecision, median_S2), ""}, new int[]{ 4, 1, 1, 1 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black, Color.Black, Color.Black }, new char[]{ 'r', 'l', 'l', 'l' });

			outputF.PrintLine(new object[]{"SD    ", ProLib.SForm.get_String(fullPrecision, sd_S1), ProLib.SForm.get_String(fullPrecision, sd_S2), ""}, new int[]{ 4, 1, 1, 1 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black, Color.Black, Color.Black }, new char[]{ 'r', 'l', 'l', 'l' });

			outputF.PrintLine(new object[]{"SE of Mean    ", ProLib.SForm.get_String(fullPrecision, sem_S1), ProLib.SForm.get_String(fullPrecision, sem_S2), ""}, new int[]{ 4, 1, 1, 1 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black, Color.Black, Color.Black }, new char[]{ 'r', 'l', 'l', 'l' });

			outputF.PrintLine(new object[]{""}, new int[]{ 7 }, new FontStyle[]{ FontStyle.Bold }, new Color[]{ Color.Black }, new char[]{ 'c' });
			outputF.PrintLine(new object[]{"Quantile Test"}, new int[]{ 7 }, new FontStyle[]{ FontStyle.Bold }, new Color[]{ Color.Black }, new char[]{ 'c' });
			outputF.PrintLine(new object[]{""}, new int[]{ 7 }, new FontStyle[]{ FontStyle.Bold }, new Color[]{ Color.Black }, new char[]{ 'c' });

			outputF.PrintLine(new object[]{"H0: Sample 1 Concentration <= Sample 2 Concentration (Form 1)"}, new int[]{ 7 }, new FontStyle[]{ FontStyle.Bold }, new Color[]{ Color.Black }, new char[]{ 'l' });
			outputF.PrintLine(new object[]{""}, new int[]{ 7 }, new FontStyle[]{ FontStyle.Bold }, new Color[]{ Color.Black }, new char[]{ 'l' });
			// Alpha is always formatted with full precision off and trimmed, whatever the user
			// setting, because it is embedded inside a label.
			outputF.PrintLine(new object[]{"Approximate R Value (" + ProLib.SForm.get_String(false, alpha).Trim() + ")", ProLib.SForm.get_String(fullPrecision, R)}, new int[]{ 4, 1 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black }, new char[]{ 'r', 'l' });
			outputF.PrintLine(new object[]{"Approximate K Value (" + ProLib.SForm.get_String(false, alpha).Trim() + ")", ProLib.SForm.get_String(fullPrecision, K)}, new int[]{ 4, 1 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black }, new char[]{ 'r', 'l' });

			// The tie-adjusted rows appear only when the ties raised R; otherwise R1 equals R and
			// K1 equals K, so the rows would repeat the values above.
			if (R < R1) {
				outputF.PrintLine(new object[]{"R Value Adjusted for Ties in Data", ProLib.SForm.get_String(fullPrecision, R1)}, new int[]{ 4, 1 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black }, new char[]{ 'r', 'l' });
				outputF.PrintLine(new object[]{"K Value Adjusted for Ties in Data", ProLib.SForm.get_String(fullPrecision, K1)}, new int[]{ 4, 1 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black }, new char[]{ 'r', 'l' });
			}

			outputF.PrintLine(new object[]{"Number of Sample 1 Observations in 'R' Largest", ProLib.SForm.get_String(fullPrecision, X_R)}, new int[]{ 4, 1 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black }, new char[]{ 'r', 'l' });
			// The value printed as Calculated Alpha is P from the R/K calculation, not alpha.
			outputF.PrintLine(new object[]{"Calculated Alpha", ProLib.SForm.get_String(fullPrecision, P)}, new int[]{ 4, 1 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black }, new char[]{ 'r', 'l' });

			outputF.PrintLine(new object[]{""}, new int[]{ 7 }, new FontStyle[]{ FontStyle.Bold }, new Color[]{ Color.Black }, new char[]{ 'l' });
			outputF.PrintLine(new object[]{"Conclusion with Alpha = " + ProLib.SForm.get_String(false, alpha).Trim()}, new int[]{ 7 }, new FontStyle[]{ FontStyle.Bold }, new Color[]{ Color.Black }, new char[]{ 'l' });

			// The verdict line is blue when H0 is kept and red when it is rejected.
			if (conclusion) {
				outputF.PrintLine(new object[]{"   Do Not Reject H0, Perform Wilcoxon-Mann-Whitney Ranked Sum Test"}, new int[]{ 7 }, new FontStyle[]{ FontStyle.Bold }, new Color[]{ Color.Blue }, new char[]{ 'l' });
			} else {
				outputF.PrintLine(new object[]{"   Reject H0, Conclude Sample 1 Concentration > Sample 2 Concentration"}, new int[]{ 7 }, new FontStyle[]{ FontStyle.Bold }, new Color[]{ Color.Red }, new char[]{ 'l' });
			}
			outputF.PrintSubHeading("", 7, Color.Black);
		}

		/// <summary>
		/// Public entry point for the t-test report. It resolves the two samples and their display
		/// names from selectedData and dal, then fills and shows a new output window.
		/// </summary>
		public void HT_TS_NoNDs_t_Test(ISelectedData selectedData)
		{
			int groupVariable = selectedData.GetGroupColVar();
			int[] xSelectedIndices = selectedData.GetXSelectedColIndices();
			// get data from group variables

			string sample1Name, sample2Name;
			double[] sample1_data;
			double[] sample2_data;

			// A single x column means the group column splits that one column into two samples.
			// The first two selected group items name the samples, so at least two items must be
			// selected.
			if (xSelectedIndices.Length == 1) {
				// The user has selected group chooser variables
				string[] indices = selectedData.GetSelectedGroupItems();
				dal.GetData(xSelectedIndices[0], groupVariable, indices[0], indices[1], out sample1_data, out sample1Name,
				            out sample2_data, out sample2Name, true);
			} else if (xSelectedIndices[0] == -1) {
				// Running the ISM data within one tab
				sample1Name = "ISM Data";
				sample1_data = ProLib.BIS.BIS_Full_Data;
				dal.GetDataColumn(xSelectedIndices[1], out sample2_data, out sample2Name);

			} else {
				// ISM data is compared to a tab, or one tab is compared to another tab
				object[] dataColumns;
				string[] indices;
				// In this case dal returns the data columns and their names for the selected
				// indices. The third out value is discarded.
				dal.GetData(xSelectedIndices, groupVariable, out dataColumns, out indices, out string[] _, true);
				sample1Name = indices[0];
				sample2Name = indices[1];
				sample1_data = (double[])dataColumns[0];
				sample2_data = (double[])dataColumns[1];
			}

			// The window factory returns a general window, which is cast to Output so that it can
			// be used both as the formatter and for Show at the end.
			Output t_Test_NoNDs = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "t_Test_NoNDs");
			IOutputFormatter outputF = t_Test_NoNDs;

			// The header must be written before the body, because lines are appended to the window
			// in call order.
			HT_TS_NoNDs_t_Test_Header(outputF, sample1Name, sample2Name);
			HT_TS_NoNDs_t_Test_Body(outputF, sample1Name, sample2Name, sample1_data, sample2_data);

			// The window is shown only after every line has been written.
			t_Test_NoNDs.Show();
		}

		/// <summary>
		/// Prints the t-test title and the user option settings read from varValTable. All rows
		/// span 12 columns, either as a single cell or as a 3-column label plus a 9-column value.
		/// </summary>
		private void HT_TS_NoNDs_t_Test_Header(IOutputFormatter outputF, string sample1Name, string sample2Name)
		{
			outputF.PrintLine(new object[]{"t-Test Sample 1 vs Sample 2 Comparison for Uncensored Full Data Sets without NDs"}, new int[]{ 12 },
			                  new FontStyle[]{ FontStyle.Bold }, new Color[]{ Color.Black }, new char[]{ 'c' });

			outputF.PrintLine(new object[]{""}, new int[]{ 12 }, new FontStyle[]{ FontStyle.Bold }, new Color[]{ Color.Black },
			                  new char[]{ 'c' });

			outputF.PrintLine(new object[]{"User Selected Options", ""}, // 12 = length of all output text
			                  new int[]{ 3, 9 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black },
			                  new char[]{ 'r', 'l' });

			// The timestamp row goes through PrintHeaderLine with the same 3/9 split as the option
			// rows.
			outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + ProLib.SForm.Date_Time_String);
			// pathName is a class member, so the header shows whatever file path the Formatter
			// currently holds.
			outputF.PrintLine(new object[]{"From File   ", pathName}, new int[]{ 3, 9 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular },
			                  new Color[]{ Color.Black, Color.Black }, new char[]{ 'r', 'l' });

			outputF.PrintLine(new object[]{"Full Precision   ", (bool)varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF"},
			                  new int[]{ 3, 9 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black },
			                  new char[]{ 'r', 'l' });

			// The returned string may carry leading spaces, so TrimStart removes them before the
			// value is printed.
			var confidenceCoefficient = ProLib.SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_HT_TS_FULL_T_TEST_CC]) + "%";
			outputF.PrintLine(new object[]{"Confidence Coefficient   ", confidenceCoefficient.TrimStart(' ')}, new int[]{ 3, 9 },
			                  new FontStyle[]{ FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black },
			                  new char[]{ 'r', 'l' });

			double substDiff = (double)varValTable[VAR.d_HT_TS_FULL_T_TEST_SUBDIFF];
			// The substantial difference is always printed with three decimals, whatever the
			// full-precision setting.
			object[] optionRow = new object[]{"Substantial Difference (S)   ", substDiff.ToString("F3")};
			outputF.PrintLine(optionRow, new int[]{ 3, 9 },
			                  new FontStyle[]{ FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black },
			                  new char[]{ 'r', 'l' });

			var formCode = (int)varValTable[VAR.i_HT_TS_FULL_T_TEST_FORM_CODE];
			// The same optionRow array is reused for the following rows by overwriting its cells
			// after each PrintLine call.
			optionRow[0] = "Selected Null Hypothesis   ";

			// Each form code chooses matching null and alternative texts; for example FORM_2 pairs
			// "Sample 1 Mean >= Sample 2 Mean" with "Sample 1 Mean < the Sample 2 Mean".
			if (formCode == (int)FORM.FORM_1) {
				optionRow[1] = "Sample 1 Mean <= Sample 2 Mean (Form 1)";
			} else if (formCode == (int)FORM.FORM_2) {
				optionRow[1] = "Sample 1 Mean >= Sample 2 Mean (Form 2)";
			} else if (formCode == (int)FORM.FORM_2_WITH_SUBDIFF) {
				optionRow[1] = "Sample 1 Mean >= Sample 2 Mean + Substantial Difference, S (Form 2) ";
			} else if (formCode == (int)FORM.TWO_SIDED) {
				optionRow[1] = "Sample 1 Mean = Sample 2 Mean (Two Sided Alternative)";
			}
			outputF.PrintLine(optionRow, new int[]{ 3, 9 }, new FontStyle[]{ FontStyle.Regular, FontStyle.Regular },
			                  new Color[]{ Color.Black, Color.Black }, new char[]{ 'r', 'l' });

			// Only the label changes here; the value cell is set again by the same form-code
			// checks used for the null hypothesis.
			optionRow[0] = "Alternative Hypothesis   ";
			if (formCode == (int)FORM.FORM_1) {
				optionRow[1] = "Sample 1 Mean > the Sample 2 Mean";
			} else if (formCode == (int)FORM.FORM_2) {
				optionRow[1] = "Sample 1 Mean < the Sample 2 Mean";
			} else if (formCode == (int)FORM.FORM_2_WITH_SUBDIFF) {
				optionRow[1] = "Sample 1 Mean < the Sample 2 Mean + S";
			} else if (formCode == (int)FORM.TWO_SIDED) {
				optionRow[1] = "Sample 1 Mean <> Sample 2 Mean";
			}
			outputF.PrintLine(optionRow, new int[]{ 3, 9 },
			                  new FontStyle[]{ FontStyle.Regular, FontStyle.Regular }, new Color[]{ Color.Black, Color.Black },
			                  new char[]{ 'r', 'l' });
			// A blank 12-column heading closes the header before the body begins.
			outputF.PrintHeading("", 12, Color.Black);
		}
	}

}
