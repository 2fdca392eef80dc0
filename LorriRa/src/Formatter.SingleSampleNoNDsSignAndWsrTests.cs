/*
 * Runs a one-sample sign test and sets up a Wilcoxon signed rank (WSR) run for data without
 * nondetects, writing formatted results to an output window. The sign-test body reads its settings
 * from varValTable under the SIGN keys. It cleans the data, computes summary statistics and counts
 * against the action level, and picks one of four hypothesis forms by option code. It then prints
 * a block of lines through IOutputFormatter. The WSR entry point creates the window and fetches
 * data through dal. It prints the header once before handing each data set to
 * HT_SS_NoNDs_WSR_Test_Body, and shows the window only after all output is written. The header
 * reads its options from the WSR keys and uses the class field pathName.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Computes the sign test for one data set and appends its result block under siteName.
        /// Settings come from varValTable, statistics from ProLib, and every line goes through
        /// outputF.PrintLine, so nothing is returned.
        /// </summary>
        private void HT_SS_NoNDs_Sign_Test_Body(IOutputFormatter outputF, string siteName,
                                                double[] raw_site_data)
        {
            // Each setting is unboxed with a direct cast, so a table entry stored under another
            // type, or a null entry, throws before any output is written.
            bool Full_Precision = (bool)varValTable[VAR.b_FULL_PRECISION];
            double Confidence_Coefficient = (double)varValTable[VAR.d_HT_SS_FULL_SIGN_CC];
            double Compl_Limit = (double)varValTable[VAR.d_HT_SS_FULL_SIGN_COMPLIMIT];
            double Act_Dif = (double)varValTable[VAR.d_HT_SS_FULL_SIGN_SUBDIFF];
            // Only the values 0 to 3 select a test form. Any other value leaves Test_Value and
            // P_Value at NaN and prints no hypothesis or conclusion section.
            int Test_Option = (int)varValTable[VAR.i_HT_SS_FULL_SIGN_FORM_CODE];

            int Number_Observations;
            int Count_NO;
            int DISTINCT_Count;
            int Count_Below;
            int Count_Equal;
            int Count_Above;
            // Reject_Null starts false so it has a defined value even when no test branch runs.
            bool Reject_Null = false;
            bool Large_Sample;

            // NaN is the default because every comparison with NaN is false, so none of the three
            // P-Value versus Alpha lines print when no branch sets P_Value.
            double Test_Value = double.NaN;
            double P_Value = double.NaN;
            double Alpha;
            double Data_Minimum;
            double Data_Maximum;
            double Data_Mean;
            double Data_Median;
            double Data_SE;
            double Data_SD;

            // For example, a stored coefficient of 0.95 gives Alpha = 0.05. That value is then
            // compared with P_Value and printed in the conclusion lines.
            Alpha = 1.0 - Confidence_Coefficient; 

            // First, create a workable data set
            Number_Observations = ProLib.PStat.calc_Number_Observations(raw_site_data);
            // Missing observations are counted on the raw array with the raw count, before
            // cleaning, because cleaning drops them. The count is printed only when it is above
            // zero.
            Count_NO = ProLib.PStat.get_No_Observation_Count(Number_Observations, raw_site_data);  
            double[] data = ProLib.PStat.get_Data_Fix_Data_Array(Number_Observations, raw_site_data); // remove NaN and remove NDs
            Number_Observations = ProLib.PStat.calc_Number_Observations(data); // recompute, as the Number_Observations may have been changed by the data fix

            // All statistics below use the cleaned array and the recomputed count, so they
            // describe valid observations only.
            DISTINCT_Count = ProLib.Calc.Distinct_Count(Number_Observations, data); 
            Data_Minimum = ProLib.GStat.calc_Minimum(Number_Observations, data);
            Data_Maximum = ProLib.GStat.calc_Maximum(Number_Observations, data);
            Data_Mean = ProLib.GStat.calc_Mean(Number_Observations, data);
            Data_Median = ProLib.GStat.calc_Median(Number_Observations, data);
            Data_SE = ProLib.GStat.calc_Standard_Error_of_the_Mean(Number_Observations, data);
            Data_SD = ProLib.GStat.calc_Standard_Deviation(Number_Observations, Data_Mean, data);

            // These counts are taken against the plain Compl_Limit and serve options 0, 1 and 3.
            // Option 2 overwrites them against the shifted limit.
            Count_Below = ProLib.HT.calc_Single_Sample_Count_Below(Number_Observations, Compl_Limit, data);
            Count_Equal = ProLib.HT.calc_Single_Sample_Count_Equal(Number_Observations, Compl_Limit, data);
            Count_Above = ProLib.HT.calc_Single_Sample_Count_Above(Number_Observations, Compl_Limit, data);

            // The threshold is strict: 41 observations counts as large, 40 does not. The flag only
            // chooses the label printed for Test_Value, since every branch computes Test_Value
            // with the same call.
            Large_Sample = (Number_Observations > 40);

            // All four branches compute Test_Value the same way and differ only in which P-value
            // function they call and which limit they pass.
            if (Test_Option == 0) // H0: Sample Mean/Median <= Action/Compliance Limit: Form 1
            {
                Test_Value = ProLib.HT.calc_Sign_One_Sample_Test_Value(Number_Observations, Compl_Limit, data);
                P_Value = ProLib.HT.calc_Sign_One_Sample_P_Value_Form1(Number_Observations, Compl_Limit,
                                                               Confidence_Coefficient, data);
                // Reject_Null is true exactly when P_Value exceeds Alpha. For example, P_Value
                // 0.20 with Alpha 0.05 gives true, which later selects the blue "Do Not Reject H0"
                // text.
                Reject_Null = (P_Value > Alpha);
            }

            if (Test_Option == 1) // H0: Sample Mean/Median >= Action/Compliance Limit: Form 2
            {
                Test_Value = ProLib.HT.calc_Sign_One_Sample_Test_Value(Number_Observations, Compl_Limit, data);
                P_Value = ProLib.HT.calc_Sign_One_Sample_P_Value_Form2(Number_Observations, Compl_Limit,
                                                               Confidence_Coefficient, data);
                Reject_Null = (P_Value > Alpha);
            }

            if (Test_Option == 2) // H0: Sample Mean/Median >= Action/Compliance Limit With Substantial Difference (Form 2)
            {
                // Every count, the test value and the P-value are taken against the shifted limit.
                // For example, an action level of 10 with S = 2 counts observations relative to
                // 12. This is why the output labels for this option carry "+ S".
                Count_Below = ProLib.HT.calc_Single_Sample_Count_Below(Number_Observations, Compl_Limit + Act_Dif, data);
                Count_Equal = ProLib.HT.calc_Single_Sample_Count_Equal(Number_Observations, Compl_Limit + Act_Dif, data);
                Count_Above = ProLib.HT.calc_Single_Sample_Count_Above(Number_Observations, Compl_Limit + Act_Dif, data);

                Test_Value = ProLib.HT.calc_Sign_One_Sample_Test_Value(Number_Observations, Compl_Limit + Act_Dif, data);
                P_Value = ProLib.HT.calc_Sign_One_Sample_P_Value_Form2(Number_Observations, Compl_Limit + Act_Dif,
                                                               Confidence_Coefficient, data);
                Reject_Null = (P_Value > Alpha);
            }

            if (Test_Option == 3) // H0: Sample Mean/Median = Action/Compliance Limit
            {
                Test_Value = ProLib.HT.calc_Sign_One_Sample_Test_Value(Number_Observations, Compl_Limit, data);
                // The two-sided form uses its own P-value function. The test value call is the
                // same as in the one-sided forms.
                P_Value = ProLib.HT.calc_Sign_One_Sample_P_Value_2_Sided(Number_Observations, Compl_Limit,
                                                               Confidence_Coefficient, data);
                Reject_Null = (P_Value > Alpha);
            }

            // Generate the Output

            outputF.PrintLine(new object[] { "" }, new int[] { 9 }, 
                new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] {'l'});
            // The site heading is framed by blank bold lines so each data set's block stands apart
            // in the output window.
            outputF.PrintLine(new object[] { siteName }, new int[] { 9 },
                new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] {'l'});
            outputF.PrintLine(new object[] { "" }, new int[] { 9 },
                new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] {'l'});
            outputF.PrintLine(new object[] { "One Sample Sign Test" }, new int[] { 9 }, 
                new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
            outputF.PrintLine(new object[] { "" }, new int[] { 9 }, 
                new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] {'c'});

            outputF.PrintLine(new object[] { "Raw Statistics" }, new int[] { 9 }, 
                new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] {'c'});
            // PrintLine takes parallel arrays with one entry per cell: value, an int per cell,
            // font style, color and an alignment letter. The arrays must have equal lengths, here
            // two cells. Numbers go through SForm.get_String with the Full_Precision flag.
            outputF.PrintLine(new object[] { "Number of Valid Observations", ProLib.SForm.get_String(Full_Precision, Number_Observations) },
                new int[] { 5, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });

            // The missing-observation line is skipped when Count_NO is zero, so complete data sets
            // show one fewer line.
            if (Count_NO > 0)
            {
                outputF.PrintLine(new object[] { "Number of Missing Observations", ProLib.SForm.get_String(Full_Precision, Count_NO) },
                    new int[] { 5, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                    new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            }

            outputF.PrintLine(new object[] { "Number of Distinct Observations", ProLib.SForm.get_String(Full_Precision, DISTINCT_Count) },
                new int[] { 5, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });

            outputF.PrintLine(new object[] { "Minimum", ProLib.SForm.get_String(Full_Precision, Data_Minimum) },
                new int[] { 5, 1 },new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintLine(new object[] { "Maximum", ProLib.SForm.get_String(Full_Precision, Data_Maximum) }, new int[] { 5, 1 },
                new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintLine(new object[] { "Mean", ProLib.SForm.get_String(Full_Precision, Data_Mean) }, 
                new int[] { 5, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintLine(new object[] { "Median", ProLib.SForm.get_String(Full_Precision, Data_Median) },
                new int[] { 5, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintLine(new object[] { "SD", ProLib.SForm.get_String(Full_Precision, Data_SD) },
                new int[] { 5, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            outputF.PrintLine(new object[] { "SE of Mean", ProLib.SForm.get_String(Full_Precision, Data_SE) },
                new int[] { 5, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });

            // Option 2 uses "+ S" labels because its three counts were recomputed against
            // Compl_Limit + Act_Dif above. All other options show counts against the plain limit.
            if (Test_Option == 2) // Act/Compl. Limit With Substantial Difference
            {
                outputF.PrintLine(new object[] { "Number Above Action Level + S",
 ProLib.SForm.get_String(Full_Precision, Count_Above) }, new int[] { 5, 1 },
                    new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                    new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "Number Equal Action Level + S",
 ProLib.SForm.get_String(Full_Precision, Count_Equal) }, new int[] { 5, 1 },
                    new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                    new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "Number Below Action Level + S",
 ProLib.SForm.get_String(Full_Precision, Count_Below) }, new int[] { 5, 1 },
                    new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                    new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            }
            else
            {
                outputF.PrintLine(new object[] { "Number Above Action Level",
 ProLib.SForm.get_String(Full_Precision, Count_Above) }, new int[] { 5, 1 },
                    new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                    new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "Number Equal Action Level",
 ProLib.SForm.get_String(Full_Precision, Count_Equal) }, new int[] { 5, 1 },
                    new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                    new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "Number Below Action Level",
 ProLib.SForm.get_String(Full_Precision, Count_Below) }, new int[] { 5, 1 },
                    new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                    new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            }

            outputF.PrintLine(new object[] { "" }, new int[] { 9 }, 
                new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });

            // Each option block prints, in order, the null hypothesis, the test statistic, the
            // P-value and a conclusion. Only the inequality text and the limit shown differ
            // between blocks.
            if (Test_Option == 0)  // H0: Sample Mean (site) <= Action/Compl. Limit (Form 1)
            {
                outputF.PrintLine(new object[] { "H0: Sample Median <= " 
                        + ProLib.SForm.get_String(Full_Precision, Compl_Limit).Trim() + "   (Form 1)" },
                    new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, 
                    new Color[] { Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 9 }, 
                new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                // Large_Sample only changes the label. The value printed is the same Test_Value in
                // both branches.
                if (Large_Sample)
                {
                    outputF.PrintLine(new object[] { "Large Sample Z Test Statistic",
 ProLib.SForm.get_String(Full_Precision, Test_Value) }, new int[] { 5, 1 },
                        new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                        new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                }
                else
                {
                    outputF.PrintLine(new object[] { "Test Value Based Upon BD (Binomial Dist)",
 ProLib.SForm.get_String(Full_Precision, Test_Value) }, new int[] { 5, 1 },
                        new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                        new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                }
                outputF.PrintLine(new object[] { "P-Value", ProLib.SForm.get_String(Full_Precision, P_Value) }, 
                    new int[] { 5, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                    new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 9 }, 
                new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                // Alpha is always formatted with full precision off here, whatever the user
                // setting. The P-Value versus Alpha lines at the end use the Full_Precision flag
                // instead.
                outputF.PrintLine(new object[] { "Conclusion with Alpha = " + ProLib.SForm.get_String(false, Alpha).Trim() },
                    new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                // A true Reject_Null, meaning P_Value above Alpha, prints the blue "Do Not Reject
                // H0" line. Otherwise the red line states the opposite inequality, here Median >
                // limit.
                if (Reject_Null)
                {
                    outputF.PrintLine(new object[] { "   Do Not Reject H0 at the specified level of significance"
                            + " (" + ProLib.SForm.get_String(false, Alpha).Trim() + "), Conclude Median <= " 
                            + ProLib.SForm.get_String(Full_Precision, Compl_Limit).Trim() }, new int[] { 9 },
                        new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
                }
                else
                {
                    outputF.PrintLine(new object[] { "   Reject H0 at the specified level of significance"
                            + " (" + ProLib.SForm.get_String(false, Alpha).Trim() + "), Conclude Median > " 
                            + ProLib.SForm.get_String(Full_Precision, Compl_Limit).Trim() }, new int[] { 9 }, 
                        new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
                }
            }

            if (Test_Option == 1) // H0: Sample Mean (site) >= Action/Compl. Limit (Form 2)
            {
                outputF.PrintLine(new object[] { "H0: Sample Median >= " 
                        + ProLib.SForm.get_String(Full_Precision, Compl_Limit).Trim() + "   (Form 2)" }, 
                    new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, 
                    new Color[] { Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 9 }, 
                new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                if (Large_Sample)
                {
                    outputF.PrintLine(new object[] { "Large Sample Z Test Statistic", ProLib.SForm.get_String(Full_Precision, Test_Value) },
                        new int[] { 5, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                        new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                }
                else
                {
                    outputF.PrintLine(new object[] { "Test Value Based Upon BD (Binomial Dist)", ProLib.SForm.get_String(Full_Precision, Test_Value) },
                        new int[] { 5, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                        new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                }
                outputF.PrintLine(new object[] { "P-Value", ProLib.SForm.get_String(Full_Precision, P_Value) }, new int[] { 5, 1 },
                    new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, 
                    new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 9 }, 
                new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "Conclusion with Alpha = " + ProLib.SForm.get_String(false, Alpha).Trim() },
                    new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                // Same pattern as Form 1, with the inequalities reversed: not rejecting concludes
                // >=, rejecting concludes <.
                if (Reject_Null)
                {
                    outputF.PrintLine(new object[] { "   Do Not Reject H0 at the specified level of significance (" + ProLib.SForm.get_String(false, Alpha).Trim() + "), Conclude Median >= " + ProLib.SForm.get_String(Full_Precision, Compl_Limit).Trim() },
                        new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
                }
                else
                {
                    outputF.PrintLine(new object[] { "   Reject H0 at the specified level of significance (" + ProLib.SForm.get_String(false, Alpha).Trim() + "), Conclude Median < " + ProLib.SForm.get_String(Full_Precision, Compl_Limit).Trim() },
                        new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
                }
            }

            if (Test_Option == 2) // H0: Sample Mean/Median >= Action/Compl. Limit + Substantial Difference (Form 2)
            {
                // The H0 line shows the limit and S as two separate formatted numbers joined by "
                // + ", not as their computed sum.
                outputF.PrintLine(new object[] { "H0: Sample Median >= " + ProLib.SForm.get_String(Full_Precision, Compl_Limit).Trim() + " + " + ProLib.SForm.get_String(Full_Precision, Act_Dif).Trim() + " (Form 2)" },
                    new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                if (Large_Sample)
                {
                    outputF.PrintLine(new object[] { "Large Sample Z Test Statistic", ProLib.SForm.get_String(Full_Precision,
 Test_Value) }, new int[] { 5, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black,
 Color.Black }, new char[] { 'r', 'l' });
                }
                else
                {
                    outputF.PrintLine(new object[] { "Test Value Based Upon BD (Binomial Dist)", ProLib.SForm.get_String(Full_Precision,
 Test_Value) }, new int[] { 5, 1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black,
 Color.Black }, new char[] { 'r', 'l' });
                }
                outputF.PrintLine(new object[] { "P-Value", ProLib.SForm.get_String(Full_Precision, P_Value) }, new int[] { 5, 1 },
                    new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "Conclusion with Alpha = " + ProLib.SForm.get_String(false, Alpha).Trim() },
                    new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                // Both conclusion texts repeat the limit and S separately, matching the H0 line
                // above.
                if (Reject_Null)
                {
                    outputF.PrintLine(new object[] { "   Do Not Reject H0 at the specified level of significance (" + ProLib.SForm.get_String(false, Alpha).Trim() + "), Conclude Median >= " + ProLib.SForm.get_String(Full_Precision, Compl_Limit).Trim() + " + " + ProLib.SForm.get_String(Full_Precision, Act_Dif).Trim() },
                        new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
                }
                else
                {
                    outputF.PrintLine(new object[] { "   Reject H0 at the specified level of significance (" + ProLib.SForm.get_String(false, Alpha).Trim() + "), Conclude Median < " + ProLib.SForm.get_String(Full_Precision, Compl_Limit).Trim() + " + " + ProLib.SForm.get_String(Full_Precision, Act_Dif).Trim() },
                        new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
                }
            }

            if (Test_Option == 3) // H0: Sample Mean/Median = Action/Compl. Limit
            {
                // The two-sided form has no "(Form n)" suffix. Its reject text uses "<>" for not
                // equal.
                outputF.PrintLine(new object[] { "H0: Sample Median = " + ProLib.SForm.get_String(Full_Precision, Compl_Limit).Trim() },
                    new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });

                if (Large_Sample)
                {
                    outputF.PrintLine(new object[] { "Large Sample Z Test Statistic",
 ProLib.SForm.get_String(Full_Precision, Test_Value) }, new int[] { 5, 1 },
                        new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black },
 new char[] { 'r', 'l' });
                }
                else
                {
                    outputF.PrintLine(new object[] { "Test Value Based Upon BD (Binomial Dist)",
 ProLib.SForm.get_String(Full_Precision, Test_Value) }, new int[] { 5, 1 },
                        new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black },
 new char[] { 'r', 'l' });
                }
                outputF.PrintLine(new object[] { "P-Value", ProLib.SForm.get_String(Full_Precision, P_Value) }, new int[] { 5, 1 },
                    new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "Conclusion with Alpha = " + ProLib.SForm.get_String(false, Alpha).Trim() },
                    new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                if (Reject_Null)
                {
                    outputF.PrintLine(new object[] { "   Do Not Reject H0 at the specified level of significance ("
 + ProLib.SForm.get_String(false, Alpha).Trim() + "), Conclude Median = " + ProLib.SForm.get_String(Full_Precision,
 Compl_Limit).Trim() }, new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
                }
                else
                {
                    outputF.PrintLine(new object[] { "   Reject H0 at the specified level of significance ("
 + ProLib.SForm.get_String(false, Alpha).Trim() + "), Conclude Median <> " + ProLib.SForm.get_String(Full_Precision,
 Compl_Limit).Trim() }, new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
                }
            }

            // For a numeric P_Value exactly one of these three lines prints. A NaN P_Value, left
            // when no option matched, prints none. The equal case is shown in red like the
            // less-than case.
            if (P_Value > Alpha)
            {
                outputF.PrintLine(new object[] { "   P-Value > Alpha (" + ProLib.SForm.get_String(Full_Precision, Alpha).Trim() + ")" },
                    new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
            }

            if (P_Value < Alpha)
            {
                outputF.PrintLine(new object[] { "   P-Value < Alpha (" + ProLib.SForm.get_String(Full_Precision, Alpha).Trim() + ")" },
                    new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
            }

            if (P_Value == Alpha)
            {
                outputF.PrintLine(new object[] { "   P-Value = Alpha (" + ProLib.SForm.get_String(Full_Precision, Alpha).Trim() + ")" },
                    new int[] { 9 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
            }

            // The trailing blank line separates this site's block from the next one when several
            // groups are processed in a row.
            outputF.PrintLine(new object[] { "" }, new int[] { 9 }, 
                new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });

        }
        /// <summary>
        /// Entry point for the uncensored WSR test on the current selection. It opens an output
        /// window, fetches data, prints the header once, runs HT_SS_NoNDs_WSR_Test_Body for each
        /// data set, then shows the window and logs.
        /// </summary>
        public void HT_SS_NoNDs_WSR_Test(ISelectedData selectedData)
        {
            // The window is kept both as Output, for Show, and as IOutputFormatter, for printing.
            // Both names refer to the same object.
            Output output = (Output)WindowGenerator.GetInstance().CreateWindow(
                WINDOW_TYPE.OUTPUT, "WSR_HT_NoNDs");
            IOutputFormatter outputF = output;

            // The single selected column index is wrapped in an array because GetData takes an
            // array of indices.
            int[] selectedXIndex = new int[] { selectedData.GetSelectedXIndex() };
            int groupColVar = selectedData.GetGroupColVar();

            object[] data;
            string[] labels;

            string[] selectedGroups;

            string message;

            double[] raw_site_data = null;

            // GetData fills data, labels and selectedGroups through out parameters. The header is
            // printed after the fetch and before any body, so it heads the window exactly once.
            dal.GetData(selectedXIndex, groupColVar, out data, out labels, out selectedGroups, true);
            HT_SS_NoNDs_WSR_Test_Header(outputF);

            // With a group column, each element of data gets its own body block. labels[i] and
            // selectedGroups[i] are paired with data[i] by index, so those arrays must be at least
            // as long as data.
            if (groupColVar >= 0)
            {
                for (int i = 0; i < (data).Length; i++)
                {
                    raw_site_data = (double[])data[i];

                    // Inside this branch groupColVar is at least 0, so the parentheses are always
                    // added. For example, label "Arsenic" and group "Site A" give "Arsenic (Site
                    // A)".
                    message = labels[i] + (groupColVar == -1 ? "": " (") + selectedGroups[i] + (groupColVar == -1 ? "": ")");
                    HT_SS_NoNDs_WSR_Test_Body(outputF, message, raw_site_data);
                }
            } 
            else
            {
                // An index of -1 takes the data from ProLib.BIS.BIS_Full_Data with the fixed title
                // "ISM Data". Whatever GetData returned in data is not used in that case.
                if (selectedXIndex[0] == -1)
                {
                    message = "ISM Data";
                    raw_site_data = ProLib.BIS.BIS_Full_Data;
                }
                else
                {
                    // Without grouping, only the first returned column is tested, titled with its
                    // label.
                    raw_site_data = (double[])data[0];
                    message = labels[0];
                }
                HT_SS_NoNDs_WSR_Test_Body(outputF, message, raw_site_data);
            }

            // The window is shown only after every block has been printed, so the user sees the
            // complete report at once.
            output.Show();

            LogMessage.LogInformation("Generated One Sided WSR Hypothesis Test Results for Uncensored Data!");

        }


        /// <summary>
        /// Prints the report title and the user-selected options: date/time, source file, precision
        /// flag, confidence coefficient, substantial difference, action level and hypotheses. All
        /// values are read from varValTable under the WSR keys.
        /// </summary>
        private void HT_SS_NoNDs_WSR_Test_Header(IOutputFormatter outputF)
        {
            outputF.PrintLine(new object[] { "One Sample Wilcoxon Signed Rank Test for " + "Uncensored Full Data Sets without NDs" }, new int[] { 12 },
                new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
            outputF.PrintLine(new object[] { "" }, new int[] { 12 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });

            outputF.PrintLine(new object[] { "User Selected Options", "" }, new int[] { 3, 9 }, 
                new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });


            // The computation timestamp comes from SForm.Date_Time_String and is appended after
            // the program name.
            string dateTimeString = "LorriRa 5.2 "
                + ProLib.SForm.Date_Time_String;

            outputF.PrintHeaderLine(3, 9, "Date/Time of Computation", dateTimeString);

            // pathName is a field of the class, so the file shown is whatever that field holds
            // when the test runs.
            outputF.PrintLine(new object[] { "From File   ", pathName }, new int[] { 3, 9 }, new FontStyle[] { FontStyle.Regular,
 FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            // The boolean setting is unboxed and shown as "ON" or "OFF".
            outputF.PrintLine(new object[] { "Full Precision   ", (bool)varValTable[VAR.b_FULL_PRECISION] ? "ON" :
 "OFF" }, new int[] { 3, 9 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black,
 Color.Black }, new char[] { 'r', 'l' });
            // The coefficient string gets a "%" suffix, and leading spaces are trimmed before
            // printing.
            string stringValue = ProLib.SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_HT_SS_FULL_WSR_CC]) + "%";
            outputF.PrintLine(new object[] { "Confidence Coefficient   ", stringValue.TrimStart(' ') }, new int[] {
 3, 9 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r',
 'l' });
            double actDif = (double)varValTable[VAR.d_HT_SS_FULL_WSR_SUBDIFF];
            // F3 always shows three decimals, formatted with the current culture. For example, 2.5
            // prints as "2.500", and the same applies to the action level below.
            outputF.PrintLine(new object[] { "Substantial Difference   ", actDif.ToString("F3") }, new int[] { 3,
 9 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r',
 'l' });
            double compLimit = (double)varValTable[VAR.d_HT_SS_FULL_WSR_COMPLIMIT];
            outputF.PrintLine(new object[] { "Action Level   ", compLimit.ToString("F3") }, new int[] { 3, 9 }, 
                new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            
            // testOption selects both the null and the alternative text. A value outside 0 to 3
            // leaves both strings empty, so the two lines print with a blank value.
            int testOption = (int)varValTable[VAR.i_HT_SS_FULL_WSR_FORM_CODE];
            string nullHypothesis = "";
            if (testOption == 0)
            {
                nullHypothesis = "Mean/Median <= Action Level (Form 1)";
            }
            else if (testOption == 1)
            {
                nullHypothesis = "Mean/Median >= Action Level (Form 2)";
            }
            else if (testOption == 2)
            {
                nullHypothesis = "Mean/Median >= Action/compliance Limit + Substantial Difference, S (Form 2)";
            }
            else if (testOption == 3)
            {
                nullHypothesis = "Mean/Median = Action/compliance Limit (2 Sided Alternative)";
            }
            outputF.PrintLine(new object[] { "Selected Null Hypothesis   ", nullHypothesis }, new int[] { 3, 9 }, new FontStyle[] 
                { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });

            // For each option the alternative is the complement of the null chosen above: > for
            // Form 1, < for both Form 2 variants, and <> for the two-sided case.
            string alternativeHypothesis = "";
            if (testOption == 0)
            {
                alternativeHypothesis = "Mean/Median > the Action Level";
            }
            else if (testOption == 1)
            {
                alternativeHypothesis = "Mean/Median < the Action Level";
            }
            else if (testOption == 2)
            {
                alternativeHypothesis = "Mean/Median < the Action/compliance Limit + Substantial Difference, S";
            }
            else if (testOption == 3)
            {
                alternativeHypothesis = "Mean/Median <> Action/compliance Limit";
            }
            outputF.PrintLine(new object[] { "Alternative Hypothesis   ", alternativeHypothesis }, new int[] { 3, 9 }, new FontStyle[] 
                { FontStyle.Regular, FontStyle.Regular }, new Color[] {
 Color.Black, Color.Black }, new char[] { 'r', 'l' });

        }
    }
}
