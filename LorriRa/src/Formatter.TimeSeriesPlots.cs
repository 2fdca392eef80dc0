/*
 * Builds Mann-Kendall, Theil-Sen and OLS trend reports and time-series charts from the selected
 * columns. There are two kinds of input: plain values (the data-only path) and values paired with
 * event positions (the event path). Time_Series_Data_Only and Time_Series_Data_Event read the
 * columns through dal and clean them with ProLib.TD.TrendDataFix. They then call a private body
 * method once for ungrouped data, once with the full group vector when one combined chart is
 * chosen, or once for each group item otherwise. Each body reads its options from varValTable,
 * runs the ProLib statistics and builds an AnalysisStudy legend. It then opens a Graph window in
 * which CTimeSeries plots the series and trend lines.
 */
namespace LorriRa;
using System;
using ProLib;

public partial class Formatter {
  /// <summary>
  /// Builds a stand-alone Theil-Sen legend. It shows the title, n and the significance level 1 -
  /// ConfCoef (0.95 gives 0.05), then the OLS and Theil-Sen line blocks if their flags are set,
  /// then M1 and M2. It ends with either a too-large notice or the slope confidence limits and a
  /// verdict. The verdict follows the sign of Test: 0 means no evidence, a negative value a
  /// decreasing trend, a positive value an increasing trend.
  /// </summary>
  private AnalysisStudy get_AnalysisStudy_Vector_For_Theil_Sen_Graphic(int n, int Test, bool TS_Line,
      bool OLS_Line, bool TooLarge, double ConfCoef, double OLS_Slope, double OLS_Intercept, double TS_Slope,
      double TS_Intercept, double M1, double M2, double LCL, double UCL) {
    AnalysisStudy R = new();
    R.AddTitle("Theil-Sen Trend Analysis");
    R.AddNameInteger("n", n);
    R.AddNameValue("Level of Significance", 1.0 - ConfCoef);

    if (OLS_Line) {
      R.AddMessage("");
      R.AddTitle("OLS Regression Line (Blue)");
      R.AddNameValue("OLS Regression Slope", OLS_Slope);
      R.AddNameValue("OLS Regression Intercept", OLS_Intercept);
    }

    if (TS_Line) {
      R.AddMessage("");
      R.AddTitle("Theil-Sen Trend Line (Red)");
      R.AddNameValue("Theil-Sen Slope", TS_Slope);
      R.AddNameValue("Theil-Sen Intercept", TS_Intercept);
    }

    R.AddMessage("");
    R.AddNameValue("M1", M1);
    R.AddNameValue("M2", M2);

    // When TooLarge is set, both confidence limits and the verdict are left out, so LCL, UCL and
    // Test have no effect.
    if (TooLarge) {
      R.AddMessage("Size of data too large to");
      R.AddMessage("perform Theil-Sen Analysis.");
    } else {
      R.AddNameValue("LCL of Slope", LCL);
      R.AddNameValue("UCL of Slope", UCL);

      if (Test.Equals(0)) {
        R.AddMessage("Insufficient evidence to identify a significant");
        R.AddMessage("trend at the specified level of significance.");
      } else if (Test < 0) {
        R.AddMessage("Statistically significant evidence of a decreasing");
        R.AddMessage("trend at the specified level of significance.");
      } else {
        R.AddMessage("Statistically significant evidence of an increasing");
        R.AddMessage("trend at the specified level of significance.");
      }
    }

    return R;
  }

  //////////////////////////////////////////

  public void Time_Series_Data_Only(ISelectedData selectedData) {
    // N and n are filled by TrendDataFix and passed to the body. The legend later shows N as the
    // event or time-period count, and N - n as missing values when n is smaller.
    int N;
    int n = 0;
    int GroupIndex = selectedData.GetSelectedGroupIndex();
    int DateTimeIndex = selectedData.GetSelectedXIndex();
    selectedData.GetYselectedColName();

    // OnePlot matters only when a group column is selected. It chooses one combined chart with a
    // series per group instead of one chart per group item.
    bool OnePlot = (bool)varValTable[VAR.b_TREND_TESTS_TIME_SERIES_DATA_ONLY_ONE_GRAPH];
    bool GoodGroup = false;
    double[] Dates = null;
    double[] Values;
    string DateLabel = "";
    string[] ObsNumber = null;
    string[] GroupVector = null;

    // A negative group index means no group column is selected. The whole X column becomes one
    // series, and GoodGroup is passed as true.
    if (GroupIndex < 0) {
      // The selected X column is read as Dates. TrendDataFix turns it into the Values and
      // ObsNumber arrays the body uses, and the column label becomes the value name.
      dal.GetDataColumn(DateTimeIndex, out Dates, out DateLabel);
      ProLib.TD.TrendDataFix(Dates, out N, out n, out Values, out ObsNumber);
      Time_Series_Plots_Data_Only_Body(true, n, N, DateLabel, Values, ObsNumber, null);
      return;
    }

    if (OnePlot) {
      GoodGroup = true;
      GroupVector = Extract.Get_Group_String_Vector(dal, selectedData);
      dal.GetDataColumn(DateTimeIndex, out Dates, out DateLabel);
      // This overload takes the group vector and overwrites GoodGroup. If GoodGroup comes back
      // false, the body logs an error and draws nothing.
      ProLib.TD.TrendDataFix(Dates, GroupVector, out GoodGroup, out bool GroupsChecked, out N, out n, out Values,
          out ObsNumber);
      Time_Series_Plots_Data_Only_Body(GoodGroup, n, N, DateLabel, Values, ObsNumber, GroupVector);
      return;
    }

    //One Plot for Each Group:
    //count is at 0, 1, 2...
    string[] Items = Extract.Group_Items(dal, selectedData, GroupIndex);

    // Each group item gets its own chart. Its X data are extracted, cleaned and sent to the body
    // as an ungrouped series, with GroupVector null and GoodGroup true. The n from the extraction
    // is overwritten by TrendDataFix.
    for (int count = 0; count < Items.Length; count++) {
      Extract.Group_Data_X_Vector(dal, selectedData, Items[count], out n, out Dates, out DateLabel);
      ProLib.TD.TrendDataFix(Dates, out N, out n, out Values, out ObsNumber);
      Time_Series_Plots_Data_Only_Body(true, n, N, DateLabel, Values, ObsNumber, null);
    }
  }

