/*
 * Builds gamma Q-Q plot windows for censored data: nondetects shape the theoretical quantiles, but
 * only detected points are drawn. GOF_WND_Censored_Gamma pulls each selected variable from the
 * data layer, can split it by the selected group items, and hands each sample to
 * GOF_WND_Censored_Gamma_Results. That method sorts the sample and computes gamma quantiles. It
 * fits a line to the detected pairs, runs an Anderson-Darling or Kolmogorov-Smirnov test on the
 * detects, and returns x/y arrays plus legend lines, or nulls when the sample can't be plotted.
 * Grouping, regression line, confidence coefficient and test choice are read from the shared
 * varValTable on each call.
 */
using System;
using System.Windows.Forms;

using ProLib;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;


using Cell = FarPoint.Win.Spread.Cell;
using ComboBox = System.Windows.Forms.ComboBox;
namespace LorriRa
{
    public partial class Formatter
    {
        #region Censored_Gamma_Ordered_Data_Plot

        /// <summary>
        /// Makes one graph per selected variable. In grouped mode each graph overlays every
        /// selected group item for that variable; otherwise each returned variable vector gets its
        /// own graph, labelled with its group item when a group column is given. Samples that yield
        /// no points are logged as warnings and the loop carries on.
        /// </summary>
        public void GOF_WND_Censored_Gamma(ISelectedData selectedData)
        {
            #region Temporary Storage
            // Grouped output needs this setting on and a selected group column (group_col >= 0);
            // if either is missing, the non-grouped path runs even when the flag is set.
            bool group_flag = (bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Gamma_GRP_FLAG];
            // Passed through to the plot to choose whether the regression line is drawn.
            bool plot = (bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Gamma_REGRESS_LINE];
            #endregion

            int group_col = selectedData.GetGroupColVar();
            int[] x_vars = selectedData.GetXSelectedColIndices();
            int[] detect_vars = selectedData.GetDetectColIndices();

            string graphTitle = "";
            string messageTitle = "Theoretical Quantiles of Gamma Distribution\r\nOnly Quantiles for Detects Displayed";
            string statLegend = "";

            String mainLegend = "Gamma Q-Q Plot for ";
            String testDesc = "\nStatistics Displayed using Censored Quantiles and Detected Data";
            
            string[] legendArray;
            string[] x_head = null;
            string[] group_items = null;

            double[] xArray;
            double[] yArray;
            object[] xV = null;
            object[] yV = null;
            object[] detectV = null;

            object[] dataV = null;
            object[] dataDetectV = null;

            AnalysisStudy aStudy = null;
            String cGroup;

            if (group_flag == true && group_col >= 0)
            {
                #region Gamma Censored Grouped

                String[] grp_col_items;
                String[] selected_items;

                grp_col_items = null;
                selected_items = selectedData.GetSelectedGroupItems();

                // The -1 group argument asks for whole columns, so dataV and dataDetectV hold one
                // full vector per variable; splitting by group happens below through MatVec and
                // the group column values.
                dal.GetData(x_vars, detect_vars, -1, out dataV, out dataDetectV, out x_head, out group_items, true);
                dal.GetGroupColumn(group_col, out grp_col_items, out cGroup);

                int total_vars = dataV.Length;
                int total_selects = selected_items.Length;
                int var_index, grp_index;

                double[] groupData;
                double[] groupDetect;

                for (var_index = 0; var_index < total_vars; var_index++)
                {
                    groupData = (double[])dataV[var_index];
                    groupDetect = (double[])dataDetectV[var_index];

                    // Fresh per-variable arrays with one slot per selected group item, so slot
                    // grp_index lines up with selected_items[grp_index] when the plot pairs series
                    // with labels.
                    xV = new Object[total_selects];
                    yV = new Object[total_selects];
                    detectV = new Object[total_selects];

                    aStudy = new AnalysisStudy();

                    statLegend = mainLegend + x_head[var_index] + testDesc;
                    graphTitle = x_head[var_index];

                    for (grp_index = 0; grp_index < total_selects; grp_index++)
                    {
                        // Data and detect vectors are filtered by the same group item against the
                        // same group column, so the two reduced vectors keep matching positions.
                        double[] netgroupData = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(groupData.Length, selected_items[grp_index], grp_col_items, groupData);
                        double[] netgroupDetect = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(groupDetect.Length, selected_items[grp_index], grp_col_items, groupDetect);

                        
                        GOF_WND_Censored_Gamma_Results(netgroupData, netgroupDetect, out xArray, out yArray, out legendArray);

                        // A null or empty point set leaves that group's slots null, and that group
                        // gets no title or messages in aStudy, so the study lists only groups that
                        // produced points.
                        if (xArray == null || xArray.Length == 0 || legendArray == null)
                        {
                            LogMessage.LogWarning("Encountered problems with data Variable " + x_head[var_index] + " in: " + selected_items[grp_index] + ". Check the data!");
                            xV[grp_index] = null;
                            yV[grp_index] = null;

                        }
                        else
                        {
                            xV[grp_index] = xArray;
                            yV[grp_index] = yArray;

                            if (legendArray != null)
                            {
                                aStudy.AddTitle(selected_items[grp_index]);
                                for (int i = 0; i < legendArray.Length; i++)
                                {
                                    aStudy.AddMessage(legendArray[i]);
                                }

                            }
                        }
                    } // Total Selected Group Loop.

                    // One window per variable, built after every group is processed so the plot
                    // receives all group series at once.
                    Graph wnd1 = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Censored Gamma");
                    GraphicsClassGOF_Plot graph = new GraphicsClassGOF_Plot(wnd1.Chart1, statLegend, messageTitle,
                    graphTitle, selected_items, plot, aStudy, xV, yV, detectV);
                    wnd1.Show();
                    LogMessage.LogInformation("GOF Censored Gamma Graph Completed!");
                }
                // Returns so the non-grouped section below does not also run.
                return;
                #endregion
            } // End of Group Gamma Data.

            #region Non-Grouped Data
            // Here the group column is passed to GetData, which fills group_items with one label
            // per returned vector; that label is joined to the variable name below.
            dal.GetData(x_vars, detect_vars, group_col, out dataV, out dataDetectV, out x_head, out group_items, true);
            // These single-slot arrays are created once, and slot 0 is overwritten on each pass of
            // the loop before a new graph is built.
            xV = new Object[1];
            yV = new Object[1];
            detectV = new Object[1];
            String[] temp_group = new String[1];

            for (int var_index = 0; var_index < dataV.Length; var_index++)
            {

                double[] detectData = (double[])dataV[var_index];
                double[] detectDetect = (double[])dataDetectV[var_index];

                #region Stuff Group Item Strings into x_head

                // Example: variable "Lead" with group item "Site A" gives "Lead (Site A)"; when
                // group_col is -1 the parentheses are dropped and group_items[var_index] follows
                // the name directly.
                temp_group[0] = x_head[var_index] + (group_col == -1 ? "" : " (") + group_items[var_index] + (group_col == -1 ? "" : ")");

                #endregion

                GOF_WND_Censored_Gamma_Results(detectData, detectDetect, out xArray, out yArray, out legendArray);
                
                // The study is filled before the point check but is only shown when points exist.
                aStudy = new AnalysisStudy();
                aStudy.AddTitle(temp_group[0]);

                if (legendArray != null)
                {
                    for (int i = 0; i < legendArray.Length; i++)
                    {
                        aStudy.AddMessage(legendArray[i]);

                    }

                }

                // Unlike the grouped path, a null legend alone does not block the graph here; only
                // missing points do.
                if (xArray == null || xArray.Length == 0)
                {
                    LogMessage.LogWarning("Encountered problems with data in: " + temp_group[0] + ". Check the data!");
                }
                else
                {
                    xV[0] = xArray;
                    yV[0] = yArray;
                    statLegend = mainLegend + temp_group[0] + testDesc;
                    graphTitle = temp_group[0];

                    Graph wnd1 = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Censored Gamma");
                    GraphicsClassGOF_Plot graph = new GraphicsClassGOF_Plot(wnd1.Chart1, statLegend, messageTitle,
                        graphTitle, temp_group, plot, aStudy, xV, yV);
                    wnd1.Show();
                    LogMessage.LogInformation("GOF Censored Gamma Graph Completed!");
                }

            } // End of For Loop.

            #endregion
        }

