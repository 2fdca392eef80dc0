/*
 * Produces the output-window reports for data sets with non-detects: a nonparametric UCL report
 * and an all-UCL report. Each public entry point reads its settings from varValTable and loads the
 * selected value and detect columns through dal.GetData. It then opens one output window, prints
 * one header, runs a body routine once per loaded data set, and finally shows the window. The
 * nonparametric body passes each data set through DataFix, computes detect statistics, the KM
 * results on raw and logged values, and six distribution tests. It chooses a recommendation only
 * at a 95% confidence coefficient and prints table rows, colouring the recommended rows blue. Data
 * sets without non-detects are handed to UCLS_NoNDs_Nonparametric_Body instead.
 */
using FarPoint.Win.Spread;
using ProLib;
using System;
using System.Drawing;

namespace LorriRa
{
    /// <summary>
    /// Formatter for UCLS_wNDs_Nonparametric
    /// </summary>
    public partial class Formatter
    {
        /// <summary>
        /// Entry point for the nonparametric report. It reads the settings once, prints the header
        /// once, then appends one body section per data set to the same window, so sections appear
        /// in the order of dataArrays.
        /// </summary>
        public void UCLS_wNDs_Nonparametric(ISelectedData selectedData)
        {
            bool isBIS = false;
            // These are unboxing casts, so each table entry must hold exactly bool, int and
            // double; any other stored type throws InvalidCastException.
            bool full_precision_Flag = (bool)varValTable[VAR.b_FULL_PRECISION];
            int numberOfBootstrap = (int)varValTable[VAR.i_UCL_WND_NP_NBOOT];
            double confCoef = (double)varValTable[VAR.d_UCL_WND_NP_CC];

            // The group column index is -1 when no grouping is selected. The header label built in
            // the loop depends on that value.
            int columnGroupIndex = selectedData.GetGroupColVar();

            int[] columnIndexArray = selectedData.GetXSelectedColIndices();
            int[] detectColumnIndexArray = selectedData.GetDetectColIndices();
            string ISM_Data_Header = "";

            object[] dataArrays;
            object[] detectArrays;
            string[] columnNameArray;
            string[] columnGroupNameArray;

            // The out arrays come back aligned by position: entry i of dataArrays, detectArrays,
            // columnNameArray and columnGroupNameArray describes the same data set.
            dal.GetData(columnIndexArray, detectColumnIndexArray, columnGroupIndex,
                out dataArrays, out detectArrays, out columnNameArray, out columnGroupNameArray, true);

            // All body sections write into this single window through outF. Nothing becomes
            // visible until Show is called after the loop.
            Output wnd_or_all_main_window = (Output)WindowGenerator.GetInstance().
                CreateWindow(WINDOW_TYPE.OUTPUT, "UCLwNDsNP");
            IOutputFormatter outF = wnd_or_all_main_window;

            // A first selected index of -1 switches the first data set to the BIS arrays. The
            // array must have at least one element or this indexing throws.
            if (columnIndexArray[0] == -1)
            {
                isBIS = true;
            }

            UCLS_wNDs_Nonparametric_Header(outF);

            for (int i = 0; i < dataArrays.Length; i++)
            {
                double[] raw_dataArray;
                double[] raw_detectArray;

                // Only iteration 0 is replaced by the BIS arrays. Every later iteration still
                // reads dataArrays and detectArrays at the same index.
                if (isBIS && (i == 0))
                {
                    raw_dataArray = BIS.BIS_WNDS_Data;
                    raw_detectArray = BIS.BIS_WNDS_Detects;

                    ISM_Data_Header = "ISM Data";
                }
                else
                {
                    raw_dataArray = (double[])dataArrays[i];
                    raw_detectArray = (double[])detectArrays[i];

                    // With a group column, "Lead" and group "Site A" give "Lead (Site A)". Without
                    // one, the group name is still appended but with no parentheses around it.
                    ISM_Data_Header = columnNameArray[i] + (columnGroupIndex == -1 ? "" : " (") +
                            columnGroupNameArray[i] + (columnGroupIndex == -1 ? "" : ")");
                }

                // The header label doubles as the column name in the body, which prints it, uses
                // it in the mismatch log message, and passes it to validation.
                UCLS_wNDs_Nonparametric_Body(outF, full_precision_Flag, numberOfBootstrap,
                        ISM_Data_Header, confCoef, raw_dataArray, raw_detectArray);
            }

            // The window is shown only after every data set has been processed. A body that
            // returns early leaves its partial rows in the window.
            wnd_or_all_main_window.Show();

            LogMessage.LogInformation("Generated Nonparametric UCLs with NDs results!");
        }

