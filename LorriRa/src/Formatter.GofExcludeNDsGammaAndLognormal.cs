/*
 * Builds goodness-of-fit Q-Q plot data and legend text for gamma and lognormal fits, with the
 * statistics computed from detected values only. GOF_Exclude_NDs_Lognormal is the entry point. It
 * reads its options from the shared varValTable, fetches values and detect flags through dal, and
 * splits them by group when grouping is on. It passes each variable or group to
 * GOF_WND_Exclude_NDs_Lognormal_Results, collects the returned Q-Q vectors and legend lines in an
 * AnalysisStudy, and opens one graph window per plot. Both Results helpers follow the same order:
 * build the fixed data and detect arrays, count nondetects, sort, find the largest nondetect, and
 * then take one of four branches (invalid data, no nondetects, detected values only, or not
 * plottable).
 */
using ProLib;
using System;

namespace LorriRa
{
    public partial class Formatter
    {
        #region methodsPrivate

        /// <summary>
        /// Fills the Q-Q points and a legend for a gamma fit on detected data. It returns null
        /// xArray and yArray when the data are invalid or cannot be plotted. The legend is always
        /// produced, with 15 entries, or 16 when the trailing "Distribution Test Suspect" line is
        /// added. On the failure branches every statistic line reads "N/A", but the total count and
        /// Max DL lines are still filled.
        /// </summary>
        private void GOF_WND_Exclude_NDs_Gamma_Results(double[] dataArray, double[] detectArray, out double[] xArray, out double[] yArray, out string[] legendArray)
        {
            // ====VARIABLES==============================================
            // Calculated Descriptive Statistics
            double criticalValue, confidenceLevel, percentNDs, minX, meanX, kHat, kStar, thetaHat, thetaStar, qqSlope, qqIntercept, qqR, Tadj;
            // Holds the largest nondetect value, or NaN when there are no nondetects; it is
            // printed as the "Max DL" legend line.
            double maximumDetectedNDValue;
            // nMaximumDetected ends up holding the nondetect count: 0 in the no-ND branch and m -
            // nDetected in the detected-only branch.
            int nMaximumDetected, nDetected, nNoDetectedCensored;
            // For Output
            string nDstring, nTstring, npString, meanString, kHatString, thetaHatString, torigString, pValString, slopeString, interceptString, correlationString, testMethod, conclusionString;

            // Statements : Select Local Decision Triggers
            bool ADSW = (bool)this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Gamma_AD_TEST];
            // The confidence level shown in the legend is 1 - ACV. For example, ACV = 0.05 prints
            // "Critical Value(0.95)". ACV is also passed to the critical-value routines.
            double ACV = (double)this.varValTable[VAR.d_GOF_WND_EXCLUDE_NDS_Gamma_CC];

            // Statements : Remove NDs and Calculate Statistics

            int n = PStat.calc_Number_Observations(dataArray);
            // The fixed data and detect arrays are built from the same inputs and must stay
            // index-aligned. The dual sort below reorders them together, so later detect flags
            // still match their values.
            double[] dataFixArray = PStat.get_Data_Fix_Data_Array(n, dataArray, detectArray);
            double[] detectFixArray = PStat.get_Data_Fix_Detect_Array(n, dataArray, detectArray);

            // m counts the observations after fixing, while n counts the raw input. The legend
            // reports n as "Total Number of Data", so the two counts can differ.
            int m = PStat.calc_Number_Observations(dataFixArray);
            // The nondetect count decides the branch below: zero takes the full Q-Q path, and
            // anything more takes the detected-only path.
            nNoDetectedCensored = NDStat.get_Nondetect_Count(m, detectFixArray);

            // Procedures : Calculate Maximum ND
            maximumDetectedNDValue = NDStat.calc_Maximum_Nondetect(m, dataFixArray, detectFixArray);

            // Statements : Sort Observations before Analysis
            Sort.DualSortDataOnly(0, m - 1, dataFixArray, detectFixArray);

            // Statements : Set .mDL value
            if (nNoDetectedCensored > 0)
            {
                // Recomputed after sorting, so the earlier value is always replaced. With no
                // nondetects it becomes NaN instead.
                maximumDetectedNDValue = NDStat.calc_Maximum_Nondetect(m, dataFixArray, detectFixArray);
            }
            else
            {
                // NaN marks "no detection limit", and SForm.get_String formats it for the Max DL
                // legend line.
                maximumDetectedNDValue = double.NaN;
            }

