/*
 * Draws one notched, colored box per series with outliers shown, then adds up to five labeled
 * horizontal reference lines on the y axis. The constructor runs Setup, which clears the shared
 * chart and attaches the box-plot gallery. It then runs Buid_Box_Plot, which copies each series'
 * values into the chart, tracks the plotted minimum and maximum for axis scaling, and calls
 * Add_Labels_And_Lines. NaN values and values at or above 1e+31 become gaps and are left out of
 * the range. When detect-flag data exist, each series is cut to the length of its flag array.
 */
using System;
using System.Diagnostics;
using DravoTec.WinForms;
using DravoTec.WinForms.Statistical;
using System.Drawing;
using System.Windows.Forms;
using ProLib;

namespace LorriRa
{
    public class GraphicsClassBox_Plot : GraphicsClassBase
    {
        /// <summary>
        /// Chart instance stored by Setup; the resize handler reads it.
        /// </summary>
        private DravoTec.WinForms.Chart chart1;
        /// <summary>
        /// Copy of the base Names, filled by Buid_Box_Plot and used for the x-axis labels.
        /// </summary>
        private string[] varNames;
        /// <summary>
        /// Copy of the objYData references; the double arrays inside are shared, not cloned.
        /// </summary>
        private object[] objY;        

        /// <summary>
        /// Setup has to run first. It clears the chart's series, data and custom grid lines, so the
        /// points and reference lines written afterwards by Buid_Box_Plot are the only ones on the
        /// chart.
        /// </summary>
        public GraphicsClassBox_Plot(Chart chart1, string title, string yLabel, string[] varNames, string[] Labels, Double[] Values, object[] objYData)
            : base(chart1, title, yLabel, varNames, objYData)
        {
            Setup(chart1);

            Buid_Box_Plot(chart1, Labels, Values);
        }

        /// <summary>
        /// Writes Names[i] as the x-axis label for each series index the chart currently holds.
        /// </summary>
        private void chart1_Resize(object sender, EventArgs e)
        {
            for (int i = 0; i < chart1.Data.Series; i++)
            {
                chart1.AxisX.Labels[i] = Names[i];
            }
        }

        /// <summary>
        /// Clearing the series, data and custom grid lines lets the same Chart be reused for a new
        /// plot without keeping the previous plot's points or reference lines.
        /// </summary>
        private void Setup(Chart chart1)
        {
            this.chart1 = chart1;

            chart1.Series.Clear();
            chart1.Data.Clear();
            chart1.AxisY.CustomGridLines.Clear();

            chart1.LegendBox.Visible = false;
            chart1.DataGrid.ReadOnly = false;
            chart1.Palette = "Blues";

            // The Statistics object is bound to the chart so its box-plot gallery can be
            // configured and then assigned as the chart's gallery attributes.
            Statistics   stat1 = new Statistics();
            stat1.Chart = chart1;

            // Notched boxes, palette colors instead of monochrome, and outlier markers are all set
            // before the gallery is applied.
            stat1.Gallery.BoxPlot.Notched      =   true;
            stat1.Gallery.BoxPlot.Monochrome   =   false;
            stat1.Gallery.BoxPlot.ShowOutliers =   true;
            chart1.GalleryAttributes           =   stat1.Gallery.BoxPlot;

            Trace.WriteLine("Making a new box plot", stat1.Gallery.BoxPlot.Monochrome.ToString());
        }

        /// <summary>
        /// Fills series b for each index below Nv whose objYData entry is not null; a null entry
        /// leaves that series and its x-axis label unset.
        /// </summary>
        private void Buid_Box_Plot(Chart chart1, String[] Labels, Double[] Values)
        {
            // Min and max start at opposite extremes, so the first valid value replaces both. If
            // no series holds a valid value, they reach AdjustSetYaxisRange unchanged.
            double Min_Value = Double.MaxValue;
            double Max_Value = Double.MinValue;
            double Min_Detected = Double.MinValue;

            int Num_Vars1 = objYData.Length;
            int Num_Names = Names.Length;

            // Nv comes from GraphLib.Minimum over the series count and the name count, and it
            // bounds the series loop that reads objYData[b] and varNames[b].
            int Nv = GraphLib.Minimum(Num_Vars1, Num_Names);

            objY = new object[Num_Vars1];
            for (int i = 0; i < Num_Vars1; i++ ) objY[i] = objYData[i];

            varNames = new string[Num_Names];
            for (int i = 0; i < Num_Names; i++) varNames[i] = Names[i];

            for (int b=0; b < Nv ; b++)
            {
                if (objYData[b] != null)
                {
                    double[] yData = (double[])objYData[b];
                    int Ny = yData.Length;

                    double[] yDetectFlag = null;
                    // Flags apply only when the base holds detect data. For example, 10 values
                    // with an 8-entry flag array log a warning and plot 8 values. A null flag
                    // entry for this series gives 0, so none of its values are copied.
                    if (objDxyData != null)
                    {
                        int n_FlagData = 0;
                        if (objDxyData[b] != null)
                        {
                            yDetectFlag = (double[])objDxyData[b];
                            n_FlagData = yDetectFlag.Length;
                        }

                        if (n_FlagData < Ny)
                        {
                            string stMessage = "Problem with " + Names[b] + " data and the number detect values! Only " + n_FlagData.ToString() + " values displayed!";
                            LogMessage.LogWarning(stMessage);

                            Ny = n_FlagData;
                        }
                    }

                    short markerSize = chart1.Points[b,0].MarkerSize;

                    // Point 0 is set to NaN before the loop; when Ny is zero, it is the only value
                    // the series receives.
                    chart1.Data.Y[b, 0] = double.NaN;

                    for (int i = 0; i < Ny; i++)
                    {
                        // NaN and values at or above 1e+31 are stored as NaN, so they show as gaps
                        // rather than stretching the box.
                        if (Double.IsNaN(yData[i]) || yData[i] >= 1e+31)
                        {
                            chart1.Data.Y[b, i] = Double.NaN;
                        }
                        else
                        {
                            chart1.Data.Y[b, i] = yData[i];
                        }

                        // The same cutoff keeps those values out of Min_Value and Max_Value, which
                        // track the range over all series, not per series.
                        if (yData[i] < 1e+31)
                        {

                            if (!Double.IsNaN(yData[i]))
                            {
                                if (yData[i] < Min_Value)
                                {
                                    Min_Value = yData[i];
                                }
                            }

                            if (!Double.IsNaN(yData[i]))
                                if (yData[i] > Max_Value)
                                    Max_Value = yData[i];
                        }

                        if (yDetectFlag != null)
                            if (yDetectFlag[i] == 0 && !double.IsNaN(yData[i]) && yData[i] < 1e+31 && yData[i] > Min_Detected)
                                Min_Detected = yData[i];
                    }

                    // The label is set only for non-null series, at the series index.
                    chart1.AxisX.Labels[b] = varNames[b];
                }
            }

            // The adjusted lower bound returned for the y axis decides the precision of its
            // labels.
            double Lowest_Min_Value = AdjustSetYaxisRange(chart1, Min_Value, Max_Value);
            SetYaxisPrecision(chart1, Lowest_Min_Value);

            Add_Labels_And_Lines(chart1, Labels, Values);
        }

