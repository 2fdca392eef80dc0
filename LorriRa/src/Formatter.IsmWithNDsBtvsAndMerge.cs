/*
 * Builds a report window that merges a user-selected existing ISM column and its detect flags into
 * the simulated ISM data held in ProLib.BIS, then prints statistics and background threshold
 * values. BIS_Merge_With_NDs loads the selected column through dal and creates the output window.
 * It prints the header and body, then shows the window. The body prints summary and Kaplan-Meier
 * statistics for the existing column, calls BIS.UpdateBIS_wNDs, prints the same statistics for the
 * resulting arrays and hands off to BIS_With_NDs_BTVs. That method picks one family of limits and
 * prints them as a 99/95/90 table. The shared state is the static pair ProLib.BIS.BIS_WNDS_Data
 * and BIS_WNDS_Detects, which both the merged-statistics block and BIS_With_NDs_BTVs read after
 * the merge call.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using ProLib;

namespace LorriRa {
	public partial class Formatter {
		/// <summary>
		/// Every limit is computed from the static ProLib.BIS arrays. existing_bisData and
		/// existing_bisDetects only choose which title is printed.
		/// </summary>
		private void BIS_With_NDs_BTVs(IOutputFormatter outF, bool Fp_Flag, string existing_ismName, double[] existing_bisData, double[] existing_bisDetects) {
			// Column widths handed to every PrintFourColumnLine call below: the label column
			// first, then the three level columns.
			int[] label_And_Confidence_Widths = { 4,1, 1, 1};
			double[] BIS_wNDs_Data = ProLib.BIS.BIS_WNDS_Data;
			double[] BIS_wNDs_Detects = ProLib.BIS.BIS_WNDS_Detects;
			int n = BIS_wNDs_Data.Length;
			// numDetected is the length of the detect-only array, so all the fit tests below look
			// only at detected values while n still counts every value.
			double[] bisDataDetected = Transform.get_Observed_Data_Array(n, BIS_wNDs_Data, BIS_wNDs_Detects);
			int numDetected = bisDataDetected.Length;
			bool is_Norm = Test.is_Norm_Distribution(numDetected, 0.99, bisDataDetected);
			bool is_appr_Norm = Test.is_Approximate_Norm_Distribution(numDetected, 0.99, bisDataDetected);
			bool is_Gam = Test.is_Gamma_Distribution(numDetected, bisDataDetected);
			bool is_appr_Gam = Test.is_Approximate_Gamma_Distribution(numDetected, bisDataDetected);
			
			double[] logData = Transform.get_Log_Transformed_Array(numDetected, bisDataDetected);
			bool is_appr_Log = false;
			bool is_Log = false;
			double[] logX = null;
			// The lognormal tests run only when the full data set, nondetects included, passes
			// is_Log_Transformable. Otherwise is_Log and is_appr_Log stay false and the lognormal
			// branch cannot be chosen. All n values are logged before the detected ones are picked
			// out, so logX lines up index by index with BIS_wNDs_Detects.
			if (Test.is_Log_Transformable(n, BIS_wNDs_Data)) {
				logX = Transform.get_Log_Transformed_Array(n, BIS_wNDs_Data);
				double[] logDataDetected = Transform.get_Observed_Data_Array(n, logX, BIS_wNDs_Detects);
				is_Log = Test.is_Log_Distribution(numDetected, 0.9, logDataDetected);
				is_appr_Log = Test.is_Approximate_Log_Distribution(numDetected, 0.9, logDataDetected);
			}
			double BTV99, BTV95, BTV90;
			// These KM Chebyshev limits are computed outside the branch choice, so their row uses
			// the same method whatever distribution is selected below.
			double BTV99_KM_Cheby = UBS.calc_KM_Chebyshev_UPL(n, 0.99, BIS_wNDs_Data, BIS_wNDs_Detects);
			double BTV95_KM_Cheby = UBS.calc_KM_Chebyshev_UPL(n, 0.95, BIS_wNDs_Data, BIS_wNDs_Detects);
			double BTV90_KM_Cheby = UBS.calc_KM_Chebyshev_UPL(n, 0.90, BIS_wNDs_Data, BIS_wNDs_Detects);

			double BTV99_UTL99_95, BTV99_UTL99_90, BTV99_UTL99_99, T99_Cutoff, K99_05, K99_10, K99_01;
			double BTV95_UTL95_95, BTV95_UTL95_90, BTV95_UTL95_99, T95_Cutoff, K95_05, K95_10, K95_01;
			double BTV90_UTL90_95, BTV90_UTL90_90, BTV90_UTL90_99, T90_Cutoff, K90_05, K90_10, K90_01;

			double uslD2Max99, d2max95, d2max90;
			double BTV99_USL, BTV95_USL, BTV90_USL;
			double BTVX99, BTVX95, BTVX90;
			string detectStatus;

			// The KM mean and standard deviation are used only by the nondetect branch.
			double KMMean = ProLib.KM.calc_Kaplan_Meier_Mean(n, BIS_wNDs_Data, BIS_wNDs_Detects);
			double KMSD = ProLib.KM.calc_Kaplan_Meier_Standard_Deviation(n, BIS_wNDs_Data, BIS_wNDs_Detects);


			// The branch order sets priority. Any nondetect forces KM-based normal limits even if
			// the detects fit a distribution; after that come normal, gamma, lognormal and a
			// nonparametric fallback. For example, 20 values with one nondetect take this branch
			// even when the 19 detects pass the normal test.
			if (	NDStat.get_Nondetect_Count(n, BIS_wNDs_Detects) > 0) {
				detectStatus = "Data has nondetect values.";

				// The KM estimates take the place of the sample mean and SD in the normal UPL,
				// UTL, USL and percentile formulas.
				BTV99 = UBS.calc_Normal_UPL(n, KMMean, KMSD, 0.99);
				BTV95 = UBS.calc_Normal_UPL(n, KMMean, KMSD, 0.95);
				BTV90 = UBS.calc_Normal_UPL(n, KMMean, KMSD, 0.90);

				// The values these out arguments return are overwritten after the branch. The
				// printed K factors and T cutoffs always come from the recomputation there.
				BTV99_UTL99_99 = UBS.calc_Normal_UTL(n, KMMean, KMSD, 0.99, 0.99, out T99_Cutoff);
				BTV95_UTL95_99 = UBS.calc_Normal_UTL(n, KMMean, KMSD, 0.95, 0.99, out T95_Cutoff);
				BTV90_UTL90_99 = UBS.calc_Normal_UTL(n, KMMean, KMSD, 0.90, 0.99, out T90_Cutoff);

				BTV99_UTL99_95 = UBS.calc_Normal_UTL(n, KMMean, KMSD, 0.99, 0.95, out K99_05);
				BTV95_UTL95_95 = UBS.calc_Normal_UTL(n, KMMean, KMSD, 0.95, 0.95, out K95_05);
				BTV90_UTL90_95 = UBS.calc_Normal_UTL(n, KMMean, KMSD, 0.90, 0.95, out K90_05);

				BTV99_UTL99_90 = UBS.calc_Normal_UTL(n, KMMean, KMSD, 0.99, 0.90, out K99_10);
				BTV95_UTL95_90 = UBS.calc_Normal_UTL(n, KMMean, KMSD, 0.95, 0.90, out K95_10);
				BTV90_UTL90_90 = UBS.calc_Normal_UTL(n, KMMean, KMSD, 0.90, 0.90, out K90_10);

				BTV99_USL = UBS.calc_Normal_USL(n, KMMean, KMSD, 0.99);
				BTV95_USL = UBS.calc_Normal_USL(n, KMMean, KMSD, 0.95);
				BTV90_USL = UBS.calc_Normal_USL(n, KMMean, KMSD, 0.90);

				BTVX99 = UBS.calc_Normal_Percentile(n, KMMean, KMSD, 0.99);
				BTVX95 = UBS.calc_Normal_Percentile(n, KMMean, KMSD, 0.95);
				BTVX90 = UBS.calc_Normal_Percentile(n, KMMean, KMSD, 0.90);

			} else if (is_Norm | is_appr_Norm) {
				detectStatus = "Detected Data appear Normal at 1% Significance Level";

				double mean_Original = GStat.calc_Mean(n, BIS_wNDs_Data);
				double sd_Original = GStat.calc_Standard_Deviation(n, mean_Original, BIS_wNDs_Data);
				BTV99 = UBS.calc_Normal_UPL(n, mean_Original, sd_Original, 0.99);
				BTV95 = UBS.calc_Normal_UPL(n, mean_Original, sd_Original, 0.95);
				BTV90 = UBS.calc_Normal_UPL(n, mean_Original, sd_Original, 0.90);

				BTV99_UTL99_99 = UBS.calc_Normal_UTL(n, mean_Original, sd_Original, 0.99, 0.99, out T99_Cutoff);
				BTV95_UTL95_99 = UBS.calc_Normal_UTL(n, mean_Original, sd_Original, 0.95, 0.99, out T95_Cutoff);
				BTV90_UTL90_99 = UBS.calc_Normal_UTL(n, mean_Original, sd_Original, 0.90, 0.99, out T90_Cutoff);

				BTV99_UTL99_95 = UBS.calc_Normal_UTL(n, mean_Original, sd_Original, 0.99, 0.95, out K99_05);
				BTV95_UTL95_95 = UBS.calc_Normal_UTL(n, mean_Original, sd_Original, 0.95, 0.95, out K95_05);
				BTV90_UTL90_95 = UBS.calc_Normal_UTL(n, mean_Original, sd_Original, 0.90, 0.95, out K90_05);

				BTV99_UTL99_90 = UBS.calc_Normal_UTL(n, mean_Original, sd_Original, 0.99, 0.90, out K99_10);
				BTV95_UTL95_90 = UBS.calc_Normal_UTL(n, mean_Original, sd_Original, 0.95, 0.90, out K95_10);
				BTV90_UTL90_90 = UBS.calc_Normal_UTL(n, mean_Original, sd_Original, 0.90, 0.90, out K90_10);

				// This USL call uses the overload that takes the raw data rather than the mean and
				// SD computed above.
				BTV99_USL = UBS.calc_Normal_USL(n, 0.99, BIS_wNDs_Data);
				BTV95_USL = UBS.calc_Normal_USL(n, 0.95, BIS_wNDs_Data);
				BTV90_USL = UBS.calc_Normal_USL(n, 0.90, BIS_wNDs_Data);

				BTVX99 = UBS.calc_Normal_Percentile(n, mean_Original, sd_Original, 0.99);
				BTVX95 = UBS.calc_Normal_Percentile(n, mean_Original, sd_Original, 0.95);
				BTVX90 = UBS.calc_Normal_Percentile(n, mean_Original, sd_Original, 0.90);


			} else if (is_Gam | is_appr_Gam) {
				// Only the status text depends on which gamma test passed. The Wilson-Hilferty
				// calculations below are the same either way.
				if(is_Gam) {
					detectStatus = "Detected Data appear Gamma Distributed at 5% Significance Level";
				} else {
					detectStatus = "Data Follow Appr. Gamma Distribution at 5% Significance Level";
				}

				BTV99 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UPL(n, 0.99, BIS_wNDs_Data);
				BTV95 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UPL(n, 0.95, BIS_wNDs_Data);
				BTV90 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UPL(n, 0.9, BIS_wNDs_Data);

				BTV99_UTL99_99 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, 0.99, 0.99, BIS_wNDs_Data);
				BTV95_UTL95_99 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, 0.95, 0.99, BIS_wNDs_Data);
				BTV90_UTL90_99 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, 0.90, 0.99, BIS_wNDs_Data);

				BTV99_UTL99_95 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, 0.99, 0.95, BIS_wNDs_Data);
				BTV95_UTL95_95 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, 0.95, 0.95, BIS_wNDs_Data);
				BTV90_UTL90_95 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, 0.90, 0.95, BIS_wNDs_Data);

				BTV99_UTL99_90 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, 0.99, 0.90, BIS_wNDs_Data);
				BTV95_UTL95_90 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, 0.95, 0.90, BIS_wNDs_Data);
				BTV90_UTL90_90 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, 0.90, 0.90, BIS_wNDs_Data);

				BTVX99 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Percentile(n, 0.99, BIS_wNDs_Data);
				BTVX95 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Percentile(n, 0.95, BIS_wNDs_Data);
				BTVX90 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Percentile(n, 0.90, BIS_wNDs_Data);

				BTV99_USL = GAM.calc_Wilson_Hilferty_Gamma_USL(n, 0.99, BIS_wNDs_Data);
				BTV95_USL = GAM.calc_Wilson_Hilferty_Gamma_USL(n, 0.95, BIS_wNDs_Data);
				BTV90_USL = GAM.calc_Wilson_Hilferty_Gamma_USL(n, 0.90, BIS_wNDs_Data);
			} else if (is_Log | is_appr_Log) {
				detectStatus = "Detected Data appear Lognormal at 10% Significance Level";

				// The log-based UPL, UTL, percentile and USL all take these two values, computed
				// by calc_Meanx and calc_Stdvx over all n values.
				double Mean_lnX = ProLib.GStat.calc_Meanx(n, BIS_wNDs_Data);
				double SD_lnX = ProLib.GStat.calc_Stdvx(n, BIS_wNDs_Data);

				BTV99 = UBS.calc_Log_UPL(n, Mean_lnX, SD_lnX, 0.99);
				BTV95 = UBS.calc_Log_UPL(n, Mean_lnX, SD_lnX, 0.95);
				BTV90 = UBS.calc_Log_UPL(n, Mean_lnX, SD_lnX, 0.90);

				BTV99_UTL99_99 = UBS.calc_Log_UTL(n, Mean_lnX, SD_lnX, 0.99, 0.99);
				BTV95_UTL95_99 = UBS.calc_Log_UTL(n, Mean_lnX, SD_lnX, 0.95, 0.99);
				BTV90_UTL90_99 = UBS.calc_Log_UTL(n, Mean_lnX, SD_lnX, 0.90, 0.99);

				BTV99_UTL99_95 = UBS.calc_Log_UTL(n, Mean_lnX, SD_lnX, 0.99, 0.95);
				BTV95_UTL95_95 = UBS.calc_Log_UTL(n, Mean_lnX, SD_lnX, 0.95, 0.95);
				BTV90_UTL90_95 = UBS.calc_Log_UTL(n, Mean_lnX, SD_lnX, 0.90, 0.95);

				BTV99_UTL99_90 = UBS.calc_Log_UTL(n, Mean_lnX, SD_lnX, 0.99, 0.90);
				BTV95_UTL95_90 = UBS.calc_Log_UTL(n, Mean_lnX, SD_lnX, 0.95, 0.90);
				BTV90_UTL90_90 = UBS.calc_Log_UTL(n, Mean_lnX, SD_lnX, 0.90, 0.90);

				BTVX99 = UBS.calc_Log_Percentile(n, Mean_lnX, SD_lnX, 0.99);
				BTVX95 = UBS.calc_Log_Percentile(n, Mean_lnX, SD_lnX, 0.95);
				BTVX90 = UBS.calc_Log_Percentile(n, Mean_lnX, SD_lnX, 0.90);

				BTV99_USL = UBS.calc_Log_USL(n, Mean_lnX, SD_lnX, 0.99);
				BTV95_USL = UBS.calc_Log_USL(n, Mean_lnX, SD_lnX, 0.95);
				BTV90_USL = UBS.calc_Log_USL(n, Mean_lnX, SD_lnX, 0.90);
			} else {
				// The nonparametric limits and percentiles read from this ordered copy, not from
				// the static array.
				double[] BISdata = Transform.get_Ordered_Array(n, BIS_wNDs_Data);
				double bisChebyUPL = UBS.calc_Chebyshev_UPL(n, 0.95, BIS_wNDs_Data);
				detectStatus = "Data do not follow a Discernible Distribution";
				BTV99 = UBS.calc_Nonparametric_UPL(n, 0.99, BISdata);
				BTV95 = UBS.calc_Nonparametric_UPL(n, 0.95, BISdata);
				BTV90 = UBS.calc_Nonparametric_UPL(n, 0.9, BISdata);

				BTV99_UTL99_99 = UBS.calc_Nonparametric_UTL(n, 0.99, 0.99, BISdata);
				BTV95_UTL95_99 = UBS.calc_Nonparametric_UTL(n, 0.95, 0.99, BISdata);
				BTV90_UTL90_99 = UBS.calc_Nonparametric_UTL(n, 0.9, 0.99, BISdata);

				BTV99_UTL99_95 = UBS.calc_Nonparametric_UTL(n, 0.99, 0.95, BISdata);
				BTV95_UTL95_95 = UBS.calc_Nonparametric_UTL(n, 0.95, 0.95, BISdata);
				BTV90_UTL90_95 = UBS.calc_Nonparametric_UTL(n, 0.9, 0.95, BISdata);

				BTV99_UTL99_90 = UBS.calc_Nonparametric_UTL(n, 0.99, 0.9, BISdata);
				BTV95_UTL95_90 = UBS.calc_Nonparametric_UTL(n, 0.95, 0.9, BISdata);
				BTV90_UTL90_90 = UBS.calc_Nonparametric_UTL(n, 0.9, 0.9, BISdata);

				// In this branch the USL at all three levels is the last element of the ordered
				// array. With n equal to 0 the index is -1 and the access throws
				// IndexOutOfRangeException.
				double tempUSL = BISdata[n - 1];
				BTV99_USL = tempUSL;
				BTV95_USL = tempUSL;
				BTV90_USL = tempUSL;

				BTVX90 = UBS.calc_Nonparametric_Percentile(n, 0.9, BISdata);
				BTVX95 = UBS.calc_Nonparametric_Percentile(n, 0.95, BISdata);
				BTVX99 = UBS.calc_Nonparametric_Percentile(n, 0.99, BISdata);
			}
			// These K factors, T cutoffs and d2max values are computed here for every branch. That
			// makes them definitely assigned even after the gamma, lognormal and nonparametric
			// branches, which set none of them. In each K factor the first level matches the row's
			// coverage label and the second the column. For example, K90_05 uses 0.9 and 0.95 and
			// is printed in the 95% column of the 90% coverage row.
			K90_01 = Tol.calc_Tolerance_K_Factor(n, 0.9, 0.99);
			K95_01 = Tol.calc_Tolerance_K_Factor(n, 0.95, 0.99);
			K99_01 = Tol.calc_Tolerance_K_Factor(n, 0.99, 0.99);
			T99_Cutoff = Calc.T_Cutoff(n, 0.99);
			// The printed d2max is the square root of what calc_One_Sided_D2Max returns.
			uslD2Max99 = Math.Sqrt(RobLimits.calc_One_Sided_D2Max(n, 0.99));

			K90_05 = Tol.calc_Tolerance_K_Factor(n, 0.9, 0.95);
			K95_05 = Tol.calc_Tolerance_K_Factor(n, 0.95, 0.95);
			K99_05 = Tol.calc_Tolerance_K_Factor(n, 0.99, 0.95);
			T95_Cutoff = Calc.T_Cutoff(n, 0.95);
			d2max95 = Math.Sqrt(RobLimits.calc_One_Sided_D2Max(n, 0.95));

			K90_10 = Tol.calc_Tolerance_K_Factor(n, 0.9, 0.9);
			K95_10 = Tol.calc_Tolerance_K_Factor(n, 0.95, 0.9);
			K99_10 = Tol.calc_Tolerance_K_Factor(n, 0.99, 0.9);
			T90_Cutoff = Calc.T_Cutoff(n, 0.9);
			d2max90 = Math.Sqrt(RobLimits.calc_One_Sided_D2Max(n, 0.9));


			// The title depends only on this null check. BIS_Merge_With_NDs_Body passes the static
			// arrays, so the merged title appears whenever those are non-null.
			if (existing_bisData == null || existing_bisDetects == null) {
				outF.PrintTitleLine(8, "Possible Background Threshold Values (BTVs) Based Upon Simulated ISM Data");
			} else {
				outF.PrintTitleLine(10, "Possible Background Threshold Values (BTVs) Based Upon Merged Simulated ISM and Existing ISM Data");

			}

			outF.PrintMessageLine(7, FontStyle.Bold, Color.Blue, 'r', $"{detectStatus}  ");
			// This is the column order for every row below: 99%, 95%, 90%. Each row passes its
			// three values in that order.
			outF.PrintFourColumnLine(label_And_Confidence_Widths, "", "     99%", "     95%", "     90%");
			outF.PrintFourColumnLine(label_And_Confidence_Widths, "T Cutoff (For UPL)", SForm.get_String(Fp_Flag, T99_Cutoff), SForm.get_String(Fp_Flag, T95_Cutoff), SForm.get_String(Fp_Flag, T90_Cutoff));
			outF.PrintFourColumnLine(label_And_Confidence_Widths, "K Factor 90% Coverage (for UTL)", SForm.get_String(Fp_Flag, K90_01), SForm.get_String(Fp_Flag, K90_05), SForm.get_String(Fp_Flag, K90_10));
			outF.PrintFourColumnLine(label_And_Confidence_Widths, "K Factor 95% Coverage (for UTL)", SForm.get_String(Fp_Flag, K95_01), SForm.get_String(Fp_Flag, K95_05), SForm.get_String(Fp_Flag, K95_10));
			outF.PrintFourColumnLine(label_And_Confidence_Widths, "K Factor 99% Coverage (for UTL)", SForm.get_String(Fp_Flag, K99_01), SForm.get_String(Fp_Flag, K99_05), SForm.get_String(Fp_Flag, K99_10));
			outF.PrintFourColumnLine(label_And_Confidence_Widths, "d2max (for USL)", SForm.get_String(Fp_Flag, uslD2Max99), SForm.get_String(Fp_Flag, d2max95), SForm.get_String(Fp_Flag, d2max90));
			outF.PrintFourColumnLine(label_And_Confidence_Widths, "Percentile", SForm.get_String(Fp_Flag, BTVX99), SForm.get_String(Fp_Flag, BTVX95), SForm.get_String(Fp_Flag, BTVX90));
			outF.PrintFourColumnLine(label_And_Confidence_Widths, "Upper Prediction Limit (UPL)", SForm.get_String(Fp_Flag, BTV99), SForm.get_String(Fp_Flag, BTV95), SForm.get_String(Fp_Flag, BTV90));
			outF.PrintFourColumnLine(label_And_Confidence_Widths, "KM Chebyshev Upper Prediction Limit (UPL)", SForm.get_String(Fp_Flag, BTV99_KM_Cheby), SForm.get_String(Fp_Flag, BTV95_KM_Cheby), SForm.get_String(Fp_Flag, BTV90_KM_Cheby));
			// In each UTL row the coverage is fixed and the columns vary the second level. For
			// example, BTV90_UTL90_95 is coverage 0.90 at 0.95 and appears under the 95% heading.
			outF.PrintFourColumnLine(label_And_Confidence_Widths, "Upper Tolerance Limit (UTL) 90% Coverage", SForm.get_String(Fp_Flag, BTV90_UTL90_99), SForm.get_String(Fp_Flag, BTV90_UTL90_95), SForm.get_String(Fp_Flag, BTV90_UTL90_90));
			outF.PrintFourColumnLine(label_And_Confidence_Widths, "Upper Tolerance Limit (UTL) 95% Coverage", SForm.get_String(Fp_Flag, BTV95_UTL95_99), SForm.get_String(Fp_Flag, BTV95_UTL95_95), SForm.get_String(Fp_Flag, BTV95_UTL95_90));
			outF.PrintFourColumnLine(label_And_Confidence_Widths, "Upper Tolerance Limit (UTL) 99% Coverage", SForm.get_String(Fp_Flag, BTV99_UTL99_99), SForm.get_String(Fp_Flag, BTV99_UTL99_95), SForm.get_String(Fp_Flag, BTV99_UTL99_90));
			outF.PrintFourColumnLine(label_And_Confidence_Widths, "Upper Simultaneous Limit (USL)", SForm.get_String(Fp_Flag, BTV99_USL), SForm.get_String(Fp_Flag, BTV95_USL), SForm.get_String(Fp_Flag, BTV90_USL));
			outF.PrintBlankLine(7);
		}

		/// <summary>
		/// This is the entry point for the merge report. It reads the chosen existing column and
		/// writes every section into one output window, which it shows at the end.
		/// </summary>
		public void BIS_Merge_With_NDs(ISelectedData selectedData) {
			// The unboxing cast throws if the table entry is not a boxed bool. The flag is then
			// passed to every SForm.get_String call in the report.
			bool Fp_Flag = (bool)varValTable[VAR.b_FULL_PRECISION];
			int existing_ismIndex = selectedData.GetSelectedXIndex();
			int existing_bisDetectIndex = selectedData.GetSelectedXDetectIndex();

			string existing_ismName = "No Existing ISM Data Selected";
			double[] bisRawData = null;
			double[] bisRawDetects = null;
			// A negative index means no existing column was selected. The name keeps its default
			// and both arrays stay null, so the body skips the existing-data section and passes
			// nulls into the merge call.
			if (existing_ismIndex >= 0) {
				dal.GetDataColumn(existing_ismIndex, out bisRawData, out existing_ismName);
				dal.GetDetectColumn(existing_bisDetectIndex, out bisRawDetects);
			}
			// The window is created before anything is printed. All sections are written through
			// outF before output.Show makes it visible.
			Output output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "ISM_wNDs");
			IOutputFormatter outF = (IOutputFormatter)output;

			// The header and body are printed in this order, so the header lines come first in the
			// window.
			BIS_Merge_With_NDs_Header(outF, Fp_Flag, existing_ismName);
			BIS_Merge_With_NDs_Body(outF, Fp_Flag, existing_ismName, bisRawData, bisRawDetects);
			output.Show();
		}

		/// <summary>
		/// Prints the fixed header block naming the source file from the class's fileName and the
		/// chosen existing column.
		/// </summary>
		private void BIS_Merge_With_NDs_Header(IOutputFormatter outF, bool Fp_Flag, string existing_ismName) {
			outF.PrintHeaderTitle(3, 9, "Merge Existing Background Incremental Composite Samples using ISM Approach");
			outF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
			outF.PrintHeaderLine(3, 9, "User Selected Options", "");
			outF.PrintHeaderLine(3, 9, "From File", fileName);
			outF.PrintHeaderLine(3, 9, "Existing ISM Data from Column", existing_ismName);
			outF.PrintBlankLine(12); //Last Header
		}

		/// <summary>
		/// Prints statistics for the existing column, merges it into the static ProLib.BIS arrays
		/// and prints the same statistics for the result. It then prints the BTV table.
		/// </summary>
		private void BIS_Merge_With_NDs_Body(IOutputFormatter outF, bool Fp_Flag, string existing_ismName, double[] raw_existing_data, double[] raw_existing_Detects) {
			int n1, n0, missingCount1, Ndetcts, Nondetcts;
			int[] two_Title_Widths = { 6, 6 };
			int[] pair_And_Title_Widths = { 5, 1, 6 };
			int[] title_And_Pair_Widths = { 6, 5, 1 };
			int[] two_Pair_Widths = { 5, 1, 5, 1 };

			// The statistics start as NaN and are assigned in the existing-data block. The merged
			// block then reuses the same variables, overwriting them before its own printing.
			bool isNonDetectPresent = false;
			double minX_existing = double.NaN;
			double maxX_existing = double.NaN; ;
			double mean_existing = double.NaN; ;
			double median_existing = double.NaN; ;
			double geomMean_existing = double.NaN; ;
			double sd_existing = double.NaN; ;
			double percentNondetects_existing = double.NaN; ;
			double minNondetects_existing = double.NaN; ;
			double maxNondetects_existing = double.NaN; ;
			double minObsDetected_existing = double.NaN; ;
			double maxObsDetected_existing = double.NaN; ;
			double meanObsDetected_existing = double.NaN; ;
			double medianObsDetected_existing = double.NaN; ;
			double geomMeanObsDetected_existing = double.NaN; ;
			double sdObsDetected_existing = double.NaN; ;
			double kmMean_existing = double.NaN; ;
			double kmsem_existing = double.NaN; ;
			double kmVar_existing = double.NaN; ;
			double kmSD_existing = double.NaN; ;
			double kmCV_existing = double.NaN; ;

			// These stay null when no existing column was given. In either case they are what
			// UpdateBIS_wNDs receives.
			double[] rawData_existing = null, rawData_existingDetects = null;
			// These are captured before the merge call, so they and the length check further down
			// refer to the simulated arrays as they stood before merging.
			double[] simulated_Data = ProLib.BIS.BIS_WNDS_Data;
			double[] simulated_Detects = ProLib.BIS.BIS_WNDS_Detects;

			if(raw_existing_data != null) { // compute general stats for the existing data.
				// n1 and missingCount1 come from the raw column. The later statistics use n0, the
				// length of the array that Data_Fix returns.
				n1 = PStat.calc_Number_Observations(raw_existing_data);
				missingCount1 = PStat.get_No_Observation_Count(n1, raw_existing_data);
				// Every later statistic in this block, and the merge call, use the arrays produced
				// here rather than the raw column.
				PStat.Data_Fix(raw_existing_data, raw_existing_Detects, out rawData_existing, out rawData_existingDetects, out isNonDetectPresent);
				n0 = rawData_existing.Length;
				int distinctData_existing = Calc.Distinct_Count(n0, rawData_existing);
				Ndetcts = NDStat.get_Detect_Count(n0, rawData_existingDetects); ;
				Nondetcts = NDStat.get_Nondetect_Count(n0, rawData_existingDetects); ;
				minX_existing = GStat.calc_Minimum(n0, rawData_existing);
				maxX_existing = GStat.calc_Maximum(n0, rawData_existing);
				mean_existing = GStat.calc_Mean(n0, rawData_existing);
				median_existing = GStat.calc_Median(n0, rawData_existing);
				geomMean_existing = GStat.calc_Geometric_Mean(n0, rawData_existing);
				sd_existing = GStat.calc_Standard_Deviation(n0, rawData_existing);
				// Percentage of nondetects in the cleaned data. For example, 3 nondetects out of
				// 12 gives 100.0 * 3 / 12 = 25.0. With n0 equal to 0 the double division yields
				// NaN instead of throwing.
				percentNondetects_existing = 100.0 * (double)Nondetcts / (double)n0;
				minNondetects_existing = GStat.calc_Minimum_Nondetect(n0, rawData_existing, rawData_existingDetects);
				maxNondetects_existing = GStat.calc_Maximum_Nondetect(n0, rawData_existing, rawData_existingDetects);
				// The detect-only array feeds the right-hand Detects column. nobs is its count and
				// is used in place of n0 for those statistics.
				double[] detectValues_existing = Transform.get_Observed_Data_Array(n0, rawData_existing, rawData_existingDetects);
				int nobs = PStat.calc_Number_Observations(detectValues_existing);
				minObsDetected_existing = GStat.calc_Minimum(nobs, detectValues_existing);
				maxObsDetected_existing = GStat.calc_Maximum(nobs, detectValues_existing);
				meanObsDetected_existing = GStat.calc_Mean(nobs, detectValues_existing);
				medianObsDetected_existing = GStat.calc_Median(nobs, detectValues_existing);
				geomMeanObsDetected_existing = GStat.calc_Geometric_Mean(nobs, detectValues_existing);
				// This overload takes the detect mean just computed, so the mean is not
				// recomputed.
				sdObsDetected_existing = GStat.calc_Standard_Deviation(nobs, meanObsDetected_existing, detectValues_existing);

				kmMean_existing = KM.calc_Kaplan_Meier_Mean(n0, rawData_existing, rawData_existingDetects);
				kmsem_existing = KM.calc_Kaplan_Meier_SEM(n0, rawData_existing, rawData_existingDetects);
				kmVar_existing = KM.calc_Kaplan_Meier_Variance(n0, rawData_existing, rawData_existingDetects);
				kmSD_existing = KM.calc_Kaplan_Meier_Standard_Deviation(n0, rawData_existing, rawData_existingDetects);
				// The coefficient of variation is SD divided by mean. A KM mean of zero gives
				// infinity or NaN through double division, not an exception.
				kmCV_existing = kmSD_existing / kmMean_existing;

				outF.PrintSplitTwoTitle_Title(two_Title_Widths, "General Statistics for Exisiting ISM Data", existing_ismName);
					// The row with raw count and missing count is printed only when at least one
					// missing observation was found.
					if (missingCount1 > 0) {
						outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Number of Observations  ", SForm.get_String(Fp_Flag, (double)n1), "Number of Missing Observations  ", SForm.get_String(Fp_Flag, (double)missingCount1));
					}
					outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Data Set Size (n)  ", SForm.get_String(Fp_Flag, (double)n0), "Number of Detects  ", SForm.get_String(Fp_Flag, (double)Ndetcts));
					outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Minimum  ", SForm.get_String(Fp_Flag, minX_existing), "Number of Non-Detects  ", SForm.get_String(Fp_Flag, (double)Nondetcts));
					outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean  ", SForm.get_String(Fp_Flag, mean_existing), "Percentage of Non-Detects  ", SForm.get_String(Fp_Flag, percentNondetects_existing) + "%");
					outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Geometric Mean  ", SForm.get_String(Fp_Flag, geomMean_existing), "Number of Distinct Observations  ", SForm.get_String(Fp_Flag, (double)distinctData_existing));
					outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Median  ", SForm.get_String(Fp_Flag, median_existing), "Minimum Non-Detect  ", SForm.get_String(Fp_Flag, minNondetects_existing));
					outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Standard Deviation  ", SForm.get_String(Fp_Flag, sd_existing), "Maximum Non-Detect  ", SForm.get_String(Fp_Flag, maxNondetects_existing));
					outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "Maximum  ", SForm.get_String(Fp_Flag, maxX_existing), "");

					// The second block pairs KM statistics on the left with detect-only statistics
					// on the right.
					outF.PrintSplitTwoTitle_Title(two_Title_Widths, "", "Detects");
					outF.PrintSplitTwoTitleColumn(title_And_Pair_Widths, "KM Statistics Using Existing ISM Data", "Minimum    ", SForm.get_String(Fp_Flag, minObsDetected_existing));
					outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Mean  ", SForm.get_String(Fp_Flag, kmMean_existing), "Mean  ", SForm.get_String(Fp_Flag, meanObsDetected_existing));
					outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM SEM  ", SForm.get_String(Fp_Flag, kmsem_existing), "Median  ", SForm.get_String(Fp_Flag, medianObsDetected_existing));
					outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Variance  ", SForm.get_String(Fp_Flag, kmVar_existing), "Geometric Mean  ", SForm.get_String(Fp_Flag, geomMeanObsDetected_existing));
					outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Standard Deviation  ", SForm.get_String(Fp_Flag, kmSD_existing), "Maximum  ", SForm.get_String(Fp_Flag, maxObsDetected_existing));
					outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Coeffficient of Variation  ", SForm.get_String(Fp_Flag, kmCV_existing), "Standard Deviation  ", SForm.get_String(Fp_Flag, sdObsDetected_existing));
				outF.PrintBlankLine(12);
			}
		
			// This call may change the static arrays that the next lines and BIS_With_NDs_BTVs
			// read. That is why they are read again here rather than reusing simulated_Data.
			BIS.UpdateBIS_wNDs(simulated_Data, simulated_Detects, rawData_existing, rawData_existingDetects);

			double[] BIS_wNDs_Data = ProLib.BIS.BIS_WNDS_Data;
			double[] BIS_wNDs_Detects = ProLib.BIS.BIS_WNDS_Detects;
			// The guard checks the pre-merge simulated array. When it is null or empty the merged
			// statistics are skipped, but the BTV table is still printed.
			if(simulated_Data != null && simulated_Data.Length != 0) {
				// n0 and the shared statistic variables are reassigned from the merged arrays,
				// replacing the existing-column values printed above.
				n0 = BIS_wNDs_Data.Length;
				int distinctData = Calc.Distinct_Count(n0, BIS_wNDs_Data);
				Ndetcts = NDStat.get_Detect_Count(n0, BIS_wNDs_Detects); ;
				Nondetcts = NDStat.get_Nondetect_Count(n0, BIS_wNDs_Detects); ;
				minX_existing = GStat.calc_Minimum(n0, BIS_wNDs_Data);
				maxX_existing = GStat.calc_Maximum(n0, BIS_wNDs_Data);
				mean_existing = GStat.calc_Mean(n0, BIS_wNDs_Data);
				median_existing = GStat.calc_Median(n0, BIS_wNDs_Data);
				geomMean_existing = GStat.calc_Geometric_Mean(n0, BIS_wNDs_Data);
				sd_existing = GStat.calc_Standard_Deviation(n0, BIS_wNDs_Data);
				// This uses the same percentage formula as the existing-data block, now over the
				// merged count.
				percentNondetects_existing = 100.0 * (double)Nondetcts / (double)n0;
				minNondetects_existing = GStat.calc_Minimum_Nondetect(n0, BIS_wNDs_Data, BIS_wNDs_Detects);
				maxNondetects_existing = GStat.calc_Maximum_Nondetect(n0, BIS_wNDs_Data, BIS_wNDs_Detects);
				double[] detectValues_existing = Transform.get_Observed_Data_Array(n0, BIS_wNDs_Data, BIS_wNDs_Detects);
				int nobs = PStat.calc_Number_Observations(detectValues_existing);
				minObsDetected_existing = GStat.calc_Minimum(nobs, detectValues_existing);
				maxObsDetected_existing = GStat.calc_Maximum(nobs, detectValues_existing);
				meanObsDetected_existing = GStat.calc_Mean(nobs, detectValues_existing);
				medianObsDetected_existing = GStat.calc_Median(nobs, detectValues_existing);
				geomMeanObsDetected_existing = GStat.calc_Geometric_Mean(nobs, detectValues_existing);
				sdObsDetected_existing = GStat.calc_Standard_Deviation(nobs, meanObsDetected_existing, detectValues_existing);

				kmMean_existing = KM.calc_Kaplan_Meier_Mean(n0, BIS_wNDs_Data, BIS_wNDs_Detects);
				kmsem_existing = KM.calc_Kaplan_Meier_SEM(n0, BIS_wNDs_Data, BIS_wNDs_Detects);
				kmVar_existing = KM.calc_Kaplan_Meier_Variance(n0, BIS_wNDs_Data, BIS_wNDs_Detects);
				kmSD_existing = KM.calc_Kaplan_Meier_Standard_Deviation(n0, BIS_wNDs_Data, BIS_wNDs_Detects);
				// The coefficient of variation is the KM SD divided by the KM mean of the merged
				// data, with the same zero-mean behaviour as above.
				kmCV_existing = kmSD_existing / kmMean_existing;

				outF.PrintTitleLine(12, "General Statistics for the Merged ISM Data");

				outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Discrete Data Set Size (n)  ", SForm.get_String(Fp_Flag, (double)n0), "Number of Detects  ", SForm.get_String(Fp_Flag, (double)Ndetcts));
				outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Minimum  ", SForm.get_String(Fp_Flag, minX_existing), "Number of Non-Detects  ", SForm.get_String(Fp_Flag, (double)Nondetcts));
				outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Mean  ", SForm.get_String(Fp_Flag, mean_existing), "Percentage of Non-Detects  ", SForm.get_String(Fp_Flag, percentNondetects_existing) + "%");
				outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Geometric Mean  ", SForm.get_String(Fp_Flag, geomMean_existing), "Number of Distinct Observations  ", SForm.get_String(Fp_Flag, (double)distinctData));
				outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Median  ", SForm.get_String(Fp_Flag, median_existing), "Minimum Non-Detect  ", SForm.get_String(Fp_Flag, minNondetects_existing));
				outF.PrintSplitTwoBothColumns(two_Pair_Widths, "Standard Deviation  ", SForm.get_String(Fp_Flag, sd_existing), "Maximum Non-Detect  ", SForm.get_String(Fp_Flag, maxNondetects_existing));
				outF.PrintSplitTwoColumnTitle(pair_And_Title_Widths, "Maximum  ", SForm.get_String(Fp_Flag, maxX_existing), "");

				outF.PrintSplitTwoTitle_Title(two_Title_Widths, "", "Detects");
				outF.PrintSplitTwoTitleColumn(title_And_Pair_Widths, "KM Statistics Using Merged Data", "Minimum Detect    ", SForm.get_String(Fp_Flag, minObsDetected_existing));
				outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Mean  ", SForm.get_String(Fp_Flag, kmMean_existing), "Mean Detected  ", SForm.get_String(Fp_Flag, meanObsDetected_existing));
				outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM SEM  ", SForm.get_String(Fp_Flag, kmsem_existing), "Median Detected  ", SForm.get_String(Fp_Flag, medianObsDetected_existing));
				outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Variance  ", SForm.get_String(Fp_Flag, kmVar_existing), "Geometric Mean Detected  ", SForm.get_String(Fp_Flag, geomMeanObsDetected_existing));
				outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Standard Deviation  ", SForm.get_String(Fp_Flag, kmSD_existing), "Maximum Detect  ", SForm.get_String(Fp_Flag, maxObsDetected_existing));
				outF.PrintSplitTwoBothColumns(two_Pair_Widths, "KM Coeffficient of Variation  ", SForm.get_String(Fp_Flag, kmCV_existing), "Standard Deviation of Detects  ", SForm.get_String(Fp_Flag, sdObsDetected_existing));
				outF.PrintBlankLine(12);
			}
			// Passing the merged arrays as non-null selects the merged title inside
			// BIS_With_NDs_BTVs. The limits themselves are read from the static arrays there.
			BIS_With_NDs_BTVs(outF, Fp_Flag, "Combined ISM Data", BIS_wNDs_Data, BIS_wNDs_Detects);
		}
	}
}
