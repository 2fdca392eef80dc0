using System;
using ProLib;
using FarPoint.Excel;

namespace LorriRa
{
	/// <summary>
	/// This partial class continues the code from Formatter.cs
	/// grouping the functions having to do with QQ Plots.
	/// </summary>
	public partial class Formatter
	{
		/// <summary>
		/// Draws one Q-Q plot window per selected X column; with a group column it overlays one
		/// series per selected group item, otherwise each column gets its own window. Nondetects
		/// are handled by DL_Code: 1 plots reported values, 2 plots half of them, anything else
		/// drops them.
		/// </summary>
		public void QQ_Plot_wNDs( ISelectedData selectedData )
		{
			int DL_Code = (int)varValTable[ VAR.i_GF_QQ_WNDS_DL2_CODE ];

			// Group Flag. Is group requested or not
			bool GrpFlag = (bool)this.varValTable[ VAR.b_GF_QQ_WNDS_GRP_FLAG ];

			// whether to include slope/hiline
			bool slopeLine = ( bool )this.varValTable[VAR.b_GF_QQ_WNDS_SLOPELINE];

			// when group flag is on, this is the grouping column
			int GrpCol = selectedData.GetGroupColVar( );

			// X columns being analyzed, w/o group
			int[] xSelectedIndices = selectedData.GetXSelectedColIndices();

			// The corresponding detect columns (may be -1)
			int[] detectSelectedIndices = selectedData.GetDetectColIndices();

			// These are the five strings that comprise the text in the QQPlot output.
			string xLabel = "";
			string yLabel = "Theoretical Quantiles (Standard Normal)\r\nNDs Displayed with Inverted Triangle";
			string outputTitle = "";
			string graphTitleStart = "Q-Q Plot for ";
			string dlCodeLine = "";
			// Any DL_Code other than 1 or 2 falls to the default branch, matching the default case
			// in QQ_Plot_wNDs_Results, so the title always agrees with how the data were treated.
			switch( DL_Code )
			{
				case 1: dlCodeLine = "\r\nReported values used for nondetects"; break;
				case 2: dlCodeLine = "\r\nHalf of the reported values used for nondetects"; break;
				default: dlCodeLine = "\r\nNondetects not displayed"; break;
			}

			// Both conditions are needed: a set group flag with GrpCol below zero has no column to
			// split by and takes the ungrouped path.
			if( GrpFlag && GrpCol >= 0 )
			{
				string groupColName;
				string[] groupColData = null;
				string[] groupItems = selectedData.GetSelectedGroupItems();

				string[] xDataNames;
				object[] xData, detectData;

				// This code executes when the group flag is true.
				dal.GetData( xSelectedIndices, detectSelectedIndices, -1, out xData, out detectData, out xDataNames, out _, true );
				dal.GetGroupColumn( GrpCol, out groupColData, out groupColName );

				int numOfCols = xData.Length;
				int numGroupItems = groupItems.Length;
				for( int xIndex = 0; xIndex < numOfCols; xIndex++ )
				{
					// The cast assumes GetData returns each column as double[] and that detectData
					// lines up index for index with xData.
					double[] xArray = (double[])xData[xIndex];
					double[] detectArray = (double[])detectData[xIndex];

					// We will want a graph for each group item. An example is
					// an X column like Concentration cut up by BldgNum. There is
					// one Q-Q Plot per building
					object[] xAry = new object[numGroupItems];
					object[] yAryButton = new object[numGroupItems];
					object[] detectAry = new object[numGroupItems];
					AnalysisStudy study = new AnalysisStudy();
					outputTitle = graphTitleStart + xDataNames[xIndex] + dlCodeLine;
					xLabel = xDataNames[xIndex];

					for( int grpItem = 0; grpItem < numGroupItems; grpItem++ )
					{
						// The X and detect vectors are split with the same group item and group
						// column, so their rows stay paired within each group.
						double[] xCategoryArray = MatVec.get_Group_Data_Vector_From_Full_Data_Vector( xArray.Length, groupItems[grpItem], groupColData, xArray );
						double[] detectCategoryArray = MatVec.get_Group_Data_Vector_From_Full_Data_Vector( detectArray.Length, groupItems[grpItem], groupColData, detectArray );
						double[] dxyArray;	// dxyArray has X's in first part, Y's in second
						double[] x;	// x's
						double[] y;	// y's
						string[] resultsArray;
						QQ_Plot_wNDs_Results( DL_Code, xCategoryArray, detectCategoryArray, out x, out y, out dxyArray, out resultsArray );

						// A group with fewer than two values is skipped even if plot arrays came
						// back, since a single point gives no slope or correlation.
						if( x == null || x.Length == 0 || y == null || y.Length == 0 || resultsArray == null || xCategoryArray.Length < 2)
						{
							LogMessage.LogWarning( "Encountered problems with data Variable " + xDataNames[ xIndex ] + " in: " + groupItems[ grpItem ] + ". Check the data!" );
							// detectAry is left as it is here, so it keeps a null slot for a
							// skipped group.
							xAry[ grpItem ] = null;
							yAryButton[ grpItem ] = null;
						}
						else
						{
							xAry[ grpItem ] = x;
							yAryButton[ grpItem ] = y;
							detectAry[ grpItem ] = dxyArray;
							// Titles and messages go into the study only for plotted groups, so
							// the summary list follows the series that are drawn.
							study.AddTitle( groupItems[ grpItem ] );
							for( int i = 0; i < resultsArray.Length; i++ )
								study.AddMessage( resultsArray[ i ] );
						}
					} // for grp_item = 0 to Ngrop_items

					// Removing nulls shifts later series down, so the labels and detect vectors of
					// the plotted groups are gathered in the same order to stay in line.
					string[] plotItems = new string[ numGroupItems ];
					object[] plotDetects = new object[ numGroupItems ];
					int numPlotted = 0;
					for( int g = 0; g < numGroupItems; g++ )
					{
						if( xAry[ g ] == null ) continue;
						plotItems[ numPlotted ] = groupItems[ g ];
						plotDetects[ numPlotted++ ] = detectAry[ g ];
					}
					Array.Resize( ref plotItems, numPlotted );
					Array.Resize( ref plotDetects, numPlotted );
					xAry = MatVec.get_Object_Vector_Without_Null_Values( xAry );
					yAryButton = MatVec.get_Object_Vector_Without_Null_Values( yAryButton );
					Graph graph = (Graph)WindowGenerator.GetInstance().CreateWindow( WINDOW_TYPE.GRAPH, "QQ Plot wND" );
					_ = new GraphicsClassQQ_Plot( graph.Chart1, outputTitle, yLabel, xLabel, plotItems, slopeLine, study, xAry, yAryButton, plotDetects );
					graph.Show();
					LogMessage.LogInformation( "QQ Plot wNDs Graph Completed!" );
				} // for xIndex = 0 to numOfCols

				return;
			}
			else     // when there is no group
			{
				// GrpCol is passed here although the grouped path passes -1; the label built below
				// reads detectDataNames as the group name when GrpCol is not -1.
				dal.GetData( xSelectedIndices, detectSelectedIndices, GrpCol, out var xData, out var detectData, out var xDataNames, out var detectDataNames, true );
				object[] xAry = new object[ 1 ];
				object[] yAryButton = new object[ 1 ];
				object[] detectAry = new object[ 1 ];
				// These one-element arrays are reused for every column; each window gets the same
				// array objects, refilled on the next pass.
				string[] groupItems = new string[ 1 ];

				for( int xIndex = 0; xIndex < xData.Length; xIndex++ )
				{
					double[] xArray = (double[])xData[ xIndex ];
					double[] detectArray = (double[])detectData[xIndex];

					// With no group column the label is just the column name plus detectDataNames;
					// otherwise the second name is wrapped in parentheses.
					groupItems[ 0 ] = xDataNames[ xIndex ] + ( GrpCol == -1 ? "" : " (" ) + detectDataNames[ xIndex ] + ( GrpCol == -1 ? "" : ")" );
					QQ_Plot_wNDs_Results( DL_Code, xArray, detectArray, out double[] x, out double[] y, out double[] dxyArray, out string[] resultsArray );

					// The study is built before the empty check, but it is dropped when the column
					// is skipped, because no window is made for it.
					AnalysisStudy study = new AnalysisStudy();
					study.AddTitle( groupItems[ 0 ] );
					for( int i = 0; i < resultsArray.Length; i++ )
						study.AddMessage( resultsArray[ i ] );

					if( x == null || x.Length == 0 )
					{
						LogMessage.LogWarning( "Encountered problems with data in: " + groupItems[ 0 ] + ". Check the data!" );
						continue;
					}
					else
					{
						xAry[0] = x;
						yAryButton[ 0 ] = y;
						detectAry[ 0 ] = dxyArray;
						outputTitle = graphTitleStart + groupItems[ 0 ] + dlCodeLine;
						xLabel = groupItems[ 0 ];
					}

					Graph graph = ( Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "QQ Plot wNDs");
					_ = new GraphicsClassQQ_Plot( graph.Chart1, outputTitle, yLabel, xLabel, groupItems, slopeLine, study, xAry, yAryButton, detectAry );
					graph.Show();
					LogMessage.LogInformation( "QQ Plot wNDs Graph Completed!" );
				}
			}
		}

