/*
 * Builds goodness-of-fit output for data sets without non-detects: a text report of normal, gamma
 * and lognormal test results, a legend and Q-Q points for a lognormal plot, and Normal Q-Q graphs
 * of detected data. GOF_No_NDs_Statistics fetches the selected columns, prints the option header
 * once, then runs the body for each column or column-group pair. The body computes every statistic
 * first and prints afterwards, and it stops early for a data set that fails validation.
 * GOF_Exclude_NDs_Normal pairs each data set, or each group within one, with its detect values,
 * and graphs the results that come back usable. All of them read options from the shared
 * varValTable and data through dal.
 */
using System;

using ProLib;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Returns lognormal Q-Q points and legend lines for one data set. Invalid data returns
        /// empty point arrays with a null legend. Data that can't be log-transformed returns empty
        /// point arrays with a one-line legend giving n. Otherwise it picks one test by sample size
        /// and option, Shapiro-Wilk exact, Shapiro-Wilk approximate or Lilliefors, and the legend
        /// layout follows that choice.
        /// </summary>
        private void GOF_FULL_Lognormal_Results(double[] dataArray, out double[] xArray, out double[] yArray,
                                                out String[] legendArray)
        {
            //The sample shall not contain any non-detect observation, shall contain all >0 and distinct observations
            var NoProb = -1;
            double pValue = double.NaN;
            // When this option is off, the Lilliefors branch is used whatever the sample size.
            var doShapiro = (bool)varValTable[VAR.b_GOF_FULL_LOG_SW_TEST];

            // The option value is the confidence coefficient and lower is its complement. For
            // example, 0.95 gives lower = 0.05, which is the p-value threshold and the figure
            // shown in "Critical Value(0.05)".
            var OneMinusupper = (double)varValTable[VAR.d_GOF_FULL_LOG_CC];
            var lower = 1 - OneMinusupper;

            // Counts are taken again after the fix-up, and only xNum_Obs, the count of the fixed
            // array, is used from here on.
            var xDataArray = PStat.get_Data_Fix_Data_Array(PStat.calc_Number_Observations(dataArray), dataArray);
            var xNum_Obs = PStat.calc_Number_Observations(xDataArray);

            // This early exit leaves legendArray null, unlike the non-log-transformable exit
            // below, which still reports n.
            if (Test.Not_Valid_Lognormal_Data_No_NDS(xNum_Obs, xDataArray))
            {
                xArray = new double[0];
                yArray = new double[0];

                legendArray = null;
                return;
            }
            if (Test.is_Log_Transformable(xNum_Obs, xDataArray))
            {
                //calc Y and R  array
                var yDataArray = Transform.get_Log_Transformed_Array(xNum_Obs, xDataArray);

                // The mean and sd are of the log-transformed values, so the legend describes the
                // log scale.
                double mean = GStat.calc_Mean(xNum_Obs, yDataArray);
                double sd = GStat.calc_Standard_Deviation(xNum_Obs, yDataArray);

                //get x and y graph values
                xArray = GOF.get_Full_QQ_Log_X_Array(xNum_Obs); //Quantiles
                // The slope, intercept and correlation below take only n and the plotted y values,
                // so they describe the y column of the Q-Q pairs built here.
                yArray = GOF.get_Full_QQ_Log_Y_Array(xNum_Obs, yDataArray);

                var slope = GOF.calc_Raw_QQ_Slope(xNum_Obs, yArray);
                var intercept = GOF.calc_Raw_QQ_Intercept(xNum_Obs, yArray);
                var corr = GOF.calc_Raw_QQ_Correlation_Coefficient(xNum_Obs, yArray);

                double critical;
                double testStat;
                double approxStat = double.NaN;
                string pv_Name = "";
                string pv = "";
                string lNorm = "";
                string critStat = "";

                // This chain sets NoProb, which later picks the legend layout. With Shapiro on, n
                // = 30 gives the exact test (1) and n = 500 the approximate test (2). With Shapiro
                // on and n = 3000, or with Shapiro off at any n, Lilliefors is used (3).
                if (doShapiro && xNum_Obs <= 50)
                {
                    NoProb = 1;

                    // The critical value is looked up with the confidence coefficient itself,
                    // while p-values are compared against its complement, lower.
                    critical = GOF.calc_Shapiro_Wilk_Critical(xNum_Obs, OneMinusupper);
                    testStat = GOF.calc_Shapiro_Wilk_Test(xNum_Obs, yDataArray);
                    pv_Name = "Shapiro-Wilk Test";
                    pv = "Exact Test Statistic = " + SForm.get_Format_F3_String(testStat);
                    GOF.Derive_Shapiro_Wilk(xNum_Obs, yDataArray, out approxStat, out pValue);
                    // When the exact statistic or critical value is NaN, the verdict falls back to
                    // the p-value. Otherwise the exact comparison below decides it.
                    if (double.IsNaN(testStat) || double.IsNaN(critical))
                    {
                        // A NaN p-value leaves the verdict blank rather than guessing either way.
                        if (double.IsNaN(pValue))
                        {
                            lNorm = "";
                        }
                        else if (pValue >= lower)
                        {
                            lNorm = "Data Appear Lognormal";
                        }
                        else
                        {
                            lNorm = "Data Not Lognormal";
                        }
                    }
                    else if (testStat >= critical)
                    {
                        // For Shapiro-Wilk a larger statistic supports the fit. For example, W =
                        // 0.93 against a critical value of 0.927 gives "Data Appear Lognormal".
                        lNorm = "Data Appear Lognormal";
                    }
                    else
                    {
                        lNorm = "Data Not Lognormal";
                    }
                    // F2 prints the complement with two decimals, so a coefficient of 0.95 shows
                    // as "Critical Value(0.05)".
                    critStat = "Critical Value(" + lower.ToString("F2") + ") = " + SForm.get_Format_F3_String(critical);
                }
                else if (doShapiro && xNum_Obs < 2001)
                {
                    // In the approximate branch testStat receives the approximate statistic from
                    // Derive_Shapiro_Wilk, and no exact critical value is computed.
                    NoProb = 2;
                    pv_Name = "Shapiro-Wilk Test";
                    GOF.Derive_Shapiro_Wilk(xNum_Obs, yDataArray, out testStat, out pValue);
                    pv = "Approx. Test Value = " + SForm.get_Format_F3_String(testStat);
                    critStat = "p-Value = " + SForm.get_Format_F3_String(pValue);
                    // The verdict rests on the p-value alone. For example, p = 0.12 with lower =
                    // 0.05 gives "Appear Lognormal", and p = 0.01 gives "Not Lognormal".
                    if (double.IsNaN(pValue))
                    {
                        lNorm = "";
                    }
                    else if (pValue >= lower)
                    {
                        lNorm = "Data Appear Lognormal";
                    }
                    else
                    {
                        lNorm = "Data Not Lognormal";
                    }
                }
                else
                {
                    NoProb = 3;

                    critical = GOF.calc_Lilliefors_Critical(xNum_Obs, OneMinusupper);
                    testStat = GOF.calc_Lilliefors_Test(xNum_Obs, yDataArray);
                    pv_Name = "Lilliefors Test";
                    pv = "Test Statistic = " + SForm.get_Format_F3_String(testStat);
                    // For Lilliefors the comparison runs the other way: the data fit when the
                    // statistic does not exceed the critical value, for example D = 0.08 against a
                    // critical value of 0.11.
                    if (critical >= testStat)
                    {
                        lNorm = "Data Appear Lognormal";
                    }
                    else
                    {
                        lNorm = "Data Not Lognormal";
                    }

                    lower = 1 - OneMinusupper;
                    critStat = "Critical Value(" + lower.ToString("F2") + ") = " + SForm.get_Format_F3_String(critical);
                }
                //legendsArray for printing
                var meanStr = "Mean = " + SForm.get_String(false, mean).Trim();
                // The legend figures use get_String with false, so they don't follow the
                // full-precision option, and Trim drops its padding.
                var sdStr = "Sd = " + SForm.get_String(false, sd).Trim();
                var slStr = "Slope = " + SForm.get_String(false, slope).Trim();
                var interceptStr = "Intercept = " + SForm.get_String(false, intercept).Trim();
                var crStr = "Correlation, R = " + SForm.get_String(false, corr).Trim();

                // Each branch of the test selection sets NoProb to 1, 2 or 3, so default is not
                // reached here. Slots 0 to 5 share one layout in every case, and later slots
                // differ by test.
                switch (NoProb)
                {
                    case 1:
                        //legend for Lognormal M1:Shapiro-Wilk-Exact
                        legendArray = new String[12];

                        legendArray[0] = "n = " + xNum_Obs.ToString();
                        legendArray[1] = meanStr;
                        legendArray[2] = sdStr;
                        legendArray[3] = slStr;
                        legendArray[4] = interceptStr;
                        legendArray[5] = crStr;
                        legendArray[6] = pv_Name;                       //SHAPIRO-WILK TEST
                        legendArray[7] = pv;                              //TEST STAT TEXT
                        legendArray[8] = critStat;            //CRITICAL VALUE
                        legendArray[9] = lNorm;                   //Data Appear Lognormal or    Data Not Lognormal

                        // Only the exact layout has 12 slots: after the verdict it adds the
                        // approximate statistic and the p-value from Derive_Shapiro_Wilk.
                        legendArray[10] = "Approx. Test Value = " + SForm.get_Format_F3_String(approxStat);
                        legendArray[11] = "p-Value = " + SForm.get_String(false, pValue).Trim();
                        break;
                    case 2:
                        //legend for Lognormal M2: Sharapio_Wilk - Approximate
                        legendArray = new String[10];

                        legendArray[0] = "n = " + xNum_Obs.ToString();
                        legendArray[1] = meanStr;
                        legendArray[2] = sdStr;
                        legendArray[3] = slStr;
                        legendArray[4] = interceptStr;
                        legendArray[5] = crStr;
                        legendArray[6] = pv_Name;                    //SHAPIRO-WILK TEST
                        legendArray[7] = pv;                              //TEST STAT TEXT
                        // This layout prints the p-value in the slot that holds the critical value
                        // in the other layouts.
                        legendArray[8] = "p-Value = " + SForm.get_String(false, pValue).Trim();
                        legendArray[9] = lNorm;                    //Data Appear Lognormal or    Data Not Lognormal
                        break;
                    case 3:
                        //legend for Lognormal M4:Lilliefors
                        legendArray = new String[10];

                        legendArray[0] = "n = " + xNum_Obs.ToString();
                        legendArray[1] = meanStr;
                        legendArray[2] = sdStr;
                        legendArray[3] = slStr;
                        legendArray[4] = interceptStr;
                        legendArray[5] = crStr;
                        legendArray[6] = pv_Name;                    //LILLIEFORS TEST
                        legendArray[7] = pv;                              //TEST STAT TEXT
                        legendArray[8] = critStat;           //CRITICAL VALUE
                        legendArray[9] = lNorm;                   //Data Appear Lognormal or    Data Not Lognormal
                        break;
                    default:
                        legendArray = null;
                        break;
                }
            }
            else
            {
                xArray = new double[0];
                yArray = new double[0];

                //not valid dataset
                legendArray = new String[1];
                // n is still reported so the caller can show the size of a data set that couldn't
                // be plotted.
                legendArray[0] = "n = " + xNum_Obs.ToString();
            }
        }

        /// <summary>
        /// Produces one report window covering every selected column, split by group when a group
        /// column is set. The header is printed once before the loop and one body block follows for
        /// each data set, in the order dal returns them.
        /// </summary>
        public void GOF_No_NDs_Statistics(ISelectedData selectedData)
        {
            var outputGPCStats = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "GOF_Stats_Full");
            IOutputFormatter outputF = outputGPCStats;
            var colIndices = selectedData.GetXSelectedColIndices();

            object[] newDataArray;
            String[] xItemArray;
            var groupIndex = selectedData.GetGroupColVar();
            String[] groupArray = null;
            var header = "";

            dal.GetData(colIndices, groupIndex, out newDataArray, out xItemArray, out groupArray, true);

            GOF_No_NDs_Statistics_Header(outputF);

            for (var i = 0; i < newDataArray.Length; i++)
            {
                var dataArray = (double[])newDataArray[i];
                // With a group column each label takes the form "item (group)", for example "Zinc
                // (Site A)".
                header = xItemArray[i] + (groupIndex == -1 ? "" : " (") + groupArray[i] + (groupIndex == -1 ? "" : ")");
                GOF_No_NDs_Statistics_Body(header, dataArray, outputF);
            }

            // The window is shown only after all bodies are printed, so a data set that stops
            // early still leaves the rest of the report intact.
            outputGPCStats.Show();
            LogMessage.LogInformation("Goodness-of-Fit Statistics for Full Uncensored Data (without Non-detects) Generated!");
        }

        /// <summary>
        /// Prints the report title and the options in effect: computation time, source file, the
        /// full-precision setting and the confidence coefficient. The rows use two columns with
        /// widths 3 and 9, right-aligned labels and left-aligned values.
        /// </summary>
        private void GOF_No_NDs_Statistics_Header(IOutputFormatter outputF)
        {
            var output = new object[2];
            int[] lengths = { 3, 9 };

            System.Drawing.FontStyle[] fStyle = {System.Drawing.FontStyle.Bold,
                System.Drawing.FontStyle.Bold};

            // A default-initialized FontStyle array holds Regular in both slots, so the option
            // rows print unbolded.
            System.Drawing.FontStyle[] fStyleB2 = new System.Drawing.FontStyle[2];

            System.Drawing.Color[] cStyle = {System.Drawing.Color.Black,
                System.Drawing.Color.Black};

            System.Drawing.Color[] cStyle2 = { System.Drawing.Color.Black,
                System.Drawing.Color.Black};
            char[] align = { 'r', 'l' };


            output[0] = "";
            output[1] = "Goodness-of-Fit Test Statistics for Uncensored Full Data Sets without Non-Detects";

            outputF.PrintLine(output, lengths, fStyle, cStyle, align);

            output[0] = "User Selected Options";
            output[1] = "";
            outputF.PrintLine(output, lengths, fStyle, cStyle2, align);

            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
            output[0] = "From File   ";
            output[1] = pathName;
            outputF.PrintLine(output, lengths, fStyleB2, cStyle2, align);

            output[0] = "Full Precision   ";
            output[1] = (bool)varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF";
            outputF.PrintLine(output, lengths, fStyleB2, cStyle2, align);

            // The coefficient shown here comes from the same key the body reads as alpha, so the
            // header matches the levels used in the tests.
            var cc = (double)varValTable[VAR.d_GOF_STATS_FULL_CC];
            output[0] = "Confidence Coefficient   ";
            output[1] = SForm.get_String(false, cc).Trim();
            outputF.PrintLine(output, lengths, fStyleB2, cStyle2, align);

            outputF.PrintHeading("", 12, System.Drawing.Color.Black);
        }

        /// <summary>
        /// Computes every statistic for one data set first, then prints sections for raw
        /// statistics, normal, gamma and lognormal tests, plus a non-parametric note when no fit is
        /// found. Gamma and lognormal work runs only for log-transformable data, and a failed
        /// validation ends the block after the raw counts and extremes.
        /// </summary>
        private void GOF_No_NDs_Statistics_Body(string columnName, double[] raw_dataArray, IOutputFormatter outputF)
        {
            var precFlag = (bool)varValTable[VAR.b_FULL_PRECISION];
            var alpha = (double)varValTable[VAR.d_GOF_STATS_FULL_CC];
            // The value stored as alpha is the confidence coefficient, so sigPValue is its
            // complement. For example, 0.95 gives 0.05, and this complement is what the verdict
            // lines print as the significance level.
            var sigPValue = 1 - alpha;

            var raw_Num_Obs = PStat.calc_Number_Observations(raw_dataArray);
            var dataArray = PStat.get_Data_Fix_Data_Array(raw_Num_Obs, raw_dataArray);

            var num_Obs = PStat.calc_Number_Observations(dataArray);
            // Missing values are the ones the fix-up removed. For example, 20 raw entries that
            // leave 18 valid give 2, and that row prints only when the count is above zero.
            var missing_Obs = raw_Num_Obs - num_Obs;
            var Distinct_Obs = Calc.Distinct_Count(num_Obs, dataArray);
            var min = GStat.calc_Minimum(num_Obs, dataArray);
            var max = GStat.calc_Maximum(num_Obs, dataArray);
            var mean = GStat.calc_Mean(num_Obs, dataArray);
            var sd = GStat.calc_Standard_Deviation(num_Obs, mean, dataArray);

            double shapCritical;
            double shapMStat;
            double shapApproxStat;
            var isShapNormal = false;
            double pValue;
            // Up to 50 observations the exact statistic is compared with its critical value. Above
            // 50 both are set to NaN and the verdict comes from the approximate p-value. Above
            // 2000 no Shapiro-Wilk rows are printed, but this p-value verdict still feeds the
            // normal conclusion.
            if (num_Obs <= 50)
            {
                shapCritical = GOF.calc_Shapiro_Wilk_Critical(num_Obs, alpha);
                shapMStat = GOF.calc_Shapiro_Wilk_Test(num_Obs, dataArray);
                GOF.Derive_Shapiro_Wilk(num_Obs, dataArray, out shapApproxStat, out pValue);
                isShapNormal = Test.is_Normal_Distribution_Shapiro_Wilk(shapMStat, shapCritical);
            }
            else
            {
                shapCritical = shapMStat = double.NaN;
                GOF.Derive_Shapiro_Wilk(num_Obs, dataArray, out shapApproxStat, out pValue);
                isShapNormal = pValue >= sigPValue;
            }
            // Lilliefors runs at every sample size, so the normal verdict always has at least this
            // test.
            var critical = GOF.calc_Lilliefors_Critical(num_Obs, alpha);
            var mStat = GOF.calc_Lilliefors_Test(num_Obs, dataArray);
            var isLillieforsNormal = Test.is_Normal_Distribution_Lilliefors(mStat, critical);

            var corr = GOF.calc_Normal_Correlation_Coefficient(num_Obs, dataArray);

            // These defaults stand when the data can't be log-transformed: the values print
            // nowhere, and the false flags leave only the normal tests to decide the
            // non-parametric note.
            double khat = double.NaN;
            double kstar = double.NaN;
            double thetahat = double.NaN;
            double thetastar = double.NaN;
            double corrG = double.NaN;
            double andersonCritical = double.NaN;
            double andersonStat = double.NaN;
            double kolmogorovCritical = double.NaN;
            double kolmogorovStat = double.NaN;
            var isGammaValid = false;
            var isApproxGamma = false;
            double corrCoeff = double.NaN;
            double shapirMean = double.NaN;
            double shapirSd = double.NaN;
            double shapirCr = double.NaN;
            double shapirVal = double.NaN;
            double shapirApproxVal = double.NaN;
            double shapirPValue = double.NaN;
            double lilliCr = double.NaN;
            double lilliVal = double.NaN;
            bool isShapLogNorm = false;
            bool isLilliLogNorm = false;

            var doLogPass = Test.is_Log_Transformable(num_Obs, dataArray);
            if (doLogPass)
            {
                //calc Khat and Est. Mean
                khat = GAM.calc_K_Hat(num_Obs, dataArray);
                kstar = GAM.calc_K_Star(num_Obs, khat);
                // Both theta values come from the same routine with the raw mean, fed khat and
                // kstar in turn.
                thetahat = GAM.calc_Theta_Star(mean, khat);
                thetastar = GAM.calc_Theta_Star(mean, kstar);

                corrG = GOF.calc_Gamma_Correlation_Coefficient(num_Obs, dataArray);
                andersonCritical = GOF.calc_Anderson_Darling_Critical_Value(num_Obs, alpha, khat);
                andersonStat = GOF.calc_Anderson_Darling_A_Square_Value(num_Obs, dataArray);
                kolmogorovCritical = GOF.calc_Kolmogorov_Smirnov_Critical_Value(num_Obs, alpha, khat);
                kolmogorovStat = GOF.calc_Kolmogorov_Smirnov_D_Value(num_Obs, dataArray);
                // The gamma verdicts come from their own Test routines on the raw data, not from
                // comparing the A-D and K-S values printed later.
                isGammaValid = Test.is_Gamma_Distribution(num_Obs, alpha, dataArray);
                isApproxGamma = Test.is_Approximate_Gamma_Distribution(num_Obs, alpha, dataArray);

                // The lognormal correlation is taken on the raw data, while Shapiro-Wilk and
                // Lilliefors below run on the log-transformed copy, with the same 50-observation
                // split as the normal tests.
                corrCoeff = GOF.calc_Lognormal_Correlation_Coefficient(num_Obs, dataArray);
                var logDataArray = Transform.get_Log_Transformed_Array(num_Obs, dataArray);
                shapirMean = GStat.calc_Mean(num_Obs, logDataArray);
                shapirSd = GStat.calc_Standard_Deviation(num_Obs, logDataArray);

                //calc Shapiro Wilks
                if (num_Obs <= 50)
                {
                    shapirCr = GOF.calc_Shapiro_Wilk_Critical(num_Obs, alpha);
                    shapirVal = GOF.calc_Shapiro_Wilk_Test(num_Obs, logDataArray);
                    GOF.Derive_Shapiro_Wilk(num_Obs, logDataArray, out shapirApproxVal, out shapirPValue);
                    isShapLogNorm = Test.is_Lognormal_Distribution_Shapiro_Wilk(shapirVal, shapirCr);
                }
                else
                {
                    shapirCr = shapirVal = double.NaN;
                    GOF.Derive_Shapiro_Wilk(num_Obs, logDataArray, out shapirApproxVal, out shapirPValue);
                    isShapLogNorm = shapirPValue >= sigPValue;
                }
                //calc lilliefors
                lilliCr = GOF.calc_Lilliefors_Critical(num_Obs, alpha);
                lilliVal = GOF.calc_Lilliefors_Test(num_Obs, logDataArray);
                isLilliLogNorm = Test.is_Lognormal_Distribution_Lilliefors(lilliVal, lilliCr);
            }

            //load and print
            var output = new object[1];
            // Single-column rows carry the titles and verdicts. The title array holds their
            // alignment and cStyle their color, and both are changed in place, so each verdict
            // sets them and the code after it resets them.
            int[] length = { 6 };
            System.Drawing.FontStyle[] fStyle = { System.Drawing.FontStyle.Bold };
            System.Drawing.Color[] cStyle = { System.Drawing.Color.Black };
            char[] title = { 'l' };
            output[0] = "";
            outputF.PrintLine(output, length, fStyle, cStyle, title);
            output[0] = columnName;
            outputF.PrintLine(output, length, fStyle, cStyle, title);
            output[0] = "";                                      // Space
            outputF.PrintLine(output, length, fStyle, cStyle, title);
            // Section headings from here on are centered until a verdict line switches to left
            // alignment.
            title[0] = 'c';

            var output2 = new object[2];
            // Two-column rows with widths 5 and 1: right-aligned label, left-aligned value, in the
            // Regular style of a default FontStyle array.
            int[] lengths2 = { 5, 1 };
            System.Drawing.FontStyle[] fStyle2 = new System.Drawing.FontStyle[2];
            System.Drawing.Color[] cStyle2 = { System.Drawing.Color.Black,
                System.Drawing.Color.Black};
            char[] align2 = { 'r', 'l' };

            //load and print Distribution Stat.
            output[0] = "Raw Statistics";
            outputF.PrintLine(output, length, fStyle, cStyle, title);

            output2[0] = "Number of Valid Observations";
            output2[1] = SForm.get_String(precFlag, (double)num_Obs);
            outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

            if (missing_Obs > 0)
            {
                output2[0] = "Number of Missing Observations";
                output2[1] = SForm.get_String(precFlag, (double)missing_Obs);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);
            }

            output2[0] = "Number of Distinct Observations";
            output2[1] = SForm.get_String(precFlag, (double)Distinct_Obs);
            outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

            output2[0] = "Minimum";
            output2[1] = SForm.get_String(precFlag, min);
            outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

            output2[0] = "Maximum";
            output2[1] = SForm.get_String(precFlag, max);
            outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

            // When validation fails, the block stops after the counts, minimum and maximum, and
            // the caller moves on to the next data set. The statistics already computed for this
            // data set are not printed.
            if (validate.Failed_No_NDs(num_Obs, dataArray, columnName, outputF))
                return;

            output2[0] = "Mean of Raw Data";
            output2[1] = SForm.get_String(precFlag, mean);
            outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

            output2[0] = "Standard Deviation of Raw Data";
            output2[1] = SForm.get_String(precFlag, sd);
            outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

            // Gamma estimates and log-scale moments are printed only for log-transformable data.
            // Otherwise the two warnings explain why the gamma and lognormal sections are missing.
            if (doLogPass)
            {
                output2[0] = "Khat";
                output2[1] = SForm.get_String(precFlag, khat);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

                output2[0] = "Theta hat";
                output2[1] = SForm.get_String(precFlag, thetahat);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

                output2[0] = "Kstar";
                output2[1] = SForm.get_String(precFlag, kstar);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

                output2[0] = "Theta star";
                output2[1] = SForm.get_String(precFlag, thetastar);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

                output2[0] = "Mean of Log Transformed Data";
                output2[1] = SForm.get_String(precFlag, shapirMean);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

                output2[0] = "Standard Deviation of Log Transformed Data";
                output2[1] = SForm.get_String(precFlag, shapirSd);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);
            }
            else
            {
                outputF.PrintWarningLine("Data contains values <= 0");
                outputF.PrintWarningLine("Data not gamma or lognormal");
            }

            //Begin GOF Tests - Normal DISTRIBUTION
            output[0] = "";
            outputF.PrintLine(output, length, fStyle, cStyle, title);
            output[0] = "Normal GOF Test Results";
            outputF.PrintLine(output, length, fStyle, cStyle, title);
            output[0] = "";
            outputF.PrintLine(output, length, fStyle, cStyle, title);

            //CORREL COEFficient
            output2[0] = "Correlation Coefficient R";
            output2[1] = SForm.get_String(precFlag, corr);
            outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);
            //SHAPIRO-WILKS
            if (num_Obs <= 50)
            {
                // Up to 50 observations this shows the exact statistic, critical value and
                // approximate p-value. From 51 to 2000 it shows the approximate statistic and
                // p-value. Above 2000 it shows no Shapiro-Wilk rows.
                output2[0] = "Shapiro Wilk Test Statistic";
                output2[1] = SForm.get_String(precFlag, shapMStat);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

                // The label carries the complement of the coefficient, for example "Shapiro Wilk
                // Critical (0.05) Value" for 0.95.
                output2[0] = "Shapiro Wilk Critical (" + SForm.get_String(precFlag, 1 - alpha).Trim() + ") Value";
                output2[1] = SForm.get_String(precFlag, shapCritical);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

                output2[0] = "Approximate Shapiro Wilk P Value";
                output2[1] = SForm.get_String(precFlag, pValue);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);
            }
            else if (num_Obs <= 2000)
            {
                output2[0] = "Approximate Shapiro Wilk Test Statistic";
                output2[1] = SForm.get_String(precFlag, shapApproxStat);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

                output2[0] = "Approximate Shapiro Wilk P Value";
                output2[1] = SForm.get_String(precFlag, pValue);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);
            }
            //LILLLIEFORS
            output2[0] = "Lilliefors Test Statistic";
            output2[1] = SForm.get_String(precFlag, mStat);
            outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);
            output2[0] = "Lilliefors Critical (" + SForm.get_String(precFlag, 1 - alpha).Trim() + ") Value";
            output2[1] = SForm.get_String(precFlag, critical);
            outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

            title[0] = 'l';

            // Both tests passing gives "Normal", one passing gives "Approximate Normal", and
            // neither gives "not Normal" in red. Passing Shapiro-Wilk alone, for example, prints
            // the approximate line in blue.
            if (isShapNormal && isLillieforsNormal)
            {
                output[0] = "Data appear Normal at (" + SForm.get_String(precFlag, sigPValue).Trim() + ") Significance Level";
                cStyle[0] = System.Drawing.Color.Blue;
            }
            else if (isShapNormal || isLillieforsNormal)
            {
                output[0] = "Data appear Approximate Normal at (" + SForm.get_String(precFlag, sigPValue).Trim() + ") Significance Level";
                cStyle[0] = System.Drawing.Color.Blue;
            }
            else
            {
                output[0] = "Data not Normal at (" + SForm.get_String(precFlag, sigPValue).Trim() + ") Significance Level";
                cStyle[0] = System.Drawing.Color.Red;
            }
            outputF.PrintLine(output, length, fStyle, cStyle, title);

            // Color and alignment are reset so the next section heading is black and centered, not
            // left in the verdict's color.
            cStyle[0] = System.Drawing.Color.Black;
            title[0] = 'c';
            if (doLogPass)
            {
                output[0] = "";
                outputF.PrintLine(output, length, fStyle, cStyle, title);
                output[0] = "Gamma GOF Test Results";
                outputF.PrintLine(output, length, fStyle, cStyle, title);
                output[0] = "";
                outputF.PrintLine(output, length, fStyle, cStyle, title);

                //CORREL COEFF
                output2[0] = "Correlation Coefficient R";
                output2[1] = SForm.get_String(precFlag, corrG);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

                //AD
                output2[0] = "A-D Test Statistic";
                output2[1] = SForm.get_String(precFlag, andersonStat);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);
                output2[0] = "A-D Critical (" + SForm.get_String(precFlag, 1 - alpha).Trim() + ") Value";
                output2[1] = SForm.get_String(precFlag, andersonCritical);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

                //KS
                output2[0] = "K-S Test Statistic";
                output2[1] = SForm.get_String(precFlag, kolmogorovStat);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);
                output2[0] = "K-S Critical(" + SForm.get_String(precFlag, 1 - alpha).Trim() + ")  Value";
                output2[1] = SForm.get_String(precFlag, kolmogorovCritical);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

                title[0] = 'l';

                // The full gamma verdict is checked before the approximate one, so data passing
                // both get the stronger wording.
                if (isGammaValid)
                {
                    output[0] = "Data appear Gamma Distributed at (" + SForm.get_String(precFlag, sigPValue).Trim() + ") Significance Level";
                    cStyle[0] = System.Drawing.Color.Blue;
                }
                else if (isApproxGamma)
                {
                    output[0] = "Data follow Appr. Gamma Distribution at (" + SForm.get_String(precFlag, sigPValue).Trim() + ") Significance Level";
                    cStyle[0] = System.Drawing.Color.Blue;
                }
                else
                {
                    output[0] = "Data not Gamma Distributed at (" + SForm.get_String(precFlag, sigPValue).Trim() + ") Significance Level";
                    cStyle[0] = System.Drawing.Color.Red;
                }

                outputF.PrintLine(output, length, fStyle, cStyle, title);
                cStyle[0] = System.Drawing.Color.Black;
                title[0] = 'c';

                //Lognormal DISTRIBUTION
                output[0] = "";
                outputF.PrintLine(output, length, fStyle, cStyle, title);
                output[0] = "Lognormal GOF Test Results";
                outputF.PrintLine(output, length, fStyle, cStyle, title);
                output[0] = "";
                outputF.PrintLine(output, length, fStyle, cStyle, title);

                //correl
                output2[0] = "Correlation Coefficient R";
                output2[1] = SForm.get_String(precFlag, corrCoeff);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);
                //shapiro
                if (num_Obs <= 50)
                {
                    output2[0] = "Shapiro Wilk Test Statistic";
                    output2[1] = SForm.get_String(precFlag, shapirVal);
                    outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);
                    output2[0] = "Shapiro Wilk Critical (" + SForm.get_String(precFlag, 1 - alpha).Trim() + ") Value";
                    output2[1] = SForm.get_String(precFlag, shapirCr);
                    outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);
                    output2[0] = "Approximate Shapiro Wilk P Value";
                    output2[1] = SForm.get_String(precFlag, shapirPValue);
                    outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);
                }
                else if (num_Obs <= 2000)
                {
                    output2[0] = "Approximate Shapiro Wilk Test Statistic";
                    output2[1] = SForm.get_String(precFlag, shapirApproxVal);
                    outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);
                    output2[0] = "Approximate Shapiro Wilk P Value";
                    output2[1] = SForm.get_String(precFlag, shapirPValue);
                    outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);
                }
                //lilliefors
                output2[0] = "Lilliefors Test Statistic";
                output2[1] = SForm.get_String(precFlag, lilliVal);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);
                output2[0] = "Lilliefors Critical (" + SForm.get_String(precFlag, 1 - alpha).Trim() + ") Value";
                output2[1] = SForm.get_String(precFlag, lilliCr);
                outputF.PrintLine(output2, lengths2, fStyle2, cStyle2, align2);

                title[0] = 'l';

                // Same rule as the normal verdict: two log-scale tests passing gives Lognormal,
                // one gives Approximate, and none gives not Lognormal.
                if (isShapLogNorm && isLilliLogNorm)
                {
                    output[0] = "Data appear Lognormal at (" + SForm.get_String(precFlag, sigPValue).Trim() + ") Significance Level";
                    cStyle[0] = System.Drawing.Color.Blue;                          // color = blue
                }
                else if (isShapLogNorm || isLilliLogNorm)
                {
                    output[0] = "Data appear Approximate_Lognormal at (" + SForm.get_String(precFlag, sigPValue).Trim() + ") Significance Level";
                    cStyle[0] = System.Drawing.Color.Blue;                          // color = blue
                }
                else
                {
                    output[0] = "Data not Lognormal at (" + SForm.get_String(precFlag, sigPValue).Trim() + ") Significance Level";
                    cStyle[0] = System.Drawing.Color.Red;                          // color = red
                }
                outputF.PrintLine(output, length, fStyle, cStyle, title);
            }

            //Non-parametric GOF
            if (!isShapNormal && !isLillieforsNormal && !isGammaValid && !isApproxGamma && !isShapLogNorm && !isLilliLogNorm)
            {
                output[0] = "";
                outputF.PrintLine(output, length, fStyle, cStyle, title);
                output[0] = "Non-parametric GOF Test Results";
                outputF.PrintLine(output, length, fStyle, cStyle, title);
                output[0] = "";
                outputF.PrintLine(output, length, fStyle, cStyle, title);
                output[0] = "Data do not follow a discernible distribution at (" + SForm.get_String(precFlag, sigPValue).Trim() + ") Level of Significance ";
                cStyle[0] = System.Drawing.Color.Blue;
                outputF.PrintLine(output, length, fStyle, cStyle, title);
            }
        }

        /// <summary>
        /// Draws Normal Q-Q graphs from data with non-detects excluded. With the group option on
        /// and a group column chosen, each variable gets one graph with a series per selected
        /// group. Otherwise each variable, or variable-group pair, gets its own single-series
        /// graph. Data sets whose results come back empty or without a legend are logged and
        /// skipped.
        /// </summary>
        public void GOF_Exclude_NDs_Normal(ISelectedData selectedData)
        {
            bool newFlag = (bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Normal_GRP_FLAG];

            bool regLine = (bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Normal_REGRESS_LINE];

            int group_Index = selectedData.GetGroupColVar();

            int[] dataColIndices = selectedData.GetXSelectedColIndices();
            int[] detectColIndices = selectedData.GetDetectColIndices();

            string header = "";

            object[] dataArray;
            object[] detectedArray;

            string[] itemArray;
            string[] legendArray;                    //from GOF calcs can be used for printing

            double[] xValues;                                    // from calc'ns
            double[] yValues;

            object[] xValuesArray = null;                              //arrays to be used for graph
            object[] yValuesArray = null;

            const string xTitle = "Theoretical Quantiles (Standard Normal)";
            string yTitle = "";
            //if multiple graphs for each column, break out by group
            var slashHeader = "Normal Q-Q Plot (Statistics using Detected Data) for ";

            if (newFlag && group_Index >= 0)
            {
                string[] groupArray;
                string[] nameArray;
                AnalysisStudy study = null;

                //get data arrays
                dal.GetData(dataColIndices, detectColIndices, -1,
                    out dataArray,
                    out detectedArray,
                    out nameArray,
                    out itemArray,
                    true);

                //get Group from data
                string[] _grpUnkArray = selectedData.GetSelectedGroupItems();
                string x_AxisName;

                // groupArray gives the group label of each row, and the selected group items from
                // _grpUnkArray become one series each.
                dal.GetGroupColumn(group_Index, out groupArray, out x_AxisName);

                int d1_Length = dataArray.Length;
                int d2_Length = _grpUnkArray.Length;


                //handle each data item
                for (int i = 0; i < d1_Length; i++)
                {
                    var data_Array = (double[])dataArray[i];
                    var detect_Array = (double[])detectedArray[i];

                    // One slot per selected group. Slots of groups that fail stay null and are
                    // removed after the inner loop.
                    xValuesArray = new object[d2_Length];
                    yValuesArray = new object[d2_Length];
                    var seriesNames = new string[d2_Length];

                    study = new AnalysisStudy();

                    yTitle = slashHeader + nameArray[i];
                    header = nameArray[i];

                    //handle each group for data[i]
                    for (int j = 0; j < d2_Length; j++)
                    {
                        // The data and the detect values are filtered by the same group label, so
                        // their rows stay paired within the group.
                        double[] groupDataArray = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(
                            data_Array.Length, _grpUnkArray[j], groupArray, data_Array);

                        double[] groupDetectedArray = MatVec.get_Group_Data_Vector_From_Full_Data_Vector(
                            detect_Array.Length, _grpUnkArray[j], groupArray, detect_Array);

                        GOF_WND_Exclude_NDs_Normal_Results(groupDataArray, groupDetectedArray, out xValues,
                            out yValues, out legendArray);

                        // A group that yields no points or no legend is logged and skipped, and
                        // its title and messages are left out of the study.
                        if (xValues == null || xValues.Length == 0 || legendArray == null)
                        {
                            LogMessage.LogWarning("Encountered problems with data Variable " +
                                nameArray[i] + " in: " + _grpUnkArray[j] + ". Check the data!");

                            continue;
                        }
                        else
                        {
                            xValuesArray[j] = xValues;
                            yValuesArray[j] = yValues;
                            seriesNames[j] = _grpUnkArray[j];
                            // The study collects each usable group's title followed by its legend
                            // lines, in group order.
                            study.AddTitle(_grpUnkArray[j]);
                            if (legendArray != null)
                            {
                                for (int k = 0; k < legendArray.Length; k++)
                                    study.AddMessage(legendArray[k]);
                            }
                        }
                    }

                    //remove all nulls from arrays
                    xValuesArray = ProLib.GOF.Strip_null_objects_from_object_vector(xValuesArray);
                    // Slot j is filled for x, y and series name together, so stripping the nulls
                    // from all three keeps them aligned. For example, with groups A, B and C where
                    // B fails, all three become [A, C].
                    yValuesArray = ProLib.GOF.Strip_null_objects_from_object_vector(yValuesArray);
                    seriesNames = Array.FindAll(seriesNames, s => s != null);

                    // A null result from stripping is treated as no group having produced points.
                    if (xValuesArray == null || yValuesArray == null)
                    {
                        string psbx_Title = "LorriRa GOF Data Problem";

                        System.Windows.Forms.MessageBox.Show("The dataset " + nameArray[i] + "\n" +
                            "had insufficient data to produce a GOF for any of the groups\n"
                            + "No GOF Tests. will be displayed", psbx_Title, System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Exclamation);

                        // Only this variable is skipped. Any variables after it still get a graph.
                        continue;
                    }

                    Graph graph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH,
                        "GOF Normal NoNDs");

                    // Only the names of groups that produced points are passed as series names, so
                    // names and series stay in line.
                    new GraphicsClassGOF_Plot(graph.Chart1, yTitle, xTitle, header, seriesNames, regLine, study,
                        xValuesArray, yValuesArray);

                    graph.Show();

                    LogMessage.LogInformation("GOF Normal NoNDs Graph Completed!");
                }
            }
            else
            {
                // Here dal splits the data by the group column itself, returning a group label for
                // each data set in grpUnkArray.
                dal.GetData(dataColIndices, detectColIndices, group_Index,
                out dataArray,
                out detectedArray,
                out itemArray,
                out string[] grpUnkArray,
                true);

                var idArray = new string[1];

                // Single-slot arrays are reused across iterations, and slot 0 is overwritten for
                // each data set before its graph is built.
                xValuesArray = new object[1];
                yValuesArray = new object[1];

                //handle each data set
                for (int i = 0; i < dataArray.Length; i++)
                {
                    var data_Array = (double[])dataArray[i];
                    var detect_Array = (double[])detectedArray[i];

                    // With a group column the series name takes the form "item (group)", for
                    // example "Lead (Well 3)". The same text serves as the graph header and the
                    // study title.
                    idArray[0] = itemArray[i] + (group_Index == -1 ? "" : " (") + grpUnkArray[i] + (group_Index == -1 ? "" : ")");

                    GOF_WND_Exclude_NDs_Normal_Results(data_Array, detect_Array, out xValues, out yValues,
                        out legendArray);

                    var study = new AnalysisStudy();

                    study.AddTitle(idArray[0]);

                    // A failing data set is logged and gets no graph. Its study is discarded.
                    if (xValues == null || xValues.Length == 0 || legendArray == null)
                    {
                        LogMessage.LogWarning("Encountered problems with data Variable " +
                            itemArray[i] + " in: " + idArray[0] + ". Check the data!");

                        continue;
                    }
                    else
                    {
                        for (int j = 0; j < legendArray.Length; j++)
                            study.AddMessage(legendArray[j]);

                        xValuesArray[0] = xValues;
                        yValuesArray[0] = yValues;

                        yTitle = slashHeader + idArray[0];
                        header = idArray[0];

                        Graph graph = (Graph)WindowGenerator.GetInstance().CreateWindow(
                            WINDOW_TYPE.GRAPH, "GOF Normal NoNDs");

                        // Each usable data set opens its own graph window, with idArray supplying
                        // the single series name.
                        new GraphicsClassGOF_Plot(graph.Chart1, yTitle, xTitle, header, idArray, regLine, study,
                            xValuesArray, yValuesArray);

                        graph.Show();

                        LogMessage.LogInformation("GOFNormal  NoNDs Graph Completed!");
                    }
                }
            }
        }
    }
}
