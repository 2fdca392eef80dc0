/*
 * Builds sample-size report windows for a set of statistical designs: estimating a mean, one- and
 * two-sample hypothesis tests, a proportion test and acceptance sampling. Each public method reads
 * its decision parameters from the shared varValTable, asks WindowGenerator for an Output window,
 * and writes into it through IOutputFormatter. It writes a header that echoes the inputs, then a
 * body whose sample sizes come from SSize, and only then calls Show. The private header and body
 * helpers never read the table themselves. They depend entirely on the values and the formatter
 * handed to them, so one header can serve several tests.
 */
using System;
using ProLib;
using System.Drawing;

namespace LorriRa
{
    public class FormatNumberSamples
    {
        /// <summary>
        /// Shared source of every input in this class, created once per instance. Each public
        /// method casts the value it reads to the type its key prefix suggests: d_ keys are read as
        /// double and the i_ key as int.
        /// </summary>
        VarValTable varValTable = VarValTable.CreateInstance();

        /// <summary>
        /// No setup beyond the field initializer, so an instance is ready as soon as it is
        /// constructed.
        /// </summary>
        public FormatNumberSamples()
        {
        }

        /// <summary>
        /// Reads confidence coefficient, allowable error and standard deviation, then writes the
        /// header before the body into a window named "SizeMean" and shows it.
        /// </summary>
        public void Sample_Size_Estimate_Mean()
        {
            double ConfCoef = (double)varValTable[VAR.d_SAMPLE_SIZES_ESTIMATE_MEAN_CONFCOEF];
            double Delta = (double)varValTable[VAR.d_SAMPLE_SIZES_ESTIMATE_MEAN_DELTA];
            double Stdv = (double)varValTable[VAR.d_SAMPLE_SIZES_ESTIMATE_MEAN_STDV];
            // The same window object is used twice: as Output so it can be shown, and as
            // IOutputFormatter so the helpers can only write rows to it.
            Output frm = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "SizeMean");
            IOutputFormatter outF = frm;
            Estimate_Mean_Header(ConfCoef, Delta, Stdv, outF);
            Sample_Size_Estimate_Mean_Body(ConfCoef, Delta, Stdv, outF);
            frm.Show();

        }

        /// <summary>
        /// Unlike the hypothesis-test headers, this one passes 3 and 9 only to the title calls. Its
        /// rows use the PrintHeaderLine overload that takes just a label and a value.
        /// </summary>
        void Estimate_Mean_Header(double ConfCoef, double Delta, double Stdv, IOutputFormatter outF)
        {
            string Title = "Estimate of Standard Deviation";
            string outStr = "  Sample Size for Estimation of Mean";
            outF.PrintHeaderTitle(3, 9, outStr);
            outStr = "  Based on Specified Values of Decision Parameters/DQOs (Data Quality Objectives)";
            outF.PrintHeaderTitle(3, 9, outStr);
            // Every value cell is prefixed with two spaces so values start at the same offset as
            // the header titles, which also begin with two spaces.
            outF.PrintHeaderLine("Date/Time of Computation", "  " + SForm.Date_Time_String);
            outF.PrintHeaderLine("User Selected Options", "");
            // The coefficient goes through SForm's confidence formatter with a "%" appended. The
            // acceptance-sampling header instead prints its coefficient with plain ToString and no
            // percent sign.
            outF.PrintHeaderLine("Confidence Coefficient", SForm.get_Confidence_Coefficient_String(ConfCoef) + "%");
            // double.ToString uses the current culture, so the decimal separator shown here
            // follows the machine's settings.
            outF.PrintHeaderLine("Allowable Error Margin", "  " + Delta.ToString());
            outF.PrintHeaderLine(Title, "  " + Stdv.ToString());
            outF.PrintBlankLine(12);

        }
        /// <summary>
        /// Computes a single sample size from the three inputs and writes two rows. The first is a
        /// column heading with an empty left cell, and the second holds the result under it.
        /// </summary>
        void Sample_Size_Estimate_Mean_Body(double ConfCoef, double Delta, double Stdv, IOutputFormatter outF)
        {
            int N = SSize.calc_Mean_Sample_Size(ConfCoef, Delta, Stdv);

            // The width array is handed straight to PrintTwoColumnLine. The padding string is
            // prefixed to each number so it sits under the heading text in the right-hand column.
            int[] vWidth = { 4, 3 };
            string Spaces = "                      ";
            outF.PrintTwoColumnLine(vWidth, "", " Approximate Minimum Sample Size");
            // The row label repeats the confidence coefficient with a "%" suffix, formatted the
            // same way as in the header.
            outF.PrintTwoColumnLine(vWidth, SForm.get_Confidence_Coefficient_String(ConfCoef) + "% Confidence Coefficient  ",
                Spaces + SForm.get_String(false, N));

        }


