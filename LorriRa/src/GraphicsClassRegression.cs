/*
 * Draws a scatter plot of paired X/Y series on a DravoTec chart and lets callers add straight and
 * curved line series on top of it. The constructor resets the chart and legend in setChart, adds
 * the two label menu items and calls Build_Regression_Plot. That method fills the series data,
 * fits both axes and registers this object's command handler, replacing any handler an earlier
 * instance left on the same chart. draw_Line and draw_Curved_Line each append one new series.
 * Label_Points and Clear_Labels walk the first nv series set by the build.
 */
namespace LorriRa {
	using System;
	using System.Linq;

	using DravoTec.WinForms;
	using DravoTec.WinForms.Statistical;

	using SysaVo.WebForms;

	public class GraphicsClassRegression : GraphicsClassBase {
		Graph graph;

		DravoTec.WinForms.Chart chart1;
		/// <summary>
		/// Starts true and flips each time draw_Line is given a non-empty label.
		/// </summary>
		bool LabelFlag = true;

		int nv;

		//Creates the Statistical object
		DravoTec.WinForms.Statistical.Statistics statistics1;

		private Command labelPoints;
		private Command clearLabels;

		// The plot whose command handler is currently attached to each chart.
		private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<DravoTec.WinForms.Chart , GraphicsClassRegression> handlerOwners = new System.Runtime.CompilerServices.ConditionalWeakTable<DravoTec.WinForms.Chart , GraphicsClassRegression>();

		/// <summary>
		/// Y data comes before X data in this parameter list, but the base constructor receives X
		/// first and Y second.
		/// </summary>
		public GraphicsClassRegression(DravoTec.WinForms.Chart chart1 , string title , string xLabel , string yLabel , AnalysisStudy Legend , object[ ] objYData , object[ ] objXData)
			: base (chart1 , title , xLabel , yLabel , objXData , objYData) {
			setChart(chart1 , Legend);
			Context_Menu_Setup(chart1);
			Add_Text_Only_Context_Menu_Item (chart1 , 2118 , 8 , "Label Points" , ref this.labelPoints);
			Add_Text_Only_Context_Menu_Item (chart1 , 2117 , 9 , "Clear Labels" , ref this.clearLabels);

			Build_Regression_Plot(chart1);
		}

		/// <summary>
		/// Handles UserCommand events for this chart while this instance is the one registered in
		/// handlerOwners. Ids other than 2117 and 2118 are ignored.
		/// </summary>
		private void UserCommand_Handler_Switch (object sender , CommandUIEventArgs e) {
			switch ( e.CommandId ) {
				case 2117:
					Clear_Labels(ref this.clearLabels);
					break;
				case 2118:
					Label_Points(ref this.labelPoints);
					break;				
			}
		}

		public void set_Graph(Graph a_graph) {
			this.graph = a_graph;
		}

