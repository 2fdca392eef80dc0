/*
 * Builds lognormal Q-Q plots for data sets that contain non-detects, and prints the header of a
 * goodness-of-fit statistics report for such data. GOF_WND_Censored_Lognormal reads the selected
 * columns through dal and can split each variable by the selected group items. It hands each data
 * and detect pair to GOF_WND_Censored_Lognormal_Results, which returns plot coordinates and legend
 * lines, and these feed a GraphicsClassGOF_Plot in a new graph window. Options such as grouping,
 * the regression line, the confidence coefficient and Shapiro-Wilk use are read from the shared
 * varValTable. GOF_wNDs_Statistics opens one output window, prints the header first and then
 * writes one body section per entry.
 */
using System;
using System.Windows.Forms;
using System.Timers;
using System.Drawing;
using FarPoint.Win.Spread;
using FarPoint.Win;

using DravoTec.WinForms;

namespace LorriRa
{
    public partial class Formatter
    {
        #region GOF_WND_Censored_Lognormal

        /// <summary>
        /// Draws graph windows for the analysed variables. In grouped mode each variable gets one
        /// window with one series per selected group item. Otherwise each entry returned by dal
        /// gets its own single-series window. Entries whose results come back empty are logged as
        /// warnings instead of plotted.
        /// </summary>
        public void GOF_WND_Censored_Lognormal(ISelectedData selectedData)
        {
            String Y_Axis_Title, Title_of_Plot;
            String[] aTitle;
            int gCol, cnt2, i2;
            Boolean grouped_Data;
            Boolean regression_Line;
            double[] xValues, yValues;


            // Both options are cast straight from the shared option table, so the table must
            // already hold bool values under these keys.
            grouped_Data = ((bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Log_GRP_FLAG]);
            regression_Line = ((bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Log_REGRESS_LINE]);

            String aDataName = "";

            // The y-axis caption is shared by every graph this method creates.
            Y_Axis_Title = "Theoretical Quantiles (Standard Normal)\r\n" +
                           "Only Quantiles for Detects Displayed";

            Title_of_Plot = "";


            // AXs holds the selected value columns and ALs the matching detect-flag columns.
            // dal.GetData pairs them into DataS and DetectS, one double[] of each per entry, so
            // the two arrays are read together by index.
            int[] AXs = selectedData.GetXSelectedColIndices();
            int[] ALs = selectedData.GetDetectColIndices();

            gCol = selectedData.GetGroupColVar();

            object[] DataS;
            object[] DetectS;
            String[] func;

            aDataName = "";

            object[] DisplayAx;
            object[] DisplayAy;


            string[] AnalysisEntitles = null;

            string GroupName;
            // Grouping only takes effect when the option is on and a group column is selected. A
            // negative gCol falls through to the ungrouped path below even when the option is on.
            if (grouped_Data == true && gCol >= 0)
            {
                // Passing -1 as the group column fetches each variable over the whole data set.
                // The split by group is done here instead, using the group column read next.
                dal.GetData(AXs, ALs, -1, out DataS, out DetectS, out AnalysisEntitles, out func, true);

                String[] groups = null; //the group array.

                String[] items = selectedData.GetSelectedGroupItems();//the grouping items selected by the user



                // groups holds one label per row of the full data set, which lets the per-item
                // filter below pick out the rows that belong to each group.
                dal.GetGroupColumn(gCol, out groups, out GroupName); //Get the single column for the whole data set.

                AnalysisStudy aStudy;

                int sz = DataS.Length;
                int gs = items.Length;

                for (i2 = 0; i2 < sz; i2++)
                {
                    double[] tDataS = (double[])DataS[i2];
                    double[] tDetectS = (double[])DetectS[i2];
                    // These are fresh per-variable arrays with one slot per selected group item. A
                    // slot stays null when that group's results fail, so series positions still
                    // line up with items.
                    DisplayAx = new Object[gs];
                    DisplayAy = new Object[gs];

                    // One AnalysisStudy collects the legend text for all groups of this variable.
                    // Each successful group adds its item name as a title, followed by its legend
                    // lines.
                    aStudy = new AnalysisStudy();

                    Title_of_Plot = "Lognormal Q-Q Plot for " + AnalysisEntitles[i2] +
                                   "\nStatistics Displayed using Censored Quantiles and Detected Data";
                    aDataName = AnalysisEntitles[i2];
                    for (cnt2 = 0; cnt2 < gs; cnt2++)
                    {
                        // The values and the detect flags are filtered with the same item and
                        // groups array, so the two vectors for a group stay index-aligned. For
                        // example, items[cnt2] = "B" keeps only the rows whose groups entry is
                        // "B".
                        double[] dataArray = ProLib.MatVec.get_Group_Data_Vector_From_Full_Data_Vector(tDataS.Length, items[cnt2], groups, tDataS);
                        double[] detectArray = ProLib.MatVec.get_Group_Data_Vector_From_Full_Data_Vector(tDetectS.Length, items[cnt2], groups, tDetectS);

                        GOF_WND_Censored_Lognormal_Results(dataArray, detectArray, out xValues, out yValues, out aTitle);

                        // A null or empty x array, or a null legend, marks the group as unusable.
                        // Its slot is set to null rather than removed, which keeps it aligned with
                        // items.
                        if (xValues == null || xValues.Length == 0 || aTitle == null)
                        {
                            LogMessage.LogWarning("Encountered problems with data Variable " + AnalysisEntitles[i2] + " in: " + items[cnt2] + ". Check the data!");
                            DisplayAx[cnt2] = null;
                            DisplayAy[cnt2] = null;
                        }
                        else
                        {
                            DisplayAx[cnt2] = xValues;
                            DisplayAy[cnt2] = yValues;
                            if (aTitle != null)
                            {
                                aStudy.AddTitle(items[cnt2]);
                                for (int j = 0; j < aTitle.Length; j++)
                                {
                                    aStudy.AddMessage(aTitle[j]);
                                }
                            }
                        }
                    }
                    // The window is created after all groups of the variable are processed. A
                    // variable whose groups all fail still gets a window, with every series null.
                    Graph newGraph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Censored Log");


                    GraphicsClassGOF_Plot gClass = new GraphicsClassGOF_Plot(newGraph.Chart1, Title_of_Plot,
                                                                            Y_Axis_Title, aDataName, items, regression_Line,
                                                                            aStudy, DisplayAx, DisplayAy);

                    newGraph.Show();
                    LogMessage.LogInformation("GOF Censored Log Graph Completed!");

                } //end for each variable.

                // Returning here keeps the grouped and ungrouped paths exclusive.
                return;
            } //end grouped.

            // Here the actual group column is passed, so dal supplies the entries and the func
            // labels used in the titles.
            dal.GetData(AXs, ALs, gCol, out DataS, out DetectS, out AnalysisEntitles, out func, true);

            // These single-slot arrays and entitles are allocated once and overwritten on each
            // pass of the loop below.
            DisplayAx = new Object[1];
            DisplayAy = new Object[1];
            String[] entitles = new String[1];

            for (int i = 0; i < DataS.Length; i++)
            {
                double[] dataArray = (double[])DataS[i];
                double[] detectArray = (double[])DetectS[i];

                // With a group column the label is the name plus func in parentheses, so "Lead"
                // and "Site1" give "Lead (Site1)". With gCol == -1, func[i] is appended directly
                // with no separator.
                entitles[0] = AnalysisEntitles[i] + (gCol == -1 ? "" : " (") + func[i] + (gCol == -1 ? "" : ")");
                GOF_WND_Censored_Lognormal_Results(dataArray, detectArray, out xValues, out yValues, out aTitle);


                AnalysisStudy aStudy = new AnalysisStudy();

                // Legend text is added whenever a legend exists, before the usability check. The
                // grouped path, by contrast, adds it only for plotted groups.
                if (aTitle != null)
                {
                    aStudy.AddTitle(entitles[0]);
                    for (i2 = 0; i2 < aTitle.Length; i2++)
                    {
                        aStudy.AddMessage(aTitle[i2]);
                    }
                }
                // No window is created for an unusable entry; only a warning is logged.
                if ((xValues == null) || xValues.Length == 0 || aTitle == null)
                {
                    LogMessage.LogWarning("Encountered problems with data in: " + entitles[0] + ". Check the data!");
                }
                else
                {
                    DisplayAx[0] = xValues;
                    DisplayAy[0] = yValues;
                    Title_of_Plot = "Lognormal Q-Q Plot for " + entitles[0] + "\nStatistics Displayed using Censored Quantiles and Detected Data";
                    aDataName = entitles[0];
                    Graph newGraph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Censored Log");


                    GraphicsClassGOF_Plot gClass = new GraphicsClassGOF_Plot(newGraph.Chart1, Title_of_Plot,
                                                                            Y_Axis_Title, aDataName, entitles, regression_Line,
                                                                            aStudy, DisplayAx, DisplayAy);

                    newGraph.Show();
                    LogMessage.LogInformation("GOF Censored Log Graph Completed!");
                }
            }
        }

