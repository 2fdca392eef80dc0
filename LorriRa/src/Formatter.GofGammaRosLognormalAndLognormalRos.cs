/*
 * Builds goodness-of-fit Q-Q plots for data with nondetects, after the nondetects are replaced by
 * regression-on-order-statistics estimates. It covers three cases: gamma-ROS estimates tested for
 * lognormality, lognormal-ROS estimates tested for normality, and lognormal-ROS estimates plotted
 * against gamma quantiles. Each public method reads its options from varValTable and pulls value
 * and detect columns through dal. For each variable, and in group mode for each group item, it
 * calls a private results method that returns Q-Q x and y arrays, the imputed-point array and
 * legend lines. Those go into an AnalysisStudy and a GraphicsClassGOF_Plot on a new graph window,
 * one window per variable.
 */
using System;
using DravoTec.WinForms;
using ProLib;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Computes one lognormal Q-Q plot and its legend for a single value/detect pair.
        /// Nondetects are imputed with the gamma ROS routines, the imputed sample is
        /// log-transformed, and a normality test on the logs picks one of three legend layouts.
        /// Invalid data, input that cannot be log-transformed, or imputed values that cannot be
        /// logged all give the same result: empty xArray and yArray, and null dxyArray and
        /// legendArray. Callers detect that case by the zero x length.
        /// </summary>
        private void GOF_WND_GROS_Lognormal_Results(double[] dataArray, double[] detectArray,
                                out double[] xArray, out double[] yArray, out double[] dxyArray,
                                                        out string[] legendArray)
        {
            int n;
            int legendIndex = 0;
            double[] dataFixDataArray;
            double[] dataFixDetectArray;
            double[] data;
            // q comes from the options table for this window, and 1 - q is printed as alpha beside
            // the critical value; for example q = 0.95 gives the label Critical Val(0.05).
            double q = (double)this.varValTable[VAR.d_GOF_WND_GROS_LOG_CC];
            // With this option on, Shapiro-Wilk is used for up to 2000 observations; with it off,
            // or for larger samples, Lilliefors is used.
            bool sw_test = (bool)this.varValTable[VAR.b_GOF_WND_GROS_LOG_SW_TEST];
            int mDataOrig = PStat.calc_Number_Observations(dataArray);
            // The working value and detect arrays are both derived from the raw pair using the raw
            // count. m, counted below on the derived value array, is the length used by every
            // later call, not mDataOrig.
            dataFixDataArray = PStat.get_Data_Fix_Data_Array(mDataOrig, dataArray, detectArray);
            dataFixDetectArray = PStat.get_Data_Fix_Detect_Array(mDataOrig, dataArray, detectArray);
            // find number of transformable observations
            int m = PStat.calc_Number_Observations(dataFixDataArray);
            // Validation runs first, so the ROS routines only see data that passes the
            // lognormal-with-nondetects check; failing data leaves data null and ends in the
            // empty-result branch.
            if (Test.Not_Valid_Lognormal_Data_With_NDS(m, dataFixDataArray, dataFixDetectArray))
            {
                data = null;
                dxyArray = null;
            }
            else if (Test.is_Log_Transformable(m, dataFixDataArray))
            {
                // data holds the detected values together with ROS estimates for the nondetects.
                // dxyArray is the companion array returned to callers, who pass it to the plot as
                // the third series list.
                data = ROS.get_ROS_Gamma_Estimated_Array(m, dataFixDataArray, dataFixDetectArray);
                dxyArray = ROS.get_ROS_Gamma_Estimated_DXY_Elements(m, dataFixDataArray, dataFixDetectArray);
            }
            else
            {
                data = null;
                dxyArray = null;
            }
            if (data != null)
            {
                // The imputed sample is checked again because every value, including the
                // estimates, is about to be logged; if any cannot be, the empty-result branch
                // below is taken.
                if (Test.is_Log_Transformable(m, data))
                {
                    // n counts nondetects in the derived detect array and is used only in the
                    // legend.
                    n = NDStat.get_Nondetect_Count(m, dataFixDetectArray);
                    // Sorts indices 0 to m - 1 with dxyArray passed alongside data, so both are
                    // reordered together before the Q-Q y values are built from the sorted sample.
                    Sort.dualsort(0, m - 1, data, dxyArray);

                    // Mean, sd and the Q-Q y values are all on the log scale, so the legend
                    // reports log-scale statistics; the x array depends only on m.
                    double[] logData = Transform.get_Log_Transformed_Array(m, data);
                    double mean = GStat.calc_Mean(m, logData);
                    double sd = GStat.calc_Standard_Deviation(m, mean, logData);
                    xArray = GOF.get_Full_QQ_Log_X_Array(m);
                    yArray = GOF.get_Full_QQ_Log_Y_Array(m, logData);

                    // Slope, intercept and correlation are computed from m and yArray only, not
                    // from xArray, and they appear only in the legend.
                    double slope = GOF.calc_Raw_QQ_Slope(m, yArray);
                    double intercept = GOF.calc_Raw_QQ_Intercept(m, yArray);
                    double correlation = GOF.calc_Raw_QQ_Correlation_Coefficient(m, yArray);

                    double w, p, alpha;
                    // zstar and pValue start as NaN and are filled only on the two Shapiro-Wilk
                    // branches; the Lilliefors layout never prints them.
                    double zstar = Double.NaN;
                    double pValue = Double.NaN;
                    string legend1, legend2, legend3, legend4;

                    // Test choice by sample size, with the option on. For m up to 50, the exact
                    // Shapiro-Wilk statistic is compared against a critical value, and the
                    // approximate statistic is also reported. For m from 51 to 2000, only the
                    // approximate statistic and p-value are shown. Otherwise Lilliefors is used.
                    // For example, m = 120 takes the second branch, and m = 2001 falls to
                    // Lilliefors.
                    if (sw_test && m <= 50)
                    {
                        legendIndex = 1;
                        legend3 = "Shapiro-Wilk Test";
                        w = GOF.calc_Shapiro_Wilk_Critical(m, q);
                        p = GOF.calc_Shapiro_Wilk_Test(m, logData);
                        legend1 = "Exact Test Value = " + SForm.get_Format_F3_String(p);
                        alpha = 1.0 - q;
                        // A NaN critical value prints N/A, with alpha at three decimals; otherwise
                        // alpha is shown at two decimals and w at three.
                        if (Double.IsNaN(w))
                            legend2 = "Critical Val(" + alpha.ToString("F3") + ") = N/A";
                        else
                            legend2 = "Critical Val(" + alpha.ToString("F2") + ") = " + SForm.get_Format_F3_String(w);

                        // No verdict is printed if either value is NaN. For Shapiro-Wilk the data
                        // pass when the statistic is at least the critical value; for example p =
                        // 0.93 against w = 0.90 gives the passing verdict.
                        if (Double.IsNaN(p) || Double.IsNaN(w))
                            legend4 = "";
                        else if (p >= w)
                            legend4 = "Data Appear Lognormal";
                        else
                            legend4 = "Data Not Lognormal";
                        // Run after the exact test so that layout 1 can also print the approximate
                        // statistic and its p-value.
                        GOF.Derive_Shapiro_Wilk(m, logData, out zstar, out pValue);
                    }
                    else if (sw_test && m < 2001)
                    {
                        // The approximate branch has no critical value or verdict; legend4 is left
                        // empty, and layout 2 has no slot for it anyway.
                        legendIndex = 2;
                        legend3 = "Shapiro-Wilk Test";
                        GOF.Derive_Shapiro_Wilk(m, logData, out zstar, out pValue);
                        legend1 = "Approx. Test Value = " + SForm.get_Format_F3_String(zstar);
                        legend2 = "p-Value = " + SForm.get_Format_F3_String(pValue);
                        legend4 = "";
                    }
                    else
                    {
                        legendIndex = 3;
                        legend3 = "Lilliefors Test";
                        // Lilliefors uses the same q as Shapiro-Wilk, so alpha is printed the same
                        // way below.
                        w = GOF.calc_Lilliefors_Critical(m, q);
                        p = GOF.calc_Lilliefors_Test(m, logData);
                        legend1 = "Test Value = " + SForm.get_Format_F3_String(p);
                        alpha = 1.0 - q;
                        if (Double.IsNaN(w))
                            legend2 = "Critical Val(" + alpha.ToString("F3") + ") = N/A";
                        else
                            legend2 = "Critical Val(" + alpha.ToString("F2") + ") = " + SForm.get_Format_F3_String(w);

                        // The Lilliefors rule is the reverse of Shapiro-Wilk: the data pass when
                        // the statistic does not exceed the critical value. For example, p = 0.08
                        // against w = 0.10 passes, and p = 0.12 fails.
                        if (Double.IsNaN(p) || Double.IsNaN(w))
                            legend4 = "";
                        else if (w >= p)
                            legend4 = "Data Appear Lognormal";
                        else
                            legend4 = "Data Not Lognormal";
                    }
                    // All three layouts share the same order: n, nondetect count, mean, sd, slope,
                    // intercept and correlation, then the test name, the statistic line and the
                    // critical-value or p-value line. Layout 1 has 13 entries (adding the verdict,
                    // approximate statistic and p-value), layout 2 has 10 (no verdict), and layout
                    // 3 has 11 (with the verdict).
                    switch (legendIndex)
                    {
                        case 1:
                            legendArray = new string[13];
                            legendArray[0] = "n = " + m.ToString();
                            legendArray[1] = "Number of NDs = " + n.ToString();
                            // Numbers are passed through SForm.get_String with false as the first
                            // argument, then trimmed before being joined to their labels.
                            legendArray[2] = "Mean = " + SForm.get_String(false, mean).Trim();
                            legendArray[3] = "Sd = " + SForm.get_String(false, sd).Trim();
                            legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                            legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                            legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();
                            legendArray[7] = legend3;
                            legendArray[8] = legend1;
                            legendArray[9] = legend2;
                            legendArray[10] = legend4;
                            // The approximate statistic uses the fixed three-decimal formatter,
                            // while the p-value on the next line uses get_String.
                            legendArray[11] = "Approx. Test Value = " + SForm.get_Format_F3_String(zstar);
                            legendArray[12] = "p-Value = " + SForm.get_String(false, pValue).Trim();
                            break;

                        case 2:
                            legendArray = new string[10];
                            legendArray[0] = "n = " + m.ToString();
                            legendArray[1] = "Number of NDs = " + n.ToString();
                            legendArray[2] = "Mean = " + SForm.get_String(false, mean).Trim();
                            legendArray[3] = "Sd = " + SForm.get_String(false, sd).Trim();
                            legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                            legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                            legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();
                            legendArray[7] = legend3;
                            legendArray[8] = legend1;
                            legendArray[9] = legend2;
                            break;

                        case 3:
                            legendArray = new string[11];
                            legendArray[0] = "n = " + m.ToString();
                            legendArray[1] = "Number of NDs = " + n.ToString();
                            legendArray[2] = "Mean = " + SForm.get_String(false, mean).Trim();
                            legendArray[3] = "Sd = " + SForm.get_String(false, sd).Trim();
                            legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                            legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                            legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();
                            legendArray[7] = legend3;
                            legendArray[8] = legend1;
                            legendArray[9] = legend2;
                            legendArray[10] = legend4;
                            break;

                        // Every branch above sets legendIndex to 1, 2 or 3; the default arm sets
                        // legendArray to null.
                        default:
                            legendArray = null;
                            break;
                    }
                }
                else
                {
                    // Imputed values that cannot be log-transformed give the same empty result as
                    // invalid input, so callers skip the plot on xArray.Length == 0.
                    xArray = new double[0];
                    yArray = new double[0];
                    dxyArray = null;
                    legendArray = null;
                }
            }
            else
            {
                // Reached when validation failed or the derived data were not log-transformable;
                // dxyArray is reset here as well.
                xArray = new double[0];
                yArray = new double[0];
                dxyArray = null;
                legendArray = null;
            }
        }

        /// <summary>
        /// Builds a normal Q-Q plot for one value/detect pair after lognormal ROS imputation.
        /// Unlike the lognormal version, the imputed values themselves, not their logs, are tested
        /// and plotted, so mean and sd are on the original scale. The imputation runs only when the
        /// derived data pass the normal-with-nondetects check and are log-transformable; otherwise
        /// x and y come back empty, and dxyArray and legendArray null.
        /// </summary>
        private void GOF_WND_LROS_Normal_Results(double[] dataArray, double[] detectArray,
                                out double[] xArray, out double[] yArray, out double[] dxyArray,
                                                        out string[] legendArray)
        {
            int n;
            int legendIndex = 0;
            double[] dataFixDataArray;
            double[] dataFixDetectArray;
            double[] data;
            // These option keys belong to this window and are separate from the lognormal window's
            // keys, so the two plots can use different levels and tests.
            double q = (double)this.varValTable[VAR.d_GOF_WND_LROS_NORMAL_CC];
            bool sw_test = (bool)this.varValTable[VAR.b_GOF_WND_LROS_NORMAL_SW_TEST];
            int mDataOrig = PStat.calc_Number_Observations(dataArray);
            dataFixDataArray = PStat.get_Data_Fix_Data_Array(mDataOrig, dataArray, detectArray);
            dataFixDetectArray = PStat.get_Data_Fix_Detect_Array(mDataOrig, dataArray, detectArray);
            // find number of transformable observations
            int m = PStat.calc_Number_Observations(dataFixDataArray);
            NDStat.calc_Maximum_Nondetect(m, dataFixDataArray, dataFixDetectArray);
            legendArray = null;
            // Validation uses the normal-data check, but the log-transformable test on the derived
            // values still gates the ROS step that follows.
            if (Test.Not_Valid_Normal_Data_With_NDS(m, dataFixDataArray, dataFixDetectArray))
            {
                data = null;
                dxyArray = null;
            }
            else if (Test.is_Log_Transformable(m, dataFixDataArray))
            {
                // data receives the detected values plus lognormal-ROS estimates, and dxyArray its
                // companion array for the plot.
                data = ROS.get_ROS_Log_Estimated_Array(m, dataFixDataArray, dataFixDetectArray);
                dxyArray = ROS.get_ROS_Log_Estimated_DXY_Elements(m, dataFixDataArray, dataFixDetectArray);
            }
            else
            {
                data = null;
                dxyArray = null;
            }
            if (data != null)
            {
                // There is no second transformability check on this path, because the imputed
                // values are used without a log transform.
                n = NDStat.get_Nondetect_Count(m, dataFixDetectArray);
                // Sorting data and dxyArray together keeps them aligned before the Q-Q y array is
                // built from the sorted sample.
                Sort.dualsort(0, m - 1, data, dxyArray);
                // The x and y arrays come from the normal Q-Q helpers, with y built from the
                // sorted sample on its own scale.
                xArray = GOF.get_Full_QQ_Normal_X_Array(m);
                yArray = GOF.get_Full_QQ_Normal_Y_Array(m, data);

                // Mean and sd are on the original scale, as are the slope, intercept and
                // correlation computed from yArray.
                double mean = GStat.calc_Mean(m, data);
                double sd = GStat.calc_Standard_Deviation(m, mean, data);

                double slope = GOF.calc_Raw_QQ_Slope(m, yArray);
                double intercept = GOF.calc_Raw_QQ_Intercept(m, yArray);
                double correlation = GOF.calc_Raw_QQ_Correlation_Coefficient(m, yArray);

                double w, p, alpha;
                double zstar = Double.NaN;
                double pValue = Double.NaN;
                string legend1, legend2, legend3, legend4;

                // Same size thresholds as the lognormal version: exact Shapiro-Wilk for m up to
                // 50, approximate for 51 to 2000, and Lilliefors when m is larger or the option is
                // off.
                if (sw_test && m <= 50)
                {
                    legendIndex = 1;
                    legend3 = "Shapiro-Wilk Test";
                    w = GOF.calc_Shapiro_Wilk_Critical(m, q);
                    p = GOF.calc_Shapiro_Wilk_Test(m, data);
                    legend1 = "Exact Test Value = " + SForm.get_Format_F3_String(p);
                    alpha = 1.0 - q;
                    if (Double.IsNaN(w))
                        legend2 = "Critical Val(" + alpha.ToString("F3") + ") = N/A";
                    else
                        legend2 = "Critical Val(" + alpha.ToString("F2") + ") = " + SForm.get_Format_F3_String(w);

                    // Shapiro-Wilk passes when p >= w; a NaN in either value leaves the verdict
                    // empty.
                    if (Double.IsNaN(p) || Double.IsNaN(w))
                        legend4 = "";
                    else if (p >= w)
                        legend4 = "Data Appear Normal";
                    else
                        legend4 = "Data Not Normal";
                    // Fills zstar and pValue for the last two entries of layout 1.
                    GOF.Derive_Shapiro_Wilk(m, data, out zstar, out pValue);
                }
                else if (sw_test && m < 2001)
                {
                    legendIndex = 2;
                    legend3 = "Shapiro-Wilk Test";
                    // For m between 51 and 2000, only the approximate statistic and p-value are
                    // computed.
                    GOF.Derive_Shapiro_Wilk(m, data, out zstar, out pValue);
                    legend1 = "Approx. Test Value = " + SForm.get_Format_F3_String(zstar);
                    legend2 = "p-Value = " + SForm.get_Format_F3_String(pValue);
                    legend4 = "";
                }
                else
                {
                    legendIndex = 3;
                    legend3 = "Lilliefors Test";
                    w = GOF.calc_Lilliefors_Critical(m, q);
                    p = GOF.calc_Lilliefors_Test(m, data);
                    legend1 = "Test Value = " + SForm.get_Format_F3_String(p);
                    alpha = 1.0 - q;
                    if (Double.IsNaN(w))
                        legend2 = "Critical Val(" + alpha.ToString("F3") + ") = N/A";
                    else
                        legend2 = "Critical Val(" + alpha.ToString("F2") + ") = " + SForm.get_Format_F3_String(w);

                    // Lilliefors passes when w >= p, the reverse of the Shapiro-Wilk comparison.
                    if (Double.IsNaN(p) || Double.IsNaN(w))
                        legend4 = "";
                    else if (w >= p)
                        legend4 = "Data Appear Normal";
                    else
                        legend4 = "Data Not Normal";
                }
                // Layout sizes match the lognormal version: 13, 10 and 11 entries for layouts 1 to
                // 3, with the first seven entries identical in every layout.
                switch (legendIndex)
                {
                    case 1:
                        legendArray = new string[13];
                        legendArray[0] = "n = " + m.ToString();
                        legendArray[1] = "Number of NDs = " + n.ToString();
                        legendArray[2] = "Mean = " + SForm.get_String(false, mean).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, sd).Trim();
                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();
                        legendArray[7] = legend3;
                        legendArray[9] = legend1;
                        legendArray[8] = legend2;
                        legendArray[10] = legend4;
                        legendArray[11] = "Approx. Test Value = " + SForm.get_Format_F3_String(zstar);
                        legendArray[12] = "p-Value = " + SForm.get_String(false, pValue).Trim();
                        break;

                    case 2:
                        legendArray = new string[10];
                        legendArray[0] = "n = " + m.ToString();
                        legendArray[1] = "Number of NDs = " + n.ToString();
                        legendArray[2] = "Mean = " + SForm.get_String(false, mean).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, sd).Trim();
                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();
                        legendArray[7] = legend3;
                        legendArray[8] = legend1;
                        legendArray[9] = legend2;
                        break;

                    case 3:
                        legendArray = new string[11];
                        legendArray[0] = "n = " + m.ToString();
                        legendArray[1] = "Number of NDs = " + n.ToString();
                        legendArray[2] = "Mean = " + SForm.get_String(false, mean).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, sd).Trim();
                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, correlation).Trim();
                        legendArray[7] = legend3;
                        legendArray[8] = legend1;
                        legendArray[9] = legend2;
                        legendArray[10] = legend4;
                        break;

                    default:
                        legendArray = null;
                        break;
                }
            }
            else
            {
                // data is null only when one of the first two branches ran, and both already set
                // dxyArray to null, so only the plot arrays and legend are set here.
                xArray = new double[0];
                yArray = new double[0];
                legendArray = null;
            }
        }

        /// <summary>
        /// Draws lognormal Q-Q plots for each selected variable from the gamma-ROS results method.
        /// In group mode, each variable gets one window with one series per selected group item.
        /// Otherwise, each entry returned by dal gets its own window. Entries whose results are
        /// empty are logged as warnings and get no window.
        /// </summary>
        public void GOF_Gamma_ROS_Lognormal(ISelectedData selectedData)
        {
            // Group mode needs both the window's group flag and a non-negative group column index;
            // either one missing takes the ungrouped path.
            bool z_groupCheckBoxIsEnabled =
                (bool)this.varValTable[VAR.b_GOF_WND_GROS_LOG_GRP_FLAG];
            bool z_regressLine = (bool)this.varValTable[VAR.b_GOF_WND_GROS_LOG_REGRESS_LINE];
            Graph graph;
            int z_groupColVar = selectedData.GetGroupColVar();
            int[] z_xSelectedColIndices = selectedData.GetXSelectedColIndices();
            int[] z_detectColsIndices = selectedData.GetDetectColIndices();
            string z_xTitle = "";
            // The footer names the inverted-triangle marker for imputed nondetects; the main title
            // is assembled per variable from the two parts declared below.
            string z_xFooter = "Theoretical Quantiles (Standard Normal)"
                                + Environment.NewLine + "Imputed NDs Displayed with Inverted Triangle";
            string z_mainTitle = "";
            string z_mainTitle1 = "Lognormal Q-Q Plot for ";
            string z_mainTitle2 = "\nStatistics using ROS Gamma Imputed Estimates";
            string[] allVarsX;
            string[] allVarsColumnNames = null;
            string[] z_returnedXColumnsNames, z_groupcols, z_items;
            string[] z_legendArray;
            double[] z_x;
            double[] z_columnData;
            double[] z_detects;
            double[] z_columnDataValues;
            double[] z_xArray, z_yArray, z_dxyArray;
            object[] xArrays = null;
            object[] yArrays = null;
            object[] titlesArray1 = null;
            object[] titlesArray2 = null;
            object[] titlesArray3 = null;
            AnalysisStudy analysisStudy=null;
            string z_groupVariableName;
            int z_countSelectedXIndices;
            int groupElementsCount;

            if (z_groupCheckBoxIsEnabled && z_groupColVar >= 0)
            {
                z_groupcols = null;
                z_items = selectedData.GetSelectedGroupItems();
                // In group mode the columns are fetched with -1 as the group argument. Rows are
                // then split per group item using the group column fetched next.
                this.dal.GetData(z_xSelectedColIndices, z_detectColsIndices, -1,
                        out xArrays, out yArrays, out z_returnedXColumnsNames,
                            out allVarsColumnNames, true);

                this.dal.GetGroupColumn(z_groupColVar, out z_groupcols,
                                                    out z_groupVariableName);

                // One window is produced for each entry in xArrays; z_items fixes the number of
                // series slots in every window.
                z_countSelectedXIndices = xArrays.Length;
                groupElementsCount = z_items.Length;
                for (int i = 0; i < z_countSelectedXIndices; i++)
                {
                    // xArrays holds the value columns, and yArrays holds the matching detect
                    // columns at the same index.
                    z_columnData = (double[])xArrays[i];
                    z_columnDataValues = (double[])yArrays[i];
                    // New arrays are made for each variable. Slot k of titlesArray2, titlesArray3
                    // and titlesArray1 holds the x, y and imputed-point arrays for group item k.
                    // One AnalysisStudy collects the legends of every group in this window.
                    titlesArray2 = new object[groupElementsCount];
                    titlesArray3 = new object[groupElementsCount];
                    titlesArray1 = new object[groupElementsCount];
                    analysisStudy = new AnalysisStudy();

                    z_mainTitle = z_mainTitle1 + z_returnedXColumnsNames[i] + z_mainTitle2;
                    z_xTitle = z_returnedXColumnsNames[i];
                    for (int k = 0; k < groupElementsCount; k++)
                    {
                        // The value and detect columns are filtered by the same group item against
                        // the same group column, so the resulting subsets stay row-paired.
                        z_x = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(z_columnData.Length,
                                                                    z_items[k], z_groupcols, z_columnData);
                        z_detects = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(z_columnDataValues.Length,
                                                                    z_items[k], z_groupcols, z_columnDataValues);
                        this.GOF_WND_GROS_Lognormal_Results(z_x, z_detects, out z_xArray, out z_yArray,
                                                                out z_dxyArray, out z_legendArray);
                        // A failed group keeps its slots null, so the plot still gets one slot per
                        // entry of z_items, which is passed as the series labels; no title or
                        // legend is added for that group.
                        if (z_xArray == null || z_xArray.Length == 0 || z_legendArray == null)
                        {
                            LogMessage.LogWarning("Encountered problems with data Variable " + z_returnedXColumnsNames[i] +
                                                    " in: " + z_items[k] + ". Check the data!");
                            titlesArray2[k] = null;
                            titlesArray3[k] = null;
                        }
                        else
                        {
                            titlesArray2[k] = z_xArray;
                            titlesArray3[k] = z_yArray;
                            titlesArray1[k] = z_dxyArray;
                            if (z_legendArray != null)
                            {
                                // Each successful group adds its item name as a title followed by
                                // its legend lines, so the study lists groups in z_items order.
                                analysisStudy.AddTitle(z_items[k]);
                                for (int mm = 0; mm < z_legendArray.Length; mm++)
                                {
                                    analysisStudy.AddMessage(z_legendArray[mm]);
                                }
                            }
                        }
                    }
                    // One window is created per variable, after every group item for it has been
                    // processed.
                    graph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH,
                                                                                "GOF Log GROS");
                    new GraphicsClassGOF_Plot(graph.Chart1, z_mainTitle, z_xFooter, z_xTitle, z_items,
                                                z_regressLine, analysisStudy, titlesArray2, titlesArray3, titlesArray1);
                    graph.Show();
                    LogMessage.LogInformation("GOF GROS Graph Completed!");
                }
            }
            else
            {
                // Without group mode, the group column index is passed to GetData unchanged, and
                // each returned entry is processed on its own; allVarsX and allVarsColumnNames
                // supply the names.
                this.dal.GetData(z_xSelectedColIndices, z_detectColsIndices, z_groupColVar,
                                                out xArrays, out yArrays, out allVarsX,
                                                    out allVarsColumnNames, true);

                // These one-slot arrays are allocated once, and slot 0 is overwritten for each
                // entry before its plot is built.
                titlesArray2 = new object[1];
                titlesArray3 = new object[1];
                titlesArray1 = new object[1];
                string[] variableName = new string[1];

                for (int i = 0; i < xArrays.Length; i++)
                {
                    double[] aData = (double[])xArrays[i];
                    double[] dData = (double[])yArrays[i];
                    // Label rule: with no group column (-1) the two names are joined directly;
                    // otherwise the second is wrapped in parentheses, so names A and B give "A
                    // (B)".
                    variableName[0] = allVarsX[i] + (z_groupColVar == -1 ? "" : " (") + allVarsColumnNames[i] + (z_groupColVar == -1 ? "" : ")");

                    this.GOF_WND_GROS_Lognormal_Results(aData, dData, out z_xArray, out z_yArray, out z_dxyArray, out z_legendArray);

                    // A new study is made per entry; the title and legend lines are added only
                    // when a legend came back.
                    analysisStudy = new AnalysisStudy();
                    if (z_legendArray != null)
                    {
                        analysisStudy.AddTitle(variableName[0]);
                        for (int j = 0; j < z_legendArray.Length; j++)
                        {
                            analysisStudy.AddMessage(z_legendArray[j]);
                        }
                    }

                    // An empty x array means the results method rejected the data, so the entry is
                    // logged and no window is opened.
                    if (z_xArray == null || z_xArray.Length == 0)
                    {
                        LogMessage.LogWarning("Encountered problems with data in: " + variableName[0] + ". Check the data!");
                    }
                    else
                    {
                        titlesArray2[0] = z_xArray;
                        titlesArray3[0] = z_yArray;
                        titlesArray1[0] = z_dxyArray;
                        // The title and axis label use the composed entry label, not just the
                        // variable name.
                        z_mainTitle = z_mainTitle1 + variableName[0] + z_mainTitle2;
                        z_xTitle = variableName[0];
                        graph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Log GROS");
                        new GraphicsClassGOF_Plot(graph.Chart1, z_mainTitle, z_xFooter, z_xTitle, variableName,
                                                    z_regressLine, analysisStudy, titlesArray2, titlesArray3, titlesArray1);
                        graph.Show();
                        LogMessage.LogInformation("GOF GROS Graph Completed!");
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the gamma-ROS lognormal method, but using the lognormal-ROS normal results
        /// method, this window's option keys, normal-quantile titles and its own window name.
        /// </summary>
        public void GOF_Lognormal_ROS_Normal(ISelectedData selectedData)
        {
            bool z_groupCheckBoxIsEnabled =
                (bool)this.varValTable[VAR.b_GOF_WND_LROS_NORMAL_GRP_FLAG];
            bool z_regressLine =
                (bool)this.varValTable[VAR.b_GOF_WND_LROS_NORMAL_REGRESS_LINE];
            Graph graph;
            int z_groupColVar = selectedData.GetGroupColVar();
            int[] z_xSelectedColIndices = selectedData.GetXSelectedColIndices();
            int[] z_detectColsIndices = selectedData.GetDetectColIndices();
            string z_xTitle = "";
            string z_xFooter = "Theoretical Quantiles (Standard Normal)" +
                            Environment.NewLine + "Imputed NDs Displayed with Inverted Triangle";
            string z_mainTitle = "";
            string z_mainTitle1 = "Normal Q-Q Plot for ";
            string z_mainTitle2 = "\nStatistics using ROS Lognormal Imputed Estimates";
            string[] allVarsX;
            string[] allVarsColumnNames = null;
            string[] z_returnedXColumnsNames, z_groupcols, z_items;
            string[] z_legendArray;
            double[] z_x;
            double[] z_columnData;
            double[] z_detects;
            double[] z_columnDataValues;
            double[] z_xArray, z_yArray, z_dxyArray;
            object[] xArrays = null;
            object[] yArrays = null;
            object[] titlesArray1 = null;
            object[] titlesArray2 = null;
            object[] titlesArray3 = null;
            AnalysisStudy analysisStudy = null;
            string z_groupVariableName;
            int z_countSelectedXIndices;
            int groupElementsCount;

            // Group mode again needs both the flag and a non-negative group column index.
            if (z_groupCheckBoxIsEnabled && z_groupColVar >= 0)
            {
                z_groupcols = null;
                z_items = selectedData.GetSelectedGroupItems();
                // Columns are fetched with -1 as the group argument; rows are split by group item
                // using the group column fetched next.
                this.dal.GetData(z_xSelectedColIndices, z_detectColsIndices, -1,
                    out xArrays, out yArrays, out z_returnedXColumnsNames, 
                    out allVarsColumnNames, true);

                this.dal.GetGroupColumn(z_groupColVar, out z_groupcols, 
                                                out z_groupVariableName);

                z_countSelectedXIndices = xArrays.Length;
                groupElementsCount = z_items.Length;

                for (int i = 0; i < z_countSelectedXIndices; i++)
                {
                    z_columnData = (double[])xArrays[i];
                    z_columnDataValues = (double[])yArrays[i];
                    // Per-variable slot arrays: slot k holds group item k's x, y and imputed-point
                    // arrays, and a single study gathers all group legends for this window.
                    titlesArray2 = new object[groupElementsCount];
                    titlesArray3 = new object[groupElementsCount];
                    titlesArray1 = new object[groupElementsCount];
                    analysisStudy = new AnalysisStudy();

                    z_mainTitle = z_mainTitle1 + z_returnedXColumnsNames[i] + z_mainTitle2;
                    z_xTitle = z_returnedXColumnsNames[i];
                    for (int k = 0; k < groupElementsCount; k++)
                    {
                        // Value and detect subsets come from the same item and group column, so
                        // they stay row-paired.
                        z_x = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(z_columnData.Length,
                                                         z_items[k], z_groupcols, z_columnData);
                        z_detects = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(z_columnDataValues.Length,
                                                         z_items[k], z_groupcols, z_columnDataValues);
                        this.GOF_WND_LROS_Normal_Results(z_x, z_detects, out z_xArray, out z_yArray, 
                                                                out z_dxyArray, out z_legendArray);
                        // This check also rejects a null legend, so the success branch below reads
                        // z_legendArray without testing it again.
                        if (z_xArray == null || z_xArray.Length == 0 || z_legendArray == null)
                        {
                            LogMessage.LogWarning("Encountered problems with data Variable " + z_returnedXColumnsNames[i] +
                                                    " in: " + z_items[k] + ". Check the data!");
                            titlesArray2[k] = null;
                            titlesArray3[k] = null;
                        }
                        else
                        {
                            titlesArray2[k] = z_xArray;
                            titlesArray3[k] = z_yArray;
                            titlesArray1[k] = z_dxyArray;

                            // The group item name heads its legend lines in the shared study.
                            analysisStudy.AddTitle(z_items[k]);
                            for (int mm = 0; mm < z_legendArray.Length; mm++)
                            {
                                analysisStudy.AddMessage(z_legendArray[mm]);
                            }
                        }
                    }
                    // One window per variable, built after all group items have filled their
                    // slots.
                    graph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, 
                                                                        "GOF Normal LROS");
                    new GraphicsClassGOF_Plot(graph.Chart1, z_mainTitle, z_xFooter, z_xTitle, z_items, 
                                                z_regressLine, analysisStudy, titlesArray2, titlesArray3, titlesArray1);
                    graph.Show();
                    LogMessage.LogInformation("GOF LROS Graph Completed!");
                }
            }
            else
            {
                // The ungrouped path passes the group column index through to GetData and plots
                // each returned entry in its own window.
                this.dal.GetData(z_xSelectedColIndices, z_detectColsIndices, z_groupColVar,
                                                    out xArrays, out yArrays, out allVarsX,
                                                        out allVarsColumnNames, true);

                // One-slot arrays are allocated once and reused, with slot 0 overwritten for every
                // entry.
                titlesArray2 = new object[1];
                titlesArray3 = new object[1];
                titlesArray1 = new object[1];
                string[] variableName = new string[1];

                for (int i = 0; i < xArrays.Length; i++)
                {
                    double[] aData = (double[])xArrays[i];
                    double[] dData = (double[])yArrays[i];
                    // With a group column the label becomes "name (column)"; with -1 the two names
                    // are joined with nothing between them.
                    variableName[0] = allVarsX[i] + (z_groupColVar == -1 ? "" : " (") + allVarsColumnNames[i] + (z_groupColVar == -1 ? "" : ")");

                    this.GOF_WND_LROS_Normal_Results(aData, dData, out z_xArray, out z_yArray, out z_dxyArray, out z_legendArray);

                    analysisStudy = new AnalysisStudy();

                    // Here the title is added before the legend check, so the study carries the
                    // entry label even when no legend lines follow.
                    analysisStudy.AddTitle(variableName[0]);
                    if (z_legendArray != null)
                    {
                        for (int j = 0; j < z_legendArray.Length; j++)
                        {
                            analysisStudy.AddMessage(z_legendArray[j]);
                        }
                    }
                    
                    // An empty x array means imputation or validation failed; a warning is logged
                    // and no window is created.
                    if(z_xArray == null || z_xArray.Length == 0)
                    {
                        LogMessage.LogWarning("Encountered problems with data in: " + variableName[0] + ". Check the data!");
                        
                    }
                    else
                    {
                        titlesArray2[0] = z_xArray;
                        titlesArray3[0] = z_yArray;
                        titlesArray1[0] = z_dxyArray;

                        // The title and x-axis label both use the composed entry label.
                        z_mainTitle = z_mainTitle1 + variableName[0] + z_mainTitle2;
                        z_xTitle = variableName[0];

                        graph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Normal LROS");
                        new GraphicsClassGOF_Plot(graph.Chart1, z_mainTitle, z_xFooter, z_xTitle, variableName, z_regressLine, analysisStudy,
                                                            titlesArray2, titlesArray3, titlesArray1);
                        graph.Show();
                        LogMessage.LogInformation("GOF LROS Graph Completed!");
                    }
                }
            }
        }

        /// <summary>
        /// Draws gamma Q-Q plots for each selected variable from GOF_WND_LROS_Gamma_Results, which
        /// is called with the same arguments and out parameters as the other results methods.
        /// Grouping, slot filling and failure logging follow the same pattern as the two methods
        /// above, with gamma titles, footer and window name.
        /// </summary>
        public void GOF_Lognormal_ROS_Gamma(ISelectedData selectedData)
        {
            bool z_groupCheckBoxIsEnabled =
                (bool)this.varValTable[VAR.b_GOF_WND_LROS_GAMMA_GRP_FLAG];
            bool z_regressLine =
                (bool)this.varValTable[VAR.b_GOF_WND_LROS_GAMMA_REGRESS_LINE];
            Graph graph;
            int z_groupColVar = selectedData.GetGroupColVar();
            int[] z_xSelectedColIndices = selectedData.GetXSelectedColIndices();
            int[] z_detectColsIndices = selectedData.GetDetectColIndices();
            string z_xTitle = "";
            // The footer refers to gamma theoretical quantiles rather than standard normal ones;
            // the imputed-point marker note is the same.
            string z_xFooter = "Theoretical Quantiles of Gamma Distribution" +
                            Environment.NewLine + "Imputed NDs Displayed with Inverted Triangle";
            string z_mainTitle = "";
            string z_mainTitle1 = "Gamma Q-Q Plot for ";
            string z_mainTitle2 = "\nStatistics using ROS Lognormal Imputed Estimates";
            string[] allVarsX;
            string[] allVarsColumnNames = null;
            string[] z_returnedXColumnsNames, z_groupcols, z_items;
            string[] z_legendArray;
            double[] z_x;
            double[] z_columnData;
            double[] z_detects;
            double[] z_columnDataValues;
            double[] z_xArray, z_yArray, z_dxyArray;
            object[] xArrays = null;
            object[] yArrays = null;
            object[] titlesArray1 = null;
            object[] titlesArray2 = null;
            object[] titlesArray3 = null;
            AnalysisStudy analysisStudy=null;
            string z_groupVariableName;
            int z_countSelectedXIndices;
            int groupElementsCount;

            // Group mode needs both the gamma window's flag and a non-negative group column index.
            if (z_groupCheckBoxIsEnabled && z_groupColVar >= 0)
            {
                z_groupcols = null;
                z_items = selectedData.GetSelectedGroupItems();
                // As in the other group paths, columns come back without group splitting, and the
                // group column fetched next is used to split them.
                this.dal.GetData(z_xSelectedColIndices, z_detectColsIndices, -1,
                    out xArrays, out yArrays, out z_returnedXColumnsNames, 
                    out allVarsColumnNames, true);
                this.dal.GetGroupColumn(z_groupColVar, out z_groupcols, 
                                                    out z_groupVariableName);

                z_countSelectedXIndices = xArrays.Length;
                groupElementsCount = z_items.Length;
                for (int i = 0; i < z_countSelectedXIndices; i++)
                {
                    z_columnData = (double[])xArrays[i];
                    z_columnDataValues = (double[])yArrays[i];
                    // Fresh slot arrays and a fresh study for each variable; slot k corresponds to
                    // z_items[k].
                    titlesArray2 = new object[groupElementsCount];
                    titlesArray3 = new object[groupElementsCount];
                    titlesArray1 = new object[groupElementsCount];
                    
                    analysisStudy = new AnalysisStudy();

                    z_mainTitle = z_mainTitle1 + z_returnedXColumnsNames[i] + z_mainTitle2;
                    z_xTitle = z_returnedXColumnsNames[i];
                    for (int k = 0; k < groupElementsCount; k++)
                    {
                        // Both subsets are taken with the same item and group column, keeping
                        // values and detect flags row-paired.
                        z_x = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(z_columnData.Length,
                                                                        z_items[k], z_groupcols, z_columnData);
                        z_detects = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(z_columnDataValues.Length,
                                                                        z_items[k], z_groupcols, z_columnDataValues);
                        this.GOF_WND_LROS_Gamma_Results(z_x, z_detects, out z_xArray, out z_yArray, 
                                                                        out z_dxyArray, out z_legendArray);
                        // A failed group is logged with both its variable and group item, and its
                        // slots stay null.
                        if (z_xArray == null || z_xArray.Length == 0 || z_legendArray == null)
                        {
                            LogMessage.LogWarning("Encountered problems with data Variable " + z_returnedXColumnsNames[i] +
                                                        " in: " + z_items[k] + ". Check the data!");
                            titlesArray2[k] = null;
                            titlesArray3[k] = null;
                        }
                        else
                        {
                            titlesArray2[k] = z_xArray;
                            titlesArray3[k] = z_yArray;
                            titlesArray1[k] = z_dxyArray;
                            if (z_legendArray != null)
                            {
                                // Successful groups add their item name and legend lines to the
                                // shared study in z_items order.
                                analysisStudy.AddTitle(z_items[k]);
                                for (int mm = 0; mm < z_legendArray.Length; mm++)
                                {
                                    analysisStudy.AddMessage(z_legendArray[mm]);
                                }
                            }
                        }
                    }

                    // One gamma window per variable, created after its group loop finishes.
                    graph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, 
                                                                                "GOF Gamma LROS");
                    new GraphicsClassGOF_Plot(graph.Chart1, z_mainTitle, z_xFooter, z_xTitle, z_items, 
                                                z_regressLine, analysisStudy, titlesArray2, titlesArray3, titlesArray1);
                    graph.Show();
                    LogMessage.LogInformation("GOF LROS Graph Completed!");
                }
            }
            else
            {
                // The ungrouped path passes the group column index to GetData and handles each
                // returned entry separately.
                this.dal.GetData(z_xSelectedColIndices, z_detectColsIndices, z_groupColVar,
                                                    out xArrays, out yArrays, out allVarsX,
                                                        out allVarsColumnNames, true);

                // The one-slot arrays are shared across all entries, with slot 0 rewritten for
                // each.
                titlesArray2 = new object[1];
                titlesArray3 = new object[1];
                titlesArray1 = new object[1];
                string[] variableName = new string[1];

                for (int i = 0; i < xArrays.Length; i++)
                {
                    double[] aData = (double[])xArrays[i];
                    double[] dData = (double[])yArrays[i];
                    // The label joins the two names directly when there is no group column (-1),
                    // or puts the second in parentheses otherwise.
                    variableName[0] = allVarsX[i] + (z_groupColVar == -1 ? "" : " (") + allVarsColumnNames[i] + (z_groupColVar == -1 ? "" : ")");

                    this.GOF_WND_LROS_Gamma_Results(aData, dData, out z_xArray, out z_yArray, out z_dxyArray, out z_legendArray);

                    analysisStudy = new AnalysisStudy();

                    // The title is added whether or not a legend came back, matching the
                    // normal-ROS method.
                    analysisStudy.AddTitle(variableName[0]);
                    if (z_legendArray != null)
                    {
                        for (int j = 0; j < z_legendArray.Length; j++)
                        {
                            analysisStudy.AddMessage(z_legendArray[j]);
                        }
                    }

                    // Entries with an empty x array are logged and get no window.
                    if (z_xArray == null || z_xArray.Length == 0)
                    {
                        LogMessage.LogWarning("Encountered problems with data in: " + variableName[0] + ". Check the data!");                       
                    }
                    else
                    {
                        titlesArray2[0] = z_xArray;
                        titlesArray3[0] = z_yArray;
                        titlesArray1[0] = z_dxyArray;

                        z_mainTitle = z_mainTitle1 + variableName[0] + z_mainTitle2;
                        z_xTitle = variableName[0];

                        // Each valid entry opens its own window, titled from the composed label.
                        graph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "GOF Gamma LROS");
                        new GraphicsClassGOF_Plot(graph.Chart1, z_mainTitle, z_xFooter, z_xTitle, variableName, 
                                                        z_regressLine, analysisStudy, titlesArray2, titlesArray3, titlesArray1);
                        graph.Show();
                        LogMessage.LogInformation("GOF LROS Graph Completed!");
                    }
                }
            }
        }
    }
}
