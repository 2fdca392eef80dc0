/*
 * Produces a Theil-Sen trend report in one output window, either once for the whole selection or
 * once per group key. Theil_Sen reads the options from varValTable, pulls the value and event
 * columns and passes both through TrendDataFix. It then calls Theil_Sen_Header once and
 * Theil_Sen_Body for each data set. The body aligns events and values, can average replicates at
 * equal events, and prints general and Mann-Kendall statistics. It then derives the Theil-Sen
 * slope and a confidence interval that decides the trend, draws a graph and lists estimates and
 * residuals.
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
		// Principle Function Call

		public void Theil_Sen(ISelectedData selectedData)
		{
			bool FpPrecisionFlag = (bool)varValTable[VAR.b_FULL_PRECISION];
			bool Average_Replicates = (bool)varValTable[VAR.b_TREND_TESTS_THEIL_SEN_AVERAGE_REPLICATES];
			double ConfCoef = (double)varValTable[VAR.d_TREND_TESTS_THEIL_SEN_CONFCOEF];

			int numData;
			int m;
			int N;
			int M;

			// The X selection supplies the values and the Y selection supplies the events.
			int value_column = selectedData.GetSelectedXIndex();
			int event_column = selectedData.GetSelectedYIndex();
			int group_column = selectedData.GetSelectedGroupIndex();

			double[] ValueVec = null;
			double[] EventVec = null;
			double[] SlopesVector = null;

			string ValueName = string.Empty;
			string EventName = string.Empty;

			string[] obsNumber=null;
			string[] sKeysNew=null;

			// A negative group index means no group column was selected, so a single data set is
			// reported.
			if (group_column < 0)
			{
				dal.GetDataColumn(value_column, out ValueVec, out ValueName);
				dal.GetDataColumn(event_column, out EventVec, out EventName);

				// M and m come from the event vector, and N and numData from the value vector. The
				// resulting value vector travels on as SlopesVector and becomes the body's
				// ValueVec.
				TD.TrendDataFix(EventVec,out M,out m,out EventVec,out sKeysNew);
				TD.TrendDataFix(ValueVec,out N,out numData,out SlopesVector, out obsNumber);

				Output outF = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "Theil-Sen");

				Theil_Sen_Header(FpPrecisionFlag,Average_Replicates,ConfCoef,outF);

				Theil_Sen_Body(FpPrecisionFlag,numData,m,N,M,Average_Replicates, ConfCoef,
					SlopesVector,EventVec, ValueName,EventName,obsNumber,outF);

				outF.Show();
			}
			else
			{
				Output outF = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "Theil-Sen");

				Theil_Sen_Header(FpPrecisionFlag,Average_Replicates,ConfCoef,outF);

				string[] Keys = Extract.Group_Items(dal, selectedData, group_column);

				// A blank group key ends the whole run before any group is analysed.
				if (Test.has_Empty_Group(Keys))
				{
					outF.PrintBlankLine(12);
					outF.PrintWarningLine("There is one or more blank or missing cells in the group column - No Anlysis will be performed!");
					outF.PrintBlankLine(12);
					return;
				}

				// Every group writes into the same output window, one report after another, and
				// the window is shown once at the end.
				for (int i = 0; i < Keys.Length; i++)
				{
					Extract.Group_Data_Y_Vector(dal, selectedData, Keys[i], out m, out EventVec, out EventName);
					Extract.Group_Data_X_Vector(dal, selectedData, Keys[i], out numData, out ValueVec, out ValueName);

					TD.TrendDataFix(EventVec,out M,out m,out EventVec,out sKeysNew);
					TD.TrendDataFix(ValueVec,out N,out numData,out SlopesVector, out obsNumber);

					Theil_Sen_Body(FpPrecisionFlag,numData,m,N,M,Average_Replicates, ConfCoef,
						SlopesVector,EventVec, ValueName,EventName,obsNumber,outF);
				}
				outF.Show();
			}
		}

		/// <summary>
		/// Fp_Flag only formats the coefficient and the significance level; the precision line
		/// reads its setting from varValTable directly.
		/// </summary>
		private void Theil_Sen_Header(bool Fp_Flag, bool Average_Replicates, double ConfCoef, IOutputFormatter outF)
		{
			outF.PrintHeaderTitle(3, 9, "Theil-Sen Trend Test Analysis");
			outF.PrintHeaderLine("User Selected Options", "");
			outF.PrintHeaderLine("Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
			outF.PrintHeaderLine("From File", fileName);
			string strLine = (bool)varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF";
			outF.PrintHeaderLine("Full Precision", strLine);
			strLine = Average_Replicates ? "Replicates at sampling events will be averaged!" :
				"Replicates at sampling events will not be averaged!";
			outF.PrintHeaderLine("Average Replicates", strLine);
			outF.PrintHeaderLine("Confidence Coefficient", SForm.get_String(Fp_Flag, ConfCoef).Trim());
			outF.PrintHeaderLine("Level of Significance", SForm.get_String(Fp_Flag, 1 - ConfCoef).Trim());
			outF.PrintBlankLine(12);
		}

		/// <summary>
		/// The incoming m is replaced by the cleaning call, numData sets the sort range and N is
		/// the raw value count. ValueVec and EventVec are left untouched because the non-averaged
		/// graph cleans them again.
		/// </summary>
		private void Theil_Sen_Body(bool Fp_Flag, int numData, int m, int N, int M, bool Average_Replicates,
			double ConfCoef, double[] ValueVec, double[] EventVec, string ValueName, string EventName, string[] obsNumber, IOutputFormatter outF)
		{
			int i;
			int n, count = 1, nAveraged = 0, yCount=0;

			bool TS_Line = (bool)varValTable[VAR.b_TREND_TESTS_THEIL_SEN_TS_LINE];
			bool OLS_Line = (bool)varValTable[VAR.b_TREND_TESTS_THEIL_SEN_OLS_LINE];

			string TitleStr = (string)varValTable[VAR.s_TREND_TESTS_THEIL_SEN_TITLE_STRING];

			bool errorInData = false;

			double[] EventGoodVec = null;
			double[] ValueGoodVec = null;

			double[] Slopes=null;

			double[] PlottingEventGoodVec = null;
			double[] PlottingValueGoodVec = null;

			string[] plotObsNumber = null;


			// n and m are the cleaned value and event counts. nReported keeps n before any
			// averaging for the counts section, and rawObsNumber keeps the caller's labels for the
			// graph.
			TD.TS_TimeSeriesCleanedVectors(EventVec, ValueVec, out n, out m, out EventGoodVec, out ValueGoodVec);
			int nReported = n;
			string[] rawObsNumber = obsNumber;

			// Values outnumbering events cannot be paired, so the statistics are still printed but
			// the analysis and graph are skipped at the later check.
			if(n>m)
			{
				LogMessage.LogError("Number of events is less than the number of values - No Theil-Sen trend test analysis or graphics produced!");
				errorInData=true;
			}

			if (!errorInData)
			{
				// The clone keeps the caller's label array apart from the one handed to the sort
				// below.
				obsNumber = (string[])obsNumber.Clone();
				Sort.DataDetectObservation(0, numData - 1, EventGoodVec, ValueGoodVec, obsNumber);

				// Replicates are counted only between neighbours with equal events, so equal
				// events must be adjacent after the sort; events 1, 1, 1, 2 give yCount 2.
				for (i = 1; i < n; i++)
					if (EventGoodVec[i - 1] == EventGoodVec[i]) yCount++;
			}


			if (Average_Replicates&&!errorInData)
			{
				i = 1; count = 1;

				// count becomes the number of distinct events and sizes the averaged arrays;
				// events 1, 1, 2, 3, 3 give 3.
				for (i = 1; i < n; i++)
					if (EventGoodVec[i - 1] != EventGoodVec[i]) count++;

				PlottingEventGoodVec = new double[count];
				PlottingValueGoodVec = new double[count];
				plotObsNumber = new string[count];

				int j = 0;

				// i runs 1-based, and the inner loop consumes a run of equal events and leaves i
				// on the run's last element. With events 1, 1, 2 and values 4, 6, 5, the first
				// pass averages 4 and 6 to 5 at event 1, and the second keeps 5 at event 2.
				for (i = 1; i <= n; i++)
				{
					count = 1;

					double sum = 0;

					if (i < n)
						while (i < n && EventGoodVec[i-1] == EventGoodVec[i])
						{
							sum += ValueGoodVec[i-1];
							count++; i++;
						}

					sum += ValueGoodVec[i-1];
					PlottingEventGoodVec[j] = EventGoodVec[i-1];
					PlottingValueGoodVec[j] = sum / count;
					// Each averaged point takes the label of the last observation in its run.
					plotObsNumber[j] = obsNumber[i-1];

					j++;
				}

				EventGoodVec = PlottingEventGoodVec;
				ValueGoodVec = PlottingValueGoodVec;
				obsNumber = plotObsNumber;

				// From here on n is the averaged count, and nAveraged sizes the residual table.
				n = nAveraged = EventGoodVec.Length;
			}

			int[] aList = new int[2] { 4, 1 };
			int[] rList = new int[5] { 1, 1, 1, 1, 1 };

			bool TS_Error_Flag = false;

			string AlphaStr = SForm.get_String(false, 1 - ConfCoef).Trim();

			double Min = GStat.calc_Minimum(n, ValueGoodVec);
			double Max = GStat.calc_Maximum(n, ValueGoodVec);
			double Mean = GStat.calc_Mean(n, ValueGoodVec);
			double GeoMean = GStat.calc_Geometric_Mean(n, ValueGoodVec);
			double Median = GStat.calc_Median(n, ValueGoodVec);
			double SD = GStat.calc_Standard_Deviation(n, ValueGoodVec);
			double SE = GStat.calc_Standard_Error_of_the_Mean(n, SD);
			double CV = GStat.calc_CV(Mean, SD);

			outF.PrintTitleLine(5, ValueName);
			outF.PrintBlankLine(5);

			outF.PrintTitleLine(5, "General Statistics");

			if(m>0)
				outF.PrintTwoColumnLine(aList, "Number of Events", SForm.get_String(Fp_Flag, m));

			// The observation and missing lines appear only when values were dropped; N = 15 and
			// nReported = 12 prints 3 missing.
			if (N - nReported > 0)
			{
				outF.PrintTwoColumnLine(aList, "Number Values Observations", SForm.get_String(false, N));
				outF.PrintTwoColumnLine(aList, "Number Values Missing", SForm.get_String(false, N - nReported));
			}

			outF.PrintTwoColumnLine(aList, "Number of Values Reported (n)", SForm.get_String(false, nReported));

			if (!errorInData)
			{
				if (Average_Replicates)
					outF.PrintTwoColumnLine(aList, "Number of Values After Averaging", SForm.get_String(false, n));

				outF.PrintTwoColumnLine(aList, "Number of Replicates", SForm.get_String(false, yCount));
			}

			outF.PrintTwoColumnLine(aList, "Minimum", SForm.get_String(Fp_Flag, Min));
			outF.PrintTwoColumnLine(aList, "Maximum", SForm.get_String(Fp_Flag, Max));
			outF.PrintTwoColumnLine(aList, "Mean", SForm.get_String(Fp_Flag, Mean));
			outF.PrintTwoColumnLine(aList, "Geometric Mean", SForm.get_String(Fp_Flag, GeoMean));
			outF.PrintTwoColumnLine(aList, "Median", SForm.get_String(Fp_Flag, Median));
			outF.PrintTwoColumnLine(aList, "Standard Deviation", SForm.get_String(Fp_Flag, SD));
			outF.PrintTwoColumnLine(aList, "Coefficient of Variation", SForm.get_String(Fp_Flag, CV));

			// A data error stops the report here, after the general statistics, so no graph is
			// drawn.
			if(errorInData)
			{
				outF.PrintBlankLine(12);
				outF.PrintWarningLine("There are values without corresponding events in the selected data!");
				outF.PrintWarningLine("No Theil-Sen trend test analysis or graphics will be produced!");
				outF.PrintBlankLine(12);
				return;
			}

			// Fewer than three analysed points, counted after any averaging, ends the report
			// without a graph.
			if (n < 3)
			{
				outF.PrintBlankLine(12);
				outF.PrintWarningLine("Not enough reported values (n) to provide Theil-Sen Statistics!");
				outF.PrintBlankLine(12);
				return;
			}

			double TS_Slope;
			double TS_Intercept;

			int Trend = 0;
			// Number of pairwise slopes n(n − 1)/2, computed in double and rounded; n = 10 gives
			// 45.
			int n_Slopes = (int)(((double)n * (n - 1) / 2.0) + 0.5);
			double M1, M2;
			double M1_OneSided = double.NaN;
			double M2_OneSided = double.NaN;

			long MK_S_Value;
			int[] Tie_vec = null;
			double Upper_95_Lim = double.NaN;
			double Lower_95_Lim = double.NaN;
			double Upper_95_Lim_OneSided = double.NaN;
			double Lower_95_Lim_OneSided = double.NaN;

			// local_Conf_Coef is alpha and local_one_sided_Conf_Coef is alpha/2, so ConfCoef 0.95
			// gives 0.05 and 0.025. The alpha/2 value sets the two-sided M1/M2 interval, and full
			// alpha sets the one-sided limits used for the trend decision.
			double local_Conf_Coef = 1 - ConfCoef;
			double local_one_sided_Conf_Coef = 0.5 * local_Conf_Coef;

			// A true return means the data were too large for the full analysis. TS_Error_Flag
			// then suppresses the Theil-Sen section, and the warning text depends on whether a
			// line was requested.
			if (TheilSen.Theil_Sen(n, EventGoodVec, ValueGoodVec, out TS_Slope, out TS_Intercept, out Slopes))
			{
				TS_Error_Flag = true;

				if(TS_Line)
				{
					TS_Line = false;
					LogMessage.LogWarning(ValueName + " size too large to derive some Theil-Sen Statistics!  No Theil-Sen Line will be drawn!");
				}
				else
					LogMessage.LogWarning(ValueName + " size too large to derive some Theil-Sen Statistics!  No Theil-Sen Analysis will be done!");
			}

			MK_S_Value = MannKendall.calc_S_Value(n, ValueGoodVec, out Tie_vec);
			MK_S_Value = MannKendall.calc_S_Value(n, ValueGoodVec, out Tie_vec);

			// Unlike the Mann-Kendall report, the spread of S here comes from TheilSen.SD_of_S on
			// the values rather than from the tie vector.
			double SD_MK = TheilSen.SD_of_S(n, ValueGoodVec);
			double std_SD_MK = MannKendall.calc_Standardized_S_Value(MK_S_Value, SD_MK);

			double Crit_Val = double.NaN;
			double Approx_PValue = double.NaN;

			// Same rule as the Mann-Kendall report: a tabulated p-value below 23 values, a signed
			// large-sample critical value otherwise, and NaN when S = 0 at large n.
			if (n < 23)
				Crit_Val = MannKendall.Mann_Kendall_Value(n, (int)MK_S_Value);
			else if (MK_S_Value < 0)
				Crit_Val = -MannKendall.MK_Large_Sample_Critical_Value(ConfCoef);
			else if (MK_S_Value > 0)
				Crit_Val = MannKendall.MK_Large_Sample_Critical_Value(ConfCoef);

			double C_alpha = TheilSen.C_Alpha(local_one_sided_Conf_Coef, SD_MK);

			string AlphaLevelStr = SForm.get_String(false, 100 * ConfCoef).Trim();

			TheilSen.Theil_Sen_M_Values(n, C_alpha, out M1, out M2);

			// The two-sided interval is formed only when a slope list was produced; otherwise both
			// limits stay NaN.
			if (Slopes != null)
				TheilSen.Theil_Sen_Slope_Confidence_Interval(M1, M2, Slopes, out Lower_95_Lim, out Upper_95_Lim);

			if (!TS_Error_Flag)
			{
				// An interval that straddles zero means no trend; limits −0.2 and 0.5 give a
				// negative product. A limit of exactly zero falls through to the one-sided check.
				if ((Lower_95_Lim * Upper_95_Lim) < 0)
				{
					Trend = 0;
				}
				else
				{
					// The one-sided limits use full alpha: a positive lower limit means
					// increasing, a negative upper limit means decreasing, and anything else means
					// no trend.
					C_alpha = TheilSen.C_Alpha(local_Conf_Coef, SD_MK);
					TheilSen.Theil_Sen_M_Values(n, C_alpha, out M1_OneSided, out M2_OneSided);

					TheilSen.Theil_Sen_Slope_Confidence_Interval(M1_OneSided, M2_OneSided, Slopes, out Lower_95_Lim_OneSided, out Upper_95_Lim_OneSided);

					if (Lower_95_Lim_OneSided > 0)
						Trend = 1;
					else if (Upper_95_Lim_OneSided < 0)
						Trend = -1;
					else
						Trend = 0;
				}

				outF.PrintBlankLine(5);
				outF.PrintTitleLine(5, "Mann-Kendall Statistics");

				outF.PrintTwoColumnLine(aList, "M-K Test Value (S)", SForm.get_String(Fp_Flag, (double)MK_S_Value));

				if (n < 23)
					outF.PrintTwoColumnLine(aList, "Tabulated p-value", SForm.get_String(Fp_Flag, Crit_Val));
				else
					outF.PrintTwoColumnLine(aList, "Critical Value (" + AlphaStr + ")", SForm.get_String(Fp_Flag, Crit_Val));

				outF.PrintTwoColumnLine(aList, "Standard Deviation of S", SForm.get_String(Fp_Flag, SD_MK));
				outF.PrintTwoColumnLine(aList, "Standardized Value of S", SForm.get_String(Fp_Flag, std_SD_MK));

				// The p-value line is printed only when S is nonzero, using the tail that S points
				// to.
				if (MK_S_Value < 0)
				{
					Approx_PValue = Calc.Normal_CDF(std_SD_MK);
					outF.PrintTwoColumnLine(aList, "Approximate p-value", SForm.get_String(Fp_Flag, Approx_PValue));
				}
				else if (MK_S_Value > 0)
				{
					Approx_PValue = 1 - Calc.Normal_CDF(std_SD_MK);
					outF.PrintTwoColumnLine(aList, "Approximate p-value", SForm.get_String(Fp_Flag, Approx_PValue));
				}

				outF.PrintBlankLine(5);
				outF.PrintTitleLine(5, "Approximate inference for Theil-Sen Trend Test");

				outF.PrintTwoColumnLine(aList, "Number of Slopes", SForm.get_String(Fp_Flag, n_Slopes));
				outF.PrintTwoColumnLine(aList, "Theil-Sen Slope", SForm.get_String(Fp_Flag, TS_Slope));
				outF.PrintTwoColumnLine(aList, "Theil-Sen Intercept", SForm.get_String(Fp_Flag, TS_Intercept));

				// Only the M value and limit that match the verdict are printed; with no trend, M1
				// and M2 are both shown.
				if (Trend < 0)
				{
					outF.PrintTwoColumnLine(aList, "M2'", SForm.get_String(Fp_Flag, M2_OneSided));
					outF.PrintTwoColumnLine(aList, "One-sided " + AlphaLevelStr + "% upper limit of Slope",
						SForm.get_String(Fp_Flag, Upper_95_Lim_OneSided));
				}
				else if (Trend > 0)
				{
					outF.PrintTwoColumnLine(aList, "M1'", SForm.get_String(Fp_Flag, M1_OneSided));
					outF.PrintTwoColumnLine(aList, "One-sided " + AlphaLevelStr + "% lower limit of Slope",
						SForm.get_String(Fp_Flag, Lower_95_Lim_OneSided));
				}
				else
				{
					outF.PrintTwoColumnLine(aList, "M1", SForm.get_String(Fp_Flag, M1));
					outF.PrintTwoColumnLine(aList, "M2", SForm.get_String(Fp_Flag, M2));
				}

				// The labels carry the tail probabilities of the two-sided interval, 0.025 and
				// 0.975 when ConfCoef is 0.95.
				outF.PrintTwoColumnLine(aList, AlphaLevelStr + "% LCL of Slope (" + SForm.get_String(Fp_Flag, local_one_sided_Conf_Coef).Trim() + ")",
					SForm.get_String(Fp_Flag, Lower_95_Lim));

				outF.PrintTwoColumnLine(aList, AlphaLevelStr + "% UCL of Slope (" + SForm.get_String(Fp_Flag, 1 - local_one_sided_Conf_Coef).Trim() + ")", 
					SForm.get_String(Fp_Flag, Upper_95_Lim));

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
			}
			else
			{
				// When the data are too large, Trend stays 0, but the regression, graph and
				// residual table still follow.
				outF.PrintBlankLine(5);
				outF.PrintMessageLine(5, FontStyle.Bold, Color.Red, 'l', "The size of the data was too large to perform");
				outF.PrintMessageLine(5, FontStyle.Bold, Color.Red, 'l', "Theil-Sen trend Analysis.");
			}

			double OLS_Slope;
			double OLS_Intercept;

			// The regression uses the same points as the Theil-Sen analysis, including any
			// averaging.
			NR.Narains_Slope_Intercept(n, EventGoodVec, ValueGoodVec, out OLS_Slope, out OLS_Intercept);

			AnalysisStudy AS = get_AnalysisStudy_Vector_For_Theil_Sen_Graphic(n, Trend, TS_Line, OLS_Line, TS_Error_Flag, ConfCoef, OLS_Slope, OLS_Intercept, TS_Slope, TS_Intercept, M1, M2, Lower_95_Lim, Upper_95_Lim);

			double[] DetectedValue = null;
			double[] DetectedEvent = null;
			string[] plotObsNumber2 = null;
			object[] ValueVectors = new object[1];
			object[] EventVectors = new object[1];

			// With averaging, the graph shows the averaged points without labels. Otherwise the
			// caller's untouched vectors and labels are cleaned and aligned again for plotting.
			if (Average_Replicates)
			{
				ValueVectors[0] = ValueGoodVec;
				EventVectors[0] = EventGoodVec;
				plotObsNumber2=null;
			}
			else
			{
				TD.TimeSeriesCleanedVectors(EventVec,ValueVec,rawObsNumber,out DetectedEvent,out DetectedValue,out plotObsNumber2);
				Sort.DataDetectObservation(0, DetectedEvent.Length - 1, DetectedEvent, DetectedValue, plotObsNumber2);
				ValueVectors[0] = DetectedValue;
				EventVectors[0] = DetectedEvent;
			}

			Graph Sgraph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH,
					"Trend Test");

			GraphicsClassTrendPlot gen = new GraphicsClassTrendPlot(Sgraph.Chart1, 
				TitleStr, EventName, ValueName, plotObsNumber2, AS, EventVectors, ValueVectors); 

            gen.set_Graph(Sgraph);

			if (OLS_Line)
				gen.draw_Trend_Line(Sgraph.Chart1, OLS_Slope, OLS_Intercept, DashStyle.Solid, Color.DarkBlue, "Regression Line");

			if (TS_Line)
				gen.draw_Theil_Sen_Line(Sgraph.Chart1, TS_Slope, TS_Intercept, DashStyle.Dash, Color.Red, "Theil-Sen Trend Line");

		    Sgraph.Show();

			if (!errorInData)
			{
				outF.PrintBlankLine(5);
				outF.PrintTitleLine(5, "Theil-Sen Trend Test Estimates and Residuals");
				outF.PrintFiveColumnLine(rList, "   #", "  Events", "  Values", " Estimates", " Residuals");

				if (Average_Replicates)
				{
					// Averaged rows use the run labels and averaged values, with estimate =
					// intercept + slope × event. Intercept 2, slope 0.5, event 4 and value 5 give
					// estimate 4 and residual 1.
					for (i = 0; i < nAveraged; i++)
					{
						double TS_Estimate = TS_Intercept + (TS_Slope * PlottingEventGoodVec[i]);
						double TS_Residual = PlottingValueGoodVec[i] - TS_Estimate;

						outF.PrintFiveColumnLine(rList, " " + plotObsNumber[i], SForm.get_String(Fp_Flag, PlottingEventGoodVec[i]),
							SForm.get_String(Fp_Flag, PlottingValueGoodVec[i]), SForm.get_String(Fp_Flag, TS_Estimate),
							SForm.get_String(Fp_Flag, TS_Residual));
					}
				}
				else
				{
					// Unaveraged rows are numbered 1..n in the aligned order instead of using
					// obsNumber.
					for (i = 0; i < n; i++)
					{
						double TS_Estimate = TS_Intercept + (TS_Slope * EventGoodVec[i]);
						double TS_Residual = ValueGoodVec[i] - TS_Estimate;

						outF.PrintFiveColumnLine(rList, " " + (i + 1).ToString(), SForm.get_String(Fp_Flag, EventGoodVec[i]),
							SForm.get_String(Fp_Flag, ValueGoodVec[i]), SForm.get_String(Fp_Flag, TS_Estimate),
							SForm.get_String(Fp_Flag, TS_Residual));
					}
				}
			}
		}
	}
}
