/*
 * Plots one x/y series as a line chart and overlays fitted lines and curves on it. The constructor
 * hands the data to the base class, resets the chart and optional statistics legend through
 * setChart, and adds two context-menu commands. It then calls Build_Trend_Plot, which plots series
 * 0, sets the axes and subscribes the command handler. Each overlay method appends one new series
 * after the existing ones. draw_Trend_Line and draw_Theil_Sen_Line read from and draw on the chart
 * reached through the graph field, so set_Graph must be called first.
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
using static ProLib.SForm;
using static ProLib.GraphLib;

namespace LorriRa
{
    public class GraphicsClassTrendPlot : GraphicsClassBase
    {
        private Graph graph;
        private DravoTec.WinForms.Chart chart1;
        /// <summary>
        /// Starts false and is flipped by each call to the labeled draw_Line overload with a
        /// non-empty label.
        /// </summary>
        private bool LabelFlag;
        /// <summary>
        /// Kept as a field, unlike in CTimeSeries, so the statistics panel stays referenced after
        /// setChart returns.
        /// </summary>
        private DravoTec.WinForms.Statistical.Statistics statistics1;
        /// <summary>
        /// Fixed at one because Build_Trend_Plot plots only series 0; the label handlers therefore
        /// visit series 0 alone.
        /// </summary>
        private int nv = 1;
        private SysaVo.WebForms.Command labelPoints;
        private SysaVo.WebForms.Command clearLabels;

        public GraphicsClassTrendPlot(DravoTec.WinForms.Chart chart1, string title, string EventLabel, string ValueLabel,
            string[] Observations, AnalysisStudy Legend,
            object[] objEventData, object[] objValueData)
            : base(chart1, title, EventLabel, ValueLabel, objEventData, objValueData)
        {

            // setChart clears the chart's data and series, so it must run before the menu items
            // and the plot are built.
            setChart(chart1, Legend);
            Context_Menu_Setup(chart1);
            Add_Text_Only_Context_Menu_Item(chart1, 2118, 8, "Label Points", ref this.labelPoints);
            Add_Text_Only_Context_Menu_Item(chart1, 2117, 9, "Clear Labels", ref this.clearLabels);
            Build_Trend_Plot(chart1);
        }

        /// <summary>
        /// Dispatches the two context-menu ids added in the constructor; any other id is ignored.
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

        public void set_Graph(Graph a_graph)
        {
            this.graph = a_graph;
        }

        /// <summary>
        /// Appends a curve series with 2 * Y_Array.Length points. Both arrays go through PadArray
        /// to that length with NaN as the fill value. The running bounds start from the current
        /// axis limits and only grow outward to take in finite values below 1e31.
        /// </summary>
        public void draw_Curved_Line(DravoTec.WinForms.Chart chart1,
                                double[] X_Array,
                                double[] Y_Array,
                                System.Drawing.Color color,
                                bool put_label,
                                string label_text)
        {
            int x, n2;
            double X1, X2, Y1, Y2;
            x = Y_Array.Length;
            n2 = Y_Array.Length * 2;

            chart1.Data.Series = chart1.Data.Series + 1;

            int seriesNum;

            seriesNum = chart1.Data.Series - 1;
            X1 = (double) chart1.AxisX.Min;
            Y1 = (double) chart1.AxisY.Min;
            Y2 = (double) chart1.AxisY.Max;
            X2 = (double) chart1.AxisX.Max;

            double[] x1 = null;
            double[] y1 = null;

            chart1.Antialiasing = false;
            // PadArray is called again on every pass, so x1 and y1 are rebuilt before each point
            // is written.
            for (int j = 0; j < n2; j++)
            {
                PadArray(n2, double.NaN, X_Array, out x1);
                PadArray(n2, double.NaN, Y_Array, out y1);
                chart1.Points[seriesNum, j].PointLabels.Visible = false;
                chart1.Data.Y[seriesNum, j] = y1[j];
                chart1.Data.X[seriesNum, j] = x1[j];
                if (double.IsNaN(y1[j]) == false & y1[j] < 1.0e+31)
                {
                    if (double.IsNaN(y1[j]) == false & y1[j] < Y1)
                        Y1 = y1[j];
                    if (double.IsNaN(Y_Array[j]) == false & y1[j] > Y2)
                        Y2 = y1[j];
                }
                if (double.IsNaN(x1[j]) == false & x1[j] < 1.0e+31)
                {
                    if (double.IsNaN(x1[j]) == false & x1[j] < X1)
                        X1 = x1[j];
                    if (double.IsNaN(x1[j]) == false & x1[j] > X2)
                        X2 = x1[j];
                }
            }


            chart1.Series[seriesNum].Gallery = Gallery.Curve;
            chart1.Series[seriesNum].Color = color;
            chart1.Series[seriesNum].MarkerShape = MarkerShape.None;
            chart1.Series[seriesNum].PointLabels.Visible = false;
            chart1.Series[seriesNum].Line.Style = System.Drawing.Drawing2D.DashStyle.Solid;

            RemoveZeroGridline(chart1);



            // Each limit moves only when the data pass it, with a margin of one twentieth of the
            // span. For example, an axis of 0..10 and data up to 12 give X2 = 12, X1 = 0 and a new
            // max of 12 + 12/20 = 12.6.
            if (X2 > (double) chart1.AxisX.Max)
                SetXmax(chart1, X2 + (X2 - X1) / 20.0);

            if (X1 < (double) chart1.AxisX.Min)
                SetXmin(chart1, X1 - (X2 - X1) / 20.0);

            if (Y2 > (double) chart1.AxisY.Max)
                SetYmax(chart1, Y2 + (Y2 - Y1) / 20.0);

            if (Y1 < (double) chart1.AxisY.Min)
                SetYmin(chart1, Y1 - (Y2 - Y1) / 20.0);

            ChangeYaxisPrecision(chart1, Y2 - Y1);
            ChangeXaxisPrecision(chart1, X2 - X1);

            // Assignment replaces any axis style already set rather than adding to it.
            chart1.AxisX.Style = AxisStyles.ArrowsThinLarge;
            chart1.AxisY.Style = AxisStyles.ArrowsThinLarge;

            // The label is anchored at index (Y_Array.Length - 1) / 2, the middle of the unpadded
            // data; 7 values give index 3.
            double x2 = chart1.Data.X[seriesNum, (x - 1) / 2];
            double y2 = chart1.Data.Y[seriesNum, (x - 1) / 2];

            if (label_text != null)

            {
                Add_Label(chart1, x2, y2, label_text, color);
            }

            chart1.Refresh();

        }

        /// <summary>
        /// Does nothing when Slope or Intercept is NaN. Otherwise the segment spans the smallest to
        /// the largest x of series 0, computed over all X.Length values. Each end's y comes from
        /// calc_Y_Coordinate, with no fitting against the axis limits, and the segment is drawn on
        /// graph.Chart1.
        /// </summary>
        public void draw_Theil_Sen_Line(DravoTec.WinForms.Chart chart1,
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

            if (double.IsNaN(Slope))
                return;

            if (double.IsNaN(Intercept))
                return;

            Min_Y = (double) graph.Chart1.AxisY.Min;
            Max_Y = (double) graph.Chart1.AxisY.Max;

            double Y1;
            double Y2;

            double[] X = (double[])this.objXData[0];

            int N = X.Length;

            Min_X = ProLib.GStat.calc_Minimum(N, X);
            Max_X = ProLib.GStat.calc_Maximum(N, X);

            Y1 = ProLib.GraphLib.calc_Y_Coordinate(Min_X, Slope, Intercept);
            Y2 = ProLib.GraphLib.calc_Y_Coordinate(Max_X, Slope, Intercept);

            draw_Line(graph.Chart1, Min_X, Y1, Max_X, Y2, Label, dashStyle, color);
        }

        /// <summary>
        /// Sends the axis limits of graph.Chart1 to Fit_Regression_Line and draws only when it
        /// returns true. In that case Fit_Line_To_Data recomputes the endpoints from the raw x
        /// values of series 0, not cleaned ones as in CTimeSeries.
        /// </summary>
        public void draw_Trend_Line(DravoTec.WinForms.Chart chart1,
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

            Min_X = (double) graph.Chart1.AxisX.Min;
            Max_X = (double) graph.Chart1.AxisX.Max;
            Min_Y = (double) graph.Chart1.AxisY.Min;
            Max_Y = (double) graph.Chart1.AxisY.Max;

            double Y1;
            double Y2;
            double X1;
            double X2;
            double[] A = (double[])this.objXData[0];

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
                    System.Drawing.Drawing2D.DashStyle style,
                    System.Drawing.Color color)
        {
            // Refresh runs here, before the new series is appended and filled.
            chart1.Refresh();

            // Appends one two-point line series of width 2 without markers or a label.
            chart1.Data.Series = chart1.Data.Series + 1;


            int seriesNum;

            seriesNum = chart1.Data.Series - 1;

            chart1.Series[seriesNum].Gallery = Gallery.Lines;
            chart1.Series[seriesNum].Line.Style = style;
            chart1.Series[seriesNum].Line.Width = 2;
            chart1.Series[seriesNum].Color = color;
            chart1.Series[seriesNum].MarkerShape = MarkerShape.None;
            chart1.Series[seriesNum].PointLabels.Visible = false;

            chart1.Data.Y[seriesNum, 0] = y1;
            chart1.Data.Y[seriesNum, 1] = y2;
            chart1.Data.X[seriesNum, 0] = x1;
            chart1.Data.X[seriesNum, 1] = x2;
        }



        /// <summary>
        /// Adds the same two-point series as the overload above, plus a label at the segment
        /// midpoint whenever label is non-empty; a line from (0,0) to (10,4) is labeled at (5,2).
        /// Both branches place the label the same way and differ only in the value they leave in
        /// LabelFlag.
        /// </summary>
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

            chart1.Refresh();

            chart1.Data.Series = chart1.Data.Series + 1;

            int seriesNum;

            seriesNum = chart1.Data.Series - 1;

            chart1.Series[seriesNum].Gallery = Gallery.Lines;
            chart1.Series[seriesNum].Line.Style = style;
            chart1.Series[seriesNum].Line.Width = 2;
            chart1.Series[seriesNum].Color = color;
            chart1.Series[seriesNum].MarkerShape = MarkerShape.None;
            chart1.Series[seriesNum].PointLabels.Visible = false;

            chart1.Data.Y[seriesNum, 0] = y1;
            chart1.Data.Y[seriesNum, 1] = y2;
            chart1.Data.X[seriesNum, 0] = x1;
            chart1.Data.X[seriesNum, 1] = x2;
            // Both point tags are set to an empty string, and only the second point gets the %L
            // label format.
            chart1.Points[seriesNum, 0].Tag = "";
            chart1.Points[seriesNum, 1].Tag = "";
            chart1.Points[seriesNum, 1].PointLabels.Format = "%L";

            if (label != "" & LabelFlag)
            {
                Add_Label(chart1, (x2 + x1) / 2.0, (y2 + y1) / 2.0, label, color);
                LabelFlag = false;
            }
            else
            {

                if (label != "")

                {
                    Add_Label(chart1, (x2 + x1) / 2.0, (y2 + y1) / 2.0, label, color);
                    LabelFlag = true;
                }
            }
            return;
        }

        /// <summary>
        /// Stores the chart for the label handlers, clears its data and series, and attaches a new
        /// statistics panel. The panel receives legend entries and becomes visible only when Legend
        /// is non-null.
        /// </summary>
        private void setChart(DravoTec.WinForms.Chart chart1, AnalysisStudy Legend)
        {
            this.chart1 = chart1;
            statistics1 = new DravoTec.WinForms.Statistical.Statistics();
            statistics1.Studies.Clear();
            statistics1.Chart = chart1;
            chart1.Gallery = Gallery.Lines;
            chart1.Highlight.Enabled = true;
            chart1.LegendBox.Visible = false;

            chart1.Data.Clear();
            chart1.Series.Clear();
            if (Legend != null)
            {
                SetAnalysisStudy(ref statistics1, Legend);
                statistics1.LegendBox.Visible = true;
                statistics1.LegendBox.BackColor = System.Drawing.Color.Wheat;

            }

            return;
        }
        /// <summary>
        /// Plots only series 0, pairing points up to the shorter of the x and y arrays. If either
        /// array is null, nothing is plotted and the axis helpers get the starting extremes
        /// double.MaxValue and double.MinValue.
        /// </summary>
        private void Build_Trend_Plot(DravoTec.WinForms.Chart chart1)
        {
            int index, N;
            double min_value = double.MaxValue, y_min = double.MaxValue, max_value = double.MinValue, y_max = double.MinValue;
            double[] x = null;
            double[] y = null;

            if (objXData[0] != null)
            {
                x = (double[])objXData[0];
            }
            if (objYData[0] != null)
            {
                y = (double[])objYData[0];
            }
            if (x != null && y != null)
            {
                N = Minimum(x.Length, y.Length);
                for (index = 0; index < N; index++)
                {
                    // NaN or any value at or above 1e31 counts as missing and is stored as NaN,
                    // leaving a gap.
                    if (double.IsNaN(y[index]) || y[index] >= 1.0e+31)
                        chart1.Data[0, index] = double.NaN;
                    else
                        chart1.Data[0, index] = y[index];

                    if (double.IsNaN(x[index]) || x[index] >= 1.0e+31)
                        chart1.Data.X[0, index] = double.NaN;
                    else
                        chart1.Data.X[0, index] = x[index];

                    // Only finite values below 1e31 move the extremes used for the axes.
                    if (y[index] < 1.0e+31)
                    {
                        if (double.IsNaN(y[index]) == false & y[index] < y_min)
                            y_min = y[index];
                        if (double.IsNaN(y[index]) == false & y[index] > y_max)
                            y_max = y[index];
                    }
                    if (x[index] < 1.0e+31)
                    {
                        if (double.IsNaN(x[index]) == false & x[index] < min_value)
                            min_value = x[index];
                        if (double.IsNaN(x[index]) == false & x[index] > max_value)
                            max_value = x[index];
                    }
                    chart1.Points[0].PointLabels.Format = "%L";
                    // Each point's tag holds its x value as trimmed text.
                    chart1.Points[0, index].Tag = get_String(false, x[index]).Trim();
                }
            }

            RemoveZeroGridline(chart1);

            double yAxis_range, xAxis_range;

            yAxis_range = AdjustSetYaxisRange(chart1, y_min, y_max);
            xAxis_range = AdjustSetXaxisRange(chart1, min_value, max_value);

            SetYaxisPrecision(chart1, yAxis_range);
            SetXaxisPrecision(chart1, xAxis_range);

            // Starts the x axis at 0 when the data begin in [0, 2) and span at most 50; otherwise
            // it pads by one fiftieth of the adjusted range.
            if (min_value >= 0 && min_value < 2 && max_value - min_value <= 50.0)
                SetXmin(chart1, 0.0);
            else
                SetXmin(chart1, min_value - xAxis_range / 50.0);

            // The x maximum is changed only when both the axis max and the data span exceed 2;
            // data spanning x = 0..1 keep the max set by AdjustSetXaxisRange. Within that case, a
            // short span ending at 12 becomes (int)13.5 = 13.
            if (chart1.AxisX.Max > 2 && max_value - min_value > 2)
            {
                if (chart1.AxisX.Max <= 50.0 && max_value - min_value <= 50.0)
                    SetXmax(chart1, (int)(max_value + 1.5));
                else
                    SetXmax(chart1, max_value + xAxis_range / 50.0);
            }

            chart1.Highlight.Enabled = true;
            // Subscribed once per constructed instance, after the data are in place.
            chart1.UserCommand += new DravoTec.WinForms.CommandUIEventHandler(this.UserCommand_Handler_Switch);

            return;
        }
        /// <summary>
        /// With nv fixed at 1, only series 0 is labeled, each point showing its trimmed y text
        /// through the %L format; this replaces the point's text.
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
        /// Hides the labels of series 0 without removing their text.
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
