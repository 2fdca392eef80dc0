/*
 * Builds the data behind normal and lognormal goodness-of-fit Q-Q plots for samples that may
 * contain nondetects: the x and y plot arrays, plus a text legend of summary statistics, the test
 * used and its verdict. Both methods read a significance level and a Shapiro-Wilk switch from
 * varValTable, turn the input into a fixed data array and a detect-flag array through PStat, and
 * return null outputs when the Test checks reject the data. Samples without nondetects are tested
 * on all values. Samples with nondetects are tested on a reduced set taken from the detects, and
 * their legend adds nondetect counts and may add a suspect flag. The test is the exact
 * Shapiro-Wilk up to 50 values, the approximate Shapiro-Wilk below 2001, and Lilliefors when the
 * switch is off or the count is larger.
 */
using ProLib;
using System;

namespace LorriRa
{
    public partial class Formatter
    {
         /// <summary>
         /// Fills the normal Q-Q plot arrays and the legend from dataArray and its detect flags in
         /// detectArray. Every exit assigns all three out parameters; legendArray is null for
         /// rejected data, for too few detects to plot, and for a style index of 0. Verdicts are
         /// measured against r_CL, which is 1 minus the significance level read at entry, so a
         /// level of 0.05 is printed as "Critical Val(0.95)".
         /// </summary>
         private void _GOF_WND_Normal_Results
            (double[] dataArray, double[] detectArray,
            out double[] xArray, out double[] yArray,
            out string[] legendArray)
        {
            bool derive_Shapiro_Wilk_Flag;
            double significance_Lev;
            // Records which test ran: 1 is the exact Shapiro-Wilk, 2 the approximate Shapiro-Wilk
            // and 3 Lilliefors. The legend switches read it to choose the array size and the line
            // layout, and 0 leaves the legend null.
            int style_Index = 0;

            int number_Obs;
            int complete_Data_Count,
                number_NDs;

            double[] fixed_Detects_Array,
                     complete_Data_Array;

            // Only r_Approx_p_Val gets an initial value, NaN. The Lilliefors branches never assign
            // it, so in those branches the NaN fallback ends with an empty conclusion and the
            // p-value line prints a NaN value.
            double r_Intercept,
                   r_Slope,
                   r_Corr_Coeff,
                   r_CL,
                   n_Mean,
                   n_SD,
                   r_Min,
                   r_Percent_NDs,
                   max_ND,
                   r_Approx_p_Val = double.NaN;

            // test holds the statistic from Derive_Shapiro_Wilk or from the Lilliefors test,
            // depending on the branch. exact_Test and Exact_Crit hold the exact Shapiro-Wilk
            // statistic or the Lilliefors statistic and the tabulated critical value.
            double test;
            double exact_Test;
            double Exact_Crit;

            string n_Detects_Str,
                   number_NDs_Str,
                   percent_NDs_Str,
                   test_Name_Str,
                   critical_Str,
                   test_Value_Str,
                   conclusion_Str;

            // The unboxing casts require varValTable to hold a boxed double and a boxed bool under
            // these keys. Anything else makes the cast throw before any output is assigned.
            significance_Lev = (double)varValTable[(object)VAR.d_GOF_WND_EXCLUDE_NDS_Normal_CC];
            derive_Shapiro_Wilk_Flag = (bool)varValTable[(object)VAR.b_GOF_WND_EXCLUDE_NDS_Normal_SW_TEST];
            r_CL = 1.0d - significance_Lev;

            // The count taken from the raw dataArray sizes the two fixed arrays built from it.
            // From here on, the fixed data array and the fixed detect array are always passed
            // together as a pair.
            complete_Data_Count = PStat.calc_Number_Observations(dataArray);
            complete_Data_Array = PStat.get_Data_Fix_Data_Array(complete_Data_Count, dataArray, detectArray);
            fixed_Detects_Array = PStat.get_Data_Fix_Detect_Array(complete_Data_Count, dataArray, detectArray);

            // The count is taken again from the fixed array, and it is this number_Obs, not
            // complete_Data_Count, that drives every later step.
            number_Obs = PStat.calc_Number_Observations(complete_Data_Array);
            number_NDs = NDStat.get_Nondetect_Count(number_Obs, fixed_Detects_Array);

            // max_ND is computed only when at least one nondetect exists; otherwise it stays NaN.
            // It only shows up as the "Max DL" line of the censored legend.
            if (number_NDs > 0)
            {
                max_ND = NDStat.calc_Maximum_Nondetect(number_Obs, complete_Data_Array, fixed_Detects_Array);
            }
            else
            {
                max_ND = double.NaN;
            }

            // legendArray is set to null up front so that the early return below leaves the out
            // parameter assigned.
            legendArray = null;

            // Rejected data stops here with both plot arrays and the legend null, and callers must
            // handle the nulls. The string assignments before the return only touch locals.
            if (Test.Not_Valid_Normal_Data_With_NDS(number_Obs, complete_Data_Array, fixed_Detects_Array))
            {
                xArray = null;
                yArray = null;

                r_Percent_NDs = 0.0d;

                n_Detects_Str = number_NDs_Str = "N/A";

                percent_NDs_Str = test_Name_Str = critical_Str = test_Value_Str =
                                        conclusion_Str = "N/A";

                return;
            }

            // Only samples with more than two observations and no nondetects take this full-data
            // path. A sample without nondetects but with at most two values falls through to the
            // censored section below, despite the comment there.
            if ((number_Obs > 2) && (number_NDs == 0))
            {
                // The full Q-Q arrays cover every observation. The slope, intercept and
                // correlation are then fitted to yArray, not to the raw data.
                xArray = GOF.get_Full_QQ_Normal_X_Array(number_Obs);
                yArray = GOF.get_Full_QQ_Normal_Y_Array(number_Obs, complete_Data_Array);

                n_Mean = GStat.calc_Mean(number_Obs, complete_Data_Array);
                n_SD = GStat.calc_Standard_Deviation(number_Obs, n_Mean, complete_Data_Array);
                r_Min = GStat.calc_Minimum(number_Obs, complete_Data_Array);

                r_Slope = GOF.calc_Raw_QQ_Slope(number_Obs, yArray);
                r_Intercept = GOF.calc_Raw_QQ_Intercept(number_Obs, yArray);
                r_Corr_Coeff = GOF.calc_Raw_QQ_Correlation_Coefficient(number_Obs, yArray);

                // Exact test only when the switch is on and n is at most 50, so n = 50 takes this
                // branch and n = 51 goes to the approximate test.
                if (derive_Shapiro_Wilk_Flag && (number_Obs <= 50))
                {
                    style_Index = 1;

                    test_Name_Str = "Shapiro-Wilk Test";

                    // Derive_Shapiro_Wilk writes the approximate statistic into test and its
                    // p-value into r_Approx_p_Val. The exact statistic is computed separately, so
                    // the 12-line legend can show both values (index 7 and index 10).
                    GOF.Derive_Shapiro_Wilk(number_Obs, complete_Data_Array, out test, out r_Approx_p_Val);

                    Exact_Crit = GOF.calc_Shapiro_Wilk_Critical(number_Obs, significance_Lev);
                    exact_Test = GOF.calc_Shapiro_Wilk_Test(number_Obs, complete_Data_Array);

                    test_Value_Str = string.Concat("Exact Test Value = ", SForm.get_Format_F3_String(exact_Test));

                    r_CL = 1.0d - significance_Lev;
                    // A missing critical value is printed with three decimals, for example
                    // "Critical Val(0.950) = N/A". A present one uses two decimals: "Critical
                    // Val(0.95) = 0.929".
                    if (double.IsNaN(Exact_Crit))
                    {
                        critical_Str = string.Concat("Critical Val(", r_CL.ToString("F3"), ") = N/A");
                    }
                    else
                    {
                        critical_Str = string.Concat("Critical Val(", r_CL.ToString("F2"), ") = ",
                                            SForm.get_Format_F3_String(Exact_Crit));
                    }

                    // If either exact value is NaN, the verdict falls back to comparing the
                    // approximate p-value with r_CL. If that p-value is also NaN, the conclusion
                    // is left empty.
                    if ((double.IsNaN(exact_Test)) || (double.IsNaN(Exact_Crit)))
                    {
                        if (double.IsNaN(r_Approx_p_Val))
                        {
                            conclusion_Str = "";
                        }
                        else
                        {
                            if (r_Approx_p_Val >= r_CL)
                            {
                                conclusion_Str = "Data Appear Normal";
                            }
                            else
                            {
                                conclusion_Str = "Data Not Normal";
                            }
                        }
                    }
                    else
                    {
                        // For Shapiro-Wilk a statistic at or above the critical value passes. For
                        // example, W = 0.951 against 0.929 gives "Data Appear Normal", and W =
                        // 0.900 gives "Data Not Normal".
                        if (exact_Test >= Exact_Crit)
                        {
                            conclusion_Str = "Data Appear Normal";
                        }
                        else
                        {
                            conclusion_Str = "Data Not Normal";
                        }
                    }
                }// Shapiro-Wilk Test for n <= 50.
                else
                {
                    // Reached with the switch on and n from 51 to 2000, or with the switch off
                    // (which fails this test and drops to Lilliefors). n = 2001 and above also
                    // drops to Lilliefors.
                    if (derive_Shapiro_Wilk_Flag && (number_Obs < 2001))
                    {
                        style_Index = 2;

                        test_Name_Str = "Shapiro-Wilk Test";

                        GOF.Derive_Shapiro_Wilk(number_Obs, complete_Data_Array, out test, out r_Approx_p_Val);

                        test_Value_Str = string.Concat("Approx. Test Value = ", SForm.get_Format_F3_String(test));
                        // In this style critical_Str holds p-value text rather than a critical
                        // value. The case 2 legend prints the p-value through its own line and
                        // never uses critical_Str.
                        critical_Str = string.Concat("p-Value = ", SForm.get_Format_F3_String(r_Approx_p_Val));

                        if (double.IsNaN(r_Approx_p_Val))
                        {
                            conclusion_Str = "";
                        }
                        else
                        {
                            if (r_Approx_p_Val >= r_CL)
                            {
                                conclusion_Str = "Data Appear Normal";
                            }
                            else
                            {
                                conclusion_Str = "Data Not Normal";
                            }
                        }
                     }// From 2001, don't use Shapiro-Wilk Test, use Lilliefors Test.
                    else
                    {
                        // Lilliefors runs whenever the switch is off, whatever n is, and also when
                        // n is 2001 or more.
                        style_Index = 3;

                        test_Name_Str = "Lilliefors Test";

                        Exact_Crit = GOF.calc_Lilliefors_Critical(number_Obs, significance_Lev);
                        test = GOF.calc_Lilliefors_Test(number_Obs, complete_Data_Array);

                        test_Value_Str = string.Concat("Test Value = ", SForm.get_Format_F3_String(test));

                        if (double.IsNaN(Exact_Crit))
                        {
                            critical_Str = string.Concat("Critical Val(", r_CL.ToString("F3"), ") = N/A");
                        }
                        else
                        {
                            critical_Str = string.Concat("Critical Val(", r_CL.ToString("F2"), ") = ",
                                          SForm.get_Format_F3_String(Exact_Crit));
                        }

                        if ((double.IsNaN(test)) || (double.IsNaN(Exact_Crit)))
                        {
                            if (double.IsNaN(r_Approx_p_Val))
                            {
                                conclusion_Str = "";
                            }
                            else
                            {
                                if (r_Approx_p_Val >= r_CL)
                                {
                                    conclusion_Str = "Data Appear Normal";
                                }
                                else
                                {
                                    conclusion_Str = "Data Not Normal";
                                }
                            }
                        }
                        else
                        {
                            // The comparison is reversed from Shapiro-Wilk: a Lilliefors statistic
                            // at or below the critical value passes. For example, 0.12 against
                            // 0.16 gives "Data Appear Normal".
                            if (Exact_Crit >= test)
                            {
                                conclusion_Str = "Data Appear Normal";
                            }
                            else
                            {
                                conclusion_Str = "Data Not Normal";
                            }
                        }
                    }
                }

                // Each style has a fixed legend layout. The first six lines (n, mean, Sd, slope,
                // intercept, R) are the same in every style, and later lines differ by the test.
                switch (style_Index)
                {
                    case 1:
                        {
                            // Twelve lines. Index 7 shows the exact statistic and index 10 shows
                            // the approximate one still held in test from Derive_Shapiro_Wilk.
                            legendArray = new string[12];

                            legendArray[0] = string.Concat("n = ", number_Obs.ToString());
                            legendArray[1] = string.Concat("Mean = ", SForm.get_String(false, n_Mean).Trim());
                            legendArray[2] = string.Concat("Sd = ", SForm.get_String(false, n_SD).Trim());
                            legendArray[3] = string.Concat("Slope = ", SForm.get_String(false, r_Slope).Trim());
                            legendArray[4] = string.Concat("Intercept = ", SForm.get_String(false, r_Intercept).Trim());
                            legendArray[5] = string.Concat("Correlation, R = ", SForm.get_String(false, r_Corr_Coeff).Trim());
                            legendArray[6] = test_Name_Str;
                            legendArray[7] = test_Value_Str;
                            legendArray[8] = critical_Str;
                            legendArray[9] = conclusion_Str;
                            legendArray[10] = string.Concat("Approx. Test Value = ", SForm.get_Format_F3_String(test));
                            legendArray[11] = string.Concat("p-Value = ", SForm.get_String(false, r_Approx_p_Val).Trim());
                        }// Shapiro-Wilk Test for n <= 50.
                        break;

                    case 2:
                        {
                            // Ten lines with no critical-value line, because critical_Str already
                            // carries the p-value for this style.
                            legendArray = new string[10];

                            legendArray[0] = string.Concat("n = ", number_Obs.ToString());
                            legendArray[1] = string.Concat("Mean = ", SForm.get_String(false, n_Mean).Trim());
                            legendArray[2] = string.Concat("Sd = ", SForm.get_String(false, n_SD).Trim());
                            legendArray[3] = string.Concat("Slope = ", SForm.get_String(false, r_Slope).Trim());
                            legendArray[4] = string.Concat("Intercept = ", SForm.get_String(false, r_Intercept).Trim());
                            legendArray[5] = string.Concat("Correlation, R = ", SForm.get_String(false, r_Corr_Coeff).Trim());
                            legendArray[6] = test_Name_Str;
                            legendArray[7] = test_Value_Str;
                            legendArray[8] = string.Concat("p-Value = ", SForm.get_String(false, r_Approx_p_Val).Trim());
                            legendArray[9] = conclusion_Str;
                        }// Approximate Shapiro-Wilk Test for n up to 2000.
                        break;

                    case 3:
                        {
                            // Eleven lines. The p-value at index 9 comes from r_Approx_p_Val,
                            // which no Lilliefors branch assigns, so it prints whatever
                            // SForm.get_String makes of NaN.
                            legendArray = new string[11];

                            legendArray[0] = string.Concat("n = ", number_Obs.ToString());
                            legendArray[1] = string.Concat("Mean = ", SForm.get_String(false, n_Mean).Trim());
                            legendArray[2] = string.Concat("Sd = ", SForm.get_String(false, n_SD).Trim());
                            legendArray[3] = string.Concat("Slope = ", SForm.get_String(false, r_Slope).Trim());
                            legendArray[4] = string.Concat("Intercept = ", SForm.get_String(false, r_Intercept).Trim());
                            legendArray[5] = string.Concat("Correlation, R = ", SForm.get_String(false, r_Corr_Coeff).Trim());
                            legendArray[6] = test_Name_Str;
                            legendArray[7] = test_Value_Str;
                            legendArray[8] = critical_Str;
                            legendArray[9] = string.Concat("p-Value = ", SForm.get_String(false, r_Approx_p_Val).Trim());
                            legendArray[10] = conclusion_Str;
                        }// Lilliefors Test.
                        break;

                    default:
                        {
                            legendArray = null;
                        }
                        break;

                }// switch - builds legend array, according to the test
                 // that was executed.

                return;
            }// n_above_2 and no_NDs

            // From this point on, assume that there are nondetects.
            if (Test.can_Plot_Censored_Normal_QQ(number_Obs, complete_Data_Array, fixed_Detects_Array))
            {
                // Censored Q-Q arrays are built from the full fixed data and its detect flags.
                // xArray is read with a count of its own, which can differ from number_Obs.
                xArray = GOF.get_WND_QQ_Normal_X_Array(number_Obs, complete_Data_Array, fixed_Detects_Array);
                yArray = GOF.get_WND_QQ_Normal_Y_Array(number_Obs, complete_Data_Array, fixed_Detects_Array);

                int x_Count = PStat.calc_Number_Observations(xArray);
                double x_max = xArray[x_Count - 1];

                // The tests and fit statistics in this section use the detected values only. Their
                // count replaces complete_Data_Count and later gives the nondetect count by
                // subtraction.
                double[] detect_Array = NDStat.get_Detection_Array(number_Obs, complete_Data_Array, fixed_Detects_Array);

                complete_Data_Count = PStat.calc_Number_Observations(detect_Array);

                // The detects are sorted in place over index range 0 to count-1 before the QQ
                // slope, intercept and correlation calls. In the no-nondetect path those calls
                // receive the Q-Q y-values instead.
                Sort.bobsort(detect_Array, 0, complete_Data_Count - 1);

                n_Mean = GStat.calc_Mean(complete_Data_Count, detect_Array);
                n_SD = GStat.calc_Standard_Deviation(complete_Data_Count, n_Mean, detect_Array);

                r_Slope = GOF.calc_Raw_QQ_Slope(complete_Data_Count, detect_Array);
                r_Intercept = GOF.calc_Raw_QQ_Intercept(complete_Data_Count, detect_Array);
                r_Corr_Coeff = GOF.calc_Raw_QQ_Correlation_Coefficient(complete_Data_Count, detect_Array);

                // The style choice here uses the detect count, not number_Obs. For example, 60
                // observations with 40 detects still gets the exact test.
                if (derive_Shapiro_Wilk_Flag && (complete_Data_Count <= 50))
                {
                    style_Index = 1;

                    Exact_Crit = GOF.calc_Shapiro_Wilk_Critical(complete_Data_Count, significance_Lev);
                    test = GOF.calc_Shapiro_Wilk_Test(complete_Data_Count, detect_Array);

                    test_Name_Str = "Shapiro-Wilk Test";

                    test_Value_Str = string.Concat("Exact Test Value = ", SForm.get_Format_F3_String(test));

                    r_CL = 1.0d - significance_Lev;
                    if (double.IsNaN(Exact_Crit))
                    {
                        critical_Str = string.Concat("Critical Val(", r_CL.ToString("F3"),
                                        ") = N/A");
                    }
                    else
                    {
                        critical_Str = string.Concat("Critical Val(", r_CL.ToString("F2"),
                                        ") = ", SForm.get_Format_F3_String(Exact_Crit));
                    }

                    // Unlike the uncensored path, there is no p-value fallback here: a NaN exact
                    // statistic or critical value just leaves the conclusion empty.
                    if ((double.IsNaN(Exact_Crit)) || (double.IsNaN(test)))
                    {
                        conclusion_Str = "";
                    }
                    else
                    {
                        if (test >= Exact_Crit)
                        {
                            conclusion_Str = "Data Appear Normal";
                        }
                        else
                        {
                            conclusion_Str = "Data Not Normal";
                        }
                    }

                    // This call must stay after test_Value_Str is built. It overwrites test with
                    // the approximate statistic, which the legend prints at index 14 next to its
                    // p-value.
                    GOF.Derive_Shapiro_Wilk(complete_Data_Count, detect_Array, out test, out r_Approx_p_Val);

                }// Shapiro-Wilk Test for detections with n <= 50.
                else
                {
                    // Same thresholds as the uncensored path, but based on the detect count: 51 to
                    // 2000 detects with the switch on.
                    if (derive_Shapiro_Wilk_Flag && (complete_Data_Count < 2001))
                    {
                        style_Index = 2;

                        test_Name_Str = "Shapiro-Wilk Test";
                        GOF.Derive_Shapiro_Wilk(complete_Data_Count, detect_Array, out test, out r_Approx_p_Val);

                        test_Value_Str = string.Concat("Approx. Test Value = ", SForm.get_Format_F3_String(test));
                        critical_Str = string.Concat("p-Value = ", SForm.get_Format_F3_String(r_Approx_p_Val));

                        if (double.IsNaN(r_Approx_p_Val))
                        {
                            conclusion_Str = "";
                        }
                        else
                        {
                            if (r_Approx_p_Val >= r_CL)
                            {
                                conclusion_Str = "Data Appear Normal";
                            }
                            else
                            {
                                conclusion_Str = "Data Not Normal";
                            }
                        }
                    }// For n >= 2001, don't use none SW tests, use Lilliefors Test.
                    else
                    {
                        style_Index = 3;

                        test_Name_Str = "Lilliefors Test";

                        // Lilliefors on the detects when the switch is off or there are 2001 or
                        // more detects. A NaN on either side leaves an empty conclusion.
                        Exact_Crit = GOF.calc_Lilliefors_Critical(complete_Data_Count, significance_Lev);
                        test = GOF.calc_Lilliefors_Test(complete_Data_Count, detect_Array);

                        test_Value_Str = string.Concat("Test Value = ", SForm.get_Format_F3_String(test));

                        r_CL = 1.0d - significance_Lev;
                        if (double.IsNaN(Exact_Crit))
                        {
                            critical_Str = string.Concat("Critical Val(", r_CL.ToString("F3"),
                                    ") = N/A");
                        }
                        else
                        {
                            critical_Str = string.Concat("Critical Val(", r_CL.ToString("F2"),
                                    ") = ", SForm.get_Format_F3_String(Exact_Crit));
                        }

                        if ((double.IsNaN(Exact_Crit)) || (double.IsNaN(test)))
                        {
                            conclusion_Str = "";
                        }
                        else
                        {
                            // As above, a Lilliefors statistic at or below the critical value
                            // passes.
                            if (Exact_Crit >= test)
                            {
                                conclusion_Str = "Data Appear Normal";
                            }
                            else
                            {
                                conclusion_Str = "Data Not Normal";
                            }
                        }
                    }// For n >= 2001, don't use none SW tests, use Lilliefors Test.
                }

                n_Detects_Str = string.Concat("N = ", complete_Data_Count.ToString());
                // The nondetect count is derived again as total minus detects. For example, 20
                // observations with 15 detects gives 5 nondetects, 25.0 percent, printed as
                // "Percent NDs = 25%" by the F0 format.
                number_NDs = number_Obs - complete_Data_Count;
                r_Percent_NDs = 100.0d * number_NDs / number_Obs;
                percent_NDs_Str = string.Concat("Percent NDs = ", r_Percent_NDs.ToString("F0"),
                                              "%");
                number_NDs_Str = string.Concat("Number of NDs = ", number_NDs.ToString());

                switch (style_Index)
                {
                    case 1:
                        {
                            // The legend gets a trailing "Distribution Test Suspect" line unless
                            // nondetects are under 50 percent and there are at least 10
                            // observations. For example, 10 observations with 5 nondetects is
                            // exactly 50 percent and gets the extra line.
                            if ((r_Percent_NDs < 50) && (number_Obs > 9))
                            {
                                // Sixteen lines normally and seventeen with the suspect flag. The
                                // flag is written into the last slot before the shared lines are
                                // filled.
                                legendArray = new string[16];
                            }
                            else
                            {
                                legendArray = new string[17];
                                legendArray[16] = "Distribution Test Suspect";
                            }

                            legendArray[0] = string.Concat("Total Number of Data = ", number_Obs.ToString());
                            legendArray[1] = number_NDs_Str;
                            legendArray[2] = string.Concat("Max DL = ", SForm.get_String(false, max_ND).Trim());
                            legendArray[3] = n_Detects_Str;
                            legendArray[4] = percent_NDs_Str;
                            legendArray[5] = string.Concat("Mean = ", SForm.get_String(false, n_Mean).Trim());
                            legendArray[6] = string.Concat("Sd = ", SForm.get_String(false, n_SD).Trim());
                            legendArray[7] = string.Concat("Slope = ", SForm.get_String(false, r_Slope).Trim());
                            legendArray[8] = string.Concat("Intercept = ", SForm.get_String(false, r_Intercept).Trim());
                            legendArray[9] = string.Concat("Correlation, R = ", SForm.get_String(false, r_Corr_Coeff).Trim());
                            legendArray[10] = test_Name_Str;
                            legendArray[11] = test_Value_Str;
                            legendArray[12] = critical_Str;
                            legendArray[13] = conclusion_Str;
                            // test now holds the approximate statistic from the
                            // Derive_Shapiro_Wilk call made after the exact test, while index 11
                            // keeps the exact value.
                            legendArray[14] = string.Concat("Approx. Test Value = ", SForm.get_Format_F3_String(test));
                            legendArray[15] = string.Concat("p-Value = ", SForm.get_String(false, r_Approx_p_Val).Trim());
                        }// Shapiro-Wilk Test for n <= 50.
                        break;

                    case 2:
                        {
                            // Fourteen or fifteen lines. Here too the p-value gets its own line
                            // and critical_Str is left out.
                            if ((r_Percent_NDs < 50) && (number_Obs > 9))
                            {
                                legendArray = new string[14];
                            }
                            else
                            {
                                legendArray = new string[15];
                                legendArray[14] = "Distribution Test Suspect";
                            }

                            legendArray[0] = string.Concat("Total Number of Data = ", number_Obs.ToString());
                            legendArray[1] = number_NDs_Str;
                            legendArray[2] = string.Concat("Max DL = ", SForm.get_String(false, max_ND).Trim());
                            legendArray[3] = n_Detects_Str;
                            legendArray[4] = percent_NDs_Str;
                            legendArray[5] = string.Concat("Mean = ", SForm.get_String(false, n_Mean).Trim());
                            legendArray[6] = string.Concat("Sd = ", SForm.get_String(false, n_SD).Trim());
                            legendArray[7] = string.Concat("Slope = ", SForm.get_String(false, r_Slope).Trim());
                            legendArray[8] = string.Concat("Intercept = ", SForm.get_String(false, r_Intercept).Trim());
                            legendArray[9] = string.Concat("Correlation, R = ", SForm.get_String(false, r_Corr_Coeff).Trim());
                            legendArray[10] = test_Name_Str;
                            legendArray[11] = test_Value_Str;
                            legendArray[12] = string.Concat("p-Value = ", SForm.get_String(false, r_Approx_p_Val).Trim());
                            legendArray[13] = conclusion_Str;
                        }// Approximate Shapiro-Wilk Test for n up to 2000.
                        break;

                    case 3:
                        {
                            // Fourteen or fifteen lines with the critical value and the conclusion
                            // but no p-value line.
                            if ((r_Percent_NDs < 50) && (number_Obs > 9))
                            {
                                legendArray = new string[14];
                            }
                            else
                            {
                                legendArray = new string[15];
                                legendArray[14] = "Distribution Test Suspect";
                            }

                            legendArray[0] = string.Concat("Total Number of Data = ", number_Obs.ToString());
                            legendArray[1] = number_NDs_Str;
                            legendArray[2] = string.Concat("Max DL = ", SForm.get_String(false, max_ND).Trim());
                            legendArray[3] = n_Detects_Str;
                            legendArray[4] = percent_NDs_Str;
                            legendArray[5] = string.Concat("Mean = ", SForm.get_String(false, n_Mean).Trim());
                            legendArray[6] = string.Concat("Sd = ", SForm.get_String(false, n_SD).Trim());
                            legendArray[7] = string.Concat("Slope = ", SForm.get_String(false, r_Slope).Trim());
                            legendArray[8] = string.Concat("Intercept = ", SForm.get_String(false, r_Intercept).Trim());
                            legendArray[9] = string.Concat("Correlation, R = ", SForm.get_String(false, r_Corr_Coeff).Trim());
                            legendArray[10] = test_Name_Str;
                            legendArray[11] = test_Value_Str;
                            legendArray[12] = critical_Str;
                            legendArray[13] = conclusion_Str;
                        }// From 2001 on, don't use SW Test, use Lilliefors Test.
                        break;

                    default:
                        {
                            legendArray = null;
                        }
                        break;

                }// switch.
            }// can_Plot_Censored_Normal_QQ - OK.
            else
            {
                xArray = null; // Not enough detects to plot a QQ plot.
                yArray = null;

                // This branch is reached when the censored Q-Q check fails. The percentage and the
                // strings are only set locally, and the caller just gets three null outputs.
                r_Percent_NDs = 100.0d;
                n_Detects_Str = percent_NDs_Str = number_NDs_Str = "N/A";
                test_Name_Str =
                test_Value_Str =
                critical_Str =
                conclusion_Str = "N/A";

                legendArray = null;
            }// can_Plot_Censored_Normal_QQ - Fails - not enough detects.

            // Every branch that reaches this point has assigned xArray, yArray and legendArray.
            return;
        }

