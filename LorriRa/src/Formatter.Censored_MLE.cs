/*
 * Computes normal Q-Q plot points, a line fit and a normality test, with legend text, for one
 * sample that may hold nondetects. GOF_WND_Exclude_NDs_Censored_Normal_Results sorts the sample
 * with its detect flags, builds normal quantiles over all positions and keeps only the detected
 * pairs. A sample with no nondetects is passed to GOF_WND_Censored_Normal_Results, which plots
 * every value. Both methods choose between an exact Shapiro-Wilk test, an approximate Shapiro-Wilk
 * p-value and Lilliefors by sample size and the Shapiro-Wilk setting, then size the legend array
 * to the chosen test. Confidence coefficient and test choice are read from varValTable on each
 * call.
 */
using System;
using System.Windows.Forms;

using ProLib;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;


using Cell = FarPoint.Win.Spread.Cell;
using ComboBox = System.Windows.Forms.ComboBox;
using DravoTec.WinForms;
namespace LorriRa
{
    public partial class Formatter
    {
        #region Censored_Normal_Ordered_Data_Plot


        /// <summary>
        /// All outputs are null when the detected values can't be plotted or the full-sample check
        /// fails. detectArray must match dataArray in length, with detects marked 1.
        /// </summary>
        private void GOF_WND_Exclude_NDs_Censored_Normal_Results(double[] dataArray, double[] detectArray,
                                                                out double[] xArray, out double[] yArray,
                                                                out String[] legendArray)
        {
            #region Declarations
            bool sw_test;

            double ConfCoef;
            double sTest;
            double sExact;
            double sCrit = double.NaN;
            double p_Val_Norm = double.NaN;

            double StatValue;

            double offSet_D;
            double minQuantSetToMean;
            #endregion

            #region Setting Computed Values / Initializing

            int numNonDetects = 0; // To make sure we don't try and do a process for non-existing data.

            double slope;
            double intercept;
            double r; // R is used in one context so making it lower case to always use as lower case.

            int length;
            int numDetects;

            #endregion

            #region VarValTable Settings

            ConfCoef = (double)varValTable[VAR.d_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_CC];

            sw_test = (bool)varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_SW_TEST];

            #endregion

            #region Settings

            // Significance level: ConfCoef 0.95 gives 0.05. It serves both as the p-value cutoff
            // and in the "Critical Val(...)" label.
            offSet_D = 1.0 - ConfCoef;

            #endregion


            double[] FixdataArray;
            double[] TempdetectArray;
            double[] FixdetectArray;
            double[] DetectArray;

            //detectArray is already fixed to be set to 1 instead of boolean value when you get here.

            FixdataArray = PStat.get_Data_Fix_Data_Array(dataArray.Length, dataArray, detectArray);
            TempdetectArray = PStat.get_Data_Fix_Detect_Array(dataArray.Length, dataArray, detectArray);

            length = FixdataArray.Length;
            // Provisional; replaced by DetectArray's length below.
            numDetects = dataArray.Length;

            numNonDetects = NDStat.get_Nondetect_Count(length, TempdetectArray);

            double PercentND;
            // Truncated to a whole percent here: 5 of 12 gives 41.67, stored as 41. The censored
            // branch recomputes it.
            PercentND = (int)(100.0 * numNonDetects / length);
            FixdetectArray = TempdetectArray;

            // Sorting happens before DetectArray is built, so the detects come out in sorted
            // order.
            Sort.DualSortDataOnly(0, (length - 1), FixdataArray, FixdetectArray);
            DetectArray = NDStat.get_Detection_Array(length, FixdataArray, FixdetectArray);
            #region XMin YMin Checks
            if (numNonDetects >= 0)
            {
                NDStat.calc_Minimum_Nondetect(length, FixdataArray, FixdetectArray);
                NDStat.calc_Maximum_Nondetect(length, FixdataArray, FixdetectArray);
            }
            #endregion

            if (DetectArray == null)
            {
                numDetects = 0;
            }
            else
            {
                numDetects = DetectArray.Length;
            }

            int ArraySize = numDetects;

