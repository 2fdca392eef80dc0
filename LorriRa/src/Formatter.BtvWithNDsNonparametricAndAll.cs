/*
 * Builds the output windows of background threshold value (BTV) statistics for data with
 * non-detects, in a nonparametric-plus-KM form and in an all-methods form. Each public entry point
 * reads its options from varValTable, fetches the selected columns through dal.GetData, creates
 * one output window and prints a header once. It then calls a body routine for each column, using
 * the BIS arrays for the first pass when the first data index is -1, and shows the window after
 * the loop. The nonparametric body derives detect and non-detect statistics, KM-based normal
 * limits and order-statistic UTL, UPL and USL values from sorted copies of the data, then prints
 * them. It hands columns without non-detects to the no-ND routine and stops early on mismatched
 * arrays or failed validation.
 */
using System;
using System.IO;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Reflection;
using ProLib;

namespace LorriRa
{
    // ================================================================
    // Class FORMATTER
    // ================================================================
    public partial class Formatter
    {
        // ============================================================
        // ============================================================
        public void BTVS_wNDs_Nonparametric(ISelectedData selectedData)
        {
            // This function formats a nonparameteric background upper limits output window containing 
            // Nonparameteric Background Upper Limits and Kaplan-Meier (KM) Upper Limits assuming a Normal distribution.
            // The function works for both uncensored and left-censored (NDs) data.

            bool onISM = false;
            // Options are read once here and passed to the body for every column, so all columns
            // in one window share the same confidence coefficient, coverage, K and bootstrap
            // count. Unboxing a value stored as a different type throws InvalidCastException.
            bool fp_Flag = (bool)varValTable[VAR.b_FULL_PRECISION];
            // The body uses nboot only when a column has no non-detects, where it passes it on to
            // the no-ND routine.
            int nboot = (int)varValTable[VAR.i_BS_FULL_NP_NBOOT];
            int next_k = (int)varValTable[VAR.i_BS_WND_NP_K];
            double ConfCoef = (double)varValTable[VAR.d_BS_WND_NP_CC];
            double Coverage = (double)varValTable[VAR.d_BS_WND_NP_COVERAGE];
            int groupColIndex = selectedData.GetGroupColVar();
            int[] dataColIndices = selectedData.GetXSelectedColIndices();
            int[] detectColIndices = selectedData.GetDetectColIndices();
            String columnName = "";
            Object[] dataInfo;
            Object[] detectInfo;
            String[] varInfoRet;
            String[] varInfoRetName = null;
            double[] newArray = null;
            double[] newArrayDetects = null;

            // align and fill lists and arrays with corresponding information of each column
            dal.GetData(dataColIndices, detectColIndices, groupColIndex, out dataInfo, out detectInfo, out varInfoRet, out varInfoRetName, true);

            // One window per call: the header and every column's body print into it through its
            // IOutputFormatter view, and it is only shown after the loop has finished.
            Output outputW = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "BTVsWNDsNP");
            IOutputFormatter outputF = outputW;

            // A first data index of -1 switches on ISM mode. Only the first loop pass then reads
            // the BIS arrays instead of dataInfo[0], and later passes still read dataInfo[i].
            // Reading index 0 needs a non-empty index array, or IndexOutOfRangeException is
            // thrown.
            if (dataColIndices[0] == -1)
            {
                onISM = true;
            }


            // The header is printed once, before any column, so the option summary sits above all
            // per-column output.
            BTVS_wNDs_Nonparametric_Header(outputF);

            // The count comes from dataInfo, and detectInfo, varInfoRet and varInfoRetName are
            // indexed with the same i, so each must be at least as long as dataInfo.
            for (int i = 0; i < dataInfo.Length; i++)
            {
                if (onISM && i == 0)
                {
                    newArray = BIS.BIS_WNDS_Data;
                    newArrayDetects = BIS.BIS_WNDS_Detects;

                    columnName = "ISM Data";
                }
                else
                {
                    newArray = (double[])dataInfo[i];
                    newArrayDetects = (double[])detectInfo[i];

                    // With a group column, names "A" and "B" give "A (B)". With groupColIndex ==
                    // -1 the parentheses are dropped but varInfoRetName[i] is still appended,
                    // giving "AB".
                    columnName = varInfoRet[i] + (groupColIndex == -1 ? "" : " (") + varInfoRetName[i] + (groupColIndex == -1? "" : ")");
                }

                // Every column appends to the same formatter. A column that fails its checks
                // returns early from the body, and the loop carries on with the next column.
                BTVS_wNDs_Nonparametric_Body(outputF, fp_Flag, next_k, nboot, columnName, ConfCoef, Coverage, newArray, newArrayDetects);
            }

