/*
 * Builds goodness-of-fit Q-Q plot windows for normal, gamma and lognormal fits of data without
 * nondetects, and prints two fixed note blocks to an output formatter. Each public entry point
 * reads its option flags from varValTable, fetches the selected columns through dal, and then
 * works in one of two modes. In grouped mode each variable is split by the selected group items
 * and drawn as one graph with one series per group; in ungrouped mode each returned column gets
 * its own graph. For every data set a private results method returns Q-Q x and y arrays plus
 * legend lines, and a null legend makes the caller show Display_GOF_Warning. The legend lines are
 * gathered in an AnalysisStudy and passed, with the arrays, to GraphicsClassGOF_Plot on a new
 * Graph window.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;
using ProLib;
using DravoTec.WinForms.Adornments;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Writes a blank line and then five message lines, all with the same formatting arguments,
        /// that together make one USL note; sentences run across lines, so the calls must stay in
        /// this order.
        /// </summary>
        private void USL_Note(IOutputFormatter outF)
        {
            outF.PrintBlankLine(12);
            outF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c',
                "Note: The use of USL tends to yield a conservative estimate of BTV, especially when the sample size starts exceeding 20.");
            outF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c',
                "Therefore, one may use USL to estimate a BTV only when the data set represents a background data set  free of outliers ");
            outF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c',
                "and consists of observations collected from clean unimpacted locations.");
            outF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c',
                "The use of USL tends to provide a balance between false positives and false negatives provided the data");
            outF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c',
                "represents a background data set and when many onsite observations need to be compared with the BTV.");
        }
        /// <summary>
        /// Writes five message lines of cautions about GROS, with the same formatting arguments as
        /// USL_Note but without a leading blank line.
        /// </summary>
        private void GROS_Note(IOutputFormatter outF)
        {
            outF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c', "GROS may not be used when data set has > 50% NDs with many tied observations at multiple DLs");
            outF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c',
                "GROS may not be used when kstar of detects is small such as <1.0, especially when the sample size is small (e.g., <15-20)");
            outF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c',
            "For such situations, GROS method may yield incorrect values of UCLs and BTVs");
            outF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c',"This is especially true when the sample size is small.");
            outF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c',
                "For gamma distributed detected data, BTVs and UCLs may be computed using gamma distribution on KM estimates");
        }        
       
        /// <summary>
        /// Draws normal Q-Q plots. When the group flag is set and a group column is chosen, each
        /// selected variable is split by group and gets one window with one series per group.
        /// Otherwise each column that dal returns gets its own window. GOF_FULL_Normal_Results
        /// supplies the arrays and legend lines for each data set.
        /// </summary>
        public void GOF_No_NDs_Normal(ISelectedData selectedData)
        {
            bool b_GOF_FULL_NORMAL_GRP_FLAG = (bool)varValTable[VAR.b_GOF_FULL_NORMAL_GRP_FLAG];
            bool b_GOF_REGRESSION_LINE= (bool)varValTable[VAR.b_GOF_FULL_NORMAL_REGRESS_LINE];
            int groupColIndex = selectedData.GetGroupColVar();
            int[] colIndices = selectedData.GetXSelectedColIndices();
            string valueStr = "", xAxisStr = "Theoretical Quantiles (Standard Normal)", groupStr = "";

            string[] columnNames, groupItems, legendText;
            string[] groupNames;
            string graphTitlePrefix = "Normal Q-Q Plot for ";
            string groupColName;
            double[] xArray, yArray;

            object[] colData = null;
            object[] X_AXIS = null;
            object[] Y_AXIS = null;
            AnalysisStudy analysisStudy = null;

            // Grouped mode needs both the option flag and a group column (index >= 0); if either
            // is missing, the code falls through to the ungrouped branch, even when the flag is
            // set.
            if (b_GOF_FULL_NORMAL_GRP_FLAG && groupColIndex >= 0)
            {
                groupItems = selectedData.GetSelectedGroupItems();
                // Passing -1 as the group index fetches whole columns; the split by group is done
                // by hand below, using the group labels from GetGroupColumn.
                dal.GetData(colIndices, -1, out colData, out columnNames, out _, true);
                dal.GetGroupColumn(groupColIndex, out groupNames, out groupColName);
                int totNumColumns = colData.Length;
                int totGroups = groupItems.Length;
                for (int i = 0; i < totNumColumns; i++)
                {
                    // Fresh arrays for each variable, one slot per selected group; a slot whose
                    // group is skipped by a continue below stays null.
                    X_AXIS = new object[totGroups];
                    Y_AXIS = new object[totGroups];
                    analysisStudy = new AnalysisStudy();
                    double[] origDataArray = (double[])colData[i];
                    valueStr = graphTitlePrefix + columnNames[i];
                    groupStr = columnNames[i];
                    for (int j = 0; j < totGroups; j++)
                    {
                        // Takes the values of this column whose group label in groupNames equals
                        // groupItems[j], giving one group's data vector.
                        double[] x = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(origDataArray.Length, groupItems[j], groupNames, origDataArray);
                        GOF_FULL_Normal_Results(x, out xArray, out yArray, out legendText);                        
                        // A null legend is how the results method reports that the data failed
                        // validation; the warning dialog names both variable and group, and the
                        // group is left out of the graph.
                        if (legendText == null)
                        {
                            Display_GOF_Warning(false, columnNames[i] + " in: " + groupItems[j], x);
                            continue;
                        }
                        else
                        {
                            // Even with a legend, an empty or null Q-Q array means there is
                            // nothing to plot, so this group is logged and skipped.
                            if (xArray == null || xArray.Length == 0)
                            {
                                LogMessage.LogWarning(string.Concat("Encountered problems with data Variable ", columnNames[i], " in: ", 
                                    groupItems[j], ". Check the data!"));
                                continue;
                            }
                            X_AXIS[j] = xArray;
                            Y_AXIS[j] = yArray;
                            // The title is added before its legend lines, so the study holds one
                            // block per plotted group, in group order.
                            analysisStudy.AddTitle(groupItems[j]);
                            for (int k = 0; k < legendText.Length; k++)
                            {
                                    analysisStudy.AddMessage(legendText[k]);
                            }
                        }
                    }
                    // A window is created for every variable, even when each of its groups was
                    // skipped and every slot in X_AXIS and Y_AXIS is null.
                    Graph graph2 = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Full Normal");
                    GraphicsClassGOF_Plot graphics = new GraphicsClassGOF_Plot(graph2.Chart1, valueStr, xAxisStr, groupStr,
                                groupItems, b_GOF_REGRESSION_LINE, analysisStudy, X_AXIS, Y_AXIS);
                    graph2.Show();
                    LogMessage.LogInformation("GOF Full Graph Completed!");
                }
            }
            else
            {
                dal.GetData(colIndices, groupColIndex, out colData, out columnNames, out groupItems, true);
                // These one-slot arrays and colName are allocated once and reused; every iteration
                // overwrites slot 0 before building its graph.
                X_AXIS = new object[1];
                Y_AXIS = new object[1];
                string[] colName = new string[1];
                for (int i = 0; i < colData.Length; i++)
                {
                    double[] origDataArray = (double[])colData[i];
                    // Builds the series label: column "Zn" with group item "A" gives "Zn (A)", and
                    // with no group column (-1) it is just "Zn".
                    colName[0] = columnNames[i] + (groupColIndex == -1 ? "" : " (" + groupItems[i] + ")");
                    GOF_FULL_Normal_Results(origDataArray, 
                        out xArray, out yArray,
                         out legendText);
                    // Invalid data shows the warning and moves on to the next column, with no
                    // window.
                    if (legendText == null)
                    {
                        Display_GOF_Warning(false, colName[0], origDataArray);
                        continue;
                    }
                    else
                    {
                        // The study is built before the empty-array check; when that check fails,
                        // the study is dropped along with the column.
                        analysisStudy = new AnalysisStudy();
                        analysisStudy.AddTitle(colName[0]);
                        for (int j = 0; j < legendText.Length; j++)
                        {
                            analysisStudy.AddMessage(legendText[j]);
                        }
                        if (xArray == null || xArray.Length == 0)
                        {
                            LogMessage.LogWarning(string.Concat("Encountered problems with data in: ", colName[0], ". Check the data!"));
                            continue;
                        }
                    }

                    X_AXIS[0] = xArray;
                    Y_AXIS[0] = yArray;

                    valueStr = graphTitlePrefix + colName[0];
                    groupStr = colName[0];
                    Graph graph1 = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Full Normal");
                    GraphicsClassGOF_Plot graphics = new GraphicsClassGOF_Plot(graph1.Chart1, valueStr, xAxisStr, groupStr,
                                colName, b_GOF_REGRESSION_LINE, analysisStudy, X_AXIS, Y_AXIS);
                    graph1.Show();
                    LogMessage.LogInformation("GOF Full Graph Completed!");
                }
            }
        }
        /// <summary>
        /// Reads the Shapiro-Wilk option and the confidence coefficient from varValTable and passes
        /// them on, so callers only supply the data.
        /// </summary>
        private void GOF_FULL_Normal_Results(double[] dataArray, 
            out double[] xArray, out double[] yArray,
            out string[] legendArray)
        {
            bool b_GOF_FULL_NORMAL_SW_TEST = (bool)varValTable[VAR.b_GOF_FULL_NORMAL_SW_TEST];
            double d_GOF_FULL_NORMAL_CC = (double)varValTable[VAR.d_GOF_FULL_NORMAL_CC];
            GOF_No_NDs_Normal_Results(b_GOF_FULL_NORMAL_SW_TEST, dataArray, d_GOF_FULL_NORMAL_CC, out xArray, out yArray, out legendArray);
        }
        /// <summary>
        /// Computes the normal Q-Q arrays, summary values and one normality test, and lays them out
        /// as legend lines. The test depends on sw_test and the count: exact Shapiro-Wilk for up to
        /// 50 values, approximate Shapiro-Wilk from 51 to 2000, and Lilliefors otherwise. Invalid
        /// data returns three nulls.
        /// </summary>
        private void GOF_No_NDs_Normal_Results(bool sw_test, double[] dataArray,
         double ConfCoef, out double[] xArray, out double[] yArray, out string[] legendArray)
        {
            int testType = 0;
            int obs;
            double[] observationDataArray;
            double alpha;
            double data_mean = 0.0, data_std = 0.0, qq_slope = 0.0, qq_intercept = 0.0, qq_correlation = 0.0;
            double critical = double.NaN, exact_value, approx_value = 0.0, pValue = 0.0, temp;
            string stringCrit = "";
            string stringValue = "";
            string stringTest = "";
            string stringResults = "";
            alpha = 1 - ConfCoef;

            // The input goes through PStat to get the array actually tested, and obs is then
            // recounted from that array, so every later step uses the count of the processed data
            // and not the raw input length.
            observationDataArray = PStat.get_Data_Fix_Data_Array((PStat.calc_Number_Observations(dataArray)), dataArray);
            obs = PStat.calc_Number_Observations(observationDataArray);
            // On failure all three outputs are null; callers check legendArray for null to detect
            // this case.
            if (Test.Not_Valid_Normal_Data_No_NDS(obs, observationDataArray))
            {
                xArray = yArray = null;
                legendArray = null;
                return;
            }
            //must declare array for full normal Q-Q plots!
            xArray = GOF.get_Full_QQ_Normal_X_Array(obs);
            // The x array depends only on the count, while the y array is built from the values
            // themselves.
            yArray = GOF.get_Full_QQ_Normal_Y_Array(obs, observationDataArray);

            //legendArray must be declared inside function because the length can change!

            data_mean = GStat.calc_Mean(obs, observationDataArray);
            // The standard deviation takes the mean just computed, so these two calls must stay in
            // this order.
            data_std = GStat.calc_Standard_Deviation(obs, data_mean, observationDataArray);
            // Slope, intercept and correlation are all computed from yArray and obs; they do not
            // take xArray.
            qq_slope = GOF.calc_Raw_QQ_Slope(obs, yArray);
            qq_intercept = GOF.calc_Raw_QQ_Intercept(obs, yArray);
            qq_correlation = GOF.calc_Raw_QQ_Correlation_Coefficient(obs, yArray);

            // Branch choice by count with sw_test on: obs = 30 takes this exact branch, obs = 51
            // the approximate one, obs = 2001 falls to Lilliefors. With sw_test off, every count
            // goes to Lilliefors.
            if (sw_test && obs <= 50)
            {
                testType = 1;
                stringTest = "Shapiro-Wilk Test";
                critical = GOF.calc_Shapiro_Wilk_Critical(obs, ConfCoef);
                exact_value = GOF.calc_Shapiro_Wilk_Test(obs, observationDataArray);

                stringValue = "Exact Test Value = " + SForm.get_Format_F3_String(exact_value);

                // temp is 1 - ConfCoef. For 0.95 the label reads "Critical Val(0.050) = N/A" when
                // no critical value exists, and "Critical Val(0.05) = " plus the value otherwise;
                // the two cases use different decimal places.
                temp = 1 - ConfCoef;
                if (double.IsNaN(critical))
                    stringCrit = "Critical Val(" + temp.ToString("F3") + ") = N/A";
                else
                    stringCrit = "Critical Val(" + temp.ToString("F2") + ") = " + SForm.get_Format_F3_String(critical);

                // The approximate statistic and p-value are computed here even though the exact
                // test decides the result, because legend slots 10 and 11 always show them in this
                // case.
                GOF.Derive_Shapiro_Wilk(obs, observationDataArray, out approx_value, out pValue);
                // When the exact statistic or the critical value is NaN, the decision falls back
                // to the p-value: p >= 1 - ConfCoef counts as normal. A NaN p-value leaves the
                // result line empty.
                if (double.IsNaN(exact_value) || double.IsNaN(critical))
                {
                    if (double.IsNaN(pValue))
                    {
                        stringResults = "";
                    }
                    else if (pValue >= 1 - ConfCoef)
                    {
                        stringResults = "Data Appear Normal";
                    }
                    else
                    {
                        stringResults = "Data Not Normal";
                    }
                }
                else if (exact_value >= critical)
                {
                    stringResults = "Data Appear Normal";
                }
                else
                {
                    stringResults = "Data Not Normal";
                }
            }
            else if (sw_test && obs < 2001)
            {
                testType = 2;
                stringTest = "Shapiro-Wilk Test";
                GOF.Derive_Shapiro_Wilk(obs, observationDataArray, out approx_value, out pValue);
                stringValue = "Approx. Test Value = " + SForm.get_Format_F3_String(approx_value);

                // The decision rests on the p-value alone: with ConfCoef 0.95, p = 0.08 counts as
                // normal and p = 0.03 does not.
                if (double.IsNaN(pValue))
                {
                    stringResults = "";
                }
                else if (pValue >= 1 - ConfCoef)
                {
                    stringResults = "Data Appear Normal";
                }
                else
                {
                    stringResults = "Data Not Normal";
                }
            }
            else
            {
                // Used when Shapiro-Wilk is off, or when there are 2001 or more values.
                testType = 3;
                stringTest = "Lilliefors Test";
                critical = GOF.calc_Lilliefors_Critical(obs, ConfCoef);
                // test holds the teststatistics for this Lilliefors Test
                double test = GOF.calc_Lilliefors_Test(obs, observationDataArray);
                // The test value and the critical line below are formatted the same way as in the
                // exact Shapiro-Wilk branch.
                stringValue = "Test Value = " + SForm.get_Format_F3_String(test);

                temp = 1 - ConfCoef;
                if (double.IsNaN(critical))
                    stringCrit = "Critical Val(" + temp.ToString("F3") + ") = N/A";
                else
                    stringCrit = "Critical Val(" + temp.ToString("F2") + ") = " + SForm.get_Format_F3_String(critical);

                // For Lilliefors, a statistic at or below the critical value counts as normal
                // (equality included); a NaN on either side gives an empty result line.
                if (double.IsNaN(test) || double.IsNaN(critical))
                {
                    stringResults = "";
                }
                else if (critical >= test)
                {
                    stringResults = "Data Appear Normal";
                }
                else
                {
                    stringResults = "Data Not Normal";
                }
            }


            // The legend layout depends on the branch taken: case 1 has 12 lines, cases 2 and 3
            // have 10. The first six lines (n, mean, sd, slope, intercept, R) are the same in all
            // three.
            switch (testType)
            {
                case 1:
                    // Exact Shapiro-Wilk layout: test name, exact value, critical line and result
                    // come in slots 6 to 9, followed by the approximate value and the p-value.
                    legendArray = new string[12];
                    legendArray[0] = "n = " + obs;
                    legendArray[1] = "Mean = " + SForm.get_String(false, data_mean).Trim();
                    legendArray[2] = "Sd = " + SForm.get_String(false, data_std).Trim();
                    legendArray[3] = "Slope = " + SForm.get_String(false, qq_slope).Trim();
                    legendArray[4] = "Intercept = " + SForm.get_String(false, qq_intercept).Trim();
                    legendArray[5] = "Correlation, R = " + SForm.get_String(false, qq_correlation).Trim();
                    legendArray[6] = stringTest;
                    legendArray[7] = stringValue;
                    legendArray[8] = stringCrit;
                    legendArray[9] = stringResults;
                    legendArray[10] = "Approx. Test Value = " + SForm.get_Format_F3_String(approx_value);
                    legendArray[11] = "p-Value = " + SForm.get_String(false, pValue).Trim();
                    return;
                case 2:
                    // Approximate Shapiro-Wilk layout: there is no critical line, and the p-value
                    // comes before the result line.
                    legendArray = new string[10];
                    legendArray[0] = "n = " + obs;
                    legendArray[1] = "Mean = " + SForm.get_String(false, data_mean).Trim();
                    legendArray[2] = "Sd = " + SForm.get_String(false, data_std).Trim();
                    legendArray[3] = "Slope = " + SForm.get_String(false, qq_slope).Trim();
                    legendArray[4] = "Intercept = " + SForm.get_String(false, qq_intercept).Trim();
                    legendArray[5] = "Correlation, R = " + SForm.get_String(false, qq_correlation).Trim();
                    legendArray[6] = stringTest;
                    legendArray[7] = stringValue;
                    legendArray[8] = "p-Value = " + SForm.get_String(false, pValue).Trim();
                    legendArray[9] = stringResults;
                    return;
                case 3:
                    // Lilliefors layout: test name, statistic, critical line and result, with no
                    // p-value.
                    legendArray = new string[10];
                    legendArray[0] = "n = " + obs;
                    legendArray[1] = "Mean = " + SForm.get_String(false, data_mean).Trim();
                    legendArray[2] = "Sd = " + SForm.get_String(false, data_std).Trim();
                    legendArray[3] = "Slope = " + SForm.get_String(false, qq_slope).Trim();
                    legendArray[4] = "Intercept = " + SForm.get_String(false, qq_intercept).Trim();
                    legendArray[5] = "Correlation, R = " + SForm.get_String(false, qq_correlation).Trim();
                    legendArray[6] = stringTest;
                    legendArray[7] = stringValue;
                    legendArray[8] = stringCrit;
                    legendArray[9] = stringResults;
                    return;
                default:
                    legendArray = null;
                    return;
            }
        }
        /// <summary>
        /// Shows one warning dialog explaining why a data set cannot be tested, based on the length
        /// of the array passed in and its distinct count. The minimum is 3 values, or 4 when
        /// gamma_Flag is set. The checks run in order and the first one that matches wins.
        /// </summary>
        public void Display_GOF_Warning(bool gamma_Flag, string setName, double[] dataArray)
        {
            // The count is the length of the array the caller passes in (the raw or group vector),
            // not the processed array that the results method validated.
            int obs = dataArray.Length;
            int num_Unique = Calc.Distinct_Count(obs, dataArray);
            int min_Obs = 3;
            string title = "LorriRa GOF Data Problem";
            if (gamma_Flag)
                min_Obs = 4;
            // A single value: for example obs = 1 with 1 distinct value gives the singular "value"
            // message.
            if ((num_Unique < 2) && (obs < 2))
            {
                MessageBox.Show("The dataset " + setName + "\nhas only " + num_Unique.ToString() + " distinct value\nand only "
                + obs.ToString() + " value\n" +
                "this is insufficient for GOF Tests.", title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else if ((num_Unique < 2) && (obs < min_Obs))
            {
                MessageBox.Show("The dataset " + setName + "\nhas only " + num_Unique.ToString() + " distinct value\nand only "
                + obs.ToString() + " values\n" +
                "this is insufficient for GOF Tests.",
                title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else if (obs < 2)
            {
                MessageBox.Show("The dataset " + setName + "\nhas only " + obs.ToString() + " value\nthis is insufficient for GOF Tests.", title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else if (obs < min_Obs)
            {
                MessageBox.Show("The dataset " + setName + "\nhas only " + obs.ToString() + " values\nthis is insufficient for GOF Tests.", title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else if (num_Unique < 2)
            {
                MessageBox.Show("The dataset " + setName + "\nhas only " + num_Unique.ToString() + " distinct value\n" +
                "this is insufficient for GOF Tests.", title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
                // Fallback shown when none of the count conditions above holds, for example 10
                // values with 5 distinct ones.
                MessageBox.Show("Problem with code in function.", "Display_GOF_Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        /// <summary>
        /// Draws gamma Q-Q plots in the same two modes as GOF_No_NDs_Normal, with its own option
        /// keys and window name. Here the empty-array check only logs; whether a data set is
        /// skipped depends on the null legend alone.
        /// </summary>
        public void GOF_No_NDs_Gamma(ISelectedData selectedData)
        {
            bool b_GOF_FULL_GAMMA_GRP_FLAG = (bool)varValTable[VAR.b_GOF_FULL_GAMMA_GRP_FLAG];
            bool b_GOF_FULL_GAMMA_REGRESS_LINE = (bool)varValTable[VAR.b_GOF_FULL_GAMMA_REGRESS_LINE];
            int groupColIndex = selectedData.GetGroupColVar();
            int[] colIndices = selectedData.GetXSelectedColIndices();
            string valueStr = "", xAxisStr = "Theoretical Quantiles of Gamma Distribution", groupStr = "";

            string[] columnNames, legendText;
            string graphTitlePrefix = "Gamma Q-Q Plot for ";
            double[] xArray, yArray;

            object[] colData = null;
            object[] X_AXIS = null;
            object[] Y_AXIS = null;
            AnalysisStudy analysisStudy = null;
            string groupColName;
            string[] groupNames, groupItems;

            if (b_GOF_FULL_GAMMA_GRP_FLAG && groupColIndex >= 0)
            {
                // groupNames is assigned by the out parameter in the next calls; this line only
                // gives it a value beforehand.
                groupNames = null;
                groupItems = selectedData.GetSelectedGroupItems();
                dal.GetData(colIndices, -1, out colData, out columnNames, out _, true);
                dal.GetGroupColumn(groupColIndex, out groupNames, out groupColName);
                int totNumColumns = colData.Length;
                int totGroups = groupItems.Length;
                for (int i = 0; i < totNumColumns; i++)
                {
                    X_AXIS = new object[totGroups];
                    Y_AXIS = new object[totGroups];
                    analysisStudy = new AnalysisStudy();
                    double[] origDataArray = (double[])colData[i];
                    valueStr = graphTitlePrefix + columnNames[i];
                    groupStr = columnNames[i];
                    for (int j = 0; j < totGroups; j++)
                    {
                        double[] x = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(origDataArray.Length, groupItems[j], groupNames, origDataArray);
                        GOF_FULL_Gamma_Results(x, out xArray, out yArray, out legendText);
                        // GOF_FULL_Gamma_Results returns empty arrays together with a null legend
                        // on invalid data, so an invalid group is both logged here and reported by
                        // the dialog below.
                        if (xArray == null || xArray.Length == 0)
                        {
                            LogMessage.LogWarning(string.Concat("Encountered problems with data Variable ", columnNames[i], " in: ",
                               groupItems[j], ". Check the data!"));
                        }

                        if (legendText == null)
                        {
                            // gamma_Flag true raises the minimum count in the warning to 4 values.
                            Display_GOF_Warning(true, columnNames[i] + " in: " + groupItems[j], x);                            
                            // continue skips only this group, whose slot stays null. The
                            // remaining groups of this variable are still processed.
                            continue;
                        }
                        // Only groups with a legend reach this point, so their slots get arrays
                        // and a block in the study, in group order.
                        X_AXIS[j] = xArray;
                        Y_AXIS[j] = yArray;
                        analysisStudy.AddTitle(groupItems[j]);
                        for (int k = 0; k < legendText.Length; k++)
                        {

                            analysisStudy.AddMessage(legendText[k]);

                        }
                    }
                    // As in the normal case, one window is created per variable even when every
                    // group was skipped.
                    Graph graph2 = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Full Gamma");
                    GraphicsClassGOF_Plot graphics = new GraphicsClassGOF_Plot(graph2.Chart1, valueStr, xAxisStr, groupStr,
                                groupItems, b_GOF_FULL_GAMMA_REGRESS_LINE, analysisStudy, X_AXIS, Y_AXIS);
                    graph2.Show();
                    LogMessage.LogInformation("GOF Full Graph Completed!");
                }
             }
            else
            {
                // Ungrouped gamma mode fetches the data the same way as the normal version, with
                // group labels matched to columns by index.
                dal.GetData(colIndices, groupColIndex, out colData, out columnNames, out groupItems, true);
                X_AXIS = new object[1];
                Y_AXIS = new object[1];
                string[] colName = new string[1];
                for (int i = 0; i < colData.Length; i++)
                {
                    double[] origDataArray = (double[])colData[i];
                    colName[0] = columnNames[i] + (groupColIndex == -1 ? "" : " (" + groupItems[i] + ")");
                    GOF_FULL_Gamma_Results(origDataArray, out xArray, out yArray, out legendText);
                    // This log does not skip the column; the null-legend check below makes that
                    // choice.
                    if (xArray == null || xArray.Length == 0)
                    {
                        LogMessage.LogWarning(string.Concat("Encountered problems with data in: ", colName[0],
                            ". Check the data!"));
                    }


                    // Invalid data: a dialog, then the next column, with no window.
                    if (legendText == null)
                    {
                        Display_GOF_Warning(true, colName[0], origDataArray);
                        continue;
                    }
                    analysisStudy = new AnalysisStudy();
                    analysisStudy.AddTitle(colName[0]);
                    for (int j = 0; j < legendText.Length; j++)
                    {

                        analysisStudy.AddMessage(legendText[j]);

                    }
                    // Slot 0 of the shared one-slot arrays is overwritten for each column before
                    // its graph is built.
                    X_AXIS[0] = xArray;
                    Y_AXIS[0] = yArray;

                    valueStr = graphTitlePrefix + colName[0];
                    groupStr = colName[0];
                    Graph graph1 = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Full Gamma");
                    GraphicsClassGOF_Plot graphics = new GraphicsClassGOF_Plot(graph1.Chart1, valueStr, xAxisStr, groupStr,
                                colName, b_GOF_FULL_GAMMA_REGRESS_LINE, analysisStudy, X_AXIS, Y_AXIS);
                    graph1.Show();
                    LogMessage.LogInformation("GOF Full Graph Completed!");
                }
            }
        }
        /// <summary>
        /// Fits a gamma distribution and tests it, returning Q-Q arrays and an 11-line legend. It
        /// reads the Anderson-Darling option and the confidence coefficient from varValTable; with
        /// that option off, Kolmogorov-Smirnov is used. Invalid data yields empty arrays, not null
        /// ones, together with a null legend.
        /// </summary>
        private void GOF_FULL_Gamma_Results(double[] dataArray,
            out double[] xArray, out double[] yArray,
            out string[] legendArray)
        {
            bool b_GOF_FULL_GAMMA_AD_TEST = (bool)varValTable[VAR.b_GOF_FULL_GAMMA_AD_TEST];

            double d_GOF_FULL_GAMMA_CC = (double)varValTable[VAR.d_GOF_FULL_GAMMA_CC];

            double[] observationDataArray;
            int obs;
            double datamean, qqslope, qqintercept, qqcorrelation;
            
            double khat, thetahat, kstar, thetastar, critical, qqdata, p;
            string test_used, stat, value, result;
            qqslope = qqintercept = qqcorrelation = khat = thetahat = kstar = thetastar = 0.0;
            // As in the normal case, obs is recounted from the processed array, and every later
            // call uses that count.
            observationDataArray = PStat.get_Data_Fix_Data_Array((PStat.calc_Number_Observations(dataArray)), dataArray);
            obs = PStat.calc_Number_Observations(observationDataArray);

            // The mean is computed before validation, from the processed array, because thetahat
            // and thetastar below depend on it.
            datamean = GStat.calc_Mean(obs, observationDataArray);
            if (Test.Not_Valid_Gamma_Data_No_NDS(obs, observationDataArray))
            {
                // Empty arrays, unlike the normal method's nulls, so the caller's empty-array
                // check also fires for invalid data.
                xArray = new double[0];
                yArray = new double[0];
                legendArray = null;
                result = stat = value = test_used =  "N/A";
                return;
            }
            // Both Q-Q arrays are built from the data; every later statistic in this method takes
            // yArray rather than observationDataArray.
            xArray = GOF.get_Full_QQ_Gamma_X_Array(obs, observationDataArray);
            yArray = GOF.get_Full_QQ_Gamma_Y_Array(obs, observationDataArray);

            qqslope = GOF.calc_Gamma_QQ_Slope(obs, yArray);
            qqintercept = GOF.calc_Gamma_QQ_Intercept(obs, yArray);
            qqcorrelation = GOF.calc_Gamma_QQ_Correlation_Coefficient(obs, yArray);
            // khat is estimated from yArray, and thetahat is derived from the mean and khat, so
            // khat must be computed first.
            khat = GAM.calc_K_Hat(obs, yArray);
            thetahat = GAM.calc_Theta_Hat(datamean, khat);
            kstar = GAM.calc_K_Star(obs, khat);
            thetastar = GAM.calc_Theta_Star(datamean, kstar);

            // Both critical values depend on obs, the confidence coefficient and khat, so a change
            // in the khat estimate also moves the test's critical value.
            if (b_GOF_FULL_GAMMA_AD_TEST)
            {
                critical = GOF.calc_Anderson_Darling_Critical_Value(obs, d_GOF_FULL_GAMMA_CC, khat);
                qqdata = GOF.calc_Anderson_Darling_A_Square_Value(obs, yArray);
                test_used = "Anderson-Darling Test";
                stat = "Test Statistic = " + qqdata.ToString("F3");
            }
            else
            {
                critical = GOF.calc_Kolmogorov_Smirnov_Critical_Value(obs, d_GOF_FULL_GAMMA_CC, khat);
                qqdata = GOF.calc_Kolmogorov_Smirnov_D_Value(obs, yArray);
                test_used = "Kolmogorov-Smirnov Test";
                stat = "Test Statistic = " + qqdata.ToString("F3");
            }
            // p is 1 - CC: with 0.95 the label reads "Critical Value(0.05) = " plus the critical
            // value to three decimals. A NaN critical value is printed as the text produced by
            // double.ToString, with no N/A substitution.
            p = 1 - d_GOF_FULL_GAMMA_CC;
            value = "Critical Value(" + p.ToString("F2") + ") = "
                + critical.ToString("F3");
            if (double.IsNaN(qqdata) || double.IsNaN(critical))
            {
                result = "";
            }
            else if (qqdata < critical)
            {
                result = "Data appear Gamma Distributed";
            }
            else
            {
                result = "Data not Gamma Distributed";
            }
            // Fixed layout: n, mean, k hat, theta hat, slope, intercept, R, test name, statistic,
            // critical line, result.
            legendArray = new string[11];
            legendArray[0] = "n = " + obs;
            legendArray[1] = "Mean = " + datamean.ToString("F4");
            legendArray[2] = "k hat = " + khat.ToString("F4");
            legendArray[3] = "theta hat = " + thetahat.ToString("F4");

            legendArray[4] = "Slope = " + qqslope.ToString("F4");
            legendArray[5] = "Intercept = " + qqintercept.ToString("F4");
            legendArray[6] = "Correlation, R = " + qqcorrelation.ToString("F4");
            legendArray[7] = test_used;
            legendArray[8] = stat;
            legendArray[9] = value;
            legendArray[10] = result;
        }
        /// <summary>
        /// Draws lognormal Q-Q plots. The grouped branch follows the normal version step by step.
        /// The ungrouped branch differs: a null legend shows the warning without skipping, and only
        /// a non-empty xArray decides whether a window is drawn.
        /// </summary>
        public void GOF_No_NDs_Lognormal(ISelectedData selectedData)
        {
            bool b_GOF_FULL_LOG_GRP_FLAG = (bool)varValTable[VAR.b_GOF_FULL_LOG_GRP_FLAG];
            bool b_GOF_FULL_LOG_REGRESS_LINE = (bool)varValTable[VAR.b_GOF_FULL_LOG_REGRESS_LINE];
            int groupColIndex = selectedData.GetGroupColVar();
            int[] colIndices = selectedData.GetXSelectedColIndices();
            // The x axis uses standard normal quantiles, the same label as the normal plot.
            string valueStr = "", xAxisStr = "Theoretical Quantiles (Standard Normal)", groupStr = "";

            string[] columnNames, groupItems, legendText;
            string[] groupNames;
            string graphTitlePrefix = "Lognormal Q-Q Plot for ";
            string groupColName; 
            double[] xArray, yArray;

            object[] colData = null;
            object[] X_AXIS = null;
            object[] Y_AXIS = null;
            AnalysisStudy analysisStudy = null;

            if (b_GOF_FULL_LOG_GRP_FLAG && groupColIndex >= 0)
            {
                groupItems = selectedData.GetSelectedGroupItems();
                dal.GetData(colIndices, -1, out colData,
                    out columnNames, out _, true);
                dal.GetGroupColumn(groupColIndex, out groupNames, out groupColName);

                int totNumColumns = colData.Length;
                int totGroups = groupItems.Length;
                for (int i = 0; i < totNumColumns; i++)
                {
                    X_AXIS = new object[totGroups];
                    Y_AXIS = new object[totGroups];
                    analysisStudy = new AnalysisStudy();
                    double[] origDataArray = (double[])colData[i];
                    valueStr = graphTitlePrefix + columnNames[i];
                    groupStr = columnNames[i];
                    for (int j = 0; j < totGroups; j++)
                    {
                        // Each group vector is passed to GOF_FULL_Lognormal_Results; a null legend
                        // is treated as a validation failure.
                        double[] x = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(origDataArray.Length, groupItems[j], groupNames, origDataArray);
                        GOF_FULL_Lognormal_Results(x,
                            out xArray, out yArray,
                         out legendText);                        
                        if (legendText == null)
                        {
                            Display_GOF_Warning(false, columnNames[i] + " in: " + groupItems[j], x);
                            continue;
                        }
                        else
                        {
                            // A group with a legend but no Q-Q points is logged and left out, so
                            // its slot stays null.
                            if (xArray == null || xArray.Length == 0)
                            {
                                LogMessage.LogWarning(string.Concat("Encountered problems with data Variable ", columnNames[i], " in: ",
                                    groupItems[j], ". Check the data!"));
                                continue;
                            }
                            X_AXIS[j] = xArray;
                            Y_AXIS[j] = yArray;
                            analysisStudy.AddTitle(groupItems[j]);
                            for (int k = 0; k < legendText.Length; k++)
                            {
                                analysisStudy.AddMessage(legendText[k]);
                            }
                        }
                    }
                    // One "GOF Full Log" window per variable, created even when every group was
                    // skipped.
                    Graph graph2 = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Full Log");
                    GraphicsClassGOF_Plot graphics = new GraphicsClassGOF_Plot(graph2.Chart1, valueStr, xAxisStr, groupStr,
                                groupItems, b_GOF_FULL_LOG_REGRESS_LINE, analysisStudy, X_AXIS, Y_AXIS);
                    graph2.Show();
                    LogMessage.LogInformation("GOF Full Graph Completed!");
                }
            }
            else
            {
                // Ungrouped lognormal mode fetches the data as the other entry points do,
                // labelling each returned column with its group item by index.
                dal.GetData(colIndices, groupColIndex, out colData, out columnNames, out groupItems, true);
                X_AXIS = new object[1];
                Y_AXIS = new object[1];
                string[] colName = new string[1];
                for (int i = 0; i < colData.Length; i++)
                {
                    double[] origDataArray = (double[])colData[i];
                    colName[0] = columnNames[i] + (groupColIndex == -1 ? "" : " (" + groupItems[i] + ")");
                    GOF_FULL_Lognormal_Results(origDataArray, 
                        out xArray, out yArray,
                         out legendText);
                    // No continue follows this warning, so the array check below is reached even
                    // for data that failed validation.
                    if (legendText == null)
                    {
                        Display_GOF_Warning(false, colName[0], origDataArray);
                    }
                    // The window is built only in the else branch, so an empty or null xArray
                    // produces a log entry and no graph.
                    if (xArray == null || xArray.Length == 0)
                    {
                        LogMessage.LogWarning(string.Concat("Encountered problems with data in: ", colName[0],
                            ". Check the data!"));
                    }
                    else
                    {
                        // A new study for each column, holding the title and the legend lines
                        // shown on its own graph.
                        analysisStudy = new AnalysisStudy();
                        analysisStudy.AddTitle(colName[0]);
                        for (int j = 0; j < legendText.Length; j++)
                        {
                            analysisStudy.AddMessage(legendText[j]);
                        }
                        
                        // Slot 0 of the reused one-slot arrays gets this column's Q-Q points
                        // before the graph is constructed.
                        X_AXIS[0] = xArray;
                        Y_AXIS[0] = yArray;

                        valueStr = graphTitlePrefix + colName[0];
                        groupStr = colName[0];
                        Graph graph1 = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Full Log");
                        GraphicsClassGOF_Plot graphics = new GraphicsClassGOF_Plot(graph1.Chart1, valueStr, xAxisStr, groupStr,
                                    colName, b_GOF_FULL_LOG_REGRESS_LINE, analysisStudy, X_AXIS, Y_AXIS);
                        graph1.Show();
                        LogMessage.LogInformation("GOF Full Graph Completed!");
                    }
                }
            }
        }
    }
}
