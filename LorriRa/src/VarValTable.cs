/*
 * Keeps one shared, mutable table of settings keyed by VAR members and fills it with default
 * values when it is first built. It derives from the non-generic Hashtable, so every value is
 * stored boxed as object, and a reader must cast to the exact type that was stored here.
 * CreateInstance builds the single instance on its first call through the private constructor,
 * which runs LoadDefaultValues. Every later call returns that same object, so a value changed by
 * one caller is seen by all others.
 */
using System.Collections;

namespace LorriRa
{
    /// <summary>
    /// Inherits the whole Hashtable surface, so callers read and overwrite settings directly with
    /// the indexer, Add, Remove or Clear. Nothing here restricts keys or value types once the
    /// defaults are loaded, so a caller can replace a boxed double with a value of another type.
    /// </summary>
    public class VarValTable: Hashtable
    {
        /// <summary>
        /// Holds the only instance once CreateInstance has succeeded. It stays null until then, and
        /// also after a constructor run that throws, because the assignment happens only after
        /// construction returns.
        /// </summary>
        static VarValTable varValTable;

        /// <summary>
        /// Private so that instances come only from CreateInstance. It leaves the table fully
        /// populated before any caller gets a reference, so no caller sees an instance without its
        /// defaults.
        /// </summary>
        VarValTable()
        {
            LoadDefaultValues();
        }

        /// <summary>
        /// Returns the shared table, creating it on the first call. For example, the first call
        /// finds the field null, then builds and stores the table with its defaults. A second call
        /// finds the field set and returns the same reference without loading anything again.
        /// </summary>
        public static VarValTable CreateInstance()
        {
            // This null test is what keeps the defaults from being loaded twice. If an earlier
            // construction threw, the field is still null, so this call starts again from scratch.
            if (varValTable == null)
                varValTable = new VarValTable();
            return varValTable;
        }

