/*
 * A window that shows one chart bound to a file through a helper, with menu commands to save the
 * data, export the chart as a bitmap, copy it and print it. The constructor builds the controls,
 * binds the helper to the chart, then applies a fixed skin. On closing it offers to save and
 * removes its own entry from the main form's navigation list. Once DravoTecWorkAround has stored
 * series names, the chart-change handler writes them back as X-axis labels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.Adornments;

namespace LorriRa
{
	public class Graph : Form
	{
		/// <summary>
		/// Created in the constructor around chart1; its FileName drives the window title, ToString
		/// and the close log message.
		/// </summary>
		private GraphIOHelper gioh;

		/// <summary>
		/// Used to find, rename and remove the navigation list entry whose Tag is this form.
		/// </summary>
		private MainForm mainForm;

		/// <summary>
		/// Stays false until DravoTecWorkAround runs, and both relabeling handlers return at once
		/// while it is false.
		/// </summary>
		private bool FxWorkAround;

		/// <summary>
		/// Entry i becomes the X-axis label at index i, for i below chart1.Data.Series; null
		/// entries are skipped.
		/// </summary>
		private string[] SeriesNames;

		/// <summary>
		/// These three vectors are only stored and returned through their properties; nothing shown
		/// here reads them.
		/// </summary>
		private double[] LeftBinVector;

		private double[] MidBinVector;

		private double[] RightBinVector;

		private IContainer components;

		private MenuStrip menuStrip1;

		private Chart chart1;

		private ToolStripMenuItem fileToolStripMenuItem;

		private ToolStripMenuItem closeToolStripMenuItem;

		private ToolStripSeparator toolStripSeparator1;

		private ToolStripMenuItem saveToolStripMenuItem;

		private ToolStripMenuItem saveAsToolStripMenuItem;

		private ToolStripSeparator toolStripSeparator2;

		private ToolStripMenuItem pageSetupToolStripMenuItem;

		private ToolStripMenuItem printToolStripMenuItem;

		private ToolStripMenuItem printPreviewToolStripMenuItem;

		private ToolStripMenuItem editToolStripMenuItem;

		private ToolStripMenuItem copyGraphToolStripMenuItem;

		private ToolStripMenuItem saveGraphToolStripMenuItem;

		private ToolStripMenuItem toolStripMenuItem1;

		private ToolStripMenuItem toolStripMenuItem2;

		private ToolStripMenuItem toolStripMenuItem3;

		private ToolStripMenuItem toolStripMenuItem4;

		private ToolStripMenuItem toolStripMenuItem5;

		private ToolStripMenuItem toolStripMenuItem6;

		private ToolStripMenuItem toolStripMenuItem7;

		private ToolStripMenuItem toolStripMenuItem8;

		private ToolStripMenuItem toolStripMenuItem9;

		private ToolStripMenuItem toolStripMenuItem10;

		private ToolStripMenuItem toolStripMenuItem11;

		private ToolStripMenuItem toolStripMenuItem12;

		private ToolStripMenuItem toolStripMenuItem13;

		private ToolStripMenuItem toolStripMenuItem14;

		private ToolStripMenuItem copyChartToolStripMenuItem;

		public Chart Chart1
		{
			get
			{
				return chart1;
			}
		}

		public double[] LEFTBINVECTOR
		{
			get
			{
				return LeftBinVector;
			}
			set
			{
				LeftBinVector = value;
			}
		}

		public double[] MIDBINVECTOR
		{
			get
			{
				return MidBinVector;
			}
			set
			{
				MidBinVector = value;
			}
		}

		public double[] RIGHTBINVECTOR
		{
			get
			{
				return RightBinVector;
			}
			set
			{
				RightBinVector = value;
			}
		}

		public Graph(MainForm mainform)
		{
			InitializeComponent();
			mainForm = mainform;
			// Must follow InitializeComponent, since chart1 does not exist before it.
			gioh = new GraphIOHelper(chart1);
			// Runs after InitializeComponent, so its gradient background replaces the solid one
			// set there.
			InitializeDravoTecSkin();
		}

		private void closeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void saveToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Title and list entry are refreshed only when the helper reports a successful save.
			if (gioh.GraphSaveFile())
			{
				UpdateOutputFilenameViews();
			}
		}

		private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (gioh.GraphSaveAsFileDialog())
			{
				UpdateOutputFilenameViews();
			}
		}

		private void saveGraphToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "Bitmap Image (.bmp)|*.bmp";
			saveFileDialog.FilterIndex = 1;
			saveFileDialog.RestoreDirectory = true;
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				chart1.Export(FileFormat.Bitmap, saveFileDialog.FileName);
			}
		}

		private void copyChartToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Export without a file name is the clipboard path, as the copy graph handler's log
			// message states.
			chart1.Export(FileFormat.Bitmap);
		}

		private void pageSetupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			chart1.Printer.PageSetup();
		}

		private void printToolStripMenuItem_Click(object sender, EventArgs e)
		{
			chart1.Printer.Print();
		}

		private void printPreviewToolStripMenuItem_Click(object sender, EventArgs e)
		{
			chart1.Printer.PrintPreview();
		}

		private void copyGraphToolStripMenuItem_Click(object sender, EventArgs e)
		{
			chart1.Export(FileFormat.Bitmap);
			LogMessage.LogInformation("Successfully copied graph to the clipboard. Use Edit>Paste to paste the graph in any application (i.e.MS Word)");
		}

		private void Graph_Load(object sender, EventArgs e)
		{
		}

		private void Graph_Activated(object sender, EventArgs e)
		{
		}

		private void Graph_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cancel keeps the form open; Yes saves then drops the list entry; No drops the entry
			// without saving.
			DialogResult dialogResult = MessageBox.Show("Do you want to save the output?", "LorriRa", MessageBoxButtons.YesNoCancel);
			switch (dialogResult)
			{
			case DialogResult.Cancel:
				e.Cancel = true;
				break;
			case DialogResult.Yes:
			{
				// The save result is ignored, so the form still closes if saving fails.
				gioh.GraphSaveFile();
				foreach (ListViewItem item in mainForm.navigationList.Items)
				{
					if (item.Tag == this)
					{
						mainForm.navigationList.Items.Remove(item);
						// Stops the loop at once, because the collection being enumerated was just
						// changed.
						break;
					}
				}
				break;
			}
			case DialogResult.No:
			{
				foreach (ListViewItem item2 in mainForm.navigationList.Items)
				{
					if (item2.Tag == this)
					{
						mainForm.navigationList.Items.Remove(item2);
						break;
					}
				}
				break;
			}
			}
		}

		private void Graph_FormClosed(object sender, FormClosedEventArgs e)
		{
			LogMessage.LogInformation(gioh.FileName + " closed!");
		}

		private void chart1_ChangedByUser(object sender, ChangedByUserEventArgs e)
		{
			// The handler only does something after DravoTecWorkAround has been called. It puts the
			// stored series names back as X-axis labels.
			if (!FxWorkAround)
			{
				return;
			}
			for (int i = 0; i < chart1.Data.Series; i++)
			{
				try
				{
					// If SeriesNames is null or shorter than the series count, the thrown
					// exception is logged and the loop goes on to the next series.
					if (SeriesNames[i] != null)
					{
						((Axis)chart1.AxisX).Labels[i] = SeriesNames[i];
					}
				}
				catch (Exception ex)
				{
					LogMessage.LogWarning("Exception caught: " + ex.ToString());
				}
			}
		}

		private void chart1_Resize(object sender, EventArgs e)
		{
			if (!FxWorkAround)
			{
				return;
			}
			for (int i = 0; i < chart1.Data.Series; i++)
			{
				// Same relabeling as the chart-change handler, but a null array is skipped by this
				// check instead of caught.
				if (SeriesNames != null && SeriesNames[i] != null)
				{
					((Axis)chart1.AxisX).Labels[i] = SeriesNames[i];
				}
			}
		}

		private void InitializeDravoTecSkin()
		{
			new TitleDockable();
			GradientBackground background = new GradientBackground
			{
				ColorFrom = Color.FromArgb(163, 185, 209),
				ColorTo = Color.FromArgb(247, 248, 252),
				Type = GradientType.DiagonalRight
			};
			chart1.Background = background;
			chart1.PlotAreaColor = Color.Transparent;
			chart1.Palette = "Nature Sky";
			chart1.ContextMenus = true;
			chart1.ToolBar.Visible = false;
			chart1.Highlight.Enabled = true;
			chart1.LegendBox.Visible = true;
			chart1.LegendBox.ContentLayout = ContentLayout.Far;
			chart1.LegendBox.Dock = DockArea.Top;
		}

		private void LoadGraphSkin(string fileName)
		{
			// The skin file is looked up in the application's startup folder, not the current
			// directory.
			chart1.Import(FileFormat.Text, Application.StartupPath + "\\" + fileName);
		}

		public void SetFileName(string filename)
		{
			gioh.FileName = filename;
			Text = filename;
		}

		public override string ToString()
		{
			return gioh.GetJustFileName();
		}

		public bool GraphLoadFile(string fileName)
		{
			// The title changes only when loading succeeds; on failure the old title stays.
			bool flag = gioh.GraphLoadFile(fileName);
			if (flag)
			{
				Text = gioh.FileName;
			}
			return flag;
		}

		public void UpdateOutputFilenameViews()
		{
			if (gioh.FileName != null)
			{
				Text = gioh.FileName;
				// Needs a selected item in the navigation list, as SelectedItems[0] throws when
				// the selection is empty.
				mainForm.navigationList.SelectedItems[0].Text = ToString();
				mainForm.navigationList.Select();
			}
		}

		public void SetSeriesName(string[] varNames)
		{
			// Copies the names, so later changes to the caller's array do not reach the labels;
			// this does not set FxWorkAround, so nothing is relabeled yet.
			SeriesNames = new string[varNames.Length];
			for (int i = 0; i < varNames.Length; i++)
			{
				SeriesNames[i] = varNames[i];
			}
		}

		public void DravoTecWorkAround(string[] varNames)
		{
			FxWorkAround = true;
			// A null argument keeps the earlier names. With {"A", null, "C"} and three series,
			// labels 0 and 2 are set and label 1 is left as the chart has it.
			if (varNames != null)
			{
				SeriesNames = new string[varNames.Length];
				for (int i = 0; i < varNames.Length; i++)
				{
					if (varNames[i] != null)
					{
						SeriesNames[i] = varNames[i];
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The menu strip is hidden; the MergeAction and MergeIndex values decide where each item
		/// lands when this strip is merged into another one.
		/// </summary>
		private void InitializeComponent()
		{
			DravoTec.WinForms.Adornments.SolidBackground solidBackground = new DravoTec.WinForms.Adornments.SolidBackground();
			menuStrip1 = new System.Windows.Forms.MenuStrip();
			fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			saveGraphToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			copyChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			pageSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			copyGraphToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
			chart1 = new DravoTec.WinForms.Chart();
			menuStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)chart1).BeginInit();
			SuspendLayout();
			menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[16] { fileToolStripMenuItem, editToolStripMenuItem, toolStripMenuItem1, toolStripMenuItem2, toolStripMenuItem3, toolStripMenuItem4, toolStripMenuItem5, toolStripMenuItem6, toolStripMenuItem7, toolStripMenuItem8, toolStripMenuItem9, toolStripMenuItem10, toolStripMenuItem11, toolStripMenuItem12, toolStripMenuItem13, toolStripMenuItem14 });
			menuStrip1.Location = new System.Drawing.Point(0, 0);
			menuStrip1.Name = "menuStrip1";
			menuStrip1.Padding = new System.Windows.Forms.Padding(4, 2, 0, 2);
			menuStrip1.Size = new System.Drawing.Size(530, 23);
			menuStrip1.TabIndex = 0;
			menuStrip1.Text = "menuStrip1";
			menuStrip1.Visible = false;
			fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[10] { closeToolStripMenuItem, toolStripSeparator1, saveToolStripMenuItem, saveAsToolStripMenuItem, saveGraphToolStripMenuItem, copyChartToolStripMenuItem, toolStripSeparator2, pageSetupToolStripMenuItem, printToolStripMenuItem, printPreviewToolStripMenuItem });
			fileToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
			fileToolStripMenuItem.MergeIndex = 0;
			fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			fileToolStripMenuItem.Size = new System.Drawing.Size(37, 19);
			fileToolStripMenuItem.Text = "File";
			closeToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
			closeToolStripMenuItem.MergeIndex = 18;
			closeToolStripMenuItem.Name = "closeToolStripMenuItem";
			closeToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
			closeToolStripMenuItem.Text = "Close";
			closeToolStripMenuItem.Click += new System.EventHandler(closeToolStripMenuItem_Click);
			toolStripSeparator1.MergeAction = System.Windows.Forms.MergeAction.Replace;
			toolStripSeparator1.MergeIndex = 19;
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new System.Drawing.Size(209, 6);
			saveToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
			saveToolStripMenuItem.MergeIndex = 20;
			saveToolStripMenuItem.Name = "saveToolStripMenuItem";
			saveToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
			saveToolStripMenuItem.Text = "Save";
			saveToolStripMenuItem.Click += new System.EventHandler(saveToolStripMenuItem_Click);
			saveAsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
			saveAsToolStripMenuItem.MergeIndex = 21;
			saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			saveAsToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
			saveAsToolStripMenuItem.Text = "Save As...";
			saveAsToolStripMenuItem.Click += new System.EventHandler(saveAsToolStripMenuItem_Click);
			saveGraphToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
			saveGraphToolStripMenuItem.MergeIndex = 25;
			saveGraphToolStripMenuItem.Name = "saveGraphToolStripMenuItem";
			saveGraphToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
			saveGraphToolStripMenuItem.Text = "Save Graph";
			saveGraphToolStripMenuItem.ToolTipText = "Save the Graph as a Bitmap (.bmp) file.";
			saveGraphToolStripMenuItem.Click += new System.EventHandler(saveGraphToolStripMenuItem_Click);
			copyChartToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
			copyChartToolStripMenuItem.MergeIndex = 26;
			copyChartToolStripMenuItem.Name = "copyChartToolStripMenuItem";
			copyChartToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
			copyChartToolStripMenuItem.Text = "Copy Chart (To Clipboard)";
			copyChartToolStripMenuItem.Click += new System.EventHandler(copyChartToolStripMenuItem_Click);
			toolStripSeparator2.MergeAction = System.Windows.Forms.MergeAction.Replace;
			toolStripSeparator2.MergeIndex = 29;
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new System.Drawing.Size(209, 6);
			pageSetupToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
			pageSetupToolStripMenuItem.MergeIndex = 30;
			pageSetupToolStripMenuItem.Name = "pageSetupToolStripMenuItem";
			pageSetupToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
			pageSetupToolStripMenuItem.Text = "Page Setup";
			pageSetupToolStripMenuItem.Click += new System.EventHandler(pageSetupToolStripMenuItem_Click);
			printToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
			printToolStripMenuItem.MergeIndex = 31;
			printToolStripMenuItem.Name = "printToolStripMenuItem";
			printToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
			printToolStripMenuItem.Text = "Print";
			printToolStripMenuItem.Click += new System.EventHandler(printToolStripMenuItem_Click);
			printPreviewToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
			printPreviewToolStripMenuItem.MergeIndex = 32;
			printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
			printPreviewToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
			printPreviewToolStripMenuItem.Text = "Print Preview";
			printPreviewToolStripMenuItem.Click += new System.EventHandler(printPreviewToolStripMenuItem_Click);
			editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[1] { copyGraphToolStripMenuItem });
			editToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
			editToolStripMenuItem.MergeIndex = 50;
			editToolStripMenuItem.Name = "editToolStripMenuItem";
			editToolStripMenuItem.Size = new System.Drawing.Size(39, 19);
			editToolStripMenuItem.Text = "Edit";
			copyGraphToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
			copyGraphToolStripMenuItem.MergeIndex = 54;
			copyGraphToolStripMenuItem.Name = "copyGraphToolStripMenuItem";
			copyGraphToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
			copyGraphToolStripMenuItem.Text = "Copy Graph";
			copyGraphToolStripMenuItem.Click += new System.EventHandler(copyGraphToolStripMenuItem_Click);
			toolStripMenuItem1.Name = "toolStripMenuItem1";
			toolStripMenuItem1.Size = new System.Drawing.Size(12, 19);
			toolStripMenuItem2.Name = "toolStripMenuItem2";
			toolStripMenuItem2.Size = new System.Drawing.Size(12, 19);
			toolStripMenuItem3.Name = "toolStripMenuItem3";
			toolStripMenuItem3.Size = new System.Drawing.Size(12, 19);
			toolStripMenuItem4.Name = "toolStripMenuItem4";
			toolStripMenuItem4.Size = new System.Drawing.Size(12, 19);
			toolStripMenuItem5.Name = "toolStripMenuItem5";
			toolStripMenuItem5.Size = new System.Drawing.Size(12, 19);
			toolStripMenuItem6.Name = "toolStripMenuItem6";
			toolStripMenuItem6.Size = new System.Drawing.Size(12, 19);
			toolStripMenuItem7.Name = "toolStripMenuItem7";
			toolStripMenuItem7.Size = new System.Drawing.Size(12, 19);
			toolStripMenuItem8.Name = "toolStripMenuItem8";
			toolStripMenuItem8.Size = new System.Drawing.Size(12, 19);
			toolStripMenuItem9.Name = "toolStripMenuItem9";
			toolStripMenuItem9.Size = new System.Drawing.Size(12, 19);
			toolStripMenuItem10.Name = "toolStripMenuItem10";
			toolStripMenuItem10.Size = new System.Drawing.Size(12, 19);
			toolStripMenuItem11.Name = "toolStripMenuItem11";
			toolStripMenuItem11.Size = new System.Drawing.Size(12, 19);
			toolStripMenuItem12.Name = "toolStripMenuItem12";
			toolStripMenuItem12.Size = new System.Drawing.Size(12, 19);
			toolStripMenuItem13.Name = "toolStripMenuItem13";
			toolStripMenuItem13.Size = new System.Drawing.Size(12, 19);
			toolStripMenuItem14.Name = "toolStripMenuItem14";
			toolStripMenuItem14.Size = new System.Drawing.Size(12, 19);
			((System.Windows.Forms.Control)chart1).AllowDrop = true;
			chart1.AllSeries.Picture = null;
			chart1.Background = solidBackground;
			chart1.Border = new DravoTec.WinForms.Adornments.SimpleBorder(DravoTec.WinForms.Adornments.SimpleBorderType.ThinEmboss, Color.FromArgb(219, 219, 217));
			chart1.DataGrid.Visible = false;
			((System.Windows.Forms.Control)chart1).Dock = System.Windows.Forms.DockStyle.Fill;
			chart1.LegendBox.Visible = true;
			((System.Windows.Forms.Control)chart1).Location = new System.Drawing.Point(0, 0);
			((System.Windows.Forms.Control)chart1).Margin = new System.Windows.Forms.Padding(2);
			((System.Windows.Forms.Control)chart1).Name = "chart1";
			chart1.PlotAreaColor = System.Drawing.Color.Transparent;
			((System.Windows.Forms.Control)chart1).Size = new System.Drawing.Size(530, 320);
			((System.Windows.Forms.Control)chart1).TabIndex = 1;
			chart1.ChangedByUser += new DravoTec.WinForms.ChangedByUserEventHandler(chart1_ChangedByUser);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(530, 320);
			base.Controls.Add((System.Windows.Forms.Control)(object)chart1);
			base.Controls.Add(menuStrip1);
			base.MainMenuStrip = menuStrip1;
			base.Margin = new System.Windows.Forms.Padding(2);
			base.Name = "Graph";
			Text = "Graph";
			base.Activated += new System.EventHandler(Graph_Activated);
			base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(Graph_FormClosing);
			base.FormClosed += new System.Windows.Forms.FormClosedEventHandler(Graph_FormClosed);
			base.Load += new System.EventHandler(Graph_Load);
			menuStrip1.ResumeLayout(false);
			menuStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)chart1).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