		//===============================================================================
		//===============================================================================
		//===============================================================================
		private void QQ_Plot_wNDs_Results( int DL_Code, double[] raw_data, double[] raw_detects,
										   out double[] xArray, out double[] yArray, out double[] dxyArray, out string[] resultsArray )
		{
			// This removes the missing data and returns the full data and its detect/nondetect indicators.
			ProLib.DC.DataFix( raw_data, raw_detects, out int N1, out double[] xrawData, out double[] detects, out _ );

			// This removes the non-detect values and returns the detect data and its detect/nondetect indicators.
			double[] raw_detect_sample = ProLib.NDStat.get_Detection_Array( N1, xrawData, detects );

			// N counts detected values only; it sizes the plot in the default case, while N1
			// covers all values in cases 1 and 2.
			int N;
			double Mean, Sd;
			int Nd = 0;
			// Provided we have detect data, compute mean and Sd.
			if( raw_detect_sample == null )
			{
				N = 0;
				Mean = Sd = double.NaN;
				Nd = 0;
			}
			else
			{
				N = raw_detect_sample.Length;
				Nd = ProLib.NDStat.get_Detect_Count( N1, detects );
				Mean = ProLib.GStat.calc_Mean( N, raw_detect_sample );
				Sd = ProLib.GStat.calc_Standard_Deviation( N, Mean, raw_detect_sample );
			}

			int Nnd = ProLib.NDStat.get_Nondetect_Count( N1, detects );
			// For each DL_CODE, we take care not to write null values to a file for nondetects.
			double[] results_data;
			double slope, intercept, r;
			switch( DL_Code )
			{
				case 1: // DL = Reported value
					{
						// This vector will have a value from the raw data for every element.
						results_data = xrawData;
						// dxyArray is the detects array itself, not a copy, so dualsort puts the
						// indicators in the same order as the sorted values and each point keeps
						// its detect flag.
						dxyArray = detects;
						ProLib.Sort.dualsort( 0, N1 - 1, results_data, dxyArray );

						// The x-ordinates for a Q-Q plot are known, even when a data value must
						// be approximate. Hence, we can just use the full list.
						xArray = ProLib.GOF.get_Full_QQ_X_Array( N1 );
						yArray = ProLib.GOF.get_Full_QQ_Y_Array( N1, results_data );
						slope = ProLib.GOF.calc_Raw_QQ_Slope( N1, yArray );
						intercept = ProLib.GOF.calc_Raw_QQ_Intercept( N1, yArray );
						r = ProLib.GOF.calc_Raw_QQ_Correlation_Coefficient( N1, yArray );
						break;
					} // case 1

				case 2: // DL = Half Total Data
					{
						// This vector will have a value from the raw data for every element.
						results_data = ProLib.MatVec.get_DL2_Vector( N1, xrawData, detects );
						dxyArray = detects;
						// sort the sample (obs + 1/2 DL) and keep track of the detection vector also
						ProLib.Sort.dualsort( 0, N1 - 1, results_data, dxyArray );

						xArray = ProLib.GOF.get_Full_QQ_X_Array( N1 );
						yArray = ProLib.GOF.get_Full_QQ_Y_Array( N1, results_data );
						slope = ProLib.GOF.calc_Raw_QQ_Slope( N1, yArray );
						intercept = ProLib.GOF.calc_Raw_QQ_Intercept( N1, yArray );
						r = ProLib.GOF.calc_Raw_QQ_Correlation_Coefficient( N1, yArray );
						break;
					}

				default: // Nondetects not displayed
					{
						// Only the detected values are used.
						results_data = ProLib.NDStat.get_Detection_Array( N1, xrawData, detects );
						// No indicator vector is returned, since every plotted point is a detect.
						dxyArray = null;
						// sorting the sample obs will give the correct Expected values also
						ProLib.Sort.bobsort( results_data, 0, N - 1 );

						// X quantiles depend only on the count, so they are made for N detects,
						// not N1.
						xArray = ProLib.GOF.get_Full_QQ_X_Array( N );
						yArray = ProLib.GOF.get_Full_QQ_Y_Array( N, results_data );
						slope = ProLib.GOF.calc_Raw_QQ_Slope( N, yArray );
						intercept = ProLib.GOF.calc_Raw_QQ_Intercept( N, yArray );
						r = ProLib.GOF.calc_Raw_QQ_Correlation_Coefficient( N, yArray );
						break;
					} // default for DL code
			}
			// Nine lines, the last blank, so each result block in the study is followed by a
			// spacer.
			resultsArray = new string[ 9 ];
			resultsArray[ 0 ] = "Total Number of Data = " + ProLib.SForm.get_String( false, N1 ).Trim();
			resultsArray[ 1 ] = "Number of Non-Detects = " + ProLib.SForm.get_String( false, Nnd ).Trim();
			resultsArray[ 2 ] = "Number of Detects = " + ProLib.SForm.get_String( false, Nd ).Trim();
			resultsArray[ 3 ] = "Detected Mean = " + ProLib.SForm.get_String( false, Mean ).Trim();
			resultsArray[ 4 ] = "Detected Sd = " + ProLib.SForm.get_String( false, Sd ).Trim();
			resultsArray[ 5 ] = "Slope (displayed data) = " + ProLib.SForm.get_String( false, slope ).Trim();
			resultsArray[ 6 ] = "Intercept (displayed data)= " + ProLib.SForm.get_String( false, intercept ).Trim();
			resultsArray[ 7 ] = "Correlation, R = " + ProLib.SForm.get_String( false, r ).Trim();
			resultsArray[ 8 ] = "";

			// This rewrites lines 2 to 4 with the same zero and NaN values set above when there
			// are no detects.
			if(raw_detect_sample == null)
			{
				resultsArray[ 2 ] = "Number of Detects = " + ProLib.SForm.get_String( false, 0 ).Trim();
				resultsArray[ 3 ] = "Detected Mean = " + ProLib.SForm.get_String( false, Mean ).Trim();
				resultsArray[ 4 ] = "Detected Sd = " + ProLib.SForm.get_String( false, Sd ).Trim();
			}
		}
		//===============================================================================
		//===============================================================================
		//===============================================================================