        /// <summary>
        /// Computes Q-Q plot coordinates and legend lines for one variable. Without non-detects,
        /// all values are plotted on full quantiles. With non-detects, quantiles are computed over
        /// all n sorted values and only the detected points are kept, so the detects sit at
        /// censored positions. When no plot results, both arrays and legendArray come back null.
        /// </summary>
        private void GOF_WND_Censored_Lognormal_Results(double[] dataArray, double[] detectArray, out double[] xArray,
                                       out double[] yArray, out string[] legendArray)
        {


            int NDFlag = 0;
            int n, n1, n2, n3;

            bool sw_Flag;

            double conf_Crit;
            double min_X_Val;
            double y;
            double x;
            double critVal;
            double[] temp;
            double[] detectTemp;
            double[] detected = null;
            double[] dataV = null;
            double[] detectV = null;
            double percentND;
            double maxND;
            double corrCoeff, slope, intercept;
            double mean, sd;
            double pLevel;

            double approxVal = double.NaN, pVal = double.NaN;

            String meanStr, sdStr, slopeStr, interceptStr, corrStr;
            String percentNDStr;

            String testLabel;
            String xStatStr = "", critValStr = "", nDCriticalStr = "", testValStr = "", pValStr = "";

            // pLevel is derived from the confidence coefficient. For example, 0.95 gives 0.05,
            // which is both the p-value cutoff and the number shown in the Critical Value label.
            conf_Crit = (double)varValTable[VAR.d_GOF_WND_EXCLUDE_NDS_CENSORED_Log_CC];
            sw_Flag =  (bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Log_SW_TEST];

            pLevel = 1.0 - conf_Crit;

            // temp and detectTemp are the cleaned value and flag arrays from the library. Every
            // count below is taken from them, not from the raw inputs.
            temp = ProLib.PStat.get_Data_Fix_Data_Array(dataArray.Length, dataArray, detectArray);
            detectTemp = ProLib.PStat.get_Data_Fix_Detect_Array(dataArray.Length, dataArray, detectArray);

            // n is the total count, n1 the count of detected values (0 when no detection array
            // comes back) and n3 the non-detect count.
            n = temp.Length;
            detected = ProLib.NDStat.get_Detection_Array(temp.Length, temp, detectTemp);
            if (detected == null)
            {
                n1 = 0;
            }
            else
            {
                n1 = detected.Length;
            }
            n3 = ProLib.NDStat.get_Nondetect_Count(n, detectTemp);

            // The value is truncated to a whole percent, so 1 non-detect out of 3 gives 33. It is
            // recomputed before it is displayed in the non-detect branch.
            percentND = (int)(100.0 * n3 / n);

            // Sorts positions 0..n-1 of temp with detectTemp passed alongside. The quantile and
            // filter steps read the two arrays index by index, so each value must keep its own
            // flag.
            ProLib.Sort.DualSortDataOnly(0, n - 1, temp, detectTemp);

            legendArray = null;

            // A maximum detection limit exists only when there are non-detects; otherwise maxND
            // stays NaN. It is shown only in the non-detect legend.
            if (n3 > 0)
            {
                maxND = ProLib.NDStat.calc_Maximum_Nondetect(n, temp, detectTemp);
            }
            else
            {
                maxND = double.NaN;
            }

            // dataV is the log of all sorted values. detectV is the log of the detected values
            // only, in the order returned by get_Detection_Array.
            dataV = ProLib.Transform.get_Log_Transformed_Array(n, temp);
            detectV = ProLib.Transform.get_Log_Transformed_Array(n1, detected);

            // Data that fails the lognormal validity check yields no plot, and through the final
            // assignment, no legend.
            if (ProLib.Test.Not_Valid_Lognormal_Data_With_NDS(n, temp, detectTemp))
            {
                xArray = null;
                yArray = null;
            }
            else
            {
                // The uncensored branch needs at least 3 detected values and no non-detects. With
                // no non-detects and 2 or fewer values, control drops to the null result at the
                // end.
                if (n3 == 0 && n1 > 2)
                {
                    // If the values cannot be log-transformed, control leaves this block and the
                    // arrays are set to null after the outer if.
                    if (ProLib.Test.is_Log_Transformable(n, temp) == true)
                    {
                        mean = ProLib.GStat.calc_Mean(n, dataV);
                        sd = ProLib.GStat.calc_Standard_Deviation(n, mean, dataV);
                        // These are the full quantile x positions for all n points and the
                        // matching log values. The raw fit routines that follow take only n and
                        // yArray.
                        xArray = ProLib.GOF.get_Full_QQ_Log_X_Array(n);
                        yArray = ProLib.GOF.get_Full_QQ_Log_Y_Array(n, dataV);
                        min_X_Val = -(xArray[n - 1]);

                        slope = ProLib.GOF.calc_Raw_QQ_Slope(n, yArray);
                        intercept = ProLib.GOF.calc_Raw_QQ_Intercept(n, yArray);
                        corrCoeff = ProLib.GOF.calc_Raw_QQ_Correlation_Coefficient(n, yArray);

                        // The test depends on the detect count. With Shapiro-Wilk enabled, 3 to 50
                        // detects get the exact test with a critical value plus the approximation,
                        // and 51 to 2000 get the approximation with a p-value only. Any other
                        // case, including the option being off, uses Lilliefors.
                        if (sw_Flag == true && n1 > 2 && n1 <= 50)
                        {
                            NDFlag = 1;
                            critVal = ProLib.GOF.calc_Shapiro_Wilk_Critical(n1, conf_Crit);
                            y = ProLib.GOF.calc_Shapiro_Wilk_Test(n1, dataV);
                            testLabel = "Shapiro-Wilk Test";
                            xStatStr = "Exact Test Statistic = " + ProLib.SForm.get_Format_F3_String(y);

                            ProLib.GOF.Derive_Shapiro_Wilk(n1, detectV, out approxVal, out pVal);

                            // When the exact statistic or its critical value is NaN, the verdict
                            // falls back to comparing the approximate p-value with pLevel.
                            // Otherwise the data passes when the statistic is at least the
                            // critical value. In this branch the verdict is stored in pValStr and
                            // the critical-value text in nDCriticalStr.
                            if (double.IsNaN(y) || double.IsNaN(critVal))
                            {
                                if (double.IsNaN(pVal))
                                {
                                    pValStr = "";
                                }
                                else if (pVal >= pLevel)
                                {
                                    pValStr = "Data Appear Lognormal";
                                }
                                else
                                {
                                    pValStr = "Data Not Lognormal";
                                }
                            }
                            else

                            if (y >= critVal)
                            {
                                pValStr = "Data Appear Lognormal";
                            }
                            else
                            {
                                pValStr = "Data Not Lognormal";
                            }

                            pLevel = 1.0 - conf_Crit;
                            nDCriticalStr = "Critical Value(" + pLevel.ToString("F2") + ") = " + ProLib.SForm.get_Format_F3_String(critVal);                   
                        }
                        else if (sw_Flag == true && n1 > 50 && n1 < 2001)
                        {
                            NDFlag = 2;

                            testLabel = "Shapiro-Wilk Test";

                            ProLib.GOF.Derive_Shapiro_Wilk(n1, detectV, out approxVal, out pVal);

                            testValStr = "Approx. Test Value = " + ProLib.SForm.get_Format_F3_String(approxVal);
                            pValStr = "p-Value = " + ProLib.SForm.get_Format_F3_String(pVal);

                            // The verdict comes from the p-value alone: p = 0.12 with pLevel 0.05
                            // reads as lognormal. A NaN p-value leaves the verdict blank.
                            if (double.IsNaN(pVal))
                            {
                                nDCriticalStr = "";
                            }
                            else if (pVal >= pLevel)
                            {
                                nDCriticalStr = "Data Appear Lognormal";
                            }
                            else
                            {
                                nDCriticalStr = "Data Not Lognormal";
                            }
                        }
                        else
                        {
                            NDFlag = 3;



                            critVal = ProLib.GOF.calc_Lilliefors_Critical(n1, conf_Crit);
                            approxVal = ProLib.GOF.calc_Lilliefors_Test(n1, detectV);


                            testLabel = "Lilliefors Test";

                            testValStr = "Test Statistic = " + ProLib.SForm.get_Format_F3_String(approxVal);
                            nDCriticalStr = "";

                            // Lilliefors passes when the statistic does not exceed the critical
                            // value, the opposite direction from the Shapiro-Wilk comparison.
                            if (critVal >= approxVal)
                            {
                                nDCriticalStr = "Data Appear Lognormal";
                            }
                            else
                            {
                                nDCriticalStr = "Data Not Lognormal";
                            }

                            pLevel = 1.0 - conf_Crit;
                            critValStr = "Critical Value(" + pLevel.ToString("F2") + ") = " + ProLib.SForm.get_Format_F3_String(critVal);
                        }

                        percentNDStr = "Percent NDs = 0%";
                        meanStr = "Mean = " + mean.ToString("F4");
                        sdStr = "Sd = " + sd.ToString("F4");
                        slopeStr = "Slope = " + slope.ToString("F4");
                        interceptStr = "Intercept = " + intercept.ToString("F4");
                        corrStr = "Correlation, R = " + corrCoeff.ToString("F4");
                        // The legend layout depends on the test used. The exact test gets 13
                        // lines, including both the exact and the approximate results; the
                        // approximate test gets 12 and Lilliefors 11. The first two lines report
                        // n1 and the absence of non-detects.
                        switch (NDFlag)
                        {
                            case 1:
                                legendArray = new string[13];
                                legendArray[0] = "n = " + n1.ToString();
                                legendArray[1] = "There are no NonDetects";
                                legendArray[2] = meanStr;
                                legendArray[3] = sdStr;
                                legendArray[4] = slopeStr;
                                legendArray[5] = interceptStr;
                                legendArray[6] = corrStr;
                                legendArray[7] = testLabel;
                                legendArray[8] = xStatStr;
                                legendArray[9] = nDCriticalStr;
                                legendArray[10] = pValStr;
                                legendArray[11] = "Approx. Test Value = " + ProLib.SForm.get_Format_F3_String(approxVal);
                                legendArray[12] = "p-Value = " + ProLib.SForm.get_String(false, pVal).Trim();
                                break;
                            case 2:
                                legendArray = new string[12];
                                legendArray[0] = "n = " + n1.ToString();
                                legendArray[1] = "There are no NonDetects";
                                legendArray[2] = meanStr;
                                legendArray[3] = sdStr;
                                legendArray[4] = slopeStr;
                                legendArray[5] = interceptStr;
                                legendArray[6] = corrStr;
                                legendArray[7] = testLabel;
                                legendArray[8] = testValStr;
                                legendArray[9] = pValStr;
                                legendArray[10] = "p-Value = " + ProLib.SForm.get_String(false, pVal).Trim();
                                legendArray[11] = nDCriticalStr;
                                break;
                            case 3:
                                legendArray = new string[11];
                                legendArray[0] = "n = " + n1.ToString();
                                legendArray[1] = "There are no NonDetects";
                                legendArray[2] = meanStr;
                                legendArray[3] = sdStr;
                                legendArray[4] = slopeStr;
                                legendArray[5] = interceptStr;
                                legendArray[6] = corrStr;
                                legendArray[7] = testLabel;
                                legendArray[8] = testValStr;
                                legendArray[9] = critValStr;
                                legendArray[10] = nDCriticalStr;
                                break;
                            default:
                                legendArray = null;
                                break;
                        }
                        return;

                    }
                }
                else
                {
                    // The censored branch runs only when non-detects are present and the library
                    // accepts the data for this plot. Otherwise control reaches the null result
                    // below.
                    if (n3 > 0 && ProLib.Test.can_Plot_Exclude_NDs_Censored_Log_QQ(n, temp, detectTemp))
                    {
                        n2 = 0;
                        // Quantiles are computed over all n sorted values, then only rows flagged
                        // 1 are copied, in sorted order, into arrays of length n1. For example, n
                        // = 5 with flags 0,1,0,1,1 keeps positions 1, 3 and 4. This requires the
                        // count of flag-1 entries to equal n1.
                        double[] xTemp = ProLib.GOF.get_Full_QQ_Log_X_Array(n);
                        double[] yTemp = ProLib.GOF.get_Full_QQ_Log_Y_Array(n, dataV);
                        // min_X_Val is the negated minimum of the full quantile set and is shown
                        // in the legend.
                        min_X_Val = -ProLib.GStat.calc_Minimum(n, xTemp);

                        xArray = new double[n1];

                        yArray = new double[n1];

                        for (int i = 0; i < n; i++)
                        {
                            if (detectTemp[i] == 1)
                            {
                                xArray[n2] = xTemp[i];
                                yArray[n2] = yTemp[i];
                                n2++;
                            }
                        }

                        // The fit, mean and sd all use only the kept detect points, so the
                        // legend's mean and sd describe the log detects, not the whole sample.
                        slope = ProLib.GOF.calc_Censored_Data_QQ_Slope(n1, xArray, yArray);
                        intercept = ProLib.GOF.calc_Censored_Data_QQ_Intercept(n1, xArray, yArray);
                        corrCoeff = ProLib.GOF.calc_Censored_Data_QQ_Correlation_Coefficient(n1, xArray, yArray);

                        mean = ProLib.GStat.calc_Mean(n1, yArray);
                        sd = ProLib.GStat.calc_Standard_Deviation(n1, mean, yArray);

                        // The test choice works as in the uncensored branch, applied to the log
                        // detects in yArray.
                        if (sw_Flag == true && n1 > 2 && n1 <= 50)
                        {
                            NDFlag = 1;
                            testLabel = "Shapiro-Wilk Test";

                            ProLib.GOF.Derive_Shapiro_Wilk(n1, yArray, out approxVal, out pVal);

                            critVal = ProLib.GOF.calc_Shapiro_Wilk_Critical(n1, conf_Crit);
                            y = ProLib.GOF.calc_Shapiro_Wilk_Test(n1, yArray);


                            xStatStr = "Exact Test Statistic = " + ProLib.SForm.get_Format_F3_String(y);
                            if (double.IsNaN(y) || double.IsNaN(critVal))
                            {
                                if (double.IsNaN(pVal))
                                {
                                    pValStr = "";
                                }
                                else if (pVal >= pLevel)
                                {
                                    pValStr = "Data Appear Lognormal";
                                }
                                else
                                {
                                    pValStr = "Data Not Lognormal";
                                }
                            }
                            else 
                            if (y >= critVal)
                            {
                                pValStr = "Data Appear Lognormal";
                            }
                            else
                            {
                                pValStr = "Data Not Lognormal";
                            }

                            pLevel = 1.0 - conf_Crit;
                            nDCriticalStr = "Critical Value(" + pLevel.ToString("F2") + ") = " + ProLib.SForm.get_Format_F3_String(critVal);                    
                        }
                        else if (sw_Flag == true && n1 > 2 && n1 < 2001)
                        {
                            NDFlag = 2;
                            ProLib.GOF.Derive_Shapiro_Wilk(n1, yArray, out approxVal, out pVal);

                            testLabel = "Shapiro-Wilk Test";

                            ProLib.GOF.Derive_Shapiro_Wilk(n1, yArray, out approxVal, out pVal);

                            testValStr = "Approx. Test Value = " + ProLib.SForm.get_Format_F3_String(approxVal);
                            pValStr = "p-Value = " + ProLib.SForm.get_Format_F3_String(pVal);

                            if (double.IsNaN(pVal))
                            {
                                nDCriticalStr = "";
                            }
                            else if (pVal >= pLevel)
                            {
                                nDCriticalStr = "Data Appear Lognormal";
                            }
                            else
                            {
                                nDCriticalStr = "Data Not Lognormal";
                            }
                        }
                        else
                        {
                            NDFlag = 3;

                            critVal = ProLib.GOF.calc_Lilliefors_Critical(n1, conf_Crit);
                            approxVal = ProLib.GOF.calc_Lilliefors_Test(n1, yArray);

                            testLabel = "Lilliefors Test";

                            testValStr = "Test Statistic = " + ProLib.SForm.get_Format_F3_String(approxVal);
                            nDCriticalStr = "";

                            // If the statistic or the critical value is NaN, the verdict stays
                            // empty.
                            if (double.IsNaN(approxVal) || double.IsNaN(critVal))
                            {
                                if (double.IsNaN(pVal))
                                {
                                    nDCriticalStr = "";
                                }
                            }
                            else if (critVal >= approxVal)
                            {
                                nDCriticalStr = "Data Appear Lognormal";
                            }
                            else
                            {
                                nDCriticalStr = "Data Not Lognormal";
                            }

                            pLevel = 1.0 - conf_Crit;
                            critValStr = "Critical Value(" + pLevel.ToString("F2") + ") = " + ProLib.SForm.get_Format_F3_String(critVal);
                        }

                        // x is the non-detect count. With n = 20 and 12 detects it is 8, which
                        // gives "Percent NDs = 40%".
                        x = n - n1;
                        percentND = 100.0 * x / n;
                        percentNDStr = "Percent NDs = " + percentND.ToString("F0") + "%";
                        meanStr = "Mean = " + mean.ToString("F4");
                        sdStr = "Sd = " + sd.ToString("F4");
                        slopeStr = "Slope = " + slope.ToString("F4");
                        interceptStr = "Intercept = " + intercept.ToString("F4");
                        corrStr = "Correlation, R = " + corrCoeff.ToString("F4");

                        // Each layout gains a closing "Distribution Test Suspect" line when
                        // non-detects reach 50% or the total count is 9 or fewer. So 40% of 20
                        // values keeps the base size, while 50% of 20, or any total of 9 or fewer,
                        // adds the warning.
                        switch (NDFlag)
                        {
                            case 1:
                                if (percentND < 50 && n > 9) legendArray = new string[16];
                                else
                                {
                                    legendArray = new string[17];
                                    legendArray[16] = "Distribution Test Suspect";
                                }
                                // The first ten lines are the same in all three layouts; only the
                                // lines after testLabel differ by test.
                                legendArray[0] = "Total Number of Data = " + n.ToString();
                                legendArray[1] = "Number of Detects = " + n1.ToString();
                                legendArray[2] = "Minimum Censored Quamtile = " + ProLib.SForm.get_String(false, min_X_Val).Trim();
                                legendArray[3] = percentNDStr;
                                legendArray[4] = "Max DL = " + ProLib.SForm.get_String(false, maxND).Trim();
                                legendArray[5] = "Meanx of Detects = " + ProLib.SForm.get_String(false, mean).Trim();
                                legendArray[6] = "Stdvx of Detects = " + ProLib.SForm.get_String(false, sd).Trim();
                                legendArray[7] = "Slope = " + ProLib.SForm.get_String(false, slope).Trim();
                                legendArray[8] = "Intercept = " + ProLib.SForm.get_String(false, intercept).Trim();
                                legendArray[9] = "Correlation, R = " + ProLib.SForm.get_String(false, corrCoeff).Trim();
                                legendArray[10] = testLabel;
                                legendArray[11] = xStatStr;
                                legendArray[12] = nDCriticalStr;
                                legendArray[13] = pValStr;
                                legendArray[14] = "Approx. Test Value = " + ProLib.SForm.get_Format_F3_String(approxVal);
                                legendArray[15] = "p-Value = " + ProLib.SForm.get_String(false, pVal).Trim();
                                break;
                            case 2:
                                if (percentND < 50 && n > 9) legendArray = new string[14];
                                else
                                {
                                    legendArray = new string[15];
                                    legendArray[14] = "Distribution Test Suspect";
                                }
                                legendArray[0] = "Total Number of Data = " + n.ToString();
                                legendArray[1] = "Number of Detects = " + n1.ToString();
                                legendArray[2] = "Minimum Censored Quamtile = " + ProLib.SForm.get_String(false, min_X_Val).Trim();
                                legendArray[3] = percentNDStr;
                                legendArray[4] = "Max DL = " + ProLib.SForm.get_String(false, maxND).Trim();
                                legendArray[5] = "Meanx of Detects = " + ProLib.SForm.get_String(false, mean).Trim();
                                legendArray[6] = "Stdvx of Detects = " + ProLib.SForm.get_String(false, sd).Trim();
                                legendArray[7] = "Slope = " + ProLib.SForm.get_String(false, slope).Trim();
                                legendArray[8] = "Intercept = " + ProLib.SForm.get_String(false, intercept).Trim();
                                legendArray[9] = "Correlation, R = " + ProLib.SForm.get_String(false, corrCoeff).Trim();
                                legendArray[10] = testLabel;
                                legendArray[11] = testValStr;
                                legendArray[12] = nDCriticalStr;
                                legendArray[13] = "p-Value = " + ProLib.SForm.get_String(false, pVal).Trim();
                                break;
                            case 3:
                                if (percentND < 50 && n > 9) legendArray = new string[14];
                                else
                                {
                                    legendArray = new string[15];
                                    legendArray[14] = "Distribution Test Suspect";
                                }
                                legendArray[0] = "Total Number of Data = " + n.ToString();
                                legendArray[1] = "Number of Detects = " + n1.ToString();
                                legendArray[2] = "Minimum Censored Quamtile = " + ProLib.SForm.get_String(false, min_X_Val).Trim();
                                legendArray[3] = percentNDStr;
                                legendArray[4] = "Max DL = " + ProLib.SForm.get_String(false, maxND).Trim();
                                legendArray[5] = "Meanx of Detects = " + ProLib.SForm.get_String(false, mean).Trim();
                                legendArray[6] = "Stdvx of Detects = " + ProLib.SForm.get_String(false, sd).Trim();
                                legendArray[7] = "Slope = " + ProLib.SForm.get_String(false, slope).Trim();
                                legendArray[8] = "Intercept = " + ProLib.SForm.get_String(false, intercept).Trim();
                                legendArray[9] = "Correlation, R = " + ProLib.SForm.get_String(false, corrCoeff).Trim();
                                legendArray[10] = testLabel;
                                legendArray[11] = testValStr;
                                legendArray[12] = critValStr;
                                legendArray[13] = nDCriticalStr;
                                break;
                            default:
                                legendArray = null;
                                break;
                                
                        }
                        return;
                    }
                }
                // This line is reached when no branch produced a plot: too few values, data that
                // cannot be log-transformed, or data the censored check rejects.
                xArray = null;
                yArray = null;
            }
            // Only the failure paths reach this line, since both plotting branches return early.
            legendArray = null;

        }
        #endregion GOF_WND_Censored_Lognormal

