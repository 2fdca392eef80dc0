/*
 * Edits the chart's Statistics extension from a wizard page: whether the legend box is visible,
 * which side it docks to, and which study groups are added. Init must run before LoadState,
 * because it fetches the chart and Statistics that every other method uses. LoadState copies the
 * current state into the controls. After that, each checkbox click rebuilds the whole study list
 * at once through UpdateStudies. Next returns null, so this page ends the wizard.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using SysaVo.Wizard;
using DravoTec.Wizard;
using DravoTec.WinForms.Statistical;
using SysaVo.Designer;



namespace DravoTec.Designer.Statistical
{
	[ToolboxItem(false)]
	public class StudiesPage : UserControl, IWizardPage
	{
		private System.Windows.Forms.CheckBox m_checkBoxSpc;
		private System.Windows.Forms.CheckBox m_checkBoxAnova;
		private System.Windows.Forms.CheckBox m_checkBoxMatched;
		private System.Windows.Forms.CheckBox m_checkBoxTwoPopulationsMean;
		private System.Windows.Forms.CheckBox m_checkBoxXYCorrelation;
		private System.Windows.Forms.CheckBox m_checkBoxCentralTendencyMedian;
		private System.Windows.Forms.CheckBox m_checkBoxCentralTendencyMean;
		private DockedSelector m_dockSelector;
		private Label m_position;
		private Label m_labelPosition;
		private GroupBox m_centralTendencyGroup;
		private GroupBox m_meanComparisonGroup;
		private GroupBox m_otherStudiesGroup;
		private Label m_studiesLabel;
		private CheckBox m_checkShowLegendBox;
		private DravoTec.WinForms.Chart			m_chart;
		private IWizardContainer		m_container;
		private Statistics				m_statistics;
		/// <summary>
		/// True only while LoadState assigns Checked; each assignment raises CheckedChanged, and
		/// without this flag every one would rebuild the list from a half-filled page and drop
		/// groups not yet ticked.
		/// </summary>
		private bool					m_loadingStudies;

		public StudiesPage()
		{
			InitializeComponent();
		}



		void IWizardPage.Init(IWizardContainer container, PageInfo startPage)
		{
			m_container = container;

			m_chart = m_container.Chart;
			// The extension is looked up by type and cast; nothing checks it for null, so a chart
			// without a Statistics extension makes LoadState and the handlers throw.
			m_statistics = (Statistics)m_chart.Extensions.Find(typeof(Statistics));

			m_position.Font = new Font(Font, FontStyle.Bold);
		}



		bool IWizardPage.LoadState(object previousPagesData, PageInfo startPage)
		{
			// The dock selector shows the same icon as the container's current gallery item.
			m_dockSelector.Icon = m_container.CurrentGalleryIcon;

			m_checkShowLegendBox.Checked = m_statistics.LegendBox.Visible;

			m_dockSelector.CurrentAnchor = m_statistics.LegendBox.Dock;
			m_position.Text = m_statistics.LegendBox.Dock.ToString();

			// reflect the studies already held by the statistics without rebuilding the list
			m_loadingStudies = true;
			// Each box is read from one study id, and the id's name need not match the box's
			// label: the mean box follows Analysis.Skewness, SPC follows Test.Weco, correlation
			// follows Test.RegressionFTest.
			m_checkBoxCentralTendencyMean.Checked = HasStudy(StudyType.Analysis, (int)Analysis.Skewness);
			m_checkBoxCentralTendencyMedian.Checked = HasStudy(StudyType.Analysis, (int)Analysis.Median);
			m_checkBoxTwoPopulationsMean.Checked = HasStudy(StudyType.TestMulti, (int)TestMulti.TTestMeans);
			m_checkBoxMatched.Checked = HasStudy(StudyType.TestMulti, (int)TestMulti.TTestMatched);
			m_checkBoxAnova.Checked = HasStudy(StudyType.TestMulti, (int)TestMulti.AnovaF);
			m_checkBoxSpc.Checked = HasStudy(StudyType.Test, (int)Test.Weco);
			m_checkBoxXYCorrelation.Checked = HasStudy(StudyType.Test, (int)Test.RegressionFTest);
			m_loadingStudies = false;

			// disables controls while legend box is not checked
			UpdateControlsUsability(m_statistics.LegendBox.Visible);

			return true;
		}



		IWizardPage IWizardPage.Next(ref object currentPageData, PageInfo pageInfo)
		{
			return null; // return null ... last one
		}



		bool IWizardPage.ValidateNext()
		{
			return true;
		}



		private void OnCheckShowLegendCheckedChanged(object sender, System.EventArgs e)
		{
			// The change goes straight to the chart's legend box; the page has no separate apply
			// step.
			m_statistics.LegendBox.Visible = m_checkShowLegendBox.Checked;

			// disables/enables controls while legend box is not checked
			UpdateControlsUsability(m_statistics.LegendBox.Visible);

		}



		private void m_dockSelector_SelectionChanged(object sender, System.EventArgs e)
		{
			// VisibleAnchors limits the selector to Left and Right, so only those two docks can be
			// chosen here.
			m_statistics.LegendBox.Dock = m_dockSelector.CurrentAnchor;
			m_position.Text = m_statistics.LegendBox.Dock.ToString();
		}



		/// <summary>
		/// The show-legend checkbox is not in this list, so it stays enabled and the user can
		/// always turn the legend back on.
		/// </summary>
		private void UpdateControlsUsability(bool enabled)
		{
			m_dockSelector.Enabled = enabled;
			m_checkBoxCentralTendencyMean.Enabled = enabled;
			m_checkBoxCentralTendencyMedian.Enabled = enabled;
			m_checkBoxTwoPopulationsMean.Enabled = enabled;
			m_checkBoxMatched.Enabled = enabled;
			m_checkBoxAnova.Enabled = enabled;
			m_checkBoxSpc.Enabled = enabled;
			m_checkBoxXYCorrelation.Enabled = enabled;
			m_centralTendencyGroup.Enabled = enabled;
			m_meanComparisonGroup.Enabled = enabled;
			m_otherStudiesGroup.Enabled = enabled;
			m_studiesLabel.Enabled = enabled;
			m_position.Enabled = enabled;
			m_labelPosition.Enabled = enabled;
		}

		private void UpdateStudies()
		{
			// Clearing first and then re-adding every checked group keeps the list equal to the
			// boxes. Any other study in the list is lost on the first click.
			m_statistics.Studies.Clear();

			// Statistics

			if (m_checkBoxCentralTendencyMean.Checked) m_statistics.Studies.Add(StudyGroup.CentralTendencyMean);
			if (m_checkBoxCentralTendencyMedian.Checked) m_statistics.Studies.Add(StudyGroup.CentralTendencyMedian);

			// Mean Comparison

			if (m_checkBoxTwoPopulationsMean.Checked) m_statistics.Studies.Add(StudyGroup.TwoPopulations);
			if (m_checkBoxMatched.Checked) m_statistics.Studies.Add(StudyGroup.MatchedPopulations);

			// Other Studies

			if (m_checkBoxAnova.Checked) m_statistics.Studies.Add(StudyGroup.Anova);
			if (m_checkBoxSpc.Checked) m_statistics.Studies.Add(StudyGroup.Spc);
			if (m_checkBoxXYCorrelation.Checked) m_statistics.Studies.Add(StudyGroup.XYCorrelation);
		}


		private void OnStatisticalOptionChecked(object sender, EventArgs e)
		{
			// Skipped during LoadState, whose boxes are only mirroring studies already present.
			if (!m_loadingStudies) UpdateStudies();
		}

		/// <summary>
		/// A group is taken as present when a study that only this group adds is in the list.
		/// </summary>
		private bool HasStudy(StudyType type, int id)
		{
			// Find returns null when no study of that type and id is in the list.
			return m_statistics.Studies.Find(type, id) != null;
		}

#region Windows.Forms interface designer use only

		private void InitializeComponent()
		{
			// labels
			m_studiesLabel = new Label();

			// check boxes
			m_checkBoxSpc = new CheckBox();
			m_checkBoxAnova = new CheckBox();
			m_checkBoxMatched = new CheckBox();
			m_checkBoxTwoPopulationsMean = new CheckBox();
			m_checkBoxXYCorrelation = new CheckBox();
			m_checkBoxCentralTendencyMedian = new CheckBox();
			m_checkBoxCentralTendencyMean = new CheckBox();
			m_checkShowLegendBox = new CheckBox();

			// others
			m_dockSelector = new DravoTec.Wizard.DockedSelector();

			Label separator = new Label();
			m_position = new Label();
			m_labelPosition = new Label();

			m_centralTendencyGroup = new GroupBox();
			m_meanComparisonGroup = new GroupBox();
			m_otherStudiesGroup = new GroupBox();
			m_centralTendencyGroup.SuspendLayout();
			m_meanComparisonGroup.SuspendLayout();
			m_otherStudiesGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// separator
			// 
			separator.BackColor = System.Drawing.SystemColors.ControlDark;
			separator.Location = new System.Drawing.Point(5, 63);
			separator.Name = "separator1";
			separator.Size = new System.Drawing.Size(266, 1);
			separator.TabIndex = 4;
			// 
			// m_studiesLabel
			// 
			m_studiesLabel.AutoSize = true;
			m_studiesLabel.BackColor = System.Drawing.Color.Transparent;
			m_studiesLabel.Location = new System.Drawing.Point(7, 75);
			m_studiesLabel.Name = "m_studiesLabel";
			m_studiesLabel.Size = new System.Drawing.Size(93, 13);
			m_studiesLabel.TabIndex = 5;
			m_studiesLabel.Text = "Statistical Studies:";
			// 
			// m_checkBoxSpc
			// 
			m_checkBoxSpc.AutoSize = true;
			m_checkBoxSpc.BackColor = System.Drawing.Color.Transparent;
			m_checkBoxSpc.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			m_checkBoxSpc.Location = new System.Drawing.Point(6, 45);
			m_checkBoxSpc.Name = "m_checkBoxSpc";
			m_checkBoxSpc.Size = new System.Drawing.Size(178, 17);
			m_checkBoxSpc.TabIndex = 1;
			m_checkBoxSpc.Text = "Statistical Process Control (SPC)";
			m_checkBoxSpc.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			m_checkBoxSpc.UseVisualStyleBackColor = false;
			m_checkBoxSpc.CheckedChanged += new System.EventHandler(OnStatisticalOptionChecked);
			// 
			// m_checkBoxAnova
			// 
			m_checkBoxAnova.AutoSize = true;
			m_checkBoxAnova.BackColor = System.Drawing.Color.Transparent;
			m_checkBoxAnova.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			m_checkBoxAnova.Location = new System.Drawing.Point(6, 22);
			m_checkBoxAnova.Name = "m_checkBoxAnova";
			m_checkBoxAnova.Size = new System.Drawing.Size(161, 17);
			m_checkBoxAnova.TabIndex = 0;
			m_checkBoxAnova.Text = "Analysis of Variance (Anova)";
			m_checkBoxAnova.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			m_checkBoxAnova.UseVisualStyleBackColor = false;
			m_checkBoxAnova.CheckedChanged += new System.EventHandler(OnStatisticalOptionChecked);
			// 
			// m_checkBoxMatched
			// 
			m_checkBoxMatched.AutoSize = true;
			m_checkBoxMatched.BackColor = System.Drawing.Color.Transparent;
			m_checkBoxMatched.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			m_checkBoxMatched.Location = new System.Drawing.Point(6, 39);
			m_checkBoxMatched.Name = "m_checkBoxMatched";
			m_checkBoxMatched.Size = new System.Drawing.Size(126, 17);
			m_checkBoxMatched.TabIndex = 1;
			m_checkBoxMatched.Text = "Matched Populations";
			m_checkBoxMatched.UseVisualStyleBackColor = false;
			m_checkBoxMatched.CheckedChanged += new System.EventHandler(OnStatisticalOptionChecked);
			// 
			// m_checkBoxTwoPopulationsMean
			// 
			m_checkBoxTwoPopulationsMean.AutoSize = true;
			m_checkBoxTwoPopulationsMean.BackColor = System.Drawing.Color.Transparent;
			m_checkBoxTwoPopulationsMean.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			m_checkBoxTwoPopulationsMean.Location = new System.Drawing.Point(6, 19);
			m_checkBoxTwoPopulationsMean.Name = "m_checkBoxTwoPopulationsMean";
			m_checkBoxTwoPopulationsMean.Size = new System.Drawing.Size(126, 17);
			m_checkBoxTwoPopulationsMean.TabIndex = 0;
			m_checkBoxTwoPopulationsMean.Text = "Any Two Populations";
			m_checkBoxTwoPopulationsMean.UseVisualStyleBackColor = false;
			m_checkBoxTwoPopulationsMean.CheckedChanged += new System.EventHandler(OnStatisticalOptionChecked);
			// 
			// m_checkBoxXYCorrelation
			// 
			m_checkBoxXYCorrelation.AutoSize = true;
			m_checkBoxXYCorrelation.BackColor = System.Drawing.Color.Transparent;
			m_checkBoxXYCorrelation.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			m_checkBoxXYCorrelation.Location = new System.Drawing.Point(6, 68);
			m_checkBoxXYCorrelation.Name = "m_checkBoxXYCorrelation";
			m_checkBoxXYCorrelation.Size = new System.Drawing.Size(98, 17);
			m_checkBoxXYCorrelation.TabIndex = 2;
			m_checkBoxXYCorrelation.Text = "X/Y Correlation";
			m_checkBoxXYCorrelation.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			m_checkBoxXYCorrelation.UseVisualStyleBackColor = false;
			m_checkBoxXYCorrelation.CheckedChanged += new System.EventHandler(OnStatisticalOptionChecked);
			// 
			// m_checkBoxCentralTendencyMedian
			// 
			m_checkBoxCentralTendencyMedian.AutoSize = true;
			m_checkBoxCentralTendencyMedian.BackColor = System.Drawing.Color.Transparent;
			m_checkBoxCentralTendencyMedian.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			m_checkBoxCentralTendencyMedian.Location = new System.Drawing.Point(153, 19);
			m_checkBoxCentralTendencyMedian.Name = "m_checkBoxCentralTendencyMedian";
			m_checkBoxCentralTendencyMedian.Size = new System.Drawing.Size(91, 17);
			m_checkBoxCentralTendencyMedian.TabIndex = 1;
			m_checkBoxCentralTendencyMedian.Text = "Using Median";
			m_checkBoxCentralTendencyMedian.UseVisualStyleBackColor = false;
			m_checkBoxCentralTendencyMedian.CheckedChanged += new System.EventHandler(this.OnStatisticalOptionChecked);
			// 
			// m_checkBoxCentralTendencyMean
			// 
			m_checkBoxCentralTendencyMean.AutoSize = true;
			m_checkBoxCentralTendencyMean.BackColor = System.Drawing.Color.Transparent;
			m_checkBoxCentralTendencyMean.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			m_checkBoxCentralTendencyMean.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			m_checkBoxCentralTendencyMean.Location = new System.Drawing.Point(6, 19);
			m_checkBoxCentralTendencyMean.Name = "m_checkBoxCentralTendencyMean";
			m_checkBoxCentralTendencyMean.Size = new System.Drawing.Size(132, 17);
			m_checkBoxCentralTendencyMean.TabIndex = 0;
			m_checkBoxCentralTendencyMean.Text = "Using Mean (Average)";
			m_checkBoxCentralTendencyMean.UseVisualStyleBackColor = false;
			m_checkBoxCentralTendencyMean.CheckedChanged += new System.EventHandler(OnStatisticalOptionChecked);
			// 
			// m_checkShowLegendBox
			// 
			m_checkShowLegendBox.AutoSize = true;
			m_checkShowLegendBox.BackColor = System.Drawing.Color.Transparent;
			m_checkShowLegendBox.Location = new System.Drawing.Point(7, 9);
			m_checkShowLegendBox.Name = "m_checkShowLegendBox";
			m_checkShowLegendBox.Size = new System.Drawing.Size(113, 17);
			m_checkShowLegendBox.TabIndex = 0;
			m_checkShowLegendBox.Text = "&Show Legend Box";
			m_checkShowLegendBox.UseVisualStyleBackColor = false;
			m_checkShowLegendBox.CheckedChanged += new System.EventHandler(this.OnCheckShowLegendCheckedChanged);
			// 
			// m_dockSelector
			// 
			m_dockSelector.Location = new System.Drawing.Point(192, -3);
			m_dockSelector.Name = "m_dockSelector";
			m_dockSelector.Partitions = 1;
			m_dockSelector.Size = new System.Drawing.Size(70, 70);
			m_dockSelector.TabIndex = 1;
			m_dockSelector.VisibleAnchors = (AnchorStyles.Left | AnchorStyles.Right);
			m_dockSelector.SelectionChanged += new System.EventHandler(this.m_dockSelector_SelectionChanged);
			// 
			// m_position
			// 
			m_position.AutoSize = true;
			m_position.BackColor = System.Drawing.Color.Transparent;
			m_position.Location = new System.Drawing.Point(60, 32);
			m_position.Name = "m_position";
			m_position.Size = new System.Drawing.Size(43, 13);
			m_position.TabIndex = 3;
			m_position.Text = "position";
			// 
			// m_labelPosition
			// 
			m_labelPosition.AutoSize = true;
			m_labelPosition.BackColor = System.Drawing.Color.Transparent;
			m_labelPosition.Location = new System.Drawing.Point(7, 32);
			m_labelPosition.Name = "m_labelPosition";
			m_labelPosition.Size = new System.Drawing.Size(47, 13);
			m_labelPosition.TabIndex = 2;
			m_labelPosition.Text = "&Position:";
			// 
			// m_centralTendencyGroup
			// 
			m_centralTendencyGroup.BackColor = System.Drawing.Color.Transparent;
			m_centralTendencyGroup.Controls.Add(this.m_checkBoxCentralTendencyMedian);
			m_centralTendencyGroup.Controls.Add(this.m_checkBoxCentralTendencyMean);
			m_centralTendencyGroup.Location = new System.Drawing.Point(10, 95);
			m_centralTendencyGroup.Name = "m_centralTendencyGroup";
			m_centralTendencyGroup.Size = new System.Drawing.Size(252, 46);
			m_centralTendencyGroup.TabIndex = 6;
			m_centralTendencyGroup.TabStop = false;
			m_centralTendencyGroup.Text = "Central Tendency Analysis";
			// 
			// m_meanComparisonGroup
			// 
			m_meanComparisonGroup.BackColor = System.Drawing.Color.Transparent;
			m_meanComparisonGroup.Controls.Add(this.m_checkBoxTwoPopulationsMean);
			m_meanComparisonGroup.Controls.Add(this.m_checkBoxMatched);
			m_meanComparisonGroup.Location = new System.Drawing.Point(10, 147);
			m_meanComparisonGroup.Name = "m_meanComparisonGroup";
			m_meanComparisonGroup.Size = new System.Drawing.Size(252, 62);
			m_meanComparisonGroup.TabIndex = 7;
			m_meanComparisonGroup.TabStop = false;
			m_meanComparisonGroup.Text = "Comparison of Population\'s Means";
			// 
			// m_otherStudiesGroup
			// 
			m_otherStudiesGroup.BackColor = System.Drawing.Color.Transparent;
			m_otherStudiesGroup.Controls.Add(this.m_checkBoxAnova);
			m_otherStudiesGroup.Controls.Add(this.m_checkBoxXYCorrelation);
			m_otherStudiesGroup.Controls.Add(this.m_checkBoxSpc);
			m_otherStudiesGroup.Location = new System.Drawing.Point(10, 215);
			m_otherStudiesGroup.Name = "m_otherStudiesGroup";
			m_otherStudiesGroup.Size = new System.Drawing.Size(252, 92);
			m_otherStudiesGroup.TabIndex = 8;
			m_otherStudiesGroup.TabStop = false;
			m_otherStudiesGroup.Text = " Other Studies";
			// 
			// StudiesPage
			// 
			this.Controls.Add(this.m_otherStudiesGroup);
			this.Controls.Add(this.m_meanComparisonGroup);
			this.Controls.Add(this.m_centralTendencyGroup);
			this.Controls.Add(separator);
			this.Controls.Add(this.m_dockSelector);
			this.Controls.Add(this.m_position);
			this.Controls.Add(this.m_labelPosition);
			this.Controls.Add(this.m_studiesLabel);
			this.Controls.Add(this.m_checkShowLegendBox);
			this.Name = "StudiesPage";
			this.Size = new System.Drawing.Size(274, 310);
			m_centralTendencyGroup.ResumeLayout(false);
			m_centralTendencyGroup.PerformLayout();
			m_meanComparisonGroup.ResumeLayout(false);
			m_meanComparisonGroup.PerformLayout();
			m_otherStudiesGroup.ResumeLayout(false);
			m_otherStudiesGroup.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			// The base painting is not called. The brush is built for the whole client rectangle,
			// only the clip area is filled, and the brush is disposed after each paint.
			using (Brush brush = ShadowedForm.CreateBackgroundBrush(ClientRectangle))
				e.Graphics.FillRectangle(brush, e.ClipRectangle);
		}
	}
}