		public void draw_Curved_Line(DravoTec.WinForms.Chart chart1 , double [ ] X_Array , double [ ] Y_Array , System.Drawing.Color color , bool put_label , string label_text) {
			int num_points = Y_Array.Length;
			// The loop writes twice as many points as Y_Array holds. For example, 50 input values
			// give 100 points, read from the arrays that PadArray fills with n and NaN.
			int n = Y_Array.Length * 2;

			// Adds one series to the chart, and s is its zero-based index. A chart with 3 series
			// goes to 4, so s = 3.
			chart1.Data.Series++;
			int s = chart1.Data.Series - 1;

			// The range starts from the current axis bounds, so the checks below can only widen
			// the axes, never shrink them.
			double overallXmin = chart1.AxisX.Min;
			double overallYmin = chart1.AxisY.Min;
			double overallYmax = chart1.AxisY.Max;
			double overallXmax = chart1.AxisX.Max;

			double [ ] X_Array2 = null;
			double [ ] Y_Array2 = null;

			chart1.Antialiasing = false;

			for (int i = 0; i < n; i++) {
				PadArray(n , double.NaN , X_Array , out X_Array2);
				PadArray(n , double.NaN , Y_Array , out Y_Array2);

				chart1.Points[s , i].PointLabels.Visible = false;

				chart1.Data.Y[s , i] = Y_Array2[i];
				chart1.Data.X[s , i] = X_Array2[i];
				
				if ( !Double.IsNaN( Y_Array2[i] ) && Y_Array2[i] < 1.0E+31 ) {
					if ( !Double.IsNaN( Y_Array2[i] ) && Y_Array2[i] < overallYmin ) {
						overallYmin = Y_Array2[i]; //it can be negative
					}
					if ( !Double.IsNaN( Y_Array[i] ) && Y_Array2[i] > overallYmax ) {
						overallYmax = Y_Array2[i];
					}
				}
				if ( !Double.IsNaN( X_Array2[i] ) && X_Array2[i] < 1.0E+31 ) {
					if ( !Double.IsNaN( X_Array2[i] ) && X_Array2[i] < overallXmin ) {
						overallXmin = X_Array2[i]; //it can be negative
					}
					if ( !Double.IsNaN( X_Array2[i] ) && X_Array2[i] > overallXmax ) {
						overallXmax = X_Array2[i];
					}
				}
			}

			chart1.Series[s].Gallery = Gallery.Curve;
			chart1.Series[s].Color = color;
			chart1.Series[s].MarkerShape = MarkerShape.None;
			chart1.Series[s].PointLabels.Visible = false;
			chart1.Series[s].Line.Style = System.Drawing.Drawing2D.DashStyle.Solid;


			RemoveZeroGridline(chart1);

			// An axis is pushed out by one twentieth of the range. With X from 0 to 100 and an
			// axis max of 90, the new max is 100 + 5 = 105.
			if ( overallXmax > chart1.AxisX.Max ) {
				SetXmax ( chart1 , overallXmax + ( overallXmax - overallXmin ) / 20.0 );
			}
			if ( overallXmin < chart1.AxisX.Min ) {
				SetXmin ( chart1 , overallXmin
					- ( overallXmax - overallXmin ) / 20.0 );
			}
			if ( overallYmax > chart1.AxisY.Max ) {
				SetYmax ( chart1 , overallYmax + ( overallYmax - overallYmin ) / 20.0 );
			}
			if ( overallYmin < chart1.AxisY.Min ) {
				SetYmin ( chart1 , overallYmin - ( overallYmax - overallYmin ) / 20.0 );
			}

			ChangeYaxisPrecision(chart1 , overallYmax - overallYmin );
			ChangeXaxisPrecision(chart1 , overallXmax - overallXmin );
			//Set the axis to not have labels.

			chart1.AxisX.Style = AxisStyles.NoLabels;
			chart1.AxisY.Style = AxisStyles.NoLabels;

			// The curve's label sits at the middle input point. For example, 5 points use index 2
			// and 4 points use index 1.
			double lineMidX = (Double)chart1.Data.X[s , ( num_points - 1 ) / 2];
			double lineMidY = (Double)chart1.Data.Y[s , ( num_points - 1 ) / 2];

			// The label is skipped only for null, so an empty string is still passed to Add_Label.
			if ( label_text != null ) {
				Add_Label(chart1 , lineMidX , lineMidY , label_text , color);
			}
			chart1.Refresh();
		}

		/// <summary>
		/// Adds a two-point series of width 2 from (x1,y1) to (x2,y2), with no markers and no point
		/// labels.
		/// </summary>
		public void draw_Line(DravoTec.WinForms.Chart chart1 , double x1 , double y1 , double x2 , double y2 , string label , System.Drawing.Drawing2D.DashStyle style , System.Drawing.Color color) {
			chart1.Refresh();
			chart1.Data.Series++;
			int s = chart1.Data.Series - 1;

			chart1.Series[s].Gallery = Gallery.Lines;
			chart1.Series[s].Line.Style = style;
			chart1.Series[s].Line.Width = 2;
			chart1.Series[s].Color = color;
			chart1.Series[s].MarkerShape = MarkerShape.None;
			chart1.Series[s].PointLabels.Visible = false;

			chart1.Data.Y[s , 0] = y1;
			chart1.Data.Y[s , 1] = y2;

			chart1.Data.X[s , 0] = x1;
			chart1.Data.X[s , 1] = x2;
			chart1.Points[s , 0].Tag = "";
			chart1.Points[s , 1].Tag = "";

			chart1.Points[s , 1].PointLabels.Format = "%L";

			//We have to make sure an x-axis lable isn't printed.
			if ( label != "" && LabelFlag ) {
				Add_Label(chart1 , ( x2 + x1 ) / 2.0 , ( y2 + y1 ) / 2.0 , label , color);
				LabelFlag =false;
			}
			else if ( label != "" ) {
				Add_Label(chart1 , ( x2 + x1 ) / 2.0 , ( y2 + y1 ) / 2.0 , label , color);
				LabelFlag = true; //this should not be needed.
			}
		}