  //////////////////////////////////

  private void Time_Series_Plots_Data_Only_Body(bool GoodGroup, int n, int N, string ValueName,
      double[] Values, string[] ObsNumber, string[] GroupVector) {
    // The options are unboxed straight from varValTable. A stored value of a different type makes
    // the cast throw before any output is produced.
    bool TS_Line = (bool)varValTable[VAR.b_TREND_TESTS_TIME_SERIES_DATA_ONLY_TS_LINE];
    bool OLS_Line = (bool)varValTable[VAR.b_TREND_TESTS_TIME_SERIES_DATA_ONLY_OLS_LINE];
    bool MK_Analysis = (bool)varValTable[VAR.b_TREND_TESTS_TIME_SERIES_DATA_ONLY_MK_RESULTS];
    double StartValue = (double)varValTable[VAR.d_TREND_TESTS_TIME_SERIES_DATA_ONLY_START_VALUE];
    double StepValue = (double)varValTable[VAR.d_TREND_TESTS_TIME_SERIES_DATA_ONLY_STEP_VALUE];
    double ConfCoef = (double)varValTable[VAR.d_TREND_TESTS_TIME_SERIES_DATA_ONLY_CONFCOEF];
    string EventName = (string)varValTable[VAR.s_TREND_TESTS_TIME_SERIES_DATA_ONLY_EVENT_NAME];
    string DataLabel = (string)varValTable[VAR.s_TREND_TESTS_TIME_SERIES_DATA_ONLY_TITLE_STRING];

    // A false GoodGroup stops the method here, before any statistics are computed or any window is
    // created.
    if (!GoodGroup) {
      LogMessage.LogError("Number of observation within the groups didn't match - No Time Series Plot graphics produced!");
      return;
    }

    // Test stays 0 unless the second Theil-Sen interval below lies wholly on one side of zero. The
    // Theil-Sen and OLS outputs stay NaN when their branches do not run, and the legend leaves
    // those sections out.
    int Test = 0;
    double SlopeLCL = double.NaN;
    double SlopeUCL = double.NaN;
    double TSslope = double.NaN;
    double TSintercept = double.NaN;
    double NarainInter = double.NaN;
    double NarainSlope = double.NaN;
    // Alpha is the significance level. For example, a ConfCoef of 0.95 gives 0.05.
    double Alpha = 1.0 - ConfCoef;

    _ = ProLib.SForm.get_String(false, 1.0 - ConfCoef).Trim();
    string[] lastDate = null;
    double[] cleanData;
    double[] cleanDates;
    string[] cleanObs;
    double[] TessD = null;
    AnalysisStudy R = null;

    // A null GroupVector means a single series. This covers both the ungrouped call and each call
    // from the one-chart-per-group loop.
    if (GroupVector == null) {
      //single group - full data
      ProLib.TD.Build_Clean_Time_Series_Data(n, StartValue, StepValue, Values, ObsNumber, out int newN,
          out cleanDates, out cleanData, out lastDate);
      // The cleaned dates, values and labels are handed to ProLib.Sort.DataDetectObservation
      // together, over indexes 0 to newN - 1, so the three arrays are processed as one aligned
      // set. This runs before the size check below.
      ProLib.Sort.DataDetectObservation(0, newN - 1, cleanDates, cleanData, lastDate);

      // With fewer than three cleaned points only a warning is logged, and no legend or chart is
      // produced.
      if (newN < 3) {
        LogMessage.LogWarning("Not enough reported values (n) to provide Time-Series Statistics!");
        return;
      }

      // Calc all MK statistics
      int[] TieGpsize = null;
      double p = double.NaN;
      double alpha = double.NaN;
      double SDofS = double.NaN;
      int TrendResults = 0;

      // S is computed from the values alone. The tie-group sizes it returns feed the standard
      // deviation of S, and the standardized S combines the two.
      long testS = ProLib.MannKendall.calc_S_Value(newN, cleanData, out TieGpsize);
      double SdS = ProLib.MannKendall.calc_SD_of_S(newN, TieGpsize);
      double StandardizedS = ProLib.MannKendall.calc_Standardized_S_Value(testS, SdS);

      double CritS = double.NaN;
      double approx_p = double.NaN;

      // For small samples, CritS is the tabulated result of Mann_Kendall_Value for newN and S.
      // Otherwise it is the large-sample critical value for ConfCoef, given the same sign as S.
      // When S is 0 on the large-sample path, CritS stays NaN.
      if (n < 23) {
        CritS = ProLib.MannKendall.Mann_Kendall_Value(newN, (int)testS);
      } else {
        if (testS < 0) {
          CritS = -ProLib.MannKendall.MK_Large_Sample_Critical_Value(ConfCoef);
        } else if (testS > 0) {
          CritS = ProLib.MannKendall.MK_Large_Sample_Critical_Value(ConfCoef);
        }
      }

      // approx_p is a one-sided normal tail in the direction of S. A negative S takes the lower
      // tail Φ(Z); a positive S takes 1 - Φ(Z), so Z = 1.96 gives about 0.025. An S of exactly 0
      // leaves it NaN.
      if (testS < 0L) {
        approx_p = ProLib.Calc.Normal_CDF(StandardizedS);
      } else if (testS > 0L) {
        approx_p = 1.0 - ProLib.Calc.Normal_CDF(StandardizedS);
      }

      // Large-sample decision: the standardized S is compared with the signed critical value. For
      // example, with S positive, Z = 2.1 and CritS = 1.645, TrendResults is 1. With S negative, Z
      // = -1.2 and CritS = -1.645, it stays 0.
      if (newN > 22) {
        //trend at HighCritVal test
        if (testS > 0 && StandardizedS > CritS) {
          TrendResults = 1;
        } else if (testS < 0 && StandardizedS < CritS) {
          TrendResults = -1;
        } else {
          TrendResults = 0;
        }
      } else {
        // Small-sample decision: CritS is read as a tabulated probability. A trend is reported
        // when the significance level is at least that probability, and its direction follows the
        // sign of S. For example, alpha 0.05, tabulated 0.03 and S = -8 give -1. An S of 0 always
        // gives 0.
        if (testS > 0 && 1.0 - ConfCoef >= CritS) {
          TrendResults = 1;
        } else if (testS < 0 && 1.0 - ConfCoef >= CritS) {
          TrendResults = -1;
        } else {
          TrendResults = 0;
        }
      }

      //---------------------------
      if (TS_Line) {
        // The first interval splits alpha over two tails. For example, 0.05 becomes 0.025.
        double TSalpha1 = Alpha / 2.0;

        // Theil_Sen returns true when the series is too large to process. TS_Line is then turned
        // off, so no red line is drawn and the legend leaves out the Theil-Sen sections.
        if (ProLib.TheilSen.Theil_Sen(newN, cleanDates, cleanData, out TSslope, out TSintercept, out TessD)) {
          TS_Line = false;
          LogMessage.LogWarning($"{ValueName} size too big to derive Theil-Sen Statistics!  No Theil-Sen Line will be drawn!");
        } else {
          // SDofS is set only on this branch. The second interval below reuses it, and that
          // interval also depends on TS_Line still being true.
          SDofS = ProLib.TheilSen.SD_of_S(newN, cleanData);
          double CalpCalc1 = ProLib.TheilSen.C_Alpha(TSalpha1, SDofS);

          ProLib.TheilSen.Theil_Sen_M_Values(n, CalpCalc1, out p, out alpha);
          ProLib.TheilSen.Theil_Sen_Slope_Confidence_Interval(p, alpha, TessD, out SlopeLCL, out SlopeUCL);

          // A first interval whose limits differ in sign contains zero. Test is then 0, and the
          // product check below also skips the second interval.
          if (SlopeLCL * SlopeUCL < 0.0) {
            Test = 0;
          }
        }
      }

      // The second interval uses the full alpha. A lower limit above zero gives 1, an upper limit
      // below zero gives -1, and anything else gives 0. For example, L12 = 0.4 and U12 = 1.1 give
      // an increasing trend.
      if (TS_Line && SlopeLCL * SlopeUCL >= 0.0) {
        double CalpCalc2 = ProLib.TheilSen.C_Alpha(Alpha, SDofS);
        ProLib.TheilSen.Theil_Sen_M_Values(newN, CalpCalc2, out double p2, out double alpha2);
        ProLib.TheilSen.Theil_Sen_Slope_Confidence_Interval(p2, alpha2, TessD, out double L12, out double U12);

        if (L12 > 0.0) {
          Test = 1;
        } else if (U12 < 0.0) {
          Test = -1;
        } else {
          Test = 0;
        }
      }

      // The OLS slope and intercept come from ProLib.NR.Narains_Slope_Intercept. They stay NaN
      // when OLS_Line is off, and the legend then hides them.
      if (OLS_Line) {
        ProLib.NR.Narains_Slope_Intercept(newN, cleanDates, cleanData, out NarainSlope, out NarainInter);
      }

      // newN is passed as the reported count, so the legend shows N - newN missing values when it
      // is positive. The Theil-Sen p and alpha are displayed as M1 and M2.
      R = get_Single_Event_Data_Time_Series_Legend(N, newN, Test, TS_Line, OLS_Line, MK_Analysis,
          ConfCoef, NarainSlope, NarainInter,
          TSslope, TSintercept, p, alpha, SlopeLCL, SlopeUCL, TrendResults, testS, SdS,
          StandardizedS, CritS, approx_p);
      // The single series is wrapped in one-element object arrays. This is the same shape as the
      // per-group X and Y arrays in the grouped branch, and series index 0 refers to it.
      object[] n_array = new object[1];
      n_array[0] = cleanDates;

      object[] Data_array = new object[1];
      Data_array[0] = cleanData;

      Graph chartgraph =
          (Graph)WindowGenerator.GetInstance().CreateWindow(windowType: WINDOW_TYPE.GRAPH, "Time Series");

      // lastDate, produced by the cleaning step, goes to CTimeSeries with the wrapped dates and
      // values.
      CTimeSeries CTS = new(chartgraph.Chart1, DataLabel, EventName, ValueName, R, lastDate, n_array, Data_array);
      CTS.set_Graph(chartgraph);

      // Both lines are drawn on series 0: the solid dark-blue OLS line first, then the dashed red
      // Theil-Sen line.
      if (OLS_Line) {
        //blue line
        CTS.draw_Trend_Line(chartgraph.Chart1, 0, NarainSlope, NarainInter, System.Drawing.Drawing2D.DashStyle.Solid,
            System.Drawing.Color.DarkBlue, "Regression Line");
      }

      if (TS_Line) {
        //red line
        CTS.draw_Trend_Line(chartgraph.Chart1, 0, TSslope, TSintercept, System.Drawing.Drawing2D.DashStyle.Dash,
            System.Drawing.Color.Red, "Theil-Sen Trend Line");
      }

      // The window is shown only after every line has been added.
      chartgraph.Show();
    } else {
      //Group by Group
      string[] GpsOrder = ProLib.MatVec.get_Ordered_Group_Items_Vector(GroupVector.Length, GroupVector);
      int GS = GpsOrder.Length;
      int[] Ntest = new int[GS];
      int[] test = new int[GS];
      int[] TrendRes = new int[GS];
      double[] LCLs = new double[GS];
      double[] UCLs = new double[GS];
      double[] slopes = new double[GS];
      double[] interc = new double[GS];
      double[] SdS = new double[GS];
      double[] SdStand = new double[GS];
      double[] appx_ps = new double[GS];
      double[] tab_ps = new double[GS];
      double[] crit_vals = new double[GS];
      // Each slot of X and Y holds one group's double[] of dates or values.
      object[] X = new object[GS];   // double[][]
      object[] Y = new object[GS];    // double[][]

      //pre-test for missing data, etc.
      if (ProLib.TD.Build_Clean_Time_Series_Data(StartValue, StepValue, Values, GroupVector, ObsNumber, out n, out cleanDates,
          out cleanData, out cleanObs, out lastDate)) {
        // This is reached only when the grouped Build_Clean_Time_Series_Data overload returns
        // true. Its n output replaces the incoming n, and that value is used for the group
        // filtering and in the legend.
        Graph chartgraph;

        for (int s = 0; s < GS; s++) {
          // The entries of group GpsOrder[s] are picked out of the cleaned full-length vectors,
          // using cleanObs as the per-row group key. Dates and values are filtered the same way,
          // so they stay paired.
          double[] groupDates =
              ProLib.MatVec.get_Group_Data_Vector_From_Full_Data_Vector(n, GpsOrder[s], cleanObs, cleanDates);
          double[] groupData =
              ProLib.MatVec.get_Group_Data_Vector_From_Full_Data_Vector(n, GpsOrder[s], cleanObs, cleanData);

          int sn = groupDates.Length;
          Y[s] = groupData;
          X[s] = groupDates;

          // If any group has fewer than three points, the whole method returns. Work done on
          // earlier groups is discarded, and no window is opened.
          if (sn < 3) {
            LogMessage.LogWarning("Not enough reported group values (n) to provide Time-Series Statistics! No Graph will be produced");
            return;
          }

          // In grouped mode LCLs[s] holds the group's Theil-Sen slope and UCLs[s] its intercept,
          // or NaN for both if the group is too large. draw_Trend_Line later receives them as
          // slope and intercept. No confidence interval is computed per group.
          if (TS_Line) {
            if (ProLib.TheilSen.Theil_Sen(sn, groupDates, groupData, out TSslope, out TSintercept, out TessD)) {
              UCLs[s] = double.NaN;
              LCLs[s] = double.NaN;
              LogMessage.LogWarning($"{GpsOrder[s]} size too big to derive Theil-Sen Statistics!  No Theil-Sen Lines will be drawn!");
            } else {
              UCLs[s] = TSintercept;
              LCLs[s] = TSslope;
            }
          }

          if (OLS_Line) {
            ProLib.NR.Narains_Slope_Intercept(sn, groupDates, groupData, out NarainSlope, out NarainInter);
            interc[s] = NarainInter;
            slopes[s] = NarainSlope;
          }

          // Ntest and the Mann-Kendall arrays are filled only when MK_Analysis is set. Otherwise
          // they keep their default zeros.
          if (MK_Analysis) {
            Ntest[s] = sn;
            ProLib.MannKendall.Mann_Kendall_Group_Analysis(sn, groupData, ConfCoef, out test[s], out TrendRes[s],
                out crit_vals[s], out SdStand[s], out SdS[s], out appx_ps[s], out tab_ps[s]);
          }
        }

        // The legend is built once after all groups are processed, from the parallel arrays and
        // GpsOrder.
        R = get_Multi_Event_Data_Time_Series_Legend(N, n, GS, TS_Line, OLS_Line, MK_Analysis,
            Ntest, test, TrendRes, crit_vals, slopes, interc, LCLs, UCLs,
            SdStand, SdS, appx_ps, tab_ps, GpsOrder);

        chartgraph =
            (Graph)WindowGenerator.GetInstance().CreateWindow(windowType: WINDOW_TYPE.GRAPH, "Time Series");
        CTimeSeries CTS = new(chartgraph.Chart1, DataLabel, EventName, ValueName, R, lastDate, X, Y);
        CTS.set_Graph(chartgraph);
        // Series names are assigned in GpsOrder order, matching the positions of X and Y.
        chartgraph.SetSeriesName(GpsOrder);

        // Series index s ties each group's lines to its plotted points. Here the Theil-Sen line is
        // drawn before the OLS line.
        for (int s = 0; s < GS; s++) {
          if (TS_Line) {
            CTS.draw_Trend_Line(chartgraph.Chart1, s, LCLs[s], UCLs[s], System.Drawing.Drawing2D.DashStyle.Dash,
                System.Drawing.Color.Red, "Theil-Sen Trend Line");
          }

          if (OLS_Line) {
            CTS.draw_Trend_Line(chartgraph.Chart1, s, slopes[s], interc[s], System.Drawing.Drawing2D.DashStyle.Solid,
                System.Drawing.Color.DarkBlue, "Regression Line");
          }
        }

        // The legend box lists all GS group names.
        CTS.Display_User_Legend_Box(chartgraph.Chart1, GS, GpsOrder);
        chartgraph.Show();
      } else {
        // When the cleaning step fails, only this error is logged, and no chart is created.
        LogMessage.LogError("Problem with size of Group Vector and Value Vector - Please check your data!");
      }
    }
  }

