/*
 * Turns the worksheet form's statistics menu commands into Formatter output, and provides the form
 * functions for loading, importing and naming worksheet data. Every statistics handler follows the
 * same steps: it gates on Verify_Worksheet, opens a variable-selection dialog through
 * InvokeVariableSelectionQUI with a SELECTION_FORM and GUITYPE pair, and, when a selection comes
 * back, passes it to a new Formatter built from the shared data access layer and the worksheet's
 * file name. Many menu items come in pairs that call one shared private method, so both entries
 * run identical code. The fields dal and wioh are shared state used without null checks, so dal
 * must already be bound to a sheet before any handler or menu update runs. WorkSheetLoadFile is
 * the method that rebinds dal to the spread control's first sheet after a successful load.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.IO;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;

namespace LorriRa
{
    public partial class Worksheet : System.Windows.Forms.Form
    {
        #region Worksheet Goodness of Fit Eventhandlers
        /// <summary>
        /// Goodness-of-fit with NDs uses the VAR_SELECT_WITH_NDS_FORM dialog tagged GOF_STATS_WND
        /// and hands the result to Formatter.GOF_wNDs_Statistics. The validate, select and format
        /// steps here are the template for every statistics handler below.
        /// </summary>
        private void gofWNDsStatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Verify_Worksheet logs its own warning or error before returning false, so this
            // handler adds no message of its own and simply does nothing.
            if (Verify_Worksheet())
            {
                // The enum pair is passed through unchanged, and the returned selection goes
                // directly into the Formatter method below. Changing the GUITYPE here without
                // changing that method would pair the selection with a different output routine.
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM,
                    GUITYPE.GOF_STATS_WND);
                // A null selection skips the Formatter entirely, so nothing is computed or written
                // for this click.
                if (selected != null)
                {
                    // A fresh Formatter is built on each click from the current dal and file name,
                    // so it picks up a dal rebuilt by WorkSheetLoadFile or a name changed by
                    // SetFileName since the previous run.
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.GOF_wNDs_Statistics(selected);
                }
            }
        }
        #endregion

        #region Worksheet HT-Single Sample Eventhandlers
        /// <summary>
        /// This handler and the next both delegate to HT_SS_No_Nds_t_Test, so the two menu items
        /// behave identically. Behaviour changes belong in the shared method, not in either
        /// handler.
        /// </summary>
        private void hsstNoNdtTestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HT_SS_No_Nds_t_Test();
        }

        private void hssttTestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HT_SS_No_Nds_t_Test();
        }

        /// <summary>
        /// Single-sample t-test without NDs: it uses the single-variable no-ND dialog with GUITYPE
        /// HT_SS_FULL_t_Test, and output comes from Formatter.HT_SS_NoNDs_t_Test.
        /// </summary>
        private void HT_SS_No_Nds_t_Test()
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.SINGLE_VAR_SELECT_NO_NDS_FORM,
                    GUITYPE.HT_SS_FULL_t_Test);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.HT_SS_NoNDs_t_Test(selected);
                }
            }
        }

        /// <summary>
        /// Paired with hsstNoNdProportionToolStripMenuItem_Click, and both reach the same
        /// proportion routine.
        /// </summary>
        private void hsstProportionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HT_SS_No_Nds_Proportion_Test();
        }

        private void hsstNoNdProportionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HT_SS_No_Nds_Proportion_Test();
        }

        /// <summary>
        /// Shares SINGLE_VAR_SELECT_NO_NDS_FORM with the t, sign and WSR tests. Across these four,
        /// only the GUITYPE and the Formatter method differ.
        /// </summary>
        private void HT_SS_No_Nds_Proportion_Test()
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.SINGLE_VAR_SELECT_NO_NDS_FORM,
                    GUITYPE.HT_SS_FULL_Proportion);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.HT_SS_NoNDs_Proportion_Test(selected);
                }
            }
        }

        /// <summary>
        /// Paired with hsstSignTestToolStripMenuItem_Click, and both run HT_SS_No_Nds_Sign_Test.
        /// </summary>
        private void hsstNoNd_SignTestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HT_SS_No_Nds_Sign_Test();
        }

        private void hsstSignTestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HT_SS_No_Nds_Sign_Test();
        }

        /// <summary>
        /// Sign test without NDs, tagged HT_SS_FULL_Sign and formatted by HT_SS_NoNDs_Sign_Test.
        /// </summary>
        private void HT_SS_No_Nds_Sign_Test()
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.SINGLE_VAR_SELECT_NO_NDS_FORM,
                    GUITYPE.HT_SS_FULL_Sign);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.HT_SS_NoNDs_Sign_Test(selected);
                }
            }
        }

        /// <summary>
        /// Paired with hsstWSRToolStripMenuItem_Click, and both run HT_SS_No_Nds_WSR_Test.
        /// </summary>
        private void hsstNoNdWSRToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HT_SS_No_Nds_WSR_Test();
        }

        private void hsstWSRToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HT_SS_No_Nds_WSR_Test();
        }

        /// <summary>
        /// WSR test without NDs, tagged HT_SS_FULL_WSR and formatted by HT_SS_NoNDs_WSR_Test.
        /// </summary>
        private void HT_SS_No_Nds_WSR_Test()
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.SINGLE_VAR_SELECT_NO_NDS_FORM,
                    GUITYPE.HT_SS_FULL_WSR);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.HT_SS_NoNDs_WSR_Test(selected);
                }
            }
        }

        #endregion

        #region Worksheet HT-Single Sample with NDs Eventhandlers
        /// <summary>
        /// The single-sample with-ND handlers each have one menu item and no shared method. They
        /// switch to SINGLE_VAR_SELECT_WITH_NDS_FORM and to the HT_SS_WND_* GUITYPE values.
        /// </summary>
        private void hsstWNDsProportionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.SINGLE_VAR_SELECT_WITH_NDS_FORM,
                    GUITYPE.HT_SS_WND_Proportion);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.HT_SS_With_NDs_Proportion_Test(selected);
                }
            }
        }

        /// <summary>
        /// The sign test with NDs follows the proportion handler above, except that it uses
        /// HT_SS_WND_Sign and HT_SS_With_NDs_Sign_Test.
        /// </summary>
        private void hsstWNDsSignTestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.SINGLE_VAR_SELECT_WITH_NDS_FORM,
                    GUITYPE.HT_SS_WND_Sign);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.HT_SS_With_NDs_Sign_Test(selected);
                }
            }
        }

        /// <summary>
        /// The WSR test with NDs uses HT_SS_WND_WSR and HT_SS_With_NDs_WSR_Test with the same
        /// with-ND single-variable dialog.
        /// </summary>
        private void hsstWNDsWSRToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.SINGLE_VAR_SELECT_WITH_NDS_FORM,
                    GUITYPE.HT_SS_WND_WSR);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.HT_SS_With_NDs_WSR_Test(selected);
                }
            }
        }
        #endregion

        #region Worksheet HT-Two Sample No NDs Eventhandlers
        /// <summary>
        /// This handler and htstNoNdQuantileToolStripMenuItem_Click both call
        /// Two_Sample_Quantile_Test_NoNDs.
        /// </summary>
        private void htstQuantileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Two_Sample_Quantile_Test_NoNDs();
        }

        private void htstNoNdQuantileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Two_Sample_Quantile_Test_NoNDs();
        }

        /// <summary>
        /// The two-sample no-ND tests all use BAC_AOC_SELECT_NO_NDS_FORM, so the returned selection
        /// carries two samples instead of one variable. This one is tagged HT_TS_FULL_Quantile and
        /// formatted by HT_TS_NoNDs_Quantile.
        /// </summary>
        private void Two_Sample_Quantile_Test_NoNDs()
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.BAC_AOC_SELECT_NO_NDS_FORM,
                    GUITYPE.HT_TS_FULL_Quantile);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.HT_TS_NoNDs_Quantile(selected);
                }
            }
        }

        /// <summary>
        /// Paired with htstNoNdtTestToolStripMenuItem_Click, and both reach
        /// Two_Sample_t_Test_No_NDs.
        /// </summary>
        private void htst_tTestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Two_Sample_t_Test_No_NDs();
        }

        private void htstNoNdtTestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Two_Sample_t_Test_No_NDs();
        }

        /// <summary>
        /// Two-sample t-test without NDs: it uses the same two-sample dialog, with
        /// HT_TS_FULL_t_Test and Formatter.HT_TS_NoNDs_t_Test.
        /// </summary>
        private void Two_Sample_t_Test_No_NDs()
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.BAC_AOC_SELECT_NO_NDS_FORM,
                    GUITYPE.HT_TS_FULL_t_Test);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.HT_TS_NoNDs_t_Test(selected);
                }
            }
        }

        /// <summary>
        /// Paired with htstNoNdWMWToolStripMenuItem_Click, and both reach Two_Sample_WMW_No_NDs.
        /// </summary>
        private void htstWMWToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Two_Sample_WMW_No_NDs();
        }

        private void htstNoNdWMWToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Two_Sample_WMW_No_NDs();
        }

        /// <summary>
        /// Two-sample WMW without NDs is tagged HT_TS_FULL_WilcoxonMannWhitney. Its Formatter
        /// method is named HT_TS_No_NDs_WMW, so this name spelling matters when searching for the
        /// routine.
        /// </summary>
        private void Two_Sample_WMW_No_NDs()
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.BAC_AOC_SELECT_NO_NDS_FORM,
                    GUITYPE.HT_TS_FULL_WilcoxonMannWhitney);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.HT_TS_No_NDs_WMW(selected);
                }
            }
        }
        #endregion

        #region Worksheet HT-Two Sample with NDs Eventhandlers
        /// <summary>
        /// The four two-sample with-ND handlers (Gehan, quantile, Tarone-Ware and WMW) share
        /// BAC_AOC_SELECT_WITH_NDS_FORM and each have a single menu item.
        /// </summary>
        private void htstWNDsGehanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.BAC_AOC_SELECT_WITH_NDS_FORM,
                    GUITYPE.HT_TS_WND_Gehan);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.HT_TS_wNDs_Gehan(selected);
                }
            }
        }

        /// <summary>
        /// The quantile test with NDs is tagged HT_TS_WND_Quantile and formatted by
        /// HT_TS_wNDs_Quantile.
        /// </summary>
        private void htstWNDsQuantileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.BAC_AOC_SELECT_WITH_NDS_FORM,
                    GUITYPE.HT_TS_WND_Quantile);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.HT_TS_wNDs_Quantile(selected);
                }
            }
        }

        /// <summary>
        /// The Tarone-Ware test uses HT_TS_WND_Tarone_Ware and HT_TS_wNDs_Tarone_Ware with the
        /// with-ND two-sample dialog.
        /// </summary>
        private void taroneWareToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.BAC_AOC_SELECT_WITH_NDS_FORM,
                    GUITYPE.HT_TS_WND_Tarone_Ware);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.HT_TS_wNDs_Tarone_Ware(selected);
                }
            }
        }

        /// <summary>
        /// WMW with NDs is tagged HT_TS_WND_WilcoxonMannWhitney and formatted by HT_TS_wNDs_WMW.
        /// </summary>
        private void htstWNDsWMWToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.BAC_AOC_SELECT_WITH_NDS_FORM,
                    GUITYPE.HT_TS_WND_WilcoxonMannWhitney);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.HT_TS_wNDs_WMW(selected);
                }
            }
        }
        #endregion

        #region Worksheet HT-Multiple Sample Normal Eventhandlers
        /// <summary>
        /// Both one-way ANOVA handlers use GROUP_REQUIRED_VAR_SELECT_DATA_FORM, and only the
        /// GUITYPE and Formatter method differ between them.
        /// </summary>
        private void testsOnewayAnovaClassicalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.GROUP_REQUIRED_VAR_SELECT_DATA_FORM,
                    GUITYPE.ANOVA_CLASSICAL);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.ANOVA_Classical(selected);
                }
            }
        }

        /// <summary>
        /// Nonparametric ANOVA is tagged ANOVA_NONPARAMETRIC and formatted by ANOVA_Nonparametric.
        /// </summary>
        private void testsOnewayAnovaNonparametricToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.GROUP_REQUIRED_VAR_SELECT_DATA_FORM,
                    GUITYPE.ANOVA_NONPARAMETRIC);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.ANOVA_Nonparametric(selected);
                }
            }
        }
        #endregion

        #region Worksheet HT-Regression/Test Eventhandlers
        /// <summary>
        /// OLS regression is the only handler that uses VAR_SELECT_REGRESSION_DATA_FORM. Its result
        /// goes to Formatter.OLS_Regression.
        /// </summary>
        private void oLSRegressionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_REGRESSION_DATA_FORM,
                    GUITYPE.OLS_REGRESSION);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.OLS_Regression(selected);
                }
            }
        }

        /// <summary>
        /// Mann-Kendall has its own selection form, VAR_TREND_TEST_MANN_KENDALL, which differs from
        /// the X-Y form used by Theil-Sen and event time series.
        /// </summary>
        private void mannKendallToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_TREND_TEST_MANN_KENDALL,
                    GUITYPE.TREND_TESTS_MANN_KENDALL);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.Mann_Kendall(selected);
                }
            }
        }

        /// <summary>
        /// Theil-Sen shares VAR_TREND_TEST_X_Y_FORM with the event-data time series handler. It is
        /// the only handler in this file that wraps the Formatter call in a catch.
        /// </summary>
        private void theilSenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_TREND_TEST_X_Y_FORM,
                    GUITYPE.TREND_TESTS_THEIL_SEN);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    // The bare catch swallows any exception from Theil_Sen and replaces it with
                    // one fixed logged message, so the form keeps running. The exception's type
                    // and text are not logged, and the catch does nothing to reverse output
                    // Theil_Sen may have written before throwing.
                    try
                    {
                        format.Theil_Sen(selected);
                    }
                    catch
                    {
                        LogMessage.LogError("Check Your Event Data");
                    }
                }
            }
        }

        /// <summary>
        /// The data-only time series uses its own VAR_TREND_TEST_TIME_SERIES form and
        /// Formatter.Time_Series_Data_Only.
        /// </summary>
        private void timeSeriesDataOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_TREND_TEST_TIME_SERIES,
                    GUITYPE.TREND_TESTS_TIME_SERIES_DATA_ONLY);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.Time_Series_Data_Only(selected);
                }
            }
        }

        /// <summary>
        /// Event-data time series reuses the X-Y trend form with GUITYPE
        /// TREND_TESTS_TIME_SERIES_EVENT_DATA. Its call to Time_Series_Data_Event is not wrapped in
        /// a catch, so exceptions leave this handler.
        /// </summary>
        private void timeSeriesEventDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_TREND_TEST_X_Y_FORM,
                    GUITYPE.TREND_TESTS_TIME_SERIES_EVENT_DATA);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.Time_Series_Data_Event(selected);
                }
            }
        }
        #endregion

        #region Worksheet BTVs - NoNDs Datasets Variations
        /// <summary>
        /// This handler and BTVsNormalToolStripMenuItem_Click both run BTVS_NoNDs_Normal.
        /// </summary>
        private void BTVsNoNdNormalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BTVS_NoNDs_Normal();
        }

        private void BTVsNormalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BTVS_NoNDs_Normal();
        }

        /// <summary>
        /// The no-ND BTV variants all use VAR_SELECT_NO_NDS_FORM and differ only in the BS_FULL_*
        /// GUITYPE and the Formatter method. This one is Normal.
        /// </summary>
        private void BTVS_NoNDs_Normal()
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM,
                    GUITYPE.BS_FULL_Normal);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.BTVS_NoNDs_Normal(selected);
                }
            }
        }

        /// <summary>
        /// Paired with BTVsGammaToolStripMenuItem_Click, and both run BTVS_NoNDs_Gamma.
        /// </summary>
        private void BTVsNoNdGammaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BTVS_NoNDs_Gamma();
        }

        private void BTVsGammaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BTVS_NoNDs_Gamma();
        }

        /// <summary>
        /// The Gamma BTV without NDs is tagged BS_FULL_Gamma and formatted by BTVS_NoNDs_Gamma.
        /// </summary>
        private void BTVS_NoNDs_Gamma()
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM,
                    GUITYPE.BS_FULL_Gamma);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.BTVS_NoNDs_Gamma(selected);
                }
            }
        }

        /// <summary>
        /// Paired with BTVsLognormalToolStripMenuItem_Click, and both run BTVS_NoNDs_Lognormal.
        /// </summary>
        private void BTVsNoNdLognormalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BTVS_NoNDs_Lognormal();
        }

        private void BTVsLognormalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BTVS_NoNDs_Lognormal();
        }

        /// <summary>
        /// The Lognormal BTV without NDs is tagged BS_FULL_Lognormal and formatted by
        /// BTVS_NoNDs_Lognormal.
        /// </summary>
        private void BTVS_NoNDs_Lognormal()
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM,
                    GUITYPE.BS_FULL_Lognormal);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.BTVS_NoNDs_Lognormal(selected);
                }
            }
        }

        /// <summary>
        /// Paired with BTVsNoNdNonParametricToolStripMenuItem_Click, and both run
        /// BTVS_NoNDs_NonParametric.
        /// </summary>
        private void BTVsNonParametricToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BTVS_NoNDs_NonParametric();
        }

        private void BTVsNoNdNonParametricToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BTVS_NoNDs_NonParametric();
        }

        /// <summary>
        /// The nonparametric BTV is tagged BS_FULL_NonParametric. The Formatter method name uses a
        /// lower-case p (BTVS_NoNDs_Nonparametric), unlike the name of this wrapper.
        /// </summary>
        private void BTVS_NoNDs_NonParametric()
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM,
                    GUITYPE.BS_FULL_NonParametric);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.BTVS_NoNDs_Nonparametric(selected);
                }
            }
        }

        /// <summary>
        /// Paired with BTVsNoNdAllToolStripMenuItem_Click, and both run BTVsNoNDsAll.
        /// </summary>
        private void BTVsAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BTVsNoNDsAll();
        }

        private void BTVsNoNdAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BTVsNoNDsAll();
        }

        /// <summary>
        /// The all-variants BTV selection is tagged BS_FULL_All and formatted by BTVS_NoNDs_All.
        /// </summary>
        private void BTVsNoNDsAll()
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM,
                    GUITYPE.BS_FULL_All);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.PathName);
                    format.BTVS_NoNDs_All(selected);
                }
            }
        }
        #endregion

        #region Worksheet BTVs - With NDs Datasets Variations
        /// <summary>
        /// The with-ND BTV handlers each have one menu item and share VAR_SELECT_WITH_NDS_FORM with
        /// the BS_WND_* GUITYPE values. This one is Normal.
        /// </summary>
        private void BTVsWNDsNormalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM,
                    GUITYPE.BS_WND_Normal);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.BTVS_wNDs_Normal(selected);
                }
            }
        }

        /// <summary>
        /// The Gamma BTV with NDs is tagged BS_WND_Gamma and formatted by BTVS_wNDs_Gamma.
        /// </summary>
        private void BTVsWNDsGammaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM,
                    GUITYPE.BS_WND_Gamma);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.BTVS_wNDs_Gamma(selected);
                }
            }
        }

        /// <summary>
        /// The Lognormal BTV with NDs is tagged BS_WND_Lognormal and formatted by
        /// BTVS_wNDs_Lognormal.
        /// </summary>
        private void BTVsWNDsLognormalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM,
                    GUITYPE.BS_WND_Lognormal);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.BTVS_wNDs_Lognormal(selected);
                }
            }
        }

        /// <summary>
        /// The nonparametric BTV with NDs is tagged BS_WND_NonParametric and formatted by
        /// BTVS_wNDs_Nonparametric.
        /// </summary>
        private void BTVsWNDsNonParametricToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM,
                    GUITYPE.BS_WND_NonParametric);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.BTVS_wNDs_Nonparametric(selected);
                }
            }
        }

        /// <summary>
        /// The all-variants BTV with NDs is tagged BS_WND_All and formatted by BTVS_wNDs_All.
        /// </summary>
        private void BTVsWNDsAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM,
                    GUITYPE.BS_WND_All);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.BTVS_wNDs_All(selected);
                }
            }
        }
        #endregion

        #region Worksheet UCL - NoNDs Datasets Variations
        /// <summary>
        /// This handler and NoNDsUCLsNormalToolStripMenuItem_Click both run NoNDsNormal_UCL.
        /// </summary>
        private void Full_UCLnormalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NoNDsNormal_UCL();
        }

        private void NoNDsUCLsNormalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NoNDsNormal_UCL();
        }

        /// <summary>
        /// The no-ND UCL variants all use VAR_SELECT_NO_NDS_FORM with UCL_FULL_* GUITYPE values,
        /// mirroring the no-ND BTV block with UCLS_NoNDs_* Formatter methods.
        /// </summary>
        private void NoNDsNormal_UCL()
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM,
                    GUITYPE.UCL_FULL_Normal);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.UCLS_NoNDs_Normal(selected);
                }
            }
        }

        /// <summary>
        /// Paired with NoNDsUCLsGammaToolStripMenuItem_Click, and both run NoNDsGamma_UCL.
        /// </summary>
        private void Full_UCLgammaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NoNDsGamma_UCL();
        }

        private void NoNDsUCLsGammaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NoNDsGamma_UCL();
        }

        /// <summary>
        /// The Gamma UCL without NDs is tagged UCL_FULL_Gamma and formatted by UCLS_NoNDs_Gamma.
        /// </summary>
        private void NoNDsGamma_UCL()
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM,
                    GUITYPE.UCL_FULL_Gamma);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.UCLS_NoNDs_Gamma(selected);
                }
            }
        }

        /// <summary>
        /// Paired with NoNDsUCLsLognormalToolStripMenuItem_Click, and both run NoNDsLognormal_UCL.
        /// </summary>
        private void Full_UCL_lognormalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NoNDsLognormal_UCL();
        }

        private void NoNDsUCLsLognormalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NoNDsLognormal_UCL();
        }

        /// <summary>
        /// The Lognormal UCL without NDs is tagged UCL_FULL_Lognormal and formatted by
        /// UCLS_NoNDs_Lognormal.
        /// </summary>
        private void NoNDsLognormal_UCL()
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM,
                    GUITYPE.UCL_FULL_Lognormal);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.UCLS_NoNDs_Lognormal(selected);
                }
            }
        }

        /// <summary>
        /// Paired with NoNDsUCLsNonParametricToolStripMenuItem_Click, and both run
        /// NoNDsNonParametric_UCL.
        /// </summary>
        private void Full_UCLnonParametricToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NoNDsNonParametric_UCL();
        }

        private void NoNDsUCLsNonParametricToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NoNDsNonParametric_UCL();
        }

        /// <summary>
        /// The nonparametric UCL without NDs is tagged UCL_FULL_NonParametric and formatted by
        /// UCLS_NoNDs_Nonparametric.
        /// </summary>
        private void NoNDsNonParametric_UCL()
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM,
                    GUITYPE.UCL_FULL_NonParametric);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.UCLS_NoNDs_Nonparametric(selected);
                }
            }
        }

        /// <summary>
        /// Paired with NoNDsUCLsAllToolStripMenuItem_Click, and both run NoNDsNonAll_UCL.
        /// </summary>
        private void Full_UCLallToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NoNDsNonAll_UCL();
        }

        private void NoNDsUCLsAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NoNDsNonAll_UCL();
        }

        /// <summary>
        /// The all-variants UCL without NDs is tagged UCL_FULL_All and formatted by UCLS_NoNDs_All.
        /// </summary>
        private void NoNDsNonAll_UCL()
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM,
                    GUITYPE.UCL_FULL_All);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.UCLS_NoNDs_All(selected);
                }
            }
        }
        #endregion

        #region Worksheet UCL - With NDs Datasets Variations
        /// <summary>
        /// The with-ND UCL handlers each have one menu item and use VAR_SELECT_WITH_NDS_FORM with
        /// UCL_WND_* GUITYPE values. This one is Normal.
        /// </summary>
        private void wNDsUCLnormalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM,
                    GUITYPE.UCL_WND_Normal);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.UCLS_wNDs_Normal(selected);
                }
            }
        }

        /// <summary>
        /// The Gamma UCL with NDs is tagged UCL_WND_Gamma and formatted by UCLS_wNDs_Gamma.
        /// </summary>
        private void wNDsUCLgammaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM,
                    GUITYPE.UCL_WND_Gamma);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.UCLS_wNDs_Gamma(selected);
                }
            }
        }

        /// <summary>
        /// The Lognormal UCL with NDs is tagged UCL_WND_Lognormal and formatted by
        /// UCLS_wNDs_Lognormal.
        /// </summary>
        private void wNDsUCLlognormalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM,
                    GUITYPE.UCL_WND_Lognormal);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.UCLS_wNDs_Lognormal(selected);
                }
            }
        }

        /// <summary>
        /// The nonparametric UCL with NDs is tagged UCL_WND_NonParametric and formatted by
        /// UCLS_wNDs_Nonparametric.
        /// </summary>
        private void wNDsUCLnonParametricToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM,
                    GUITYPE.UCL_WND_NonParametric);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.UCLS_wNDs_Nonparametric(selected);
                }
            }
        }

        /// <summary>
        /// The all-variants UCL with NDs is tagged UCL_WND_All and formatted by UCLS_wNDs_All.
        /// </summary>
        private void wNDsUCLallToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Verify_Worksheet())
            {
                ISelectedData selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM,
                    GUITYPE.UCL_WND_All);
                if (selected != null)
                {
                    Formatter format = new Formatter(dal, wioh.FileName);
                    format.UCLS_wNDs_All(selected);
                }
            }
        }
        #endregion

        #region Worksheet Eventhandlers
        /// <summary>
        /// Unlike the statistics handlers, this one skips Verify_Worksheet, so the header dialog
        /// opens even for an empty worksheet or one with duplicate column names.
        /// </summary>
        private void headerNameToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            HeaderNameForm hns = new HeaderNameForm(spreadHead);
            // ShowDialog is modal and blocks this form until the header dialog closes. Any change
            // it makes goes through the spreadHead object it was given.
            hns.ShowDialog();
        }
        #endregion

        #region Worksheet Form Functions
        /// <summary>
        /// Sets the Worksheet Form's FileName to the provided filename string
        /// and uses it as the title heading of the Worksheet Form.
        /// </summary>
        /// <param name="filename">Sets Worksheet Filename</param>
        public void SetFileName(String filename)
        {
            // The name is stored in wioh, so later Formatter instances and ToString pick it up.
            wioh.FileName = filename;
            // Only the window title is refreshed here; the navigation list entry is updated
            // separately by UpdateWorksheetFilenameViews.
            this.Text = filename;
        }

        /// <summary>
        /// Starts the loading process for the specified excel file name, opens it assuming file
        /// is verified to be an excel file, if excel file is not verified as valid, warns user.
        /// </summary>
        /// <param name="fileName">Excel File Name to be opened</param>
        public bool WorkSheetLoadFile(string fileName)
        {
            // The load is delegated to wioh. On failure, the title and dal are left exactly as
            // they were, and false is returned.
            bool flag = wioh.WorkSheetLoadFile(fileName);
            if (flag)
            {
                this.Text = wioh.FileName;
                // dal is rebuilt only after a successful load and is bound to the first sheet of
                // the spread control. Statistics handlers and menu updates therefore see only
                // sheet 0, and any earlier dal is replaced.
                dal = new DataAccessLayer(fpSpread1.Sheets[0]);
            }
            return flag;
        }

        /// <summary>
        /// Gets the number of spreadsheets encapsulated within a provided excel file.
        /// Assumes that the excel file actually has worksheets. Only the first worksheet
        /// will be accessible by the worksheet form.
        /// </summary>
        /// <param name="FileName">Path and/or filename of excel file</param>
        /// <returns>Number of worksheets the excel file contains.</returns>
        public static int GetSheetCount(String FileName)
        {
            // The sheet count arrives through the out parameter. The value TestExcel returns is
            // not used here, so a failed test still yields whatever TestExcel assigned to sheets.
            int sheets;
            WorksheetIOHelper.TestExcel(FileName, out sheets);
            return sheets;
        }

        /// <summary>
        /// The label returned here is the name without its path, and UpdateWorksheetFilenameViews
        /// writes it into the navigation list.
        /// </summary>
        public override String ToString()
        {
            return wioh.GetJustFileName();
        }

        /// <summary>
        /// Updates the worksheet menu to match the data the worksheet holds.
        /// </summary>
        public void Update_Worksheet_Menu()
        {
            // Emptiness is checked first, so an empty sheet always gets the empty menu and never
            // reaches hasDetData. Otherwise, detection data selects the with-ND menu and
            // everything else falls to the no-ND menu.
            if (dal.isWorksheetEmpty(true))
            {
                Worksheet_Empty_Menu();
            }
            else if (dal.hasDetData(true))
            {
                Worksheet_WithNDs_Menu();
            }
            else
            {
                Worksheet_NoNDs_Menu();
            }
        }

        /// <summary>
        /// Updates the views related to the Worksheet's Filename.
        /// </summary>
        public void UpdateWorksheetFilenameViews()
        {
            // With a null file name, neither the title nor the navigation list is touched.
            if (wioh.FileName != null)
            {
                this.Text = wioh.FileName; //sets this window's title to the new name of the source worksheet
                // Only the first selected navigation item is renamed, and only when something is
                // selected. Select then moves focus back to the list.
                if (mainForm.navigationList.SelectedItems.Count != 0)
                {
                    mainForm.navigationList.SelectedItems[0].Text = this.ToString();
                    mainForm.navigationList.Select();
                }
            }
        }

        /// <summary>
        /// Import data from an excel file.
        /// </summary>
        /// <param name="fileName">path name to the excel file</param>
        /// <returns>If import has been successful, returns true.</returns>
        public bool LoadExcel(String fileName)
        {
            // Import is refused for a non-empty sheet so existing data is never overwritten. An
            // import failure on an empty sheet returns false without a message from this method.
            if (dal.isWorksheetEmpty(true))    // only import from excel if the sheet is empty
            {
                if (wioh.ImportFromExcelFile(fileName))
                {
                    return true;
                }
            }
            else
            {
                // This error is logged only in the non-empty case. A failed import on an empty
                // sheet reaches the final return false silently here.
                LogMessage.LogError("Worksheet must be empty. First open a new " +
                    "worksheet and then import the excel file.");
            }
            return false;
        }

        /// <summary>
        /// Import data from an excel file.
        /// </summary>
        /// <param name="fileName">path name to the excel file</param>
        /// <param name="sheet">specific workbook/wookssheet ID</param>
        /// <param name="SheetName">The sheet name that was successfully imported</param>
        /// <returns>If import has been successful, returns true.</returns>
        public bool ImportExcel(int sheet, String fileName, out String SheetName)
        {
            // This overload adds a sheet index and reports the imported sheet name. It uses the
            // same emptiness rule as LoadExcel.
            if (dal.isWorksheetEmpty(true))    // only import from excel if the sheet is empty
            {
                // On an empty sheet, wioh.ImportFromExcelFile assigns SheetName through its own
                // out parameter, even when it returns false.
                if (wioh.ImportFromExcelFile(sheet, fileName, out SheetName))
                {
                    return true;
                }
            }
            else
            {
                // The out parameter must be assigned on this path too, because the import call
                // that would set it is skipped.
                SheetName = "";
                LogMessage.LogError("Worksheet must be empty. First open a new " +
                    "worksheet and then import the excel file.");
            }
            return false;
        }
        #endregion

        #region Worksheet Helper Functions
        /// <summary>
        /// This is the gate for every statistics handler. It returns true only for a non-empty
        /// worksheet whose column names are all unique, and it logs the reason for each refusal.
        /// </summary>
        private bool Verify_Worksheet()
        {
            if (dal.isWorksheetEmpty(true))
            {
                LogMessage.LogWarning("Worksheet is empty. Please add data before " +
                    "executing the statistical methods.");
                return false;
            }
            // The duplicate-name check runs after the emptiness check, so an empty sheet reports
            // only the empty warning.
            if (dal.isWorksheetFlawed())
            {
                LogMessage.LogError("Cannot perform requested operation: Worksheet contains more " +
                    "than one column with the same name!");
                // After the error, the duplicated column names are written out as well, so the
                // user can see which columns to rename.
                dal.Write_Column_Name_Duplicates();
                return false;
            }
            return true;
        }
        #endregion

        #region Worksheet Menu Helper Functions
        /// <summary>
        /// On an empty worksheet, general statistics is the only menu shown here that stays
        /// enabled. Graphs, tests, background, UCL, fixing, ROS imputation and the BIS entries are
        /// all disabled.
        /// </summary>
        private void Worksheet_Empty_Menu()
        {
            generalStatisticsToolStripMenuItem.Enabled = true;
            toolStripMenuItemFix.Enabled = false;
            imputedNDsUsingROSToolStripMenuItem.Enabled = false;
            bisToolStripMenuItem.Enabled = false;
            noNDsIBISToolStripMenuItem.Enabled = false;
            // The four IBIS and merge-BIS entries are hidden as well as disabled, while the other
            // items stay visible but greyed out.
            noNDsIBISToolStripMenuItem.Visible = false;
            noNDsMergeBISToolStripMenuItem.Enabled = false;
            noNDsMergeBISToolStripMenuItem.Visible = false;
            wNDsIBISToolStripMenuItem.Enabled = false;
            wNDsIBISToolStripMenuItem.Visible = false;
            wNDsMergeBISToolStripMenuItem.Enabled = false;
            wNDsMergeBISToolStripMenuItem.Visible = false;
            graphsToolStripMenuItem.Enabled = false;
            testsToolStripMenuItem.Enabled = false;
            backgroundToolStripMenuItem.Enabled = false;
            uCLToolStripMenuItem.Enabled = false;
        }
        #endregion
    }
}