            // ==============
            // No Data to Plot
            if (Test.Not_Valid_Gamma_Data_With_NDS(m, dataFixArray, detectFixArray) == true)
            {
                // Invalid gamma data yields no plot points. percentNDs is 0 here, so whether the
                // legend gets the "suspect" line depends only on m.
                xArray = null;
                yArray = null;
                percentNDs = 0;

                correlationString = "N/A";
                interceptString = "N/A";
                slopeString = "N/A";
                meanString = "N/A";
                nDstring = "N/A";
                npString = "N/A";
                thetaHatString = "N/A";
                kHatString = "N/A";
                conclusionString = "N/A";
                torigString = "N/A";
                pValString = "N/A";
                testMethod = "N/A";
                nTstring = "N/A";
            }
            // ==============
            //Plot Data: No NDs
            else if (nNoDetectedCensored == 0)
            {
                // Calculate X-Y Values for QQ-Chart
                xArray = GOF.get_Full_QQ_Gamma_X_Array(m, dataFixArray);
                // With no nondetects, every fixed value goes into the Q-Q arrays. The slope,
                // intercept and correlation below are computed from yArray alone.
                yArray = GOF.get_Full_QQ_Gamma_Y_Array(m, dataFixArray);

                minX = GStat.calc_Minimum(m, xArray);


                // The mean is taken over the data values themselves; thetaHat below is derived
                // from this mean together with kHat.
                meanX = GStat.calc_Mean(m, dataFixArray);
                qqSlope = GOF.calc_Gamma_QQ_Slope(m, yArray);
                qqIntercept = GOF.calc_Gamma_QQ_Intercept(m, yArray);
                qqR = GOF.calc_Gamma_QQ_Correlation_Coefficient(m, yArray);


                // Calculate Parameters of Gamma Distribution
                kHat = GAM.calc_K_Hat(m, yArray);
                // The shape estimate is computed from the Q-Q Y values. Only kHat and thetaHat
                // appear in the legend.
                kStar = GAM.calc_K_Star(m, kHat);
                thetaHat = GAM.calc_Theta_Hat(meanX, kHat);
                thetaStar = GAM.calc_Theta_Star(meanX, kHat);


                // Calculate Distribution Test
                if (ADSW == true)
                {
                    // ADSW picks Anderson-Darling when true and Kolmogorov-Smirnov otherwise. Both
                    // critical values depend on the sample size, ACV and the shape estimate kHat,
                    // so kHat has to be computed before the test.
                    criticalValue = GOF.calc_Anderson_Darling_Critical_Value(m, ACV, kHat);
                    Tadj = GOF.calc_Anderson_Darling_A_Square_Value(m, yArray);
                    testMethod = "Anderson-Darling Test";
                    torigString = "Test Statistic = " + Tadj.ToString("F3");
                }
                else
                {
                    criticalValue = GOF.calc_Kolmogorov_Smirnov_Critical_Value(m, ACV, kHat);
                    Tadj = GOF.calc_Kolmogorov_Smirnov_D_Value(m, yArray);
                    testMethod = "Kolmogorov-Smirnov Test";
                    torigString = "Test Statistic = " + Tadj.ToString("F3");
                }

                // Calculate Confidence Level
                confidenceLevel = 1 - ACV;
                // Despite its name, pValString carries the critical value and confidence label,
                // e.g. "Critical Value(0.95) = 0.742".
                pValString = "Critical Value(" + confidenceLevel.ToString("F2") + ") = " + criticalValue.ToString("F3");

                // Any comparison with NaN is false, so without this guard a NaN statistic or
                // critical value would fall through to "Data not Gamma Distributed". The
                // conclusion is left blank instead.
                if (double.IsNaN(Tadj) || double.IsNaN(criticalValue))
                {
                    conclusionString = "";
                }
                else if (Tadj < criticalValue)
                {
                    // The fit is accepted only when the statistic is strictly below the critical
                    // value; a tie counts as not gamma.
                    conclusionString = "Data appear Gamma Distributed";
                }
                else
                {
                    conclusionString = "Data not Gamma Distributed";
                }

                // Fill Legend Strings
                npString = "N = " + m.ToString();
                // There are no nondetects on this branch, so the ND count and percent are fixed at
                // zero.
                nMaximumDetected = 0;
                percentNDs = 0;
                nDstring = "Number of NDs = 0";
                nTstring = "Percent NDs = 0%";
                meanString = "Mean = " + meanX.ToString("F4");
                kHatString = "k hat = " + kHat.ToString("F4");
                thetaHatString = "theta hat = " + thetaHat.ToString("F4");
                slopeString = "Slope = " + qqSlope.ToString("F4");
                interceptString = "Intercept = " + qqIntercept.ToString("F4");
                correlationString = "Correlation, R = " + qqR.ToString("F4");
            }
            // ==============
            //Plot Data: Detected Values Only
            else if (Test.can_Plot_Censored_Gamma_QQ(m, dataFixArray, detectFixArray) == true)
            {
                // Calculate X-Y Values for QQ-Chart
                xArray = GOF.get_WND_QQ_Exclude_NDs_Gamma_X_Array(m, dataFixArray, detectFixArray);
                // Detected-only branch. nDetected is counted from yArray, so the plotted points
                // set the sample size used for the slope, intercept, correlation and test below.
                yArray = GOF.get_WND_QQ_Gamma_Y_Array(m, dataFixArray, detectFixArray);

                minX = xArray[0];
                // The detected values are gathered separately. The mean and kHat use them, while
                // the Q-Q fit statistics use yArray.
                double[] detectedArray = NDStat.get_Detection_Array(m, dataFixArray, detectFixArray);
                nDetected = PStat.calc_Number_Observations(yArray);

                qqSlope = GOF.calc_Gamma_QQ_Slope(nDetected, yArray);
                qqIntercept = GOF.calc_Gamma_QQ_Intercept(nDetected, yArray);
                qqR = GOF.calc_Gamma_QQ_Correlation_Coefficient(nDetected, yArray);
                meanX = GStat.calc_Mean(detectedArray.Length, detectedArray);

                // Calculate Parameters of Gamma Distribution
                kHat = GAM.calc_K_Hat(nDetected, detectedArray);
                kStar = GAM.calc_K_Star(detectedArray.Length, kHat);
                thetaHat = GAM.calc_Theta_Hat(meanX, kHat);
                thetaStar = GAM.calc_Theta_Star(meanX, kStar);

                // Calculate Distribution Test
                if (ADSW == true)
                {
                    testMethod = "Anderson-Darling Test";
                    // Here the critical value and statistic use nDetected, not m, as the sample
                    // size.
                    criticalValue = GOF.calc_Anderson_Darling_Critical_Value(nDetected, ACV, kHat);
                    Tadj = GOF.calc_Anderson_Darling_A_Square_Value(nDetected, yArray);
                    torigString = "Test Statistic = " + Tadj.ToString("F3");
                }
                else
                {
                    testMethod = "Kolmogorov-Smirnov Test";
                    criticalValue = GOF.calc_Kolmogorov_Smirnov_Critical_Value(nDetected, ACV, kHat);
                    Tadj = GOF.calc_Kolmogorov_Smirnov_D_Value(nDetected, yArray);
                    torigString = "Test Statistic = " + Tadj.ToString("F3");
                }

                // The conclusion rule matches the no-ND branch: blank on NaN, and gamma only when
                // the statistic is strictly below the critical value. confidenceLevel is used only
                // for the label, so computing it afterwards changes nothing.
                if (double.IsNaN(Tadj) || double.IsNaN(criticalValue))
                {
                    conclusionString = "";
                }
                else if (Tadj < criticalValue)
                {
                    conclusionString = "Data appear Gamma Distributed";
                }
                else
                {
                    conclusionString = "Data not Gamma Distributed";
                }

                // Calculate Confidence Level
                confidenceLevel = 1 - ACV;
                pValString = "Critical Value(" + confidenceLevel.ToString("F2") + ") = " + criticalValue.ToString("F3");

                // Legend Strings
                npString = "N = " + nDetected.ToString();
                // The ND count is the fixed total minus the plotted detected count. For example, m
                // = 20 and nDetected = 15 give 5 NDs and percentNDs = 25, shown as "Percent NDs =
                // 25%". F0 rounds, so 1 of 3 prints as 33%.
                nMaximumDetected = m - nDetected;
                percentNDs = 100d * nMaximumDetected / m;
                nDstring = "Number of NDs = " + nMaximumDetected.ToString();
                nTstring = "Percent NDs = " + percentNDs.ToString("F0") + "%";
                meanString = "Mean = " + meanX.ToString("F4");
                kHatString = "k hat = " + kHat.ToString("F4");
                thetaHatString = "theta hat = " + thetaHat.ToString("F4");
                slopeString = "Slope = " + qqSlope.ToString("F4");
                interceptString = "Intercept = " + qqIntercept.ToString("F4");
                correlationString = "Correlation, R = " + qqR.ToString("F4");
            }
            // ==============
            // Data Cannot Be Plotted
            else
            {
                // The data passed validity but the censored Q-Q check failed, so the output
                // matches the invalid case: null arrays and "N/A" statistic lines.
                xArray = null;
                yArray = null;
                percentNDs = 0;

                correlationString = "N/A";
                interceptString = "N/A";
                slopeString = "N/A";
                kHatString = "N/A";
                meanString = "N/A";
                nDstring = "N/A";
                npString = "N/A";
                thetaHatString = "N/A";
                conclusionString = "N/A";
                torigString = "N/A";
                pValString = "N/A";
                testMethod = "N/A";
                nTstring = "N/A";
            }