  //////////////////////////////////////////

  public void Time_Series_Data_Event(ISelectedData selectedData) {
    int N;
    int n;
    int m;
    int M;
    int GroupIndex = selectedData.GetSelectedGroupIndex();
    int DateTimeIndex = selectedData.GetSelectedXIndex();
    // Event positions come from the selected Y column, and the values from the X column.
    int EventIndex = selectedData.GetSelectedYIndex();
    bool OnePlot = (bool)varValTable[VAR.b_TREND_TESTS_TIME_SERIES_EVENT_DATA_ONE_GRAPH];
    double[] Dates = null;
    double[] EventDates = null;
    double[] Values = null;
    double[] Events = null;
    string DateLabel = "";
    string EventLabel = "";
    string[] ObsNumber = null;
    string[] GroupVector = null;

    // With no group column, one body call handles the whole data set, with a null group vector.
    if (GroupIndex < 0) {
      dal.GetDataColumn(DateTimeIndex, out Dates, out DateLabel);
      dal.GetDataColumn(EventIndex, out Events, out EventLabel);
      // The Y column's cleaned output becomes EventDates and the X column's becomes Values. Both
      // calls write ObsNumber, so the labels passed on come from the X column.
      ProLib.TD.TrendDataFix(Events, out M, out m, out EventDates, out ObsNumber);
      ProLib.TD.TrendDataFix(Dates, out N, out n, out Values, out ObsNumber);
      Time_Series_Plots_Event_Data_Body(n, m, N, M, Values, EventDates, DateLabel, EventLabel, ObsNumber, null);
      return;
    }

    // The combined chart passes the raw group vector. The body checks it with
    // Bad_Time_Series_Group before any grouped work.
    if (OnePlot) {
      GroupVector = Extract.Get_Group_String_Vector(dal, selectedData);
      dal.GetDataColumn(DateTimeIndex, out Dates, out DateLabel);
      dal.GetDataColumn(EventIndex, out Events, out EventLabel);
      ProLib.TD.TrendDataFix(Events, out M, out m, out EventDates, out ObsNumber);
      ProLib.TD.TrendDataFix(Dates, out N, out n, out Values, out ObsNumber);
      Time_Series_Plots_Event_Data_Body(n, m, N, M, Values, EventDates, DateLabel, EventLabel, ObsNumber, GroupVector);
      return;
    }

    //One Plot for Each Group:
    //count is at 0, 1, 2...
    string[] Items = Extract.Group_Items(dal, selectedData, GroupIndex);

    // For each group item, the Y and X data are extracted and cleaned separately, then plotted as
    // an ungrouped series. The m and n from extraction are overwritten by TrendDataFix.
    for (int count = 0; count < Items.Length; count++) {
      Extract.Group_Data_Y_Vector(dal, selectedData, Items[count], out m, out Events, out EventLabel);
      Extract.Group_Data_X_Vector(dal, selectedData, Items[count], out n, out Dates, out DateLabel);
      ProLib.TD.TrendDataFix(Events, out M, out m, out EventDates, out ObsNumber);
      ProLib.TD.TrendDataFix(Dates, out N, out n, out Values, out ObsNumber);
      Time_Series_Plots_Event_Data_Body(n, m, N, M, Values, EventDates, DateLabel, EventLabel, ObsNumber, null);
    }
  }
  //-----------------------------------------------------

