/*
 * Writes formatted report output for one-sample hypothesis tests on data that contains nondetects.
 * The sign-test body reads its options from varValTable and strips missing observations. It then
 * computes raw and detect statistics and counts values against the action level, picks a p-value
 * routine by form code, and prints statistics, hypotheses and a conclusion through an
 * IOutputFormatter. The WSR entry method opens an output window and prints a header of the
 * selected options. It fetches data through dal and hands each group, the single selected column
 * or the ISM data to the WSR body routine. Print calls share small mutable row buffers, so a color
 * or alignment set for one line stays in force until it is changed again.
 */
using System.Drawing;
using ProLib;

namespace LorriRa {
    public partial class Formatter {
        /// <summary>
        ///     Perform Hypothesis Test body.
        /// </summary>
        private void HT_SS_With_NDs_Sign_Test_Body(IOutputFormatter outputF, string siteName, double[] raw_site_data, double[] raw_site_detects) {
            // Each cast unboxes a varValTable entry, so an entry stored as a different type throws
            // InvalidCastException here. Only the SIGN keys are read by this body.
            var b_FULL_PRECISION = (bool)varValTable[VAR.b_FULL_PRECISION];
            var d_CC = (double)varValTable[VAR.d_HT_SS_WND_SIGN_CC];
            var comp_Limit = (double)varValTable[VAR.d_HT_SS_WND_SIGN_COMPLIMIT];
            var diff = (double)varValTable[VAR.d_HT_SS_WND_SIGN_SUBDIFF];
            var form_code = (int)varValTable[VAR.i_HT_SS_WND_SIGN_FORM_CODE];
            bool nullHypothesis_NotRejected = false;

            // Significance level from the confidence coefficient, for example 0.95 gives an alpha
            // of about 0.05.
            double alpha = 1.0 - d_CC;

            double min_ND, min_D, max_ND, max_D, ND_Percent, Site_Sd, Site_Mean;
            double pvalue = double.NaN, testNum = double.NaN;
            int no_UNDs_count, no_Detects_count, no_NDs_count, distinct_data_points_count, discardedObs;

            var raw_count_obs = PStat.calc_Number_Observations(raw_site_data);
            // Missing observations are counted from the raw arrays, before any filtering, and are
            // reported only when the count is above zero.
            no_UNDs_count = PStat.get_No_Observation_Count(raw_count_obs, raw_site_data);

            // Get Detects array
            var data_array_noMissing = PStat.get_Data_Fix_Data_Array(raw_count_obs, raw_site_data, raw_site_detects);
            // The data and detect arrays both come from the same raw inputs and count, so they
            // stay parallel. Every later count and limit routine takes the pair together with
            // count_obs.
            var detect_arrray_noMissing = PStat.get_Data_Fix_Detect_Array(raw_count_obs, raw_site_data, raw_site_detects);

            int count_obs = PStat.calc_Number_Observations(data_array_noMissing);
            var data_array = Transform.get_Observed_Data_Array(count_obs, data_array_noMissing, detect_arrray_noMissing);

            no_Detects_count = NDStat.get_Detect_Count(count_obs, detect_arrray_noMissing);
            no_NDs_count = NDStat.get_Nondetect_Count(count_obs, detect_arrray_noMissing);
            // With fewer than 3 detects the report stops after the raw statistics. With exactly 3,
            // the test runs, but the notReliable flag below still adds a warning.
            bool tooManyNDs = NDStat.get_Detect_Count(count_obs, detect_arrray_noMissing) < 3;

            bool notReliable = NDStat.get_Detect_Count(count_obs, detect_arrray_noMissing) < 4;

            distinct_data_points_count = Calc.Distinct_Count(count_obs, data_array_noMissing);

            // The mean, SD and median receive no_Detects_count as their count, and the report
            // labels them as statistics of detects.
            Site_Mean = GStat.calc_Mean(no_Detects_count, data_array);
            Site_Sd = GStat.calc_Standard_Deviation(no_Detects_count, Site_Mean, data_array);

            double data_median = GStat.calc_Median(no_Detects_count, data_array);

            min_ND = NDStat.calc_Minimum_Nondetect(count_obs, data_array_noMissing, detect_arrray_noMissing);
            max_ND = NDStat.calc_Maximum_Nondetect(count_obs, data_array_noMissing, detect_arrray_noMissing);
            min_D = NDStat.calc_Minimum_Detect(count_obs, data_array_noMissing, detect_arrray_noMissing);
            max_D = NDStat.calc_Maximum_Detect(count_obs, data_array_noMissing, detect_arrray_noMissing);
            // For example, 4 nondetects among 10 valid observations gives 40, printed as "40.00%".
            // If count_obs is 0, the double division yields NaN.
            ND_Percent = 100d * no_NDs_count / count_obs;

            // The above, equal and below counts are taken against the limit being tested, which
            // for Form 3 is comp_Limit + diff and is shown under the " + S" labels.
            var countLimit = form_code == (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form3 ? comp_Limit + diff : comp_Limit;
            var belowCount = HT.calc_Single_Sample_Count_Below(count_obs, countLimit, data_array_noMissing, detect_arrray_noMissing);
            var equalCount = HT.calc_Single_Sample_Count_Equal(count_obs, countLimit, data_array_noMissing, detect_arrray_noMissing);
            var aboveCount = HT.calc_Single_Sample_Count_Above(count_obs, countLimit, data_array_noMissing, detect_arrray_noMissing);
            // The discard count and the validity check use comp_Limit for every form, including
            // Form 3.
            discardedObs = HT.calc_Single_Sample_Count_Discard(count_obs, comp_Limit, data_array_noMissing, detect_arrray_noMissing);

            bool toDiscard = !HT.is_Valid_Hypothesis_Test_Dataset(count_obs, comp_Limit, data_array_noMissing, detect_arrray_noMissing);
            // This only chooses the label of the test-value row: 41 or more observations get the
            // normal-approximation label, and 40 or fewer get the binomial label.
            bool useNAdj = count_obs > 40;

            // Alpha is always formatted without full precision here, whatever the user setting is.
            // The full-precision form is built separately for the final p-value line.
            var alphaText = SForm.get_String(false, alpha).Trim();
            var limitText = SForm.get_String(b_FULL_PRECISION, comp_Limit).Trim();
            var diffText = SForm.get_String(b_FULL_PRECISION, diff).Trim();
            var doNotRejectText = "   Do Not Reject H0 at the specified level of significance (" + alphaText + "), Conclude Median ";
            var rejectText = "   Reject H0 at the specified level of significance (" + alphaText + "), Conclude Median ";
            string h0Line = null, notRejectedLine = null, rejectedLine = null;

            // For a form_code outside the four cases, h0Line stays null and testNum and pvalue
            // stay NaN, so the hypothesis block is skipped later.
            switch (form_code) {
                case (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form1:
                    testNum = HT.calc_Sign_One_Sample_Test_Value(count_obs, comp_Limit, data_array_noMissing, detect_arrray_noMissing);
                    pvalue = HT.calc_Sign_One_Sample_P_Value_Form1(count_obs, comp_Limit, d_CC, data_array_noMissing, detect_arrray_noMissing);
                    // A p-value equal to alpha is not greater than alpha, so it leads to
                    // rejection.
                    nullHypothesis_NotRejected = pvalue > alpha;  // Cannot reject the null Hypothesis - OK
                    h0Line = "H0: Sample Median <= " + limitText + "   (Form 1)";
                    notRejectedLine = doNotRejectText + "<= " + limitText;
                    rejectedLine = rejectText + "> " + limitText;
                    break;

                case (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form2:
                    testNum = HT.calc_Sign_One_Sample_Test_Value(count_obs, comp_Limit, data_array_noMissing, detect_arrray_noMissing);
                    pvalue = HT.calc_Sign_One_Sample_P_Value_Form2(count_obs, comp_Limit, d_CC, data_array_noMissing, detect_arrray_noMissing);
                    nullHypothesis_NotRejected = pvalue > alpha;
                    h0Line = "H0: Sample Median >= " + limitText + "   (Form 2)";
                    notRejectedLine = doNotRejectText + ">= " + limitText;
                    rejectedLine = rejectText + "< " + limitText;
                    break;

                case (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form3:
                    // Form 3 tests against the shifted limit with the Form 2 p-value routine. For
                    // example, a limit of 10 and a difference of 2 are tested as median >= 12.
                    testNum = HT.calc_Sign_One_Sample_Test_Value(count_obs, comp_Limit + diff, data_array_noMissing, detect_arrray_noMissing);
                    pvalue = HT.calc_Sign_One_Sample_P_Value_Form2(count_obs, comp_Limit + diff, d_CC, data_array_noMissing, detect_arrray_noMissing);
                    nullHypothesis_NotRejected = pvalue > alpha;
                    h0Line = "H0: Sample Median >= " + limitText + " + " + diffText + " (Form 2)";
                    notRejectedLine = doNotRejectText + ">= " + limitText + " + " + diffText;
                    rejectedLine = "  Reject H0 at the specified level of significance (" + alphaText + "), Conclude Median < " + limitText + " + " + diffText;
                    break;

                case (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form4:
                    testNum = HT.calc_Sign_One_Sample_Test_Value(count_obs, comp_Limit, data_array_noMissing, detect_arrray_noMissing);
                    // Form 4 uses the two-sided p-value, and its rejection text prints the
                    // alternative as "<>".
                    pvalue = HT.calc_Sign_One_Sample_P_Value_2_Sided(count_obs, comp_Limit, d_CC, data_array_noMissing, detect_arrray_noMissing);
                    nullHypothesis_NotRejected = pvalue > alpha;
                    h0Line = "H0: Sample Median = " + limitText;
                    notRejectedLine = doNotRejectText + "= " + limitText;
                    rejectedLine = rejectText + "<> " + limitText;
                    break;
            }

            // One-cell row buffer shared by PrintComment and by the final p-value line. Changes to
            // Col[0] or align[0] affect every later one-cell line.
            object[] comm = new object[1];
            int[] lngth = { 10 };
            FontStyle[] FS = { FontStyle.Bold };
            Color[] Col = { Color.Black };
            char[] align = { 'l' };

            object[] pair = new object[2];
            int[] pairLngth = { 5, 1 };
            // A new FontStyle array holds zeros, which is FontStyle.Regular, so label/value rows
            // print in regular type.
            FontStyle[] pairFS = new FontStyle[2];
            Color[] pairCol = { Color.Black, Color.Black };
            char[] pairAlign = { 'r', 'l' };

            // Local functions capture the buffers above and overwrite the cells on each call, so
            // rows must be printed one at a time in order.
            void PrintComment(string text) {
                comm[0] = text;
                outputF.PrintLine(comm, lngth, FS, Col, align);
            }

            void PrintPair(string label, string value) {
                pair[0] = label;
                pair[1] = value;
                outputF.PrintLine(pair, pairLngth, pairFS, pairCol, pairAlign);
            }

            PrintComment("");
            PrintComment(siteName);
            PrintComment("");
            // The alignment switches to centered here and stays centered until it is reset to left
            // before the hypothesis line.
            align[0] = 'c';
            PrintComment("One Sample Sign Test");
            outputF.PrintMessageLine(10, FontStyle.Bold, Color.Blue, 'c', "Note: All nondetects are treated as detects at values (e.g., DLs) included in Data File");
            PrintComment("");
            PrintComment("Raw Statistics");

            PrintPair("Number of Valid Data", SForm.get_String(b_FULL_PRECISION, (double)count_obs));
            if (no_UNDs_count > 0) {
                PrintPair("Number of Missing Observations", SForm.get_String(b_FULL_PRECISION, (double)no_UNDs_count));
            }
            PrintPair("Number of Distinct Data", SForm.get_String(b_FULL_PRECISION, (double)distinct_data_points_count));
            PrintPair("Number of Non-Detects", SForm.get_String(b_FULL_PRECISION, (double)no_NDs_count));
            PrintPair("Number of Detects", SForm.get_String(b_FULL_PRECISION, (double)no_Detects_count));
            PrintPair("Percent Non-Detects", $"{ND_Percent:F2}%");
            PrintPair("Minimum Non-detect", SForm.get_String(b_FULL_PRECISION, min_ND));
            PrintPair("Maximum Non-detect", SForm.get_String(b_FULL_PRECISION, max_ND));
            PrintPair("Minimum Detect", SForm.get_String(b_FULL_PRECISION, min_D));
            PrintPair("Maximum Detect", SForm.get_String(b_FULL_PRECISION, max_D));
            PrintPair("Mean of Detects", SForm.get_String(b_FULL_PRECISION, Site_Mean));
            PrintPair("Median of Detects", SForm.get_String(b_FULL_PRECISION, data_median));
            PrintPair("SD of Detects", SForm.get_String(b_FULL_PRECISION, Site_Sd));

            // With too few detects the method returns after the raw statistics, so it prints no
            // counts, hypothesis or conclusion.
            if (tooManyNDs) {
                outputF.PrintBlankLine(12);
                outputF.PrintWarningLine("The Data set does not have enough detects to perform hypothesis tests.");
                outputF.PrintWarningLine("Use graphical displays.");
                outputF.PrintBlankLine(12);
                return;
            }

            // For Form 3 the counts were taken against comp_Limit + diff, and the " + S" suffix
            // marks that on the labels.
            var levelSuffix = form_code == (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form3 ? " + S" : string.Empty;
            PrintPair("Number Above Action Level" + levelSuffix, SForm.get_String(b_FULL_PRECISION, (double)aboveCount));
            PrintPair("Number Equal Action Level" + levelSuffix, SForm.get_String(b_FULL_PRECISION, (double)equalCount));
            PrintPair("Number Below Action Level" + levelSuffix, SForm.get_String(b_FULL_PRECISION, (double)belowCount));
            // The discarded count is shown only when the validity check failed.
            if (toDiscard) {
                PrintPair("Number Observations Discarded", SForm.get_String(b_FULL_PRECISION, (double)discardedObs));
            }
            PrintComment("");

            if (toDiscard) {
                // Red is set only for the two discard lines and is then restored to black, so
                // later comments print black.
                Col[0] = Color.Red;
                PrintComment("Non-Detects >= the Action Level");
                PrintComment("have been discarded");
                Col[0] = Color.Black;
                PrintComment("");
            }

            if (h0Line != null) {
                align[0] = 'l';
                PrintComment(h0Line);
                PrintComment("");
                // The test value is formatted with the user precision setting, whichever label is
                // chosen.
                PrintPair(useNAdj ? "Standardized Test Value using Normal Appx." : "Test Value Based Upon BD (Binomial Dist)", SForm.get_String(b_FULL_PRECISION, testNum));
                PrintPair("P-Value", SForm.get_String(b_FULL_PRECISION, pvalue));
                PrintComment("");
                PrintComment("Conclusion with Alpha = " + alphaText);
                // This color also carries into the p-value line below, unless one of the
                // comparison branches sets it again.
                Col[0] = nullHypothesis_NotRejected ? Color.Blue : Color.Red;
                PrintComment(nullHypothesis_NotRejected ? notRejectedLine : rejectedLine);
            }

            var alphaFullText = SForm.get_String(b_FULL_PRECISION, alpha).Trim();
            // If pvalue is NaN, none of the three comparisons is true. The line below then prints
            // the empty text left by the last PrintComment, in the current color.
            if (pvalue > alpha) {
                Col[0] = Color.Blue;
                comm[0] = $"   P-Value > Alpha ({alphaFullText})";
            } else if (pvalue < alpha) {
                Col[0] = Color.Red;
                comm[0] = $"   P-Value < Alpha ({alphaFullText})";
            } else if (pvalue == alpha) {
                Col[0] = Color.Blue;
                comm[0] = $"   P-Value = Alpha ({alphaFullText})";
            }
            outputF.PrintLine(comm, lngth, FS, Col, align);

            // With fewer than 4 detects a warning follows the conclusion. The early return skips
            // only the closing blank line.
            if (notReliable) {
                outputF.PrintBlankLine(12);
                outputF.PrintWarningLine("When a group has fewer than 4 detects. Hypothesis test results may not be relaible.  Supplement your results with graphical displays.");
                outputF.PrintBlankLine(12);
                return;
            }
            PrintComment("");
        }

        public void HT_SS_With_NDs_WSR_Test(ISelectedData selectedData) {
            // The window is cast both to Output, for Show, and to IOutputFormatter, for printing.
            // Both casts must succeed or this throws.
            var output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "WSR_HT_wNDs");
            var outputF = (IOutputFormatter)output;
            int groupBy = selectedData.GetGroupColVar();
            int[] selectedX = new int[1];
            int[] selectedDetect = new int[1];
            selectedX[0] = selectedData.GetSelectedXIndex();
            selectedDetect[0] = selectedData.GetSelectedXDetectIndex();
            string siteName = "";
            object[] returnedX, returnedDetect;
            string[] columnNames;
            string[] groups = null;
            double[] siteX = null, siteDetect = null;

            // The header is written before any data is fetched, so it appears once at the top,
            // above all groups.
            HT_SS_With_NDs_WSR_Test_Header(outputF); // Print Header Comments

            dal.GetData(selectedX, selectedDetect, groupBy, out returnedX, out returnedDetect, out columnNames, out groups, true);
            // A non-negative group column yields one data set per group, and each one is written
            // in turn to the same output window.
            if (groupBy >= 0) {
                for (int i = 0; i < returnedX.Length; i++) {
                    siteX = (double[])returnedX[i];
                    siteDetect = (double[])returnedDetect[i];
                    // Inside this branch groupBy is never -1, so the name is always "column
                    // (group)", for example "X (G1)".
                    siteName = columnNames[i] + (groupBy == -1 ? "" : " (") + groups[i] + (groupBy == -1 ? "" : ")");
                    HT_SS_With_NDs_WSR_Test_Body(outputF, siteName, siteX, siteDetect);
                }
            } else {
                // A selected X index of -1 takes the data from the BIS arrays instead of the
                // fetched columns and labels it "ISM Data".
                if (selectedX[0] == -1) {
                    siteName = "ISM Data";
                    siteX = BIS.BIS_WNDS_Data;
                    siteDetect = BIS.BIS_WNDS_Detects;
                } else {
                    siteName = columnNames[0];
                    siteX = (double[])returnedX[0];
                    siteDetect = (double[])returnedDetect[0];
                }
                HT_SS_With_NDs_WSR_Test_Body(outputF, siteName, siteX, siteDetect);
            }
            // The window is shown only after every body has been written into it.
            output.Show();
            LogMessage.LogInformation("Generated One Sided WSR Hypothesis Test Results for Censored Data!");
        }
        
        /// <summary>
        /// Prints the test title and then a two-column table of the user-selected options. All
        /// values are read from the WSR keys of varValTable.
        /// </summary>
        private void HT_SS_With_NDs_WSR_Test_Header(IOutputFormatter outputF) {
            /////////   Print Comments
            object[] comm;
            int[] lngth;
            FontStyle[] FS;
            Color[] Col;
            char[] align;

            comm = new object[1];
            lngth = new[] {
                    12
                };
            FS = new[] {
                    FontStyle.Bold
                };
            Col = new[] {
                    Color.Black
                };
            align = new[] {
                    'c'
                };

            // The title uses a single centered bold cell of width 12.
            comm[0] = "One Sample Wilcoxon Signed Rank Test for Data Sets with Non-Detects";
            outputF.PrintLine(comm, lngth, FS, Col, align);
            comm[0] = "";
            outputF.PrintLine(comm, lngth, FS, Col, align);

            /////  USER SELECTED OPTIONS


            object[] comm1;
            int[] lngth1;
            FontStyle[] FS1;
            Color[] Col1;
            char[] align1;

            comm1 = new object[2];
            lngth1 = new[] {
                    3
                    , 9
                };
            // A new array holds zeros, FontStyle.Regular, for both the label and the value cell.
            FS1 = new FontStyle[2];
            Col1 = new[] {
                    Color.Black
                    , Color.Black
                };
            align1 = new[] {
                    'r'
                    , 'l'
                };

            comm1[0] = "User Selected Options";
            comm1[1] = "";
            outputF.PrintLine(comm1, lngth1, FS1, Col1, align1);
            // The date/time row goes through PrintHeaderLine with the same widths, 3 and 9, as the
            // other option rows.
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
            comm1[0] = "From File   ";
            // pathName is a field of the partial class.
            comm1[1] = pathName;
            outputF.PrintLine(comm1, lngth1, FS1, Col1, align1);

            comm1[0] = "Full Precision   ";
            comm1[1] = (bool)varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF";
            outputF.PrintLine(comm1, lngth1, FS1, Col1, align1);

            var conf_Coeff = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_HT_SS_WND_WSR_CC]) + "%";
            comm1[0] = "Confidence Coefficient   ";
            // TrimStart removes leading spaces from the formatted coefficient so the value sits
            // flush in the left-aligned cell.
            comm1[1] = conf_Coeff.TrimStart(' ');
            outputF.PrintLine(comm1, lngth1, FS1, Col1, align1);

            var s = (double)varValTable[VAR.d_HT_SS_WND_WSR_SUBDIFF];
            comm1[0] = "Substantial Difference   ";
            // Fixed three-decimal format, for example 2.5 prints as 2.500 in a culture that uses a
            // period.
            comm1[1] = s.ToString("F3");
            outputF.PrintLine(comm1, lngth1, FS1, Col1, align1);
            var AL = (double)varValTable[VAR.d_HT_SS_WND_WSR_COMPLIMIT];
            comm1[0] = "Action Level   ";
            comm1[1] = AL.ToString("F3");
            outputF.PrintLine(comm1, lngth1, FS1, Col1, align1);

            // The WSR form code is compared with the sign-test form enum. If it matches none of
            // the four values, comm1[1] keeps the action level text from the previous row.
            var form_code = (int)varValTable[VAR.i_HT_SS_WND_WSR_FORM_CODE];
            comm1[0] = "Selected Null Hypothesis   ";
            if (form_code == (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form1) {
                comm1[1] = "Mean/Median <= Action Level (Form 1)";
            } else if (form_code == (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form2) {
                comm1[1] = "Mean/Median >= Action Level (Form 2)";
            } else if (form_code == (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form3) {
                comm1[1] = "Mean/Median >= Action/compliance Limit + Substantial Difference, S (Form 2)";
            } else if (form_code == (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form4) {
                comm1[1] = "Mean/Median = Action/compliance Limit (Two Sided Alternative)";
            }
            outputF.PrintLine(comm1, lngth1, FS1, Col1, align1);

            comm1[0] = "Alternative Hypothesis   ";
            // The alternative mirrors the null hypothesis chosen above, so both chains must test
            // the same form values in step.
            if (form_code == (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form1) {
                comm1[1] = "Mean/Median > the Action Level";
            } else if (form_code == (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form2) {
                comm1[1] = "Mean/Median < the Action Level";
            } else if (form_code == (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form3) {
                comm1[1] = "Mean/Median < the Action/compliance Limit + Substantial Difference, S";
            } else if (form_code == (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form4) {
                comm1[1] = "Mean/Median <> Action/compliance Limit";
            }
            outputF.PrintLine(comm1, lngth1, FS1, Col1, align1);
        }
    }
}