            // The legend gets a 16th line, "Distribution Test Suspect", when at least half the
            // values are nondetects or there are 9 or fewer fixed observations. For example, m =
            // 12 with 6 NDs (50%) is flagged, and m = 9 is flagged even with no NDs.
            if (percentNDs < 50 && (m > 9))
            {
                legendArray = new string[15];
            }
            else
            {
                legendArray = new string[16];
                legendArray[15] = "Distribution Test Suspect";
            }

            // Indices 0 to 14 are filled in the same order on every branch, so the plot legend
            // keeps a fixed layout.
            legendArray[0] = "Total Number of Data = " + n.ToString();
            legendArray[1] = nDstring;
            // The value is formatted through SForm and trimmed; it is NaN when there are no
            // nondetects.
            legendArray[2] = "Max DL = " + SForm.get_String(false, maximumDetectedNDValue).Trim();
            legendArray[3] = npString;
            legendArray[4] = nTstring;
            legendArray[5] = meanString;
            legendArray[6] = kHatString;
            legendArray[7] = thetaHatString;
            legendArray[8] = slopeString;
            legendArray[9] = interceptString;
            legendArray[10] = correlationString;
            legendArray[11] = testMethod;
            legendArray[12] = torigString;
            legendArray[13] = pValString;
            legendArray[14] = conclusionString;
        }

        #endregion methodsPrivate