  private void Time_Series_Plots_Event_Data_Body(int n, int m, int N, int M, double[] Values, double[] Events,
      string ValueName, string EventName, string[] ObsNumber, string[] GroupVector) {
    bool TS_Line = (bool)varValTable[VAR.b_TREND_TESTS_TIME_SERIES_EVENT_DATA_TS_LINE];
    bool OLS_Line = (bool)varValTable[VAR.b_TREND_TESTS_TIME_SERIES_EVENT_DATA_OLS_LINE];
    bool MK_Analysis = (bool)varValTable[VAR.b_TREND_TESTS_TIME_SERIES_EVENT_DATA_MK_LINE];
    bool OnePlot = (bool)varValTable[VAR.b_TREND_TESTS_TIME_SERIES_EVENT_DATA_ONE_GRAPH];
    double ConfCoef = (double)varValTable[VAR.d_TREND_TESTS_TIME_SERIES_EVENT_DATA_CONFCOEF];
    string DataLabel = (string)varValTable[VAR.s_TREND_TESTS_TIME_SERIES_EVENT_DATA_TITLE_STRING];

    // More values than events cannot be paired, so nothing is drawn. For example, n = 10 with m =
    // 8 stops here.
    if (n > m) {
      LogMessage.LogError("There were more values than the number of events - No Time Series Plot graphics produced!");
      return;
    }

    // A true result from Bad_Events_Vector_Test stops processing with an error.
    if (ProLib.TD.Bad_Events_Vector_Test(Events, Values)) {
      LogMessage.LogError("There was missing or bad event data - No Time Series Plot graphics produced!");
      return;
    }

    // This size check uses n as passed in, before the event and value vectors are cleaned.
    if (n < 3) {
      LogMessage.LogWarning("Not enough reported values (n) to provide Time-Series Statistics!");
      return;
    }

    double TS_Slope = double.NaN;
    double TS_Intercept = double.NaN;
    double NarainInter = double.NaN;
    double NarainSlope = double.NaN;
    double[] cleanData;
    double[] cleanEvents;
    double[] TessD;
    string[] cleanObsN;
    string[] lastDate;
    AnalysisStudy R = null;

    if (GroupVector == null) {
      int TS_Test = 0;
      int[] TieGpSizes = null;
      double SlopeLCL = double.NaN;
      double SlopeUCL = double.NaN;
      double TSp = double.NaN;
      double TSalpha = double.NaN;

      // Events, values and labels are cleaned together, so the three outputs stay index-aligned.
      ProLib.TD.TimeSeriesCleanedVectors(Events, Values, ObsNumber, out cleanEvents, out cleanData, out cleanObsN);
      // The range 0 to n - 1 uses the incoming n for the cleaned arrays.
      ProLib.Sort.DataDetectObservation(0, n - 1, cleanEvents, cleanData, cleanObsN);

      object[] n_array = new object[1];
      n_array[0] = cleanEvents;

      object[] elements_Array = new object[1];
      elements_Array[0] = cleanData;

      _ = ProLib.MannKendall.calc_S_Value(n, cleanData, out TieGpSizes);

      if (TS_Line) {
        // SDofS is computed before Theil_Sen, because the first C_Alpha call below needs it.
        double SDofS = ProLib.TheilSen.SD_of_S(n, cleanData);

        if (ProLib.TheilSen.Theil_Sen(n, cleanEvents, cleanData, out TS_Slope, out TS_Intercept, out double[] tess)) {
          TS_Line = false;
          LogMessage.LogWarning($"{ValueName} size too big to derive Theil-Sen Statistics!  No Theil-Sen Line will be drawn!");
        } else {
          _ = n * (n - 1) / 2;     //GoodN
          // The first interval uses a two-tailed split of the level. For example, a ConfCoef of
          // 0.90 gives 0.05.
          double TSalpha1 = (1.0 - ConfCoef) / 2.0;
          double CalpCalc1 = ProLib.TheilSen.C_Alpha(TSalpha1, SDofS);

          SDofS = ProLib.TheilSen.SD_of_S(n, cleanData);
          ProLib.TheilSen.Theil_Sen_M_Values(n, CalpCalc1, out TSp, out TSalpha);
          ProLib.TheilSen.Theil_Sen_Slope_Confidence_Interval(TSp, TSalpha, tess, out SlopeLCL, out SlopeUCL);

          // An interval that straddles zero yields no trend. Otherwise the full-level interval
          // decides: a lower limit above zero means increasing, an upper limit below zero means
          // decreasing.
          if (SlopeLCL * SlopeUCL < 0.0) {
            TS_Test = 0;
          } else {
            double TSalpha2 = 1.0 - ConfCoef;
            double CalpCalc2 = ProLib.TheilSen.C_Alpha(TSalpha2, SDofS);
            ProLib.TheilSen.Theil_Sen_M_Values(n, CalpCalc2, out double TSp2, out double Talpha2);
            ProLib.TheilSen.Theil_Sen_Slope_Confidence_Interval(TSp2, Talpha2, tess, out double L1, out double U1);

            if (L1 > 0.0) {
              TS_Test = 1;
            } else if (U1 < 0.0) {
              TS_Test = -1;
            } else {
              TS_Test = 0;
            }
          }
        }
      }

      int TrendResults = 0;
      long test = 0L;
      double CalphaTie = double.NaN;
      double approx_p = double.NaN;
      double SdS = double.NaN;
      double SdSnew = double.NaN;
      double StandardizedS = double.NaN;

      // In this path a single call returns every Mann-Kendall output: the trend result, S, the
      // critical value, both standard deviations, the standardized S and the approximate p.
      ProLib.MannKendall.Mann_Kendall_Complete_Analysis(n, cleanData, ConfCoef, out TrendResults, out test, out CalphaTie,
          out SdSnew, out StandardizedS, out SdS, out approx_p);
      // The OLS line is always computed here, but it is shown and drawn only when OLS_Line is set.
      ProLib.NR.Narains_Slope_Intercept(n, cleanEvents, cleanData, out NarainSlope, out NarainInter);

      // The legend receives SdSnew as the standard deviation of S and CalphaTie as the critical
      // value. TSp and TSalpha appear as M1 and M2.
      R = get_Single_Event_Data_Time_Series_Legend(N, n, TS_Test, TS_Line, OLS_Line, MK_Analysis,
          ConfCoef, NarainSlope, NarainInter, TS_Slope, TS_Intercept, TSp, TSalpha, SlopeLCL, SlopeUCL, TrendResults,
          test, SdSnew, StandardizedS, CalphaTie, approx_p);
      Graph chartgraph =
          (Graph)WindowGenerator.GetInstance().CreateWindow(windowType: WINDOW_TYPE.GRAPH, "Time Series");
      // cleanObsN takes the label argument that lastDate takes in the other paths.
      CTimeSeries CTS = new(chartgraph.Chart1, DataLabel, EventName, ValueName, R, cleanObsN, n_array, elements_Array);
      CTS.set_Graph(chartgraph);

      if (OLS_Line) {
        //blue line
        CTS.draw_Trend_Line(chartgraph.Chart1, 0, NarainSlope, NarainInter, System.Drawing.Drawing2D.DashStyle.Solid,
            System.Drawing.Color.DarkBlue, "Regression Line");
      }

      if (TS_Line) {
        //red line
        CTS.draw_Trend_Line(chartgraph.Chart1, 0, TS_Slope, TS_Intercept, System.Drawing.Drawing2D.DashStyle.Dash,
            System.Drawing.Color.Red, "Theil-Sen Trend Line");
      }

      chartgraph.Show();
    } else {
      // A true result from Bad_Time_Series_Group ends the grouped path before any cleaning or
      // window is created.
      if (ProLib.TD.Bad_Time_Series_Group(GroupVector)) {
        LogMessage.LogError("Number of events within the groups didn't match - No Time Series Plot graphics produced!");
        return;
      }

      string[] GpsOrder = ProLib.MatVec.get_Ordered_Group_Items_Vector(GroupVector.Length, GroupVector);
      int GS = GpsOrder.Length;
      int[] Ntest = new int[GS];
      int[] test = new int[GS];
      int[] TrendRes = new int[GS];
      double[] LCLs = new double[GS];
      double[] UCLs = new double[GS];
      double[] slopes = new double[GS];
      double[] interc = new double[GS];
      double[] SdS = new double[GS];
      double[] SdStand = new double[GS];
      double[] crit_val = new double[GS];
      double[] appx_p = new double[GS];
      double[] tab_p = new double[GS];
      object[] X = new object[GS];
      object[] Y = new object[GS];

      // A false return from the cleaning step is handled at the else branch, which logs an error
      // and returns before a window is created.
      if (ProLib.TD.Build_Clean_Time_Series_Data(Events, Values, GroupVector, ObsNumber, out n, out cleanEvents,
          out cleanData, out cleanObsN, out lastDate)) {
        for (int s = 0; s < GS; s++) {
          double[] groupDates =
              ProLib.MatVec.get_Group_Data_Vector_From_Full_Data_Vector(n, GpsOrder[s], cleanObsN, cleanEvents);
          double[] groupData =
              ProLib.MatVec.get_Group_Data_Vector_From_Full_Data_Vector(n, GpsOrder[s], cleanObsN, cleanData);
          Y[s] = groupData;
          X[s] = groupDates;
          // Unlike the data-only path, this loop has no minimum group size check. Each group's
          // count goes straight into the statistics.
          int sn = groupDates.Length;

          // As in the data-only path, LCLs and UCLs carry each group's Theil-Sen slope and
          // intercept, which are later drawn as a line.
          if (TS_Line) {
            if (ProLib.TheilSen.Theil_Sen(
                  sn, groupDates, groupData, out TS_Slope, out TS_Intercept, out TessD)) 
            {
              LCLs[s] = double.NaN;
              UCLs[s] = double.NaN;
              LogMessage.LogWarning($"{GpsOrder[s]} size too big to derive Theil-Sen Statistics!  No Theil-Sen Lines will be drawn!");
            } else {
              LCLs[s] = TS_Slope;
              UCLs[s] = TS_Intercept;
            }
          }

          // The OLS slope and intercept are computed for every group, whatever the value of
          // OLS_Line.
          ProLib.NR.Narains_Slope_Intercept(sn, groupDates, groupData, out NarainSlope, out NarainInter);
          interc[s] = NarainInter;
          slopes[s] = NarainSlope;

          if (MK_Analysis) {
            Ntest[s] = sn;
            ProLib.MannKendall.Mann_Kendall_Group_Analysis(sn, groupData, ConfCoef, out test[s],
                out TrendRes[s], out crit_val[s], out SdStand[s], out SdS[s], out appx_p[s],
                out tab_p[s]);
          }
        }

        R = get_Multi_Event_Data_Time_Series_Legend(N, n, GS, TS_Line, OLS_Line, MK_Analysis,
            Ntest, test, TrendRes, crit_val, slopes, interc, LCLs, UCLs,
            SdStand, SdS, appx_p, tab_p, GpsOrder);
      } else {
        LogMessage.LogError("Problem with Data - Verify there is an event for all valid Values!");
        return;
      }

      // The window is created only after the loop and the legend have finished.
      Graph chartgraph =
        (Graph)WindowGenerator.GetInstance().CreateWindow(windowType: WINDOW_TYPE.GRAPH, "Time Series");
      CTimeSeries CTS = new(chartgraph.Chart1, DataLabel, EventName, ValueName, R, lastDate, X, Y);
      CTS.set_Graph(chartgraph);
      chartgraph.SetSeriesName(GpsOrder);

      // Lines are drawn per series index s, Theil-Sen before OLS, matching the group order in
      // GpsOrder.
      for (int s = 0; s < GS; s++) {
        if (TS_Line) {
          CTS.draw_Trend_Line(chartgraph.Chart1, s, LCLs[s], UCLs[s], System.Drawing.Drawing2D.DashStyle.Dash,
              System.Drawing.Color.Red, "Theil-Sen Trend Line");
        }

        if (OLS_Line) {
          CTS.draw_Trend_Line(chartgraph.Chart1, s, slopes[s], interc[s], System.Drawing.Drawing2D.DashStyle.Solid,
              System.Drawing.Color.DarkBlue, "Regression Line");
        }
      }

      CTS.Display_User_Legend_Box(chartgraph.Chart1, GS, GpsOrder);
      chartgraph.Show();
    }
  }