        /// <summary>
        /// Prints the report title and a block of the options in effect. It reads the confidence
        /// coefficient and bootstrap count straight from varValTable instead of receiving them from
        /// the caller.
        /// </summary>
        private void UCLS_wNDs_Nonparametric_Header(IOutputFormatter outputF)
        {
            object[] outThings = new object[1];
            // PrintLine takes parallel per-cell arrays for content, width, font, colour and
            // alignment. Every array here has one element to match the single-cell outThings.
            int[] outSizes = new int[] { 12 };
            FontStyle[] outFonts = new FontStyle[] { FontStyle.Bold };
            Color[] outColors = new Color[] { Color.Black };
            char[] outAligns = new char[] { 'c' };

            outThings[0] = "Nonparametric UCL Statistics for Data Sets with Non-Detects";
            outputF.PrintLine(outThings, outSizes, outFonts, outColors, outAligns);

            // The same one-cell arrays are reused with empty content to print a blank title-styled
            // line.
            outThings[0] = "";
            outputF.PrintLine(outThings, outSizes, outFonts, outColors, outAligns);

            // user selected options

            object[] outThings2 = new object[2];
            // Two cells of widths 3 and 9 hold a right-aligned label and a left-aligned value. The
            // trailing spaces in the labels stay part of the right-aligned text.
            int[] outSizes2 = new int[] { 3, 9 };
            // A new FontStyle array holds default elements, which equal FontStyle.Regular, so both
            // cells print in the regular style.
            FontStyle[] outFonts2 = new FontStyle[2];
            Color[] outColors2 = new Color[] { Color.Black, Color.Black };
            char[] outAligns2 = new char[] { 'r', 'l' };

            outThings2[0] = "User Selected Options";
            outThings2[1] = "";
            outputF.PrintLine(outThings2, outSizes2, outFonts2, outColors2, outAligns2);

            // The computation timestamp row goes through PrintHeaderLine with the same 3 and 9
            // widths as the option rows.
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);

            outThings2[0] = "From File   ";
            // pathName is a shared field of the partial class, so this shows whatever file path it
            // held when the report ran.
            outThings2[1] = pathName;
            outputF.PrintLine(outThings2, outSizes2, outFonts2, outColors2, outAligns2);

            outThings2[0] = "Full Precision   ";
            // This reads the flag again from the table, so it matches the value the entry point
            // read only if nothing changed the table in between.
            outThings2[1] = ((bool)varValTable[VAR.b_FULL_PRECISION] == true ? "ON" : "OFF");
            outputF.PrintLine(outThings2, outSizes2, outFonts2, outColors2, outAligns2);

