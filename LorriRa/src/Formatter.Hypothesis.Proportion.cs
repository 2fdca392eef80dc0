/*
 * Starts a one-sample proportion test report for uncensored data. The entry fetches the selected
 * column, grouped when a group column is set, and prints the options header once. It then passes
 * each series with its label to HT_SS_NoNDs_Proportion_Test_Body before showing the window. Series
 * selection and labelling follow the same rules as the t-test entry, while the header reads the
 * proportion-test keys in varValTable.
 */
using System;
using System.Drawing;
using System.IO;
using ProLib;

namespace LorriRa {
    public partial class Formatter {
        /// <summary>
        /// The window, data fetch and per-series loop match the t-test entry; only the window
        /// title, header, body and log text differ.
        /// </summary>
        public void HT_SS_NoNDs_Proportion_Test(ISelectedData selectedData) {
            Output output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "Prop_HT_NoNDs");
            IOutputFormatter outputF = (IOutputFormatter)output;
            int[] xCol = new int[1];
            int groupVar = selectedData.GetGroupColVar();
            xCol[0] = selectedData.GetSelectedXIndex();
            Object[] data;
            string siteName = "";
            String[] names;
            double[] raw_site_data = null;
            string[] ndType = null;
            dal.GetData(xCol, groupVar, out data, out names, out ndType, true);
            HT_SS_NoNDs_Proportion_Test_Header(outputF);
            if (groupVar >= 0) {
                for (int i = 0; i < data.Length; i++) {
                    raw_site_data = (double[])data[i];
                    // groupVar is at least 0 here, so each label becomes name (ndType).
                    siteName = names[i] + (groupVar == -1 ? "" : " (") + ndType[i] + (groupVar == -1 ? "" : ")");
                    HT_SS_NoNDs_Proportion_Test_Body(outputF, siteName, raw_site_data);
                }
            } else {
                // An X index of -1 reports BIS.BIS_Full_Data under the label "ISM Data" instead of
                // the fetched series.
                if (xCol[0] == -1) {
                    siteName = "ISM Data";
                    raw_site_data = BIS.BIS_Full_Data;
                } else {
                    raw_site_data = (double[])data[0];
                    siteName = names[0];
                }
                HT_SS_NoNDs_Proportion_Test_Body(outputF, siteName, raw_site_data);
            }
            // The window is shown once, after every series block has been printed.
            output.Show();
            LogMessage.LogInformation("Generated One Sided Proportion Hypothesis Test Results for Uncensored Data!");
        }

        /// <summary>
        /// Prints the title and a two-column settings table from the proportion keys. Values are
        /// unboxed by cast, so each key must hold exactly the type cast here: double, bool or int.
        /// </summary>
        private void HT_SS_NoNDs_Proportion_Test_Header(IOutputFormatter outputF) {
            Object[] strArray = new Object[1];
            int[] anArray = new int[] { 12 };
            FontStyle[] fontList = new FontStyle[] { FontStyle.Bold };
            Color[] colorList = new Color[] { Color.Black };
            char[] justifyList = new char[] { 'c' };

            strArray[0] = "One Sample Proportion Test for Uncensored Full Data Sets";
            outputF.PrintLine(strArray, anArray, fontList, colorList, justifyList);

            strArray[0] = "";
            outputF.PrintLine(strArray, anArray, fontList, colorList, justifyList);

            object[] strArray2 = new object[2];
            int[] anArray2 = new int[] { 3, 9 };
            // new FontStyle[2] leaves both columns at FontStyle.Regular.
            FontStyle[] fontList2 = new FontStyle[2];
            Color[] colorList2 = new Color[] { Color.Black, Color.Black };
            char[] justifyList2 = new char[] { 'r', 'l' };
            strArray2[0] = "User Selected Options";
            strArray2[1] = "";
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
            strArray2[0] = "From File   ";
            strArray2[1] = pathName;
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
            strArray2[0] = "Full Precision   ";
            strArray2[1] = ((bool)varValTable[VAR.b_FULL_PRECISION]) ? "ON" : "OFF";
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
            // TrimStart strips leading spaces from the formatted coefficient before it is shown.
            String confString = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_HT_SS_FULL_PROP_CC]) + "%";
            strArray2[0] = "Confidence Coefficient   ";
            strArray2[1] = confString.TrimStart(' ');
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);

            // The proportion and the limit print with three decimals through F3, whatever the
            // precision flag; for example 0.1 prints as 0.100.
            double sigLevels = (double)varValTable[VAR.d_HT_SS_FULL_PROP_PROPORTION];
            strArray2[0] = "User Specified Proportion   ";
            strArray2[1] = sigLevels.ToString("F3") + " (P0 of Exceedances of Action Level)";
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);

            double compCalue = (double)varValTable[VAR.d_HT_SS_FULL_PROP_COMPLIMIT];
            strArray2[0] = "Action/compliance Limit   ";
            strArray2[1] = compCalue.ToString("F3");
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
            // Codes 0, 1 and 2 select upper-tail, lower-tail and two-sided hypotheses on the
            // proportion of exceedances of the action level. The null and alternative rows branch
            // on the same code.
            int formCode = (int)varValTable[VAR.i_HT_SS_FULL_PROP_FORM_CODE];
            strArray2[0] = "Select Null Hypothesis   ";
            if (formCode == 0) {
                strArray2[1] = "Sample Proportion, P of Exceedances of Action Level <= User Specified Proportion (Form 1)";
            }
            else if (formCode == 1) {
                strArray2[1] = "Sample Proportion, P of Exceedances of Action Level >= User Specified Proportion (Form 2)";
            }
            else if (formCode == 2) {
                strArray2[1] = "Sample Proportion, P of Exceedances of Action Level = User Specified Proportion (2 Sided Alternative)";
            }
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
            strArray2[0] = "Alternative Hypothesis   ";
            if (formCode == 0) {
                strArray2[1] = "Sample Proportion, P of Exceedances of Action Level > User Specified Proportion";
            }
            else if (formCode == 1) {
                strArray2[1] = "Sample Proportion, P of Exceedances of Action Level < the User Specified Proportion";
            }
            else if (formCode == 2) {
                strArray2[1] = "Sample Proportion, P of Exceedances of Action Level <> User Specified Proportion";
            }
            outputF.PrintLine(strArray2, anArray2, fontList2, colorList2, justifyList2);
        }
    }
}
