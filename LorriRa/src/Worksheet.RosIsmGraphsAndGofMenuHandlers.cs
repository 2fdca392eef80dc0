/*
 * Menu click handlers for the worksheet window that start sample-size, ROS, BIS, graph, outlier,
 * normal-quantile and goodness-of-fit runs. Most handlers follow the same path. Verify_Worksheet
 * guards the worksheet, then InvokeVariableSelectionQUI opens a selection form chosen by a
 * SELECTION_FORM value and a GUITYPE tag. A non-null selection goes to a new Formatter built from
 * the shared data layer dal and the file name held by wioh. Many menu entries come in pairs that
 * call one private helper, so both entries run the same flow. A few handlers skip the form and
 * write computed columns straight into the worksheet through dal, checking each header with
 * isValidColumnName first and setting wioh.isModified only after a column is actually added.
 */
using System.Windows.Forms;

namespace LorriRa
{
    // ReSharper disable once CheckNamespace
    public partial class Worksheet
    {
        #region 'Sample Size' Forms Code
        /// <summary>
        /// Opens the acceptance sample-size dialog and then reads its cancel flag from varValTable.
        /// The flag is read only after CreateGUI returns, so it reflects this dialog's outcome. The
        /// entry must hold a boxed bool by then, because the unboxing cast throws for null or any
        /// other type. Unlike the other handlers here, this one has no Verify_Worksheet check and
        /// no variable selection.
        /// </summary>
        private void acceptanceSamplingToolStripMenuItemFix_Click(object sender, System.EventArgs e)
        {
            GUIGenerator.CreateInstance().CreateGUI(GUITYPE.SAMPLE_SIZES_ACCEPTANCE);
            if ((bool)varValTable[VAR.b_SAMPLE_SIZES_ACCEPTANCE_CANCELED])
            {
                // User Canceled
                LogMessage.LogInformation("Sample Sise for Discrete Samples canceled by User!");
                // A canceled dialog ends the click with only this log line, and
                // FormatNumberSamples is never created.
                return;
            }
            FormatNumberSamples Fmtr = new FormatNumberSamples();
            // Sample_Size_Acceptance_Sampling takes no arguments, so nothing from this handler is
            // passed to it directly.
            Fmtr.Sample_Size_Acceptance_Sampling();
        }
        #endregion