        /// <summary>
        /// Computes plot points and legend text for one sample whose data and detect arrays have
        /// the same length, with detects marked 1. All three outputs are null when the sample fails
        /// the gamma validity test or can't be plotted. With no nondetects, the work goes to
        /// GOF_FULL_Gamma_Results on the original dataArray.
        /// </summary>
        private void GOF_WND_Censored_Gamma_Results(double[] dataArray, double[] detectArray,
                                                                out double[] xArray, out double[] yArray,
                                                                out string[] legendArray)
        {
            #region Declarations

            double ConfCoef;
            double statCritical;
            bool adTest;
            double statValue;
            double offSet_D;

            double K_Theta_K;
            double K_Theta_Theta;
            double KStar;
            double ThetaStar;
            double minQuantSetToMean;

            String tempLeg, tempLeg1, tempLeg2, tempLeg3, tempLeg4, tempLeg5;
            String tempLeg6, tempLeg7, tempLeg8, tempLeg9, tempLeg10;
            #endregion

            #region Setting Computed Values / Initializing

            int numDetects = 0;

            int length;
            int numNonDetects;

            #endregion

            #region VarValTable Settings

            ConfCoef = (double)varValTable[VAR.d_GOF_WND_EXCLUDE_NDS_CENSORED_Gamma_CC];
            adTest = (bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Gamma_AD_TEST];

            #endregion

            #region Settings

            // Significance level shown in the critical-value label: ConfCoef 0.95 gives 0.05,
            // printed as "Critical Value(0.05)".
            offSet_D = 1.0 - ConfCoef;

            #endregion

            double[] FixdataArray;
            double[] TempdetectArray;
            double[] FixdetectArray;

            //detectArray is already fixed to be set to 1 instead of boolean value when you get here.
            FixdataArray = PStat.get_Data_Fix_Data_Array(dataArray.Length, dataArray, detectArray);
            TempdetectArray = PStat.get_Data_Fix_Detect_Array(dataArray.Length, dataArray, detectArray);

            length = FixdataArray.Length;

            double[] DetectArray;
            DetectArray = NDStat.get_Detection_Array(length, FixdataArray, TempdetectArray);

            if (DetectArray == null)
            {
                numDetects = 0;
            }
            else
            {
                numDetects = DetectArray.Length;
            }

            numNonDetects = NDStat.get_Nondetect_Count(length, TempdetectArray);

            double PercentND;
            // Truncated to a whole percent first: 3 nondetects of 7 gives 42.857, stored as 42.
            // The censored branch recomputes it without truncation before the legend uses it.
            PercentND = (int)(100.0 * numNonDetects / length);
            FixdetectArray = TempdetectArray;

            // Values and detect flags are sorted together so positions stay paired; the quantile
            // arrays built below are indexed by these sorted positions.
            Sort.DualSortDataOnly(0, (length - 1), FixdataArray, FixdetectArray);

            #region XMin YMin Checks
            if (numNonDetects > 0)
            {
                NDStat.calc_Minimum_Nondetect(length, FixdataArray, FixdetectArray);
                NDStat.calc_Maximum_Nondetect(length, FixdataArray, FixdetectArray);
            }
            #endregion

            if (Test.Not_Valid_Gamma_Data_With_NDS(length, FixdataArray, FixdetectArray) == true)
            {
                xArray = null;
                yArray = null;
                PercentND = 0;
                legendArray = null;

                return;
            }
            else if (numNonDetects == 0 && Test.can_Plot_Censored_Gamma_QQ(length, FixdataArray, FixdetectArray) == true)
            {
                xArray = null;
                yArray = null;

                GOF_FULL_Gamma_Results(dataArray, out xArray, out yArray, out legendArray);
                return;
            }
            else if (numNonDetects > 0 && Test.can_Plot_Censored_Gamma_QQ(length, FixdataArray, FixdetectArray) == true)
            {
                int i;
                int pass = 0;

                // Quantiles are computed over the whole sample, nondetects included, so each
                // detect's plotting position reflects its rank among all values.
                double[] xQuants = GOF.get_Full_QQ_Gamma_X_Array(length, FixdataArray);
                double[] yQuants = GOF.get_Full_QQ_Gamma_Y_Array(length, FixdataArray);

                xArray = new double[numDetects];
                yArray = new double[numDetects];

                
                // Smallest theoretical quantile over the full sample, reported as "Minimum
                // Censored Quamtile".
                minQuantSetToMean = GStat.calc_Minimum(length, xQuants);

                // Keeps only pairs at positions flagged 1.0, packing them from index 0 in sorted
                // order into arrays sized from DetectArray's length.
                for (i = 0; i < length; i++)
                {
                    if (FixdetectArray[i] == 1.0)
                    {
                        xArray[pass] = xQuants[i];
                        yArray[pass] = yQuants[i];
                        pass++;
                    }
                }

                double wMean = GStat.calc_Mean(numDetects, DetectArray);

                // Line fit and correlation use only the detected pairs.
                double slope = GOF.calc_Censored_Data_QQ_Slope(numDetects, xArray, yArray);
                double intercept = GOF.calc_Censored_Data_QQ_Intercept(numDetects, xArray, yArray);
                double correlation = GOF.calc_Censored_Data_QQ_Correlation_Coefficient(numDetects, xArray, yArray);


                // Gamma shape (k hat) and scale estimates come from detects only; k hat also feeds
                // the critical-value lookups below.
                K_Theta_K = GAM.calc_K_Hat(numDetects, DetectArray);
                K_Theta_Theta = GAM.calc_Theta_Hat(wMean, K_Theta_K);

                KStar = GAM.calc_K_Star(numDetects, K_Theta_K);
                ThetaStar = GAM.calc_Theta_Star(wMean, K_Theta_K);


                // adTest selects Anderson-Darling, otherwise Kolmogorov-Smirnov; both statistics
                // are computed on DetectArray alone.
                if (adTest == true)
                {
                    statCritical = GOF.calc_Anderson_Darling_Critical_Value(numDetects, ConfCoef, K_Theta_K);
                    statValue = GOF.calc_Anderson_Darling_A_Square_Value(numDetects, DetectArray);

                    tempLeg = "Anderson-Darling Test";
                    tempLeg2 = "Test Statistic = " + statValue.ToString("F3");
                }
                else
                {
                    statCritical = GOF.calc_Kolmogorov_Smirnov_Critical_Value(numDetects, ConfCoef, K_Theta_K);
                    statValue = GOF.calc_Kolmogorov_Smirnov_D_Value(numDetects, DetectArray);

                    tempLeg = "Kolmogorov-Smirnov Test";
                    tempLeg2 = "Test Statistic = " + statValue.ToString("F3");
                }

                offSet_D = (1.0 - ConfCoef);
                tempLeg3 = "Critical Value(" + offSet_D.ToString("F2") + ") = " + statCritical.ToString("F3");

                // If either value is NaN, the verdict line stays empty. Otherwise a statistic
                // below the critical value reads as gamma distributed: 0.412 against 0.735 gives
                // "Data appear Gamma Distributed". Equality counts as not gamma.
                if (Double.IsNaN(statValue) == true || Double.IsNaN(statCritical) == true)
                {
                    tempLeg4 = "";
                }
                else if (statValue < statCritical)
                {
                    tempLeg4 = "Data appear Gamma Distributed";
                }
                else
                {
                    tempLeg4 = "Data not Gamma Distributed";
                }

                PercentND = 100.0 * numNonDetects / length;

                tempLeg1 = "Percent NDs = " + PercentND.ToString("F0") + "%";

                tempLeg5 = "Mean of Detects = " + wMean.ToString("F4");
                tempLeg6 = "k hat of Detects = " + K_Theta_K.ToString("F4");
                tempLeg7 = "theta hat of Detects = " + K_Theta_Theta.ToString("F4");
                tempLeg8 = "Slope = " + slope.ToString("F4");
                tempLeg9 = "Intercept = " + intercept.ToString("F4");
                tempLeg10 = "Correlation, R = " + correlation.ToString("F4");


            }   // End of if statement.
            else
            {
                xArray = null;
                yArray = null;
                PercentND = 0;
                minQuantSetToMean = 0.0;

                legendArray = null;
                return;
            }


            // Half or more nondetects, or 9 or fewer values, adds a 16th line marking the test as
            // suspect. Example: 8 values with 2 nondetects (25%) still get 16 lines because length
            // is not above 9.
            if (PercentND < 50 && length > 9)
            {
                legendArray = new string[15];
            }
            else
            {
                legendArray = new string[16];
                legendArray[15] = "Distribution Test Suspect";
            }

            // Legend order is fixed: counts, minimum quantile, percent NDs, detect estimates, fit
            // results, then test name, statistic, critical value and verdict.
            legendArray[0] = "Total Number of Data = " + length.ToString();
            legendArray[1] = "Number of Detects = " + numDetects.ToString();
            legendArray[2] = "Number of NonDetects = " + numNonDetects.ToString();
            legendArray[3] = "Minimum Censored Quamtile = " + SForm.get_String(false, minQuantSetToMean).Trim();
            legendArray[4] = tempLeg1;
            legendArray[5] = tempLeg5;
            legendArray[6] = tempLeg6;
            legendArray[7] = tempLeg7;
            legendArray[8] = tempLeg8;
            legendArray[9] = tempLeg9;
            legendArray[10] = tempLeg10;
            legendArray[11] = tempLeg;
            legendArray[12] = tempLeg2;
            legendArray[13] = tempLeg3;
            legendArray[14] = tempLeg4;



        }   // End of statement.


        #endregion
    }
}
