/*
 * Lists 107 values grouped by name prefix: ANOVA and ROS entries, sample sizes, BIS, BS, G_, GOF,
 * HT, ISM, OLS, outlier, trend, summary statistics and UCL, then four unprefixed entries. Only
 * NONE has an explicit value, so each later member is the previous one plus one, and
 * ALL_VAR_QUANTILE ends at 106.
 */
namespace LorriRa
{
    public enum GUITYPE
    {
        /// <summary>
        /// The marker comments record the implicit value of every fifth member; inserting or
        /// removing any member renumbers everything after it and leaves those markers out of step.
        /// </summary>
        NONE = 0, //0
        ANOVA_CLASSICAL,
        ANOVA_NONPARAMETRIC,
        NROS,
        GROS,
        LnROS, //5
        SAMPLE_SIZES_ESTIMATE_MEAN,
        SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST,
        SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION,
        SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST,
        SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST, //10
        SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST,
        SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST,
        SAMPLE_SIZES_ACCEPTANCE,
        BIS_NO_NDS,
        BIS_WITH_NDS, //15
        /// <summary>
        /// BS and UCL are symmetric, with five FULL then five WND members each: BS spans 16 to 25
        /// and UCL spans 93 to 102.
        /// </summary>
        BS_FULL_Normal,
        BS_FULL_Gamma,
        BS_FULL_Lognormal,
        BS_FULL_NonParametric,
        BS_FULL_All, //20
        BS_WND_Normal,
        BS_WND_Gamma,
        BS_WND_Lognormal,
        BS_WND_NonParametric,
        BS_WND_All, //25
        G_BOX_PLOT_FULL,
        G_BOX_PLOT_WND,
        G_MBOX_PLOT_FULL,
        G_MBOX_PLOT_WND,
        G_HISTOGRAM_FULL, //30
        G_HISTOGRAM_WND,
        G_M_HISTOGRAM_FULL,
        G_M_HISTOGRAM_WND,
        G_QQ_PLOT_FULL,
        G_QQ_PLOT_WND, //35
        G_MQQ_PLOT_FULL,
        G_MQQ_PLOT_WND,
        /// <summary>
        /// GOF has three FULL members at 38 to 40, then six WND variants of three each; the last is
        /// GOF_WND_DL2_Lognormal = 41 + 6 × 3 − 1 = 58.
        /// </summary>
        GOF_FULL_Normal,
        GOF_FULL_Gamma,
        GOF_FULL_Lognormal, //40
        GOF_WND_EXCLUDE_NDS_Normal,
        GOF_WND_EXCLUDE_NDS_Gamma,
        GOF_WND_EXCLUDE_NDS_Lognormal,
        GOF_WND_EXCLUDE_NDS_CENSORED_Normal,
        GOF_WND_EXCLUDE_NDS_CENSORED_Gamma, //45
        GOF_WND_EXCLUDE_NDS_CENSORED_Lognormal,
        GOF_WND_NROS_Normal,
        GOF_WND_NROS_Gamma,
        GOF_WND_NROS_Lognormal,
        GOF_WND_GROS_Normal, //50
        GOF_WND_GROS_Gamma,
        GOF_WND_GROS_Lognormal,
        GOF_WND_LROS_Normal,
        GOF_WND_LROS_Gamma,
        GOF_WND_LROS_Lognormal, //55
        GOF_WND_DL2_Normal,
        GOF_WND_DL2_Gamma,
        GOF_WND_DL2_Lognormal,
        GOF_STATS_FULL,
        GOF_STATS_WND, //60
        /// <summary>
        /// HT_SS has five FULL members but four WND, with no WND t_Test, so matching names sit 4
        /// apart rather than 5: HT_SS_FULL_Proportion is 62 and HT_SS_WND_Proportion is 66.
        /// </summary>
        HT_SS_FULL_t_Test,
        HT_SS_FULL_Proportion,
        HT_SS_FULL_Sign,
        HT_SS_FULL_WSR,
        HT_SS_FULL_Percentile, //65
        HT_SS_WND_Proportion,
        HT_SS_WND_Sign,
        HT_SS_WND_WSR,
        HT_SS_WND_Percentile,
        /// <summary>
        /// HT_TS has the reverse imbalance: four FULL members at 70 to 73 and five WND members at
        /// 74 to 78.
        /// </summary>
        HT_TS_FULL_t_Test, //70
        HT_TS_FULL_WilcoxonMannWhitney,
        HT_TS_FULL_Slippage,
        HT_TS_FULL_Quantile,
        HT_TS_WND_WilcoxonMannWhitney,
        HT_TS_WND_Tarone_Ware, //75
        HT_TS_WND_Gehan,
        HT_TS_WND_Slippage,
        HT_TS_WND_Quantile,
        ISM_NO_NDS,
        ISM_WITH_NDS, //80
        OLS_REGRESSION,
        OUTLIER_TEST_FULL,
        OUTLIER_TEST_WND_ExcludeNDs,
        OUTLIER_TEST_WND_DL2,
        TREND_TESTS_MANN_KENDALL, //85
        TREND_TESTS_THEIL_SEN,
        TREND_TESTS_TIME_SERIES_DATA_ONLY,
        TREND_TESTS_TIME_SERIES_EVENT_DATA,
        SUMMARY_STATS_FULL_RAW,
        SUMMARY_STATS_FULL_LOG, //90
        SUMMARY_STATS_WNDS_RAW,
        SUMMARY_STATS_WNDS_LOG,
        UCL_FULL_Normal,
        UCL_FULL_Gamma,
        UCL_FULL_Lognormal, //95
        UCL_FULL_NonParametric,
        UCL_FULL_All,
        UCL_WND_Normal,
        UCL_WND_Gamma,
        UCL_WND_Lognormal, //100
        UCL_WND_NonParametric,
        UCL_WND_All,
        /// <summary>
        /// The last four members follow no prefix pattern and take 103 to 106.
        /// </summary>
        EntryGUI,
        ONEVARSTAT,
        LIGHT,
        ALL_VAR_QUANTILE
    }
}
