/*
 * Produces the report section for a two-sample Wilcoxon-Mann-Whitney comparison in which either
 * sample may hold non-detects. HT_TS_wNDs_WMW_Body reads settings from varValTable and cleans both
 * raw samples into aligned data and detect arrays. It then prints a side-by-side table of raw
 * statistics and warns when detection limits overlap the data. Finally it hands adjusted arrays to
 * one of two rank-test printers. show_Mann_Whitney_Large, used when either sample has more than 20
 * valid values, computes the statistic, critical values and p-value for the selected hypothesis
 * form and prints them with a conclusion. All output goes through the IOutputFormatter passed in.
 */
namespace LorriRa
{
    using System.Drawing;

    public partial class Formatter
    {
        /// <summary>
        /// Each sample arrives as a data array and a parallel detect array, and the names are used
        /// only in the heading lines. The method writes straight to outputF and returns nothing, so
        /// it must be called at the point in the report where this section belongs.
        /// </summary>
        private void HT_TS_wNDs_WMW_Body(IOutputFormatter outputF, string sample1Name, string sample2Name, double[] raw_sample1_data, double[] raw_sample1_detects, double[] raw_sample2_data, double[] raw_sample2_detects)
        {
            // These are unboxing casts, so each stored value must have exactly the cast type. An
            // int stored under the double key, for example, throws InvalidCastException here
            // rather than converting.
            bool b_FULL_PRECISION = (bool)this.varValTable[VAR.b_FULL_PRECISION];
            double d_HT_TS_WND_WMW_SUBDIFF = (double)this.varValTable[VAR.d_HT_TS_WND_WMW_SUBDIFF];
            double d_HT_TS_WND_WMW_CC = (double)this.varValTable[VAR.d_HT_TS_WND_WMW_CC];
            // The form code picks the hypothesis shape later in show_Mann_Whitney_Large. SUBDIFF
            // matters only for the form that takes a substantial difference, and CC becomes alpha
            // as 1 minus its value.
            int i_HT_TS_WND_WMW_FORM_CODE = (int)this.varValTable[VAR.i_HT_TS_WND_WMW_FORM_CODE];

            // BIG ASSUMPTION: preprocessing all of the data and
            //                 cnds_and_dls_or_flag are handled by
            //                 caller
            int sample1_nd_count;
            int sample1_missing_obs_count;
            int num_sample1_obs;

            int sample2_nd_count;
            int sample2_missing_obs_count;
            int num_sample2_obs;

            bool no_detects = false;

            // The raw count must be taken first because every clean-up call below receives it as
            // the length to scan.
            int num_sample1_obs_raw = ProLib.PStat.calc_Number_Observations(raw_sample1_data);

            sample1_missing_obs_count = ProLib.PStat.get_No_Observation_Count(num_sample1_obs_raw, raw_sample1_data);


            // The fixed data and detect arrays are built from the same raw pair, so their
            // positions stay aligned. Every later statistic reads these arrays, never the raw
            // ones.
            double[] sample1ADataArray = ProLib.PStat.get_Data_Fix_Data_Array(num_sample1_obs_raw, raw_sample1_data, raw_sample1_detects);
            double[] sample1ADetectArray = ProLib.PStat.get_Data_Fix_Detect_Array(num_sample1_obs_raw, raw_sample1_data, raw_sample1_detects);

            // The valid count is recounted from the fixed array, so it can differ from the raw
            // count. It is what the table reports as Number of Valid Data and what the test
            // printer later receives as n.
            num_sample1_obs = ProLib.PStat.calc_Number_Observations(sample1ADataArray);

            // Sample 2 goes through the same count, missing-count, fix and recount steps, in the
            // same order as sample 1.
            int num_sample2_obs_raw = ProLib.PStat.calc_Number_Observations(raw_sample2_data);

            sample2_missing_obs_count = ProLib.PStat.get_No_Observation_Count(num_sample2_obs_raw, raw_sample2_data);
            double[] sample2ADataArray = ProLib.PStat.get_Data_Fix_Data_Array(num_sample2_obs_raw, raw_sample2_data, raw_sample2_detects);
            double[] sample2ADetectArray = ProLib.PStat.get_Data_Fix_Detect_Array(num_sample2_obs_raw, raw_sample2_data, raw_sample2_detects);
            // num_sample2_obs becomes m in the test printer and the divisor for sample 2's
            // percentages.
            num_sample2_obs = ProLib.PStat.calc_Number_Observations(sample2ADataArray);

            // The flag is true when either sample has zero detects, e.g. 10 detects in sample 1
            // and 0 in sample 2. It does not stop the table here, but it makes the test printer
            // stop after its hypothesis line.
            no_detects = ((ProLib.NDStat.get_Detect_Count(num_sample1_obs, sample1ADetectArray) == 0) || (ProLib.NDStat.get_Detect_Count(num_sample2_obs, sample2ADetectArray) == 0));

            double numberOfDifferentDetects = ProLib.Calc.Distinct_Count(num_sample1_obs, sample1ADataArray);
            double numberOfDifferentObservations = ProLib.Calc.Distinct_Count(num_sample2_obs, sample2ADataArray);

            // The non-detect counts come from the Gehan helper, and detect counts are then derived
            // from them by subtraction.
            sample1_nd_count = ProLib.HT.calc_Gehan_Number_of_Nondetects(num_sample1_obs, sample1ADetectArray);
            sample2_nd_count = ProLib.HT.calc_Gehan_Number_of_Nondetects(num_sample2_obs, sample2ADetectArray);

            // The detect count is the valid count minus the non-detect count, not a separate scan:
            // with 12 valid values and 4 non-detects, sample 1 shows 8 detects.
            int sample1DetectCount = num_sample1_obs - sample1_nd_count;
            int sample2DetectCount = num_sample2_obs - sample2_nd_count;


            // With 4 non-detects in 12 values this gives 33.33 after F2 formatting. With zero
            // valid values the double division yields NaN rather than throwing.
            double percentNondetects1 = 100.0 * (double)sample1_nd_count / (double)num_sample1_obs;
            double percentDetects1 = (double)sample1DetectCount / (double)num_sample1_obs;

            // Holds sample 2's non-detect percentage, computed exactly like sample 1's.
            double percentObsDetects2 = 100.0 * (double)sample2_nd_count / (double)num_sample2_obs;
            double percentDetects2 = (double)sample2DetectCount / (double)num_sample2_obs;

            // Minimum and maximum non-detects and detects are taken per sample from the aligned
            // arrays. The minimums also drive the multiple-detection-limit warning further down.
            double minNonDetect1 = ProLib.NDStat.calc_Minimum_Nondetect(num_sample1_obs, sample1ADataArray, sample1ADetectArray);
            double minNonDetect2 = ProLib.NDStat.calc_Minimum_Nondetect(num_sample2_obs, sample2ADataArray, sample2ADetectArray);

            double minDetect1 = ProLib.NDStat.calc_Minimum_Detect(num_sample1_obs, sample1ADataArray, sample1ADetectArray);
            double minDetect2 = ProLib.NDStat.calc_Minimum_Detect(num_sample2_obs, sample2ADataArray, sample2ADetectArray);

            double maxNonDetects1 = ProLib.NDStat.calc_Maximum_Nondetect(num_sample1_obs, sample1ADataArray, sample1ADetectArray);
            double maxNonDetects2 = ProLib.NDStat.calc_Maximum_Nondetect(num_sample2_obs, sample2ADataArray, sample2ADetectArray);

            double maxDetect1 = ProLib.NDStat.calc_Maximum_Detect(num_sample1_obs, sample1ADataArray, sample1ADetectArray);
            double maxDetect2 = ProLib.NDStat.calc_Maximum_Detect(num_sample2_obs, sample2ADataArray, sample2ADetectArray);

            // Only values flagged as detects enter this median, so non-detect limits do not shift
            // it.
            double ObsMedianOfSample1DataArrayDetectsOnly = ProLib.NDStat.calc_Median_Detect(num_sample1_obs, sample1ADataArray, sample1ADetectArray);
            double ObsMedianOfSample2DataArrayDetectsOnly = ProLib.NDStat.calc_Median_Detect(num_sample2_obs, sample2ADataArray, sample2ADetectArray);

            double ObsMeanOfSample1Data = ProLib.GStat.calc_Mean(num_sample1_obs, sample1ADataArray);
            double ObsMeanOfSample2Data = ProLib.GStat.calc_Mean(num_sample2_obs, sample2ADataArray);

            double ObsMedianOfSample1Data = ProLib.GStat.calc_Median(num_sample1_obs, sample1ADataArray);
            double ObsMedianOfSample2Data = ProLib.GStat.calc_Median(num_sample2_obs, sample2ADataArray);

            double calculatedObsMeanOfSample1DataArrayDetectsOnly = ProLib.NDStat.calc_Observed_Mean(num_sample1_obs, sample1ADataArray, sample1ADetectArray);
            double calculatedObsMeanOfSample2DataArrayDetectsOnly = ProLib.NDStat.calc_Observed_Mean(num_sample2_obs, sample2ADataArray, sample2ADetectArray);

            // The printed SD is derived from this detects-only variance through
            // calc_Standard_Deviation, not from the full data.
            double varianceOfSample1 = ProLib.NDStat.calc_Observed_Variance(num_sample1_obs, sample1ADataArray, sample1ADetectArray);
            double varianceOfSample2 = ProLib.NDStat.calc_Observed_Variance(num_sample2_obs, sample2ADataArray, sample2ADetectArray);

            double SDEstSample1 = ProLib.GStat.calc_Standard_Deviation(varianceOfSample1);
            double SDEstSample2 = ProLib.GStat.calc_Standard_Deviation(varianceOfSample2);

            // Sample 2's maximum non-detect is passed before sample 1's. The result is the limit
            // that the warning text calls Max DL.
            double HT_WSR_MaxND = ProLib.HT.calc_WSR_Max_ND(maxNonDetects2, maxNonDetects1);

            // Both samples are transformed with the same pair of maximum non-detects in the same
            // argument order. These arrays, not the fixed data arrays, are what the rank test
            // ranks.
            double[] HT_WSR_Sample1_Detects = ProLib.HT.get_WSR_Detect_Array(num_sample1_obs, maxNonDetects2, maxNonDetects1, sample1ADataArray);
            double[] HT_WSR_Sample2_Detects = ProLib.HT.get_WSR_Detect_Array(num_sample2_obs, maxNonDetects2, maxNonDetects1, sample2ADataArray);

            // Each PrintLine takes parallel arrays of cell values, widths from HP, font styles,
            // colours and alignment characters, with one entry per cell in every array. A cell
            // added to one array must be added to all of them.
            outputF.PrintLine(new object[] { "" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
            outputF.PrintLine(new object[] { "Sample 1 Data: " + sample1Name }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
            outputF.PrintLine(new object[] { "Sample 2 Data: " + sample2Name }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
            outputF.PrintLine(new object[] { "" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
            // The 'c' alignment centres the section title. The column header row below uses 'r'
            // for the label and 'l' for each sample.
            outputF.PrintLine(new object[] { "Raw Statistics" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
            outputF.PrintLine(new object[] { "", "Sample 1", "Sample 2" }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.N, (int)Formatter.HP.N }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black, Color.Black }, new char[] { 'r', 'l', 'l' });
            // Data rows carry a fourth, empty cell. Counts are cast to double so they pass through
            // the same get_String formatter as the statistics and follow the full-precision
            // setting.
            outputF.PrintLine(new object[] { "Number of Valid Data    ", ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], (double)num_sample1_obs), ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], (double)num_sample2_obs), "" }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.N, (int)Formatter.HP.N, (int)Formatter.HP.N }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black, Color.Black, Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            // The missing-observations row appears only when at least one sample lost values. With
            // zero missing in both samples, the table skips the row instead of printing two zeros.
            if (sample1_missing_obs_count > 0 || sample2_missing_obs_count > 0)
            {
                outputF.PrintLine(new object[] { "Number of Missing Observations    ", ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], (double)sample1_missing_obs_count), ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], (double)sample2_missing_obs_count), "" }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.N, (int)Formatter.HP.N, (int)Formatter.HP.N }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black, Color.Black, Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            }
            outputF.PrintLine(new object[] { "Number of Non-Detects    ", ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], (double)sample1_nd_count), ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], (double)sample2_nd_count), "" }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.N, (int)Formatter.HP.N, (int)Formatter.HP.N }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black, Color.Black, Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new object[] { "Number of Detect Data    ", ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], (double)sample1DetectCount), ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], (double)sample2DetectCount), "" }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.N, (int)Formatter.HP.N, (int)Formatter.HP.N }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black, Color.Black, Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new object[] { "Minimum Non-Detect    ", ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], minNonDetect1), ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], minNonDetect2), "" }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.N, (int)Formatter.HP.N, (int)Formatter.HP.N }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black, Color.Black, Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new object[] { "Maximum Non-Detect    ", ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], maxNonDetects1), ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], maxNonDetects2), "" }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.N, (int)Formatter.HP.N, (int)Formatter.HP.N }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black, Color.Black, Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            // Percentages bypass get_String and always use two decimals plus a percent sign,
            // whatever the full-precision setting.
            outputF.PrintLine(new object[] { "Percent Non-detects    ", percentNondetects1.ToString("F2") + "%", percentObsDetects2.ToString("F2") + "%", "" }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.N, (int)Formatter.HP.N, (int)Formatter.HP.N }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black, Color.Black, Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new object[] { "Minimum Detect    ", ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], minDetect1), ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], minDetect2), "" }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.N, (int)Formatter.HP.N, (int)Formatter.HP.N }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black, Color.Black, Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new object[] { "Maximum Detect    ", ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], maxDetect1), ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], maxDetect2), "" }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.N, (int)Formatter.HP.N, (int)Formatter.HP.N }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black, Color.Black, Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new object[] { "Mean of Detects    ", ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], calculatedObsMeanOfSample1DataArrayDetectsOnly), ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], calculatedObsMeanOfSample2DataArrayDetectsOnly), "" }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.N, (int)Formatter.HP.N, (int)Formatter.HP.N }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black, Color.Black, Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new object[] { "Median of Detects    ", ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], ObsMedianOfSample1DataArrayDetectsOnly), ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], ObsMedianOfSample2DataArrayDetectsOnly), "" }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.N, (int)Formatter.HP.N, (int)Formatter.HP.N }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black, Color.Black, Color.Black }, new char[] { 'r', 'l', 'l', 'l' });
            outputF.PrintLine(new object[] { "SD of Detects    ", ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], SDEstSample1), ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], SDEstSample2), "" }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.N, (int)Formatter.HP.N, (int)Formatter.HP.N }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black, Color.Black, Color.Black }, new char[] { 'r', 'l', 'l', 'l' });

            // Hypothesis Test Results

            if (HT_WSR_MaxND > minNonDetect1 || HT_WSR_MaxND > minNonDetect2 || HT_WSR_MaxND > minDetect1 || HT_WSR_MaxND > minDetect2)
            {
                // A blank centred line separates the table from the warning block.
                outputF.PrintLine(new object[] { "" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
                outputF.PrintLine(new object[] { "WMW test is meant for a Single Detection Limit Case" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'c' });
                outputF.PrintLine(new object[] { "Use of Gehan or T-W test is suggested when multiple detection limits are present" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'c' });
                // Trim removes any surrounding whitespace from the formatted number so it reads
                // cleanly inside the sentence.
                outputF.PrintLine(new object[] { "All observations <= " + ProLib.SForm.get_String((bool)this.varValTable[VAR.b_FULL_PRECISION], HT_WSR_MaxND).Trim() + " (Max DL) are ranked the same" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'c' });
            }

            // This blank line prints whether or not the warning appeared, so the test heading is
            // always set off from what precedes it.
            outputF.PrintLine(new object[] { "" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });

            // The switch is strict: 21 values in either sample, e.g. 15 and 21, take the normal
            // approximation, while 20 and 20 go to the table version.
            if (num_sample1_obs > 20 || num_sample2_obs > 20)
            {
                // Use Normal Approximation
                show_Mann_Whitney_Large(
                no_detects,
                num_sample1_obs, HT_WSR_Sample1_Detects,
                num_sample2_obs, HT_WSR_Sample2_Detects, sample2ADetectArray,
                i_HT_TS_WND_WMW_FORM_CODE, d_HT_TS_WND_WMW_CC, d_HT_TS_WND_WMW_SUBDIFF,
                outputF,
                this.varValTable);
            }
            else
            {
                // Both printers take the same arguments in the same order, so a new argument has
                // to be added to both calls.
                show_Mann_Whitney_Table(
                no_detects,
                   num_sample1_obs, HT_WSR_Sample1_Detects,
                   num_sample2_obs, HT_WSR_Sample2_Detects, sample2ADetectArray,
                i_HT_TS_WND_WMW_FORM_CODE, d_HT_TS_WND_WMW_CC, d_HT_TS_WND_WMW_SUBDIFF,
                outputF,
                this.varValTable);

            }

            // An empty subheading closes the section after either test printer finishes, including
            // when that printer returned early.
            outputF.PrintSubHeading("", (int)Formatter.HP.L, Color.Black);

        }

        /// <summary>
        /// n and aocdataArray belong to sample 1, and m and backdataArray to sample 2, as the
        /// caller passes them. FormCode chooses one of four hypothesis shapes, and alpha is derived
        /// from ConfCoef.
        /// </summary>
        void show_Mann_Whitney_Large(bool no_detects, int n, double[] aocdataArray,
                                     int m, double[] backdataArray, double[] back_detects,
                                     int FormCode, double ConfCoef, double SubDiff,

                                    IOutputFormatter outputF,
                                    VarValTable varValTable)
        {

            bool b_FULL_PRECISION;
            int[] TiesCounts = null;
            bool base_all_ND;
            // With ConfCoef 0.95 this is 0.05. The two-sided form later uses half of it, 0.025,
            // for each tail.
            double alpha = 1.0 - ConfCoef;

            // Results start as NaN, and that is what any value keeps when its branch does not run.
            double u_value = double.NaN;
            double test_value = double.NaN;
            double critical_value = double.NaN;

            double u_critical_value_negative = double.NaN;
            double u_critical_value_positive = double.NaN;

            double test_p_value = double.NaN;

            // SampleRank holds the sample 1 rank sum W. Every branch sets it, and u_value is
            // derived from it after the branches.
            double SampleRank = double.NaN;

            string conclusion = "";

            double Mean_of_u_Value = double.NaN;
            double SD_of_Mw_Value = double.NaN;

            b_FULL_PRECISION = (bool)varValTable[VAR.b_FULL_PRECISION];

            // True when every value in either adjusted array is identical, e.g. all sample 2
            // values are equal after the detection-limit adjustment. It is computed up front but
            // checked only after the hypothesis line prints.
            base_all_ND = (ProLib.Test.All_Values_Same(n, aocdataArray)) ||
                                     (ProLib.Test.All_Values_Same(m, backdataArray));

            // The four FormCode checks are separate ifs, not else-ifs. A branch that matches fills
            // SampleRank, test_value, a critical value, the conclusion, TiesCounts and the
            // p-value.
            if (FormCode == (int)FORM.FORM_1)
            {
                // TiesCounts comes back through the out parameter on the next call and is reused
                // below for the tie-adjusted SD of U, so that SD calculation must come after this
                // branch.
                SampleRank = ProLib.HT.calc_Wilcoxon_Mann_Whitney_Large_Wstat(n, aocdataArray, m, backdataArray);
                test_value = ProLib.HT.calc_Wilcoxon_Mann_Whitney_Large_Test_Value_Form_1(n, aocdataArray, m, backdataArray, out TiesCounts);
                critical_value = ProLib.HT.calc_Wilcoxon_Mann_Whitney_Large_Critical_Value_Form_1(alpha);
                // The conclusion comes from a separate library test call using ConfCoef, not from
                // comparing test_value with critical_value here.
                conclusion = ProLib.HT.get_Form_1_String(ProLib.HT.do_Wilcoxon_Mann_Whitney_Form_1_Test(n, aocdataArray, m, backdataArray, ConfCoef));

                double old_test_value = ProLib.HT.calc_Wilcoxon_Mann_Whitney_Old_Large_Test_Value_Form_1(n, aocdataArray, m, backdataArray);
                // The p-value is derived from the standardized test value computed just above.
                test_p_value = ProLib.HT.calc_P_Value_Form_1(test_value);

            }

            if (FormCode == (int)FORM.FORM_2)
            {
                // Follows the same sequence as FORM_1, but with the Form_2 statistic, critical
                // value, test and p-value calls.
                SampleRank = ProLib.HT.calc_Wilcoxon_Mann_Whitney_Large_Wstat(n, aocdataArray, m, backdataArray);
                test_value = ProLib.HT.calc_Wilcoxon_Mann_Whitney_Large_Test_Value_Form_2(n, aocdataArray, m, backdataArray, out TiesCounts);
                critical_value = ProLib.HT.calc_Wilcoxon_Mann_Whitney_Large_Critical_Value_Form_2(alpha);
                conclusion = ProLib.HT.get_Form_2_String(ProLib.HT.do_Wilcoxon_Mann_Whitney_Form_2_Test(n, aocdataArray, m, backdataArray, ConfCoef));

                double old_test_value = ProLib.HT.calc_Wilcoxon_Mann_Whitney_Old_Large_Test_Value_Form_2(n, aocdataArray, m, backdataArray);
                test_p_value = ProLib.HT.calc_P_Value_Form_2(test_value);
            }

            if (FormCode == (int)FORM.FORM_2_WITH_SUBDIFF)
            {
                // SubDiff is passed to the W-stat, the test value and the test itself, and the
                // conclusion text also receives it. The critical value is the plain FORM_2 one.
                SampleRank = ProLib.HT.calc_Wilcoxon_Mann_Whitney_Large_Wstat(n, aocdataArray, m, backdataArray, SubDiff);
                test_value = ProLib.HT.calc_Wilcoxon_Mann_Whitney_Large_Test_Value_Form_2(n, aocdataArray, m, backdataArray, SubDiff, out TiesCounts);
                critical_value = ProLib.HT.calc_Wilcoxon_Mann_Whitney_Large_Critical_Value_Form_2(alpha);
                conclusion = ProLib.HT.get_Form_2_String(ProLib.HT.do_Wilcoxon_Mann_Whitney_Form_2_Test(n, aocdataArray, m, backdataArray, SubDiff, ConfCoef), SubDiff);
                double old_test_value = ProLib.HT.calc_Wilcoxon_Mann_Whitney_Old_Large_Test_Value_Form_2(n, aocdataArray, m, backdataArray);
                test_p_value = ProLib.HT.calc_P_Value_Form_2(test_value);
            }

            if (FormCode == (int)FORM.TWO_SIDED) // 2-sided case, p = p/2
            {
                SampleRank = ProLib.HT.calc_Wilcoxon_Mann_Whitney_Large_Wstat(n, aocdataArray, m, backdataArray);
                test_value = ProLib.HT.calc_Wilcoxon_Mann_Whitney_Large_Test_Value_2_Sided(n, aocdataArray, m, backdataArray, out TiesCounts);
                // The positive critical value applies alpha/2 through the Form_1 critical-value
                // call, and the negative one is its mirror, so the acceptance band is symmetric
                // around zero.
                u_critical_value_positive = ProLib.HT.calc_Wilcoxon_Mann_Whitney_Large_Critical_Value_Form_1(alpha / 2.0);
                u_critical_value_negative = -u_critical_value_positive;
                // Passes true when test_value lies in the closed band. If the positive critical
                // value were 1.96, a test value of -2.1 would pass false, while exactly 1.96 would
                // pass true.
                conclusion = ProLib.HT.get_WMW_2_Sided_String((test_value >= u_critical_value_negative) && (test_value <= u_critical_value_positive));
                // The p-value comes from a new call to the two-sided statistic rather than from
                // test_value. That call also reassigns TiesCounts through its out parameter.
                test_p_value = ProLib.HT.calc_P_Value_2_Sided(ProLib.HT.calc_Wilcoxon_Mann_Whitney_Large_Test_Value_2_Sided(n, aocdataArray, m, backdataArray, out TiesCounts));
            }

            // Converts the rank sum to U by removing the smallest possible sum for n ranks. With n
            // = 3 and a rank sum of 10, this gives 10 - 3*4/2 = 4; only the two-sided block prints
            // it.
            u_value = SampleRank - (((double)n * ((double)n + 1.0)) / 2.0);

            // The mean and tie-adjusted SD of U are computed for every form from n, m and
            // whichever TiesCounts the chosen branch produced.
            Mean_of_u_Value = ProLib.HT.calc_Wilcoxon_Mann_Whitney_Mean_of_U(n, m);
            SD_of_Mw_Value = ProLib.HT.calc_Wilcoxon_Mann_Whitney_SD_of_U(n, m, TiesCounts);

            // The heading and hypothesis line print before the no-detect and identical-value
            // checks, so even an aborted test leaves its heading and H0 in the report.
            outputF.PrintLine(new object[] { "Wilcoxon-Mann-Whitney (WMW) Test" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'c' });
            outputF.PrintLine(new object[] { "" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });

            // The four output blocks repeat the same guard-then-rows pattern. A change to a row
            // label or a guard usually has to be made in each block.
            if (FormCode == (int)FORM.FORM_1)
            {
                outputF.PrintLine(new object[] { "H0: Mean/Median of Sample 1 <= Mean/Median of Sample 2" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });

                // Returning here also skips the closing P-Value versus alpha line at the end of
                // the method.
                if (no_detects)
                {
                    outputF.PrintLine(new object[] { "There are no detects in at least on of the groups - no analysis will be performed" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "Graphical displays may be helpful!" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
                    return;
                }

                // The identical-values guard comes second. When a sample both lacks detects and
                // has identical values, only the no-detect message is printed.
                if (base_all_ND)
                {
                    outputF.PrintLine(new object[] { "All observations are identical in at least one group" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "No analysis will be performed" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
                    return;
                }
                outputF.PrintLine(new object[] { "" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                // The one-sided forms print the W rank sum and the standardized statistic, but not
                // the unstandardized U value.
                outputF.PrintLine(new object[] { "Sample 1 Rank Sum W-Stat", ProLib.SForm.get_String(b_FULL_PRECISION, SampleRank) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "Standardized WMW U-Stat", ProLib.SForm.get_String(b_FULL_PRECISION, test_value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "Mean (U)", ProLib.SForm.get_String(b_FULL_PRECISION, Mean_of_u_Value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "SD(U) - Adj ties", ProLib.SForm.get_String(b_FULL_PRECISION, SD_of_Mw_Value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                // The alpha in the label is trimmed so the parentheses sit close to the number,
                // and the value cell gets a leading space.
                outputF.PrintLine(new object[] { "Approximate U-Stat Critical Value (" + ProLib.SForm.get_String(b_FULL_PRECISION, alpha).Trim() + ")", " " + ProLib.SForm.get_String(b_FULL_PRECISION, critical_value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "P-Value (Adjusted for Ties)", ProLib.SForm.get_String(b_FULL_PRECISION, test_p_value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "Conclusion with Alpha = " + ProLib.SForm.get_String(b_FULL_PRECISION, alpha).Trim() }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "    " + conclusion }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
            }

            if (FormCode == (int)FORM.FORM_2)
            {
                // FORM_2 reverses the inequality of FORM_1, and its values come from the Form_2
                // library calls set above.
                outputF.PrintLine(new object[] { "H0: Mean/Median of Sample 1 >= Mean/Median of Sample 2" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });

                if (no_detects)
                {
                    outputF.PrintLine(new object[] { "There are no detects in at least on of the groups - no analysis will be performed" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "Graphical displays may be helpful!" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
                    return;
                }

                if (base_all_ND)
                {
                    outputF.PrintLine(new object[] { "All observations are identical in at least one group" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "No analysis will be performed" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
                    return;
                }

                outputF.PrintLine(new object[] { "" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "Sample 1 Rank Sum W-Stat", ProLib.SForm.get_String(b_FULL_PRECISION, SampleRank) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "Standardized WMW U-Stat", ProLib.SForm.get_String(b_FULL_PRECISION, test_value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "Mean (U)", ProLib.SForm.get_String(b_FULL_PRECISION, Mean_of_u_Value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "SD(U) - Adj ties", ProLib.SForm.get_String(b_FULL_PRECISION, SD_of_Mw_Value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "Approximate U-Stat Critical Value (" + ProLib.SForm.get_String(b_FULL_PRECISION, alpha).Trim() + ")", " " + ProLib.SForm.get_String(b_FULL_PRECISION, critical_value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "P-Value (Adjusted for Ties)", ProLib.SForm.get_String(b_FULL_PRECISION, test_p_value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "Conclusion with Alpha = " + ProLib.SForm.get_String(b_FULL_PRECISION, alpha).Trim() }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "    " + conclusion }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
            }

            // The hypothesis line appends the formatted SubDiff to the sample 2 side. The rest
            // mirrors the FORM_2 block, using values from the SubDiff branch.
            if (FormCode == (int)FORM.FORM_2_WITH_SUBDIFF)
            {
                outputF.PrintLine(new object[] { "H0: Mean/Median of Sample 1 >= Mean/Median of Sample 2 + " + ProLib.SForm.get_String(b_FULL_PRECISION, SubDiff).Trim() }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });

                if (no_detects)
                {
                    outputF.PrintLine(new object[] { "There are no detects in at least on of the groups - no analysis will be performed" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "Graphical displays may be helpful!" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
                    return;
                }

                if (base_all_ND)
                {
                    outputF.PrintLine(new object[] { "All observations are identical in at least one group" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "No analysis will be performed" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
                    return;
                }
                outputF.PrintLine(new object[] { "" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "Sample 1 Rank Sum W-Stat", ProLib.SForm.get_String(b_FULL_PRECISION, SampleRank) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "Standardized WMW U-Stat", ProLib.SForm.get_String(b_FULL_PRECISION, test_value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "Mean (U)", ProLib.SForm.get_String(b_FULL_PRECISION, Mean_of_u_Value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "SD(U) - Adj ties", ProLib.SForm.get_String(b_FULL_PRECISION, SD_of_Mw_Value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "Approximate U-Stat Critical Value (" + ProLib.SForm.get_String(b_FULL_PRECISION, alpha).Trim() + ")", " " + ProLib.SForm.get_String(b_FULL_PRECISION, critical_value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "P-Value (Adjusted for Ties)", ProLib.SForm.get_String(b_FULL_PRECISION, test_p_value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "Conclusion with Alpha = " + ProLib.SForm.get_String(b_FULL_PRECISION, alpha).Trim() }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "    " + conclusion }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
            }

            // Only this block prints the plain U value, both critical values and a trailing blank
            // line.
            if (FormCode == (int)FORM.TWO_SIDED)
            {
                outputF.PrintLine(new object[] { "H0: Mean/Median of Sample 1 = Mean/Median of Sample 2" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });

                if (no_detects)
                {
                    outputF.PrintLine(new object[] { "There are no detects in at least on of the groups - no analysis will be performed" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "Graphical displays may be helpful!" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
                    return;
                }

                if (base_all_ND)
                {
                    outputF.PrintLine(new object[] { "All observations are identical in at least one group" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
                    outputF.PrintLine(new object[] { "No analysis will be performed" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
                    return;
                }
                outputF.PrintLine(new object[] { "" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "Sample 1 Rank Sum W-Stat", ProLib.SForm.get_String(b_FULL_PRECISION, SampleRank) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                // The U value printed here is the one derived from SampleRank after the branches.
                outputF.PrintLine(new object[] { "WMW U-Stat", ProLib.SForm.get_String(b_FULL_PRECISION, u_value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "Standardized WMW U-Stat", ProLib.SForm.get_String(b_FULL_PRECISION, test_value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "Mean (U)", ProLib.SForm.get_String(b_FULL_PRECISION, Mean_of_u_Value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "SD(U) - Adj ties", ProLib.SForm.get_String(b_FULL_PRECISION, SD_of_Mw_Value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                // half_alpha labels both tails: for alpha 0.05 the lower label shows 0.025 and the
                // upper shows 1 - 0.025 = 0.975.
                double half_alpha = alpha / 2.0;
                outputF.PrintLine(new object[] { "Lower Approximate U-Stat Critical Value (" + ProLib.SForm.get_String(b_FULL_PRECISION, half_alpha).Trim() + ")", " " + ProLib.SForm.get_String(b_FULL_PRECISION, u_critical_value_negative) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                alpha = 1.0 - alpha;
                // The upper label uses 1 - half_alpha, so it does not depend on the value
                // currently held in alpha.
                outputF.PrintLine(new object[] { "Upper Approximate U-Stat Critical Value (" + ProLib.SForm.get_String(b_FULL_PRECISION, 1.0 - half_alpha).Trim() + ")", ProLib.SForm.get_String(b_FULL_PRECISION, u_critical_value_positive) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "P-Value (Adjusted for Ties)", ProLib.SForm.get_String(b_FULL_PRECISION, test_p_value) }, new int[] { (int)Formatter.HP.L, (int)Formatter.HP.L1 }, new FontStyle[] { FontStyle.Regular, FontStyle.Regular }, new Color[] { Color.Black, Color.Black }, new char[] { 'r', 'l' });
                outputF.PrintLine(new object[] { "" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Black }, new char[] { 'l' });
                // alpha is set back to 1 - ConfCoef so that the conclusion heading and the final
                // P-Value comparison use the full alpha, e.g. 0.05, not the value left by the
                // previous assignment.
                alpha = 1.0 - ConfCoef;
                outputF.PrintLine(new object[] { "Conclusion with Alpha = " + ProLib.SForm.get_String(b_FULL_PRECISION, alpha).Trim() }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
                outputF.PrintLine(new object[] { "    " + conclusion }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
                // This trailing blank line before the P-Value comparison appears in the two-sided
                // form alone.
                outputF.PrintLine(new object[] { "" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
            }

            // Runs for whichever form completed. A p-value exactly equal to alpha, e.g. 0.05
            // against 0.05, takes the >= branch in blue, and only a smaller p-value prints in red.
            if (test_p_value >= alpha)
            {
                outputF.PrintLine(new object[] { "    P-Value >= alpha (" + ProLib.SForm.get_String(b_FULL_PRECISION, alpha).Trim() + ")" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Blue }, new char[] { 'l' });
            }
            else
            {
                outputF.PrintLine(new object[] { "    P-Value < alpha (" + ProLib.SForm.get_String(b_FULL_PRECISION, alpha).Trim() + ")" }, new int[] { (int)Formatter.HP.L }, new FontStyle[] { FontStyle.Bold }, new Color[] { Color.Red }, new char[] { 'l' });
            }
        }
    }
}
