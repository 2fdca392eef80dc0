/*
 * Builds box-plot and histogram chart windows from the selected data columns, with or without
 * non-detect handling. Each public method reads its options from varValTable, fetches columns
 * through dal, splits each column by the selected group items with MatVec when grouping applies,
 * cleans the values with PStat and hands the arrays to a chart class drawn on a Graph window. The
 * private Lines_And_Labels helpers turn up to four user-set reference lines, plus a maximum
 * non-detect line in the wND variants, into parallel value and label arrays. Single-plot methods
 * open one window per column, while the multiple-plot methods gather every column and group into
 * one window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ProLib;


namespace LorriRa
{
    public partial class Formatter
    {
		#region Graphs

		/// <summary>
		/// Opens one box-plot window per selected column, with no non-detect handling. When the
		/// grouping flag is set and a group column exists, each window holds one box per selected
		/// group item; otherwise each window holds one box for the whole column. Reference lines
		/// are read once, before the loop, and every window gets them.
		/// </summary>
		public void BoxPlot_NoNDs(ISelectedData selectedData)
		{
 
            bool grpFlag = (bool)varValTable[VAR.b_GF_BOXPLOT_FULL_GRP_FLAG];
			int grpCol = selectedData.GetGroupColVar();
			int[] xSelCol = selectedData.GetXSelectedColIndices();
			int h;
			string VarString;
			string TitleString;
			string TmpLine = "Box Plot for ";
			string[] sLabel;
			double[] Values;

			BoxPlot_Full_Lines_And_Labels(out sLabel, out Values);

			// Both conditions are needed for split boxes. With the flag off but a group column
			// chosen, the else branch still passes grpCol to GetData, and only the box label gains
			// the text in parentheses.
			if (grpFlag == true && grpCol >= 0)
			{
				string[] grpItems = null;
				string[] xLabel;
				string[] tmpLabels;

				int var, nGrpItems;
				object[] xD;
				double[] tmpVec;
				string xLabelstr;
				string[] tmpLabel = selectedData.GetSelectedGroupItems();
				List<object> data = new List<object>();

				// Data is fetched with -1 as the group column, so each vector is the full column.
				// The split happens below, against grpItems, which GetGroupColumn fills with each
				// row's group value.
				dal.GetData(xSelCol, -1, out xD, out tmpLabels, out xLabel, true);
				dal.GetGroupColumn(grpCol, out grpItems, out xLabelstr);
				var NVar = xD.Length;
				// The box count comes from the items the user selected, not from the distinct
				// values in grpItems, so unselected groups get no box.
				nGrpItems = tmpLabel.Length;

				for (var = 0; var < NVar; ++var)
				{
					tmpVec = (double[])xD[var];
					// data is reused for every variable; clearing it keeps boxes from the previous
					// variable out of this chart, and ToArray below gives the chart an array built
					// from the current contents.
					data.Clear();
					TitleString = TmpLine + tmpLabels[var].ToString();
					VarString = tmpLabels[var].ToString();

					for (h = 0; h < nGrpItems; h++)
					{
						// Takes from tmpVec the entries whose row-wise group value in grpItems
						// matches tmpLabel[h]. The split runs on the raw column, whose positions
						// still line up with grpItems.
						double[] temp =
							MatVec.get_Group_Data_Vector_From_Full_Data_Vector(tmpVec.Length, tmpLabel[h].ToString(),
																			   grpItems, tmpVec);

						// Cleaning runs on each group's own vector after the split, so its result
						// can differ in length from temp.
						double[] aVec = PStat.get_Data_Fix_Data_Array(temp.Length, temp);

                        // A single remaining value is doubled, so {4.2} becomes {4.2, 4.2} and the
                        // box gets at least two points. A vector of any other length, including an
                        // empty one, is passed on unchanged.
                        if (aVec.Length == 1)
                        {
                            double[] temporVec = new double[2];
                            temporVec[0] = aVec[0];
                            temporVec[1] = aVec[0];
                            data.Add(temporVec);
                        }
                        else
                        {
                            data.Add(aVec);
                        }
					}

					// The window, the chart setup and Show all run inside the loop, so N selected
					// columns open N separate windows.
					Graph BP = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "Box Plot Full");
					new GraphicsClassBox_Plot(BP.Chart1, TitleString, VarString, tmpLabel, sLabel, Values, data.ToArray());
					// Receives the same group item labels that were given to the chart.
					BP.DravoTecWorkAround(tmpLabel);
					BP.Show();
                    LogMessage.LogInformation("Box Plot Full Graph Completed!");
				}
			}
			else
			{
				object[] xD;
				string[] tmpLabel;
				string[] xLabel;
				string[] tmpLabels;

				// Here GetData receives grpCol itself, and xLabel supplies the text for each
				// variable that is appended to the box label.
				dal.GetData(xSelCol, grpCol, out xD, out tmpLabels, out xLabel, true);

				// grpLabel and tmpLabel are single-slot arrays created once and refilled on each
				// pass, so every chart in this loop receives these same array instances.
				var grpLabel = new object[1];
				tmpLabel = new string[1];

				double[] tmpVec;
				for (var var = 0; var < xD.Length; var++)
				{

					tmpVec = (double[])xD[var];
					// With grpCol -1 the two parts join with nothing between them, so "A" and "B"
					// give "AB". With a group column they give "A (B)".
					tmpLabel[0] = tmpLabels[var] + (grpCol == -1 ? "" : " (") + xLabel[var] + (grpCol == -1 ? "" : ")");
					var aVec = PStat.get_Data_Fix_Data_Array(tmpVec.Length, tmpVec);
                    if (aVec.Length == 1)
                    {
                        double[] temporVec = new double[2];
                        temporVec[0] = aVec[0];
                        temporVec[1] = aVec[0];
                        
                        grpLabel[0] = temporVec;
                    }
                    else
                    {
                        grpLabel[0] = aVec;
                    }
					TitleString = TmpLine + tmpLabel[0];
					VarString = tmpLabel[0];

					Graph BP = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "Box Plot Full");
					new GraphicsClassBox_Plot(BP.Chart1, TitleString, VarString, tmpLabel, sLabel, Values, grpLabel);
					BP.DravoTecWorkAround(tmpLabel);
					BP.Show();
                    LogMessage.LogInformation("Box Plot Full Graph Completed!");
				}
			}
		}

		/// <summary>
		/// Builds the four reference lines for the full box plot from stored checkbox, value and
		/// label settings. A checked slot gets its stored value and a label made of the stored
		/// text, a space and the trimmed formatted value. An unchecked slot gets NaN and an empty
		/// label, so both arrays always have four entries in fixed positions.
		/// </summary>
		private void BoxPlot_Full_Lines_And_Labels(out string[] Labels, out double[] Values)
		{
            Labels = new string[4];
            Values = new double[4];
			// checked1 only holds each flag for the test that follows it.
			bool[] checked1 = new bool[4];

			checked1[0] = (bool)varValTable[VAR.b_GF_BOXPLOT_FULL_CheckBox1];
			if (checked1[0] == true)
			{
				Values[0] = (double)varValTable[VAR.d_GF_BOXPLOT_FULL_Value1];
                // The label is the stored text, one space, then the value as formatted by
                // SForm.get_String with surrounding whitespace trimmed.
                Labels[0] = varValTable[VAR.t_GF_BOXPLOT_FULL_Label1].ToString() + " " + ProLib.SForm.get_String(false, Values[0]).Trim();
			}
			else
			{
				// NaN marks the slot as unused while keeping positions 0 to 3 aligned with Labels.
				Values[0] = double.NaN;
				Labels[0] = "";
			}

			checked1[1] = (bool)varValTable[VAR.b_GF_BOXPLOT_FULL_CheckBox2];
			if (checked1[1] == true)
			{
				Values[1] = (double)varValTable[VAR.d_GF_BOXPLOT_FULL_Value2];
                Labels[1] = varValTable[VAR.t_GF_BOXPLOT_FULL_Label2].ToString() + " " + ProLib.SForm.get_String(false, Values[1]).Trim();
			}
			else
			{
				Values[1] = double.NaN;
				Labels[1] = "";
			}

			checked1[2] = (bool)varValTable[VAR.b_GF_BOXPLOT_FULL_CheckBox3];
			if (checked1[2] == true)
			{
				Values[2] = (double)varValTable[VAR.d_GF_BOXPLOT_FULL_Value3];
                Labels[2] = varValTable[VAR.t_GF_BOXPLOT_FULL_Label3].ToString() + " " + ProLib.SForm.get_String(false, Values[2]).Trim();
			}
			else
			{
				Values[2] = double.NaN;
				Labels[2] = "";

			}
			checked1[3] = (bool)varValTable[VAR.b_GF_BOXPLOT_FULL_CheckBox4];
			if (checked1[3] == true)
			{
				Values[3] = (double)varValTable[VAR.d_GF_BOXPLOT_FULL_Value4];
                Labels[3] = varValTable[VAR.t_GF_BOXPLOT_FULL_Label4].ToString() + " " + ProLib.SForm.get_String(false, Values[3]).Trim();
			}
			else
			{
				Values[3] = double.NaN;
				Labels[3] = "";

			}
		}

		/// <summary>
		/// Like BoxPlot_NoNDs, but each column comes with a paired detect column, values are
		/// cleaned together with their detect entries, and the largest non-detect value is added as
		/// a fifth reference line. The reference lines are built per window because that maximum
		/// depends on the variable being plotted.
		/// </summary>
		public void BoxPlot_wNDs(ISelectedData selectedData)
		{
			bool grpFlag =(bool)varValTable[VAR.b_GF_BOXPLOT_WND_GRP_FLAG];
            var grpCol = selectedData.GetGroupColVar();
			int[] xSelCol = selectedData.GetXSelectedColIndices();
			int[] detectCol = selectedData.GetDetectColIndices();
			var VarString = "";
			var TitleString = "";
			var TmpLine = "Box Plot for ";
			string[] sLabel;
			string[] xUnits = null;
			double[] Values;
			double chk;
			// double.MinValue stands for no non-detect found; the lines helper turns it into NaN.
			double maxND = double.MinValue;
			if (grpFlag == true && grpCol >= 0)
			{
                var grpItems = new string[] { };
				string[] tmpLabel;
				string[] myGrpItems = selectedData.GetSelectedGroupItems();
				string xLabelstr;
				int var, h, nGrpItems;
				object[] xD;
				var xData = new List<double[]>();
				object[] xQ;
				var xQData = new List<double[]>();
				var grpLabel = new List<object>();


				// Returns the value vectors in xD and the matching detect vectors in xQ, one pair
				// per selected column; -1 again means the columns come back unsplit.
				dal.GetData(xSelCol, detectCol, -1, out xD, out xQ, out tmpLabel, out xUnits, true);
				dal.GetGroupColumn(grpCol, out grpItems, out xLabelstr);

				int N = xD.Length;
				nGrpItems = myGrpItems.Length;

				for (var = 0; var < N; ++var)
				{
					xData.Add((double[])xD[var]);
					xQData.Add((double[])xQ[var]);
					grpLabel.Clear();
					// grpLabel is refilled with nGrpItems null slots so that it can be written by
					// index h below.
					grpLabel.AddRange(new object[nGrpItems]);
					TitleString = TmpLine + tmpLabel[var];
					VarString = tmpLabel[var];
					// Reset for each variable, so each window's non-detect line reflects only that
					// variable's groups.
					maxND = double.MinValue;

					for (h = 0; h < nGrpItems; h++)
					{
						double[] temp =
							MatVec.get_Group_Data_Vector_From_Full_Data_Vector(xData[var].Length,
																			   myGrpItems[h].ToString(), grpItems,
																			   xData[var]);

						// The detect vector is split with the same group labels and length as the
						// data, which keeps temp and temp1 aligned entry for entry.
						double[] temp1 =
							MatVec.get_Group_Data_Vector_From_Full_Data_Vector(xData[var].Length,
																			   myGrpItems[h].ToString(), grpItems,
																			   xQData[var]);

						double[] aVec = PStat.get_Data_Fix_Data_Array(temp.Length, temp, temp1);
						// fVec is built from the same inputs as aVec so that
						// calc_Maximum_Nondetect gets value and detect arrays from one split.
						double[] fVec = PStat.get_Data_Fix_Detect_Array(temp.Length, temp, temp1);
						chk = NDStat.calc_Maximum_Nondetect(aVec.Length, aVec, fVec);

						// Keeps the largest result across groups: group results of 3.1,
						// double.MinValue and 2.5 leave 3.1.
						if (chk > maxND)
						{
							maxND = chk;
						}

                        if (aVec.Length == 1)
                        {
                            double[] temporVec = new double[2];
                            temporVec[0] = aVec[0];
                            temporVec[1] = aVec[0];
                            grpLabel[h] = temporVec;
                        }
                        else
                        {
                            grpLabel[h] = aVec;
                        }
					}

					// The reference lines are built only after the group loop, because slot 4
					// needs the final maxND.
					BoxPlot_wNDs_Lines_And_Labels(maxND, out sLabel, out Values);
					Graph BP = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "Box Plot wNDs");
					new GraphicsClassBox_Plot(BP.Chart1, TitleString, VarString, myGrpItems, sLabel, Values, grpLabel.ToArray());
					BP.DravoTecWorkAround(myGrpItems);
					BP.Show();
                    LogMessage.LogInformation("Box Plot wNDs Graph Completed!");
				}
			}
			else
			{
				string[] tmpLabel;
				object[] xD, xQ;
                dal.GetData(xSelCol, detectCol, grpCol, out xD, out xQ, out tmpLabel, out xUnits, true);
				var grpLabel = new object[1];
				var plotLabel = new string[1];
				for (var var = 0; var < xD.Length; var++)
				{
					// Uses the same label joining as the unsplit full box plot, with xUnits as the
					// appended text.
					plotLabel[0] = tmpLabel[var] + (grpCol == -1 ? "" : " (") + xUnits[var] + (grpCol == -1 ? "" : ")");
					double[] tmpVec = (double[])xD[var];
					double[] tmpQ = (double[])xQ[var];
					double[] aVec = PStat.get_Data_Fix_Data_Array(tmpVec.Length, tmpVec, tmpQ);
					double[] fVec = PStat.get_Data_Fix_Detect_Array(tmpVec.Length, tmpVec, tmpQ);
					// Each column is plotted on its own here, so maxND is taken directly rather
					// than compared with earlier columns.
					maxND = NDStat.calc_Maximum_Nondetect(aVec.Length, aVec, fVec);
                    if (aVec.Length == 1)
                    {
                        double[] temporVec = new double[2];
                        temporVec[0] = aVec[0];
                        temporVec[1] = aVec[0];

                        grpLabel[0] = temporVec;
                    }
                    else
                    {
                        grpLabel[0] = aVec;
                    }
					TitleString = TmpLine + plotLabel[0];
					VarString = plotLabel[0];
					// Built per column so that each window's slot 4 carries that column's maxND.
					BoxPlot_wNDs_Lines_And_Labels(maxND, out sLabel, out Values);
					Graph BP = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "Box Plot wNDs");
					BP.DravoTecWorkAround(plotLabel);
					new GraphicsClassBox_Plot(BP.Chart1, TitleString, VarString, plotLabel, sLabel, Values, grpLabel);
					BP.Show();
                    LogMessage.LogInformation("Box Plot wNDs Graph Completed!");
				}
			}

		}

		/// <summary>
		/// Builds the same four user-set lines as the full variant, reading the wND settings, plus
		/// a fifth slot for the largest non-detect value. Slot 4 is filled only when maxND is above
		/// double.MinValue, so a value still at the sentinel gives NaN and an empty label.
		/// </summary>
		private void BoxPlot_wNDs_Lines_And_Labels(double maxND, out string[] Labels, out double[] Values)
		{
            Labels = new string[5];
            Values = new double[5];
			// Only four flags exist; the fifth slot depends on maxND, not on a checkbox.
			bool[] checked1 = new bool[4];
			checked1[0] = (bool)varValTable[VAR.b_GF_BOXPLOT_WND_CheckBox1];
			if (checked1[0] == true)
			{
				Values[0] = (double)varValTable[VAR.d_GF_BOXPLOT_WND_Value1];
                Labels[0] = varValTable[VAR.t_GF_BOXPLOT_WND_Label1].ToString() + " " + ProLib.SForm.get_String(false, Values[0]).Trim();
			}
			else
			{
				Values[0] = double.NaN;
				Labels[0] = "";
			}

			checked1[1] = (bool)varValTable[VAR.b_GF_BOXPLOT_WND_CheckBox2];
			if (checked1[1] == true)
			{
				Values[1] = (double)varValTable[VAR.d_GF_BOXPLOT_WND_Value2];
                Labels[1] = varValTable[VAR.t_GF_BOXPLOT_WND_Label2].ToString() + " " + ProLib.SForm.get_String(false, Values[1]).Trim();
			}
			else
			{
				Values[1] = double.NaN;
				Labels[1] = "";
			}

			checked1[2] = (bool)varValTable[VAR.b_GF_BOXPLOT_WND_CheckBox3];
			if (checked1[2] == true)
			{
				Values[2] = (double)varValTable[VAR.d_GF_BOXPLOT_WND_Value3];
                Labels[2] = varValTable[VAR.t_GF_BOXPLOT_WND_Label3].ToString() + " " + ProLib.SForm.get_String(false, Values[2]).Trim();
			}
			else
			{
				Values[2] = double.NaN;
				Labels[2] = "";
			}

			checked1[3] = (bool)varValTable[VAR.b_GF_BOXPLOT_WND_CheckBox4];
			if (checked1[3] == true)
			{
				Values[3] = (double)varValTable[VAR.d_GF_BOXPLOT_WND_Value4];
                Labels[3] = varValTable[VAR.t_GF_BOXPLOT_WND_Label4].ToString() + " " + ProLib.SForm.get_String(false, Values[3]).Trim();
			}
			else
			{
				Values[3] = double.NaN;
				Labels[3] = "";
			}

			// The strict comparison keeps the sentinel itself from ever showing as a line.
			if (maxND > double.MinValue)
			{
				Values[4] = maxND;
                Labels[4] = "Maximum Non-Detect Value " + ProLib.SForm.get_String(false, maxND).Trim();
			}
			else
			{
				Values[4] = double.NaN;
				Labels[4] = "";
			}
		}

		/// <summary>
		/// Draws every selected column as boxes in a single window, split by each selected group
		/// item when a group column exists. The title and axis text come from stored settings, not
		/// from the column names.
		/// </summary>
		public void Multiple_BoxPlot_NoNDs(ISelectedData selectedData)
		{
			var grpCol = selectedData.GetGroupColVar();
			int[] xSelCol = selectedData.GetXSelectedColIndices();
			string VarString = (string)varValTable[VAR.s_GF_MBOXPLOT_FULL_Vari_Str];
			string TitleString = (string)varValTable[VAR.s_GF_MBOXPLOT_FULL_Title_Str];
			string [] Labels;
			string[] tmpLabels = null;
			string [] tempLabels1;
		    string[] grpItems = null;
            double[] Values;
			object[] xD = null;
			object[] grpLabel = null;

			AnalysisStudy Study = new AnalysisStudy();

			Multiple_BoxPlot_Full_Lines_And_Labels(out Labels, out Values);
			// Data is always fetched unsplit; in the ungrouped branch, grpItems holds the text
			// appended to each variable's label.
			dal.GetData(xSelCol, -1, out xD, out tmpLabels, out grpItems,true);

			int N = xD.Length;

			// Unlike the single box plot, no grouping flag is checked here: any group column
			// splits the boxes.
			if (grpCol >= 0)
			{
				string grpItem;
				string[] grpItemLabels = null;
				string[] myGrpItems = selectedData.GetSelectedGroupItems();

				dal.GetGroupColumn(grpCol, out grpItemLabels, out grpItem);
				int NmyGrpItems = myGrpItems.Length;
				// One box per variable and group pair, so 2 columns and 3 selected items give 6
				// boxes.
				int NN = N*NmyGrpItems;

				tempLabels1 = new string[NN];
				grpLabel = new object[NN];

				for (int var = 0; var < N; ++var)
				{

					double[] tmpVec = (double[])xD[var];

					for (int h = 0; h < NmyGrpItems; h++)
					{
						double[] temp =
							MatVec.get_Group_Data_Vector_From_Full_Data_Vector(tmpVec.Length,
																			   myGrpItems[h].ToString(), grpItemLabels,
																			   tmpVec);

						double[] aVec = PStat.get_Data_Fix_Data_Array(temp.Length, temp);
						// Index var * NmyGrpItems + h orders the boxes by variable, then by group.
						// With 3 items, variable 1 and item 2 land in slot 5, right after variable
						// 1's first two groups.
						tempLabels1[var * NmyGrpItems + h] = tmpLabels[var].ToString() + " (" + myGrpItems[h].ToString() + ")";

                        if (aVec.Length == 1)
                        {
                            double[] temporVec = new double[2];
                            temporVec[0] = aVec[0];
                            temporVec[1] = aVec[0];

                            grpLabel[var * NmyGrpItems + h] = temporVec;
                        }
                        else
                        {
                            grpLabel[var * NmyGrpItems + h] = aVec;
                        }
					}
				}
			}
			else
			{
				grpLabel = new object[N];
				tempLabels1 = new string[N];

				for (var var = 0; var < xD.Length; var++)
				{
					double[] tmpVec = (double[])xD[var];

					// This branch runs only with a negative grpCol; for -1 the name and the label
					// text join with no parentheses.
					tempLabels1[var] = tmpLabels[var] + (grpCol == -1 ? "" : " (") + grpItems[var] + (grpCol == -1 ? "" : ")");
					double[] aVec = PStat.get_Data_Fix_Data_Array(tmpVec.Length, tmpVec);
                    if (aVec.Length == 1)
                    {
                        double[] temporVec = new double[2];
                        temporVec[0] = aVec[0];
                        temporVec[1] = aVec[0];

                        grpLabel[var] = temporVec;
                    }
                    else
                    {
                        grpLabel[var] = aVec;
                    }
				}
			}

			// One window for all the boxes, opened only after either branch has filled tempLabels1
			// and grpLabel.
			Graph BP = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "Multiple Box Plots Full");
			BP.DravoTecWorkAround(tempLabels1);
			new GraphicsClassBox_Plot(BP.Chart1, TitleString, VarString, tempLabels1, Labels, Values, grpLabel);
			BP.Show();
            LogMessage.LogInformation("Multiple Box Plot Full Graph Completed!");
		}

		/// <summary>
		/// Follows the same four-slot rules as BoxPlot_Full_Lines_And_Labels, but reads the
		/// multiple box plot settings.
		/// </summary>
		private void Multiple_BoxPlot_Full_Lines_And_Labels(out string[] Labels, out double[] Values)
		{
            Labels = new string[4];
            Values = new double[4];
			bool[] checked1 = new bool[4];

			checked1[0] = (bool)varValTable[VAR.b_GF_MBOXPLOT_FULL_CheckBox1];
			if (checked1[0] == true)
			{
				Values[0] = (double)varValTable[VAR.d_GF_MBOXPLOT_FULL_Value1];
                Labels[0] = varValTable[VAR.t_GF_MBOXPLOT_FULL_Label1].ToString() + " " + ProLib.SForm.get_String(false, Values[0]).Trim();
			}
			else
			{
				Values[0] = double.NaN;
				Labels[0] = "";
			}

			checked1[1] = (bool)varValTable[VAR.b_GF_MBOXPLOT_FULL_CheckBox2];
			if (checked1[1] == true)
			{
				Values[1] = (double)varValTable[VAR.d_GF_MBOXPLOT_FULL_Value2];
                Labels[1] = varValTable[VAR.t_GF_MBOXPLOT_FULL_Label2].ToString() + " " + ProLib.SForm.get_String(false, Values[1]).Trim();
			}
			else
			{
				Values[1] = double.NaN;
				Labels[1] = "";
			}

			checked1[2] = (bool)varValTable[VAR.b_GF_MBOXPLOT_FULL_CheckBox3];
			if (checked1[2] == true)
			{
				Values[2] = (double)varValTable[VAR.d_GF_MBOXPLOT_FULL_Value3];
                Labels[2] = varValTable[VAR.t_GF_MBOXPLOT_FULL_Label3].ToString() + " " + ProLib.SForm.get_String(false, Values[2]).Trim();
			}
			else
			{
				Values[2] = double.NaN;
				Labels[2] = "";

			}
			checked1[3] = (bool)varValTable[VAR.b_GF_MBOXPLOT_FULL_CheckBox4];
			if (checked1[3] == true)
			{
				Values[3] = (double)varValTable[VAR.d_GF_MBOXPLOT_FULL_Value4];
                Labels[3] = varValTable[VAR.t_GF_MBOXPLOT_FULL_Label4].ToString() + " " + ProLib.SForm.get_String(false, Values[3]).Trim();
			}
			else
			{
				Values[3] = double.NaN;
				Labels[3] = "";

			}
		}

		/// <summary>
		/// Multiple box plot with detect columns: all columns go into one window, split by the
		/// selected group items when a group column exists. One largest non-detect value, taken
		/// across every box, is added as a reference line.
		/// </summary>
		public void Multiple_BoxPlot_wNDs(ISelectedData selectedData)
		{
			var grpCol = selectedData.GetGroupColVar();
			int[] xSelCol = selectedData.GetXSelectedColIndices();
			int[] detectCol = selectedData.GetDetectColIndices();
			var VarString = (string)varValTable[VAR.s_GF_MBOXPLOT_WND_Vari_Str];
			var TitleString = (string)varValTable[VAR.s_GF_MBOXPLOT_WND_Title_Str];
			string [] Labels;
			string[] tmp = null;
			string[] tempLabels1;
			string[] grpItems = null;
			double[] Values;
			object[] xD = null;
			object[] xQ = null;
			object[] grpLabel = null;
			double chk;
			// maxND is never reset between variables, so the line shows the largest non-detect
			// over all the boxes in the window.
			double maxND = double.MinValue;

			AnalysisStudy Study = new AnalysisStudy();

			// The Labels and Values from this call are replaced at the end by
			// Multiple_BoxPlot_wNDs_Lines_And_Labels, which reads its own settings.
			Multiple_BoxPlot_Full_Lines_And_Labels(out Labels, out Values);
			dal.GetData(xSelCol, detectCol, -1, out xD, out xQ, out tmp, out grpItems, true);
			int N = xD.Length;

			if (grpCol >= 0)
			{
				string grpItemLabels;
				string[] myGrpItems = selectedData.GetSelectedGroupItems();
				// Overwrites the grpItems from GetData with the row-wise group values used for
				// splitting.
				dal.GetGroupColumn(grpCol, out grpItems, out grpItemLabels);
				int NmyGrpItems = myGrpItems.Length;
				int NN = N*NmyGrpItems;

				tempLabels1 = new string[NN];
				grpLabel = new object[NN];

				for (var var = 0; var < N; ++var)
				{
					double[] xDVar = (double[]) xD[var];
					double[] xQVar = (double[]) xQ[var];
					for (var h = 0; h < NmyGrpItems; h++)
					{
						// The box text is the column name with the group item in parentheses,
						// stored at the same flat index as its data.
						tempLabels1[var*NmyGrpItems + h] = tmp[var].ToString() + " (" + myGrpItems[h].ToString() + ")";
						double[] temp =
							MatVec.get_Group_Data_Vector_From_Full_Data_Vector(xDVar.Length,
																			   myGrpItems[h].ToString(), grpItems,
																			   xDVar);

						double[] temp1 =
							MatVec.get_Group_Data_Vector_From_Full_Data_Vector(xDVar.Length,
																			   myGrpItems[h].ToString(), grpItems,
																			   xQVar);

						// The detect column is passed to both helpers here, as on the other paths.
						double[] aVec = PStat.get_Data_Fix_Data_Array(temp.Length, temp, temp1);
						double[] fVec = PStat.get_Data_Fix_Detect_Array(temp.Length, temp, temp1);
						chk = NDStat.calc_Maximum_Nondetect(aVec.Length, aVec, fVec);

						if (chk > maxND)
						{
							maxND = chk;
						}
                        if (aVec.Length == 1)
                        {
                            double[] temporVec = new double[2];
                            temporVec[0] = aVec[0];
                            temporVec[1] = aVec[0];

                            grpLabel[var * NmyGrpItems + h] = temporVec;
                        }
                        else
                        {
                            grpLabel[var * NmyGrpItems + h] = aVec;
                        }
					}
				}
			}
			else
			{
				grpLabel = new object[N];
				tempLabels1 = new string[N];

				for (var var = 0; var < xD.Length; var++)
				{
					double[] tmpVec = (double[])xD[var];
					double[] tmpQ = (double[])xQ[var];
					// Ungrouped label, built by the same joining rule as the other ungrouped
					// paths.
					tempLabels1[var] = tmp[var] + (grpCol == -1 ? "" : " (") + grpItems[var] + (grpCol == -1 ? "" : ")");
					double[] aVec = PStat.get_Data_Fix_Data_Array(tmpVec.Length, tmpVec, tmpQ);
					double[] fVec = PStat.get_Data_Fix_Detect_Array(tmpVec.Length, tmpVec, tmpQ);
					chk = NDStat.calc_Maximum_Nondetect(aVec.Length, aVec, fVec);

					if (chk > maxND)
					{
						maxND = chk;
					}

                    if (aVec.Length == 1)
                    {
                        double[] temporVec = new double[2];
                        temporVec[0] = aVec[0];
                        temporVec[1] = aVec[0];

                        grpLabel[var] = temporVec;
                    }
                    else
                    {
                        grpLabel[var] = aVec;
                    }
				}
			}
			// Built after both branches, so slot 4 carries the maximum over all variables and
			// groups.
			Multiple_BoxPlot_wNDs_Lines_And_Labels(maxND, out Labels, out Values);
			Graph BP = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "Multiple Box Plots Full");
			BP.DravoTecWorkAround(tempLabels1);
			new GraphicsClassBox_Plot(BP.Chart1, TitleString, VarString, tempLabels1, Labels, Values, grpLabel);
			BP.Show();
            LogMessage.LogInformation("Multiple Box Plot Full Graph Completed!");
		}

		/// <summary>
		/// Same layout as BoxPlot_wNDs_Lines_And_Labels: four user-set slots read from the multiple
		/// box plot wND settings, and slot 4 for maxND, which is NaN when maxND stayed at
		/// double.MinValue.
		/// </summary>
		private void Multiple_BoxPlot_wNDs_Lines_And_Labels(double maxND, out string[] Labels, out double[] Values)
		{
            Labels = new string[5];
            Values = new double[5];
			bool[] checked1 = new bool[4];
			checked1[0] = (bool)varValTable[VAR.b_GF_MBOXPLOT_WND_CheckBox1];
			if (checked1[0] == true)
			{
				Values[0] = (double)varValTable[VAR.d_GF_MBOXPLOT_WND_Value1];
                Labels[0] = varValTable[VAR.t_GF_MBOXPLOT_WND_Label1].ToString() + " " + ProLib.SForm.get_String(false, Values[0]).Trim();
			}
			else
			{
				Values[0] = double.NaN;
				Labels[0] = "";
			}

			checked1[1] = (bool)varValTable[VAR.b_GF_MBOXPLOT_WND_CheckBox2];
			if (checked1[1] == true)
			{
				Values[1] = (double)varValTable[VAR.d_GF_MBOXPLOT_WND_Value2];
                Labels[1] = varValTable[VAR.t_GF_MBOXPLOT_WND_Label2].ToString() + " " + ProLib.SForm.get_String(false, Values[1]).Trim();
			}
			else
			{
				Values[1] = double.NaN;
				Labels[1] = "";
			}

			checked1[2] = (bool)varValTable[VAR.b_GF_MBOXPLOT_WND_CheckBox3];
			if (checked1[2] == true)
			{
				Values[2] = (double)varValTable[VAR.d_GF_MBOXPLOT_WND_Value3];
                Labels[2] = varValTable[VAR.t_GF_MBOXPLOT_WND_Label3].ToString() + " " + ProLib.SForm.get_String(false, Values[2]).Trim();
			}
			else
			{
				Values[2] = double.NaN;
				Labels[2] = "";
			}

			checked1[3] = (bool)varValTable[VAR.b_GF_MBOXPLOT_WND_CheckBox4];
			if (checked1[3] == true)
			{
				Values[3] = (double)varValTable[VAR.d_GF_MBOXPLOT_WND_Value4];
                Labels[3] = varValTable[VAR.t_GF_MBOXPLOT_WND_Label4].ToString() + " " + ProLib.SForm.get_String(false, Values[3]).Trim();
			}
			else
			{
				Values[3] = double.NaN;
				Labels[3] = "";
			}

			// The sentinel check: only a non-detect value actually found makes the fifth line.
			if (maxND > double.MinValue)
			{
				Values[4] = maxND;
                Labels[4] = "Maximum Non-Detect Value " + ProLib.SForm.get_String(false, maxND).Trim();
			}
			else
			{
				Values[4] = double.NaN;
				Labels[4] = "";
			}
		}

		#endregion

		/// <summary>
		/// Draws histograms without non-detect handling. With the grouping flag and a group column,
		/// each column gets one window that overlays a histogram per selected group item. Otherwise
		/// each column gets its own window, unless its cleaned values are all the same, in which
		/// case a warning dialog is shown instead.
		/// </summary>
		public void Histograms_NoNDs(ISelectedData selectedData)
		{
            bool grpFlag = (bool)varValTable[VAR.b_GF_HISTO_FULL_GRP_FLAG];
			int grpCol = selectedData.GetGroupColVar();
			int[] xSelCol = selectedData.GetXSelectedColIndices();
			var VarString = "";
			var TitleString = "Histogram for ";
			if (grpFlag == true && grpCol >= 0)
			{
				string[] tmpLabels;
				string[] grpItems = null;
				string[] myGrpItems = selectedData.GetSelectedGroupItems();
				object[] xD = null;
				List<object> grpLabel = null;
                dal.GetData(xSelCol, -1, out xD, out tmpLabels, out grpItems,true);
				string grp;
                // Overwrites the grpItems from GetData with the row-wise group values used for the
                // split below.
                dal.GetGroupColumn(grpCol, out grpItems, out grp);
				int N = xD.Length;
				int nGrpItems = myGrpItems.Length;

				for (var var = 0; var < N; ++var)
				{
					double[] tmpVec = (double[])xD[var];
					// A new list for each variable, so each chart keeps its own set of group
					// vectors.
					grpLabel = new List<object>();
					grpLabel.AddRange(new object[nGrpItems]);
					// TitleString is appended to here and reset to its prefix at the end of each
					// pass, so each title names only the current column.
					TitleString = TitleString + tmpLabels[var];
					VarString = tmpLabels[var];

					for (var h = 0; h < nGrpItems; h++)
					{
						double[] temp =
							MatVec.get_Group_Data_Vector_From_Full_Data_Vector(tmpVec.Length, myGrpItems[h].ToString(),
																			   grpItems, tmpVec);

						double[] aVec = PStat.get_Data_Fix_Data_Array(temp.Length, temp);

						// Unlike in the box plots, single-value groups are not doubled here.
						grpLabel[h] = aVec;
					}

					Graph HO = (Graph)WindowGenerator.GetInstance().CreateWindow(true, "Histogram Full");
					new GraphicsClassMultiHistogram(HO.Chart1, TitleString, myGrpItems, true, grpLabel.ToArray());
					HO.Show();
                    LogMessage.LogInformation("Histogram Full Graph Completed!");
					TitleString = "Histogram for ";
				}
			}
			else
			{
				object[] xD;
				string[] tmpLabel;
                // GetData receives grpCol, and tmp gives the text appended to each label.
                dal.GetData(xSelCol, grpCol, out xD, out tmpLabel, out var tmp, true);
				var grpLabel = new object[1];
				// Only slot 0 is ever written; it holds the current column's label.
				var testLabell = new string[xD.Length];

				for (var var = 0; var < xD.Length; var++)
				{
					double[] tmpVec = (double[])xD[var];
					testLabell[0] = tmpLabel[var] + (grpCol == -1 ? "" : " (") + tmp[var] + (grpCol == -1 ? "" : ")");
					double[] aVec = PStat.get_Data_Fix_Data_Array(tmpVec.Length, tmpVec);
					grpLabel[0] = aVec;

				    TitleString = TitleString + testLabell[0];

					VarString = testLabell[0];


					// Constant data is caught before any window is created, so no histogram window
					// opens for it.
					if (Test.All_Values_Same(aVec.Length, aVec) == true)
					{
						string sname = "LorriRa Histogram Data Problem";

						// Length 1 and lengths above 1 get different messages. Any other length,
						// including zero, matches neither case, so no dialog is shown and no chart
						// is built.
						switch (aVec.Length)
						{
							case 1:
								{
									MessageBox.Show("The dataset " + testLabell[0] + "\nhas only one distinct value\nand only one value\n" +
												"this is insufficient to build a Histogram.", sname, MessageBoxButtons.OK,
												MessageBoxIcon.Warning);
									break;
								}
							case int count when count > 1:
								{
									MessageBox.Show("The dataset " + testLabell[0] + "\nhas " + aVec.Length + "values\nbut all are the same value\n" +
												"this is insufficient to build a Histogram.", sname, MessageBoxButtons.OK,
												MessageBoxIcon.Warning);
									break;
								}
						}
					}
					else
					{
						// The histogram chart gets a one-element label array holding just this
						// column's label.
						string[] tmpRemove = new string[1];
						tmpRemove[0] = testLabell[0];

						Graph HO = (Graph)WindowGenerator.GetInstance().CreateWindow(true, "Histogram Full");
						new GraphicsClassHistogram(HO, TitleString, tmpRemove, grpLabel);
						HO.Show();
                        LogMessage.LogInformation("Histogram Full Graph Completed!");
					}
					// Restores the prefix so that the next column's title does not carry this
					// column's name.
					TitleString = "Histogram for ";
				}
			}
		}
    }
}
