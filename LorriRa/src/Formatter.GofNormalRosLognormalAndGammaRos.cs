/*
 * Builds goodness-of-fit Q-Q plots and legend text for data with nondetects, using values imputed
 * by regression on order statistics (ROS). The two public methods read plot options from
 * varValTable and pull columns through dal. They then either split each variable by the selected
 * groups or treat each returned column on its own, and pass every dataset to a private results
 * method. Each results method cleans the data, imputes estimates, sorts them together with their
 * flag array, and returns Q-Q coordinates, flags and legend lines. The caller collects these into
 * per-graph arrays and an AnalysisStudy, then opens a graph window and hands everything to
 * GraphicsClassGOF_Plot.
 */
using System;
using System.Windows.Forms;
using System.Resources;

using ProLib;
using LorriRa;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Produces a log-scale Q-Q plot and a normality test of the logs of normal ROS estimates,
        /// so that a pass reads as "lognormal". xArray and yArray are the plot coordinates,
        /// dxyArray holds one flag per estimate, and legendArray holds the text lines. Outputs are
        /// null when no estimates can be made. When some estimates cannot be logged, the arrays are
        /// reduced and the legend carries a short notice instead of statistics.
        /// </summary>
        private void GOF_WND_NROS_Lognormal_Results(double[] dataArray, double[] detectArray,
                                               out double[] xArray, out double[] yArray, out double[] dxyArray, out string[] legendArray)
        {
            bool c_SW_FC;
            double CR, W, W_Critical_Value, LB_Q = double.NaN, LB_KS, LB_p_Value = double.NaN;
            string Stat_Name;

            double CC;
            int NX, NND;
            int mode = 0;

            double[] tempY;//ROS estimates 

            double[] DataArray;
            double[] DetectArray;

            double mean, sd, slope, intercept, correlation;

            double[] logDataArray;


            // CC sets the critical value and is printed as CR = 1 - CC. For example, CC = 0.05
            // gives CR = 0.95, shown as "Critical Val(0.95)".
            CC = (double)varValTable[VAR.d_GOF_WND_NROS_LOG_CC];
            c_SW_FC = (bool)varValTable[VAR.b_GOF_WND_NROS_LOG_SW_TEST];


            // nOriginal counts the raw input. From here on, NX, recounted on the cleaned array, is
            // the length passed to every later call, so the raw and cleaned arrays must not be
            // mixed.
            int nOriginal = PStat.calc_Number_Observations(dataArray);
            DataArray = PStat.get_Data_Fix_Data_Array(nOriginal, dataArray, detectArray);
            DetectArray = PStat.get_Data_Fix_Detect_Array(nOriginal, dataArray, detectArray);

            NX = PStat.calc_Number_Observations(DataArray);//non-zero values

            // The nondetect-aware validity check runs first. If it fails, no estimates are made
            // and control falls through to the final else, which sets all four outputs to null.
            if (Test.Not_Valid_Lognormal_Data_With_NDS(NX, DataArray, DetectArray))
            {
                xArray = new double[0];
                yArray = new double[0];
                dxyArray = new double[0];
                tempY = null;

            }
            else if (Test.is_Log_Transformable(NX, DataArray))//check for log transformability
            {
                // Imputation runs only when the cleaned observations pass the log-transformability
                // check. The estimates array and the flag array are built from the same NX, data
                // and detect inputs, so they can later be sorted as a pair.
                tempY = ROS.get_ROS_Normal_Estimated_Array(NX, DataArray, DetectArray);
                dxyArray = ROS.get_ROS_Normal_Estimated_DXY_Elements(NX, DataArray, DetectArray);
            }
            else//Negative or ZERO values present in the data set
            {
                tempY = null;
                dxyArray = null;
            }
            // Full statistics need estimates that can themselves be logged. Estimates that exist
            // but cannot be logged go to the reduced branch further down.
            if (tempY != null && Test.is_Log_Transformable(NX, tempY))
            {
                // NND is taken from the cleaned detect array and appears only as a legend line.
                NND = NDStat.get_Nondetect_Count(NX, DetectArray);

                // Sorting both arrays together keeps each flag next to its own estimate. The flags
                // are later passed as the dot-size array, so a mismatch would mark the wrong
                // points as imputed.
                Sort.dualsort(0, NX - 1, tempY, dxyArray); //dxyArray - have 0 (originally NND) or 1 (ie. NN) flags "NN" refers to Non-detect value
                //tempY - estimates

                logDataArray = Transform.get_Log_Transformed_Array(NX, tempY);

                // The mean and sd are on the log scale, because they come from logDataArray and
                // not from the estimates themselves.
                mean = GStat.calc_Mean(NX, logDataArray);
                sd = GStat.calc_Standard_Deviation(NX, mean, logDataArray);
                xArray = GOF.get_Full_QQ_Log_X_Array(NX);
                yArray = GOF.get_Full_QQ_Log_Y_Array(NX, logDataArray);

                // The slope, intercept and correlation are all computed from yArray and NX alone,
                // so they describe the log Q-Q line shown in the plot.
                slope = GOF.calc_Raw_QQ_Slope(NX, yArray);
                intercept = GOF.calc_Raw_QQ_Intercept(NX, yArray);
                correlation = GOF.calc_Raw_QQ_Correlation_Coefficient(NX, yArray);

                string criticalStr = "", teststatStr, normStr, pvalueStr = "";
                // Test selection works as follows. With the Shapiro-Wilk switch on and NX <= 50,
                // mode 1 runs the exact test. With the switch on and 51 <= NX <= 2000, mode 2
                // reports only an approximate value and a p-value. Otherwise mode 3 runs
                // Lilliefors. For example, NX = 120 with the switch on gives mode 2, and NX = 2500
                // gives mode 3 whatever the switch.
                if (c_SW_FC == true && NX <= 50)
                {//Shapiro-Wilk Test: Exact Test: when c_SW_FC=true and n <= 50
                    mode = 1;
                    Stat_Name = "Shapiro-Wilk Test";
                    W_Critical_Value = GOF.calc_Shapiro_Wilk_Critical(NX, CC);
                    W = GOF.calc_Shapiro_Wilk_Test(NX, logDataArray);
                    teststatStr = "Exact Test Value = " + SForm.get_Format_F3_String(W);
                    CR = ((double)1 - CC);

                    // A missing critical value prints CR with three decimals and "N/A". Otherwise
                    // CR uses two decimals, so 0.95 appears as "0.950" in one case and "0.95" in
                    // the other.
                    if (Double.IsNaN(W_Critical_Value))
                        criticalStr = "Critical Val(" + CR.ToString("F3") + ") = N/A";
                    else
                        criticalStr = "Critical Val(" + CR.ToString("F2") + ") = " + SForm.get_Format_F3_String(W_Critical_Value);

                    // Shapiro-Wilk passes when W is at least the critical value, so a tie counts
                    // as lognormal. If either value is NaN, the verdict line stays empty.
                    if (Double.IsNaN(W) || Double.IsNaN(W_Critical_Value))
                        normStr = "";
                    else if (W >= W_Critical_Value)
                        normStr = "Data Appear Lognormal";
                    else
                        normStr = "Data Not Lognormal";

                    // The exact branch also derives the approximate statistic and p-value, which
                    // fill the two extra legend lines of mode 1.
                    GOF.Derive_Shapiro_Wilk(NX, logDataArray, out LB_Q, out LB_p_Value);
                }
                else if (c_SW_FC && NX < 2001)
                {//Shapiro-Wilk Test: Extrapolated p_value: when 2000 >= n > 50 && c_SW_FC = true;alpha value is not specified
                    mode = 2;
                    Stat_Name = "Shapiro-Wilk Test";
                    GOF.Derive_Shapiro_Wilk(NX, logDataArray, out LB_Q, out LB_p_Value);
                    // The casts to double? pick the nullable overload of the F3 formatter for the
                    // approximate statistic and p-value.
                    teststatStr = "Approx. Test Value = " + SForm.get_Format_F3_String((double?)LB_Q);

                    pvalueStr = "p-Value = " + SForm.get_Format_F3_String((double?)LB_p_Value);
                    normStr = "";
                }
                else
                {//Liliefors Test : when NX > 2000 or c_SW_FC = false;alpha value is not specified.
                    // Lilliefors covers large samples and the case where the Shapiro-Wilk switch
                    // is off. It uses the same CC and the same critical-label formatting as the
                    // exact branch.
                    mode = 3;
                    Stat_Name = "Lilliefors Test";
                    W_Critical_Value = GOF.calc_Lilliefors_Critical(NX, CC);
                    LB_KS = GOF.calc_Lilliefors_Test(NX, logDataArray);
                    teststatStr = "Test Value = " + SForm.get_Format_F3_String(LB_KS);
                    CR = ((double)1 - CC);

                    if (Double.IsNaN(W_Critical_Value))
                        criticalStr = "Critical Val(" + CR.ToString("F3") + ") = N/A";
                    else
                        criticalStr = "Critical Val(" + CR.ToString("F2") + ") = " + SForm.get_Format_F3_String(W_Critical_Value);

                    // The comparison is the reverse of Shapiro-Wilk. Lilliefors passes when the
                    // statistic does not exceed the critical value, and a tie counts as lognormal.
                    if (Double.IsNaN(LB_KS) || Double.IsNaN(W_Critical_Value))
                        normStr = "";
                    else if (W_Critical_Value >= LB_KS)
                        normStr = "Data Appear Lognormal";
                    else
                        normStr = "Data Not Lognormal";
                }

                // The legend length depends on the mode. Mode 1 has 13 lines (the exact test plus
                // the approximate value and p-value), mode 2 has 10 (p-value instead of critical
                // value and verdict), and mode 3 has 11. Every test branch above sets mode to 1, 2
                // or 3, so default is reached only if that changes.
                switch (mode)
                {
                    case 1:
                        legendArray = new string[13];
                        legendArray[0] = "n = " + NX.ToString();
                        legendArray[1] = "Number of NDs = " + NND.ToString();
                        legendArray[2] = "Mean = " + SForm.get_String(false, mean).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, sd).Trim();

                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();

                        legendArray[7] = Stat_Name;
                        legendArray[8] = teststatStr;
                        legendArray[9] = criticalStr;
                        legendArray[10] = normStr;

                        // LB_Q and LB_p_Value start as NaN at declaration and are filled by
                        // Derive_Shapiro_Wilk in the mode 1 branch before these lines read them.
                        legendArray[11] = "Approx. Test Value = " + SForm.get_Format_F3_String(LB_Q);
                        legendArray[12] = "p-Value = " + SForm.get_String(false, LB_p_Value).Trim();

                        break;
                    case 2:
                        legendArray = new string[10];
                        legendArray[0] = "n = " + NX.ToString();
                        legendArray[1] = "Number of NDs = " + NND.ToString();
                        legendArray[2] = "Mean = " + SForm.get_String(false, mean).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, sd).Trim();

                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();

                        legendArray[7] = Stat_Name;
                        legendArray[8] = teststatStr;

                        legendArray[9] = pvalueStr;
                        break;
                    case 3:
                        legendArray = new string[11];
                        legendArray[0] = "n = " + NX.ToString();
                        legendArray[1] = "Number of NDs = " + NND.ToString();
                        legendArray[2] = "Mean = " + SForm.get_String(false, mean).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, sd).Trim();

                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();

                        legendArray[7] = Stat_Name;
                        legendArray[8] = teststatStr;
                        legendArray[9] = criticalStr;
                        legendArray[10] = normStr;
                        break;
                    default:
                        legendArray = null;
                        break;
                }
            }
            else if (tempY != null)
            {
                // Estimates exist but some cannot be logged. After the paired sort, CleanNROS
                // returns reduced arrays, and their length NR replaces NX for the log transform
                // and the Q-Q arrays. The legend then states that those estimates were dropped and
                // no statistics were made.
                Sort.dualsort(0, NX - 1, tempY, dxyArray);
                double[] tempX, tempY1;
                GraphLib.CleanNROS(tempY, dxyArray, out tempY1, out tempX);
                int NR = tempY1.Length;
                logDataArray = Transform.get_Log_Transformed_Array(NR, tempY1);

                xArray = GOF.get_Full_QQ_Log_X_Array(NR);
                yArray = GOF.get_Full_QQ_Log_Y_Array(NR, logDataArray);
                legendArray = new string[4];
                legendArray[0] = "Imputed Normal ROS Estimates";
                legendArray[1] = "include negative or Zero Values";
                legendArray[2] = "Those Estimates not Displayed";
                legendArray[3] = "No GOF Statistics Generated!";
            }
            else
            {
                xArray = null;
                yArray = null;
                dxyArray = null;
                legendArray = null;
            }
        }


        /// <summary>
        /// Draws normal Q-Q plots of gamma ROS estimates. In grouped mode it opens one window per
        /// variable with one series per selected group. Otherwise it opens one window per returned
        /// data column.
        /// </summary>
        public void GOF_Gamma_ROS_Normal(ISelectedData selectedData)
        {
            bool b_Group_Flag = (bool)varValTable[VAR.b_GOF_WND_GROS_NORMAL_GRP_FLAG];//Group_Flag
            bool b_Regress_Line = (bool)varValTable[VAR.b_GOF_WND_GROS_NORMAL_REGRESS_LINE];//Regress_Line!

            int groupColIndex = selectedData.GetGroupColVar();
            int[] variableColIndicesArray = selectedData.GetXSelectedColIndices();
            int[] detectColIndicesArray = selectedData.GetDetectColIndices();
            string mainTitle = "";
            string footerText = "Theoretical Quantiles (Standard Normal)" + '\r' + '\n' + "Imputed NDs Displayed with Inverted Triangle";
            string chartTitle = "";
            string chartTitlePrefix = "Normal Q-Q Plot for ";
            string chartTitleEx = "\nStatistics using ROS Gamma Imputed Estimates";
            string[] variableNameArray, legendArray;
            string[] detectNameArray = null;

            double[] chartXArray, chartYArray, dotSizeArray;
            object[] allXArrays = null;
            object[] allYArrays = null;
            object[] allSizeArrays = null;
            object[] data = null;
            object[] detect = null;
            AnalysisStudy analysisStudy = null;
            string chartTitleGroupName;
            string[] groupNameArray, groupnamearray;
            int variableCount, groupCount, variableindex;
            double[] allPoints, allDetectPoints;
            int groupindex;
            double[] sortedIndPoints;
            double[] sortedIndDetectPoints;
            int datacount;

            // Grouped mode needs both the group flag and a group column index of at least 0. In
            // every other case the ungrouped path runs, which passes groupColIndex straight to
            // GetData.
            if (b_Group_Flag && groupColIndex >= 0)
            {
                groupnamearray = null;
                groupNameArray = selectedData.GetSelectedGroupItems();

                //Get data: double arrays of chosen variables
                dal.GetData(variableColIndicesArray, detectColIndicesArray, -1, out data, out detect, out variableNameArray, out detectNameArray, true);
                // groupnamearray holds the group label of every row and is used to filter rows.
                // groupNameArray holds only the selected group names and is used for series names
                // and titles, so the two must not be swapped.
                dal.GetGroupColumn(groupColIndex, out groupnamearray, out chartTitleGroupName);

                // There is one outer iteration per variable returned by GetData, and data and
                // detect are indexed in step by variableindex.
                variableCount = data.Length;
                groupCount = groupNameArray.Length;

                for (variableindex = 0; variableindex < variableCount; variableindex++)
                {

                    allPoints = (double[])data[variableindex];//data
                    allDetectPoints = (double[])detect[variableindex];//detect flags
                    // The per-series arrays are recreated for each variable with one slot per
                    // selected group. A group that fails leaves its slots null instead of shifting
                    // later groups.
                    allXArrays = new object[groupCount];
                    allYArrays = new object[groupCount];
                    allSizeArrays = new object[groupCount];

                    // A fresh AnalysisStudy is created for each variable, so the legend messages
                    // of all groups of that variable end up in one window.
                    analysisStudy = new AnalysisStudy();//add title
                    chartTitle = chartTitlePrefix + variableNameArray[variableindex] + chartTitleEx;
                    mainTitle = variableNameArray[variableindex];

                    for (groupindex = 0; groupindex < groupCount; groupindex++)
                    {

                        //reduce the dataset for each group
                        sortedIndPoints = ProLib.MatVec.get_Group_Data_Vector_From_Full_Data_Vector(allPoints.Length, groupNameArray[groupindex],
                            groupnamearray, allPoints);
                        // The detect flags are filtered with the same group label array as the
                        // data, so each flag stays aligned with its value inside the group.
                        sortedIndDetectPoints = ProLib.MatVec.get_Group_Data_Vector_From_Full_Data_Vector(allDetectPoints.Length, groupNameArray[groupindex],
                            groupnamearray, allDetectPoints);

                        // The results method returns empty x and y arrays and a null legend when
                        // it cannot impute. The check below treats null, empty or a missing legend
                        // as failure.
                        GOF_WND_GROS_Normal_Results(sortedIndPoints, sortedIndDetectPoints, out chartXArray, out chartYArray, out dotSizeArray, out legendArray);


                        // A failing group is logged as a warning and gets neither a title nor
                        // messages. Its name still stays in groupNameArray, which is passed to the
                        // plot.
                        if (chartXArray == null || chartXArray.Length == 0 || legendArray == null)
                        {//no results or zero results. can't draw a graph for zero results

                            LogMessage.LogWarning("Encountered problems with data Variable " + variableNameArray[variableindex] + " in: " + groupNameArray[groupindex] + ". Check the data!");
                            allXArrays[groupindex] = null;
                            allYArrays[groupindex] = null;
                        }
                        else
                        {
                            //add results
                            allXArrays[groupindex] = chartXArray;
                            allYArrays[groupindex] = chartYArray;
                            allSizeArrays[groupindex] = dotSizeArray;

                            // The group title is added before its messages, so each group's legend
                            // block in the study starts with its own name.
                            analysisStudy.AddTitle(groupNameArray[groupindex]);

                            for (int l = 0; l < legendArray.Length; l++)
                                analysisStudy.AddMessage(legendArray[l]);
                        }
                    }


                    // One window is created per variable after all groups are processed, even when
                    // every group failed and every series slot is null.
                    Graph graph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Normal GROS");
                    new GraphicsClassGOF_Plot(graph.Chart1, chartTitle, footerText, mainTitle,
                        groupNameArray, b_Regress_Line, analysisStudy, allXArrays, allYArrays, allSizeArrays);

                    graph.Show();
                    LogMessage.LogInformation("GOF GROS Graph Completed!");
                }

            }
            else
            {
                // In the ungrouped path, groupColIndex is forwarded to GetData, so its value
                // (including -1) shapes what the data and detect arrays contain.
                dal.GetData(variableColIndicesArray, detectColIndicesArray, groupColIndex, out data, out detect, out variableNameArray, out detectNameArray, true);

                // The single-slot arrays and the one-element name array are created once and
                // reused. Every column overwrites slot 0 before its own graph is built.
                allXArrays = new object[1];
                allYArrays = new object[1];
                allSizeArrays = new object[1];
                groupNameArray = new string[1];

                for (datacount = 0; datacount < data.Length; datacount++)
                {

                    double[] points = (double[])data[datacount];
                    double[] detectPoints = (double[])detect[datacount];
                    // With groupColIndex == -1, the detect name is appended with no separator.
                    // Otherwise it is wrapped in parentheses, so a variable "As" with detect name
                    // "G1" becomes "As (G1)".
                    groupNameArray[0] = variableNameArray[datacount] + (groupColIndex == -1 ? "" : " (") + detectNameArray[datacount] + (groupColIndex == -1 ? "" : ")");
                    GOF_WND_GROS_Normal_Results(points, detectPoints, out chartXArray, out chartYArray, out dotSizeArray, out legendArray);//call of interest function

                    analysisStudy = new AnalysisStudy();//add title
                    analysisStudy.AddTitle(groupNameArray[0]);

                    // Messages are added before the emptiness check. If the chart arrays turn out
                    // empty, this study is dropped and no window opens for the column.
                    if (legendArray != null)
                    {
                        for (int k = 0; k < legendArray.Length; k++)
                            analysisStudy.AddMessage(legendArray[k]);
                    }

                    // This check catches both null and zero-length x arrays. The normal results
                    // method returns zero-length arrays when imputation is impossible.
                    if (chartXArray == null || chartXArray.Length == 0)
                    {//no results for zero results. can't draw a graph for zero results

                        LogMessage.LogWarning("Encountered problems with data in: " + groupNameArray[0] + ". Check the data!");
                    }
                    else
                    {
                        allXArrays[0] = chartXArray;
                        allYArrays[0] = chartYArray;
                        allSizeArrays[0] = dotSizeArray;
                        // The title and main title are set from the column label only when a graph
                        // will be drawn, so a failed column leaves them unchanged.
                        chartTitle = chartTitlePrefix + groupNameArray[0] + chartTitleEx;
                        mainTitle = groupNameArray[0];
                        Graph graph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Normal GROS");
                        new GraphicsClassGOF_Plot(graph.Chart1, chartTitle, footerText, mainTitle,
                            groupNameArray, b_Regress_Line, analysisStudy, allXArrays, allYArrays, allSizeArrays);

                        graph.Show();
                        LogMessage.LogInformation("GOF GROS Graph Completed!");
                    }
                }
            }
        }

        //ROS Normal: data are fit to a normal distribution to get a normal estimates,
        //and subsequent statistical analysis are conducted based on the normal fitted(imputed) estimates
        private void GOF_WND_GROS_Normal_Results(double[] dataArray, double[] detectArray, out double[] xArray, out double[] yArray, out double[] dxyArray, out string[] legendArray)
        {
            // Imputes gamma ROS estimates, then builds a normal Q-Q plot and a normality test
            // directly on those estimates, with no log step. The test selection and legend layout
            // match the lognormal method. When no estimates can be made, it returns zero-length x
            // and y arrays, a null flag array and a null legend.
            bool c_SW_FC;
            double CR, W, W_Critical_Value, LB_Q = double.NaN, LB_KS, LB_p_Value = double.NaN;
            string Stat_Name;

            double CC;
            int NX, NND;
            int mode = 0;

            double[] tempY;

            double[] DataArray;
            double[] DetectArray;

            double mean, sd, slope, intercept, correlation;


            // These values are read from the gamma-ROS normal settings, separate from the
            // lognormal ones, so each plot type keeps its own CC and Shapiro-Wilk switch.
            CC = (double)varValTable[VAR.d_GOF_WND_GROS_NORMAL_CC];
            c_SW_FC = (bool)varValTable[VAR.b_GOF_WND_GROS_NORMAL_SW_TEST];

            int nOriginal = PStat.calc_Number_Observations(dataArray);
            DataArray = PStat.get_Data_Fix_Data_Array(nOriginal, dataArray, detectArray);
            DetectArray = PStat.get_Data_Fix_Detect_Array(nOriginal, dataArray, detectArray);
            NX = PStat.calc_Number_Observations(DataArray);//non-zero values

            NDStat.calc_Maximum_Nondetect(NX, DataArray, DetectArray);

            // The validity check for normal data with nondetects runs first. Gamma imputation is
            // then attempted only when the cleaned values pass the log-transformability check.
            if (Test.Not_Valid_Normal_Data_With_NDS(NX, DataArray, DetectArray))
            {
                tempY = null;
                dxyArray = null;
            }
            else if (Test.is_Log_Transformable(NX, DataArray))//check for log transformability
            {
                tempY = ROS.get_ROS_Gamma_Estimated_Array(NX, DataArray, DetectArray);//ROS values
                dxyArray = ROS.get_ROS_Gamma_Estimated_DXY_Elements(NX, DataArray, DetectArray);
            }
            else
            {
                tempY = null;
                dxyArray = null;
            }

            // Only the presence of estimates is checked here. Unlike the lognormal method, the
            // estimates are used as they are, whatever their sign.
            if (tempY != null)
            {
                NND = NDStat.get_Nondetect_Count(NX, DetectArray);

                // The paired sort keeps each imputed-or-detected flag with its estimate. It must
                // run before the Q-Q y array is built from tempY.
                Sort.dualsort(0, NX - 1, tempY, dxyArray); //Sort two arrays: signArray(1,0); tempY - ROS impute results

                //Full Q-Q Normal
                xArray = GOF.get_Full_QQ_Normal_X_Array(NX);
                // The x array depends only on NX. The y array is built from the sorted estimates,
                // so their order must already be final.
                yArray = GOF.get_Full_QQ_Normal_Y_Array(NX, tempY);


                // The mean and sd are on the original scale of the imputed estimates, not on a log
                // scale.
                mean = GStat.calc_Mean(NX, tempY);
                sd = GStat.calc_Standard_Deviation(NX, mean, tempY);

                slope = GOF.calc_Raw_QQ_Slope(NX, yArray);
                intercept = GOF.calc_Raw_QQ_Intercept(NX, yArray);
                correlation = GOF.calc_Raw_QQ_Correlation_Coefficient(NX, yArray);

                //data should be approximately normally distributed, instead of N(0,1)
                string criticalStr = "", teststatStr, normStr, pvalueStr = "";

                // The same three-mode rule as the lognormal method applies: exact Shapiro-Wilk up
                // to 50, approximate Shapiro-Wilk up to 2000 with the switch on, and otherwise
                // Lilliefors. All statistics use tempY.
                if (c_SW_FC == true && NX <= 50)
                {
                    mode = 1;
                    Stat_Name = "Shapiro-Wilk Test";
                    W_Critical_Value = GOF.calc_Shapiro_Wilk_Critical(NX, CC);
                    W = GOF.calc_Shapiro_Wilk_Test(NX, tempY);
                    teststatStr = "Exact Test Value = " + SForm.get_Format_F3_String(W);
                    CR = ((double)1 - CC);

                    if (Double.IsNaN(W_Critical_Value))
                        criticalStr = "Critical Val(" + CR.ToString("F3") + ") = N/A";
                    else
                        criticalStr = "Critical Val(" + CR.ToString("F2") + ") = " + SForm.get_Format_F3_String(W_Critical_Value);

                    // A W at least as large as the critical value reads as normal. A NaN on either
                    // side leaves the verdict line empty.
                    if (Double.IsNaN(W) || Double.IsNaN(W_Critical_Value))
                        normStr = "";
                    else if (W >= W_Critical_Value)
                        normStr = "Data Appear Normal";
                    else
                        normStr = "Data Not Normal";

                    GOF.Derive_Shapiro_Wilk(NX, tempY, out LB_Q, out LB_p_Value);
                }
                else if (c_SW_FC && NX < 2001)
                {
                    mode = 2;
                    Stat_Name = "Shapiro-Wilk Test";
                    GOF.Derive_Shapiro_Wilk(NX, tempY, out LB_Q, out LB_p_Value);
                    teststatStr = "Approx. Test Value = " + SForm.get_Format_F3_String((double?)LB_Q);

                    pvalueStr = "p-Value = " + SForm.get_Format_F3_String((double?)LB_p_Value);
                    normStr = "";
                }
                else
                {
                    mode = 3;
                    Stat_Name = "Lilliefors Test";
                    W_Critical_Value = GOF.calc_Lilliefors_Critical(NX, CC);
                    LB_KS = GOF.calc_Lilliefors_Test(NX, tempY);
                    teststatStr = "Test Value = " + SForm.get_Format_F3_String(LB_KS);
                    CR = ((double)1 - CC);

                    if (Double.IsNaN(W_Critical_Value))
                        criticalStr = "Critical Val(" + CR.ToString("F3") + ") = N/A";
                    else
                        criticalStr = "Critical Val(" + CR.ToString("F2") + ") = " + SForm.get_Format_F3_String(W_Critical_Value);

                    // Lilliefors passes when the statistic is at or below the critical value, the
                    // reverse direction of the Shapiro-Wilk comparison.
                    if (Double.IsNaN(LB_KS) || Double.IsNaN(W_Critical_Value))
                        normStr = "";
                    else if (W_Critical_Value >= LB_KS)
                        normStr = "Data Appear Normal";
                    else
                        normStr = "Data Not Normal";
                }

                // The legend lengths are 13, 10 and 11 lines for modes 1, 2 and 3. The callers add
                // every line as a message in order, so the line order sets the printed order.
                switch (mode)
                {
                    case 1:
                        legendArray = new string[13];
                        legendArray[0] = "n = " + NX.ToString();
                        legendArray[1] = "Number of NDs = " + NND.ToString();
                        legendArray[2] = "Mean = " + SForm.get_String(false, mean).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, sd).Trim();
                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();
                        legendArray[7] = Stat_Name;
                        legendArray[8] = teststatStr;
                        legendArray[9] = criticalStr;
                        legendArray[10] = normStr;

                        legendArray[11] = "Approx. Test Value = " + SForm.get_Format_F3_String(LB_Q);
                        legendArray[12] = "p-Value = " + SForm.get_String(false, LB_p_Value).Trim();

                        break;
                    case 2:
                        legendArray = new string[10];
                        legendArray[0] = "n = " + NX.ToString();
                        legendArray[1] = "Number of NDs = " + NND.ToString();
                        legendArray[2] = "Mean = " + SForm.get_String(false, mean).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, sd).Trim();
                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();
                        legendArray[7] = Stat_Name;
                        legendArray[8] = teststatStr;
                        legendArray[9] = pvalueStr;
                        break;
                    case 3:
                        legendArray = new string[11];
                        legendArray[0] = "n = " + NX.ToString();
                        legendArray[1] = "Number of NDs = " + NND.ToString();
                        legendArray[2] = "Mean = " + SForm.get_String(false, mean).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, sd).Trim();
                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();
                        legendArray[7] = Stat_Name;
                        legendArray[8] = teststatStr;
                        legendArray[9] = criticalStr;
                        legendArray[10] = normStr;

                        break;
                    default:
                        legendArray = null;
                        break;
                }
            }
            else
            {
                // Zero-length arrays rather than null are returned here, and dxyArray keeps the
                // null set above. Callers test Length == 0 as well as null for this reason.
                xArray = new double[0];
                yArray = new double[0];
                legendArray = null;
            }
        }


        /// <summary>
        /// Draws gamma Q-Q plots of gamma ROS estimates. The grouping and window logic match the
        /// normal version, and only the settings keys, titles and results method differ.
        /// </summary>
        public void GOF_Gamma_ROS_Gamma(ISelectedData selectedData)
        {
            bool b_Group_Flag = (bool)varValTable[VAR.b_GOF_WND_GROS_GAMMA_GRP_FLAG];//Group_Flag
            bool b_Regress_Line = (bool)varValTable[VAR.b_GOF_WND_GROS_GAMMA_REGRESS_LINE];//Regress_Line!

            int groupColIndex = selectedData.GetGroupColVar();
            int[] variableColIndicesArray = selectedData.GetXSelectedColIndices();
            int[] detectColIndicesArray = selectedData.GetDetectColIndices();
            string mainTitle = "";
            string footerText = "Theoretical Quantiles of Gamma Distribution" + '\r' + '\n' + "Imputed NDs Displayed with Inverted Triangle";
            string chartTitle = "";
            string chartTitlePrefix = "Gamma Q-Q Plot for ";
            string chartTitleEx = "\nStatistics using ROS Gamma Imputed Estimates";
            string[] variableNameArray, legendArray;
            string[] detectNameArray = null;

            double[] chartXArray, chartYArray, dotSizeArray;
            object[] allXArrays = null;
            object[] allYArrays = null;
            object[] allSizeArrays = null;
            object[] data = null;
            object[] detect = null;
            AnalysisStudy analysisStudy = null;
            string chartTitleGroupName;
            string[] groupNameArray, groupnamearray;
            int variableCount, groupCount, variableindex;
            double[] allPoints, allDetectPoints;
            int groupindex;
            double[] sortedIndPoints;
            double[] sortedIndDetectPoints;
            int datacount;

            // As in the normal version, grouping needs both the flag and a group column index of
            // at least 0. Otherwise each returned column gets its own window.
            if (b_Group_Flag && groupColIndex >= 0)
            {
                groupnamearray = null;
                groupNameArray = selectedData.GetSelectedGroupItems();

                dal.GetData(variableColIndicesArray, detectColIndicesArray, -1, out data, out detect, out variableNameArray, out detectNameArray, true);
                // The per-row group labels in groupnamearray drive the row filtering. The selected
                // names in groupNameArray label the series.
                dal.GetGroupColumn(groupColIndex, out groupnamearray, out chartTitleGroupName);

                variableCount = data.Length;
                groupCount = groupNameArray.Length;

                for (variableindex = 0; variableindex < variableCount; variableindex++)
                {

                    allPoints = (double[])data[variableindex];
                    allDetectPoints = (double[])detect[variableindex];
                    // Every variable gets new arrays with one slot per selected group. Failed
                    // groups keep null slots, so series positions match groupNameArray.
                    allXArrays = new object[groupCount];
                    allYArrays = new object[groupCount];
                    allSizeArrays = new object[groupCount];

                    analysisStudy = new AnalysisStudy();//add title
                    chartTitle = chartTitlePrefix + variableNameArray[variableindex] + chartTitleEx;
                    mainTitle = variableNameArray[variableindex];

                    for (groupindex = 0; groupindex < groupCount; groupindex++)
                    {

                        //reduce the dataset for each group
                        sortedIndPoints = ProLib.MatVec.get_Group_Data_Vector_From_Full_Data_Vector(allPoints.Length, groupNameArray[groupindex],
                            groupnamearray, allPoints);
                        // Filtering detect flags with the same labels as the data keeps them
                        // paired for the imputation inside the results method.
                        sortedIndDetectPoints = ProLib.MatVec.get_Group_Data_Vector_From_Full_Data_Vector(allDetectPoints.Length, groupNameArray[groupindex],
                            groupnamearray, allDetectPoints);

                        // The gamma results method returns null arrays and a null legend on
                        // failure, which the check below catches.
                        GOF_WND_GROS_Gamma_Results(sortedIndPoints, sortedIndDetectPoints, out chartXArray, out chartYArray, out dotSizeArray, out legendArray);



                        if (chartXArray == null || chartXArray.Length == 0 || legendArray == null)
                        {
                            LogMessage.LogWarning("Encountered problems with data Variable " + variableNameArray[variableindex] + " in: " + groupNameArray[groupindex] + ". Check the data!");
                            allXArrays[groupindex] = null;
                            allYArrays[groupindex] = null;
                        }
                        else
                        {
                            //add results
                            allXArrays[groupindex] = chartXArray;
                            allYArrays[groupindex] = chartYArray;
                            allSizeArrays[groupindex] = dotSizeArray;



                            if (legendArray != null)
                            {
                                analysisStudy.AddTitle(groupNameArray[groupindex]);

                                for (int l = 0; l < legendArray.Length; l++)
                                    analysisStudy.AddMessage(legendArray[l]);
                            }

                        }
                    }


                    // The window is created after all groups of the variable, whatever the number
                    // of successful series.
                    Graph graph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Gamma GROS");
                    new GraphicsClassGOF_Plot(graph.Chart1, chartTitle, footerText, mainTitle,
                        groupNameArray, b_Regress_Line, analysisStudy, allXArrays, allYArrays, allSizeArrays);
                    graph.Show();
                    LogMessage.LogInformation("GOF GROS Graph Completed!");
                }

            }
            else
            {
                // The ungrouped path forwards groupColIndex to GetData and builds one graph per
                // returned column.
                dal.GetData(variableColIndicesArray, detectColIndicesArray, groupColIndex, out data, out detect, out variableNameArray, out detectNameArray, true);

                allXArrays = new object[1];
                allYArrays = new object[1];
                allSizeArrays = new object[1];
                groupNameArray = new string[1];

                for (datacount = 0; datacount < data.Length; datacount++)
                {

                    double[] points = (double[])data[datacount];
                    double[] detectPoints = (double[])detect[datacount];
                    // The label rule matches the normal version: no parentheses when groupColIndex
                    // is -1, otherwise the detect name is enclosed in them.
                    groupNameArray[0] = variableNameArray[datacount] + (groupColIndex == -1 ? "" : " (") + detectNameArray[datacount] + (groupColIndex == -1 ? "" : ")");

                    GOF_WND_GROS_Gamma_Results(points, detectPoints, out chartXArray, out chartYArray, out dotSizeArray, out legendArray);//test of interest!

                    analysisStudy = new AnalysisStudy();//add title
                    analysisStudy.AddTitle(groupNameArray[0]);

                    // Messages are collected before the emptiness check, and the study is
                    // discarded when no graph can be drawn.
                    if (legendArray != null)
                    {
                        for (int i = 0; i < legendArray.Length; i++)
                            analysisStudy.AddMessage(legendArray[i]);
                    }

                    if (chartXArray == null || chartXArray.Length == 0)
                    {
                        LogMessage.LogWarning("Encountered problems with data in: " + groupNameArray[0] + ". Check the data!");
                    }
                    else
                    {
                        // Slot 0 of the shared arrays is overwritten for each column before its
                        // window is created.
                        allXArrays[0] = chartXArray;
                        allYArrays[0] = chartYArray;
                        allSizeArrays[0] = dotSizeArray;
                        chartTitle = chartTitlePrefix + groupNameArray[0] + chartTitleEx;
                        mainTitle = groupNameArray[0];
                        Graph graph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Gamma GROS");
                        new GraphicsClassGOF_Plot(graph.Chart1, chartTitle, footerText, mainTitle,
                            groupNameArray, b_Regress_Line, analysisStudy, allXArrays, allYArrays, allSizeArrays);
                        graph.Show();
                        LogMessage.LogInformation("GOF GROS Graph Completed!");
                    }
                }
            }
        }

        //ROS Gamma: data are fit to a gamma distribution to get a gamma estimates,
        //and subsequent statistical analysis are conducted based on the gamma fitted(imputed) estimates
        private void GOF_WND_GROS_Gamma_Results(double[] dataArray, double[] detectArray, out double[] xArray, out double[] yArray, out double[] dxyArray, out string[] legendArray)
        {
            // Imputes gamma ROS estimates and builds a gamma Q-Q plot. It estimates the shape k
            // from yArray and runs Anderson-Darling or Kolmogorov-Smirnov with a critical value
            // that depends on k. Legend lines use fixed four- or three-decimal formatting.
            bool c_AD_FC;
            double CR, LB_Statistic, LB_Critical;

            double CC;
            int NX;
            double[] tempY;//fitted estimates of Gamma distribution of interest ONLY!

            double[] DataArray;
            double[] DetectArray;

            double mean, slope, intercept, correlation, k, theta, k_star, theta_star;

            // CC and the Anderson-Darling switch come from the gamma-ROS gamma settings. CR = 1 -
            // CC is printed in the critical-value label, so CC = 0.05 is shown as 0.95.
            CC = (double)varValTable[VAR.d_GOF_WND_GROS_GAMMA_CC];
            c_AD_FC = (bool)varValTable[VAR.b_GOF_WND_GROS_GAMMA_AD_TEST];

            int nOriginal = PStat.calc_Number_Observations(dataArray);
            int NND;
            DataArray = PStat.get_Data_Fix_Data_Array(nOriginal, dataArray, detectArray);
            DetectArray = PStat.get_Data_Fix_Detect_Array(nOriginal, dataArray, detectArray);
            NX = PStat.calc_Number_Observations(DataArray);//non-zero values

            // A failed gamma validity check or a failed log-transformability check leaves tempY
            // null, and every output ends up null.
            if (Test.Not_Valid_Gamma_Data_With_NDS(NX, DataArray, DetectArray))
            {
                tempY = null;
                dxyArray = null;
            }
            else if (Test.is_Log_Transformable(NX, DataArray))//check for log transformability
            {
                tempY = ROS.get_ROS_Gamma_Estimated_Array(NX, DataArray, DetectArray);//ROS values
                dxyArray = ROS.get_ROS_Gamma_Estimated_DXY_Elements(NX, DataArray, DetectArray);
            }
            else
            {
                tempY = null;
                dxyArray = null;
            }

            if (tempY != null)
            {
                NND = NDStat.get_Nondetect_Count(NX, DetectArray);

                // The estimates and flags are sorted as a pair before the Q-Q arrays are built, so
                // each flag matches the point it marks.
                Sort.dualsort(0, NX - 1, tempY, dxyArray); //Sort two arrays: signArray(1,0); tempY - ROS impute results


                mean = GStat.calc_Mean(NX, tempY);

                // Unlike the normal Q-Q x array, the gamma x array takes the estimates as well as
                // NX, so the theoretical quantiles depend on the data.
                xArray = GOF.get_Full_QQ_Gamma_X_Array(NX, tempY);
                yArray = GOF.get_Full_QQ_Gamma_Y_Array(NX, tempY);

                // The gamma slope, intercept and correlation are all taken from yArray and NX.
                slope = GOF.calc_Gamma_QQ_Slope(NX, yArray);
                intercept = GOF.calc_Gamma_QQ_Intercept(NX, yArray);
                correlation = GOF.calc_Gamma_QQ_Correlation_Coefficient(NX, yArray);

                // k is estimated from yArray. k and mean then give theta for the legend, and k
                // also feeds both critical-value calls below.
                k = GAM.calc_K_Hat(NX, yArray);
                k_star = GAM.calc_K_Star(NX, k);
                theta = GAM.calc_Theta_Hat(mean, k);
                theta_star = GAM.calc_Theta_Star(mean, k_star);


                string GOFTestName, criticalStr, teststatStr, normStr;

                if (c_AD_FC == true)
                {
                    // The Anderson-Darling critical value depends on NX, CC and k, so a different
                    // shape estimate changes the threshold.
                    LB_Critical = GOF.calc_Anderson_Darling_Critical_Value(NX, CC, k);
                    LB_Statistic = GOF.calc_Anderson_Darling_A_Square_Value(NX, yArray);
                    GOFTestName = "Anderson-Darling Test";
                    teststatStr = "Test Statistic = " + LB_Statistic.ToString("F3");
                }
                else
                {
                    // With the switch off, the Kolmogorov-Smirnov statistic and its k-dependent
                    // critical value are used instead.
                    LB_Critical = GOF.calc_Kolmogorov_Smirnov_Critical_Value(NX, CC, k);
                    LB_Statistic = GOF.calc_Kolmogorov_Smirnov_D_Value(NX, yArray);
                    GOFTestName = "Kolmogorov-Smirnov Test";
                    teststatStr = "Test Statistic = " + LB_Statistic.ToString("F3");
                }

                CR = ((double)1 - CC);
                // There is no "N/A" branch here. A NaN critical value is printed in its default
                // text form, and the verdict line is then left empty.
                criticalStr = "Critical Value(" + CR.ToString("F2") + ") = " + LB_Critical.ToString("F3");

                // Gamma is accepted only when the statistic is strictly below the critical value,
                // so a tie reads as not gamma distributed.
                if (Double.IsNaN(LB_Statistic) || Double.IsNaN(LB_Critical))
                    normStr = "";
                else if (LB_Statistic < LB_Critical)
                    normStr = "Data appear Gamma Distributed";
                else
                    normStr = "Data not Gamma Distributed";

                // The legend always has 12 lines for either test, starts with "N = " in capitals,
                // and uses fixed F4 formatting instead of the SForm helpers.
                legendArray = new string[12];
                legendArray[0] = "N = " + NX.ToString();
                legendArray[1] = "Number of NDs = " + NND.ToString();
                legendArray[2] = "Mean = " + mean.ToString("F4");
                legendArray[3] = "k hat = " + k.ToString("F4");
                legendArray[4] = "theta hat = " + theta.ToString("F4");
                legendArray[5] = "Slope = " + slope.ToString("F4");
                legendArray[6] = "Intercept = " + intercept.ToString("F4");
                legendArray[7] = "Correlation, R = " + correlation.ToString("F4");
                legendArray[8] = GOFTestName;
                legendArray[9] = teststatStr;
                legendArray[10] = criticalStr;
                legendArray[11] = normStr;
            }
            else
            {
                // All four outputs are null here, and both callers check the x array and the
                // legend for null before drawing.
                xArray = null;
                yArray = null;

                dxyArray = null;
                legendArray = null;
            }
        }



    }
}
