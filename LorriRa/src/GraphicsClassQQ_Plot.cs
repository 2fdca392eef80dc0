/*
 * Draws a Q-Q scatter plot of one or more paired X/Y series on a DravoTec chart. Points that a
 * detect array marks with 0.0 are shown as smaller inverted triangles. Each constructor resets the
 * chart and its statistics legend in setChart, adds the Label Points and Clear Labels menu items,
 * and then calls Build_QQ_Plot. That method copies the inputs, fills the chart data, fits both
 * axes, adds a regression study line and attaches the command handler. The static table keeps one
 * registered plot per chart, so a newer plot takes over the menu commands of an older one on the
 * same chart.
 */
namespace LorriRa {
	using System;

	using DravoTec.WinForms;
	using DravoTec.WinForms.Statistical ;

	using SysaVo.WebForms;

	public class GraphicsClassQQ_Plot : GraphicsClassBase {
		DravoTec.WinForms.Chart chart1;

		/// <summary>
		/// Number of series drawn, set in Build_QQ_Plot. Label_Points and Clear_Labels loop up to
		/// it, so it has to be set before any menu command is handled.
		/// </summary>
		int nv;

		string[] varNames;
		/// <summary>
		/// Filled in Build_QQ_Plot by copying element by element from the base arrays. Only the
		/// outer array is new; each slot still refers to the same per-series array.
		/// </summary>
		object[] objX;
		object[] objY;
		object[] objDXY;

		DravoTec.WinForms.Statistical.Statistics statistics1;
		private Command labelPoints;
		private Command clearLabels;
		private Command ShowRegress;

		/// <summary>
		/// Regression study created in Build_QQ_Plot on statistics1. It is passed by ref to
		/// Show_Regression_Line when command 2116 arrives.
		/// </summary>
		DravoTec.WinForms.Statistical.StudyLine sl1;

		// The Q-Q plot whose command handler is currently attached to each chart.
		private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<DravoTec.WinForms.Chart , GraphicsClassQQ_Plot> plotOnChart =
			new System.Runtime.CompilerServices.ConditionalWeakTable<DravoTec.WinForms.Chart , GraphicsClassQQ_Plot>();

		/// <summary>
		/// Order matters here: setChart clears the chart and creates statistics1 before
		/// Build_QQ_Plot adds data and the regression study to it.
		/// </summary>
		public GraphicsClassQQ_Plot(DravoTec.WinForms.Chart chart1, string title , string xLabel , string yLabel , string [ ] varNames , bool slopeline_flag ,
			AnalysisStudy Legend , object [ ] objXData , object [ ] objYData)
			: base (chart1 , title , xLabel , yLabel , varNames , objXData , objYData) {
			//the slopeline_flag wasn't used.  But I'll keep it as a parameter in case the P-P plot is used and the slopeline is added.

			setChart (chart1 , Legend);
			Context_Menu_Setup(chart1);
			// These ids are the CommandId values that UserCommand_Handler_Switch dispatches on, so
			// changing an id here means changing the matching case.
			Add_Text_Only_Context_Menu_Item(chart1 , 2118 , 8 , "Label Points" , ref this.labelPoints);
			Add_Text_Only_Context_Menu_Item (chart1 , 2117 , 9 , "Clear Labels" , ref this.clearLabels);

			Build_QQ_Plot(chart1);
		}

		/// <summary>
		/// Same as the other constructor, but it also passes one detect array per series, which
		/// Build_QQ_Plot uses for marker shapes and for truncating series.
		/// </summary>
		public GraphicsClassQQ_Plot(DravoTec.WinForms.Chart chart1 , string title, string xLabel , string yLabel , string [ ] varNames , bool slopeline_flag ,
			AnalysisStudy Legend , object [ ] objXData , object [ ] objYData , object [ ] objDxyArry)
			: base (chart1 , title , xLabel , yLabel , varNames , objXData , objYData , objDxyArry) {
			//the slopeline_flag wasn't used.  But I'll keep it as a parameter in case the P-P plot is used and the slopeline is added.

			setChart (chart1 , Legend);
			Context_Menu_Setup(chart1);
			Add_Text_Only_Context_Menu_Item(chart1 , 2118 , 8 , "Label Points" , ref this.labelPoints);
			Add_Text_Only_Context_Menu_Item (chart1 , 2117 , 9 , "Clear Labels" , ref this.clearLabels);

			Build_QQ_Plot(chart1);
		}

		/// <summary>
		/// Runs for each UserCommand the chart raises while this instance is the one registered in
		/// plotOnChart. Ids without a case are ignored.
		/// </summary>
		private void UserCommand_Handler_Switch (object sender , CommandUIEventArgs e) {
			switch ( e.CommandId ) {
				case 2118:
					Label_Points ( ref this.labelPoints );
					break;
				case 2117:
					Clear_Labels ( ref this.clearLabels );
					break;
				case 2116:
					Show_Regression_Line(ref this.ShowRegress , ref this.sl1);
					break;
			}
		}