		public void Multi_QQ_Plot_NoNDs( ISelectedData selectedData )
		{
			// Obtain selected data and options
			bool slopeLine = (bool)varValTable[VAR.b_GF_MQQ_WNDS_SLOPELINE];

			int GrpCol = selectedData.GetGroupColVar();  // if there is a name subset function, use that name.
			int[] numXColInds = selectedData.GetXSelectedColIndices();

			double[] xArray, yArray;
			// This name will be title for Y axis
			string yLabel = "Theoretical Quantiles (Standard Normal)";
			// If no grouping and 1 column only, the column name is appended to this title
			string graphTitle = "Normal Q-Q Plot";
			// If there is only column being graphed, we report its name in left box of output
			string xLabelText = "";

			// Obtain the data
			dal.GetData( numXColInds, -1, out object[] xDataMatrix, out string[] dataNames, out string[] _, true );
			int numXCols = xDataMatrix.Length;
			if ( numXCols > 1 )
				xLabelText = "Ordered Observations";
			else
			{
				xLabelText = dataNames[ 0 ];
				graphTitle += " " + dataNames[ 0 ];
			}

			object[] xAryButton;
			object[] yAryButton;
			string[] yButtonLabels;
			AnalysisStudy study = new AnalysisStudy();

			// Any group column index of zero or more turns grouping on; this method has no
			// separate group flag.
			if( GrpCol >= 0 )  // YES, there is a group and it is also required in the study, so get it.
			{
				dal.GetGroupColumn( GrpCol, out string[] groupColData, out string groupColName );
				string[] groupItems = selectedData.GetSelectedGroupItems();

				int numGroupItems = groupItems.Length;
				// Since they are grouping by a NAME column with multiple rows holding that name,
				// any one data column will have multiple values for that name. therefore, we will 
				// want a Q-Q plot for each data column for each group item name.
				// We need to define numOfCols x N4subset as the sizes of the output matrices.
				int numButtons = numXCols * numGroupItems;
				yButtonLabels = new string[ numButtons ];
				yAryButton = new object[ numButtons ];
				xAryButton = new object[ numButtons ];

				// Go after all data columns selected by the user.
				for( int ndcol = 0; ndcol < numXCols; ndcol++ )
				{
					double[] rawData = (double[])xDataMatrix[ ndcol ];
					// This part cuts up each vector of xData based on the name that the
					// user wishes to see in this study.
					for( int grp_item = 0; grp_item < numGroupItems; grp_item++ )
					{
						double[] category_data = MatVec.get_Group_Data_Vector_From_Full_Data_Vector( rawData.Length, groupItems[ grp_item ], groupColData, rawData );

						QQ_Plot_NoNDS_Results( category_data, out xArray, out yArray, out string[] resultsArray );

						// Store references for each column of X data vs. groupItems
						// e.g., if command yields n = 2 X cols of results, and we have group column
						// with 3 distinct labels: A, B, C we would want 6 graphs: A1, A2, B1, B2, 
						// C1, C2.

						if ( xArray == null || xArray.Length == 0 || resultsArray == null)
						{
							LogMessage.LogWarning( "Encountered problems with data Variable " + dataNames[ ndcol ] + " in: " + groupItems[ grp_item ] + ". Check the data!" );
							// The label slot stays null for a skipped group, so every array keeps
							// its length and the slots stay in line.
							xAryButton[ ndcol * numGroupItems + grp_item ] = null;
							yAryButton[ ndcol * numGroupItems + grp_item ] = null;
						}
						else
						{
							yButtonLabels[ ndcol * numGroupItems + grp_item ] = dataNames[ ndcol ] + "(" + groupItems[ grp_item ] + ")";
							xAryButton[ ndcol * numGroupItems + grp_item ] = xArray;
							yAryButton[ ndcol * numGroupItems + grp_item ] = yArray;
							study.AddTitle( dataNames[ ndcol ] + "(" + groupItems[ grp_item ] + ")" );
							for( int i = 0; i < resultsArray.Length; i++ )
								study.AddMessage( resultsArray[ i ] );
						}
					} // for grp_item
				} // n data columns
			}
			else     // there is no group, so plot all data that was selected by user.
			{
				yAryButton = new object[ numXCols ];
				xAryButton = new object[ numXCols ];
				yButtonLabels = new string[ numXCols ];
				for( int i = 0; i < xDataMatrix.Length; i++ )
				{
					double[] rawData = (double[])xDataMatrix[ i ];
					yButtonLabels[ i ] = dataNames[ i ];

					QQ_Plot_NoNDS_Results( rawData, out xArray, out yArray, out string[] resultsArray );
					study.AddTitle( yButtonLabels[ i ] );
					for( int j = 0; j < resultsArray.Length; j++ )
						study.AddMessage( resultsArray[ j ] );

					// The study gets the results before this check, so a column with no plot still
					// lists its statistics.
					if ( xArray == null || xArray.Length == 0 )
					{
						LogMessage.LogWarning( "Encountered problems with data in: " + yButtonLabels[ i ] + ". Check the data!" );
						continue;
					}
					else
					{
						xAryButton[ i ] = xArray;
						yAryButton[ i ] = yArray;
					}
				} // for i=0 to numOfCols-1
			}

			Graph graph = (Graph)WindowGenerator.GetInstance().CreateWindow( WINDOW_TYPE.GRAPH, "MQQ Plot Full" );
			_ = new GraphicsClassQQ_Plot( graph.Chart1, graphTitle, yLabel, xLabelText, yButtonLabels, slopeLine, study, xAryButton, yAryButton );
			graph.Show();
			LogMessage.LogInformation( "Full MQQ Plot Graph Completed!" );
		}

