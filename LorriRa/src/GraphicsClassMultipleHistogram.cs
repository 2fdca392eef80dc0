/*
 * Draws several groups of numbers as one histogram on a chart control and adds a statistics legend
 * whose rows show per-group figures and also act as clickable toggles. Each constructor lets the
 * base class store the data and names, then setChart resets the chart and creates the Statistics
 * object, and then exactly one build method runs. Every build method copies the inputs, writes
 * each non-null group into the chart as a series with NaN in place of missing or too-large values,
 * and tracks the overall value range. It then switches the chart to the histogram gallery, fills
 * the legend and fits the X axis to that range before hooking the click handler. statistics1 and
 * the interactive study fields are the shared state the handler compares clicks against.
 */
using System;

using DravoTec.WinForms;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Statistical;

using ProLib;

namespace LorriRa
{
    /// <summary>
    /// Reads objYData and Names from the base class; because the base constructor runs before
    /// either constructor body here, both are already set when setChart and the build methods read
    /// them.
    /// </summary>
    class GraphicsClassMultipleHistogram : GraphicsClassBase
    {
        /// <summary>
        /// Copy of the base Names, refilled by each build method before the legend is built.
        /// </summary>
        string[] varNames;
        /// <summary>
        /// Copy of the references in objYData, filled by each build method; the arrays themselves
        /// are shared, not cloned.
        /// </summary>
        object[] objY;

        /// <summary>
        /// Created in setChart and bound to the chart; every later step, including the click
        /// handler, works through this one instance.
        /// </summary>
        DravoTec.WinForms.Statistical.Statistics statistics1;
        DravoTec.WinForms.Statistical.StudyCustom scNumObserved;
        /// <summary>
        /// These three fields are reassigned for every plotted group, so after a build they hold
        /// the rows of the last non-null group.
        /// </summary>
        DravoTec.WinForms.Statistical.StudyCustom scObservedMean;
        DravoTec.WinForms.Statistical.StudyCustom scObservedSD;
        /// <summary>
        /// The handler compares a clicked study against these two fields to decide which custom
        /// grid line to toggle.
        /// </summary>
        DravoTec.WinForms.Statistical.StudyCustom scMaximumDL;
        DravoTec.WinForms.Statistical.StudyCustom scMinimumDL;
        /// <summary>
        /// Interactive rows created by the legend builders; the handler matches incoming events
        /// against them by reference.
        /// </summary>
        DravoTec.WinForms.Statistical.StudyCustom scNorm;
        DravoTec.WinForms.Statistical.StudyCustom scLess;
        DravoTec.WinForms.Statistical.StudyCustom scMore;
        /// <summary>
        /// Grid lines whose ShowLine flag the handler flips when the matching study is clicked.
        /// </summary>
        DravoTec.WinForms.CustomGridLine cglMaxDL;
        DravoTec.WinForms.CustomGridLine cglMinDL;

        /// <summary>
        /// Builds the plain histogram with no extra handling of the min and max arguments, the same
        /// path the second constructor takes for an unknown code.
        /// </summary>
        public GraphicsClassMultipleHistogram(Chart chart1, string title, string[] varNames, object[] objYData)
            : base(chart1, title, varNames, objYData)
        {
            // setChart has to run before the build because it creates statistics1, which
            // Set_Histogram and the legend builders dereference.
            setChart(chart1, varNames);
            Build_Multiple_Histogram_Full(chart1);
        }

        /// <summary>
        /// Chooses a build variant from DL2_Code and forwards minND and maxND to it; objDxyData is
        /// only passed on to the base class.
        /// </summary>
        public GraphicsClassMultipleHistogram(Chart chart1, string title, string[] varNames,
            int DL2_Code, double minND, double maxND, object[] objYData, object[] objDxyData)
            : base(chart1, title, varNames, objYData, objDxyData)
        {
            setChart(chart1, varNames);
            // For example, DL2_Code 1 builds the DL variant, while a code such as 3 or -1 falls to
            // the default case.
            switch (DL2_Code)
                {
                case 0:
                    Build_Multiple_Histogram_With_No_NDs(chart1, minND, maxND);
                    break;
                case 1:
                    Build_Multiple_Histogram_With_DL_NDs(chart1, minND, maxND);
                    break;
                case 2:
                    Build_Multiple_Histogram_With_DL2_NDs(chart1, minND, maxND);
                    break;
                // Any code other than 0, 1 or 2 builds the full histogram, and minND and maxND are
                // then ignored.
                default:
                    Build_Multiple_Histogram_Full(chart1);
                    break;
            }
        }