		/// <summary>
		/// Empties the shared chart of all series and data and applies scatter defaults. The main
		/// legend box is turned back on only by Build_QQ_Plot when more than one series is drawn.
		/// </summary>
		void setChart(DravoTec.WinForms.Chart chart1, AnalysisStudy asLegend) {

			this.chart1 = chart1;
			chart1.Series.Clear();
			chart1.Data.Clear();

			chart1.LegendBox.Visible = false;
			chart1.DataGrid.ReadOnly = false;
			chart1.AllSeries.MarkerSize = 2;
			chart1.Highlight.Enabled = true;
			chart1.Gallery = Gallery.Scatter;

			// A new Statistics object is built on every call and bound to the chart, so only the
			// studies added afterwards (legend items and the regression line) belong to this plot.
			statistics1 = new DravoTec.WinForms.Statistical.Statistics();
			statistics1.Studies.Clear();
			statistics1.Chart = chart1;
			if(asLegend != null) {
				statistics1.LegendBox.Visible = true;
				statistics1.LegendBox.BackColor = System.Drawing.Color.Wheat;
				LoadAS(asLegend);
			}
		}

		private void Build_QQ_Plot(DravoTec.WinForms.Chart chart1) {
			// Each minimum starts at the largest double and each maximum at the smallest double,
			// so the first valid value replaces it. With no valid value, these extremes reach the
			// axis methods unchanged.
			double overallYmin = System.Double.MaxValue;
			double overallYmax = System.Double.MinValue;
			double overallXmin = System.Double.MaxValue;
			double overallXmax = System.Double.MinValue;

			//Get the length to compare the points (x,y).
			int xLen = objXData.Length;
			int yLen = objYData.Length;
			int labLen = Names.Length;
			int nDXY = 0;
			// Only as many series as the shortest of the three arrays are drawn. For example, 3 X
			// arrays, 2 Y arrays and 3 names give nv = 2.
			nv = ProLib.GraphLib.Minimum(xLen , yLen , labLen);
			objX = new object [xLen];

			for (int i = 0; i < xLen; i++) {
				objX[i] = objXData[i];
			}
			objY = new object [yLen];
			for (int i = 0; i < yLen; i++) {
				objY[i] = objYData[i];
			}
			varNames = new string [labLen];
			for (int i = 0; i < labLen; i++) {
				varNames [i] = Names [i];
			}

			//detect portion
			if (objDxyData != null) {
				nDXY = objDxyData.Length;
				objDXY = new object [objDxyData.Length];
				for (int i = 0; i < nDXY; i++) {
					objDXY[i] = objDxyData[i];
				}
			}

			// A series whose X or Y array is null is skipped entirely, and its series text is not
			// set either.
			for (int i = 0; i < nv; i++) {
				if (objXData[i] != null) {
					double [ ] varX = (double [ ])objXData[i];
					if (objYData[i] != null) {
						double [ ] varY = (double [ ])objYData[i];
						int varLen = ProLib.GraphLib.Minimum(varX.Length , varY.Length);
						double [ ] dmyArray = null;
						if (objDxyData != null) {
							int nDmy = 0;
							if (objDxyData[i] != null) {
								dmyArray = (double [ ])objDxyData [ i ];
								nDmy = dmyArray.Length;
								// A short detect array truncates the series. For example, 10 X
								// values, 8 Y values and 5 detect values give varLen 8, then 5,
								// and a warning is logged.
								if (nDmy < varLen) {
									LogMessage.LogWarning("Problem with " + Names [ i ] + " data and the number detect values! Only " + nDmy.ToString() + " values displayed!");
									varLen = nDmy;
								}
							}
						}

						// The size is read once, before any point changes, so shrinking point 0
						// below cannot feed back into the size used for later points.
						short markerSize = chart1.Points[i , 0].MarkerSize;
						//adds this in case the first detect is 0 or 1.
						chart1.Data.Y[i , 0] = System.Double.NaN;
						chart1.Data.X[i , 0] = System.Double.NaN;
						for (int j = 0; j < varLen; j++) {
							// NaN or any value at or above 1.0E+31 is stored as NaN, which leaves
							// a gap at that point.
							if (double.IsNaN(varY[j]) || varY[j] >= 1.0E+31) {
								chart1.Data.Y[i , j] = System.Double.NaN;
							} else {
								chart1.Data.Y[i , j] = varY[j];
							}
							if (double.IsNaN(varX[j]) || varX[j] >= 1.0E+31) {
								chart1.Data.X[i , j] = System.Double.NaN;
							} else {
								chart1.Data.X[i , j] = varX[j];
							}
							//until here there is no subset
							if (varY[j] < 1.0E+31) {
								if ((double.IsNaN(varY[j]) == false) && varY[j] < overallYmin) {
									overallYmin = varY[j]; //it can be negative
								}
								if ((double.IsNaN(varY[j]) == false) && varY[j] > overallYmax) {
									overallYmax = varY[j];
								}
							}
							if (varX[j] < 1.0E+31) {
								if ((double.IsNaN(varX[j]) == false) && varX[j] < overallXmin) {
									overallXmin = varX[j]; //it can be negative
								}
								if ((double.IsNaN(varX[j]) == false) && varX[j] > overallXmax) {
									overallXmax = varX[j];
								}
							}

							//To set Not-detect as a inverse triangle point. 
							if (dmyArray != null && dmyArray [ j ] == 0.0) {
								chart1.Points[i , j].MarkerSize = ( short ) ( markerSize - 1 );
								chart1.Points[i , j].MarkerShape = MarkerShape.InvertedTriangle;
							}
							else {
								chart1.Points[ i , j].MarkerSize = markerSize;
							}
						}
						chart1.Series[i].Text = varNames[i];
					}
				}
			}

			// The value returned by the Y-axis adjustment feeds SetYaxisPrecision, and the one
			// from the X-axis adjustment feeds SetGOF_XaxisPrecision.
			double minX = AdjustSetYaxisRange(chart1 , overallYmin , overallYmax );
			double yAxisRange = AdjustSetXaxisRange(chart1 , overallXmin , overallXmax );

			SetYaxisPrecision(chart1 , minX );			
			SetGOF_XaxisPrecision(chart1 , yAxisRange);

			// The study is added to statistics1, which setChart bound to this chart, so the
			// regression line is drawn over the plotted series.
			sl1 = (StudyLine)statistics1.Studies.Add(Analysis.Regression);
			sl1.Line.Color = System.Drawing.Color.Blue;
			sl1.Visible = true;

			//display the order of variables when more than one variable
			if(nv > 1) {
				chart1.LegendBox.Visible = true;
			}

			//What do you want to do when one or more points are selected with mouse-click
			GraphicsClassQQ_Plot previousPlot;
			// ConditionalWeakTable.Add throws if the key is already present, so the earlier entry
			// is removed first. Detaching the earlier plot's handler stops two plots from acting
			// on one menu click.
			if (plotOnChart.TryGetValue(chart1 , out previousPlot)) {
				chart1.UserCommand -= new DravoTec.WinForms.CommandUIEventHandler(previousPlot.UserCommand_Handler_Switch);
				plotOnChart.Remove(chart1);
			}
			plotOnChart.Add(chart1 , this);
			chart1.UserCommand += new DravoTec.WinForms.CommandUIEventHandler(this.UserCommand_Handler_Switch);
		}

