/*
 * Adds gamma and lognormal ROS columns for NDs to the worksheet, and writes a report that
 * simulates ISM samples from discrete data. Both ROS methods follow one path. Each selected column
 * is fetched, split by group when a group column is set, and cleaned with DC.DataFix. A series is
 * rejected on unusable or all-ND input. Otherwise the imputed values and their percentile and
 * quantile columns are appended through dal. BIS_No_NDs reads its settings from varValTable, opens
 * an output window, and runs the header printer and then the body printer; the body relies on
 * ProLib.BIS keeping the merged data between UpdateBIS_Full and the read of BIS_Full_Data.
 */
using System;
using System.Linq;
using ProLib;
using FarPoint.Excel;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Runs once per selected column, or per column and group pair when grouping is on, and
        /// imputes the NDs with a gamma ROS. It adds up to three columns: imputed values,
        /// percentiles and quantiles. Star_Flag picks the ROS_Star variant with the GROS_Star
        /// prefix; otherwise the ROS_Hat variant with the GROS_Hat prefix is used.
        /// </summary>
        public void Gamma_ROS(ISelectedData selectedData, bool Star_Flag, bool SpecialFlag, Worksheet ws)
        {
            double[] y;
            double[] z;
            // A value of -1 means no grouping. Every name then gets no " (group)" suffix and
            // groupNames[i] is never read.
            int groupColIndex = selectedData.GetGroupColVar();
            string colName = "";
            var selectedColIndices = selectedData.GetXSelectedColIndices();
            var selectedDetectColIndices = selectedData.GetDetectColIndices();
            // The out arrays data, detect, names and groupNames are parallel. Index i picks the
            // same series from each of them.
            dal.GetData(selectedColIndices, selectedDetectColIndices, groupColIndex, out var data, out var detect, out var names, out var groupNames, true);
            for (var i = 0; i < data.Length; i++)
            {
                var data_x = (double[]) data[i];
                var data_z = (double[]) detect[i];
                // Returns the count N, the cleaned values y and their detect flags z. The checks
                // below compare the lengths of y and z with the inputs to tell whether entries
                // were dropped.
                DC.DataFix( data_x, data_z, out var N, out y, out z, out var discreteData);
                // The checks run in order. If y has more entries than z, the values cannot be
                // paired with flags. A series that lost any entry, say 10 values in and 8 out, is
                // only logged and gets no columns. Only a series that passes through whole reaches
                // the ROS step.
                if (y is null || z is null || y.Length > z.Length)
                    LogMessage.LogError("Unable to generate ROS Data.  Please Check Data for "+names[i]+ (groupColIndex == -1 ? "" : " ("+groupNames[i]+")"));
                else if (NDStat.get_Detect_Count(N, z) < 1)
                    LogMessage.LogError("All Values are reported as NDs, Unable to generate ROS Data.  Please Check Data for " + names[i] + (groupColIndex == -1 ? "" : " (" + groupNames[i] + ")"));
                else if(y.Length < data_x.Length || z.Length < data_z.Length)
                  LogMessage.LogInformation("Bad Data was removed.  Please Check Data for " + names[i] + (groupColIndex == -1 ? "" : " (" + groupNames[i] + ")"));
                else
                {
                    double[] quantiles;
                    double[] percentiles;
                    double[] iND;
                    if (Star_Flag)
                    {
                        // Also fills percentiles and quantiles through the out parameters. A null
                        // iND means the ROS could not be computed, and then none of the three
                        // columns is added.
                        iND = ROS.get_ROS_Star_Gamma_Position_Array(N, y, z, out percentiles, out quantiles);
                        if (iND != null)
                        {
                            // The prefix is joined to the variable name with no separator. "Lead"
                            // in group "Site A" gives "GROS_StarLead (Site A)"; ungrouped it gives
                            // "GROS_StarLead".
                            colName = "GROS_Star" + names[i] + (groupColIndex == -1 ? "" : " (" + groupNames[i] + ")");
                            // When isValidColumnName returns false, the name is treated as taken
                            // and the column is skipped with a warning, not overwritten. Each of
                            // the three columns is checked on its own, so the percentile and
                            // quantile columns can still be added when the imputed column already
                            // exists.
                            if (dal.isValidColumnName(colName))
                            {
                                dal.AddColumn(colName, iND);
                                LogMessage.LogInformation("Generated Gamma ROS Imputed ND Data in Column: "+colName);
                                LogMessage.LogWarning(
                                    "Gamma ROS Estimates may be unreliable when kstar is < 0.1");
                                // Only adding the imputed column marks the worksheet modified. The
                                // percentile and quantile columns added below do not call
                                // Is_Modified.
                                ws.Is_Modified();
                            }
                            else
                                LogMessage.LogWarning(colName + " already exists in this worksheet!");
                            // colName is reused for each column in turn. After this block it holds
                            // the quantile column's name.
                            colName = "GROS_Star_Percentiles" + names[i] + (groupColIndex == -1 ? "" : " (" + groupNames[i] + ")");
                            if (dal.isValidColumnName(colName))
                            {
                                dal.AddColumn(colName, percentiles);
                            }
                            else
                                LogMessage.LogWarning(colName+" already exists in this worksheet!");
                            colName = "GROS_Star_Quantiles" + names[i] + (groupColIndex == -1 ? "" : " (" + groupNames[i] + ")");
                            if (dal.isValidColumnName(colName))
                            {
                                dal.AddColumn(colName, quantiles);
                            }
                            else
                                LogMessage.LogWarning(colName + " already exists in this worksheet!");
                         }
                         else
                            LogMessage.LogWarning("Could not generated Gamma ROS Imputed ND Data for "+colName);
                    }
                    else
                    {
                        // Same flow as the star branch, with ROS_Hat and the GROS_Hat prefixes.
                        iND = ROS.get_ROS_Hat_Gamma_Position_Array(N, y, z, out percentiles, out quantiles);
                        if (iND != null)
                        {
                            colName = "GROS_Hat" + names[i] + (groupColIndex == -1 ? "" : " (" + groupNames[i] + ")");
                            if (dal.isValidColumnName(colName))
                            {
                                dal.AddColumn(colName, iND);
                                LogMessage.LogInformation("Generated Gamma ROS Imputed ND Data in Column: " + colName);
                                LogMessage.LogWarning(
                                    "Gamma ROS Estimates may be unreliable when kstar is < 0.1");
                                ws.Is_Modified();
                            }
                            else
                                LogMessage.LogWarning(colName + " already exists in this worksheet!");
                            colName = "GROS_Hat_Percentiles" + names[i] + (groupColIndex == -1 ? "" : " (" + groupNames[i] + ")");
                            if (dal.isValidColumnName(colName))
                            {
                                dal.AddColumn(colName, percentiles);
                            }
                            else
                                LogMessage.LogWarning(colName + " already exists in this worksheet!");
                            colName = "GROS_Hat_Quantiles" + names[i] + (groupColIndex == -1 ? "" : " (" + groupNames[i] + ")");
                            if (dal.isValidColumnName(colName))
                            {
                                dal.AddColumn(colName, quantiles);
                            }
                            else
                                LogMessage.LogWarning(colName + " already exists in this worksheet!");
                        }
                        else
                            LogMessage.LogWarning(
                                "Could not generated Gamma ROS Imputed ND Data for " + colName);
                    }
                }
            }
        }
        /// <summary>
        /// Works like Gamma_ROS with a single log ROS variant. The imputed column is always
        /// attempted. The percentile and quantile columns depend on two display settings, and every
        /// column that is added marks the worksheet modified.
        /// </summary>
        public void Lognormal_ROS(ISelectedData selectedData, Worksheet ws)
        {
            // Unboxing casts: the table entries must hold bools, or these lines throw.
            var IncPercentile = (bool)varValTable[VAR.b_Display_LnROS_Percentiles];
            var IncQuantile = (bool)varValTable[VAR.b_Display_LnROS_Quantiles];
            double[] y;
            double[] z;
            int groupColIndex = selectedData.GetGroupColVar();
            var selectedColIndices = selectedData.GetXSelectedColIndices();
            var selectedDetectColIndices = selectedData.GetDetectColIndices();
            dal.GetData(selectedColIndices, selectedDetectColIndices, groupColIndex, out var data, out var detect, out var names, out var groupNames, true);
            for (var i = 0; i < data.Length; i++)
            {
                var data_x = (double[])data[i];
                var data_z = (double[])detect[i];
                DC.DataFix(data_x, data_z, out var N, out y, out z, out var discreteData);
                if (y is null || z is null || y.Length > z.Length)
                    LogMessage.LogError("Unable to generate ROS Data.  Please Check Data for " + names[i] + (groupColIndex == -1 ? "" : " (" + groupNames[i] + ")"));
                else if (NDStat.get_Detect_Count(N, z) < 1)
                    LogMessage.LogError("All Values are reported as NDs, Unable to generate ROS Data.  Please Check Data for " + names[i] + (groupColIndex == -1 ? "" : " (" + groupNames[i] + ")"));
                else if (y.Length < data_x.Length || z.Length < data_z.Length)
                    LogMessage.LogInformation("Bad Data was removed.  Please Check Data for " + names[i] + (groupColIndex == -1 ? "" : " (" + groupNames[i] + ")"));
                else
                {
                    double[] quantiles;
                    double[] percentiles;
                    // Fills percentiles and quantiles as out values alongside the imputed array. A
                    // null result means no columns are added for this series.
                    var iND = ROS.get_ROS_Log_Position_Array(false, N, y, z, out percentiles, out quantiles);
                    // The names don't follow their contents. quantString names the imputed column,
                    // for example "LnROS_Lead (Site A)". percString names the quantile column and
                    // quantString2 names the percentile column.
                    var quantString = "LnROS_" + names[i] + (groupColIndex == -1 ? "" : " (" + groupNames[i] + ")");
                    var percString = "LnROS_Quantile_" + names[i] + (groupColIndex == -1 ? "" : " (" + groupNames[i] + ")");
                    var quantString2 = "LnROS_Percentile_" + names[i] + (groupColIndex == -1 ? "" : " (" + groupNames[i] + ")");
                    if (iND != null)
                    {
                        if (dal.isValidColumnName(quantString))
                        {
                            dal.AddColumn(quantString, iND);
                            LogMessage.LogInformation("Generated Lognormal ROS Imputed ND Data in Column: "+quantString);
                            ws.Is_Modified();
                        }
                        else
                            LogMessage.LogWarning(quantString + " already exists in this worksheet!");
                    }
                    else
                    {
                        LogMessage.LogWarning("Could not generated Normal ROS Imputed ND Data for "+quantString);
                        // This skips to the next variable, so only the one that fails gets no
                        // columns.
                        continue;
                    }

                    // The percentiles column is added under the LnROS_Percentile_ name only when
                    // that display setting is on. A taken name is skipped with a warning.
                    if (IncPercentile)
                    {
                        if (dal.isValidColumnName(quantString2))
                        {
                            dal.AddColumn(quantString2, percentiles);
                            LogMessage.LogInformation("Generated Lognormal ROS Percentile in Column: "+quantString2);
                            ws.Is_Modified();
                        }
                        else
                            LogMessage.LogWarning(quantString2+" already exists in this worksheet!");
                    }

                    // The quantiles go under the LnROS_Quantile_ name held in percString, and only
                    // when the quantile display setting is on.
                    if (IncQuantile)
                    {
                        if (dal.isValidColumnName(percString))
                        {
                            dal.AddColumn(percString, quantiles);
                            LogMessage.LogInformation("Generated Lognormal ROS Quantiles ND Data in Column: " + percString);
                            ws.Is_Modified();
                        }
                        else
                            LogMessage.LogWarning(percString + " already exists in this worksheet!");
                    }
                }
            }
        }

        /// <summary>
        /// Builds the ISM simulation report for the discrete column Y. When an X column is also
        /// selected, it is compared with that column as existing ISM data. The report is shown in a
        /// new output window.
        /// </summary>
        public void BIS_No_NDs(ISelectedData selectedData)
        {
            // This precision flag is passed to every SForm.get_String call that formats a number
            // in the report.
            var Fp_Flag = (bool)varValTable[VAR.b_FULL_PRECISION];
            int indexColY = selectedData.GetSelectedYIndex();
            int indexColX = selectedData.GetSelectedXIndex();
            // r is the number of simulated ISM values, m the increments per replicate and nboot
            // the bootstrap count. All three are unboxed from settings, so those entries must hold
            // ints.
            var r = (int)varValTable[VAR.i_SAMPLE_ISM_NO_NDS_R];
            var m = (int)varValTable[VAR.i_SAMPLE_ISM_NO_NDS_M];
            var nboot = (int)varValTable[VAR.i_SAMPLE_ISM_NO_NDS_NBOOT];
            // Both are fixed at 0.95 here and are not read from the settings table.
            double Coverage = .95, ConfCoef = .95;
            // name2 keeps this placeholder when no X column is selected, so the header line for
            // existing ISM data still has text.
            string name2 = "No Existing ISM Data Selected", name;
            double[] raw_prev_bisData = null;
            double[] raw_data;
            dal.GetDataColumn(indexColY, out raw_data, out name);
            // A negative index means there is no existing ISM column. raw_prev_bisData then stays
            // null, and that null selects the single-column layouts in the body.
            if (indexColX >= 0)
                dal.GetDataColumn(indexColX, out raw_prev_bisData, out name2);
            // The window must be an Output, or the cast throws. The header is printed before the
            // body, and the window is shown only after both have been written.
            var outF = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "ISM_NoNDs");
            ISM_No_NDS_Header(outF, Fp_Flag, r, m, nboot, name, name2);
            ISM_No_NDS_Body(outF, Fp_Flag, r, m, nboot, name, name2, Coverage, ConfCoef, raw_data, raw_prev_bisData);
            outF.Show();
        }
        /// <summary>
        /// Prints the title, the computation time and the run settings: file, both column names, r,
        /// m and nboot. Every line passes the same two leading numbers, 3 and 9, to the formatter.
        /// </summary>
        private void ISM_No_NDS_Header(IOutputFormatter outF, bool Fp_Flag, int r, int m, int nboot, string discreteName, string prev_ismName)
        {
            outF.PrintHeaderTitle(3, 9, "Simulate Equivalent Background Incremental Composite Samples using ISM Approach");
            outF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + ProLib.SForm.Date_Time_String);
            outF.PrintHeaderLine(3, 9, "User Selected Options", "");
            outF.PrintHeaderLine(3, 9, "From File", fileName);
            outF.PrintHeaderLine(3, 9, "Discrete Data from Column", discreteName);
            outF.PrintHeaderLine(3, 9, "Available ISM Data from Column", prev_ismName);
            outF.PrintHeaderLine(3, 9, "Simulated ISM Replicates(r)", r.ToString());
            outF.PrintHeaderLine(3, 9, "ISM Increments per Replicate (m)", m.ToString());
            outF.PrintHeaderLine(3, 9, "Number of Bootstrap Operations", nboot.ToString());
            outF.PrintBlankLine(12);
        }
        /// <summary>
        /// Prints statistics of the cleaned discrete data, alone or beside the existing ISM data.
        /// It then simulates r ISM values from the discrete data and prints their statistics, alone
        /// or beside the merged simulated and existing set. It ends with the ISM_No_NDs_BTVs
        /// section.
        /// </summary>
        private void ISM_No_NDS_Body(IOutputFormatter outF, bool Fp_Flag, int r, int m, int nboot, string varName, string prev_ismName, double Coverage, double ConfCoef, double[] raw_data, double[] raw_prev_bisData)
        {
            // Width arrays for the print helpers. coldiv is for two-column lines, coldiv2 for
            // split titles, coldiv3 for the single difference line and splitDataTCol for
            // side-by-side rows.
            var coldiv = new[] { 5, 1 };
            var coldiv2 = new[] { 6, 6 };
            var coldiv3 = new[] { 5, 1, 6 };
            var dataTCol = new[] { 4, 1, 1, 1 };
            var splitDataTCol = new[] { 5, 1, 5, 1 };
            int N;
            // Stays null unless existing ISM data was passed in. It reaches UpdateBIS_Full and
            // ISM_No_NDs_BTVs in whatever state the branch below leaves it.
            double[] DF_Data = null;
            // Counts the raw entries and the missing ones, then builds the cleaned array. Its
            // size, NWOND, is the count passed to every later statistic on the discrete data.
            int Nobs = ProLib.PStat.calc_Number_Observations(raw_data);
            var N_Missing_Obs = ProLib.PStat.get_No_Observation_Count(Nobs, raw_data);
            double[] NoNDWODQ_Data = ProLib.PStat.get_Data_Fix_Data_Array(Nobs, raw_data);
            var NWOND = ProLib.PStat.calc_Number_Observations(NoNDWODQ_Data);
            var T_Crit_Scr = ProLib.Calc.T_Cutoff(NWOND, ConfCoef);
            var K_Factor = ProLib.Tol.calc_Tolerance_K_Factor(NWOND, Coverage, ConfCoef);
            var L_Factor = System.Math.Sqrt(ProLib.RobLimits.calc_One_Sided_D2Max(NWOND, ConfCoef));
            var Mini = ProLib.GStat.calc_Minimum(NWOND, NoNDWODQ_Data);
            var Maxi = ProLib.GStat.calc_Maximum(NWOND, NoNDWODQ_Data);
            var Meani = ProLib.GStat.calc_Mean(NWOND, NoNDWODQ_Data);
            var geoMeani = ProLib.GStat.calc_Geometric_Mean(NWOND, NoNDWODQ_Data);
            var Median = ProLib.GStat.calc_Median(NWOND, NoNDWODQ_Data);
            var SDi = ProLib.GStat.calc_Standard_Deviation(NWOND, NoNDWODQ_Data);
            // A distinct count below NWOND means the cleaned data holds duplicate values.
            var Distinct_Count = ProLib.Calc.Distinct_Count(NWOND, NoNDWODQ_Data);
            if (raw_prev_bisData == null)
            {
                outF.PrintTitleLine(6, "Available Discrete Data");
                outF.PrintTitleLine(6, varName);
                // The raw count and the missing count are printed only when at least one value is
                // missing.
                if (N_Missing_Obs > 0)
                {
                    outF.PrintTwoColumnLine(coldiv, "Number of Observations  ", ProLib.SForm.get_String(Fp_Flag, Nobs));
                    outF.PrintTwoColumnLine(coldiv, "Number of Missing Observations  ", ProLib.SForm.get_String(Fp_Flag, N_Missing_Obs));
                }
                outF.PrintTwoColumnLine(coldiv, "Size of Existing Data Set (n)  ", ProLib.SForm.get_String(Fp_Flag, NWOND));
                outF.PrintTwoColumnLine(coldiv, "Minimum  ", ProLib.SForm.get_String(Fp_Flag, Mini));
                outF.PrintTwoColumnLine(coldiv, "Mean  ", ProLib.SForm.get_String(Fp_Flag, Meani));
                outF.PrintTwoColumnLine(coldiv, "Geometric Mean  ", ProLib.SForm.get_String(Fp_Flag, geoMeani));
                outF.PrintTwoColumnLine(coldiv, "Median  ", ProLib.SForm.get_String(Fp_Flag, Median));
                outF.PrintTwoColumnLine(coldiv, "Maximum  ", ProLib.SForm.get_String(Fp_Flag, Maxi));
                outF.PrintTwoColumnLine(coldiv, "Standard Deviation  ", ProLib.SForm.get_String(Fp_Flag, SDi));
                // Coefficient of variation is SD divided by the mean. For example, SD 3 and mean
                // 12 give 0.25.
                outF.PrintTwoColumnLine(coldiv, "Coefficient of Variation  ", ProLib.SForm.get_String(Fp_Flag, SDi / Meani));
                // The distinct-count row appears only when duplicates exist. The fewer-than-30
                // note is nested inside it, so in this layout it shows only when there are
                // duplicates and fewer than 30 distinct values.
                if (Distinct_Count < NWOND)
                {
                    outF.PrintTwoColumnLine(coldiv, "Number of Distinct Observations  ", ProLib.SForm.get_String(Fp_Flag, Distinct_Count));
                    if (Distinct_Count < 30)
                        outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Blue, 'c', "Note: It is recommended to have at least 30 observations in the discrete data set to generate ISM equivalent samples.");
                }
                outF.PrintBlankLine(6);
            }
            else
            {
                // The existing ISM column is cleaned the same way as the discrete data. N is its
                // cleaned size, printed as k.
                var Nbis_org = ProLib.PStat.calc_Number_Observations(raw_prev_bisData);
                var N_Missing_Obs_BIS = ProLib.PStat.get_No_Observation_Count(Nbis_org, raw_prev_bisData);
                DF_Data = ProLib.PStat.get_Data_Fix_Data_Array(Nbis_org, raw_prev_bisData);
                N = ProLib.PStat.calc_Number_Observations(DF_Data);
                var Mini_BIS = ProLib.GStat.calc_Minimum(N, DF_Data);
                var Maxi_BIS = ProLib.GStat.calc_Maximum(N, DF_Data);
                var Meani_BIS = ProLib.GStat.calc_Mean(N, DF_Data);
                // The absolute gap between the discrete and existing ISM means. Means of 12.0 and
                // 11.4 give 0.6.
                var delta = System.Math.Abs(Meani - Meani_BIS);
                var geoMeani_BIS = ProLib.GStat.calc_Geometric_Mean(N, DF_Data);
                var Median_BIS = ProLib.GStat.calc_Median(N, DF_Data);
                var SDi_BIS = ProLib.GStat.calc_Standard_Deviation(N, DF_Data);
                var Distinct_Count_BIS = ProLib.Calc.Distinct_Count(N, DF_Data);
                outF.PrintSplitTwoTitle_Title(coldiv2, "Available Discrete Data", "Existing ISM Data");
                outF.PrintSplitTwoTitle_Title(coldiv2, varName, prev_ismName);
                // If either side has missing values, the count rows are printed for both sides, so
                // the two columns stay aligned.
                if ((N_Missing_Obs_BIS > 0) || (N_Missing_Obs > 0))
                {
                    outF.PrintSplitTwoBothColumns(splitDataTCol, "Number of Observations  ", ProLib.SForm.get_String(Fp_Flag, Nobs)
                                                                , "Number of Observations  ", ProLib.SForm.get_String(Fp_Flag, Nbis_org));
                    outF.PrintSplitTwoBothColumns(splitDataTCol, "Number of Missing Observations  ", ProLib.SForm.get_String(Fp_Flag, N_Missing_Obs)
                                                                , "Number of Missing Observations  ", ProLib.SForm.get_String(Fp_Flag, N_Missing_Obs_BIS));
                }
                outF.PrintSplitTwoBothColumns(splitDataTCol, "Size of Discrete Data Set (n)  ", ProLib.SForm.get_String(Fp_Flag, NWOND)
                                                            , "Size of Exisiting ISM Data Set (k)  ", ProLib.SForm.get_String(Fp_Flag, N));
                outF.PrintSplitTwoBothColumns(splitDataTCol, "Minimum of Discrete Data  ", ProLib.SForm.get_String(Fp_Flag, Mini)
                                                            , "Minimum  ", ProLib.SForm.get_String(Fp_Flag, Mini_BIS));
                outF.PrintSplitTwoBothColumns(splitDataTCol, "Mean of Discrete Data  ", ProLib.SForm.get_String(Fp_Flag, Meani)
                                                            , "Mean  ", ProLib.SForm.get_String(Fp_Flag, Meani_BIS));
                outF.PrintSplitTwoBothColumns(splitDataTCol, "Geometric Mean of Discrete Data  ", ProLib.SForm.get_String(Fp_Flag, geoMeani)
                                                            , "Geometric Mean   ", ProLib.SForm.get_String(Fp_Flag, geoMeani_BIS));
                outF.PrintSplitTwoBothColumns(splitDataTCol, "Median  ", ProLib.SForm.get_String(Fp_Flag, Median)
                                                            , "Median  ", ProLib.SForm.get_String(Fp_Flag, Median_BIS));
                outF.PrintSplitTwoBothColumns(splitDataTCol, "Maximum  ", ProLib.SForm.get_String(Fp_Flag, Maxi)
                                                            , "Maximum  ", ProLib.SForm.get_String(Fp_Flag, Maxi_BIS));
                outF.PrintSplitTwoBothColumns(splitDataTCol, "Standard Deviation  ", ProLib.SForm.get_String(Fp_Flag, SDi)
                                                            , "Standard Deviation  ", ProLib.SForm.get_String(Fp_Flag, SDi_BIS));
                outF.PrintSplitTwoBothColumns(splitDataTCol, "Coefficient of Variation  ", ProLib.SForm.get_String(Fp_Flag, SDi / Meani)
                                                            , "Coefficient of Variation  ", ProLib.SForm.get_String(Fp_Flag, SDi_BIS / Meani_BIS));
                // Same either-side rule: duplicates in either data set print the distinct counts
                // for both.
                if ((Distinct_Count < NWOND) || (Distinct_Count_BIS < N))
                {
                    outF.PrintSplitTwoBothColumns(splitDataTCol, "Number of Distinct Observations  ", ProLib.SForm.get_String(Fp_Flag, Distinct_Count)
                                                                , "Number of Distinct Observations  ", ProLib.SForm.get_String(Fp_Flag, Distinct_Count_BIS));
                }
                outF.PrintSplitTwoColumnTitle(coldiv3, "Difference of ISM and Discrete Means  ", ProLib.SForm.get_String(Fp_Flag, delta), "");
                // In this layout the note depends only on the discrete distinct count, whether or
                // not duplicates exist.
                if (Distinct_Count < 30)
                    outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Blue, 'c', "Note: It is recommended to have at least 30 observations in the discrete data set to generate ISM equivalent samples.");
                outF.PrintBlankLine(12);
            }

            // Simulates from the cleaned discrete data. The result is summarised with r as its
            // count, so it must hold r values.
            var bisData = ProLib.BIS.Classical(r, m, nboot, NWOND, NoNDWODQ_Data);
            var Mini_BIS_Sims = ProLib.GStat.calc_Minimum(r, bisData);
            var Maxi_BIS_Sims = ProLib.GStat.calc_Maximum(r, bisData);
            var Meani_BIS_Sims = ProLib.GStat.calc_Mean(r, bisData);
            // Compares the simulated mean with the discrete mean. Simulated 11.4 against discrete
            // 12.0 gives 0.6.
            var Delta_Val = System.Math.Abs(Meani - Meani_BIS_Sims);
            var geoMeani_BIS_Sims = ProLib.GStat.calc_Geometric_Mean(r, bisData);
            var Median_BIS_Sims = ProLib.GStat.calc_Median(r, bisData);
            var SDi_BIS_Sims = ProLib.GStat.calc_Standard_Deviation(r, bisData);
            // Stores the combined simulated and existing values on ProLib.BIS, to be read as
            // BIS_Full_Data below. This call must come before that read. With no existing ISM
            // column, DF_Data is null here.
            ProLib.BIS.UpdateBIS_Full(bisData, DF_Data);
            if (raw_prev_bisData == null)
            {
                outF.PrintTitleLine(6, "Simulated ISM Equivalent Data");
                outF.PrintTwoColumnLine(coldiv, "Number of Simulated ISM Replicates (r)  ", ProLib.SForm.get_String(Fp_Flag, r));
                outF.PrintTwoColumnLine(coldiv, "Minimum of ISM Replicates  ", ProLib.SForm.get_String(Fp_Flag, Mini_BIS_Sims));
                outF.PrintTwoColumnLine(coldiv, "Mean of ISM Replicates  ", ProLib.SForm.get_String(Fp_Flag, Meani_BIS_Sims));
                outF.PrintTwoColumnLine(coldiv, "Geometric Mean of ISM Replicates  ", ProLib.SForm.get_String(Fp_Flag, geoMeani_BIS_Sims));
                outF.PrintTwoColumnLine(coldiv, "Median of ISM Replicates  ", ProLib.SForm.get_String(Fp_Flag, Median_BIS_Sims));
                outF.PrintTwoColumnLine(coldiv, "Maximum of ISM Replicates  ", ProLib.SForm.get_String(Fp_Flag, Maxi_BIS_Sims));
                outF.PrintTwoColumnLine(coldiv, "Standard Deviation of ISM Replicates  ", ProLib.SForm.get_String(Fp_Flag, SDi_BIS_Sims));
                outF.PrintTwoColumnLine(coldiv, "Coefficient of Variation of ISM Replicates  ", ProLib.SForm.get_String(Fp_Flag, SDi_BIS_Sims / Meani_BIS_Sims));
                outF.PrintTwoColumnLine(coldiv, "Difference of ISM and Discrete Means  ", ProLib.SForm.get_String(Fp_Flag, Delta_Val));
                outF.PrintBlankLine(6);
            }
            else
            {
                // Reads the shared merged set that UpdateBIS_Full just stored. Its length is the
                // count for all the merged statistics.
                var Comb_BIS_Data = ProLib.BIS.BIS_Full_Data;
                var Full_BIS_Count = Comb_BIS_Data.Length;
                var Mini_BIS_Full = ProLib.GStat.calc_Minimum(Full_BIS_Count, Comb_BIS_Data);
                var Maxi_BIS_Full = ProLib.GStat.calc_Maximum(Full_BIS_Count, Comb_BIS_Data);
                var Meani_BIS_Full = ProLib.GStat.calc_Mean(Full_BIS_Count, Comb_BIS_Data);
                // Unlike Delta_Val, which uses only the simulated values, this compares the
                // discrete mean with the merged set's mean.
                var delta = System.Math.Abs(Meani - Meani_BIS_Full);
                var geoMeani_BIS_Full = ProLib.GStat.calc_Geometric_Mean(Full_BIS_Count, Comb_BIS_Data);
                var Median_BIS_Full = ProLib.GStat.calc_Median(Full_BIS_Count, Comb_BIS_Data);
                var SDi_BIS_Full = ProLib.GStat.calc_Standard_Deviation(Full_BIS_Count, Comb_BIS_Data);
                var Distinct_Count_BIS_Full = ProLib.Calc.Distinct_Count(Full_BIS_Count, Comb_BIS_Data);
                outF.PrintSplitTwoTitle_Title(coldiv2, "Simulated ISM Equivalent Data", "Merged ISM Equivalent and Existing ISM Data");
                outF.PrintSplitTwoBothColumns(splitDataTCol, "Number of Simulated ISM Replicates (r)  ", ProLib.SForm.get_String(Fp_Flag, r)
                                                            , "No. of Merged Simulated & Existing ISM Values  ", ProLib.SForm.get_String(Fp_Flag, Full_BIS_Count));
                outF.PrintSplitTwoBothColumns(splitDataTCol, "Minimum  ", ProLib.SForm.get_String(Fp_Flag, Mini_BIS_Sims)
                                                            , "Minimum  ", ProLib.SForm.get_String(Fp_Flag, Mini_BIS_Full));
                outF.PrintSplitTwoBothColumns(splitDataTCol, "Mean  ", ProLib.SForm.get_String(Fp_Flag, Meani_BIS_Sims)
                                                            , "Mean  ", ProLib.SForm.get_String(Fp_Flag, Meani_BIS_Full));
                outF.PrintSplitTwoBothColumns(splitDataTCol, "Geometric Mean  ", ProLib.SForm.get_String(Fp_Flag, geoMeani_BIS_Sims)
                                                            , "Geometric Mean  ", ProLib.SForm.get_String(Fp_Flag, geoMeani_BIS_Full));
                outF.PrintSplitTwoBothColumns(splitDataTCol, "Median  ", ProLib.SForm.get_String(Fp_Flag, Median_BIS_Sims)
                                                            , "Median  ", ProLib.SForm.get_String(Fp_Flag, Median_BIS_Full));
                outF.PrintSplitTwoBothColumns(splitDataTCol, "Maximum  ", ProLib.SForm.get_String(Fp_Flag, Maxi_BIS_Sims)
                                                            , "Maximum  ", ProLib.SForm.get_String(Fp_Flag, Maxi_BIS_Full));
                outF.PrintSplitTwoBothColumns(splitDataTCol, "Standard Deviation  ", ProLib.SForm.get_String(Fp_Flag, SDi_BIS_Sims)
                                                            , "Standard Deviation  ", ProLib.SForm.get_String(Fp_Flag, SDi_BIS_Full));
                outF.PrintSplitTwoBothColumns(splitDataTCol, "Coefficient of Variation  ", ProLib.SForm.get_String(Fp_Flag, SDi_BIS_Sims / Meani_BIS_Sims)
                                                            , "Coefficient of Variation  ", ProLib.SForm.get_String(Fp_Flag, SDi_BIS_Full / Meani_BIS_Full));
                outF.PrintSplitTwoBothColumns(splitDataTCol, "Difference of ISM and Discrete Means  ", ProLib.SForm.get_String(Fp_Flag, Delta_Val)
                                                            , "Difference in Merged ISM/ISM and Discrete Means  ", ProLib.SForm.get_String(Fp_Flag, delta));
                outF.PrintBlankLine(12);
            }
            // Runs last, so its section follows the simulation statistics. It receives DF_Data,
            // which is null when no existing ISM column was selected.
            ISM_No_NDs_BTVs(outF, Fp_Flag, prev_ismName, DF_Data);
        }
    }
}