        #region 'ROS' related
        /// <summary>
        /// Standard handler shape. If Verify_Worksheet fails, the click ends without showing any
        /// form. Otherwise the with-NDs selection form opens tagged GUITYPE.NROS, and only a
        /// non-null selection reaches Formatter.Normal_ROS. The ROS calls also pass this worksheet
        /// as their last argument, which the BIS and graph calls below do not receive.
        /// </summary>
        private void rosNormalToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.NROS);
            // A null selection ends the click with no output and no log message.
            if (Selected != null)
            {
                // A fresh Formatter is built for every run from dal and the current file name, so
                // no Formatter instance is reused between clicks.
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.Normal_ROS(Selected, this);
            }
        }

        /// <summary>
        /// Same flow as the normal ROS handler, but the form is tagged GUITYPE.GROS and the
        /// selection goes to the two-argument Gamma_ROS overload.
        /// </summary>
        private void rosGammaToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.GROS);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.Gamma_ROS(Selected, this);
            }
        }

        /// <summary>
        /// Uses the four-argument Gamma_ROS overload with false, true. Its only difference from the
        /// _star handler below is that first boolean. The form is opened with GUITYPE.NONE rather
        /// than the GROS tag used by the plain gamma handler.
        /// </summary>
        private void _hatToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.NONE);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                // Argument order is selection, two booleans, then this worksheet; for this entry
                // the booleans are (false, true).
                Fmtr.Gamma_ROS(Selected, false, true, this);
            }
        }

        /// <summary>
        /// Same as the _hat handler except that the first boolean passed to Gamma_ROS is true.
        /// Setting both entries to the same pair would make the two menu items produce the same
        /// run.
        /// </summary>
        private void _starToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.NONE);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.Gamma_ROS(Selected, true, true, this);
            }
        }

        /// <summary>
        /// Lognormal counterpart of the ROS handlers, tagged GUITYPE.LnROS and routed to
        /// Lognormal_ROS with this worksheet as the last argument.
        /// </summary>
        private void rosLognormalToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.LnROS);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.Lognormal_ROS(Selected, this);
            }
        }
        #endregion

        #region 'BIS' related
        /// <summary>
        /// Each BIS handler uses its own SELECTION_FORM value instead of the general no-NDs or
        /// with-NDs forms, and passes only the selection to the formatter. This one pairs
        /// VAR_BIS_NO_NDS_FORM with GUITYPE.BIS_NO_NDS and calls BIS_No_NDs.
        /// </summary>
        private void noNDsBISToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_BIS_NO_NDS_FORM, GUITYPE.BIS_NO_NDS);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.BIS_No_NDs(Selected);
            }
        }

        /// <summary>
        /// Merge variant. It uses its own merge form with GUITYPE.NONE and feeds BIS_Merge_No_NDs.
        /// Only the non-merge handler above carries a BIS GUI type.
        /// </summary>
        private void noNDsMergeBISToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_BIS_MERGE_NO_NDS_FORM, GUITYPE.NONE);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.BIS_Merge_No_NDs(Selected);
            }
        }

        /// <summary>
        /// With-NDs BIS run, pairing VAR_BIS_WITH_NDS_FORM with GUITYPE.BIS_WITH_NDS and calling
        /// BIS_With_NDs.
        /// </summary>
        private void wNDsBISToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_BIS_WITH_NDS_FORM, GUITYPE.BIS_WITH_NDS);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.BIS_With_NDs(Selected);
            }
        }

        /// <summary>
        /// Merge counterpart of the with-NDs BIS run, again opened with GUITYPE.NONE and routed to
        /// BIS_Merge_With_NDs.
        /// </summary>
        private void wNDsMergeBISToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_BIS_MERGE_WITH_NDS_FORM, GUITYPE.NONE);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.BIS_Merge_With_NDs(Selected);
            }
        }

        /// <summary>
        /// Copies up to three arrays held in static fields of ProLib.BIS into worksheet columns
        /// named BIS_Full_Data, BIS_WNDS_Data and D_BIS_WNDS_Data. It does not call
        /// Verify_Worksheet, and it reads whatever those fields hold at click time, since nothing
        /// here fills them. Each block stands alone: a null array is skipped with no message, and a
        /// refused header logs a warning without stopping the blocks after it.
        /// </summary>
        private void lorvetiaSaveToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            string Column_Header = "BIS_Full_Data";
            // The local holds a reference to the static array, not a separate copy of its
            // elements.
            double[] BIS_Full_Data_Copy = ProLib.BIS.BIS_Full_Data;
            if (BIS_Full_Data_Copy != null)
            {
                // Any false result from isValidColumnName is logged as the name already existing.
                // A refused header skips only this array.
                if (dal.isValidColumnName(Column_Header))
                {
                    dal.AddColumn(Column_Header, BIS_Full_Data_Copy);
                    LogMessage.LogInformation("Wrote full BIS Data to current Worksheet!");
                    // isModified is set only after a column is added, so a click that meets only
                    // null arrays or refused headers never sets it.
                    wioh.isModified = true;
                }
                else
                {
                    LogMessage.LogWarning(Column_Header + " already exists in this worksheet!");
                }
            }

            // The header variable is reassigned before each block's check, so every block uses its
            // own column name whatever order the blocks run in.
            Column_Header = "BIS_WNDS_Data";
            double[] BIS_WNDS_Data = ProLib.BIS.BIS_WNDS_Data;
            if (BIS_WNDS_Data != null)
            {
                if (dal.isValidColumnName(Column_Header))
                {
                    dal.AddColumn(Column_Header, BIS_WNDS_Data);
                    LogMessage.LogInformation("Wrote WNDS BIS Data to current Worksheet!");
                    wioh.isModified = true;
                }
                else
                {
                    LogMessage.LogWarning(Column_Header + " already exists in this worksheet!");
                }
            }

            Column_Header = "D_BIS_WNDS_Data";
            // Third source is ProLib.BIS.BIS_WNDS_Detects, written under the D_ prefixed header
            // and logged as WNDS BIS Detects.
            double[] BisWnds = ProLib.BIS.BIS_WNDS_Detects;
            if (BisWnds != null)
            {
                if (dal.isValidColumnName(Column_Header))
                {
                    dal.AddColumn(Column_Header, BisWnds);
                    LogMessage.LogInformation("Wrote WNDS BIS Detects to current Worksheet!");
                    wioh.isModified = true;
                    // Success returns here, which ends the method just as falling through would,
                    // since nothing follows the warning below. The warning runs only when the
                    // header is refused.
                    return;
                }
                LogMessage.LogWarning(Column_Header + " already exists in this worksheet!");
            }
        }
        #endregion

        #region 'Graphical' related
        /// <summary>
        /// The Graph menu entry and the no-NDs box-plot entry both call NoNDsBoxPlot, so they open
        /// the same form and produce the same plot.
        /// </summary>
        private void graphBoxPlotToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            NoNDsBoxPlot();
        }

        private void noNDsBoxPlotToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            NoNDsBoxPlot();
        }

        /// <summary>
        /// Box plot without nondetects: the no-NDs form tagged GUITYPE.G_BOX_PLOT_FULL feeds
        /// Formatter.BoxPlot_NoNDs.
        /// </summary>
        private void NoNDsBoxPlot()
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM, GUITYPE.G_BOX_PLOT_FULL);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.BoxPlot_NoNDs(Selected);
            }
        }

        /// <summary>
        /// With-NDs box plot, using the with-NDs form with GUITYPE.G_BOX_PLOT_WND and BoxPlot_wNDs.
        /// The Graph menu entry above reaches only the no-NDs helper, not this one.
        /// </summary>
        private void wNDsBoxPlotToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.G_BOX_PLOT_WND);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.BoxPlot_wNDs(Selected);
            }
        }

        /// <summary>
        /// Multiple box plots use the same pairing: the Graph menu entry and the no-NDs entry both
        /// run NoNDsMultiBoxPlot.
        /// </summary>
        private void graphMultiBoxplotToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            NoNDsMultiBoxPlot();
        }

        private void noNDsMultiBoxplotsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            NoNDsMultiBoxPlot();
        }

        /// <summary>
        /// No-NDs form with GUITYPE.G_MBOX_PLOT_FULL, feeding Multiple_BoxPlot_NoNDs.
        /// </summary>
        private void NoNDsMultiBoxPlot()
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM, GUITYPE.G_MBOX_PLOT_FULL);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.Multiple_BoxPlot_NoNDs(Selected);
            }
        }

        /// <summary>
        /// With-NDs multiple box plots, tagged G_MBOX_PLOT_WND and routed to Multiple_BoxPlot_wNDs.
        /// </summary>
        private void wNDsMultiBoxplotsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.G_MBOX_PLOT_WND);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.Multiple_BoxPlot_wNDs(Selected);
            }
        }

        /// <summary>
        /// The Graph histogram entry and the no-NDs histogram entry share NoNDsHistogram.
        /// </summary>
        private void graphHistogramtoolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            NoNDsHistogram();
        }

        private void noNDsHistogramToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            NoNDsHistogram();
        }

        /// <summary>
        /// No-NDs form tagged GUITYPE.G_HISTOGRAM_FULL, feeding Histograms_NoNDs.
        /// </summary>
        private void NoNDsHistogram()
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM, GUITYPE.G_HISTOGRAM_FULL);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.Histograms_NoNDs(Selected);
            }
        }

        /// <summary>
        /// Runs the same steps as NoNDsHistogram, with the same form, the same GUI type and the
        /// same formatter call.
        /// </summary>
        private void _NoNDsHistogram()
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM, GUITYPE.G_HISTOGRAM_FULL);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.Histograms_NoNDs(Selected);
            }
        }

        /// <summary>
        /// With-NDs histogram, using the with-NDs form with GUITYPE.G_HISTOGRAM_WND and
        /// Histograms_wNDs.
        /// </summary>
        private void wNDsHistogramToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.G_HISTOGRAM_WND);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.Histograms_wNDs(Selected);
            }
        }

        /// <summary>
        /// The Graph entry and the full multi-histogram entry both run NoNDsMultiHistogram.
        /// </summary>
        private void graphMultiHistogramToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            NoNDsMultiHistogram();
        }

        private void fullMultiHistogramToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            NoNDsMultiHistogram();
        }

        /// <summary>
        /// Unlike the single no-NDs histogram, this multi-histogram form opens with GUITYPE.NONE
        /// before Multiple_Histograms_NoNDs runs.
        /// </summary>
        private void NoNDsMultiHistogram()
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM, GUITYPE.NONE);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.Multiple_Histograms_NoNDs(Selected);
            }
        }

        /// <summary>
        /// With-NDs multiple histograms. This is the only multi-histogram path tagged with a GUI
        /// type, G_M_HISTOGRAM_WND.
        /// </summary>
        private void withNDsMultiHistogramToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM,
                GUITYPE.G_M_HISTOGRAM_WND);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.Multiple_Histograms_wNDs(Selected);
            }
        }

        /// <summary>
        /// The Graph QQ entry and the no-NDs QQ entry share NoNDsQQ_Plot.
        /// </summary>
        private void graphsQQPlotsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            NoNDsQQ_Plot();
        }

        private void noNDsQQPlotsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            NoNDsQQ_Plot();
        }

        /// <summary>
        /// No-NDs form tagged GUITYPE.G_QQ_PLOT_FULL, feeding QQ_Plot_NoNDs.
        /// </summary>
        private void NoNDsQQ_Plot()
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM, GUITYPE.G_QQ_PLOT_FULL);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.QQ_Plot_NoNDs(Selected);
            }
        }

        /// <summary>
        /// With-NDs QQ plot, using GUITYPE.G_QQ_PLOT_WND and QQ_Plot_wNDs.
        /// </summary>
        private void wNDsQQPlotsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.G_QQ_PLOT_WND);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.QQ_Plot_wNDs(Selected);
            }
        }

        /// <summary>
        /// Both multiple-QQ entries for full data run NoNDsMQQ_Plot.
        /// </summary>
        private void graphMultipleQQPlotsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            NoNDsMQQ_Plot();
        }

        private void noNDsMultiQQ_PlotsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            NoNDsMQQ_Plot();
        }

        /// <summary>
        /// The no-NDs multi-QQ form is opened with GUITYPE.NONE, while its with-NDs counterpart
        /// below uses G_MQQ_PLOT_WND.
        /// </summary>
        private void NoNDsMQQ_Plot()
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM, GUITYPE.NONE);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.Multi_QQ_Plot_NoNDs(Selected);
            }
        }

        /// <summary>
        /// With-NDs multiple QQ plots, routed to Multi_QQ_Plot_wNDs.
        /// </summary>
        private void wNDsMultiQQ_PlotsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.G_MQQ_PLOT_WND);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.Multi_QQ_Plot_wNDs(Selected);
            }
        }
        #endregion
        #region 'Normal Test' related
        /// <summary>
        /// Writes reference columns of normal quantiles for sample sizes 1 through 99, one column
        /// per size, headed from 'n = 1 Normal Quantiles' to 'n = 99 Normal Quantiles'. It uses no
        /// Verify_Worksheet check and no selection form. Apart from the hand-made first column, all
        /// values come from ProLib.GOF.
        /// </summary>
        private void quantiilesToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Size 1 is built here as a single-element array holding 0.0 rather than from
            // get_Full_QQ_Normal_X_Array, and the loop below starts at 2.
            const int col_n = 1;
            string Column_Header = "n = " + col_n + " Normal Quantiles";
            double[] Normal_Quantiles = new double[col_n] { 0.0 };
            // As in the BIS writer, a false result from isValidColumnName is logged as an existing
            // header, and only an added column sets isModified.
            if (dal.isValidColumnName(Column_Header))
            {
                dal.AddColumn(Column_Header, Normal_Quantiles);
                LogMessage.LogInformation("Wrote " + Column_Header + " to current Worksheet!");
                wioh.isModified = true;
            }
            else
            {
                LogMessage.LogWarning(Column_Header + " already exists in this worksheet!");
            }

            // The bound is exclusive, so n runs from 2 to 99. That gives 98 generated columns, or
            // 99 with the n = 1 column. For n = 5 the header is 'n = 5 Normal Quantiles' and the
            // data is get_Full_QQ_Normal_X_Array(5).
            for (int n = 2; n < 100; n++)
            {
                Column_Header = "n = " + n + " Normal Quantiles";
                Normal_Quantiles = ProLib.GOF.get_Full_QQ_Normal_X_Array(n);
                // Each size is checked and written on its own, so a refused header skips only that
                // size and the loop moves on to the next.
                if (dal.isValidColumnName(Column_Header))
                {
                    dal.AddColumn(Column_Header, Normal_Quantiles);
                    LogMessage.LogInformation("Wrote " + Column_Header + " to current Worksheet!");
                    wioh.isModified = true;
                }
                else
                {
                    LogMessage.LogWarning(Column_Header + " already exists in this worksheet!");
                }
            }
        }
        #endregion

        #region 'Outlier Tests' related
        /// <summary>
        /// Writes a table for sample sizes 3 through 500: an 'n' column, the square root of the
        /// one-sided D2Max at p = 0.90 and p = 0.95, and tolerance K factors at 90% and 95%
        /// coverage. Each of the five columns has 498 rows, and row i stands for sample size i + 3.
        /// Every header is checked separately, and only a successful add sets isModified.
        /// </summary>
        private void bTVsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            const int col_n = 498;
            string hdr = "n";
            double[] vals = new double[col_n];
            for (int i = 0; i < col_n; i++)
            {
                // Row i holds n = i + 3, so row 0 holds 3 and row 497 holds 500.
                vals[i] = i + 3;
            }

            if (dal.isValidColumnName(hdr))
            {
                dal.AddColumn(hdr, vals);
                LogMessage.LogInformation("Wrote " + hdr + " to current Worksheet!");
                wioh.isModified = true;
            }
            else
            {
                LogMessage.LogWarning(hdr + " already exists in this worksheet!");
            }

            double p = 0.90;
            hdr = "90% D2Max";
            for (int i = 0; i < col_n; i++)
            {
                // The square root of calc_One_Sided_D2Max is stored, not the raw value. For row 0
                // this is Sqrt(calc_One_Sided_D2Max(3, 0.90)).
                vals[i] = System.Math.Sqrt(ProLib.UBS.calc_One_Sided_D2Max(i + 3, p));
            }

            if (dal.isValidColumnName(hdr))
            {
                dal.AddColumn(hdr, vals);
                LogMessage.LogInformation("Wrote " + hdr + " to current Worksheet!");
                wioh.isModified = true;
            }
            else
            {
                LogMessage.LogWarning(hdr + " already exists in this worksheet!");
            }

            // p is set to 0.95 here and not changed again. The tolerance columns below reuse it as
            // the 95% level named in their headers.
            p = 0.95;
            hdr = "95% D2Max";
            for (int i = 0; i < col_n; i++)
            {
                vals[i] = System.Math.Sqrt(ProLib.UBS.calc_One_Sided_D2Max(i + 3, p));
            }

            if (dal.isValidColumnName(hdr))
            {
                dal.AddColumn(hdr, vals);
                LogMessage.LogInformation("Wrote " + hdr + " to current Worksheet!");
                wioh.isModified = true;
            }
            else
            {
                LogMessage.LogWarning(hdr + " already exists in this worksheet!");
            }

            // cov is the coverage argument. With p still 0.95, row 0 holds
            // calc_Tolerance_K_Factor(3, 0.90, 0.95). Moving the p assignment below these loops
            // would change these values while the headers stayed the same.
            double cov = 0.90;
            hdr = "90% Coverage 95% CC Tolerance K Factor";
            for (int i = 0; i < col_n; i++)
            {
                vals[i] = ProLib.Tol.calc_Tolerance_K_Factor(i + 3, cov, p);
            }

            if (dal.isValidColumnName(hdr))
            {
                dal.AddColumn(hdr, vals);
                LogMessage.LogInformation("Wrote " + hdr + " to current Worksheet!");
                wioh.isModified = true;
            }
            else
            {
                LogMessage.LogWarning(hdr + " already exists in this worksheet!");
            }

            // Only the coverage changes, to 0.95; p stays at 0.95, so row 0 holds
            // calc_Tolerance_K_Factor(3, 0.95, 0.95).
            cov = 0.95;
            hdr = "95% Coverage 95% CC Tolerance K Factor";
            for (int i = 0; i < col_n; i++)
            {
                vals[i] = ProLib.Tol.calc_Tolerance_K_Factor(i + 3, cov, p);
            }

            if (dal.isValidColumnName(hdr))
            {
                dal.AddColumn(hdr, vals);
                LogMessage.LogInformation("Wrote " + hdr + " to current Worksheet!");
                wioh.isModified = true;
            }
            else
            {
                LogMessage.LogWarning(hdr + " already exists in this worksheet!");
            }
        }
        #endregion

        /// <summary>
        /// Both outlier-test menu entries for data without nondetects run OutlierTestNoNDs.
        /// </summary>
        private void testOtNoNdComputeToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            OutlierTestNoNDs();
        }

        private void outlierTestComputeToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            OutlierTestNoNDs();
        }

        /// <summary>
        /// Outlier test on full data: the no-NDs form tagged GUITYPE.OUTLIER_TEST_FULL feeds
        /// Formatter.OutlierTestNoNDs.
        /// </summary>
        private void OutlierTestNoNDs()
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM,
                GUITYPE.OUTLIER_TEST_FULL);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.OutlierTestNoNDs(Selected);
            }
        }

        /// <summary>
        /// With-NDs outlier test tagged OUTLIER_TEST_WND_ExcludeNDs and routed to
        /// OutlierTestWNDsExcludedNDs. Its GUI type and formatter call set it apart from the DL2
        /// handler below.
        /// </summary>
        private void testOtWNDsExcludeNDsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            // The formatter reads the detect columns, so the With-NDs form is used.
            ISelectedData Selected =
                InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.OUTLIER_TEST_WND_ExcludeNDs);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.OutlierTestWNDsExcludedNDs(Selected);
            }
        }

        /// <summary>
        /// Uses the same form as the handler above, but with GUITYPE.OUTLIER_TEST_WND_DL2, routed
        /// to OutlierTestWNDsDL2.
        /// </summary>
        private void testOtWNDsDL2ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            // The formatter reads the detect columns, so the With-NDs form is used.
            ISelectedData Selected =
                InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.OUTLIER_TEST_WND_DL2);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.OutlierTestWNDsDL2(Selected);
            }
        }

        #region 'GOF' code region
        /// <summary>
        /// Goodness-of-fit entries for data without nondetects come in pairs of menu items, each
        /// pair sharing one helper for normal, gamma, lognormal or statistics.
        /// </summary>
        private void gofNoNdNormalToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            GOF_No_NDs_Normal();
        }

        private void gofNormalToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            GOF_No_NDs_Normal();
        }

        /// <summary>
        /// Normal GOF on full data: the no-NDs form with GUITYPE.GOF_FULL_Normal, then
        /// Formatter.GOF_No_NDs_Normal.
        /// </summary>
        private void GOF_No_NDs_Normal()
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM, GUITYPE.GOF_FULL_Normal);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_No_NDs_Normal(Selected);
            }
        }

        private void gofNoNdGammaToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            GOF_No_NDs_Gamma();
        }

        private void gofGammaToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            GOF_No_NDs_Gamma();
        }

        /// <summary>
        /// Gamma GOF on full data, tagged GOF_FULL_Gamma and routed to GOF_No_NDs_Gamma.
        /// </summary>
        private void GOF_No_NDs_Gamma()
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM, GUITYPE.GOF_FULL_Gamma);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_No_NDs_Gamma(Selected);
            }
        }

        private void gofNoNdLognormalToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            GOF_No_NDs_Lognormal();
        }

        private void gofLognormalToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            GOF_No_NDs_Lognormal();
        }

        /// <summary>
        /// Lognormal GOF on full data, tagged GOF_FULL_Lognormal and routed to
        /// GOF_No_NDs_Lognormal.
        /// </summary>
        private void GOF_No_NDs_Lognormal()
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM, GUITYPE.GOF_FULL_Lognormal);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_No_NDs_Lognormal(Selected);
            }
        }

        private void gofNoNdStatToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            GOF_No_NDs_Statistics();
        }

        private void gofStatToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            GOF_No_NDs_Statistics();
        }

        /// <summary>
        /// Statistics run on full data, tagged GOF_STATS_FULL and routed to GOF_No_NDs_Statistics.
        /// </summary>
        private void GOF_No_NDs_Statistics()
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_NO_NDS_FORM, GUITYPE.GOF_STATS_FULL);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_No_NDs_Statistics(Selected);
            }
        }

        /// <summary>
        /// All the with-NDs GOF handlers from here on open the with-NDs form and differ only in the
        /// GUITYPE tag and the Formatter method. Nothing here checks that the two match, so each
        /// handler's tag and method must be kept to the same group and distribution. This one pairs
        /// GOF_WND_EXCLUDE_NDS_Normal with GOF_Exclude_NDs_Normal.
        /// </summary>
        private void gofWNDsXNDsNormalToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.GOF_WND_EXCLUDE_NDS_Normal);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_Exclude_NDs_Normal(Selected);
            }
        }

        /// <summary>
        /// Exclude-NDs gamma, pairing GOF_WND_EXCLUDE_NDS_Gamma with GOF_Exclude_NDs_Gamma.
        /// </summary>
        private void gofWNDsXNDsGammaToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.GOF_WND_EXCLUDE_NDS_Gamma);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_Exclude_NDs_Gamma(Selected);
            }
        }

        /// <summary>
        /// Exclude-NDs lognormal, pairing GOF_WND_EXCLUDE_NDS_Lognormal with
        /// GOF_Exclude_NDs_Lognormal.
        /// </summary>
        private void gofWNDsXNDsLogToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected =
                InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.GOF_WND_EXCLUDE_NDS_Lognormal);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_Exclude_NDs_Lognormal(Selected);
            }
        }

        /// <summary>
        /// Start of the normal-ROS group: these three handlers pair GOF_WND_NROS_ tags with
        /// GOF_Normal_ROS_ methods for normal, gamma and lognormal, in that order.
        /// </summary>
        private void gofWNDsNormROSestNormalToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected =
                InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.GOF_WND_NROS_Normal);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_Normal_ROS_Normal(Selected);
            }
        }

        /// <summary>
        /// Normal-ROS group, gamma: GOF_WND_NROS_Gamma with GOF_Normal_ROS_Gamma.
        /// </summary>
        private void gofWNDsNormROSestGammaToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.GOF_WND_NROS_Gamma);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_Normal_ROS_Gamma(Selected);
            }
        }

        /// <summary>
        /// Normal-ROS group, lognormal: GOF_WND_NROS_Lognormal with GOF_Normal_ROS_Lognormal.
        /// </summary>
        private void gofWNDsNormROSestLogToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.GOF_WND_NROS_Lognormal);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_Normal_ROS_Lognormal(Selected);
            }
        }

        /// <summary>
        /// Start of the gamma-ROS group: GOF_WND_GROS_ tags with GOF_Gamma_ROS_ methods, beginning
        /// with normal.
        /// </summary>
        private void gofWNDsGammaROSestNormalToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.GOF_WND_GROS_Normal);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_Gamma_ROS_Normal(Selected);
            }
        }

        /// <summary>
        /// Gamma-ROS group, gamma: GOF_WND_GROS_Gamma with GOF_Gamma_ROS_Gamma.
        /// </summary>
        private void gofWNDsGammaROSestGammaToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.GOF_WND_GROS_Gamma);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_Gamma_ROS_Gamma(Selected);
            }
        }

        /// <summary>
        /// Gamma-ROS group, lognormal: GOF_WND_GROS_Lognormal with GOF_Gamma_ROS_Lognormal.
        /// </summary>
        private void gofWNDsGammaROSestLogToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected =
                InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.GOF_WND_GROS_Lognormal);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_Gamma_ROS_Lognormal(Selected);
            }
        }

        /// <summary>
        /// Start of the lognormal-ROS group: GOF_WND_LROS_ tags with GOF_Lognormal_ROS_ methods,
        /// beginning with normal.
        /// </summary>
        private void gofWNDsLogROSestNormalToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected =
                InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.GOF_WND_LROS_Normal);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_Lognormal_ROS_Normal(Selected);
            }
        }

        /// <summary>
        /// Lognormal-ROS group, gamma: GOF_WND_LROS_Gamma with GOF_Lognormal_ROS_Gamma.
        /// </summary>
        private void gofWNDsLogROSestGammaToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected =
                InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.GOF_WND_LROS_Gamma);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_Lognormal_ROS_Gamma(Selected);
            }
        }

        /// <summary>
        /// Lognormal-ROS group, lognormal: GOF_WND_LROS_Lognormal with GOF_Lognormal_ROS_Lognormal.
        /// </summary>
        private void gofWNDsLogROSestLogToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM,
                GUITYPE.GOF_WND_LROS_Lognormal);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_Lognormal_ROS_Lognormal(Selected);
            }
        }

        /// <summary>
        /// Although these handler names contain ROSest, the three pair GOF_WND_DL2_ tags with
        /// GOF_DL2_ methods. This first one runs the normal case.
        /// </summary>
        private void gofWNDsDL2ROSestNormalToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.GOF_WND_DL2_Normal);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_DL2_Normal(Selected);
            }
        }

        /// <summary>
        /// DL2 group, gamma: GOF_WND_DL2_Gamma with GOF_DL2_Gamma.
        /// </summary>
        private void gofWNDsDL2ROSestGammaToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.GOF_WND_DL2_Gamma);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_DL2_Gamma(Selected);
            }
        }

        /// <summary>
        /// DL2 group, lognormal: GOF_WND_DL2_Lognormal with GOF_DL2_Lognormal.
        /// </summary>
        private void gofWNDsDL2ROSestLogToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.GOF_WND_DL2_Lognormal);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_DL2_Lognormal(Selected);
            }
        }

        /// <summary>
        /// Start of the censored group, tagged GOF_WND_EXCLUDE_NDS_CENSORED_. The normal handler
        /// calls GOF_Censored_Normal, while the gamma and lognormal handlers call methods named
        /// GOF_WND_Censored_.
        /// </summary>
        private void gofWNDsExcludeNDsCensoredNormalToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected =
                InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM, GUITYPE.GOF_WND_EXCLUDE_NDS_CENSORED_Normal);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_Censored_Normal(Selected);
            }
        }

        /// <summary>
        /// Censored group, gamma: GOF_WND_EXCLUDE_NDS_CENSORED_Gamma with GOF_WND_Censored_Gamma.
        /// </summary>
        private void gofWNDsExcludeNDsCensoredGammaToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM,
                GUITYPE.GOF_WND_EXCLUDE_NDS_CENSORED_Gamma);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_WND_Censored_Gamma(Selected);
            }
        }

        /// <summary>
        /// Censored group, lognormal: GOF_WND_EXCLUDE_NDS_CENSORED_Lognormal with
        /// GOF_WND_Censored_Lognormal.
        /// </summary>
        private void gofWNDsExcludeNDsCensoredLognormalToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!Verify_Worksheet())
                return;
            // Launch Quantification Input Form
            ISelectedData Selected = InvokeVariableSelectionQUI(SELECTION_FORM.VAR_SELECT_WITH_NDS_FORM,
                GUITYPE.GOF_WND_EXCLUDE_NDS_CENSORED_Lognormal);
            if (Selected != null)
            {
                Formatter Fmtr = new Formatter(dal, wioh.FileName);
                Fmtr.GOF_WND_Censored_Lognormal(Selected);
            }
        }
        #endregion
    }
}
