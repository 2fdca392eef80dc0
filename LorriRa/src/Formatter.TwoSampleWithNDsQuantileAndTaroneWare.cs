/*
 * Builds report text for two-sample comparisons of data with non-detects and writes it through an
 * IOutputFormatter. The Tarone-Ware entry point gathers two value arrays and their matching detect
 * arrays from the user's selection. It then opens an output window, writes the header and body
 * into it, and shows the window last. The quantile body works only on the arrays it is given: it
 * rebuilds working copies of both samples, derives summary statistics and the quantile test's R
 * and K values, adjusts them for ties, then prints a statistics table and the test outcome.
 * Precision, confidence coefficient and hypothesis settings are read from the shared varValTable,
 * keyed by VAR entries.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

using ProLib;

namespace LorriRa
{
	public partial class Formatter
	{
        /// <summary>
        /// Runs the quantile test on two samples with non-detects and prints the result. The test
        /// takes the rLargest biggest values of the combined data, counts how many came from sample
        /// 1, and compares that count with the tie-adjusted K. The test is abandoned when a
        /// non-detect could fall among those largest values. Output is two or three plain lines, a
        /// raw statistics table, then the R and K lines and either a warning or the alpha and
        /// conclusion.
        /// </summary>
        private void HT_TS_wNDs_Quantile_Body(IOutputFormatter outputF, String sample1Name, String sample2Name, 
											double[] raw_sample1_data, double[] raw_sample1_detects, double[] raw_sample2_data, double[] raw_sample2_detects)
        {
            // varValTable holds boxed values, so each cast must match the type stored under that
            // key or it throws InvalidCastException; the quantile keys read here are separate from
            // the Tarone-Ware keys the header reads.
            bool bFullPrec = (bool)varValTable[VAR.b_FULL_PRECISION];
            double cc = (double)varValTable[VAR.d_HT_TS_WND_QUANTILE_CC];
            double sub = (double)varValTable[VAR.d_HT_TS_WND_QUANTILE_SUBDIFF];
            int form = (int)varValTable[VAR.i_HT_TS_WND_QUANTILE_FORM_CODE];

            // n1 is first counted on the raw column to size the get_Data_Fix_* calls. It is then
            // recounted on the working array, because every later calculation uses the working
            // arrays and their count.
            int n1 = PStat.calc_Number_Observations(raw_sample1_data);
            int missN1 = PStat.get_No_Observation_Count(n1, raw_sample1_data);
            double[] tempSample1 = PStat.get_Data_Fix_Data_Array(n1, raw_sample1_data, raw_sample1_detects);
            double[] tempSample1Det = PStat.get_Data_Fix_Detect_Array(n1, raw_sample1_data, raw_sample1_detects);
            n1 = PStat.calc_Number_Observations(tempSample1);

            int n2 = PStat.calc_Number_Observations(raw_sample2_data);
            int missN2 = PStat.get_No_Observation_Count(n2, raw_sample2_data);
            double[] tempSample2 = PStat.get_Data_Fix_Data_Array(n2, raw_sample2_data, raw_sample2_detects);
            double[] tempSample2Det = PStat.get_Data_Fix_Detect_Array(n2, raw_sample2_data, raw_sample2_detects);
            n2 = PStat.calc_Number_Observations(tempSample2);

            int distinct1 = Calc.Distinct_Count(n1,  tempSample1);
            int distinct2 = Calc.Distinct_Count(n2, tempSample2);

            // The non-detect count comes from the detect array, and detects are what remains, so
            // dd1 + nd1 always equals n1.
            int nd1 = HT.calc_Gehan_Number_of_Nondetects(n1, tempSample1Det);
            int nd2 = HT.calc_Gehan_Number_of_Nondetects(n2, tempSample2Det);
            int dd1 = n1 - nd1;
            int dd2 = n2 - nd2;

            // Percent non-detects uses the recounted n1, e.g. nd1 = 3 of n1 = 12 gives 25, printed
            // as "25.00%". With n1 = 0 the double division yields NaN instead of throwing.
            double ndPer1 = ((double)nd1 / ((double)n1)) * 100;
            double ddPer1 = ((double)dd1) / ((double)n1);

            double ndPer2 = ((double)nd2 / ((double)n2)) * 100;
            double ddPer2 = ((double)dd2) / ((double)n2);

            // Minimum and maximum are taken separately over detects and non-detects. maxND1 and
            // maxND2 also decide below whether the test can be completed.
            double minND1 = NDStat.calc_Minimum_Nondetect(n1, tempSample1, tempSample1Det);
            double minND2 = NDStat.calc_Minimum_Nondetect(n2, tempSample2, tempSample2Det);

            double minD1 = NDStat.calc_Minimum_Detect(n1, tempSample1, tempSample1Det);
            double minD2 = NDStat.calc_Minimum_Detect(n2, tempSample2, tempSample2Det);

            double maxND1 = NDStat.calc_Maximum_Nondetect(n1, tempSample1, tempSample1Det);
            double maxND2 = NDStat.calc_Maximum_Nondetect(n2, tempSample2, tempSample2Det);

            double maxD1 = NDStat.calc_Maximum_Detect(n1, tempSample1, tempSample1Det);
            double maxD2 = NDStat.calc_Maximum_Detect(n2, tempSample2, tempSample2Det);

            double median1 = NDStat.calc_Median_Detect(n1, tempSample1, tempSample1Det);
            double median2 = NDStat.calc_Median_Detect(n2, tempSample2, tempSample2Det);

            double mean1 = GStat.calc_Mean(n1, tempSample1);
            double mean2 = GStat.calc_Mean(n2, tempSample2);

            double median11 = GStat.calc_Median(n1, tempSample1);
            double median21 = GStat.calc_Median(n2, tempSample2);

            double detMean1 = NDStat.calc_Observed_Mean(n1, tempSample1, tempSample1Det);
            double detMean2 = NDStat.calc_Observed_Mean(n2, tempSample2, tempSample2Det);

            double detVar1 = NDStat.calc_Observed_Variance(n1, tempSample1, tempSample1Det);
            double detVar2 = NDStat.calc_Observed_Variance(n2, tempSample2, tempSample2Det);

            double detSD1 = GStat.calc_Standard_Deviation(detVar1);
            double detSD2 = GStat.calc_Standard_Deviation(detVar2);

            // R, K, the calculated alpha (pVal) and the nominal alpha (a) are all derived from the
            // two sample sizes, with the confidence coefficient setting feeding R, K and a.
            int r = HT.calc_Quantile_R_Value(n1, n2, cc);
            int k = HT.calc_Quantile_K_Value(n1, n2, cc);

            double pVal = HT.calc_Quantile_P_Value(r, k, n1, n2);

            double a = HT.calc_Quantile_Alpha_Value(n1, n2, cc);

            int rLargest;
            double[] rLargestVal;
            int[] rLargestPos;
            int adj_K_Value;
            int n1knownData;
            int n1in_R;
            double minRLargest;
            bool rTooLarge = false;

            // rLargest can come back larger than r when ties at the cut-off pull more values into
            // the top group. rLargestVal and rLargestPos receive the values and positions of that
            // group for the two calls that follow.
            rLargest =  HT.calc_Quantile_Largest(r, n1, tempSample1, n2, tempSample2, out rLargestVal, out rLargestPos);
            // K grows by however many extra values the ties added, e.g. r = 5, k = 4, rLargest = 7
            // gives adj_K_Value = 6.
            adj_K_Value = k + (rLargest - r);
            n1in_R = HT.calc_Quantile_Site_Observations_in_R(rLargest, rLargestPos, rLargestVal);

            // minRLargest is the smallest value inside the top group, taken over the observations
            // counted in rLargestVal.
            n1knownData = PStat.calc_Number_Observations(rLargestVal);
            minRLargest = GStat.calc_Minimum(n1knownData, rLargestVal);

            // If the smallest value in the top group does not exceed the largest non-detect of
            // either sample, a non-detect could belong in the group. For example, minRLargest =
            // 3.0 and maxND1 = 4.0 sets the flag, and the test result is replaced by a warning.
            if (minRLargest <= maxND1 || minRLargest <= maxND2)
            {
                rTooLarge = true;
            }

            bool reject = false;
            // H0 is rejected when sample 1 supplies at least adj_K_Value of the top values, e.g. 6
            // of 7 with adj_K_Value = 6 rejects and 5 does not.
            if (n1in_R >= adj_K_Value)
            {
                reject = true;
            }

			//                            0         1         2         3         4         5         6         7
			outputF.PrintLine( new object[] {		""						}, 	new int[] {7}, new FontStyle[] {FontStyle.Bold}, new Color[] { Color.Black}, new char[] { 'l' });
												//0123456789012345678901234567890123456789012345678901234567890123456
			outputF.PrintLine(new object[] { "Sample 1 Data: " + sample1Name }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
			// Each PrintLine call takes parallel arrays with one entry per cell: content, width,
			// font style, color and alignment ('l', 'c' or 'r'). Rows in this body have widths
			// that add up to 7, matching the single-cell lines.
			outputF.PrintLine(new object[] { "Sample 2 Data: " + sample2Name }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
			outputF.PrintLine(new object[] {		""						}, 	new int[] {7}, new FontStyle[] {FontStyle.Bold}, new Color[] { Color.Black}, new char[] { 'l' });

			//							0         1         2         3         4         5         6         7
			outputF.PrintLine( new object[] {		"Raw Statistics"				}, 	new int[] {7}, new FontStyle[] {FontStyle.Bold}, new Color[] { Color.Black}, new char[] { 'c' });

            //                            01234567890123456789  
            outputF.PrintLine( new object[] { "","Sample 1"  ,  "Sample 2"               },	new int[] { 4,     1, 2    }, new FontStyle[3], new Color[] {Color.Black, Color.Black, Color.Black}, new char[] { 'r', 'l', 'l'});
            // A new FontStyle[4] holds FontStyle.Regular in every slot. The trailing empty cell
            // pads the row's widths to 7.
            outputF.PrintLine( new object[] { "Number of Valid Data   ", n1.ToString(),     n2.ToString(),     ""   },	new int[] { 4,     1, 1, 1    }, new FontStyle[4], new Color[] {Color.Black, Color.Black, Color.Black, Color.Black}, new char[] { 'r', 'l', 'l', 'l'});


            // The missing-observations row appears only when at least one raw sample had missing
            // entries.
            if (missN1 > 0 || missN2 > 0)
            {
                outputF.PrintLine(new object[] { "Number of Missing Observations    ", missN1.ToString(), missN2.ToString(),    ""}, new int[] { 4, 1, 1,1 }, new FontStyle[4], new Color[] { Color.Black, Color.Black, Color.Black, Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            }

            outputF.PrintLine( new object[] { "Number of Non-Detects    ", nd1.ToString(),    nd2.ToString(),     ""   },	new int[] { 4,     1, 1, 1    }, new FontStyle[4], new Color[] {Color.Black, Color.Black, Color.Black, Color.Black}, new char[] { 'r', 'l', 'l', 'l'});
            outputF.PrintLine( new object[] { "Number of Detect Data    ", dd1.ToString(),    dd2.ToString(),     ""   },	new int[] { 4,     1, 1, 1    }, new FontStyle[4], new Color[] {Color.Black, Color.Black, Color.Black, Color.Black}, new char[] { 'r', 'l', 'l', 'l'});

            outputF.PrintLine( new object[] { "Minimum Non-Detect    ", SForm.get_String(bFullPrec, minND1), SForm.get_String(bFullPrec, minND2), ""  },	new int[] { 4, 1, 1, 1 }, new FontStyle[4], new Color[] {Color.Black, Color.Black, Color.Black, Color.Black}, new char[] { 'r', 'l', 'l', 'l'});
            outputF.PrintLine( new object[] { "Maximum Non-Detect    ", SForm.get_String(bFullPrec, maxND1), SForm.get_String(bFullPrec, maxND2), ""  },	new int[] { 4, 1, 1, 1 }, new FontStyle[4], new Color[] {Color.Black, Color.Black, Color.Black, Color.Black}, new char[] { 'r', 'l', 'l', 'l' });

            // "F2" fixes two decimals regardless of the full-precision setting, unlike the
            // SForm-formatted rows.
            outputF.PrintLine( new object[] { "Percent Non-detects    ", ndPer1.ToString("F2") + "%", ndPer2.ToString("F2") + "%" , ""},	new int[] { 4, 1, 1, 1 }, new FontStyle[4], new Color[] {Color.Black, Color.Black, Color.Black, Color.Black}, new char[] { 'r', 'l', 'l', 'l'});

            outputF.PrintLine( new object[] { "Minimum Detect    ", SForm.get_String(bFullPrec, minD1), SForm.get_String(bFullPrec, minD2), ""  },	new int[] { 4, 1, 1, 1 }, new FontStyle[4], new Color[] {Color.Black, Color.Black, Color.Black, Color.Black}, new char[] { 'r', 'l', 'l', 'l'});
            outputF.PrintLine( new object[] { "Maximum Detect    ", SForm.get_String(bFullPrec, maxD1), SForm.get_String(bFullPrec, maxD2), ""  },	new int[] { 4, 1, 1, 1 }, new FontStyle[4], new Color[] {Color.Black, Color.Black, Color.Black, Color.Black}, new char[] { 'r', 'l', 'l', 'l'});

            outputF.PrintLine( new object[] { "Mean of Detects    ", SForm.get_String(bFullPrec, detMean1), SForm.get_String(bFullPrec, detMean2), ""  },	new int[] { 4, 1, 1, 1 }, new FontStyle[4], new Color[] {Color.Black, Color.Black, Color.Black, Color.Black}, new char[] { 'r', 'l', 'l', 'l'});
            outputF.PrintLine( new object[] { "Median of Detects    ", SForm.get_String(bFullPrec, median1), SForm.get_String(bFullPrec, median2), ""  },	new int[] { 4, 1, 1, 1 }, new FontStyle[4], new Color[] {Color.Black, Color.Black, Color.Black, Color.Black}, new char[] { 'r', 'l', 'l', 'l'});
                
            outputF.PrintLine( new object[] { "SD of Detects    ", SForm.get_String(bFullPrec, detSD1), SForm.get_String(bFullPrec, detSD2), ""  },	new int[] { 4, 1, 1, 1 }, new FontStyle[4], new Color[] {Color.Black, Color.Black, Color.Black, Color.Black}, new char[] { 'r', 'l', 'l', 'l'});

			//                            0         1         2         3         4         5         6         7
			outputF.PrintLine( new object[] {		""						}, 	new int[] {7}, new FontStyle[] {FontStyle.Bold}, new Color[] { Color.Black}, new char[] { 'c' });
			outputF.PrintLine( new object[] {		"Quantile Test"				}, 	new int[] {7}, new FontStyle[] {FontStyle.Bold}, new Color[] { Color.Black}, new char[] { 'c' });
			outputF.PrintLine( new object[] {		""						}, 	new int[] {7}, new FontStyle[] {FontStyle.Bold}, new Color[] { Color.Black}, new char[] { 'c' });

			//                            0         1         2         3         4         5         6         7
			outputF.PrintLine( new object[] {		"H0: Sample 1 Concentration <= Sample 2 Concentration (Form 1)" }, new int[] {7}, new FontStyle[] {FontStyle.Bold}, new Color[] { Color.Black}, new char[] { 'l' });
			outputF.PrintLine( new object[] {		""						}, 	new int[] {7}, new FontStyle[] {FontStyle.Bold}, new Color[] { Color.Black}, new char[] { 'l' });

            // These label arrays are reused by every two-cell row of the test section; only lbls
            // is rewritten between calls.
            String[] lbls = new String[] { "", "" };
            int[] cols = new int[] { 4, 1};

            FontStyle[] lblStyles = new FontStyle[2];
            Color[] lblColors = new Color[] { Color.Black, Color.Black };

            // Alpha is always formatted without full precision and trimmed, so it reads the same
            // in every label that shows it.
            lbls[0] = "Approximate R Value (" + SForm.get_String(false, a).Trim()  + ")";
			lbls[1] = SForm.get_String(bFullPrec,r);
            outputF.PrintLine(lbls, cols, lblStyles, lblColors, new char[] { 'r', 'l' });

            lbls[0] = "Approximate K Value (" + SForm.get_String(false, a).Trim() + ")";
            lbls[1] = SForm.get_String(bFullPrec, k);
            outputF.PrintLine(lbls, cols, lblStyles, lblColors, new char[] { 'r', 'l' });


            // The tie-adjusted R and K rows are printed only when ties actually enlarged the top
            // group.
            if (r < rLargest)
            {
                lbls[0] = "R Value Adjusted for Ties in Data";
                lbls[1] = SForm.get_String(bFullPrec, rLargest);
                outputF.PrintLine(lbls, cols, lblStyles, lblColors, new char[] { 'r', 'l' });

                lbls[0] = "K Value Adjusted for Ties in Data";
                lbls[1] = SForm.get_String(bFullPrec, adj_K_Value);
                outputF.PrintLine(lbls, cols, lblStyles, lblColors, new char[] { 'r', 'l' });
            }
            // This count is printed even when the test cannot be completed, so the reader can
            // still see it.
            lbls[0] = "Number of Sample 1 Observations in 'R' Largest";
            lbls[1] = SForm.get_String(bFullPrec, n1in_R);
            outputF.PrintLine(lbls, cols, lblStyles, lblColors, new char[] { 'r', 'l' });


            // When the flag is set, neither the calculated alpha nor a conclusion is printed.
            if (rTooLarge == true)
            {
                outputF.PrintLine(new object[] { "" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "   Non-Detect Values in the 'R' Largest - Cannot complete Quantile Test" }, new int[] { 7 }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
            }
            else
            {
                lbls[0] = "Calculated Alpha";
                lbls[1] = SForm.get_String(bFullPrec, pVal);
                outputF.PrintLine(lbls, cols, lblStyles, lblColors, new char[] { 'r', 'l' });

			    //                            0         1         2         3         4         5         6         7
			    outputF.PrintLine( new object[] {		""						}, 	new int[] {7}, new FontStyle[] {FontStyle.Bold}, new Color[] { Color.Black}, new char[] { 'l' });
			    outputF.PrintLine( new object[] {		"Conclusion with Alpha = "  + SForm.get_String(false, a).Trim()}, 	new int[] {7}, new FontStyle[] {FontStyle.Bold}, new Color[] { Color.Black}, new char[] { 'l' });
                // The conclusion follows the reject flag from the adjusted K comparison. The
                // printed pVal is not consulted here.
                if (reject == false)
                {
                    outputF.PrintLine( new object[] {		"   Do Not Reject H0, Perform Wilcoxon-Mann-Whitney or Gehan Test"					}, 	new int[] {7}, new FontStyle[] {FontStyle.Bold}, new Color[] { Color.Blue }, new char[] { 'l' });
                }
                else
                {
                    outputF.PrintLine( new object[] {		"   Reject H0, Conclude Sample 1 Concentration > Sample 2 Concentration"					}, 	new int[] {7}, new FontStyle[] {FontStyle.Bold}, new Color[] { Color.Red }, new char[] { 'l' }); 
                }
                // An empty sub-heading closes the test section.
                outputF.PrintSubHeading("", 7, Color.Black);
            }
        }
        
        /// <summary>
        /// Entry point for the Tarone-Ware report. It chooses one of three ways to fill the two
        /// data/detect array pairs, based on the selected column indices.
        /// </summary>
        public void HT_TS_wNDs_Tarone_Ware(ISelectedData selectedData)
        {
            int grpVal = selectedData.GetGroupColVar();
            int[] indices = selectedData.GetXSelectedColIndices();
            int[] detInd = selectedData.GetDetectColIndices();

            string sample1Name;
            string sample2Name;

            double[] raw_sample1_data;
            double[] raw_sample2_data;
            double[] raw_sample1_detect;
            double[] raw_sample2_detect;

            // One selected column means two group categories of that column are compared.
            // GetSelectedGroupItems must return at least two items, and the first detect index is
            // paired with that column.
            if (indices.Length == 1)
            {
                // get columns
                int x = indices[0];
                int det = detInd[0];
                // and get group values
                String nextName;

                // Two category items selected from a single column
                String[] indRows = selectedData.GetSelectedGroupItems();

                // Splits the column into the two chosen groups, returning values and detects for
                // each plus the column name through nextName.
                dal.GetData(x, det, grpVal, indRows[0], indRows[1], out nextName, out raw_sample1_data, out raw_sample1_detect, out raw_sample2_data, out raw_sample2_detect, true);

                // Group samples are labelled by column name followed by the category in
                // parentheses.
                sample1Name = nextName + "(" + indRows[0] + ")";
                sample2Name = nextName + "(" + indRows[1] + ")";

                // End Single Column Selected
            }
            else if (indices[0] == -1)
            {
                // ISM data compared against the second selected column

                sample1Name = "ISM Data";

                // Use ISM as Column 1
                raw_sample1_data = ProLib.BIS.BIS_WNDS_Data;
                // An index of -1 in the first slot makes the ISM arrays from ProLib.BIS sample 1.
                // Sample 2 is read from the second selected column and its detect column.
                raw_sample1_detect = ProLib.BIS.BIS_WNDS_Detects;
                dal.GetDataColumn(indices[1], out raw_sample2_data, out sample2Name);

                // The detect column for sample 2 comes from the second detect index, matching
                // indices[1].
                dal.GetDetectColumn(detInd[1], out raw_sample2_detect);


            }
            else
            {
                // Get Both Column Items
                String[] colNames;
                String[] colExtras;

                object[] dataA;
                object[] detA;
                dal.GetData(indices, grpVal, out dataA, out colNames, out colExtras, true);
                // This call fills both dataA and detA, along with the column names used below.
                // Slot 0 becomes sample 1 and slot 1 becomes sample 2.
                dal.GetData(indices, detInd, grpVal, out dataA, out detA, out colNames, out colExtras, true);
                // Two columns selected, not a single column with 
                // two categories


                sample1Name = colNames[0];
                sample2Name = colNames[1];

                // The object slots must hold double arrays, or these casts throw
                // InvalidCastException.
                raw_sample1_data = (double[])dataA[0];
                raw_sample1_detect = (double[])detA[0];
                raw_sample2_data = (double[])dataA[1];
                raw_sample2_detect = (double[])detA[1];
            }
			
			// The window is created through the WindowGenerator singleton and cast to Output.
			// Output serves as the formatter that receives all text and as the form shown once
			// writing is done.
			Output output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "HT TW_wNDs");
            IOutputFormatter outputF = output;

            // The header goes first and the body second, so the report reads top to bottom; Show
            // is called only after both have been written.
            HT_TS_wNDs_Tarone_Ware_Header(outputF, sample1Name, sample2Name);
            HT_TS_wNDs_Tarone_Ware_Body( outputF, sample1Name, sample2Name, raw_sample1_data, raw_sample1_detect, raw_sample2_data, raw_sample2_detect);
			output.Show();
        }



        //                                                 0123456789012345678901234567890123456789012345678901234567890123456789
		private void HT_TS_wNDs_Tarone_Ware_Header(IOutputFormatter outputF, String sample1Name, String sample2Name)
        {
			//                            0         1         2         3         4         5         6         7
			outputF.PrintLine( new object[] {		"Tarone-Ware Sample 1 vs Sample 2 Comparison Hypothesis Test for Data Sets with Non-Detects"		}, 	new int[] {12}, new FontStyle[] {FontStyle.Bold}, new Color[] { Color.Black}, new char[] { 'c' });
			// Header rows span 12, split 3 for labels and 9 for values.
			outputF.PrintLine( new object[] {		""						}, 	new int[] {12}, new FontStyle[] {FontStyle.Bold}, new Color[] { Color.Black}, new char[] { 'c' });

			outputF.PrintLine( new object[] { "User Selected Options", ""	}, 	new int[] {3, 9}, new FontStyle[2], new Color[] { Color.Black, Color.Black}, new char[] { 'r', 'l' });
			// Stamps the report with the program name and SForm's date/time string.
			outputF.PrintHeaderLine( 	3,                  9, 	"Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);

			// pathName is a member of the partial Formatter class, and it names the file the data
			// came from.
			outputF.PrintLine( new object[] {	 "From File   ",      pathName			}, 	new int[] {3, 9}, new FontStyle[2], new Color[] { Color.Black, Color.Black}, new char[] { 'r', 'l' });
			outputF.PrintLine( new object[] {	 "Full Precision   ",	((bool)varValTable[VAR.b_FULL_PRECISION]) ?  "ON" : "OFF"	}, 	new int[] {3, 9}, new FontStyle[2], new Color[] { Color.Black, Color.Black}, new char[] { 'r', 'l' });

            // The confidence string may carry leading spaces, so TrimStart removes them before
            // printing, e.g. a padded " 95%" becomes "95%".
            String hold = SForm.get_Confidence_Coefficient_String((double)varValTable[VAR.d_HT_TS_WND_TARONE_WARE_CC]) + "%";
			outputF.PrintLine( new object[] {	 "Confidence Coefficient   ", hold.TrimStart(' ')	}, 	new int[] {3, 9}, new FontStyle[2], new Color[] { Color.Black, Color.Black}, new char[] { 'r', 'l' });

			double sdiff = (double)varValTable[VAR.d_HT_TS_WND_TARONE_WARE_SUBDIFF];

            int form = (int)varValTable[VAR.i_HT_TS_WND_TARONE_WARE_FORM_CODE];
            // The form code selects the null hypothesis text. A code matching none of the four
            // FORM values prints an empty cell instead of failing.
            outputF.PrintLine(new object[] { "Selected Null Hypothesis   ",
                                                (form == (int)FORM.FORM_1 ?		"Sample 1 Mean/Median <= Sample 2 Mean/Median (Form 1)" 
                                                : (form == (int)FORM.FORM_2 ?	"Sample 1 Mean/Median >= Sample 2 Mean/Median (Form 2)"
                                                : (form == (int)FORM.FORM_2_WITH_SUBDIFF ?   "Sample 1 Mean/Median >= Sample 2 Mean/Median plus a Substantial Difference, S (Form 2)"
                                                : (form == (int)FORM.TWO_SIDED ? "Sample 1 Mean/Median = Sample 2 Mean/Median (Two Sided Alternative)"

												: "")))) }, new int[] { 3, 9 }, new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
            // The alternative text is chosen by the same form code, so the two lines always
            // describe the same test form.
            outputF.PrintLine(new object[]{"Alternative Hypothesis   ",		 (form == (int)FORM.FORM_1 ?	"Sample 1 Mean/Median > Sample 2 Mean/Median"
                                                : (form == (int)FORM.FORM_2 ?	"Sample 1 Mean/Median < Sample 2 Mean/Median"
                                                : (form == (int)FORM.FORM_2_WITH_SUBDIFF ?   "Sample 1 Mean/Median < Sample 2 Mean/Median plus a Substantial Difference, S"
                                                : (form == (int)FORM.TWO_SIDED ? "Sample 1 Mean/Median <> Sample 2 Mean/Median"

												: "")))) }, new int[] { 3, 9 }, new FontStyle[2], new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });

			// An empty heading ends the header block before the body starts.
			outputF.PrintHeading("", 12, Color.Black);
        }
	}
}
