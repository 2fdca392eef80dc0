/*
 * Builds goodness-of-fit Q-Q plot windows for three fits: gamma and lognormal with nondetects set
 * to half their detection limit (DL/2), and normal using censored quantiles with only detects
 * drawn. Each public method reads its flags from varValTable and fetches columns through dal. It
 * then takes one of two paths. On the grouped path it makes one window per variable, with one
 * series and legend block for each selected group. On the ungrouped path it makes one window for
 * each fetched column. Every data subset goes through a private results method that returns x and
 * y coordinates, possibly a sorted detect array, and legend lines. Callers log a warning and skip
 * any subset whose results come back empty or null, and feed the rest to AnalysisStudy and
 * GraphicsClassGOF_Plot.
 */
using ProLib;
using System;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Opens gamma Q-Q windows with DL/2 substitution. With grouping on and a group column
        /// chosen, it draws one window per variable holding every selected group, then returns.
        /// Otherwise it draws one window per fetched column. Each subset goes through
        /// GOF_WND_DL2_Gamma_Results, and a subset with empty results is logged and left out of the
        /// plot.
        /// </summary>
        public void GOF_DL2_Gamma(ISelectedData selectedData)
        {
            // These are unboxing casts: each varValTable entry must hold a bool, or the cast
            // throws before any data is fetched.
            bool isGroupSelected =
                (bool)varValTable[VAR.b_GOF_WND_DL2_GAMMA_GRP_FLAG];
            bool showRegressLine =
                (bool)varValTable[VAR.b_GOF_WND_DL2_GAMMA_REGRESS_LINE];
            // A negative group index switches the grouped branch off. The value -1 also decides
            // below whether series names carry a parenthesised table name.
            int groupColIndex = selectedData.GetGroupColVar();
            int[] xColIndex = selectedData.GetXSelectedColIndices();
            int[] detectColIndex = selectedData.GetDetectColIndices();
            string columnHeader = "";
            // Shared by every window this call opens. The inverted-triangle markers rely on the
            // detect arrays passed to the plot as its last argument.
            string yAxisTitle = "Theoretical Quantiles of Gamma Distribution\r\n"
                + "DL/2 Substituted NDs displayed with Inverted Triangle";
            string title = "";
            string titleF = "Gamma Q-Q Plot for ";
            string secondLine = "\nStatistics using DL/2 Substitution";
            string[] axisArray;
            string[] tableNameArraySel = null;
            object[] dataArray = null;
            object[] detectArray = null;
            // Each slot receives the dxyArray output of the results method, which is the detect
            // array sorted into the same order as the plotted values.
            object[] dlOver2Array = null;
            object[] xArray = null;
            object[] yArray = null;
            AnalysisStudy analysisStudy = null;
            string groupCname;
            // Grouping needs both the flag and a real column index. With the flag set but no group
            // column, control falls to the ungrouped path below.
            if (isGroupSelected && groupColIndex >= 0)
            {
                string[] groupItemsAll = null;
                string[] groupItemsSelected = selectedData.GetSelectedGroupItems();

                // Passing -1 as the group index fetches whole columns, so the loop below splits
                // each column by group itself.
                dal.GetData(xColIndex, detectColIndex, -1, out dataArray, out detectArray,
                    out axisArray, out tableNameArraySel, true);
                // groupItemsAll is the label list that MatVec uses to cut each selected group's
                // entries out of a full column.
                dal.GetGroupColumn(groupColIndex, out groupItemsAll, out groupCname);
                // The outer loop makes one window per variable, and the inner loop adds one series
                // per selected group.
                int varCount = dataArray.Length;
                int groupCount = groupItemsSelected.Length;
                for (int j = 0; j < varCount; j++)
                {
                    double[] dArray = (double[])dataArray[j];
                    double[] dArrayD = (double[])detectArray[j];
                    // Fresh arrays for each variable keep series from the previous window out of
                    // this one. Slots of groups that fail stay null.
                    xArray = new object[groupCount];
                    yArray = new object[groupCount];
                    dlOver2Array = new object[groupCount];
                    analysisStudy = new AnalysisStudy();
                    title = titleF + axisArray[j] + secondLine;
                    columnHeader = axisArray[j];
                    for (int i = 0; i < groupCount; i++)
                    {
                        // Data and detect columns are cut with identical arguments and the same
                        // group label. This keeps them paired when the results method reads them
                        // together.
                        double[] tmpData = MatVec.
                            get_Group_Data_Vector_From_Full_Data_Vector(
                            dArray.Length, groupItemsSelected[i],
                                groupItemsAll, dArray);
                        double[] tmpDetect = MatVec.
                            get_Group_Data_Vector_From_Full_Data_Vector(
                            dArrayD.Length, groupItemsSelected[i],
                                groupItemsAll, dArrayD);
                        // Returns the Q-Q coordinates, the sorted detect flags and the legend
                        // lines for this one group subset.
                        GOF_WND_DL2_Gamma_Results(
                                tmpData, tmpDetect,
                                out double[] xArrTmp,
                                out double[] yArrTmp,
                                out double[] dlOver2ArrTmp,
                                out string[] legendArrTmp);
                        // The gamma results method still fills a legend when validation fails, but
                        // returns an empty x array, so the length test is what catches the
                        // failure. The group then gets null plot slots and no legend block.
                        if (xArrTmp == null || xArrTmp.Length == 0
                                || legendArrTmp == null)
                        {
                            LogMessage.LogWarning("Encountered problems with "
                                + "data Variable " + axisArray[j] + " in: "
                                + groupItemsSelected[i]
                                + ". Check the data!");
                            xArray[i] = null;
                            yArray[i] = null;
                            continue;
                        }
                        else
                        {
                            xArray[i] = xArrTmp;
                            yArray[i] = yArrTmp;
                            dlOver2Array[i] = dlOver2ArrTmp;
                        }
                        if (legendArrTmp != null)
                        {
                            // Legend blocks are added only for groups that produced points, in
                            // selected-group order, each headed by its group label.
                            analysisStudy.AddTitle(groupItemsSelected[i]);
                            for (int k = 0; k < legendArrTmp.Length; k++)
                            {
                                analysisStudy.AddMessage(legendArrTmp[k]);
                            }
                        }
                    }
                    // One window per variable, opened after all groups are processed. The plot
                    // receives every slot, including null ones for failed groups.
                    Graph graph1 = (Graph)WindowGenerator.GetInstance()
                        .CreateWindow(WINDOW_TYPE.GRAPH, "GOF Gamma DL2");
                    GraphicsClassGOF_Plot graphMaker = new GraphicsClassGOF_Plot(
                        graph1.Chart1, title, yAxisTitle, columnHeader,
                        groupItemsSelected, showRegressLine, analysisStudy, xArray,
                        yArray, dlOver2Array);
                    graph1.Show();
                    LogMessage.LogInformation("GOF DL2 Graph Completed!");
                }
                // Returning here keeps the ungrouped path below from plotting the same variables a
                // second time.
                return;
            }
            else
            {
                // Reached with grouping off or no group column. groupColIndex is passed on
                // unchanged, and the names returned in tableNameArraySel label each fetched column
                // below.
                dal.GetData(xColIndex, detectColIndex, groupColIndex, out dataArray,
                    out detectArray, out axisArray, out tableNameArraySel, true);
            }

            // These single-slot arrays are allocated once and reused; slot 0 is overwritten on
            // each pass before a new plot is built from it.
            xArray = new object[1];
            yArray = new object[1];
            dlOver2Array = new object[1];
            string[] groupCNameArray = new string[1];
            /* Combine VariableName with OneGroup Name for title of
             * each plotting
             */
            for (int j = 0; j < dataArray.Length; j++)
            {
                double[] dData = (double[])dataArray[j];
                double[] dDetect = (double[])detectArray[j];
                // Example: axisArray[j] = "X1", tableNameArraySel[j] = "G1" and groupColIndex = 2
                // give "X1 (G1)". With groupColIndex = -1, the table name is appended directly,
                // with no space or parentheses.
                groupCNameArray[0] = axisArray[j]
                    + (groupColIndex == -1 ? "" : " (")
                    + tableNameArraySel[j]
                    + (groupColIndex == -1 ? "" : ")");
                // Runs the same computation as the grouped path, but on the whole fetched column
                // rather than on a group subset.
                GOF_WND_DL2_Gamma_Results(dData, dDetect, out double[] xArrTmp,
                    out double[] yArrTmp, out double[] dlOver2ArrTmp,
                    out string[] legendArrTmp);
                // The study is built before the validity check, so a failing column still gets a
                // legend, which the continue below then discards.
                analysisStudy = new AnalysisStudy();
                if (legendArrTmp != null)
                {
                    analysisStudy.AddTitle(groupCNameArray[0]);
                    for (int k = 0; k < legendArrTmp.Length; k++)
                    {
                        analysisStudy.AddMessage(legendArrTmp[k]);
                    }
                }
                // A failed column is logged and skipped with no window; later columns are still
                // processed.
                if (legendArrTmp == null || xArrTmp == null || xArrTmp.Length == 0)
                {
                    LogMessage.LogWarning("Encountered problems with data in: "
                        + groupCNameArray[0] + ". Check the data!");
                    continue;
                }
                else
                {
                    xArray[0] = xArrTmp;
                    yArray[0] = yArrTmp;
                    dlOver2Array[0] = dlOver2ArrTmp;
                }
                // The title and column header both use the combined name, so each window is
                // labelled with its own column.
                title = titleF + groupCNameArray[0] + secondLine;
                columnHeader = groupCNameArray[0];
                Graph graph1 = (Graph)WindowGenerator.GetInstance()
                    .CreateWindow(WINDOW_TYPE.GRAPH, "GOF Gamma DL2");
                GraphicsClassGOF_Plot graphMaker = new GraphicsClassGOF_Plot(
                    graph1.Chart1,
                    title, yAxisTitle, columnHeader,
                    groupCNameArray,
                    showRegressLine,
                    analysisStudy,
                    xArray, yArray, dlOver2Array);
                graph1.Show();
                LogMessage.LogInformation("GOF DL2 Graph Completed!");
                continue;
            }
        }

        /// <summary>
        /// Computes one gamma Q-Q series and its legend from a raw value array and its detect
        /// array. Values are recounted, set to DL/2 where not detected, validated, sorted together
        /// with their detect flags, and turned into Q-Q coordinates. Slope, intercept, correlation,
        /// k hat and theta hat are then derived from those coordinates. On invalid input, x and y
        /// come back empty, but a 15-line legend is still built with zero statistics and blank test
        /// lines.
        /// </summary>
        private void GOF_WND_DL2_Gamma_Results(double[] dataArray,
            double[] detectArray, out double[] xArray,
            out double[] yArray, out double[] dxyArray, out string[] legendArray)
        {
            // The AD flag selects Anderson-Darling over Kolmogorov-Smirnov. sigLevel feeds both
            // the critical value and the confidence level shown in the legend.
            bool performAD_Test = (bool)varValTable[VAR.b_GOF_WND_DL2_GAMMA_AD_TEST];
            double sigLevel = (double)varValTable[VAR.d_GOF_WND_DL2_GAMMA_CC];
            // These zero and empty defaults are what the legend shows when the data fail
            // validation.
            int ndCount = 0;
            double fArrMean = 0;
            double kHat = 0;
            double thetaHat = 0;
            double slope = 0;
            double intercept = 0;
            double corrCoef = 0;
            string adTestTitle = "", constantTitle = "";
            string testStatTitle = "", interpretationTitle = "";
            // n counts observations in the raw array and only sizes the PStat calls that derive
            // the working values and their detect array.
            int n = PStat.calc_Number_Observations(dataArray);
            double[] dArrayX = PStat.get_Data_Fix_Data_Array(n, dataArray, detectArray);
            dxyArray = PStat.get_Data_Fix_Detect_Array(n, dataArray, detectArray);
            // xCount is counted on the derived array, not the raw one, and it bounds every later
            // call, including the sort range 0 to xCount - 1.
            int xCount = PStat.calc_Number_Observations(dArrayX);
            // The DL/2 substitution is computed before validation; when validation fails, the
            // substituted array is dropped.
            double[] dArray = Transform.get_DL_Over_2_Array(xCount, dArrayX, dxyArray);
            // Validation checks the derived values and detect flags, not the DL/2-substituted
            // values.
            if (Test.Not_Valid_Gamma_Data_With_NDS(xCount, dArrayX, dxyArray))
            {
                dArray = null;
                xArray = new double[0];
                yArray = new double[0];
            }
            else
            {
                ndCount = NDStat.get_Nondetect_Count(xCount, dxyArray);
                // dualsort reorders dArray and applies the same moves to dxyArray. This way the
                // detect flags returned to the caller match the sorted values that both Q-Q arrays
                // are built from.
                Sort.dualsort(0, xCount - 1, dArray, dxyArray);
                fArrMean = GStat.calc_Mean(xCount, dArray);
                // Both coordinate arrays come from the sorted substituted values. Slope,
                // intercept, correlation, k hat and both test statistics are then taken from
                // yArray.
                xArray = GOF.get_Full_QQ_Gamma_X_Array(xCount, dArray);
                yArray = GOF.get_Full_QQ_Gamma_Y_Array(xCount, dArray);
                slope = GOF.calc_Gamma_QQ_Slope(xCount, yArray);
                intercept = GOF.calc_Gamma_QQ_Intercept(xCount, yArray);
                corrCoef = GOF.calc_Gamma_QQ_Correlation_Coefficient(xCount, yArray);
                kHat = GAM.calc_K_Hat(xCount, yArray);
                double kStar = GAM.calc_K_Star(xCount, yArray);
                // Theta hat combines the mean of the substituted values with k hat, so it depends
                // on the DL/2 choice as well.
                thetaHat = GAM.calc_Theta_Hat(fArrMean, kHat);

                double critVal, testVal;
                if (performAD_Test)
                {
                    // Both critical values depend on k hat as well as on sample size and sigLevel,
                    // so they shift with the fitted shape.
                    critVal = GOF.calc_Anderson_Darling_Critical_Value(xCount,
                        sigLevel, kHat);
                    testVal = GOF.calc_Anderson_Darling_A_Square_Value(
                        xCount, yArray);
                    adTestTitle = "Anderson-Darling Test";
                    // Only the title differs between the two tests; the statistic is shown to
                    // three decimals either way.
                    testStatTitle = "Test Statistic = " + testVal.ToString("F3");
                }
                else
                {
                    critVal = GOF.calc_Kolmogorov_Smirnov_Critical_Value(
                        xCount, sigLevel, kHat);
                    testVal = GOF.calc_Kolmogorov_Smirnov_D_Value(
                        xCount, yArray);
                    adTestTitle = "Kolmogorov-Smirnov Test";
                    testStatTitle = "Test Statistic = " + testVal.ToString("F3");
                }
                // Example: sigLevel 0.05 gives ccValue 0.95, shown as "Critical Value(0.95) = "
                // followed by critVal to three decimals.
                double ccValue = 1.0 - sigLevel;
                constantTitle = "Critical Value(" + ccValue.ToString("F2") + ") = "
                    + critVal.ToString("F3");
                // NaN in either value leaves the verdict blank. Otherwise a statistic strictly
                // below the critical value reads as gamma, and a tie reads as not gamma. Example:
                // 0.612 against 0.750 gives "Data appear Gamma Distributed".
                if (double.IsNaN(testVal) || double.IsNaN(critVal))
                {
                    interpretationTitle = "";
                }
                else if (testVal < critVal)
                {
                    /* test = D or AD */
                    interpretationTitle = "Data appear Gamma Distributed";
                }
                else /* test >= critical value */
                {
                    interpretationTitle = "Data not Gamma Distributed";
                }
            }

            // Fixed 15-line layout that the caller copies into the study line by line. Indices 8
            // to 11 stay empty strings when validation failed.
            legendArray = new string[15];
            legendArray[0] = "N = " + xCount;
            legendArray[1] = "Number of NDs = " + ndCount;
            legendArray[2] = "Mean = " + fArrMean.ToString("F4");
            legendArray[3] = "k hat = " + kHat.ToString("F4");
            legendArray[4] = "Theta hat = " + thetaHat.ToString("F4");
            legendArray[5] = "Slope = " + slope.ToString("F4");
            legendArray[6] = "Intercept = " + intercept.ToString("F4");
            legendArray[7] = "Correlation, R = " + corrCoef.ToString("F4");
            legendArray[8] = adTestTitle;
            legendArray[9] = testStatTitle;
            legendArray[10] = constantTitle;
            legendArray[11] = interpretationTitle;
            legendArray[12] = " ";
            legendArray[13] = "NOTE: Proxy Methods";
            legendArray[14] = "are not recommended";
        }

        /// <summary>
        /// Follows the same flow as GOF_DL2_Gamma, with lognormal titles, window name and results
        /// method. The grouped branch draws one window per variable with a series per selected
        /// group; otherwise there is one window per fetched column.
        /// </summary>
        public void GOF_DL2_Lognormal(ISelectedData selectedData)
        {
            bool isGroupSelected =
                (bool)varValTable[VAR.b_GOF_WND_DL2_LOG_GRP_FLAG];
            bool showRegressLine =
                (bool)varValTable[VAR.b_GOF_WND_DL2_LOG_REGRESS_LINE];
            int groupColIndex = selectedData.GetGroupColVar();
            int[] xColIndex = selectedData.GetXSelectedColIndices();
            int[] detectColIndex = selectedData.GetDetectColIndices();
            string columnHeader = "";
            // Here the theoretical quantiles are standard normal, because the lognormal fit is
            // checked on log-transformed values.
            string yAxisTitle = "Theoretical Quantiles (Standard Normal)\r\n"
                + "DL/2 Substituted NDs displayed with Inverted Triangle";
            string title = "";
            string titleF = "Lognormal Q-Q Plot for ";
            string secondLine = "\nStatistics using DL/2 Substitution";
            string[] axisArray;
            string[] tableNameArraySel = null;
            object[] dataArray = null;
            object[] detectArray = null;
            object[] dlOver2Array = null;
            object[] xArray = null;
            object[] yArray = null;
            AnalysisStudy analysisStudy = null;
            string groupCname;
            if (isGroupSelected && groupColIndex >= 0)
            {
                string[] groupItemsAll = null;
                string[] groupItemsSelected = selectedData.GetSelectedGroupItems();

                dal.GetData(xColIndex, detectColIndex, -1, out dataArray, out detectArray,
                    out axisArray, out tableNameArraySel, true);
                dal.GetGroupColumn(groupColIndex, out groupItemsAll, out groupCname);
                int varCount = dataArray.Length;
                int groupCount = groupItemsSelected.Length;
                for (int j = 0; j < varCount; j++)
                {
                    double[] dArray = (double[])dataArray[j];
                    double[] dArrayD = (double[])detectArray[j];
                    xArray = new object[groupCount];
                    yArray = new object[groupCount];
                    dlOver2Array = new object[groupCount];
                    analysisStudy = new AnalysisStudy();
                    title = titleF + axisArray[j] + secondLine;
                    columnHeader = axisArray[j];
                    for (int i = 0; i < groupCount; i++)
                    {
                        double[] tmpData = MatVec.
                            get_Group_Data_Vector_From_Full_Data_Vector(
                            dArray.Length, groupItemsSelected[i],
                                groupItemsAll, dArray);
                        double[] tmpDetect = MatVec.
                            get_Group_Data_Vector_From_Full_Data_Vector(
                                dArrayD.Length, groupItemsSelected[i],
                                    groupItemsAll, dArrayD);
                        // Unlike the gamma method, this results method returns a null legend on
                        // failure, so either half of the test below can trigger the skip.
                        GOF_WND_DL2_Lognormal_Results(tmpData, tmpDetect,
                            out double[] xArrTmp, out double[] yArrTmp,
                            out double[] dlOver2ArrTmp, out string[] legendArrTmp);
                        if (xArrTmp == null || xArrTmp.Length == 0
                            || legendArrTmp == null)
                        {
                            LogMessage.LogWarning("Encountered problems with data "
                                + "Variable " + axisArray[j] + " in: "
                                + groupItemsSelected[i] + ". Check the data!");
                            xArray[i] = null;
                            yArray[i] = null;
                            continue;
                        }
                        else
                        {
                            xArray[i] = xArrTmp;
                            yArray[i] = yArrTmp;
                            dlOver2Array[i] = dlOver2ArrTmp;
                        }
                        if (legendArrTmp != null)
                        {
                            analysisStudy.AddTitle(groupItemsSelected[i]);
                            for (int k = 0; k < legendArrTmp.Length; k++)
                            {
                                analysisStudy.AddMessage(legendArrTmp[k]);
                            }
                        }
                    }
                    // One window per variable with all selected groups. Failed groups are passed
                    // as null slots.
                    Graph graph1 = (Graph)WindowGenerator.GetInstance()
                        .CreateWindow(WINDOW_TYPE.GRAPH, "GOF Log DL2");
                    GraphicsClassGOF_Plot graphMaker = new GraphicsClassGOF_Plot(
                        graph1.Chart1, title, yAxisTitle, columnHeader,
                        groupItemsSelected, showRegressLine,
                        analysisStudy, xArray,
                        yArray, dlOver2Array);
                    graph1.Show();
                    LogMessage.LogInformation("GOF DL2 Graph Completed!");
                }
                return;
            }
            else
            {
                // Ungrouped path: labels are built from axisArray and tableNameArraySel in the
                // same way as in the gamma method.
                dal.GetData(xColIndex, detectColIndex, groupColIndex, out dataArray,
                    out detectArray, out axisArray, out tableNameArraySel, true);
            }
            xArray = new object[1];
            yArray = new object[1];
            dlOver2Array = new object[1];
            string[] groupCNameArray = new string[1];
            /* Combine VariableName with OneGroup Name for title of
             * each plotting
             */
            for (int j = 0; j < dataArray.Length; j++)
            {
                double[] dData = (double[])dataArray[j];
                double[] dDetect = (double[])detectArray[j];
                groupCNameArray[0] = axisArray[j]
                    + (groupColIndex == -1 ? "" : " (")
                    + tableNameArraySel[j]
                    + (groupColIndex == -1 ? "" : ")");
                GOF_WND_DL2_Lognormal_Results(
                    dData, dDetect,
                    out double[] xArrTmp, out double[] yArrTmp,
                    out double[] dlOver2ArrTmp, out string[] legendArrTmp);
                // Built before the check below, so a failed column's study is discarded together
                // with the column.
                analysisStudy = new AnalysisStudy();
                if (legendArrTmp != null)
                {
                    analysisStudy.AddTitle(groupCNameArray[0]);
                    for (int k = 0; k < legendArrTmp.Length; k++)
                    {
                        analysisStudy.AddMessage(legendArrTmp[k]);
                    }
                }
                // Invalid data and data that cannot be log-transformed both end here, and that
                // column gets no window.
                if (legendArrTmp == null || xArrTmp == null || xArrTmp.Length == 0
                    || legendArrTmp == null)
                {
                    LogMessage.LogWarning("Encountered problems with data in: "
                        + groupCNameArray[0] + ". Check the data!");
                    continue;
                }
                else
                {
                    xArray[0] = xArrTmp;
                    yArray[0] = yArrTmp;
                    dlOver2Array[0] = dlOver2ArrTmp;
                }
                title = titleF + groupCNameArray[0] + secondLine;
                columnHeader = groupCNameArray[0];
                Graph graph1 = (Graph)WindowGenerator.GetInstance()
                    .CreateWindow(WINDOW_TYPE.GRAPH, "GOF Log DL2");
                GraphicsClassGOF_Plot graphMaker = new GraphicsClassGOF_Plot(
                    graph1.Chart1,
                    title, yAxisTitle, columnHeader,
                    groupCNameArray,
                    showRegressLine,
                    analysisStudy,
                    xArray, yArray, dlOver2Array);
                graph1.Show();
                LogMessage.LogInformation("GOF DL2 Graph Completed!");
            }
        }

        /// <summary>
        /// Computes a lognormal Q-Q series. Nondetects are set to DL/2, values are log-transformed
        /// and sorted together with their detect flags, then plotted against standard-normal
        /// quantiles. The normality test on the logged values is chosen from the SW flag and the
        /// sample size, and the legend layout depends on which test ran. Invalid or
        /// non-log-transformable data give empty x and y, a null detect array and a null legend.
        /// </summary>
        private void GOF_WND_DL2_Lognormal_Results(
            double[] dataArray, double[] detectArray, out double[] xArray,
            out double[] yArray, out double[] dxyArray, out string[] legendArray)
        {
            // Each test branch below sets this to 1, 2 or 3, and the switch at the end picks the
            // legend layout from it.
            int testType = 0;
            bool performSW_Test =
                (bool)varValTable[VAR.b_GOF_WND_DL2_LOG_SW_TEST];
            double sigLevel =
                (double)varValTable[VAR.d_GOF_WND_DL2_LOG_CC];
            int n = PStat.calc_Number_Observations(dataArray);
            double[] xArrayX = PStat.get_Data_Fix_Data_Array(n, dataArray, detectArray);
            dxyArray = PStat.get_Data_Fix_Detect_Array(n, dataArray, detectArray);
            // As in the gamma method, the recount on the derived array sets the size for every
            // later step.
            int xCount = PStat.calc_Number_Observations(xArrayX);

            // Early exit: unlike the gamma method, no legend is built here, so the caller sees a
            // null legend.
            if (Test.Not_Valid_Lognormal_Data_With_NDS(xCount, xArrayX, dxyArray))
            {
                xArray = new double[0];
                yArray = new double[0];
                dxyArray = null;
                legendArray = null;
                return;
            }
            // Checked on the derived values before DL/2 substitution, not on the substituted ones.
            if (Test.is_Log_Transformable(xCount, xArrayX))
            {
                int ndCount;
                string testStatTitle, critValueTitle;
                double[] yArrayT, uvwArray;

                double fArrayMean, fArraySd, rSlope, rIntercept, rCorr, testVal,
                    critVal;
                double wWil = 0.0;
                double pWil = double.NaN;

                string testTitle, interpretationTitle;
                ndCount = NDStat.get_Nondetect_Count(xCount, dxyArray);
                yArrayT = Transform.get_DL_Over_2_Array(xCount, xArrayX, dxyArray);
                // Mean, Sd, the regression values and every test below use these logged values,
                // not the raw ones.
                uvwArray = Transform.get_Log_Transformed_Array(xCount, yArrayT);
                /** Sort the uvwArray and make sure the dxyArray is followed the same
                 * sort. Not detectArray is being sorted!
                 */
                Sort.dualsort(0, xCount - 1, uvwArray, dxyArray);
                fArrayMean = GStat.calc_Mean(xCount, uvwArray);
                fArraySd = GStat.calc_Standard_Deviation(xCount, fArrayMean, uvwArray);
                /* Resume from uvw array sort, generating [Raw] QQ-array.
                 * xArray has no correlation with dxy now which has just
                 * been sorted as the same order as uvw.
                 */
                xArray = GOF.get_Full_QQ_Log_X_Array(xCount);
                // x depends only on xCount, while y comes from the sorted logged values, so each
                // point pairs a theoretical quantile with the logged value of the same rank.
                yArray = GOF.get_Full_QQ_Log_Y_Array(xCount, uvwArray);
                rSlope = GOF.calc_Raw_QQ_Slope(xCount, yArray);
                rIntercept = GOF.calc_Raw_QQ_Intercept(xCount, yArray);
                rCorr = GOF.calc_Raw_QQ_Correlation_Coefficient(xCount, yArray);

                // Test choice: with the SW flag on, xCount up to 50 uses the exact Shapiro-Wilk
                // critical value, and 51 to 2000 uses the approximate W and p-value. Otherwise, or
                // with the flag off, Lilliefors runs. Example: xCount 120 with the flag gives type
                // 2, and 2001 gives type 3.
                if (performSW_Test && xCount <= 50)
                {
                    testType = 1;
                    testTitle = "Shapiro-Wilk Test";
                    critVal =
                        GOF.calc_Shapiro_Wilk_Critical(xCount, sigLevel);
                    testVal =
                        GOF.calc_Shapiro_Wilk_Test(xCount, uvwArray);
                    // The exact statistic is labelled "Exact Test Value" so it can sit in the same
                    // legend as the approximate one added in the switch below.
                    testStatTitle = "Exact Test Value = " +
                        SForm.get_Format_F3_String(testVal);
                    double ccVal = 1.0 - sigLevel;

                    // With no critical value the label reads N/A. ccVal is then shown to three
                    // decimals (0.950 for sigLevel 0.05) instead of two.
                    if (double.IsNaN(critVal))
                    {
                        critValueTitle = "Critical Val(" + ccVal.ToString("F3") +
                        ") = N/A";
                    }
                    else
                    {
                        critValueTitle = "Critical Val(" + ccVal.ToString("F2")
                            + ") = " + SForm.get_Format_F3_String(critVal);
                    }
                    // For Shapiro-Wilk, a statistic at or above the critical value passes, ties
                    // included. Example: W 0.941 against 0.927 gives "Data Appear Lognormal".
                    if (double.IsNaN(testVal) || double.IsNaN(critVal))
                    {
                        interpretationTitle = "";
                    }
                    else if (testVal - critVal >= 0.0)
                    {
                        interpretationTitle = "Data Appear Lognormal";
                    }
                    else
                    {
                        interpretationTitle = "Data Not Lognormal";
                    }
                    // The approximate W and p-value are computed in the exact branch too, so the
                    // exact-test legend can show both.
                    GOF.Derive_Shapiro_Wilk(xCount, uvwArray, out wWil,
                        out pWil);
                }
                else if (performSW_Test && xCount < 2001)
                {
                    // There is no critical value in this size range: the p-value takes the
                    // critical-value line, and no verdict is given.
                    testType = 2;
                    testTitle = "Shapiro-Wilk Test";
                    GOF.Derive_Shapiro_Wilk(xCount, uvwArray, out wWil,
                        out pWil);
                    testStatTitle = "Approx. Test Value = " +
                    SForm.get_Format_F3_String(wWil);
                    critValueTitle = "p-Value = " +
                    SForm.get_Format_F3_String(pWil);
                    interpretationTitle = "";
                }
                /* Lillifores test */
                else
                {
                    // Lilliefors runs whenever the SW flag is off, at any size, and for 2001 or
                    // more values even with the flag on.
                    testType = 3;
                    testTitle = "Lilliefors Test";
                    critVal =
                        GOF.calc_Lilliefors_Critical(xCount, sigLevel);
                    testVal =
                        GOF.calc_Lilliefors_Test(xCount, uvwArray);
                    testStatTitle = "Test Value = " +
                        SForm.get_Format_F3_String(testVal);
                    double ccVal = 1.0 - sigLevel;
                    if (double.IsNaN((critVal)))
                    {
                        critValueTitle = "Critical Val(" + ccVal.ToString("F3") +
                        ") = N/A";
                    }
                    else
                    {
                        critValueTitle = "Critical Val(" + ccVal.ToString("F2")
                            + ") = " + SForm.get_Format_F3_String(critVal);
                    }
                    // NaN gives no verdict. Otherwise the statistic must not exceed the critical
                    // value, with ties passing, which is the opposite direction from Shapiro-Wilk.
                    // Example: 0.082 against 0.089 passes.
                    if (double.IsNaN(testVal) || double.IsNaN(critVal))
                    {
                        interpretationTitle = "";
                    }
                    else if (critVal - testVal >= 0.0)
                    {
                        interpretationTitle = "Data Appear Lognormal";
                    }
                    else
                    {
                        interpretationTitle = "Data Not Lognormal";
                    }
                }
                // Legend sizes: 16 lines for the exact test, which adds the approximate W and
                // p-value; 13 for the approximate test, which has no verdict line; and 14 for
                // Lilliefors. All three end with the same proxy-method note.
                switch (testType)
                {
                    case 1:
                        legendArray = new string[16];
                        legendArray[0] = "n = " + xCount;
                        legendArray[1] = "Number of NDs = " + ndCount;
                        // Mean, Sd and the regression values are formatted by SForm.get_String,
                        // and Trim strips any surrounding whitespace from its text.
                        legendArray[2] = "Mean = " +
                            SForm.get_String(false, fArrayMean).Trim();
                        legendArray[3] = "Sd = " +
                            SForm.get_String(false, fArraySd).Trim();
                        legendArray[4] = "Slope = " +
                            SForm.get_String(false, rSlope).Trim();
                        legendArray[5] = "Intercept = " +
                            SForm.get_String(false, rIntercept).Trim();
                        legendArray[6] = "Correlation, R = " +
                        SForm.get_String(false, rCorr).Trim();
                        legendArray[7] = testTitle;
                        legendArray[8] = testStatTitle;
                        legendArray[9] = critValueTitle;
                        legendArray[10] = interpretationTitle;
                        // wWil and pWil were filled by Derive_Shapiro_Wilk in the exact branch, so
                        // these lines always carry real values for type 1.
                        legendArray[11] = "Approx. Test Value = " +
                        SForm.get_Format_F3_String(wWil);
                        legendArray[12] = "p-Value = " +
                            SForm.get_String(false, pWil).Trim();
                        legendArray[13] = " ";
                        legendArray[14] = "NOTE: Proxy Methods";
                        legendArray[15] = "are not recommended";
                        break;
                    case 2:
                        legendArray = new string[13];
                        legendArray[0] = "n = " + xCount;
                        legendArray[1] = "Number of NDs = " + ndCount;
                        legendArray[2] = "Mean = " +
                            SForm.get_String(false, fArrayMean).Trim();
                        legendArray[3] = "Sd = " +
                            SForm.get_String(false, fArraySd).Trim();
                        legendArray[4] = "Slope = " +
                            SForm.get_String(false, rSlope).Trim();
                        legendArray[5] = "Intercept = " +
                            SForm.get_String(false, rIntercept).Trim();
                        legendArray[6] = "Correlation, R = " +
                        SForm.get_String(false, rCorr).Trim();
                        legendArray[7] = testTitle;
                        legendArray[8] = testStatTitle;
                        legendArray[9] = critValueTitle;
                        // Slot 10 is the blank spacer here, because this layout has no verdict
                        // line.
                        legendArray[10] = " ";
                        legendArray[11] = "NOTE: Proxy Methods";
                        legendArray[12] = "are not recommended";
                        break;
                    case 3:
                        legendArray = new string[14];
                        legendArray[0] = "n = " + xCount;
                        legendArray[1] = "Number of NDs = " + ndCount;
                        legendArray[2] = "Mean = " +
                            SForm.get_String(false, fArrayMean).Trim();
                        legendArray[3] = "Sd = " +
                            SForm.get_String(false, fArraySd).Trim();
                        legendArray[4] = "Slope = " +
                            SForm.get_String(false, rSlope).Trim();
                        legendArray[5] = "Intercept = " +
                            SForm.get_String(false, rIntercept).Trim();
                        legendArray[6] = "Correlation, R = " +
                        SForm.get_String(false, rCorr).Trim();
                        legendArray[7] = testTitle;
                        legendArray[8] = testStatTitle;
                        legendArray[9] = critValueTitle;
                        legendArray[10] = interpretationTitle;
                        legendArray[11] = " ";
                        legendArray[12] = "NOTE: Proxy Methods";
                        legendArray[13] = "are not recommended";
                        break;
                    default:
                        legendArray = null;
                        break;
                }
            }
            else
            {
                /* If data are not log-transformable. */
                xArray = new double[0];
                // Same outputs as the validation failure above, so the caller handles both cases
                // the same way.
                yArray = new double[0];
                dxyArray = null;
                legendArray = null;
            }
        }

        /// <summary>
        /// Opens normal Q-Q windows built from censored quantiles, with only detects drawn. The
        /// structure matches the DL/2 methods. Its results method returns no detect array, so the
        /// plot is built without one and no substituted nondetect markers are passed.
        /// </summary>
        public void GOF_Censored_Normal(ISelectedData selectedData)
        {
            bool isGroupSelected =
                (bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_GRP_FLAG];
            bool showRegressLine =
                (bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_REGRESS_LINE];
            int groupColIndex = selectedData.GetGroupColVar();
            int[] xColIndex = selectedData.GetXSelectedColIndices();
            int[] detectColIndex = selectedData.GetDetectColIndices();
            string columnHeader = "";
            // The axis note says only detect quantiles are drawn, which matches the plot
            // constructor below that takes no detect array.
            string yAxisTitle = "Theoretical Quantiles (Standard Normal)\r\n"
               + "Only Quantiles for Detects Displayed";
            string title = "";
            string titleF = "Normal Q-Q Plot for ";
            string secondLine = "\nStatistics Displayed using Censored Quantiles " +
                "and Detected Data";
            string[] axisArray;
            string[] tableNameArraySel = null;
            object[] dataArray = null;
            object[] detectArray = null;
            object[] dlOver2Array = null;
            object[] xArray = null;
            object[] yArray = null;
            AnalysisStudy analysisStudy = null;
            string groupCname;
            if (isGroupSelected && groupColIndex >= 0)
            {
                string[] groupItemsAll = null;
                string[] groupItemsSelected = selectedData.GetSelectedGroupItems();

                dal.GetData(xColIndex, detectColIndex, -1, out dataArray, out detectArray,
                    out axisArray, out tableNameArraySel, true);
                dal.GetGroupColumn(groupColIndex, out groupItemsAll, out groupCname);
                int varCount = dataArray.Length;
                int groupCount = groupItemsSelected.Length;
                for (int j = 0; j < varCount; j++)
                {
                    double[] dArray = (double[])dataArray[j];
                    double[] dArrayD = (double[])detectArray[j];
                    xArray = new object[groupCount];
                    yArray = new object[groupCount];
                    dlOver2Array = new object[groupCount];
                    analysisStudy = new AnalysisStudy();
                    title = titleF + axisArray[j] + secondLine;
                    columnHeader = axisArray[j];
                    for (int i = 0; i < groupCount; i++)
                    {
                        double[] tmpData = MatVec.
                            get_Group_Data_Vector_From_Full_Data_Vector(
                            dArray.Length, groupItemsSelected[i],
                                groupItemsAll, dArray);
                        double[] tmpDetect = MatVec.
                            get_Group_Data_Vector_From_Full_Data_Vector(
                                dArrayD.Length, groupItemsSelected[i],
                                    groupItemsAll, dArrayD);
                        // This results method has no detect output, so each group fills only its x
                        // and y slots.
                        GOF_WND_Exclude_NDs_Censored_Normal_Results(
                                tmpData, tmpDetect,
                                out double[] xArrTmp, out double[] yArrTmp,
                                out string[] legendArrTmp);
                        if (xArrTmp == null || xArrTmp.Length == 0
                            || legendArrTmp == null)
                        {
                            LogMessage.LogWarning("Encountered problems with "
                                + "data Variable " + axisArray[j] + " in: "
                                + groupItemsSelected[i] + ". Check the data!");
                            xArray[i] = null;
                            yArray[i] = null;
                            continue;
                        }
                        else
                        {
                            xArray[i] = xArrTmp;
                            yArray[i] = yArrTmp;
                        }
                        if (legendArrTmp != null)
                        {
                            analysisStudy.AddTitle(groupItemsSelected[i]);
                            for (int k = 0; k < legendArrTmp.Length; k++)
                            {
                                analysisStudy.AddMessage(legendArrTmp[k]);
                            }
                        }
                    }
                    Graph graph1 = (Graph)WindowGenerator.GetInstance()
                        .CreateWindow(WINDOW_TYPE.GRAPH, "GOF Censored Normal");
                    // The overload without a detect array is used for every window in this method.
                    GraphicsClassGOF_Plot graphMaker = new GraphicsClassGOF_Plot(
                        graph1.Chart1, title, yAxisTitle, columnHeader,
                        groupItemsSelected, showRegressLine, analysisStudy, xArray,
                        yArray);
                    graph1.Show();
                    LogMessage.LogInformation("GOF Censored Graph Completed!");
                }
                return;
            }
            else
            {
                // Ungrouped path: one window per fetched column, labelled from axisArray and
                // tableNameArraySel as in the other two methods.
                dal.GetData(xColIndex, detectColIndex, groupColIndex, out dataArray,
                    out detectArray, out axisArray, out tableNameArraySel, true);
            }
            xArray = new object[1];
            yArray = new object[1];
            dlOver2Array = new object[1];
            string[] groupCNameArray = new string[1];
            /* Combine VariableName with OneGroup Name for title of
             * each plotting
             */
            for (int j = 0; j < dataArray.Length; j++)
            {
                double[] dData = (double[])dataArray[j];
                double[] dDetect = (double[])detectArray[j];
                groupCNameArray[0] = axisArray[j]
                    + (groupColIndex == -1 ? "" : " (")
                    + tableNameArraySel[j]
                    + (groupColIndex == -1 ? "" : ")");
                GOF_WND_Exclude_NDs_Censored_Normal_Results(
                    dData, dDetect,
                    out double[] xArrTmp, out double[] yArrTmp,
                    out string[] legendArrTmp);
                analysisStudy = new AnalysisStudy();
                if (legendArrTmp != null)
                {
                    analysisStudy.AddTitle(groupCNameArray[0]);
                    for (int k = 0; k < legendArrTmp.Length; k++)
                    {
                        analysisStudy.AddMessage(legendArrTmp[k]);
                    }
                }
                // Only a null x array or a null legend skips a column here. Unlike the other two
                // methods there is no length test, so an empty x array still reaches the plot.
                if (xArrTmp == null || legendArrTmp == null)
                {
                    LogMessage.LogWarning("Encountered problems with data in: "
                        + groupCNameArray[0] + ". Check the data!");
                    continue;
                }
                else
                {
                    xArray[0] = xArrTmp;
                    yArray[0] = yArrTmp;
                }
                title = titleF + groupCNameArray[0] + secondLine;
                columnHeader = groupCNameArray[0];
                Graph graph1 = (Graph)WindowGenerator.GetInstance()
                    .CreateWindow(WINDOW_TYPE.GRAPH, "GOF Censored Normal");
                // As in the grouped branch, no detect array is passed, so only the x and y series
                // are drawn.
                GraphicsClassGOF_Plot graphMaker = new GraphicsClassGOF_Plot(
                    graph1.Chart1, title, yAxisTitle, columnHeader,
                    groupCNameArray, showRegressLine, analysisStudy, xArray,
                    yArray);
                graph1.Show();
                LogMessage.LogInformation("GOF Censored Graph Completed!");
            }
        }
    }
}
