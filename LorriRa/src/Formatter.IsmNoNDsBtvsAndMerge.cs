/*
 * Builds report windows for incremental sampling (ISM) background data: a merge report for data
 * without nondetects and the opening of a report for data with nondetects. Each public entry reads
 * the full-precision option from varValTable and the selected columns through dal, creates an
 * Output window, prints a header and then a body into it, and shows it. The merge body prints
 * statistics for the chosen existing column and folds that column into the shared
 * ProLib.BIS.BIS_Full_Data array. It then prints statistics for the result and calls
 * ISM_No_NDs_BTVs, which reads the same shared array, so the update has to come first.
 */
using System;
using System.Windows.Forms;

using ProLib;
using FarPoint.Win.Spread;
using FarPoint.Excel;

namespace LorriRa
{
  public partial class Formatter
  {
    /// <summary>
    /// Picks one distribution family for the values in BIS.BIS_Full_Data and prints threshold
    /// values at 99%, 95% and 90%. The tests are checked in a fixed priority: approximate normal
    /// first, then gamma or approximate gamma, then lognormal, and the nonparametric branch runs
    /// only when all of these fail. The Chebyshev UPLs, K factors, t cutoffs and d values do not
    /// depend on that choice. existing_bisData only selects the title, by being null or not, and
    /// existing_ismName is not read.
    /// </summary>
    private void ISM_No_NDs_BTVs(IOutputFormatter outF, bool Fp_Flag, string existing_ismName, double[] existing_bisData) {
      // One width per column of each four-column line: the first is for the row label, followed by
      // the 99%, 95% and 90% value columns.
      int[] label_And_Confidence_Widths = { 4, 1, 1, 1 };
      // Every limit below comes from this shared array, not from existing_bisData, so callers must
      // place the data in BIS.BIS_Full_Data before calling.
      double[] xsort = BIS.BIS_Full_Data;
      int n = xsort.Length;
      double[] logdat = null;

      // The Chebyshev limits are computed for every data set, whatever family is chosen below, and
      // are printed as their own row.
      double chebyst99 = UBS.calc_Chebyshev_UPL(n, .99, xsort);
      double chebyst95 = UBS.calc_Chebyshev_UPL(n, .95, xsort);
      double chebyst90 = UBS.calc_Chebyshev_UPL(n, .90, xsort);
      double xbar = GStat.calc_Mean(n, xsort);
      double stdev = GStat.calc_Standard_Deviation(n, xbar, xsort);
      // The .99 passed to both normality tests matches the "1% Significance Level" wording of the
      // messages below (1 - 0.99 = 0.01).
      bool isNormal = Test.is_Norm_Distribution(n, .99, xsort);
      bool isAproxNormal = Test.is_Approximate_Norm_Distribution(n, .99, xsort);

      string dist_msg;

      // The gamma tests take no level argument; the messages that go with them state 5%.
      bool isGamma = Test.is_Gamma_Distribution(n, xsort);
      bool isAproxGamma = Test.is_Approximate_Gamma_Distribution(n, xsort);

      bool isLog = false;
      // The lognormal tests run only when is_Log_Transformable passes; otherwise isLog stays false
      // and the lognormal branch cannot be chosen. The .9 level passed to those tests pairs with
      // the "10% Significance Level" message.
      bool is_Log_Trans = Test.is_Log_Transformable(n, xsort);
      bool isNDlognormal = false;
      if (is_Log_Trans) {
        logdat = Transform.get_Log_Transformed_Array(n, xsort);
        isNDlognormal = Test.is_Log_Distribution(n, .9, logdat);
        isLog = (Test.is_Approximate_Log_Distribution(n, .9, logdat) || isNDlognormal)? true : false;
      }

      // These are declared without values. Each branch of the if chain below assigns every UPL,
      // UTL, USL and percentile, and the factors are assigned after it, so all are definitely
      // assigned before printing.
      double t99, t95, t90;
      double d, d95, d90;
      double d2max99, d2max95, d2max90;


      double upl99, upl95, upl90;
      // The second UTL argument is .99 for the w99 group, .95 for the utl..99 group and .90 for
      // the utl..90 group; each printed UTL row reads one first-argument value across these three
      // groups, under the 99%, 95% and 90% columns.
      double utl99w99, utl95w99, utl90w99;
      double utl9999, utl9599, utl9099;
      double utl9990, utl9590, utl9090;

      double k99w99, k95w99, k90w99;
      double k99w95, k95w95, k90w95;
      double k99w90, k95w90, k90w90;

      double usl99, usl95, usl90;
      double perc99, perc95, perc90;


      double pf;

      // The normal branch is chosen whenever the approximate test passes. isNormal changes only
      // the message, so strictly normal and approximately normal data get the same limits.
      if (isAproxNormal) {
        // Data seems Normal
        if (isNormal) dist_msg = "Data appear Normal at 1% Significance Level";
        else dist_msg = "Data appear Approximate Normal at 1% Significance Level";

        // The normal UPLs, UTLs and percentiles use the xbar and stdev computed above, while the
        // normal USLs below take the raw array.
        upl99 = UBS.calc_Normal_UPL(n, xbar, stdev, .99);
        upl95 = UBS.calc_Normal_UPL(n, xbar, stdev, .95);
        upl90 = UBS.calc_Normal_UPL(n, xbar, stdev, .90);

        utl99w99 = UBS.calc_Normal_UTL(n, xbar, stdev, .99, .99, out pf);
        utl95w99 = UBS.calc_Normal_UTL(n, xbar, stdev, .95, .99, out pf);
        utl90w99 = UBS.calc_Normal_UTL(n, xbar, stdev, .90, .99, out pf);

        utl9999 = UBS.calc_Normal_UTL(n, xbar, stdev, .99, .95, out pf);
        utl9599 = UBS.calc_Normal_UTL(n, xbar, stdev, .95, .95, out pf);
        utl9099 = UBS.calc_Normal_UTL(n, xbar, stdev, .90, .95, out pf);

        utl9990 = UBS.calc_Normal_UTL(n, xbar, stdev, .99, .90, out pf);
        utl9590 = UBS.calc_Normal_UTL(n, xbar, stdev, .95, .90, out pf);
        utl9090 = UBS.calc_Normal_UTL(n, xbar, stdev, .90, .90, out pf);

        usl99 = UBS.calc_Normal_USL(n, .99, xsort);
        usl95 = UBS.calc_Normal_USL(n, .95, xsort);
        usl90 = UBS.calc_Normal_USL(n, .90, xsort);

        perc99 = UBS.calc_Normal_Percentile(n, xbar, stdev, .99);
        perc95 = UBS.calc_Normal_Percentile(n, xbar, stdev, .95);
        perc90 = UBS.calc_Normal_Percentile(n, xbar, stdev, .90);
      }
      else if (isGamma | isAproxGamma) {
        if (isGamma) dist_msg = "Data appear Gamma Distributed at 5% Significance Level";
        else dist_msg = "Data Follow Appr. Gamma Distribution at 5% Significance Level";

        // Every gamma limit is computed directly from xsort by the Wilson-Hilferty routines, with
        // n and the level or levels.
        upl99 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UPL(n, .99, xsort);
        upl95 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UPL(n, .95, xsort);
        upl90 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UPL(n, .90, xsort);

        utl99w99 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, .99, .99, xsort);
        utl95w99 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, .95, .99, xsort);
        utl90w99 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, .90, .99, xsort);