		public void Multi_QQ_Plot_wNDs( ISelectedData selectedData )
		{
			int DL_Code = (int)this.varValTable[ VAR.i_GF_MQQ_WNDS_DL2_CODE ];
			bool slopeLine = ( bool )this.varValTable[VAR.b_GF_MQQ_WNDS_SLOPELINE];
			int GrpCol = selectedData.GetGroupColVar();  // if there is a name subset function, use that name.

			int[] numXcols = selectedData.GetXSelectedColIndices();
			int[] numDetectCols = selectedData.GetDetectColIndices();

			// Obtain the data
			dal.GetData( numXcols, numDetectCols, -1, out var xDataMatrix, out var detectDataMatrix, out var xDataNames, out _, true );
			int numOfXCols = xDataMatrix.Length;

			string outputTitle = "";
			string xLabelText = "";
			string yLabel = "Theoretical Quantiles (Standard Normal)\r\nNDs Displayed with Inverted Triangle";
			string graphTitleStart = "Q-Q Plot for ";
			string dlCodeLine = "";
			switch( DL_Code )
			{
				case 1: dlCodeLine = "\r\nReported values used for nondetects"; break;
				case 2: dlCodeLine = "\r\nHalf of the reported values used for nondetects"; break;
				default: dlCodeLine = "\r\nNondetects not displayed"; break;
			}

			AnalysisStudy study = new AnalysisStudy();
			// Several columns share one plot with a generic axis label; a single column puts its
			// name in the title and the axis label.
			if( numOfXCols > 1 )
			{
				outputTitle = "Q-Q Plot" + dlCodeLine;
				xLabelText = "Ordered Observations";
			}
			else
			{
				outputTitle = graphTitleStart + " " + xDataNames[ 0 ] + dlCodeLine;
				xLabelText = xDataNames[ 0 ];
			}

			object[] xAryButton;
			object[] yAryButton;
			object[] detectAryButton;
			string[] yButtonLabels;

			//======================================================================================================
			if( GrpCol >= 0 ) // They are grouping by name, so we need a plot set for each name.
			{
				string groupColName;
				string[] groupColData = null;
				string[] selectedGroupItems = selectedData.GetSelectedGroupItems();

				// The data are fetched again with the same arguments as above, so these variables
				// are overwritten with the same content.
				dal.GetData( numXcols, numDetectCols, -1, out xDataMatrix, out detectDataMatrix, out xDataNames, out _, true );
				dal.GetGroupColumn( GrpCol, out groupColData, out groupColName );

				int numGroupItems = selectedGroupItems.Length;
				int numButtons = numOfXCols * numGroupItems;
				yButtonLabels = new string[ numButtons ];
				detectAryButton = new object[ numButtons ];
				yAryButton = new object[ numButtons ];
				xAryButton = new object[ numButtons ];

				for( int xIndex = 0; xIndex < numOfXCols; xIndex++ )
				{
					double[] xArray = (double[])xDataMatrix[ xIndex ];
					double[] detectArray = (double[])detectDataMatrix[ xIndex ];

					for( int grpItem = 0; grpItem < numGroupItems; grpItem++ )
					{
						double[] xCategoryArray = MatVec.get_Group_Data_Vector_From_Full_Data_Vector( xArray.Length, selectedGroupItems[ grpItem ], groupColData, xArray );
						double[] detectCategoryArray = MatVec.get_Group_Data_Vector_From_Full_Data_Vector( detectArray.Length, selectedGroupItems[ grpItem ], groupColData, detectArray );

						double[] dxyArray; // dxyArray has X's in first half, Y's in second half
						double[] x, y; // x's and y's
						string[] resultsArray;
						QQ_Plot_wNDs_Results( DL_Code, xCategoryArray, detectCategoryArray, out x, out y, out dxyArray, out resultsArray );

						if( x == null || x.Length == 0 ) // no results returned, go to next label
						{
							LogMessage.LogWarning( "Encountered problems with data Variable " + xDataNames[ xIndex ] + " in: " + selectedGroupItems[ grpItem ] + ". Check the data!" );
							continue;
						}
						// A skipped group leaves every slot null at its index, so the arrays stay
						// lined up with each other.
						yButtonLabels[ xIndex * numGroupItems + grpItem ] = xDataNames[ xIndex ] + "(" + selectedGroupItems[ grpItem ] + ")";

						xAryButton[ xIndex * numGroupItems + grpItem ] = x;
						yAryButton[ xIndex * numGroupItems + grpItem ] = y;
						detectAryButton[ xIndex * numGroupItems + grpItem ] = dxyArray;

						study.AddTitle( yButtonLabels[ xIndex * numGroupItems + grpItem ] );
						for( int i = 0; i < resultsArray.Length; i++ )
							study.AddMessage( resultsArray[ i ] );
					} // for grp_item = 0 to Ngrop_items
				} // for xcol_index = 0 to numOfXCols
			}
			else // There is no grouping variable for these results, in that we are not grouping by name.
			{
				yAryButton = new object[ numOfXCols ];
				xAryButton = new object[ numOfXCols ];
				detectAryButton = new object[ numOfXCols ];
				yButtonLabels = new string[ numOfXCols ];

				for( int xIndex = 0; xIndex < xDataMatrix.Length; xIndex++ )
				{
					double[] xArray = (double[])xDataMatrix[ xIndex ];
					double[] detectArray = (double[])detectDataMatrix[ xIndex ];

					QQ_Plot_wNDs_Results( DL_Code, xArray, detectArray, out double[] x, out double[] y, out double[] dxyArray, out string[] resultsArray );

					study.AddTitle( xDataNames[ xIndex ] );
					for( int i = 0; i < resultsArray.Length; i++ )
						study.AddMessage( resultsArray[ i ] );

					if( x == null || x.Length == 0 ) //no results returned, go to next label
					{
						LogMessage.LogWarning( "Encountered problems with data in: " + xDataNames[ xIndex ] + ". Check the data!" );
						continue;
					}
					else
					{
						yButtonLabels[ xIndex ] = xDataNames[ xIndex ];
						xAryButton[ xIndex ] = x;
						yAryButton[ xIndex ] = y;
						detectAryButton[ xIndex ] = dxyArray;
					}
				}
			}

			Graph graph = ( Graph)WindowGenerator.GetInstance().CreateWindow( WINDOW_TYPE.GRAPH, "MQQ Plot wNDs" );
			_ = new GraphicsClassQQ_Plot( graph.Chart1, outputTitle, yLabel, xLabelText, yButtonLabels, slopeLine, study, xAryButton, yAryButton, detectAryButton );
			graph.Show();
			LogMessage.LogInformation( "MQQ Plot wNDs Graph Completed!" );
		}

	}
}