        /// <summary>
        /// Reacts to a click on a legend row; each branch handles one study and returns, so a
        /// single event changes at most one setting.
        /// </summary>
        private void statistics1_StudyChanged(object sender, StudyChangedEventArgs e)
        {
            // The cast requires the histogram gallery object to be an IntervalChartWithNormal at
            // run time; each click flips the normal curve on or off.
            if (e.Study == scNorm)
            {
                ((IntervalChartWithNormal)(statistics1.Gallery.Histogram)).ShowNormal =
                    !((IntervalChartWithNormal)(statistics1.Gallery.Histogram)).ShowNormal;
                return; 
            }

            // Bins can only drop while more than 4 remain, so 4 is the floor: from 10 a click
            // gives 9, while at 4 the click does nothing.
            if (e.Study == scLess)
            {
                if (statistics1.Gallery.Histogram.Intervals > 4)
                    statistics1.Gallery.Histogram.Intervals -= 1;
                return;
            }

            // Bins can only grow while fewer than 100 exist, so 100 is the ceiling: at 99 a click
            // gives 100, and further clicks are ignored.
            if (e.Study == scMore)
            {
                if (statistics1.Gallery.Histogram.Intervals < 100)
                    statistics1.Gallery.Histogram.Intervals += 1;
                return;
            }

            // The two remaining branches each toggle the visibility of one custom grid line and
            // leave the bins untouched.
            if (e.Study == scMaximumDL)
            {
                cglMaxDL.ShowLine = !cglMaxDL.ShowLine;
                return;
            }

            if (e.Study == scMinimumDL)
            {
                cglMinDL.ShowLine = !cglMinDL.ShowLine;
                return;
            }
        }

        /// <summary>
        /// Resets the chart and attaches a fresh Statistics object; it must run before any build
        /// method because later steps assume statistics1 exists.
        /// </summary>
        private void setChart(Chart chart1, string[] varNames)
        {
            // Clearing series and data first keeps values left over from an earlier graph off this
            // histogram.
            chart1.Series.Clear();
            chart1.Data.Clear();
            // One series per entry of objYData, including null entries, so the series count can
            // exceed the number of groups that are plotted.
            chart1.Data.Series = objYData.Length;
            // Series are named by index from the parameter, so varNames may not have more entries
            // than objYData has series.
            for (int i = 0; i < varNames.Length; i++)
            {
                chart1.Series[i].Text = varNames[i];
            }
            chart1.LegendBox.Visible = true;
            chart1.LegendBox.Dock = DockArea.Bottom;
            chart1.View3D.Enabled = true;
            chart1.View3D.Cluster = true;
            chart1.AxisX.Visible = true;
            chart1.AxisX.ResetMin();
            chart1.AxisX.ResetMax();
            chart1.AxisY.LabelsFormat.Decimals = 0;
            chart1.LegendBox.Visible = true;
            chart1.DataGrid.ReadOnly = false;
            chart1.AllSeries.MarkerSize = 2;
            chart1.Highlight.Enabled = true;
            // The bitwise operations clear two style flags and set a third while leaving every
            // other Y-axis style bit as it was.
            chart1.AxisY.Style &= ~AxisStyles.HideLastLabel;
            chart1.AxisY.Style &= ~AxisStyles.HideFirstLabel;
            chart1.AxisY.Style |= AxisStyles.EndAtActualCalc;
            // A new Statistics object is made on every call and bound to the chart; the legend is
            // docked right, apart from the chart legend docked at the bottom.
            statistics1 = new DravoTec.WinForms.Statistical.Statistics();
            statistics1.Chart = chart1;
            statistics1.LegendBox.Visible = true;
            statistics1.LegendBox.Dock = DockArea.Right;
        }