            ArraySize = numDetects;

            // Assigned here so the out parameter is set on the first early return below, which
            // leaves it null.
            legendArray = null;

            String tempStr1, tempStr2, tempStr3, tempStr4, tempStr5;

            // This first gate checks the detected values alone; the next two checks use the full
            // sorted sample.
            if (Test.can_Plot_Censored_Normal_QQ(DetectArray.Length, DetectArray, FixdetectArray) == false)
            {
                xArray = null;
                yArray = null;
                StatValue = 0.0;
                PercentND = 0;

                tempStr5 = tempStr4 = tempStr3 = tempStr2 = tempStr1 = "N/A";
                return;
            }
            else if (numNonDetects == 0 && Test.can_Plot_Censored_Normal_QQ(length, FixdataArray, FixdetectArray) == true)
            {
                // With no nondetects every value is plotted, so the uncensored method receives the
                // sorted data array and the same test settings.
                GOF_WND_Censored_Normal_Results(sw_test, FixdataArray, ConfCoef, out xArray, out yArray, out legendArray);
                return;
            }
            else if (numNonDetects > 0 && Test.can_Plot_Censored_Normal_QQ(length, FixdataArray, FixdetectArray) == true)
            {
                int pass;
                Sort.dualsort(0, length - 1, FixdataArray, FixdetectArray);

                // Quantiles span all length positions, so each detect's x reflects its rank among
                // the nondetects too. yQuants refers to the same array as the sorted data, so y
                // values are the data themselves.
                double[] xQuants = GOF.get_Full_QQ_Normal_X_Array(length);
                double[] yQuants = FixdataArray;

                xArray = new double[ArraySize];
                yArray = new double[ArraySize];

                // ArraySize is reused as the write cursor for the packed detected pairs.
                ArraySize = 0;

                for (int i = 0; i < length; i++)
                {
                    if (FixdetectArray[i] == 1.0)
                    {
                        xArray[ArraySize] = xQuants[i];
                        yArray[ArraySize] = yQuants[i];
                        ArraySize++;
                    }
                }


                // Recomputed without truncation; F0 then rounds for display, so 5 of 12 gives
                // 41.67, shown as "42%".
                PercentND = 100.0 * numNonDetects / length;

                tempStr1 = "Percent NDs = " + PercentND.ToString("F0") + "%";


                // Mean and sd of the detected y values only.
                double logMean = GStat.calc_Mean(numDetects, yArray);
                double logSD = GStat.calc_Standard_Deviation(numDetects, logMean, yArray);
                // First entry of the full quantile array, shown as "Minimum Censored Quamtile".
                minQuantSetToMean = xQuants[0];

                slope = GOF.calc_Censored_Data_QQ_Slope(numDetects, xArray, yArray);
                intercept = GOF.calc_Censored_Data_QQ_Intercept(numDetects, xArray, yArray);
                r = GOF.calc_Censored_Data_QQ_Correlation_Coefficient(numDetects, xArray, yArray);

                // Test choice works as follows. Shapiro-Wilk on with 50 or fewer detects gives the
                // exact test (pass 1). Shapiro-Wilk on with a total count under 2001 gives the
                // approximate test (pass 2). Otherwise Lilliefors is used (pass 3). Examples: 30
                // detects goes to pass 1; 80 detects of 120 values goes to pass 2; Shapiro-Wilk
                // off gives pass 3 at any size.
                if (sw_test == true && numDetects <= 50)
                {
                    pass = 1;

                    tempStr3 = "Shapiro-Wilk Test";
                    sCrit = GOF.calc_Shapiro_Wilk_Critical(numDetects, ConfCoef);
                    sExact = GOF.calc_Shapiro_Wilk_Test(numDetects, yArray);

                    tempStr4 = "Exact Test Value = " + SForm.get_Format_F3_String(sExact);

                    offSet_D = (1.0 - ConfCoef);

                    // With no critical value the level prints to three places, as "Critical
                    // Val(0.050) = N/A"; otherwise it prints to two places, followed by the value.
                    if (Double.IsNaN(sCrit) == true)
                    {
                        tempStr2 = "Critical Val(" + offSet_D.ToString("F3") + ") = N/A";
                    }
                    else
                    {
                        tempStr2 = "Critical Val(" + offSet_D.ToString("F2") + ") = " + SForm.get_Format_F3_String(sCrit);
                    }

                    // The approximate statistic and p-value are also computed in the exact pass:
                    // they fill the last two legend lines and back up the verdict below.
                    GOF.Derive_Shapiro_Wilk(numDetects, yArray, out sTest, out p_Val_Norm);

                    // If the exact statistic or its critical value is NaN, the verdict falls back
                    // to the p-value against offSet_D, and a NaN p-value leaves it empty.
                    // Otherwise larger means more normal: W of 0.95 against a critical 0.93 gives
                    // "Data Appear Normal".
                    if (Double.IsNaN(sExact) == true || Double.IsNaN(sCrit) == true)
                    {
                        if (Double.IsNaN(p_Val_Norm))
                        {
                            tempStr5 = "";
                        }
                        else
                        {
                            if (p_Val_Norm >= offSet_D)
                            {
                                tempStr5 = "Data Appear Normal";
                            }
                            else
                            {
                                tempStr5 = "Data Not Normal";
                            }
                        }
                    }
                    else
                    {
                        if (sExact >= sCrit)
                        {
                            tempStr5 = "Data Appear Normal";
                        }
                        else
                        {
                            tempStr5 = "Data Not Normal";
                        }
                    }
                }
                else if (sw_test == true && length < 2001)
                {
                    pass = 2;
                    tempStr3 = "Shapiro-Wilk Test";

                    GOF.Derive_Shapiro_Wilk(numDetects, yArray, out sTest, out p_Val_Norm);

                    tempStr4 = "Approx. Test Value = " + SForm.get_Format_F3_String(sTest);
                    tempStr2 = "p-Value = " + SForm.get_Format_F3_String(p_Val_Norm);

                    // A p-value at or above the significance level counts as normal, for example
                    // 0.12 against 0.05.
                    if (Double.IsNaN(p_Val_Norm))
                    {
                        tempStr5 = "";
                    }
                    else if (p_Val_Norm >= offSet_D)
                    {
                        tempStr5 = "Data Appear Normal";
                    }
                    else
                    {
                        tempStr5 = "Data Not Normal";
                    }
                }
                else
                {
                    pass = 3;
                    tempStr3 = "Lilliefors Test";

                    sCrit = GOF.calc_Lilliefors_Critical(numDetects, ConfCoef);
                    sTest = GOF.calc_Lilliefors_Test(numDetects, yArray);

                    tempStr4 = "Test Value = " + SForm.get_Format_F3_String(sTest);

                    offSet_D = (1.0 - ConfCoef);

                    if (Double.IsNaN(sCrit) == true)
                    {
                        tempStr2 = "Critical Val(" + offSet_D.ToString("F3") + ") = N/A";
                    }
                    else
                    {
                        tempStr2 = "Critical Val(" + offSet_D.ToString("F2") + ") = " + SForm.get_Format_F3_String(sCrit);
                    }

                    // For Lilliefors a smaller statistic means more normal. If either value is
                    // NaN, the comparison is false and the verdict reads "Data Not Normal".
                    if (sCrit >= sTest)
                    {
                        tempStr5 = "Data Appear Normal";
                    }
                    else
                    {
                        tempStr5 = "Data Not Normal";
                    }
                }

                // Each pass has its own legend length, and pass is always 1, 2 or 3 here. A
                // suspect line goes at the end when nondetects make up 50% or more or there are 9
                // or fewer values.
                switch (pass)
                {

                    case 1:
                        {
                            if (PercentND < 50 && length > 9)
                            {
                                legendArray = new string[15];
                            }
                            else
                            {
                                legendArray = new string[16];
                                legendArray[15] = "Distribution Test Suspect";
                            }

                            legendArray[0] = "Total Number of Data = " + length.ToString();
                            legendArray[1] = "Number of Detects = " + numDetects.ToString();
                            legendArray[2] = "Minimum Censored Quamtile = " + SForm.get_String(false, minQuantSetToMean).Trim();
                            legendArray[3] = tempStr1;
                            legendArray[4] = "Mean of Detected Data = " + SForm.get_String(false, logMean).Trim();
                            legendArray[5] = "Sd of Detected Data = " + SForm.get_String(false, logSD).Trim();
                            legendArray[6] = "Slope = " + SForm.get_String(false, slope).Trim();
                            legendArray[7] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                            legendArray[8] = "Correlation, R = " + SForm.get_String(false, r).Trim();
                            legendArray[9] = tempStr3;
                            legendArray[10] = tempStr4;
                            legendArray[11] = tempStr2;
                            legendArray[12] = tempStr5;
                            // Only the exact pass lists both the exact and the approximate
                            // statistic, so it carries two more lines than pass 3.
                            legendArray[13] = "Approx. Test Value = " + SForm.get_Format_F3_String(sTest);
                            legendArray[14] = "p-Value = " + SForm.get_String(false, p_Val_Norm).Trim();

                            break;
                        }
                    case 2:

                        {
                            // Pass 2 has no critical value, so tempStr2 carries a p-value line
                            // instead.
                            if (PercentND < 50 && length > 9)
                            {
                                legendArray = new string[14];
                            }
                            else
                            {
                                legendArray = new string[15];
                                legendArray[14] = "Distribution Test Suspect";
                            }

                            legendArray[0] = "Total Number of Data = " + length.ToString();
                            legendArray[1] = "Number of Detects = " + numDetects.ToString();
                            legendArray[2] = "Minimum Censored Quamtile = " + SForm.get_String(false, minQuantSetToMean).Trim();
                            legendArray[3] = tempStr1;
                            legendArray[4] = "Mean of Detected Data = " + SForm.get_String(false, logMean).Trim();
                            legendArray[5] = "Sd of Detected Data = " + SForm.get_String(false, logSD).Trim();
                            legendArray[6] = "Slope = " + SForm.get_String(false, slope).Trim();
                            legendArray[7] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                            legendArray[8] = "Correlation, R = " + SForm.get_String(false, r).Trim();
                            legendArray[9] = tempStr3;
                            legendArray[10] = tempStr4;
                            legendArray[11] = tempStr2;
                            legendArray[12] = "p-Value = " + SForm.get_String(false, p_Val_Norm).Trim();
                            legendArray[13] = tempStr5;


                            break;
                        }
                    case 3:
                        {
                            if (PercentND < 50 && length > 9)
                            {
                                legendArray = new string[13];
                            }
                            else
                            {
                                legendArray = new string[14];
                                legendArray[13] = "Distribution Test Suspect";
                            }

                            legendArray[0] = "Total Number of Data = " + length.ToString();
                            legendArray[1] = "Number of Detects = " + numDetects.ToString();
                            legendArray[2] = "Minimum Censored Quamtile = " + SForm.get_String(false, minQuantSetToMean).Trim();
                            legendArray[3] = tempStr1;
                            legendArray[4] = "Mean of Detected Data= " + SForm.get_String(false, logMean).Trim();
                            legendArray[5] = "Sd of Detected Data = " + SForm.get_String(false, logSD).Trim();
                            legendArray[6] = "Slope = " + SForm.get_String(false, slope).Trim();
                            legendArray[7] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                            legendArray[8] = "Correlation, R = " + SForm.get_String(false, r).Trim();
                            legendArray[9] = tempStr3;
                            legendArray[10] = tempStr4;
                            legendArray[11] = tempStr2;
                            legendArray[12] = tempStr5;

                            break;
                        }
                } // End of switch.
            } // End of if statement.

