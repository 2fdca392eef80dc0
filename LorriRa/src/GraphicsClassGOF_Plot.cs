/*
 * Plots each series as x-y scatter points, marks points whose detect flag is 0 as smaller
 * triangles, and overlays a blue line study that shows only when the slope-line flag is set. Both
 * constructors clear and configure the shared chart in setChart, add two context-menu items, and
 * call Build_GOF_Plot. That method copies data into the chart, scales both axes, fills the
 * statistics legend from an AnalysisStudy and subscribes the command handler. nv, set during the
 * build, is reused by Label_Points and Clear_Labels, which the handler runs for command ids 2118
 * and 2117.
 */
using System;
using DravoTec.WinForms;
using DravoTec.WinForms.Statistical;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using ProLib;

namespace LorriRa
{
    public class GraphicsClassGOF_Plot : GraphicsClassBase
    {
        private DravoTec.WinForms.Chart chart1;

        Color Red = Color.Red;

        /// <summary>
        /// Number of series plotted; it is set in Build_GOF_Plot and reused by the label commands
        /// so they loop over the same series.
        /// </summary>
        int nv;
        
        String[] varNames ;

        /// <summary>
        /// Reference copies of the base X, Y and detect-flag arrays; the inner double arrays are
        /// shared.
        /// </summary>
        object[] objX, objY, objDXY;
        /// <summary>
        /// Created in setChart and bound to the chart; it holds the legend studies from LoadAS and
        /// the line study sl1.
        /// </summary>
        DravoTec.WinForms.Statistical.Statistics statistics1;

        /// <summary>
        /// Filled by reference by Add_Text_Only_Context_Menu_Item when the menu item is added.
        /// </summary>
        SysaVo.WebForms.Command labelPoints;
        SysaVo.WebForms.Command clearLabels;

        /// <summary>
        /// Line study added on every build; its visibility follows the slope-line flag.
        /// </summary>
        DravoTec.WinForms.Statistical.StudyLine sl1;

        /// <summary>
        /// Builds without detect flags, so every point keeps its marker size and no series is
        /// trimmed to a flag count.
        /// </summary>
        public GraphicsClassGOF_Plot(Chart chart1, string title, string xLabel, string yLabel, string[] varNames,
                                    bool slopeline_flag, AnalysisStudy Legend,
                                    object[] objXData, object[] objYData)
            : base(chart1, title, xLabel, yLabel, varNames, objXData, objYData)
        {
            setChart(chart1);
            Context_Menu_Setup(chart1);

            // The ids 2118 and 2117 given here must match the cases in UserCommand_Handler_Switch,
            // or the menu items do nothing.
            Add_Text_Only_Context_Menu_Item(chart1, 2118, 8, "Label Points", ref labelPoints);
            Add_Text_Only_Context_Menu_Item(chart1, 2117, 9, "Clear Labels", ref clearLabels);

            Build_GOF_Plot(chart1, slopeline_flag, Legend);
        }

        /// <summary>
        /// Runs the same steps as the other constructor, but passes objDxyData to the base so
        /// Build_GOF_Plot can cap nv and the series lengths and mark flagged points.
        /// </summary>
        public GraphicsClassGOF_Plot(Chart chart1, string title, string xLabel, string yLabel, string[] varNames,
                                       bool slopeline_flag, AnalysisStudy Legend,
                                       object[] objXData, object[] objYData, object[] objDxyData)
            : base(chart1, title, xLabel, yLabel, varNames, objXData, objYData, objDxyData)
        {
            setChart(chart1);
            Context_Menu_Setup(chart1);

            Add_Text_Only_Context_Menu_Item(chart1, 2118, 8, "Label Points", ref labelPoints);
            Add_Text_Only_Context_Menu_Item(chart1, 2117, 9, "Clear Labels", ref clearLabels);

            Build_GOF_Plot(chart1, slopeline_flag, Legend);
        }

        /// <summary>
        /// Ids other than 2117 and 2118 fall through without action.
        /// </summary>
        private void UserCommand_Handler_Switch(object sender, DravoTec.WinForms.CommandUIEventArgs e)
        {
            int CommandId = (int)e.CommandId;
            switch (CommandId)
            {
                case 2117: Clear_Labels(ref clearLabels); break;
                case 2118: Label_Points(ref labelPoints); break;
            }
        }

        /// <summary>
        /// Clears the chart so a reused Chart carries no earlier series or data. It also clears the
        /// study list before binding statistics1, so only this build's studies appear.
        /// </summary>
        private void setChart(Chart chart1)
        {
            this.chart1 = chart1;

            chart1.Series.Clear();
            chart1.Data.Clear();

            chart1.LegendBox.Visible = false;
            chart1.DataGrid.ReadOnly = false;

            // The marker size for all series is set before any data are written. Build_GOF_Plot
            // later reads a series' size from its point 0 and draws flagged points one size
            // smaller.
            chart1.AllSeries.MarkerSize = 2;

            chart1.Highlight.Enabled = true;
            chart1.Gallery = Gallery.Scatter;


            statistics1 = new Statistics();
            statistics1.Studies.Clear();
            statistics1.Chart = chart1;
            
        }