        /// <summary>
        /// Switches the chart to the histogram gallery and sets its starting state: 10 bins, limits
        /// hidden, normal curve off.
        /// </summary>
        private void Set_Histogram(Chart chart1)
        {
            // The gallery is assigned before its properties are set, so the settings below act on
            // the histogram the chart now shows.
            chart1.GalleryAttributes = statistics1.Gallery.Histogram;
            statistics1.Gallery.Histogram.AxisX.ResetMin();
            statistics1.Gallery.Histogram.AxisX.ResetMax();
            statistics1.Gallery.Histogram.ShowLimits = false;
            // The initial bin count of 10 sits inside the 4 to 100 range that the Less and More
            // clicks keep.
            statistics1.Gallery.Histogram.Intervals = 10;
            statistics1.Gallery.Histogram.LimitLeft = 0;
            // LimitRight ends up equal to the bin count, here 10, with LimitLeft at 0; the limits
            // stay hidden because ShowLimits is false.
            statistics1.Gallery.Histogram.LimitRight = (int)(statistics1.Gallery.Histogram.Intervals);
            statistics1.Gallery.Histogram.LimitsColor = System.Drawing.Color.Lime;
            statistics1.Gallery.Histogram.ShowNormal = false;
            statistics1.Gallery.Histogram.LimitRight = statistics1.Gallery.Histogram.Intervals;
            // Axis titles are set after the gallery switch, and the X title goes on the AxesX[1]
            // entry.
            chart1.AxisY.Title.Text = "Frequency";
            chart1.AxesX[1].Title.Text = "Data Range";
        }

        /// <summary>
        /// Full variant: plots every non-null group, then builds the legend with a count, mean and
        /// SD row per group.
        /// </summary>
        private void Build_Multiple_Histogram_Full(Chart chart1)
        {
            // Start values for the running range: any real value replaces them, but if no group
            // has a usable value they reach SetHistoXaxis unchanged.
            double minX = Double.MaxValue;
            double maxX = Double.MinValue;
            int size = objYData.Length;
            int nsize = Names.Length;
            int setsize = ProLib.GraphLib.Minimum(size, nsize);

            // Copies the references in objYData and the base Names into the fields before anything
            // is plotted.
            objY = new object[size];
            for (int i = 0; i < size; i++)
            {
                objY[i] = objYData[i];
            }
            varNames = new string[nsize];
            for (int i = 0; i < nsize; i++)
            {
                varNames[i] = Names[i];
            }

            // Only indices below setsize are plotted, and a null entry is skipped, leaving its
            // series empty.
            for (int i = 0; i < setsize; i++)
            {
                if (objYData[i] != null)
                {
                    // A non-null group must be a double[]; any other type makes this cast throw.
                    double[] yArray = (double [])objYData[i];
                    int ysize = yArray.Length;
                    int ptSize = chart1.Points[i, 0].MarkerSize;
                    // For an empty array, point 0 stays NaN; otherwise the k = 0 step below
                    // overwrites it.
                    chart1.Data.Y[i, 0] = Double.NaN;
                    for (int k = 0; k < ysize; k++)
                    {
                        // NaN and values of 1e31 or more become NaN points; for {2, 1e31, 7} the
                        // chart gets {2, NaN, 7}, and the range works out to 2 through 7.
                        if (Double.IsNaN(yArray[k]) || (yArray[k] >= 1e31))
                        {
                            chart1.Data.Y[i, k] = Double.NaN;
                        }
                        else
                        {
                            chart1.Data.Y[i, k] = yArray[k];
                        }
                        // Values at or above 1e31 stay out of the range, and NaN fails this
                        // comparison too, so only plotted values can move minX and maxX.
                        if (yArray[k] < 1e31)
                        {
                            if (!Double.IsNaN(yArray[k]) &&
                                (yArray[k] < minX))
                            {
                                minX = yArray[k];
                            }
                            if (!Double.IsNaN(yArray[k]) &&
                                (yArray[k] > maxX))
                            {
                                maxX = yArray[k];
                            }
                        }
                    }
                }
            }
            // The histogram gallery is set before the legend and the axis so that both work on the
            // histogram settings.
            Set_Histogram(chart1);
            Build_Multiple_Dataset_Full_Legend_Box(chart1, varNames);
            // The value SetHistoXaxis returns for this range decides the next step: below 4.0,
            // AdjustHistogramXaxis is then applied with the same minimum and maximum.
            if (SetHistoXaxis(ref statistics1, minX, maxX) < 4.0)
            {
                AdjustHistogramXaxis(ref statistics1, minX, maxX);
            }
            // The handler is attached after the studies exist; each constructor runs one build, so
            // it is attached once per instance.
            statistics1.StudyChanged += new StudyChangedEventHandler(statistics1_StudyChanged);
        }

