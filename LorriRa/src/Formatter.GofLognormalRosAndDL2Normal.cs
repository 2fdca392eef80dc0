/*
 * Builds goodness-of-fit Q-Q plots and legend statistics for data with nondetects: a gamma fit and
 * a lognormal fit on ROS-imputed values, and a normal fit on DL/2-substituted values. The public
 * entry methods read their switches from varValTable and fetch the selected columns through dal.
 * They can also split each variable by the selected group items, then pass each data and detect
 * pair to a private results method. Each results method cleans and validates the pair and returns
 * x, y and detect-element arrays with legend lines, or zero-length x with a null legend on
 * failure. The entry methods gather these into an AnalysisStudy and give them to
 * GraphicsClassGOF_Plot on a new Graph window.
 */
using System.Windows.Forms;
using ProLib;
using FarPoint.Excel;
using FarPoint.Excel.Serialization;
using System;
using System.Data;

namespace LorriRa
{
   public partial class Formatter
	{
        #region Lognormal ROS Graphics Functions
        /// <summary>
        /// Computes a gamma Q-Q plot and legend for one variable whose nondetects are filled with
        /// ROS estimates. The data and detect arrays are reduced by the PStat data-fix calls and
        /// checked for gamma validity and log-transformability. They are then imputed, sorted with
        /// their detect elements and turned into gamma Q-Q coordinates. Slope, intercept,
        /// correlation, k and theta estimates and an Anderson-Darling or Kolmogorov-Smirnov verdict
        /// come from these coordinates. Success yields a twelve-line legend; failure returns
        /// zero-length x and y and null dxy and legend, which the callers test for.
        /// </summary>
        private void GOF_WND_LROS_Gamma_Results(double[] dataArray, double[] detectArray,
                                                 out double[] xArray, out double[] yArray, out double[] dxyArray,
                                                     out string[] legendArray)
        {
            double alpha, ad_Critical_Value, ad_A_Square_Value, k_Hat, k_star, theta_Hat, theta_Star;
            double slope, intercept, correlationCoefficient;
            string tmpStr, tmpStr1, tmpStr2, tmpStr3;
            bool ad_Test;
            double[] rosArray;

            // Both settings are unboxed straight from the shared varValTable, so the entries must
            // hold a boxed double and a boxed bool respectively, otherwise the cast throws.
            alpha = (double)varValTable[VAR.d_GOF_WND_LROS_GAMMA_CC];

            ad_Test = (bool)varValTable[VAR.b_GOF_WND_LROS_GAMMA_AD_TEST];

            // origN counts the raw observations and bounds the two data-fix calls, which return
            // value and detect arrays reduced to matching rows; new_N is recounted from the
            // reduced values and is the length passed to every later call in this method.
            int origN = PStat.calc_Number_Observations(dataArray);

            double[] tmpData = PStat.get_Data_Fix_Data_Array(origN, dataArray, detectArray);
            double[] tmpDetect = PStat.get_Data_Fix_Detect_Array(origN, dataArray, detectArray);

            int new_N = PStat.calc_Number_Observations(tmpData);
            int nonDetect_Count;

            // Either an invalid gamma sample with nondetects or values that cannot be
            // log-transformed leaves rosArray null, which routes to the failure branch below; the
            // log check matters because the imputation used here is the log-based ROS call.
            if (Test.Not_Valid_Gamma_Data_With_NDS(new_N, tmpData, tmpDetect))
            {
                rosArray = null;
                dxyArray = null;
            }
            else if (Test.is_Log_Transformable(new_N, tmpData))
            {
                // rosArray holds the cleaned values with nondetects replaced by ROS estimates, and
                // dxyArray holds the per-row elements that travel with them to the plot.
                rosArray = ROS.get_ROS_Log_Estimated_Array(new_N, tmpData, tmpDetect);
                dxyArray = ROS.get_ROS_Log_Estimated_DXY_Elements(new_N, tmpData, tmpDetect);
            }
            else
            {
                rosArray = null;
                dxyArray = null;
            }
            if (rosArray != null)
            {
                // The nondetect count is taken from the cleaned detect array; the sort that
                // follows does not change it.
                nonDetect_Count = NDStat.get_Nondetect_Count(new_N, tmpDetect);

                // Sorting rosArray and dxyArray together over indices 0 to new_N - 1 keeps each
                // detect element with its value; sorting the values alone would attach the
                // elements to the wrong points.
                Sort.dualsort(0, (new_N - 1), rosArray, dxyArray);

                // The mean is of the imputed values and is the input to both theta estimates.
                double avg = GStat.calc_Mean(new_N, rosArray);

                // Both coordinate arrays are built from the sorted imputed values; slope,
                // intercept, correlation, k hat and both test statistics below are then computed
                // from yArray alone.
                xArray = GOF.get_Full_QQ_Gamma_X_Array(new_N, rosArray);
                yArray = GOF.get_Full_QQ_Gamma_Y_Array(new_N, rosArray);

                slope = GOF.calc_Gamma_QQ_Slope(new_N, yArray);
                intercept = GOF.calc_Gamma_QQ_Intercept(new_N, yArray);
                correlationCoefficient = GOF.calc_Gamma_QQ_Correlation_Coefficient(new_N, yArray);

                k_Hat = GAM.calc_K_Hat(new_N, yArray);
                // k_star comes from new_N and k_Hat, and theta_Star from the mean and k_star; the
                // legend reports only the hat estimates.
                k_star = GAM.calc_K_Star(new_N, k_Hat);

                theta_Hat = GAM.calc_Theta_Hat(avg, k_Hat);
                theta_Star = GAM.calc_Theta_Star(avg, k_star);

                // The bool switch picks the test, and both branches fill the same two variables,
                // so the comparison below treats the Anderson-Darling A-square and the
                // Kolmogorov-Smirnov D alike; each critical value depends on new_N, alpha and
                // k_Hat.
                if (ad_Test)
                {
                    ad_Critical_Value = GOF.calc_Anderson_Darling_Critical_Value(new_N, alpha, k_Hat);
                    ad_A_Square_Value = GOF.calc_Anderson_Darling_A_Square_Value(new_N, yArray);
                    tmpStr1 = "Anderson-Darling Test";
                    tmpStr3 = "Test Statistic = " + ad_A_Square_Value.ToString("F3");
                }
                else
                {
                    ad_Critical_Value = GOF.calc_Kolmogorov_Smirnov_Critical_Value(new_N, alpha, k_Hat);
                    ad_A_Square_Value = GOF.calc_Kolmogorov_Smirnov_D_Value(new_N, yArray);
                    tmpStr1 = "Kolmogorov-Smirnov Test";
                    tmpStr3 = "Test Statistic = " + ad_A_Square_Value.ToString("F3");
                }
                // The label shows the complement of alpha with two decimals: alpha 0.05 gives
                // Critical Value(0.95) = followed by the critical value to three decimals.
                double temp = 1 - alpha;
                tmpStr2 = "Critical Value(" + temp.ToString("F2") + ") = " + ad_Critical_Value.ToString("F3");

                // A NaN from either calculation leaves the verdict line empty, but the legend
                // still has twelve entries with a blank last line.
                if (double.IsNaN(ad_A_Square_Value) || double.IsNaN(ad_Critical_Value))
                {
                    tmpStr = "";
                }
                else
                {
                    // The comparison is strict, so a statistic equal to the critical value reads
                    // as not gamma distributed; for example 0.500 against 0.750 reads Data appear
                    // Gamma Distributed.
                    if (ad_A_Square_Value < ad_Critical_Value)
                    {
                        tmpStr = "Data appear Gamma Distributed";
                    }
                    else
                    {
                        tmpStr = "Data not Gamma Distributed";
                    }
                }

                // Legend order is fixed: counts, mean, k and theta hat, fit line, test name,
                // statistic, critical value and verdict; callers add the lines to the
                // AnalysisStudy in this order.
                legendArray = new string[12];

                legendArray[0] = "N = " + new_N.ToString();
                legendArray[1] = "Number of NDs = " + nonDetect_Count.ToString();
                legendArray[2] = "Mean = " + avg.ToString("F4");
                legendArray[3] = "k hat = " + k_Hat.ToString("F4");
                legendArray[4] = "theta hat = " + theta_Hat.ToString("F4");
                legendArray[5] = "Slope = " + slope.ToString("F4");
                legendArray[6] = "Intercept = " + intercept.ToString("F4");
                legendArray[7] = "Correlation, R = " + correlationCoefficient.ToString("F4");
                legendArray[8] = tmpStr1;
                legendArray[9] = tmpStr3;
                legendArray[10] = tmpStr2;
                legendArray[11] = tmpStr;

            }
            else
            {
                // Failure leaves x and y as zero-length arrays rather than null and sets dxy and
                // legend to null; the calling methods treat a zero-length x or a null legend as a
                // data problem and log a warning.
                xArray = new double[0];
                yArray = new double[0];
                string tmp = "N/A";
                tmpStr = tmp;
                tmpStr3 = tmp;
                tmpStr2 = tmp;
                tmpStr1 = tmp;
                dxyArray = null;
                legendArray = null;
            }
        }
        /// <summary>
        /// Shows lognormal Q-Q plots built from ROS-imputed nondetects for each selected variable.
        /// With grouping on and a group column chosen, each variable gets one window holding a
        /// series per selected group. Otherwise each variable gets its own window, opened only when
        /// its results succeed. The regline setting is passed through to the plot unchanged.
        /// </summary>
        public void GOF_Lognormal_ROS_Lognormal(ISelectedData selectedData)
        {

            bool flagGroups = (bool)varValTable[VAR.b_GOF_WND_LROS_LOG_GRP_FLAG];
            bool regline = (bool)varValTable[VAR.b_GOF_WND_LROS_LOG_REGRESS_LINE];

            // A group column index below zero means none is selected, which forces the ungrouped
            // branch even when the group flag is set.
            int groupColumn = selectedData.GetGroupColVar();
            int[] xSelectedColumns = selectedData.GetXSelectedColIndices();
            int[] detectColumns = selectedData.GetDetectColIndices();

            String Subtitle = "";
            // xTitle uses CRLF to put the note about imputed points on a second axis-title line,
            // and statsTitle starts with a newline so the chart title wraps before the statistics
            // note.
            string xTitle = "Theoretical Quantiles (Standard Normal)\r\nImputed NDs Displayed with Inverted Triangle";
            string chartTitle = "";
            string chartTitleRoot = "Lognormal Q-Q Plot for ";
            string statsTitle = "\nStatistics using ROS Lognormal Imputed Estimates";

            string[] xVarNames;
            string[] detectVarNames = null;

            double[] tmpxArray, tmpyArray, tmpdxyArray;
            object[] dataArray = null;
            object[] detectArray = null;
            object[] xArray = null;
            object[] yArray = null;
            object[] dxyArray = null;
            string[] legendArray = null;
            AnalysisStudy aStudy = null;

            string groupColName;
            string[] dbValues;
            string[] xVarValues;

            // Grouped path: the data is fetched with group argument -1, and each row's group label
            // comes separately from GetGroupColumn, so each variable can be split here into one
            // subset per selected group item.
            if (flagGroups == true && groupColumn >= 0)          // Group All Found
            {
                dbValues = null;
                xVarValues = selectedData.GetSelectedGroupItems();
                dal.GetData(xSelectedColumns, detectColumns, -1, out dataArray, out detectArray, out xVarNames, out detectVarNames, true);
                dal.GetGroupColumn(groupColumn, out dbValues, out groupColName);

                // numOfGroups is the number of group items the user selected, which sizes the
                // per-variable result holders, not the number of distinct labels in the column.
                int numOfVariables = dataArray.Length;
                int numOfGroups = xVarValues.Length;

                for (int selected = 0; selected < numOfVariables; selected++)
                {
                    double[] tmpData = (double[])dataArray[selected];
                    double[] tmpDetect = (double[])detectArray[selected];

                    // New holders are created for each variable with one slot per group; a failed
                    // group leaves its slots null, so slot i still corresponds to xVarValues[i]
                    // when the plot is built.
                    xArray = new object[numOfGroups];
                    yArray = new object[numOfGroups];
                    dxyArray = new object[numOfGroups];

                    // A fresh AnalysisStudy per variable collects the legend text of all its
                    // successful groups.
                    aStudy = new AnalysisStudy();

                    chartTitle = chartTitleRoot + xVarNames[selected] + statsTitle;
                    Subtitle = xVarNames[selected];

                    for (int i = 0; i < numOfGroups; i++)
                    {
                        // The data and detect vectors are filtered with identical length, group
                        // label and dbValues arguments, so both subsets are cut from the same
                        // rows.
                        double[] tmpData2 = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(tmpData.Length, xVarValues[i], dbValues, tmpData);
                        double[] tmpDetect2 = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(tmpDetect.Length, xVarValues[i], dbValues, tmpDetect);

                        // No need to define separate Form for each Variable x Group Case
                        // First create Arrays for each plots, then call one function 
                        // to plot all
                        GOF_WND_LROS_Lognormal_Results(tmpData2, tmpDetect2,
                                                            out tmpxArray,
                                                                out tmpyArray,
                                                                    out tmpdxyArray,
                                                                        out legendArray);

                        // The results method signals failure by a zero-length x array with a null
                        // legend; such groups are logged and left as null slots, and the
                        // variable's window is still built from the remaining groups.
                        if(tmpxArray == null || tmpxArray.Length == 0 || legendArray == null)
                        {
                            LogMessage.LogWarning("Encountered problems with data Variable " + xVarNames[selected] + " in: " + xVarValues[i] + ". Check the data!");
                            xArray[i] = null;
                            yArray[i] = null;

                        }
                        else
                        {
                            xArray[i] = tmpxArray;
                            yArray[i] = tmpyArray;
                            dxyArray[i] =  tmpdxyArray;

                            // A title and legend lines are added only for groups that produced
                            // results, so the study can list fewer sections than xVarValues has
                            // labels.
                            aStudy.AddTitle(xVarValues[i]);
                            if(legendArray != null)
                            {
                                for (int j = 0; j < legendArray.Length; j++)
                                {
                                    aStudy.AddMessage((string)legendArray[j]);
                                }
                            }
                        }
                    }

                    // One graph window per variable, created after every group has been computed;
                    // it receives the full xVarValues list as group labels together with the
                    // per-group arrays.
                    Graph tmpGraph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Log LROS");
                    GraphicsClassGOF_Plot lognormalQQPlot = new GraphicsClassGOF_Plot(tmpGraph.Chart1,
                                                        chartTitle,
                                                            xTitle,
                                                                Subtitle,
                                                                    xVarValues,
                                                                         regline,
                                                                             aStudy,
                                                                                xArray,
                                                                                    yArray,
                                                                                        dxyArray);

                    tmpGraph.Show();
                    LogMessage.LogInformation("GOF LROS Graph Completed!");
                }
            }
            else
            {
                // Ungrouped path: groupColumn is passed to GetData unchanged, possibly -1, and
                // each returned variable is processed and plotted on its own.
                dal.GetData(xSelectedColumns, detectColumns, groupColumn, out dataArray, out detectArray, out xVarNames, out detectVarNames, true);

                // These single-slot holders are allocated once and reused across variables, with
                // slot 0 overwritten for each successful variable just before its window is
                // created.
                xArray = new object[1];
                yArray = new object[1];
                dxyArray = new object[1];
                string[] yFileName = new string[1];

                int numOfVariables = dataArray.Length;

                for (int selected = 0; selected < numOfVariables; selected++)
                {
                    double[] tmpData = (double[])dataArray[selected];
                    double[] tmpDetect = (double[])detectArray[selected];

                    // No need to define separate Form for each Variable x Group Case
                    // First create Arrays for each plots, then call one function 
                    // to plot all

                    yFileName[0] = xVarNames[selected] + (groupColumn == -1 ? "" : " (") + detectVarNames[selected] + (groupColumn == -1 ? "" : ")");

                    // yFileName[0], built just above from the variable and detect names, labels
                    // the study, the chart title, the subtitle and the single series.
                    GOF_WND_LROS_Lognormal_Results(tmpData, tmpDetect,
                                                        out tmpxArray,
                                                        out tmpyArray,
                                                        out tmpdxyArray,
                                                        out legendArray);
                    // The study is filled before the success test, but a failed result carries a
                    // null legend, so nothing is added for it.
                    aStudy = new AnalysisStudy();
                    if (legendArray != null)
                    {
                        aStudy.AddTitle(yFileName[0]);
                        for (int j = 0; j < legendArray.Length; j++)
                        {
                            aStudy.AddMessage((string)legendArray[j]);
                        }
                    }

                        // Only the x array decides success here; on failure the warning is logged
                        // and the loop moves on without opening a window.
                        if (tmpxArray == null || tmpxArray.Length == 0)
                    {
                        LogMessage.LogWarning("Encountered problems with data in: " + yFileName[0] + ". Check the data!");
                    }
                    else
                    {
                        xArray[0] = tmpxArray;
                        yArray[0] = tmpyArray;
                        dxyArray[0] = tmpdxyArray;

                        // For a label L the title reads Lognormal Q-Q Plot for L, then a new line
                        // with the ROS statistics note.
                        chartTitle = chartTitleRoot + yFileName[0] + statsTitle;
                        Subtitle = yFileName[0];

                        Graph tmpGraph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Log LROS");
                        GraphicsClassGOF_Plot lognormalQQPlot = new GraphicsClassGOF_Plot(tmpGraph.Chart1,
                                                        chartTitle,
                                                            xTitle,
                                                                Subtitle,
                                                                    yFileName,
                                                                        regline,
                                                                             aStudy,
                                                                                xArray,
                                                                                    yArray,
                                                                                        dxyArray);

                        tmpGraph.Show();
                        LogMessage.LogInformation("GOF LROS Graph Completed!");
                    }
                }
            }
        }
        /// <summary>
        /// Computes lognormal Q-Q coordinates, summary statistics and a normality test on the logs
        /// of ROS-imputed values for one variable. It runs the same data-fix and validity steps as
        /// the gamma version, and the imputed values must also pass the log check. The values are
        /// then sorted with their detect elements, logged and set against quantiles computed from
        /// the count alone. The test is exact Shapiro-Wilk, approximate Shapiro-Wilk or Lilliefors
        /// depending on the switch and sample size, and the legend length follows that choice.
        /// </summary>
        private void GOF_WND_LROS_Lognormal_Results(double[] dataArray, double[] detectArray,
                                                        out double[] xArray,
                                                            out double[] yArray,
                                                                out double[] dxyArray,
                                                                    out string[] legendArray)
        {
            double alphaOriginal, sw_alpha, sw_critical_Value, sw_Test_Value;
            double p_Value = double.NaN;
            double raw_avg, raw_st_dev;
            string tmpStr, tmpStr1, tmpStr2, tmpStr3;
            bool sw_Test;

            double[] ndValues;
            double[] ndDetect;
            int newNCount;
            int ndCount;

            // Starts at 0 and is set to 1, 2 or 3 by whichever test branch runs; the switch below
            // sizes the legend from it.
            int logNormalTestType = 0;

            alphaOriginal = (double)varValTable[VAR.d_GOF_WND_LROS_LOG_CC];
            sw_Test = (bool)varValTable[VAR.b_GOF_WND_LROS_LOG_SW_TEST];

            int origN = PStat.calc_Number_Observations(dataArray);

            // ndValues first holds the cleaned data; after imputation it is reused for the log
            // values, so its meaning changes partway through the method.
            ndValues = PStat.get_Data_Fix_Data_Array(origN, dataArray, detectArray);
            ndDetect = PStat.get_Data_Fix_Detect_Array(origN, dataArray, detectArray);

            newNCount = PStat.calc_Number_Observations(ndValues);

            // An invalid lognormal sample or cleaned values that cannot be log-transformed leave
            // xArray null, which leads straight to the failure branch.
            if (Test.Not_Valid_Lognormal_Data_With_NDS(newNCount, ndValues, ndDetect))
            {
                xArray = null;
                dxyArray = null;
            }
            else if (Test.is_Log_Transformable(newNCount, ndValues))
            {
                // xArray temporarily holds the ROS-imputed values; it is replaced by the
                // theoretical quantiles further down.
                xArray = ROS.get_ROS_Log_Estimated_Array(newNCount, ndValues, ndDetect);
                dxyArray = ROS.get_ROS_Log_Estimated_DXY_Elements(newNCount, ndValues, ndDetect);
            }
            else
            {
                xArray = null;
                dxyArray = null;
            }

            // The imputed values are checked as well because their logs are taken next; the &&
            // skips that check when xArray is null.
            if (xArray != null && Test.is_Log_Transformable(newNCount, xArray))
            {
                ndCount = NDStat.get_Nondetect_Count(newNCount, ndDetect);

                // Sorting the imputed values with their detect elements keeps them paired, and the
                // log values are then computed from the already sorted array.
                Sort.dualsort(0, (newNCount - 1), xArray, dxyArray);
                ndValues = Transform.get_Log_Transformed_Array(newNCount, xArray);

                // Mean and standard deviation are of the log values, so the legend's Mean and Sd
                // are on the log scale.
                raw_avg = GStat.calc_Mean(newNCount, ndValues);
                raw_st_dev = GStat.calc_Standard_Deviation(newNCount, raw_avg, ndValues);

                // The x coordinates depend only on newNCount, while y comes from the sorted log
                // values; slope, intercept and correlation are then computed from yArray alone.
                xArray = GOF.get_Full_QQ_Log_X_Array(newNCount);
                yArray = GOF.get_Full_QQ_Log_Y_Array(newNCount, ndValues);

                double slope = GOF.calc_Raw_QQ_Slope(newNCount, yArray);
                double intercept = GOF.calc_Raw_QQ_Intercept(newNCount, yArray);
                double correlationCoefficient = GOF.calc_Raw_QQ_Correlation_Coefficient(newNCount, yArray);

                // With the switch on, n up to 50 uses the exact Shapiro-Wilk (type 1) and n from
                // 51 to 2000 the approximate one (type 2). Otherwise, including n of 2001 or more
                // or the switch off, Lilliefors is used (type 3). For example n = 50 gives type 1,
                // n = 51 type 2 and n = 2001 type 3.
                if (sw_Test && newNCount <= 50)
                {
                    logNormalTestType = 1;       // Exact Test Sample Size <= 50
                    tmpStr1 = "Shapiro-Wilk Test";

                    // The exact statistic and its critical value are computed first, and both
                    // tmpStr2 and the verdict use this exact W.
                    sw_critical_Value = GOF.calc_Shapiro_Wilk_Critical(newNCount, alphaOriginal);
                    sw_Test_Value = GOF.calc_Shapiro_Wilk_Test(newNCount, ndValues);
                    tmpStr2 = "Exact Test Value = " + SForm.get_Format_F3_String(sw_Test_Value);

                    sw_alpha = 1 - alphaOriginal;
                    if (double.IsNaN(sw_critical_Value))
                    {
                        // A NaN critical value prints the level with three decimals, otherwise
                        // two: alpha 0.05 gives Critical Val(0.950) = N/A versus Critical
                        // Val(0.95) = followed by the value.
                        tmpStr3 = "Critical Val(" + sw_alpha.ToString("F3") + ") = N/A";
                    }
                    else
                    {
                        tmpStr3 = "Critical Val(" + sw_alpha.ToString("F2") + ") = " + SForm.get_Format_F3_String(sw_critical_Value);
                    }
                    // W at or above the critical value reads as lognormal, so equality passes; a
                    // NaN on either side leaves the verdict empty.
                    if (double.IsNaN(sw_Test_Value) || double.IsNaN(sw_critical_Value))
                    {
                        tmpStr = "";
                    }
                    else if (sw_Test_Value >= sw_critical_Value)
                    {
                        tmpStr = "Data Appear Lognormal";
                    }
                    else
                    {
                        tmpStr = "Data Not Lognormal";
                    }

                    GOF.Derive_Shapiro_Wilk(newNCount, ndValues, out sw_Test_Value, out p_Value);
                }
                else if (sw_Test && newNCount < 2001)
                {
                    // The approximate branch gives no critical value or verdict: the third line
                    // shows the p-value, and the empty tmpStr is left out of the ten-line legend.
                    logNormalTestType = 2;   // Approximated Shapiro-Wilk Test (W and p-Value)
                    tmpStr1 = "Shapiro-Wilk Test";
                    GOF.Derive_Shapiro_Wilk(newNCount, ndValues, out sw_Test_Value, out p_Value);
                    tmpStr2 = "Approx. Test Value = " + SForm.get_Format_F3_String(sw_Test_Value);

                    tmpStr3 = "p-Value = " + SForm.get_Format_F3_String(p_Value);
                    tmpStr = "";
                }
                else
                {
                    logNormalTestType = 3;      // Lilliefors Test
                    tmpStr1 = "Lilliefors Test";

                    // The Lilliefors verdict runs opposite to Shapiro-Wilk: data appear lognormal
                    // when the statistic is at or below the critical value, so 0.10 against 0.12
                    // passes.
                    sw_critical_Value = GOF.calc_Lilliefors_Critical(newNCount, alphaOriginal);
                    sw_Test_Value = GOF.calc_Lilliefors_Test(newNCount, ndValues);
                    tmpStr2 = "Test Value = " + SForm.get_Format_F3_String(sw_Test_Value);


                    sw_alpha = 1 - alphaOriginal;
                    if (double.IsNaN(sw_critical_Value))
                    {
                        tmpStr3 = "Critical Val(" + sw_alpha.ToString("F3") + ") = N/A";
                    }
                    else
                    {
                        tmpStr3 = "Critical Val(" + sw_alpha.ToString("F2") + ") = " + SForm.get_Format_F3_String(sw_critical_Value);
                    }
                    if (double.IsNaN(sw_Test_Value) || double.IsNaN(sw_critical_Value))
                    {
                        tmpStr = "";
                    }
                    else if (sw_critical_Value >= sw_Test_Value)
                    {
                        tmpStr = "Data Appear Lognormal";
                    }
                    else
                    {
                        tmpStr = "Data Not Lognormal";
                    }
                }

                // Legend size follows the test: 13 lines for the exact test, adding the
                // approximate W and p-value; 10 for the approximate test, with no verdict line; 11
                // for Lilliefors. The first seven lines are the same in all three.
                switch (logNormalTestType)
                {
                    case 1:
                    {
                        legendArray = new string[13];

                        legendArray[0] = "n = " + newNCount.ToString();
                        legendArray[1] = "Number of NDs = " + ndCount.ToString();
                        // Each SForm.get_String result is trimmed before concatenation, so any
                        // leading or trailing spaces it returns do not reach the legend.
                        legendArray[2] = "Mean = " + SForm.get_String(false, raw_avg).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, raw_st_dev).Trim();
                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlationCoefficient).Trim();
                        legendArray[7] = tmpStr1;
                        legendArray[8] = tmpStr2;
                        legendArray[9] = tmpStr3;
                        legendArray[10] = tmpStr;
                        legendArray[11] = "Approx. Test Value = " + SForm.get_Format_F3_String(sw_Test_Value);
                        legendArray[12] = "p-Value = " + SForm.get_String(false, p_Value).Trim();

                        break;
                    }
                    case 2:
                    {
                        legendArray = new string[10];

                        legendArray[0] = "n = " + newNCount.ToString();
                        legendArray[1] = "Number of NDs = " + ndCount.ToString();
                        legendArray[2] = "Mean = " + SForm.get_String(false, raw_avg).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, raw_st_dev).Trim();
                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlationCoefficient).Trim();
                        legendArray[7] = tmpStr1;
                        legendArray[8] = tmpStr2;
                        legendArray[9] = tmpStr3;
                        break;
                    }
                    case 3:
                    {
                        legendArray = new string[11];

                        legendArray[0] = "n = " + newNCount.ToString();
                        legendArray[1] = "Number of NDs = " + ndCount.ToString();
                        legendArray[2] = "Mean = " + SForm.get_String(false, raw_avg).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, raw_st_dev).Trim();
                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlationCoefficient).Trim();
                        legendArray[7] = tmpStr1;
                        legendArray[8] = tmpStr2;
                        legendArray[9] = tmpStr3;
                        legendArray[10] = tmpStr;

                        break;
                    }
                    default:           // Error in Selecting Type of Normality or Lognormality Test
                    {
                        legendArray = null;
                        break;
                    }
                }
            }
            else
            {
                // Failure, including imputed values that fail the log check, yields zero-length x
                // and y and null dxy and legend, which the caller tests.
                xArray = new double[0];
                yArray = new double[0];
                dxyArray = null;
                legendArray = null;
            }
        }
        #endregion
        #region Normal DL/2 Graphics Functions
        /// <summary>
        /// Shows normal Q-Q plots with nondetects replaced by half their detection limits, using
        /// the same grouped and ungrouped layout as the lognormal ROS method. Grouped output gets
        /// one window per variable with a series per selected group. Ungrouped output gets one
        /// window per variable whose results succeed.
        /// </summary>
        public void GOF_DL2_Normal(ISelectedData selectedData)
        {

            // Both switches must hold boxed bools in varValTable; regline is only passed through
            // to the plot.
            bool flagGroups = (bool)varValTable[VAR.b_GOF_WND_DL2_NORMAL_GRP_FLAG];
            bool regline = (bool)varValTable[VAR.b_GOF_WND_DL2_NORMAL_REGRESS_LINE];

            int groupColumn = selectedData.GetGroupColVar();
            int[] xSelectedColumns = selectedData.GetXSelectedColIndices();
            int[] detectColumns = selectedData.GetDetectColIndices();

            // various titles for chart
            String Subtitle = "";
            string xTitle = "Theoretical Quantiles (Standard Normal)\r\nDL/2 Substituted NDs Displayed with Inverted Triangle";
            string chartTitle = "";
            string chartTitleRoot = "Normal Q-Q Plot for ";
            string statsTitle = "\nStatistics using DL/2 Substitution";

            string[] xVarNames;
            string[] detectVarNames = null;

            double[] tmpxArray, tmpyArray, tmpdxyArray;
            object[] dataArray = null;
            object[] detectArray = null;
            object[] xArray = null;
            object[] yArray = null;
            object[] dxyArray = null;
            string[] legendArray = null;
            AnalysisStudy aStudy = null;

            string groupColName;
            string[] dbValues;
            string[] xVarValues;

            // The grouped layout is used only when the flag is set and a group column index of
            // zero or more was chosen.
            if (flagGroups == true && groupColumn >= 0)          // Group All Found
            {
                dbValues = null;
                xVarValues = selectedData.GetSelectedGroupItems();
                // Group argument -1 asks for ungrouped columns; GetGroupColumn then supplies each
                // row's group label in dbValues for the per-group split below.
                dal.GetData(xSelectedColumns, detectColumns, -1, out dataArray, out detectArray, out xVarNames, out detectVarNames, true);
                dal.GetGroupColumn(groupColumn, out dbValues, out groupColName);

                int numOfVariables = dataArray.Length;
                int numOfGroups = xVarValues.Length;

                for (int selected = 0; selected < numOfVariables; selected++)
                {
                    double[] tmpData = (double[])dataArray[selected];
                    double[] tmpDetect = (double[])detectArray[selected];

                    xArray = new object[numOfGroups];
                    yArray = new object[numOfGroups];
                    dxyArray = new object[numOfGroups];

                    aStudy = new AnalysisStudy();

                    chartTitle = chartTitleRoot + xVarNames[selected] + statsTitle;
                    Subtitle = xVarNames[selected];

                    // Each selected group item yields a subset of this variable's data and detect
                    // values, filtered by the same label and dbValues.
                    for (int i = 0; i < numOfGroups; i++)
                    {
                        double[] tmpData2 = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(tmpData.Length, xVarValues[i], dbValues, tmpData);
                        double[] tmpDetect2 = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(tmpDetect.Length, xVarValues[i], dbValues, tmpDetect);

                        // No need to define separate Form for each Variable x Group Case
                        // First create Arrays for each plots, then call one function 
                        // to plot all
                        GOF_WND_DL2_Normal_Results(tmpData2, tmpDetect2,
                                                        out tmpxArray,
                                                        out tmpyArray,
                                                        out tmpdxyArray,
                                                        out legendArray);

                        // A zero-length x or null legend marks the group as failed; it is logged
                        // and its slots stay null, while the remaining groups still plot.
                        if (tmpxArray == null || tmpxArray.Length == 0 || legendArray == null)
                        {
                            LogMessage.LogWarning("Encountered problems with data Variable " + xVarNames[selected] + " in: " + xVarValues[i] + ". Check the data!");
                            xArray[i] = null;
                            yArray[i] = null;

                        }
                        else
                        {
                            xArray[i] = tmpxArray;
                            yArray[i] = tmpyArray;
                            dxyArray[i] = tmpdxyArray;

                            aStudy.AddTitle(xVarValues[i]);
                            if (legendArray != null)
                            {
                                for (int j = 0; j < legendArray.Length; j++)
                                {
                                    aStudy.AddMessage((string)legendArray[j]);
                                }
                            }
                        }
                    }

                    // The window is created once per variable after the group loop, even when
                    // every group failed.
                    Graph tmpGraph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Normal DL2");
                    GraphicsClassGOF_Plot normalDL2QQPlot = new GraphicsClassGOF_Plot(tmpGraph.Chart1,
                                                            chartTitle,
                                                            xTitle,
                                                            Subtitle,
                                                            xVarValues,
                                                            regline,
                                                            aStudy,
                                                            xArray,
                                                            yArray,
                                                            dxyArray);

                    tmpGraph.Show();
                    LogMessage.LogInformation("GOF DL2 Graph Completed!");
                }
            }
            else
            {
                // Ungrouped path: groupColumn goes to GetData unchanged, and each returned
                // variable is handled independently.
                dal.GetData(xSelectedColumns, detectColumns, groupColumn, out dataArray, out detectArray, out xVarNames, out detectVarNames, true);

                xArray = new object[1];
                yArray = new object[1];
                dxyArray = new object[1];
                string[] yFileName = new string[1];

                int numOfVariables = dataArray.Length;

                for (int selected = 0; selected < numOfVariables; selected++)
                {
                    double[] tmpData = (double[])dataArray[selected];
                    double[] tmpDetect = (double[])detectArray[selected];

                    // For variable X with detect column D_X, groupColumn -1 gives XD_X because
                    // both separators are empty, while any other value gives X (D_X).
                    yFileName[0] = xVarNames[selected] + (groupColumn == -1 ? "" : " (") + detectVarNames[selected] + (groupColumn == -1 ? "" : ")");

                    GOF_WND_DL2_Normal_Results(tmpData, tmpDetect,
                                                        out tmpxArray,
                                                        out tmpyArray,
                                                        out tmpdxyArray,
                                                        out legendArray);
                    // The title is added to the study before the success test, but the legend
                    // lines and the window follow only a successful result.
                    aStudy = new AnalysisStudy();

                    aStudy.AddTitle(yFileName[0]);

                    // Only the x array length decides success; a failed variable gets a warning
                    // and no window.
                    if (tmpxArray == null || tmpxArray.Length == 0)
                    {
                        LogMessage.LogWarning("Encountered problems with data in: " + yFileName[0] + ". Check the data!");
                    }
                    else
                    {
                        if (legendArray != null)
                        {
                            for (int j = 0; j < legendArray.Length; j++)
                            {
                                aStudy.AddMessage((string)legendArray[j]);
                            }
                        }

                        xArray[0] = tmpxArray;
                        yArray[0] = tmpyArray;
                        dxyArray[0] = tmpdxyArray;

                        chartTitle = chartTitleRoot + yFileName[0] + statsTitle;
                        Subtitle = yFileName[0];

                        Graph tmpGraph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Normal DL2");
                        GraphicsClassGOF_Plot normalDL2QQPlot = new GraphicsClassGOF_Plot(tmpGraph.Chart1,
                                                                chartTitle,
                                                                xTitle,
                                                                Subtitle,
                                                                yFileName,
                                                                regline,
                                                                aStudy,
                                                                xArray,
                                                                yArray,
                                                                dxyArray);

                        tmpGraph.Show();
                        LogMessage.LogInformation("GOF DL2 Graph Completed!");
                    }
                }
            }
        }
        /// <summary>
        /// Computes normal Q-Q coordinates, summary statistics and a normality test on
        /// DL/2-substituted values for one variable. The cleaned detect array is returned through
        /// dxyArray and sorted together with the substituted values. Test selection and verdict
        /// rules match the lognormal ROS version. Each successful legend ends with a blank line and
        /// a two-line note on proxy methods. Failure returns zero-length x and y and a null legend,
        /// with dxyArray still holding the sorted detect flags.
        /// </summary>
        private void GOF_WND_DL2_Normal_Results(double[] dataArray, double[] detectArray,
                                                    out double[] xArray,
                                                        out double[] yArray,
                                                            out double[] dxyArray,
                                                                out string[] legendArray)
        {
            double alpha, sw_alpha, sw_critical_Value, sw_Test_Value;
            double p_Value = double.NaN;
            string tmpStr, tmpStr1, tmpStr2, tmpStr3;
            bool sw_Test;

            double[] ndValues;
            double[] dl2Values;
            int newNCount, ndCount;

            int normalTestType = 0;

            alpha = (double)varValTable[VAR.d_GOF_WND_DL2_NORMAL_CC];
            sw_Test = (bool)varValTable[VAR.b_GOF_WND_DL2_NORMAL_SW_TEST];

            // ndCount first holds the raw observation count that bounds the data-fix calls; it is
            // reassigned to the nondetect count once the data is valid.
            ndCount = PStat.calc_Number_Observations(dataArray);

            ndValues = PStat.get_Data_Fix_Data_Array(ndCount, dataArray, detectArray);
            // The cleaned detect array is written straight into the dxyArray output, so its state
            // after the sort below is what the caller receives, on success or failure.
            dxyArray = PStat.get_Data_Fix_Detect_Array(ndCount, dataArray, detectArray);

            newNCount = PStat.calc_Number_Observations(ndValues);

            NDStat.calc_Maximum_Nondetect(newNCount, ndValues, dxyArray);

            // The substituted values are the y source and the basis of the mean, standard
            // deviation and tests below.
            dl2Values = Transform.get_DL_Over_2_Array(newNCount, ndValues, dxyArray);

            // Sorting happens before the validity test, so dxyArray is reordered with dl2Values
            // even when the data then proves invalid.
            Sort.dualsort(0, (newNCount - 1), dl2Values, dxyArray);

            // An invalid normal sample with nondetects nulls dl2Values, which selects the failure
            // branch.
            if (Test.Not_Valid_Normal_Data_With_NDS(newNCount, ndValues, dxyArray))
            {
                dl2Values = null;
            }

            if (dl2Values != null)
            {
                // The nondetect count is read from the sorted detect array; sorting does not
                // change it.
                ndCount = NDStat.get_Nondetect_Count(newNCount, dxyArray);

                // x depends only on newNCount and y on the sorted substituted values; the fit-line
                // statistics below are computed from yArray alone.
                xArray = GOF.get_Full_QQ_Normal_X_Array(newNCount);
                yArray = GOF.get_Full_QQ_Normal_Y_Array(newNCount, dl2Values);

                // Mean and Sd here are on the original scale of the substituted data, unlike the
                // log-scale values in the lognormal legend.
                double avg = GStat.calc_Mean(newNCount, dl2Values);
                double stdDev = GStat.calc_Standard_Deviation(newNCount, avg, dl2Values);

                double slope = GOF.calc_Raw_QQ_Slope(newNCount, yArray);
                double intercept = GOF.calc_Raw_QQ_Intercept(newNCount, yArray);
                double correlationCoefficient = GOF.calc_Raw_QQ_Correlation_Coefficient(newNCount, yArray);

                // Same selection as the lognormal version: switch on with n up to 50 is exact
                // Shapiro-Wilk, 51 to 2000 is approximate, anything else is Lilliefors; for
                // example n = 12 with the switch off gives Lilliefors.
                if (sw_Test && newNCount <= 50)
                {
                    normalTestType = 1;       // Exact Test Sample Size <= 50
                    tmpStr1 = "Shapiro-Wilk Test";

                    sw_critical_Value = GOF.calc_Shapiro_Wilk_Critical(newNCount, alpha);
                    sw_Test_Value = GOF.calc_Shapiro_Wilk_Test(newNCount, dl2Values);
                    tmpStr2 = "Exact Test Value = " + SForm.get_Format_F3_String(sw_Test_Value);

                    sw_alpha = 1 - alpha;
                    if (double.IsNaN(sw_critical_Value))
                    {
                        tmpStr3 = "Critical Val(" + sw_alpha.ToString("F3") + ") = N/A";
                    }
                    else
                    {
                        tmpStr3 = "Critical Val(" + sw_alpha.ToString("F2") + ") = " + SForm.get_Format_F3_String(sw_critical_Value);
                    }
                    // A NaN on either side leaves the verdict empty; otherwise W at or above the
                    // critical value reads as normal.
                    if (double.IsNaN(sw_Test_Value) || double.IsNaN(sw_critical_Value))
                    {
                        tmpStr = "";
                    }
                    else if (sw_Test_Value >= sw_critical_Value)
                    {
                        tmpStr = "Data Appear Normal";
                    }
                    else
                    {
                        tmpStr = "Data Not Normal";
                    }

                    GOF.Derive_Shapiro_Wilk(newNCount, dl2Values, out sw_Test_Value, out p_Value);
                }
                else if (sw_Test && newNCount < 2001)
                {
                    // Approximate branch: the third line shows the p-value and no critical value
                    // or verdict is produced.
                    normalTestType = 2;   // Approximated Shapiro-Wilk Test (W and p-Value)
                    tmpStr1 = "Shapiro-Wilk Test";
                    GOF.Derive_Shapiro_Wilk(newNCount, dl2Values, out sw_Test_Value, out p_Value);
                    tmpStr2 = "Approx. Test Value = " + SForm.get_Format_F3_String(sw_Test_Value);

                    tmpStr3 = "p-Value = " + SForm.get_Format_F3_String(p_Value);
                    tmpStr = "";
                }
                else
                {
                    normalTestType = 3;      // Lilliefors Test
                    tmpStr1 = "Lilliefors Test";

                    // Lilliefors passes when the statistic is at or below the critical value, the
                    // reverse direction of the Shapiro-Wilk comparison.
                    sw_critical_Value = GOF.calc_Lilliefors_Critical(newNCount, alpha);
                    sw_Test_Value = GOF.calc_Lilliefors_Test(newNCount, dl2Values);
                    tmpStr2 = "Test Value = " + SForm.get_Format_F3_String(sw_Test_Value);


                    sw_alpha = 1 - alpha;
                    if (double.IsNaN(sw_critical_Value))
                    {
                        tmpStr3 = "Critical Val(" + sw_alpha.ToString("F3") + ") = N/A";
                    }
                    else
                    {
                        tmpStr3 = "Critical Val(" + sw_alpha.ToString("F2") + ") = " + SForm.get_Format_F3_String(sw_critical_Value);
                    }
                    if (double.IsNaN(sw_Test_Value) || double.IsNaN(sw_critical_Value))
                    {
                        tmpStr = "";
                    }
                    else if (sw_critical_Value >= sw_Test_Value)
                    {
                        tmpStr = "Data Appear Normal";
                    }
                    else
                    {
                        tmpStr = "Data Not Normal";
                    }
                }

                // Legend sizes are 16, 13 and 14 for the exact, approximate and Lilliefors tests:
                // each is the lognormal layout plus three trailing lines holding a spacer and the
                // proxy-method note.
                switch (normalTestType)
                {
                    case 1:
                        {
                            legendArray = new string[16];

                            legendArray[0] = "n = " + newNCount.ToString();
                            legendArray[1] = "Number of NDs = " + ndCount.ToString();
                            legendArray[2] = "Mean = " + SForm.get_String(false, avg).Trim();
                            legendArray[3] = "Sd = " + SForm.get_String(false, stdDev).Trim();
                            legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                            legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                            legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlationCoefficient).Trim();
                            legendArray[7] = tmpStr1;
                            legendArray[8] = tmpStr2;
                            legendArray[9] = tmpStr3;
                            legendArray[10] = tmpStr;
                            legendArray[11] = "Approx. Test Value = " + SForm.get_Format_F3_String(sw_Test_Value);
                            legendArray[12] = "p-Value = " + SForm.get_String(false, p_Value).Trim();
                            // The blank entry separates the statistics from the note, which is
                            // split across the last two entries.
                            legendArray[13] = " ";
                            legendArray[14] = "NOTE: Proxy Methods";
                            legendArray[15] = "are not recommended";

                            break;
                        }
                    case 2:
                        {
                            legendArray = new string[13];

                            legendArray[0] = "n = " + newNCount.ToString();
                            legendArray[1] = "Number of NDs = " + ndCount.ToString();
                            legendArray[2] = "Mean = " + SForm.get_String(false, avg).Trim();
                            legendArray[3] = "Sd = " + SForm.get_String(false, stdDev).Trim();
                            legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                            legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                            legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlationCoefficient).Trim();
                            legendArray[7] = tmpStr1;
                            legendArray[8] = tmpStr2;
                            legendArray[9] = tmpStr3;
                            legendArray[10] = " ";
                            legendArray[11] = "NOTE: Proxy Methods";
                            legendArray[12] = "are not recommended";
                            break;
                        }
                    case 3:
                        {
                            legendArray = new string[14];

                            legendArray[0] = "n = " + newNCount.ToString();
                            legendArray[1] = "Number of NDs = " + ndCount.ToString();
                            legendArray[2] = "Mean = " + SForm.get_String(false, avg).Trim();
                            legendArray[3] = "Sd = " + SForm.get_String(false, stdDev).Trim();
                            legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                            legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                            legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlationCoefficient).Trim();
                            legendArray[7] = tmpStr1;
                            legendArray[8] = tmpStr2;
                            legendArray[9] = tmpStr3;
                            legendArray[10] = tmpStr;
                            legendArray[11] = " ";
                            legendArray[12] = "NOTE: Proxy Methods";
                            legendArray[13] = "are not recommended";

                            break;
                        }
                    default:           // Error in Selecting Type of Normality or Lognormality Test
                        {
                            legendArray = null;
                            break;
                        }
                }
            }
            else
            {
                // Failure returns zero-length x and y and a null legend; dxyArray is not reset
                // here and keeps the sorted cleaned detect flags.
                xArray = new double[0];
                yArray = new double[0];
                legendArray = null;
            }
        }
        #endregion
    }
}