        private void Build_GOF_Plot(Chart chart1, Boolean regression_flag, AnalysisStudy Legend)
        {
            double Min_X_Value = double.MaxValue;
            double Min_Y_Value = double.MaxValue;
            double Max_Y_Value = double.MinValue;
            double Max_X_Value = double.MinValue;

            int Num_Vars1 = objXData.Length;
            int Num_Vars2 = objYData.Length;
            int Num_Names = Names.Length;
            int Num_flag = 0;

            // nv comes from GraphLib.Minimum over the X, Y and name counts.
            nv = GraphLib.Minimum(Num_Vars1, Num_Vars2, Num_Names);

            objX = new object[Num_Vars1];
            for (int i = 0; i < Num_Vars1; i++) objX[i] = objXData[i];

            objY = new object[Num_Vars2];
            for (int i = 0; i < Num_Vars2; i++) objY[i] = objYData[i];

            varNames = new string[Num_Names];
            for (int i = 0; i < Num_Names; i++) varNames[i] = Names[i];

            // With detect data, nv is capped again by the number of flag arrays. For example, 3 X
            // arrays, 3 Y arrays, 3 names and 2 flag arrays plot only series 0 and 1.
            if (this.objDxyData != null)
            {
                Num_flag = this.objDxyData.Length;
                this.objDXY = new Object[this.objDxyData.Length];
                for (int i = 0; i < Num_flag; i++) objDXY[i] = objDxyData[i];
            
                if (Num_flag < nv) nv = Num_flag;
            }


            for (int j = 0; j < nv; j++)
            {
                if (objXData[j] != null)
                {
                    double[] xData = (double[])objXData[j];
                    if (objYData[j] != null)
                    {
                        double[] yData = (double[])objYData[j];

                        // Nxy pairs x and y by index over their shared length. A null flag entry
                        // sets it to 0 with a warning, so that series plots no points.
                        int Nxy = ProLib.GraphLib.Minimum(xData.Length, yData.Length);

                        double[] yDetectFlag = null;
                        if (this.objDxyData != null)
                        {
                            int n_FlagData = 0;
                            if (this.objDxyData[j] != null)
                            {
                                yDetectFlag = (double[])this.objDxyData[j];
                                n_FlagData = yDetectFlag.Length;
                            }

                            if (n_FlagData < Nxy)
                            {
                                string stMessage = "Problem with " + this.Names[j] + " data and the number detect values! Only " + n_FlagData.ToString() + " values displayed!";
                                LogMessage.LogWarning(stMessage);

                                Nxy = n_FlagData;
                            }
                        }

                        // Read before the loop so every point in the series is sized from the same
                        // base value. A base of 2 gives flagged points size 1 and unflagged points
                        // size 2.
                        short markerSize = chart1.Points[j, 0].MarkerSize;

                        // Point 0 gets NaN for both X and Y first; when Nxy is zero, it is the
                        // only value the series receives.
                        chart1.Data.Y[j, 0] = double.NaN; chart1.Data.X[j, 0] = double.NaN;

                        for (int i = 0; i < Nxy; i++)
                        {
                            // X and Y are screened separately, so a point with a valid x but a y
                            // at or above 1e+31 keeps its x and gets a NaN y.
                            if (Double.IsNaN(yData[i]) || (yData[i] >= 1e+31))
                                chart1.Data.Y[j, i] = double.NaN;
                            else
                                chart1.Data.Y[j, i] = yData[i];

                            if ((Double.IsNaN(xData[i]) || xData[i] >= 1e+31))
                                chart1.Data.X[j, i] = double.NaN;
                            else
                                chart1.Data.X[j, i] = xData[i];

                            // Only non-NaN values below 1e+31 enter the shared X and Y ranges,
                            // which span all series.
                            if (yData[i] < 1e+31)
                            {
                                if (!Double.IsNaN(yData[i]))
                                {
                                    if (yData[i] < Min_Y_Value)
                                    {
                                        Min_Y_Value = yData[i];
                                    }
                                }

                                if (!Double.IsNaN(yData[i]))
                                    if (yData[i] > Max_Y_Value)
                                        Max_Y_Value = yData[i];
                            }

                            if (xData[i] < 1e+31)
                            {
                                if (!Double.IsNaN(xData[i]))
                                {
                                    if (xData[i] < Min_X_Value)
                                    {
                                        Min_X_Value = xData[i];
                                    }
                                }

                                if (!Double.IsNaN(xData[i]))
                                    if (xData[i] > Max_X_Value)
                                        Max_X_Value = xData[i];
                            }

                            // A flag of exactly 0 gives a smaller triangle marker; any other flag
                            // value, or no flag array, keeps the base size.
                            if (yDetectFlag != null && yDetectFlag[i] == 0)
                            {
                                chart1.Points[j, i].MarkerSize = (Int16) (markerSize - 1);
                                chart1.Points[j, i].MarkerShape = MarkerShape.Triangle;
                            }
                            else
                            {
                                chart1.Points[j, i].MarkerSize = markerSize;
                            }
                        }

                        // The series text names the series in the legend, which is made visible
                        // only when more than one series is plotted.
                        chart1.Series[j].Text = varNames[j];
                    }
                }
            }

            // Each axis's adjusted lower bound sets that axis's label precision; the x axis uses
            // the GOF-specific precision setter.
            double Lowest_Min_Value = AdjustSetYaxisRange(chart1, Min_Y_Value, Max_Y_Value);
            double Lowest_Min_X_Value = AdjustSetXaxisRange(chart1, Min_X_Value, Max_X_Value);

            SetYaxisPrecision(chart1, Lowest_Min_Value);
            SetGOF_XaxisPrecision(chart1, Lowest_Min_X_Value);

            // With a legend, the statistics legend box is shown on a wheat background. Its studies
            // are loaded before the line study is added, so they come first in the study list.
            if (Legend != null)
            {
                statistics1.LegendBox.Visible = true;
                statistics1.LegendBox.BackColor = Color.Wheat;

                LoadAS(Legend);
            }

            sl1 = (DravoTec.WinForms.Statistical.StudyLine)statistics1.Studies.Add(DravoTec.WinForms.Statistical.Analysis.Line);
            sl1.Line.Color = Color.Blue;

            // The line study is always added and colored blue. Casting it to StudyInteractive
            // exposes the Visible switch, which is set only when regression_flag is true.
            if (regression_flag) ((DravoTec.WinForms.Statistical.StudyInteractive)sl1).Visible = true;
            
            if (nv > 1) chart1.LegendBox.Visible = true;

            // The handler is subscribed after the data are in place, so the label commands run
            // against the plotted series.
            chart1.UserCommand += new CommandUIEventHandler(UserCommand_Handler_Switch);
        }