        /// <summary>
        /// Lays out the legend rows with a running index: 0 title, 1 Normal Distribution, 2 title,
        /// 3 Less Bins, 4 More Bins, 5 title, and then four rows per non-null group, so the first
        /// group takes 6 to 9 and the next 10 to 13.
        /// </summary>
        public void Build_Multiple_Dataset_Full_Legend_Box(Chart chart1, string[] varNames)
        {
            int i = 0;
            int size = objYData.Length;
            int nsize = Names.Length;
            int setsize = ProLib.GraphLib.Minimum(size, nsize);

            statistics1.LegendBox.Visible = true;
            statistics1.LegendBox.BackColor = System.Drawing.Color.WhiteSmoke;
            statistics1.LegendBox.Border = DockBorder.Thin;
            statistics1.LegendBox.Dock = DockArea.Right;
            statistics1.Studies.Add(Build_StudyCustom_Title(i++, ""));
            scNorm = Build_Interactive_StudyCustom(i++, "Normal Distribution");
            statistics1.Studies.Add(scNorm);
            statistics1.Studies.Add(Build_StudyCustom_Title(i++, ""));
            scLess = Build_Interactive_StudyCustom(i++, "Less Bins");
            statistics1.Studies.Add(scLess);
            scMore = Build_Interactive_StudyCustom(i++, "More Bins");
            statistics1.Studies.Add(scMore);
            statistics1.Studies.Add(Build_StudyCustom_Title(i++, ""));
            // Like the plotting loop, this loop skips a null group, so each non-null group below
            // setsize must be a double[].
            for (int k = 0; k < setsize; k++)
            {
                if (objYData[k] == null)
                    continue;
                double[] yArray = (double[])(objYData[k]);
                int ysize = yArray.Length;
                // The group name row is a plain study, and the count, mean and SD rows below it
                // come from Build_Non_Intereactive_StudyCustom.
                DravoTec.WinForms.Statistical.StudyCustom sc = new DravoTec.WinForms.Statistical.StudyCustom(i++, varNames[k]);
                statistics1.Studies.Add(sc);
                // Decimals 0 shows the count as a whole number; the count includes NaN and
                // 1e31-or-more entries, since it is the raw array length.
                scNumObserved = Build_Non_Intereactive_StudyCustom(i++, "Number of Values", (double)(ysize));
                scNumObserved.Decimals = 0;
                statistics1.Studies.Add(scNumObserved);
                // Mean and SD are computed by GStat over the whole array with ysize as the length.
                scObservedMean = Build_Non_Intereactive_StudyCustom(i++, "Mean", GStat.calc_Mean(ysize, yArray));
                statistics1.Studies.Add(scObservedMean);
                scObservedSD = Build_Non_Intereactive_StudyCustom(i++, "SD", GStat.calc_Standard_Deviation(ysize, yArray));
                statistics1.Studies.Add(scObservedSD);
            }
        }

        /// <summary>
        /// DL variant: plots exactly like the full variant and then builds its legend through the
        /// DL legend builder, which also receives minND and maxND.
        /// </summary>
        private void Build_Multiple_Histogram_With_DL_NDs(Chart chart1, double  minND, double maxND)
        {
            double minX = Double.MaxValue;
            double maxX = Double.MinValue;
            int size = objYData.Length;
            int nsize = Names.Length;
            int setsize = ProLib.GraphLib.Minimum(size, nsize);

            objY = new object[size];
            for (int i = 0; i < size; i++)
            {
                objY[i] = objYData[i];
            }
            varNames = new string[nsize];
            for (int i = 0; i < nsize; i++)
            {
                varNames[i] = Names[i];
            }

            for (int i = 0; i < setsize; i++)
            {
                if (objYData[i] != null)
                {
                    double[] yArray = (double[])objYData[i];
                    int ysize = yArray.Length;
                    int ptSize = chart1.Points[i, 0].MarkerSize;
                    chart1.Data.Y[i, 0] = Double.NaN;
                    for (int k = 0; k < ysize; k++)
                    {
                        if (Double.IsNaN(yArray[k]) || (yArray[k] >= 1e31))
                        {
                            chart1.Data.Y[i, k] = Double.NaN;
                        }
                        else
                        {
                            chart1.Data.Y[i, k] = yArray[k];
                        }
                        if (yArray[k] < 1e31)
                        {
                            if (!Double.IsNaN(yArray[k]) &&
                                (yArray[k] < minX))
                            {
                                minX = yArray[k];
                            }
                            if (!Double.IsNaN(yArray[k]) &&
                                (yArray[k] > maxX))
                            {
                                maxX = yArray[k];
                            }
                        }
                    }
                }
            }
            Set_Histogram(chart1);
            Build_Multiple_Dataset_DL_Legend_Box(chart1, varNames,
                minND, maxND);
            // Same axis step as the full variant: a value below 4.0 from SetHistoXaxis leads to
            // AdjustHistogramXaxis with the same range.
            if (SetHistoXaxis(ref statistics1, minX, maxX) < 4.0)
            {
                AdjustHistogramXaxis(ref statistics1, minX, maxX);
            }
            statistics1.StudyChanged += new StudyChangedEventHandler(statistics1_StudyChanged);
        }