        private void Add_Labels_And_Lines(Chart chart1, String[] Labels, Double[] Values)
        {
            chart1.AllSeries.PointLabels.Visible = true;


            if (!Double.IsNaN(Values[0]))
            {
                CustomGridLine gridLine = new CustomGridLine(Values[0], Labels[0]);
                // specify the y location for the line 
                gridLine.Title.Alignment = StringAlignment.Near;
                gridLine.ShowLine = true;
                gridLine.ShowText = true;
                gridLine.Color = Color.Black;
                gridLine.Title.TextColor = Color.Black;
                gridLine.Width = 2;
                gridLine.Style = System.Drawing.Drawing2D.DashStyle.Solid;

                chart1.AxisY.CustomGridLines.Add(gridLine);
            }

            if (!Double.IsNaN(Values[1]))
            {
                CustomGridLine gridLine1 = new CustomGridLine(Values[1], Labels[1]);
                // specify the y location for the line 
                gridLine1.Title.Alignment = StringAlignment.Near;
                gridLine1.ShowLine = true;
                gridLine1.ShowText = true;
                gridLine1.Color = Color.Black;
                gridLine1.Title.TextColor = Color.Black;
                gridLine1.Width = 2;
                gridLine1.Style = System.Drawing.Drawing2D.DashStyle.Solid;

                chart1.AxisY.CustomGridLines.Add(gridLine1);
            }

            if (!Double.IsNaN(Values[2]))
            {
                CustomGridLine gridLine2 = new CustomGridLine(Values[2], Labels[2]);
                // specify the y location for the line 
                gridLine2.Title.Alignment = StringAlignment.Near;
                gridLine2.ShowLine = true;
                gridLine2.ShowText = true;
                gridLine2.Color = Color.Black;
                gridLine2.Title.TextColor = Color.Black;
                gridLine2.Width = 2;
                gridLine2.Style = System.Drawing.Drawing2D.DashStyle.Solid;

                chart1.AxisY.CustomGridLines.Add(gridLine2);

            }

            if (!Double.IsNaN(Values[3]))
            {
                CustomGridLine gridLine3 = new CustomGridLine(Values[3], Labels[3]);
                // specify the y location for the line 
                gridLine3.Title.Alignment = StringAlignment.Near;
                gridLine3.ShowLine = true;
                gridLine3.ShowText = true;
                gridLine3.Color = Color.Black;
                gridLine3.Title.TextColor = Color.Black;
                gridLine3.Width = 2;
                gridLine3.Style = System.Drawing.Drawing2D.DashStyle.Solid;

                chart1.AxisY.CustomGridLines.Add(gridLine3);
            }

            // A fifth line, drawn in red, is added only when Values has exactly five entries; a
            // longer array skips it.
            if (Values.Length == 5)
            {
                if (!Double.IsNaN(Values[4]))
                {
                    CustomGridLine gridLine4 = new CustomGridLine(Values[4], Labels[4]);
                    // specify the y location for the line 
                    gridLine4.Title.Alignment = StringAlignment.Near;
                    gridLine4.ShowLine = true;
                    gridLine4.ShowText = true;
                    gridLine4.Color = Color.Red;
                    gridLine4.Title.TextColor = Color.Red;
                    gridLine4.Width = 2;
                    gridLine4.Style = System.Drawing.Drawing2D.DashStyle.Solid;

                    chart1.AxisY.CustomGridLines.Add(gridLine4);
                }
            }
        }
    }
}
