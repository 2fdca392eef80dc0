/*
 * The partial Worksheet form switches its menu bar between two layouts, one for data with
 * nondetects and one for data without. It also opens modal variable-selection dialogs, flags the
 * worksheet as modified and releases its designer components on disposal. The two menu methods
 * assign the same set of items, so whichever ran last fully decides the layout. Most sections
 * trade a pair of NoNd/WNDs entries for a row of direct-method entries. InvokeVariableSelectionQUI
 * builds a fresh DataCache over dal on every call, hands it to one dialog, waits for it to close
 * and returns that dialog's SelectedData.
 */
using System;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using ProLib;

namespace LorriRa
{
    public partial class Worksheet : Form
    {
        /// <summary>
        /// Applies the layout for data that carries nondetects. In the stats, tests, GOF,
        /// hypothesis-test, background and UCL sections it shows the NoNd and WNDs entries and
        /// hides the method-specific entries. Worksheet_NoNDs_Menu inverts those entries. For
        /// example, after this runs statsNoNd and statsWNDs are visible and statsRaw and statsLog
        /// are hidden. Every parent menu it touches ends up enabled.
        /// </summary>
        private void Worksheet_WithNDs_Menu()
        {
            generalStatisticsToolStripMenuItem.Enabled = true;
            // toolStripMenuItemFix is disabled in both layouts, so neither method ever makes it
            // usable.
            toolStripMenuItemFix.Enabled = false;

            statsRawToolStripMenuItem.Visible = false;
            statsLogToolStripMenuItem.Visible = false;
            statsNoNdToolStripMenuItem.Visible = true;
            statsWNDsToolStripMenuItem.Visible = true;

            // All four BIS entries, the no-ND and with-ND versions of both IBIS and Merge, are
            // enabled and visible here. The no-ND layout is the one that disables and hides the
            // two wNDs entries.
            imputedNDsUsingROSToolStripMenuItem.Enabled = true;
            bisToolStripMenuItem.Enabled = true;
            noNDsIBISToolStripMenuItem.Enabled = true;
            noNDsIBISToolStripMenuItem.Visible = true;
            noNDsMergeBISToolStripMenuItem.Enabled = true;
            noNDsMergeBISToolStripMenuItem.Visible = true;

            wNDsIBISToolStripMenuItem.Enabled = true;
            wNDsIBISToolStripMenuItem.Visible = true;
            wNDsMergeBISToolStripMenuItem.Enabled = true;
            wNDsMergeBISToolStripMenuItem.Visible = true;

            // The graph items come in pairs, such as boxplot and graphBoxPlot, or histogram and
            // graphHistogram. This layout shows the unprefixed member of each pair and hides the
            // "graph"-prefixed one, and the other layout does the reverse.
            graphsToolStripMenuItem.Enabled = true;
            boxplotToolStripMenuItem.Visible = true;
            multiBoxplotToolStripMenuItem.Visible = true;
            multiHistogramToolStripMenuItem.Visible = true;
            graphMultiHistogramToolStripMenuItem.Visible = false;
            histogramToolStripMenuItem.Visible = true;
            qQPlotsToolStripMenuItem.Visible = true;
            multiQQPlotsToolStripMenuItem.Visible = true;
            graphBoxPlotToolStripMenuItem.Visible = false;
            graphMultiBoxplotToolStripMenuItem.Visible = false;
            graphsQQPlotsToolStripMenuItem.Visible = false;
            graphHistogramtoolStripMenuItem.Visible = false;
            graphMultipleQQPlotsToolStripMenuItem.Visible = false;

            testsToolStripMenuItem.Enabled = true;
            testOtNoNdToolStripMenuItem.Visible = true;
            testOtWNDsToolStripMenuItem.Visible = true;
            // outlierTestCompute is hidden here and shown in the no-ND layout, as the opposite of
            // the two testOt entries.
            outlierTestComputeToolStripMenuItem.Visible = false;

            gofFullToolStripMenuItem.Visible = true;
            gofWNDsToolStripMenuItem.Visible = true;
            gofNormalToolStripMenuItem.Visible = false;
            gofGammaToolStripMenuItem.Visible = false;
            gofLognormalToolStripMenuItem.Visible = false;
            gofStatToolStripMenuItem.Visible = false;

            hsstNoNdToolStripMenuItem.Visible = true;
            hsstWNDsToolStripMenuItem.Visible = true;
            hssttTestToolStripMenuItem.Visible = false;
            hsstProportionToolStripMenuItem.Visible = false;
            hsstSignTestToolStripMenuItem.Visible = false;
            hsstWSRToolStripMenuItem.Visible = false;
            
            htstNoNdToolStripMenuItem.Visible = true;
            htstWNDsToolStripMenuItem.Visible = true;
            // htstQuantile is set hidden in both layouts, so neither method ever shows it.
            htstQuantileToolStripMenuItem.Visible = false;
            htst_tTestToolStripMenuItem.Visible = false;
            htstWMWToolStripMenuItem.Visible = false;

            backgroundToolStripMenuItem.Enabled = true;
            BackgroundNoNdToolStripMenuItem.Visible = true;
            BackgroundwNDsToolStripMenuItem.Visible = true;
            BTVsNormalToolStripMenuItem.Visible = false;
            BTVsGammaToolStripMenuItem.Visible = false;
            BTVsLognormalToolStripMenuItem.Visible = false;
            BTVsNonParametricToolStripMenuItem.Visible = false;
            BTVsAllToolStripMenuItem.Visible = false;

            uCLToolStripMenuItem.Enabled = true;
            UCLsNoNdToolStripMenuItem.Visible = true;
            UCLsWNDsToolStripMenuItem.Visible = true;
            NoNDsUCLsNormalToolStripMenuItem.Visible = false;
            NoNDsUCLsGammaToolStripMenuItem.Visible = false;
            NoNDsUCLsLognormalToolStripMenuItem.Visible = false;
            NoNDsUCLsNonParametricToolStripMenuItem.Visible = false;
            NoNDsUCLsAllToolStripMenuItem.Visible = false;
                        
        }
        /// <summary>
        /// Applies the layout for data without nondetects. It hides the NoNd/WNDs entries and shows
        /// the direct method entries instead, such as Raw/Log stats, the Normal/Gamma/Lognormal GOF
        /// tests and the BTV and UCL families. Because it sets the same items as
        /// Worksheet_WithNDs_Menu, calling it after that method fully replaces the earlier layout.
        /// </summary>
        private void Worksheet_NoNDs_Menu()
        {
            generalStatisticsToolStripMenuItem.Enabled = true;
            toolStripMenuItemFix.Enabled = false;

            statsRawToolStripMenuItem.Visible = true;
            statsLogToolStripMenuItem.Visible = true;
            statsNoNdToolStripMenuItem.Visible = false;
            statsWNDsToolStripMenuItem.Visible = false;

            imputedNDsUsingROSToolStripMenuItem.Enabled = true;
            bisToolStripMenuItem.Enabled = true;
            noNDsIBISToolStripMenuItem.Enabled = true;
            noNDsIBISToolStripMenuItem.Visible = true;
            noNDsIBISToolStripMenuItem.Enabled = true;
            noNDsIBISToolStripMenuItem.Visible = true;
            noNDsMergeBISToolStripMenuItem.Enabled = true;
            noNDsMergeBISToolStripMenuItem.Visible = true;

            // With no nondetects, the with-ND BIS entries are both disabled and hidden. The no-ND
            // IBIS and Merge entries stay enabled and visible.
            wNDsIBISToolStripMenuItem.Enabled = false;
            wNDsIBISToolStripMenuItem.Visible = false;
            wNDsMergeBISToolStripMenuItem.Enabled = false;
            wNDsMergeBISToolStripMenuItem.Visible = false;

            graphsToolStripMenuItem.Enabled = true;
            // The graph pairs flip relative to the with-ND layout. The unprefixed items are hidden
            // and the "graph"-prefixed ones are shown, including graphMultiHistogram.
            boxplotToolStripMenuItem.Visible = false;
            multiBoxplotToolStripMenuItem.Visible = false;
            histogramToolStripMenuItem.Visible = false;
            qQPlotsToolStripMenuItem.Visible = false;
            multiQQPlotsToolStripMenuItem.Visible = false;
            multiHistogramToolStripMenuItem.Visible = false;
            graphMultiHistogramToolStripMenuItem.Visible = true;
            graphBoxPlotToolStripMenuItem.Visible = true;
            graphMultiBoxplotToolStripMenuItem.Visible = true;
            graphHistogramtoolStripMenuItem.Visible = true;
            graphsQQPlotsToolStripMenuItem.Visible = true;
            graphMultipleQQPlotsToolStripMenuItem.Visible = true;

            testsToolStripMenuItem.Enabled = true;
            testOtNoNdToolStripMenuItem.Visible = false;
            testOtWNDsToolStripMenuItem.Visible = false;
            outlierTestComputeToolStripMenuItem.Visible = true;

            gofFullToolStripMenuItem.Visible = false;
            gofWNDsToolStripMenuItem.Visible = false;
            gofNormalToolStripMenuItem.Visible = true;
            gofGammaToolStripMenuItem.Visible = true;
            gofLognormalToolStripMenuItem.Visible = true;
            gofStatToolStripMenuItem.Visible = true;

            hsstNoNdToolStripMenuItem.Visible = false;
            hsstWNDsToolStripMenuItem.Visible = false;
            hssttTestToolStripMenuItem.Visible = true;
            hsstProportionToolStripMenuItem.Visible = true;
            hsstSignTestToolStripMenuItem.Visible = true;
            hsstWSRToolStripMenuItem.Visible = true;

            // Of the hypothesis-test entries only t-test and WMW become visible. Quantile stays
            // hidden here as well.
            htstNoNdToolStripMenuItem.Visible = false;
            htstWNDsToolStripMenuItem.Visible = false;
            htstQuantileToolStripMenuItem.Visible = false;
            htst_tTestToolStripMenuItem.Visible = true;
            htstWMWToolStripMenuItem.Visible = true;

            backgroundToolStripMenuItem.Enabled = true;
            BackgroundNoNdToolStripMenuItem.Visible = false;
            BackgroundwNDsToolStripMenuItem.Visible = false;
            BTVsNormalToolStripMenuItem.Visible = true;
            BTVsGammaToolStripMenuItem.Visible = true;
            BTVsLognormalToolStripMenuItem.Visible = true;
            BTVsNonParametricToolStripMenuItem.Visible = true;
            BTVsAllToolStripMenuItem.Visible = true;

            uCLToolStripMenuItem.Enabled = true;
            UCLsNoNdToolStripMenuItem.Visible = false;
            UCLsWNDsToolStripMenuItem.Visible = false;
            NoNDsUCLsNormalToolStripMenuItem.Visible = true;
            NoNDsUCLsGammaToolStripMenuItem.Visible = true;
            NoNDsUCLsLognormalToolStripMenuItem.Visible = true;
            NoNDsUCLsNonParametricToolStripMenuItem.Visible = true;
            NoNDsUCLsAllToolStripMenuItem.Visible = true;
        }
     
  
        /// <summary>
        /// Only ever sets wioh.isModified to true; nothing in this method clears it. Being public,
        /// it can be called from outside the class to mark the worksheet as changed.
        /// </summary>
        public void Is_Modified()
        {
            wioh.isModified = true;
        }
        