        /// <summary>
        /// Builds the same header rows as the full legend, indices 0 to 5, followed by rows for
        /// each non-null group below setsize.
        /// </summary>
        public void Build_Multiple_Dataset_DL_Legend_Box(Chart chart1, string[] varNames,
            double  minND, double  maxND)
        {
            int i = 0;
            int size = objYData.Length;
            int nsize = Names.Length;
            int setsize = ProLib.GraphLib.Minimum(size, nsize);

            statistics1.LegendBox.Visible = true;
            statistics1.LegendBox.BackColor = System.Drawing.Color.WhiteSmoke;
            statistics1.LegendBox.Border = DockBorder.Thin;
            statistics1.LegendBox.Dock = DockArea.Right;
            statistics1.Studies.Add(Build_StudyCustom_Title(i++, ""));
            scNorm = Build_Interactive_StudyCustom(i++, "Normal Distribution");
            statistics1.Studies.Add(scNorm);
            statistics1.Studies.Add(Build_StudyCustom_Title(i++, ""));
            scLess = Build_Interactive_StudyCustom(i++, "Less Bins");
            statistics1.Studies.Add(scLess);
            scMore = Build_Interactive_StudyCustom(i++, "More Bins");
            statistics1.Studies.Add(scMore);
            statistics1.Studies.Add(Build_StudyCustom_Title(i++, ""));
            // Like the plotting loop, this loop skips a null group, so each non-null group below
            // setsize must be a double[].
            for (int k = 0; k < setsize; k++)
            {
                if (objYData[k] == null)
                    continue;
                double[] yArray = (double[])(objYData[k]);
                int ysize = yArray.Length;
                // Each group row starts with a plain study carrying the group name, followed by
                // rows built with the running index.
                DravoTec.WinForms.Statistical.StudyCustom sc = new DravoTec.WinForms.Statistical.StudyCustom(i++, varNames[k]);
                statistics1.Studies.Add(sc);
                scNumObserved = Build_Non_Intereactive_StudyCustom(i++, "Number of Values", (double)(ysize));
                scNumObserved.Decimals = 0;
                statistics1.Studies.Add(scNumObserved);
                scNumObserved = Build_Non_Intereactive_StudyCustom(i++, "Number of Values", (double)(ysize));
                scNumObserved.Decimals = 0;
                statistics1.Studies.Add(scNumObserved);
                scObservedMean = Build_Non_Intereactive_StudyCustom(i++, "Mean", GStat.calc_Mean(ysize, yArray));
                statistics1.Studies.Add(scObservedMean);
                scObservedSD = Build_Non_Intereactive_StudyCustom(i++, "SD", GStat.calc_Standard_Deviation(ysize, yArray));
                statistics1.Studies.Add(scObservedSD);
            }
        }


