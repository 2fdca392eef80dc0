/*
 * Builds the report of normal-distribution UCL statistics for data sets with non-detects, and
 * provides helpers that pick a recommended UCL kind for each distribution. UCLS_wNDs_Normal reads
 * the precision flag, bootstrap count and confidence coefficient from varValTable, fetches the
 * selected value and detect columns through dal, and opens an output window. It prints the header
 * once, then passes each column or group to UCLS_wNDs_Normal_Body, and shows the window at the
 * end. The calc_Recommendation_Code helpers return a UCL_Table value, and return NONE when the
 * sample is under 10 or a candidate UCL cannot be computed.
 */
using System;
using System.Data;
using System.Drawing;
using FarPoint.Win.Spread;
using System.IO;
using static ProLib.Calc;
using static ProLib.Test;
using static ProLib.GAM;
using static ProLib.GOF;
using static ProLib.UCL;
using static ProLib.SForm;
using static ProLib.Transform;
using static System.Drawing.FontStyle;

namespace LorriRa
{
    public partial class Formatter
    {
		/// <summary>
		/// Prints six blank lines, then three centred blue size-12 note lines about choosing a 95%
		/// UCL.
		/// </summary>
		void Old_Full_Recommendation_Message(IOutputFormatter outputF)
        {
            outputF.PrintBlankLine(6);
            outputF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c', "Note: Suggestions regarding the selection of a 95% UCL are provided to help the user to select the most appropriate 95% UCL.");
            outputF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c', "and Rowe and Rowe (2003). However, simulations results will not cover all Real World data sets.");
            outputF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c', "For additional insight the user may want to consult a statistician.");
        }

		/// <summary>
		/// Prints the same kind of note as Old_Full_Recommendation_Message, without the leading
		/// blank lines and with the basis of the recommendations spelled out.
		/// </summary>
		void Full_Recommendation_Message(IOutputFormatter outputF)
        {
            outputF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c', "Note: Suggestions regarding the selection of a 95% UCL are provided to help the user to select the most appropriate 95% UCL.");
            outputF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c', "Recommendations are based upon data size, data distribution, and skewness using results from simulation studies.");
            outputF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c', "However, simulations results will not cover all Real World data sets; for additional insight the user may want to consult a statistician.");
        }

		/// <summary>
		/// The comparison is strict, so a UCL equal to the maximum gives no warning. For example,
		/// with a maximum of 10, a UCL of 10.0 returns false and 10.5 returns true.
		/// </summary>
		public static bool is_Max_Warning(double maximum_observation, double recommended_ucl_value)
        {
            return recommended_ucl_value > maximum_observation;
        }

        /// <summary>
        /// The result is Student_T for any n and any data.
        /// </summary>
        private static UCL_Table calc_Recommendation_Code_Normal_Distribution(int n, double[] raw_data)
        {
            return UCL_Table.Student_T;
        }

        private static UCL_Table calc_Recommendation_Code_Gamma_Distribution(int n, double[] raw_data)
        {
            Distinct_Count(n, raw_data);

            // A NaN shape estimate returns NONE before the sample size is checked.
            double k = calc_K_Hat(n, raw_data);

            if (double.IsNaN(k))
            {
                return UCL_Table.NONE;
            }

            if (n < 10)
            {
                return UCL_Table.NONE;
            }

            // With k = 0.8 and n = 60, the approximate gamma UCL is tried. With k = 0.8 and n =
            // 30, or with any k below 0.5, the adjusted gamma UCL is tried instead.
            if (k >= 0.5 && n >= 50)
            {
                double ucl1 = calc_Approximate_Gamma_UCL(n, 0.95, raw_data);

                // A NaN or non-positive UCL means the candidate cannot be reported, so NONE is
                // returned rather than Approximate_Gamma.
                if (double.IsNaN(ucl1) || ucl1 <= 0.0)
                    return UCL_Table.NONE;
                else
                    return UCL_Table.Approximate_Gamma;
            }
            else
            {
                // This branch covers n from 10 upward whenever k is below 0.5, and n from 10 to 49
                // otherwise.
                double ucl2 = calc_Adjusted_Gamma_UCL(n, 0.95, raw_data);

                if (double.IsNaN(ucl2) || ucl2 <= 0.0)
                    return UCL_Table.NONE;
                else
                    return UCL_Table.Adjusted_Gamma;
            }
         }				

        private static UCL_Table calc_Recommendation_Code_Lognormal_Distribution(int n, double[] raw_data)
        {
            Distinct_Count(n, raw_data);
            // This flag is worked out before the size checks and decides the result only when n is
            // 28 or more.
            bool can_Calc_HUCL = can_Calc_H_UCL(n, 0.95, raw_data);

            double[] raw_data_Log;
            double std_Deviation_Log;
            // The standard deviation of the log-transformed values drives the choice for mid-sized
            // samples.
            raw_data_Log = get_Log_Transformed_Array(n, raw_data);
            std_Deviation_Log = ProLib.GStat.calc_Standard_Deviation(n, raw_data_Log);


            if (n < 10)
            {
                return UCL_Table.NONE;
            }

            // For n from 10 to 27, a log standard deviation below 1.5 selects HUCL, and anything
            // else selects Student_T. For example, with n = 20, a value of 1.2 gives HUCL and 2.0
            // gives Student_T.
            if (n < 28)
            {
                // A null log array or a NaN deviation means the log choice cannot be made, so NONE
                // is returned.
                if (raw_data_Log == null || double.IsNaN(std_Deviation_Log))
                {
                    return UCL_Table.NONE;
                }
                else
                {
                    return std_Deviation_Log < 1.5 ? UCL_Table.HUCL : UCL_Table.Student_T;
                }
            }
            else
            {
                if (can_Calc_HUCL)
                {
                    return UCL_Table.HUCL;
                }
                else
                {
                    return UCL_Table.NONE;
                }
            }
        }				

