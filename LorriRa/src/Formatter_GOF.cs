/*
 * Builds Q-Q plot windows and goodness-of-fit summaries for data with nondetects, after nondetects
 * are replaced by normal ROS imputed estimates. Three public entry points (normal, gamma,
 * lognormal) follow one pattern: read user options from varValTable, fetch columns through dal,
 * then either split each variable by the selected group items and draw every group on one chart,
 * or draw one chart per returned data array. Each entry point passes raw values and detect flags
 * to a private results method, which returns Q-Q x and y arrays, a dxy array used as the plot's
 * reference data, and legend lines. A null or empty x array tells the caller to log a warning and
 * skip that group or window. Legend lines go into an AnalysisStudy, and the arrays go to a
 * GraphicsClassGOF_Plot drawn on a Graph window from WindowGenerator.
 */
using VAR = LorriRa.VAR;
using ProLib;
namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// This Method Constructs the Normal Q-Q Plot for Imputed ROS Estimates
        /// using the Window Specified by the User
        /// </summary>
        /// <param name="selectedData"></param>
        public void GOF_Normal_ROS_Normal(ISelectedData selectedData)
        {
            // flagA asks for the by-group layout, but it only applies when the selection also has
            // a group column (groupIndex >= 0). With flagA set and no group column, control falls
            // through to the per-array path below. flagR is passed unchanged to every
            // GraphicsClassGOF_Plot.
            bool flagA = (bool)varValTable[VAR.b_GOF_WND_NROS_NORMAL_GRP_FLAG];
            bool flagR = (bool)varValTable[VAR.b_GOF_WND_NROS_NORMAL_REGRESS_LINE];
            // A negative groupIndex sends control to the per-array path. The value -1 is also
            // tested later to decide whether the label gets parentheses.
            int groupIndex = selectedData.GetGroupColVar();
            int[] colIndex = selectedData.GetXSelectedColIndices();
            int[] detectIndex = selectedData.GetDetectColIndices();

            string labelX = "";
            string labelY = "Theoretical Quantiles (Standard Normal)" + "\r\n" +
                    "Imputed NDs Displayed with Inverted Triangle";
            string titleString = "";
            // Titles are built as titleStringROS + name + titleString2ROS. For a variable named X1
            // this gives "Normal Q-Q Plot for X1", then a newline and the statistics line.
            string titleStringROS = "Normal Q-Q Plot for ";
            string titleString2ROS = "\nStatistics using ROS Normal Imputed Estimates";
            string[] selectedGroupNames = null, colNames;
            AnalysisStudy theAnalysisStudy = null;

            if (flagA)
            {
                if (groupIndex >= 0)
                {
                    string[] groupLabels = null;
                    string[] selectedGroupItems = selectedData.GetSelectedGroupItems();
                    // Passing -1 instead of groupIndex returns each variable as one whole column.
                    // The split by group happens below, by matching groupLabels against each
                    // selected group item.
                    dal.GetData(colIndex, detectIndex, -1, out object[] dataArrayArray, out object[] detectArrayArray, out colNames, out selectedGroupNames, true);
                    dal.GetGroupColumn(groupIndex, out groupLabels, out string groupColName);

                    // The loops produce one window per variable (numCols), with one plotted series
                    // per selected group (numGroups).
                    int numCols = dataArrayArray.Length;
                    int numGroups = selectedGroupItems.Length;
                    for (int i = 0; i < numCols; i++) //handle each variable
                    {
                        double[] dataArray = (double[])dataArrayArray[i];
                        double[] detectArray = (double[])detectArrayArray[i];
                        // These arrays are sized by group, so slot j always belongs to
                        // selectedGroupItems[j]. That same array is passed to the plot as series
                        // names, and a failed group keeps its slot as null.
                        double[][] graphXArray = new double[numGroups][];
                        double[][] graphYArray = new double[numGroups][];
                        double[][] refArray = new double[numGroups][];

                        // A fresh AnalysisStudy for each variable keeps each window's statistics
                        // separate from the other variables.
                        theAnalysisStudy = new AnalysisStudy();
                        titleString = titleStringROS + colNames[i] + titleString2ROS;
                        labelX = colNames[i];
                        for (int j = 0; j < numGroups; j++) //go through all selected group
                        {
                            // The same group item and group labels are applied to the data and
                            // detect arrays, so each value stays paired with its detect flag.
                            double[] dataArraySelected = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(dataArray.Length, selectedGroupItems[j], groupLabels, dataArray);
                            double[] detectArraySelected = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(detectArray.Length, selectedGroupItems[j], groupLabels, detectArray);

                            GOF_WND_NROS_Normal_Results(dataArraySelected, detectArraySelected,
                                out double[] graphXArrayFromFunction, out double[] graphYArrayFromFunction,
                                out double[] refArrayFromFunction, out string[] strArrayFromFunction);

                            // The results method signals unusable data with an empty x array or a
                            // null legend. Either one drops this group from the chart and from the
                            // study.
                            if (graphXArrayFromFunction == null || graphXArrayFromFunction.Length == 0 || strArrayFromFunction == null)
                            {
                                LogMessage.LogWarning("Encountered problems with data Variable " + colNames[i] + " in: " + selectedGroupItems[j] + ". Check the data!");
                                // The group's slot stays null. refArray[j] is not assigned here,
                                // so it keeps the default null of a new jagged array.
                                graphXArray[j] = null;
                                graphYArray[j] = null;
                                continue;
                            }
                            graphXArray[j] = graphXArrayFromFunction;
                            graphYArray[j] = graphYArrayFromFunction;
                            refArray[j] = refArrayFromFunction;
                            // Each usable group adds its name as a title, then its legend lines,
                            // in group order.
                            theAnalysisStudy.AddTitle(selectedGroupItems[j]);
                            for (int k = 0; k < strArrayFromFunction.Length; k++)
                                theAnalysisStudy.AddMessage(strArrayFromFunction[k]);
                        }
                        string graphName = "GOF Normal NROS";
                        // The window is created only after every group has been processed, so one
                        // chart holds all the groups of this variable.
                        Graph resultWindow = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, graphName);
                        GraphicsClassGOF_Plot gNormal = new GraphicsClassGOF_Plot(resultWindow.Chart1, titleString, labelY, labelX, selectedGroupItems,
                           flagR, theAnalysisStudy, graphXArray, graphYArray, refArray);
                        resultWindow.Show();
                        LogMessage.LogInformation("GOF NROS Graph Completed!");
                    }
                    // Returning here stops the per-array path below from also running for the
                    // grouped selection.
                    return;
                }
            }
            // Here the real groupIndex is passed. colNames and selectedGroupNames are indexed with
            // the same i as the returned arrays, so each array gets its own window and label.
            dal.GetData(colIndex, detectIndex, groupIndex, out object[] dataArrayArray1, out object[] detectArrayArray1, out colNames, out selectedGroupNames, true);
            // These one-slot arrays are allocated once and overwritten on each pass of the loop.
            double[][] graphXArray1 = new double[1][];
            double[][] graphYArray1 = new double[1][];
            double[][] refArray1 = new double[1][];
            string[] graphLabelArray = new string[1];
            int numData = dataArrayArray1.Length;
            for (int i = 0; i < numData; i++)
            {
                double[] dataArray = (double[])dataArrayArray1[i];
                double[] detectArray = (double[])detectArrayArray1[i];
                // With group column present, X1 and group G2 give "X1 (G2)". With groupIndex -1,
                // the group name is appended directly with no parentheses.
                graphLabelArray[0] = colNames[i] + (groupIndex == -1 ? "" : " (") + selectedGroupNames[i] + (groupIndex == -1 ? "" : ")");
                GOF_WND_NROS_Normal_Results(dataArray, detectArray, out double[] graphXArrayFromFunction1, out double[] graphYArrayFromFunction1,
                                            out double[] refArrayFromFunction1, out string[] strArrayFromFunction1);
                // The study is created and titled before the failure check. When the x array is
                // empty, the study is dropped by the continue and no window is created.
                theAnalysisStudy = new AnalysisStudy();
                theAnalysisStudy.AddTitle(graphLabelArray[0]);
                if (strArrayFromFunction1 != null)
                {
                    for (int j = 0; j < strArrayFromFunction1.Length; j++)
                        theAnalysisStudy.AddMessage(strArrayFromFunction1[j]);
                }
                // Only the x array decides whether a window is drawn. A null legend just leaves
                // the study with a title and no messages.
                if (graphXArrayFromFunction1 == null || graphXArrayFromFunction1.Length == 0)
                {
                    LogMessage.LogWarning("Encountered problems with data in: " + graphLabelArray[0] + ". Check the data!");
                    continue;
                }
                else
                {
                    graphXArray1[0] = graphXArrayFromFunction1;
                    graphYArray1[0] = graphYArrayFromFunction1;
                    refArray1[0] = refArrayFromFunction1;
                    titleString = titleStringROS + graphLabelArray[0] + titleString2ROS;
                    labelX = graphLabelArray[0];
                    string graphName = "GOF Normal NROS";
                    Graph resultWindow = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, graphName);
                    GraphicsClassGOF_Plot gNormal = new GraphicsClassGOF_Plot(resultWindow.Chart1, titleString, labelY, labelX, graphLabelArray,
                       flagR, theAnalysisStudy, graphXArray1, graphYArray1, refArray1);
                    resultWindow.Show();
                    LogMessage.LogInformation("GOF NROS Graph Completed!");
                }
            }
        }

        /// <summary>
        /// Return Results Array for Normal QQ-Plot and Statistics for Imputed ROS Estimates
        /// </summary>
        /// <param name="dataArray"></param>
        /// <param name="detectArray"></param>
        /// <param name="xArray"></param>
        /// <param name="yArray"></param>
        /// <param name="dxyArray"></param>
        /// <param name="legendArray"></param>
        private void GOF_WND_NROS_Normal_Results(double[] dataArray, double[] detectArray,
            out double[] xArray, out double[] yArray, out double[] dxyArray, out string[] legendArray)
        {
            // aLevel is read as a confidence level and reported as alpha = 1 - aLevel. For
            // example, 0.95 is shown as "Critical Val(0.05)".
            double aLevel;
            bool SWFlag;
            double crit, stat, pvalue = double.NaN;
            int LegendArrayType = 0;
            int nondetect, n;
            double[] dataArray1, detectArray1;

            aLevel = (double)varValTable[VAR.d_GOF_WND_NROS_NORMAL_CC];
            // SWFlag, together with the sample size, picks between exact Shapiro-Wilk, approximate
            // Shapiro-Wilk and Lilliefors.
            SWFlag = (bool)varValTable[VAR.b_GOF_WND_NROS_NORMAL_SW_TEST];

            double[] dataArrayROS;
            // len counts observations in the raw array. n is recounted from the fixed array, and
            // every later call uses n, not len.
            int len = PStat.calc_Number_Observations(dataArray);
            dataArray1 = PStat.get_Data_Fix_Data_Array(len, dataArray, detectArray);
            detectArray1 = PStat.get_Data_Fix_Detect_Array(len, dataArray, detectArray);
            n = PStat.calc_Number_Observations(dataArray1);
            NDStat.calc_Maximum_Nondetect(n, dataArray1, detectArray1);
            // Invalid data leaves dataArrayROS null. The branch at the end then returns empty x
            // and y arrays and a null legend, which the callers treat as failure.
            if (!Test.Not_Valid_Normal_Data_With_NDS(n, dataArray1, detectArray1))
            {
                // The imputed values and their dxy elements both come from the same fixed arrays
                // of length n, so they line up index for index.
                dataArrayROS = ROS.get_ROS_Normal_Estimated_Array(n, dataArray1, detectArray1);
                dxyArray = ROS.get_ROS_Normal_Estimated_DXY_Elements(n, dataArray1, detectArray1);
            }
            else
            {
                xArray = new double[0];
                yArray = new double[0];
                dxyArray = null;
                dataArrayROS = null;
            }

            if (dataArrayROS != null)
            {
                nondetect = NDStat.get_Nondetect_Count(n, detectArray1);
                // dualsort over indices 0..n-1 reorders the ROS values and carries dxyArray along,
                // so each dxy entry stays with its value. The sort runs before the Q-Q arrays and
                // test statistics are computed, so they all see the sorted values.
                Sort.dualsort(0, n - 1, dataArrayROS, dxyArray);
                // The normal x quantiles depend only on n, while the y array is built from the
                // sorted ROS values.
                xArray = GOF.get_Full_QQ_Normal_X_Array(n);
                yArray = GOF.get_Full_QQ_Normal_Y_Array(n, dataArrayROS);
                double meanValue = GStat.calc_Mean(n, dataArrayROS);
                double sdValue = GStat.calc_Standard_Deviation(n, meanValue, dataArrayROS);

                // Slope, intercept and correlation are all computed from yArray and n alone.
                double slope = GOF.calc_Raw_QQ_Slope(n, yArray);
                double intercept = GOF.calc_Raw_QQ_Intercept(n, yArray);
                double cor = GOF.calc_Raw_QQ_Correlation_Coefficient(n, yArray);
                string str1, str2, str3, str4;
                // Test selection works like this. For n = 30 with SWFlag set, exact Shapiro-Wilk
                // is used (type 1). For n = 120, approximate Shapiro-Wilk is used (type 2). For n
                // = 2001, or with SWFlag off, Lilliefors is used (type 3).
                if (SWFlag && n <= 50)
                {
                    LegendArrayType = 1;
                    str1 = "Shapiro-Wilk Test";
                    crit = GOF.calc_Shapiro_Wilk_Critical(n, aLevel);
                    stat = GOF.calc_Shapiro_Wilk_Test(n, dataArrayROS);
                    // str3 captures the exact statistic now, because stat is overwritten at the
                    // Derive_Shapiro_Wilk call below.
                    str3 = "Exact Test Value = " + SForm.get_Format_F3_String(stat);
                    double alpha = 1.0 - aLevel;
                    if (double.IsNaN(crit))
                        str2 = "Critical Val(" + alpha.ToString("F3") + ") = N/A";
                    else
                        str2 = "Critical Val(" + alpha.ToString("F2") + ") = " + SForm.get_Format_F3_String(crit);
                    // A NaN statistic or critical value gives no verdict. Otherwise, for
                    // Shapiro-Wilk, a value at or above the critical value counts as normal.
                    if (double.IsNaN(stat) || double.IsNaN(crit))
                        str4 = "";
                    else if (stat >= crit)
                        str4 = "Data Appear Normal";
                    else
                        str4 = "Data Not Normal";
                    GOF.Derive_Shapiro_Wilk(n, dataArrayROS, out stat, out pvalue);
                }

                else if (SWFlag && n < 2001)
                {
                    // For 50 < n < 2001, only the approximate statistic and its p-value are
                    // reported. No verdict line is produced.
                    LegendArrayType = 2;
                    str1 = "Shapiro-Wilk Test";
                    GOF.Derive_Shapiro_Wilk(n, dataArrayROS, out stat, out pvalue);
                    str3 = "Approx. Test Value = " + SForm.get_Format_F3_String(stat);
                    str2 = "p-Value = " + SForm.get_Format_F3_String(pvalue);
                    str4 = "";
                }
                else
                {
                    // Lilliefors reverses the comparison: data count as normal when the statistic
                    // is at or below the critical value.
                    LegendArrayType = 3;
                    str1 = "Lilliefors Test";
                    crit = GOF.calc_Lilliefors_Critical(n, aLevel);
                    stat = GOF.calc_Lilliefors_Test(n, dataArrayROS);
                    str3 = "Test Value = " + SForm.get_Format_F3_String(stat);
                    double alpha = 1.0 - aLevel;
                    if (double.IsNaN(crit))
                        str2 = "Critical Val(" + alpha.ToString("F3") + ") = N/A";
                    else
                        str2 = "Critical Val(" + alpha.ToString("F2") + ") = " + SForm.get_Format_F3_String(crit);
                    if (double.IsNaN(stat) || double.IsNaN(crit))
                        str4 = "";
                    else if (crit >= stat)
                        str4 = "Data Appear Normal";
                    else
                        str4 = "Data Not Normal";
                }
                // LegendArrayType is always 1, 2 or 3 at this point. Every layout starts with the
                // same seven summary lines: n, ND count, mean, sd, slope, intercept and
                // correlation.
                switch (LegendArrayType)
                {
                    case 1:
                        // The 13 lines are the seven summaries, then the test name, exact value,
                        // critical value, verdict, approximate value and p-value.
                        legendArray = new string[13];
                        legendArray[0] = "n = " + n.ToString();
                        legendArray[1] = "Number of NDs = " + nondetect.ToString();
                        legendArray[2] = "Mean = " + SForm.get_String(false, meanValue).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, sdValue).Trim();
                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, cor).Trim();
                        legendArray[7] = str1;
                        legendArray[8] = str3;
                        legendArray[9] = str2;
                        legendArray[10] = str4;
                        legendArray[11] = "Approx. Test Value = " + SForm.get_Format_F3_String(stat);
                        legendArray[12] = "p-Value = " + SForm.get_String(false, pvalue).Trim();
                        break;
                    case 2:
                        // The 10 lines are the seven summaries, then the test name, approximate
                        // value and p-value.
                        legendArray = new string[10];
                        legendArray[0] = "n = " + n.ToString();
                        legendArray[1] = "Number of NDs = " + nondetect.ToString();
                        legendArray[2] = "Mean = " + SForm.get_String(false, meanValue).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, sdValue).Trim();
                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, cor).Trim();
                        legendArray[7] = str1;
                        legendArray[8] = str3;
                        legendArray[9] = str2;
                        break;
                    case 3:
                        // The 11 lines are the seven summaries, then the test name, statistic,
                        // critical value and verdict.
                        legendArray = new string[11];
                        legendArray[0] = "n = " + n.ToString();
                        legendArray[1] = "Number of NDs = " + nondetect.ToString();
                        legendArray[2] = "Mean = " + SForm.get_String(false, meanValue).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, sdValue).Trim();
                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, cor).Trim();
                        legendArray[7] = str1;
                        legendArray[8] = str3;
                        legendArray[9] = str2;
                        legendArray[10] = str4;
                        break;
                    default:
                        legendArray = null;
                        break;
                }
            }
            else
            {
                // This is the failure shape callers check for: empty x and y arrays and a null
                // legend. dxyArray is already null from the invalid-data branch.
                xArray = new double[0];
                yArray = new double[0];
                legendArray = null;
            }
        }

        /// <summary>
        /// This is the gamma counterpart of GOF_Normal_ROS_Normal and uses the same grouped and
        /// per-array layouts. The values are still normal ROS imputations, but they are plotted
        /// against gamma quantiles and tested for a gamma fit.
        /// </summary>
        public void GOF_Normal_ROS_Gamma(ISelectedData selectedData)
        {
            bool flagA = (bool)varValTable[VAR.b_GOF_WND_NROS_GAMMA_GRP_FLAG];
            bool flagR = (bool)varValTable[VAR.b_GOF_WND_NROS_GAMMA_REGRESS_LINE];
            int groupIndex = selectedData.GetGroupColVar();
            int[] colIndex = selectedData.GetXSelectedColIndices();
            int[] detectIndex = selectedData.GetDetectColIndices();

            string labelX = "";
            string labelY = "Theoretical Quantiles of Gamma Distribution" + "\r\n" +
                    "Imputed NDs Displayed with Inverted Triangle";
            string titleString = "";
            string titleStringROS = "Gamma Q-Q Plot for ";
            // The subtitle names normal ROS because GOF_WND_NROS_Gamma_Results imputes with
            // ROS.get_ROS_Normal_Estimated_Array.
            string titleString2ROS = "\nStatistics using ROS Normal Imputed Estimates";
            string[] selectedGroupNames = null, colNames;
            AnalysisStudy theAnalysisStudy = null;

            if (flagA)
            {
                if (groupIndex >= 0)
                {
                    string[] groupLabels = null;
                    string[] selectedGroupItems = selectedData.GetSelectedGroupItems();
                    // As in the normal version, whole columns are fetched with -1 and then split
                    // per selected group through groupLabels.
                    dal.GetData(colIndex, detectIndex, -1, out object[] dataArrayArray, out object[] detectArrayArray, out colNames, out selectedGroupNames, true);
                    dal.GetGroupColumn(groupIndex, out groupLabels, out string groupColName);

                    int numCols = dataArrayArray.Length;
                    int numGroups = selectedGroupItems.Length;

                    // handle each variable
                    for (int i = 0; i < numCols; i++)
                    {
                        double[] dataArray = (double[])dataArrayArray[i];
                        double[] detectArray = (double[])detectArrayArray[i];
                        double[][] graphXArray = new double[numGroups][];
                        double[][] graphYArray = new double[numGroups][];
                        double[][] refArray = new double[numGroups][];

                        theAnalysisStudy = new AnalysisStudy();
                        titleString = titleStringROS + colNames[i] + titleString2ROS;
                        labelX = colNames[i];

                        //go through all selected groups
                        for (int j = 0; j < numGroups; j++)
                        {
                            double[] dataArraySelected = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(dataArray.Length, selectedGroupItems[j], groupLabels, dataArray);
                            double[] detectArraySelected = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(detectArray.Length, selectedGroupItems[j], groupLabels, detectArray);

                            GOF_WND_NROS_Gamma_Results(dataArraySelected, detectArraySelected,
                                out double[] graphXArrayFromFunction, out double[] graphYArrayFromFunction,
                                out double[] refArrayFromFunction, out string[] strArrayFromFunction);

                            // A group whose imputed values fail the log-transform check still
                            // returns arrays and a four-line notice. It is therefore plotted, with
                            // no statistics.
                            if (graphXArrayFromFunction == null || graphXArrayFromFunction.Length == 0 || strArrayFromFunction == null)
                            {
                                LogMessage.LogWarning("Encountered problems with data Variable " + colNames[i] + " in: " + selectedGroupItems[j] + ". Check the data!");
                                graphXArray[j] = null;
                                graphYArray[j] = null;
                                continue;
                            }

                            graphXArray[j] = graphXArrayFromFunction;
                            graphYArray[j] = graphYArrayFromFunction;
                            refArray[j] = refArrayFromFunction;

                            if (strArrayFromFunction != null)
                            {
                                theAnalysisStudy.AddTitle(selectedGroupItems[j]);
                                for (int k = 0; k < strArrayFromFunction.Length; k++)
                                    theAnalysisStudy.AddMessage(strArrayFromFunction[k]);
                            }
                        }
                        string graphName = "GOF Gamma NROS";
                        Graph resultWindow = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, graphName);
                        // All groups of the variable, including slots left null for failed groups,
                        // go into a single chart.
                        GraphicsClassGOF_Plot gGamma = new GraphicsClassGOF_Plot(resultWindow.Chart1, titleString, labelY, labelX, selectedGroupItems,
                               flagR, theAnalysisStudy, graphXArray, graphYArray, refArray);
                        resultWindow.Show();
                        LogMessage.LogInformation("GOF NROS Graph Completed!");
                    }
                    return;
                }
            }
            string[] graphLabelArray = new string[1];
            // Each returned array is paired with colNames[i] and selectedGroupNames[i] and gets
            // its own window.
            dal.GetData(colIndex, detectIndex, groupIndex, out object[] dataArrayArray1, out object[] detectArrayArray1, out colNames, out selectedGroupNames, true);
            double[][] graphXArray1 = new double[1][];
            double[][] graphYArray1 = new double[1][];
            double[][] refArray1 = new double[1][];
            int numData = dataArrayArray1.Length;
            for (int i = 0; i < numData; i++)
            {
                double[] dataArray = (double[])dataArrayArray1[i];
                double[] detectArray = (double[])detectArrayArray1[i];
                graphLabelArray[0] = colNames[i] + (groupIndex == -1 ? "" : " (") + selectedGroupNames[i] + (groupIndex == -1 ? "" : ")");

                // A null x array here means the gamma validity check failed. An empty array is
                // also treated as failure.
                GOF_WND_NROS_Gamma_Results(dataArray, detectArray, out double[] graphXArrayFromFunction1, out double[] graphYArrayFromFunction1,
                                            out double[] refArrayFromFunction1, out string[] strArrayFromFunction1);

                // The study is titled before the failure check, so a legend-less but plottable
                // result still shows its label.
                theAnalysisStudy = new AnalysisStudy();
                theAnalysisStudy.AddTitle(graphLabelArray[0]);
                if (strArrayFromFunction1 != null)
                {
                    for (int j = 0; j < strArrayFromFunction1.Length; j++)
                        theAnalysisStudy.AddMessage(strArrayFromFunction1[j]);
                }

                if (graphXArrayFromFunction1 == null || graphXArrayFromFunction1.Length == 0)
                {
                    LogMessage.LogWarning("Encountered problems with data in: " + graphLabelArray[0] + ". Check the data!");
                    continue; // No need to create "Empty" graph window
                }
                else
                {
                    graphXArray1[0] = graphXArrayFromFunction1;
                    graphYArray1[0] = graphYArrayFromFunction1;
                    refArray1[0] = refArrayFromFunction1;

                    titleString = titleStringROS + graphLabelArray[0] + titleString2ROS;
                    labelX = graphLabelArray[0];
                    string graphName = "GOF Gamma NROS";
                    Graph resultWindow = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, graphName);
                    GraphicsClassGOF_Plot gGamma = new GraphicsClassGOF_Plot(resultWindow.Chart1, titleString, labelY, labelX, graphLabelArray,
                          flagR, theAnalysisStudy, graphXArray1, graphYArray1, refArray1);
                    resultWindow.Show();
                    LogMessage.LogInformation("GOF NROS Graph Completed!");
                }
            }
        }

        /// <summary>
        /// Return Results Array for Gamma QQ-Plot and Statistics for Imputed ROS Estimates
        /// </summary>
        /// <param name="dataArray"></param>
        /// <param name="detectArray"></param>
        /// <param name="xArray"></param>
        /// <param name="yArray"></param>
        /// <param name="dxyArray"></param>
        /// <param name="legendArray"></param>
        private void GOF_WND_NROS_Gamma_Results(double[] dataArray, double[] detectArray,
            out double[] xArray, out double[] yArray, out double[] dxyArray, out string[] legendArray)
        {
            double aLevel;
            bool ADChoice;
            double crit, stat;
            int nondetect, n;
            double[] dataArray1, detectArray1;
            double[] dataArrayROS;

            // aLevel becomes alpha = 1 - aLevel in the critical value line. ADChoice picks
            // Anderson-Darling over Kolmogorov-Smirnov.
            aLevel = (double)varValTable[VAR.d_GOF_WND_NROS_GAMMA_CC];
            ADChoice = (bool)varValTable[VAR.b_GOF_WND_NROS_GAMMA_AD_TEST];

            int len = PStat.calc_Number_Observations(dataArray);
            dataArray1 = PStat.get_Data_Fix_Data_Array(len, dataArray, detectArray);
            detectArray1 = PStat.get_Data_Fix_Detect_Array(len, dataArray, detectArray);
            n = PStat.calc_Number_Observations(dataArray1);
            // The gamma validity test runs on the fixed arrays before imputation. If it fails,
            // both dataArrayROS and dxyArray are null and the final else returns all nulls.
            if (!Test.Not_Valid_Gamma_Data_With_NDS(n, dataArray1, detectArray1))
            {
                // Imputation uses the normal ROS routine even though the plot and the tests are
                // for a gamma fit.
                dataArrayROS = ROS.get_ROS_Normal_Estimated_Array(n, dataArray1, detectArray1);
                dxyArray = ROS.get_ROS_Normal_Estimated_DXY_Elements(n, dataArray1, detectArray1);
            }
            else
            {
                dataArrayROS = null;
                dxyArray = null;
            }

            
            // Statistics are produced only when imputation succeeded and Test.is_Log_Transformable
            // accepts the imputed values. Otherwise the fallback branch reports them as including
            // negative or zero values.
            if (dataArrayROS != null && Test.is_Log_Transformable(n, dataArrayROS))
            {
                nondetect = NDStat.get_Nondetect_Count(n, detectArray1);
                // Sorting keeps dxyArray paired with the ROS values before the gamma quantiles are
                // built from them.
                Sort.dualsort(0, n - 1, dataArrayROS, dxyArray);
                double mean = GStat.calc_Mean(n, dataArrayROS);

                // Unlike the normal x array, the gamma x quantiles take the data as input as well
                // as n.
                xArray = GOF.get_Full_QQ_Gamma_X_Array(n, dataArrayROS);
                yArray = GOF.get_Full_QQ_Gamma_Y_Array(n, dataArrayROS);

                double slope = GOF.calc_Gamma_QQ_Slope(n, yArray);
                double intercept = GOF.calc_Gamma_QQ_Intercept(n, yArray);
                double cor = GOF.calc_Gamma_QQ_Correlation_Coefficient(n, yArray);
                // The shape k hat is estimated from yArray, and the scale theta hat is derived
                // from the mean and that shape. Both go into the legend.
                double shape = GAM.calc_K_Hat(n, yArray);
                double shapeStar = GAM.calc_K_Star(n, shape);
                double scale = GAM.calc_Theta_Hat(mean, shape);
                double scaleStar = GAM.calc_Theta_Star(mean, shapeStar);
                string r1, r3, r4;
                if (ADChoice)
                {
                    // Both critical value routines take the estimated shape, so the threshold
                    // changes with k hat as well as with n and aLevel.
                    crit = GOF.calc_Anderson_Darling_Critical_Value(n, aLevel, shape);
                    stat = GOF.calc_Anderson_Darling_A_Square_Value(n, yArray);
                    r1 = "Anderson-Darling Test";
                    r4 = "Test Statistic = " + stat.ToString("F3");
                }
                else
                {
                    crit = GOF.calc_Kolmogorov_Smirnov_Critical_Value(n, aLevel, shape);
                    stat = GOF.calc_Kolmogorov_Smirnov_D_Value(n, yArray);
                    r1 = "Kolmogorov-Smirnov Test";
                    r4 = "Test Statistic = " + stat.ToString("F3");
                }
                double alpha = 1.0 - aLevel;
                // crit is formatted directly, so a NaN critical value prints as .NET's NaN text.
                // In that case the verdict line is left blank.
                r3 = "Critical Value(" + alpha.ToString("F2") + ") = " + crit.ToString("F3");
                string r5;
                // The gamma fit is accepted only when the statistic is strictly below the critical
                // value. Equality counts as not gamma, unlike the normal Shapiro-Wilk rule.
                if (double.IsNaN(stat) || double.IsNaN(crit))
                    r5 = "";
                else if (stat < crit) 
                    r5 = "Data appear Gamma Distributed";
                else
                    r5 = "Data not Gamma Distributed";

                // The 12-line legend starts with "N =", not "n =", and prints numbers with F4
                // instead of the SForm helpers used by the normal legend.
                legendArray = new string[12];
                legendArray[0] = "N = " + n.ToString();
                legendArray[1] = "Number of NDs = " + nondetect.ToString();
                legendArray[2] = "Mean = " + mean.ToString("F4");
                legendArray[3] = "k hat = " + shape.ToString("F4");
                legendArray[4] = "theta hat = " + scale.ToString("F4");
                legendArray[5] = "Slope = " + slope.ToString("F4");
                legendArray[6] = "Intercept = " + intercept.ToString("F4");
                legendArray[7] = "Correlation, R = " + cor.ToString("F4");
                legendArray[8] = r1;
                legendArray[9] = r4;
                legendArray[10] = r3;
                legendArray[11] = r5;
            }
            else
            {
                // The imputed values exist but failed the log-transform check. They are sorted,
                // cleaned by GraphLib.CleanNROS, and plotted with len0 points, and dxyArray is
                // replaced by the cleaned array to match.
                if (dataArrayROS != null)
                {
                    Sort.dualsort(0, n - 1, dataArrayROS, dxyArray);
                    GraphLib.CleanNROS(dataArrayROS, dxyArray, out double[] newROSDataArray, out double[] newDxyArray);
                    dxyArray = newDxyArray;
                    int len0 = newROSDataArray.Length;
                    xArray = GOF.get_Full_QQ_Gamma_X_Array(len0, newROSDataArray);
                    yArray = GOF.get_Full_QQ_Gamma_Y_Array(len0, newROSDataArray);

                    // Returning a non-null four-line legend lets callers draw the plot while the
                    // study shows why no statistics were generated.
                    legendArray = new string[4];
                    legendArray[0] = "Imputed Normal ROS Estimates";
                    legendArray[1] = "include negative or Zero Values";
                    legendArray[2] = "Those Estimates not Displayed";
                    legendArray[3] = "No GOF Statistics Generated!";
                }
                else
                {
                    // Nulls here are what the callers' null checks on the x array catch.
                    xArray = null;
                    yArray = null;
                    legendArray = null;
                }
            }
        }

        /// <summary>
        /// This is the lognormal counterpart of the other two entry points, with the same grouped
        /// and per-array layouts. Each array pair is sent to GOF_WND_NROS_Lognormal_Results, and
        /// its outputs are used exactly as in the normal and gamma versions.
        /// </summary>
        public void GOF_Normal_ROS_Lognormal(ISelectedData selectedData)
        {
            bool flagA = (bool)varValTable[VAR.b_GOF_WND_NROS_LOG_GRP_FLAG];
            bool flagR = (bool)varValTable[VAR.b_GOF_WND_NROS_LOG_REGRESS_LINE];
            int groupIndex = selectedData.GetGroupColVar();
            int[] colIndex = selectedData.GetXSelectedColIndices();
            int[] detectIndex = selectedData.GetDetectColIndices();

            string labelX = "";
            string labelY = "Theoretical Quantiles (Standard Normal)" + "\r\n" +
                    "Imputed NDs Displayed with Inverted Triangle";
            string titleString = "";
            string titleStringROS = "Lognormal Q-Q Plot for ";
            string titleString2ROS = "\nStatistics using ROS Normal Imputed Estimates";
            string[] selectedGroupNames = null, colNames;
            AnalysisStudy theAnalysisStudy = null;

            // The by-group layout applies only when groupIndex >= 0. Otherwise the per-array path
            // below runs.
            if (flagA) // by Group!
            {
                if (groupIndex >=  0)
                {
                    string[] groupLabels = null;
                    string[] selectedGroupItems = selectedData.GetSelectedGroupItems();
                    // As in the other versions, whole columns are fetched with -1 and split per
                    // selected group through groupLabels.
                    dal.GetData(colIndex, detectIndex, -1, out object[] dataArrayArray, out object[] detectArrayArray, out colNames, out selectedGroupNames, true);
                    dal.GetGroupColumn(groupIndex, out groupLabels, out string groupColName);

                    int numCols = dataArrayArray.Length;
                    int numGroups = selectedGroupItems.Length;
                    for (int i = 0; i < numCols; i++) //handle each variable
                    {
                        double[] dataArray = (double[])dataArrayArray[i];
                        double[] detectArray = (double[])detectArrayArray[i];
                        double[][] graphXArray = new double[numGroups][];
                        double[][] graphYArray = new double[numGroups][];
                        double[][] refArray = new double[numGroups][];

                        theAnalysisStudy = new AnalysisStudy();
                        titleString = titleStringROS + colNames[i] + titleString2ROS;
                        labelX = colNames[i];
                        for (int j = 0; j < numGroups; j++) //go through all selected group
                        {
                            double[] dataArraySelected = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(dataArray.Length, selectedGroupItems[j], groupLabels, dataArray);
                            double[] detectArraySelected = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(detectArray.Length, selectedGroupItems[j], groupLabels, detectArray);

                            GOF_WND_NROS_Lognormal_Results(dataArraySelected, detectArraySelected,
                                out double[] graphXArrayFromFunction, out double[] graphYArrayFromFunction,
                                out double[] refArrayFromFunction, out string[] strArrayFromFunction);

                            // Failure is judged the same way as in the other versions: a null or
                            // empty x array, or a null legend. Here an else branch skips the group
                            // instead of continue.
                            if (graphXArrayFromFunction == null || graphXArrayFromFunction.Length == 0 || strArrayFromFunction == null)
                            {
                                LogMessage.LogWarning("Encountered problems with data Variable " + colNames[i] + " in: " + selectedGroupItems[j] + ". Check the data!");
                                graphXArray[j] = null;
                                graphYArray[j] = null;
                            }
                            else
                            {
                                graphXArray[j] = graphXArrayFromFunction;
                                graphYArray[j] = graphYArrayFromFunction;
                                refArray[j] = refArrayFromFunction;

                                if (strArrayFromFunction != null)
                                {
                                    theAnalysisStudy.AddTitle(selectedGroupItems[j]);
                                    for (int k = 0; k < strArrayFromFunction.Length; k++)
                                        theAnalysisStudy.AddMessage(strArrayFromFunction[k]);
                                }
                            }
                        }
                        string graphName = "GOF Log NROS";
                        Graph resultWindow = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, graphName);
                        // One chart per variable holds every selected group, with failed groups
                        // left as null slots.
                        GraphicsClassGOF_Plot gNormal = new GraphicsClassGOF_Plot(resultWindow.Chart1, titleString, labelY, labelX, selectedGroupItems,
                           flagR, theAnalysisStudy, graphXArray, graphYArray, refArray);
                        resultWindow.Show();
                        LogMessage.LogInformation("GOF NROS Graph Completed!");
                    }
                    return;
                }
            }
            string[] graphLabelArray = new string[1];
            // The real groupIndex is passed, and each returned array gets its own window labelled
            // from colNames[i] and selectedGroupNames[i].
            dal.GetData(colIndex, detectIndex, groupIndex, out object[] dataArrayArray1, out object[] detectArrayArray1, out colNames, out selectedGroupNames, true);
            double[][] graphXArray1 = new double[1][];
            double[][] graphYArray1 = new double[1][];
            double[][] refArray1 = new double[1][];
            int numData = dataArrayArray1.Length;
            for (int i = 0; i < numData; i++)
            {
                double[] dataArray = (double[])dataArrayArray1[i];
                double[] detectArray = (double[])detectArrayArray1[i];
                graphLabelArray[0] = colNames[i] + (groupIndex == -1 ? "" : " (") + selectedGroupNames[i] + (groupIndex == -1 ? "" : ")");
                GOF_WND_NROS_Lognormal_Results(dataArray, detectArray, out double[] graphXArrayFromFunction1, out double[] graphYArrayFromFunction1,
                                            out double[] refArrayFromFunction1, out string[] strArrayFromFunction1);

                theAnalysisStudy = new AnalysisStudy();
                // Unlike the normal version, the title is added only when legend lines came back,
                // so a study without a legend stays empty.
                if (strArrayFromFunction1 != null)
                {
                    theAnalysisStudy.AddTitle(graphLabelArray[0]);
                    for (int j = 0; j < strArrayFromFunction1.Length; j++)
                        theAnalysisStudy.AddMessage(strArrayFromFunction1[j]);
                }

                // An empty or null x array skips the window, so no chart is created for unusable
                // data.
                if (graphXArrayFromFunction1 == null || graphXArrayFromFunction1.Length == 0)
                {
                    LogMessage.LogWarning("Encountered problems with data in: " + graphLabelArray[0] + ". Check the data!");
                    continue; // further processing useless, there is no need to generate an "empty" graph window!
                }
                else
                {
                    graphXArray1[0] = graphXArrayFromFunction1;
                    graphYArray1[0] = graphYArrayFromFunction1;
                    refArray1[0] = refArrayFromFunction1;

                    titleString = titleStringROS + graphLabelArray[0] + titleString2ROS;
                    labelX = graphLabelArray[0];
                    string graphName = "GOF Log NROS";
                    Graph resultWindow = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, graphName);
                    GraphicsClassGOF_Plot gNormal = new GraphicsClassGOF_Plot(resultWindow.Chart1, titleString, labelY, labelX, graphLabelArray,
                          flagR, theAnalysisStudy, graphXArray1, graphYArray1, refArray1);
                    resultWindow.Show();
                    LogMessage.LogInformation("GOF NROS Graph Completed!");
                }
            }
        }
    }
}
