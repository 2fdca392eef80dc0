/*
 * Produces a one-sample t-test report for uncensored data. The public entry fetches the selected
 * column, split by group when a group column is chosen, prints the options header once, then
 * prints one results block per series before showing the output window. Header and body both read
 * their settings from varValTable, so the confidence coefficient, action level, substantial
 * difference, form code and precision flag must be set before the entry is called. The body passes
 * the raw series through PStat.get_Data_Fix_Data_Array and computes summary statistics plus the
 * test statistic, critical value and p-value for the chosen form. It writes everything through
 * IOutputFormatter.PrintLine as rows of parallel arrays.
 */
using System;
using System.Drawing;
using System.IO;
using ProLib;

namespace LorriRa {
    public partial class Formatter {
        /// <summary>
        /// Creates the output window first and uses it both as Output, to show it at the end, and
        /// as IOutputFormatter, to print into it; every line the header and body print lands in
        /// this one window.
        /// </summary>
        public void HT_SS_NoNDs_t_Test(ISelectedData selectedData) {
            Output output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "t_HT_NoNDs");
            IOutputFormatter outputF = (IOutputFormatter)output;
            int[] xCol = new int[1];
            int groupVar = selectedData.GetGroupColVar();
            xCol[0] = selectedData.GetSelectedXIndex();
            Object[] data;
            string siteName = "";
            String[] names;
            double[] raw_site_data = null;
            string[] ndType = null;
            // The out arrays come back from the data layer, and data[i], names[i] and ndType[i]
            // are read below by the same index, so the loop relies on the three arrays lining up
            // entry for entry.
            dal.GetData(xCol, groupVar, out data, out names, out ndType, true);
            // The options header is printed once, before any per-series block, so it stays at the
            // top even when several groups follow.
            HT_SS_NoNDs_t_Test_Header(outputF);
            // A non-negative group column gives one block per group; without a group column
            // exactly one series is reported.
            if (groupVar >= 0) {
                for (int i = 0; i < data.Length; i++) {
                    raw_site_data = (double[])data[i];
                    // Inside this branch groupVar is at least 0, so each label takes the form name
                    // (ndType); for example names[i] = "Site A" and ndType[i] = "X" give "Site A
                    // (X)".
                    siteName = names[i] + (groupVar == -1 ? "" : " (") + ndType[i] + (groupVar == -1 ? "" : ")");
                    HT_SS_NoNDs_t_Test_Body(outputF, siteName, raw_site_data);
                }
            } else {                
                // A selected X index of -1 switches the source to BIS.BIS_Full_Data under the
                // fixed label "ISM Data" and ignores what GetData returned; otherwise the first
                // returned series and its name are used.
                if(xCol[0] == -1) {
                    siteName = "ISM Data";
                    raw_site_data = BIS.BIS_Full_Data; 
                }
                else {
                    raw_site_data = (double[])data[0];
                    siteName = names[0];
                }
                HT_SS_NoNDs_t_Test_Body(outputF, siteName, raw_site_data);
            }
            // The window is shown only after all blocks are printed, so an exception in any body
            // call propagates before Show is reached.
            output.Show();
            LogMessage.LogInformation("Generated One Sided t Hypothesis Test Results for Uncensored Data!");
        }