        private static UCL_Table calc_Recommendation_Code_NonParametric_Distribution(int n, double[] raw_data)
        {
            Distinct_Count(n, raw_data);
            can_Calc_H_UCL(n, 0.95, raw_data);
            double v_Hat;
            v_Hat = V_Hat(n, raw_data);

            // The returned kind depends only on n: NONE below 10, otherwise Student_T.
            if (n < 10)
            {
                return UCL_Table.NONE;
            }
            else
            {
                return UCL_Table.Student_T;
            }
        }				

		public void UCLS_wNDs_Normal(ISelectedData selectedData)
        {
            bool useData = false;

            // Each varValTable entry is unboxed to the exact type, so the stored values must be a
            // bool, an int and a double.
            bool full_Precision = (bool)varValTable[VAR.b_FULL_PRECISION];
            int numBoot = (int)varValTable[VAR.i_UCL_WND_NORMAL_NBOOT];
            double cc = (double)varValTable[VAR.d_UCL_WND_NORMAL_CC];

            int groupCol = selectedData.GetGroupColVar();

            int[] columnIndices = selectedData.GetXSelectedColIndices();
            int[] detectColIndices = selectedData.GetDetectColIndices();

            string dataName = "";

            object[] raw_Data;
            object[] detects_Data;
            string[] spreadColumn;
            string[] grp_Labels = null;

            double[] raw_Doubles = null;
            double[] detect_Doubles = null;

            // GetData fills parallel arrays, so raw_Data[i], detects_Data[i], spreadColumn[i] and
            // grp_Labels[i] describe the same column or group.
            dal.GetData(columnIndices, detectColIndices, groupCol, out raw_Data, out detects_Data, out spreadColumn, out grp_Labels, true);

            Output output = (Output)WindowGenerator.GetInstance().
                                        CreateWindow(WINDOW_TYPE.OUTPUT, "UCLwNDsNormal");
            IOutputFormatter outputF = output;

            // A first column index of -1 marks that the ISM data set in ProLib.BIS is used.
            if (columnIndices[0] == -1) { useData = true; }
            UCLS_wNDs_Normal_Header(outputF);

            for (int i = 0; i < raw_Data.Length; ++i)
            {
                // Only the first pass takes the ISM arrays in place of raw_Data[0]; later passes
                // read the fetched columns.
                if (useData && i == 0)
                {
                    raw_Doubles = ProLib.BIS.BIS_WNDS_Data;
                    detect_Doubles = ProLib.BIS.BIS_WNDS_Detects;

                    dataName = "ISM Data";
                }
                else
                {
                    raw_Doubles = (double[])raw_Data[i];
                    detect_Doubles = (double[])detects_Data[i];

                    // With grouping on, the group label is wrapped in parentheses after the column
                    // name. For example, column "Lead" with group "A" gives "Lead (A)".
                    dataName = spreadColumn[i] +
                        (groupCol == -1 ? "" : " (") + grp_Labels[i] + (groupCol == -1 ? "" : ")");
                }

                UCLS_wNDs_Normal_Body(
                    outputF,
                    full_Precision,
                    numBoot,
                    dataName,
                    cc,
                    raw_Doubles, detect_Doubles);
            }

            // The window is shown only after every data set's body has been printed into it.
            output.Show();
            LogMessage.LogInformation("Generated Normal UCLs with NDs results!");
        }				

		void UCLS_wNDs_Normal_Header(IOutputFormatter outputF)
        {
            outputF.PrintLine(
                new object[] { "Normal UCL Statistics for Data Sets with Non-Detects" },
                new int[] { 12 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black },
                new char[] { 'c' });

            // This blank centred line separates the title from the options block.
            outputF.PrintLine(
                new object[] { "" },
                new int[] { 12 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black },
                new char[] { 'c' });

            // The option rows reuse a single two-cell buffer, with the label right-aligned in
            // width 3 and the value left-aligned in width 9.
            object[] data = new object[2];
            int[] widths = { 3, 9 };
            FontStyle[] fontstyles = { FontStyle.Regular, FontStyle.Regular };
            Color[] colors = { Color.Black, Color.Black };
            char[] aligns = { 'r', 'l' };

            data[0] = "User Selected Options";
            data[1] = "";
            outputF.PrintLine(data, widths, fontstyles, colors, aligns);

            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + Date_Time_String);

            data[0] = "From File   ";
            data[1] = pathName;
            outputF.PrintLine(data, widths, fontstyles, colors, aligns);

            data[0] = "Full Precision   ";
            data[1] = (bool)varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF";
            outputF.PrintLine(data, widths, fontstyles, colors, aligns);

            // The formatted coefficient can carry leading spaces, which are trimmed before "%" is
            // shown.
            string cc = get_Confidence_Coefficient_String(
                                (double)varValTable[VAR.d_UCL_WND_NORMAL_CC]) + "%";
            data[0] = "Confidence Coefficient   ";
            data[1] = cc.TrimStart(' ');
            outputF.PrintLine(data, widths, fontstyles, colors, aligns);

            int nboot = (int)varValTable[VAR.i_UCL_WND_NORMAL_NBOOT];
            data[0] = "Number of Bootstrap Operations   ";
            data[1] = nboot.ToString();
            outputF.PrintLine(data, widths, fontstyles, colors, aligns);
            // The empty heading ends the header before the per-data-set bodies follow.
            outputF.PrintHeading("", 12, Color.Black);
        }
    }
}
