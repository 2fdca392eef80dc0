/*
 * Builds the Normal and Gamma background threshold reports for data sets that contain non-detects.
 * Each public entry method follows the same flow. It reads its settings from varValTable, loads
 * the selected columns through dal.GetData and opens one output window. It then prints a header
 * and calls a body method once for each column or group before showing the window and logging. The
 * Normal body first adjusts the raw arrays with DataFix and then rejects mismatched input. Data
 * with no non-detects goes to BTVS_NoNDs_Normal_Body. Otherwise it computes detect-only
 * statistics, goodness-of-fit tests, Kaplan Meier limits and DL/2 substitution limits, and prints
 * them in sections.
 */
using System;


namespace LorriRa

{

    /// <summary>
    /// This class creates the output window for several outputs.
    /// </summary>
    public partial class Formatter
    {
        /// <summary>
        /// Creates Normal results for Estimating BTVs with NDs.
        /// </summary>
        /// <param name="selectedData"></param>
        public void BTVS_wNDs_Normal(ISelectedData selectedData)
        {
            //get the table variables used in the calculations
            bool isMain = false;
            // Each setting is unboxed with a direct cast, so the value stored under each key must
            // be exactly the cast type (a boxed int cannot be unboxed as double); a mismatch
            // throws InvalidCastException.
            bool Full_Precision_Flag = (bool)varValTable[VAR.b_FULL_PRECISION];
            // K is passed to the body, where the next-K UPL rows are printed only when K is
            // greater than 1.
            int Next_K_Observations_K = (int)varValTable[VAR.i_BS_WND_NORMAL_K];
            double Background_Conf_Coef = (double)varValTable[VAR.d_BS_WND_NORMAL_CC];
            double Background_Coverage = (double)varValTable[VAR.d_BS_WND_NORMAL_COVERAGE];            
            //get the rest of the info
            //extract a new data object matrix based off spreadsheet choices
            int groupColVar = selectedData.GetGroupColVar();
            //Get the column numbers of the observation variable
            int[] xSelectCol = selectedData.GetXSelectedColIndices();
            // The detect column indices are handed to GetData together with the value columns, so
            // each value column can come back with a matching detect array.
            int[] detectCol = selectedData.GetDetectColIndices();
            //read in the data
            //create the output window
            string fName = "";
            // GetData fills four parallel arrays: doub1 holds data arrays, doub2 the matching
            // detect arrays, xselect the column names and detString the group labels. The loop
            // below indexes all four with the same i, bounded by doub1.Length, so the other three
            // must be at least as long.
            dal.GetData(xSelectCol, detectCol, groupColVar, out object[] doub1, out object[] doub2, out string[] xselect, out string[] detString, true);            
            // The window is cast to Output so that Show can be called at the end, while all
            // printing goes through the IOutputFormatter view held in oFormatter.
            Output window = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "BTVsWNDsNormal");
            IOutputFormatter oFormatter = window;
            // A first selected column index of -1 switches to ISM mode. Only element 0 is checked,
            // so xSelectCol must hold at least one entry.
            if (xSelectCol[0] == -1)
            {
                // isMain only changes the first loop iteration; every later index is read from
                // GetData's output as usual.
                isMain = true;
            }
            //print the heading
            BTVS_wNDs_Normal_Header(oFormatter);            
            //compute the statistics and write them out
            // the length of the rawdata_vect is one for regular variables, multiple for subgroups            
            for (int i = 0; i < doub1.Length; i++)
            {
                // These are declared inside the loop and assigned in both branches, so every body
                // call gets freshly chosen arrays.
                double[] DataArray;
                double[] DetectArray;
                // In ISM mode the first slot is replaced by the ProLib.BIS arrays and labeled "ISM
                // Data". doub1[0] then only contributes to the loop count.
                if (isMain && i == 0)
                {
                    DataArray = ProLib.BIS.BIS_WNDS_Data;
                    DetectArray = ProLib.BIS.BIS_WNDS_Detects;
                    fName = "ISM Data";
                }
                else
                {
                    DataArray = (double[])doub1[i];
                    DetectArray = (double[])doub2[i];
                    // Worked label: with xselect[i] "Lead", detString[i] "Site A" and a group
                    // column set, the label is "Lead (Site A)". With groupColVar of -1 no
                    // parentheses are added and detString[i] is appended directly to the name.
                    fName = xselect[i] + ((groupColVar == -1) ? "" : " (") + detString[i] + ((groupColVar == -1) ? "" : ")");
                }
                // Every data set prints into the same window, so results appear one after another
                // in loop order under the single header printed above.
                BTVS_wNDs_Normal_Body(oFormatter, Full_Precision_Flag, Next_K_Observations_K, fName, Background_Conf_Coef, Background_Coverage, DataArray, DetectArray);
            }
            //show the output
            window.Show();
            //Log it! 
            LogMessage.LogInformation("Generated Normal Background BTV results for uncensored data!");
        }
        /// <summary>
        /// Creates the Normal background header for data sets with non-detects.
        /// </summary>
        /// <param name="outputF"></param>
        private void BTVS_wNDs_Normal_Header(IOutputFormatter outputF)
        {
            //Variable Declaration
            object[] outArray = new object[2];
            // The 3 and 9 column shares add up to 12, the width passed to PrintHeading,
            // PrintBlankLine and the other full-width calls, so the header rows span the same
            // width as the body.
            int[] colPercent = { 3, 9 };
            // Bold styles are used for the title rows and regular styles for the option rows.
            System.Drawing.FontStyle[] fontStyle = { System.Drawing.FontStyle.Bold, System.Drawing.FontStyle.Bold };
            System.Drawing.FontStyle[] fontStyle2 = { System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular };
            System.Drawing.Color[] cheaderColor = { System.Drawing.Color.Black, System.Drawing.Color.Black };
            System.Drawing.Color[] sheaderColor = { System.Drawing.Color.Black, System.Drawing.Color.Black };
            // Labels in the first cell are right-aligned against values in the second, which are
            // left-aligned.
            char[] alignment = { 'r', 'l' };

            /////PRINT HEADER
            outArray[0] = "";
            // outArray is reused for every row; both cells are reassigned before each PrintLine,
            // so nothing from one row carries into the next.
            outArray[1] = "Normal Background Statistics for Data Sets with Non-Detects";
            outputF.PrintLine(outArray, colPercent, fontStyle, cheaderColor, alignment);
            //Print user options
            outArray[0] = "User Selected Options";
            outArray[1] = "";
            outputF.PrintLine(outArray, colPercent, fontStyle, sheaderColor, alignment);
            // The date/time row uses PrintHeaderLine with the same 3/9 split as the PrintLine
            // rows.
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", ("LorriRa 5.2 " +
                    ProLib.SForm.Date_Time_String));
            outArray[0] = "From File   ";
            outArray[1] = this.pathName;
            outputF.PrintLine(outArray, colPercent, fontStyle2, sheaderColor, alignment);
            outArray[0] = "Full Precision   ";
            // The precision flag is read again from varValTable rather than passed in, so the
            // header and the bodies read the same key.
            outArray[1] = ((bool)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
            outputF.PrintLine(outArray, colPercent, fontStyle2, sheaderColor, alignment);
            // The coefficient is formatted by get_Confidence_Coefficient_String and a "%" is
            // appended. Leading spaces are trimmed so the value sits flush in its left-aligned
            // cell.
            string ccString = ProLib.SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_BS_WND_NORMAL_CC]) + "%";
            outArray[0] = "Confidence Coefficient   ";
            outArray[1] = ccString.TrimStart(' ');
            outputF.PrintLine(outArray, colPercent, fontStyle2, sheaderColor, alignment);
            // Coverage uses the same formatter as the confidence coefficient, so both print in one
            // style.
            string covString = ProLib.SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_BS_WND_NORMAL_COVERAGE]) + "%";
            outArray[0] = "Coverage   ";
            outArray[1] = covString.TrimStart(' ');
            outputF.PrintLine(outArray, colPercent, fontStyle2, sheaderColor, alignment);
            int next_k = (int)varValTable[VAR.i_BS_WND_NORMAL_K];
            outArray[0] = "Different or Future K Observations   ";
            outArray[1] = next_k.ToString();
            outputF.PrintLine(outArray, colPercent, fontStyle2, sheaderColor, alignment);
            // An empty heading ends the header block before the first data set is printed.
            outputF.PrintHeading("", 12, System.Drawing.Color.Black);
            // done with the header
            return;

        }
        /// <summary>
        /// Creates the Normal results body for Estimating BTVs with NDs.
        /// </summary>
        /// <param name="outF"></param>
        /// <param name="fp_Flag"></param>
        /// <param name="next_k"></param>
        /// <param name="columnName"></param>
        /// <param name="ConfCoef"></param>
        /// <param name="Coverage"></param>
        /// <param name="Raw_DataArray"></param>
        /// <param name="Raw_DetectArray"></param>
        private void BTVS_wNDs_Normal_Body(IOutputFormatter outF, bool fp_Flag, int next_k, string columnName, double ConfCoef, double Coverage,
            double[] Raw_DataArray, double[] Raw_DetectArray)
        {

            //Create the group Table formats
            int[] pair_And_Title_Widths = { 5, 1, 6 };
            // two_Pair_Widths splits each row into two label-value pairs. pair_And_Title_Widths is used for
            // a statistic row with a result caption beside it.
            int[] two_Pair_Widths = { 5, 1, 5, 1 };

            ////Set Table Variables
            string conCoefString = ProLib.SForm.get_Confidence_Coefficient_String(ConfCoef).Trim();
            // These fixed 90, 95 and 99 labels are used for the percentile rows whatever the
            // user's coefficient is; conCoefString labels the rows at the user's own level.
            string CCString90 = ProLib.SForm.get_Confidence_Coefficient_String(0.90).Trim();
            string CCString95 = ProLib.SForm.get_Confidence_Coefficient_String(0.95).Trim();
            string CCString99 = ProLib.SForm.get_Confidence_Coefficient_String(0.99).Trim();
            string coverageS = ProLib.SForm.get_Confidence_Coefficient_String(Coverage).Trim();
            // n and nMiss come from the raw data before DataFix; the missing-observation row is
            // printed only when nMiss is above zero.
            var n = ProLib.PStat.calc_Number_Observations(Raw_DataArray);
            var nMiss = ProLib.PStat.get_No_Observation_Count(n, Raw_DataArray);
            string[] outString;
            double[] Adj_DataArray;
            double[] Adj_DetectArray;
            int nObs;

            ////Data fix
            //integrate the number of non detects as negative in detect array
            ProLib.DC.DataFix(Raw_DataArray, Raw_DetectArray, out nObs, out Adj_DataArray, out Adj_DetectArray, out outString);

            ////Perform Basic data validation by seeing if the data arrays are too small
            ////data arrays size mismatch can't produce background if this is case
            if (Raw_DataArray.Length > Raw_DetectArray.Length)
            {
                // On this size mismatch only the label and the two entry counts are printed and an
                // error is logged. The method then returns, so this data set gets no statistics
                // while the other sets in the loop still run.
                outF.PrintBlankLine(12);
                outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Black, 'l', columnName);
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "General Statistics");
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of Data Entries", ProLib.SForm.get_String(fp_Flag,
                    Raw_DataArray.Length), "Number of Detect Entries", ProLib.SForm.get_String(fp_Flag, Raw_DetectArray.Length));
                LogMessage.LogError("Encountered problems with non-detects column: " + columnName + "  Check the data!");
                return;
            }

            ////Determine if ND's are present 
            ////if they are present then do the full Normal statistics 
            if (ProLib.NDStat.get_Nondetect_Count(nObs, Adj_DetectArray) == 0)
            {
                // With no non-detects the raw data is handed to the no-ND Normal body and this
                // method returns, so none of the censored-data values below are computed.
                BTVS_NoNDs_Normal_Body(outF, fp_Flag, next_k, columnName, ConfCoef, Coverage, Raw_DataArray);
                return;
            }
            // sortedData holds the observed (detected) values only and crosscen_nObs is their
            // count. The "Detected" statistics and the GOF tests use these, while nObs counts
            // detects and non-detects together.
            double[] sortedData = ProLib.Transform.get_Observed_Data_Array(nObs, Adj_DataArray, Adj_DetectArray);
            int crosscen_nObs = ProLib.PStat.calc_Number_Observations(sortedData);
            double[] NDData = ProLib.NDStat.get_Non_Detect_Array(nObs, Adj_DataArray, Adj_DetectArray);
            // Three distinct counts are taken: over all adjusted values, over detected values
            // only, and over the non-detect array.
            int distinctValues = ProLib.Calc.Distinct_Count(nObs, Adj_DataArray);
            int crosscen_distinctValues = ProLib.Calc.Distinct_Count(crosscen_nObs, sortedData);
            int ndNdDistinctValues = ProLib.Calc.Distinct_Count(NDData.Length, NDData);
            int detectCount = ProLib.NDStat.get_Detect_Count(nObs, Adj_DetectArray);
            int ndCount = ProLib.NDStat.get_Nondetect_Count(nObs, Adj_DetectArray);
            // Both counts are converted to double so the division is not integer division; for
            // example, 4 non-detects out of 20 observations gives 4 * 100 / 20 = 20, printed as
            // "20%".
            double Percent_ND = Convert.ToDouble(ndCount) * 100 / Convert.ToDouble(nObs);
            double NDmin = ProLib.NDStat.calc_Minimum_Nondetect(nObs, Adj_DataArray, Adj_DetectArray);
            double NDmax = ProLib.NDStat.calc_Maximum_Nondetect(nObs, Adj_DataArray, Adj_DetectArray);
            double Min = ProLib.GStat.calc_Minimum(crosscen_nObs, sortedData);
            double Max = ProLib.GStat.calc_Maximum(crosscen_nObs, sortedData);
            double Mean = ProLib.GStat.calc_Mean(crosscen_nObs, sortedData);
            double Var = ProLib.GStat.calc_Variance(crosscen_nObs, Mean, sortedData);
            double Std_Dev = ProLib.GStat.calc_Standard_Deviation(Var);
            // This is the square root of the one-sided d2max value for nObs and the user's
            // coefficient; it is printed as the d2max factor for the USL.
            double CC_95_D2Max = System.Math.Sqrt(ProLib.UBS.calc_One_Sided_D2Max(nObs, ConfCoef));
            double LnMean = double.NaN; double LnStdDev = double.NaN;
            // The log transform can return null; in that case hasLogData stays false, LnMean and
            // LnStdDev remain NaN, and the logged-data row is skipped.
            double[] Ln_DataArray = ProLib.Transform.get_Log_Transformed_Array(crosscen_nObs, sortedData);
            bool hasLogData = (Ln_DataArray != null);
            if (Ln_DataArray != null)
            {
                LnMean = ProLib.GStat.calc_Mean(crosscen_nObs, Ln_DataArray);
                LnStdDev = ProLib.GStat.calc_Standard_Deviation(crosscen_nObs, Ln_DataArray);
            }
            bool Detect_Normal_Flag = false;
            double Shapiro_Wilk_Test_det = double.NaN;
            double Shapiro_Wilk_Critical_det = double.NaN;
            double Shapiro_Wilk_pvalue_det = double.NaN;
            // Shapiro Wilk is chosen by detect count. Up to 50 detects, the statistic is compared
            // with its 1% critical value. From 51 to 2000, a p-value is derived and the data
            // counts as normal when it is at least 0.01; for example, 120 detects take the p-value
            // path. Above 2000, all three values stay NaN and Detect_Normal_Flag stays false.
            if (crosscen_nObs <= 50)
            {
                Shapiro_Wilk_Test_det = ProLib.GOF.calc_Shapiro_Wilk_Test(crosscen_nObs, sortedData);
                Shapiro_Wilk_Critical_det = ProLib.GOF.calc_Shapiro_Wilk_Critical(crosscen_nObs, 0.99);
                Detect_Normal_Flag = Shapiro_Wilk_Test_det > Shapiro_Wilk_Critical_det;
            }
            else if (crosscen_nObs < 2001)
            {
                ProLib.GOF.Derive_Shapiro_Wilk(crosscen_nObs, sortedData, out Shapiro_Wilk_Test_det, out Shapiro_Wilk_pvalue_det);
                Detect_Normal_Flag = Shapiro_Wilk_pvalue_det >= 0.01;
            }
            // Lilliefors is computed for every detect count. Because a comparison with NaN is
            // false, a NaN statistic or critical value leaves Normal_Flag false.
            double Lilliefors_Test = ProLib.GOF.calc_Lilliefors_Test(crosscen_nObs, sortedData);
            double Lilliefors_Critical = ProLib.GOF.calc_Lilliefors_Critical(crosscen_nObs, 0.99);
            bool Normal_Flag = Lilliefors_Test < Lilliefors_Critical;
            // The combined flags set the summary string. When both tests pass it reads "appear
            // Normal"; when exactly one passes it reads "Approximate Normal"; when neither passes
            // it keeps the "Not Normal" default. Strings 2 and 3 report Lilliefors and Shapiro
            // Wilk separately.
            bool Both_Normal_Flag = Detect_Normal_Flag && Normal_Flag;
            bool Either_Normal_Flag = Detect_Normal_Flag || Normal_Flag;
            string Data_Normal_String1 = "Data Not Normal at 1% Significance Level";
            string Data_Normal_String2 = "Data Not Normal at 1% Significance Level";
            string Data_Normal_String3 = "Data Not Normal at 1% Significance Level";
            if (Both_Normal_Flag)
            {
                Data_Normal_String1 = "Detected Data appear Normal at 1% Significance Level";
            }
            else if (Either_Normal_Flag)
            {
                Data_Normal_String1 = "Detected Data appear Approximate Normal at 1% Significance Level";
            }
            if (Detect_Normal_Flag) { Data_Normal_String3 = "Detected Data appear Normal at 1% Significance Level"; }
            if (Normal_Flag) { Data_Normal_String2 = "Detected Data appear Normal at 1% Significance Level"; }

            /////CALC Normal Statistics
            var DL_DataArray = ProLib.Transform.get_DL_Over_2_Array(nObs, Adj_DataArray, Adj_DetectArray);
            // The DL/2 array has nObs entries, so its mean and SD cover detects and substituted
            // non-detects together, unlike the detect-only Mean and Std_Dev above.
            double DL_Mean = ProLib.GStat.calc_Mean(nObs, DL_DataArray);
            double DL_Sdev = ProLib.GStat.calc_Standard_Deviation(nObs, DL_Mean, DL_DataArray);
            // TOLk is returned through the UTL call and printed later in the critical-values
            // section as the tolerance factor K.
            double DL_Normal_UTL = ProLib.UBS.calc_Normal_UTL(nObs, DL_Mean, DL_Sdev, Coverage, ConfCoef, out double TOLk);
            double DL_Normal_UPL = ProLib.UBS.calc_Normal_UPL(nObs, DL_Mean, DL_Sdev, ConfCoef);
            double DL_Normal_USL = ProLib.UBS.calc_Normal_USL(nObs, DL_Mean, DL_Sdev, ConfCoef);
            // DL_Normal_z95 is the percentile at the user's coefficient and is printed under
            // conCoefString; DL_Normal_z95b is the fixed 95% percentile.
            double DL_Normal_z95 = ProLib.UBS.calc_Normal_Percentile(nObs, DL_Mean, DL_Sdev, ConfCoef);
            double DL_Normal_z90 = ProLib.UBS.calc_Normal_Percentile(nObs, DL_Mean, DL_Sdev, 0.90);
            double DL_Normal_z95b = ProLib.UBS.calc_Normal_Percentile(nObs, DL_Mean, DL_Sdev, 0.95);
            double DL_Normal_z99 = ProLib.UBS.calc_Normal_Percentile(nObs, DL_Mean, DL_Sdev, 0.99);
            // The next-K limits are always computed, but they are printed only when next_k is
            // greater than 1.
            double DL_Normal_UPLNextK = ProLib.UBS.calc_Normal_UPL_Next_K_Observations(nObs, next_k, DL_Mean, DL_Sdev, ConfCoef);
            double DL_Normal_UPL_Mean_NextK = ProLib.UBS.calc_Normal_UP_Mean_Next_K_Observations(nObs, next_k, DL_Mean, DL_Sdev, ConfCoef);
            // The KM mean and SD are estimated from the adjusted data and detect arrays. They then
            // pass through the same UBS formulas as the DL/2 values, so the two tables below list
            // parallel limits.
            double KM_Mean = ProLib.KM.calc_Kaplan_Meier_Mean(nObs, Adj_DataArray, Adj_DetectArray);
            double KM_Sdev = ProLib.KM.calc_Kaplan_Meier_Standard_Deviation(nObs, Adj_DataArray, Adj_DetectArray);

            // The KM Chebyshev UPL takes the adjusted arrays directly rather than KM_Mean and
            // KM_Sdev.
            var KM_Chebyshev_UPL = ProLib.UBS.calc_KM_Chebyshev_UPL(nObs, ConfCoef, Adj_DataArray, Adj_DetectArray);

            // As with DL/2, KM_Normal_z95 uses the user's coefficient, while KM_Normal_z95b uses a
            // fixed 0.95.
            double KM_Normal_z95 = ProLib.UBS.calc_Normal_Percentile(nObs, KM_Mean, KM_Sdev, ConfCoef);
            double KM_Normal_z90 = ProLib.UBS.calc_Normal_Percentile(nObs, KM_Mean, KM_Sdev, 0.90);
            double KM_Normal_z95b = ProLib.UBS.calc_Normal_Percentile(nObs, KM_Mean, KM_Sdev, 0.95);
            double KM_Normal_z99 = ProLib.UBS.calc_Normal_Percentile(nObs, KM_Mean, KM_Sdev, 0.99);
            double KM_Normal_UTL = ProLib.UBS.calc_Normal_UTL(nObs, KM_Mean, KM_Sdev, Coverage, ConfCoef, out double KMTOLk);
            double KM_Normal_UPL = ProLib.UBS.calc_Normal_UPL(nObs, KM_Mean, KM_Sdev, ConfCoef);
            double KM_Normal_USL = ProLib.UBS.calc_Normal_USL(nObs, KM_Mean, KM_Sdev, ConfCoef);
            double KM_Normal_UPL_Next_K_Observations = ProLib.UBS.calc_Normal_UPL_Next_K_Observations(nObs, next_k, KM_Mean, KM_Sdev, ConfCoef);
            double KM_Normal_UPL_Mean_Next_K_Observations = ProLib.UBS.calc_Normal_UP_Mean_Next_K_Observations(nObs, next_k, KM_Mean, KM_Sdev, ConfCoef);
            ////Display Column Header
            outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Black, 'l', columnName);
            outF.PrintBlankLine(12);
            //////Display General Statistics
            outF.PrintTitleLine(12, "General Statistics");
            // The total uses nObs from DataFix, while the missing count comes from the raw-data
            // count taken earlier.
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Total Number of Observations", ProLib.SForm.get_String(fp_Flag,
                nObs), "Number of Distinct Observations", ProLib.SForm.get_String(fp_Flag, distinctValues));
            if (nMiss > 0)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of Missing Observations", ProLib.SForm.get_String(fp_Flag, nMiss), "", "");
            }
            // Detect and non-detect counts are computed over the adjusted arrays, so their sum
            // equals nObs.
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of Detects", ProLib.SForm.get_String(fp_Flag, detectCount), "Number of Non-Detects", ProLib.SForm.get_String(fp_Flag, ndCount));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of Distinct Detects", ProLib.SForm.get_String(fp_Flag,
                crosscen_distinctValues), "Number of Distinct Non-Detects", ProLib.SForm.get_String(fp_Flag, ndNdDistinctValues));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Minimum Detect", ProLib.SForm.get_String(fp_Flag, Min),
                "Minimum Non-Detect", ProLib.SForm.get_String(fp_Flag, NDmin));
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Maximum Detect", ProLib.SForm.get_String(fp_Flag, Max),
                "Maximum Non-Detect", ProLib.SForm.get_String(fp_Flag, NDmax));
            // Percent_ND is formatted like the other values and then gets a "%" appended.
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Variance Detected", ProLib.SForm.get_String(fp_Flag, Var),
                "Percent Non-Detects", ProLib.SForm.get_String(fp_Flag, Percent_ND) + "%");
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean Detected", ProLib.SForm.get_String(fp_Flag, Mean),
                "SD Detected", ProLib.SForm.get_String(fp_Flag, Std_Dev));
            ////Values for lognormal
            if (hasLogData)
            {
                // This row is printed only when the log transform returned an array.
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean of Detected Logged Data", ProLib.SForm.get_String(fp_Flag,
                LnMean), "SD of Detected Logged Data", ProLib.SForm.get_String(fp_Flag, LnStdDev));
            }
            //// Check if the data is degenerate
            if (this.validate.Failed_Data_With_NDs(nObs, Adj_DataArray, Adj_DetectArray, columnName, outF)) { return; }
            //// Check to ensure that 3 or more Detected observations exist within the data
            this.validate.Data_Has_Too_Few_Detects(nObs, Adj_DataArray, Adj_DetectArray, outF);
            ////Display a warning about incremental sampling designs
            if (nObs < 10)
            {
                outF.PrintBlankLine(12);
                outF.PrintWarningLine("Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
                outF.PrintWarningLine("refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance. ");
            }
            ////////Display Calculated Critical Values
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Critical Values for Background Threshold Values (BTVs)");
            // K_Factor only decides the label, "Approximate" or not; both branches print the same
            // TOLk and d2max values.
            if (ProLib.Test.K_Factor(nObs, ConfCoef, Coverage))
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Approximate Tolerance Factor K (for UTL)", ProLib.SForm.get_String(fp_Flag,
                   TOLk), "d2max (for USL)", ProLib.SForm.get_String(fp_Flag, CC_95_D2Max));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Tolerance Factor K (For UTL)", ProLib.SForm.get_String(fp_Flag,
                    TOLk), "d2max (for USL)", ProLib.SForm.get_String(fp_Flag, CC_95_D2Max));
            }
            /////////Display GOF tests of the data                                
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Normal GOF Test on Detects Only");
            //// These two Tests can only be done with 3 or more entries
            if (crosscen_nObs < 3)
            {
                outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold,
                    System.Drawing.Color.Red, 'c', "Not Enough Data to Perform GOF Test");
            }
            else
            {
                ///If neither of the tests can be performed, we don't want to attempt to print the results
                if ((double.IsNaN(Shapiro_Wilk_pvalue_det) && double.IsNaN(Shapiro_Wilk_Critical_det))
                    && (double.IsNaN(Lilliefors_Test) || double.IsNaN(Lilliefors_Critical)))
                {
                    outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold,
                        System.Drawing.Color.Red, 'c', "Cannot Perform GOF Test");
                }
                else
                {
                    //// Data set with detects and ND (limited in sample size, up to 50 samples) Shapiro Wilk
                    if (!double.IsNaN(Shapiro_Wilk_Test_det) 
                        && (!double.IsNaN(Shapiro_Wilk_Critical_det)||!double.IsNaN(Shapiro_Wilk_pvalue_det)))
                    {
                        // Up to 50 detects the critical value is printed beside the per-test
                        // verdict in Data_Normal_String3.
                        if (crosscen_nObs <= 50)
                        {
                            outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "Shapiro Wilk Test Statistic", ProLib.SForm.get_String(fp_Flag,
                                Shapiro_Wilk_Test_det), "Shapiro Wilk GOF Test");
                            outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "1% Shapiro Wilk Critical Value", ProLib.SForm.get_String(fp_Flag,
                                Shapiro_Wilk_Critical_det), System.Drawing.FontStyle.Regular, Data_Normal_String3);
                        }
                        //// Up to 2000 samples it will derive the p-value
                        else if (crosscen_nObs < 2001)
                        {
                            outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "Shapiro Wilk Test Statistic", ProLib.SForm.get_String(fp_Flag,
                                Shapiro_Wilk_Test_det), "Normal GOF Test on Detected Observations Only");

                            outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "1% Shapiro Wilk P Value", ProLib.SForm.get_String(fp_Flag,
                                Shapiro_Wilk_pvalue_det), System.Drawing.FontStyle.Regular, Data_Normal_String3);
                        }
                    }
                    //// Data set with detects and ND Lilliefors
                    if (!double.IsNaN(Lilliefors_Test) && !double.IsNaN(Lilliefors_Critical))
                    {
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "Lilliefors Test Statistic", ProLib.SForm.get_String(fp_Flag,
                            Lilliefors_Test), "Lilliefors GOF Test");
                        outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "1% Lilliefors Critical Value", ProLib.SForm.get_String( fp_Flag,
                        Lilliefors_Critical), System.Drawing.FontStyle.Regular, Data_Normal_String2);
                    }
                    //// Print the 1% string for both shapiro wilk and lilliefors tests
                    if (Both_Normal_Flag || Either_Normal_Flag)
                    {
                        outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Blue, 'c', Data_Normal_String1);
                        if (nObs < 10)
                        {
                            outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                        }
                    }
                    else
                    {
                        outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Red, 'c', Data_Normal_String1);
                    }
                }
            }

            //start printing KM statistics           
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Kaplan Meier (KM) Background Statistics Assuming Normal Distribution");
            // These are the KM estimates themselves, not the detect-only mean and SD printed
            // earlier.
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean", ProLib.SForm.get_String(fp_Flag, KM_Mean),
                "SD", ProLib.SForm.get_String(fp_Flag, KM_Sdev));
            // The UTL label joins the coefficient and coverage strings around "% UTL", with no
            // space before the coverage string.
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% UTL" + coverageS + "% Coverage",
                ProLib.SForm.get_String(fp_Flag, KM_Normal_UTL), conCoefString + "% KM UPL (t)", ProLib.SForm.get_String(fp_Flag, KM_Normal_UPL));
            // For K of 1 or less the next-K rows are left out.
            if (next_k > 1)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% KM UPL for Next " +
                    next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, KM_Normal_UPL_Next_K_Observations),
                    conCoefString + "% KM UPL for Mean of Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, KM_Normal_UPL_Mean_Next_K_Observations));
            }
            // The branches slot the user's percentile among the fixed 90, 95 and 99 rows in
            // ascending order. Below 0.90 it comes first, next to the Chebyshev UPL.
            if (ConfCoef < 0.90)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% KM Chebyshev UPL",
                    ProLib.SForm.get_String(fp_Flag, KM_Chebyshev_UPL), conCoefString + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, KM_Normal_z95));

                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CCString90 + "% KM Percentile (z)",
                    ProLib.SForm.get_String(fp_Flag, KM_Normal_z90), CCString95 + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, KM_Normal_z95b));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CCString99 + "% KM Percentile (z)",
                    ProLib.SForm.get_String(fp_Flag, KM_Normal_z99), conCoefString + "% KM USL", ProLib.SForm.get_String(fp_Flag, KM_Normal_USL));
            }
            else if (ConfCoef > 0.90 && ConfCoef < 0.95)
            {
                // Between 0.90 and 0.95 the user's percentile is printed after the 90% row and
                // before the 95% row.
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% KM Chebyshev UPL",
                    ProLib.SForm.get_String(fp_Flag, KM_Chebyshev_UPL), CCString90 + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, KM_Normal_z90));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% KM Percentile (z)",
                    ProLib.SForm.get_String(fp_Flag, KM_Normal_z95), CCString95 + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, KM_Normal_z95b));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CCString99 + "% KM Percentile (z)",
                    ProLib.SForm.get_String(fp_Flag, KM_Normal_z99), conCoefString + "% KM USL", ProLib.SForm.get_String(fp_Flag, KM_Normal_USL));
            }

            else if (ConfCoef > 0.95 && ConfCoef < 0.99)
            {
                // Between 0.95 and 0.99 the user's percentile follows the 95% row.
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% KM Chebyshev UPL",
                    ProLib.SForm.get_String(fp_Flag, KM_Chebyshev_UPL), CCString90 + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, KM_Normal_z90));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CCString95 + "% KM Percentile (z)",
                    ProLib.SForm.get_String(fp_Flag, KM_Normal_z95b), conCoefString + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, KM_Normal_z95));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CCString99 + "% KM Percentile (z)",
                    ProLib.SForm.get_String(fp_Flag, KM_Normal_z99), conCoefString + "% KM USL", ProLib.SForm.get_String(fp_Flag, KM_Normal_USL));
            }
            else if (ConfCoef > 0.99)
            {
                // Above 0.99 the user's percentile is printed after all three fixed rows.
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% KM Chebyshev UPL",
                    ProLib.SForm.get_String(fp_Flag, KM_Chebyshev_UPL), CCString90 + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, KM_Normal_z90));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CCString95 + "% KM Percentile (z)",
                    ProLib.SForm.get_String(fp_Flag, KM_Normal_z95b), CCString99 + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, KM_Normal_z99));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% KM Percentile (z)",
                    ProLib.SForm.get_String(fp_Flag, KM_Normal_z95), conCoefString + "% KM USL", ProLib.SForm.get_String(fp_Flag, KM_Normal_USL));
            }
            else
            {
                // Because every test above is strict, a coefficient of exactly 0.90, 0.95 or 0.99
                // lands here. Worked case: at 0.95, KM_Normal_z95 and KM_Normal_z95b come from
                // identical calls, so only the fixed 90/95/99 rows and the USL are printed.
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% KM Chebyshev UPL",
                    ProLib.SForm.get_String(fp_Flag, KM_Chebyshev_UPL), CCString90 + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, KM_Normal_z90));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CCString95 + "% KM Percentile (z)",
                    ProLib.SForm.get_String(fp_Flag, KM_Normal_z95b), CCString99 + "% KM Percentile (z)", ProLib.SForm.get_String(fp_Flag, KM_Normal_z99));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% KM USL", ProLib.SForm.get_String(fp_Flag, KM_Normal_USL), "", "");
            }

            //start printing DL/2 stats           
            ////Display DL over 2 Information again
            outF.PrintBlankLine(12);
            // The DL/2 section mirrors the KM layout but has no Chebyshev row.
            outF.PrintTitleLine(12, "DL/2 Substitution Background Statistics Assuming Normal Distribution");
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean", ProLib.SForm.get_String(fp_Flag, DL_Mean),
                "SD", ProLib.SForm.get_String(fp_Flag, DL_Sdev));
            // The UTL, UPL and next-K rows use the DL/2 mean and SD computed over all nObs values.
            outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% UTL" + coverageS + "% Coverage",
                ProLib.SForm.get_String(fp_Flag, DL_Normal_UTL), conCoefString + "% UPL (t)", ProLib.SForm.get_String(fp_Flag, DL_Normal_UPL));
            // As in the KM section, K of 1 or less leaves out the next-K rows.
            if (next_k > 1)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% UPL for Next " +
                    next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, DL_Normal_UPLNextK),
                    conCoefString + "% UPL for Mean of Next " + next_k.ToString() + " Observations", ProLib.SForm.get_String(fp_Flag, DL_Normal_UPL_Mean_NextK));
            }
            // The same strict ranges decide where the user's percentile row goes among the fixed
            // 90/95/99 rows.
            if (ConfCoef < 0.90)
            {
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% Percentile (z)",
                    ProLib.SForm.get_String(fp_Flag, DL_Normal_z95), CCString90 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, DL_Normal_z90));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CCString95 + "% Percentile (z)",
                    ProLib.SForm.get_String(fp_Flag, DL_Normal_z95b), CCString99 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, DL_Normal_z99));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% USL", ProLib.SForm.get_String(fp_Flag,
                    DL_Normal_USL), "", "");

            }
            else if (ConfCoef > 0.9 && ConfCoef < 0.95)
            {
                // Between 0.90 and 0.95 the user's row sits between the 90% and 95% rows.
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CCString90 + "% Percentile (z)",
                   ProLib.SForm.get_String(fp_Flag, DL_Normal_z90), conCoefString + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, DL_Normal_z95));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CCString95 + "% Percentile (z)",
                    ProLib.SForm.get_String(fp_Flag, DL_Normal_z95b), CCString99 + "% Percentile (z)", ProLib.SForm.get_String(fp_Flag, DL_Normal_z99));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% USL", ProLib.SForm.get_String(fp_Flag,
                    DL_Normal_USL), "", "");

            }
            else if (ConfCoef > 0.95 && ConfCoef < 0.99)
            {
                // Between 0.95 and 0.99 the user's row follows the 95% row.
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CCString90 + "% Percentile (z)",
                   ProLib.SForm.get_String(fp_Flag, DL_Normal_z90), CCString95 + "% Percentile (z)",
                   ProLib.SForm.get_String(fp_Flag, DL_Normal_z95b));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% Percentile (z)",
                   ProLib.SForm.get_String(fp_Flag, DL_Normal_z95), CCString99 + "% Percentile (z)",
                   ProLib.SForm.get_String(fp_Flag, DL_Normal_z99));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% USL", ProLib.SForm.get_String(fp_Flag, DL_Normal_USL), "", "");

            }
            else if (ConfCoef > 0.99)
            {
                // Above 0.99 the user's row comes after the 99% row, paired with it on one line.
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CCString90 + "% Percentile (z)",
                   ProLib.SForm.get_String(fp_Flag, DL_Normal_z90), CCString95 + "% Percentile (z)",
                   ProLib.SForm.get_String(fp_Flag, DL_Normal_z95b));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CCString99 + "% Percentile (z)",
                   ProLib.SForm.get_String(fp_Flag, DL_Normal_z99), conCoefString + "% Percentile (z)",
                   ProLib.SForm.get_String(fp_Flag, DL_Normal_z95));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, conCoefString + "% USL", ProLib.SForm.get_String(fp_Flag,
                    DL_Normal_USL), "", "");
            }
            else
            {
                // Exactly 0.90, 0.95 or 0.99 lands here, where the user-level percentile row is
                // dropped and the USL shares a row with the 99% percentile.
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CCString90 + "% Percentile (z)",
                   ProLib.SForm.get_String(fp_Flag, DL_Normal_z90), CCString95 + "% Percentile (z)",
                   ProLib.SForm.get_String(fp_Flag, DL_Normal_z95b));
                outF.PrintSplitTwoBothColumns(two_Pair_Widths, CCString99 + "% Percentile (z)",
                   ProLib.SForm.get_String(fp_Flag, DL_Normal_z99), conCoefString + "% USL", ProLib.SForm.get_String(fp_Flag, DL_Normal_USL));
            }
            // This red note is printed after every DL/2 table so its values are read as a
            // comparison.
            outF.PrintMessageLine(12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Red, 'c', "DL/2 is not a recommended method. " +
                "DL/2 provided for comparisons and historical reasons");
            // USL_Note adds a note on the USL after the DL/2 section of each data set.
            this.USL_Note(outF);
            // finish the groups
            outF.PrintBlankLine(12);
            return;
        }
        /// <summary>
        /// Creates Gamma results for Estimating BTVs with NDs.
        /// </summary>
        /// <param name="selectedData"></param>
        public void BTVS_wNDs_Gamma(ISelectedData selectedData)
        {
            //get the table variables used in the calculations
            bool isMain = false;
            // The Gamma report reads its own coefficient, coverage and K keys but shares the
            // full-precision flag with the Normal report.
            bool Full_Precision_Flag =(bool) varValTable[VAR.b_FULL_PRECISION];
            int Next_K_Observations_K = (int)varValTable[VAR.i_BS_WND_GAMMA_K];
            // The bootstrap count comes from its own key and is passed to the Gamma body unchanged
            // for every data set.
            int Gam_Nboot = (int)varValTable[VAR.i_BS_FULL_GAMMA_NBOOT];
            double Background_Conf_Coef = (double)varValTable[VAR.d_BS_WND_GAMMA_CC];
            double Background_Coverage = (double)varValTable[VAR.d_BS_WND_GAMMA_COVERAGE];
            //get the rest of the info
            //extract a new data object matrix based off spreadsheet choices
            int groupColVar = selectedData.GetGroupColVar();
            //Get the column numbers of the observation variable
            int[] xSelectCol = selectedData.GetXSelectedColIndices();
            int[] detectCol = selectedData.GetDetectColIndices();
            //read in the data
            //create the output window
            string fName = "";
            // GetData fills the same four parallel arrays as in the Normal report; the loop again
            // indexes all of them with i bounded by doub1.Length.
            dal.GetData(xSelectCol, detectCol, groupColVar, out object[] doub1, out object[] doub2, out string[] xselect, out string[] detString, true);
            // Creating a separate window per report, "BTVsWNDsGamma" here, keeps Gamma and Normal
            // output apart.
            var window = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "BTVsWNDsGamma");
            IOutputFormatter oFormatter = window;
            // As in the Normal report, only the first selected index is checked for -1, so
            // xSelectCol must be non-empty.
            if (xSelectCol[0] == -1)
            {
                isMain = true;
            }
            //print the heading
            this.BTVS_wNDs_Gamma_Header(oFormatter);
            //compute the statistics and write them out
            //the length of the rawdata_vect is one for regular variables, multiple for subgroups
            double[] DataArray;
            // These arrays are declared outside the loop, but both branches assign both arrays on
            // every iteration before the body call.
            double[] DetectArray;

            for (int i = 0; i < doub1.Length; i++)
            {
                // In ISM mode the first slot again uses the ProLib.BIS arrays under the label "ISM
                // Data".
                if (isMain && i == 0)
                {
                    DataArray = ProLib.BIS.BIS_WNDS_Data;
                    DetectArray = ProLib.BIS.BIS_WNDS_Detects;
                    fName = "ISM Data";
                }
                else
                {
                    DataArray = (double[])doub1[i];
                    DetectArray = (double[])doub2[i];
                    // The label is built exactly as in the Normal report, with parentheses only
                    // when a group column is set.
                    fName = xselect[i] + ((groupColVar == -1) ? "" : " (") + detString[i] + ((groupColVar == -1) ? "" : ")");
                }

                // Each data set's Gamma results are printed into the one window in loop order,
                // after the single Gamma header.
                BTVS_wNDs_Gamma_Body(oFormatter, Full_Precision_Flag, Gam_Nboot, Next_K_Observations_K, fName,
                Background_Conf_Coef, Background_Coverage, DataArray, DetectArray);
            }


            //show the output
            window.Show();
            // The message is logged after the window is shown, once per report rather than once
            // per data set.
            LogMessage.LogInformation("Generated Gamma Background BTV results for uncensored data!");
        }
    }
}