        /// <summary>
        /// Displays a modal dialog for the selection form and returns the result
        /// </summary>
        /// <param name="selectionFormType">The type of selection form to display</param>
        /// <returns>The data selected on the form matching the selection form type</returns>
        public ISelectedData InvokeVariableSelectionQUI(SELECTION_FORM selectionFormType, GUITYPE guiType)
        {
            // A new cache wraps dal on each call, so every dialog opened through this method gets
            // its own DataCache instance built from the same data access object.
            IDataCache dc = new DataCache(dal);
            // Every recognised case overwrites this, so a null return can only come from a dialog
            // whose SelectedData is null.
            ISelectedData result = null;
            // Each case follows the same sequence: construct the dialog, LoadData, ShowDialog,
            // read SelectedData, then Close. For the paired cases the trailing Boolean constructor
            // argument is false for the NO_NDS value and true for the WITH_NDS value.
            switch (selectionFormType)
            {
                case SELECTION_FORM.VAR_SELECT_NO_NDS_FORM:
                    VariableSelectionForm varSelForm = new VariableSelectionForm(productName, "Select Variables", guiType, false);
                    // LoadData runs before ShowDialog, so the dialog is filled from dc before the
                    // user sees it.
                    varSelForm.LoadData(dc);
                    // ShowDialog blocks until the user closes the dialog. Its DialogResult is not
                    // inspected, so the value returned is whatever SelectedData holds after the
                    // dialog closes.
                    varSelForm.ShowDialog();
                    // SelectedData is read before Close is called, so the selection is taken while
                    // the form object is still open.
                    result = varSelForm.SelectedData;
                    varSelForm.Close();
                    break;
                case SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM:
                    VariableSelectionForm varSelWithNDsForm = new VariableSelectionForm(productName, "Select Variables", guiType, true);
                    varSelWithNDsForm.LoadData(dc);
                    varSelWithNDsForm.ShowDialog();
                    result = varSelWithNDsForm.SelectedData;
                    varSelWithNDsForm.Close();
                    break;
                // The single-variable forms use the title "Select Variable" rather than "Select
                // Variables". For example, SINGLE_VAR_SELECT_WITH_NDS_FORM builds
                // SingleValueSelectionForm(productName, "Select Variable", guiType, true).
                case SELECTION_FORM.SINGLE_VAR_SELECT_NO_NDS_FORM:
                    SingleValueSelectionForm simpleVarSelForm = new SingleValueSelectionForm(productName, "Select Variable", guiType, false);
                    simpleVarSelForm.LoadData(dc);
                    simpleVarSelForm.ShowDialog();
                    result = simpleVarSelForm.SelectedData;
                    simpleVarSelForm.Close();
                    break;
                case SELECTION_FORM.SINGLE_VAR_SELECT_WITH_NDS_FORM:
                    SingleValueSelectionForm simpleVarSelWNDsForm = new SingleValueSelectionForm(productName, "Select Variable", guiType, true);
                    simpleVarSelWNDsForm.LoadData(dc);
                    simpleVarSelWNDsForm.ShowDialog();
                    result = simpleVarSelWNDsForm.SelectedData;
                    simpleVarSelWNDsForm.Close();
                    break;
                // The regression form takes its own title and no nondetect flag.
                case SELECTION_FORM.VAR_SELECT_REGRESSION_DATA_FORM:
                    VariableRegressionForm regForm = new VariableRegressionForm(productName, "Select Regression Variables", guiType);
                    regForm.LoadData(dc);
                    regForm.ShowDialog();
                    result = regForm.SelectedData;
                    regForm.Close();
                    break;
                // The three trend-test dialogs are constructed from productName and guiType only,
                // with no title or nondetect argument.
                case SELECTION_FORM.VAR_TREND_TEST_TIME_SERIES:
                    VariableTimeSeriesForm timeSeriesForm = new VariableTimeSeriesForm(productName, guiType);
                    timeSeriesForm.LoadData(dc);
                    timeSeriesForm.ShowDialog();
                    result = timeSeriesForm.SelectedData;
                    timeSeriesForm.Close();
                    break;
                case SELECTION_FORM.VAR_TREND_TEST_X_Y_FORM:
                    VariableTrendTestXYForm trendTestXYForm = new VariableTrendTestXYForm(productName, guiType);
                    trendTestXYForm.LoadData(dc);
                    trendTestXYForm.ShowDialog();
                    result = trendTestXYForm.SelectedData;
                    trendTestXYForm.Close();
                    break;
                case SELECTION_FORM.VAR_TREND_TEST_MANN_KENDALL:
                    VariableMannKendallForm mannKendallForm = new VariableMannKendallForm(productName, guiType);
                    mannKendallForm.LoadData(dc);
                    mannKendallForm.ShowDialog();
                    result = mannKendallForm.SelectedData;
                    mannKendallForm.Close();
                    break;
                // The BIS cases pass false for the no-ND value and true for the with-ND value, and
                // the same holds for the Merge variants below.
                case SELECTION_FORM.VAR_BIS_NO_NDS_FORM:
                    VariableISMForm bisForm = new VariableISMForm(productName, guiType, false);
                    bisForm.LoadData(dc);
                    bisForm.ShowDialog();
                    result = bisForm.SelectedData;
                    bisForm.Close();
                    break;
                case SELECTION_FORM.VAR_BIS_WITH_NDS_FORM:
                    VariableISMForm bisWNdForm = new VariableISMForm(productName, guiType, true);
                    bisWNdForm.LoadData(dc);
                    bisWNdForm.ShowDialog();
                    result = bisWNdForm.SelectedData;
                    bisWNdForm.Close();
                    break;
                case SELECTION_FORM.VAR_BIS_MERGE_NO_NDS_FORM:
                    VariableMergeISMForm bisMergeForm = new VariableMergeISMForm(productName, guiType, false);
                    bisMergeForm.LoadData(dc);
                    bisMergeForm.ShowDialog();
                    result = bisMergeForm.SelectedData;
                    bisMergeForm.Close();
                    break;
                case SELECTION_FORM.VAR_BIS_MERGE_WITH_NDS_FORM:
                    VariableMergeISMForm bisMergeWNDsForm = new VariableMergeISMForm(productName, guiType, true);
                    bisMergeWNDsForm.LoadData(dc);
                    bisMergeWNDsForm.ShowDialog();
                    result = bisMergeWNDsForm.SelectedData;
                    bisMergeWNDsForm.Close();
                    break;
                // The group-required form has no nondetect variant and takes only productName and
                // guiType.
                case SELECTION_FORM.GROUP_REQUIRED_VAR_SELECT_DATA_FORM:
                    VariableGroupRequiredForm grf = new VariableGroupRequiredForm(productName, guiType);
                    grf.LoadData(dc);
                    grf.ShowDialog();
                    result = grf.SelectedData;
                    grf.Close();
                    break;
                // BAC/AOC selection shares the "Select Variables" title with the general variable
                // forms and follows the same false/true nondetect pairing.
                case SELECTION_FORM.BAC_AOC_SELECT_NO_NDS_FORM:
                    BackAocSelectionForm bacAocForm = new BackAocSelectionForm(productName, "Select Variables", guiType, false);
                    bacAocForm.LoadData(dc);
                    bacAocForm.ShowDialog();
                    result = bacAocForm.SelectedData;
                    bacAocForm.Close();
                    break;
                case SELECTION_FORM.BAC_AOC_SELECT_WITH_NDS_FORM:
                    BackAocSelectionForm bacAocWNDsForm = new BackAocSelectionForm(productName, "Select Variables", guiType, true);
                    bacAocWNDsForm.LoadData(dc);
                    bacAocWNDsForm.ShowDialog();
                    result = bacAocWNDsForm.SelectedData;
                    bacAocWNDsForm.Close();
                    break;
                // An enum value with no case here raises a plain Exception rather than returning
                // null. Any new SELECTION_FORM value needs its own case before it can be used with
                // this method.
                default:
                    throw new Exception("Selection Form Type not recognized!");
            }
            return result;
        }
        

        /// <summary>
        /// Standard Form disposal override. The designer component container is disposed only on an
        /// explicit Dispose call, and base.Dispose always runs so the Form releases its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components can be null, so it is checked before use. It is skipped when disposing is
            // false, because then the call is not an explicit Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