        /// <summary>
        /// Lognormal counterpart of the normal method. It log-transforms the fixed data before
        /// plotting and testing, and its verdicts name lognormality. It follows the same config
        /// read, validation and style selection, but the no-nondetect path also requires the data
        /// to pass is_Log_Transformable, and the legend lines use different layouts and sizes.
        /// </summary>
        private void _GOF_WND_Lognormal_Results
            (double[] dataArray, double[] detectArray,
            out double[] xArray, out double[] yArray,
            out string[] legendArray)
        {
            bool derive_Shapiro_Wilk_Flag;
            double significance_Lev;
            int style_Index = 0;

            double r_Intercept,
                   r_Slope,
                   r_Corr_Coeff;
            // test and r_Approx_p_Val start as NaN because some branches print them without having
            // run the test that sets them.
            double r_Approx_p_Val = double.NaN;
            double test = double.NaN;
            double exact_Test;
            double Exact_Crit;

            double lX_Max;

            double n_Mean,
                   n_SD,
                   r_Percent_NDs,
                   r_CL;
            double[] complete_Data_Array,
                     fixed_Detects_Array;
            double[] temp_Array;

            double max_ND;
            int number_Obs,
                number_NDs,
                complete_Data_Count;

            string number_NDs_Str,
                   n_Detects_Str,
                   percent_NDs_Str,
                   mean_Str,
                   sd_Str,
                   slope_Str,
                   intercept_Str,
                   corr_Str,
                   test_Name_Str,
                   critical_Str,
                   test_Value_Str,
                   conclusion_Str;

            // Uses the Log configuration keys, which are separate from the normal method's keys,
            // so the two plots can use different levels and switches.
            significance_Lev = (double)varValTable[(object)VAR.d_GOF_WND_EXCLUDE_NDS_Log_CC];
            derive_Shapiro_Wilk_Flag = (bool)varValTable[(object)VAR.b_GOF_WND_EXCLUDE_NDS_Log_SW_TEST];
            r_CL = 1.0d - significance_Lev;

            complete_Data_Count = PStat.calc_Number_Observations(dataArray);
            complete_Data_Array = PStat.get_Data_Fix_Data_Array(complete_Data_Count, dataArray, detectArray);
            fixed_Detects_Array = PStat.get_Data_Fix_Detect_Array(complete_Data_Count, dataArray, detectArray);

            number_Obs = PStat.calc_Number_Observations(complete_Data_Array);
            number_NDs = NDStat.get_Nondetect_Count(number_Obs, fixed_Detects_Array);

            // legendArray is assigned before any exit, so the early return leaves it assigned.
            legendArray = null;

            if (number_NDs > 0)
            {
                max_ND = NDStat.calc_Maximum_Nondetect(number_Obs, complete_Data_Array,
                                                        fixed_Detects_Array);
            }
            else
            {
                max_ND = double.NaN;
            }

            // Rejected lognormal data returns null arrays and a null legend. The string
            // assignments only touch locals.
            if (Test.Not_Valid_Lognormal_Data_With_NDS(number_Obs, complete_Data_Array, fixed_Detects_Array))
            {
                xArray = null;
                yArray = null;

                r_Percent_NDs = 0.0d;

                corr_Str = intercept_Str = slope_Str = sd_Str =
                                       mean_Str = number_NDs_Str = n_Detects_Str = "N/A";

                conclusion_Str = test_Value_Str = critical_Str =
                                       test_Name_Str = percent_NDs_Str = "N/A";

                return;
            }

            // A sample without nondetects that fails is_Log_Transformable does not stop here. It
            // goes to the else branch, whose own transformability check also fails, and ends with
            // null outputs.
            if ((number_NDs == 0) && Test.is_Log_Transformable(number_Obs, complete_Data_Array))
            {
                // The mean and SD are taken from the logged values, so the legend reports
                // log-scale statistics.
                temp_Array = Transform.get_Log_Transformed_Array(number_Obs, complete_Data_Array);

                n_Mean = GStat.calc_Mean(number_Obs, temp_Array);
                n_SD = GStat.calc_Standard_Deviation(number_Obs, n_Mean, temp_Array);

                xArray = GOF.get_Full_QQ_Log_X_Array(number_Obs);
                yArray = GOF.get_Full_QQ_Log_Y_Array(number_Obs, temp_Array);

                // The Q-Q fit below runs on yArray over all number_Obs points, as in the normal
                // full-data path.
                lX_Max = xArray[number_Obs - 1];

                r_Slope = GOF.calc_Raw_QQ_Slope(number_Obs, yArray);
                r_Intercept = GOF.calc_Raw_QQ_Intercept(number_Obs, yArray);
                r_Corr_Coeff = GOF.calc_Raw_QQ_Correlation_Coefficient(number_Obs, yArray);

                // Same split as the normal method: exact Shapiro-Wilk up to 50 values when the
                // switch is on.
                if (derive_Shapiro_Wilk_Flag && (number_Obs <= 50))
                {
                    style_Index = 1;
                    Exact_Crit = GOF.calc_Shapiro_Wilk_Critical(number_Obs, significance_Lev);
                    exact_Test = GOF.calc_Shapiro_Wilk_Test(number_Obs, temp_Array);

                    test_Name_Str = "Shapiro-Wilk Test";
                    test_Value_Str = string.Concat("Exact Test Statistic = ", SForm.get_Format_F3_String(exact_Test));
                    GOF.Derive_Shapiro_Wilk(number_Obs, temp_Array, out test, out r_Approx_p_Val);

                    // When an exact value is NaN, the fallback compares the p-value with r_CL and
                    // uses the "Normal" wording. The regular comparison uses the "Lognormal"
                    // wording.
                    if ((double.IsNaN(exact_Test)) || (double.IsNaN(Exact_Crit)))

                    {
                        if (double.IsNaN(r_Approx_p_Val))
                        {
                            conclusion_Str = "";
                        }
                        else
                        {
                            if (r_Approx_p_Val >= r_CL)
                            {
                                conclusion_Str = "Data Appear Normal";
                            }
                            else
                            {
                                conclusion_Str = "Data Not Normal";
                            }
                        }
                    }
                    else
                    {
                        // For example, an exact statistic of 0.95 against a critical 0.93 gives
                        // "Data Appear Lognormal".
                        if (exact_Test >= Exact_Crit)
                        {
                            conclusion_Str = "Data Appear Lognormal";
                        }
                        else
                        {
                            conclusion_Str = "Data Not Lognormal";
                        }
                    }

                    // critical_Str is always built with two decimals here, even when Exact_Crit is
                    // NaN, unlike the normal method's "N/A" text.
                    critical_Str = string.Concat("Critical Value(", r_CL.ToString("F2"),
                                ") = ", SForm.get_Format_F3_String(Exact_Crit));

                }// Shapiro-Wilk Test for non-ND data.
                else
                {
                    if (derive_Shapiro_Wilk_Flag && (number_Obs < 2001))
                    {
                        style_Index = 2;
                        GOF.Derive_Shapiro_Wilk(number_Obs, temp_Array, out test, out r_Approx_p_Val);

                        test_Name_Str = "Shapiro-Wilk Test";
                        test_Value_Str = string.Concat("Approx. Test Value = ", SForm.get_Format_F3_String(test));
                        // As in the normal method, this style puts the p-value text into
                        // critical_Str, and the 9-line legend shows it in place of a critical
                        // value.
                        critical_Str = string.Concat("p-Value = ", SForm.get_Format_F3_String(r_Approx_p_Val));

                        if (double.IsNaN(r_Approx_p_Val))
                        {
                            conclusion_Str = "";
                        }
                        else
                        {
                            if (r_Approx_p_Val >= r_CL)
                            {
                                conclusion_Str = "Data Appear Normal";
                            }
                            else
                            {
                                conclusion_Str = "Data Not Normal";
                            }
                        }
                    }
                    else
                    {
                        style_Index = 3;
                        Exact_Crit = GOF.calc_Lilliefors_Critical(number_Obs, significance_Lev);

                        // Derive_Shapiro_Wilk must run before the Lilliefors statistic. It
                        // supplies the p-value for the NaN fallback, and its statistic in test is
                        // then overwritten by calc_Lilliefors_Test.
                        GOF.Derive_Shapiro_Wilk(number_Obs, temp_Array, out test, out r_Approx_p_Val);
                        test = GOF.calc_Lilliefors_Test(number_Obs, temp_Array);

                        test_Name_Str = "Lilliefors Test";
                        test_Value_Str = string.Concat("Test Statistic = ", SForm.get_Format_F3_String(test));

                        // If the Lilliefors statistic or critical value is NaN, the verdict falls
                        // back to the Shapiro-Wilk p-value from the call above.
                        if ((double.IsNaN(test)) || (double.IsNaN(Exact_Crit)))
                        {
                            if (double.IsNaN(r_Approx_p_Val))
                            {
                                conclusion_Str = "";
                            }
                            else
                            {
                                if (r_Approx_p_Val >= r_CL)
                                {
                                    conclusion_Str = "Data Appear Normal";
                                }
                                else
                                {
                                    conclusion_Str = "Data Not Normal";
                                }
                            }
                        }
                        else
                        {
                            // A Lilliefors statistic at or below the critical value passes. For
                            // example, 0.10 against 0.14 gives "Data Appear Lognormal".
                            if (Exact_Crit >= test)
                            {
                                conclusion_Str = "Data Appear Lognormal";
                            }
                            else
                            {
                                conclusion_Str = "Data Not Lognormal";
                            }
                        }

                        r_CL = 1.0d - significance_Lev;
                        critical_Str = string.Concat("Critical Value(", r_CL.ToString("F2"),
                                   ") = ", SForm.get_Format_F3_String(Exact_Crit));
                    }
                }// Lilliefors Test for non-ND data.

                // With no nondetects the counts are fixed at zero, so the percentage always prints
                // "Percent NDs = 0%".
                n_Detects_Str = string.Concat("N = ", number_Obs.ToString());
                number_NDs = 0;
                r_Percent_NDs = 0;
                number_NDs_Str = string.Concat("Number of NDs = ", number_NDs.ToString());
                percent_NDs_Str = string.Concat("Percent NDs = ", r_Percent_NDs.ToString("F0"),
                               "%");

                // These use plain F4 formatting under the current culture, so 1.23456 prints as
                // "1.2346". The censored legend formats the same values through SForm.get_String
                // instead.
                mean_Str = string.Concat("Mean = ", n_Mean.ToString("F4"));
                sd_Str = string.Concat("Sd = ", n_SD.ToString("F4"));
                slope_Str = string.Concat("Slope = ", r_Slope.ToString("F4"));
                intercept_Str = string.Concat("Intercept = ", r_Intercept.ToString("F4"));
                corr_Str = string.Concat("Correlation, R = ", r_Corr_Coeff.ToString("F4"));

                // Legend sizes for the no-nondetect lognormal case are 12, 9 and 10 lines, by
                // style.
                switch (style_Index)
                {
                    case 1:
                        {
                            // Twelve lines: the exact statistic at index 7, and the approximate
                            // statistic and p-value at indexes 10 and 11.
                            legendArray = new string[12];

                            legendArray[0] = string.Concat("n = ", number_Obs.ToString());
                            legendArray[1] = mean_Str;
                            legendArray[2] = sd_Str;
                            legendArray[3] = slope_Str;
                            legendArray[4] = intercept_Str;
                            legendArray[5] = corr_Str;
                            legendArray[6] = test_Name_Str;
                            legendArray[7] = test_Value_Str;
                            legendArray[8] = critical_Str;
                            legendArray[9] = conclusion_Str;
                            legendArray[10] = string.Concat("Approx. Test Value = ", SForm.get_Format_F3_String(test));
                            legendArray[11] = string.Concat("p-Value = ", SForm.get_String(false, r_Approx_p_Val).Trim());
                        }// Switch
                        break;

                    case 2:
                        {
                            // Nine lines with no conclusion line. Index 8 is critical_Str, which
                            // holds the p-value in this style.
                            legendArray = new string[9];

                            legendArray[0] = string.Concat("n = ", number_Obs.ToString());
                            legendArray[1] = mean_Str;
                            legendArray[2] = sd_Str;
                            legendArray[3] = slope_Str;
                            legendArray[4] = intercept_Str;
                            legendArray[5] = corr_Str;
                            legendArray[6] = test_Name_Str;
                            legendArray[7] = test_Value_Str;
                            legendArray[8] = critical_Str;
                        }// Switch
                        break;

                    case 3:
                        {
                            // Ten lines ending with the critical value and the conclusion. No
                            // p-value line is shown, although one was computed.
                            legendArray = new string[10];

                            legendArray[0] = string.Concat("n = ", number_Obs.ToString());
                            legendArray[1] = mean_Str;
                            legendArray[2] = sd_Str;
                            legendArray[3] = slope_Str;
                            legendArray[4] = intercept_Str;
                            legendArray[5] = corr_Str;
                            legendArray[6] = test_Name_Str;
                            legendArray[7] = test_Value_Str;
                            legendArray[8] = critical_Str;
                            legendArray[9] = conclusion_Str;
                        }// Switch
                        break;

                    default:
                        {
                            legendArray = null;
                        }// Switch
                        break;

                }// switch.
            }// End .- No NDs and Log Transformable.
            else
            {
                // Censored lognormal path: the data must be log transformable and the censored log
                // Q-Q check must pass. Otherwise the else branch returns null outputs.
                if (Test.is_Log_Transformable(number_Obs, complete_Data_Array) &&
                    Test.can_Plot_Censored_Log_QQ(number_Obs, complete_Data_Array, fixed_Detects_Array))
                {
                    // The whole fixed array, nondetects included, is logged. The WND log Q-Q calls
                    // then use the detect flags to choose the points.
                    temp_Array = Transform.get_Log_Transformed_Array(number_Obs, complete_Data_Array);

                    xArray = GOF.get_WND_QQ_Log_X_Array(number_Obs, temp_Array, fixed_Detects_Array);
                    yArray = GOF.get_WND_QQ_Log_Y_Array(number_Obs, temp_Array, fixed_Detects_Array);

                    // x_Count, the number of plotted points, serves as the sample size for every
                    // test and for the nondetect count below.
                    int x_Count = PStat.calc_Number_Observations(xArray);

                    lX_Max = xArray[x_Count - 1];

                    r_Slope = GOF.calc_Raw_QQ_Slope(x_Count, yArray);
                    r_Intercept = GOF.calc_Raw_QQ_Intercept(x_Count, yArray);
                    r_Corr_Coeff = GOF.calc_Raw_QQ_Correlation_Coefficient(x_Count, yArray);

                    // The mean and SD here come from the Q-Q y-values rather than from a separate
                    // detect array, as in the normal method.
                    n_Mean = GStat.calc_Mean(x_Count, yArray);
                    n_SD = GStat.calc_Standard_Deviation(x_Count, n_Mean, yArray);

                    // Style choice by the plotted-point count: exact Shapiro-Wilk for up to 50
                    // points when the switch is on.
                    if (derive_Shapiro_Wilk_Flag && (x_Count <= 50))
                    {
                        style_Index = 1;
                        Exact_Crit = GOF.calc_Shapiro_Wilk_Critical(x_Count, significance_Lev);
                        test = GOF.calc_Shapiro_Wilk_Test(x_Count, yArray);

                        test_Name_Str = "Shapiro-Wilk Test";
                        test_Value_Str = string.Concat("Exact Test Statistic = ", SForm.get_Format_F3_String(test));

                        // There is no NaN guard on this comparison. A NaN on either side makes the
                        // comparison false in C#, which yields "Data Not Lognormal".
                        if (test >= Exact_Crit)
                        {
                            conclusion_Str = "Data Appear Lognormal";
                        }
                        else
                        {
                            conclusion_Str = "Data Not Lognormal";
                        }

                        r_CL = 1.0d - significance_Lev;

                        critical_Str = string.Concat("Critical Value(", r_CL.ToString("F2"),
                                   ") = ", SForm.get_Format_F3_String(Exact_Crit));

                        // Runs after test_Value_Str is built. It replaces test with the
                        // approximate statistic shown at legend index 14 and sets the p-value for
                        // index 15.
                        GOF.Derive_Shapiro_Wilk(x_Count, yArray, out test, out r_Approx_p_Val);


                    }// Censored observations - so use Exact - Shapiro-Wilk.
                    else
                    {
                        if (derive_Shapiro_Wilk_Flag && (x_Count < 2001))
                        {
                            style_Index = 2;
                            test_Name_Str = "Shapiro-Wilk Test";
                            GOF.Derive_Shapiro_Wilk(x_Count, yArray, out test, out r_Approx_p_Val);

                            test_Value_Str = string.Concat("Approx. Test Value = ", SForm.get_Format_F3_String(test));
                            critical_Str = string.Concat("p-Value = ", SForm.get_Format_F3_String(r_Approx_p_Val));
                            // In this style the conclusion is always empty, and the 13- or 14-line
                            // legend has no conclusion line.
                            conclusion_Str = "";
                        }
                        else
                        {
                            style_Index = 3;

                            Exact_Crit = GOF.calc_Lilliefors_Critical(x_Count, significance_Lev);
                            test = GOF.calc_Lilliefors_Test(x_Count, yArray);

                            test_Name_Str = "Lilliefors Test";
                            test_Value_Str = string.Concat("Test Statistic = ", SForm.get_Format_F3_String(test));

                            // No NaN guard here either: a NaN statistic or critical value gives
                            // "Data Not Lognormal".
                            if (Exact_Crit >= test)
                            {
                                conclusion_Str = "Data Appear Lognormal";
                            }
                            else
                            {
                                conclusion_Str = "Data Not Lognormal";
                            }

                            r_CL = 1.0d - significance_Lev;
                            critical_Str = string.Concat("Critical Value(", r_CL.ToString("F2"),
                                  ") = ", SForm.get_Format_F3_String(Exact_Crit));
                        }// Lilliefors Test for censored log data.
                    }

                    n_Detects_Str = string.Concat("N = ", x_Count.ToString());
                    // For example, 25 observations with 18 plotted points gives 7 nondetects and
                    // 28.0 percent, printed as "Percent NDs = 28%".
                    number_NDs = number_Obs - x_Count;
                    r_Percent_NDs = 100.0d * number_NDs / number_Obs;

                    number_NDs_Str = string.Concat("Number of NDs = ", number_NDs.ToString());
                    percent_NDs_Str = string.Concat("Percent NDs = ", r_Percent_NDs.ToString("F0"),
                                  "%");

                    mean_Str = string.Concat("Mean = ", n_Mean.ToString("F4"));
                    sd_Str = string.Concat("Sd = ", n_SD.ToString("F4"));
                    slope_Str = string.Concat("Slope = ", r_Slope.ToString("F4"));
                    intercept_Str = string.Concat("Intercept = ", r_Intercept.ToString("F4"));
                    corr_Str = string.Concat("Correlation, R = ", r_Corr_Coeff.ToString("F4"));

                    // Legend sizes here are 16, 13 and 14 lines by style, with one more line for
                    // "Distribution Test Suspect".
                    switch (style_Index)
                    {
                        case 1:
                            {
                                // The same suspect rule as the normal method: the flag is added
                                // unless nondetects are under 50 percent and there are at least 10
                                // observations.
                                if ((r_Percent_NDs < 50) && (number_Obs > 9))
                                {
                                    legendArray = new string[16];
                                }
                                else
                                {
                                    legendArray = new string[17];
                                    legendArray[16] = "Distribution Test Suspect";
                                }

                                legendArray[0] = string.Concat("Total Number of Data = ", number_Obs.ToString());
                                legendArray[1] = number_NDs_Str;
                                legendArray[2] = string.Concat("Max DL = ", SForm.get_String(false, max_ND).Trim());
                                legendArray[3] = n_Detects_Str;
                                legendArray[4] = percent_NDs_Str;
                                legendArray[5] = string.Concat("Mean = ", SForm.get_String(false, n_Mean).Trim());
                                legendArray[6] = string.Concat("Sd = ", SForm.get_String(false, n_SD).Trim());
                                legendArray[7] = string.Concat("Slope = ", SForm.get_String(false, r_Slope).Trim());
                                legendArray[8] = string.Concat("Intercept = ", SForm.get_String(false, r_Intercept).Trim());
                                legendArray[9] = string.Concat("Correlation, R = ", SForm.get_String(false, r_Corr_Coeff).Trim());
                                legendArray[10] = test_Name_Str;
                                legendArray[11] = test_Value_Str;
                                legendArray[12] = critical_Str;
                                legendArray[13] = conclusion_Str;
                                legendArray[14] = string.Concat("Approx. Test Value = ", SForm.get_Format_F3_String(test));
                                legendArray[15] = string.Concat("p-Value = ", SForm.get_String(false, r_Approx_p_Val).Trim());
                            }// Switch
                            break;

                        case 2:
                            {
                                if ((r_Percent_NDs < 50) && (number_Obs > 9))
                                {
                                    // Thirteen lines, or fourteen with the flag. Index 12 is
                                    // critical_Str, which carries the p-value, and there is no
                                    // conclusion line.
                                    legendArray = new string[13];
                                }
                                else
                                {
                                    legendArray = new string[14];
                                    legendArray[13] = "Distribution Test Suspect";
                                }

                                legendArray[0] = string.Concat("Total Number of Data = ", number_Obs.ToString());
                                legendArray[1] = number_NDs_Str;
                                legendArray[2] = string.Concat("Max DL = ", SForm.get_String(false, max_ND).Trim());
                                legendArray[3] = n_Detects_Str;
                                legendArray[4] = percent_NDs_Str;
                                legendArray[5] = string.Concat("Mean = ", SForm.get_String(false, n_Mean).Trim());
                                legendArray[6] = string.Concat("Sd = ", SForm.get_String(false, n_SD).Trim());
                                legendArray[7] = string.Concat("Slope = ", SForm.get_String(false, r_Slope).Trim());
                                legendArray[8] = string.Concat("Intercept = ", SForm.get_String(false, r_Intercept).Trim());
                                legendArray[9] = string.Concat("Correlation, R = ", SForm.get_String(false, r_Corr_Coeff).Trim());
                                legendArray[10] = test_Name_Str;
                                legendArray[11] = test_Value_Str;
                                legendArray[12] = critical_Str;
                            }// Switch
                            break;

                        case 3:
                            {
                                // Fourteen lines, or fifteen with the flag, ending with the
                                // Lilliefors critical value and the conclusion.
                                if ((r_Percent_NDs < 50) && (number_Obs > 9))
                                {
                                    legendArray = new string[14];
                                }
                                else
                                {
                                    legendArray = new string[15];
                                    legendArray[14] = "Distribution Test Suspect";
                                }

                                legendArray[0] = string.Concat("Total Number of Data = ", number_Obs.ToString());
                                legendArray[1] = number_NDs_Str;
                                legendArray[2] = string.Concat("Max DL = ", SForm.get_String(false, max_ND).Trim());
                                legendArray[3] = n_Detects_Str;
                                legendArray[4] = percent_NDs_Str;
                                legendArray[5] = string.Concat("Mean = ", SForm.get_String(false, n_Mean).Trim());
                                legendArray[6] = string.Concat("Sd = ", SForm.get_String(false, n_SD).Trim());
                                legendArray[7] = string.Concat("Slope = ", SForm.get_String(false, r_Slope).Trim());
                                legendArray[8] = string.Concat("Intercept = ", SForm.get_String(false, r_Intercept).Trim());
                                legendArray[9] = string.Concat("Correlation, R = ", SForm.get_String(false, r_Corr_Coeff).Trim());
                                legendArray[10] = test_Name_Str;
                                legendArray[11] = test_Value_Str;
                                legendArray[12] = critical_Str;
                                legendArray[13] = conclusion_Str;
                            }// Switch
                            break;

                        default:
                            {
                                legendArray = null;
                            }// Switch
                            break;
                    }// switch.
                }// Log transformable and enough detects for Log Q-Q.
                else
                {
                    // Reached when the data cannot be logged or the censored log Q-Q check fails.
                    // All three outputs are null, and the strings only touch locals.
                    xArray = null;
                    yArray = null;

                    r_Percent_NDs = 0.0d;
                    corr_Str = intercept_Str = slope_Str = sd_Str =
                                       mean_Str = number_NDs_Str = n_Detects_Str = "N/A";
                    conclusion_Str = test_Value_Str = critical_Str =
                                       test_Name_Str = percent_NDs_Str = "N/A";

                    legendArray = null;
                }// Not log transformable or not enough detects for Log Q-Q.
            }// Else - Not No NDs.

            // All three out parameters are assigned on every path that reaches this return.
            return;
        }
    }
}