		/// <summary>
		/// Gives every point of the first nv series a visible label showing its Y value as text
		/// from SForm.get_String, trimmed. Here varLen is just the shorter of the X and Y lengths.
		/// </summary>
		private void Label_Points (ref Command labelPoints) {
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
		/// Only hides the labels. The text set by Label_Points stays on the points until a later
		/// Label Points overwrites it.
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

		//convert the AnalysisStudy to Statistical.Studies
		private void LoadAS(AnalysisStudy Legend) {
			// Items are turned into studies in list order, and items of any other type are
			// skipped. NAME_VALUE shows dataValue with 4 decimals, NAME_INT shows intValue with 0
			// decimals, MESSAGE shows text only, and BLANK_LINE becomes a custom study with the
			// item's text.
			foreach(ITEMS temp in Legend.list) {
				if(temp.type == LEGENDTYPE.BLANK_LINE) {
					StudyCustom sc = new StudyCustom(1 , temp.text);
					statistics1.Studies.Add(sc);
				}
				if(temp.type == LEGENDTYPE.NAME_VALUE) {
					Study sc = new Study(StudyType.Value , 0);
					sc.Text = temp.text;
					sc.Value = temp.dataValue;
					sc.Decimals = 4; //4-decimals
					statistics1.Studies.Add(sc);
				}
				if(temp.type == LEGENDTYPE.MESSAGE) {
					Study sc_text = new Study(StudyType.Value , 0);
					sc_text.Text = temp.text;
					statistics1.Studies.Add(sc_text);
				}
				if(temp.type == LEGENDTYPE.NAME_INT) {
					Study sc = new Study(StudyType.Value , 0);
					sc.Text = temp.text;
					sc.Value = (double)temp.intValue;
					sc.Decimals = 0; //0-decimals
					statistics1.Studies.Add(sc);
				}
			}
		}
	}
}