        /// <summary>
        /// DL2 variant: same plotting, range tracking and axis steps as the other variants, then
        /// the DL2 legend builder.
        /// </summary>
        private void Build_Multiple_Histogram_With_DL2_NDs(Chart chart1, double  minND, double maxND)
        {
            double minX = Double.MaxValue;
            double maxX = Double.MinValue;
            int size = objYData.Length;
            int nsize = Names.Length;
            int setsize = ProLib.GraphLib.Minimum(size, nsize);

            objY = new object[size];
            for (int i = 0; i < size; i++)
            {
                objY[i] = objYData[i];
            }
            varNames = new string[nsize];
            for (int i = 0; i < nsize; i++)
            {
                varNames[i] = Names[i];
            }

            for (int i = 0; i < setsize; i++)
            {
                if (objYData[i] != null)
                {
                    double[] yArray = (double[])objYData[i];
                    int ysize = yArray.Length;
                    // Here point 0 is set to NaN without first reading the point marker size.
                    chart1.Data.Y[i, 0] = Double.NaN;
                    for (int k = 0; k < ysize; k++)
                    {
                        if (Double.IsNaN(yArray[k]) || (yArray[k] >= 1e31))
                        {
                            chart1.Data.Y[i, k] = Double.NaN;
                        }
                        else
                        {
                            chart1.Data.Y[i, k] = yArray[k];
                        }
                        if (yArray[k] < 1e31)
                        {
                            if (!Double.IsNaN(yArray[k]) &&
                                (yArray[k] < minX))
                            {
                                minX = yArray[k];
                            }
                            if (!Double.IsNaN(yArray[k]) &&
                                (yArray[k] > maxX))
                            {
                                maxX = yArray[k];
                            }
                        }
                    }
                }
            }
            // Order again matters: gallery, then legend, then axis fit, then the click handler.
            Set_Histogram(chart1);
            Build_Multiple_Dataset_DL2_Legend_Box(chart1, varNames,
                minND, maxND);
            if (SetHistoXaxis(ref statistics1, minX, maxX) < 4.0)
            {
                AdjustHistogramXaxis(ref statistics1, minX, maxX);
            }
            statistics1.StudyChanged += new StudyChangedEventHandler(statistics1_StudyChanged);
        }

        /// <summary>
        /// Same header rows 0 to 5 as the full legend, then four rows per non-null group: name,
        /// count, mean and SD.
        /// </summary>
        public void Build_Multiple_Dataset_DL2_Legend_Box(Chart chart1, string[] varNames,
            double  minND, double maxND)
        {
            int i = 0;
            int size = objYData.Length;
            int nsize = Names.Length;
            int setsize = ProLib.GraphLib.Minimum(size, nsize);

            statistics1.LegendBox.Visible = true;
            statistics1.LegendBox.BackColor = System.Drawing.Color.WhiteSmoke;
            statistics1.LegendBox.Border = DockBorder.Thin;
            statistics1.LegendBox.Dock = DockArea.Right;
            statistics1.Studies.Add(Build_StudyCustom_Title(i++, ""));
            scNorm = Build_Interactive_StudyCustom(i++, "Normal Distribution");
            statistics1.Studies.Add(scNorm);
            statistics1.Studies.Add(Build_StudyCustom_Title(i++, ""));
            scLess = Build_Interactive_StudyCustom(i++, "Less Bins");
            statistics1.Studies.Add(scLess);
            scMore = Build_Interactive_StudyCustom(i++, "More Bins");
            statistics1.Studies.Add(scMore);
            statistics1.Studies.Add(Build_StudyCustom_Title(i++, ""));
            // Like the plotting loop, this loop skips a null group, so each non-null group below
            // setsize must be a double[].
            for (int k = 0; k < setsize; k++)
            {
                if (objYData[k] == null)
                    continue;
                double[] yArray = (double[])(objYData[k]);
                int ysize = yArray.Length;
                DravoTec.WinForms.Statistical.StudyCustom sc = new DravoTec.WinForms.Statistical.StudyCustom(i++, varNames[k]);
                statistics1.Studies.Add(sc);
                scNumObserved = Build_Non_Intereactive_StudyCustom(i++, "Number of Values", (double)(ysize));
                scNumObserved.Decimals = 0;
                statistics1.Studies.Add(scNumObserved);
                // The mean and SD use the whole array, and the count above uses its raw length.
                scObservedMean = Build_Non_Intereactive_StudyCustom(i++, "Mean", GStat.calc_Mean(ysize, yArray));
                statistics1.Studies.Add(scObservedMean);
                scObservedSD = Build_Non_Intereactive_StudyCustom(i++, "SD", GStat.calc_Standard_Deviation(ysize, yArray));
                statistics1.Studies.Add(scObservedSD);
            }
        }