  //---------------------------------------------
  private AnalysisStudy get_Single_Event_Data_Time_Series_Legend(int N, int n, int Test, bool TS_Line,
      bool OLS_Line, bool MK_Analysis, double ConfCoef, double OLS_Slope, double OLS_Intercept, double TS_Slope,
      double TS_Intercept, double M1, double M2, double LCL, double UCL, int MK_Trend_Results,
      long MK_Test_Value, double MK_SD_S, double MK_Std_SD_S,
      double MK_Crit_Val, double MK_Approx_p) {
    // Builds the legend for one series. Each section appears only when its flag is set, so values
    // from disabled calculations, often NaN, are never shown.
    AnalysisStudy R = new();
    R.AddTitle("Time-Series Trend Analysis");
    R.AddNameInteger("# Events/Time Periods", N);

    // The missing count appears only when positive. For example, N = 20 and n = 17 add "# Missing
    // Values" 3.
    if (n < N) {
      R.AddNameInteger("# Missing Values", N - n);
    }

    if (OLS_Line) {
      R.AddMessage("");
      R.AddTitle("OLS Regression Line (Blue)");
      R.AddNameValue("OLS Regression Slope", OLS_Slope);
      R.AddNameValue("OLS Regression Intercept", OLS_Intercept);
    }

    if (TS_Line) {
      R.AddMessage("");
      R.AddTitle("Theil-Sen Trend Line (Red)");
      R.AddNameValue("Theil-Sen Slope", TS_Slope);
      R.AddNameValue("Theil-Sen Intercept", TS_Intercept);

      //-----------
      R.AddMessage("");
      R.AddTitle("Theil-Sen Trend Analysis");
      R.AddNameValue("Level of Significance", 1.0 - ConfCoef);
      R.AddNameValue("M1", M1);
      R.AddNameValue("M2", M2);
      R.AddNameValue("LCL of Slope", LCL);
      R.AddNameValue("UCL of Slope", UCL);

      // The verdict follows the sign of Test, using the same wording as the stand-alone Theil-Sen
      // legend.
      if (Test.Equals(0)) {
        R.AddMessage("Insufficient evidence to identify a significant");
        R.AddMessage("trend at the specified level of significance.");
      } else if (Test < 0) {
        R.AddMessage("Statistically significant evidence of a decreasing");
        R.AddMessage("trend at the specified level of significance.");
      } else {
        R.AddMessage("Statistically significant evidence of an increasing");
        R.AddMessage("trend at the specified level of significance.");
      }
    }

    if (MK_Analysis) {
      R.AddMessage("");
      R.AddTitle("Mann-Kendall Trend Analysis");

      double alpha = 1.0 - ConfCoef;
      // The label uses alpha's default ToString text, so the culture's number format applies.
      string alphadp = alpha.ToString();

      R.AddNameValue("Standard Deviation of S", MK_SD_S);

      // For small samples, S is shown as an integer only when it lies strictly inside the int
      // range, and the critical value is labelled as a tabulated p-value. Larger samples show the
      // standardized S, the critical value and the approximate p.
      if (n < 23) {
        if ((MK_Test_Value > int.MinValue) && (MK_Test_Value < int.MaxValue)) {
          R.AddNameInteger("M-K Test Value (S)", (int)MK_Test_Value);
        }

        R.AddNameValue("Tabulated p-value", MK_Crit_Val);
      } else {
        R.AddNameValue("M-K Standardized Val (S)", MK_Std_SD_S);
        R.AddNameValue($"Appx. Critical Value ({alphadp})", MK_Crit_Val);
        R.AddNameValue("Approximate p-value (S)", MK_Approx_p);
      }

      // Only the sign of MK_Trend_Results matters: positive means increasing, negative means
      // decreasing, and 0 means insufficient evidence.
      if (MK_Trend_Results > 0) {
        R.AddMessage("Significant evidence of");
        R.AddMessage("an increasing trend");
      } else if (MK_Trend_Results < 0) {
        R.AddMessage("Significant evidence");
        R.AddMessage("of a decreasing trend");
      } else {
        R.AddMessage("Insufficient evidence");
        R.AddMessage("of a significant trend");
      }
    }

    return R;
  }