        utl9999 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, .99, .95, xsort);
        utl9599 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, .95, .95, xsort);
        utl9099 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, .90, .95, xsort);

        utl9990 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, .99, .90, xsort);
        utl9590 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, .95, .90, xsort);
        utl9090 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Rightsided_UTL(n, .90, .90, xsort);

        perc99 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Percentile(n, .99, xsort);
        perc95 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Percentile(n, .95, xsort);
        perc90 = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Percentile(n, .90, xsort);

        usl99 = GAM.calc_Wilson_Hilferty_Gamma_USL(n, .99, xsort);
        usl95 = GAM.calc_Wilson_Hilferty_Gamma_USL(n, .95, xsort);
        usl90 = GAM.calc_Wilson_Hilferty_Gamma_USL(n, .90, xsort);
      }
      else if (isLog) {
        if (isNDlognormal) dist_msg = "Data appear Lognormal at 10% Significance Level";
        else dist_msg = "Data appear Approximate Lognormal at 10% Significance Level";

        // logmean and logstdev come from calc_Meanx and calc_Stdvx applied to xsort, not to
        // logdat. Every lognormal limit below is computed from these two values and n alone.
        double logmean = GStat.calc_Meanx(n, xsort);
        double logstdev = GStat.calc_Stdvx(n, xsort);

        upl99 = UBS.calc_Log_UPL(n, logmean, logstdev, .99);
        upl95 = UBS.calc_Log_UPL(n, logmean, logstdev, .95);
        upl90 = UBS.calc_Log_UPL(n, logmean, logstdev, .90);

        utl99w99 = UBS.calc_Log_UTL(n, logmean, logstdev, .99, .99);
        utl95w99 = UBS.calc_Log_UTL(n, logmean, logstdev, .95, .99);
        utl90w99 = UBS.calc_Log_UTL(n, logmean, logstdev, .90, .99);

        utl9999 = UBS.calc_Log_UTL(n, logmean, logstdev, .99, .95);
        utl9599 = UBS.calc_Log_UTL(n, logmean, logstdev, .95, .95);
        utl9099 = UBS.calc_Log_UTL(n, logmean, logstdev, .90, .95);

        utl9990 = UBS.calc_Log_UTL(n, logmean, logstdev, .99, .90);
        utl9590 = UBS.calc_Log_UTL(n, logmean, logstdev, .95, .90);
        utl9090 = UBS.calc_Log_UTL(n, logmean, logstdev, .90, .90);

        perc99 = UBS.calc_Log_Percentile(n, logmean, logstdev, .99);
        perc95 = UBS.calc_Log_Percentile(n, logmean, logstdev, .95);
        perc90 = UBS.calc_Log_Percentile(n, logmean, logstdev, .90);

        usl99 = UBS.calc_Log_USL(n, logmean, logstdev, .99);
        usl95 = UBS.calc_Log_USL(n, logmean, logstdev, .95);
        usl90 = UBS.calc_Log_USL(n, logmean, logstdev, .90);
      }
      else {
        // The nonparametric routines receive the array returned by get_Ordered_Array rather than
        // xsort.
        double[] xsorted = Transform.get_Ordered_Array(n, xsort);
        dist_msg = "Data do not follow a Discernible Distribution";

        upl99 = UBS.calc_Nonparametric_UPL(n, .99, xsorted);
        upl95 = UBS.calc_Nonparametric_UPL(n, .95, xsorted);
        upl90 = UBS.calc_Nonparametric_UPL(n, .90, xsorted);

        utl99w99 = UBS.calc_Nonparametric_UTL(n, .99, .99, xsorted);
        utl95w99 = UBS.calc_Nonparametric_UTL(n, .95, .99, xsorted);
        utl90w99 = UBS.calc_Nonparametric_UTL(n, .90, .99, xsorted);

        utl9999 = UBS.calc_Nonparametric_UTL(n, .99, .95, xsorted);
        utl9599 = UBS.calc_Nonparametric_UTL(n, .95, .95, xsorted);
        utl9099 = UBS.calc_Nonparametric_UTL(n, .90, .95, xsorted);

        utl9990 = UBS.calc_Nonparametric_UTL(n, .99, .90, xsorted);
        utl9590 = UBS.calc_Nonparametric_UTL(n, .95, .90, xsorted);
        utl9090 = UBS.calc_Nonparametric_UTL(n, .90, .90, xsorted);

        // All three USLs are the same value, the last element of xsorted. n must be at least 1
        // here, since index n - 1 is read.
        double mx = xsorted[n - 1];
        usl99 = mx;
        usl95 = mx;
        usl90 = mx;

        perc90 = UBS.calc_Nonparametric_Percentile(n, .90, xsorted);
        perc95 = UBS.calc_Nonparametric_Percentile(n, .95, xsorted);
        perc99 = UBS.calc_Nonparametric_Percentile(n, .99, xsorted);
      }

      // The K factors depend only on n and the two levels, not on the data or the chosen family.
      // The second argument (.99, .95 or .90) decides which column each factor prints under.
      k90w99 = Tol.calc_Tolerance_K_Factor(n, .90, .99);
      k95w99 = Tol.calc_Tolerance_K_Factor(n, .95, .99);
      k99w99 = Tol.calc_Tolerance_K_Factor(n, .99, .99);

      t99 = Calc.T_Cutoff(n, .99);
      d2max99 = RobLimits.calc_One_Sided_D2Max(n, .99);
      // The printed d values are square roots of the D2Max results; for example, a D2Max of 4.0
      // would print as 2.0 in the "d2max (for USL)" row.
      d = Math.Sqrt(d2max99);

      k90w95 = Tol.calc_Tolerance_K_Factor(n, .90, .95);
      k95w95 = Tol.calc_Tolerance_K_Factor(n, .95, .95);
      k99w95 = Tol.calc_Tolerance_K_Factor(n, .99, .95);

      t95 = Calc.T_Cutoff(n, .95);
      d2max95 = RobLimits.calc_One_Sided_D2Max(n, .95);
      d95 = Math.Sqrt(d2max95);

      k90w90 = Tol.calc_Tolerance_K_Factor(n, .90, .90);
      k95w90 = Tol.calc_Tolerance_K_Factor(n, .95, .90);
      k99w90 = Tol.calc_Tolerance_K_Factor(n, .99, .90);

      t90 = Calc.T_Cutoff(n, .90);
      d2max90 = RobLimits.calc_One_Sided_D2Max(n, .90);
      d90 = Math.Sqrt(d2max90);

      // A null argument gives the simulated-only title. Any other value gives the merged title,
      // but the data used stays the same.
      if (existing_bisData == null) {
        outF.PrintTitleLine(8, "Possible Background Threshold Values (BTVs) Based Upon Simulated ISM Data");
      }
      else {
        outF.PrintTitleLine(10, "Possible Background Threshold Values (BTVs) Based Upon Merged Simulated ISM and Existing ISM Data");
      }

      // The message names the family that produced the Percentile, UPL, UTL and USL rows; the T
      // cutoff, K factor, d2max and Chebyshev rows do not depend on it.
      outF.PrintMessageLine(7, System.Drawing.FontStyle.Bold, System.Drawing.Color.Blue, 'r', dist_msg + "  ");

      // Heading row with an empty label, so the three value columns line up with the level rows
      // below.
      outF.PrintFourColumnLine(label_And_Confidence_Widths, "", "     99%", "     95%", "     90%");

      // Each value is formatted by SForm.get_String using Fp_Flag, the full-precision option read
      // by the caller.
      outF.PrintFourColumnLine(label_And_Confidence_Widths, "T Cutoff (For UPL)", SForm.get_String(Fp_Flag, t99), SForm.get_String(Fp_Flag, t95), SForm.get_String(Fp_Flag, t90));
      outF.PrintFourColumnLine(label_And_Confidence_Widths, "K Factor 90% Coverage (for UTL)", SForm.get_String(Fp_Flag, k90w99), SForm.get_String(Fp_Flag, k90w95), SForm.get_String(Fp_Flag, k90w90));
      outF.PrintFourColumnLine(label_And_Confidence_Widths, "K Factor 95% Coverage (for UTL)", SForm.get_String(Fp_Flag, k95w99), SForm.get_String(Fp_Flag, k95w95), SForm.get_String(Fp_Flag, k95w90));
      outF.PrintFourColumnLine(label_And_Confidence_Widths, "K Factor 99% Coverage (for UTL)", SForm.get_String(Fp_Flag, k99w99), SForm.get_String(Fp_Flag, k99w95), SForm.get_String(Fp_Flag, k99w90));
      outF.PrintFourColumnLine(label_And_Confidence_Widths, "d2max (for USL)", SForm.get_String(Fp_Flag, d), SForm.get_String(Fp_Flag, d95), SForm.get_String(Fp_Flag, d90));
      outF.PrintFourColumnLine(label_And_Confidence_Widths, "Percentile", SForm.get_String(Fp_Flag, perc99), SForm.get_String(Fp_Flag, perc95), SForm.get_String(Fp_Flag, perc90));

      outF.PrintFourColumnLine(label_And_Confidence_Widths, "Upper Prediction Limit (UPL)", SForm.get_String(Fp_Flag, upl99), SForm.get_String(Fp_Flag, upl95), SForm.get_String(Fp_Flag, upl90));
      outF.PrintFourColumnLine(label_And_Confidence_Widths, "Chebyshev Upper Prediction Limit (UPL)", SForm.get_String(Fp_Flag, chebyst99), SForm.get_String(Fp_Flag, chebyst95), SForm.get_String(Fp_Flag, chebyst90));

      // Each UTL row keeps the coverage named in its label fixed and reads across the .99, .95 and
      // .90 groups to match the column headings.
      outF.PrintFourColumnLine(label_And_Confidence_Widths, "Upper Tolerance Limit (UTL) 90% Coverage", SForm.get_String(Fp_Flag, utl90w99), SForm.get_String(Fp_Flag, utl9099), SForm.get_String(Fp_Flag, utl9090));
      outF.PrintFourColumnLine(label_And_Confidence_Widths, "Upper Tolerance Limit (UTL) 95% Coverage", SForm.get_String(Fp_Flag, utl95w99), SForm.get_String(Fp_Flag, utl9599), SForm.get_String(Fp_Flag, utl9590));
      outF.PrintFourColumnLine(label_And_Confidence_Widths, "Upper Tolerance Limit (UTL) 99% Coverage", SForm.get_String(Fp_Flag, utl99w99), SForm.get_String(Fp_Flag, utl9999), SForm.get_String(Fp_Flag, utl9990));

      outF.PrintFourColumnLine(label_And_Confidence_Widths, "Upper Simultaneous Limit (USL)", SForm.get_String(Fp_Flag, usl99), SForm.get_String(Fp_Flag, usl95), SForm.get_String(Fp_Flag, usl90));

      outF.PrintBlankLine(7);

    }




    /// <summary>
    /// Entry point for the merge report. The existing column is the selected X column. With a
    /// negative index nothing is read, raw_existing_data stays null and the header shows the
    /// default name, so the body skips the existing-data statistics.
    /// </summary>
    public void BIS_Merge_No_NDs(ISelectedData selectedData) 
    {
      bool Fp_Flag = (bool)varValTable[VAR.b_FULL_PRECISION];

      int id_pos = selectedData.GetSelectedXIndex();
      string existing_ismName = "No Existing ISM Data Selected";
      double[] raw_existing_data = null; 
      if (id_pos >= 0) {
        dal.GetDataColumn(id_pos, out raw_existing_data, out existing_ismName);
      }

      // The window is cast to Output so it can be shown once both sections have been printed into
      // it.
      Output outW = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "ISM_NoNDs");

      // The header is printed before the body, so the report reads top to bottom in this order.
      BIS_Merge_No_NDs_Header(outW, Fp_Flag, existing_ismName);
      BIS_Merge_No_NDs_Body(outW, Fp_Flag, existing_ismName, raw_existing_data);

      outW.Show();
    }

    /// <summary>
    /// Prints the fixed title and option lines. fileName is a class member printed as is, and
    /// Fp_Flag is not used in this method.
    /// </summary>
    private void BIS_Merge_No_NDs_Header(IOutputFormatter outF, bool Fp_Flag, string existing_ismName) {
      outF.PrintHeaderTitle(3, 9, "Merge Existing Background Incremental Composite Samples using ISM Approach");

      outF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
      outF.PrintHeaderLine(3, 9, "User Selected Options", "");
      outF.PrintHeaderLine(3, 9, "From File", fileName);
      outF.PrintHeaderLine(3, 9, "Existing ISM Data from Column", existing_ismName);
      outF.PrintBlankLine(12);
    }

    /// <summary>
    /// Prints statistics for the existing column when one was given, merges it into the shared BIS
    /// data, prints merged statistics, and then prints the BTV table. N, distinct, mean and the
    /// other statistics are reused by both sections, and each section overwrites them before
    /// printing.
    /// </summary>
    private void BIS_Merge_No_NDs_Body(IOutputFormatter outF, bool Fp_Flag, string existing_ismName, double[] raw_existing_data) 
    {
      //now merge and print statistics for merged ISM Dataset. 
      int m = 0;
      int d = 0;
      int N = 0;
      int distinct = 0;

      int[] label_Value_Widths = { 5, 1 };
      double mean = double.NaN;
      double xmin = double.NaN;
      double xmax = double.NaN;
      double gmean = double.NaN;
      double med = double.NaN;
      double sd = double.NaN;
      double[] final_ExistData = null;

      // This is the shared array as it was before the merge. It is passed to UpdateBIS_Full along
      // with the existing data, and it also decides whether the merged statistics print.
      double[] final_Combined_ism_Data = ProLib.BIS.BIS_Full_Data;

      if (raw_existing_data != null) {
        // Report on Existing Data
        m = PStat.calc_Number_Observations(raw_existing_data);
        // m is the observation count of the raw column and d is the count reported as missing.
        // Their two rows are printed only when d is above zero.
        d = PStat.get_No_Observation_Count(m, raw_existing_data);

        // N and all the statistics that follow use the array returned by get_Data_Fix_Data_Array,
        // not raw_existing_data.
        final_ExistData = PStat.get_Data_Fix_Data_Array(raw_existing_data.Length, raw_existing_data);
        N = final_ExistData.Length;

        distinct = Calc.Distinct_Count(N, final_ExistData);

        mean = GStat.calc_Mean(N, final_ExistData);
        xmin = GStat.calc_Minimum(N, final_ExistData);
        xmax = GStat.calc_Maximum(N, final_ExistData);
        mean = GStat.calc_Mean(N, final_ExistData);
        gmean = GStat.calc_Geometric_Mean(N, final_ExistData);
        med = GStat.calc_Median(N, final_ExistData);
        sd = GStat.calc_Standard_Deviation(N, final_ExistData);

        outF.PrintTitleLine(6, "General Statistics for Existing ISM Data");
        outF.PrintTitleLine(6, existing_ismName);

        if (d > 0) {
          outF.PrintTwoColumnLine(label_Value_Widths, "Number of Observations  ", SForm.get_String(Fp_Flag, m));
          outF.PrintTwoColumnLine(label_Value_Widths, "Number of Missing Observations  ", SForm.get_String(Fp_Flag, d));
        }

        outF.PrintTwoColumnLine(label_Value_Widths, "Size of Existing Data Set (n)  ", SForm.get_String(Fp_Flag, N));
        outF.PrintTwoColumnLine(label_Value_Widths, "Minimum  ", SForm.get_String(Fp_Flag, xmin));
        outF.PrintTwoColumnLine(label_Value_Widths, "Mean  ", SForm.get_String(Fp_Flag, mean));
        outF.PrintTwoColumnLine(label_Value_Widths, "Geometric Mean  ", SForm.get_String(Fp_Flag, gmean));
        outF.PrintTwoColumnLine(label_Value_Widths, "Median  ", SForm.get_String(Fp_Flag, med));
        outF.PrintTwoColumnLine(label_Value_Widths, "Maximum  ", SForm.get_String(Fp_Flag, xmax));
        outF.PrintTwoColumnLine(label_Value_Widths, "Standard Deviation  ", SForm.get_String(Fp_Flag, sd));
        // The coefficient of variation is sd / mean in double arithmetic; for example, sd 2 and
        // mean 4 give 0.5. A zero mean gives infinity or NaN rather than an exception.
        outF.PrintTwoColumnLine(label_Value_Widths, "Coefficient of Variation  ", SForm.get_String(Fp_Flag, sd / mean));
        outF.PrintTwoColumnLine(label_Value_Widths, "Number of Distinct Observations  ", SForm.get_String(Fp_Flag, distinct));
        outF.PrintBlankLine(6);
      }

      // Report on Merged Data

      ProLib.BIS.UpdateBIS_Full(final_Combined_ism_Data, final_ExistData);
      // xsort is read back after UpdateBIS_Full, so the merged statistics and the BTV table both
      // use whatever that call leaves in BIS.BIS_Full_Data. final_ExistData is null when no
      // existing column was chosen.
      double[] xsort = ProLib.BIS.BIS_Full_Data; 
      // The guard tests the pre-merge snapshot, not xsort. The BTV call further down runs whether
      // or not this block prints.
      if (final_Combined_ism_Data != null && final_Combined_ism_Data.Length != 0) {
        N = xsort.Length;
        distinct = Calc.Distinct_Count(N, xsort);

        mean = GStat.calc_Mean(N, xsort);
        xmin = GStat.calc_Minimum(N, xsort);
        xmax = GStat.calc_Maximum(N, xsort);
        mean = GStat.calc_Mean(N, xsort);
        gmean = GStat.calc_Geometric_Mean(N, xsort);
        med = GStat.calc_Median(N, xsort);
        sd = GStat.calc_Standard_Deviation(N, xsort);

        outF.PrintTitleLine(6, "General Statistics for Merged ISM Data");

        outF.PrintTwoColumnLine(label_Value_Widths, "Size of Merged ISM Data Set (n)  ", SForm.get_String(Fp_Flag, N));
        outF.PrintTwoColumnLine(label_Value_Widths, "Minimum  ", SForm.get_String(Fp_Flag, xmin));
        outF.PrintTwoColumnLine(label_Value_Widths, "Mean  ", SForm.get_String(Fp_Flag, mean));
        outF.PrintTwoColumnLine(label_Value_Widths, "Geometric Mean  ", SForm.get_String(Fp_Flag, gmean));
        outF.PrintTwoColumnLine(label_Value_Widths, "Median  ", SForm.get_String(Fp_Flag, med));
        outF.PrintTwoColumnLine(label_Value_Widths, "Maximum  ", SForm.get_String(Fp_Flag, xmax));
        outF.PrintTwoColumnLine(label_Value_Widths, "Standard Deviation  ", SForm.get_String(Fp_Flag, sd));
        outF.PrintTwoColumnLine(label_Value_Widths, "Coefficient of Variation  ", SForm.get_String(Fp_Flag, sd / mean));
        outF.PrintTwoColumnLine(label_Value_Widths, "Number of Distinct Observations  ", SForm.get_String(Fp_Flag, distinct));
        outF.PrintBlankLine(6);
      }

      //Now - Get BTVs

      ISM_No_NDs_BTVs(outF, Fp_Flag, "Combined ISM Data", xsort);

    }




    /// <summary>
    /// Entry point for the simulation report with nondetects. The Y index selects the data column
    /// and the Y detect index selects its detect column, and both are always read. The X pair is
    /// read only when the X index is not negative; otherwise existing_data and existing_detects
    /// stay null and the default name is printed.
    /// </summary>
    public void BIS_With_NDs(ISelectedData selectedData)
    {

      bool Fp_Flag = (bool)varValTable[VAR.b_FULL_PRECISION];

      int id_pos = selectedData.GetSelectedYIndex();
      int id_pos2 = selectedData.GetSelectedXIndex();
      int id_pos3 = selectedData.GetSelectedYDetectIndex();
      int id_pos4 = selectedData.GetSelectedXDetectIndex();

      // r, m and nboot are unboxed from stored settings. They are printed in the header and passed
      // unchanged to the body.
      int r = (int)varValTable[VAR.i_SAMPLE_ISM_WITH_NDS_R];
      int m = (int)varValTable[VAR.i_SAMPLE_ISM_WITH_NDS_M];
      int nboot = (int)varValTable[VAR.i_SAMPLE_ISM_WITH_NDS_NBOOT];

      string prev_ismName = "No Existing ISM Data Selected";
      string discreteName = "";
      double[] raw_data = null;
      double[] existing_data = null;
      double[] detects = null;
      double[] existing_detects = null;

      dal.GetDataColumn(id_pos, out raw_data, out discreteName);
      dal.GetDetectColumn(id_pos3, out detects);

      if (id_pos2 >= 0) {
        dal.GetDataColumn(id_pos2, out existing_data, out prev_ismName);
        dal.GetDetectColumn(id_pos4, out existing_detects);
       
      }

      // outF is the same window used through IOutputFormatter for printing, while output is kept
      // so it can be shown at the end.
      Output output = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "ISM_wNDs");
      IOutputFormatter outF = output as IOutputFormatter;
      BIS_With_NDS_Header(outF, Fp_Flag, r, m, nboot, discreteName, prev_ismName);
      BIS_With_NDS_Body(outF, Fp_Flag, r, m, nboot, discreteName, prev_ismName, raw_data, detects, existing_data, existing_detects);

      output.Show();
    }
    /// <summary>
    /// Prints the run settings. The method line is the fixed text "Kaplan Meier (KM)", not read
    /// from any setting. discreteName is printed under Existing Data and prev_ismName under
    /// Available ISM Data.
    /// </summary>
    private void BIS_With_NDS_Header(IOutputFormatter outF, bool Fp_Flag, int r, int m, int nboot, string discreteName, string prev_ismName) {

      outF.PrintHeaderTitle(3, 9, "Simulate Equivalent Background Incremental Composite Samples using ISM Approach");

      outF.PrintHeaderLine(3, 9, "Date/Time of Computation", "LorriRa 5.2 " + SForm.Date_Time_String);
      outF.PrintHeaderLine(3, 9, "User Selected Options", "");
      outF.PrintHeaderLine(3, 9, "From File", fileName);
      outF.PrintHeaderLine(3, 9, "Existing Data from Column", discreteName);
      outF.PrintHeaderLine(3, 9, "Available ISM Data from Column", prev_ismName);
      outF.PrintHeaderLine(3, 9, "Simulated ISM Replicates(r)", r.ToString());
      outF.PrintHeaderLine(3, 9, "ISM Increments per Replicate (m)", m.ToString());
      outF.PrintHeaderLine(3, 9, "Number of Bootstrap Operations", nboot.ToString());
      outF.PrintHeaderLine(3, 9, "Statistical Method Selected", "Kaplan Meier (KM)");

      outF.PrintBlankLine(12);

    }
  }
}
