/*
 * Runs a Mann-Kendall trend test on one value column, writes the results to an output formatter
 * and can also draw a trend graph. Mann_Kendall_Body cleans the event and value vectors and picks
 * either the reported events or a generated index as the time axis. It prints general statistics,
 * then derives S, its standard deviation, its standardized value z, a critical value and an
 * approximate p-value, and reduces them to a verdict of -1, 0 or 1.
 * get_AnalysisStudy_Vector_For_Mann_Kendall_Graphic repeats those figures and the verdict in the
 * panel beside the plot, so its labels and its n = 23 boundary must match the printed report.
 */
using System;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using ProLib;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace LorriRa
{
	partial class Formatter
	{

		/// <summary>
		/// The incoming n and m are replaced here: m by the cleaning call and n by the cleaned
		/// value count. N and M only feed the reported and missing counts, and Fp_Flag selects
		/// full-precision formatting for most printed numbers.
		/// </summary>
		private void Mann_Kendall_Body(bool Fp_Flag,
			bool Graphics,
			bool TS_Line,
			bool OLS_Line,
			int n, 
			int m,
			int N,
			int M,
			double ConfCoef, 
			double[] ValueVec,
			double[] EventVec, 
			string TitleStr,
			string ValueName, 
			string EventName,
			string[] obsNumber,
			IOutputFormatter outF)
		{
			int[] aList = new int[2] { 4, 1 };

			// Text of the significance level 1 − ConfCoef, which stands for 0.05 when ConfCoef is
			// 0.95; it is reused in the critical-value label and in the graph panel.
			string AlphaStr = SForm.get_String(false, 1 - ConfCoef).Trim();

			double[] ValueGoodVec = null;
			double[] EventGoodVec = null;

			// The call returns both cleaned vectors and a new m, and n is then set from
			// ValueGoodVec. Every statistic below is therefore taken over the cleaned values, not
			// ValueVec.
			TD.MK_TimeSeriesCleanedVectors(EventVec,ValueVec,out m,out EventGoodVec,out ValueGoodVec);
			n=ValueGoodVec.Length;

			// Reported events serve as the time axis only when there is exactly one per cleaned
			// value. Otherwise an index converted from obsNumber replaces them, which needs
			// obsNumber to hold at least n numeric strings.
			if(m==n)
			{
				EventVec=new double[n];

				for (int i = 0; i < n; i++)
					EventVec[i]=EventGoodVec[i];

				// Events, values and observation labels are passed together over indices 0..m-1 so
				// that they stay aligned.
				Sort.DataDetectObservation(0, m-1,EventVec, ValueGoodVec, obsNumber);		
			}
			else
			{
				EventVec=new double[n];

				for (int i = 0; i<n; i++)
					EventVec[i]=Convert.ToDouble(obsNumber[i]);

				EventName="Generated Index";
			}

			double Min_Value = GStat.calc_Minimum(n, ValueGoodVec);
			double Max_Value = GStat.calc_Maximum(n, ValueGoodVec);
			double Mean_Value = GStat.calc_Mean(n, ValueGoodVec);
			double Geo_Mean_Value = GStat.calc_Geometric_Mean(n, ValueGoodVec);
			double Median_Value = GStat.calc_Median(n, ValueGoodVec);
			double SD_Value = GStat.calc_Standard_Deviation(n, ValueGoodVec);
			double CV_Value = GStat.calc_CV(Mean_Value, SD_Value);
			double SE_Value = GStat.calc_Standard_Error_of_the_Mean(n, SD_Value);

			outF.PrintTitleLine(5,ValueName);
			outF.PrintBlankLine(5);

			outF.PrintTitleLine(5,"General Statistics");

			// Event counts are printed only when events were reported; the missing count is M − m,
			// so M = 12 and m = 10 prints 2.
			if(m>0)
			{
				outF.PrintTwoColumnLine(aList, "Number of Events Reported (m)", SForm.get_String(Fp_Flag, M));
				outF.PrintTwoColumnLine(aList, "Number of Missing Events", SForm.get_String(false, M-m));
			}

			if(m==n)
				outF.PrintTwoColumnLine(aList, "Number or Reported Events Used", SForm.get_String(false, m));
			else
			{
				outF.PrintTwoColumnLine(aList, "Number or Reported Events Not Used", SForm.get_String(false, m));
				outF.PrintTwoColumnLine(aList, "Number of Generated Events", SForm.get_String(false, n));
			}

			outF.PrintTwoColumnLine(aList, "Number Values Reported (n)", SForm.get_String(false, N));

			// Missing and used value counts appear only when values were dropped; N = 20 and n =
			// 18 prints 2 missing and 18 used.
			if(N-n>0)
			{
				outF.PrintTwoColumnLine(aList, "Number Values Missing", SForm.get_String(false, N-n));
				outF.PrintTwoColumnLine(aList, "Number Values Used", SForm.get_String(false, n));
			}

			outF.PrintTwoColumnLine(aList, "Minimum", SForm.get_String(Fp_Flag, Min_Value));
			outF.PrintTwoColumnLine(aList, "Maximum", SForm.get_String(Fp_Flag, Max_Value));
			outF.PrintTwoColumnLine(aList, "Mean", SForm.get_String(Fp_Flag, Mean_Value));
			outF.PrintTwoColumnLine(aList, "Geometric Mean", SForm.get_String(Fp_Flag, Geo_Mean_Value));
			outF.PrintTwoColumnLine(aList, "Median", SForm.get_String(Fp_Flag, Median_Value));
			outF.PrintTwoColumnLine(aList, "Standard Deviation", SForm.get_String(Fp_Flag, SD_Value));
			outF.PrintTwoColumnLine(aList, "Coefficient of Variation", SForm.get_String(Fp_Flag, CV_Value));

			// Fewer than three cleaned values stops the method after the general statistics, with
			// no test, no graph and no completion log entry.
			if (n < 3)
			{
				outF.PrintWarningLine("Not enough reported values (n) to provide Mann-Kendall Statistics!");
				outF.PrintBlankLine(12);
				return;
			}

			long MK_S_Value;
			int[] Tie_vec = null;
			int Trend = 0;

			MK_S_Value = MannKendall.calc_S_Value(n, ValueGoodVec, out Tie_vec);
			MK_S_Value = MannKendall.calc_S_Value(n, ValueGoodVec, out Tie_vec);

			double SD_MK = MannKendall.calc_SD_of_S(n, Tie_vec);
			double std_SD_MK = MannKendall.calc_Standardized_S_Value(MK_S_Value, SD_MK);

			double Crit_Val = double.NaN;
			double Approx_PValue = double.NaN;

			// Below 23 values, Crit_Val holds a tabulated p-value looked up by n and S, with S
			// cast to int. From 23 values on, it is a large-sample critical value whose sign
			// follows S, and S = 0 leaves it NaN.
			if (n < 23)
				Crit_Val = MannKendall.Mann_Kendall_Value(n, (int)MK_S_Value);
			else if (MK_S_Value < 0)
				Crit_Val = -MannKendall.MK_Large_Sample_Critical_Value(ConfCoef);
			else if (MK_S_Value > 0)
				Crit_Val = MannKendall.MK_Large_Sample_Critical_Value(ConfCoef);

			// The approximate p-value is the tail that S points to: Normal_CDF(z) when S < 0 and 1
			// − Normal_CDF(z) when S > 0. It stays NaN when S = 0.
			if (MK_S_Value < 0)
				Approx_PValue = Calc.Normal_CDF(std_SD_MK);
			else if (MK_S_Value > 0)
				Approx_PValue = 1 - Calc.Normal_CDF(std_SD_MK);

			outF.PrintBlankLine(5);
			outF.PrintTitleLine(5,"Mann-Kendall Test");

			outF.PrintTwoColumnLine(aList, "M-K Test Value (S)", SForm.get_String(Fp_Flag, MK_S_Value));

			if (n < 23)
				outF.PrintTwoColumnLine(aList, "Tabulated p-value", SForm.get_String(Fp_Flag, Crit_Val));
			else
				outF.PrintTwoColumnLine(aList, "Critical Value (" + AlphaStr + ")", SForm.get_String(Fp_Flag, Crit_Val));

			outF.PrintTwoColumnLine(aList, "Standard Deviation of S", SForm.get_String(Fp_Flag, SD_MK));
			outF.PrintTwoColumnLine(aList, "Standardized Value of S", SForm.get_String(Fp_Flag, std_SD_MK));
			outF.PrintTwoColumnLine(aList, "Approximate p-value", SForm.get_String(Fp_Flag, Approx_PValue));

			// Large samples compare z with the signed critical value, so a decreasing trend needs
			// z below a negative Crit_Val. For example, Crit_Val = 1.645 and z = 2.1 with S > 0
			// gives Trend = 1.
			if (n > 22)
			{
				if (MK_S_Value > 0 && std_SD_MK > Crit_Val)
					Trend = 1;
				else if (MK_S_Value < 0 && std_SD_MK < Crit_Val)
					Trend = -1;
				else
					Trend = 0;
			}
			else
			{
				// Small samples compare the tabulated p-value with alpha. With ConfCoef 0.95 and
				// Crit_Val 0.03, 0.05 ≥ 0.03 marks a trend whose sign follows S, and S = 0 always
				// yields 0.
				if (MK_S_Value > 0 && 1 - ConfCoef >= Crit_Val)
					Trend = 1;
				else if (MK_S_Value < 0 && 1 - ConfCoef >= Crit_Val)
					Trend = -1;
				else
					Trend = 0;
			}
			outF.PrintBlankLine(5);

			if (Trend == 0)
			{
				outF.PrintMessageLine(5, FontStyle.Bold, Color.Red, 'l', "Insufficient evidence to identify a significant");
				outF.PrintMessageLine(5, FontStyle.Bold, Color.Red, 'l', " trend at the specified level of significance.");
			}
			else if (Trend < 0)
			{
				outF.PrintMessageLine(5, FontStyle.Bold, Color.Blue, 'l', "Statistically significant evidence of a decreasing");
				outF.PrintMessageLine(5, FontStyle.Bold, Color.Blue, 'l', "trend at the specified level of significance.");
			}
			else
			{
				outF.PrintMessageLine(5, FontStyle.Bold, Color.Blue, 'l', "Statistically significant evidence of an increasing");
				outF.PrintMessageLine(5, FontStyle.Bold, Color.Blue, 'l', "trend at the specified level of significance.");
			}

			// An empty label array is replaced by "1", "2", … up to n so the plot still has
			// observation labels.
			if (obsNumber.Length == 0)
			{
				obsNumber = new string[n];
				for (int i = 0; i < n; i++)
					obsNumber[i] = (i + 1.0).ToString();
			}

			if (m > 0 && m < n)
				LogMessage.LogWarning("Number of events is less than the number of values - An index was generated to display graphics!");

			if (Graphics)
			{
				double[] EventDetects = null;
				double[] ValueDetects = null;
				string[] obsDetects = null;

				TD.TimeSeriesCleanedVectors(EventVec, ValueGoodVec, obsNumber, out EventDetects, out ValueDetects, out obsDetects);
				Sort.DataDetectObservation(0, EventDetects.Length - 1, EventDetects, ValueDetects, obsNumber);

				double Theil_Sen_Slope = double.NaN;
				double Theil_Sen_Intercept = double.NaN;

				// Theil_Sen is called only when the Theil-Sen line is requested. A true result
				// means the data were too large, so the line is switched off before the panel and
				// the chart are built.
				if (TS_Line && TheilSen.Theil_Sen(EventDetects.Length, EventDetects, ValueDetects, out Theil_Sen_Slope, out Theil_Sen_Intercept, out double[] SortedSlopes))
				{
					TS_Line = false;
					LogMessage.LogWarning(ValueName + " size too big to derive Theil-Sen Statistics!  No Theil-Sen Line will be drawn!");
				}

				// The regression slope and intercept are computed whether or not the OLS line is
				// drawn; the panel shows them only when OLS_Line is set.
				NR.Narains_Slope_Intercept(EventDetects.Length, EventDetects, ValueDetects, out double OLS_Slope, out double OLS_Intercept);
				object[] ValueVectors = new object[1] { ValueDetects };
				object[] EventVectors = new object[1] { EventDetects };
				AnalysisStudy AS = get_AnalysisStudy_Vector_For_Mann_Kendall_Graphic(TS_Line, OLS_Line, n, Trend, MK_S_Value, AlphaStr, ConfCoef, Crit_Val, SD_MK, std_SD_MK, Approx_PValue, Theil_Sen_Slope, Theil_Sen_Intercept, OLS_Slope, OLS_Intercept);

				Graph Sgraph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH,
					"Trend Test");

				GraphicsClassTrendPlot gen = new GraphicsClassTrendPlot(Sgraph.Chart1, 
					TitleStr, EventName, ValueName, obsDetects, AS, EventVectors, ValueVectors); 

                gen.set_Graph(Sgraph);

				if (OLS_Line)
				{
					gen.draw_Trend_Line(Sgraph.Chart1, OLS_Slope, OLS_Intercept, DashStyle.Solid, Color.DarkBlue, "OLS Regression Line");

				}

				if (TS_Line)
				{
					gen.draw_Theil_Sen_Line(Sgraph.Chart1, Theil_Sen_Slope, Theil_Sen_Intercept, DashStyle.Dash, Color.Red, "Theil-Sen Trend Line");
				}

				Sgraph.Show();
				LogMessage.LogInformation("Mann-Kendall trend test graph was produced!");
			}

			LogMessage.LogInformation("Mann-Kendall Trend Test Performed!");
		}

		private AnalysisStudy get_AnalysisStudy_Vector_For_Mann_Kendall_Graphic(bool TS_Line, bool OLS_Line, int n, int Test, long Test_Val, string AlphaStr, double ConfCoef, double Crit_Val, double SD_S, double std_SD_S, double app_p, double TS_Slope, double TS_Intercept, double OLS_Slope, double OLS_Intercept)
		{

			AnalysisStudy AS = new AnalysisStudy();

			AS.AddTitle("Mann-Kendall Trend Analysis");

			AS.AddNameInteger("n", n);
			AS.AddNameValue("Confidence Coefficient", ConfCoef);
			AS.AddNameValue("Level of Significance", 1 - ConfCoef);
			AS.AddNameValue("Standard Deviation of S", SD_S);
			AS.AddNameValue("Standardized Value of S", std_SD_S);

			// S is listed only when it lies strictly inside the int range, because it is cast to
			// int; int.MinValue and int.MaxValue themselves are also left out.
			if (Test_Val > int.MinValue && Test_Val < int.MaxValue)
				AS.AddNameInteger("M-K Test Value (S)", (int)Test_Val);

			// The label switches at the same n = 23 boundary as the report, so Crit_Val reads as a
			// p-value for small samples and as a critical value otherwise.
			if (n < 23)
				AS.AddNameValue("Tabulated p-value", Crit_Val);
			else
				AS.AddNameValue("Appx. Critical Value (" + AlphaStr + ")", Crit_Val);

			AS.AddNameValue("Approximate p-value", app_p);

			if (OLS_Line)
			{
				AS.AddMessage("");
				AS.AddTitle("OLS Regression Line (Blue)");
				AS.AddNameValue("OLS Regression Slope", OLS_Slope);
				AS.AddNameValue("OLS Regression Intercept", OLS_Intercept);
			}

			if (TS_Line)
			{
				AS.AddMessage("");
				AS.AddTitle("Theil-Sen Trend Line (Red)");
				AS.AddNameValue("Theil-Sen Slope", TS_Slope);
				AS.AddNameValue("Theil-Sen Intercept", TS_Intercept);
			}

			AS.AddMessage("");

			if (Test == 0)
			{
				AS.AddMessage("Insufficient statistical evidence");
				AS.AddMessage("of a significant trend at the");
				AS.AddMessage("specified level of significance.");
			}
			else if (Test < 0)
			{
				AS.AddMessage("Statistically significant evidence");
				AS.AddMessage("of a decreasing trend at the");
				AS.AddMessage("specified level of significance.");
			}
			else
			{
				AS.AddMessage("Statistically significant evidence");
				AS.AddMessage("of an increasing trend at the");
				AS.AddMessage("specified level of significance.");
			}

			return AS;
		}
	}
}