        /// <summary>
        /// Writes the report title and a two-column table of the current settings. It reads the
        /// same varValTable keys as the body, so the options listed match the values the test uses.
        /// </summary>
        private void HT_SS_NoNDs_t_Test_Header(IOutputFormatter outputF) {
            Object[] strArray = new Object[1];
            int[] anArray = new int[] { 12 };
            FontStyle[] fontList = new FontStyle[] { FontStyle.Bold };
            Color[] colorList = new Color[] { Color.Black };
            char[] justifyList = new char[] { 'c' };
            
            strArray[0] = "One Sample t-Test for Uncensored Full Data Sets without NDs";
            outputF.PrintLine(strArray, anArray, fontList, colorList, justifyList);
            
            strArray[0] = "";
            outputF.PrintLine(strArray, anArray, fontList, colorList, justifyList);

            // In two-column rows the label is right-justified and the value left-justified; new
            // FontStyle[2] leaves both entries at FontStyle.Regular, the enum's zero value.
            object[] strArray2 = new object[2];
            int[] anArray2 = new int[] { 3, 9 };
            FontStyle[] fontList2 = new FontStyle[2];
            Color[] colorList2 = new Color[] { Color.Black,Color.Black};
            char[] justifyList2 = new char[] { 'r', 'l' };
            strArray2[0] = "User Selected Options";
            strArray2[1] = "";
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
            // The date row goes through PrintHeaderLine with the same column sizes 3 and 9 instead
            // of PrintLine with the arrays.
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
            strArray2[0] = "From File   ";
            strArray2[1] = pathName;
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
            strArray2[0] = "Full Precision   ";
            // varValTable holds boxed values, so each cast here must match the stored type
            // exactly; a value stored as another type throws InvalidCastException.
            strArray2[1] = ((bool)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
            String confString = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_HT_SS_FULL_T_TEST_CC]) + "%";
            strArray2[0] = "Confidence Coefficient   ";
            // TrimStart drops any leading spaces from the formatted coefficient so the value sits
            // flush with the other values.
            strArray2[1] = confString.TrimStart(' ');
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);

            double subCalue = (double)varValTable[VAR.d_HT_SS_FULL_T_TEST_SUBDIFF];
            strArray2[0] = "Substantial Difference   ";
            // F3 fixes three decimals regardless of the precision flag; for example 2.5 prints as
            // 2.500.
            strArray2[1] = subCalue.ToString("F3");
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);

            double compCalue = (double)varValTable[VAR.d_HT_SS_FULL_T_TEST_COMPLIMIT];
            strArray2[0] = "Action Level   ";
            strArray2[1] = compCalue.ToString("F3");
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
            // The form code selects the hypothesis pair: 0 is the upper-tail test, 1 the
            // lower-tail test, 2 the lower-tail test shifted by the substantial difference, and 3
            // the two-sided test. The body branches on the same codes.
            int formCode = (int)varValTable[VAR.i_HT_SS_FULL_T_TEST_FORM_CODE];
            strArray2[0] = "Selected Null Hypothesis   ";
            if (formCode == 0) {
                strArray2[1] = "Mean <= Action Level (Form 1)";
            } else if (formCode == 1) {
                strArray2[1] = "Mean >= Action Level (Form 2)";
            } else if (formCode == 2) {
                strArray2[1] = "Mean >= Action Level + Substantial Difference (Form 2)";
            } else if (formCode == 3) {
                strArray2[1] = "Mean = Action Level (2 Sided Alternative)";
            }
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
            strArray2[0] = "Alternative Hypothesis   ";
            if (formCode == 0) {
                strArray2[1] = "Mean > the Action Level";
            } else if (formCode == 1) {
                strArray2[1] = "Mean < the Action Level";
            } else if (formCode == 2) {
                strArray2[1] = "Mean < the Action Level + Substantial Difference";
            } else if (formCode == 3) {
                strArray2[1] = "Mean <> Action Level";
            }
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
        }

        /// <summary>
        /// Computes and prints one results block for a single series. Settings are reread from
        /// varValTable on every call, so all groups use identical options. The formatting arrays
        /// are created per call, so colour and justification changes made here do not carry into
        /// the next group's block.
        /// </summary>
        private void HT_SS_NoNDs_t_Test_Body(IOutputFormatter outputF, String siteName, double[] raw_site_data) {
            bool full_precision = (bool)varValTable[VAR.b_FULL_PRECISION];
            double conf = (double)varValTable[VAR.d_HT_SS_FULL_T_TEST_CC];
            double compLimit = (double)varValTable[VAR.d_HT_SS_FULL_T_TEST_COMPLIMIT];
            double substDiff = (double)varValTable[VAR.d_HT_SS_FULL_T_TEST_SUBDIFF];
            int formCode = (int)varValTable[VAR.i_HT_SS_FULL_T_TEST_FORM_CODE];

            double tProb,tCalc = double.NaN, tCrit = double.NaN,pValue = double.NaN; 
            bool isH0 = true;
            int no = 0, n = 0, distinct = 0;

            // Alpha is the complement of the confidence coefficient; conf 0.95 gives tProb 0.05.
            // It labels the critical value and serves as the threshold for the p-value line.
            tProb = 1 - conf;
            n = PStat.calc_Number_Observations(raw_site_data);
            // The missing count is taken from the raw series before the fix-up call, and n is
            // recounted afterwards from rd. Every statistic and the degrees of freedom n - 1
            // therefore use the post-fix-up size.
            no = PStat.get_No_Observation_Count(n, raw_site_data);
           
            double[] rd = PStat.get_Data_Fix_Data_Array(n, raw_site_data);
            n = PStat.calc_Number_Observations(rd);
            // These are computed before the identical-values check returns early, because the raw
            // statistics rows they feed are printed in every case.
            bool same = Test.All_Values_Same(n, rd);
            distinct = Calc.Distinct_Count(n, rd);
            double min = GStat.calc_Minimum(n, rd);
            double max = GStat.calc_Maximum(n, rd);
            double mean = GStat.calc_Mean(n, rd);
            double median = GStat.calc_Median(n, rd);
            double se = GStat.calc_Standard_Error_of_the_Mean(n, rd);
            double sd = GStat.calc_Standard_Deviation(n, mean, rd);

            // Code 0 keeps H0 only while tCalc is below tCrit. With tCrit 1.833 and tCalc 2.10,
            // isH0 is false and H0 is rejected; a tie also rejects because the comparison is
            // strict.
            if (formCode == 0) {
                tCalc = HT.calc_Student_t_One_Sample_tCalc(n, compLimit, rd);
                tCrit = HT.calc_Student_t_One_Sample_Critical_Value_Form1(n, conf);
                pValue = HT.calc_Student_t_One_Sample_P_Value_Form1(n, tCalc);
                isH0 = tCrit > tCalc ? true : false;
            }
            else if (formCode == 1) {
                // Code 1 reverses the comparison and keeps H0 only while tCalc is above tCrit; a
                // tie rejects here too.
                tCalc = HT.calc_Student_t_One_Sample_tCalc(n, compLimit, rd);
                tCrit = HT.calc_Student_t_One_Sample_Critical_Value_Form2(n, conf);
                pValue = HT.calc_Student_t_One_Sample_P_Value_Form2(n, tCalc);
                isH0 = tCrit < tCalc ? true : false;
            }
            else if (formCode == 2) {
                // Code 2 differs from code 1 only in passing substDiff to the tCalc overload; the
                // critical value, p-value and decision use the same calls and comparison as code
                // 1.
                tCalc = HT.calc_Student_t_One_Sample_tCalc(n, compLimit, substDiff,rd);
                tCrit = HT.calc_Student_t_One_Sample_Critical_Value_Form2(n, conf);
                pValue = HT.calc_Student_t_One_Sample_P_Value_Form2(n, tCalc);
                isH0 = tCrit < tCalc ? true : false;
            }
            else if (formCode == 3) {
                tCalc = HT.calc_Student_t_One_Sample_tCalc(n, compLimit, rd);
                tCrit = HT.calc_Student_t_One_Sample_Critical_Value_2_Sided(n, conf);
                pValue = HT.calc_Student_t_One_Sample_P_Value_2_Sided(n, tCalc);
                // Code 3 checks the tail that matches the sign of tCalc. With tCrit 2.262 and
                // tCalc -2.50, the else branch runs and -2.50 > -2.262 is false, so H0 is
                // rejected. A tCalc of exactly 0 also takes the else branch.
                if(tCalc > 0.0) {
                    isH0 = tCalc < tCrit ? true : false;
                }
                else {
                    isH0 = tCalc > -tCrit ? true : false;
                }
            }
            // One-column rows share these arrays. Later code changes justs[0] and colors[0] in
            // place, so each change holds for every following single-column line in this block.
            object[] strs = new Object[1];
            int[] ints = new int[] { 6 };
            FontStyle[] fonts = new FontStyle[] { FontStyle.Bold };
            Color[] colors = new Color[] { Color.Black };
            char[] justs = new char[] { 'l' };

            strs[0] = "";
            outputF.PrintLine(strs, ints, fonts, colors, justs);

            strs[0] = siteName;
            outputF.PrintLine(strs, ints, fonts, colors, justs);
            strs[0] = "";
            outputF.PrintLine(strs, ints, fonts, colors, justs);

            justs[0] = 'c';
            strs[0] = "One Sample t-Test";
            outputF.PrintLine(strs, ints, fonts, colors, justs);
            strs[0] = "";
            outputF.PrintLine(strs, ints, fonts, colors, justs);

            strs[0] = "Raw Statistics";
            outputF.PrintLine(strs, ints, fonts, colors, justs);

            // Two-column statistic rows put a right-justified label beside a left-justified value
            // in regular style. Counts are cast to double so they go through the same
            // SForm.get_String formatting as the measurements.
            object[] strArray2 = new object[2];
            int[] anArray2 = new int[] { 4, 1 };
            FontStyle[] fontList2 = new FontStyle[2];
            Color[] colorList2 = new Color[] { Color.Black,Color.Black};
            char[] justifyList2 = new char[] { 'r', 'l' };
            strArray2[0] = "Number of Valid Observations";
            strArray2[1] = SForm.get_String(full_precision, (double)n);
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);

            // The missing-observation row appears only when the raw series had at least one
            // missing value.
            if (no > 0) {
                strArray2[0] = "Number of Missing Observations";
                strArray2[1] = SForm.get_String(full_precision, (double)no);
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
            }

            strArray2[0] = "Number of Distinct Observations";
            strArray2[1] = SForm.get_String(full_precision, (double)distinct);
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
            strArray2[0] = "Minimum";
            strArray2[1] = SForm.get_String(full_precision, min);
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
            strArray2[0] = "Maximum";
            strArray2[1] = SForm.get_String(full_precision, max);
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
            strArray2[0] = "Mean";
            strArray2[1] = SForm.get_String(full_precision, mean);
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
            strArray2[0] = "Median";
            strArray2[1] = SForm.get_String(full_precision, median);
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);

            // When all values in rd are equal, the block ends after the raw statistics. SD, SE,
            // the hypotheses and the conclusions are not printed, even though the test values were
            // already computed above.
            if (same == true) {
                justs[0] = 'l';
                strs[0] = "All observations are identical - No analysis will be performed!";
                outputF.PrintLine(strs, ints, fonts, colors, justs);
                return;
            }

            strArray2[0] = "SD";
            strArray2[1] = SForm.get_String(full_precision, sd);
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
            strArray2[0] = "SE of Mean";
            strArray2[1] = SForm.get_String(full_precision, se);
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
            strs[0] = "";
            outputF.PrintLine(strs, ints, fonts, colors, justs);

            // The four hypothesis sections below are separate ifs on the same code, so at most one
            // of them prints; a code outside 0 to 3 prints none.
            if (formCode == 0) {
                justs[0] = 'l';
                strs[0] = "H0: Sample Mean <= " + SForm.get_String(full_precision, compLimit).Trim() + "   (Form 1)";
                outputF.PrintLine(strs, ints, fonts, colors, justs);
                strs[0] = "";
                outputF.PrintLine(strs, ints, fonts, colors, justs);
                strArray2[0] = "Test Value";
                strArray2[1] = SForm.get_String(full_precision, tCalc);
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
                strArray2[0] = "Degrees of Freedom";
                strArray2[1] = SForm.get_String(full_precision, (double)(n - 1));
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
                // The critical value label shows alpha with full precision off, while the value
                // itself follows the precision flag.
                strArray2[0] = "Critical Value (" + SForm.get_String(false, tProb).Trim() + ")";
                strArray2[1] = SForm.get_String(full_precision, tCrit);
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
                strArray2[0] = "P-Value";
                strArray2[1] = SForm.get_String(full_precision, pValue);
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
                strs[0] = "";
                outputF.PrintLine(strs, ints, fonts, colors, justs);
                strs[0] = "Conclusion with Alpha = " + SForm.get_String(false, tProb).Trim();
                outputF.PrintLine(strs, ints, fonts, colors, justs);
                // Colour encodes the decision, blue for not rejecting and red for rejecting;
                // colors[0] stays changed after this line.
                if (isH0) {
                    colors[0] = Color.Blue;
                    strs[0] = "   Do Not Reject H0, Conclude Mean <= " + SForm.get_String(full_precision, compLimit).Trim();
                }
                else {
                    colors[0] = Color.Red;
                    strs[0] = "   Reject H0, Conclude Mean > " + SForm.get_String(full_precision, compLimit).Trim();
                }
                outputF.PrintLine(strs, ints, fonts, colors, justs);
            }
            if (formCode == 1) {
                justs[0] = 'l';
                strs[0] = "H0: Sample Mean >= " + SForm.get_String(full_precision, compLimit).Trim() + "   (Form 2)";
                outputF.PrintLine(strs, ints, fonts, colors, justs);
                strs[0] = "";
                outputF.PrintLine(strs, ints, fonts, colors, justs);
                strArray2[0] = "Test Value";
                strArray2[1] = SForm.get_String(full_precision, tCalc);
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
                strArray2[0] = "Degrees of Freedom";
                strArray2[1] = SForm.get_String(full_precision, (double)(n - 1));
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
                strArray2[0] = "Critical Value (" + SForm.get_String(false, tProb).Trim() + ")";
                strArray2[1] = SForm.get_String(full_precision, tCrit);
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
                strArray2[0] = "P-Value";
                strArray2[1] = SForm.get_String(full_precision, pValue);
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
                strs[0] = "";
                outputF.PrintLine(strs, ints, fonts, colors, justs);
                strs[0] = "Conclusion with Alpha = " + SForm.get_String(false, tProb).Trim();
                outputF.PrintLine(strs, ints, fonts, colors, justs);
                if (isH0) {
                    colors[0] = Color.Blue;
                    strs[0] = "   Do Not Reject H0, Conclude Mean >= " + SForm.get_String(full_precision, compLimit).Trim();
                }
                else {
                    colors[0] = Color.Red;
                    strs[0] = "   Reject H0, Conclude Mean < " + SForm.get_String(full_precision, compLimit).Trim();
                }
                outputF.PrintLine(strs, ints, fonts, colors, justs);
            }
            if (formCode == 2) {
                justs[0] = 'l';
                // The H0 text shows the action level and the substantial difference as separate
                // terms, such as 10 + 2, rather than their sum.
                strs[0] = "H0: Sample Mean >= " + SForm.get_String(full_precision, compLimit).Trim() + " + " + SForm.get_String(full_precision, substDiff).Trim() +" (Form 2)";
                outputF.PrintLine(strs, ints, fonts, colors, justs);
                strs[0] = "";
                outputF.PrintLine(strs, ints, fonts, colors, justs);
                strArray2[0] = "Test Value";
                strArray2[1] = SForm.get_String(full_precision, tCalc);
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
                strArray2[0] = "Degrees of Freedom";
                strArray2[1] = SForm.get_String(full_precision, (double)(n - 1));
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
                strArray2[0] = "Critical Value (" + SForm.get_String(false, tProb).Trim() + ")";
                strArray2[1] = SForm.get_String(full_precision, tCrit);
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
                strArray2[0] = "P-Value";
                strArray2[1] = SForm.get_String(full_precision, pValue);
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
                strs[0] = "";
                outputF.PrintLine(strs, ints, fonts, colors, justs);
                strs[0] = "Conclusion with Alpha = " + SForm.get_String(false, tProb).Trim();
                outputF.PrintLine(strs, ints, fonts, colors, justs);
                if (isH0) {
                    colors[0] = Color.Blue;
                    strs[0] = "  Do Not Reject H0, Conclude Mean >= " + SForm.get_String(full_precision, compLimit).Trim() + " + " + SForm.get_String(full_precision, substDiff).Trim();
                }
                else {
                    colors[0] = Color.Red;
                    strs[0] = "  Reject H0, Conclude Mean < " + SForm.get_String(full_precision, compLimit).Trim() + " + " + SForm.get_String(full_precision, substDiff).Trim();
                }
                outputF.PrintLine(strs, ints, fonts, colors, justs);
            }
            if (formCode == 3) {
                justs[0] = 'l';
                strs[0] = "H0: Sample Mean = " + SForm.get_String(full_precision, compLimit).Trim();
                outputF.PrintLine(strs, ints, fonts, colors, justs);
                strs[0] = "";
                outputF.PrintLine(strs, ints, fonts, colors, justs);
                strArray2[0] = "Test Value";
                strArray2[1] = SForm.get_String(full_precision, tCalc);
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
                strArray2[0] = "Degrees of Freedom";
                strArray2[1] = SForm.get_String(full_precision, (double)(n - 1));
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
                // Each tail gets half of alpha. tProb 0.05 gives the labels 0.025 and 0.975, with
                // -tCrit and tCrit as the lower and upper critical values.
                double tmp = tProb / 2.0;
                strArray2[0] = "Lower Critical Value (" + SForm.get_String(false,tmp).Trim() + ")";
                strArray2[1] = SForm.get_String(full_precision, -tCrit);
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
                strArray2[0] = "Upper Critical Value (" + SForm.get_String(false, 1.0-tmp).Trim() + ")";
                strArray2[1] = SForm.get_String(full_precision, tCrit);
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
                strArray2[0] = "P-Value";
                strArray2[1] = SForm.get_String(full_precision, pValue);
                outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
                strs[0] = "";
                outputF.PrintLine(strs, ints, fonts, colors, justs);
                strs[0] = "Conclusion with Alpha = " + SForm.get_String(false, tProb).Trim();
                outputF.PrintLine(strs, ints, fonts, colors, justs);
                if (isH0) {
                    colors[0] = Color.Blue;
                    strs[0] = "   Do Not Reject H0, Conclude Mean = " + SForm.get_String(full_precision, compLimit).Trim();
                }
                else {
                    colors[0] = Color.Red;
                    strs[0] = "   Reject H0, Conclude Mean <> " + SForm.get_String(full_precision, compLimit).Trim();
                }
                outputF.PrintLine(strs, ints, fonts, colors, justs);
            }
            // For a numeric p-value exactly one of these three comparisons holds. Equality is
            // treated like p > alpha and printed in blue, the colour used for not rejecting.
            if (pValue > tProb) {
                colors[0] = Color.Blue;
                strs[0] = "   P-Value > Alpha (" + SForm.get_String(full_precision, tProb).Trim() + ")";
            }
            if (pValue < tProb) {
                colors[0] = Color.Red;
                strs[0] = "   P-Value < Alpha (" + SForm.get_String(full_precision, tProb).Trim() + ")";
            }
            if (pValue == tProb) {
                colors[0] = Color.Blue;
                strs[0] = "   P-Value = Alpha (" + SForm.get_String(full_precision, tProb).Trim() + ")";
            }
            outputF.PrintLine(strs, ints, fonts, colors, justs);
            // The trailing blank line separates this block from the next group's block.
            strs[0] = "";
            outputF.PrintLine(strs, ints, fonts, colors, justs);
        }
    }
}
