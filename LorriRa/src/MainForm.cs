/*
 * Runs the program's MDI main window: a menu bar, a log panel docked at the bottom and a
 * navigation list on the left whose items refer to child windows. File commands get a path from an
 * open dialog. They ask WindowGenerator for a Worksheet, Output or Graph window chosen by the
 * file's extension, show it, and have it load the file. Each sample-size command shows a dialog
 * through GUIGenerator, then reads that dialog's cancel flag from varValTable, and only when the
 * flag is false runs the matching FormatNumberSamples calculation. On load the form builds the
 * log, sets up the list's column and registers itself with WindowGenerator. The list-selection and
 * MDI-activation handlers then keep the highlighted item and the active child window in step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using FarPoint.Excel;
using System.Reflection;

namespace LorriRa
{
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Static, so one value is shared by the whole process rather than held per form.
		/// </summary>
		public static bool IMPORT_EXCELL_FLAG = false;
		/// <summary>
		/// Caption used by the menu handlers' message boxes.
		/// </summary>
		public string productName = "LorriRa 5.2";
		/// <summary>
		/// Size limits returned by the four read-only properties below; nothing in this class
		/// changes them after these initializers.
		/// </summary>
		private int DEFAULT_COL_SIZE = 256;
		private int DEFAULT_ROW_SIZE = 65536;
		private int MAX_COL_SIZE = 512;
		private int MAX_ROW_SIZE = 600000;
		//mdi parent form: need to intialize the global "mainForm"
		public MainForm mainForm; //reference of this
        /// <summary>
        /// Keyed by VAR values: this form writes the full-precision flag into it and reads each
        /// sample-size dialog's cancel flag back out of it.
        /// </summary>
        private VarValTable varValTable = VarValTable.CreateInstance();
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.RichTextBox textLog;
		/// <summary>
		/// Assigned in MainForm_Load, so it is null between construction and the first Load event.
		/// </summary>
		public LogMessage log;
		public System.Windows.Forms.StatusBar statusBar1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem otherFilesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem statsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem configureToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem dQOsBasedSampleSizesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveGraphToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pageSetupToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem printPreviewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem graphsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem testsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem backgroundToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem uCLsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem windowsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem generalStatisticsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem imputedNDsUsingROSToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fullPrecisionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem logPanelToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem navigationPanelToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ssEstimateMeanToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ssHtToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ssHtSingleSampleToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ssHtSStTestToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ssHtSSProportionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ssHtSSSignTestToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ssHtSSWSRToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ssHtTwoSampleToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ssHt2SToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ssHt2SWMWToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem ssAcceptanceToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem copyChartToolStripMenuItem;
        /// <summary>
        /// The designer sets List view; AddNavHeaders switches it to Details with a single column
        /// at load.
        /// </summary>
        public System.Windows.Forms.ListView navigationList;
		private System.Windows.Forms.ImageList navigationImageList;
		private System.Windows.Forms.TableLayoutPanel navigationPanel;
		private System.Windows.Forms.Label navigationPanelLabel;
		private System.Windows.Forms.Splitter navPanelSplitter;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.ToolStripMenuItem cascadeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem tileVerticallyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem tileHorizontallyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem overviewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem techincalSupportToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutLorriRaToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem shortVersiomToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem fullPDFVersionToolStripMenuItem;
		/// <summary>
		/// Only builds the controls; the log, the mainForm reference and the WindowGenerator
		/// registration wait for the Load event.
		/// </summary>
		public MainForm()
		{
			
			InitializeComponent();
            
		}

        /// <summary>
        /// Returns 65536; COL_SIZE_DEFAULT below returns 256.
        /// </summary>
        public int ROW_SIZE_DEFAULT
        {
            get
            {
                return DEFAULT_ROW_SIZE;
            }
            
        }

        public int COL_SIZE_DEFAULT
        {
            get
            {
                return DEFAULT_COL_SIZE;
            }

        }

        /// <summary>
        /// This pair returns the larger limits, 600000 rows here and 512 columns in COL_SIZE_2007.
        /// </summary>
        public int ROW_SIZE_2007
        {
            get
            {
                return MAX_ROW_SIZE;
            }

        }

        public int COL_SIZE_2007
        {
            get
            {
                return MAX_COL_SIZE;
            }

        }

        

        private void MainForm_Load(object sender, System.EventArgs e)
		{
			// Built first from the bottom text box, before the navigation list or the generator
			// are touched.
			log = new LogMessage(textLog);

            // Sets up the list before any child window can be added to it.
            AddNavHeaders(navigationList);
			mainForm = this;
			WindowGenerator.GetInstance().SetMainFormInstance(this); //<-call this AFTER mainForm has been init'ed

		}

		private void listViewNav_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // Every item's Tag must hold the child Form it stands for; the cast throws for any
            // other object, and a null Tag makes Activate fail (Focus does not activate an MDI child on Mono).
            if (navigationList.SelectedItems.Count > 0)
			{
				((Form)navigationList.SelectedItems[0].Tag).Activate();
				// Goes to whatever trace listeners are registered; nothing here adds one.
				Trace.WriteLine("SelectIndexChanged");
			}
		}

		/// <summary>
		/// Compares each item's Tag to the active child by reference and selects the first match,
		/// then returns so at most one item is selected. When no item matches, such as a window not
		/// yet listed, the old selection stays. Setting Selected raises SelectedIndexChanged, which
		/// calls Activate on the window that is already active.
		/// </summary>
		private void MainForm_MdiChildActivate(object sender, System.EventArgs e)
		{
            foreach (ListViewItem it in navigationList.Items)
			{
				if (it.Tag == ActiveMdiChild)
				{
					it.Selected = true;
					navigationList.Select();
					return;
				}
			}
		}


		/// <summary>
		/// Every new worksheet gets this same fixed title; no file is read or written here.
		/// </summary>
		private void newToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			string newWorksheetName = "WorkSheet.xls";
			
			Worksheet wksht = (Worksheet) WindowGenerator.GetInstance().CreateWindow(
				WINDOW_TYPE.WORKSHEET, newWorksheetName);

			// Shown before Focus, because a form that is not yet visible cannot take focus.
			wksht.Show();
			LogMessage.LogInformation("worksheet.wst created!");
			
			wksht.Focus();
		}


		private void openToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// The dialog's FileName comes back as is; only these three exact strings count as
			// failures here, and any other value falls through to the extension checks.
			string filename = LoadFileDialog();

			if(filename == null)
			{
				LogMessage.LogError("Open File Operation Failed!");
				return;
			}
			if(filename == "Operation Canceled by User")
			{
				LogMessage.LogInformation("Load File Operation Canceled by User");
				return;
			}
			if(filename == "Unable to open file")
			{
				LogMessage.LogError("Unable to Open File");
				return;
			}
			// The extension checks are separate ifs and ignore case, so a name ending in any
			// other extension opens no window and logs nothing.
			if(filename.EndsWith(".xls", StringComparison.OrdinalIgnoreCase) || filename.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase))
			{
				// The cast assumes CreateWindow returns a Worksheet for WINDOW_TYPE.WORKSHEET; any
				// other type throws InvalidCastException. For example, "Site.XLSX" takes this
				// branch because the comparison ignores case.
				Worksheet wksht1 = (Worksheet) WindowGenerator.GetInstance().CreateWindow(
					WINDOW_TYPE.WORKSHEET, filename);
				wksht1.Show();
				// The window is shown before the data is loaded, and Update_Worksheet_Menu runs
				// only after the load so the menu is built with the data in place.
				wksht1.LoadExcel(filename);
                LogMessage.LogInformation(filename + " was imported into " + filename);
                wksht1.Update_Worksheet_Menu();
				wksht1.Focus();
                

			}
			// Older worksheet files go through WorkSheetLoadFile instead of the Excel reader.
			if(filename.EndsWith(".wst", StringComparison.OrdinalIgnoreCase))
			{
				Worksheet wksht1 = (Worksheet) WindowGenerator.GetInstance().CreateWindow(
					WINDOW_TYPE.WORKSHEET, filename);
				wksht1.Show();
				wksht1.WorkSheetLoadFile(filename);
				LogMessage.LogInformation(filename + " was imported into " + filename);
				wksht1.Update_Worksheet_Menu();
				wksht1.Focus();
			}
			if(filename.EndsWith(".ost", StringComparison.OrdinalIgnoreCase))
			{
				// Output files get an Output window, and they skip the menu update that the
				// worksheet branches do.
				Output output = (Output) WindowGenerator.GetInstance().CreateWindow(
					WINDOW_TYPE.OUTPUT, filename);
				output.Show();
				output.OutputLoadFile(filename);
				LogMessage.LogInformation(filename + " was imported into " + filename);
				output.Focus();
			}
			if(filename.EndsWith(".gst", StringComparison.OrdinalIgnoreCase))
			{
				Graph graph = (Graph) WindowGenerator.GetInstance().CreateWindow(
					WINDOW_TYPE.GRAPH, filename);
				graph.Show();
				graph.GraphLoadFile(filename);
				LogMessage.LogInformation(filename + " was imported into " + filename);
				graph.Focus();

			}
            



		}


		/// <summary>
		/// Unlike Open, this path reads every sheet of the workbook instead of a single one.
		/// </summary>
		private void otherFilesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
            Excel_Multiple_Sheets();
            
		}


		/// <summary>
		/// Repeats the same three failure checks as the Open handler, but it acts only on .xls and
		/// .xlsx names; any other extension returns without a window or a log entry.
		/// </summary>
		private void Excel_Multiple_Sheets()
		{
			string filename = LoadFileDialog();

			if(filename == null)
			{
				LogMessage.LogError("Open File Operation Failed!");
				return;
			}
			if(filename == "Operation Canceled by User")
			{
				LogMessage.LogInformation("Load File Operation Canceled by User");
				return;
			}
			if(filename == "Unable to open file")
			{
				LogMessage.LogError("Unable to Open File");
				return;
			}
			if(filename.EndsWith(".xls", StringComparison.OrdinalIgnoreCase) || filename.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase))
			{
				string sheet_name;
				// The sheet count is read once before the loop. With three sheets, i runs 0, 1, 2
				// and makes three windows, all titled with the file name, each importing sheet i.
				// With zero sheets the loop is skipped, but the summary still logs "0 Sheets".
				int sheet_count = Worksheet.GetSheetCount(filename);
				for(int i = 0; i < sheet_count; i++)
				{
					Worksheet wksht1 = (Worksheet) WindowGenerator.GetInstance().CreateWindow(
						WINDOW_TYPE.WORKSHEET, filename);
					wksht1.Show();
					// ImportExcel hands back the sheet's name through sheet_name, which the next
					// line logs.
					wksht1.ImportExcel(i, filename, out sheet_name);
                    LogMessage.LogInformation(sheet_name + " was imported from " + filename);
					wksht1.Update_Worksheet_Menu();
					wksht1.Focus();
				}

                LogMessage.LogInformation(sheet_count.ToString() + " Sheets from " + filename + " were imported!");
			}
		}


		private void commaSeparatedCSVToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		
		}

		private void textSeparatedByBlanksToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		
		}

		private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Closing the main form asks every child window to close first; a window that cancels
			// its FormClosing event keeps the program running (Mono's Application.Exit ignores it).
			this.Close();
		}

		private void fullPrecisionToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// The check is flipped first and then copied into the table, so after each click
			// b_FULL_PRECISION equals the check mark: unchecked at start, one click makes both
			// true. The table's value before the first click is not set here.
			fullPrecisionToolStripMenuItem.Checked = !fullPrecisionToolStripMenuItem.Checked;
            if (fullPrecisionToolStripMenuItem.Checked)
                varValTable[VAR.b_FULL_PRECISION] = true;
            else
                varValTable[VAR.b_FULL_PRECISION] = false;

		}

		private void logPanelToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
            // The check is read before it is toggled, so checked means the panel is currently
            // visible. It starts checked, so the first click hides the panel and clears the check.
            if (logPanelToolStripMenuItem.Checked)
                textLog.Visible = false;
            else
                textLog.Visible = true;

            logPanelToolStripMenuItem.Checked = !logPanelToolStripMenuItem.Checked;
		}

       
        private void navigationPanelToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
            // Hides or shows both the panel and the list inside it; navPanelSplitter keeps its
            // visibility either way.
            if (navigationPanelToolStripMenuItem.Checked) 
			{
                navigationPanel.Visible = false;
                navigationList.Visible = false;
			}
			else
			{
                navigationPanel.Visible = true;
                navigationList.Visible = true;
			}

            navigationPanelToolStripMenuItem.Checked = !navigationPanelToolStripMenuItem.Checked;
		}

		private void ssEstimateMeanToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Runs the dialog first, then relies on it having stored its cancel flag in
			// varValTable before CreateGUI returns. The unboxing cast throws if that entry is null
			// or not a bool. Each run makes a fresh FormatNumberSamples, so no state is carried
			// between runs here.
			GUIGenerator.CreateInstance().CreateGUI(GUITYPE.SAMPLE_SIZES_ESTIMATE_MEAN);
            if ((bool)varValTable[VAR.b_SAMPLE_SIZES_ESTIMATE_MEAN_CANCELED])
			{
				LogMessage.LogInformation("Sample Sise for Estimated Mean canceled by User!");
				return;
			}
			FormatNumberSamples Format_Number_Samples = new FormatNumberSamples();
			Format_Number_Samples.Sample_Size_Estimate_Mean();
		}

		private void ssHtSStTestToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Same pattern as the estimate-mean handler. The GUITYPE and the cancel flag must name
			// the same test, or the cancel of one dialog would be read from another's flag.
			GUIGenerator.CreateInstance().CreateGUI(GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST);
            if ((bool)varValTable[VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_CANCELED])
			{
				LogMessage.LogInformation("Sample Sise for Single Sided Hypothesis t Test canceled by User!");
				return;
			}
			FormatNumberSamples Format_Number_Samples = new FormatNumberSamples();
			Format_Number_Samples.Sample_Size_Hypothesis_Tests_SST_T_Test();
		}

		private void ssHtSSProportionToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Proportion dialog paired with its own cancel flag, as above.
			GUIGenerator.CreateInstance().CreateGUI(GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION);
            if ((bool)varValTable[VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_CANCELED])
			{
				LogMessage.LogInformation("Sample Sise for Single Sided Hypothesis Proportion Test canceled by User!");
				return;
			}
			FormatNumberSamples Format_Number_Samples = new FormatNumberSamples();
			Format_Number_Samples.Sample_Size_Hypothesis_Tests_SST_Proportion();
		}

		private void ssHtSSSignTestToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Sign-test dialog paired with its own cancel flag, as above.
			GUIGenerator.CreateInstance().CreateGUI(GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST);
            if ((bool)varValTable[VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST_CANCELED])
			{
				LogMessage.LogInformation("Sample Sise for Single Sided Hypothesis Sign Test canceled by User!");
				return;
			}
			FormatNumberSamples Format_Number_Samples = new FormatNumberSamples();
			Format_Number_Samples.Sample_Size_Hypothesis_Tests_SST_Sign_Test();
		}

		private void ssHtSSWSRToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Signed-rank dialog paired with its own cancel flag, as above.
			GUIGenerator.CreateInstance().CreateGUI(GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST);
            if ((bool)varValTable[VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST_CANCELED])
			{
				LogMessage.LogInformation("Sample Sise for Single Sided Hypothesis WSR Test canceled by User!");
				return;
			}
			FormatNumberSamples Format_Number_Samples = new FormatNumberSamples();
			Format_Number_Samples.Sample_Size_Hypothesis_Tests_SST_WSR_Test();
		}

		private void ssHt2SToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// First of the two-sample handlers; same dialog, flag and calculation order.
			GUIGenerator.CreateInstance().CreateGUI(GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST);
            if ((bool)varValTable[VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST_CANCELED])
			{
				LogMessage.LogInformation("Sample Sise for Two Sided Hypothesis t Test canceled by User!");
				return;
			}
			FormatNumberSamples Format_Number_Samples = new FormatNumberSamples();
			Format_Number_Samples.Sample_Size_Hypothesis_Tests_2ST_T_Test();
		}

		private void ssHt2SWMWToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Wilcoxon-Mann-Whitney dialog paired with its own cancel flag, as above.
			GUIGenerator.CreateInstance().CreateGUI(GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST);
            if ((bool)varValTable[VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_CANCELED])
			{
				LogMessage.LogInformation("Sample Sise for Two Sided Hypothesis Wilcoxon-Mann-Whitney Test canceled by User!");
				return;
			}
			FormatNumberSamples Format_Number_Samples = new FormatNumberSamples();
			Format_Number_Samples.Sample_Size_Hypothesis_Tests_2ST_WMW_Test();
		}

		private void ssAcceptanceToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Acceptance-sampling dialog paired with its own cancel flag, then the acceptance
			// calculation.
			GUIGenerator.CreateInstance().CreateGUI(GUITYPE.SAMPLE_SIZES_ACCEPTANCE);
            if ((bool)varValTable[VAR.b_SAMPLE_SIZES_ACCEPTANCE_CANCELED])
			{
				LogMessage.LogInformation("Sample Sise for Discrete Samples canceled by User!");
				return;
			}
			FormatNumberSamples Format_Number_Samples = new FormatNumberSamples();
			Format_Number_Samples.Sample_Size_Acceptance_Sampling();
		}

		/// <summary>
		/// Only shows a fixed warning box and returns; it opens no module.
		/// </summary>
		private void ismToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("The Background Incremental Sample Simulator (BISS) module\n" +
                "is still under investigation and research by the agency.\n" +
                "For further inquiries- you may contact Ms. J. Doe\n" +
				"(j.doe@agency.example) of the agency",
                productName, 
				System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
		}

		/// <summary>
		/// This notice and the next three are identical; clicking any of these four top-level menus
		/// on this form does nothing else.
		/// </summary>
		private void graphsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("There must be a data file loaded before any\ndrop-down menu options will be displayed!",
                productName, 
				System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
		}

		private void testsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("There must be a data file loaded before any\ndrop-down menu options will be displayed!",
                productName, 
				System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
		}

		private void backgroundToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("There must be a data file loaded before any\ndrop-down menu options will be displayed!",
                productName,  
				System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
		}


        private void uCLsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("There must be a data file loaded before any\ndrop-down menu options will be displayed!",
                productName,  
				System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);

		}


		/// <summary>
		/// Arranges only the MDI children, inside this form's client area.
		/// </summary>
		private void cascadeToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			LayoutMdi(MdiLayout.Cascade);
		}

		private void tileVerticallyToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			LayoutMdi(MdiLayout.TileVertical);																						
		}

		private void tileHorizontallyToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			LayoutMdi(MdiLayout.TileHorizontal);																						
		}

		private void shortVersiomToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Overview2();
		}

		private void fullPDFVersionToolStripMenuItem_Click(object sender, System.EventArgs e)
		{

			// The directory comes from the assembly's CodeBase. This call sits outside the try, so
			// an exception here is not caught by the handler below.
			string s = System.IO.Path.GetDirectoryName(System.Reflection.
				Assembly.GetExecutingAssembly().CodeBase);
			try
			{
                // The fixed relative path is appended to the assembly directory found above.
                string OverviewPDF = s + "/Documents/Overview.pdf";
				Process MyDocument = new Process();

                MyDocument.StartInfo = new ProcessStartInfo(OverviewPDF);
				// Starting a document path hands the file to its associated viewer. Any exception
				// from building or starting the process goes to the catch below, which shows a
				// notice instead of letting the exception propagate.
				MyDocument.Start();
			}
			catch
			{
				MessageBox.Show("The file \"Overview.PDF\" was not file in subdirectory \"..\\Documents\"" +
					"\nPlease load and read the file manually!", "LorriRa 5.1.001");
			}
		}

		private void Overview2()
		{
			ShortOverview shortOverview = new ShortOverview();
			// Modal, with this form as owner, so the main window is blocked until the overview
			// closes.
			shortOverview.ShowDialog(this);
		}


        private void techincalSupportToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// A fixed text box with productName as the caption; it reads no data.
			MessageBox.Show("                                                         LorriRa 5.2.0\n" +
				"                    Statistical Software for Environmental Applications for\n" +
				"                       Data Sets with and without Nondetect Observations\n"+
                "\n" +
                "                                                       Technical Support\n\n" +
				"Jane Doe, Director\n"+
				"Site Characterization Support Center\n"+
				"Regional Liaison Office\n"+
				"Example Agency\n"+
				"100 Example Street\n"+
				"Springfield, ST  00000\n"+
				"E-mail: support@agency.example\n"+
				"Telephone: (555) 010-0100\n"+
				"Fax: (555) 010-0101\n",
                productName);
		}

        private void aboutLorriRaToolStripMenuItem1_Click(object sender, System.EventArgs e)
        {
            // A fixed credits box with productName as the caption; it reads no data.
            MessageBox.Show("LorriRa 5.2.0\n" +
                "Statistical Software for Environmental Applications for\n" +
                "Data Sets with and without Nondetect Observations\n" +
                "\n" +

                "Development Team (up to version 5.1)\n" +
                "\n" +
                "     John Roe, Lead Programmer, Example Corp\n" +
                "     Jane Roe, PhD, Lead Statistician, Example Corp\n" +
                "     Richard Moe, PhD, Consulting Statistician,  Professor, Example University\n"+
                "\n" +
                "Updates to version 5.2.0 \n" +
                "\n" +
                "     Example Analytics Group\n", 

                productName);
        }

        private void AddNavHeaders(ListView listView)
        {
            // Keeps the current window's item highlighted when focus moves into a child window.
            listView.HideSelection = false;
            // Details view is needed for the column header added below to show.
            listView.View = View.Details;
            listView.GridLines = false;
            listView.FullRowSelect = true;
            // A single selection keeps SelectedItems[0] the only item that
            // listViewNav_SelectedIndexChanged acts on.
            listView.MultiSelect = false;


            ColumnHeader ch = new ColumnHeader();
            ch.Text = "Name";
            ch.Width = -2; // auto shrink/grow
            listView.Columns.Add(ch);
        }



        private string LoadFileDialog()
		{
			// A new dialog is built on every call, so no settings carry over from one open to the
			// next.
			OpenFileDialog openFileDialog = new OpenFileDialog();

            // Four filter entries: .xls, .xlsx, .wst and .ost.
            openFileDialog.Filter = "Excel Files (.xls)|*.xls|Excel Files (.xlsx)|*.xlsx|Worksheet files (*.wst)|*.wst|output files (*.ost)|*.ost";
			openFileDialog.FilterIndex = 0;
			openFileDialog.CheckPathExists = true;
			// With these checks on, a name the dialog accepts points to an existing file.
			openFileDialog.CheckFileExists = true;
			openFileDialog.DereferenceLinks = true;
			openFileDialog.Multiselect = false;
			openFileDialog.Title = "Open";
			// The folder the user browses to is not put back afterwards, so it stays the process's
			// current directory.
			openFileDialog.RestoreDirectory = false;
			openFileDialog.ShowDialog();
			return(openFileDialog.FileName);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose; base.Dispose runs in
			// both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.otherFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveGraphToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.pageSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fullPrecisionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logPanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.navigationPanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generalStatisticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imputedNDsUsingROSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dQOsBasedSampleSizesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ssEstimateMeanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ssHtToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ssHtSingleSampleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ssHtSStTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ssHtSSProportionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ssHtSSSignTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ssHtSSWSRToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ssHtTwoSampleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ssHt2SToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ssHt2SWMWToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ssAcceptanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.graphsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backgroundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uCLsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cascadeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileVerticallyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileHorizontallyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutLorriRaToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.overviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shortVersiomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fullPDFVersionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.techincalSupportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textLog = new System.Windows.Forms.RichTextBox();
            this.navigationList = new System.Windows.Forms.ListView();
            this.navigationImageList = new System.Windows.Forms.ImageList();
            this.navigationPanel = new System.Windows.Forms.TableLayoutPanel();
            this.navigationPanelLabel = new System.Windows.Forms.Label();
            this.navPanelSplitter = new System.Windows.Forms.Splitter();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.menuStrip1.SuspendLayout();
            this.navigationPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.statsToolStripMenuItem,
            this.graphsToolStripMenuItem,
            this.testsToolStripMenuItem,
            this.backgroundToolStripMenuItem,
            this.uCLsToolStripMenuItem,
            this.windowsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(4, 1, 0, 1);
            this.menuStrip1.ShowItemToolTips = true;
            this.menuStrip1.Size = new System.Drawing.Size(1008, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.otherFilesToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.toolStripSeparator1,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.saveGraphToolStripMenuItem,
            this.copyChartToolStripMenuItem,
            this.toolStripSeparator2,
            this.pageSetupToolStripMenuItem,
            this.printToolStripMenuItem,
            this.printPreviewToolStripMenuItem,
            this.toolStripSeparator3,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.MergeIndex = 0;
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 22);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.MergeIndex = 1;
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
            this.newToolStripMenuItem.Text = "New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.MergeIndex = 2;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
            this.openToolStripMenuItem.Text = "Open Single File Sheet";
            this.openToolStripMenuItem.ToolTipText = "Opens First Sheet in an Excel File or an Output or Older LorriRa (.WST) File";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // otherFilesToolStripMenuItem
            // 
            this.otherFilesToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.otherFilesToolStripMenuItem.MergeIndex = 4;
            this.otherFilesToolStripMenuItem.Name = "otherFilesToolStripMenuItem";
            this.otherFilesToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
            this.otherFilesToolStripMenuItem.Text = "Open Excel File with Multiple Sheets";
            this.otherFilesToolStripMenuItem.ToolTipText = "Opens All Sheets in an Excel File to individual worksheets (Slow-Use with Caution" +
    ")";
            this.otherFilesToolStripMenuItem.Click += new System.EventHandler(this.otherFilesToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.MergeIndex = 18;
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Visible = false;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.MergeIndex = 19;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(261, 6);
            this.toolStripSeparator1.Visible = false;
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.MergeIndex = 20;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Visible = false;
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.MergeIndex = 21;
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
            this.saveAsToolStripMenuItem.Text = "Save As...";
            this.saveAsToolStripMenuItem.Visible = false;
            // 
            // saveGraphToolStripMenuItem
            // 
            this.saveGraphToolStripMenuItem.MergeIndex = 25;
            this.saveGraphToolStripMenuItem.Name = "saveGraphToolStripMenuItem";
            this.saveGraphToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
            this.saveGraphToolStripMenuItem.Text = "Save Graph";
            this.saveGraphToolStripMenuItem.Visible = false;
            // 
            // copyChartToolStripMenuItem
            // 
            this.copyChartToolStripMenuItem.MergeIndex = 26;
            this.copyChartToolStripMenuItem.Name = "copyChartToolStripMenuItem";
            this.copyChartToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
            this.copyChartToolStripMenuItem.Text = "Copy Chart (To Clipboard)";
            this.copyChartToolStripMenuItem.Visible = false;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.MergeIndex = 29;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(261, 6);
            // 
            // pageSetupToolStripMenuItem
            // 
            this.pageSetupToolStripMenuItem.MergeIndex = 30;
            this.pageSetupToolStripMenuItem.Name = "pageSetupToolStripMenuItem";
            this.pageSetupToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
            this.pageSetupToolStripMenuItem.Text = "Page Setup";
            this.pageSetupToolStripMenuItem.Visible = false;
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.MergeIndex = 31;
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
            this.printToolStripMenuItem.Text = "Print";
            this.printToolStripMenuItem.Visible = false;
            // 
            // printPreviewToolStripMenuItem
            // 
            this.printPreviewToolStripMenuItem.MergeIndex = 32;
            this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
            this.printPreviewToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
            this.printPreviewToolStripMenuItem.Text = "Print Preview";
            this.printPreviewToolStripMenuItem.Visible = false;
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.MergeIndex = 48;
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(261, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.MergeIndex = 49;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(264, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.configureToolStripMenuItem});
            this.editToolStripMenuItem.MergeIndex = 50;
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 22);
            this.editToolStripMenuItem.Text = "&Edit";
            // 
            // configureToolStripMenuItem
            // 
            this.configureToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fullPrecisionToolStripMenuItem,
            this.logPanelToolStripMenuItem,
            this.navigationPanelToolStripMenuItem});
            this.configureToolStripMenuItem.MergeIndex = 51;
            this.configureToolStripMenuItem.Name = "configureToolStripMenuItem";
            this.configureToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.configureToolStripMenuItem.Text = "Configure Display";
            // 
            // fullPrecisionToolStripMenuItem
            // 
            this.fullPrecisionToolStripMenuItem.MergeIndex = 52;
            this.fullPrecisionToolStripMenuItem.Name = "fullPrecisionToolStripMenuItem";
            this.fullPrecisionToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.fullPrecisionToolStripMenuItem.Text = "Full Precision ";
            this.fullPrecisionToolStripMenuItem.Click += new System.EventHandler(this.fullPrecisionToolStripMenuItem_Click);
            // 
            // logPanelToolStripMenuItem
            // 
            this.logPanelToolStripMenuItem.Checked = true;
            this.logPanelToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.logPanelToolStripMenuItem.MergeIndex = 53;
            this.logPanelToolStripMenuItem.Name = "logPanelToolStripMenuItem";
            this.logPanelToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.logPanelToolStripMenuItem.Text = "Log Panel";
            this.logPanelToolStripMenuItem.Click += new System.EventHandler(this.logPanelToolStripMenuItem_Click);
            // 
            // navigationPanelToolStripMenuItem
            // 
            this.navigationPanelToolStripMenuItem.Checked = true;
            this.navigationPanelToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.navigationPanelToolStripMenuItem.MergeIndex = 54;
            this.navigationPanelToolStripMenuItem.Name = "navigationPanelToolStripMenuItem";
            this.navigationPanelToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.navigationPanelToolStripMenuItem.Text = "Navigation Panel";
            this.navigationPanelToolStripMenuItem.Click += new System.EventHandler(this.navigationPanelToolStripMenuItem_Click);
            // 
            // statsToolStripMenuItem
            // 
            this.statsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.generalStatisticsToolStripMenuItem,
            this.imputedNDsUsingROSToolStripMenuItem,
            this.dQOsBasedSampleSizesToolStripMenuItem});
            this.statsToolStripMenuItem.MergeIndex = 100;
            this.statsToolStripMenuItem.Name = "statsToolStripMenuItem";
            this.statsToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.statsToolStripMenuItem.Text = "&Stats/Sample Sizes";
            // 
            // generalStatisticsToolStripMenuItem
            // 
            this.generalStatisticsToolStripMenuItem.MergeIndex = 101;
            this.generalStatisticsToolStripMenuItem.Name = "generalStatisticsToolStripMenuItem";
            this.generalStatisticsToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.generalStatisticsToolStripMenuItem.Text = "General Statistics";
            this.generalStatisticsToolStripMenuItem.Visible = false;
            // 
            // imputedNDsUsingROSToolStripMenuItem
            // 
            this.imputedNDsUsingROSToolStripMenuItem.MergeIndex = 110;
            this.imputedNDsUsingROSToolStripMenuItem.Name = "imputedNDsUsingROSToolStripMenuItem";
            this.imputedNDsUsingROSToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.imputedNDsUsingROSToolStripMenuItem.Text = "Imputed NDs using ROS Methods";
            this.imputedNDsUsingROSToolStripMenuItem.Visible = false;
            // 
            // dQOsBasedSampleSizesToolStripMenuItem
            // 
            this.dQOsBasedSampleSizesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ssEstimateMeanToolStripMenuItem,
            this.ssHtToolStripMenuItem,
            this.ssAcceptanceToolStripMenuItem});
            this.dQOsBasedSampleSizesToolStripMenuItem.MergeIndex = 120;
            this.dQOsBasedSampleSizesToolStripMenuItem.Name = "dQOsBasedSampleSizesToolStripMenuItem";
            this.dQOsBasedSampleSizesToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.dQOsBasedSampleSizesToolStripMenuItem.Text = "DQOs Based Sample Sizes";
            // 
            // ssEstimateMeanToolStripMenuItem
            // 
            this.ssEstimateMeanToolStripMenuItem.MergeIndex = 122;
            this.ssEstimateMeanToolStripMenuItem.Name = "ssEstimateMeanToolStripMenuItem";
            this.ssEstimateMeanToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.ssEstimateMeanToolStripMenuItem.Text = "Estimate Mean";
            this.ssEstimateMeanToolStripMenuItem.Click += new System.EventHandler(this.ssEstimateMeanToolStripMenuItem_Click);
            // 
            // ssHtToolStripMenuItem
            // 
            this.ssHtToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ssHtSingleSampleToolStripMenuItem,
            this.ssHtTwoSampleToolStripMenuItem});
            this.ssHtToolStripMenuItem.MergeIndex = 130;
            this.ssHtToolStripMenuItem.Name = "ssHtToolStripMenuItem";
            this.ssHtToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.ssHtToolStripMenuItem.Text = "Hypothesis Tests";
            // 
            // ssHtSingleSampleToolStripMenuItem
            // 
            this.ssHtSingleSampleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ssHtSStTestToolStripMenuItem,
            this.ssHtSSProportionToolStripMenuItem,
            this.ssHtSSSignTestToolStripMenuItem,
            this.ssHtSSWSRToolStripMenuItem});
            this.ssHtSingleSampleToolStripMenuItem.MergeIndex = 132;
            this.ssHtSingleSampleToolStripMenuItem.Name = "ssHtSingleSampleToolStripMenuItem";
            this.ssHtSingleSampleToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.ssHtSingleSampleToolStripMenuItem.Text = "Single Sample Tests";
            // 
            // ssHtSStTestToolStripMenuItem
            // 
            this.ssHtSStTestToolStripMenuItem.MergeIndex = 133;
            this.ssHtSStTestToolStripMenuItem.Name = "ssHtSStTestToolStripMenuItem";
            this.ssHtSStTestToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.ssHtSStTestToolStripMenuItem.Text = "t Test";
            this.ssHtSStTestToolStripMenuItem.Click += new System.EventHandler(this.ssHtSStTestToolStripMenuItem_Click);
            // 
            // ssHtSSProportionToolStripMenuItem
            // 
            this.ssHtSSProportionToolStripMenuItem.MergeIndex = 135;
            this.ssHtSSProportionToolStripMenuItem.Name = "ssHtSSProportionToolStripMenuItem";
            this.ssHtSSProportionToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.ssHtSSProportionToolStripMenuItem.Text = "Proportion";
            this.ssHtSSProportionToolStripMenuItem.Click += new System.EventHandler(this.ssHtSSProportionToolStripMenuItem_Click);
            // 
            // ssHtSSSignTestToolStripMenuItem
            // 
            this.ssHtSSSignTestToolStripMenuItem.MergeIndex = 137;
            this.ssHtSSSignTestToolStripMenuItem.Name = "ssHtSSSignTestToolStripMenuItem";
            this.ssHtSSSignTestToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.ssHtSSSignTestToolStripMenuItem.Text = "Sign Test";
            this.ssHtSSSignTestToolStripMenuItem.Click += new System.EventHandler(this.ssHtSSSignTestToolStripMenuItem_Click);
            // 
            // ssHtSSWSRToolStripMenuItem
            // 
            this.ssHtSSWSRToolStripMenuItem.MergeIndex = 139;
            this.ssHtSSWSRToolStripMenuItem.Name = "ssHtSSWSRToolStripMenuItem";
            this.ssHtSSWSRToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.ssHtSSWSRToolStripMenuItem.Text = "Wilcoxon Signed Rank";
            this.ssHtSSWSRToolStripMenuItem.Click += new System.EventHandler(this.ssHtSSWSRToolStripMenuItem_Click);
            // 
            // ssHtTwoSampleToolStripMenuItem
            // 
            this.ssHtTwoSampleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ssHt2SToolStripMenuItem,
            this.ssHt2SWMWToolStripMenuItem});
            this.ssHtTwoSampleToolStripMenuItem.MergeIndex = 140;
            this.ssHtTwoSampleToolStripMenuItem.Name = "ssHtTwoSampleToolStripMenuItem";
            this.ssHtTwoSampleToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.ssHtTwoSampleToolStripMenuItem.Text = "Two Sample Tests";
            // 
            // ssHt2SToolStripMenuItem
            // 
            this.ssHt2SToolStripMenuItem.MergeIndex = 142;
            this.ssHt2SToolStripMenuItem.Name = "ssHt2SToolStripMenuItem";
            this.ssHt2SToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.ssHt2SToolStripMenuItem.Text = "t Test";
            this.ssHt2SToolStripMenuItem.Click += new System.EventHandler(this.ssHt2SToolStripMenuItem_Click);
            // 
            // ssHt2SWMWToolStripMenuItem
            // 
            this.ssHt2SWMWToolStripMenuItem.MergeIndex = 144;
            this.ssHt2SWMWToolStripMenuItem.Name = "ssHt2SWMWToolStripMenuItem";
            this.ssHt2SWMWToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.ssHt2SWMWToolStripMenuItem.Text = "Wilcoxon-Mann-Whitney";
            this.ssHt2SWMWToolStripMenuItem.Click += new System.EventHandler(this.ssHt2SWMWToolStripMenuItem_Click);
            // 
            // ssAcceptanceToolStripMenuItem
            // 
            this.ssAcceptanceToolStripMenuItem.MergeIndex = 148;
            this.ssAcceptanceToolStripMenuItem.Name = "ssAcceptanceToolStripMenuItem";
            this.ssAcceptanceToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.ssAcceptanceToolStripMenuItem.Text = "Acceptance Sampling";
            this.ssAcceptanceToolStripMenuItem.Click += new System.EventHandler(this.ssAcceptanceToolStripMenuItem_Click);
            // 
            // graphsToolStripMenuItem
            // 
            this.graphsToolStripMenuItem.Enabled = false;
            this.graphsToolStripMenuItem.MergeIndex = 200;
            this.graphsToolStripMenuItem.Name = "graphsToolStripMenuItem";
            this.graphsToolStripMenuItem.Size = new System.Drawing.Size(56, 22);
            this.graphsToolStripMenuItem.Text = "&Graphs";
            this.graphsToolStripMenuItem.Click += new System.EventHandler(this.graphsToolStripMenuItem_Click);
            // 
            // testsToolStripMenuItem
            // 
            this.testsToolStripMenuItem.Enabled = false;
            this.testsToolStripMenuItem.MergeIndex = 250;
            this.testsToolStripMenuItem.Name = "testsToolStripMenuItem";
            this.testsToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
            this.testsToolStripMenuItem.Text = "Statistical &Tests";
            this.testsToolStripMenuItem.Click += new System.EventHandler(this.testsToolStripMenuItem_Click);
            // 
            // backgroundToolStripMenuItem
            // 
            this.backgroundToolStripMenuItem.Enabled = false;
            this.backgroundToolStripMenuItem.MergeIndex = 600;
            this.backgroundToolStripMenuItem.Name = "backgroundToolStripMenuItem";
            this.backgroundToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.backgroundToolStripMenuItem.Text = "Upper Limits/&BTVs ";
            this.backgroundToolStripMenuItem.ToolTipText = "Upper Limits (Percentiles, UPLs, UTL, USLs) used to Estimate Background Threshold" +
    " Values (BTVs).  ";
            this.backgroundToolStripMenuItem.Click += new System.EventHandler(this.backgroundToolStripMenuItem_Click);
            // 
            // uCLsToolStripMenuItem
            // 
            this.uCLsToolStripMenuItem.Enabled = false;
            this.uCLsToolStripMenuItem.MergeIndex = 700;
            this.uCLsToolStripMenuItem.Name = "uCLsToolStripMenuItem";
            this.uCLsToolStripMenuItem.Size = new System.Drawing.Size(77, 22);
            this.uCLsToolStripMenuItem.Text = "&UCLs/EPCs";
            this.uCLsToolStripMenuItem.ToolTipText = "Upper Confidence Limits (UCLs) used to Estimate Exposure Point Concentration (EPC" +
    "s) Terms.";
            this.uCLsToolStripMenuItem.Click += new System.EventHandler(this.uCLsToolStripMenuItem_Click);
            // 
            // windowsToolStripMenuItem
            // 
            this.windowsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cascadeToolStripMenuItem,
            this.tileVerticallyToolStripMenuItem,
            this.tileHorizontallyToolStripMenuItem});
            this.windowsToolStripMenuItem.MergeIndex = 900;
            this.windowsToolStripMenuItem.Name = "windowsToolStripMenuItem";
            this.windowsToolStripMenuItem.Size = new System.Drawing.Size(68, 22);
            this.windowsToolStripMenuItem.Text = "&Windows";
            // 
            // cascadeToolStripMenuItem
            // 
            this.cascadeToolStripMenuItem.MergeIndex = 910;
            this.cascadeToolStripMenuItem.Name = "cascadeToolStripMenuItem";
            this.cascadeToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.cascadeToolStripMenuItem.Text = "Cascade";
            this.cascadeToolStripMenuItem.Click += new System.EventHandler(this.cascadeToolStripMenuItem_Click);
            // 
            // tileVerticallyToolStripMenuItem
            // 
            this.tileVerticallyToolStripMenuItem.MergeIndex = 920;
            this.tileVerticallyToolStripMenuItem.Name = "tileVerticallyToolStripMenuItem";
            this.tileVerticallyToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.tileVerticallyToolStripMenuItem.Text = "Tile Vertically";
            this.tileVerticallyToolStripMenuItem.Click += new System.EventHandler(this.tileVerticallyToolStripMenuItem_Click);
            // 
            // tileHorizontallyToolStripMenuItem
            // 
            this.tileHorizontallyToolStripMenuItem.MergeIndex = 930;
            this.tileHorizontallyToolStripMenuItem.Name = "tileHorizontallyToolStripMenuItem";
            this.tileHorizontallyToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.tileHorizontallyToolStripMenuItem.Text = "Tile Horizontally";
            this.tileHorizontallyToolStripMenuItem.Click += new System.EventHandler(this.tileHorizontallyToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutLorriRaToolStripMenuItem1,
            this.overviewToolStripMenuItem,
            this.techincalSupportToolStripMenuItem});
            this.helpToolStripMenuItem.MergeIndex = 950;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 22);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutLorriRaToolStripMenuItem1
            // 
            this.aboutLorriRaToolStripMenuItem1.MergeIndex = 960;
            this.aboutLorriRaToolStripMenuItem1.Name = "aboutLorriRaToolStripMenuItem1";
            this.aboutLorriRaToolStripMenuItem1.Size = new System.Drawing.Size(168, 22);
            this.aboutLorriRaToolStripMenuItem1.Text = "About LorriRa";
            this.aboutLorriRaToolStripMenuItem1.Click += new System.EventHandler(this.aboutLorriRaToolStripMenuItem1_Click);
            // 
            // overviewToolStripMenuItem
            // 
            this.overviewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.shortVersiomToolStripMenuItem,
            this.fullPDFVersionToolStripMenuItem});
            this.overviewToolStripMenuItem.MergeIndex = 970;
            this.overviewToolStripMenuItem.Name = "overviewToolStripMenuItem";
            this.overviewToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.overviewToolStripMenuItem.Text = "Overview";
            // 
            // shortVersiomToolStripMenuItem
            // 
            this.shortVersiomToolStripMenuItem.Name = "shortVersiomToolStripMenuItem";
            this.shortVersiomToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.shortVersiomToolStripMenuItem.Text = "Short Version";
            this.shortVersiomToolStripMenuItem.Click += new System.EventHandler(this.shortVersiomToolStripMenuItem_Click);
            // 
            // fullPDFVersionToolStripMenuItem
            // 
            this.fullPDFVersionToolStripMenuItem.MergeIndex = 974;
            this.fullPDFVersionToolStripMenuItem.Name = "fullPDFVersionToolStripMenuItem";
            this.fullPDFVersionToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.fullPDFVersionToolStripMenuItem.Text = "Full PDF Version";
            this.fullPDFVersionToolStripMenuItem.Click += new System.EventHandler(this.fullPDFVersionToolStripMenuItem_Click);
            // 
            // techincalSupportToolStripMenuItem
            // 
            this.techincalSupportToolStripMenuItem.MergeIndex = 980;
            this.techincalSupportToolStripMenuItem.Name = "techincalSupportToolStripMenuItem";
            this.techincalSupportToolStripMenuItem.Size = new System.Drawing.Size(168, 22);
            this.techincalSupportToolStripMenuItem.Text = "Techincal Support";
            this.techincalSupportToolStripMenuItem.Click += new System.EventHandler(this.techincalSupportToolStripMenuItem_Click);
            // 
            // textLog
            // 
            this.textLog.BackColor = System.Drawing.Color.WhiteSmoke;
            this.textLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textLog.DetectUrls = false;
            this.textLog.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.textLog.ForeColor = System.Drawing.Color.Green;
            this.textLog.Location = new System.Drawing.Point(205, 661);
            this.textLog.Margin = new System.Windows.Forms.Padding(0);
            this.textLog.Name = "textLog";
            this.textLog.ReadOnly = true;
            this.textLog.Size = new System.Drawing.Size(803, 68);
            this.textLog.TabIndex = 4;
            this.textLog.Text = "Log Panel\n";
            // 
            // navigationList
            // 
            this.navigationList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navigationList.HideSelection = false;
            this.navigationList.Location = new System.Drawing.Point(4, 31);
            this.navigationList.Margin = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.navigationList.Name = "navigationList";
            this.navigationList.ShowItemToolTips = true;
            this.navigationList.SmallImageList = this.navigationImageList;
            this.navigationList.Size = new System.Drawing.Size(196, 679);
            this.navigationList.TabIndex = 3;
            this.navigationList.UseCompatibleStateImageBehavior = false;
            this.navigationList.View = System.Windows.Forms.View.List;
            this.navigationList.SelectedIndexChanged += new System.EventHandler(this.listViewNav_SelectedIndexChanged);
            // 
            // navigationImageList
            // 
            // One image per kind of child window, in the order of the ImageIndex values
            // WindowGenerator gives them: worksheet 0, output 1, graph 2.
            this.navigationImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.navigationImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.navigationImageList.Images.Add("Worksheet", ((System.Drawing.Icon)(resources.GetObject("navigationImageList.Worksheet"))));
            this.navigationImageList.Images.Add("Output", ((System.Drawing.Icon)(resources.GetObject("navigationImageList.Output"))));
            this.navigationImageList.Images.Add("Graph", ((System.Drawing.Icon)(resources.GetObject("navigationImageList.Graph"))));
            // 
            // navigationPanel
            // 
            this.navigationPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.navigationPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
            this.navigationPanel.ColumnCount = 1;
            this.navigationPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.navigationPanel.Controls.Add(this.navigationPanelLabel, 0, 0);
            this.navigationPanel.Controls.Add(this.navigationList, 0, 1);
            this.navigationPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.navigationPanel.Location = new System.Drawing.Point(0, 24);
            this.navigationPanel.Name = "navigationPanel";
            this.navigationPanel.RowCount = 2;
            this.navigationPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.navigationPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.navigationPanel.Size = new System.Drawing.Size(200, 705);
            this.navigationPanel.TabIndex = 8;
            // 
            // navigationPanelLabel
            // 
            this.navigationPanelLabel.AutoEllipsis = true;
            this.navigationPanelLabel.AutoSize = true;
            this.navigationPanelLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navigationPanelLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.navigationPanelLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.navigationPanelLabel.Location = new System.Drawing.Point(7, 7);
            this.navigationPanelLabel.Margin = new System.Windows.Forms.Padding(5);
            this.navigationPanelLabel.Name = "navigationPanelLabel";
            this.navigationPanelLabel.Size = new System.Drawing.Size(188, 17);
            this.navigationPanelLabel.TabIndex = 1;
            this.navigationPanelLabel.Text = "Navigation Panel";
            this.navigationPanelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // navPanelSplitter
            // 
            this.navPanelSplitter.Location = new System.Drawing.Point(200, 24);
            this.navPanelSplitter.Name = "navPanelSplitter";
            this.navPanelSplitter.Size = new System.Drawing.Size(5, 705);
            this.navPanelSplitter.TabIndex = 9;
            this.navPanelSplitter.TabStop = false;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(205, 656);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(803, 5);
            this.splitter1.TabIndex = 13;
            this.splitter1.TabStop = false;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.textLog);
            this.Controls.Add(this.navPanelSplitter);
            this.Controls.Add(this.navigationPanel);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LorriRa 5.2";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.MdiChildActivate += new System.EventHandler(this.MainForm_MdiChildActivate);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.navigationPanel.ResumeLayout(false);
            this.navigationPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion


	}//end class MainForm
}//end namespace
