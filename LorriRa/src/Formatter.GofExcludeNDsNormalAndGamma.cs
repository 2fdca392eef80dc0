/*
 * Builds the data and legend text for goodness-of-fit Q-Q plots using detected values only, for a
 * normal and a gamma fit. The normal and gamma results methods each clean the input, split off the
 * detected values, and choose a test from a settings flag and the sample size. Each then turns the
 * statistic, critical value and verdict into fixed-position legend lines. The public gamma method
 * reads its settings from varValTable and its columns through dal, optionally splits each variable
 * by group, and hands each series to a results routine. It skips plotting a series whose x array
 * comes back null or empty, gathers the legend lines into an AnalysisStudy and opens one graph
 * window per variable.
 */
using System;
using ProLib;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Returns Q-Q arrays and legend lines for a normal fit of the detected values. All three
        /// outputs are null when the validity check fails, or when there are nondetects and the
        /// censored Q-Q check also fails. Otherwise the legend length depends on which test ran
        /// and, with nondetects, on the nondetect share.
        /// </summary>
        private void GOF_WND_Exclude_NDs_Normal_Results(double[] dataArray, double[] detectArray, out double[] xArray, out double[] yArray, out string[] legendArray)
        {
            bool SW_Test_Flag;
            int messages_Flag = 0;
            double criticalValue;
            double exactTestValue;
            double testValue = double.NaN;
            double pValue = double.NaN;

            // CC is the configured confidence coefficient, and one_Minus_Alpha = 1 - CC is the
            // level that p-values are compared against and that the critical-value label shows;
            // with CC = 0.95 it is 0.05.
            double CC = (double)varValTable[VAR.d_GOF_WND_EXCLUDE_NDS_Normal_CC];
            SW_Test_Flag = (bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Normal_SW_TEST];

            double one_Minus_Alpha = 1.0 - CC;

            // The cleaned data and detect arrays come from the same inputs and are both sized by
            // dataArray.Length, so they stay index-aligned with each other.
            double[] x = PStat.get_Data_Fix_Data_Array(dataArray.Length, dataArray, detectArray);
            double[] y = PStat.get_Data_Fix_Detect_Array(dataArray.Length, dataArray, detectArray);

            // Nondetects are counted on the detect array before y is reassigned below.
            int numNDs = NDStat.get_Nondetect_Count(y.Length, y);
            int numData = x.Length;
            // data and detectdata keep a reference to the cleaned detect array, because the next
            // step reassigns y to the detected values only; the nondetect and validity checks
            // still need the detect flags.
            double[] data = y;
            double[] detectdata = y;
            // From here y holds only the detected values, so its length is the detect count and
            // numData - numDetects is the nondetect count.
            y = NDStat.get_Detection_Array(numData, x, y);
            int numDetects = y.Length;
            double maxND;
            double slope;
            double intercept;
            double correlation;
            // maxND stays NaN when there are no nondetects; it is only formatted into the "Max DL"
            // legend line.
            if (numNDs > 0)
            {
                maxND = NDStat.calc_Maximum_Nondetect(numData, x, data);
                NDStat.calc_Minimum_Nondetect(numData, x, data);
            }
            else
            {
                maxND = double.NaN;
            }
            legendArray = null;
            string nondetectString;
            string percentNDString;
            string rValueSTATString;
            string SW_Value_String;
            string SW_CV_String;
            string SW_TestName_String;
            // If this validity test rejects the data, control skips both plotting branches and
            // falls through to the end, where every output is null.
            if (!Test.Not_Valid_Normal_Data_With_NDS(numData, x, detectdata))
            {
                // Uncensored case: every value is detected and there are at least three of them.
                // Both count checks must hold, so a single nondetect sends control to the censored
                // branch instead.
                if (numDetects > 2 && numNDs == 0 && numData == numDetects)
                {
                    xArray = GOF.get_Full_QQ_Normal_X_Array(numDetects);
                    yArray = GOF.get_Full_QQ_Normal_Y_Array(numDetects, y);
                    double mean = GStat.calc_Mean(numDetects, x);
                    double sd = GStat.calc_Standard_Deviation(numDetects, mean, y);
                    GStat.calc_Minimum(numDetects, y);
                    // In this branch the slope, intercept and correlation are computed from the
                    // Q-Q y array, not from the raw detected values.
                    slope = GOF.calc_Raw_QQ_Slope(numDetects, yArray);
                    intercept = GOF.calc_Raw_QQ_Intercept(numDetects, yArray);
                    correlation = GOF.calc_Raw_QQ_Correlation_Coefficient(numDetects, yArray);
                    // Test choice: the exact Shapiro-Wilk test when the flag is on and there are 3
                    // to 50 detects, the p-value form of Shapiro-Wilk when the flag is on and
                    // there are up to 2000, and Lilliefors otherwise, which includes every case
                    // with the flag off. messages_Flag records the choice so the legend layout
                    // below can match it.
                    if (SW_Test_Flag && numDetects > 2 && numDetects <= 50)
                    {
                        messages_Flag = 1;
                        SW_TestName_String = "Shapiro-Wilk Test";
                        criticalValue = GOF.calc_Shapiro_Wilk_Critical(numDetects, CC);
                        exactTestValue = GOF.calc_Shapiro_Wilk_Test(numDetects, y);
                        SW_Value_String = "Exact Test Value = " + SForm.get_Format_F3_String(exactTestValue);
                        one_Minus_Alpha = 1.0 - CC;
                        // A NaN critical value is printed as "N/A" instead of a number.
                        if (double.IsNaN(criticalValue))
                            SW_CV_String = "Critical Val(" + one_Minus_Alpha.ToString("F3") + ") = N/A";
                        else
                            SW_CV_String = "Critical Val(" + one_Minus_Alpha.ToString("F2") + ") = " + SForm.get_Format_F3_String(criticalValue);

                        // The approximate statistic and p-value are always derived here. They are
                        // the fallback verdict when the exact test cannot decide, and they are
                        // printed as the last two legend lines.
                        GOF.Derive_Shapiro_Wilk(numDetects, y, out testValue, out pValue);
                        // The verdict uses the exact statistic against the critical value; for
                        // example, W = 0.93 against a critical value of 0.91 gives "Data Appear
                        // Normal". If either value is NaN, the verdict comes from the p-value
                        // against one_Minus_Alpha, and a NaN p-value leaves it empty.
                        if (double.IsNaN(exactTestValue) || double.IsNaN(criticalValue))
                        {
                            if (double.IsNaN(pValue))
                                rValueSTATString = "";
                            else if (pValue >= one_Minus_Alpha)
                                rValueSTATString = "Data Appear Normal";
                            else
                                rValueSTATString = "Data Not Normal";
                        }
                        else if (exactTestValue >= criticalValue)
                            rValueSTATString = "Data Appear Normal";
                        else
                            rValueSTATString = "Data Not Normal";
                    }
                    else if (SW_Test_Flag && numDetects < 2001)
                    {
                        messages_Flag = 2;
                        SW_TestName_String = "Shapiro-Wilk Test";
                        GOF.Derive_Shapiro_Wilk(numDetects, y, out testValue, out pValue);
                        SW_Value_String = "Approx. Test Value = " + SForm.get_Format_F3_String(testValue);
                        SW_CV_String = "p-Value = " + SForm.get_Format_F3_String(pValue);
                        // p-value rule: a p-value at or above one_Minus_Alpha counts as normal.
                        // With CC = 0.95, p = 0.03 is below 0.05 and gives "Data Not Normal".
                        if (double.IsNaN(pValue))
                            rValueSTATString = "";
                        else if (pValue >= one_Minus_Alpha)
                            rValueSTATString = "Data Appear Normal";
                        else
                            rValueSTATString = "Data Not Normal";
                    }
                    else
                    {
                        messages_Flag = 3;
                        SW_TestName_String = "Lilliefors Test";
                        criticalValue = GOF.calc_Lilliefors_Critical(numDetects, CC);
                        testValue = GOF.calc_Lilliefors_Test(numDetects, y);
                        SW_Value_String = "Test Value = " + SForm.get_Format_F3_String(testValue);
                        one_Minus_Alpha = 1.0 - CC;
                        if (double.IsNaN(criticalValue))
                            SW_CV_String = "Critical Val(" + one_Minus_Alpha.ToString("F3") + ") = N/A";
                        else
                            SW_CV_String = "Critical Val(" + one_Minus_Alpha.ToString("F2") + ") = " + SForm.get_Format_F3_String(criticalValue);

                        // Lilliefors accepts normality when the statistic does not exceed the
                        // critical value; a tie counts as normal. No NaN check is made here, and a
                        // NaN on either side makes the comparison false, so the verdict then reads
                        // "Data Not Normal".
                        if (criticalValue >= testValue)
                            rValueSTATString = "Data Appear Normal";
                        else
                            rValueSTATString = "Data Not Normal";
                    }
                    // Legend layouts without nondetect lines: the exact test gets 12 lines, which
                    // add the approximate statistic and p-value, while the other two tests get 10.
                    switch (messages_Flag)
                    {
                        case 1:
                            legendArray = new string[12];
                            legendArray[0] = "n = " + numDetects.ToString();
                            legendArray[1] = "Mean = " + SForm.get_String(false, mean).Trim();
                            legendArray[2] = "Sd = " + SForm.get_String(false, sd).Trim();
                            legendArray[3] = "Slope = " + SForm.get_String(false, slope).Trim();
                            legendArray[4] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                            legendArray[5] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();
                            legendArray[6] = SW_TestName_String;
                            legendArray[7] = SW_Value_String;
                            legendArray[8] = SW_CV_String;
                            legendArray[9] = rValueSTATString;
                            legendArray[10] = "Approx. Test Value = " + SForm.get_Format_F3_String(testValue);
                            legendArray[11] = "p-Value = " + SForm.get_String(false, pValue).Trim();
                            return;
                        case 2:
                            legendArray = new string[10];
                            legendArray[0] = "n = " + numDetects.ToString();
                            legendArray[1] = "Mean = " + SForm.get_String(false, mean).Trim();
                            legendArray[2] = "Sd = " + SForm.get_String(false, sd).Trim();
                            legendArray[3] = "Slope = " + SForm.get_String(false, slope).Trim();
                            legendArray[4] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                            legendArray[5] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();
                            legendArray[6] = SW_TestName_String;
                            legendArray[7] = SW_Value_String;
                            legendArray[8] = SW_CV_String;
                            legendArray[8] = "p-Value = " + SForm.get_String(false, pValue).Trim();
                            legendArray[9] = rValueSTATString;
                            return;
                        case 3:
                            legendArray = new string[10];
                            legendArray[0] = "n = " + numDetects.ToString();
                            legendArray[1] = "Mean = " + SForm.get_String(false, mean).Trim();
                            legendArray[2] = "Sd = " + SForm.get_String(false, sd).Trim();
                            legendArray[3] = "Slope = " + SForm.get_String(false, slope).Trim();
                            legendArray[4] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                            legendArray[5] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();
                            legendArray[6] = SW_TestName_String;
                            legendArray[7] = SW_Value_String;
                            legendArray[8] = SW_CV_String;
                            legendArray[9] = rValueSTATString;
                            return;
                    }
                    legendArray = null;
                    return;
                }
                // Censored case: there are nondetects, and the Q-Q arrays and statistics are built
                // from the detected values only, provided this plotting check passes.
                if (Test.can_Plot_Censored_Normal_QQ(numData, x, detectdata))
                {
                    xArray = GOF.get_Full_QQ_Normal_X_Array(numDetects);
                    yArray = GOF.get_Full_QQ_Normal_Y_Array(numDetects, y);
                    double value = xArray[numDetects - 1];
                    // The detected values are sorted in place before the mean and the Q-Q slope,
                    // intercept and correlation are computed from them. Unlike the uncensored
                    // branch, these three use y, not yArray.
                    Sort.bobsort(y, 0, numDetects - 1);
                    var mean = GStat.calc_Mean(numDetects, y);
                    var sd = GStat.calc_Standard_Deviation(numDetects, mean, y);
                    slope = GOF.calc_Raw_QQ_Slope(numDetects, y);
                    intercept = GOF.calc_Raw_QQ_Intercept(numDetects, y);
                    correlation = GOF.calc_Raw_QQ_Correlation_Coefficient(numDetects, y);
                    // Only the 50-detect limit is checked here, unlike the uncensored branch,
                    // which also requires more than two detects.
                    if (SW_Test_Flag && numDetects <= 50)
                    {
                        messages_Flag = 1;
                        SW_TestName_String = "Shapiro-Wilk Test";
                        criticalValue = GOF.calc_Shapiro_Wilk_Critical(numDetects, CC);
                        exactTestValue = GOF.calc_Shapiro_Wilk_Test(numDetects, y);
                        SW_Value_String = "Exact Test Value = " + SForm.get_Format_F3_String(exactTestValue);
                        one_Minus_Alpha = 1.0 - CC;
                        if (double.IsNaN(criticalValue))
                            SW_CV_String = "Critical Val(" + one_Minus_Alpha.ToString("F3") + ") = N/A";
                        else
                            SW_CV_String = "Critical Val(" + one_Minus_Alpha.ToString("F2") + ") = " + SForm.get_Format_F3_String(criticalValue);

                        // In this branch a NaN exact statistic or critical value leaves the
                        // verdict empty; there is no p-value fallback. Derive_Shapiro_Wilk runs
                        // afterwards only to fill the two extra legend lines.
                        if (!double.IsNaN(exactTestValue) && !double.IsNaN(criticalValue))
                        {
                            if (exactTestValue >= criticalValue)
                                rValueSTATString = "Data Appear Normal";
                            else
                                rValueSTATString = "Data Not Normal";
                        }
                        else
                            rValueSTATString = "";
                        GOF.Derive_Shapiro_Wilk(numDetects, y, out testValue, out pValue);
                    }
                    else if (SW_Test_Flag && numDetects < 2001)
                    {
                        messages_Flag = 2;
                        SW_TestName_String = "Shapiro-Wilk Test";
                        GOF.Derive_Shapiro_Wilk(numDetects, y, out testValue, out pValue);
                        SW_Value_String = "Approx. Test Value = " + SForm.get_Format_F3_String(testValue);
                        SW_CV_String = "p-Value = " + SForm.get_Format_F3_String(pValue);
                        if (double.IsNaN(pValue))
                            rValueSTATString = "";
                        else if (pValue >= one_Minus_Alpha)
                            rValueSTATString = "Data Appear Normal";
                        else
                            rValueSTATString = "Data Not Normal";
                    }
                    else
                    {
                        messages_Flag = 3;
                        SW_TestName_String = "Lilliefors Test";
                        criticalValue = GOF.calc_Lilliefors_Critical(numDetects, CC);
                        testValue = GOF.calc_Lilliefors_Test(numDetects, y);
                        SW_Value_String = "Test Value = " + SForm.get_Format_F3_String(testValue);
                        one_Minus_Alpha = 1.0 - CC;
                        if (double.IsNaN(criticalValue))
                            SW_CV_String = "Critical Val(" + one_Minus_Alpha.ToString("F3") + ") = N/A";
                        else
                            SW_CV_String = "Critical Val(" + one_Minus_Alpha.ToString("F2") + ") = " + SForm.get_Format_F3_String(criticalValue);

                        // Unlike the uncensored Lilliefors branch, a NaN statistic or critical
                        // value gives an empty verdict here.
                        if (double.IsNaN(testValue) || double.IsNaN(criticalValue))
                            rValueSTATString = "";
                        else if (criticalValue >= testValue)
                            rValueSTATString = "Data Appear Normal";
                        else
                            rValueSTATString = "Data Not Normal";
                    }
                    // The nondetect count is derived as numData - numDetects. For example, 12
                    // values with 9 detects gives 3 nondetects and 25%, printed with no decimals
                    // as "Percent NDs = 25%".
                    int numND = numData - numDetects;
                    double percentND = 100.0 * numND / numData;
                    percentNDString = "Percent NDs = " + percentND.ToString("F0") + "%";
                    nondetectString = "Number of NDs = " + numND.ToString();
                    // The censored layouts add five leading lines (total count, detect count,
                    // nondetect count, max detection limit and percent) to each test's lines,
                    // giving 16, 14 or 14 entries. Each grows by one when the result is flagged as
                    // suspect.
                    switch (messages_Flag)
                    {
                        case 1:
                            {
                                // The suspect warning goes in the last slot whenever nondetects
                                // are 50% or more or there are 9 or fewer detects. In the 12-value
                                // example, 9 detects is not more than 9, so the 17-entry array is
                                // used.
                                if (percentND < 50.0 && numDetects > 9)
                                {
                                    legendArray = new string[16];
                                }
                                else
                                {
                                    legendArray = new string[17];
                                    legendArray[16] = "Distribution Test Suspect";
                                }
                                legendArray[0] = "Total Number of Data = " + numData.ToString();
                                legendArray[1] = "n = " + numDetects.ToString();
                                legendArray[2] = nondetectString;
                                legendArray[3] = "Max DL = " + SForm.get_String(false, maxND).Trim();
                                legendArray[4] = percentNDString;
                                legendArray[5] = "Mean = " + SForm.get_String(false, mean).Trim();
                                legendArray[6] = "Sd = " + SForm.get_String(false, sd).Trim();
                                legendArray[7] = "Slope = " + SForm.get_String(false, slope).Trim();
                                legendArray[8] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                                legendArray[9] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();
                                legendArray[10] = SW_TestName_String;
                                legendArray[11] = SW_Value_String;
                                legendArray[12] = SW_CV_String;
                                legendArray[13] = rValueSTATString;
                                legendArray[14] = "Approx. Test Value = " + SForm.get_Format_F3_String(testValue);
                                legendArray[15] = "p-Value = " + SForm.get_String(false, pValue).Trim();
                                return;
                            }
                        case 2:
                            {
                                if (percentND < 50.0 && numDetects > 9)
                                {
                                    legendArray = new string[14];
                                }
                                else
                                {
                                    legendArray = new string[15];
                                    legendArray[14] = "Distribution Test Suspect";
                                }
                                legendArray[0] = "Total Number of Data = " + numData.ToString();
                                legendArray[1] = "n = " + numDetects.ToString();
                                legendArray[2] = nondetectString;
                                legendArray[3] = "Max DL = " + SForm.get_String(false, maxND).Trim();
                                legendArray[4] = percentNDString;
                                legendArray[5] = "Mean = " + SForm.get_String(false, mean).Trim();
                                legendArray[6] = "Sd = " + SForm.get_String(false, sd).Trim();
                                legendArray[7] = "Slope = " + SForm.get_String(false, slope).Trim();
                                legendArray[8] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                                legendArray[9] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();
                                legendArray[10] = SW_TestName_String;
                                legendArray[11] = SW_Value_String;
                                legendArray[12] = "p-Value = " + SForm.get_String(false, pValue).Trim();
                                legendArray[13] = rValueSTATString;
                                return;
                            }
                        case 3:
                            {
                                if (percentND < 50.0 && numDetects > 9)
                                {
                                    legendArray = new string[14];
                                }
                                else
                                {
                                    legendArray = new string[15];
                                    legendArray[14] = "Distribution Test Suspect";
                                }
                                legendArray[0] = "Total Number of Data = " + numData.ToString();
                                legendArray[1] = "n = " + numDetects.ToString();
                                legendArray[2] = nondetectString;
                                legendArray[3] = "Max DL = " + SForm.get_String(false, maxND).Trim();
                                legendArray[4] = percentNDString;
                                legendArray[5] = "Mean = " + SForm.get_String(false, mean).Trim();
                                legendArray[6] = "Sd = " + SForm.get_String(false, sd).Trim();
                                legendArray[7] = "Slope = " + SForm.get_String(false, slope).Trim();
                                legendArray[8] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                                legendArray[9] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();
                                legendArray[10] = SW_TestName_String;
                                legendArray[11] = SW_Value_String;
                                legendArray[12] = SW_CV_String;
                                legendArray[13] = rValueSTATString;
                                return;
                            }
                    }
                    legendArray = null;
                    return;
                }
            }
            // Reached when the validity test fails, or when there are nondetects but the censored
            // plot check fails; all outputs are returned null.
            xArray = null;
            yArray = null;
            double percentND2 = 100.0;
            SW_TestName_String = (nondetectString = (percentNDString = "N/A"));
            rValueSTATString = (SW_Value_String = (SW_CV_String = "N/A"));
            legendArray = null;
        }

        /// <summary>
        /// GOF_Excluding_NDs_Gamma
        /// </summary>
        /// <param name="selectedData">selected variables, detection columns and group column</param>
        public void GOF_Exclude_NDs_Gamma(ISelectedData selectedData)
        {
            // Settings come from varValTable: whether to plot per group and whether to draw the
            // regression line.
            var isGroupActive = (bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Gamma_GRP_FLAG];
            var showRegrLine = (bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Gamma_REGRESS_LINE];
            var groupIx = selectedData.GetGroupColVar();
            var xIxArr = selectedData.GetXSelectedColIndices();
            var detIxArr = selectedData.GetDetectColIndices();
            var varTitle = "Gamma Q-Q Plot (Statistics using Detected Data) for ";
            var varTitle1 = "Theoretical Quantiles of Gamma Distribution";
            var varTitle2 = string.Empty;

            // Group mode runs only when the flag is set and a group column is actually selected
            // (index 0 or higher); otherwise each variable is plotted alone.
            if (isGroupActive && groupIx >= 0)
            {
                string[] groupColItems;
                var groupItemsArr = selectedData.GetSelectedGroupItems();
                // The data are fetched without grouping (group index -1), and the group column is
                // read separately so that each variable can be split by group item below.
                dal.GetData(xIxArr, detIxArr, -1, out object[] xArr, out object[] detArr, out string[] xColNames, out _, true);
                dal.GetGroupColumn(groupIx, out groupColItems, out _);
                var xArrays = xArr;
                var detArrays = detArr;
                for (int ix = 0; ix < xArrays.Length; ix++)
                {
                    var X = (double[])xArrays[ix];
                    var det = (double[])detArrays[ix];
                    // Each group item gets one slot. A failed group leaves its slot null, and the
                    // plot receives the arrays with those nulls in place.
                    object[] xyArrays = new object[groupItemsArr.Length];
                    object[] detectXYArrays = new object[groupItemsArr.Length];
                    string[] stats;
                    // Collects the per-group titles and statistic lines that are passed to the
                    // plot with the arrays.
                    var error = new AnalysisStudy();
                    varTitle2 = varTitle + xColNames[ix];
                    for (int jx = 0; jx < groupItemsArr.Length; jx++)
                    {
                        // The value and detect vectors are filtered by the same group item over
                        // the full group column, so they stay aligned.
                        var x = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(X.Length, groupItemsArr[jx], groupColItems, X);
                        var d = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(det.Length, groupItemsArr[jx], groupColItems, det);
                        GOF_WND_Exclude_NDs_Gamma_Results(x, d, out double[] xArray, out double[] yArray, out stats);
                        // A null or empty x array, or null stats, marks a failed group; it is
                        // logged and left out of the stats, and the remaining groups still run.
                        if (xArray == null || xArray.Length == 0 || stats == null)
                        {
                            LogMessage.LogWarning("Encountered problems with data Variable "
                                + xColNames[ix] + " in: " + groupItemsArr[jx] + ". Check the data!");
                            xyArrays[jx] = null;
                            detectXYArrays[jx] = null;
                        }
                        else
                        {
                            xyArrays[jx] = xArray;
                            detectXYArrays[jx] = yArray;
                            error.AddTitle(groupItemsArr[jx]);
                            foreach (var stat in stats)
                            {
                                error.AddMessage(stat);
                            }
                        }
                    }
                    // One graph window is created per variable, with all of its groups passed
                    // together.
                    var graphWnd = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Gamma NoNDs");
                    new GraphicsClassGOF_Plot(graphWnd.Chart1, varTitle2, varTitle1, xColNames[ix], groupItemsArr, showRegrLine, error, xyArrays, detectXYArrays);
                    graphWnd.Show();
                    LogMessage.LogInformation("GOF NoNDs Graph Completed!");
                }
            }
            else
            {
                // Non-group path: GetData receives the real group index, so when one is set each
                // returned array comes with a group label in groupItems.
                dal.GetData(xIxArr, detIxArr, groupIx, out object[] xArr, out object[] detArr, out string[] xColNames, out string[] groupItems, true);
                var xArrays = xArr;
                var detArrays = detArr;
                // These single-slot arrays are reused on every pass; slot 0 is overwritten before
                // each window is built.
                object[] yArrays = new object[1];
                object[] detectYArrays = new object[1];
                var groupItemsArr = new string[1];

                for (int ix = 0; ix < xArrays.Length; ix++)
                {
                    var X = (double[])xArrays[ix];
                    var det = (double[])detArrays[ix];
                    // The label is the column name, plus the group item in parentheses when a
                    // group column is set; for example, column "Col1" with group "G1" gives "Col1
                    // (G1)".
                    groupItemsArr[0] = xColNames[ix] + (groupIx == -1 ? "" : " (") + groupItems[ix] + (groupIx == -1 ? "" : ")");
                    GOF_WND_Exclude_NDs_Gamma_Results(X, det, out double[] xArray, out double[] yArray, out string[] stats);
                    var error = new AnalysisStudy();
                    error.AddTitle(groupItemsArr[0]);
                    foreach (var stat in stats)
                    {
                        error.AddMessage(stat);
                    }
                    // When the results have no x array, this variable is logged and skipped, and
                    // the loop continues with the next one.
                    if (xArray == null || xArray.Length == 0)
                    {
                        LogMessage.LogWarning("Encountered problems with data in: "
                            + groupItemsArr[0] + ". Check the data!");
                        continue;
                    }
                    yArrays[0] = xArray;
                    detectYArrays[0] = yArray;
                    varTitle2 = varTitle + groupItemsArr[0];
                    var graphWnd = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Gamma NoNDs");
                    new GraphicsClassGOF_Plot(graphWnd.Chart1, varTitle2, varTitle1, groupItemsArr[0], groupItemsArr, showRegrLine, error, yArrays, detectYArrays);
                    graphWnd.Show();
                    LogMessage.LogInformation("GOF NoNDs Graph Completed!");
                }
            }
        }

        /// <summary>
        /// Returns gamma Q-Q arrays and legend lines for the detected values. Unlike the normal
        /// version, a legend of 15 or 16 lines is always built, filled with "N/A" when the data
        /// cannot be fitted.
        /// </summary>
        private void _GOF_WND_Gamma_Results(double[] dataArray, double[] detectArray, out double[] xArray, out double[] yArray, out string[] legendArray)
        {
            bool adFlag;
            var CC = (double)varValTable[VAR.d_GOF_WND_EXCLUDE_NDS_Gamma_CC];
            adFlag = (bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Gamma_AD_TEST];
            int impliedNum, shortImpliedNum, impliedNumND, impliedNDs;
            // N_Observation counts the raw input and is used only for the "Total Number of Data"
            // line; impliedNum counts the cleaned data and drives every other calculation.
            var N_Observation = PStat.calc_Number_Observations(dataArray);
            var x = PStat.get_Data_Fix_Data_Array(N_Observation, dataArray, detectArray);
            var y = PStat.get_Data_Fix_Detect_Array(N_Observation, dataArray, detectArray);
            impliedNum = PStat.calc_Number_Observations(x);
            impliedNDs = NDStat.get_Nondetect_Count(impliedNum, y);
            var nondetectString = string.Empty;
            string percentNDString, SD_Theta_String, SD_K_String, Mean_String, rSquaredString, rString, obsNString;
            string SD_AD_CV_String, SD_String, CC_String, adTestString, rValueSTATString;
            double xValue, SWValue, alphaSW, XNorm, YNorm, percentND, oneMinusCC, criticalValue, testValue;
            var maxND = NDStat.calc_Maximum_Nondetect(impliedNum, x, y);
            // The maximum nondetect is kept only when nondetects exist; otherwise it is NaN.
            if (impliedNDs > 0)
                maxND = NDStat.calc_Maximum_Nondetect(impliedNum, x, y);
            else
                maxND = double.NaN;

            // Invalid data: the arrays are null and every text line is "N/A". percentND is set to
            // 0, so the suspect line then depends only on impliedNum.
            if (Test.Not_Valid_Gamma_Data_With_NDS(impliedNum, x, y))
            {
                xArray = null;
                yArray = null;
                percentND = 0.0;
                percentNDString = nondetectString = "N/A";
                SD_Theta_String = percentNDString;
                SD_K_String = percentNDString;
                Mean_String = percentNDString;
                rSquaredString = percentNDString;
                rString = percentNDString;
                obsNString = percentNDString;
                SD_AD_CV_String = percentNDString;
                SD_String = percentNDString;
                CC_String = percentNDString;
                adTestString = percentNDString;
                rValueSTATString = percentNDString;
            }
            else if (impliedNDs == 0)
            {
                // Uncensored branch: the Q-Q arrays come from all cleaned values. The slope,
                // intercept, correlation and k hat are taken from the Q-Q y array, and the legend
                // reports the star estimates of k and theta.
                xArray = GOF.get_Full_QQ_Gamma_X_Array(impliedNum, x);
                yArray = GOF.get_Full_QQ_Gamma_Y_Array(impliedNum, x);
                XNorm = GStat.calc_Minimum(impliedNum, xArray);
                var mean = GStat.calc_Mean(impliedNum, x);
                YNorm = GOF.calc_Gamma_QQ_Slope(impliedNum, yArray);
                SWValue = GOF.calc_Gamma_QQ_Intercept(impliedNum, yArray);
                alphaSW = GOF.calc_Gamma_QQ_Correlation_Coefficient(impliedNum, yArray);
                double k_Hat = GAM.calc_K_Hat(impliedNum, yArray), k_Star = GAM.calc_K_Star(impliedNum, k_Hat);
                double theta_Hat = GAM.calc_Theta_Hat(mean, k_Hat), theta_Star = GAM.calc_Theta_Star(mean, k_Star);
                // The flag selects Anderson-Darling or Kolmogorov-Smirnov. Either critical value
                // depends on the sample size, CC and k hat.
                if (adFlag)
                {
                    criticalValue = GOF.calc_Anderson_Darling_Critical_Value(impliedNum, CC, k_Hat);
                    testValue = GOF.calc_Anderson_Darling_A_Square_Value(impliedNum, yArray);
                    adTestString = "Anderson-Darling Test";
                    SD_AD_CV_String = "Test Statistic = " + testValue.ToString("F3");
                }
                else
                {
                    criticalValue = GOF.calc_Kolmogorov_Smirnov_Critical_Value(impliedNum, CC, k_Hat);
                    testValue = GOF.calc_Kolmogorov_Smirnov_D_Value(impliedNum, yArray);
                    adTestString = "Kolmogorov-Smirnov Test";
                    SD_AD_CV_String = "Test Statistic = " + testValue.ToString("F3");
                }
                oneMinusCC = 1.0 - CC;
                SD_String = "Critical Value(" + oneMinusCC.ToString("F2") + ") = " + criticalValue.ToString("F3");
                // Gamma is accepted only when the statistic is strictly below the critical value;
                // for example, D = 0.12 against 0.18 gives "Data appear Gamma Distributed". A NaN
                // on either side gives an empty verdict.
                if (double.IsNaN(testValue) || double.IsNaN(criticalValue))
                    rValueSTATString = "";
                else if (testValue < criticalValue)
                    rValueSTATString = "Data appear Gamma Distributed";
                else
                    rValueSTATString = "Data not Gamma Distributed";
                obsNString = "N = " + impliedNum.ToString();
                impliedNumND = 0;
                percentND = 0.0;
                nondetectString = "Number of NDs = 0";
                percentNDString = "Percent NDs = 0%";
                Mean_String = "Mean = " + mean.ToString("F4");
                SD_K_String = "k star = " + k_Star.ToString("F4");
                SD_Theta_String = "theta star = " + theta_Star.ToString("F4");
                rString = "Slope = " + YNorm.ToString("F4");
                rSquaredString = "Intercept = " + SWValue.ToString("F4");
                CC_String = "Correlation, R = " + alphaSW.ToString("F4");
            }
            else if (Test.can_Plot_Censored_Gamma_QQ(impliedNum, x, y))
            {
                // Censored branch: the Q-Q arrays are built from the detects together with their
                // flags, and the count of Q-Q y values is used as the detect count for every
                // statistic.
                xArray = GOF.get_WND_QQ_Gamma_X_Array(impliedNum, x, y);
                yArray = GOF.get_WND_QQ_Gamma_Y_Array(impliedNum, x, y);
                xValue = xArray[0];
                var detectData = NDStat.get_Detection_Array(impliedNum, x, y);
                shortImpliedNum = PStat.calc_Number_Observations(yArray);
                YNorm = GOF.calc_Gamma_QQ_Slope(shortImpliedNum, yArray);
                SWValue = GOF.calc_Gamma_QQ_Intercept(shortImpliedNum, yArray);
                alphaSW = GOF.calc_Gamma_QQ_Correlation_Coefficient(shortImpliedNum, yArray);
                // The mean and k hat come from the detected values. Here the legend reports the
                // hat estimates of k and theta, not the star ones.
                double mean = GStat.calc_Mean(detectData.Length, detectData);
                var k_Hat = GAM.calc_K_Hat(shortImpliedNum, detectData);
                var k_Star = GAM.calc_K_Star(detectData.Length, k_Hat);
                var theta_Hat = GAM.calc_Theta_Hat(mean, k_Hat);
                var theta_Star = GAM.calc_Theta_Star(mean, k_Star);
                if (adFlag)
                {
                    adTestString = "Anderson-Darling Test";
                    criticalValue = GOF.calc_Anderson_Darling_Critical_Value(shortImpliedNum, CC, k_Hat);
                    testValue = GOF.calc_Anderson_Darling_A_Square_Value(shortImpliedNum, yArray);
                    SD_AD_CV_String = "Test Statistic = " + testValue.ToString("F3");
                }
                else
                {
                    adTestString = "Kolmogorov-Smirnov Test";
                    criticalValue = GOF.calc_Kolmogorov_Smirnov_Critical_Value(shortImpliedNum, CC, k_Hat);
                    testValue = GOF.calc_Kolmogorov_Smirnov_D_Value(shortImpliedNum, yArray);
                    SD_AD_CV_String = "Test Statistic = " + testValue.ToString("F3");
                }
                if (double.IsNaN(testValue) || double.IsNaN(criticalValue))
                    rValueSTATString = "";
                else if (testValue < criticalValue)
                    rValueSTATString = "Data appear Gamma Distributed";
                else
                    rValueSTATString = "Data not Gamma Distributed";
                oneMinusCC = 1.0 - CC;
                SD_String = "Critical Value(" + oneMinusCC.ToString("F2") + ") = " + criticalValue.ToString("F3");
                // Nondetects are derived as total minus Q-Q count; for example, 20 values with 15
                // in yArray gives 5 nondetects, which is 25%.
                impliedNumND = impliedNum - shortImpliedNum;
                percentND = 100.0 * impliedNumND / impliedNum;
                nondetectString = "Number of NDs = " + impliedNumND.ToString();
                percentNDString = "Percent NDs = " + percentND.ToString("F0") + "%";
                obsNString = "N = " + shortImpliedNum.ToString();
                Mean_String = "Mean = " + mean.ToString("F4");
                SD_K_String = "k hat = " + k_Hat.ToString("F4");
                SD_Theta_String = "theta hat = " + theta_Hat.ToString("F4");
                rString = "Slope = " + YNorm.ToString("F4");
                rSquaredString = "Intercept = " + SWValue.ToString("F4");
                CC_String = "Correlation, R = " + alphaSW.ToString("F4");
            }
            else
            {
                xArray = null;
                yArray = null;
                percentND = 0.0;
                percentNDString = nondetectString = "N/A";
                SD_Theta_String = percentNDString;
                SD_K_String = percentNDString;
                Mean_String = percentNDString;
                rSquaredString = percentNDString;
                rString = percentNDString;
                obsNString = percentNDString;
                SD_AD_CV_String = percentNDString;
                SD_String = percentNDString;
                CC_String = percentNDString;
                adTestString = percentNDString;
                rValueSTATString = percentNDString;
            }

            // The suspect line is added when nondetects are 50% or more or impliedNum is 9 or
            // fewer. impliedNum is the total cleaned count, not the detect count that the normal
            // version uses.
            if (percentND < 50.0 && impliedNum > 9)
                legendArray = new string[15];
            else
            {
                legendArray = new string[16];
                legendArray[15] = "Distribution Test Suspect";
            }
            // The slots are fixed positions, so a change to the order means the readers of
            // legendArray must change with it.
            legendArray[0] = "Total Number of Data = " + N_Observation.ToString();
            legendArray[1] = nondetectString;
            legendArray[2] = "Max DL = " + SForm.get_String(false, maxND).Trim();
            legendArray[3] = obsNString;
            legendArray[4] = percentNDString;
            legendArray[5] = Mean_String;
            legendArray[6] = SD_K_String;
            legendArray[7] = SD_Theta_String;
            legendArray[8] = rString;
            legendArray[9] = rSquaredString;
            legendArray[10] = CC_String;
            legendArray[11] = adTestString;
            legendArray[12] = SD_AD_CV_String;
            legendArray[13] = SD_String;
            legendArray[14] = rValueSTATString;
        }
    }
}
