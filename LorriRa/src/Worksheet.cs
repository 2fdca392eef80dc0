/*
 * Hosts one spreadsheet grid in its own window and connects that window's menus to statistics,
 * printing, clipboard and file operations on the grid. The constructor sizes the sheet from the
 * file extension. It then hands the same grid and sheet to a header helper, an IO helper and a
 * data access layer, which the handlers share from then on. Edits set the IO helper's modified
 * flag; on close that flag decides whether the user is asked to save before the window removes its
 * entry from the main form's navigation list. Data-based statistics handlers check the sheet, ask
 * for a variable selection and pass it, with the data layer, to a new Formatter. Sample-size
 * handlers instead show a generated dialog, read its cancel flag from the shared variable table,
 * and compute only when that flag is false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;


namespace LorriRa
{
    public partial class Worksheet : Form
    {
        /// <summary>
        /// Owning main window, kept so that closing can find and remove this worksheet's entry in
        /// the main form's navigation list.
        /// </summary>
        private MainForm mainForm;

        // Header helper
        private SpreadHead spreadHead = new SpreadHead();

        // Data Access Layer
        private IDataAccessLayer dal;

        // Worksheet IO helper
        private WorksheetIOHelper wioh = new WorksheetIOHelper();

        /// <summary>
        /// Caption for the save prompt shown on close; it stays empty until the constructor copies
        /// the main form's value into it.
        /// </summary>
        private string productName = "";

        // Var VAl Table
        private VarValTable varValTable = VarValTable.CreateInstance();

        /// <summary>
        /// Designer-created members from here down: the component container, the grid, its sheet
        /// view, and the menu, separator and context-menu items. The grid and sheet are used
        /// directly by the handlers below.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private MenuStrip menuStrip2;
        private ToolStripMenuItem fileToolStripMenuItem;
        /// <summary>
        /// Grid control; printing goes through it, and the data access layer is built on its first
        /// sheet.
        /// </summary>
        private FpSpread fpSpread1;
        /// <summary>
        /// Sheet view that the constructor sizes and that the header helper, IO helper, clipboard
        /// handlers and print handlers all work on.
        /// </summary>
        private SheetView fpSpread1_Sheet1;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem cutCtrlXToolStripMenuItem;
        private ToolStripMenuItem copyCtrlCToolStripMenuItem;
        private ToolStripMenuItem pasteCtrlVToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private ToolStripMenuItem printToolStripMenuItem;
        private ToolStripMenuItem printPreviewToolStripMenuItem;
        private ToolStripMenuItem statsToolStripMenuItem;
        private ToolStripMenuItem graphsToolStripMenuItem;
        private ToolStripMenuItem backgroundToolStripMenuItem;
        private ToolStripMenuItem BackgroundNoNdToolStripMenuItem;
        private ToolStripMenuItem BackgroundwNDsToolStripMenuItem;
        private ToolStripMenuItem uCLToolStripMenuItem;
        private ToolStripMenuItem UCLsNoNdToolStripMenuItem;
        private ToolStripMenuItem UCLsWNDsToolStripMenuItem;
        private ToolStripMenuItem boxplotToolStripMenuItem;
        private ToolStripMenuItem noNDsBoxPlotToolStripMenuItem;
        private ToolStripMenuItem wNDsBoxPlotToolStripMenuItem;
        private ToolStripMenuItem graphBoxPlotToolStripMenuItem;
        private ToolStripMenuItem histogramToolStripMenuItem;
        private ToolStripMenuItem multiQQPlotsToolStripMenuItem;
        private ToolStripMenuItem noNDsMultiQQ_PlotsToolStripMenuItem;
        private ToolStripMenuItem wNDsMultiQQ_PlotsToolStripMenuItem;
        private ToolStripMenuItem graphMultipleQQPlotsToolStripMenuItem;
        private ToolStripMenuItem BTVsNoNdNormalToolStripMenuItem;
        private ToolStripMenuItem BTVsNoNdGammaToolStripMenuItem;
        private ToolStripMenuItem BTVsNoNdLognormalToolStripMenuItem;
        private ToolStripMenuItem BTVsNoNdNonParametricToolStripMenuItem;
        private ToolStripMenuItem BTVsNoNdAllToolStripMenuItem;
        private ToolStripMenuItem BTVsWNDsNormalToolStripMenuItem;
        private ToolStripMenuItem BTVsWNDsGammaToolStripMenuItem;
        private ToolStripMenuItem BTVsWNDsLognormalToolStripMenuItem;
        private ToolStripMenuItem BTVsWNDsNonParametricToolStripMenuItem;
        private ToolStripMenuItem BTVsWNDsAllToolStripMenuItem;
        private ToolStripMenuItem BTVsNormalToolStripMenuItem;
        private ToolStripMenuItem BTVsGammaToolStripMenuItem;
        private ToolStripMenuItem BTVsLognormalToolStripMenuItem;
        private ToolStripMenuItem BTVsNonParametricToolStripMenuItem;
        private ToolStripMenuItem BTVsAllToolStripMenuItem;
        private ToolStripMenuItem Full_UCLnormalToolStripMenuItem;
        private ToolStripMenuItem Full_UCLgammaToolStripMenuItem;
        private ToolStripMenuItem Full_UCL_lognormalToolStripMenuItem;
        private ToolStripMenuItem Full_UCLnonParametricToolStripMenuItem;
        private ToolStripMenuItem Full_UCLallToolStripMenuItem;
        private ToolStripMenuItem wNDsUCLnormalToolStripMenuItem;
        private ToolStripMenuItem wNDsUCLgammaToolStripMenuItem;
        private ToolStripMenuItem wNDsUCLlognormalToolStripMenuItem;
        private ToolStripMenuItem wNDsUCLnonParametricToolStripMenuItem;
        private ToolStripMenuItem wNDsUCLallToolStripMenuItem;
        private ToolStripMenuItem NoNDsUCLsNormalToolStripMenuItem;
        private ToolStripMenuItem NoNDsUCLsGammaToolStripMenuItem;
        private ToolStripMenuItem NoNDsUCLsLognormalToolStripMenuItem;
        private ToolStripMenuItem NoNDsUCLsNonParametricToolStripMenuItem;
        private ToolStripMenuItem NoNDsUCLsAllToolStripMenuItem;
        private ToolStripMenuItem testsToolStripMenuItem;
        private ToolStripMenuItem outlierTestsToolStripMenuItem;
        private ToolStripMenuItem goodnessofFitToolStripMenuItem;
        private ToolStripMenuItem gofFullToolStripMenuItem;
        private ToolStripMenuItem gofNoNdNormalToolStripMenuItem;
        private ToolStripMenuItem gofNoNdGammaToolStripMenuItem;
        private ToolStripMenuItem gofNoNdLognormalToolStripMenuItem;
        private ToolStripMenuItem gofNoNdStatToolStripMenuItem;
        private ToolStripMenuItem gofWNDsToolStripMenuItem;
        private ToolStripMenuItem gofWNDsExcludeNDsToolStripMenuItem;
        private ToolStripMenuItem gofWNDsXNDsNormalToolStripMenuItem;
        private ToolStripMenuItem gofWNDsXNDsGammaToolStripMenuItem;
        private ToolStripMenuItem gofWNDsXNDsLogToolStripMenuItem;
        private ToolStripMenuItem gofWNDsNormalToolStripMenuItem;
        private ToolStripMenuItem gofWNDsNormROSestNormalToolStripMenuItem;
        private ToolStripMenuItem gofWNDsNormROSestGammaToolStripMenuItem;
        private ToolStripMenuItem gofWNDsNormROSestLogToolStripMenuItem;
        private ToolStripMenuItem gofWNDsGammaToolStripMenuItem;
        private ToolStripMenuItem gofWNDsGammaROSestNormalToolStripMenuItem;
        private ToolStripMenuItem gofWNDsGammaROSestGammaToolStripMenuItem;
        private ToolStripMenuItem gofWNDsGammaROSestLogToolStripMenuItem;
        private ToolStripMenuItem gofWNDsLognormalToolStripMenuItem;
        private ToolStripMenuItem gofWNDsLogROSestNormalToolStripMenuItem;
        private ToolStripMenuItem gofWNDsLogROSestGammaToolStripMenuItem;
        private ToolStripMenuItem gofWNDsLogROSestLogToolStripMenuItem;
        private ToolStripMenuItem gofWNDsDLover2ToolStripMenuItem;
        private ToolStripMenuItem gofWNDsDL2ROSestNormalToolStripMenuItem;
        private ToolStripMenuItem gofWNDsDL2ROSestGammaToolStripMenuItem;
        private ToolStripMenuItem gofWNDsDL2ROSestLogToolStripMenuItem;
        private ToolStripMenuItem gofWNDsStatToolStripMenuItem;
        private ToolStripMenuItem gofNormalToolStripMenuItem;
        private ToolStripMenuItem gofGammaToolStripMenuItem;
        private ToolStripMenuItem gofLognormalToolStripMenuItem;
        private ToolStripMenuItem gofStatToolStripMenuItem;
        private ToolStripMenuItem sIngleSampleHypothesisToolStripMenuItem;
        private ToolStripMenuItem twoSampleHypothesisToolStripMenuItem;
        private ToolStripMenuItem onewayANOVAToolStripMenuItem;
        private ToolStripMenuItem testsOnewayAnovaClassicalToolStripMenuItem;
        private ToolStripMenuItem testsOnewayAnovaNonparametricToolStripMenuItem;
        private ToolStripMenuItem oLSRegressionToolStripMenuItem;
        private ToolStripMenuItem trendAnalysisToolStripMenuItem;
        private ToolStripMenuItem hsstNoNdToolStripMenuItem;
        private ToolStripMenuItem hsstNoNdtTestToolStripMenuItem;
        private ToolStripMenuItem hsstNoNdProportionToolStripMenuItem;
        private ToolStripMenuItem hsstNoNd_SignTestToolStripMenuItem;
        private ToolStripMenuItem hsstNoNdWSRToolStripMenuItem;
        private ToolStripMenuItem hsstWNDsToolStripMenuItem;
        private ToolStripMenuItem hsstWNDsProportionToolStripMenuItem;
        private ToolStripMenuItem hsstWNDsSignTestToolStripMenuItem;
        private ToolStripMenuItem hsstWNDsWSRToolStripMenuItem;
        private ToolStripMenuItem hssttTestToolStripMenuItem;
        private ToolStripMenuItem hsstProportionToolStripMenuItem;
        private ToolStripMenuItem hsstSignTestToolStripMenuItem;
        private ToolStripMenuItem hsstWSRToolStripMenuItem;
        private ToolStripMenuItem htstQuantileToolStripMenuItem;
        private ToolStripMenuItem htst_tTestToolStripMenuItem;
        private ToolStripMenuItem htstWMWToolStripMenuItem;
        private ToolStripMenuItem htstNoNdToolStripMenuItem;
        private ToolStripMenuItem htstNoNdtTestToolStripMenuItem;
        private ToolStripMenuItem htstNoNdQuantileToolStripMenuItem;
        private ToolStripMenuItem htstNoNdWMWToolStripMenuItem;
        private ToolStripMenuItem htstWNDsToolStripMenuItem;
        private ToolStripMenuItem htstWNDsGehanToolStripMenuItem;
        private ToolStripMenuItem htstWNDsQuantileToolStripMenuItem;
        private ToolStripMenuItem htstWNDsWMWToolStripMenuItem;
        private ToolStripMenuItem outlierTestComputeToolStripMenuItem;
        private ToolStripMenuItem testOtNoNdToolStripMenuItem;
        private ToolStripMenuItem testOtNoNdComputeToolStripMenuItem;
        private ToolStripMenuItem testOtWNDsToolStripMenuItem;
        private ToolStripMenuItem testOtWNDsExcludeNDsToolStripMenuItem;
        private ToolStripMenuItem testOtWNDsDL2ToolStripMenuItem;
        private ToolStripMenuItem generalStatisticsToolStripMenuItem;
        private ToolStripMenuItem statsNoNdToolStripMenuItem;
        private ToolStripMenuItem statsNoNDRawToolStripMenuItem;
        private ToolStripMenuItem statsNoNDsLogToolStripMenuItem;
        private ToolStripMenuItem statsWNDsToolStripMenuItem;
        private ToolStripMenuItem statsWNDsRawToolStripMenuItem;
        private ToolStripMenuItem statsWNDSLogToolStripMenuItem;
        private ToolStripMenuItem statsRawToolStripMenuItem;
        private ToolStripMenuItem statsLogToolStripMenuItem;
        private ToolStripMenuItem imputedNDsUsingROSToolStripMenuItem;
        private ToolStripMenuItem rosNormalToolStripMenuItem;
        private ToolStripMenuItem rosGammaToolStripMenuItem;
        private ToolStripMenuItem rosLognormalToolStripMenuItem;
        private ToolStripMenuItem qQPlotsToolStripMenuItem;
        private ToolStripMenuItem graphsQQPlotsToolStripMenuItem;
        private ToolStripMenuItem noNDsQQPlotsToolStripMenuItem;
        private ToolStripMenuItem wNDsQQPlotsToolStripMenuItem;
        private ToolStripMenuItem taroneWareToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem headerNameToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem headerNameToolStripMenuItem1;
        private ToolStripMenuItem mannKendallToolStripMenuItem;
        private ToolStripMenuItem theilSenToolStripMenuItem;
        private ToolStripMenuItem timeSeriesPlotToolStripMenuItem;
        private ToolStripMenuItem timeSeriesDataOnlyToolStripMenuItem;
        private ToolStripMenuItem timeSeriesEventDataToolStripMenuItem;
        private ToolStripMenuItem bisToolStripMenuItem;
        private ToolStripMenuItem noNDsIBISToolStripMenuItem;
        private ToolStripMenuItem wNDsIBISToolStripMenuItem;
        private ToolStripMenuItem noNDsMergeBISToolStripMenuItem;
        private ToolStripMenuItem wNDsMergeBISToolStripMenuItem;
        private ToolStripMenuItem noNDsHistogramToolStripMenuItem;
        private ToolStripMenuItem wNDsHistogramToolStripMenuItem;
        private ToolStripMenuItem graphHistogramtoolStripMenuItem;
        private ToolStripMenuItem multiBoxplotToolStripMenuItem;
        private ToolStripMenuItem graphMultiBoxplotToolStripMenuItem;
        private ToolStripMenuItem noNDsMultiBoxplotsToolStripMenuItem;
        private ToolStripMenuItem wNDsMultiBoxplotsToolStripMenuItem;
        private ToolStripMenuItem lorvetiaSaveToolStripMenuItem;
        private ToolStripMenuItem multiHistogramToolStripMenuItem;
        private ToolStripMenuItem fullMultiHistogramToolStripMenuItem;
        private ToolStripMenuItem withNDsMultiHistogramToolStripMenuItem;
        private ToolStripMenuItem graphMultiHistogramToolStripMenuItem;
        private ToolStripMenuItem gofWNDsExcludeNDsCensored;
        private ToolStripMenuItem gofWNDsExcludeNDsCensoredNormalToolStripMenuItem;
        private ToolStripMenuItem gofWNDsExcludeNDsCensoredGammaToolStripMenuItem;
        private ToolStripMenuItem gofWNDsExcludeNDsCensoredLognormalToolStripMenuItem;
        private ToolStripMenuItem forLorvetiaOnlyToolStripMenuItem;
        private ToolStripMenuItem quantiilesToolStripMenuItem;
        private ToolStripMenuItem bTVsToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItemFix;
        private ToolStripMenuItem estimateMeanToolStripMenuItemFix;
        private ToolStripMenuItem hypothesisTestsToolStripMenuItem;
        private ToolStripMenuItem singleSampleTestsToolStripMenuItem;
        private ToolStripMenuItem twoSampleTestsToolStripMenuItem;
        private ToolStripMenuItem acceptanceSamplingToolStripMenuItemFix;
        private ToolStripMenuItem tTestToolStripMenuItemFix1sample;
        private ToolStripMenuItem proportionToolStripMenuItemFix;
        private ToolStripMenuItem signTestToolStripMenuItemFix;
        private ToolStripMenuItem wilcoxonSignedRankToolStripMenuItem;
        private ToolStripMenuItem tTestToolStripMenuItemFix2sample;
        private ToolStripMenuItem wilcoxonMannWhitneyToolStripMenuItemFix;



        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mainform"></param>
        /// <param name="PathFileName"></param>
        public Worksheet(MainForm mainform, string PathFileName)
        {
            // Must come first, because fpSpread1 and fpSpread1_Sheet1 are dereferenced on the
            // following lines and so must already exist.
            InitializeComponent();


            // Only the extension decides the size, compared with == as an exact, case-sensitive
            // match. If Get_File_Extension returns "xlsx", the sheet takes the main form's 2007
            // row and column limits. Any other result, including "XLSX" or an empty string, takes
            // the default limits.
            if (ProLib.SForm.Get_File_Extension(PathFileName) == "xlsx")
            {
                fpSpread1_Sheet1.RowCount = mainform.ROW_SIZE_2007;
                fpSpread1_Sheet1.ColumnCount = mainform.COL_SIZE_2007;
            }
            else
            {
                fpSpread1_Sheet1.RowCount = mainform.ROW_SIZE_DEFAULT;
                fpSpread1_Sheet1.ColumnCount = mainform.COL_SIZE_DEFAULT;
            }


            // Both values are kept for later: mainForm is needed to reach the navigation list on
            // close, and productName is the caption of the save prompt.
            mainForm = mainform;
            productName = mainform.productName;

            // Both grid references are assigned before Initialize is called, so the header helper
            // already holds this window's grid and sheet when it initializes. The Header Setup
            // dialog later receives this same helper.
            spreadHead.FpSpread1_Sheet1 = fpSpread1_Sheet1;
            spreadHead.FpSpread1 = fpSpread1;
            spreadHead.Initialize();


            // The IO helper gets the same grid and sheet plus the path passed in. Its FileName is
            // read later for Formatter output and for the close log, and its isModified flag
            // drives the save prompt.
            wioh.FpSpread1_Sheet1 = fpSpread1_Sheet1;
            wioh.FpSpread1 = fpSpread1;
            wioh.PathName = PathFileName;


            // The data layer wraps sheet index 0 of the grid and is passed to every Formatter that
            // the statistics handlers create.
            dal = new DataAccessLayer(fpSpread1.Sheets[0]);

        }

        /// <summary>
        /// Fpspread1_ChangeEvent Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fpSpread1_Change(object sender, ChangeEventArgs e)
        {
            // Any cell change marks the worksheet as modified; Worksheet_FormClosing reads this
            // flag to choose between closing quietly and asking about saving.
            wioh.isModified = true;
        }


        private void fpSpread1_CellClick(object sender, CellClickEventArgs e)
        {
            // The menu is refreshed on every cell click as well as when the window is activated.
            Update_Worksheet_Menu();
        }

        private void Worksheet_Activated(object sender, EventArgs e)
        {
            // Runs whenever this window becomes the active form, for example when switching
            // between open worksheets, so the menu is refreshed for this sheet.
            Update_Worksheet_Menu();
        } // Worksheet_Activated


        /// <summary>
        /// The FormClosing Event occurs before the Form is actually closed. 
        /// This is typical form closing logic to display a prompt asking the user to save a file before exiting the program.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Worksheet_FormClosing(object sender, FormClosingEventArgs e)
        {
            DialogResult dr;

            // Another window already cancelled this close (Mono asks the rest anyway).
            if (e.Cancel) return;

            // An unmodified worksheet closes without a prompt; its navigation entry is removed and
            // the handler returns before the dialog is shown.
            if (!wioh.isModified)
            {
                // remove from navigation panel
                foreach (ListViewItem clvi in mainForm.navigationList.Items)
                {
                    // An entry whose Tag is not a Worksheet yields null here and never matches, so
                    // only the entry tagged with this instance is removed.
                    Worksheet ws = clvi.Tag as Worksheet;
                    if (ws == this)
                    {
                        mainForm.navigationList.Items.Remove(clvi);
                        // Stops right after the first match, so the foreach does not go on over
                        // the collection it has just changed, and at most one entry is removed.
                        break;
                    }
                }
                return;
            }

            // The user's answer decides the outcome: Cancel keeps the window open, while Yes and
            // No both let the close proceed and remove the navigation entry.
            dr = MessageBox.Show("Do you want to save the changes you made to this worksheet?", productName, MessageBoxButtons.YesNoCancel);

            switch (dr)
            {
                case DialogResult.Cancel:
                    // Setting Cancel keeps the window open with its edits, its modified flag and
                    // its navigation entry all unchanged.
                    e.Cancel = true;
                    break;

                case DialogResult.Yes:

                    // The save is performed before the navigation entry is removed; e.Cancel is
                    // not set in this case, so the close then goes ahead.
                    wioh.WorksheetSaveFile();

                    foreach (ListViewItem clvi in mainForm.navigationList.Items)
                    {
                        Worksheet ws = clvi.Tag as Worksheet;
                        if (ws == this)
                        {
                            mainForm.navigationList.Items.Remove(clvi);
                            break;
                        }
                    }
                    break;

                case DialogResult.No:

                    // Discards the edits: the entry is removed and the window closes without
                    // anything being written.
                    foreach (ListViewItem clvi in mainForm.navigationList.Items)
                    {
                        Worksheet ws = clvi.Tag as Worksheet;
                        if (ws == this)
                        {
                            mainForm.navigationList.Items.Remove(clvi);
                            break;
                        }
                    }
                    break;
            } // switch (dr)
        }   // Worksheet_FormClosing


        /// <summary>
        /// Fires last while the worksheet window is closing, after all the work is done.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Worksheet_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Only runs once the close has actually gone ahead, so a close cancelled in
            // Worksheet_FormClosing logs nothing.
            LogMessage.LogInformation(wioh.FileName + " closed!");
        }

        /// <summary>
        /// File -> Close
        ///      Close the current worksheet.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Uses the normal close path, so Worksheet_FormClosing still asks about unsaved
            // changes and can cancel the close.
            this.Close();
        }


        /// <summary>
        /// File -> Save 
        ///      Save the current worksheet.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Calls the same save-as dialog method as Save As. The filename views are refreshed
            // only when that call returns true.
            if (wioh.WorkSheetSaveAsExcelFileDialog())
            {
                UpdateWorksheetFilenameViews();
            }
        } // saveToolStripMenuItem_Click()


        /// <summary>
        /// File -> Save As
        ///     Saves the current worksheet, with a new name.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // When the call returns false, the filename views are left as they were.
            if (wioh.WorkSheetSaveAsExcelFileDialog())
            {
                UpdateWorksheetFilenameViews();
            }
        }

        /// <summary>
        /// File -> Print
        ///     Print the current worksheet.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Preview is stored on the sheet's PrintInfo and shared with Print Preview, so it is
            // set on every call. If it were not reset here, an earlier preview would leave later
            // prints in preview mode.
            fpSpread1_Sheet1.PrintInfo.Preview = false;
            // Index 0 selects the first sheet of the grid.
            fpSpread1.PrintSheet(0);
        }

        /// <summary>
        /// File -> Print Preview
        ///     Shows a printing preview of the current worksheet.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printPreviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same call as Print, with Preview switched on just beforehand.
            fpSpread1_Sheet1.PrintInfo.Preview = true;
            fpSpread1.PrintSheet(0);
        }

        /// <summary>
        /// Edit -> Cut (Ctrl + x)
        ///      cuts the selected cells and moves the content to the clipboard.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cutCtrlXToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clipboard commands act on the sheet's current selection; cut removes the selected
            // content after placing it on the clipboard.
            fpSpread1_Sheet1.ClipboardCut();
        }

        /// <summary>
        /// Edit -> Copy (Ctrl + c): 
        ///      Copies the cells to the clipboard.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void copyCtrlCToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Copies the current selection and leaves the cells unchanged.
            fpSpread1_Sheet1.ClipboardCopy();
        }

        /// <summary>
        /// Edit -> Paste (Ctrl + v):
        ///      Pastes cells still in the clipboard to the current position.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pasteCtrlVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Pastes starting at the sheet's current position.
            fpSpread1_Sheet1.ClipboardPaste();
        }

        /// <summary>
        /// Edit -> Header Setup...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void headerNameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The worksheet's header helper is what gets passed, so header edits apply to this
            // sheet.
            HeaderNameForm headerForm = new HeaderNameForm(spreadHead);

            // Shown modally, so this handler waits until the header form closes; any changes go
            // through the helper bound to this sheet.
            headerForm.ShowDialog();
        }

        /// <summary>
        /// Stats -> Summary Stats_ (Full, Non-detects, no UCL)  -> For Raw Data - No NDs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void statsNoNDRawToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // No NDs + Raw

            NoNDs_Raw_Statistics();
        }

        /// <summary>
        /// Stats -> Summary Statistics -> Raw Data  -> For Full Data Set
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void statsRawToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // No NDs + Raw

            NoNDs_Raw_Statistics();
        }

        /// <summary>
        /// Shared by the Full Data Set raw entry and the No-NDs raw entry. It checks the sheet,
        /// asks for a selection, then writes raw summary statistics. A failed check or a null
        /// selection ends it with no output.
        /// </summary>
        private void NoNDs_Raw_Statistics()
        {
            // The check runs before any dialog, so a sheet that fails it never reaches the
            // selection form.
            if (Verify_Worksheet() == false)
            {
                return;
            }

            // The form kind and GUI type are passed together; the log variant below differs only
            // in the GUI type and in the Formatter method it calls.
            ISelectedData sd = InvokeVariableSelectionQUI(Worksheet.SELECTION_FORM.VAR_SELECT_NO_NDS_FORM, GUITYPE.SUMMARY_STATS_FULL_RAW);

            if (sd != null)
            {
                // A fresh Formatter is built for each run, bound to the shared data layer and to
                // the file name current at this moment, which can differ from the opening path
                // after Save As.
                Formatter f = new Formatter(dal, wioh.FileName);

                f.Summary_Stats_No_NDs_Raw(sd);
            }
        }

        /// <summary>
        /// Stats -> Summary Stats_ (Full, Non-detects, no UCL)  -> log Data - No NDs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void statsLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // No NDs + Log

            NoNDs_Log_Statistics();
        }

        private void statsNoNDsLogToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // No NDs + Log

            NoNDs_Log_Statistics();

        }

        /// <summary>
        /// Log-data counterpart of NoNDs_Raw_Statistics, shared by two menu entries in the same
        /// way, with the same early exits.
        /// </summary>
        private void NoNDs_Log_Statistics()
        {
            if (Verify_Worksheet() == false)
            {
                return;
            }

            // Same no-NDs selection form as the raw path, but with the full-log GUI type; a null
            // result skips the Formatter.
            ISelectedData sd = InvokeVariableSelectionQUI(Worksheet.SELECTION_FORM.VAR_SELECT_NO_NDS_FORM, GUITYPE.SUMMARY_STATS_FULL_LOG);
            if (sd != null)
            {
                Formatter f = new Formatter(dal, wioh.FileName);
                f.Summary_Stats_No_NDs_Log(sd);
            }

        }


        /// <summary>
        /// Stats -> Summary Stats_ (Full, Non-detects, no UCL)  -> Raw Data  -> For Raw Data -- With NDS
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void statsWNDsRawToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With Nds + Raw

            if (Verify_Worksheet() == false)
            {
                return;
            }

            // Pairs the with-NDs selection form with the with-NDs raw GUI type. The steps are
            // otherwise the same as in the no-NDs handlers: check, select, and format only when
            // the result is not null.
            ISelectedData sd = InvokeVariableSelectionQUI(Worksheet.SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.SUMMARY_STATS_WNDS_RAW);

            if (sd != null)
            {
                Formatter f = new Formatter(dal, wioh.FileName);

                f.Summary_Stats_wNDs_Raw(sd);
            }

        }

        /// <summary>
        /// Stats -> Summary Stats_ (Full, Non-detects, no UCL)  -> log Data  -> For log Data -- With NDS
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void statsWNDSLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With Nds + Log

            if (Verify_Worksheet() == false)
            {
                return;
            }

            // Same as the raw with-NDs handler except for the log GUI type and the call to
            // Summary_Stats_wNDs_Log.
            ISelectedData sd = InvokeVariableSelectionQUI(Worksheet.SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.SUMMARY_STATS_WNDS_LOG);

            if (sd != null)
            {
                Formatter f = new Formatter(dal, wioh.FileName);

                f.Summary_Stats_wNDs_Log(sd);
            }
        }

        //
        // Estimate Mean Sample Size
        //
        private void estimateMeanToolStripMenuItemFix_Click(object sender, EventArgs e)
        {
            // Sample-size handlers skip Verify_Worksheet and never use the data layer or the file
            // name, so an empty or unchecked sheet does not stop them.
            GUIGenerator guiGenerator = GUIGenerator.CreateInstance();

            // The cancel flag below is read only after CreateGUI returns. The cast unboxes the
            // table entry, so the entry must hold a bool: a null entry throws
            // NullReferenceException and any other type throws InvalidCastException.
            guiGenerator.CreateGUI(GUITYPE.SAMPLE_SIZES_ESTIMATE_MEAN);


            // Check for User CANCELED
            if ((bool)varValTable[VAR.b_SAMPLE_SIZES_ESTIMATE_MEAN_CANCELED])
            {
                LogMessage.LogInformation("Sample Sise for Estimated Mean canceled by User!");
                return;
            }

            FormatNumberSamples fns = new FormatNumberSamples();
            // Reached only when the cancel flag is false; FormatNumberSamples is created without
            // any reference to this worksheet's grid or data layer.
            fns.Sample_Size_Estimate_Mean();

        }   // estimateMeanToolStripMenuItemFix_Click


        //
        // t-test
        //
        private void tTestToolStripMenuItemFix1sample_Click(object sender, EventArgs e)
        {
            GUIGenerator guiGenerator = GUIGenerator.CreateInstance();

            // Same pattern as the mean estimate, with the one-sample t-test GUI type; the flag
            // read below must be the one paired with this GUI type.
            guiGenerator.CreateGUI(GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST);


            // Check for User CANCELED
            if ((bool)varValTable[VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_CANCELED])
            {
                LogMessage.LogInformation("Sample Sise for Single Sided Hypothesis t Test canceled by User!");
                return;
            }


            FormatNumberSamples fns = new FormatNumberSamples();
            // Runs only after the one-sample t-test flag has been checked and found false.
            fns.Sample_Size_Hypothesis_Tests_SST_T_Test();

        }   // tTestToolStripMenuItemFix1sample_Click


        //
        // proportion
        //
        private void proportionToolStripMenuItemFix_Click(object sender, EventArgs e)
        {
            GUIGenerator guiGenerator = GUIGenerator.CreateInstance();
            // One-sample proportion dialog. Its own CANCELED flag is checked next, and a true
            // value logs and returns before any computation.
            guiGenerator.CreateGUI(GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION);


            // Check for User CANCELED
            if ((bool)varValTable[VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_CANCELED])
            {
                LogMessage.LogInformation("Sample Sise for Single Sided Hypothesis Proportion Test canceled by User!");
                return;
            }

            FormatNumberSamples fns = new FormatNumberSamples();
            // Reached only when the proportion dialog's flag is false.
            fns.Sample_Size_Hypothesis_Tests_SST_Proportion();

        }   // proportionToolStripMenuItemFix_Click


        //
        // sign test
        //
        private void signTestToolStripMenuItemFix_Click(object sender, EventArgs e)
        {
            GUIGenerator guiGenerator = GUIGenerator.CreateInstance();
            // Sign test dialog, following the same show, check flag, then compute order as the
            // other sample-size entries.
            guiGenerator.CreateGUI(GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST);


            // Check for User CANCELED
            if ((bool)varValTable[VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST_CANCELED])
            {
                LogMessage.LogInformation("Sample Sise for Single Sided Hypothesis Sign Test canceled by User!");
                return;
            }

            FormatNumberSamples fns = new FormatNumberSamples();
            // Sign test sample size, computed only after its flag has been checked and found
            // false.
            fns.Sample_Size_Hypothesis_Tests_SST_Sign_Test();

        }   // signTestToolStripMenuItemFix_Click


        //
        // wilcoxon signed rank test
        //
        private void wilcoxonSignedRankToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GUIGenerator guiGenerator = GUIGenerator.CreateInstance();
            // Wilcoxon signed rank dialog; like the others it is shown before its cancel flag is
            // read, so the flag can reflect this run.
            guiGenerator.CreateGUI(GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST);


            // Check for User CANCELED
            if ((bool)varValTable[VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST_CANCELED])
            {
                LogMessage.LogInformation("Sample Sise for Single Sided Hypothesis WSR Test canceled by User!");
                return;
            }

            FormatNumberSamples fns = new FormatNumberSamples();
            // Computes the signed rank sample size only when the flag is false.
            fns.Sample_Size_Hypothesis_Tests_SST_WSR_Test();

        }   // wilcoxonSignedRankToolStripMenuItem_Click


        //
        // 2SampleT-Test
        //
        private void tTestToolStripMenuItemFix2sample_Click(object sender, EventArgs e)
        {
            GUIGenerator guiGenerator = GUIGenerator.CreateInstance();
            // Two-sample t-test dialog, which has its own GUI type and its own CANCELED flag,
            // separate from the one-sample t-test entry.
            guiGenerator.CreateGUI(GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST);


            // Check for User CANCELED
            if ((bool)varValTable[VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST_CANCELED])
            {
                LogMessage.LogInformation("Sample Sise for Two Sided Hypothesis t Test canceled by User!");
                return;
            }

            FormatNumberSamples fns = new FormatNumberSamples();
            // Two-sample t-test sample size, reached only when its flag is false.
            fns.Sample_Size_Hypothesis_Tests_2ST_T_Test();

        }   // tTestToolStripMenuItemFix2sample_Click


        //
        // Wilcoxon-Mann-Whitney
        //
        private void wilcoxonMannWhitneyToolStripMenuItemFix_Click(object sender, EventArgs e)
        {
            GUIGenerator guiGenerator = GUIGenerator.CreateInstance();
            // Wilcoxon-Mann-Whitney dialog, the last of the sample-size entries, using the same
            // flag-guarded order.
            guiGenerator.CreateGUI(GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST);


            // Check for User CANCELED
            if ((bool)varValTable[VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_CANCELED])
            {
                LogMessage.LogInformation("Sample Sise for Two Sided Hypothesis Wilcoxon-Mann-Whitney Test canceled by User!");
                return;
            }

            FormatNumberSamples fns = new FormatNumberSamples();
            // Reached only when the Wilcoxon-Mann-Whitney flag is false; like the other
            // sample-size calls it is given no worksheet data.
            fns.Sample_Size_Hypothesis_Tests_2ST_WMW_Test();

        }   // wilcoxonMannWhitneyToolStripMenuItemFix_Click

    } // Worksheet

} // LorriRa