        #region Methods For Log Graphs

        
        /// <summary>
        /// Draws lognormal Q-Q plots using detected data for the selected variables. It draws one
        /// graph per variable with a plot per group item when grouping is enabled and a group
        /// column is chosen. Otherwise it draws one graph per returned data column. Failed data is
        /// logged as a warning rather than thrown.
        /// </summary>
        public void GOF_Exclude_NDs_Lognormal(ISelectedData selectedData)
        {
            // Both options come from the shared varValTable. The regression-line flag is only
            // passed on to the plot.
            var isPlotGroup = (bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Log_GRP_FLAG];
            var isPlotRegLine = (bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Log_REGRESS_LINE];
            // A negative group variable means no group column; the single-graph path tests for -1
            // explicitly.
            var groupByVar = selectedData.GetGroupColVar();

            AnalysisStudy analysisStudy;

            int[] indexArray = selectedData.GetXSelectedColIndices();
            int[] detectIndexArray = selectedData.GetDetectColIndices();

            // Multi-graph mode needs both the grouping option and a valid group column; if either
            // is missing, the single-graph path runs.
            if (isPlotGroup && (groupByVar >= 0))
            {// Multiple Graph
                string[] groupVector;
                string[] selectedItems = selectedData.GetSelectedGroupItems();
                string groupByColumn;

                // Labels for Plot
                var xLabel = "Theoretical Quantiles (Standard Normal)";

                // Labels for Graph Title
                var mainTitle = "Lognormal Q-Q Plot (Statistics using Detected Data) for ";

                // Get Arrays of Variables
                string[] xyNames;
                string[] xyLegend;
                double[] xyZr;
                double[] regressLineX;

                // The data is fetched ungrouped (group argument -1), and each group is cut out
                // below using groupVector. xArrayObjectOut holds values and yArrayObjectOut holds
                // detect flags, one entry per variable.
                dal.GetData(indexArray, detectIndexArray, -1, out var xArrayObjectOut, out var yArrayObjectOut, out xyNames, out xyLegend, true);
                // groupVector gives each row's group label and is matched against the selected
                // items by MatVec.
                dal.GetGroupColumn(groupByVar, out groupVector, out groupByColumn);

                // numGraph is one per variable; numPlot is one per selected group item and sizes
                // the per-graph vectors.
                int numGraph = xArrayObjectOut.Length;
                int numPlot = selectedItems.Length;

                // For Each Variable
                for (var i1 = 0; i1 < numGraph; i1++)
                {

                    // Get X & Y Data
                    var xArray = (double[])xArrayObjectOut[i1];
                    var yArray = (double[])yArrayObjectOut[i1];

                    // Each graph gets one slot per selected group, in the same order as
                    // selectedItems. A group that fails keeps a null slot, so the slots stay
                    // aligned with the labels.
                    object[] xVectorF = new object[numPlot];
                    object[] yVectorF = new object[numPlot];

                    // Create Study for Variable
                    analysisStudy = new AnalysisStudy();

                    // Get Name of Data For This Plot
                    var dataName = xyNames[i1];
                    // The title combines the fixed text with the variable name, so each graph
                    // carries its own variable's name.
                    var fullTitle = mainTitle + dataName;


                    // For Each Group Plot
                    for (var i2 = 0; i2 < numPlot; i2++)
                    {
                        // Both the values and the detect flags are filtered by the same group
                        // label and vector, which keeps them index-aligned for the Results call.
                        double[] xArrayF = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(xArray.Length, selectedItems[i2], groupVector, xArray);
                        double[] yArrayF = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(yArray.Length, selectedItems[i2], groupVector, yArray);

                        // Get Results
                        GOF_WND_Exclude_NDs_Lognormal_Results(xArrayF, yArrayF, out xyZr, out regressLineX, out var legendString1);

                        // A group counts as failed if it has no Q-Q X values or no legend. It is
                        // logged and left as null slots, and its title and lines are not added to
                        // the study.
                        if ((xyZr == null) || (xyZr.Length== 0) || legendString1 == null)
                        {
                            LogMessage.LogWarning("Encountered problems with data Variable " + dataName + " in: " + selectedItems[i2] + ". Check the data!");
                            xVectorF[i2] = null;
                            yVectorF[i2]= null;
                        }
                        else
                        { 
                        // xVectorF takes the Q-Q X values and yVectorF the matching Y values for
                        // this group.
                        xVectorF[i2]= xyZr;
                        yVectorF[i2] = regressLineX;

                        // Add to Study
                        analysisStudy.AddTitle(selectedItems[i2]);
                        // Each legend line follows its group's title in the study, so the text
                        // reads title, lines, next title, and so on.
                        for (var i3 = 0; i3 < legendString1.Length; i3++)
                        {
                            analysisStudy.AddMessage(legendString1[i3]);
                        }
                        }
                    } // End Of For Each Group Plot


                    // Create Graph
                        var graph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Log NoNDs");
                        // One graph is created per variable, even when every group failed. The
                        // plot object is not kept; only its construction with graph.Chart1 and the
                        // collected vectors is needed.
                        _ = new GraphicsClassGOF_Plot(graph.Chart1, fullTitle, xLabel, dataName, selectedItems, isPlotRegLine, analysisStudy, xVectorF, yVectorF);
                        graph.Show();
                        LogMessage.LogInformation("GOF NoNDs Graph Completed!");
                    
                } // End Of For Each Variable
            } // End Of Multiple Graph
            else
            {// One Graph
                // Here groupByVar is passed to GetData. Each returned entry is one data column,
                // and xyLegend supplies its group text for the title.
                dal.GetData(indexArray, detectIndexArray, groupByVar, out var xArrayObjectOut, out var yArrayObjectOut, out var xyNames, out var xyLegend, true);

                // Labels for Plot
                var xLabel = "Theoretical Quantiles (Standard Normal)";

                // Labels for Graph Title
                var mainTitle = "Lognormal Q-Q Plot (Statistics using Detected Data) for ";

                // Create Simple Arrays for Results
                object[] xyZr = new object[1];
                // One-element arrays are refilled on each pass so that every graph receives the
                // same single-series shape as the grouped path.
                object[] xyval = new object[1];
                string[] index = new string[1];

                // For Each Variable Plot
                for (var i3 = 0; i3 < xArrayObjectOut.Length; i3++)
                {
                    // Get X & Y Data
                    var zArray = (double[])xArrayObjectOut[i3];
                    var vArray = (double[])yArrayObjectOut[i3];

                    // Add Variable Name And Group To Title
                    index[0] = xyNames[i3] + (groupByVar == -1 ? "" : " (") + xyLegend[i3] + (groupByVar == -1 ? "" : ")");

                    // Get Results
                    GOF_WND_Exclude_NDs_Lognormal_Results(zArray, vArray, out var xyZr1, out var xyZrV1, out var legendString1);

                    // Create New AnalysisStudy
                    analysisStudy = new AnalysisStudy();
                    // The title is added before the failure check. A failed variable's study is
                    // never shown, because no graph is created for it.
                    analysisStudy.AddTitle(index[0]);

                    // Only the X array is checked. In the helper, a non-null X array always comes
                    // with a non-null legend, because every successful branch sets the test code
                    // to 1, 2 or 3.
                    if (xyZr1 == null || xyZr1.Length == 0)
                    {
                        LogMessage.LogWarning("Encountered problems with data in: " + index[0] + ". Check the data!");
                    }
                    else
                    {
                        // Add Legend to Study
                        for (var i4 = 0; i4 < legendString1.Length; i4++)
                        {
                            analysisStudy.AddMessage(legendString1[i4]);
                        }

                        // Set Results into Arrays
                        xyZr[0]= xyZr1;
                        xyval[0]= xyZrV1;

                        // Create Full Graph Title
                        var fullTitle = mainTitle + index[0];

                        // Create Graph
                        var graph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Log NoNDs");
                        // The single label in index serves as both the series name and the legend
                        // group for the plot.
                        _ = new GraphicsClassGOF_Plot(graph.Chart1, fullTitle, xLabel, index[0], index, isPlotRegLine, analysisStudy, xyZr, xyval);
                        graph.Show();

                        LogMessage.LogInformation("GOF NoNDs Graph Completed!");
                    }
                }
            }
        }


