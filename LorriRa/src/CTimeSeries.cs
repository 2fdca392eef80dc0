/*
 * Plots one or more x/y series as line charts on a chart control and lets the user label or
 * unlabel the points. The constructor hands the data to the base class and resets the chart and an
 * optional statistics legend through setChart. It then adds two context-menu commands and calls
 * Build_Time_Series_Plot, which fills the chart, sets the axes, records nv and subscribes the
 * handler that sends those command ids to Label_Points and Clear_Labels. draw_Trend_Line and
 * draw_Line overlay extra two-point series on the plotted data. draw_Trend_Line reads axes from
 * and draws on the chart reached through the graph field, so set_Graph must be called before it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.Statistical;
using FarPoint.Win.Spread;
using SysaVo.WebForms;
using static ProLib.MatVec;
using static ProLib.GraphLib;
using static ProLib.SForm;

namespace LorriRa
{
    public class CTimeSeries : GraphicsClassBase
    {
        /// <summary>
        /// Set only through set_Graph; draw_Trend_Line dereferences it.
        /// </summary>
        private Graph graph;
        private DravoTec.WinForms.Chart chart1;
        /// <summary>
        /// Number of x/y array pairs walked, the smaller of objXData.Length and objYData.Length;
        /// set by Build_Time_Series_Plot and reused by Label_Points and Clear_Labels so they visit
        /// the same series.
        /// </summary>
        private int nv;
        /// <summary>
        /// Passed by reference to Add_Text_Only_Context_Menu_Item in the constructor and handed on
        /// to the matching handler.
        /// </summary>
        private SysaVo.WebForms.Command labelPoints;
        private SysaVo.WebForms.Command clearLabels;

        public CTimeSeries(
            DravoTec.WinForms.Chart chart1,
            string title, string EventLabel, string ValueLabel, AnalysisStudy Legend, string[] Observations,
            object[] objEventData, object[] objValueData)
            : base(chart1, title, EventLabel, ValueLabel, ValueLabel, Observations, objEventData, objValueData)
        {
            // setChart must come first because it clears the chart's data and series; anything
            // added before it would be wiped.
            setChart(chart1, Legend);
            Context_Menu_Setup(chart1);
            // The ids 2118 and 2117 must match the cases in UserCommand_Handler_Switch, or the
            // menu items do nothing.
            Add_Text_Only_Context_Menu_Item(chart1, 2118, 8, "Label Points", ref this.labelPoints);
            Add_Text_Only_Context_Menu_Item(chart1, 2117, 9, "Clear Labels", ref this.clearLabels);

            Build_Time_Series_Plot(chart1);
        }

        /// <summary>
        /// Acts only when maximum - minimum is under 1e-6: it pads each end by 1e-6 so the axis
        /// gets a nonzero span. For example, min = max = 3 becomes 2.999999 to 3.000001, and the
        /// precision is based on 2e-6. Wider ranges leave the axis untouched.
        /// </summary>
        public void _updateYaxisRange(DravoTec.WinForms.Chart chart1, double minimum, double maximum)
        {
            double PlotRange;

            PlotRange = maximum - minimum;

            if (PlotRange < 0.000001)
            {
                minimum -= 0.000001d;
                maximum += 0.000001d;
                PlotRange = maximum - minimum;

                _ChangeYMin(chart1, minimum);
                _ChangeYMax(chart1, maximum);
                ChangeYaxisPrecision(chart1, PlotRange);
            }

        }
        /// <summary>
        /// Grows the current y axis just enough to contain value, adding a margin of one twentieth
        /// of the distance to the opposite end. For example, an axis of 0..10 and a value of 14
        /// give Max = 14 + 14/20 = 14.7. A value already inside the axis leaves limits and
        /// precision unchanged.
        /// </summary>
        public void _updateYaxisRange(DravoTec.WinForms.Chart chart1, double value)
        {
            double PlotRange;
            double Maximum;
            double Minimum;
            bool somethingChanged = false;

            Minimum = (double) chart1.AxisY.Min;
            Maximum = (double) chart1.AxisY.Max;

            // With Min <= Max, at most one of the two branches can run, so the other end stays as
            // read from the axis.
            if (value > Maximum)
            {
                somethingChanged = true;
                Maximum = value + (value - Minimum) / 20.0;
            }

            if (value < Minimum)
            {
                somethingChanged = true;
                Minimum = value - (Maximum - value) / 20.0;
            }

            PlotRange = Maximum - Minimum;

            if (somethingChanged)
            {
                _ChangeYMin(chart1, Minimum);
                _ChangeYMax(chart1, Maximum);
                ChangeYaxisPrecision(chart1, PlotRange);
            }
        }

        static private void _ChangeYMin(DravoTec.WinForms.Chart chart1, double minimum)
        {
            chart1.AxisY.Min = minimum;
        }

        static private void _ChangeYMax(DravoTec.WinForms.Chart chart1, double maximum)
        {
            chart1.AxisY.Max = maximum;
        }

        static private void _ChangeXMax(DravoTec.WinForms.Chart chart1, double maximum)
        {
            chart1.AxisX.Max = maximum;
        }

        static private void _ChangeXMin(DravoTec.WinForms.Chart chart1, double minimum)
        {
            chart1.AxisX.Min = minimum;
        }

        /// <summary>
        /// Replaces any range below 5e-11, including zero and negative ranges, with 5.0; other
        /// ranges pass through unchanged.
        /// </summary>
        static private double _Fudge_Range(double range)
        {
            if (range < 0.00000000005)
                return 5.0;

            return range;
        }

        private void _Show_Ends(DravoTec.WinForms.Chart chart1)
        {
            DravoTec.WinForms.AxisY yaxis;

            yaxis = chart1.AxisY;
            // The bitwise OR adds the arrow style while keeping any styles the axis already had.
            yaxis.Style |= AxisStyles.ArrowsThinLarge;
        }

        /// <summary>
        /// Sets all four limits directly, with no padding and no precision update.
        /// </summary>
        public void _set_Size(DravoTec.WinForms.Chart chart1,
                                    double minX,
                                    double minY,
                                    double maxX,
                                    double maxY)
        {
            chart1.AxisX.Min = minX;
            chart1.AxisY.Min = minY;
            chart1.AxisX.Max = maxX;
            chart1.AxisY.Max = maxY;
        }

        /// <summary>
        /// Dispatches the two context-menu ids registered in the constructor; any other command id
        /// is ignored.
        /// </summary>
        private void UserCommand_Handler_Switch(
                            Object sender,
                            DravoTec.WinForms.CommandUIEventArgs e)

        {
            switch (e.CommandId)
            {
                case 2118:
                    Label_Points(ref this.labelPoints);
                    break;

                case 2117:
                    Clear_Labels(ref this.clearLabels);
                    break;

                default:
                    break;
            }
        }

        public void set_Graph(Graph current_graph)
        {
            this.graph = current_graph;
        }



        /// <summary>
        /// Replaces the automatic legend with custom entries. Every series' own entry is hidden,
        /// then K entries take their text from grp_items and their marker and color from series
        /// 0..K-1. K must not exceed grp_items.Length or the series count, since both are indexed
        /// by i.
        /// </summary>
        public void Display_User_Legend_Box(DravoTec.WinForms.Chart chart1, int K, string[] grp_items)
        {
            chart1.LegendBox.Visible = true;
            chart1.LegendBox.Border = DockBorder.Raised1;
            chart1.LegendBox.Dock = DockArea.Bottom;
            chart1.LegendBox.ContentLayout = ContentLayout.Near;

            for (int i = 0; i < chart1.Series.Count; i++)
            {

                LegendItemAttributes ao = new LegendItemAttributes();

                chart1.LegendBox.ItemAttributes[chart1.Series, i] = ao;
                ao.Visible = false;
            }

            for (int i = 0; i < K; i++)
            {
                CustomLegendItem bo = new CustomLegendItem();
                bo.Text = grp_items[i];
                bo.MarkerShape = chart1.Series[i].MarkerShape;
                bo.Color = chart1.Series[i].Color;
                chart1.LegendBox.CustomItems.Add(bo);
            }
            return;
        }

        /// <summary>
        /// Keeps the chart for the label handlers and clears its data and series. It also attaches
        /// a new statistics panel, which is made visible and given entries through SetAnalysisStudy
        /// only when Legend is non-null.
        /// </summary>
        private void setChart(DravoTec.WinForms.Chart chart1, AnalysisStudy Legend)
        {
            this.chart1 = chart1;
            DravoTec.WinForms.Statistical.Statistics statistics1 = new DravoTec.WinForms.Statistical.Statistics();
            statistics1.Studies.Clear();
            statistics1.Chart = chart1;
            chart1.Gallery = DravoTec.WinForms.Gallery.Lines;
            chart1.LegendBox.Visible = false;
            chart1.Highlight.Enabled = true;
            chart1.DataGrid.ReadOnly = false;

            chart1.ToolTipFormat = "[X = %x, Y = %v]";
            chart1.AllSeries.MarkerSize = 2;
            chart1.Data.Clear();
            chart1.Series.Clear();
            if (Legend != null)
            {
                statistics1.LegendBox.Visible = true;
                statistics1.LegendBox.BackColor = System.Drawing.Color.Wheat;
                SetAnalysisStudy(ref statistics1, Legend);

            }
            int nseries;
            nseries = chart1.Series.Count;

        }
        /// <summary>
        /// First compacts the study array by dropping null entries: one pass counts them, a second
        /// copies them. Each ITEMS entry of each study then becomes one statistics entry according
        /// to its type: TEXT_ONLY as a StudyCustom with its text, NAME_VALUE with its double at 4
        /// decimals, NAME_INT with its integer at 0 decimals, and MESSAGE as text alone. Entries of
        /// any other type add nothing.
        /// </summary>
        private void LoadAS(
                    DravoTec.WinForms.Statistical.Statistics statistics1,
                    AnalysisStudy[] analysisStudyArray)
        {
            int i, count;
            count = 0;
            for (i = 0; i < analysisStudyArray.Length; i++)
                if (analysisStudyArray[i] != null)
                    count++;
            AnalysisStudy[] analysisStudyArray1 = new AnalysisStudy[count];
            count = 0;
            for (i = 0; i < analysisStudyArray.Length; i++)
            {

                if (analysisStudyArray[i] != null)
                {
                    analysisStudyArray1[count] = analysisStudyArray[i];
                    count++;
                }
            }
            foreach (AnalysisStudy s in analysisStudyArray1)
            {
                foreach (ITEMS listobject in s.list)
                {

                    if (listobject.type == LEGENDTYPE.TEXT_ONLY)
                    {
                        DravoTec.WinForms.Statistical.StudyCustom statisticsStudy1 = new DravoTec.WinForms.Statistical.StudyCustom(1, listobject.text);

                        statistics1.Studies.Add(statisticsStudy1);
                    }

                    if (listobject.type == LEGENDTYPE.NAME_VALUE)
                    {
                        Study ss = new Study(StudyType.Custom, 1);
                        ss.Text = listobject.text;
                        ss.Value = listobject.dataValue;
                        ss.Decimals = 4;
                        statistics1.Studies.Add(ss);
                    }

                    if (listobject.type == LEGENDTYPE.MESSAGE)
                    {
                        Study ss = new Study(StudyType.Custom, 1);
                        ss.Text = listobject.text;
                        statistics1.Studies.Add(ss);
                    }

                    if (listobject.type == LEGENDTYPE.NAME_INT)
                    {
                        Study ss = new Study(StudyType.Custom, 1);
                        ss.Text = listobject.text;
                        ss.Value = listobject.intValue;
                        ss.Decimals = 0; //no decimals
                        statistics1.Studies.Add(ss);
                    }

                }
            }
        }

        /// <summary>
        /// Series i plots objYData[i] against objXData[i], pairing point k up to the shorter of the
        /// two arrays; a pair with a null array is skipped but keeps its series index. The axes are
        /// recomputed after every plotted series.
        /// </summary>
        public void Build_Time_Series_Plot(DravoTec.WinForms.Chart chart1)
        {
            // The extremes start at the opposite limits and are shared by all series, so each axis
            // update covers every series plotted so far.
            double min_value = double.MaxValue, y_min = double.MaxValue, max_value = double.MinValue, y_max = double.MinValue;
            double[] x;
            double[] y;
            int index, N, M;

            N = objXData.Length;
            M = objYData.Length;
            nv = Minimum(N, M);
            for (index = 0; index < nv; index++)
            {
                if (objXData[index] != null)
                {
                    x = (double[])objXData[index];
                    if (objYData[index] != null)
                    {
                        y = (double[])objYData[index];
                        int n, k;
                        double yAxis_range, xAxis_range;
                        n = Minimum(x.Length, y.Length);
                        for (k = 0; k < n; k++)
                        {
                            // NaN or any value at or above 1e31 counts as missing and is stored as
                            // NaN, leaving a gap in the line.
                            if ((double.IsNaN(y[k]) || y[k] >= 1.0e+31))
                                chart1.Data[index, k] = double.NaN;
                            else
                                chart1.Data[index, k] = y[k];

                            if ((double.IsNaN(x[k]) || x[k] >= 1.0e+31))
                                chart1.Data.X[index, k] = double.NaN;
                            else
                                chart1.Data.X[index, k] = x[k];

                            // Only finite values below 1e31 move the extremes; a series with none
                            // of them leaves the running extremes as they were.
                            if (y[k] < 1.0e+31)
                            {
                                if (double.IsNaN(y[k]) == false & y[k] < y_min)
                                    y_min = y[k];
                                if (double.IsNaN(y[k]) == false & y[k] > y_max)
                                    y_max = y[k];
                            }

                            if (x[k] < 1.0e+31)
                            {
                                if (double.IsNaN(x[k]) == false & x[k] < min_value)
                                    min_value = x[k];
                                if (double.IsNaN(x[k]) == false & x[k] > max_value)
                                    max_value = x[k];
                            }
                        }

                        RemoveZeroGridline(chart1);

                        // The adjusted range returned here, not the raw data span, drives the
                        // precision and the x-axis padding below.
                        yAxis_range = AdjustSetYaxisRange(chart1, y_min, y_max);
                        ChangeYaxisPrecision(chart1, yAxis_range);
                        SetYaxisShowEnds(chart1);

                        xAxis_range = AdjustSetXaxisRange(chart1, min_value, max_value);
                        ChangeXaxisPrecision(chart1, xAxis_range);
                        SetXaxisShowEnds(chart1);


                        // Starts the x axis at 0 when the data begin in [0, 2) and span at most
                        // 50, such as x = 1..12. Otherwise the axis is padded below the minimum by
                        // one fiftieth of the adjusted range.
                        if (min_value >= 0 && min_value < 2 && max_value - min_value <= 50.0)
                            SetXmin(chart1, 0.0);
                        else
                            SetXmin(chart1, min_value - xAxis_range / 50.0);

                        // For short axes the end is rounded up instead of padded: a maximum x of
                        // 12 gives (int)13.5 = 13.
                        if (chart1.AxisX.Max <= 50.0 && max_value - min_value <= 50.0)
                            SetXmax(chart1, (int)(max_value + 1.5));
                        else
                            SetXmax(chart1, max_value + xAxis_range / 50.0);

                        chart1.Highlight.Enabled = true;
                        // The subscription sits inside the per-series branch, so it is added once
                        // for each series whose two arrays are both present.
                        chart1.UserCommand += new DravoTec.WinForms.CommandUIEventHandler(this.UserCommand_Handler_Switch);
                    }
                }
            }


            int chartDataSeries;
            chartDataSeries = chart1.Series.Count;

            return;
        }

        /// <summary>
        /// Reads the axis limits of graph.Chart1 and passes them, with Slope and Intercept, to
        /// Fit_Regression_Line; nothing is drawn when it returns false. When it returns true,
        /// Fit_Line_To_Data overwrites the endpoints using the cleaned x values of series index,
        /// and the segment is added as a new series on graph.Chart1.
        /// </summary>
        public void draw_Trend_Line(DravoTec.WinForms.Chart chart1,
                                    int index,
                                    double Slope,
                                    double Intercept,
                                    System.Drawing.Drawing2D.DashStyle dashStyle,
                                    System.Drawing.Color color,
                                    string Label)
        {
            double Min_X;
            double Max_X;
            double Min_Y;
            double Max_Y;
            double Y1;
            double Y2;
            double X1;
            double X2;
            double[] A;


            Min_X = (double) graph.Chart1.AxisX.Min;
            Max_X = (double) graph.Chart1.AxisX.Max;
            Min_Y = (double) graph.Chart1.AxisY.Min;
            Max_Y = (double) graph.Chart1.AxisY.Max;

            A = get_Cleaned_Vector((double[])this.objXData[index]);

            if (ProLib.REG.Fit_Regression_Line(Min_X, Max_X, Min_Y, Max_Y, Slope, Intercept,
                                out X1, out X2, out Y1, out Y2))
            {
                Fit_Line_To_Data(A.Length, Min_X, Max_X, Min_Y, Max_Y, Slope, Intercept, A,
                                                out X1, out X2, out Y1, out Y2);
                draw_Line(graph.Chart1, X1, Y1, X2, Y2, Label, dashStyle, color);
            }
        }

        //draw bewteen values not coordinates, values is used to get the coordinates.

        public void draw_Line(
                    DravoTec.WinForms.Chart chart1,
                    double x1,
                    double y1,
                    double x2,
                    double y2,
                    string label,
                    System.Drawing.Drawing2D.DashStyle style,
                    System.Drawing.Color color)
        {
            double x, y;

            // Raising the series count appends one series at the end, so the new line takes index
            // count - 1 and holds only two points.
            chart1.Data.Series = chart1.Data.Series + 1;

            int seriesNum;

            seriesNum = chart1.Data.Series - 1;

            chart1.Data.Y[seriesNum, 0] = y1;
            chart1.Data.Y[seriesNum, 1] = y2;
            chart1.Data.X[seriesNum, 0] = x1;
            chart1.Data.X[seriesNum, 1] = x2;
            chart1.Series[seriesNum].Gallery = DravoTec.WinForms.Gallery.Lines;
            chart1.Series[seriesNum].Line.Style = style;
            chart1.Series[seriesNum].Line.Width = 2;
            chart1.Series[seriesNum].Color = color;
            chart1.Series[seriesNum].MarkerShape = MarkerShape.None;
            chart1.Series[seriesNum].PointLabels.Visible = false;
            // The label is anchored at the first endpoint, read back from the chart.
            x = (double)chart1.Data.X[seriesNum, 0];
            y = (double)chart1.Data.Y[seriesNum, 0];

            if (label != null)
            {
                Add_Label(chart1, x, y, label, color);
            }
         
            chart1.Refresh();
            return;
        }

        /// <summary>
        /// Walks the same series and point pairs as Build_Time_Series_Plot and shows each point's y
        /// value, formatted by get_String and trimmed, as its label through the %L format.
        /// </summary>
        private void Label_Points(ref SysaVo.WebForms.Command labelPoints)

        {
            double[] x;
            double[] y;
            int index, k;
            for (index = 0; index < this.nv; index++)
            {
                if (objXData[index] != null)
                {
                    x = (double[])objXData[index];
                    if (objYData[index] != null)
                    {
                        y = (double[])objYData[index];
                        int n;
                        n = Minimum(x.Length, y.Length);
                        for (k = 0; k < n; k++)
                        {
                            chart1.Points[index, k].PointLabels.Format = "%L";
                            chart1.Points[index, k].Text = get_String(false, y[k]).Trim();
                            chart1.Points[index, k].PointLabels.Visible = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only hides the labels; the text set by Label_Points stays on the points, so labeling
        /// again simply rewrites it.
        /// </summary>
        private void Clear_Labels(ref SysaVo.WebForms.Command clearLabels)
        {
            double[] x;
            double[] y;
            int index, k;
            for (index = 0; index < this.nv; index++)
            {
                if (objXData[index] != null)
                {
                    x = (double[])objXData[index];
                    if (objYData[index] != null)
                    {
                        y = (double[])objYData[index];
                        int n;
                        n = Minimum(x.Length, y.Length);
                        for (k = 0; k < n; k++)
                        {
                            chart1.Points[index, k].PointLabels.Visible = false;
                        }
                    }
                }
            }
        }
    }
}