            // Any leading spaces in the formatted coefficient are stripped by the TrimStart below.
            // The percent sign is appended before trimming and stays at the end.
            String confCoefString = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_UCL_WND_NP_CC]) + "%";
            char[] xChar = { ' ' };
            outThings2[0] = "Confidence Coefficient   ";
            outThings2[1] =  confCoefString.TrimStart(xChar);
            outputF.PrintLine(outThings2, outSizes2, outFonts2, outColors2, outAligns2);

            int numberOfBootstraps = (int)varValTable[VAR.i_UCL_WND_NP_NBOOT];
            outThings2[0] = "Number of Bootstrap Operations   ";
            outThings2[1] = numberOfBootstraps.ToString();
            outputF.PrintLine(outThings2, outSizes2, outFonts2, outColors2, outAligns2);

            // Add an blank line.
            outputF.PrintHeading("", 12, Color.Black);
        }

        /// <summary>
        /// Writes one data set's section. The steps run in order: clean the input, check the
        /// lengths, hand off the no-non-detect case, compute every statistic, choose a
        /// recommendation, then print. Some early returns leave only part of the section printed.
        /// </summary>
        private void UCLS_wNDs_Nonparametric_Body(IOutputFormatter outF, bool fp_Flag,
            int nboot, string columnName, double ConfCoef, double[] raw_dataArray, double[] raw_detectArray)
        {
            int N;
            string[] id;
            double[] ndDataArray;
            double[] detectArray;

            // DataFix fills N, ndDataArray, detectArray and id from the raw arrays. All later
            // statistics use these outputs. The raw arrays are used only for the length check, the
            // missing-observation count and the no-non-detect hand-off.
            ProLib.DC.DataFix(raw_dataArray, raw_detectArray, out N, out ndDataArray, out detectArray, out id);

            // The check runs after DataFix. When the value column is longer than the detect
            // column, only an error is logged and nothing is printed for this data set.
            if (raw_dataArray.Length > raw_detectArray.Length)
            {
                LogMessage.LogError("Encountered problems with non-detects column: " + columnName + ". Check the data!");
                return;
            }

            // Function for cases of no NDs.
            if (NDStat.get_Nondetect_Count(N, detectArray) == 0)
            {
                // The raw value array is passed on, not the DataFix output, and the return skips
                // all non-detect output for this data set.
                UCLS_NoNDs_Nonparametric_Body(outF, fp_Flag, nboot, columnName, ConfCoef, raw_dataArray);
                return;
            }

            // Four cells per row: a label and value on the left, and a label and value on the
            // right. PrintSplitTwoBothColumns uses these widths for every row below.
            int[] column_Width_4 = new int[] { 5, 1, 5, 1 };

            // The user's coefficient string labels most rows. The four fixed-level strings label
            // the Chebyshev rows computed at 0.90, 0.95, 0.975 and 0.99.
            String ConfCoefString = SForm.get_Confidence_Coefficient_String(ConfCoef);
            String ConfCoefString90 = SForm.get_Confidence_Coefficient_String(0.90D);
            String ConfCoefString95 = SForm.get_Confidence_Coefficient_String(0.95D);
            String ConfCoefString975 = SForm.get_Confidence_Coefficient_String(0.975D);
            String ConfCoefString99 = SForm.get_Confidence_Coefficient_String(0.99D);

            // Compute general stats and UCLs with nondetects.

            int no_Observations = PStat.get_No_Observation_Count(PStat.calc_Number_Observations(raw_dataArray), raw_dataArray);
            int ndCount = NDStat.get_Nondetect_Count(N, detectArray);
            // The percentage is computed in double arithmetic, so 3 non-detects out of N = 12
            // gives 25, which is printed with a "%" appended.
            double NDPctg = 100.0D * ndCount / N;

            int noOfRightMouseUnCensored = NDStat.get_Rightmost_Uncensored_Count(N, ndDataArray, detectArray);
            int noOfRightMouseCensored = N - noOfRightMouseUnCensored;

            double min_Non_Detect = NDStat.calc_Minimum_Nondetect(N, ndDataArray, detectArray);
            double max_Non_Detect = NDStat.calc_Maximum_Nondetect(N, ndDataArray, detectArray);

            double[] NDArray = NDStat.get_Non_Detect_Array(N, ndDataArray, detectArray);
            // Only the detected values are kept here. numberOfObservations counts them and serves
            // as the length for every detect-only statistic below.
            double[] detectsArray = Transform.get_Observed_Data_Array(N, ndDataArray, detectArray);
            int numberOfObservations = PStat.calc_Number_Observations(detectsArray);

            // The three distinct counts cover all values, detects only and non-detects only. They
            // are used only in the General Statistics rows.
            int distinctDataCount = Calc.Distinct_Count(N, ndDataArray);
            int distinctDetectCount = Calc.Distinct_Count(numberOfObservations, detectsArray);
            int distinctNDCount = Calc.Distinct_Count(NDArray.Length, NDArray);
            bool toggle = Test.is_Left_Censored_Dataset(N, ndDataArray, detectArray);

            // These statistics exclude non-detects entirely. Variance feeds the standard
            // deviation, and the standard deviation feeds the CV.
            double min = GStat.calc_Minimum(numberOfObservations, detectsArray);
            double max = GStat.calc_Maximum(numberOfObservations, detectsArray);
            double mean = GStat.calc_Mean(numberOfObservations, detectsArray);
            double median = GStat.calc_Median(numberOfObservations, detectsArray);
            double var = GStat.calc_Variance(numberOfObservations, mean, detectsArray);
            double sd = GStat.calc_Standard_Deviation(var);
            double cv = GStat.calc_Coefficient_of_Variation(mean, sd);
            double skew = GStat.calc_Skewness(numberOfObservations, detectsArray);
            double kurt = GStat.calc_Kurtosis(numberOfObservations, detectsArray);

            // NaN defaults keep the logged-detect outputs undefined when the log step below is
            // skipped. The log arrays stay null in that case.
            double logMean = double.NaN;
            double logSD = double.NaN;
            double logEM = double.NaN;
            double logEV = double.NaN;
            double[] logNDDatArray = null;
            double[] logDetectsArray = null;

            // The variable name aside, this is true when Test.is_Log_Transformable passes. Only
            // then are the log arrays and logged detect statistics computed.
            bool hasNegativeValues = Test.is_Log_Transformable(N, ndDataArray);
            if (hasNegativeValues)
            {
                logNDDatArray = Transform.get_Log_Transformed_Array(N, ndDataArray);
                logDetectsArray = Transform.get_Log_Transformed_Array(numberOfObservations, detectsArray);

                logMean = GStat.calc_Mean(numberOfObservations, logDetectsArray);
                logSD = GStat.calc_Standard_Deviation(numberOfObservations, logMean, logDetectsArray);
                logEM = KM.calc_Kaplan_Meier_Mean(N, logNDDatArray, detectArray);
                logEV = KM.calc_Kaplan_Meier_Standard_Deviation(N, logNDDatArray, detectArray);
            }

            // These NaN defaults survive when the log branch is skipped. They then flow into
            // KMLogHUCL, the H-statistic row and the geometric mean, which is Exp(NaN).
            double KMMeanLog = double.NaN;
            double KMSDLog = double.NaN;
            double KMSEMLog = double.NaN;
            double KMHUCLLog = double.NaN;
            double H_stat = double.NaN;

            if (hasNegativeValues)
            {
                KMMeanLog = KM.calc_Kaplan_Meier_Mean(N, logNDDatArray, detectArray);
                KMSDLog = KM.calc_Kaplan_Meier_Standard_Deviation(N, logNDDatArray, detectArray);

                double KMVarLog = KM.calc_Kaplan_Meier_Variance(N, logNDDatArray, detectArray);

                KMSEMLog = KM.calc_Kaplan_Meier_SEM(N, logNDDatArray, detectArray);

                double KMBCABootLog = Math.Exp(UCL.calc_Kaplan_Meier_BCA_UCL(N, nboot, ConfCoef, logNDDatArray, detectArray));

                double KMBootTLog = Math.Exp(UCL.calc_Kaplan_Meier_Bootstrap_T_UCL(N, nboot, ConfCoef, logNDDatArray, detectArray));
                double KMBootPctlLog = Math.Exp(KM.calc_Kaplan_Meier_Percentile_UCL(N, nboot, ConfCoef, logNDDatArray, detectArray));

                double KMTUCLLog = Math.Exp(UCL.calc_Student_T_UCL(N, ConfCoef, KMMeanLog, KMSDLog));
                // KMHUCLLog and H_stat are the only results of this block that reach the printed
                // log-section rows, together with KMMeanLog, KMSDLog and KMSEMLog.
                KMHUCLLog = UCL.calc_H_UCL(N, ConfCoef, KMMeanLog, KMSDLog);
                H_stat = H_Stat.calc_H_Value(N, ConfCoef, KMSDLog);
            }

            // Raw-scale KM results at the user's coefficient. The bootstrap-based calls also take
            // nboot, so their values depend on the bootstrap count setting.
            double KMMean = KM.calc_Kaplan_Meier_Mean(N, ndDataArray, detectArray);
            double KMSEM = KM.calc_Kaplan_Meier_SEM(N, ndDataArray, detectArray);
            double KMVar = KM.calc_Kaplan_Meier_Variance(N, ndDataArray, detectArray);
            double KMSD = KM.calc_Kaplan_Meier_Standard_Deviation(N, ndDataArray, detectArray);
            double KMTUCL = KM.calc_Kaplan_Meier_T_Cutoff_UCL(N, ConfCoef, ndDataArray, detectArray);
            double KMZUCL = KM.calc_Kaplan_Meier_Z_UCL(N, ConfCoef, ndDataArray, detectArray);
            double KMNRMUCL = KM.calc_Kaplan_Meier_Jackknife_UCL(N, ConfCoef, ndDataArray, detectArray);
            double KMBootTUCL = KM.calc_Kaplan_Meier_Bootstrap_T_UCL(N, nboot, ConfCoef, ndDataArray, detectArray);
            double KMBootBCAUCL = KM.calc_Kaplan_Meier_BCA_UCL(N, nboot, ConfCoef, ndDataArray, detectArray);
            double KMBootPctlUCL = KM.calc_Kaplan_Meier_Percentile_UCL(N, nboot, ConfCoef, ndDataArray, detectArray);
            double KMChebUCL = KM.calc_Kaplan_Meier_Chebyshev_UCL(N, ConfCoef, ndDataArray, detectArray);
            // The Chebyshev UCL is also computed at four fixed levels whatever the user chose. The
            // 95%, 97.5% and 99% values also feed the recommendation call.
            double KMChebUCLAdd = KM.calc_Kaplan_Meier_Chebyshev_UCL(N, 0.9D, ndDataArray, detectArray);
            double KMChebUCLAdd2 = KM.calc_Kaplan_Meier_Chebyshev_UCL(N, 0.95D, ndDataArray, detectArray);
            double KMChebUCLAdd3 = KM.calc_Kaplan_Meier_Chebyshev_UCL(N, 0.975D, ndDataArray, detectArray);
            double KMChebUCLAdd4 = KM.calc_Kaplan_Meier_Chebyshev_UCL(N, 0.99D, ndDataArray, detectArray);
            // This is built from the logged KM mean and SD, so it stays NaN-based when the log
            // branch was skipped. It is used only as a recommendation input.
            double KMLogHUCL = KM.calc_Kaplan_Meier_H_UCL(N, ConfCoef, KMMeanLog, KMSDLog);

            // Select distn.
            bool norm = Test.is_Norm_Distribution(numberOfObservations, 0.99D, detectsArray);
            // The normal tests get 0.99 and the lognormal tests 0.90. The gamma tests take no
            // level argument. The lognormal tests receive logDetectsArray, which is null when the
            // log step was skipped.
            bool apprxNorm = Test.is_Approximate_Norm_Distribution(numberOfObservations, 0.99D, detectsArray);
            bool gamma99 = Test.is_Gamma_Distribution(numberOfObservations, detectsArray);
            bool appGamma99 = Test.is_Approximate_Gamma_Distribution(numberOfObservations, detectsArray);
            bool logNorm = Test.is_Log_Distribution(numberOfObservations, 0.90D, logDetectsArray);
            bool appLogNorm = Test.is_Approximate_Log_Distribution(numberOfObservations, 0.90D, logDetectsArray);

            // none is true only when all six tests fail. It gates both the recommendation routine
            // and the small-sample warning at the end.
            bool none = !(norm || apprxNorm || gamma99 || appGamma99 || logNorm || appLogNorm);

            // The first passing test in the chain sets the label. For example, data passing both
            // the normal and gamma tests are labelled normal, and the later tests are ignored for
            // the label.
            string dist = "Data do not follow a Discernible Distribution";

            if (norm)
            {
                dist = "Detected Data appear Normal Distributed at 1% Significance Level";
            }
            else if (apprxNorm)
            {
                dist = "Detected Data appear Approximate Normal Distributed at 1% Significance Level";
            }
            else if (gamma99)
            {
                dist = "Detected Data appear Gamma Distributed at 5% Significance Level";
            }
            else if (appGamma99)
            {
                dist = "Detected Data appear Approximate Gamma Distributed at 5% Significance Level";
            }
            else if (logNorm)
            {
                dist = "Detected Data appear Lognormal Distributed at 10% Significance Level";
            }
            else if (appLogNorm)
            {
                dist = "Detected Data appear Approximate Lognormal Distributed at 10% Significance Level";
            }

            // Recommend Nonparametric UCLs with nondetects.
            bool suitable = ConfCoef != 0.95;
            bool wNDs_Recommendation_Flag = false;
            bool wNDs_Max_Warning_Flag = false;
            // Three label slots and three value slots for the recommended UCLs. Emptiness of slot
            // 0, slot 1 and slot 2 decides which recommendation rows print later.
            string[] wNDsUCLRecommendationYourColumn = new string[3];
            string[] wNDsUCLRecommendationYourColumnData = new string[3];
            wNDsUCLRecommendationYourColumnData[0] = "";
            wNDsUCLRecommendationYourColumnData[1] = "";
            wNDsUCLRecommendationYourColumnData[2] = "";
            wNDsUCLRecommendationYourColumn[0] = "";
            wNDsUCLRecommendationYourColumn[1] = "";
            wNDsUCLRecommendationYourColumn[2] = "";
            // NONE means no row is highlighted unless the recommendation routine sets a specific
            // choice.
            UCL_WNDS wnds = UCL_WNDS.NONE;


            // The coefficient is compared with == on a double, so only a value exactly equal to
            // 0.95 counts as 95%. The routine runs only when no distribution test passed.
            if ((ConfCoef == 0.95) & none)
            {
                // The routine fills the two warning flags, the chosen UCL kind in wnds and all six
                // recommendation slots from the statistics passed in.
                Nonparametric_wNDs_Recommendation(N, fp_Flag, max, NDPctg, logSD, KMChebUCLAdd2,
                        KMChebUCLAdd3, KMChebUCLAdd4, KMBootBCAUCL, KMTUCL, KMBootPctlUCL, KMLogHUCL,
                        out wNDs_Recommendation_Flag, out wNDs_Max_Warning_Flag, out wnds,
                        out wNDsUCLRecommendationYourColumn[0], out wNDsUCLRecommendationYourColumn[1], out wNDsUCLRecommendationYourColumn[2],
                        out wNDsUCLRecommendationYourColumnData[0], out wNDsUCLRecommendationYourColumnData[1], out wNDsUCLRecommendationYourColumnData[2]);
            }
            else if (ConfCoef != 0.95)
            {
                // Any coefficient other than 0.95 gets this note instead of a recommendation.
                // suitable is already true, so it prints as a single red line.
                wNDsUCLRecommendationYourColumn[0] = "   Recommendation Provided only for 95% Confidence Coefficient";
            }
            else if (norm || apprxNorm)
            {
                // The remaining branches are reached only at exactly 0.95 with at least one
                // passing test, so one of them always applies. Each sets slot 0 and makes suitable
                // true, and that suppresses every blue highlight.
                wNDsUCLRecommendationYourColumn[0] = "   Data appear Normal, May want to try Normal Distribution.";
                suitable = (true);
            }
            else if (gamma99 || appGamma99)
            {
                wNDsUCLRecommendationYourColumn[0] = "   Data appear Gamma, May want to try Gamma Distribution";
                suitable = (true);
            }
            else if (logNorm || appLogNorm)
            {
                wNDsUCLRecommendationYourColumn[0] = "   Data appear Lognormal, May want to try Lognormal Distribution";
                suitable = (true);
            }

            // Write out the general stats and UCLs with nondetects.

            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "General Statistics");

            outF.PrintSplitTwoBothColumns(column_Width_4, "Total Number of Observations",
                  SForm.get_String(fp_Flag, N), "Number of Distinct Observations",
                  SForm.get_String(fp_Flag, distinctDataCount));
            // The missing-observation row appears only when the count from the raw value array is
            // positive. Its left half is left blank.
            if (no_Observations > 0)
            {
                outF.PrintSplitTwoBothColumns(column_Width_4, "", "", "Number of Missing Observations",
                      SForm.get_String(fp_Flag, no_Observations));
            }

            outF.PrintSplitTwoBothColumns(column_Width_4, "Number of Detects",
                  SForm.get_String(fp_Flag, numberOfObservations), "Number of Non-Detects",
                  SForm.get_String(fp_Flag, ndCount));
            outF.PrintSplitTwoBothColumns(column_Width_4, "Number of Distinct Detects",
                  SForm.get_String(fp_Flag, distinctDetectCount), "Number of Distinct Non-Detects",
                  SForm.get_String(fp_Flag, distinctNDCount));
            // When this validation fails, the section stops after the count rows. No statistics or
            // recommendation follow for this data set.
            if (validate.Failed_Data_With_NDs(N, ndDataArray, detectArray, columnName, outF))
            {
                return;
            }
            outF.PrintSplitTwoBothColumns(column_Width_4, "Minimum Detect",
                  SForm.get_String(fp_Flag, min), "Minimum Non-Detect",
                  SForm.get_String(fp_Flag, min_Non_Detect));
            outF.PrintSplitTwoBothColumns(column_Width_4, "Maximum Detect",
                  SForm.get_String(fp_Flag, max), "Maximum Non-Detect",
                  SForm.get_String(fp_Flag, max_Non_Detect));
            outF.PrintSplitTwoBothColumns(column_Width_4, "Variance Detects",
                  SForm.get_String(fp_Flag, var), "Percent Non-Detects",
                  SForm.get_String(fp_Flag, NDPctg) + "%");
            outF.PrintSplitTwoBothColumns(column_Width_4, "Mean Detects",
                  SForm.get_String(fp_Flag, mean), "SD Detects",
                  SForm.get_String(fp_Flag, sd));
            outF.PrintSplitTwoBothColumns(column_Width_4, "Median Detects",
                  SForm.get_String(fp_Flag, median), "CV Detects",
                  SForm.get_String(fp_Flag, cv));
            outF.PrintSplitTwoBothColumns(column_Width_4, "Skewness Detects",
                  SForm.get_String(fp_Flag, skew), "Kurtosis Detects",
                  SForm.get_String(fp_Flag, kurt));


            // The logged-detect row is printed only when the log step ran, so NaN log values never
            // reach this row.
            if (hasNegativeValues)
            {
                outF.PrintSplitTwoBothColumns(column_Width_4, "Mean of Logged Detects",
                      SForm.get_String(fp_Flag, logMean), "SD of Logged Detects",
                      SForm.get_String(fp_Flag, logSD));
            }

            // The return value is ignored, so printing continues whether or not this check finds
            // too few detects.
            validate.Data_Has_Too_Few_Detects(N, ndDataArray, detectArray, outF);

            // The small-sample note depends only on N, the count returned by DataFix, and not on
            // how many of those values are detects.
            if (N < 10)
            {
                outF.PrintBlankLine(12);
                outF.PrintWarningLine("Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
                outF.PrintWarningLine("refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance, ");
                outF.PrintWarningLine("but note that ITRC may recommend the t-UCL or the Chebyshev UCL for small sample sizes (n < 7).");
                outF.PrintWarningLine(" The Chebyshev UCL often results in gross overestimates of the mean.");
                outF.PrintWarningLine(" Refer to the LorriRa 5.2 Technical Guide for a discussion of the Chebyshev UCL.");
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Nonparametric Distribution Free UCL Statistics");
            // The distribution label chosen above is shown centred in bold blue under the section
            // title.
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', dist);
            outF.PrintBlankLine(12);

            outF.PrintTitleLine(12, "Kaplan-Meier (KM) Statistics using Normal Critical Values and other Nonparametric UCLs");
            outF.PrintSplitTwoBothColumns(column_Width_4, "Mean",
                  SForm.get_String(fp_Flag, KMMean), "Standard Error of Mean",
                  SForm.get_String(fp_Flag, KMSEM));
            outF.PrintSplitTwoBothColumns(column_Width_4, "SD",
                  SForm.get_String(fp_Flag, KMSD), ConfCoefString + "% KM (BCA) UCL",
                  SForm.get_String(fp_Flag, KMBootBCAUCL));

            // The blue variant is possible only at exactly 0.95, so its hard-coded "95%" labels
            // match the user's coefficient.
            if (!suitable && (wnds == UCL_WNDS.KM_T_OR_KM_BOOT_PERCT))
            {
                outF.PrintSplitTwoBothColumns(column_Width_4, Color.Blue, "95% KM (t) UCL",
                      SForm.get_String(fp_Flag, KMTUCL), Color.Blue, "95% KM (Percentile Bootstrap) UCL",
                      SForm.get_String(fp_Flag, KMBootPctlUCL));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(column_Width_4, ConfCoefString + "% KM (t) UCL",
                      SForm.get_String(fp_Flag, KMTUCL), ConfCoefString + "% KM (Percentile Bootstrap) UCL",
                      SForm.get_String(fp_Flag, KMBootPctlUCL));
            }


            outF.PrintSplitTwoBothColumns(column_Width_4, ConfCoefString + "% KM (z) UCL",
                  SForm.get_String(fp_Flag, KMZUCL),
                  ConfCoefString + "% KM Bootstrap t UCL",
                  SForm.get_String(fp_Flag, KMBootTUCL));
            // These branches place the user's Chebyshev level in sorted order among the fixed
            // levels. For example, 0.925 prints 90 | 92.5, then 95 | 97.5, then 99, and 0.995
            // prints 90 | 95, then 97.5 | 99, then 99.5 alone.
            if (ConfCoef < 0.9D)
            {
                outF.PrintSplitTwoBothColumns(column_Width_4, ConfCoefString + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCL), ConfCoefString90 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd));

                outF.PrintSplitTwoBothColumns(column_Width_4, ConfCoefString95 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd2), ConfCoefString975 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd3));

                outF.PrintSplitTwoBothColumns(column_Width_4, ConfCoefString99 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd4), "", "");
            }
            else if ((ConfCoef > 0.9D) && (ConfCoef < 0.95D))
            {
                outF.PrintSplitTwoBothColumns(column_Width_4, ConfCoefString90 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd), ConfCoefString + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCL));

                outF.PrintSplitTwoBothColumns(column_Width_4, ConfCoefString95 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd2), ConfCoefString975 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd3));

                outF.PrintSplitTwoBothColumns(column_Width_4, ConfCoefString99 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd4), "", "");
            }
            else if ((ConfCoef > 0.95D) && (ConfCoef < 0.975D))
            {
                outF.PrintSplitTwoBothColumns(column_Width_4, ConfCoefString90 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd), ConfCoefString95 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd2));

                outF.PrintSplitTwoBothColumns(column_Width_4, ConfCoefString + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCL), ConfCoefString975 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd3));

                outF.PrintSplitTwoBothColumns(column_Width_4, ConfCoefString99 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd4), "", "");
            }
            else if ((ConfCoef > 0.975D) && (ConfCoef < 0.99D))
            {
                outF.PrintSplitTwoBothColumns(column_Width_4, ConfCoefString90 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd), ConfCoefString95 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd2));

                outF.PrintSplitTwoBothColumns(column_Width_4, ConfCoefString975 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd3), ConfCoefString + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCL));

                outF.PrintSplitTwoBothColumns(column_Width_4, ConfCoefString99 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd4), "", "");
            }
            else if (ConfCoef > 0.99D)
            {
                outF.PrintSplitTwoBothColumns(column_Width_4, ConfCoefString90 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd), ConfCoefString95 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd2));

                outF.PrintSplitTwoBothColumns(column_Width_4, ConfCoefString975 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd3), ConfCoefString99 + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd4));

                outF.PrintSplitTwoBothColumns(column_Width_4, ConfCoefString + "% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCL), "", "");
            }
            else
            {
                // This branch is reached when the coefficient equals 0.90, 0.95, 0.975 or 0.99
                // exactly, or lies outside the ranges above. Only the four fixed levels print
                // here, and the user-level value is not added as a separate row.
                Color outColor1 = Color.Black;
                Color outColor2 = Color.Black;
                Color outColor3 = Color.Black;


                // The 95% cell turns blue only when the recommendation routine chose the 95%
                // Chebyshev UCL.
                if ((!suitable && (wnds == UCL_WNDS.KM_CHEB_95)))
                {
                    outColor1 = Color.Blue;
                }

                outF.PrintSplitTwoBothColumns(column_Width_4, Color.Black, "90% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd), outColor1, "95% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd2));


                // The combined choice highlights both the 97.5% and the 99% cells. Each single
                // choice highlights one cell, and every other case leaves both black.
                if ((!suitable && (wnds == UCL_WNDS.KM_CHEB_975_OR_KM_CHEB_99)))
                {
                    outColor2 = Color.Blue;
                    outColor3 = Color.Blue;
                }
                else if ((!suitable && (wnds == UCL_WNDS.KM_CHEB_975)))
                {
                    outColor2 = Color.Blue;
                    outColor3 = Color.Black;
                }
                else if ((!suitable && (wnds == UCL_WNDS.KM_CHEB_99)))
                {
                    outColor2 = Color.Black;
                    outColor3 = Color.Blue;
                }
                else
                {
                    outColor2 = Color.Black;
                    outColor3 = Color.Black;
                }

                outF.PrintSplitTwoBothColumns(column_Width_4, outColor2, "97.5% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd3), outColor3, "99% KM Chebyshev UCL",
                      SForm.get_String(fp_Flag, KMChebUCLAdd4));
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Statistics using KM estimates on Logged Data and Assuming Lognormal Distribution");
            // H_stat and KMSDLog are set only in the log branch, so without log transformation
            // these cells show whatever SForm produces for NaN.
            outF.PrintSplitTwoBothColumns(column_Width_4, "KM SD (logged)",
                  SForm.get_String(fp_Flag, KMSDLog), ConfCoefString + "% Critical H Value (KM-Log)",
                  SForm.get_String(fp_Flag, H_stat));
            // The geometric mean is Exp of the logged KM mean and stays NaN when the log step was
            // skipped.
            outF.PrintSplitTwoBothColumns(column_Width_4, "KM Mean (logged)",
                  SForm.get_String(fp_Flag, KMMeanLog), "KM Geo Mean",
                  SForm.get_String(fp_Flag, Math.Exp(KMMeanLog)));

            // Three recommendation choices involve the H-UCL. Any of them colours the H-UCL cell
            // blue and switches it to a fixed "95%" label.
            if (!suitable && ((wnds == UCL_WNDS.KM_HUCL) || (wnds == UCL_WNDS.KM_T_OR_KM_HUCL)
                || (wnds == UCL_WNDS.KM_BOOT_T_OR_KM_HUCL)))
            {
                outF.PrintSplitTwoBothColumns(column_Width_4, Color.Black, "KM Standard Error of Mean (logged)",
                      SForm.get_String(fp_Flag, KMSEMLog), Color.Blue, "95% H-UCL (KM -Log)",
                      SForm.get_String(fp_Flag, KMHUCLLog));
            }
            else
            {
                outF.PrintSplitTwoBothColumns(column_Width_4, "KM Standard Error of Mean (logged)",
                      SForm.get_String(fp_Flag, KMSEMLog), ConfCoefString + "% H-UCL (KM -Log)",
                      SForm.get_String(fp_Flag, KMHUCLLog));
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Suggested UCL to Use");
            // Slot 0 is empty only when the recommendation routine ran and left it empty, because
            // every other branch fills it.
            if (wNDsUCLRecommendationYourColumn[0] == "")
            {
                outF.PrintSplitTwoBothColumns(column_Width_4, Color.Blue, "Recommendation cannot be provided", "", Color.Blue, "", "");
                // The extra red explanation appears only when no distribution test passed and N is
                // below 10.
                if (none && N < 10)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                "Recommendations are not available due to the sample size and skew of the input data.");
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                "Consult with a statistician to evaluate the adequacy of your data to support your objectives or explore alternative estimation methods.");
                    outF.PrintBlankLine(12);
                }
            }
            else
            {
                // When suitable is true, slot 0 holds a plain note from the branches above, so it
                // prints as one red line with no values.
                if (suitable)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                wNDsUCLRecommendationYourColumn[0]);
                }
                else
                {
                    // Slot 1 is optional: when it is empty, the first recommendation row shows
                    // only slot 0 and its value.
                    if (wNDsUCLRecommendationYourColumn[1] == "")
                    {
                        outF.PrintSplitTwoBothColumns(column_Width_4, Color.Blue,
                            wNDsUCLRecommendationYourColumn[0], wNDsUCLRecommendationYourColumnData[0],
                            Color.Blue, "", "");
                    }
                    else
                    {
                        outF.PrintSplitTwoBothColumns(column_Width_4, Color.Blue,
                            wNDsUCLRecommendationYourColumn[0], wNDsUCLRecommendationYourColumnData[0],
                            Color.Blue, wNDsUCLRecommendationYourColumn[1], wNDsUCLRecommendationYourColumnData[1]);
                    }

                    // Slot 2 gets its own row when it is non-empty.
                    if (wNDsUCLRecommendationYourColumn[2] != "")
                    {
                        outF.PrintSplitTwoBothColumns(column_Width_4, Color.Blue,
                            wNDsUCLRecommendationYourColumn[2], wNDsUCLRecommendationYourColumnData[2],
                            Color.Blue, "", "");
                    }
                }

                // wNDs_Max_Warning_Flag triggers the "not available" warning. These warnings are
                // reached only when slot 0 is non-empty.
                if (wNDs_Max_Warning_Flag)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                    "Warning: One or more Recommended UCL(s) not available!");
                }

                // wNDs_Recommendation_Flag triggers the warning that the recommended UCL exceeds
                // the maximum observation.
                if (wNDs_Recommendation_Flag)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c',
                        "Warning: Recommended UCL exceeds the maximum observation");
                }
            }
            // The recommendation note is printed only at exactly 0.95, using the same exact
            // comparison as the recommendation branch.
            if (ConfCoef == 0.95)
            {
                WNDS_Recommendation_Note(outF);
            }

            outF.PrintBlankLine(12);
        }

        /// <summary>
        /// Entry point for the all-UCL report. It follows the same steps as the nonparametric entry
        /// point but uses the ALL settings keys, its own window name, and the All header and body
        /// routines.
        /// </summary>
        public void UCLS_wNDs_All(ISelectedData selectedData)
        {
            bool isBIS = false;
            bool full_precision_Flag = (bool)varValTable[VAR.b_FULL_PRECISION];
            // The bootstrap count and confidence coefficient come from keys separate from the
            // nonparametric report's, so each report keeps its own settings.
            int numberOfBootstrap = (int)varValTable[VAR.i_UCL_WND_ALL_NBOOT];
            double confCoef = (double)varValTable[VAR.d_UCL_WND_ALL_CC];

            int columnGroupIndex = selectedData.GetGroupColVar();

            int[] columnIndexArray = selectedData.GetXSelectedColIndices();
            int[] detectColumnIndexArray = selectedData.GetDetectColIndices();
            string ISM_Data_Header = "";

            object[] dataArrays;
            object[] detectArrays;
            string[] columnNameArray;
            string[] columnGroupNameArray;

            dal.GetData(columnIndexArray, detectColumnIndexArray, columnGroupIndex,
                out dataArrays, out detectArrays, out columnNameArray, out columnGroupNameArray, true);

            Output wnd_or_all_main_window = (Output)WindowGenerator.GetInstance().
                CreateWindow(WINDOW_TYPE.OUTPUT, "UCLwNDsAll");
            IOutputFormatter outF = wnd_or_all_main_window;

            // As in the nonparametric driver, an index of -1 in the first slot replaces only the
            // first data set with the BIS arrays.
            if (columnIndexArray[0] == -1)
            {
                isBIS = true;
            }

            UCLS_wNDs_All_Header(outF);

            for (int i = 0; i < dataArrays.Length; i++)
            {
                double[] raw_dataArray;
                double[] raw_detectArray;

                if (isBIS && (i == 0))
                {
                    raw_dataArray = BIS.BIS_WNDS_Data;
                    raw_detectArray = BIS.BIS_WNDS_Detects;

                    ISM_Data_Header = "ISM Data";
                }
                else
                {
                    raw_dataArray = (double[])dataArrays[i];
                    raw_detectArray = (double[])detectArrays[i];

                    // This uses the same label rule as the nonparametric driver. For example,
                    // "Lead" with group "Site A" gives "Lead (Site A)".
                    ISM_Data_Header = columnNameArray[i] + (columnGroupIndex == -1 ? "" : " (") +
                            columnGroupNameArray[i] + (columnGroupIndex == -1 ? "" : ")");
                }

                // Each data set's section is appended to the shared window in dataArrays order
                // before the window is shown.
                UCLS_wNDs_All_Body(outF, full_precision_Flag, numberOfBootstrap,
                        ISM_Data_Header, confCoef, raw_dataArray, raw_detectArray);
            }

            wnd_or_all_main_window.Show();

            LogMessage.LogInformation("Generated All UCLs with NDs results!");
        }
    }
}