        // Format Legend Text
        private void GOF_WND_Exclude_NDs_Lognormal_Results(double[] dataArray, double[] detectArray, out double[] xArray, out double[] yArray, out string[] legendArray)
        {
            #region Variables

            // Computes the lognormal Q-Q points, fit statistics and normality-test legend on
            // log-transformed data. It returns null arrays and a null legend when the data is
            // invalid or cannot be plotted. With no nondetects the legend has 10 to 12 lines. With
            // nondetects it has 14 to 17 lines, including the ND count, Max DL and an optional
            // "Distribution Test Suspect" line.
            double criticalValue;
            double maximumDetectedNDValue;
            int totalObservations;
            int nMaximumDetected;
            int nNoDetect;
            // Records which test ran and picks the legend layout: 1 is exact Shapiro-Wilk, 2 is
            // approximate Shapiro-Wilk, 3 is Lilliefors, and 0 means none ran.
            int normalityTest = 0;

            // Dealing with Shapiro Wilk           
            bool logSWTest;

            // Legend Strings
            var nDstring = "";
            var nstring = "";          
            var npString = "";   
            var ndCountString = "";
            var percentString = "";
            var meanString = "";
            var sdString = "";
            var slopeString = "";                    
            var interceptString = "";
            var correlationString = "";
            var testMethod = "";
            var valueString = "";           

            double confidenceLevel;

            // These start as NaN. Only the Shapiro-Wilk paths fill them, and they feed the
            // fallback conclusion and the extra legend lines.
            double approxTestValue = double.NaN;
            double shapiroWilkP = double.NaN;


            #endregion Variables

            #region Process

            #region Get Decision Variables
            // The confidence level is 1 - ACV. For example, 0.05 gives the label 0.95. Later
            // reassignments repeat the same value.
            double ACV = (double)varValTable[VAR.d_GOF_WND_EXCLUDE_NDS_Log_CC];           
            logSWTest = (bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Log_SW_TEST];
            confidenceLevel = 1 - ACV;
            #endregion Get Decision Variables

            // Remove NDs and Calculate Statistics

            int n = PStat.calc_Number_Observations(dataArray);
            double[] dataFixArray = PStat.get_Data_Fix_Data_Array(n, dataArray, detectArray);
            double[] detectFixArray = PStat.get_Data_Fix_Detect_Array(n, dataArray, detectArray);

            totalObservations = PStat.calc_Number_Observations(dataFixArray);
            nNoDetect = NDStat.get_Nondetect_Count(totalObservations, detectFixArray);

            // Sort Observations before Analysis
            Sort.DualSortDataOnly(0, totalObservations - 1, dataFixArray, detectFixArray);
            // The legend starts as null so that the invalid-data branch returns no legend without
            // assigning one.
            legendArray = null;

            // Plot 9: Lognormal - QQ-Plot

            // Calculate Maximum ND
            if (nNoDetect > 0)
            {
                // Computed after sorting and only when nondetects exist. Otherwise it is NaN,
                // which SForm formats for the Max DL line.
                maximumDetectedNDValue = NDStat.calc_Maximum_Nondetect(totalObservations, dataFixArray, detectFixArray);
            }
            else
            {
                maximumDetectedNDValue = double.NaN;
            }

            // ==============
            // No Data to Plot
            if (Test.Not_Valid_Lognormal_Data_With_NDS(totalObservations, dataFixArray, detectFixArray) == true)
            {
                // Invalid data gives null arrays and leaves the legend null from above.
                xArray = null;
                yArray = null;

                nMaximumDetected = 0;
            }


            // ==============
            //Plot Data: No NDs
            
            else if ((nNoDetect == 0) && Test.is_Log_Transformable(totalObservations, dataFixArray))
            {
                // Transform X
                var logArray = Transform.get_Log_Transformed_Array(totalObservations, dataFixArray);



                // The mean and standard deviation are of the log values and appear in the legend
                // as "Mean" and "Sd".
                var meanLog = GStat.calc_Mean(totalObservations, logArray);
                var sdLog = GStat.calc_Standard_Deviation(totalObservations, meanLog, logArray);

                // Calculate X-Y Values for QQ-Chart

                xArray = GOF.get_Full_QQ_Log_X_Array(totalObservations);
                // The Y values come from the log array, while X depends only on the count.
                yArray = GOF.get_Full_QQ_Log_Y_Array(totalObservations, logArray);

                var maxX = xArray[totalObservations - 1];

                // Calculate Parameters of QQ-Plot


                var qqSlope = GOF.calc_Raw_QQ_Slope(totalObservations, yArray);
                // The slope, intercept and correlation are computed from the Q-Q Y values only.
                var qqIntercept = GOF.calc_Raw_QQ_Intercept(totalObservations, yArray);
                var qqR = GOF.calc_Raw_QQ_Correlation_Coefficient(totalObservations, yArray);

                // Calculate Ln-Norm Distribution Test.
                if (logSWTest && (totalObservations <= 50))
                {
                    // Test choice depends on the Shapiro-Wilk option and n. For example, n = 30
                    // gives exact Shapiro-Wilk, n = 200 gives the approximation, and n = 2001 or
                    // the option turned off gives Lilliefors.
                    normalityTest = 1;
                    // Exact Shapiro-Wilk rejects for small W, so the data appear lognormal when W
                    // is at least the critical value.
                    criticalValue = GOF.calc_Shapiro_Wilk_Critical(totalObservations, ACV);

                    var variableData = GOF.calc_Shapiro_Wilk_Test(totalObservations, logArray);

                    testMethod = "Shapiro-Wilk Test";

                    nstring = "Exact Test Statistic = " + SForm.get_Format_F3_String(variableData);
                    GOF.Derive_Shapiro_Wilk(totalObservations, logArray, out approxTestValue, out shapiroWilkP);


                    if (((!double.IsNaN(variableData)) && (!double.IsNaN(criticalValue))))
                    {
                        if (variableData >= criticalValue)
                        {
                            nDstring = "Data Appear Lognormal";
                        }
                        else
                        {
                            nDstring = "Data Not Lognormal";
                        }
                    }
                    else
                    {
                        // If the exact W or its critical value is NaN, the p-value decides
                        // instead: lognormal when p >= confidenceLevel, and a blank conclusion
                        // when p is also NaN.
                        if (!double.IsNaN(shapiroWilkP))
                        {
                            if (shapiroWilkP >= confidenceLevel)
                            {
                                nDstring = "Data Appear Lognormal";
                            }
                            else
                            {
                                nDstring = "Data Not Lognormal";
                            }
                        }
                        else
                        {
                            nDstring = "";
                        }
                    }
                    confidenceLevel = 1 - ACV;
                    valueString = "Critical Value(" + confidenceLevel.ToString("F2") + ") = " + SForm.get_Format_F3_String(criticalValue);
                }
                else
                {
                    if (logSWTest && (totalObservations < 2001))
                    {
                        normalityTest = 2;
                        testMethod = "Shapiro-Wilk Test";
                        GOF.Derive_Shapiro_Wilk(totalObservations, logArray, out approxTestValue, out shapiroWilkP);

                        // On this path the statistic line shows the approximate value and the
                        // value line shows the p-value, with no critical value.
                        nstring = "Approx. Test Value = " + SForm.get_Format_F3_String(approxTestValue);
                        valueString = "p-Value = " + SForm.get_Format_F3_String(shapiroWilkP);
                        if (double.IsNaN(shapiroWilkP))
                        {
                            nDstring = "";
                        }
                        else
                        {
                            // The decision compares the p-value against confidenceLevel, i.e. 1 -
                            // ACV. A NaN p-value leaves the conclusion blank.
                            if (shapiroWilkP >= confidenceLevel)
                            {
                                nDstring = "Data Appear Lognormal";
                            }
                            else
                            {
                                nDstring = "Data Not Lognormal";
                            }
                        }
                    }
                    else
                    {
                        normalityTest = 3;
                        // Lilliefors is used when Shapiro-Wilk is off or n exceeds 2000. The data
                        // appear lognormal when the critical value is at least the statistic.
                        criticalValue = GOF.calc_Lilliefors_Critical(totalObservations, ACV);

                        var variableData = GOF.calc_Lilliefors_Test(totalObservations, logArray);

                        testMethod = "Lilliefors Test";

                        nstring = "Test Statistic = " + SForm.get_Format_F3_String(variableData);
                        nDstring = "";
                        if (criticalValue >= variableData)
                        {
                            nDstring = "Data Appear Lognormal";
                        }
                        else
                        {
                            nDstring = "Data Not Lognormal";
                        }

                       confidenceLevel = 1 - ACV;
                        valueString = "Critical Value(" + confidenceLevel.ToString("F2") + ") = " + SForm.get_Format_F3_String(criticalValue);
                    }
                }

                // FillLegend Strings
                npString = "N = " + totalObservations.ToString();
                nMaximumDetected = 0;

                ndCountString = "Number of NDs = 0";
                percentString = "Percent NDs = 0%";

                meanString = "Mean = " + meanLog.ToString("F4");
                sdString = "Sd = " + sdLog.ToString("F4");
                slopeString = "Slope = " + qqSlope.ToString("F4");
                interceptString = "Intercept = " + qqIntercept.ToString("F4");
                correlationString = "Correlation, R = " + qqR.ToString("F4");


                // This no-ND layout has no ND count, Max DL or percent lines, and never adds
                // "Distribution Test Suspect". Case 1 has 12 lines, case 2 has 11 and case 3 has
                // 10.
                switch (normalityTest)
                {
                    case 1:
                        legendArray = new string[12];
                        // The first line gives the sample size in lowercase "n = ", unlike the
                        // nondetect layouts.
                        legendArray[0] = "n = " + totalObservations.ToString();
                        legendArray[1] = meanString;
                        legendArray[2] = sdString;
                        legendArray[3] = slopeString;
                        legendArray[4] = interceptString;
                        legendArray[5] = correlationString;
                        legendArray[6] = testMethod;
                        legendArray[7] = nstring;
                        legendArray[8] = valueString;
                        legendArray[9] = nDstring;
                        legendArray[10] = "Approx. Test Value = " + SForm.get_Format_F3_String(approxTestValue);
                        // The p-value is formatted through SForm.get_String, while the approximate
                        // value above uses the F3 helper.
                        legendArray[11] = "p-Value = " + SForm.get_String(false, shapiroWilkP).Trim();
                        break;
                    case 2:
                        legendArray = new string[11];
                        legendArray[0] = "n = " + totalObservations.ToString();
                        legendArray[1] = meanString;
                        legendArray[2] = sdString;
                        legendArray[3] = slopeString;
                        legendArray[4] = interceptString;
                        legendArray[5] = correlationString;
                        legendArray[6] = testMethod;
                        legendArray[7] = nstring;
                        legendArray[8] = valueString;
                        legendArray[9] = "p-Value = " + SForm.get_String(false, shapiroWilkP).Trim();
                        legendArray[10] = nDstring;
                        break;
                    case 3:
                        legendArray = new string[10];
                        legendArray[0] = "n = " + totalObservations.ToString();
                        legendArray[1] = meanString;
                        legendArray[2] = sdString;
                        legendArray[3] = slopeString;
                        legendArray[4] = interceptString;
                        legendArray[5] = correlationString;
                        legendArray[6] = testMethod;
                        legendArray[7] = nstring;
                        legendArray[8] = valueString;
                        legendArray[9] = nDstring;
                        break;
                    default:
                        legendArray = null;
                        break;
                }

            }
            // ==============
            //Plot Data: Detected Values Only
            else
            {
                // Detected-only branch. It needs data that can be log-transformed and a censored
                // Q-Q that can be plotted; otherwise it falls to the null result at the end.
                if ((Test.is_Log_Transformable(totalObservations, dataFixArray)) && (Test.can_Plot_Censored_Log_QQ(totalObservations, dataFixArray, detectFixArray)))
                {
                    // Transform X
                    var logArray = Transform.get_Log_Transformed_Array(totalObservations, dataFixArray);

                    // Calculate X-Y Values for QQ-Chart
                    xArray = GOF.get_WND_QQ_Exclude_NDs_Log_X_Array(totalObservations, logArray, detectFixArray);
                   


                   // The Y values are built from the log values and detect flags, so they line up
                   // with the X array built just above.
                   yArray = GOF.get_WND_QQ_Log_Y_Array(totalObservations, logArray, detectFixArray);
                   

                    // totalObs is the number of plotted points. It is the sample size for every
                    // statistic and test below, and totalObservations - totalObs gives the ND
                    // count.
                    var totalObs = PStat.calc_Number_Observations(xArray);
                    var maxX = xArray[totalObs - 1];

                    // Calculate Parameters of QQ-Plot
                    var qqSlope = GOF.calc_Raw_QQ_Slope(totalObs, yArray);
                    var qqIntercept = GOF.calc_Raw_QQ_Intercept(totalObs, yArray);
                    var qqR = GOF.calc_Raw_QQ_Correlation_Coefficient(totalObs, yArray);

                    // Here the mean and standard deviation are taken over the plotted Q-Q Y
                    // values, not over the full log array.
                    var meanLog = GStat.calc_Mean(totalObs, yArray);
                    var sdLog = GStat.calc_Standard_Deviation(totalObs, meanLog, yArray);

                    // The same thresholds as the no-ND branch (50 and 2000) are applied to
                    // totalObs, the plotted count.
                    if (logSWTest && (totalObs <= 50))
                    {

                        normalityTest = 1;
                        // Derived before the exact test so the p-value is ready for the NaN
                        // fallback below.
                        GOF.Derive_Shapiro_Wilk(totalObs, yArray, out approxTestValue, out shapiroWilkP);
                        criticalValue = GOF.calc_Shapiro_Wilk_Critical(totalObs, ACV);
                        var variableData = GOF.calc_Shapiro_Wilk_Test(totalObs, yArray);

                        testMethod = "Shapiro-Wilk Test";

                        nstring = "Exact Test Statistic = " + SForm.get_Format_F3_String(variableData);
                        // The rule matches the no-ND branch: accept when W is at least the
                        // critical value; otherwise fall back to the p-value, or leave a blank
                        // conclusion when everything is NaN.
                        if (((!double.IsNaN(variableData)) && (!double.IsNaN(criticalValue))))
                        {
                            if (variableData >= criticalValue)
                            {
                                nDstring = "Data Appear Lognormal";
                            }
                            else
                            {
                                nDstring = "Data Not Lognormal";
                            }
                        }
                        else
                        {
                            if (!double.IsNaN(shapiroWilkP))
                            {
                                if (shapiroWilkP >= confidenceLevel)
                                {
                                    nDstring = "Data Appear Lognormal";
                                }
                                else
                                {
                                    nDstring = "Data Not Lognormal";
                                }
                            }
                            else
                            {
                                nDstring = "";
                            }
                        }
                        confidenceLevel = 1 - ACV;
                        valueString = "Critical Value(" + confidenceLevel.ToString("F2") + ") = " + SForm.get_Format_F3_String(criticalValue);
                    }
                    else
                    {
                        if (logSWTest && (totalObs < 2001))
                        {
                            GOF.Derive_Shapiro_Wilk(totalObs, yArray, out approxTestValue, out shapiroWilkP);
                            // Approximate Shapiro-Wilk for 51 to 2000 plotted points; the
                            // conclusion uses the p-value against confidenceLevel.
                            normalityTest = 2;
                            testMethod = "Shapiro-Wilk Test";
                            GOF.Derive_Shapiro_Wilk(totalObs, yArray, out approxTestValue, out shapiroWilkP);

                            nstring = "Approx. Test Value = " + SForm.get_Format_F3_String(approxTestValue);
                            valueString = "p-Value = " + SForm.get_Format_F3_String(shapiroWilkP);
                            if (double.IsNaN(shapiroWilkP))
                            {
                                nDstring = "";
                            }
                            else
                            {
                                if (shapiroWilkP >= confidenceLevel)
                                {
                                    nDstring = "Data Appear Lognormal";
                                }
                                else
                                {
                                    nDstring = "Data Not Lognormal";
                                }
                            }
                        }
                        else
                        {
                            normalityTest = 3;
                            // Lilliefors on the plotted values. The conclusion stays blank when
                            // the statistic or critical value is NaN.
                            criticalValue = GOF.calc_Lilliefors_Critical(totalObs, ACV);
                            var variableData = GOF.calc_Lilliefors_Test(totalObs, yArray);

                            testMethod = "Lilliefors Test";

                            nstring = "Test Statistic = " + SForm.get_Format_F3_String(variableData);
                            nDstring = "";
                            if (double.IsNaN(variableData) || double.IsNaN(criticalValue))
                            {
                                if (double.IsNaN(shapiroWilkP) == true)
                                {
                                    nDstring = "";
                                }
                            }
                            else
                            {
                                // The data appear lognormal when the critical value is at least
                                // the statistic; a tie counts as lognormal.
                                if (criticalValue >= variableData)
                                {
                                    nDstring = "Data Appear Lognormal";
                                }
                                else
                                {
                                    nDstring = "Data Not Lognormal";
                                }
                            }
                            confidenceLevel = 1 - ACV;
                            valueString = "Critical Value(" + confidenceLevel.ToString("F2") + ") = " + SForm.get_Format_F3_String(criticalValue);
                        }
                    }

                    // FillLegend Strings
                    npString = "N = " + totalObs.ToString();


                    // For example, 20 fixed observations with 14 plotted give 6 NDs and 30%,
                    // printed with no decimals as "Percent NDs = 30%".
                    nMaximumDetected = totalObservations - totalObs;
                    var percentNDs = 100d * nMaximumDetected / totalObservations;

                    ndCountString = "Number of NDs = " + nMaximumDetected.ToString();
                    percentString = "Percent NDs = " + percentNDs.ToString("F0") + "%";


                    meanString = "Mean = " + meanLog.ToString("F4");
                    sdString = "Sd = " + sdLog.ToString("F4");
                    slopeString = "Slope = " + qqSlope.ToString("F4");
                    interceptString = "Intercept = " + qqIntercept.ToString("F4");
                    correlationString = "Correlation, R = " + qqR.ToString("F4");


                    // Each layout gains a final "Distribution Test Suspect" line when nondetects
                    // are at least 50% or there are 9 or fewer observations. Case 1 has 16 or 17
                    // lines, and cases 2 and 3 have 14 or 15.
                    switch (normalityTest)
                    {
                        case 1:

                            if (percentNDs < 50 && (totalObservations > 9))
                            {
                                legendArray = new string[16];
                            }
                            else
                            {
                                legendArray = new string[17];
                                legendArray[16] = "Distribution Test Suspect";
                            }

                            // The first five lines give the total count, ND count, Max DL, plotted
                            // count and ND percent, in the same order as the gamma legend.
                            legendArray[0] = "Total Number of Data = " + totalObservations.ToString();
                            legendArray[1] = ndCountString;
                            legendArray[2] = "Max DL = " + SForm.get_String(false, maximumDetectedNDValue).Trim();
                            legendArray[3] = npString;
                            legendArray[4] = percentString;
                            // Here the mean, standard deviation and fit values are formatted
                            // through SForm.get_String and trimmed.
                            legendArray[5] = "Mean = " + SForm.get_String(false, meanLog).Trim();
                            legendArray[6] = "Sd = " + SForm.get_String(false, sdLog).Trim();
                            legendArray[7] = "Slope = " + SForm.get_String(false, qqSlope).Trim();
                            legendArray[8] = "Intercept = " + SForm.get_String(false, qqIntercept).Trim();
                            legendArray[9] = "Correlation, R = " + SForm.get_String(false, qqR).Trim();
                            legendArray[10] = testMethod;
                            legendArray[11] = nstring;
                            legendArray[12] = valueString;
                            legendArray[13] = nDstring;
                            legendArray[14] = "Approx. Test Value = " + SForm.get_Format_F3_String(approxTestValue);
                            legendArray[15] = "p-Value = " + SForm.get_String(false, shapiroWilkP).Trim();
                            break;
                        case 2:
                            if (percentNDs < 50 && (totalObservations > 9))
                            {
                                legendArray = new string[14];
                            }
                            else
                            {
                                legendArray = new string[15];
                                legendArray[14] = "Distribution Test Suspect";
                            }

                            // The approximate layout has no separate approximate-value line,
                            // because the statistic line already shows it.
                            legendArray[0] = "Total Number of Data = " + totalObservations.ToString();
                            legendArray[1] = ndCountString;
                            legendArray[2] = "Max DL = " + SForm.get_String(false, maximumDetectedNDValue).Trim();
                            legendArray[3] = npString;
                            legendArray[4] = percentString;
                            legendArray[5] = "Mean = " + SForm.get_String(false, meanLog).Trim();
                            legendArray[6] = "Sd = " + SForm.get_String(false, sdLog).Trim();
                            legendArray[7] = "Slope = " + SForm.get_String(false, qqSlope).Trim();
                            legendArray[8] = "Intercept = " + SForm.get_String(false, qqIntercept).Trim();
                            legendArray[9] = "Correlation, R = " + SForm.get_String(false, qqR).Trim();
                            legendArray[10] = testMethod;
                            legendArray[11] = nstring;
                            legendArray[12] = valueString;
                            legendArray[12] = nDstring;
                            legendArray[13] = "p-Value = " + SForm.get_String(false, shapiroWilkP).Trim();
                            break;
                        case 3:
                            if (percentNDs < 50 && (totalObservations > 9))
                            {
                                legendArray = new string[14];
                            }
                            else
                            {
                                legendArray = new string[15];
                                legendArray[14] = "Distribution Test Suspect";
                            }

                            legendArray[0] = "Total Number of Data = " + totalObservations.ToString();
                            legendArray[1] = ndCountString;
                            legendArray[2] = "Max DL = " + SForm.get_String(false, maximumDetectedNDValue).Trim();
                            legendArray[3] = npString;
                            legendArray[4] = percentString;
                            legendArray[5] = "Mean = " + SForm.get_String(false, meanLog).Trim();
                            legendArray[6] = "Sd = " + SForm.get_String(false, sdLog).Trim();
                            legendArray[7] = "Slope = " + SForm.get_String(false, qqSlope).Trim();
                            legendArray[8] = "Intercept = " + SForm.get_String(false, qqIntercept).Trim();
                            legendArray[9] = "Correlation, R = " + SForm.get_String(false, qqR).Trim();
                            legendArray[10] = testMethod;
                            legendArray[11] = nstring;
                            legendArray[12] = valueString;
                            legendArray[13] = nDstring;
                            break;
                        default:
                            legendArray = null;
                            break;
                    }


                }
                else
                {
                    // The data cannot be log-transformed or plotted, so the method returns null
                    // arrays and a null legend, which the caller logs as a warning.
                    xArray = null;
                    yArray = null;
                    nMaximumDetected = 0;

                    legendArray = null;

                }
            }

            #endregion Process
        }

        #endregion Methods For Log Graphs
    }
}