  //----------------------
  private AnalysisStudy _AddComplete_Data_to_Multi_Event_Data_Time_Series_Legen(int n,
      double ConfCoef, AnalysisStudy R, int MK_Trend_Results, long MK_Test_Value, double MK_SD_S,
      double MK_Std_SD_S, double MK_Crit_Val, double MK_Approx_p) {
    // Appends a full Mann-Kendall block to the legend R that is passed in, and returns the same
    // object. The level shown is 1 - ConfCoef.
    double alpha = 1.0 - ConfCoef;
    string alphadp = alpha.ToString();

    R.AddMessage("");
    R.AddTitle("Mann-Kendall Trend Analysis");
    R.AddNameInteger("n", n);
    R.AddNameValue("Confidence Coefficient", ConfCoef);
    R.AddNameValue("Level of Significance", alpha);

    R.AddNameValue("Standard Deviation of S", MK_SD_S);
    R.AddNameValue("Standardized Value of S", MK_Std_SD_S);

    // S is added only when it lies strictly between int.MinValue and int.MaxValue, so the cast to
    // int cannot overflow.
    if ((MK_Test_Value > int.MinValue)
        && (MK_Test_Value < int.MaxValue)) {
      R.AddNameInteger("M-K Test Value (S)", (int)MK_Test_Value);
    }

    // The switch at 23 matches the single-series legend: a tabulated p-value for small n,
    // otherwise the critical value and approximate p.
    if (n < 23) {
      R.AddNameValue("Tabulated p-value", MK_Crit_Val);
    } else {
      R.AddNameValue($"Appx. Critical Value ({alphadp})", MK_Crit_Val);
      R.AddNameValue("Approximate p-value", MK_Approx_p);
    }

    // The verdict wording follows the sign of MK_Trend_Results. Zero reports insufficient
    // evidence.
    if (MK_Trend_Results.Equals(0)) {
      R.AddMessage("Insufficient statistical evidence");
      R.AddMessage("of a significant trend at the");
      R.AddMessage("specified level of significance.");
    } else if (MK_Trend_Results < 0) {
      R.AddMessage("Statistically significant evidence");
      R.AddMessage("of a decreasing trend at the");
      R.AddMessage("specified level of significance.");
    } else {
      R.AddMessage("Statistically significant evidence");
      R.AddMessage("of an increasing trend at the");
      R.AddMessage("specified level of significance.");
    }

    return R;
  }
}