        /// <summary>
        /// Shared header for the t, sign, Wilcoxon signed rank and Wilcoxon-Mann-Whitney tests. The
        /// switch picks only the report title and the label of the standard-deviation row; all
        /// other rows are identical. A GUITYPE outside the five listed cases leaves both strings
        /// empty, so a blank title row and an unlabeled deviation row are printed.
        /// </summary>
        void Sample_Size_Header(GUITYPE guiType, double Alpha, double Beta, double Delta, double Stdv, IOutputFormatter outF)
        {
            string Title = "";
            string outStr = "";
            switch (guiType)
            {
                case GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST:
                    Title = "Estimate of Standard Deviation";
                    outStr = "  Sample Sizes for Single Sample t Test";
                    break;
                case GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST:
                    Title = "Estimate of Standard Deviation";
                    outStr = "  Sample Sizes for Single Sample Sign Test";
                    break;
                case GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST:
                    Title = "Estimate of Standard Deviation";
                    outStr = "  Sample Sizes for Single Sample Wilcoxon Signed Rank Test";
                    break;
                case GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST:
                    // The two-sample t test uses the shorter label "Estimate of SD", while the
                    // other four cases spell it out.
                    Title = "Estimate of SD";
                    outStr = "  Sample Sizes for Two Sample t Test";
                    break;
                case GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST:
                    Title = "Estimate of Standard Deviation";
                    outStr = "  Sample Sizes for Two Sample Wilcoxon-Mann-Whitney Test";
                    break;
            }
            // outStr is reused: it first holds the test-specific title, then the common DQO
            // subtitle written just after it.
            outF.PrintHeaderTitle(4, 8, outStr);
            outStr = "  Based on Specified Values of Decision Parameters/DQOs (Data Quality Objectives)";
            outF.PrintHeaderTitle(4, 8, outStr);
            // Every row in this header passes 4 and 8 to the formatter, which keeps these rows
            // consistent with the two titles above.
            outF.PrintHeaderLine(4, 8, "Date/Time of Computation", "  " + SForm.Date_Time_String);
            outF.PrintHeaderLine(4, 8, "User Selected Options", "");
            outF.PrintHeaderLine(4, 8, "False Rejection Rate [Alpha]", "  " + Alpha.ToString());
            outF.PrintHeaderLine(4, 8, "False Acceptance Rate [Beta]", "  " + Beta.ToString());
            outF.PrintHeaderLine(4, 8, "Width of Gray Region [Delta]", "  " + Delta.ToString());
            outF.PrintHeaderLine(4, 8, Title, "  " + Stdv.ToString());
            outF.PrintBlankLine(12);


        }

