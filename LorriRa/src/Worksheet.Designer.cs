namespace LorriRa
{
    partial class Worksheet
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip2 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutCtrlXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyCtrlCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteCtrlVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.headerNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generalStatisticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statsNoNdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statsNoNDRawToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statsNoNDsLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statsWNDsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statsWNDsRawToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statsWNDSLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statsRawToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statsLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imputedNDsUsingROSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rosNormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rosGammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rosLognormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemFix = new System.Windows.Forms.ToolStripMenuItem();
            this.estimateMeanToolStripMenuItemFix = new System.Windows.Forms.ToolStripMenuItem();
            this.hypothesisTestsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.singleSampleTestsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tTestToolStripMenuItemFix1sample = new System.Windows.Forms.ToolStripMenuItem();
            this.proportionToolStripMenuItemFix = new System.Windows.Forms.ToolStripMenuItem();
            this.signTestToolStripMenuItemFix = new System.Windows.Forms.ToolStripMenuItem();
            this.wilcoxonSignedRankToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.twoSampleTestsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tTestToolStripMenuItemFix2sample = new System.Windows.Forms.ToolStripMenuItem();
            this.wilcoxonMannWhitneyToolStripMenuItemFix = new System.Windows.Forms.ToolStripMenuItem();
            this.acceptanceSamplingToolStripMenuItemFix = new System.Windows.Forms.ToolStripMenuItem();
            this.bisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noNDsIBISToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noNDsMergeBISToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wNDsIBISToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wNDsMergeBISToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lorvetiaSaveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.graphsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.boxplotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noNDsBoxPlotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wNDsBoxPlotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.graphBoxPlotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multiBoxplotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noNDsMultiBoxplotsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wNDsMultiBoxplotsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.graphMultiBoxplotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.histogramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noNDsHistogramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wNDsHistogramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.graphHistogramtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multiHistogramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fullMultiHistogramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.withNDsMultiHistogramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.graphMultiHistogramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.qQPlotsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noNDsQQPlotsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wNDsQQPlotsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.graphsQQPlotsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multiQQPlotsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noNDsMultiQQ_PlotsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wNDsMultiQQ_PlotsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.graphMultipleQQPlotsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.forLorvetiaOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quantiilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bTVsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.outlierTestsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.outlierTestComputeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testOtNoNdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testOtNoNdComputeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testOtWNDsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testOtWNDsExcludeNDsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testOtWNDsDL2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.goodnessofFitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofFullToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofNoNdNormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofNoNdGammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofNoNdLognormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofNoNdStatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsExcludeNDsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsXNDsNormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsXNDsGammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsXNDsLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsNormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsNormROSestNormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsNormROSestGammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsNormROSestLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsGammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsGammaROSestNormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsGammaROSestGammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsGammaROSestLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsLognormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsLogROSestNormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsLogROSestGammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsLogROSestLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsDLover2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsDL2ROSestNormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsDL2ROSestGammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsDL2ROSestLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsExcludeNDsCensored = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsExcludeNDsCensoredNormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsExcludeNDsCensoredGammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsExcludeNDsCensoredLognormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofWNDsStatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofNormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofGammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofLognormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gofStatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sIngleSampleHypothesisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hsstNoNdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hsstNoNdtTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hsstNoNdProportionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hsstNoNd_SignTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hsstNoNdWSRToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hsstWNDsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hsstWNDsProportionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hsstWNDsSignTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hsstWNDsWSRToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hssttTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hsstProportionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hsstSignTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hsstWSRToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.twoSampleHypothesisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.htstQuantileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.htst_tTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.htstWMWToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.htstNoNdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.htstNoNdQuantileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.htstNoNdtTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.htstNoNdWMWToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.htstWNDsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.htstWNDsGehanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.htstWNDsQuantileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.taroneWareToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.htstWNDsWMWToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onewayANOVAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testsOnewayAnovaClassicalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testsOnewayAnovaNonparametricToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oLSRegressionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.trendAnalysisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mannKendallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.theilSenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timeSeriesPlotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timeSeriesDataOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timeSeriesEventDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backgroundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BackgroundNoNdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BTVsNoNdNormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BTVsNoNdGammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BTVsNoNdLognormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BTVsNoNdNonParametricToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BTVsNoNdAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BackgroundwNDsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BTVsWNDsNormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BTVsWNDsGammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BTVsWNDsLognormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BTVsWNDsNonParametricToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BTVsWNDsAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BTVsNormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BTVsGammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BTVsLognormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BTVsNonParametricToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BTVsAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uCLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UCLsNoNdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Full_UCLnormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Full_UCLgammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Full_UCL_lognormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Full_UCLnonParametricToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Full_UCLallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UCLsWNDsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wNDsUCLnormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wNDsUCLgammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wNDsUCLlognormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wNDsUCLnonParametricToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wNDsUCLallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NoNDsUCLsNormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NoNDsUCLsGammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NoNDsUCLsLognormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NoNDsUCLsNonParametricToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NoNDsUCLsAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fpSpread1 = new FarPoint.Win.Spread.FpSpread();
            this.fpSpread1_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.headerNameToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1_Sheet1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip2
            // 
            this.menuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.statsToolStripMenuItem,
            this.bisToolStripMenuItem,
            this.graphsToolStripMenuItem,
            this.testsToolStripMenuItem,
            this.backgroundToolStripMenuItem,
            this.uCLToolStripMenuItem});
            this.menuStrip2.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.menuStrip2.Location = new System.Drawing.Point(0, 0);
            this.menuStrip2.Name = "menuStrip2";
            this.menuStrip2.Padding = new System.Windows.Forms.Padding(5, 1, 0, 1);
            this.menuStrip2.ShowItemToolTips = true;
            this.menuStrip2.Size = new System.Drawing.Size(980, 26);
            this.menuStrip2.TabIndex = 0;
            this.menuStrip2.Text = "menuStrip1";
            this.menuStrip2.Visible = false;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeToolStripMenuItem,
            this.toolStripSeparator1,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator2,
            this.printToolStripMenuItem,
            this.printPreviewToolStripMenuItem});
            this.fileToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.fileToolStripMenuItem.MergeIndex = 0;
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(44, 24);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.closeToolStripMenuItem.MergeIndex = 3;
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(163, 24);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripSeparator1.MergeIndex = 4;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(160, 6);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.saveToolStripMenuItem.MergeIndex = 5;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(163, 24);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.saveAsToolStripMenuItem.MergeIndex = 6;
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(163, 24);
            this.saveAsToolStripMenuItem.Text = "Save As...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripSeparator2.MergeIndex = 7;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(160, 6);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.printToolStripMenuItem.MergeIndex = 8;
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Size = new System.Drawing.Size(163, 24);
            this.printToolStripMenuItem.Text = "Print";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // printPreviewToolStripMenuItem
            // 
            this.printPreviewToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.printPreviewToolStripMenuItem.MergeIndex = 9;
            this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
            this.printPreviewToolStripMenuItem.Size = new System.Drawing.Size(163, 24);
            this.printPreviewToolStripMenuItem.Text = "Print Preview";
            this.printPreviewToolStripMenuItem.Click += new System.EventHandler(this.printPreviewToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cutCtrlXToolStripMenuItem,
            this.copyCtrlCToolStripMenuItem,
            this.pasteCtrlVToolStripMenuItem,
            this.headerNameToolStripMenuItem});
            this.editToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.editToolStripMenuItem.MergeIndex = 50;
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(47, 24);
            this.editToolStripMenuItem.Text = "&Edit";
            // 
            // cutCtrlXToolStripMenuItem
            // 
            this.cutCtrlXToolStripMenuItem.Name = "cutCtrlXToolStripMenuItem";
            this.cutCtrlXToolStripMenuItem.Size = new System.Drawing.Size(171, 24);
            this.cutCtrlXToolStripMenuItem.Text = "Cut Ctrl+X";
            this.cutCtrlXToolStripMenuItem.Click += new System.EventHandler(this.cutCtrlXToolStripMenuItem_Click);
            // 
            // copyCtrlCToolStripMenuItem
            // 
            this.copyCtrlCToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.copyCtrlCToolStripMenuItem.MergeIndex = 52;
            this.copyCtrlCToolStripMenuItem.Name = "copyCtrlCToolStripMenuItem";
            this.copyCtrlCToolStripMenuItem.Size = new System.Drawing.Size(171, 24);
            this.copyCtrlCToolStripMenuItem.Text = "Copy  Ctrl+C";
            this.copyCtrlCToolStripMenuItem.Click += new System.EventHandler(this.copyCtrlCToolStripMenuItem_Click);
            // 
            // pasteCtrlVToolStripMenuItem
            // 
            this.pasteCtrlVToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.pasteCtrlVToolStripMenuItem.MergeIndex = 53;
            this.pasteCtrlVToolStripMenuItem.Name = "pasteCtrlVToolStripMenuItem";
            this.pasteCtrlVToolStripMenuItem.Size = new System.Drawing.Size(171, 24);
            this.pasteCtrlVToolStripMenuItem.Text = "Paste  Ctrl+V";
            this.pasteCtrlVToolStripMenuItem.Click += new System.EventHandler(this.pasteCtrlVToolStripMenuItem_Click);
            // 
            // headerNameToolStripMenuItem
            // 
            this.headerNameToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.headerNameToolStripMenuItem.MergeIndex = 55;
            this.headerNameToolStripMenuItem.Name = "headerNameToolStripMenuItem";
            this.headerNameToolStripMenuItem.Size = new System.Drawing.Size(171, 24);
            this.headerNameToolStripMenuItem.Text = "Header Name";
            this.headerNameToolStripMenuItem.Click += new System.EventHandler(this.headerNameToolStripMenuItem_Click);
            // 
            // statsToolStripMenuItem
            // 
            this.statsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.generalStatisticsToolStripMenuItem,
            this.imputedNDsUsingROSToolStripMenuItem,
            this.toolStripMenuItemFix});
            this.statsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.statsToolStripMenuItem.MergeIndex = 100;
            this.statsToolStripMenuItem.Name = "statsToolStripMenuItem";
            this.statsToolStripMenuItem.Size = new System.Drawing.Size(146, 24);
            this.statsToolStripMenuItem.Text = "&Stats/Sample Sizes";
            // 
            // generalStatisticsToolStripMenuItem
            // 
            this.generalStatisticsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statsNoNdToolStripMenuItem,
            this.statsWNDsToolStripMenuItem,
            this.statsRawToolStripMenuItem,
            this.statsLogToolStripMenuItem});
            this.generalStatisticsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.generalStatisticsToolStripMenuItem.MergeIndex = 0;
            this.generalStatisticsToolStripMenuItem.Name = "generalStatisticsToolStripMenuItem";
            this.generalStatisticsToolStripMenuItem.Size = new System.Drawing.Size(299, 24);
            this.generalStatisticsToolStripMenuItem.Text = "General Statistics";
            // 
            // statsNoNdToolStripMenuItem
            // 
            this.statsNoNdToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statsNoNDRawToolStripMenuItem,
            this.statsNoNDsLogToolStripMenuItem});
            this.statsNoNdToolStripMenuItem.MergeIndex = 104;
            this.statsNoNdToolStripMenuItem.Name = "statsNoNdToolStripMenuItem";
            this.statsNoNdToolStripMenuItem.Size = new System.Drawing.Size(193, 24);
            this.statsNoNdToolStripMenuItem.Text = "Full (w/o NDs)";
            // 
            // statsNoNDRawToolStripMenuItem
            // 
            this.statsNoNDRawToolStripMenuItem.MergeIndex = 105;
            this.statsNoNDRawToolStripMenuItem.Name = "statsNoNDRawToolStripMenuItem";
            this.statsNoNDRawToolStripMenuItem.Size = new System.Drawing.Size(193, 24);
            this.statsNoNDRawToolStripMenuItem.Text = "Raw Statistics";
            this.statsNoNDRawToolStripMenuItem.Click += new System.EventHandler(this.statsNoNDRawToolStripMenuItem_Click);
            // 
            // statsNoNDsLogToolStripMenuItem
            // 
            this.statsNoNDsLogToolStripMenuItem.MergeIndex = 106;
            this.statsNoNDsLogToolStripMenuItem.Name = "statsNoNDsLogToolStripMenuItem";
            this.statsNoNDsLogToolStripMenuItem.Size = new System.Drawing.Size(193, 24);
            this.statsNoNDsLogToolStripMenuItem.Text = "Log-Transformed";
            this.statsNoNDsLogToolStripMenuItem.Click += new System.EventHandler(this.statsNoNDsLogToolStripMenuItem_Click);
            // 
            // statsWNDsToolStripMenuItem
            // 
            this.statsWNDsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statsWNDsRawToolStripMenuItem,
            this.statsWNDSLogToolStripMenuItem});
            this.statsWNDsToolStripMenuItem.MergeIndex = 107;
            this.statsWNDsToolStripMenuItem.Name = "statsWNDsToolStripMenuItem";
            this.statsWNDsToolStripMenuItem.Size = new System.Drawing.Size(193, 24);
            this.statsWNDsToolStripMenuItem.Text = "With NDs";
            // 
            // statsWNDsRawToolStripMenuItem
            // 
            this.statsWNDsRawToolStripMenuItem.MergeIndex = 108;
            this.statsWNDsRawToolStripMenuItem.Name = "statsWNDsRawToolStripMenuItem";
            this.statsWNDsRawToolStripMenuItem.Size = new System.Drawing.Size(193, 24);
            this.statsWNDsRawToolStripMenuItem.Text = "Raw Statistics";
            this.statsWNDsRawToolStripMenuItem.Click += new System.EventHandler(this.statsWNDsRawToolStripMenuItem_Click);
            // 
            // statsWNDSLogToolStripMenuItem
            // 
            this.statsWNDSLogToolStripMenuItem.MergeIndex = 109;
            this.statsWNDSLogToolStripMenuItem.Name = "statsWNDSLogToolStripMenuItem";
            this.statsWNDSLogToolStripMenuItem.Size = new System.Drawing.Size(193, 24);
            this.statsWNDSLogToolStripMenuItem.Text = "Log-Transformed";
            this.statsWNDSLogToolStripMenuItem.Click += new System.EventHandler(this.statsWNDSLogToolStripMenuItem_Click);
            // 
            // statsRawToolStripMenuItem
            // 
            this.statsRawToolStripMenuItem.MergeIndex = 102;
            this.statsRawToolStripMenuItem.Name = "statsRawToolStripMenuItem";
            this.statsRawToolStripMenuItem.Size = new System.Drawing.Size(193, 24);
            this.statsRawToolStripMenuItem.Text = "Raw Statistics";
            this.statsRawToolStripMenuItem.Click += new System.EventHandler(this.statsRawToolStripMenuItem_Click);
            // 
            // statsLogToolStripMenuItem
            // 
            this.statsLogToolStripMenuItem.MergeIndex = 103;
            this.statsLogToolStripMenuItem.Name = "statsLogToolStripMenuItem";
            this.statsLogToolStripMenuItem.Size = new System.Drawing.Size(193, 24);
            this.statsLogToolStripMenuItem.Text = "Log-Transformed";
            this.statsLogToolStripMenuItem.Click += new System.EventHandler(this.statsLogToolStripMenuItem_Click);
            // 
            // imputedNDsUsingROSToolStripMenuItem
            // 
            this.imputedNDsUsingROSToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rosNormalToolStripMenuItem,
            this.rosGammaToolStripMenuItem,
            this.rosLognormalToolStripMenuItem});
            this.imputedNDsUsingROSToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.imputedNDsUsingROSToolStripMenuItem.MergeIndex = 1;
            this.imputedNDsUsingROSToolStripMenuItem.Name = "imputedNDsUsingROSToolStripMenuItem";
            this.imputedNDsUsingROSToolStripMenuItem.Size = new System.Drawing.Size(299, 24);
            this.imputedNDsUsingROSToolStripMenuItem.Text = "Imputed NDs using ROS Methods";
            // 
            // rosNormalToolStripMenuItem
            // 
            this.rosNormalToolStripMenuItem.MergeIndex = 112;
            this.rosNormalToolStripMenuItem.Name = "rosNormalToolStripMenuItem";
            this.rosNormalToolStripMenuItem.Size = new System.Drawing.Size(182, 24);
            this.rosNormalToolStripMenuItem.Text = "Normal ROS";
            this.rosNormalToolStripMenuItem.Click += new System.EventHandler(this.rosNormalToolStripMenuItem_Click);
            // 
            // rosGammaToolStripMenuItem
            // 
            this.rosGammaToolStripMenuItem.MergeIndex = 114;
            this.rosGammaToolStripMenuItem.Name = "rosGammaToolStripMenuItem";
            this.rosGammaToolStripMenuItem.Size = new System.Drawing.Size(182, 24);
            this.rosGammaToolStripMenuItem.Text = "Gamma ROS";
            this.rosGammaToolStripMenuItem.Click += new System.EventHandler(this.rosGammaToolStripMenuItem_Click);
            // 
            // rosLognormalToolStripMenuItem
            // 
            this.rosLognormalToolStripMenuItem.MergeIndex = 116;
            this.rosLognormalToolStripMenuItem.Name = "rosLognormalToolStripMenuItem";
            this.rosLognormalToolStripMenuItem.Size = new System.Drawing.Size(182, 24);
            this.rosLognormalToolStripMenuItem.Text = "Lognormal ROS";
            this.rosLognormalToolStripMenuItem.Click += new System.EventHandler(this.rosLognormalToolStripMenuItem_Click);
            // 
            // toolStripMenuItemFix
            // 
            this.toolStripMenuItemFix.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.estimateMeanToolStripMenuItemFix,
            this.hypothesisTestsToolStripMenuItem,
            this.acceptanceSamplingToolStripMenuItemFix});
            this.toolStripMenuItemFix.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.toolStripMenuItemFix.Name = "toolStripMenuItemFix";
            this.toolStripMenuItemFix.Size = new System.Drawing.Size(299, 24);
            this.toolStripMenuItemFix.Text = "DQOs Based Sample Sizes";
            // 
            // estimateMeanToolStripMenuItemFix
            // 
            this.estimateMeanToolStripMenuItemFix.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.estimateMeanToolStripMenuItemFix.Name = "estimateMeanToolStripMenuItemFix";
            this.estimateMeanToolStripMenuItemFix.Size = new System.Drawing.Size(222, 24);
            this.estimateMeanToolStripMenuItemFix.Text = "Estimate Mean";
            this.estimateMeanToolStripMenuItemFix.Click += new System.EventHandler(this.estimateMeanToolStripMenuItemFix_Click);
            // 
            // hypothesisTestsToolStripMenuItem
            // 
            this.hypothesisTestsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.singleSampleTestsToolStripMenuItem,
            this.twoSampleTestsToolStripMenuItem});
            this.hypothesisTestsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.hypothesisTestsToolStripMenuItem.Name = "hypothesisTestsToolStripMenuItem";
            this.hypothesisTestsToolStripMenuItem.Size = new System.Drawing.Size(222, 24);
            this.hypothesisTestsToolStripMenuItem.Text = "Hypothesis Tests";
            // 
            // singleSampleTestsToolStripMenuItem
            // 
            this.singleSampleTestsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tTestToolStripMenuItemFix1sample,
            this.proportionToolStripMenuItemFix,
            this.signTestToolStripMenuItemFix,
            this.wilcoxonSignedRankToolStripMenuItem});
            this.singleSampleTestsToolStripMenuItem.Name = "singleSampleTestsToolStripMenuItem";
            this.singleSampleTestsToolStripMenuItem.Size = new System.Drawing.Size(210, 24);
            this.singleSampleTestsToolStripMenuItem.Text = "Single Sample Tests";
            // 
            // tTestToolStripMenuItemFix1sample
            // 
            this.tTestToolStripMenuItemFix1sample.Name = "tTestToolStripMenuItemFix1sample";
            this.tTestToolStripMenuItemFix1sample.Size = new System.Drawing.Size(226, 24);
            this.tTestToolStripMenuItemFix1sample.Text = "t Test";
            this.tTestToolStripMenuItemFix1sample.Click += new System.EventHandler(this.tTestToolStripMenuItemFix1sample_Click);
            // 
            // proportionToolStripMenuItemFix
            // 
            this.proportionToolStripMenuItemFix.Name = "proportionToolStripMenuItemFix";
            this.proportionToolStripMenuItemFix.Size = new System.Drawing.Size(226, 24);
            this.proportionToolStripMenuItemFix.Text = "Proportion";
            this.proportionToolStripMenuItemFix.Click += new System.EventHandler(this.proportionToolStripMenuItemFix_Click);
            // 
            // signTestToolStripMenuItemFix
            // 
            this.signTestToolStripMenuItemFix.Name = "signTestToolStripMenuItemFix";
            this.signTestToolStripMenuItemFix.Size = new System.Drawing.Size(226, 24);
            this.signTestToolStripMenuItemFix.Text = "Sign Test";
            this.signTestToolStripMenuItemFix.Click += new System.EventHandler(this.signTestToolStripMenuItemFix_Click);
            // 
            // wilcoxonSignedRankToolStripMenuItem
            // 
            this.wilcoxonSignedRankToolStripMenuItem.Name = "wilcoxonSignedRankToolStripMenuItem";
            this.wilcoxonSignedRankToolStripMenuItem.Size = new System.Drawing.Size(226, 24);
            this.wilcoxonSignedRankToolStripMenuItem.Text = "Wilcoxon Signed Rank";
            this.wilcoxonSignedRankToolStripMenuItem.Click += new System.EventHandler(this.wilcoxonSignedRankToolStripMenuItem_Click);
            // 
            // twoSampleTestsToolStripMenuItem
            // 
            this.twoSampleTestsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tTestToolStripMenuItemFix2sample,
            this.wilcoxonMannWhitneyToolStripMenuItemFix});
            this.twoSampleTestsToolStripMenuItem.Name = "twoSampleTestsToolStripMenuItem";
            this.twoSampleTestsToolStripMenuItem.Size = new System.Drawing.Size(210, 24);
            this.twoSampleTestsToolStripMenuItem.Text = "Two Sample Tests";
            // 
            // tTestToolStripMenuItemFix2sample
            // 
            this.tTestToolStripMenuItemFix2sample.Name = "tTestToolStripMenuItemFix2sample";
            this.tTestToolStripMenuItemFix2sample.Size = new System.Drawing.Size(243, 24);
            this.tTestToolStripMenuItemFix2sample.Text = "t Test";
            this.tTestToolStripMenuItemFix2sample.Click += new System.EventHandler(this.tTestToolStripMenuItemFix2sample_Click);
            // 
            // wilcoxonMannWhitneyToolStripMenuItemFix
            // 
            this.wilcoxonMannWhitneyToolStripMenuItemFix.Name = "wilcoxonMannWhitneyToolStripMenuItemFix";
            this.wilcoxonMannWhitneyToolStripMenuItemFix.Size = new System.Drawing.Size(243, 24);
            this.wilcoxonMannWhitneyToolStripMenuItemFix.Text = "Wilcoxon-Mann-Whitney";
            this.wilcoxonMannWhitneyToolStripMenuItemFix.Click += new System.EventHandler(this.wilcoxonMannWhitneyToolStripMenuItemFix_Click);
            // 
            // acceptanceSamplingToolStripMenuItemFix
            // 
            this.acceptanceSamplingToolStripMenuItemFix.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.acceptanceSamplingToolStripMenuItemFix.Name = "acceptanceSamplingToolStripMenuItemFix";
            this.acceptanceSamplingToolStripMenuItemFix.Size = new System.Drawing.Size(222, 24);
            this.acceptanceSamplingToolStripMenuItemFix.Text = "Acceptance Sampling";
            this.acceptanceSamplingToolStripMenuItemFix.Click += new System.EventHandler(this.acceptanceSamplingToolStripMenuItemFix_Click);
            // 
            // bisToolStripMenuItem
            // 
            this.bisToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noNDsIBISToolStripMenuItem,
            this.noNDsMergeBISToolStripMenuItem,
            this.wNDsIBISToolStripMenuItem,
            this.wNDsMergeBISToolStripMenuItem,
            this.lorvetiaSaveToolStripMenuItem});
            this.bisToolStripMenuItem.Enabled = false;
            this.bisToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.bisToolStripMenuItem.MergeIndex = 150;
            this.bisToolStripMenuItem.Name = "bisToolStripMenuItem";
            this.bisToolStripMenuItem.Size = new System.Drawing.Size(110, 24);
            this.bisToolStripMenuItem.Text = "&BIS Simulator";
            this.bisToolStripMenuItem.ToolTipText = "Module Simulates Background Incremental Samples (BIS) from the existing discrete " +
    "data, which can also be used in other modules of LorriRa";
            this.bisToolStripMenuItem.Visible = false;
            // 
            // noNDsIBISToolStripMenuItem
            // 
            this.noNDsIBISToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.noNDsIBISToolStripMenuItem.MergeIndex = 160;
            this.noNDsIBISToolStripMenuItem.Name = "noNDsIBISToolStripMenuItem";
            this.noNDsIBISToolStripMenuItem.Size = new System.Drawing.Size(297, 24);
            this.noNDsIBISToolStripMenuItem.Text = "BIS on data w/o NDs";
            this.noNDsIBISToolStripMenuItem.Click += new System.EventHandler(this.noNDsBISToolStripMenuItem_Click);
            // 
            // noNDsMergeBISToolStripMenuItem
            // 
            this.noNDsMergeBISToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.noNDsMergeBISToolStripMenuItem.MergeIndex = 170;
            this.noNDsMergeBISToolStripMenuItem.Name = "noNDsMergeBISToolStripMenuItem";
            this.noNDsMergeBISToolStripMenuItem.Size = new System.Drawing.Size(297, 24);
            this.noNDsMergeBISToolStripMenuItem.Text = "Merge with Existing BIS w/o NDs";
            this.noNDsMergeBISToolStripMenuItem.Click += new System.EventHandler(this.noNDsMergeBISToolStripMenuItem_Click);
            // 
            // wNDsIBISToolStripMenuItem
            // 
            this.wNDsIBISToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.wNDsIBISToolStripMenuItem.MergeIndex = 180;
            this.wNDsIBISToolStripMenuItem.Name = "wNDsIBISToolStripMenuItem";
            this.wNDsIBISToolStripMenuItem.Size = new System.Drawing.Size(297, 24);
            this.wNDsIBISToolStripMenuItem.Text = "IBIS on data with NDs";
            this.wNDsIBISToolStripMenuItem.Click += new System.EventHandler(this.wNDsBISToolStripMenuItem_Click);
            // 
            // wNDsMergeBISToolStripMenuItem
            // 
            this.wNDsMergeBISToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.wNDsMergeBISToolStripMenuItem.MergeIndex = 190;
            this.wNDsMergeBISToolStripMenuItem.Name = "wNDsMergeBISToolStripMenuItem";
            this.wNDsMergeBISToolStripMenuItem.Size = new System.Drawing.Size(297, 24);
            this.wNDsMergeBISToolStripMenuItem.Text = "Merge with Existing BIS with NDs";
            this.wNDsMergeBISToolStripMenuItem.Click += new System.EventHandler(this.wNDsMergeBISToolStripMenuItem_Click);
            // 
            // lorvetiaSaveToolStripMenuItem
            // 
            this.lorvetiaSaveToolStripMenuItem.Name = "lorvetiaSaveToolStripMenuItem";
            this.lorvetiaSaveToolStripMenuItem.Size = new System.Drawing.Size(297, 24);
            this.lorvetiaSaveToolStripMenuItem.Text = "Lorvetia Save";
            this.lorvetiaSaveToolStripMenuItem.Click += new System.EventHandler(this.lorvetiaSaveToolStripMenuItem_Click);
            // 
            // graphsToolStripMenuItem
            // 
            this.graphsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.boxplotToolStripMenuItem,
            this.graphBoxPlotToolStripMenuItem,
            this.multiBoxplotToolStripMenuItem,
            this.graphMultiBoxplotToolStripMenuItem,
            this.histogramToolStripMenuItem,
            this.graphHistogramtoolStripMenuItem,
            this.multiHistogramToolStripMenuItem,
            this.graphMultiHistogramToolStripMenuItem,
            this.qQPlotsToolStripMenuItem,
            this.graphsQQPlotsToolStripMenuItem,
            this.multiQQPlotsToolStripMenuItem,
            this.graphMultipleQQPlotsToolStripMenuItem,
            this.forLorvetiaOnlyToolStripMenuItem});
            this.graphsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.graphsToolStripMenuItem.MergeIndex = 200;
            this.graphsToolStripMenuItem.Name = "graphsToolStripMenuItem";
            this.graphsToolStripMenuItem.Size = new System.Drawing.Size(67, 24);
            this.graphsToolStripMenuItem.Text = "&Graphs";
            // 
            // boxplotToolStripMenuItem
            // 
            this.boxplotToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noNDsBoxPlotToolStripMenuItem,
            this.wNDsBoxPlotToolStripMenuItem});
            this.boxplotToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.boxplotToolStripMenuItem.MergeIndex = 203;
            this.boxplotToolStripMenuItem.Name = "boxplotToolStripMenuItem";
            this.boxplotToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.boxplotToolStripMenuItem.Text = "Box Plot";
            // 
            // noNDsBoxPlotToolStripMenuItem
            // 
            this.noNDsBoxPlotToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.noNDsBoxPlotToolStripMenuItem.MergeIndex = 204;
            this.noNDsBoxPlotToolStripMenuItem.Name = "noNDsBoxPlotToolStripMenuItem";
            this.noNDsBoxPlotToolStripMenuItem.Size = new System.Drawing.Size(173, 24);
            this.noNDsBoxPlotToolStripMenuItem.Text = "Full (w/o NDs)";
            this.noNDsBoxPlotToolStripMenuItem.Click += new System.EventHandler(this.noNDsBoxPlotToolStripMenuItem_Click);
            // 
            // wNDsBoxPlotToolStripMenuItem
            // 
            this.wNDsBoxPlotToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.wNDsBoxPlotToolStripMenuItem.MergeIndex = 205;
            this.wNDsBoxPlotToolStripMenuItem.Name = "wNDsBoxPlotToolStripMenuItem";
            this.wNDsBoxPlotToolStripMenuItem.Size = new System.Drawing.Size(173, 24);
            this.wNDsBoxPlotToolStripMenuItem.Text = "With NDs";
            this.wNDsBoxPlotToolStripMenuItem.Click += new System.EventHandler(this.wNDsBoxPlotToolStripMenuItem_Click);
            // 
            // graphBoxPlotToolStripMenuItem
            // 
            this.graphBoxPlotToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.graphBoxPlotToolStripMenuItem.MergeIndex = 202;
            this.graphBoxPlotToolStripMenuItem.Name = "graphBoxPlotToolStripMenuItem";
            this.graphBoxPlotToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.graphBoxPlotToolStripMenuItem.Text = "Box Plot";
            this.graphBoxPlotToolStripMenuItem.Click += new System.EventHandler(this.graphBoxPlotToolStripMenuItem_Click);
            // 
            // multiBoxplotToolStripMenuItem
            // 
            this.multiBoxplotToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noNDsMultiBoxplotsToolStripMenuItem,
            this.wNDsMultiBoxplotsToolStripMenuItem});
            this.multiBoxplotToolStripMenuItem.MergeIndex = 206;
            this.multiBoxplotToolStripMenuItem.Name = "multiBoxplotToolStripMenuItem";
            this.multiBoxplotToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.multiBoxplotToolStripMenuItem.Text = "Multiple Box Plots";
            // 
            // noNDsMultiBoxplotsToolStripMenuItem
            // 
            this.noNDsMultiBoxplotsToolStripMenuItem.MergeIndex = 207;
            this.noNDsMultiBoxplotsToolStripMenuItem.Name = "noNDsMultiBoxplotsToolStripMenuItem";
            this.noNDsMultiBoxplotsToolStripMenuItem.Size = new System.Drawing.Size(173, 24);
            this.noNDsMultiBoxplotsToolStripMenuItem.Text = "Full (w/o NDs)";
            this.noNDsMultiBoxplotsToolStripMenuItem.Click += new System.EventHandler(this.noNDsMultiBoxplotsToolStripMenuItem_Click);
            // 
            // wNDsMultiBoxplotsToolStripMenuItem
            // 
            this.wNDsMultiBoxplotsToolStripMenuItem.MergeIndex = 208;
            this.wNDsMultiBoxplotsToolStripMenuItem.Name = "wNDsMultiBoxplotsToolStripMenuItem";
            this.wNDsMultiBoxplotsToolStripMenuItem.Size = new System.Drawing.Size(173, 24);
            this.wNDsMultiBoxplotsToolStripMenuItem.Text = "With NDs";
            this.wNDsMultiBoxplotsToolStripMenuItem.Click += new System.EventHandler(this.wNDsMultiBoxplotsToolStripMenuItem_Click);
            // 
            // graphMultiBoxplotToolStripMenuItem
            // 
            this.graphMultiBoxplotToolStripMenuItem.MergeIndex = 209;
            this.graphMultiBoxplotToolStripMenuItem.Name = "graphMultiBoxplotToolStripMenuItem";
            this.graphMultiBoxplotToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.graphMultiBoxplotToolStripMenuItem.Text = "Multiple Box Plots";
            this.graphMultiBoxplotToolStripMenuItem.Click += new System.EventHandler(this.graphMultiBoxplotToolStripMenuItem_Click);
            // 
            // histogramToolStripMenuItem
            // 
            this.histogramToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noNDsHistogramToolStripMenuItem,
            this.wNDsHistogramToolStripMenuItem});
            this.histogramToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.histogramToolStripMenuItem.MergeIndex = 210;
            this.histogramToolStripMenuItem.Name = "histogramToolStripMenuItem";
            this.histogramToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.histogramToolStripMenuItem.Text = "Histogram";
            // 
            // noNDsHistogramToolStripMenuItem
            // 
            this.noNDsHistogramToolStripMenuItem.MergeIndex = 216;
            this.noNDsHistogramToolStripMenuItem.Name = "noNDsHistogramToolStripMenuItem";
            this.noNDsHistogramToolStripMenuItem.Size = new System.Drawing.Size(173, 24);
            this.noNDsHistogramToolStripMenuItem.Text = "Full (w/o NDs)";
            this.noNDsHistogramToolStripMenuItem.Click += new System.EventHandler(this.noNDsHistogramToolStripMenuItem_Click);
            // 
            // wNDsHistogramToolStripMenuItem
            // 
            this.wNDsHistogramToolStripMenuItem.MergeIndex = 218;
            this.wNDsHistogramToolStripMenuItem.Name = "wNDsHistogramToolStripMenuItem";
            this.wNDsHistogramToolStripMenuItem.Size = new System.Drawing.Size(173, 24);
            this.wNDsHistogramToolStripMenuItem.Text = "With NDs";
            this.wNDsHistogramToolStripMenuItem.Click += new System.EventHandler(this.wNDsHistogramToolStripMenuItem_Click);
            // 
            // graphHistogramtoolStripMenuItem
            // 
            this.graphHistogramtoolStripMenuItem.MergeIndex = 212;
            this.graphHistogramtoolStripMenuItem.Name = "graphHistogramtoolStripMenuItem";
            this.graphHistogramtoolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.graphHistogramtoolStripMenuItem.Text = "Histogram";
            this.graphHistogramtoolStripMenuItem.Click += new System.EventHandler(this.graphHistogramtoolStripMenuItem_Click);
            // 
            // multiHistogramToolStripMenuItem
            // 
            this.multiHistogramToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fullMultiHistogramToolStripMenuItem,
            this.withNDsMultiHistogramToolStripMenuItem});
            this.multiHistogramToolStripMenuItem.Name = "multiHistogramToolStripMenuItem";
            this.multiHistogramToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.multiHistogramToolStripMenuItem.Text = "Multiple Histograms";
            // 
            // fullMultiHistogramToolStripMenuItem
            // 
            this.fullMultiHistogramToolStripMenuItem.Name = "fullMultiHistogramToolStripMenuItem";
            this.fullMultiHistogramToolStripMenuItem.Size = new System.Drawing.Size(173, 24);
            this.fullMultiHistogramToolStripMenuItem.Text = "Full (w/o NDs)";
            this.fullMultiHistogramToolStripMenuItem.Click += new System.EventHandler(this.fullMultiHistogramToolStripMenuItem_Click);
            // 
            // withNDsMultiHistogramToolStripMenuItem
            // 
            this.withNDsMultiHistogramToolStripMenuItem.Name = "withNDsMultiHistogramToolStripMenuItem";
            this.withNDsMultiHistogramToolStripMenuItem.Size = new System.Drawing.Size(173, 24);
            this.withNDsMultiHistogramToolStripMenuItem.Text = "With NDs";
            this.withNDsMultiHistogramToolStripMenuItem.Click += new System.EventHandler(this.withNDsMultiHistogramToolStripMenuItem_Click);
            // 
            // graphMultiHistogramToolStripMenuItem
            // 
            this.graphMultiHistogramToolStripMenuItem.Name = "graphMultiHistogramToolStripMenuItem";
            this.graphMultiHistogramToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.graphMultiHistogramToolStripMenuItem.Text = "Multiple Histograms";
            this.graphMultiHistogramToolStripMenuItem.Click += new System.EventHandler(this.graphMultiHistogramToolStripMenuItem_Click);
            // 
            // qQPlotsToolStripMenuItem
            // 
            this.qQPlotsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noNDsQQPlotsToolStripMenuItem,
            this.wNDsQQPlotsToolStripMenuItem});
            this.qQPlotsToolStripMenuItem.MergeIndex = 220;
            this.qQPlotsToolStripMenuItem.Name = "qQPlotsToolStripMenuItem";
            this.qQPlotsToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.qQPlotsToolStripMenuItem.Text = "Q-Q Plots";
            // 
            // noNDsQQPlotsToolStripMenuItem
            // 
            this.noNDsQQPlotsToolStripMenuItem.MergeIndex = 224;
            this.noNDsQQPlotsToolStripMenuItem.Name = "noNDsQQPlotsToolStripMenuItem";
            this.noNDsQQPlotsToolStripMenuItem.Size = new System.Drawing.Size(173, 24);
            this.noNDsQQPlotsToolStripMenuItem.Text = "Full (w/o NDs)";
            this.noNDsQQPlotsToolStripMenuItem.Click += new System.EventHandler(this.noNDsQQPlotsToolStripMenuItem_Click);
            // 
            // wNDsQQPlotsToolStripMenuItem
            // 
            this.wNDsQQPlotsToolStripMenuItem.MergeIndex = 226;
            this.wNDsQQPlotsToolStripMenuItem.Name = "wNDsQQPlotsToolStripMenuItem";
            this.wNDsQQPlotsToolStripMenuItem.Size = new System.Drawing.Size(173, 24);
            this.wNDsQQPlotsToolStripMenuItem.Text = "With NDs";
            this.wNDsQQPlotsToolStripMenuItem.Click += new System.EventHandler(this.wNDsQQPlotsToolStripMenuItem_Click);
            // 
            // graphsQQPlotsToolStripMenuItem
            // 
            this.graphsQQPlotsToolStripMenuItem.MergeIndex = 222;
            this.graphsQQPlotsToolStripMenuItem.Name = "graphsQQPlotsToolStripMenuItem";
            this.graphsQQPlotsToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.graphsQQPlotsToolStripMenuItem.Text = "Q-Q Plots";
            this.graphsQQPlotsToolStripMenuItem.Click += new System.EventHandler(this.graphsQQPlotsToolStripMenuItem_Click);
            // 
            // multiQQPlotsToolStripMenuItem
            // 
            this.multiQQPlotsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noNDsMultiQQ_PlotsToolStripMenuItem,
            this.wNDsMultiQQ_PlotsToolStripMenuItem});
            this.multiQQPlotsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.multiQQPlotsToolStripMenuItem.MergeIndex = 232;
            this.multiQQPlotsToolStripMenuItem.Name = "multiQQPlotsToolStripMenuItem";
            this.multiQQPlotsToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.multiQQPlotsToolStripMenuItem.Text = "Multiple Q-Q Plots";
            // 
            // noNDsMultiQQ_PlotsToolStripMenuItem
            // 
            this.noNDsMultiQQ_PlotsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.noNDsMultiQQ_PlotsToolStripMenuItem.MergeIndex = 234;
            this.noNDsMultiQQ_PlotsToolStripMenuItem.Name = "noNDsMultiQQ_PlotsToolStripMenuItem";
            this.noNDsMultiQQ_PlotsToolStripMenuItem.Size = new System.Drawing.Size(173, 24);
            this.noNDsMultiQQ_PlotsToolStripMenuItem.Text = "Full (w/o NDs)";
            this.noNDsMultiQQ_PlotsToolStripMenuItem.Click += new System.EventHandler(this.noNDsMultiQQ_PlotsToolStripMenuItem_Click);
            // 
            // wNDsMultiQQ_PlotsToolStripMenuItem
            // 
            this.wNDsMultiQQ_PlotsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.wNDsMultiQQ_PlotsToolStripMenuItem.MergeIndex = 236;
            this.wNDsMultiQQ_PlotsToolStripMenuItem.Name = "wNDsMultiQQ_PlotsToolStripMenuItem";
            this.wNDsMultiQQ_PlotsToolStripMenuItem.Size = new System.Drawing.Size(173, 24);
            this.wNDsMultiQQ_PlotsToolStripMenuItem.Text = "With NDs";
            this.wNDsMultiQQ_PlotsToolStripMenuItem.Click += new System.EventHandler(this.wNDsMultiQQ_PlotsToolStripMenuItem_Click);
            // 
            // graphMultipleQQPlotsToolStripMenuItem
            // 
            this.graphMultipleQQPlotsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.graphMultipleQQPlotsToolStripMenuItem.MergeIndex = 230;
            this.graphMultipleQQPlotsToolStripMenuItem.Name = "graphMultipleQQPlotsToolStripMenuItem";
            this.graphMultipleQQPlotsToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.graphMultipleQQPlotsToolStripMenuItem.Text = "Multiple Q-Q Plots";
            this.graphMultipleQQPlotsToolStripMenuItem.Click += new System.EventHandler(this.graphMultipleQQPlotsToolStripMenuItem_Click);
            // 
            // forLorvetiaOnlyToolStripMenuItem
            // 
            this.forLorvetiaOnlyToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.quantiilesToolStripMenuItem,
            this.bTVsToolStripMenuItem});
            this.forLorvetiaOnlyToolStripMenuItem.Enabled = false;
            this.forLorvetiaOnlyToolStripMenuItem.Name = "forLorvetiaOnlyToolStripMenuItem";
            this.forLorvetiaOnlyToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.forLorvetiaOnlyToolStripMenuItem.Text = "For Lorvetia Only";
            this.forLorvetiaOnlyToolStripMenuItem.Visible = false;
            // 
            // quantiilesToolStripMenuItem
            // 
            this.quantiilesToolStripMenuItem.Name = "quantiilesToolStripMenuItem";
            this.quantiilesToolStripMenuItem.Size = new System.Drawing.Size(152, 24);
            this.quantiilesToolStripMenuItem.Text = "Quantiiles";
            this.quantiilesToolStripMenuItem.Click += new System.EventHandler(this.quantiilesToolStripMenuItem_Click);
            // 
            // bTVsToolStripMenuItem
            // 
            this.bTVsToolStripMenuItem.Name = "bTVsToolStripMenuItem";
            this.bTVsToolStripMenuItem.Size = new System.Drawing.Size(152, 24);
            this.bTVsToolStripMenuItem.Text = "BTVs";
            this.bTVsToolStripMenuItem.Click += new System.EventHandler(this.bTVsToolStripMenuItem_Click);
            // 
            // testsToolStripMenuItem
            // 
            this.testsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.outlierTestsToolStripMenuItem,
            this.goodnessofFitToolStripMenuItem,
            this.sIngleSampleHypothesisToolStripMenuItem,
            this.twoSampleHypothesisToolStripMenuItem,
            this.onewayANOVAToolStripMenuItem,
            this.oLSRegressionToolStripMenuItem,
            this.trendAnalysisToolStripMenuItem});
            this.testsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.testsToolStripMenuItem.MergeIndex = 250;
            this.testsToolStripMenuItem.Name = "testsToolStripMenuItem";
            this.testsToolStripMenuItem.Size = new System.Drawing.Size(122, 24);
            this.testsToolStripMenuItem.Text = "Statistical &Tests";
            // 
            // outlierTestsToolStripMenuItem
            // 
            this.outlierTestsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.outlierTestComputeToolStripMenuItem,
            this.testOtNoNdToolStripMenuItem,
            this.testOtWNDsToolStripMenuItem});
            this.outlierTestsToolStripMenuItem.MergeIndex = 280;
            this.outlierTestsToolStripMenuItem.Name = "outlierTestsToolStripMenuItem";
            this.outlierTestsToolStripMenuItem.Size = new System.Drawing.Size(250, 24);
            this.outlierTestsToolStripMenuItem.Text = "Outlier Tests";
            // 
            // outlierTestComputeToolStripMenuItem
            // 
            this.outlierTestComputeToolStripMenuItem.MergeIndex = 281;
            this.outlierTestComputeToolStripMenuItem.Name = "outlierTestComputeToolStripMenuItem";
            this.outlierTestComputeToolStripMenuItem.Size = new System.Drawing.Size(173, 24);
            this.outlierTestComputeToolStripMenuItem.Text = "Compute";
            this.outlierTestComputeToolStripMenuItem.Click += new System.EventHandler(this.outlierTestComputeToolStripMenuItem_Click);
            // 
            // testOtNoNdToolStripMenuItem
            // 
            this.testOtNoNdToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.testOtNoNdComputeToolStripMenuItem});
            this.testOtNoNdToolStripMenuItem.MergeIndex = 282;
            this.testOtNoNdToolStripMenuItem.Name = "testOtNoNdToolStripMenuItem";
            this.testOtNoNdToolStripMenuItem.Size = new System.Drawing.Size(173, 24);
            this.testOtNoNdToolStripMenuItem.Text = "Full (w/o NDs)";
            // 
            // testOtNoNdComputeToolStripMenuItem
            // 
            this.testOtNoNdComputeToolStripMenuItem.MergeIndex = 283;
            this.testOtNoNdComputeToolStripMenuItem.Name = "testOtNoNdComputeToolStripMenuItem";
            this.testOtNoNdComputeToolStripMenuItem.Size = new System.Drawing.Size(139, 24);
            this.testOtNoNdComputeToolStripMenuItem.Text = "Compute";
            this.testOtNoNdComputeToolStripMenuItem.Click += new System.EventHandler(this.testOtNoNdComputeToolStripMenuItem_Click);
            // 
            // testOtWNDsToolStripMenuItem
            // 
            this.testOtWNDsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.testOtWNDsExcludeNDsToolStripMenuItem,
            this.testOtWNDsDL2ToolStripMenuItem});
            this.testOtWNDsToolStripMenuItem.MergeIndex = 285;
            this.testOtWNDsToolStripMenuItem.Name = "testOtWNDsToolStripMenuItem";
            this.testOtWNDsToolStripMenuItem.Size = new System.Drawing.Size(173, 24);
            this.testOtWNDsToolStripMenuItem.Text = "With NDs";
            // 
            // testOtWNDsExcludeNDsToolStripMenuItem
            // 
            this.testOtWNDsExcludeNDsToolStripMenuItem.MergeIndex = 286;
            this.testOtWNDsExcludeNDsToolStripMenuItem.Name = "testOtWNDsExcludeNDsToolStripMenuItem";
            this.testOtWNDsExcludeNDsToolStripMenuItem.Size = new System.Drawing.Size(177, 24);
            this.testOtWNDsExcludeNDsToolStripMenuItem.Text = "Exclude NDs";
            this.testOtWNDsExcludeNDsToolStripMenuItem.Click += new System.EventHandler(this.testOtWNDsExcludeNDsToolStripMenuItem_Click);
            // 
            // testOtWNDsDL2ToolStripMenuItem
            // 
            this.testOtWNDsDL2ToolStripMenuItem.MergeIndex = 287;
            this.testOtWNDsDL2ToolStripMenuItem.Name = "testOtWNDsDL2ToolStripMenuItem";
            this.testOtWNDsDL2ToolStripMenuItem.Size = new System.Drawing.Size(177, 24);
            this.testOtWNDsDL2ToolStripMenuItem.Text = "DL/2 Estimates";
            this.testOtWNDsDL2ToolStripMenuItem.Click += new System.EventHandler(this.testOtWNDsDL2ToolStripMenuItem_Click);
            // 
            // goodnessofFitToolStripMenuItem
            // 
            this.goodnessofFitToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gofFullToolStripMenuItem,
            this.gofWNDsToolStripMenuItem,
            this.gofNormalToolStripMenuItem,
            this.gofGammaToolStripMenuItem,
            this.gofLognormalToolStripMenuItem,
            this.gofStatToolStripMenuItem});
            this.goodnessofFitToolStripMenuItem.MergeIndex = 300;
            this.goodnessofFitToolStripMenuItem.Name = "goodnessofFitToolStripMenuItem";
            this.goodnessofFitToolStripMenuItem.Size = new System.Drawing.Size(250, 24);
            this.goodnessofFitToolStripMenuItem.Text = "Goodness-of-Fit Tests";
            // 
            // gofFullToolStripMenuItem
            // 
            this.gofFullToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gofNoNdNormalToolStripMenuItem,
            this.gofNoNdGammaToolStripMenuItem,
            this.gofNoNdLognormalToolStripMenuItem,
            this.gofNoNdStatToolStripMenuItem});
            this.gofFullToolStripMenuItem.MergeIndex = 310;
            this.gofFullToolStripMenuItem.Name = "gofFullToolStripMenuItem";
            this.gofFullToolStripMenuItem.Size = new System.Drawing.Size(177, 24);
            this.gofFullToolStripMenuItem.Text = "Full (w/o NDs)";
            // 
            // gofNoNdNormalToolStripMenuItem
            // 
            this.gofNoNdNormalToolStripMenuItem.MergeIndex = 312;
            this.gofNoNdNormalToolStripMenuItem.Name = "gofNoNdNormalToolStripMenuItem";
            this.gofNoNdNormalToolStripMenuItem.Size = new System.Drawing.Size(177, 24);
            this.gofNoNdNormalToolStripMenuItem.Text = "Normal";
            this.gofNoNdNormalToolStripMenuItem.Click += new System.EventHandler(this.gofNoNdNormalToolStripMenuItem_Click);
            // 
            // gofNoNdGammaToolStripMenuItem
            // 
            this.gofNoNdGammaToolStripMenuItem.MergeIndex = 316;
            this.gofNoNdGammaToolStripMenuItem.Name = "gofNoNdGammaToolStripMenuItem";
            this.gofNoNdGammaToolStripMenuItem.Size = new System.Drawing.Size(177, 24);
            this.gofNoNdGammaToolStripMenuItem.Text = "Gamma";
            this.gofNoNdGammaToolStripMenuItem.Click += new System.EventHandler(this.gofNoNdGammaToolStripMenuItem_Click);
            // 
            // gofNoNdLognormalToolStripMenuItem
            // 
            this.gofNoNdLognormalToolStripMenuItem.MergeIndex = 314;
            this.gofNoNdLognormalToolStripMenuItem.Name = "gofNoNdLognormalToolStripMenuItem";
            this.gofNoNdLognormalToolStripMenuItem.Size = new System.Drawing.Size(177, 24);
            this.gofNoNdLognormalToolStripMenuItem.Text = "Lognormal";
            this.gofNoNdLognormalToolStripMenuItem.Click += new System.EventHandler(this.gofNoNdLognormalToolStripMenuItem_Click);
            // 
            // gofNoNdStatToolStripMenuItem
            // 
            this.gofNoNdStatToolStripMenuItem.MergeIndex = 318;
            this.gofNoNdStatToolStripMenuItem.Name = "gofNoNdStatToolStripMenuItem";
            this.gofNoNdStatToolStripMenuItem.Size = new System.Drawing.Size(177, 24);
            this.gofNoNdStatToolStripMenuItem.Text = "G.O.F. Statistics";
            this.gofNoNdStatToolStripMenuItem.Click += new System.EventHandler(this.gofNoNdStatToolStripMenuItem_Click);
            // 
            // gofWNDsToolStripMenuItem
            // 
            this.gofWNDsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gofWNDsExcludeNDsToolStripMenuItem,
            this.gofWNDsNormalToolStripMenuItem,
            this.gofWNDsGammaToolStripMenuItem,
            this.gofWNDsLognormalToolStripMenuItem,
            this.gofWNDsDLover2ToolStripMenuItem,
            this.gofWNDsExcludeNDsCensored,
            this.gofWNDsStatToolStripMenuItem});
            this.gofWNDsToolStripMenuItem.MergeIndex = 320;
            this.gofWNDsToolStripMenuItem.Name = "gofWNDsToolStripMenuItem";
            this.gofWNDsToolStripMenuItem.Size = new System.Drawing.Size(177, 24);
            this.gofWNDsToolStripMenuItem.Text = "With NDs";
            // 
            // gofWNDsExcludeNDsToolStripMenuItem
            // 
            this.gofWNDsExcludeNDsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gofWNDsXNDsNormalToolStripMenuItem,
            this.gofWNDsXNDsGammaToolStripMenuItem,
            this.gofWNDsXNDsLogToolStripMenuItem});
            this.gofWNDsExcludeNDsToolStripMenuItem.MergeIndex = 321;
            this.gofWNDsExcludeNDsToolStripMenuItem.Name = "gofWNDsExcludeNDsToolStripMenuItem";
            this.gofWNDsExcludeNDsToolStripMenuItem.Size = new System.Drawing.Size(231, 24);
            this.gofWNDsExcludeNDsToolStripMenuItem.Text = "Exclude NDs";
            // 
            // gofWNDsXNDsNormalToolStripMenuItem
            // 
            this.gofWNDsXNDsNormalToolStripMenuItem.MergeIndex = 322;
            this.gofWNDsXNDsNormalToolStripMenuItem.Name = "gofWNDsXNDsNormalToolStripMenuItem";
            this.gofWNDsXNDsNormalToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsXNDsNormalToolStripMenuItem.Text = "Normal";
            this.gofWNDsXNDsNormalToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsXNDsNormalToolStripMenuItem_Click);
            // 
            // gofWNDsXNDsGammaToolStripMenuItem
            // 
            this.gofWNDsXNDsGammaToolStripMenuItem.MergeIndex = 323;
            this.gofWNDsXNDsGammaToolStripMenuItem.Name = "gofWNDsXNDsGammaToolStripMenuItem";
            this.gofWNDsXNDsGammaToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsXNDsGammaToolStripMenuItem.Text = "Gamma";
            this.gofWNDsXNDsGammaToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsXNDsGammaToolStripMenuItem_Click);
            // 
            // gofWNDsXNDsLogToolStripMenuItem
            // 
            this.gofWNDsXNDsLogToolStripMenuItem.MergeIndex = 324;
            this.gofWNDsXNDsLogToolStripMenuItem.Name = "gofWNDsXNDsLogToolStripMenuItem";
            this.gofWNDsXNDsLogToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsXNDsLogToolStripMenuItem.Text = "Lognormal";
            this.gofWNDsXNDsLogToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsXNDsLogToolStripMenuItem_Click);
            // 
            // gofWNDsNormalToolStripMenuItem
            // 
            this.gofWNDsNormalToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gofWNDsNormROSestNormalToolStripMenuItem,
            this.gofWNDsNormROSestGammaToolStripMenuItem,
            this.gofWNDsNormROSestLogToolStripMenuItem});
            this.gofWNDsNormalToolStripMenuItem.MergeIndex = 325;
            this.gofWNDsNormalToolStripMenuItem.Name = "gofWNDsNormalToolStripMenuItem";
            this.gofWNDsNormalToolStripMenuItem.Size = new System.Drawing.Size(231, 24);
            this.gofWNDsNormalToolStripMenuItem.Text = "Normal-ROS Estimates";
            // 
            // gofWNDsNormROSestNormalToolStripMenuItem
            // 
            this.gofWNDsNormROSestNormalToolStripMenuItem.MergeIndex = 326;
            this.gofWNDsNormROSestNormalToolStripMenuItem.Name = "gofWNDsNormROSestNormalToolStripMenuItem";
            this.gofWNDsNormROSestNormalToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsNormROSestNormalToolStripMenuItem.Text = "Normal";
            this.gofWNDsNormROSestNormalToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsNormROSestNormalToolStripMenuItem_Click);
            // 
            // gofWNDsNormROSestGammaToolStripMenuItem
            // 
            this.gofWNDsNormROSestGammaToolStripMenuItem.MergeIndex = 327;
            this.gofWNDsNormROSestGammaToolStripMenuItem.Name = "gofWNDsNormROSestGammaToolStripMenuItem";
            this.gofWNDsNormROSestGammaToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsNormROSestGammaToolStripMenuItem.Text = "Gamma";
            this.gofWNDsNormROSestGammaToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsNormROSestGammaToolStripMenuItem_Click);
            // 
            // gofWNDsNormROSestLogToolStripMenuItem
            // 
            this.gofWNDsNormROSestLogToolStripMenuItem.MergeIndex = 328;
            this.gofWNDsNormROSestLogToolStripMenuItem.Name = "gofWNDsNormROSestLogToolStripMenuItem";
            this.gofWNDsNormROSestLogToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsNormROSestLogToolStripMenuItem.Text = "Lognormal";
            this.gofWNDsNormROSestLogToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsNormROSestLogToolStripMenuItem_Click);
            // 
            // gofWNDsGammaToolStripMenuItem
            // 
            this.gofWNDsGammaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gofWNDsGammaROSestNormalToolStripMenuItem,
            this.gofWNDsGammaROSestGammaToolStripMenuItem,
            this.gofWNDsGammaROSestLogToolStripMenuItem});
            this.gofWNDsGammaToolStripMenuItem.MergeIndex = 330;
            this.gofWNDsGammaToolStripMenuItem.Name = "gofWNDsGammaToolStripMenuItem";
            this.gofWNDsGammaToolStripMenuItem.Size = new System.Drawing.Size(231, 24);
            this.gofWNDsGammaToolStripMenuItem.Text = "Gamma-ROS Estimates";
            // 
            // gofWNDsGammaROSestNormalToolStripMenuItem
            // 
            this.gofWNDsGammaROSestNormalToolStripMenuItem.MergeIndex = 332;
            this.gofWNDsGammaROSestNormalToolStripMenuItem.Name = "gofWNDsGammaROSestNormalToolStripMenuItem";
            this.gofWNDsGammaROSestNormalToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsGammaROSestNormalToolStripMenuItem.Text = "Normal";
            this.gofWNDsGammaROSestNormalToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsGammaROSestNormalToolStripMenuItem_Click);
            // 
            // gofWNDsGammaROSestGammaToolStripMenuItem
            // 
            this.gofWNDsGammaROSestGammaToolStripMenuItem.MergeIndex = 333;
            this.gofWNDsGammaROSestGammaToolStripMenuItem.Name = "gofWNDsGammaROSestGammaToolStripMenuItem";
            this.gofWNDsGammaROSestGammaToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsGammaROSestGammaToolStripMenuItem.Text = "Gamma";
            this.gofWNDsGammaROSestGammaToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsGammaROSestGammaToolStripMenuItem_Click);
            // 
            // gofWNDsGammaROSestLogToolStripMenuItem
            // 
            this.gofWNDsGammaROSestLogToolStripMenuItem.MergeIndex = 334;
            this.gofWNDsGammaROSestLogToolStripMenuItem.Name = "gofWNDsGammaROSestLogToolStripMenuItem";
            this.gofWNDsGammaROSestLogToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsGammaROSestLogToolStripMenuItem.Text = "Lognormal";
            this.gofWNDsGammaROSestLogToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsGammaROSestLogToolStripMenuItem_Click);
            // 
            // gofWNDsLognormalToolStripMenuItem
            // 
            this.gofWNDsLognormalToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gofWNDsLogROSestNormalToolStripMenuItem,
            this.gofWNDsLogROSestGammaToolStripMenuItem,
            this.gofWNDsLogROSestLogToolStripMenuItem});
            this.gofWNDsLognormalToolStripMenuItem.MergeIndex = 335;
            this.gofWNDsLognormalToolStripMenuItem.Name = "gofWNDsLognormalToolStripMenuItem";
            this.gofWNDsLognormalToolStripMenuItem.Size = new System.Drawing.Size(231, 24);
            this.gofWNDsLognormalToolStripMenuItem.Text = "Log-ROS Estimates";
            // 
            // gofWNDsLogROSestNormalToolStripMenuItem
            // 
            this.gofWNDsLogROSestNormalToolStripMenuItem.MergeIndex = 336;
            this.gofWNDsLogROSestNormalToolStripMenuItem.Name = "gofWNDsLogROSestNormalToolStripMenuItem";
            this.gofWNDsLogROSestNormalToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsLogROSestNormalToolStripMenuItem.Text = "Normal";
            this.gofWNDsLogROSestNormalToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsLogROSestNormalToolStripMenuItem_Click);
            // 
            // gofWNDsLogROSestGammaToolStripMenuItem
            // 
            this.gofWNDsLogROSestGammaToolStripMenuItem.MergeIndex = 337;
            this.gofWNDsLogROSestGammaToolStripMenuItem.Name = "gofWNDsLogROSestGammaToolStripMenuItem";
            this.gofWNDsLogROSestGammaToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsLogROSestGammaToolStripMenuItem.Text = "Gamma";
            this.gofWNDsLogROSestGammaToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsLogROSestGammaToolStripMenuItem_Click);
            // 
            // gofWNDsLogROSestLogToolStripMenuItem
            // 
            this.gofWNDsLogROSestLogToolStripMenuItem.MergeIndex = 338;
            this.gofWNDsLogROSestLogToolStripMenuItem.Name = "gofWNDsLogROSestLogToolStripMenuItem";
            this.gofWNDsLogROSestLogToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsLogROSestLogToolStripMenuItem.Text = "Lognormal";
            this.gofWNDsLogROSestLogToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsLogROSestLogToolStripMenuItem_Click);
            // 
            // gofWNDsDLover2ToolStripMenuItem
            // 
            this.gofWNDsDLover2ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gofWNDsDL2ROSestNormalToolStripMenuItem,
            this.gofWNDsDL2ROSestGammaToolStripMenuItem,
            this.gofWNDsDL2ROSestLogToolStripMenuItem});
            this.gofWNDsDLover2ToolStripMenuItem.MergeIndex = 340;
            this.gofWNDsDLover2ToolStripMenuItem.Name = "gofWNDsDLover2ToolStripMenuItem";
            this.gofWNDsDLover2ToolStripMenuItem.Size = new System.Drawing.Size(231, 24);
            this.gofWNDsDLover2ToolStripMenuItem.Text = "DL/2 Estimates";
            // 
            // gofWNDsDL2ROSestNormalToolStripMenuItem
            // 
            this.gofWNDsDL2ROSestNormalToolStripMenuItem.MergeIndex = 342;
            this.gofWNDsDL2ROSestNormalToolStripMenuItem.Name = "gofWNDsDL2ROSestNormalToolStripMenuItem";
            this.gofWNDsDL2ROSestNormalToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsDL2ROSestNormalToolStripMenuItem.Text = "Normal";
            this.gofWNDsDL2ROSestNormalToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsDL2ROSestNormalToolStripMenuItem_Click);
            // 
            // gofWNDsDL2ROSestGammaToolStripMenuItem
            // 
            this.gofWNDsDL2ROSestGammaToolStripMenuItem.MergeIndex = 343;
            this.gofWNDsDL2ROSestGammaToolStripMenuItem.Name = "gofWNDsDL2ROSestGammaToolStripMenuItem";
            this.gofWNDsDL2ROSestGammaToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsDL2ROSestGammaToolStripMenuItem.Text = "Gamma";
            this.gofWNDsDL2ROSestGammaToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsDL2ROSestGammaToolStripMenuItem_Click);
            // 
            // gofWNDsDL2ROSestLogToolStripMenuItem
            // 
            this.gofWNDsDL2ROSestLogToolStripMenuItem.MergeIndex = 344;
            this.gofWNDsDL2ROSestLogToolStripMenuItem.Name = "gofWNDsDL2ROSestLogToolStripMenuItem";
            this.gofWNDsDL2ROSestLogToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsDL2ROSestLogToolStripMenuItem.Text = "Lognormal";
            this.gofWNDsDL2ROSestLogToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsDL2ROSestLogToolStripMenuItem_Click);
            // 
            // gofWNDsExcludeNDsCensored
            // 
            this.gofWNDsExcludeNDsCensored.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gofWNDsExcludeNDsCensoredNormalToolStripMenuItem,
            this.gofWNDsExcludeNDsCensoredGammaToolStripMenuItem,
            this.gofWNDsExcludeNDsCensoredLognormalToolStripMenuItem});
            this.gofWNDsExcludeNDsCensored.Name = "gofWNDsExcludeNDsCensored";
            this.gofWNDsExcludeNDsCensored.Size = new System.Drawing.Size(231, 24);
            this.gofWNDsExcludeNDsCensored.Text = "Using Censored Plot";
            // 
            // gofWNDsExcludeNDsCensoredNormalToolStripMenuItem
            // 
            this.gofWNDsExcludeNDsCensoredNormalToolStripMenuItem.Name = "gofWNDsExcludeNDsCensoredNormalToolStripMenuItem";
            this.gofWNDsExcludeNDsCensoredNormalToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsExcludeNDsCensoredNormalToolStripMenuItem.Text = "Normal";
            this.gofWNDsExcludeNDsCensoredNormalToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsExcludeNDsCensoredNormalToolStripMenuItem_Click);
            // 
            // gofWNDsExcludeNDsCensoredGammaToolStripMenuItem
            // 
            this.gofWNDsExcludeNDsCensoredGammaToolStripMenuItem.Name = "gofWNDsExcludeNDsCensoredGammaToolStripMenuItem";
            this.gofWNDsExcludeNDsCensoredGammaToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsExcludeNDsCensoredGammaToolStripMenuItem.Text = "Gamma";
            this.gofWNDsExcludeNDsCensoredGammaToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsExcludeNDsCensoredGammaToolStripMenuItem_Click);
            // 
            // gofWNDsExcludeNDsCensoredLognormalToolStripMenuItem
            // 
            this.gofWNDsExcludeNDsCensoredLognormalToolStripMenuItem.Name = "gofWNDsExcludeNDsCensoredLognormalToolStripMenuItem";
            this.gofWNDsExcludeNDsCensoredLognormalToolStripMenuItem.Size = new System.Drawing.Size(150, 24);
            this.gofWNDsExcludeNDsCensoredLognormalToolStripMenuItem.Text = "Lognormal";
            this.gofWNDsExcludeNDsCensoredLognormalToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsExcludeNDsCensoredLognormalToolStripMenuItem_Click);
            // 
            // gofWNDsStatToolStripMenuItem
            // 
            this.gofWNDsStatToolStripMenuItem.MergeIndex = 346;
            this.gofWNDsStatToolStripMenuItem.Name = "gofWNDsStatToolStripMenuItem";
            this.gofWNDsStatToolStripMenuItem.Size = new System.Drawing.Size(231, 24);
            this.gofWNDsStatToolStripMenuItem.Text = "G.O.F. Statistics";
            this.gofWNDsStatToolStripMenuItem.Click += new System.EventHandler(this.gofWNDsStatToolStripMenuItem_Click);
            // 
            // gofNormalToolStripMenuItem
            // 
            this.gofNormalToolStripMenuItem.MergeIndex = 302;
            this.gofNormalToolStripMenuItem.Name = "gofNormalToolStripMenuItem";
            this.gofNormalToolStripMenuItem.Size = new System.Drawing.Size(177, 24);
            this.gofNormalToolStripMenuItem.Text = "Normal";
            this.gofNormalToolStripMenuItem.Click += new System.EventHandler(this.gofNormalToolStripMenuItem_Click);
            // 
            // gofGammaToolStripMenuItem
            // 
            this.gofGammaToolStripMenuItem.MergeIndex = 304;
            this.gofGammaToolStripMenuItem.Name = "gofGammaToolStripMenuItem";
            this.gofGammaToolStripMenuItem.Size = new System.Drawing.Size(177, 24);
            this.gofGammaToolStripMenuItem.Text = "Gamma";
            this.gofGammaToolStripMenuItem.Click += new System.EventHandler(this.gofGammaToolStripMenuItem_Click);
            // 
            // gofLognormalToolStripMenuItem
            // 
            this.gofLognormalToolStripMenuItem.MergeIndex = 306;
            this.gofLognormalToolStripMenuItem.Name = "gofLognormalToolStripMenuItem";
            this.gofLognormalToolStripMenuItem.Size = new System.Drawing.Size(177, 24);
            this.gofLognormalToolStripMenuItem.Text = "Lognormal";
            this.gofLognormalToolStripMenuItem.Click += new System.EventHandler(this.gofLognormalToolStripMenuItem_Click);
            // 
            // gofStatToolStripMenuItem
            // 
            this.gofStatToolStripMenuItem.MergeIndex = 308;
            this.gofStatToolStripMenuItem.Name = "gofStatToolStripMenuItem";
            this.gofStatToolStripMenuItem.Size = new System.Drawing.Size(177, 24);
            this.gofStatToolStripMenuItem.Text = "G.O.F. Statistics";
            this.gofStatToolStripMenuItem.Click += new System.EventHandler(this.gofStatToolStripMenuItem_Click);
            // 
            // sIngleSampleHypothesisToolStripMenuItem
            // 
            this.sIngleSampleHypothesisToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hsstNoNdToolStripMenuItem,
            this.hsstWNDsToolStripMenuItem,
            this.hssttTestToolStripMenuItem,
            this.hsstProportionToolStripMenuItem,
            this.hsstSignTestToolStripMenuItem,
            this.hsstWSRToolStripMenuItem});
            this.sIngleSampleHypothesisToolStripMenuItem.MergeIndex = 400;
            this.sIngleSampleHypothesisToolStripMenuItem.Name = "sIngleSampleHypothesisToolStripMenuItem";
            this.sIngleSampleHypothesisToolStripMenuItem.Size = new System.Drawing.Size(250, 24);
            this.sIngleSampleHypothesisToolStripMenuItem.Text = "Single Sample Hypothesis";
            // 
            // hsstNoNdToolStripMenuItem
            // 
            this.hsstNoNdToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hsstNoNdtTestToolStripMenuItem,
            this.hsstNoNdProportionToolStripMenuItem,
            this.hsstNoNd_SignTestToolStripMenuItem,
            this.hsstNoNdWSRToolStripMenuItem});
            this.hsstNoNdToolStripMenuItem.Name = "hsstNoNdToolStripMenuItem";
            this.hsstNoNdToolStripMenuItem.Size = new System.Drawing.Size(226, 24);
            this.hsstNoNdToolStripMenuItem.Text = "Full (w/o NDs)";
            // 
            // hsstNoNdtTestToolStripMenuItem
            // 
            this.hsstNoNdtTestToolStripMenuItem.Name = "hsstNoNdtTestToolStripMenuItem";
            this.hsstNoNdtTestToolStripMenuItem.Size = new System.Drawing.Size(226, 24);
            this.hsstNoNdtTestToolStripMenuItem.Text = "t Test";
            this.hsstNoNdtTestToolStripMenuItem.Click += new System.EventHandler(this.hsstNoNdtTestToolStripMenuItem_Click);
            // 
            // hsstNoNdProportionToolStripMenuItem
            // 
            this.hsstNoNdProportionToolStripMenuItem.Name = "hsstNoNdProportionToolStripMenuItem";
            this.hsstNoNdProportionToolStripMenuItem.Size = new System.Drawing.Size(226, 24);
            this.hsstNoNdProportionToolStripMenuItem.Text = "Proportion";
            this.hsstNoNdProportionToolStripMenuItem.Click += new System.EventHandler(this.hsstNoNdProportionToolStripMenuItem_Click);
            // 
            // hsstNoNd_SignTestToolStripMenuItem
            // 
            this.hsstNoNd_SignTestToolStripMenuItem.Name = "hsstNoNd_SignTestToolStripMenuItem";
            this.hsstNoNd_SignTestToolStripMenuItem.Size = new System.Drawing.Size(226, 24);
            this.hsstNoNd_SignTestToolStripMenuItem.Text = "Sign Test";
            this.hsstNoNd_SignTestToolStripMenuItem.Click += new System.EventHandler(this.hsstNoNd_SignTestToolStripMenuItem_Click);
            // 
            // hsstNoNdWSRToolStripMenuItem
            // 
            this.hsstNoNdWSRToolStripMenuItem.Name = "hsstNoNdWSRToolStripMenuItem";
            this.hsstNoNdWSRToolStripMenuItem.Size = new System.Drawing.Size(226, 24);
            this.hsstNoNdWSRToolStripMenuItem.Text = "Wilcoxon Signed Rank";
            this.hsstNoNdWSRToolStripMenuItem.Click += new System.EventHandler(this.hsstNoNdWSRToolStripMenuItem_Click);
            // 
            // hsstWNDsToolStripMenuItem
            // 
            this.hsstWNDsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hsstWNDsProportionToolStripMenuItem,
            this.hsstWNDsSignTestToolStripMenuItem,
            this.hsstWNDsWSRToolStripMenuItem});
            this.hsstWNDsToolStripMenuItem.Name = "hsstWNDsToolStripMenuItem";
            this.hsstWNDsToolStripMenuItem.Size = new System.Drawing.Size(226, 24);
            this.hsstWNDsToolStripMenuItem.Text = "With NDs";
            // 
            // hsstWNDsProportionToolStripMenuItem
            // 
            this.hsstWNDsProportionToolStripMenuItem.Name = "hsstWNDsProportionToolStripMenuItem";
            this.hsstWNDsProportionToolStripMenuItem.Size = new System.Drawing.Size(226, 24);
            this.hsstWNDsProportionToolStripMenuItem.Text = "Proportion";
            this.hsstWNDsProportionToolStripMenuItem.Click += new System.EventHandler(this.hsstWNDsProportionToolStripMenuItem_Click);
            // 
            // hsstWNDsSignTestToolStripMenuItem
            // 
            this.hsstWNDsSignTestToolStripMenuItem.Name = "hsstWNDsSignTestToolStripMenuItem";
            this.hsstWNDsSignTestToolStripMenuItem.Size = new System.Drawing.Size(226, 24);
            this.hsstWNDsSignTestToolStripMenuItem.Text = "Sign Test";
            this.hsstWNDsSignTestToolStripMenuItem.Click += new System.EventHandler(this.hsstWNDsSignTestToolStripMenuItem_Click);
            // 
            // hsstWNDsWSRToolStripMenuItem
            // 
            this.hsstWNDsWSRToolStripMenuItem.Name = "hsstWNDsWSRToolStripMenuItem";
            this.hsstWNDsWSRToolStripMenuItem.Size = new System.Drawing.Size(226, 24);
            this.hsstWNDsWSRToolStripMenuItem.Text = "Wilcoxon Signed Rank";
            this.hsstWNDsWSRToolStripMenuItem.Click += new System.EventHandler(this.hsstWNDsWSRToolStripMenuItem_Click);
            // 
            // hssttTestToolStripMenuItem
            // 
            this.hssttTestToolStripMenuItem.Name = "hssttTestToolStripMenuItem";
            this.hssttTestToolStripMenuItem.Size = new System.Drawing.Size(226, 24);
            this.hssttTestToolStripMenuItem.Text = "t Test";
            this.hssttTestToolStripMenuItem.Click += new System.EventHandler(this.hssttTestToolStripMenuItem_Click);
            // 
            // hsstProportionToolStripMenuItem
            // 
            this.hsstProportionToolStripMenuItem.Name = "hsstProportionToolStripMenuItem";
            this.hsstProportionToolStripMenuItem.Size = new System.Drawing.Size(226, 24);
            this.hsstProportionToolStripMenuItem.Text = "Proportion";
            this.hsstProportionToolStripMenuItem.Click += new System.EventHandler(this.hsstProportionToolStripMenuItem_Click);
            // 
            // hsstSignTestToolStripMenuItem
            // 
            this.hsstSignTestToolStripMenuItem.Name = "hsstSignTestToolStripMenuItem";
            this.hsstSignTestToolStripMenuItem.Size = new System.Drawing.Size(226, 24);
            this.hsstSignTestToolStripMenuItem.Text = "Sign Test";
            this.hsstSignTestToolStripMenuItem.Click += new System.EventHandler(this.hsstSignTestToolStripMenuItem_Click);
            // 
            // hsstWSRToolStripMenuItem
            // 
            this.hsstWSRToolStripMenuItem.Name = "hsstWSRToolStripMenuItem";
            this.hsstWSRToolStripMenuItem.Size = new System.Drawing.Size(226, 24);
            this.hsstWSRToolStripMenuItem.Text = "Wilcoxon Signed Rank";
            this.hsstWSRToolStripMenuItem.Click += new System.EventHandler(this.hsstWSRToolStripMenuItem_Click);
            // 
            // twoSampleHypothesisToolStripMenuItem
            // 
            this.twoSampleHypothesisToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.htstQuantileToolStripMenuItem,
            this.htst_tTestToolStripMenuItem,
            this.htstWMWToolStripMenuItem,
            this.htstNoNdToolStripMenuItem,
            this.htstWNDsToolStripMenuItem});
            this.twoSampleHypothesisToolStripMenuItem.MergeIndex = 450;
            this.twoSampleHypothesisToolStripMenuItem.Name = "twoSampleHypothesisToolStripMenuItem";
            this.twoSampleHypothesisToolStripMenuItem.Size = new System.Drawing.Size(250, 24);
            this.twoSampleHypothesisToolStripMenuItem.Text = "Two Sample Hypothesis";
            // 
            // htstQuantileToolStripMenuItem
            // 
            this.htstQuantileToolStripMenuItem.Enabled = false;
            this.htstQuantileToolStripMenuItem.MergeIndex = 452;
            this.htstQuantileToolStripMenuItem.Name = "htstQuantileToolStripMenuItem";
            this.htstQuantileToolStripMenuItem.Size = new System.Drawing.Size(243, 24);
            this.htstQuantileToolStripMenuItem.Text = "Quantile Test";
            this.htstQuantileToolStripMenuItem.Visible = false;
            this.htstQuantileToolStripMenuItem.Click += new System.EventHandler(this.htstQuantileToolStripMenuItem_Click);
            // 
            // htst_tTestToolStripMenuItem
            // 
            this.htst_tTestToolStripMenuItem.MergeIndex = 454;
            this.htst_tTestToolStripMenuItem.Name = "htst_tTestToolStripMenuItem";
            this.htst_tTestToolStripMenuItem.Size = new System.Drawing.Size(243, 24);
            this.htst_tTestToolStripMenuItem.Text = "t Test";
            this.htst_tTestToolStripMenuItem.Click += new System.EventHandler(this.htst_tTestToolStripMenuItem_Click);
            // 
            // htstWMWToolStripMenuItem
            // 
            this.htstWMWToolStripMenuItem.MergeIndex = 456;
            this.htstWMWToolStripMenuItem.Name = "htstWMWToolStripMenuItem";
            this.htstWMWToolStripMenuItem.Size = new System.Drawing.Size(243, 24);
            this.htstWMWToolStripMenuItem.Text = "Wilcoxon-Mann-Whitney";
            this.htstWMWToolStripMenuItem.Click += new System.EventHandler(this.htstWMWToolStripMenuItem_Click);
            // 
            // htstNoNdToolStripMenuItem
            // 
            this.htstNoNdToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.htstNoNdQuantileToolStripMenuItem,
            this.htstNoNdtTestToolStripMenuItem,
            this.htstNoNdWMWToolStripMenuItem});
            this.htstNoNdToolStripMenuItem.MergeIndex = 460;
            this.htstNoNdToolStripMenuItem.Name = "htstNoNdToolStripMenuItem";
            this.htstNoNdToolStripMenuItem.Size = new System.Drawing.Size(243, 24);
            this.htstNoNdToolStripMenuItem.Text = "Full (w/o NDs)";
            // 
            // htstNoNdQuantileToolStripMenuItem
            // 
            this.htstNoNdQuantileToolStripMenuItem.Enabled = false;
            this.htstNoNdQuantileToolStripMenuItem.MergeIndex = 462;
            this.htstNoNdQuantileToolStripMenuItem.Name = "htstNoNdQuantileToolStripMenuItem";
            this.htstNoNdQuantileToolStripMenuItem.Size = new System.Drawing.Size(243, 24);
            this.htstNoNdQuantileToolStripMenuItem.Text = "Quantile Test";
            this.htstNoNdQuantileToolStripMenuItem.Visible = false;
            this.htstNoNdQuantileToolStripMenuItem.Click += new System.EventHandler(this.htstNoNdQuantileToolStripMenuItem_Click);
            // 
            // htstNoNdtTestToolStripMenuItem
            // 
            this.htstNoNdtTestToolStripMenuItem.MergeIndex = 464;
            this.htstNoNdtTestToolStripMenuItem.Name = "htstNoNdtTestToolStripMenuItem";
            this.htstNoNdtTestToolStripMenuItem.Size = new System.Drawing.Size(243, 24);
            this.htstNoNdtTestToolStripMenuItem.Text = "t Test";
            this.htstNoNdtTestToolStripMenuItem.Click += new System.EventHandler(this.htstNoNdtTestToolStripMenuItem_Click);
            // 
            // htstNoNdWMWToolStripMenuItem
            // 
            this.htstNoNdWMWToolStripMenuItem.MergeIndex = 466;
            this.htstNoNdWMWToolStripMenuItem.Name = "htstNoNdWMWToolStripMenuItem";
            this.htstNoNdWMWToolStripMenuItem.Size = new System.Drawing.Size(243, 24);
            this.htstNoNdWMWToolStripMenuItem.Text = "Wilcoxon-Mann-Whitney";
            this.htstNoNdWMWToolStripMenuItem.Click += new System.EventHandler(this.htstNoNdWMWToolStripMenuItem_Click);
            // 
            // htstWNDsToolStripMenuItem
            // 
            this.htstWNDsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.htstWNDsGehanToolStripMenuItem,
            this.htstWNDsQuantileToolStripMenuItem,
            this.taroneWareToolStripMenuItem,
            this.htstWNDsWMWToolStripMenuItem});
            this.htstWNDsToolStripMenuItem.MergeIndex = 470;
            this.htstWNDsToolStripMenuItem.Name = "htstWNDsToolStripMenuItem";
            this.htstWNDsToolStripMenuItem.Size = new System.Drawing.Size(243, 24);
            this.htstWNDsToolStripMenuItem.Text = "With NDs";
            // 
            // htstWNDsGehanToolStripMenuItem
            // 
            this.htstWNDsGehanToolStripMenuItem.MergeIndex = 472;
            this.htstWNDsGehanToolStripMenuItem.Name = "htstWNDsGehanToolStripMenuItem";
            this.htstWNDsGehanToolStripMenuItem.Size = new System.Drawing.Size(243, 24);
            this.htstWNDsGehanToolStripMenuItem.Text = "Gehan";
            this.htstWNDsGehanToolStripMenuItem.Click += new System.EventHandler(this.htstWNDsGehanToolStripMenuItem_Click);
            // 
            // htstWNDsQuantileToolStripMenuItem
            // 
            this.htstWNDsQuantileToolStripMenuItem.Enabled = false;
            this.htstWNDsQuantileToolStripMenuItem.MergeIndex = 474;
            this.htstWNDsQuantileToolStripMenuItem.Name = "htstWNDsQuantileToolStripMenuItem";
            this.htstWNDsQuantileToolStripMenuItem.Size = new System.Drawing.Size(243, 24);
            this.htstWNDsQuantileToolStripMenuItem.Text = "Quantile Test";
            this.htstWNDsQuantileToolStripMenuItem.Visible = false;
            this.htstWNDsQuantileToolStripMenuItem.Click += new System.EventHandler(this.htstWNDsQuantileToolStripMenuItem_Click);
            // 
            // taroneWareToolStripMenuItem
            // 
            this.taroneWareToolStripMenuItem.MergeIndex = 476;
            this.taroneWareToolStripMenuItem.Name = "taroneWareToolStripMenuItem";
            this.taroneWareToolStripMenuItem.Size = new System.Drawing.Size(243, 24);
            this.taroneWareToolStripMenuItem.Text = "Tarone-Ware";
            this.taroneWareToolStripMenuItem.Click += new System.EventHandler(this.taroneWareToolStripMenuItem_Click);
            // 
            // htstWNDsWMWToolStripMenuItem
            // 
            this.htstWNDsWMWToolStripMenuItem.MergeIndex = 478;
            this.htstWNDsWMWToolStripMenuItem.Name = "htstWNDsWMWToolStripMenuItem";
            this.htstWNDsWMWToolStripMenuItem.Size = new System.Drawing.Size(243, 24);
            this.htstWNDsWMWToolStripMenuItem.Text = "Wilcoxon-Mann-Whitney";
            this.htstWNDsWMWToolStripMenuItem.Click += new System.EventHandler(this.htstWNDsWMWToolStripMenuItem_Click);
            // 
            // onewayANOVAToolStripMenuItem
            // 
            this.onewayANOVAToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.testsOnewayAnovaClassicalToolStripMenuItem,
            this.testsOnewayAnovaNonparametricToolStripMenuItem});
            this.onewayANOVAToolStripMenuItem.MergeIndex = 500;
            this.onewayANOVAToolStripMenuItem.Name = "onewayANOVAToolStripMenuItem";
            this.onewayANOVAToolStripMenuItem.Size = new System.Drawing.Size(250, 24);
            this.onewayANOVAToolStripMenuItem.Text = "Oneway ANOVA";
            // 
            // testsOnewayAnovaClassicalToolStripMenuItem
            // 
            this.testsOnewayAnovaClassicalToolStripMenuItem.MergeIndex = 502;
            this.testsOnewayAnovaClassicalToolStripMenuItem.Name = "testsOnewayAnovaClassicalToolStripMenuItem";
            this.testsOnewayAnovaClassicalToolStripMenuItem.Size = new System.Drawing.Size(178, 24);
            this.testsOnewayAnovaClassicalToolStripMenuItem.Text = "Classical";
            this.testsOnewayAnovaClassicalToolStripMenuItem.Click += new System.EventHandler(this.testsOnewayAnovaClassicalToolStripMenuItem_Click);
            // 
            // testsOnewayAnovaNonparametricToolStripMenuItem
            // 
            this.testsOnewayAnovaNonparametricToolStripMenuItem.MergeIndex = 504;
            this.testsOnewayAnovaNonparametricToolStripMenuItem.Name = "testsOnewayAnovaNonparametricToolStripMenuItem";
            this.testsOnewayAnovaNonparametricToolStripMenuItem.Size = new System.Drawing.Size(178, 24);
            this.testsOnewayAnovaNonparametricToolStripMenuItem.Text = "Nonparametric";
            this.testsOnewayAnovaNonparametricToolStripMenuItem.Click += new System.EventHandler(this.testsOnewayAnovaNonparametricToolStripMenuItem_Click);
            // 
            // oLSRegressionToolStripMenuItem
            // 
            this.oLSRegressionToolStripMenuItem.MergeIndex = 510;
            this.oLSRegressionToolStripMenuItem.Name = "oLSRegressionToolStripMenuItem";
            this.oLSRegressionToolStripMenuItem.Size = new System.Drawing.Size(250, 24);
            this.oLSRegressionToolStripMenuItem.Text = "OLS Regression";
            this.oLSRegressionToolStripMenuItem.Click += new System.EventHandler(this.oLSRegressionToolStripMenuItem_Click);
            // 
            // trendAnalysisToolStripMenuItem
            // 
            this.trendAnalysisToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mannKendallToolStripMenuItem,
            this.theilSenToolStripMenuItem,
            this.timeSeriesPlotToolStripMenuItem});
            this.trendAnalysisToolStripMenuItem.MergeIndex = 520;
            this.trendAnalysisToolStripMenuItem.Name = "trendAnalysisToolStripMenuItem";
            this.trendAnalysisToolStripMenuItem.Size = new System.Drawing.Size(250, 24);
            this.trendAnalysisToolStripMenuItem.Text = "Trend Analysis";
            // 
            // mannKendallToolStripMenuItem
            // 
            this.mannKendallToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.mannKendallToolStripMenuItem.MergeIndex = 522;
            this.mannKendallToolStripMenuItem.Name = "mannKendallToolStripMenuItem";
            this.mannKendallToolStripMenuItem.Size = new System.Drawing.Size(184, 24);
            this.mannKendallToolStripMenuItem.Text = "Mann-Kendall";
            this.mannKendallToolStripMenuItem.Click += new System.EventHandler(this.mannKendallToolStripMenuItem_Click);
            // 
            // theilSenToolStripMenuItem
            // 
            this.theilSenToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.theilSenToolStripMenuItem.MergeIndex = 524;
            this.theilSenToolStripMenuItem.Name = "theilSenToolStripMenuItem";
            this.theilSenToolStripMenuItem.Size = new System.Drawing.Size(184, 24);
            this.theilSenToolStripMenuItem.Text = "Theil-Sen";
            this.theilSenToolStripMenuItem.Click += new System.EventHandler(this.theilSenToolStripMenuItem_Click);
            // 
            // timeSeriesPlotToolStripMenuItem
            // 
            this.timeSeriesPlotToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.timeSeriesDataOnlyToolStripMenuItem,
            this.timeSeriesEventDataToolStripMenuItem});
            this.timeSeriesPlotToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.timeSeriesPlotToolStripMenuItem.MergeIndex = 526;
            this.timeSeriesPlotToolStripMenuItem.Name = "timeSeriesPlotToolStripMenuItem";
            this.timeSeriesPlotToolStripMenuItem.Size = new System.Drawing.Size(184, 24);
            this.timeSeriesPlotToolStripMenuItem.Text = "Time Series Plot";
            // 
            // timeSeriesDataOnlyToolStripMenuItem
            // 
            this.timeSeriesDataOnlyToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.timeSeriesDataOnlyToolStripMenuItem.MergeIndex = 527;
            this.timeSeriesDataOnlyToolStripMenuItem.Name = "timeSeriesDataOnlyToolStripMenuItem";
            this.timeSeriesDataOnlyToolStripMenuItem.Size = new System.Drawing.Size(152, 24);
            this.timeSeriesDataOnlyToolStripMenuItem.Text = "Data Only";
            this.timeSeriesDataOnlyToolStripMenuItem.Click += new System.EventHandler(this.timeSeriesDataOnlyToolStripMenuItem_Click);
            // 
            // timeSeriesEventDataToolStripMenuItem
            // 
            this.timeSeriesEventDataToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.timeSeriesEventDataToolStripMenuItem.MergeIndex = 529;
            this.timeSeriesEventDataToolStripMenuItem.Name = "timeSeriesEventDataToolStripMenuItem";
            this.timeSeriesEventDataToolStripMenuItem.Size = new System.Drawing.Size(152, 24);
            this.timeSeriesEventDataToolStripMenuItem.Text = "Event/Data";
            this.timeSeriesEventDataToolStripMenuItem.Click += new System.EventHandler(this.timeSeriesEventDataToolStripMenuItem_Click);
            // 
            // backgroundToolStripMenuItem
            // 
            this.backgroundToolStripMenuItem.AutoToolTip = true;
            this.backgroundToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.BackgroundNoNdToolStripMenuItem,
            this.BackgroundwNDsToolStripMenuItem,
            this.BTVsNormalToolStripMenuItem,
            this.BTVsGammaToolStripMenuItem,
            this.BTVsLognormalToolStripMenuItem,
            this.BTVsNonParametricToolStripMenuItem,
            this.BTVsAllToolStripMenuItem});
            this.backgroundToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.backgroundToolStripMenuItem.MergeIndex = 600;
            this.backgroundToolStripMenuItem.Name = "backgroundToolStripMenuItem";
            this.backgroundToolStripMenuItem.Size = new System.Drawing.Size(147, 24);
            this.backgroundToolStripMenuItem.Text = "Upper Limits/&BTVs ";
            this.backgroundToolStripMenuItem.ToolTipText = "Upper Limits (Percentiles, UPLs, UTL, USLs) used to Estimate Background Threshold" +
    " Values (BTVs).  ";
            // 
            // BackgroundNoNdToolStripMenuItem
            // 
            this.BackgroundNoNdToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.BTVsNoNdNormalToolStripMenuItem,
            this.BTVsNoNdGammaToolStripMenuItem,
            this.BTVsNoNdLognormalToolStripMenuItem,
            this.BTVsNoNdNonParametricToolStripMenuItem,
            this.BTVsNoNdAllToolStripMenuItem});
            this.BackgroundNoNdToolStripMenuItem.MergeIndex = 610;
            this.BackgroundNoNdToolStripMenuItem.Name = "BackgroundNoNdToolStripMenuItem";
            this.BackgroundNoNdToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.BackgroundNoNdToolStripMenuItem.Text = "Full (w/o NDs)";
            // 
            // BTVsNoNdNormalToolStripMenuItem
            // 
            this.BTVsNoNdNormalToolStripMenuItem.MergeIndex = 611;
            this.BTVsNoNdNormalToolStripMenuItem.Name = "BTVsNoNdNormalToolStripMenuItem";
            this.BTVsNoNdNormalToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.BTVsNoNdNormalToolStripMenuItem.Text = "Normal";
            this.BTVsNoNdNormalToolStripMenuItem.Click += new System.EventHandler(this.BTVsNoNdNormalToolStripMenuItem_Click);
            // 
            // BTVsNoNdGammaToolStripMenuItem
            // 
            this.BTVsNoNdGammaToolStripMenuItem.MergeIndex = 612;
            this.BTVsNoNdGammaToolStripMenuItem.Name = "BTVsNoNdGammaToolStripMenuItem";
            this.BTVsNoNdGammaToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.BTVsNoNdGammaToolStripMenuItem.Text = "Gamma";
            this.BTVsNoNdGammaToolStripMenuItem.Click += new System.EventHandler(this.BTVsNoNdGammaToolStripMenuItem_Click);
            // 
            // BTVsNoNdLognormalToolStripMenuItem
            // 
            this.BTVsNoNdLognormalToolStripMenuItem.MergeIndex = 614;
            this.BTVsNoNdLognormalToolStripMenuItem.Name = "BTVsNoNdLognormalToolStripMenuItem";
            this.BTVsNoNdLognormalToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.BTVsNoNdLognormalToolStripMenuItem.Text = "Lognormal";
            this.BTVsNoNdLognormalToolStripMenuItem.Click += new System.EventHandler(this.BTVsNoNdLognormalToolStripMenuItem_Click);
            // 
            // BTVsNoNdNonParametricToolStripMenuItem
            // 
            this.BTVsNoNdNonParametricToolStripMenuItem.MergeIndex = 616;
            this.BTVsNoNdNonParametricToolStripMenuItem.Name = "BTVsNoNdNonParametricToolStripMenuItem";
            this.BTVsNoNdNonParametricToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.BTVsNoNdNonParametricToolStripMenuItem.Text = "Non-Parametric";
            this.BTVsNoNdNonParametricToolStripMenuItem.Click += new System.EventHandler(this.BTVsNoNdNonParametricToolStripMenuItem_Click);
            // 
            // BTVsNoNdAllToolStripMenuItem
            // 
            this.BTVsNoNdAllToolStripMenuItem.MergeIndex = 618;
            this.BTVsNoNdAllToolStripMenuItem.Name = "BTVsNoNdAllToolStripMenuItem";
            this.BTVsNoNdAllToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.BTVsNoNdAllToolStripMenuItem.Text = "All";
            this.BTVsNoNdAllToolStripMenuItem.Click += new System.EventHandler(this.BTVsNoNdAllToolStripMenuItem_Click);
            // 
            // BackgroundwNDsToolStripMenuItem
            // 
            this.BackgroundwNDsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.BTVsWNDsNormalToolStripMenuItem,
            this.BTVsWNDsGammaToolStripMenuItem,
            this.BTVsWNDsLognormalToolStripMenuItem,
            this.BTVsWNDsNonParametricToolStripMenuItem,
            this.BTVsWNDsAllToolStripMenuItem});
            this.BackgroundwNDsToolStripMenuItem.Name = "BackgroundwNDsToolStripMenuItem";
            this.BackgroundwNDsToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.BackgroundwNDsToolStripMenuItem.Text = "With NDs";
            // 
            // BTVsWNDsNormalToolStripMenuItem
            // 
            this.BTVsWNDsNormalToolStripMenuItem.MergeIndex = 621;
            this.BTVsWNDsNormalToolStripMenuItem.Name = "BTVsWNDsNormalToolStripMenuItem";
            this.BTVsWNDsNormalToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.BTVsWNDsNormalToolStripMenuItem.Text = "Normal";
            this.BTVsWNDsNormalToolStripMenuItem.Click += new System.EventHandler(this.BTVsWNDsNormalToolStripMenuItem_Click);
            // 
            // BTVsWNDsGammaToolStripMenuItem
            // 
            this.BTVsWNDsGammaToolStripMenuItem.MergeIndex = 622;
            this.BTVsWNDsGammaToolStripMenuItem.Name = "BTVsWNDsGammaToolStripMenuItem";
            this.BTVsWNDsGammaToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.BTVsWNDsGammaToolStripMenuItem.Text = "Gamma";
            this.BTVsWNDsGammaToolStripMenuItem.Click += new System.EventHandler(this.BTVsWNDsGammaToolStripMenuItem_Click);
            // 
            // BTVsWNDsLognormalToolStripMenuItem
            // 
            this.BTVsWNDsLognormalToolStripMenuItem.MergeIndex = 624;
            this.BTVsWNDsLognormalToolStripMenuItem.Name = "BTVsWNDsLognormalToolStripMenuItem";
            this.BTVsWNDsLognormalToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.BTVsWNDsLognormalToolStripMenuItem.Text = "Lognormal";
            this.BTVsWNDsLognormalToolStripMenuItem.Click += new System.EventHandler(this.BTVsWNDsLognormalToolStripMenuItem_Click);
            // 
            // BTVsWNDsNonParametricToolStripMenuItem
            // 
            this.BTVsWNDsNonParametricToolStripMenuItem.MergeIndex = 626;
            this.BTVsWNDsNonParametricToolStripMenuItem.Name = "BTVsWNDsNonParametricToolStripMenuItem";
            this.BTVsWNDsNonParametricToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.BTVsWNDsNonParametricToolStripMenuItem.Text = "Non-Parametric";
            this.BTVsWNDsNonParametricToolStripMenuItem.Click += new System.EventHandler(this.BTVsWNDsNonParametricToolStripMenuItem_Click);
            // 
            // BTVsWNDsAllToolStripMenuItem
            // 
            this.BTVsWNDsAllToolStripMenuItem.MergeIndex = 628;
            this.BTVsWNDsAllToolStripMenuItem.Name = "BTVsWNDsAllToolStripMenuItem";
            this.BTVsWNDsAllToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.BTVsWNDsAllToolStripMenuItem.Text = "All";
            this.BTVsWNDsAllToolStripMenuItem.Click += new System.EventHandler(this.BTVsWNDsAllToolStripMenuItem_Click);
            // 
            // BTVsNormalToolStripMenuItem
            // 
            this.BTVsNormalToolStripMenuItem.MergeIndex = 602;
            this.BTVsNormalToolStripMenuItem.Name = "BTVsNormalToolStripMenuItem";
            this.BTVsNormalToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.BTVsNormalToolStripMenuItem.Text = "Normal";
            this.BTVsNormalToolStripMenuItem.Click += new System.EventHandler(this.BTVsNormalToolStripMenuItem_Click);
            // 
            // BTVsGammaToolStripMenuItem
            // 
            this.BTVsGammaToolStripMenuItem.MergeIndex = 604;
            this.BTVsGammaToolStripMenuItem.Name = "BTVsGammaToolStripMenuItem";
            this.BTVsGammaToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.BTVsGammaToolStripMenuItem.Text = "Gamma";
            this.BTVsGammaToolStripMenuItem.Click += new System.EventHandler(this.BTVsGammaToolStripMenuItem_Click);
            // 
            // BTVsLognormalToolStripMenuItem
            // 
            this.BTVsLognormalToolStripMenuItem.MergeIndex = 606;
            this.BTVsLognormalToolStripMenuItem.Name = "BTVsLognormalToolStripMenuItem";
            this.BTVsLognormalToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.BTVsLognormalToolStripMenuItem.Text = "Lognormal";
            this.BTVsLognormalToolStripMenuItem.Click += new System.EventHandler(this.BTVsLognormalToolStripMenuItem_Click);
            // 
            // BTVsNonParametricToolStripMenuItem
            // 
            this.BTVsNonParametricToolStripMenuItem.MergeIndex = 608;
            this.BTVsNonParametricToolStripMenuItem.Name = "BTVsNonParametricToolStripMenuItem";
            this.BTVsNonParametricToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.BTVsNonParametricToolStripMenuItem.Text = "Non-Parametric";
            this.BTVsNonParametricToolStripMenuItem.Click += new System.EventHandler(this.BTVsNonParametricToolStripMenuItem_Click);
            // 
            // BTVsAllToolStripMenuItem
            // 
            this.BTVsAllToolStripMenuItem.MergeIndex = 609;
            this.BTVsAllToolStripMenuItem.Name = "BTVsAllToolStripMenuItem";
            this.BTVsAllToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.BTVsAllToolStripMenuItem.Text = "All";
            this.BTVsAllToolStripMenuItem.Click += new System.EventHandler(this.BTVsAllToolStripMenuItem_Click);
            // 
            // uCLToolStripMenuItem
            // 
            this.uCLToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.UCLsNoNdToolStripMenuItem,
            this.UCLsWNDsToolStripMenuItem,
            this.NoNDsUCLsNormalToolStripMenuItem,
            this.NoNDsUCLsGammaToolStripMenuItem,
            this.NoNDsUCLsLognormalToolStripMenuItem,
            this.NoNDsUCLsNonParametricToolStripMenuItem,
            this.NoNDsUCLsAllToolStripMenuItem});
            this.uCLToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.uCLToolStripMenuItem.MergeIndex = 700;
            this.uCLToolStripMenuItem.Name = "uCLToolStripMenuItem";
            this.uCLToolStripMenuItem.Size = new System.Drawing.Size(90, 24);
            this.uCLToolStripMenuItem.Text = "&UCLs/EPCs";
            this.uCLToolStripMenuItem.ToolTipText = "Upper Confidence Limits (UCLs) used to Estimate Exposure Point Concentration (EP" +
    "C) Terms.";
            // 
            // UCLsNoNdToolStripMenuItem
            // 
            this.UCLsNoNdToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Full_UCLnormalToolStripMenuItem,
            this.Full_UCLgammaToolStripMenuItem,
            this.Full_UCL_lognormalToolStripMenuItem,
            this.Full_UCLnonParametricToolStripMenuItem,
            this.Full_UCLallToolStripMenuItem});
            this.UCLsNoNdToolStripMenuItem.MergeIndex = 710;
            this.UCLsNoNdToolStripMenuItem.Name = "UCLsNoNdToolStripMenuItem";
            this.UCLsNoNdToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.UCLsNoNdToolStripMenuItem.Text = "Full (w/o NDs)";
            // 
            // Full_UCLnormalToolStripMenuItem
            // 
            this.Full_UCLnormalToolStripMenuItem.MergeIndex = 711;
            this.Full_UCLnormalToolStripMenuItem.Name = "Full_UCLnormalToolStripMenuItem";
            this.Full_UCLnormalToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.Full_UCLnormalToolStripMenuItem.Text = "Normal";
            this.Full_UCLnormalToolStripMenuItem.Click += new System.EventHandler(this.Full_UCLnormalToolStripMenuItem_Click);
            // 
            // Full_UCLgammaToolStripMenuItem
            // 
            this.Full_UCLgammaToolStripMenuItem.MergeIndex = 712;
            this.Full_UCLgammaToolStripMenuItem.Name = "Full_UCLgammaToolStripMenuItem";
            this.Full_UCLgammaToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.Full_UCLgammaToolStripMenuItem.Text = "Gamma";
            this.Full_UCLgammaToolStripMenuItem.Click += new System.EventHandler(this.Full_UCLgammaToolStripMenuItem_Click);
            // 
            // Full_UCL_lognormalToolStripMenuItem
            // 
            this.Full_UCL_lognormalToolStripMenuItem.MergeIndex = 713;
            this.Full_UCL_lognormalToolStripMenuItem.Name = "Full_UCL_lognormalToolStripMenuItem";
            this.Full_UCL_lognormalToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.Full_UCL_lognormalToolStripMenuItem.Text = "Lognormal";
            this.Full_UCL_lognormalToolStripMenuItem.Click += new System.EventHandler(this.Full_UCL_lognormalToolStripMenuItem_Click);
            // 
            // Full_UCLnonParametricToolStripMenuItem
            // 
            this.Full_UCLnonParametricToolStripMenuItem.MergeIndex = 714;
            this.Full_UCLnonParametricToolStripMenuItem.Name = "Full_UCLnonParametricToolStripMenuItem";
            this.Full_UCLnonParametricToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.Full_UCLnonParametricToolStripMenuItem.Text = "Non-Parametric";
            this.Full_UCLnonParametricToolStripMenuItem.Click += new System.EventHandler(this.Full_UCLnonParametricToolStripMenuItem_Click);
            // 
            // Full_UCLallToolStripMenuItem
            // 
            this.Full_UCLallToolStripMenuItem.MergeIndex = 715;
            this.Full_UCLallToolStripMenuItem.Name = "Full_UCLallToolStripMenuItem";
            this.Full_UCLallToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.Full_UCLallToolStripMenuItem.Text = "All";
            this.Full_UCLallToolStripMenuItem.Click += new System.EventHandler(this.Full_UCLallToolStripMenuItem_Click);
            // 
            // UCLsWNDsToolStripMenuItem
            // 
            this.UCLsWNDsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.wNDsUCLnormalToolStripMenuItem,
            this.wNDsUCLgammaToolStripMenuItem,
            this.wNDsUCLlognormalToolStripMenuItem,
            this.wNDsUCLnonParametricToolStripMenuItem,
            this.wNDsUCLallToolStripMenuItem});
            this.UCLsWNDsToolStripMenuItem.MergeIndex = 720;
            this.UCLsWNDsToolStripMenuItem.Name = "UCLsWNDsToolStripMenuItem";
            this.UCLsWNDsToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.UCLsWNDsToolStripMenuItem.Text = "With NDs";
            // 
            // wNDsUCLnormalToolStripMenuItem
            // 
            this.wNDsUCLnormalToolStripMenuItem.MergeIndex = 721;
            this.wNDsUCLnormalToolStripMenuItem.Name = "wNDsUCLnormalToolStripMenuItem";
            this.wNDsUCLnormalToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.wNDsUCLnormalToolStripMenuItem.Text = "Normal";
            this.wNDsUCLnormalToolStripMenuItem.Click += new System.EventHandler(this.wNDsUCLnormalToolStripMenuItem_Click);
            // 
            // wNDsUCLgammaToolStripMenuItem
            // 
            this.wNDsUCLgammaToolStripMenuItem.MergeIndex = 722;
            this.wNDsUCLgammaToolStripMenuItem.Name = "wNDsUCLgammaToolStripMenuItem";
            this.wNDsUCLgammaToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.wNDsUCLgammaToolStripMenuItem.Text = "Gamma";
            this.wNDsUCLgammaToolStripMenuItem.Click += new System.EventHandler(this.wNDsUCLgammaToolStripMenuItem_Click);
            // 
            // wNDsUCLlognormalToolStripMenuItem
            // 
            this.wNDsUCLlognormalToolStripMenuItem.MergeIndex = 723;
            this.wNDsUCLlognormalToolStripMenuItem.Name = "wNDsUCLlognormalToolStripMenuItem";
            this.wNDsUCLlognormalToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.wNDsUCLlognormalToolStripMenuItem.Text = "Lognormal";
            this.wNDsUCLlognormalToolStripMenuItem.Click += new System.EventHandler(this.wNDsUCLlognormalToolStripMenuItem_Click);
            // 
            // wNDsUCLnonParametricToolStripMenuItem
            // 
            this.wNDsUCLnonParametricToolStripMenuItem.MergeIndex = 724;
            this.wNDsUCLnonParametricToolStripMenuItem.Name = "wNDsUCLnonParametricToolStripMenuItem";
            this.wNDsUCLnonParametricToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.wNDsUCLnonParametricToolStripMenuItem.Text = "Non-Parametric";
            this.wNDsUCLnonParametricToolStripMenuItem.Click += new System.EventHandler(this.wNDsUCLnonParametricToolStripMenuItem_Click);
            // 
            // wNDsUCLallToolStripMenuItem
            // 
            this.wNDsUCLallToolStripMenuItem.MergeIndex = 725;
            this.wNDsUCLallToolStripMenuItem.Name = "wNDsUCLallToolStripMenuItem";
            this.wNDsUCLallToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.wNDsUCLallToolStripMenuItem.Text = "All";
            this.wNDsUCLallToolStripMenuItem.Click += new System.EventHandler(this.wNDsUCLallToolStripMenuItem_Click);
            // 
            // NoNDsUCLsNormalToolStripMenuItem
            // 
            this.NoNDsUCLsNormalToolStripMenuItem.MergeIndex = 701;
            this.NoNDsUCLsNormalToolStripMenuItem.Name = "NoNDsUCLsNormalToolStripMenuItem";
            this.NoNDsUCLsNormalToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.NoNDsUCLsNormalToolStripMenuItem.Text = "Normal";
            this.NoNDsUCLsNormalToolStripMenuItem.Click += new System.EventHandler(this.NoNDsUCLsNormalToolStripMenuItem_Click);
            // 
            // NoNDsUCLsGammaToolStripMenuItem
            // 
            this.NoNDsUCLsGammaToolStripMenuItem.MergeIndex = 702;
            this.NoNDsUCLsGammaToolStripMenuItem.Name = "NoNDsUCLsGammaToolStripMenuItem";
            this.NoNDsUCLsGammaToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.NoNDsUCLsGammaToolStripMenuItem.Text = "Gamma";
            this.NoNDsUCLsGammaToolStripMenuItem.Click += new System.EventHandler(this.NoNDsUCLsGammaToolStripMenuItem_Click);
            // 
            // NoNDsUCLsLognormalToolStripMenuItem
            // 
            this.NoNDsUCLsLognormalToolStripMenuItem.MergeIndex = 703;
            this.NoNDsUCLsLognormalToolStripMenuItem.Name = "NoNDsUCLsLognormalToolStripMenuItem";
            this.NoNDsUCLsLognormalToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.NoNDsUCLsLognormalToolStripMenuItem.Text = "Lognormal";
            this.NoNDsUCLsLognormalToolStripMenuItem.Click += new System.EventHandler(this.NoNDsUCLsLognormalToolStripMenuItem_Click);
            // 
            // NoNDsUCLsNonParametricToolStripMenuItem
            // 
            this.NoNDsUCLsNonParametricToolStripMenuItem.MergeIndex = 704;
            this.NoNDsUCLsNonParametricToolStripMenuItem.Name = "NoNDsUCLsNonParametricToolStripMenuItem";
            this.NoNDsUCLsNonParametricToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.NoNDsUCLsNonParametricToolStripMenuItem.Text = "Non-Parametric";
            this.NoNDsUCLsNonParametricToolStripMenuItem.Click += new System.EventHandler(this.NoNDsUCLsNonParametricToolStripMenuItem_Click);
            // 
            // NoNDsUCLsAllToolStripMenuItem
            // 
            this.NoNDsUCLsAllToolStripMenuItem.MergeIndex = 705;
            this.NoNDsUCLsAllToolStripMenuItem.Name = "NoNDsUCLsAllToolStripMenuItem";
            this.NoNDsUCLsAllToolStripMenuItem.Size = new System.Drawing.Size(183, 24);
            this.NoNDsUCLsAllToolStripMenuItem.Text = "All";
            this.NoNDsUCLsAllToolStripMenuItem.Click += new System.EventHandler(this.NoNDsUCLsAllToolStripMenuItem_Click);
            // 
            // fpSpread1
            // 
            this.fpSpread1.AccessibleDescription = "";
            this.fpSpread1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fpSpread1.Location = new System.Drawing.Point(0, 26);
            this.fpSpread1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.fpSpread1.Name = "fpSpread1";
            this.fpSpread1.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpSpread1_Sheet1});
            this.fpSpread1.Size = new System.Drawing.Size(980, 410);
            this.fpSpread1.TabIndex = 1;
            this.fpSpread1.Change += new FarPoint.Win.Spread.ChangeEventHandler(this.fpSpread1_Change);
            this.fpSpread1.CellClick += fpSpread1_CellClick;
            // 
            // fpSpread1_Sheet1
            // 
            this.fpSpread1_Sheet1.Reset();
            this.fpSpread1_Sheet1.SheetName = "Sheet1";

            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.headerNameToolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(172, 28);
            // 
            // headerNameToolStripMenuItem1
            // 
            this.headerNameToolStripMenuItem1.Name = "headerNameToolStripMenuItem1";
            this.headerNameToolStripMenuItem1.Size = new System.Drawing.Size(171, 24);
            this.headerNameToolStripMenuItem1.Text = "Header Name";
            this.headerNameToolStripMenuItem1.Click += new System.EventHandler(this.headerNameToolStripMenuItem1_Click);
            // 
            // Worksheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(980, 436);
            this.ContextMenuStrip = contextMenuStrip1;
            this.Controls.Add(this.fpSpread1);
            this.Controls.Add(this.menuStrip2);
            this.MainMenuStrip = this.menuStrip2;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "Worksheet";
            this.Text = "Worksheet";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.Worksheet_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Worksheet_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Worksheet_FormClosed);
            this.menuStrip2.ResumeLayout(false);
            this.menuStrip2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1_Sheet1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