        #region GOF_wNDs_Statistics

        /// <summary>
        /// Produces a text report in a new output window. The header is written first, then one
        /// body section per entry returned by dal, all through the same IOutputFormatter, and the
        /// window is shown only after the last entry.
        /// </summary>
        public void GOF_wNDs_Statistics(ISelectedData selectedData)
        {
            Output wnd = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "GOF_Stats_wND");

            IOutputFormatter outputF = (IOutputFormatter)wnd;

            GOF_wNDs_Statistics_Header(outputF);

            int[] AXs = selectedData.GetXSelectedColIndices();
            int[] ALs = selectedData.GetDetectColIndices();

            object[] DataS;
            object[] DetectS;

            String[] MaxLength;
            String[] AnalysisEntitles = null;
            String AnalysisEntitle = "";

            int gCol = selectedData.GetGroupColVar();

            // The fifth output fills MaxLength, which is used only as the label suffix below. With
            // a group column it appears in parentheses, so "Zinc" and "A" give "Zinc (A)".
            dal.GetData(AXs, ALs, gCol, out DataS, out DetectS, out AnalysisEntitles, out MaxLength, true);

            for (int i = 0; i < DataS.Length; i++)
            {
                double[] dataArray = (double[])DataS[i];
                double[] detectArray = (double[])DetectS[i];

                AnalysisEntitle = AnalysisEntitles[i] + (gCol == -1 ? "" : " (") +
                                  MaxLength[i] + (gCol == -1 ? "" : ")");
                GOF_wNDs_Statistics_Body(AnalysisEntitle, dataArray, detectArray, outputF);
            }
            wnd.Show();