		//Reads the studies from the Legend and converts them into Statistical.Studies for the graph.
		private void setChart(DravoTec.WinForms.Chart chart1 , AnalysisStudy Legend) {
			//Initialize the chart here and then pass the base back out.
			this.chart1 = chart1;
			statistics1 = new DravoTec.WinForms.Statistical.Statistics();
			statistics1.Studies.Clear();
			statistics1.Chart = chart1;

			chart1.AllSeries.MarkerSize = 2;
			chart1.Highlight.Enabled = true;
			chart1.Gallery = Gallery.Scatter;

			chart1.LegendBox.Visible = false;
			chart1.Data.Clear();
			chart1.Series.Clear();
			chart1.DataGrid.ReadOnly = false;

			if ( Legend != null ) {
				statistics1.LegendBox.Visible = true;
				statistics1.LegendBox.BackColor = System.Drawing.Color.Wheat;
				SetAnalysisStudy ( ref statistics1 , Legend );
			}
		}

		/// <summary>
		/// Works like the Q-Q build, but nv uses only the X and Y counts, no series text is set and
		/// no regression study is added.
		/// </summary>
		private void Build_Regression_Plot(DravoTec.WinForms.Chart chart1) {
			double overallXmin = System.Double.MaxValue;
			double overallYmin = System.Double.MaxValue;
			double overallYmax = System.Double.MinValue;
			double overallXmax = System.Double.MinValue;

			int xLen = objXData.Length;
			int yLen = objYData.Length;
			// For example, 4 X arrays and 3 Y arrays give nv = 3. Extra arrays on either side are
			// not drawn.
			nv = ProLib.GraphLib.Minimum(xLen, yLen);

			for(int i = 0; i < nv; i++) {
				if(objXData[i] != null) {
					double[] varX = (double[])objXData[i];
					if(objYData[i] != null) {
						double[] varY = (double[])objYData[i];
						int varLen = ProLib.GraphLib.Minimum(varX.Length, varY.Length);
						double[] dmyArray = null;
						if(objDxyData != null) {
							int nDmy = 0;
							if(objDxyData[i] != null) {
								dmyArray = (double[])objDxyData[i];
								nDmy = dmyArray.Length;
								// A detect array shorter than the data cuts the series to its
								// length and logs a warning. For example, 8 data pairs with 5
								// detect values draw 5 points.
								if(nDmy < varLen) {
									LogMessage.LogWarning("Problem with data and the number detect values! Only " + nDmy.ToString() + " values displayed!");
									varLen = nDmy;
								}
							}
						}

						// Read once before the loop, so changing point 0's size does not affect
						// the size applied to later points.
						short markerSize = chart1.Points[i, 0].MarkerSize;
						//adds this in case the first detect is 0 or 1.
						chart1.Data.Y[i, 0] = System.Double.NaN;
						chart1.Data.X[i, 0] = System.Double.NaN;

						for(int j = 0; j < varLen; j++) {
							// NaN or any value at or above 1.0E+31 is stored as NaN, leaving a
							// gap, and such values also never move the overall range below.
							if(double.IsNaN(varY[j]) || varY[j] >= 1.0E+31) {
								chart1.Data.Y[i, j] = System.Double.NaN;
							} else {
								chart1.Data.Y[i, j] = varY[j];
							}
							if(double.IsNaN(varX[j]) || varX[j] >= 1.0E+31) {
								chart1.Data.X[i, j] = System.Double.NaN;
							} else {
								chart1.Data.X[i, j] = varX[j];
							}
							//until here there is no subset
							if(varY[j] < 1.0E+31) {
								if((double.IsNaN(varY[j]) == false) && varY[j] < overallYmin) {
									overallYmin = varY[j]; //it can be negative
								}
								if((double.IsNaN(varY[j]) == false) && varY[j] > overallYmax) {
									overallYmax = varY[j];
								}
							}
							if(varX[j] < 1.0E+31) {
								if((double.IsNaN(varX[j]) == false) && varX[j] < overallXmin) {
									overallXmin = varX[j]; //it can be negative
								}
								if((double.IsNaN(varX[j]) == false) && varX[j] > overallXmax) {
									overallXmax = varX[j];
								}
							}

							//To set Not-detect as a inverse triangle point. 
							if(dmyArray != null && dmyArray[j] == 0.0) {
								chart1.Points[i, j].MarkerSize = (short)(markerSize - 1);
								chart1.Points[i, j].MarkerShape = MarkerShape.InvertedTriangle;
							} else {
								chart1.Points[i, j].MarkerSize = markerSize;
							}
						}
					}
				}
			}

			// The value returned by the Y-axis adjustment feeds SetYaxisPrecision, and the one
			// from the X-axis adjustment feeds SetGOF_XaxisPrecision.
			double minX = AdjustSetYaxisRange(chart1, overallYmin, overallYmax);
			double yAxisRange = AdjustSetXaxisRange(chart1, overallXmin, overallXmax);

			SetYaxisPrecision(chart1, minX);
			SetGOF_XaxisPrecision(chart1, yAxisRange);

			//display the order of variables when more than one variable
			if(nv > 1) {
				chart1.LegendBox.Visible = true;
			}

			//What do you want to do when one or more points are selected with mouse-click
			GraphicsClassRegression previous;
			// The earlier instance's handler is detached before Add, because
			// ConditionalWeakTable.Add throws on a key that is already present and two handlers
			// would both react to one click.
			if ( handlerOwners.TryGetValue(chart1 , out previous) ) {
				chart1.UserCommand -= new DravoTec.WinForms.CommandUIEventHandler(previous.UserCommand_Handler_Switch);
				handlerOwners.Remove(chart1);
			}
			handlerOwners.Add(chart1 , this);
			chart1.UserCommand += new DravoTec.WinForms.CommandUIEventHandler(this.UserCommand_Handler_Switch);
		}

