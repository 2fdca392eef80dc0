/*
 * Draws a frequency histogram of one or more numeric series on a Graph's chart, with a legend of
 * summary statistics docked below it and clickable legend entries that change the display.
 * Construction runs in a fixed order: setChart clears the chart and attaches a new Statistics
 * object, then Build_Histogram loads the values and computes the bins through Update_Histogram.
 * After that the legend is filled and the StudyChanged handler is hooked up. Update_Histogram is
 * the only place where the bin vectors, IntervalSize and MinValue are assigned and copied to the
 * Graph, and the Less/More Bins entries call it again. The legend statistics come only from the
 * first series, and DL2_Code selects whether they describe the raw values or the detected values,
 * with red lines marking the nondetect limits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.Statistical;
using ProLib;

namespace LorriRa
{
    /// <summary>
    /// Keeps its own copies of the series and names, the bins from the last computation, and
    /// references to each legend entry and grid line, so the StudyChanged handler can tell which
    /// entry was clicked by comparing references.
    /// </summary>
    public class GraphicsClassHistogram : GraphicsClassBase
    {
        #region Data
        /// <summary>
        /// Copy of the base Names made in Build_Histogram; element 0 titles the legend, and error
        /// messages use the entry for the failing series.
        /// </summary>
        private string[] varNames;
        /// <summary>
        /// Only the outer array is new; each element still refers to the same double[] the caller
        /// passed, so the legend reads the caller's own values.
        /// </summary>
        private object[] objY;

        /// <summary>
        /// Left edges, midpoints and right edges of the bins from the latest Update_Histogram,
        /// assigned through the out parameters of GraphLib.Extract_Bin_Values on each rebuild.
        /// </summary>
        private double[] LeftBinVector;
        private double[] MidBinVector;
        private double[] RightBinVector;

        /// <summary>
        /// Lower edge of the first bin and the bin width; both stay NaN until Update_Histogram
        /// first runs, so a tooltip computed before then would read NaN.
        /// </summary>
        private double MinValue = Double.NaN;
        private double IntervalSize = Double.NaN;

        /// <summary>
        /// Graph whose bin vector properties receive the bins from every rebuild; setChart sets it
        /// and SETGRAPH can send later rebuilds to another Graph.
        /// </summary>
        private Graph graph;
        /// <summary>
        /// The Graph's existing chart, not a new one, so setChart wipes whatever series and data it
        /// held.
        /// </summary>
        private DravoTec.WinForms.Chart chart1;
        private DravoTec.WinForms.Statistical.Statistics statistics1;
        /// <summary>
        /// Count entries for the legend; in case 3 their roles swap, with NumObserved holding the
        /// full data length and NumDisplay the nondetect count.
        /// </summary>
        private DravoTec.WinForms.Statistical.Study NumDisplay;
        private DravoTec.WinForms.Statistical.Study NumObserved;
        /// <summary>
        /// Legend entries chosen by DL2_Code; some stay null when their branch is skipped, e.g. SD,
        /// skewness and kurtosis when minimum equals maximum, or Minimum DL unless minND &lt;
        /// maxND.
        /// </summary>
        private DravoTec.WinForms.Statistical.StudyCustom scObservedKurt;
        private DravoTec.WinForms.Statistical.StudyCustom scObservedMax;
        private DravoTec.WinForms.Statistical.StudyCustom scObservedMean;
        private DravoTec.WinForms.Statistical.StudyCustom scObservedMedian;
        private DravoTec.WinForms.Statistical.StudyCustom scObservedMin;
        private DravoTec.WinForms.Statistical.StudyCustom scObservedSkew;
        private DravoTec.WinForms.Statistical.StudyCustom scMaximumDL;
        private DravoTec.WinForms.Statistical.StudyCustom scMinimumDL;
        private DravoTec.WinForms.Statistical.StudyCustom scObservedSD;
        /// <summary>
        /// Clickable entries whose StudyChanged events toggle the normal curve or step the bin
        /// count.
        /// </summary>
        private DravoTec.WinForms.Statistical.StudyCustom scNorm;
        private DravoTec.WinForms.Statistical.StudyCustom scLess;
        private DravoTec.WinForms.Statistical.StudyCustom scMore;

        /// <summary>
        /// Vertical lines on AxesX[1] for the mean, median and nondetect limits; StudyChanged flips
        /// their ShowLine, so each click shows or hides one line.
        /// </summary>
        private DravoTec.WinForms.CustomGridLine cglOMu;
        private DravoTec.WinForms.CustomGridLine cglMed;
        private DravoTec.WinForms.CustomGridLine cglMaxDL;
        private DravoTec.WinForms.CustomGridLine cglMinDL;
        #endregion

        #region constructors
        /// <summary>
        /// Plain values only: DL2_Code 0 selects the all-values legend, and that branch never reads
        /// the NaN limits passed here.
        /// </summary>
        public GraphicsClassHistogram(Graph graph, string title, string[] varNames, object[] objYData)
          : base(graph.Chart1, title, varNames, objYData)
        {
            setChart(graph, varNames);
            Build_Histogram(graph, 0, Double.NaN, Double.NaN);
        }
        /// <summary>
        /// objDxyData[0] is read for DL2_Code 1, 2 and 3, and minND and maxND decide between one
        /// limit line and two.
        /// </summary>
        public GraphicsClassHistogram(Graph graph, string title, string[] varNames, int DL2_Code, double minND, double maxND, object[] objYData, object[] objDxyData)
          : base(graph.Chart1, title, varNames, objYData, objDxyData)
        {
            setChart(graph, varNames);
            Build_Histogram(graph, DL2_Code, minND, maxND);
        }
        #endregion constructors

        #region properties

        /// <summary>
        /// Returns the field itself, so the caller holds whichever array the latest rebuild
        /// assigned and can modify it in place.
        /// </summary>
        public double[] LEFTBINVALUES
        {
            get { return LeftBinVector; }
        }

        /// <summary>
        /// Only changes where later Update_Histogram calls publish the bins; chart1 and statistics1
        /// stay bound to the chart taken in setChart.
        /// </summary>
        public void SETGRAPH(Graph aGraph)
        {
            graph = aGraph;
        }
        #endregion

        #region Build_Histogram
        #region Event Handler Methods Histogram
        /// <summary>
        /// Tooltip for a hovered bar gives the midpoint of bin e.Point: with MinValue 10 and
        /// IntervalSize 4, bar 2 reads 10 + 8 + 2 = 20.
        /// </summary>
        private void chart1_GetTip(object sender, GetTipEventArgs e)
        {
            if (e.HitType == HitType.Point)
            {
                // The zero branch gives the same number as the general formula, MinValue plus half
                // a bin.
                if (e.Point == 0)
                {
                    e.Text = "Middle Value of Bin: " + (MinValue + IntervalSize / 2.0).ToString();
                }
                else
                {
                    e.Text = "Middle Value of Bin: " + (MinValue + IntervalSize * e.Point + IntervalSize / 2.0).ToString();
                }
            }
        }

        /// <summary>
        /// Picks the action by comparing e.Study against the stored entries; title, count and plain
        /// statistic entries match nothing and have no effect.
        /// </summary>
        private void statistics1_StudyChanged(object sender, StudyChangedEventArgs e)
        {
            if (e.Study == scNorm)
            {
                // Flips the normal curve; a later Less or More click hides it again, because
                // Update_Histogram sets ShowNormal to false.
                statistics1.Gallery.Histogram.ShowNormal = !statistics1.Gallery.Histogram.ShowNormal;
            }
            else if (e.Study == scLess)
            {
                // Decrementing only from above 4 makes 4 the fewest bins reachable; a click at 4
                // changes nothing and skips the rebuild.
                if (statistics1.Gallery.Histogram.Intervals > 4)
                {
                    statistics1.Gallery.Histogram.Intervals--;
                    Update_Histogram(chart1);
                }
            }
            else if (e.Study == scMore)
            {
                // Stops at 100 bins; each step rebuilds the bins so the tooltips and the Graph's
                // bin vectors follow the new count.
                if (statistics1.Gallery.Histogram.Intervals < 100)
                {
                    statistics1.Gallery.Histogram.Intervals++;
                    Update_Histogram(chart1);
                }
            }
            else if (e.Study == scObservedMean)
            {
                // Each entry toggles the grid line built from its own value, and a second click
                // restores the earlier visibility.
                cglOMu.ShowLine = !cglOMu.ShowLine;
            }
            else if (e.Study == scObservedMedian)
            {
                cglMed.ShowLine = !cglMed.ShowLine;
            }
            else if (e.Study == scMaximumDL)
            {
                cglMaxDL.ShowLine = !cglMaxDL.ShowLine;
            }
            else if (e.Study == scMinimumDL)
            {
                cglMinDL.ShowLine = !cglMinDL.ShowLine;
            }
        }

        /// <summary>
        /// Prepares the Graph's chart: one series per objYData array named by position from
        /// varNames, legend hidden, tooltip handler attached, and a fresh Statistics object with an
        /// empty study list and 10 bins to start.
        /// </summary>
        private void setChart(Graph graph1, string[] varNames)
        {
            graph = graph1;

            chart1 = graph.Chart1;
            chart1.Series.Clear();
            chart1.Data.Clear();
            chart1.AxisX.Visible = true;
            chart1.AxisY.LabelsFormat.Decimals = 0;
            // The series count follows the data arrays, not the names; Build_Histogram loads only
            // the first min(data, names) series.
            chart1.Data.Series = this.objYData.Length;

            for (int i = 0; i < varNames.Length; i++)
            {
                chart1.Series[i].Text = varNames[i];
            }

            // Turn Off this Legend Box as Defaults they will be recreated to the needs. 
            chart1.LegendBox.Visible = false;
            chart1.DataGrid.ReadOnly = false;
            chart1.AllSeries.MarkerSize = 2;
            chart1.Highlight.Enabled = true;
            chart1.View3D.Enabled = false;
            chart1.GetTip += new GetTipEventHandler(chart1_GetTip);


            // Studies.Clear leaves the legend empty until Build_Single_Dataset_Legend_Box adds
            // every entry.
            statistics1 = new Statistics();
            statistics1.Chart = chart1;
            statistics1.Studies.Clear();
            chart1.AxisY.Title.Text = "Frequency";
            // Starting bin count; the Less/More entries then move it one step at a time within 4
            // to 100.
            statistics1.Gallery.Histogram.Intervals = 10;
            chart1.GetTip += new GetTipEventHandler(chart1_GetTip);

        } // setChart

        /// <summary>
        /// Recomputes the bins for the current interval count over every array in objYData, stores
        /// the width and lower edge for tooltips, publishes the three bin vectors to the Graph and
        /// reapplies the histogram gallery.
        /// </summary>
        private void Update_Histogram(DravoTec.WinForms.Chart chart1)
        {
            double IntervalSize, MinBin, MaxBin;
            // The local IntervalSize hides the field of the same name; the field only receives the
            // value in the assignment after the call.
            int Intervals = statistics1.Gallery.Histogram.Intervals;

            GraphLib.Extract_Bin_Values(Intervals, objYData, out IntervalSize, out MinBin, out MaxBin,
                            out LeftBinVector, out MidBinVector, out RightBinVector);
            this.IntervalSize = IntervalSize;
            graph.LEFTBINVECTOR = LeftBinVector;
            graph.MIDBINVECTOR = MidBinVector;
            graph.RIGHTBINVECTOR = RightBinVector;
            // The first bin's lower edge, which every tooltip midpoint is measured from.
            MinValue = MinBin;

            // Clears any fixed Min and Max left on the histogram X axis before the gallery is
            // applied again.
            statistics1.Gallery.Histogram.AxisX.ResetMin();
            statistics1.Gallery.Histogram.AxisX.ResetMax();
            statistics1.Gallery.Histogram.ShowLimits = false;
            statistics1.Gallery.Histogram.AxisX.Visible = false;
            statistics1.Gallery.Histogram.LimitsColor = Color.Lime;
            // The normal curve is hidden after every rebuild, whatever the Normal Distribution
            // entry had toggled.
            statistics1.Gallery.Histogram.ShowNormal = false;
            double mini = (double)statistics1.Gallery.Histogram.AxisX.Min;

            double[] xx = new double[statistics1.Gallery.Histogram.Intervals + 2];
            xx[0] = MinBin;
            xx[1] = IntervalSize / 2.0;
            for (int i = 2; i <= statistics1.Gallery.Histogram.Intervals; i++)
            {
                xx[i] = IntervalSize;
            }
            xx[Intervals + 1] = IntervalSize / 2.0;

            // Applies the histogram gallery configured above to the chart.
            chart1.GalleryAttributes = statistics1.Gallery.Histogram;

            statistics1.Gallery.Histogram.AxisX.LabelAngle = 0;
            // The bottom margin of 50 leaves room under the plot, and point labels are switched on
            // for every series.
            chart1.PlotAreaMargin.Bottom = 50;
            chart1.AllSeries.PointLabels.Visible = true;
        } // Update_Histogram

        /// <summary>
        /// Copies each series into the chart data, turns missing values into NaN and finds the
        /// overall low and high of the valid values. It then builds the bins, the legend and the X
        /// axis range, and subscribes to legend changes last. An early return skips all of that,
        /// leaving the bins uncomputed and no handler attached.
        /// </summary>
        private void Build_Histogram(Graph graph, int DL2_Code, double minND, double maxND)
        {
            // LO and HI start at opposite extremes so the first valid value replaces both; if no
            // series holds a valid value they reach SetHistoXaxis unchanged.
            double LO = System.Double.MaxValue;
            double HI = System.Double.MinValue;

            //-----------------------------------
            int YvarCount = this.objYData.Length;
            int NamesCount = this.Names.Length;
            // Only series that also have a name are loaded, because varNames[ivar] is used in the
            // error messages.
            int iEnd = GraphLib.Minimum(YvarCount, NamesCount);
            objY = new object[YvarCount];

            for (int i = 0; i < YvarCount; i++)
            {
                objY[i] = objYData[i];
            }

            varNames = new string[NamesCount];
            for (int i = 0; i < NamesCount; i++)
            {
                varNames[i] = Names[i];
            }

            for (int ivar = 0; ivar < iEnd; ivar++)
            {
                // assign each dataset value from each of the arrays.
                if (objYData[ivar] != null)
                {
                    // Null entries are skipped and leave their series empty; a non-null entry that
                    // is not a double[] makes this cast throw InvalidCastException.
                    double[] darrData = (double[])objYData[ivar];
                    int darrLength = darrData.Length;
                    // The whole build stops here, not just this series: {5} or {3, 3, 3} logs an
                    // error and returns before Update_Histogram, leaving earlier series loaded but
                    // unbinned.
                    if (darrLength == 1)
                    {
                        LogMessage.LogError(varNames[ivar] + "contains only one value - no Histogram will be produced.");
                        return;
                    }
                    if (ProLib.Test.All_Values_Same(darrLength, darrData))
                    {
                        LogMessage.LogError("All values are the same - no Histogram will be produced for " +
                                            varNames[ivar]);
                        return;
                    }

                    int tempSym = (int)chart1.Points[ivar, 0].MarkerSize;
                    // Point 0 is set to NaN first, and the loop below overwrites it for any
                    // non-empty array.
                    chart1.Data.Y[ivar, 0] = Double.NaN;
                    for (int j = 0; j < darrLength; j++)
                    {
                        // Values at or above 1e+31 count as missing codes, like NaN: 2e31 becomes
                        // a NaN point and never reaches LO or HI.
                        if (Double.IsNaN(darrData[j]) || (darrData[j] >= 1e+31))
                        {
                            chart1.Data.Y[ivar, j] = Double.NaN;
                        }
                        else
                        {
                            chart1.Data.Y[ivar, j] = darrData[j];
                        }

                        // LO and HI span all loaded series, e.g. {1, 4} and {0, 9} give LO 0 and
                        // HI 9.
                        if (darrData[j] < 1e+31)  // if data value is not Missing
                        {
                            if (!Double.IsNaN(darrData[j]) && (darrData[j] < LO))
                            {
                                // determine Lowest data value in the dataset
                                LO = darrData[j];
                            }
                            if (!Double.IsNaN(darrData[j]) && (darrData[j] > HI))
                            {
                                // determine Highest data value in the dataset
                                HI = darrData[j];
                            }
                        }
                    }
                }
            }
            // The bins come before the legend, so the Normal Distribution entry starts from the
            // hidden state that Update_Histogram sets.
            Update_Histogram(chart1);
            // Only varNames[0] and, inside, objY[0] feed the legend, even when several series are
            // plotted.
            Build_Single_Dataset_Legend_Box(chart1, varNames[0], DL2_Code, minND, maxND);
            // When SetHistoXaxis returns less than 4.0 for the LO to HI range,
            // AdjustHistogramXaxis is called with the same range; statistics1 is passed by ref, so
            // either call may replace it.
            if (SetHistoXaxis(ref statistics1, LO, HI) < 4.0)
            {
                AdjustHistogramXaxis(ref statistics1, LO, HI);
            }

            // Subscribed only after every legend entry and grid line exists.
            statistics1.StudyChanged += new StudyChangedEventHandler(statistics1_StudyChanged);
        } // Build_Histogram

        /// <summary>
        /// Fills the legend docked at the bottom: a title with varName, then entries for objY[0]
        /// chosen by DL2_Code, then Normal Distribution, an empty-titled entry and the Less/More
        /// Bins entries, in that order. cntr supplies the running position argument for most
        /// entries, while the nondetect branches also pass fixed positions 0 to 3.
        /// </summary>
        private void Build_Single_Dataset_Legend_Box(DravoTec.WinForms.Chart chart1, string varName, int DL2_Code, double minND, double maxND)
        {
            statistics1.LegendBox.Visible = true;
            statistics1.LegendBox.BackColor = Color.WhiteSmoke;
            statistics1.LegendBox.Border = DockBorder.Thin;
            statistics1.LegendBox.Dock = DockArea.Bottom;

            StudyCustom scTitle = Build_StudyCustom_Title(1, varName);
            statistics1.Studies.Add(scTitle);

            int cntr = 0;

            double[] data = (double[])objY[0];
            double[] dx = null;
            double[] NonDetects = null;
            int NumPts = 0;

            // A null first series maps to -1, which matches no case, so the legend gets only the
            // title and the trailing entries; DL2_Code values outside 0 to 3 end the same way.
            switch (data == null ? -1 : DL2_Code)
            {
                // data is the raw first series, so GStat receives any NaN or missing-code entries
                // just as they came in.
                case 0:    // nonND data
                    NumPts = data.Length;
                    NumDisplay = Build_Non_Intereactive_StudyCustom(cntr++, "Number of Values", NumPts);
                    NumDisplay.Decimals = 0;
                    statistics1.Studies.Add(NumDisplay);
                    scObservedMin = Build_Non_Intereactive_StudyCustom(cntr++, "Minimum", GStat.calc_Minimum(NumPts, data));
                    statistics1.Studies.Add(scObservedMin);
                    scObservedMax = Build_Non_Intereactive_StudyCustom(cntr++, "Maximum", GStat.calc_Maximum(NumPts, data));
                    statistics1.Studies.Add(scObservedMax);
                    // SD, skewness and kurtosis appear only when min < max, and skewness or
                    // kurtosis is left out on its own when GStat returns NaN for it.
                    if (scObservedMin.Value < scObservedMax.Value)
                    {
                        scObservedSD = Build_Non_Intereactive_StudyCustom(cntr++, "SD", GStat.calc_Standard_Deviation(NumPts, data));
                        statistics1.Studies.Add(scObservedSD);
                        scObservedSkew = Build_Non_Intereactive_StudyCustom(cntr++, "Skewness", GStat.calc_Skewness(NumPts, data));
                        if (!Double.IsNaN(scObservedSkew.Value))
                        {
                            statistics1.Studies.Add(scObservedSkew);
                        }
                        scObservedKurt = Build_Non_Intereactive_StudyCustom(cntr++, "Kurtosis", GStat.calc_Kurtosis(NumPts, data));
                        if (!Double.IsNaN(scObservedKurt.Value))
                        {
                            statistics1.Studies.Add(scObservedKurt);
                        }
                    }
                    // Mean and median are interactive, so a click toggles their grid lines; their
                    // values also position those lines.
                    scObservedMean = Build_Interactive_StudyCustom(cntr++, "Mean");
                    scObservedMean.Value = GStat.calc_Mean(data.Length, data);
                    statistics1.Studies.Add(scObservedMean);
                    scObservedMedian = Build_Interactive_StudyCustom(cntr++, "Median");
                    scObservedMedian.Value = GStat.calc_Median(data.Length, data);
                    statistics1.Studies.Add(scObservedMedian);
                    //
                    cglOMu = Build_CustomGridLine(3, scObservedMean.Value, Color.DarkBlue);
                    cglMed = Build_CustomGridLine(3, scObservedMedian.Value, Color.DarkOrange);
                    chart1.AxesX[1].CustomGridLines.Add(cglOMu);
                    chart1.AxesX[1].CustomGridLines.Add(cglMed);
                    break;
                case 1:    // sure nondetect but we don't know the minND and/or maxND
                    // Cases 1 and 2 do the same work apart from the position arguments: both pass
                    // data and dx to NDStat.get_Detection_Array and base every later statistic on
                    // the returned array.
                    dx = (double[])objDxyData[0];
                    NonDetects = NDStat.get_Detection_Array(data.Length, data, dx);
                    // NumPts is the length of the returned array, shown as Number of Detects next
                    // to the full count data.Length.
                    NumPts = NonDetects.Length;
                    NumDisplay = Build_Non_Intereactive_StudyCustom(cntr++, "Number of Values", data.Length);
                    NumDisplay.Decimals = 0;
                    statistics1.Studies.Add(NumDisplay);
                    NumObserved = Build_Non_Intereactive_StudyCustom(1, "Number of Detects", NumPts);
                    NumObserved.Decimals = 0;
                    statistics1.Studies.Add(NumObserved);
                    // With minND < maxND, two red limit lines are drawn, e.g. at 0.5 and 2.0;
                    // otherwise there is one line at maxND, which also covers equal limits and NaN
                    // limits, since any comparison with NaN is false.
                    if (minND < maxND)
                    {
                        scMinimumDL = Build_Interactive_StudyCustom(2, "Minimum Nondetect Limit", minND);
                        statistics1.Studies.Add(scMinimumDL);
                        scMaximumDL = Build_Interactive_StudyCustom(3, "Maximum Nondetect Limit", maxND);
                        statistics1.Studies.Add(scMaximumDL);
                        cglMinDL = Build_CustomGridLine(3, scMinimumDL.Value, Color.Red);
                        cglMaxDL = Build_CustomGridLine(3, scMaximumDL.Value, Color.Red);
                        chart1.AxesX[1].CustomGridLines.Add(cglMinDL);
                        chart1.AxesX[1].CustomGridLines.Add(cglMaxDL);
                    }
                    else
                    {
                        scMaximumDL = Build_Interactive_StudyCustom(2, "Nondetect Limit", maxND);
                        statistics1.Studies.Add(scMaximumDL);
                        cglMaxDL = Build_CustomGridLine(3, scMaximumDL.Value, Color.Red);
                        chart1.AxesX[1].CustomGridLines.Add(cglMaxDL);
                    }
                    // From here on the statistics use NumPts and NonDetects, not data, so they
                    // describe the returned array only.
                    scObservedMin = Build_Non_Intereactive_StudyCustom(cntr++, "Minimum Detect", GStat.calc_Minimum(NumPts, NonDetects));
                    statistics1.Studies.Add(scObservedMin);
                    scObservedMax = Build_Non_Intereactive_StudyCustom(cntr++, "Maximum Detect", GStat.calc_Maximum(NumPts, NonDetects));
                    statistics1.Studies.Add(scObservedMax);
                    if (scObservedMin.Value < scObservedMax.Value)
                    {
                        scObservedSD = Build_Non_Intereactive_StudyCustom(cntr++, "SD of Detects", GStat.calc_Standard_Deviation(NumPts, NonDetects));
                        statistics1.Studies.Add(scObservedSD);
                        scObservedSkew = Build_Non_Intereactive_StudyCustom(cntr++, "Skewness of Detects", GStat.calc_Skewness(NumPts, NonDetects));
                        if (!Double.IsNaN(scObservedSkew.Value))
                        {
                            statistics1.Studies.Add(scObservedSkew);
                        }
                        scObservedKurt = Build_Non_Intereactive_StudyCustom(cntr++, "Kurtosis of Detects", GStat.calc_Kurtosis(NumPts, NonDetects));
                        if (!Double.IsNaN(scObservedKurt.Value))
                        {
                            statistics1.Studies.Add(scObservedKurt);
                        }
                    }
                    scObservedMean = Build_Interactive_StudyCustom(cntr++, "Mean of Detects");
                    scObservedMean.Value = GStat.calc_Mean(NumPts, NonDetects);
                    statistics1.Studies.Add(scObservedMean);
                    scObservedMedian = Build_Interactive_StudyCustom(cntr++, "Median of Detects");
                    scObservedMedian.Value = GStat.calc_Median(NumPts, NonDetects);
                    statistics1.Studies.Add(scObservedMedian);
                    //
                    cglOMu = Build_CustomGridLine(3, scObservedMean.Value, Color.DarkBlue);
                    cglMed = Build_CustomGridLine(3, scObservedMedian.Value, Color.DarkOrange);
                    chart1.AxesX[1].CustomGridLines.Add(cglOMu);
                    chart1.AxesX[1].CustomGridLines.Add(cglMed);
                    break;
                // Same layout as case 1, but the first count entry passes 0 directly and leaves
                // cntr at 0, so the position arguments of later entries start one lower.
                case 2:    // maybe nondetect but we don't know the minND and/or maxND
                    dx = (double[])objDxyData[0];
                    NonDetects = NDStat.get_Detection_Array(data.Length, data, dx);
                    NumPts = NonDetects.Length;
                    NumDisplay = Build_Non_Intereactive_StudyCustom(0, "Number of Values", data.Length);
                    NumDisplay.Decimals = 0;
                    statistics1.Studies.Add(NumDisplay);
                    NumObserved = Build_Non_Intereactive_StudyCustom(1, "Number of Detects", NumPts);
                    NumObserved.Decimals = 0;
                    statistics1.Studies.Add(NumObserved);
                    if (minND < maxND)
                    {
                        scMinimumDL = Build_Interactive_StudyCustom(2, "Minimum Nondetect Limit", minND);
                        statistics1.Studies.Add(scMinimumDL);
                        scMaximumDL = Build_Interactive_StudyCustom(3, "Maximum Nondetect Limit", maxND);
                        statistics1.Studies.Add(scMaximumDL);
                        cglMinDL = Build_CustomGridLine(3, scMinimumDL.Value, Color.Red);
                        cglMaxDL = Build_CustomGridLine(3, scMaximumDL.Value, Color.Red);
                        chart1.AxesX[1].CustomGridLines.Add(cglMinDL);
                        chart1.AxesX[1].CustomGridLines.Add(cglMaxDL);
                    }
                    else
                    {
                        scMaximumDL = Build_Interactive_StudyCustom(2, "Nondetect Limit", maxND);
                        statistics1.Studies.Add(scMaximumDL);
                        cglMaxDL = Build_CustomGridLine(3, scMaximumDL.Value, Color.Red);
                        chart1.AxesX[1].CustomGridLines.Add(cglMaxDL);
                    }
                    scObservedMin = Build_Non_Intereactive_StudyCustom(cntr++, "Minimum Detect", GStat.calc_Minimum(NumPts, NonDetects));
                    statistics1.Studies.Add(scObservedMin);
                    scObservedMax = Build_Non_Intereactive_StudyCustom(cntr++, "Maximum Detect", GStat.calc_Maximum(NumPts, NonDetects));
                    statistics1.Studies.Add(scObservedMax);
                    if (scObservedMin.Value < scObservedMax.Value)
                    {
                        scObservedSD = Build_Non_Intereactive_StudyCustom(cntr++, "SD of Detects", GStat.calc_Standard_Deviation(NumPts, NonDetects));
                        statistics1.Studies.Add(scObservedSD);
                        scObservedSkew = Build_Non_Intereactive_StudyCustom(cntr++, "Skewness of Detects", GStat.calc_Skewness(NumPts, NonDetects));
                        if (!Double.IsNaN(scObservedSkew.Value))
                        {
                            statistics1.Studies.Add(scObservedSkew);
                        }
                        scObservedKurt = Build_Non_Intereactive_StudyCustom(cntr++, "Kurtosis of Detects", GStat.calc_Kurtosis(NumPts, NonDetects));
                        if (!Double.IsNaN(scObservedKurt.Value))
                        {
                            statistics1.Studies.Add(scObservedKurt);
                        }
                    }
                    scObservedMean = Build_Interactive_StudyCustom(cntr++, "Mean of Detects");
                    scObservedMean.Value = GStat.calc_Mean(NumPts, NonDetects);
                    statistics1.Studies.Add(scObservedMean);
                    scObservedMedian = Build_Interactive_StudyCustom(cntr++, "Median of Detects");
                    scObservedMedian.Value = GStat.calc_Median(NumPts, NonDetects);
                    statistics1.Studies.Add(scObservedMedian);
                    //
                    cglOMu = Build_CustomGridLine(3, scObservedMean.Value, Color.DarkBlue);
                    cglMed = Build_CustomGridLine(3, scObservedMedian.Value, Color.DarkOrange);
                    chart1.AxesX[1].CustomGridLines.Add(cglOMu);
                    chart1.AxesX[1].CustomGridLines.Add(cglMed);
                    break;
                case 3:    // nondetect data with either MinND or MaxND ---- or ---- both
                    // Case 3 takes data as it is and counts all of it as detects; the nondetect
                    // count comes only from dx through NDStat.get_Nondetect_Count.
                    NumPts = data.Length;
                    dx = (double[])objDxyData[0];
                    NumObserved = Build_Non_Intereactive_StudyCustom(0, "Number of Detects", NumPts);
                    NumObserved.Decimals = 0;
                    statistics1.Studies.Add(NumObserved);
                    int ndCount = NDStat.get_Nondetect_Count(dx.Length, dx);
                    NumDisplay = Build_Non_Intereactive_StudyCustom(1, "Number of Nondetects", ndCount);
                    NumDisplay.Decimals = 0;
                    statistics1.Studies.Add(NumDisplay);
                    if (minND < maxND)
                    {
                        scMinimumDL = Build_Interactive_StudyCustom(2, "Minimum Nondetect Limit", minND);
                        statistics1.Studies.Add(scMinimumDL);
                        scMaximumDL = Build_Interactive_StudyCustom(3, "Maximum Nondetect Limit", maxND);
                        statistics1.Studies.Add(scMaximumDL);
                        cglMinDL = Build_CustomGridLine(3, scMinimumDL.Value, Color.Red);
                        cglMaxDL = Build_CustomGridLine(3, scMaximumDL.Value, Color.Red);
                        chart1.AxesX[1].CustomGridLines.Add(cglMinDL);
                        chart1.AxesX[1].CustomGridLines.Add(cglMaxDL);
                    }
                    else
                    {
                        scMaximumDL = Build_Interactive_StudyCustom(2, "Nondetect Limit", maxND);
                        statistics1.Studies.Add(scMaximumDL);
                        cglMaxDL = Build_CustomGridLine(3, scMaximumDL.Value, Color.Red);
                        chart1.AxesX[1].CustomGridLines.Add(cglMaxDL);
                    }
                    // Statistics here use the full data array with NumPts equal to data.Length.
                    scObservedMin = Build_Non_Intereactive_StudyCustom(cntr++, "Minimum Detect", GStat.calc_Minimum(NumPts, data));
                    statistics1.Studies.Add(scObservedMin);
                    scObservedMax = Build_Non_Intereactive_StudyCustom(cntr++, "Maximum Detect", GStat.calc_Maximum(NumPts, data));
                    statistics1.Studies.Add(scObservedMax);
                    if (scObservedMin.Value < scObservedMax.Value)
                    {
                        scObservedSD = Build_Non_Intereactive_StudyCustom(cntr++, "SD of Detects", GStat.calc_Standard_Deviation(NumPts, data));
                        statistics1.Studies.Add(scObservedSD);
                        scObservedSkew = Build_Non_Intereactive_StudyCustom(cntr++, "Skewness of Detects", GStat.calc_Skewness(NumPts, data));
                        if (!Double.IsNaN(scObservedSkew.Value))
                        {
                            statistics1.Studies.Add(scObservedSkew);
                        }
                        scObservedKurt = Build_Non_Intereactive_StudyCustom(cntr++, "Kurtosis of Detects", GStat.calc_Kurtosis(NumPts, data));
                        if (!Double.IsNaN(scObservedKurt.Value))
                        {
                            statistics1.Studies.Add(scObservedKurt);
                        }
                    }
                    scObservedMean = Build_Interactive_StudyCustom(cntr++, "Mean of Detects");
                    scObservedMean.Value = GStat.calc_Mean(NumPts, data);
                    statistics1.Studies.Add(scObservedMean);
                    scObservedMedian = Build_Interactive_StudyCustom(cntr++, "Median of Detects");
                    scObservedMedian.Value = GStat.calc_Median(NumPts, data);
                    statistics1.Studies.Add(scObservedMedian);
                    //
                    cglOMu = Build_CustomGridLine(3, scObservedMean.Value, Color.DarkBlue);
                    cglMed = Build_CustomGridLine(3, scObservedMedian.Value, Color.DarkOrange);
                    chart1.AxesX[1].CustomGridLines.Add(cglOMu);
                    chart1.AxesX[1].CustomGridLines.Add(cglMed);
                    break;
            }

            // The trailing entries are added for every DL2_Code and for a null first series, so
            // the bin controls exist whenever this method runs.
            scNorm = Build_Interactive_StudyCustom(cntr++, "Normal Distribution");
            statistics1.Studies.Add(scNorm);

            // Sits with an empty title between the Normal Distribution entry and the bin entries;
            // the StudyChanged handler never compares against it, so clicking it does nothing.
            StudyCustom scDummy = Build_StudyCustom_Title(cntr++, "");
            statistics1.Studies.Add(scDummy);

            // Less and More Bins step statistics1.Gallery.Histogram.Intervals by one within 4 to
            // 100 through the StudyChanged handler.
            scLess = Build_Interactive_StudyCustom(cntr++, "Less Bins");
            statistics1.Studies.Add(scLess);
            scMore = Build_Interactive_StudyCustom(cntr++, "More Bins");
            statistics1.Studies.Add(scMore);
        } // Build_Single_Dataset_Legend_Box
        #endregion
        #endregion // Build_Histogram
    } // GraphicsClassHistogram
} // namespace