        /// <summary>
        /// Adds every default with Hashtable.Add, which throws ArgumentException when the key is
        /// already present. Calling it on the filled shared instance therefore fails at the first
        /// entry unless those keys were removed first, for example by Clear. A clean run leaves 384
        /// entries, one per Add below, provided no two VAR members compare equal. If any did, the
        /// duplicate Add would throw and construction would fail.
        /// </summary>
        public void LoadDefaultValues()
        {
            // The literal's type decides the boxed type: true and false box as bool, 0.95 or 5.0
            // as double, and 0 or 2000 as int. Reading an entry back with the wrong cast, such as
            // (int) on a boxed double, throws InvalidCastException.
            Add(VAR.b_FULL_PRECISION, false);
            Add(VAR.b_EXCEL2003, false);
            Add(VAR.b_ANITA, true);
            Add(VAR.b_Display_NROS_Percentiles, false);
            Add(VAR.b_Display_NROS_Quantiles, false);
            Add(VAR.b_Display_GROS_Percentiles, false);
            Add(VAR.b_Display_GROS_Quantiles, false);
            Add(VAR.b_Display_LnROS_Percentiles, false);
            Add(VAR.b_Display_LnROS_Quantiles, false);
            Add(VAR.b_SAMPLE_SIZES_ESTIMATE_MEAN_CANCELED, false);
            // The values 5.0 and 10.0 are written with a decimal point, so they box as double and
            // a later (double) cast succeeds. Plain 5 and 10 would box as int and make that cast
            // throw.
            Add(VAR.d_SAMPLE_SIZES_ESTIMATE_MEAN_CONFCOEF, 0.95);
            Add(VAR.d_SAMPLE_SIZES_ESTIMATE_MEAN_DELTA, 5.0);
            Add(VAR.d_SAMPLE_SIZES_ESTIMATE_MEAN_STDV, 10.0);
            // Each group from here to the acceptance block has the same shape. A bool CANCELED
            // flag is followed by double ALPHA, BETA and DELTA values, then a fourth double. That
            // fourth double is STDV in every group except the proportion group, which stores
            // PROPORTION instead.
            Add(VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_CANCELED, false);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_ALPHA, 0.05);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_BETA, 0.1);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_DELTA, 2.0);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_STDV, 3.0);
            Add(VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_CANCELED, false);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_ALPHA, 0.05);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_BETA, 0.1);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_DELTA, 0.15);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_PROPORTION, 0.3);
            Add(VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST_CANCELED, false);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST_ALPHA, 0.05);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST_BETA, 0.1);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST_DELTA, 2.0);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST_STDV, 3.0);
            Add(VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST_CANCELED, false);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST_ALPHA, 0.05);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST_BETA, 0.1);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST_DELTA, 2.0);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST_STDV, 3.0);
            Add(VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST_CANCELED, false);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST_ALPHA, 0.05);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST_BETA, 0.1);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST_DELTA, 2.0);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST_STDV, 3.0);
            Add(VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_CANCELED, false);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_ALPHA, 0.05);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_BETA, 0.1);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_DELTA, 2.0);
            Add(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_STDV, 3.0);
            Add(VAR.b_SAMPLE_SIZES_ACCEPTANCE_CANCELED, false);
            // Stored as an int, not a double, because the literal 0 boxes as int. It must be read
            // with an (int) cast even though the neighbouring acceptance entries are doubles.
            Add(VAR.i_SAMPLE_SIZES_ACCEPTANCE_EXCEEDANCE, 0);
            Add(VAR.d_SAMPLE_SIZES_ACCEPTANCE_CONFCOEF, 0.95);
            Add(VAR.d_SAMPLE_SIZES_ACCEPTANCE_PROPORTION, 0.05);
            // The six entries here form two groups of three ints, NO_NDS and WITH_NDS. Both groups
            // hold the same defaults: 10, 30 and 100.
            Add(VAR.i_SAMPLE_ISM_NO_NDS_R, 10);
            Add(VAR.i_SAMPLE_ISM_NO_NDS_M, 30);
            Add(VAR.i_SAMPLE_ISM_NO_NDS_NBOOT, 100);
            Add(VAR.i_SAMPLE_ISM_WITH_NDS_R, 10);
            Add(VAR.i_SAMPLE_ISM_WITH_NDS_M, 30);
            Add(VAR.i_SAMPLE_ISM_WITH_NDS_NBOOT, 100);
            // Ten entries here, five FULL pairs followed by five WND pairs. Each pair stores an
            // int NBOOT of 2000 next to a double CC of 0.95.
            Add(VAR.i_UCL_FULL_NORMAL_NBOOT, 2000);
            Add(VAR.d_UCL_FULL_NORMAL_CC, 0.95);
            Add(VAR.i_UCL_FULL_GAMMA_NBOOT, 2000);
            Add(VAR.d_UCL_FULL_GAMMA_CC, 0.95);
            Add(VAR.i_UCL_FULL_LOG_NBOOT, 2000);
            Add(VAR.d_UCL_FULL_LOG_CC, 0.95);
            Add(VAR.i_UCL_FULL_NP_NBOOT, 2000);
            Add(VAR.d_UCL_FULL_NP_CC, 0.95);
            Add(VAR.i_UCL_FULL_ALL_NBOOT, 2000);
            Add(VAR.d_UCL_FULL_ALL_CC, 0.95);
            Add(VAR.i_UCL_WND_NORMAL_NBOOT, 2000);
            Add(VAR.d_UCL_WND_NORMAL_CC, 0.95);
            Add(VAR.i_UCL_WND_GAMMA_NBOOT, 2000);
            Add(VAR.d_UCL_WND_GAMMA_CC, 0.95);
            Add(VAR.i_UCL_WND_LOG_NBOOT, 2000);
            Add(VAR.d_UCL_WND_LOG_CC, 0.95);
            Add(VAR.i_UCL_WND_NP_NBOOT, 2000);
            Add(VAR.d_UCL_WND_NP_CC, 0.95);
            Add(VAR.i_UCL_WND_ALL_NBOOT, 2000);
            Add(VAR.d_UCL_WND_ALL_CC, 0.95);
            // Each group here ends with an int FORM_CODE of 0, while SUBDIFF and COMPLIMIT are
            // written as 0.0 so they box as double. The groups differ in their members: the PROP
            // groups hold PROPORTION in place of SUBDIFF, the PERC groups add PERCENTILE, and only
            // the FULL side has a T_TEST group.
            Add(VAR.d_HT_SS_FULL_T_TEST_CC, 0.95);
            Add(VAR.d_HT_SS_FULL_T_TEST_SUBDIFF, 0.0);
            Add(VAR.d_HT_SS_FULL_T_TEST_COMPLIMIT, 0.0);
            Add(VAR.i_HT_SS_FULL_T_TEST_FORM_CODE, 0);
            Add(VAR.d_HT_SS_FULL_PROP_CC, 0.95);
            Add(VAR.d_HT_SS_FULL_PROP_PROPORTION, 0.9);
            Add(VAR.d_HT_SS_FULL_PROP_COMPLIMIT, 0.0);
            Add(VAR.i_HT_SS_FULL_PROP_FORM_CODE, 0);
            Add(VAR.d_HT_SS_FULL_SIGN_CC, 0.95);
            Add(VAR.d_HT_SS_FULL_SIGN_SUBDIFF, 0.0);
            Add(VAR.d_HT_SS_FULL_SIGN_COMPLIMIT, 0.0);
            Add(VAR.i_HT_SS_FULL_SIGN_FORM_CODE, 0);
            Add(VAR.d_HT_SS_FULL_WSR_CC, 0.95);
            Add(VAR.d_HT_SS_FULL_WSR_SUBDIFF, 0.0);
            Add(VAR.d_HT_SS_FULL_WSR_COMPLIMIT, 0.0);
            Add(VAR.i_HT_SS_FULL_WSR_FORM_CODE, 0);
            Add(VAR.d_HT_SS_FULL_PERC_CC, 0.95);
            Add(VAR.d_HT_SS_FULL_PERC_PERCENTILE, 0.9);
            Add(VAR.d_HT_SS_FULL_PERC_SUBDIFF, 0.0);
            Add(VAR.d_HT_SS_FULL_PERC_COMPLIMIT, 0.0);
            Add(VAR.i_HT_SS_FULL_PERC_FORM_CODE, 0);
            // The WND proportion default is 0.5, while the FULL proportion group above uses 0.9,
            // so the two groups start from different values.
            Add(VAR.d_HT_SS_WND_PROP_CC, 0.95);
            Add(VAR.d_HT_SS_WND_PROP_PROPORTION, 0.5);
            Add(VAR.d_HT_SS_WND_PROP_COMPLIMIT, 0.0);
            Add(VAR.i_HT_SS_WND_PROP_FORM_CODE, 0);
            Add(VAR.d_HT_SS_WND_SIGN_CC, 0.95);
            Add(VAR.d_HT_SS_WND_SIGN_SUBDIFF, 0.0);
            Add(VAR.d_HT_SS_WND_SIGN_COMPLIMIT, 0.0);
            Add(VAR.i_HT_SS_WND_SIGN_FORM_CODE, 0);
            Add(VAR.d_HT_SS_WND_WSR_CC, 0.95);
            Add(VAR.d_HT_SS_WND_WSR_SUBDIFF, 0.0);
            Add(VAR.d_HT_SS_WND_WSR_COMPLIMIT, 0.0);
            Add(VAR.i_HT_SS_WND_WSR_FORM_CODE, 0);
            Add(VAR.d_HT_SS_WND_PERC_CC, 0.95);
            Add(VAR.d_HT_SS_WND_PERC_PERCENTILE, 0.9);
            Add(VAR.d_HT_SS_WND_PERC_SUBDIFF, 0.0);
            Add(VAR.d_HT_SS_WND_PERC_COMPLIMIT, 0.0);
            Add(VAR.i_HT_SS_WND_PERC_FORM_CODE, 0);
            // The TS groups have no COMPLIMIT entry and keep CC, SUBDIFF and FORM_CODE. The
            // SLIPPAGE groups instead hold CC, EPS and BETA, all doubles, and have no FORM_CODE
            // entry.
            Add(VAR.d_HT_TS_FULL_T_TEST_CC, 0.95);
            Add(VAR.d_HT_TS_FULL_T_TEST_SUBDIFF, 0.0);
            Add(VAR.i_HT_TS_FULL_T_TEST_FORM_CODE, 0);
            Add(VAR.d_HT_TS_FULL_WMW_CC, 0.95);
            Add(VAR.d_HT_TS_FULL_WMW_SUBDIFF, 0.0);
            Add(VAR.i_HT_TS_FULL_WMW_FORM_CODE, 0);
            Add(VAR.d_HT_TS_FULL_SLIPPAGE_CC, 0.95);
            Add(VAR.d_HT_TS_FULL_SLIPPAGE_EPS, 0.1);
            Add(VAR.d_HT_TS_FULL_SLIPPAGE_BETA, 0.8);
            Add(VAR.d_HT_TS_FULL_QUANTILE_CC, 0.95);
            Add(VAR.d_HT_TS_FULL_QUANTILE_SUBDIFF, 0.0);
            Add(VAR.i_HT_TS_FULL_QUANTILE_FORM_CODE, 0);
            Add(VAR.d_HT_TS_WND_Gehan_CC, 0.95);
            Add(VAR.d_HT_TS_WND_Gehan_SUBDIFF, 0.0);
            Add(VAR.i_HT_TS_WND_Gehan_FORM_CODE, 0);
            Add(VAR.d_HT_TS_WND_WMW_CC, 0.95);
            Add(VAR.d_HT_TS_WND_WMW_SUBDIFF, 0.0);
            Add(VAR.i_HT_TS_WND_WMW_FORM_CODE, 0);
            Add(VAR.d_HT_TS_WND_SLIPPAGE_CC, 0.95);
            Add(VAR.d_HT_TS_WND_SLIPPAGE_EPS, 0.1);
            Add(VAR.d_HT_TS_WND_SLIPPAGE_BETA, 0.8);
            Add(VAR.d_HT_TS_WND_QUANTILE_CC, 0.95);
            Add(VAR.d_HT_TS_WND_QUANTILE_SUBDIFF, 0.0);
            Add(VAR.i_HT_TS_WND_QUANTILE_FORM_CODE, 0);
            Add(VAR.d_HT_TS_WND_TARONE_WARE_CC, 0.95);
            Add(VAR.d_HT_TS_WND_TARONE_WARE_SUBDIFF, 0.0);
            Add(VAR.i_HT_TS_WND_TARONE_WARE_FORM_CODE, 0);
            // Members vary between groups in this section. Some groups carry only K, FULL_NP
            // carries only NBOOT, and others carry both, so only the combinations added here
            // exist. The indexer returns null for an absent key, and unboxing that null with an
            // (int) cast throws NullReferenceException.
            Add(VAR.d_BS_FULL_NORMAL_CC, 0.95);
            Add(VAR.d_BS_FULL_NORMAL_COVERAGE, 0.95);
            Add(VAR.i_BS_FULL_NORMAL_K, 1);
            Add(VAR.d_BS_FULL_GAMMA_CC, 0.95);
            Add(VAR.d_BS_FULL_GAMMA_COVERAGE, 0.95);
            Add(VAR.i_BS_FULL_GAMMA_K, 1);
            Add(VAR.i_BS_FULL_GAMMA_NBOOT, 2000);
            Add(VAR.d_BS_FULL_LOG_CC, 0.95);
            Add(VAR.d_BS_FULL_LOG_COVERAGE, 0.95);
            Add(VAR.i_BS_FULL_LOG_K, 1);
            Add(VAR.i_BS_FULL_LOG_NBOOT, 2000);
            Add(VAR.d_BS_FULL_NP_CC, 0.95);
            Add(VAR.d_BS_FULL_NP_COVERAGE, 0.95);
            Add(VAR.i_BS_FULL_NP_NBOOT, 2000);
            Add(VAR.d_BS_FULL_ALL_CC, 0.95);
            Add(VAR.d_BS_FULL_ALL_COVERAGE, 0.95);
            Add(VAR.i_BS_FULL_ALL_K, 1);
            Add(VAR.i_BS_FULL_ALL_NBOOT, 2000);
            Add(VAR.d_BS_WND_NORMAL_CC, 0.95);
            Add(VAR.d_BS_WND_NORMAL_COVERAGE, 0.95);
            Add(VAR.i_BS_WND_NORMAL_K, 1);
            Add(VAR.d_BS_WND_GAMMA_CC, 0.95);
            Add(VAR.d_BS_WND_GAMMA_COVERAGE, 0.95);
            Add(VAR.i_BS_WND_GAMMA_K, 1);
            Add(VAR.d_BS_WND_LOG_CC, 0.95);
            Add(VAR.d_BS_WND_LOG_COVERAGE, 0.95);
            Add(VAR.i_BS_WND_LOG_K, 1);
            Add(VAR.i_BS_WND_LOG_NBOOT, 2000);
            Add(VAR.d_BS_WND_NP_CC, 0.95);
            Add(VAR.d_BS_WND_NP_COVERAGE, 0.95);
            Add(VAR.i_BS_WND_NP_K, 1);
            Add(VAR.d_BS_WND_ALL_CC, 0.95);
            Add(VAR.d_BS_WND_ALL_COVERAGE, 0.95);
            Add(VAR.i_BS_WND_ALL_K, 1);
            Add(VAR.i_BS_WND_ALL_NBOOT, 2000);
            // From here, each group adds five entries in a fixed order: REGRESS_LINE true, BW_FLAG
            // false, a test flag true, CC 0.95 and GRP_FLAG true. The test flag is SW_TEST in the
            // NORMAL and LOG groups and AD_TEST in the GAMMA groups. Because of that, the set of
            // keys differs between groups of the same family.
            Add(VAR.b_GOF_FULL_NORMAL_REGRESS_LINE, true);
            Add(VAR.b_GOF_FULL_NORMAL_BW_FLAG, false);
            Add(VAR.b_GOF_FULL_NORMAL_SW_TEST, true);
            Add(VAR.d_GOF_FULL_NORMAL_CC, 0.95);
            Add(VAR.b_GOF_FULL_NORMAL_GRP_FLAG, true);
            Add(VAR.b_GOF_FULL_GAMMA_REGRESS_LINE, true);
            Add(VAR.b_GOF_FULL_GAMMA_BW_FLAG, false);
            Add(VAR.b_GOF_FULL_GAMMA_AD_TEST, true);
            Add(VAR.d_GOF_FULL_GAMMA_CC, 0.95);
            Add(VAR.b_GOF_FULL_GAMMA_GRP_FLAG, true);
            Add(VAR.b_GOF_FULL_LOG_REGRESS_LINE, true);
            Add(VAR.b_GOF_FULL_LOG_BW_FLAG, false);
            Add(VAR.b_GOF_FULL_LOG_SW_TEST, true);
            Add(VAR.d_GOF_FULL_LOG_CC, 0.95);
            Add(VAR.b_GOF_FULL_LOG_GRP_FLAG, true);
            // A single double that sits outside the five-entry groups. Its WND counterpart appears
            // further down, between the GROS and LROS groups.
            Add(VAR.d_GOF_STATS_FULL_CC, 0.95);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_Normal_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_Normal_BW_FLAG, false);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_Normal_SW_TEST, true);
            Add(VAR.d_GOF_WND_EXCLUDE_NDS_Normal_CC, 0.95);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_Normal_GRP_FLAG, true);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_Gamma_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_Gamma_BW_FLAG, false);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_Gamma_AD_TEST, true);
            Add(VAR.d_GOF_WND_EXCLUDE_NDS_Gamma_CC, 0.95);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_Gamma_GRP_FLAG, true);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_Log_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_Log_BW_FLAG, false);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_Log_SW_TEST, true);
            Add(VAR.d_GOF_WND_EXCLUDE_NDS_Log_CC, 0.95);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_Log_GRP_FLAG, true);
            Add(VAR.b_GOF_WND_NROS_NORMAL_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_NROS_NORMAL_BW_FLAG, false);
            Add(VAR.b_GOF_WND_NROS_NORMAL_SW_TEST, true);
            Add(VAR.d_GOF_WND_NROS_NORMAL_CC, 0.95);
            Add(VAR.b_GOF_WND_NROS_NORMAL_GRP_FLAG, true);
            Add(VAR.b_GOF_WND_NROS_GAMMA_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_NROS_GAMMA_BW_FLAG, false);
            Add(VAR.b_GOF_WND_NROS_GAMMA_AD_TEST, true);
            Add(VAR.d_GOF_WND_NROS_GAMMA_CC, 0.95);
            Add(VAR.b_GOF_WND_NROS_GAMMA_GRP_FLAG, true);
            Add(VAR.b_GOF_WND_NROS_LOG_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_NROS_LOG_BW_FLAG, false);
            Add(VAR.b_GOF_WND_NROS_LOG_SW_TEST, true);
            Add(VAR.d_GOF_WND_NROS_LOG_CC, 0.95);
            Add(VAR.b_GOF_WND_NROS_LOG_GRP_FLAG, true);
            Add(VAR.b_GOF_WND_GROS_NORMAL_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_GROS_NORMAL_BW_FLAG, false);
            Add(VAR.b_GOF_WND_GROS_NORMAL_SW_TEST, true);
            Add(VAR.d_GOF_WND_GROS_NORMAL_CC, 0.95);
            Add(VAR.b_GOF_WND_GROS_NORMAL_GRP_FLAG, true);
            Add(VAR.b_GOF_WND_GROS_GAMMA_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_GROS_GAMMA_BW_FLAG, false);
            Add(VAR.b_GOF_WND_GROS_GAMMA_AD_TEST, true);
            Add(VAR.d_GOF_WND_GROS_GAMMA_CC, 0.95);
            Add(VAR.b_GOF_WND_GROS_GAMMA_GRP_FLAG, true);
            Add(VAR.b_GOF_WND_GROS_LOG_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_GROS_LOG_BW_FLAG, false);
            Add(VAR.b_GOF_WND_GROS_LOG_SW_TEST, true);
            Add(VAR.d_GOF_WND_GROS_LOG_CC, 0.95);
            Add(VAR.b_GOF_WND_GROS_LOG_GRP_FLAG, true);
            Add(VAR.d_GOF_STATS_WND_CC, 0.95);
            Add(VAR.b_GOF_WND_LROS_NORMAL_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_LROS_NORMAL_BW_FLAG, false);
            Add(VAR.b_GOF_WND_LROS_NORMAL_SW_TEST, true);
            Add(VAR.d_GOF_WND_LROS_NORMAL_CC, 0.95);
            Add(VAR.b_GOF_WND_LROS_NORMAL_GRP_FLAG, true);
            Add(VAR.b_GOF_WND_LROS_GAMMA_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_LROS_GAMMA_BW_FLAG, false);
            Add(VAR.b_GOF_WND_LROS_GAMMA_AD_TEST, true);
            Add(VAR.d_GOF_WND_LROS_GAMMA_CC, 0.95);
            Add(VAR.b_GOF_WND_LROS_GAMMA_GRP_FLAG, true);
            Add(VAR.b_GOF_WND_LROS_LOG_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_LROS_LOG_BW_FLAG, false);
            Add(VAR.b_GOF_WND_LROS_LOG_SW_TEST, true);
            Add(VAR.d_GOF_WND_LROS_LOG_CC, 0.95);
            Add(VAR.b_GOF_WND_LROS_LOG_GRP_FLAG, true);
            Add(VAR.b_GOF_WND_DL2_NORMAL_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_DL2_NORMAL_BW_FLAG, false);
            Add(VAR.b_GOF_WND_DL2_NORMAL_SW_TEST, true);
            Add(VAR.d_GOF_WND_DL2_NORMAL_CC, 0.95);
            Add(VAR.b_GOF_WND_DL2_NORMAL_GRP_FLAG, true);
            Add(VAR.b_GOF_WND_DL2_GAMMA_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_DL2_GAMMA_BW_FLAG, false);
            Add(VAR.b_GOF_WND_DL2_GAMMA_AD_TEST, true);
            Add(VAR.d_GOF_WND_DL2_GAMMA_CC, 0.95);
            Add(VAR.b_GOF_WND_DL2_GAMMA_GRP_FLAG, true);
            Add(VAR.b_GOF_WND_DL2_LOG_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_DL2_LOG_BW_FLAG, false);
            Add(VAR.b_GOF_WND_DL2_LOG_SW_TEST, true);
            Add(VAR.d_GOF_WND_DL2_LOG_CC, 0.95);
            Add(VAR.b_GOF_WND_DL2_LOG_GRP_FLAG, true);
            // These are the last groups of this family. Counting from the first REGRESS_LINE
            // entry, 21 groups of five plus the two GOF_STATS doubles give 107 entries.
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_BW_FLAG, false);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_SW_TEST, true);
            Add(VAR.d_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_CC, 0.95);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_GRP_FLAG, true);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Gamma_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Gamma_BW_FLAG, false);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Gamma_AD_TEST, true);
            Add(VAR.d_GOF_WND_EXCLUDE_NDS_CENSORED_Gamma_CC, 0.95);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Gamma_GRP_FLAG, true);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Log_REGRESS_LINE, true);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Log_BW_FLAG, false);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Log_SW_TEST, true);
            Add(VAR.d_GOF_WND_EXCLUDE_NDS_CENSORED_Log_CC, 0.95);
            Add(VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Log_GRP_FLAG, true);
            // Three int entries of 1, written without a decimal point so they box as int rather
            // than double.
            Add(VAR.i_OT_FULL_NUM_OUTLIERS, 1);
            Add(VAR.i_OT_WND_ExcludeNDs_NUM_OUTLIERS, 1);
            Add(VAR.i_OT_WND_DL2_NUM_OUTLIERS, 1);
            Add(VAR.b_GF_HISTO_FULL_GRP_FLAG, true);
            Add(VAR.b_GF_HISTO_WNDS_GRP_FLAG, true);
            // The DL2_CODE entries here and in the QQ block below are ints of 1. They are read
            // with an (int) cast, unlike the double entries around them.
            Add(VAR.i_GF_HISTO_WNDS_DL2_CODE, 1);
            Add(VAR.i_GF_M_HISTO_WNDS_DL2_CODE, 1);
            Add(VAR.b_GF_BOXPLOT_FULL_GRP_FLAG, true);
            Add(VAR.b_GF_BOXPLOT_FULL_BW_FLAG, false);
            Add(VAR.b_GF_BOXPLOT_FULL_CheckBox1, false);
            Add(VAR.b_GF_BOXPLOT_FULL_CheckBox2, false);
            Add(VAR.b_GF_BOXPLOT_FULL_CheckBox3, false);
            Add(VAR.b_GF_BOXPLOT_FULL_CheckBox4, false);
            // Label entries are added with a null value, which Hashtable permits. The indexer also
            // returns null for a key that was never added, so only ContainsKey can tell a
            // defaulted label from an absent one.
            Add(VAR.t_GF_BOXPLOT_FULL_Label1, null);
            Add(VAR.t_GF_BOXPLOT_FULL_Label2, null);
            Add(VAR.t_GF_BOXPLOT_FULL_Label3, null);
            Add(VAR.t_GF_BOXPLOT_FULL_Label4, null);
            // Value entries are written as 0.0 so they box as double. A (double) cast on one
            // returns 0.0 until the entry is overwritten.
            Add(VAR.d_GF_BOXPLOT_FULL_Value1, 0.0);
            Add(VAR.d_GF_BOXPLOT_FULL_Value2, 0.0);
            Add(VAR.d_GF_BOXPLOT_FULL_Value3, 0.0);
            Add(VAR.d_GF_BOXPLOT_FULL_Value4, 0.0);
            Add(VAR.b_GF_BOXPLOT_WND_GRP_FLAG, true);
            Add(VAR.b_GF_BOXPLOT_WND_BW_FLAG, false);
            Add(VAR.b_GF_BOXPLOT_WND_CheckBox1, false);
            Add(VAR.b_GF_BOXPLOT_WND_CheckBox2, false);
            Add(VAR.b_GF_BOXPLOT_WND_CheckBox3, false);
            Add(VAR.b_GF_BOXPLOT_WND_CheckBox4, false);
            Add(VAR.t_GF_BOXPLOT_WND_Label1, null);
            Add(VAR.t_GF_BOXPLOT_WND_Label2, null);
            Add(VAR.t_GF_BOXPLOT_WND_Label3, null);
            Add(VAR.t_GF_BOXPLOT_WND_Label4, null);
            Add(VAR.d_GF_BOXPLOT_WND_Value1, 0.0);
            Add(VAR.d_GF_BOXPLOT_WND_Value2, 0.0);
            Add(VAR.d_GF_BOXPLOT_WND_Value3, 0.0);
            Add(VAR.d_GF_BOXPLOT_WND_Value4, 0.0);
            // The MBOXPLOT groups have no GRP_FLAG or BW_FLAG entries. Instead, each group ends
            // with two string entries that hold default text.
            Add(VAR.b_GF_MBOXPLOT_FULL_CheckBox1, false);
            Add(VAR.b_GF_MBOXPLOT_FULL_CheckBox2, false);
            Add(VAR.b_GF_MBOXPLOT_FULL_CheckBox3, false);
            Add(VAR.b_GF_MBOXPLOT_FULL_CheckBox4, false);
            Add(VAR.t_GF_MBOXPLOT_FULL_Label1, null);
            Add(VAR.t_GF_MBOXPLOT_FULL_Label2, null);
            Add(VAR.t_GF_MBOXPLOT_FULL_Label3, null);
            Add(VAR.t_GF_MBOXPLOT_FULL_Label4, null);
            Add(VAR.d_GF_MBOXPLOT_FULL_Value1, 0.0);
            Add(VAR.d_GF_MBOXPLOT_FULL_Value2, 0.0);
            Add(VAR.d_GF_MBOXPLOT_FULL_Value3, 0.0);
            Add(VAR.d_GF_MBOXPLOT_FULL_Value4, 0.0);
            Add(VAR.s_GF_MBOXPLOT_FULL_Title_Str, "Multiple Box Plots");
            Add(VAR.s_GF_MBOXPLOT_FULL_Vari_Str, "Ordered Observations");
            Add(VAR.b_GF_MBOXPLOT_WND_CheckBox1, false);
            Add(VAR.b_GF_MBOXPLOT_WND_CheckBox2, false);
            Add(VAR.b_GF_MBOXPLOT_WND_CheckBox3, false);
            Add(VAR.b_GF_MBOXPLOT_WND_CheckBox4, false);
            Add(VAR.t_GF_MBOXPLOT_WND_Label1, null);
            Add(VAR.t_GF_MBOXPLOT_WND_Label2, null);
            Add(VAR.t_GF_MBOXPLOT_WND_Label3, null);
            Add(VAR.t_GF_MBOXPLOT_WND_Label4, null);
            Add(VAR.d_GF_MBOXPLOT_WND_Value1, 0.0);
            Add(VAR.d_GF_MBOXPLOT_WND_Value2, 0.0);
            Add(VAR.d_GF_MBOXPLOT_WND_Value3, 0.0);
            Add(VAR.d_GF_MBOXPLOT_WND_Value4, 0.0);
            // The FULL and WND groups start with the same text, but they are separate entries.
            // Overwriting one through the indexer leaves the other unchanged.
            Add(VAR.s_GF_MBOXPLOT_WND_Title_Str, "Multiple Box Plots");
            Add(VAR.s_GF_MBOXPLOT_WND_Vari_Str, "Ordered Observations");
            // Here QQ_FULL_GRP_FLAG defaults to true while QQ_WNDS_GRP_FLAG defaults to false. In
            // the histogram and boxplot blocks above, both FULL and WND flags are true.
            Add(VAR.b_GF_QQ_FULL_GRP_FLAG, true);
            Add(VAR.b_GF_QQ_FULL_SLOPELINE, false);
            Add(VAR.b_GF_QQ_WNDS_GRP_FLAG, false);
            Add(VAR.b_GF_QQ_WNDS_SLOPELINE, false);
            Add(VAR.i_GF_QQ_WNDS_DL2_CODE, 1);
            Add(VAR.b_GF_MQQ_FULL_SLOPELINE, false);
            Add(VAR.b_GF_MQQ_WNDS_SLOPELINE, false);
            Add(VAR.i_GF_MQQ_WNDS_DL2_CODE, 1);
            // The regression block holds six bool flags, then a double confidence entry of 0.95
            // and a default title string.
            Add(VAR.b_REGRESSION_INTERVALS_FLAG, false);
            Add(VAR.b_REGRESSION_DIAGNOSTISM_FLAG, false);
            Add(VAR.b_REGRESSION_DISPLAY_TABLES_FLAG, true);
            Add(VAR.b_REGRESSION_XY_GRAPH, true);
            Add(VAR.b_REGRESSION_CONF_INTERVALS, true);
            Add(VAR.b_REGRESSION_PRED_INTERVALS, true);
            Add(VAR.d_REGRESSION_CONFCOEF, 0.95);
            Add(VAR.s_REGRESSION_XY_TITLE_STRING, "Classical Regression");
            // Each trend block below mixes bool flags with a double CONFCOEF of 0.95 and ends with
            // a title string. The blocks differ in which flags they carry, so each block has its
            // own set of keys.
            Add(VAR.b_TREND_TESTS_MANN_KENDALL_GRAPHICS, true);
            Add(VAR.b_TREND_TESTS_MANN_KENDALL_OLS_LINE, true);
            Add(VAR.b_TREND_TESTS_MANN_KENDALL_TS_LINE, false);
            Add(VAR.d_TREND_TESTS_MANN_KENDALL_CONFCOEF, 0.95);
            Add(VAR.s_TREND_TESTS_MANN_KENDALL_TITLE_STRING, "Mann-Kendall Trend Test");
            Add(VAR.b_TREND_TESTS_THEIL_SEN_OLS_LINE, true);
            Add(VAR.b_TREND_TESTS_THEIL_SEN_TS_LINE, true);
            Add(VAR.b_TREND_TESTS_THEIL_SEN_AVERAGE_REPLICATES, true);
            Add(VAR.d_TREND_TESTS_THEIL_SEN_CONFCOEF, 0.95);
            Add(VAR.s_TREND_TESTS_THEIL_SEN_TITLE_STRING, "Theil-Sen Trend Line and OLS Regression Line");
            Add(VAR.b_TREND_TESTS_TIME_SERIES_EVENT_DATA_ONE_GRAPH, false);
            Add(VAR.b_TREND_TESTS_TIME_SERIES_EVENT_DATA_TS_LINE, false);
            Add(VAR.b_TREND_TESTS_TIME_SERIES_EVENT_DATA_MK_LINE, false);
            Add(VAR.b_TREND_TESTS_TIME_SERIES_EVENT_DATA_OLS_LINE, false);
            Add(VAR.d_TREND_TESTS_TIME_SERIES_EVENT_DATA_CONFCOEF, 0.95);
            Add(VAR.s_TREND_TESTS_TIME_SERIES_EVENT_DATA_TITLE_STRING, "Time-Series Trend Analysis");
            Add(VAR.b_TREND_TESTS_TIME_SERIES_DATA_ONLY_ONE_GRAPH, false);
            // STEP_VALUE and START_VALUE are written as 1.0, so they box as double. Reading them
            // with an (int) cast throws, even though the value is whole.
            Add(VAR.d_TREND_TESTS_TIME_SERIES_DATA_ONLY_STEP_VALUE, 1.0);
            Add(VAR.d_TREND_TESTS_TIME_SERIES_DATA_ONLY_START_VALUE, 1.0);
            Add(VAR.b_TREND_TESTS_TIME_SERIES_DATA_ONLY_TS_LINE, false);
            Add(VAR.b_TREND_TESTS_TIME_SERIES_DATA_ONLY_MK_RESULTS, false);
            Add(VAR.b_TREND_TESTS_TIME_SERIES_DATA_ONLY_OLS_LINE, false);
            Add(VAR.d_TREND_TESTS_TIME_SERIES_DATA_ONLY_CONFCOEF, 0.95);
            // This block alone adds a second string, EVENT_NAME, before its title entry.
            Add(VAR.s_TREND_TESTS_TIME_SERIES_DATA_ONLY_EVENT_NAME, "Event");
            // This is the final default. Hashtable does not keep insertion order, so code that
            // enumerates the table cannot rely on the sequence of the Add calls above.
            Add(VAR.s_TREND_TESTS_TIME_SERIES_DATA_ONLY_TITLE_STRING, "Time-Series Trend Analysis");
        }
    }
}