		/// <summary>
		/// Labels every point in the first nv series with its Y value formatted by SForm.get_String
		/// and trimmed. The count per series is the shorter of the X and Y lengths.
		/// </summary>
		private void Label_Points(ref Command labelPoints) {
			//Add numbers to the plot when each point was selected.
			for (int i = 0; i < nv; i++) {
				if (objXData[i] != null) {
					double [ ] varX = (double [ ])objXData[i];
					if (objYData[i] != null) {
						double [ ] varY = (double [ ])objYData[i];
						int varLen = ProLib.GraphLib.Minimum(varX.Length , varY.Length);
						for (int j = 0; j < varLen; j++) {
							//show point labels as values for Y
							chart1.Points[i , j].PointLabels.Format = "%L";
							chart1.Points[i , j].Text = ProLib.SForm.get_String(false , varY [ j ]).Trim();
							chart1.Points[i , j].PointLabels.Visible = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Hides the labels that Label_Points showed, leaving each point's text in place for the
		/// next Label Points.
		/// </summary>
		private void Clear_Labels(ref Command clearLabels) {

			for(int i = 0; i < nv; i++) {
				if(objXData[i] != null) {
					double[] varX = (double[])objXData[i];
					if(objYData[i] != null) {
						double[] varY = (double[])objYData[i];
						int varLen = ProLib.GraphLib.Minimum(varX.Length , varY.Length);

						for(int j = 0; j < varLen; j++) {
							//clear all point labels as values for Y
							chart1.Points[i , j].PointLabels.Visible = false;
						}
					}
				}
			}
		}
	}
}