        /// <summary>
        /// Walks the same nv series as the build, reading the base objXData and objYData and
        /// skipping null X or Y entries. Each point's text is set to its y value, formatted by
        /// SForm.get_String and trimmed, and its label is shown.
        /// </summary>
        private void Label_Points(ref SysaVo.WebForms.Command labelPoints)
        {
            for (int j = 0; j < nv; j++)
            {
                if (objXData[j] != null)
                {
                    double[] xData = (double[])objXData[j];
                    if (objYData[j] != null)
                    {
                        double[] yData = (double[])objYData[j];

                        int Nxy = ProLib.GraphLib.Minimum(xData.Length, yData.Length);

                        for (int i = 0; i < Nxy; i++)
                        {
                            chart1.Points[j, i].PointLabels.Format = "%L";
                            chart1.Points[j, i].Text = ProLib.SForm.get_String(false, yData[i]).Trim();
                            chart1.Points[j, i].PointLabels.Visible = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hides the point labels over the same series and point range as Label_Points; the point
        /// text stays set.
        /// </summary>
        private void Clear_Labels(ref SysaVo.WebForms.Command clearLabels)
        {
            for (int j = 0; j < nv; j++)
            {
                if (objXData[j] != null)
                {
                    double[] xData = (double[])objXData[j];
                    if (objYData[j] != null)
                    {
                        double[] yData = (double[])objYData[j];

                        int Nxy = ProLib.GraphLib.Minimum(xData.Length, yData.Length);

                        for (int i = 0; i < Nxy; i++)
                        {
                            chart1.Points[j, i].PointLabels.Visible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns each legend item into a study, in list order. BOLD becomes a custom study with the
        /// item text, and NAME_VALUE shows the text with dataValue at 4 decimals. NAME_INT shows
        /// the text with intValue at 0 decimals, and MESSAGE shows the text alone. Item types
        /// matching none of these add nothing.
        /// </summary>
        private void LoadAS(AnalysisStudy Legend)
        {
            foreach (ITEMS text in Legend.list)
            {

                if (text.type == LEGENDTYPE.BOLD)
                {
                    DravoTec.WinForms.Statistical.Study   st = new DravoTec.WinForms.Statistical.StudyCustom(1, (string)text.text);
                    statistics1.Studies.Add(st);
                }

                if (text.type == LEGENDTYPE.NAME_VALUE)
                {
                    // NAME_VALUE, MESSAGE and NAME_INT all use the same study type cast from 5;
                    // they differ only in the value and decimals set.
                    DravoTec.WinForms.Statistical.Study   st = new DravoTec.WinForms.Statistical.Study((StudyType)5, 0);
                    st.Text = text.text;
                    st.Value = text.dataValue;
                    st.Decimals = 4;

                    statistics1.Studies.Add(st);
                }

                if (text.type == LEGENDTYPE.MESSAGE)
                {
                    DravoTec.WinForms.Statistical.Study   st = new DravoTec.WinForms.Statistical.Study((StudyType)5, 0);
                    st.Text = text.text;

                    statistics1.Studies.Add(st);
                }

                if (text.type == LEGENDTYPE.NAME_INT)
                {
                    DravoTec.WinForms.Statistical.Study   st = new DravoTec.WinForms.Statistical.Study((StudyType)5,0);
                    st.Text = text.text;
                    st.Value = (Double) text.intValue ;
                    st.Decimals = 0;

                    statistics1.Studies.Add(st);
                }

            }
        }

    }
}