            LogMessage.LogInformation("Goodness-of-Fit Statistics for Detected data with Non-Detects Generated!");

        }

        /// <summary>
        /// Writes the report title, the option section and a closing blank heading. Each PrintLine
        /// call sends two cells with sizes 3 and 9, right-justifying the first and left-justifying
        /// the second.
        /// </summary>
        private void GOF_wNDs_Statistics_Header(IOutputFormatter outputF)
        {
            Object[] arr = new Object[2];

            int[] size = { 3, 9 };

            FontStyle[] styleB = { FontStyle.Bold, FontStyle.Bold };
            // A new FontStyle array holds FontStyle.Regular in both slots. The option lines
            // therefore print plain, while the two title lines use the bold styles.
            FontStyle[] style = new FontStyle[2];

            Color[] colorB = { Color.Black, Color.Black };
            Color[] color = { Color.Black, Color.Black };

            char[] just = { 'r', 'l' };

            arr[0] = "";
            arr[1] = "Goodness-of-Fit Test Statistics for Data Sets with Non-Detects";
            outputF.PrintLine(arr, size, styleB, colorB, just);


            arr[0] = "User Selected Options";
            arr[1] = "";
            outputF.PrintLine(arr, size, styleB, color, just);

            // This header line carries the program label and the library's date and time string.
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + ProLib.SForm.Date_Time_String);



            arr[0] = "From File   ";
            arr[1] = pathName;
            outputF.PrintLine(arr, size, style, color, just);

            arr[0] = "Full Precision   ";
            // The value is cast straight from the shared option table, so the key must hold a
            // bool.
            arr[1] = ((bool)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
            outputF.PrintLine(arr, size, style, color, just);

            // This report reads its confidence coefficient from its own option key, separate from
            // the key the plot uses.
            double ccStat = (double)varValTable[VAR.d_GOF_STATS_WND_CC];


            arr[0] = "Confidence Coefficient   ";
            arr[1] = ProLib.SForm.get_String(false, ccStat).Trim();
            outputF.PrintLine(arr, size, style, color, just);

            // The empty heading closes the header section before the per-entry bodies are printed.
            outputF.PrintHeading("", 12, Color.Black);
        }

        #endregion GOF_wNDs_Statistics


    }
}