        /// <summary>
        /// No-NDs variant, selected by code 0; unlike the other build variants it is public, yet it
        /// still relies on setChart having created statistics1 first.
        /// </summary>
        public void Build_Multiple_Histogram_With_No_NDs(Chart chart1, double minND, double maxND)
        {
            double minX = Double.MaxValue;
            double maxX = Double.MinValue;
            int size = objYData.Length;
            int nsize = Names.Length;
            int setsize = ProLib.GraphLib.Minimum(size, nsize);

            objY = new object[size];
            for (int i = 0; i < size; i++)
            {
                objY[i] = objYData[i];
            }
            varNames = new string[nsize];
            for (int i = 0; i < nsize; i++)
            {
                varNames[i] = Names[i];
            }

            for (int i = 0; i < setsize; i++)
            {
                if (objYData[i] != null)
                {
                    double[] yArray = (double[])objYData[i];
                    int ysize = yArray.Length;
                    // Marks point 0 as NaN before the copy, so an empty group leaves one NaN point
                    // in its series.
                    chart1.Data.Y[i, 0] = Double.NaN;
                    for (int k = 0; k < ysize; k++)
                    {
                        if (Double.IsNaN(yArray[k]) || (yArray[k] >= 1e31))
                        {
                            chart1.Data.Y[i, k] = Double.NaN;
                        }
                        else
                        {
                            chart1.Data.Y[i, k] = yArray[k];
                        }
                        if (yArray[k] < 1e31)
                        {
                            if (!Double.IsNaN(yArray[k]) &&
                                (yArray[k] < minX))
                            {
                                minX = yArray[k];
                            }
                            if (!Double.IsNaN(yArray[k]) &&
                                (yArray[k] > maxX))
                            {
                                maxX = yArray[k];
                            }
                        }
                    }
                }
            }
            Set_Histogram(chart1);
            Build_Multiple_Dataset_Exclude_NDs_Legend_Box(chart1, varNames,
                minND, maxND);
            // Fits the X axis to the plotted range, with the same 4.0 threshold and fallback as in
            // the other variants.
            if (SetHistoXaxis(ref statistics1, minX, maxX) < 4.0)
            {
                AdjustHistogramXaxis(ref statistics1, minX, maxX);
            }
            statistics1.StudyChanged += new StudyChangedEventHandler(statistics1_StudyChanged);
        }

        /// <summary>
        /// Same row layout as the full legend: a header block at indices 0 to 5, then name, count,
        /// mean and SD for each non-null group.
        /// </summary>
        public void Build_Multiple_Dataset_Exclude_NDs_Legend_Box(Chart chart1, string[] varNames,
            double minND, double maxND)
        {
            int i = 0;
            int size = objYData.Length;
            int nsize = Names.Length;
            int setsize = ProLib.GraphLib.Minimum(size, nsize);

            statistics1.LegendBox.Visible = true;
            statistics1.LegendBox.BackColor = System.Drawing.Color.WhiteSmoke;
            statistics1.LegendBox.Border = DockBorder.Thin;
            statistics1.LegendBox.Dock = DockArea.Right;
            statistics1.Studies.Add(Build_StudyCustom_Title(i++, ""));
            scNorm = Build_Interactive_StudyCustom(i++, "Normal Distribution");
            statistics1.Studies.Add(scNorm);
            statistics1.Studies.Add(Build_StudyCustom_Title(i++, ""));
            scLess = Build_Interactive_StudyCustom(i++, "Less Bins");
            statistics1.Studies.Add(scLess);
            scMore = Build_Interactive_StudyCustom(i++, "More Bins");
            statistics1.Studies.Add(scMore);
            statistics1.Studies.Add(Build_StudyCustom_Title(i++, ""));
            // Like the plotting loop, this loop skips a null group, so each non-null group below
            // setsize must be a double[]. The count shown is the raw array length.
            for (int k = 0; k < setsize; k++)
            {
                if (objYData[k] == null)
                    continue;
                double[] yArray = (double[])(objYData[k]);
                int ysize = yArray.Length;
                // Each group block starts at index 6 plus four times the number of non-null groups
                // before it.
                DravoTec.WinForms.Statistical.StudyCustom sc = new DravoTec.WinForms.Statistical.StudyCustom(i++, varNames[k]);
                statistics1.Studies.Add(sc);
                scNumObserved = Build_Non_Intereactive_StudyCustom(i++, "Number of Values", (double)(ysize));
                scNumObserved.Decimals = 0;
                statistics1.Studies.Add(scNumObserved);
                scObservedMean = Build_Non_Intereactive_StudyCustom(i++, "Mean", GStat.calc_Mean(ysize, yArray));
                statistics1.Studies.Add(scObservedMean);
                scObservedSD = Build_Non_Intereactive_StudyCustom(i++, "SD", GStat.calc_Standard_Deviation(ysize, yArray));
                statistics1.Studies.Add(scObservedSD);
            }
        }
    }
}