        /// <summary>
        /// Same layout as Sample_Size_Header, but the fourth argument, named Stdv here, carries the
        /// action-level proportion P0. It is labelled accordingly rather than as a deviation.
        /// </summary>
        void Proportion_Header(double Alpha, double Beta, double Delta, double Stdv, IOutputFormatter outF)
        {
            string Title = "Proportion/Action Level [P0]";
            string outStr = "  Sample Sizes for Single Sample Proportion Test";
            outF.PrintHeaderTitle(4, 8, outStr);
            outStr = "  Based on Specified Values of Decision Parameters/DQOs (Data Quality Objectives)";
            outF.PrintHeaderTitle(4, 8, outStr);
            outF.PrintHeaderLine(4, 8, "Date/Time of Computation", "  " + SForm.Date_Time_String);
            outF.PrintHeaderLine(4, 8, "User Selected Options", "");
            outF.PrintHeaderLine(4, 8, "False Rejection Rate [Alpha]", "  " + Alpha.ToString());
            outF.PrintHeaderLine(4, 8, "False Acceptance Rate [Beta]", "  " + Beta.ToString());
            outF.PrintHeaderLine(4, 8, "Width of Gray Region [Delta]", "  " + Delta.ToString());
            outF.PrintHeaderLine(4, 8, Title, "  " + Stdv.ToString());
            outF.PrintBlankLine(12);

        }