            // The window is shown only once every column has been formatted.
            outputW.Show();

            // The log text is fixed and is written whatever the individual columns produced.
            LogMessage.LogInformation("Generated Nonparametric Background BTV results for uncensored data!");
        }


        // ============================================================
        // ============================================================
        private void BTVS_wNDs_Nonparametric_Header(IOutputFormatter outputF)
        {

            // One two-cell row buffer is refilled for every option line. Cell 0 holds the label
            // and cell 1 the value, and _align sets them right- and left-aligned.
            Object[] data = new Object[2];
            int[] _space = { 3, 9 };
            FontStyle[] _boldStyle = { FontStyle.Bold, FontStyle.Bold };
            FontStyle[] _normalStyle = { FontStyle.Regular, FontStyle.Regular };
            Color[] _black = { Color.Black, Color.Black };
            Color[] _optionColors = { Color.Black, Color.Black };
            char[] _align = { 'r', 'l' };

            data[0] = "";
            data[1] = "Nonparametric Background Statistics for Data Sets with Non-Detects";
            outputF.PrintLine(data, _space, _boldStyle, _black, _align);
            data[0] = "User Selected Options";
            data[1] = "";
            outputF.PrintLine(data, _space, _boldStyle, _optionColors, _align);

            // The computation time line uses its own PrintHeaderLine call instead of the row
            // buffer.
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", ("LorriRa 5.2 " + SForm.Date_Time_String));
            data[0] = "From File   ";
            data[1] = pathName;
            outputF.PrintLine(data, _space, _normalStyle, _optionColors, _align);
            data[0] = "Full Precision   ";
            // The header reads varValTable again instead of taking the caller's values. Both reads
            // use the same keys, so they agree unless the table changes in between.
            data[1] = ((bool)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
            outputF.PrintLine(data, _space, _normalStyle, _optionColors, _align);
            // "%" is appended and any leading spaces are trimmed, so the percentage starts flush
            // in the value cell.
            String strConfCoef = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_BS_WND_NP_CC]) + "%";
            data[0] = "Confidence Coefficient   ";
            data[1] = strConfCoef.TrimStart(' ');
            outputF.PrintLine(data, _space, _normalStyle, _optionColors, _align);
            // Coverage is formatted here with the confidence-coefficient formatter, while the body
            // labels use get_Coverage_String.
            String strCoverage = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_BS_WND_NP_COVERAGE]) + "%";
            data[0] = "Coverage   ";
            data[1] = strCoverage.TrimStart(' ');
            outputF.PrintLine(data, _space, _normalStyle, _optionColors, _align);

            int next_k = (int)varValTable[VAR.i_BS_WND_NP_K];
            data[0] = "Different or Future K Observations   ";
            data[1] = next_k.ToString();
            outputF.PrintLine(data, _space, _normalStyle, _optionColors, _align);

            // The empty heading closes the option block before the first column's output.
            outputF.PrintHeading("", 12);
        }


        // =========================================================
        // =========================================================
        private void BTVS_wNDs_Nonparametric_Body(IOutputFormatter outF, bool fp_Flag, int next_k, int nboot, String columnName, double ConfCoef, double Coverage, double[] Raw_DataArray, double[] Raw_DetectArray)
        {
            int[] RESULTS_COL_WIDTHS = { 6, 6 };
            int[] DISTRIBUTION_STATS_COL_WIDTHS = { 4, 8 };
            int[] GEN_STATS_COL_WIDTHS = { 5, 1, 6 };
            int[] PARM_NPARM_OUTLIER_STATS_COL_WIDTHS = { 6, 5, 1 };           
            // This is the layout for every label/value/label/value row below: four widths for the
            // four strings passed to PrintSplitTwoBothColumns.
            int[] COL_WIDTHS = { 5, 1, 5, 1 };
            int[] PARAMETRIC_GOF_TEST_COL_WIDTHS = { 9, 1, 1, 1 };
            int[] OUTLIER_COL_WIDTHS = { 8, 1, 1, 1, 1 };
            int[] NONPARM_UPLS_COL_WIDTHS = { 8, 1, 1, 1, 1 };
            int[] UPLS_COL_WIDTHS = { 6, 2, 1, 1, 1, 1 };
            int[] MEAN_CONFLIMITS_COL_WIDTHS = { 4, 1, 1, 4, 1, 1 };


            // The ConfCoef label and the fixed 90, 95 and 97.5 labels are trimmed, so they join
            // directly with "%" in the row captions.
            String strConfCoef = SForm.get_Confidence_Coefficient_String(ConfCoef).Trim();
            String strConfCoef90 = SForm.get_Confidence_Coefficient_String(0.90).Trim();
            String strConfCoef95 = SForm.get_Confidence_Coefficient_String(0.95).Trim();
            String strConfCoef975 = SForm.get_Confidence_Coefficient_String(0.975).Trim();
            String strConfCoef99 = SForm.get_Confidence_Coefficient_String(0.99);
            String strCoverage = SForm.get_Coverage_String(Coverage).Trim();
            int n;
            // Missing entries are counted on the raw input before DataFix runs, so the count
            // reflects the column as selected.
            int n_Missing = PStat.get_No_Observation_Count(PStat.calc_Number_Observations(Raw_DataArray), Raw_DataArray);
            String[] VAR_NOTE = null;
            double[] X;
            double[] T;

            // The n, X and T produced here feed every statistic below. After this point the raw
            // arrays are used only for the length check and the no-ND hand-off.
            DC.DataFix(Raw_DataArray, Raw_DetectArray, out n, out X, out T, out VAR_NOTE);

            // A column with more data entries than detect entries, e.g. 12 against 10, gets only
            // its name and both counts printed. An error is logged and the method returns,
            // skipping all statistics for that column.
            if (Raw_DataArray.Length > Raw_DetectArray.Length)
            {
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "General Statistics");
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, "Number of Data Entries", SForm.get_String(fp_Flag, Raw_DataArray.Length), "Number of Detect Entries", SForm.get_String(fp_Flag, Raw_DetectArray.Length));
                LogMessage.LogError("Encountered problems with non-detects column: " + columnName + "  Check the data!");
                return;
            }

            // Columns with no non-detects are handed to the no-ND routine with the raw data array
            // and nboot. next_k is not passed on, and nothing below runs.
            if (NDStat.get_Nondetect_Count(n, T) == 0)
            {
                BTVS_NoNDs_Nonparametric_Body(outF, fp_Flag, nboot, columnName, ConfCoef, Coverage, Raw_DataArray);
                return;
            }

            // =================================================
            // n = total number of entries = detects + NDs
            // n_Obs = number of observed (detects) = n - NDs
            // n_Dist = number of distinct detects + NDs
            // n_DistObs = number of distinct detects
            // n_DistNDs = number of distinct non-detects
            // n_Missing = number of missing or null entries
            // =================================================

            
            double[] X_Obs = Transform.get_Observed_Data_Array(n, X, T);
            // X_Obs holds only the detected values, so n_Obs, minObs, maxObs, meanObs and the
            // variance describe detects alone.
            int n_Obs = PStat.calc_Number_Observations(X_Obs);
            double[] NDs = NDStat.get_Non_Detect_Array(n, X, T);
            int n_Dist = Calc.Distinct_Count(n, X);
            int n_DistObs = Calc.Distinct_Count(n_Obs, X_Obs);
            int n_DistNDs = Calc.Distinct_Count(NDs.Length, NDs);
            int n_Detect = NDStat.get_Detect_Count(n, T);
            int n_NDs = NDStat.get_Nondetect_Count(n, T);
            // This point is reached only after a nonzero non-detect count. For example, 5
            // non-detects out of n = 20 gives 100.0 * 5 / 20 = 25.0.
            double percent_NDs = (100.0 * n_NDs) / n;
            int n_NDs_distinct = NDStat.Nondetect_Distinct_Count(n, X, T);
            double minND = NDStat.calc_Minimum_Nondetect(n, X, T);
            double maxND = NDStat.calc_Maximum_Nondetect(n, X, T);
            double minObs = GStat.calc_Minimum(n_Obs, X_Obs);
            double maxObs = GStat.calc_Maximum(n_Obs, X_Obs);
            double meanObs = GStat.calc_Mean(n_Obs, X_Obs);
            double varianceObs = GStat.calc_Variance(n_Obs, meanObs, X_Obs);
            double sdObs = GStat.calc_Standard_Deviation(varianceObs);

            // The square root of the returned value is what is printed as d2max for the USL.
            double d2max = Math.Sqrt(UBS.calc_One_Sided_D2Max(n, ConfCoef));
            double meanL = double.NaN;
            double sdL = double.NaN;
            double[] X_Obs_Logged = Transform.get_Log_Transformed_Array(n_Obs, X_Obs);
            // A null logged array leaves meanL and sdL at NaN, and the logged-data row is then
            // skipped when printing.
            bool bObsLogNormal = (X_Obs_Logged != null);

            if (bObsLogNormal)
            {
                meanL = GStat.calc_Mean(n_Obs, X_Obs_Logged);
                sdL = GStat.calc_Standard_Deviation(n_Obs, X_Obs_Logged);
            }


            // k is assigned only through the out parameter of the KM UTL call and is printed with
            // the critical values.
            double k;

            // Kaplan-Meier Limits
            double mean_KM = KM.calc_Kaplan_Meier_Mean(n, X, T);
            double sem_KM = KM.calc_Kaplan_Meier_SEM(n, X, T);
            double var_KM = KM.calc_Kaplan_Meier_Variance(n, X, T);
            double sd_KM = KM.calc_Kaplan_Meier_Standard_Deviation(n, X, T);

            double Cheb_KM = UBS.calc_KM_Chebyshev_UPL(n, ConfCoef, X, T);
            // The 90, 95 and 99 percentiles are always computed from the same KM mean and SD. The
            // ConfCoef branches below only choose which of them to print.
            double Normal_KM_CC = UBS.calc_Normal_Percentile(n, mean_KM, sd_KM, ConfCoef);
            double Normal_KM_90 = UBS.calc_Normal_Percentile(n, mean_KM, sd_KM, 0.90);
            double Normal_KM_95 = UBS.calc_Normal_Percentile(n, mean_KM, sd_KM, 0.95);
            double Normal_KM_99 = UBS.calc_Normal_Percentile(n, mean_KM, sd_KM, 0.99);
            // This call also produces the tolerance factor k printed in the critical-values
            // section.
            double UTL_KM = UBS.calc_Normal_UTL(n, mean_KM, sd_KM, Coverage, ConfCoef, out k);
            double UPL_KM = UBS.calc_Normal_UPL(n, mean_KM, sd_KM, ConfCoef);
            double USL_KM = UBS.calc_Normal_USL(n, mean_KM, sd_KM, ConfCoef);
            // Both next-K limits are always computed but are printed only when next_k > 1.
            double UPL_KM_NextK = UBS.calc_Normal_UPL_Next_K_Observations(n, next_k, mean_KM, sd_KM, ConfCoef);
            double UPL_KM_NextK_Mean = UBS.calc_Normal_UP_Mean_Next_K_Observations(n, next_k, mean_KM, sd_KM, ConfCoef);

            // Nonparametric Limits

            double[] X2 = new double[n];
            // The data and detect flags are copied so that the sort below works on copies, while X
            // and T keep their order for the validation calls further down.
            double[] T2 = new double[n];

            for (int i = 0; i < n; i++)
            {
                X2[i] = X[i];
                T2[i] = T[i];
            }

            // The values and detect flags are sorted together, so each flag stays paired with its
            // value in the same position.
            Sort.dualsort(0, n - 1, X2, T2);

            int m = 0;
            // utl_Order is the 1-based rank r of the order statistic used as the UTL.
            int utl_Order = UBS.calc_UTL_Order(n, Coverage, ConfCoef);

            int nd_Order = UBS.calc_ND_Order(n, T2);

            int n_Minimum_UTL = UTL.calc_Minimum_UTL_Sample_Size_Largest_Value(n, Coverage, ConfCoef);
            double Achieved_UTL = UBS.calc_UTL_Achieve(n, Coverage, ConfCoef);
            double AchievedCC = double.NaN;
            int n_Min_Sample_Exceedance = UTL.calc_Minimum_UTL_Sample_Size_Largest_Value(n, Coverage, ConfCoef);
            int ORDR = 0;
            double UTL_Value = double.NaN;
            double achievedCC_ORDR = double.NaN;
            if (X2 != null)
            {
                // ORDR is set before the range checks, so it holds utl_Order, at most n, on every
                // path unless the large-sample branch replaces it with its own order.
                ORDR = Math.Min(utl_Order, X2.Length);

                // With no valid rank, UTL_Value stays NaN and m is set to 1.
                if ( utl_Order < 1)
                {
                    m = 1;
                }
                else if (utl_Order > X2.Length)
                {
                    // A rank past the end is clamped. For example, with n = 8 and r = 10 the UTL
                    // becomes X2[7], the last sorted value, and m stays 0 until the check below.
                    utl_Order = X2.Length;
                    UTL_Value = X2[utl_Order - 1];
                }
                else
                {
                    // The 1-based rank r maps to index r - 1. For example, r = 19 reads X2[18].
                    UTL_Value = X2[utl_Order - 1];

                    // Above 2000 observations, ORDR and m come from the large-sample calculations
                    // instead of the rank computed above.
                    if (n > 2000)
                    {
                        ORDR = UTL.calc_Large_Sample_r(n, Coverage, ConfCoef);
                        m = UTL.calc_Sample_M(n, ORDR);
                    }
                    else
                    {
                        // m counts the values ranked r or higher. For example, n = 30 and r = 29
                        // gives m = 30 - 28 = 2.
                        m = (n - (utl_Order - 1));
                    }
                }

                // m is still 0 here after the clamped branch, and may be 0 from calc_Sample_M.
                // Either way it is raised to 1 before the sample-size calculation.
                if (m == 0)
                {
                    m = 1;
                }

                n_Min_Sample_Exceedance = UTL.calc_Minimum_UTL_Sample(n, m, Coverage, ConfCoef);
                // The achieved confidence uses ORDR, so in the large-sample case it reflects the
                // large-sample order rather than utl_Order. achievedCC_ORDR is returned through
                // the out parameter and printed as f.
                AchievedCC = UTL.Achieved_Nonparametric_UTL_Confidence_Coefficient(n, ORDR, Coverage, out achievedCC_ORDR);
            }
            else
            {
                UTL_Value = double.NaN;
                n_Min_Sample_Exceedance = -1;
            }

            // The UPL and USL use the sorted copy containing detects and non-detects alike,
            // matching the heading printed for this section.
            double UPL = UBS.calc_Nonparametric_UPL(n, ConfCoef, X2);
            double USL = UBS.calc_Nonparametric_USL(n, X2);


            // BTVs Using the Non-Parametric Approach
            bool bNorm = Test.is_Norm_Distribution(n_Obs, 0.99, X_Obs);
            // The normal and lognormal checks pass fixed levels of 0.99 and 0.90, independent of
            // ConfCoef.
            bool bApproxNorm = Test.is_Approximate_Norm_Distribution(n_Obs, 0.99, X_Obs);
            bool bGamma = Test.is_Gamma_Distribution(n_Obs, X_Obs);
            bool bApproxGamma = Test.is_Approximate_Gamma_Distribution(n_Obs, X_Obs);
            bool bLogN = Test.is_Log_Distribution(n_Obs, 0.90, X_Obs_Logged);
            bool bApproxLogN = Test.is_Approximate_Log_Distribution(n_Obs, 0.90, X_Obs_Logged);

            // The column is labelled nonparametric only when all six distribution checks fail. Any
            // single pass selects the "Discernible Distribution" message.
            bool bNonparm = (!bNorm && !bApproxNorm && !bGamma && !bApproxGamma && !bLogN && !bApproxLogN);

            String strNonParm = "Data appear to follow a Discernible Distribution";
            if (bNonparm)
            {
                strNonParm = "Data do not follow a Discernible Distribution";
            }

            // Print OUTPUT

            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "General Statistics");

            outF.PrintSplitTwoBothColumns(COL_WIDTHS, "Total Number of Observations", SForm.get_String(fp_Flag, n), "Number of Distinct Observations", SForm.get_String(fp_Flag, n_Dist));
            // The missing-count row appears only when the raw column had missing entries.
            if (n_Missing > 0)
            {
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, "Number of Missing Observations", SForm.get_String(fp_Flag, n_Missing), "", "");
            }
            outF.PrintSplitTwoBothColumns(COL_WIDTHS, "Number of Detects", SForm.get_String(fp_Flag, n_Detect), "Number of Non-Detects", SForm.get_String(fp_Flag, n_NDs));
            outF.PrintSplitTwoBothColumns(COL_WIDTHS, "Number of Distinct Detects", SForm.get_String(fp_Flag, n_DistObs), "Number of Distinct Non-Detects", SForm.get_String(fp_Flag, n_DistNDs));

            outF.PrintSplitTwoBothColumns(COL_WIDTHS, "Minimum Detect", SForm.get_String(fp_Flag, minObs), "Minimum Non-Detect", SForm.get_String(fp_Flag, minND));
            outF.PrintSplitTwoBothColumns(COL_WIDTHS, "Maximum Detect", SForm.get_String(fp_Flag, maxObs), "Maximum Non-Detect", SForm.get_String(fp_Flag, maxND));

            // "%" is appended after formatting, so full precision changes only the number itself.
            outF.PrintSplitTwoBothColumns(COL_WIDTHS, "Variance Detected", SForm.get_String(fp_Flag, varianceObs), "Percent Non-Detects", SForm.get_String(fp_Flag, percent_NDs) + "%");
            outF.PrintSplitTwoBothColumns(COL_WIDTHS, "Mean Detected", SForm.get_String(fp_Flag, meanObs), "SD Detected", SForm.get_String(fp_Flag, sdObs));


            if (bObsLogNormal)
            {
                // This row is printed only when the detects could be log-transformed.
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, "Mean of Detected Logged Data", SForm.get_String(fp_Flag, meanL), "SD of Detected Logged Data", SForm.get_String(fp_Flag, sdL));
            }

            // VALIDATION
            bool bError = validate.Failed_Data_With_NDs(n, X, T, columnName, outF);
            // On failed validation the general statistics are already printed, but no limits
            // follow for this column.
            if (bError)
            {
                return;
            }

            validate.Data_Has_Too_Few_Detects(n, X, T, outF);

            // For fewer than 10 observations a guidance note is added, and the limits are still
            // printed.
            if (n < 10)
            {
                outF.PrintBlankLine(12);
                outF.PrintWarningLine("Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
                outF.PrintWarningLine("refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance. ");
            }


            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Critical Values for Background Threshold Values (BTVs)");


            // K_Factor only decides whether the tolerance factor row is labelled as approximate;
            // the printed value is k in both cases.
            if (Test.K_Factor(n, ConfCoef, Coverage))
            {
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, "Approximate Tolerance Factor K (for UTL)", SForm.get_String(fp_Flag, k), "d2max (for USL)", SForm.get_String(fp_Flag, d2max));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, "Tolerance Factor K (For UTL)", SForm.get_String(fp_Flag, k), "d2max (for USL)", SForm.get_String(fp_Flag, d2max));
            }


            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Nonparametric Distribution Free Background Statistics");
            // Blue marks the nonparametric case, and red marks data that passed at least one
            // distribution check.
            if (bNonparm)
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', strNonParm);
            }
            else
            {
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', strNonParm);
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Kaplan Meier (KM) Background Statistics Assuming Normal Distribution");
            outF.PrintSplitTwoBothColumns(COL_WIDTHS, "Mean", SForm.get_String(fp_Flag, mean_KM), "SD", SForm.get_String(fp_Flag, sd_KM));
            outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef + "% UTL" + strCoverage + "% Coverage", SForm.get_String(fp_Flag, UTL_KM), strConfCoef + "% KM UPL (t)", SForm.get_String(fp_Flag, UPL_KM));
            // The next-K rows appear only for K above 1, although both values were computed for
            // every column.
            if (next_k > 1)
            {
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef + "% KM UPL for Next " + next_k.ToString() + " Observations", SForm.get_String(fp_Flag, UPL_KM_NextK), strConfCoef + "% KM UPL for Mean of Next " + next_k.ToString() + " Observations", SForm.get_String(fp_Flag, UPL_KM_NextK_Mean));
            }

            // The branches cover values below 0.90 and the open intervals (0.90, 0.95), (0.95,
            // 0.99) and above 0.99. Each one orders the ConfCoef percentile among the fixed 90, 95
            // and 99 ones.
            if (ConfCoef < 0.90)
            {
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef + "% KM Chebyshev UPL", SForm.get_String(fp_Flag, Cheb_KM), strConfCoef + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_CC));
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef90 + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_90), strConfCoef95 + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_95));
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef95 + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_95), strConfCoef99 + "% Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_99));
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef99 + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_99), strConfCoef + "% KM USL", SForm.get_String(fp_Flag, USL_KM));
            }
            else if (ConfCoef > 0.90 && ConfCoef < 0.95)
            {
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef + "% KM Chebyshev UPL", SForm.get_String(fp_Flag, Cheb_KM), strConfCoef90 + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_90));
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_CC), strConfCoef95 + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_95));
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef99 + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_99), strConfCoef + "% KM USL", SForm.get_String(fp_Flag, USL_KM));
            }
            else if (ConfCoef > 0.95 && ConfCoef < 0.99)
            {
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef + "% KM Chebyshev UPL", SForm.get_String(fp_Flag, Cheb_KM), strConfCoef90 + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_90));
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef95 + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_95), strConfCoef + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_CC));
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef99 + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_99), strConfCoef + "% KM USL", SForm.get_String(fp_Flag, USL_KM));
            }
            else if (ConfCoef > 0.99)
            {
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef + "% KM Chebyshev UPL", SForm.get_String(fp_Flag, Cheb_KM), strConfCoef90 + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_90));
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef95 + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_95), strConfCoef99 + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_99));
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_CC), strConfCoef + "% KM USL", SForm.get_String(fp_Flag, USL_KM));
            }
            else
            {
                // Exactly 0.90, 0.95 or 0.99, and NaN, reach this branch. It prints the Chebyshev
                // UPL, the three fixed percentiles and the USL, with no separate ConfCoef
                // percentile row.
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef + "% KM Chebyshev UPL", SForm.get_String(fp_Flag, Cheb_KM), strConfCoef90 + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_90));
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef95 + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_95), strConfCoef99 + "% KM Percentile (z)", SForm.get_String(fp_Flag, Normal_KM_99));
                outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef + "% KM USL", SForm.get_String(fp_Flag, USL_KM), "", "");
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Nonparametric Upper Limits for BTVs(no distinction made between detects and nondetects)");

            // ORDR is the rank actually used for the printed UTL, from the range checks or from
            // the large-sample branch.
            outF.PrintSplitTwoBothColumns(COL_WIDTHS, "Order of Statistic, r", SForm.get_String(fp_Flag, ORDR), strConfCoef + "% UTL with" + strCoverage + "% Coverage", SForm.get_String(fp_Flag, UTL_Value));
            // achievedCC_ORDR is the value from the out parameter of the achieved-CC call, shown
            // as f.
            outF.PrintSplitTwoBothColumns(COL_WIDTHS, "Approx, f used to compute achieved CC", SForm.get_String(fp_Flag, achievedCC_ORDR), "Approximate Actual Confidence Coefficient achieved by UTL", SForm.get_String(fp_Flag, AchievedCC));

            // The needed sample size is the value computed from m above, and the UPL comes from
            // the sorted data copy.
            outF.PrintSplitTwoBothColumns(COL_WIDTHS, "Approximate Sample Size needed to achieve specified CC", SForm.get_String(fp_Flag, n_Min_Sample_Exceedance), strConfCoef + "% UPL", SForm.get_String(fp_Flag, UPL));
           // The KM Chebyshev UPL is repeated here next to the nonparametric USL.
           outF.PrintSplitTwoBothColumns(COL_WIDTHS, strConfCoef + "% USL", SForm.get_String(fp_Flag, USL), strConfCoef + "% KM Chebyshev UPL", SForm.get_String(fp_Flag, Cheb_KM));

            // The USL note closes each column's output before the spacing line.
            USL_Note(outF);
            outF.PrintBlankLine(12);
        }



        // ============================================================
        // ============================================================
        public void BTVS_wNDs_All(ISelectedData selectedData)
        {
            // This function formats a background upper limits output window containing output for 
            // Goodness-of-Fit (GOF) tests, Parameteric and Nonparameteric Background Upper Limits, and Kaplan-Meier (KM) Upper 
            // Limits assuming Normal, Gamma and Lognomral distributions.
            // The function works for both uncensored and left-censored (NDs) data.

            bool onISM = false;
            // These options come from the ALL_ keys, kept separate from the nonparametric keys, so
            // the two windows can use different settings.
            bool fp_Flag = (bool)varValTable[VAR.b_FULL_PRECISION];
            int next_k = (int)varValTable[VAR.i_BS_WND_ALL_K];
            int nboot = (int)varValTable[VAR.i_BS_WND_ALL_NBOOT];
            double ConfCoef = (double)varValTable[VAR.d_BS_WND_ALL_CC];
            double Coverage = (double)varValTable[VAR.d_BS_WND_ALL_COVERAGE];
            int groupColIndex = selectedData.GetGroupColVar();
            int[] dataColIndices = selectedData.GetXSelectedColIndices();
            int[] detectColIndices = selectedData.GetDetectColIndices();
            String columnName = "";
            Object[] dataInfo;
            Object[] detectInfo;
            String[] varInfoRet;
            String[] varInfoRetName = null;

            double[] newArray = null;
            double[] newArrayDetects = null;

            // align and fill lists and arrays with corresponding information of each column
            dal.GetData(dataColIndices, detectColIndices, groupColIndex, out dataInfo, out detectInfo, out varInfoRet, out varInfoRetName, true);

            // The window type matches the nonparametric entry point, and only the identifier
            // string differs.
            Output outputW = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "BTVsWNDsAll");
            IOutputFormatter outputF = outputW;

            // ISM mode works as in the nonparametric entry point: only the first pass reads the
            // BIS arrays, and later passes read dataInfo[i].
            if (dataColIndices[0] == -1)
            {
                onISM = true;
            }


            // The All header adds a bootstrap-count line that the nonparametric header does not
            // print.
            BTVS_wNDs_All_Header(outputF);

            for (int i = 0; i < dataInfo.Length; i++)
            {
                if (onISM && i == 0)
                {
                    newArray = BIS.BIS_WNDS_Data;
                    newArrayDetects = BIS.BIS_WNDS_Detects;

                    columnName = "ISM Data";
                }
                else
                {
                    newArray = (double[])dataInfo[i];
                    newArrayDetects = (double[])detectInfo[i];

                    // The column name is built exactly as in the nonparametric loop, including
                    // appending varInfoRetName[i] without parentheses when there is no group
                    // column.
                    columnName = varInfoRet[i] + (groupColIndex == -1 ? "" : " (") + varInfoRetName[i] + (groupColIndex == -1 ? "" : ")");
                }

                // Every column is passed to BTVS_wNDs_All_Body with the same option values read
                // above.
                BTVS_wNDs_All_Body(outputF, fp_Flag, next_k,nboot, columnName, ConfCoef, Coverage, newArray, newArrayDetects);
            }

            // The window is shown once, after all columns have been appended.
            outputW.Show();

            // The log text is fixed and does not depend on what the columns produced.
            LogMessage.LogInformation("Generated All Background BTV results for uncensored data!");
        }


        // ============================================================
        // ============================================================
        private void BTVS_wNDs_All_Header(IOutputFormatter outputF)
        {

            Object[] data = new Object[2];
            int[] _space = { 3, 9 };
            FontStyle[] _boldStyle = { FontStyle.Bold, FontStyle.Bold };
            FontStyle[] _normalStyle = { FontStyle.Regular, FontStyle.Regular };
            Color[] _black = { Color.Black, Color.Black };
            Color[] _optionColors = { Color.Black, Color.Black };
            char[] _align = { 'r', 'l' };

            data[0] = "";
            // The title differs from the nonparametric header, and the option rows below match it
            // up to the added bootstrap line.
            data[1] = "Background Statistics for Data Sets with Non-Detects";
            outputF.PrintLine(data, _space, _boldStyle, _black, _align);
            data[0] = "User Selected Options";
            data[1] = "";
            outputF.PrintLine(data, _space, _boldStyle, _optionColors, _align);

            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", ("LorriRa 5.2 " + SForm.Date_Time_String));
            data[0] = "From File   ";
            data[1] = pathName;
            outputF.PrintLine(data, _space, _normalStyle, _optionColors, _align);
            data[0] = "Full Precision   ";
            data[1] = ((bool)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
            outputF.PrintLine(data, _space, _normalStyle, _optionColors, _align);
            // The confidence coefficient and coverage are read from the ALL_ keys, matching what
            // BTVS_wNDs_All passed to the bodies.
            String strConfCoef = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_BS_WND_ALL_CC]) + "%";
            data[0] = "Confidence Coefficient   ";
            data[1] = strConfCoef.TrimStart(' ');
            outputF.PrintLine(data, _space, _normalStyle, _optionColors, _align);
            String strCoverage = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_BS_WND_ALL_COVERAGE]) + "%";
            data[0] = "Coverage   ";
            data[1] = strCoverage.TrimStart(' ');
            outputF.PrintLine(data, _space, _normalStyle, _optionColors, _align);

            int next_k = (int)varValTable[VAR.i_BS_WND_ALL_K];
            data[0] = "Different or Future K Observations   ";
            data[1] = next_k.ToString();
            outputF.PrintLine(data, _space, _normalStyle, _optionColors, _align);
            // The bootstrap count is read again from the table and printed as the final option
            // row.
            int nboot = (int)varValTable[VAR.i_BS_WND_ALL_NBOOT];
            data[0] = "Number of Bootstrap Operations   ";
            data[1] = nboot.ToString();
            outputF.PrintLine(data, _space, _normalStyle, _optionColors, _align);

            // The empty heading separates the option block from the first column's output.
            outputF.PrintHeading("", 12);
        }

    }
}