            else
            {
                // Samples that pass the detect-only gate but fail the full-sample checks end here
                // with null outputs.
                xArray = null;
                yArray = null;
                PercentND = 100;
                minQuantSetToMean = 0.0;
                tempStr1 = "N/A";

                tempStr5 = tempStr4 = tempStr3 = tempStr2 = "N/A";
                legendArray = null;
            }

        }

        /// <summary>
        /// Handles a sample with no nondetects, plotting every value against normal quantiles. All
        /// outputs are null if the data fail the normal-data validity test. Test choice follows the
        /// same rules as the censored method, with the sample count numDetects used for both size
        /// limits.
        /// </summary>
        private void GOF_WND_Censored_Normal_Results(bool sw_test, double[] dataArray, double ConfCoef,
                out double[] xArray, out double[] yArray, out String[] legendArray)
        {
            #region Declarations
            double alpha;
            double sCrit = double.NaN;
            double sTest;
            double StatValue=0.0;
            double p_Value_Shapiro = double.NaN;

            double mean = 0.0;
            double stddev = 0.0;
            double offSet_D;
            #endregion
            int numDetects;
            int pass = 0;

            offSet_D = 1.0 - ConfCoef;

            double[] TempData;


            // Data pass through PStat and are counted again, so numDetects is the count after that
            // step, not necessarily dataArray.Length.
            TempData = PStat.get_Data_Fix_Data_Array(PStat.calc_Number_Observations(dataArray), dataArray);

            numDetects = PStat.calc_Number_Observations(TempData);

            if (Test.Not_Valid_Normal_Data_No_NDS(numDetects, TempData) == true)
            {
                xArray = yArray = null;
                legendArray = null;
                return;
            }

            #region Set Variables

            alpha = 1.0 - ConfCoef;

            #endregion
            #region Get Length Data-F, Detect-F, XQuants and YQuants
            // x holds normal quantiles for numDetects positions and y the data as arranged by
            // get_Full_QQ_Normal_Y_Array; the raw slope, intercept and correlation below take
            // yArray alone.
            xArray = GOF.get_Full_QQ_Normal_X_Array(numDetects);
            yArray = GOF.get_Full_QQ_Normal_Y_Array(numDetects, TempData);

            mean = GStat.calc_Mean(numDetects, TempData);
            stddev = GStat.calc_Standard_Deviation(numDetects, mean, TempData);

            double slope = GOF.calc_Raw_QQ_Slope(numDetects, yArray);
            double intercept = GOF.calc_Raw_QQ_Intercept(numDetects, yArray);
            double r = GOF.calc_Raw_QQ_Correlation_Coefficient(numDetects, yArray);
            #endregion

            // Legend pieces: test name, statistic line, critical-value line and verdict, each
            // empty until a pass fills it.
            String lower = "", saveLower = "", pTest = "", result = "";

            if (sw_test == true && numDetects <= 50)
            {
                pass = 1;

                lower = "Shapiro-Wilk Test";
                sCrit = GOF.calc_Shapiro_Wilk_Critical(numDetects, ConfCoef);
                StatValue = GOF.calc_Shapiro_Wilk_Test(numDetects, TempData);

                pTest = "Exact Test Value = " + SForm.get_Format_F3_String(StatValue);

                alpha = (1.0 - ConfCoef);

                if (Double.IsNaN(sCrit) == true)
                {
                    saveLower = "Critical Val(" + alpha.ToString("F3") + ") = N/A";
                }
                else
                {
                    saveLower = "Critical Val(" + alpha.ToString("F2") + ") = " + SForm.get_Format_F3_String(sCrit);
                }

                GOF.Derive_Shapiro_Wilk(numDetects, TempData, out sTest, out p_Value_Shapiro);

                // Same fallback as the censored method: a NaN exact statistic or critical value
                // defers to the p-value against 1 - ConfCoef.
                if (Double.IsNaN(StatValue) == true || Double.IsNaN(sCrit) == true)
                {
                    if (Double.IsNaN(p_Value_Shapiro))
                    {
                        result = "";
                    }
                    else if (p_Value_Shapiro >= (1.0 - ConfCoef))
                    {
                        result = "Data Appear Normal";
                    }
                    else
                    {
                        result = "Data Not Normal";
                    }
                }
                else if (StatValue >= sCrit)
                {
                    result = "Data Appear Normal";
                }
                else
                {
                    result = "Data Not Normal";
                }

            }
            else if (sw_test == true && numDetects < 2001)
            {
                pass = 2;

                lower = "Shapiro-Wilk Test";

                GOF.Derive_Shapiro_Wilk(numDetects, TempData, out sTest, out p_Value_Shapiro);

                pTest = "Approx. Test Value = " + SForm.get_Format_F3_String(sTest);

                if (Double.IsNaN(p_Value_Shapiro))
                {
                    result = "";
                }
                else if (p_Value_Shapiro >= (1.0 - ConfCoef))
                {
                    result = "Data Appear Normal";
                }
                else
                {
                    result = "Data Not Normal";
                }

            }
            else
            {
                pass = 3;
                lower = "Lilliefors Test";
                sCrit = GOF.calc_Lilliefors_Critical(numDetects, ConfCoef);
                sTest = GOF.calc_Lilliefors_Test(numDetects, TempData);

                pTest = "Test Value = " + SForm.get_Format_F3_String(sTest);

                alpha = (1.0 - ConfCoef);

                if (Double.IsNaN(sCrit) == true)
                {
                    saveLower = "Critical Val(" + alpha.ToString("F3") + ") = N/A";
                }
                else
                {
                    saveLower = "Critical Val(" + alpha.ToString("F2") + ") = " + SForm.get_Format_F3_String(sCrit);
                }

                // Unlike the censored method, a NaN here leaves the verdict empty instead of
                // reporting non-normal.
                if (Double.IsNaN(sTest) == true || Double.IsNaN(sCrit) == true)
                {
                    result = "";
                }
                else if (sCrit >= sTest)
                {
                    result = "Data Appear Normal";
                }
                else
                {
                    result = "Data Not Normal";
                }
            }






            // Legend lengths are fixed at 13 for the exact pass and 11 for the others, with no
            // suspect line in this method. Pass 2 shows the p-value where the other passes show
            // the critical value.
            switch (pass)
            {
                case 1:
                    {
                        legendArray = new string[13];

                        legendArray[0] = "Data has No Nondetects";
                        legendArray[1] = "n = " + numDetects.ToString();
                        legendArray[2] = "Mean = " + SForm.get_String(false, mean).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, stddev).Trim();
                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, r).Trim();
                        legendArray[7] = lower;
                        legendArray[8] = pTest;
                        legendArray[9] = saveLower;
                        legendArray[10] = result;
                        legendArray[11] = "Approx. Test Value = " + SForm.get_Format_F3_String(sTest);
                        legendArray[12] = "p-Value = " + SForm.get_String(false, p_Value_Shapiro).Trim();

                        break;
                    }
                case 2:
                    {
                        legendArray = new string[11];

                        legendArray[0] = "Data has No Nondetects";
                        legendArray[1] = "n = " + numDetects.ToString();
                        legendArray[2] = "Mean = " + SForm.get_String(false, mean).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, stddev).Trim();
                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, r).Trim();
                        legendArray[7] = lower;
                        legendArray[8] = pTest;
                        legendArray[9] = "p-Value = " + SForm.get_String(false, p_Value_Shapiro).Trim();
                        legendArray[10] = result;

                        break;
                    }
                case 3:
                    {
                        legendArray = new string[11];

                        legendArray[0] = "Data has No Nondetects";
                        legendArray[1] = "n = " + numDetects.ToString();
                        legendArray[2] = "Mean = " + SForm.get_String(false, mean).Trim();
                        legendArray[3] = "Sd = " + SForm.get_String(false, stddev).Trim();
                        legendArray[4] = "Slope = " + SForm.get_String(false, slope).Trim();
                        legendArray[5] = "Intercept = " + SForm.get_String(false, intercept).Trim();
                        legendArray[6] = "Correlation, R = " + SForm.get_String(false, r).Trim();
                        legendArray[7] = lower;
                        legendArray[8] = pTest;
                        legendArray[9] = saveLower;
                        legendArray[10] = result;

                        break;
                    }
                default:
                    {
                        legendArray = null;
                        break;
                    }
            } // End of switch.

        }
        #endregion
    }
}