        /// <summary>
        /// Reads the four t-test inputs, writes the shared header for the single-sample t test,
        /// then writes one-sided and two-sided sizes into the window and shows it.
        /// </summary>
        public void Sample_Size_Hypothesis_Tests_SST_T_Test()
        {
            double Alpha = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_ALPHA];
            double Beta = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_BETA];
            double Delta = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_DELTA];
            double Stdv = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_STDV];
            Output frm = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "SizeSStTest");
            IOutputFormatter outF = frm;
            Sample_Size_Header(GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST, Alpha, Beta, Delta, Stdv, outF);
            Sample_Size_Hypothesis_Tests_SST_T_Test_Body(Alpha, Beta, Delta, Stdv, outF);
            frm.Show();

        }


        /// <summary>
        /// Both sizes come from the same four inputs. They differ only in which SSize routine is
        /// called, one for the single-sided and one for the two-sided alternative.
        /// </summary>
        void Sample_Size_Hypothesis_Tests_SST_T_Test_Body(double Alpha, double Beta, double Delta, double Stdv, IOutputFormatter outF)
        {
            int N1 = SSize.calc_Single_Sample_t_Test_Single_Side(Alpha, Beta, Delta, Stdv);
            int N2 = SSize.calc_Single_Sample_t_Test_Double_Sided(Alpha, Beta, Delta, Stdv);

            int[] vWidth = { 4, 3 };
            string Spaces = "                      ";
            outF.PrintTwoColumnLine(vWidth, "", " Approximate Minimum Sample Size");
            outF.PrintTwoColumnLine(vWidth, "Single Sided Alternative Hypothesis  ", Spaces + SForm.get_String(false, N1));
            outF.PrintTwoColumnLine(vWidth, "Two Sided Alternative Hypothesis  ", Spaces + SForm.get_String(false, N2));

        }

        /// <summary>
        /// The fourth value read here is the proportion P0, not a deviation. It is passed to the
        /// header and to the body, where the parameter is named Pzero.
        /// </summary>
        public void Sample_Size_Hypothesis_Tests_SST_Proportion()
        {
            double Alpha = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_ALPHA];
            double Beta = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_BETA];
            double Delta = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_DELTA];
            double Stdv = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_PROPORTION];
            Output frm = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "SizeSSProp");
            IOutputFormatter outF = frm;
            Proportion_Header(Alpha, Beta, Delta, Stdv, outF);
            Sample_Size_Hypothesis_Tests_SST_Proportion_Body(Alpha, Beta, Delta, Stdv, outF);
            frm.Show();

        }


        /// <summary>
        /// Calls three SSize proportion routines, each reporting through out flags whether its
        /// result can be shown. Form 1 gives the right-sided size and form 2 the left-sided size.
        /// Form 3 returns a two-sided size N3, separate lower and upper sizes LN1 and UN1, a flag
        /// for each of those two, and a flag bN3 for N3 itself. Each flag decides between printing
        /// the number and printing a not-feasible message.
        /// </summary>
        void Sample_Size_Hypothesis_Tests_SST_Proportion_Body(double Alpha, double Beta, double Delta, double Pzero, IOutputFormatter outF)
        {

            bool bN1, bN2, bN3, bOO1, bOO2;
            int LN1, UN1;

            int N1 = SSize.calc_Single_Sample_Proportion_Form_1(Alpha, Beta, Delta, Pzero, out bN1);
            int N2 = SSize.calc_Single_Sample_Proportion_Form_2(Alpha, Beta, Delta, Pzero, out bN2);
            int N3 = SSize.calc_Single_Sample_Proportion_Form_3
                (Alpha, Beta, Delta, Pzero,
                out bOO1, out bOO2, out bN3, out LN1, out UN1);

            int[] vWidth = { 4, 3 };
            // The second width array is used only on rows carrying the long not-feasible message,
            // so that text gets a different column split than the numeric rows.
            int[] vWidth1 = { 4, 6 };
            string Spaces = "                      ";
            outF.PrintTwoColumnLine(vWidth, "", "Approximate Minimum Sample Size");
            // If the right-sided result is not feasible, the message replaces the number. The row
            // label stays the same either way.
            if (bN1)
                outF.PrintTwoColumnLine(vWidth, "Right Sided Alternative Hypothesis  ", Spaces + SForm.get_String(false, N1));
            else
                outF.PrintTwoColumnLine(vWidth1, "Right Sided Alternative Hypothesis  ", "  Not Feasible - Please check your Decision Parameters/DQOs");

            if (bN2)
                outF.PrintTwoColumnLine(vWidth, "Left Sided Alternative Hypothesis  ", Spaces + SForm.get_String(false, N2));
            else
                outF.PrintTwoColumnLine(vWidth1, "Left Sided Alternative Hypothesis  ", "  Not Feasible - Please check your Decision Parameters/DQOs");

            // A blank line separates the one-sided rows from the two-sided block below.
            outF.PrintBlankLine(7);


            // When both the lower and upper flags are set, the row shows the text "max(a, b)"
            // built from LN1 and UN1, not N3. For example, LN1 = 12 and UN1 = 15 print "max(12,
            // 15)". Trim strips any surrounding blanks from get_String so the numbers sit tight
            // inside the parentheses. Note the nesting: the following "if (!bN3)" belongs to this
            // else, and the final else block pairs with that inner test.
            if (bOO1 && bOO2)
                outF.PrintTwoColumnLine(vWidth, "Two Sided Alternative Hypothesis  ", "                 max(" +
                    SForm.get_String(false, LN1).Trim() + ", " +
                    SForm.get_String(false, UN1).Trim() + ")");
            else
                if (!bN3)
                outF.PrintTwoColumnLine(vWidth1, "Two Sided Alternative Hypothesis  ", "  Not Feasible - Please check your Decision Parameters/DQOs");
            else
            {
                // This block runs only when bN3 is set and the lower and upper flags are not both
                // set. At least one of the Lower and Upper rows below therefore prints the
                // not-feasible message.
                if (bOO1)
                    outF.PrintTwoColumnLine(vWidth, "Two Sided Alternative Hypothesis (Lower)  ", Spaces + SForm.get_String(false, LN1));
                else
                    outF.PrintTwoColumnLine(vWidth1, "Two Sided Alternative Hypothesis (Lower)  ", "  Not Feasible - Please check your Decision Parameters/DQOs");

                if (bOO2)
                    outF.PrintTwoColumnLine(vWidth, "Two Sided Alternative Hypothesis (Upper)  ", Spaces + SForm.get_String(false, UN1));
                else
                    outF.PrintTwoColumnLine(vWidth1, "Two Sided Alternative Hypothesis (Upper)  ", "  Not Feasible - Please check your Decision Parameters/DQOs");

                // N3 is printed here whatever the lower and upper flags were, because bN3 has
                // already been checked on the way into this block.
                outF.PrintTwoColumnLine(vWidth, "Two Sided Alternative Hypothesis  ", Spaces + SForm.get_String(false, N3));
            }


        }



        /// <summary>
        /// Sign-test counterpart of the t-test flow. It reads its own four keys and selects the
        /// sign-test title in the shared header.
        /// </summary>
        public void Sample_Size_Hypothesis_Tests_SST_Sign_Test()
        {
            double Alpha = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST_ALPHA];
            double Beta = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST_BETA];
            double Delta = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST_DELTA];
            double Stdv = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST_STDV];
            Output frm = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "SizeSS_Sign");
            IOutputFormatter outF = frm;
            Sample_Size_Header(GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST, Alpha, Beta, Delta, Stdv, outF);
            Sample_Size_Hypothesis_Tests_SST_Sign_Test_Body(Alpha, Beta, Delta, Stdv, outF);
            frm.Show();

        }


        /// <summary>
        /// Same two-row layout as the t-test body, except the first row is labelled "One Sided"
        /// rather than "Single Sided". Both sizes come from the sign-test routines in SSize.
        /// </summary>
        void Sample_Size_Hypothesis_Tests_SST_Sign_Test_Body(double Alpha, double Beta, double Delta, double Stdv, IOutputFormatter outF)
        {
            int N1 = SSize.calc_Single_Sample_Sign_Test_Single_Side(Alpha, Beta, Delta, Stdv);
            int N2 = SSize.calc_Single_Sample_Sign_Test_Double_Sided(Alpha, Beta, Delta, Stdv);
            int[] vWidth = { 4, 3 };
            string Spaces = "                      ";
            outF.PrintTwoColumnLine(vWidth, "", " Approximate Minimum Sample Size");
            outF.PrintTwoColumnLine(vWidth, "One Sided Alternative Hypothesis  ", Spaces + SForm.get_String(false, N1));
            outF.PrintTwoColumnLine(vWidth, "Two Sided Alternative Hypothesis  ", Spaces + SForm.get_String(false, N2));

        }


        /// <summary>
        /// Wilcoxon signed rank counterpart. It reads the WSR keys and selects the WSR title in the
        /// shared header.
        /// </summary>
        public void Sample_Size_Hypothesis_Tests_SST_WSR_Test()
        {
            double Alpha = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST_ALPHA];
            double Beta = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST_BETA];
            double Delta = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST_DELTA];
            double Stdv = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST_STDV];
            Output frm = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "SizeSStWSR");
            IOutputFormatter outF = frm;
            Sample_Size_Header(GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST, Alpha, Beta, Delta, Stdv, outF);
            Sample_Size_Hypothesis_Tests_SST_WSR_Test_Body(Alpha, Beta, Delta, Stdv, outF);
            frm.Show();

        }


        /// <summary>
        /// One-sided and two-sided sizes from the WSR routines, laid out exactly like the sign-test
        /// body.
        /// </summary>
        void Sample_Size_Hypothesis_Tests_SST_WSR_Test_Body(double Alpha, double Beta, double Delta, double Stdv, IOutputFormatter outF)
        {
            int N1 = SSize.calc_Single_Sample_WSR_Test_Single_Side(Alpha, Beta, Delta, Stdv);
            int N2 = SSize.calc_Single_Sample_WSR_Test_Double_Sided(Alpha, Beta, Delta, Stdv);
            int[] vWidth = { 4, 3 };
            string Spaces = "                      ";
            outF.PrintTwoColumnLine(vWidth, "", " Approximate Minimum Sample Size");
            outF.PrintTwoColumnLine(vWidth, "One Sided Alternative Hypothesis  ", Spaces + SForm.get_String(false, N1));
            outF.PrintTwoColumnLine(vWidth, "Two Sided Alternative Hypothesis  ", Spaces + SForm.get_String(false, N2));

        }

        /// <summary>
        /// Two-sample t test. The deviation read here is treated as a pooled value and passed
        /// through unchanged to both header and body. The window name "SizeSStTest" is the same one
        /// used by several other reports in this class.
        /// </summary>
        public void Sample_Size_Hypothesis_Tests_2ST_T_Test()
        {
            double Alpha = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST_ALPHA];
            double Beta = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST_BETA];
            double Delta1 = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST_DELTA];
            double Pooled_Stdv1 = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST_STDV];
            Output frm = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "SizeSStTest");
            IOutputFormatter outF = frm;
            Sample_Size_Header(GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST, Alpha, Beta, Delta1, Pooled_Stdv1, outF);
            Sample_Size_Hypothesis_Tests_2ST_T_Test_Body(Alpha, Beta, Delta1, Pooled_Stdv1, outF);
            frm.Show();

        }


        /// <summary>
        /// Both sizes use the pooled deviation. The report does not state whether they apply to
        /// each sample or to both samples combined.
        /// </summary>
        void Sample_Size_Hypothesis_Tests_2ST_T_Test_Body(double Alpha, double Beta, double Delta, double Pooled_Stdv, IOutputFormatter outF)
        {
            int N1 = SSize.calc_Two_Sample_t_Test_Single_Side(Alpha, Beta, Delta, Pooled_Stdv);
            int N2 = SSize.calc_Two_Sample_t_Test_Double_Sided(Alpha, Beta, Delta, Pooled_Stdv);
            int[] vWidth = { 4, 3 };
            string Spaces = "                      ";
            outF.PrintTwoColumnLine(vWidth, "", " Approximate Minimum Sample Size");
            outF.PrintTwoColumnLine(vWidth, "One Sided Alternative Hypothesis  ", Spaces + SForm.get_String(false, N1));
            outF.PrintTwoColumnLine(vWidth, "Two Sided Alternative Hypothesis  ", Spaces + SForm.get_String(false, N2));

        }


        /// <summary>
        /// Two-sample Wilcoxon-Mann-Whitney report. It uses the shared header, then a body with two
        /// separate blocks of results.
        /// </summary>
        public void Sample_Size_Hypothesis_Tests_2ST_WMW_Test()
        {
            double Alpha = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_ALPHA];
            double Beta = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_BETA];
            double Delta = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_DELTA];
            double Stdv = (double)varValTable[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_STDV];
            Output frm = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "SizeSStTest");
            IOutputFormatter outF = frm;
            Sample_Size_Header(GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST, Alpha, Beta, Delta, Stdv, outF);
            Sample_Size_Hypothesis_Tests_2ST_WMW_Test_Body(Alpha, Beta, Delta, Stdv, outF);
            frm.Show();

        }


        /// <summary>
        /// Computes four sizes from the same inputs. N1 and N2 are printed as per-population sizes,
        /// and M1 and M2 come from the MARSSIM WRS routines and are printed as combined totals for
        /// both populations.
        /// </summary>
        void Sample_Size_Hypothesis_Tests_2ST_WMW_Test_Body(double Alpha, double Beta, double Delta, double Stdv, IOutputFormatter outF)
        {
            int N1 = SSize.calc_Two_Sample_WMW_Test_Single_Side(Alpha, Beta, Delta, Stdv);
            int N2 = SSize.calc_Two_Sample_WMW_Test_Double_Sided(Alpha, Beta, Delta, Stdv);
            int M1 = SSize.calc_Two_Sample_WRS_MARSSIM_Test_Single_Side(Alpha, Beta, Delta, Stdv);
            int M2 = SSize.calc_Two_Sample_WRS_MARSSIM_Test_Double_Sided(Alpha, Beta, Delta, Stdv);
            // The first array is used only on the two heading rows, whose text is longer. The
            // second array is used on the numeric rows.
            int[] vWidth = { 2, 5 };
            int[] vWidth1 = { 4, 3 };
            string Spaces = "                      ";

            outF.PrintTwoColumnLine(vWidth, "", " Approximate Minimum Sample Size (for each Population)");
            outF.PrintTwoColumnLine(vWidth1, "One Sided Alternative Hypothesis  ", Spaces + SForm.get_String(false, N1));
            outF.PrintTwoColumnLine(vWidth1, "Two Sided Alternative Hypothesis  ", Spaces + SForm.get_String(false, N2));
            // A blank line and then a heading separate the MARSSIM block from the per-population
            // results above it.
            outF.PrintBlankLine(7);

            outF.PrintHeading("MARSSIM WRS Test (Noether, 1987)", 7, System.Drawing.Color.Black);
            outF.PrintTwoColumnLine(vWidth, "", " Approximate Minimum Sample Size (Combined for two Populations) ");
            outF.PrintTwoColumnLine(vWidth1, "One Sided Alternative Hypothesis  ", Spaces + SForm.get_String(false, M1));
            outF.PrintTwoColumnLine(vWidth1, "Two Sided Alternative Hypothesis  ", Spaces + SForm.get_String(false, M2));

        }

        /// <summary>
        /// Reads an integer count of allowable non-conforming items, a confidence coefficient and a
        /// proportion. The int cast matches this key's i_ prefix, unlike the double reads used
        /// elsewhere.
        /// </summary>
        public void Sample_Size_Acceptance_Sampling()
        {
            int N = (int)varValTable[VAR.i_SAMPLE_SIZES_ACCEPTANCE_EXCEEDANCE];
            double ConfCoef = (double)varValTable[VAR.d_SAMPLE_SIZES_ACCEPTANCE_CONFCOEF];
            double P = (double)varValTable[VAR.d_SAMPLE_SIZES_ACCEPTANCE_PROPORTION];

            Output frm = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "SizeSStTest");
            IOutputFormatter outF = frm;
            Sample_Size_Acceptance_Sampling_Header(N, ConfCoef, P, outF);
            Sample_Size_Acceptance_Sampling_Body(N, ConfCoef, P, outF);
            frm.Show();

        }


        /// <summary>
        /// Passes 5 and 7 to every title and row. The coefficient is printed with ToString and no
        /// "%" suffix, so it appears exactly as stored in the table.
        /// </summary>
        void Sample_Size_Acceptance_Sampling_Header(int N, double ConfCoef, double Prop, IOutputFormatter outF)
        {

            string outStr = "  Acceptance Sampling for Pre-specified Proportion of Non-conforming Items";
            outF.PrintHeaderTitle(5, 7, outStr);
            outStr = "  Based on Specified Values of Decision Parameters/DQOs";
            outF.PrintHeaderTitle(5, 7, outStr);
            outF.PrintHeaderLine(5, 7, "Date/Time of Computation", "  " + SForm.Date_Time_String);
            outF.PrintHeaderLine(5, 7, "User Selected Options", "");
            outF.PrintHeaderLine(5, 7, "Confidence Coefficient", "  " + ConfCoef.ToString());
            outF.PrintHeaderLine(5, 7, "Pre-specified proportion of non-conforming items in the lot", "  " + Prop.ToString());
            outF.PrintHeaderLine(5, 7, "Number of allowable non-conforming items in the lot", "  " + N.ToString());
            outF.PrintBlankLine(12);

        }

        /// <summary>
        /// Writes two sample sizes computed from the same three inputs: one from SSize's exact
        /// routine, labelled binomial/beta, and one from its approximate routine, labelled
        /// chi-square (Tukey-Scheffe).
        /// </summary>
        void Sample_Size_Acceptance_Sampling_Body(int N, double ConfCoef, double Prop, IOutputFormatter outF)
        {
            int n1 = SSize.calc_Tolerance_Exact(N, ConfCoef, Prop);
            int n2 = SSize.calc_Tolerance_Approximate(N, ConfCoef, Prop);

            // This body uses its own width array, {5, 3}, presumably because its row labels are
            // longer than in the other reports; it does not share the {4, 3} used elsewhere.
            int[] vWidth = { 5, 3 };
            string Spaces = "                      ";
            outF.PrintTwoColumnLine(vWidth, "", " Approximate Minimum Sample Size");
            outF.PrintTwoColumnLine(vWidth, "Exact Binomial/Beta Distribution", Spaces + SForm.get_String(false, n1));
            outF.PrintTwoColumnLine(vWidth, "Approximate Chisquare Distribution (Tukey-Scheffe)", Spaces + SForm.get_String(false, n2));
            outF.PrintBlankLine(7);

        }

    }
}
