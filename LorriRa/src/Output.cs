/*
 * Shows analysis output as a spreadsheet grid inside a form and offers a family of Print methods
 * that append formatted rows to it one at a time. Each Print helper builds per-value arrays of
 * text, column span, font style, colour and alignment. It then hands them to one of two core
 * PrintLine writers, both of which write at the row held in nextPrintPos and then advance it, so
 * rows appear in the order the calls are made. File naming, loading, saving and the modified flag
 * are handled by an OutputIOHelper, which the constructor hands this form's grid. Closing asks
 * whether to save and removes the form's entry from the main form's navigation list; the menu
 * items cover save, print, preview and the clipboard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FarPoint.Win;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

using ProLib;

namespace LorriRa
{
    /// <summary>
    /// Form that owns one grid sheet and a single write cursor; outside code adds content by
    /// appending whole rows through the public Print methods rather than by addressing cells.
    /// </summary>
    public class Output : Form, IOutputFormatter
    {
        /// <summary>
        /// Helper that keeps the output's file name and isModified flag and performs load and save;
        /// the constructor gives it this form's grid control and sheet.
        /// </summary>
        private OutputIOHelper oioh = new OutputIOHelper();
        /// <summary>
        /// Owning main form; only its navigationList is used here, to rename or remove the list
        /// entry that belongs to this form.
        /// </summary>
        private MainForm mainForm;

        /// <summary>
        /// Mutable row/column pair used as the write cursor; because it is a class, the one
        /// instance in nextPrintPos is updated in place by every writer.
        /// </summary>
        class CELL
        {
            public int row;
            public int col;
            public CELL(int row, int col)
            {
                this.row = row;
                this.col = col;
            }
        }

        /// <summary>
        /// Write cursor shared by all Print methods. row is the next sheet row to fill and is only
        /// ever incremented. col is the start column for the next value of a merged line and is set
        /// back to 0 whenever a merged line finishes.
        /// </summary>
        private CELL nextPrintPos;

        /// <summary>
        /// Designer container for non-visual components; Dispose releases it when the form is
        /// disposed.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private FarPoint.Win.Spread.FpSpread fpSpread1;
        private FarPoint.Win.Spread.SheetView fpSpread1_Sheet1;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printPreviewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cutCtrlXToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyCtrlCToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteCtrlVToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ismToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem graphsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem testsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem backgroundToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem uCLsToolStripMenuItem;

        // -----------------------------------------------------------------
        public Output(MainForm mainform)
        {
            // Must run first: it creates fpSpread1 and fpSpread1_Sheet1, which every following
            // line dereferences.
            InitializeComponent();

            mainForm = mainform;

            // Gives the IO helper the same sheet and control the Print methods fill, so its save
            // and load act on this form's content.
            oioh.FpSpread1_Sheet1 = fpSpread1_Sheet1;
            oioh.FpSpread1        = fpSpread1;

            // Puts row 0 at the top of the viewport so the window opens at the start of the
            // output.
            fpSpread1.SetViewportTopRow(0, 0, 0);
            // Output starts at the top-left cell; no shown code resets nextPrintPos afterwards, so
            // every row written to this form accumulates below the previous ones.
            nextPrintPos = new CELL(0, 0);
        }

        // -----------------------------------------------------------------
        private void Output_Load(object sender, EventArgs e)
        {

        }

        // -----------------------------------------------------------------
        private void fpSpread1_Change(object sender, ChangeEventArgs e)
        {
            // Any change event on the grid, such as a user edit or a paste, marks the output as
            // modified in the IO helper.
            oioh.isModified = true;
        }

        // -----------------------------------------------------------------
        private void Output_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Another window already cancelled this close (Mono asks the rest anyway).
            if (e.Cancel) return;
            // Three-way prompt. Cancel keeps the form open, Yes saves and then unlists the form,
            // and No unlists it without saving.
            DialogResult dr = MessageBox.Show("Do you want to save the output?",
                  "LorriRa", MessageBoxButtons.YesNoCancel);

            switch (dr)
            {
                case DialogResult.Cancel:
                    // Setting Cancel stops WinForms from closing the form, so the navigation entry
                    // is kept as well.
                    e.Cancel = true;
                    break;
                case DialogResult.Yes:
                    // Saving comes first; whatever the helper does with the file, the loop below
                    // then removes this form's list entry.
                    oioh.OutputSaveFile();

                    // remove from the Output list of the main form
                    foreach (ListViewItem item in mainForm.navigationList.Items)
                    {
                        // The entry for this form is the one whose Tag refers to this very
                        // instance; casting to object makes the test a reference comparison.
                        if (item.Tag == (object)this)
                        {
                            mainForm.navigationList.Items.Remove(item);
                            // Leaves the loop straight after the removal, so enumeration does not
                            // continue over the collection just changed; at most one entry is
                            // removed.
                            break;
                        }
                    }
                    break;
                case DialogResult.No:
                    // remove from the Output list of the main form
                    foreach (ListViewItem item in mainForm.navigationList.Items)
                    {
                        // Same reference test as in the Yes branch, but no save is attempted
                        // first.
                        if (item.Tag == (object)this)
                        {
                            mainForm.navigationList.Items.Remove(item);
                            break;
                        }
                    }
                    break;
            }
        }                                       // Output_FormClosing()

        private void Output_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs only when the close went ahead. A null FileName concatenates as an empty
            // string, so in that case the logged text is just " closed!".
            LogMessage.LogInformation(oioh.FileName + " closed!");
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so closing from the menu goes through the same save prompt
            // and list removal as closing the window.
            Close();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Save and Save As both open the save-as dialog. The title and list entry are
            // refreshed only when the helper returns true.
            if (oioh.OutputSaveAsExcelFileDialog())
                UpdateOutputFilenameViews();
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same path as Save: the dialog is shown every time, and a false result leaves the
            // title and the list entry untouched.
            if (oioh.OutputSaveAsExcelFileDialog())
                UpdateOutputFilenameViews();
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // PrintInfo keeps its Preview flag between calls, so each handler sets it explicitly.
            // Without this, a Print after a Print Preview would preview again.
            fpSpread1_Sheet1.PrintInfo.Preview = false;
            fpSpread1.PrintSheet(0);
        }

        private void printPreviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same PrintSheet call as Print, with Preview set so that sheet 0 is shown in a
            // preview first.
            fpSpread1_Sheet1.PrintInfo.Preview = true;
            fpSpread1.PrintSheet(0);
        }

        private void cutCtrlXToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clipboard actions target sheet 0, which is the only sheet added to fpSpread1 in
            // InitializeComponent.
            fpSpread1.Sheets[0].ClipboardCut();
        }

        private void copyCtrlCToolStripMenuItem_Click(object sender, EventArgs e)
        {
            fpSpread1.Sheets[0].ClipboardCopy();
        }

        private void pasteCtrlVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            fpSpread1.Sheets[0].ClipboardPaste();
        } 

        /// <summary>
        /// Updates the helper's file name and the window title together; unlike
        /// UpdateOutputFilenameViews it leaves the main form's list text alone.
        /// </summary>
        public void SetFileName(string filename)
        {
            oioh.FileName   = filename;
            this.Text       = filename;
        }

        // -------------------------------------------------------------
        public bool OutputLoadFile(string fileName)
        {
            // The title changes only when the load succeeds. A failed load keeps the previous
            // title, and the result is passed back to the caller.
            bool loadOK = oioh.OutputLoadFile(fileName);

            if (loadOK)
                Text = oioh.FileName;

            return loadOK;
        }

        // ---------------------------------------------------------------------
        public void UpdateOutputFilenameViews()
        {
            // With no file name set, neither the title nor the list entry is touched.
            if (oioh.FileName != null)
            {
                Text = oioh.FileName;

                // Renames whichever entry is selected in the main form's list, so this expects
                // this form's entry to be the selected one. With nothing selected,
                // SelectedItems[0] throws. The new text comes from ToString.
                mainForm.navigationList.SelectedItems[0].Text = this.ToString();
                // Moves focus to the list control after the rename.
                mainForm.navigationList.Select();
            }
        }

        // ---------------------------------------------------------------------
        public override String ToString()
        {
            // Returns whatever GetJustFileName yields; UpdateOutputFilenameViews uses this as the
            // text of the navigation entry.
            return oioh.GetJustFileName();
        }

        public void PrintHeading(string header)
        {
            // Default heading: bold, brown and left-aligned, merged across 5 columns.
            PrintHeading(header, 5, System.Drawing.Color.Brown);
        }

        public void PrintHeading(string header, int mergeCells)
        {
            // Caller picks the span; the colour stays brown.
            PrintHeading(header, mergeCells, System.Drawing.Color.Brown);
        }

        public void PrintHeading(string header, int mergeCells, System.Drawing.Color foreColor)
        {
            // A heading is a one-value line, so every per-value array has exactly one element,
            // matching objArray as the merged writer needs.
            object[] objArray = { header };
            int[] mergeCellsArray = { mergeCells };
            System.Drawing.FontStyle[] fontStyleArray = { System.Drawing.FontStyle.Bold };
            System.Drawing.Color[] foreColorArray = { foreColor };
            char[] alignArray = { 'l' };
            PrintLine(objArray, mergeCellsArray, fontStyleArray, foreColorArray, alignArray);
        }

        public void PrintSubHeading(string subHeader)
        {
            // Like PrintHeading, but in regular weight, with the same 5-column brown default.
            PrintSubHeading(subHeader, 5, System.Drawing.Color.Brown);
        }

        public void PrintSubHeading(string subHeader, int mergeCells, System.Drawing.Color foreColor)
        {
            // One-value line; the regular style is the only difference from the bold heading
            // builder.
            object[] objArray = { subHeader };
            int[] mergeCellsArray = { mergeCells };
            System.Drawing.FontStyle[] fontStyleArray = 
                { System.Drawing.FontStyle.Regular };
            System.Drawing.Color[] foreColorArray = { foreColor };
            char[] alignArray = { 'l' };
            PrintLine(objArray, mergeCellsArray, fontStyleArray, foreColorArray, 
                alignArray);
        }

        public void PrintHeaderTitle(int left_cells, int title_cells, string TitleStr)
        {
            // With no left indent, the title is a single centred, bold, black cell spanning
            // title_cells columns.
            if (left_cells == 0)
            {
                object[] objArray = new object[1];
                int[] mergeCellsArray = { title_cells };
                System.Drawing.FontStyle[] fontStyleArray =
                    { System.Drawing.FontStyle.Bold };
                System.Drawing.Color[] foreColorArray = { System.Drawing.Color.Black };
                char[] alignArray = { 'c' };

                objArray[0] = TitleStr;

                PrintLine(objArray, mergeCellsArray, fontStyleArray, foreColorArray, 
                    alignArray);
            }
            else
            {
                // With an indent, an empty right-aligned cell fills the first left_cells columns
                // so the brown title starts at column left_cells. For example, left_cells 3 and
                // title_cells 9 put the title over columns 3 to 11.
                object[] objArray = new object[2];
                int[] mergeCellsArray = { left_cells, title_cells };
                FontStyle[] fontStyleArray = { FontStyle.Bold, FontStyle.Bold };
                Color[] foreColorArray = { System.Drawing.Color.Brown,
                System.Drawing.Color.Brown };
                char[] alignArray = { 'r', 'l' };

                // The indent cell holds an empty value, but its span still moves the column cursor
                // by left_cells.
                objArray[0] = "";
                objArray[1] = TitleStr;

                PrintLine(objArray, mergeCellsArray, fontStyleArray, foreColorArray, 
                    alignArray);
            }
        }                                           // PrintHeaderTitle()

        public void PrintHeaderLine(int left_cells, int title_cells,
           System.String DescriptionStr, string SelectedValueStr)
        {
            // Label/value row: the description is right-aligned in the first left_cells columns
            // and the value left-aligned in the next title_cells columns.
            object[] objArray = new object[2];
            int[] mergeCellsArray = { left_cells, title_cells };
            FontStyle[] fontStyleArray = { FontStyle.Regular, FontStyle.Regular };
            Color[] foreColorArray = { Color.Black, Color.Black };
            char[] alignArray = { 'r', 'l' };

            if (SForm.isMultilineString(SelectedValueStr))
            {
                // DescriptionStr must be non-null in both branches, because it is trimmed before
                // use.
                string[] strArray = SelectedValueStr.Split('\n');
                for (int i = 0; i < strArray.Length; i++)
                {
                    objArray[0] = DescriptionStr.Trim() + " (Line "
                       + (i + 1).ToString() + ")";
                    // objArray is reused for each piece; PrintLine writes it out before the next
                    // pass overwrites its slots.
                    objArray[1] = strArray[i];
                    PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                        foreColorArray, alignArray);
                }
            }
            else
            {
                // The three trailing spaces sit inside the right-aligned label cell, leaving a gap
                // before the value column.
                objArray[0] = DescriptionStr.Trim() + "   ";
                objArray[1] = SelectedValueStr;
                PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                    foreColorArray, alignArray);
            }
        }                                                // PrintHeaderLine()

        public void PrintHeaderLine(string DescriptionStr, string SelectedValueStr)
        {
            // Fixed spans of 3 and 9 make a 12-column line, the same width PrintBlankLine,
            // PrintWarningLine and PrintSuggestion use by default.
            int cellWidth1 = 3;
            int cellWidth2 = 9;
            object[] objArray = new object[2];
            int[] mergeCellsArray = { cellWidth1, cellWidth2 };
            FontStyle[] fontStyleArray = { FontStyle.Regular, FontStyle.Regular };
            Color[] foreColorArray = { Color.Black, Color.Black };
            char[] alignArray = { 'r', 'l' };

            // Multi-line handling is the same as in the overload above: one "(Line k)" row per
            // '\n'-separated piece.
            if (SForm.isMultilineString(SelectedValueStr))
            {
                string[] strArray = SelectedValueStr.Split('\n');
                for (int i = 0; i < strArray.Length; i++)
                {
                    objArray[0] = DescriptionStr.Trim() + " (Line "
                       + (i + 1).ToString() + ")";
                    objArray[1] = strArray[i];
                    PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                        foreColorArray, alignArray);
                }
            }
            else
            {
                objArray[0] = DescriptionStr.Trim() + "   ";
                objArray[1] = SelectedValueStr;
                PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                    foreColorArray, alignArray);
            }
        }                                                // PrintHeaderLine()

        public void PrintMessageLine(int width, System.Drawing.FontStyle fontStyle, 
            System.Drawing.Color color, char align, System.String MessageStr)
        {
            // Single-cell line styled entirely by the caller, spanning width columns.
            object[] objArray = new object[1];
            int[] mergeCellsArray = { width };
            System.Drawing.FontStyle[] fontStyleArray = { fontStyle };
            System.Drawing.Color[] foreColorArray = { color };
            char[] alignArray = { align };

            objArray[0] = MessageStr;

            PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                foreColorArray, alignArray);
        }

        public void PrintTitleLine(int width, System.String TitleStr)
        {
            // Bold, black, centred title across width columns; the data-matrix printers call it
            // with a width of at least 6.
            object[] objArray = new object[1];
            int[] mergeCellsArray = { width };
            System.Drawing.FontStyle[] fontStyleArray = { System.Drawing.FontStyle.Bold };
            System.Drawing.Color[] foreColorArray = { System.Drawing.Color.Black };
            char[] alignArray = { 'c' };

            objArray[0] = TitleStr;

            PrintLine(objArray, mergeCellsArray, fontStyleArray, foreColorArray, 
                alignArray);
        }

        public void PrintBlankLine()
        {
            // A default width of 12 matches the warning and suggestion lines.
            PrintBlankLine(12);
        }

        public void PrintBlankLine(int width)
        {
            object[] objArray = new object[1];
            int[] mergeCellsArray = { width };
            System.Drawing.FontStyle[] fontStyleArray = 
                { System.Drawing.FontStyle.Bold };
            System.Drawing.Color[] foreColorArray = { System.Drawing.Color.Black };
            char[] alignArray = { 'c' };

            // The empty value still uses up a sheet row, and that row is what produces the visible
            // gap.
            objArray[0] = "";

            PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                foreColorArray, alignArray);
        }

        public void PrintWarningLine(string WarningStr)
        {
            // Red, bold, centred across 12 columns, so warnings stand out from the black body
            // rows.
            int width = 12;
            object[] objArray = new object[1];
            int[] mergeCellsArray = { width };
            System.Drawing.FontStyle[] fontStyleArray = { System.Drawing.FontStyle.Bold };
            System.Drawing.Color[] foreColorArray = { System.Drawing.Color.Red };
            char[] alignArray = { 'c' };

            objArray[0] = WarningStr;

            PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                foreColorArray, alignArray);
        }

        public void PrintSuggestion(string SuggestionStr)
        {
            // Same layout as a warning line, but in blue.
            int width = 12;
            object[] objArray = new object[1];
            int[] mergeCellsArray = { width };
            System.Drawing.FontStyle[] fontStyleArray = 
                { System.Drawing.FontStyle.Bold };
            System.Drawing.Color[] foreColorArray = { System.Drawing.Color.Blue };
            char[] alignArray = { 'c' };

            objArray[0] = SuggestionStr;

            PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                foreColorArray, alignArray);
        }

        /// <summary>
        /// Two values with caller-given spans: a right-aligned label and a left-aligned value.
        /// mergeCells_Array needs at least two entries, because the merged writer reads one span
        /// per value.
        /// </summary>
        public void PrintTwoColumnLine(int[] mergeCells_Array, string DescriptionStr, 
            string value)
        {
            object[] objArray = new object[2];
            System.Drawing.FontStyle[] fontStyleArray = { System.Drawing.FontStyle.Regular, 
                System.Drawing.FontStyle.Regular };
            System.Drawing.Color[] foreColorArray = { System.Drawing.Color.Black, 
                System.Drawing.Color.Black };
            char[] alignArray = { 'r', 'l' };

            objArray[0] = DescriptionStr;
            objArray[1] = value;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        /// <summary>
        /// Label plus two left-aligned values; mergeCells_Array needs at least three spans.
        /// </summary>
        public void PrintThreeColumnLine(int[] mergeCells_Array, string DescriptionStr, 
            string value1, string value2)
        {
            object[] objArray = new object[3];
            System.Drawing.FontStyle[] fontStyleArray = { System.Drawing.FontStyle.Regular, 
                System.Drawing.FontStyle.Regular,  System.Drawing.FontStyle.Regular };
            System.Drawing.Color[] foreColorArray = { System.Drawing.Color.Black, 
                System.Drawing.Color.Black,  System.Drawing.Color.Black };
            char[] alignArray = { 'r', 'l', 'l' };

            objArray[0] = DescriptionStr;
            objArray[1] = value1;
            objArray[2] = value2;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        /// <summary>
        /// The first column is right-aligned as a label and the other three are left-aligned; it
        /// needs four spans.
        /// </summary>
        public void PrintFourColumnLine(int[] mergeCells_Array, string column1, 
            string column2, string column3, string column4)
        {
            object[] objArray = new object[4];
            System.Drawing.FontStyle[] fontStyleArray = { System.Drawing.FontStyle.Regular,
                System.Drawing.FontStyle.Regular,  
                System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular };
            System.Drawing.Color[] foreColorArray = { System.Drawing.Color.Black, 
                System.Drawing.Color.Black,  
                System.Drawing.Color.Black, System.Drawing.Color.Black };
            char[] alignArray = { 'r', 'l', 'l', 'l' };

            objArray[0] = column1;
            objArray[1] = column2;
            objArray[2] = column3;
            objArray[3] = column4;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        /// <summary>
        /// Same label-then-values pattern with five values and five spans.
        /// </summary>
        public void PrintFiveColumnLine(int[] mergeCells_Array, string column1, 
            string column2, string column3, string column4, string column5)
        {
            object[] objArray = new object[5];
            System.Drawing.FontStyle[] fontStyleArray = { System.Drawing.FontStyle.Regular, 
                System.Drawing.FontStyle.Regular,  
                System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, 
                System.Drawing.FontStyle.Regular };
            System.Drawing.Color[] foreColorArray = { System.Drawing.Color.Black, 
                System.Drawing.Color.Black,  
                System.Drawing.Color.Black, System.Drawing.Color.Black, 
                System.Drawing.Color.Black };
            char[] alignArray = { 'r', 'l', 'l', 'l', 'l' };

            objArray[0] = column1;
            objArray[1] = column2;
            objArray[2] = column3;
            objArray[3] = column4;
            objArray[4] = column5;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        /// <summary>
        /// The first value is also bold, and the second is right-aligned, so the row reads as a
        /// heading cell followed by a label/value group.
        /// </summary>
        public void PrintFiveColumnLineCR(int[] mergeCells_Array, string column1, 
            string column2, string column3, string column4, string column5)
        // Centered column1
        {
            object[] objArray = new object[5];
            System.Drawing.FontStyle[] fontStyleArray = { System.Drawing.FontStyle.Bold, 
                System.Drawing.FontStyle.Regular,  
                System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, 
                System.Drawing.FontStyle.Regular };
            System.Drawing.Color[] foreColorArray = { System.Drawing.Color.Black, 
                System.Drawing.Color.Black,  
                System.Drawing.Color.Black, System.Drawing.Color.Black, 
                System.Drawing.Color.Black };
            // Alignment letters map one-to-one to the five values in order.
            char[] alignArray = { 'c', 'r', 'l', 'l', 'l' };

            objArray[0] = column1;
            objArray[1] = column2;
            objArray[2] = column3;
            objArray[3] = column4;
            objArray[4] = column5;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        /// <summary>
        /// Six values: a right-aligned label, then five left-aligned values, each with its own
        /// span.
        /// </summary>
        public void PrintSixColumnLine(int[] mergeCells_Array, string column1, 
            string column2, string column3, string column4, string column5, 
            string column6)
        {
            object[] objArray = new object[6];
            System.Drawing.FontStyle[] fontStyleArray = { System.Drawing.FontStyle.Regular, 
                System.Drawing.FontStyle.Regular,  
                System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, 
                System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular };
            System.Drawing.Color[] foreColorArray = { System.Drawing.Color.Black, 
                System.Drawing.Color.Black,  
                System.Drawing.Color.Black, System.Drawing.Color.Black, 
                System.Drawing.Color.Black, System.Drawing.Color.Black };
            char[] alignArray = { 'r', 'l', 'l', 'l', 'l', 'l' };

            objArray[0] = column1;
            objArray[1] = column2;
            objArray[2] = column3;
            objArray[3] = column4;
            objArray[4] = column5;
            objArray[5] = column6;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        /// <summary>
        /// The first value is bold, and both the first and second are right-aligned; the remaining
        /// four are left-aligned.
        /// </summary>
        public void PrintSixColumnLineCR(int[] mergeCells_Array, string column1, 
            string column2, string column3, string column4, string column5, 
            string column6)
        {
            object[] objArray = new object[6];
            System.Drawing.FontStyle[] fontStyleArray = { System.Drawing.FontStyle.Bold, 
                System.Drawing.FontStyle.Regular,  
                System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, 
                System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular };
            System.Drawing.Color[] foreColorArray = { System.Drawing.Color.Black, 
                System.Drawing.Color.Black,  
                System.Drawing.Color.Black, System.Drawing.Color.Black, 
                System.Drawing.Color.Black, System.Drawing.Color.Black };
            char[] alignArray = { 'r', 'r', 'l', 'l', 'l', 'l' };

            objArray[0] = column1;
            objArray[1] = column2;
            objArray[2] = column3;
            objArray[3] = column4;
            objArray[4] = column5;
            objArray[5] = column6;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        /// <summary>
        /// Seven values: a right-aligned label, then six left-aligned values; mergeCells_Array
        /// needs seven spans.
        /// </summary>
        public void PrintSevenColumnLine(int[] mergeCells_Array, string column1, 
            string column2, string column3, string column4, string column5, 
            string column6, string column7)
        {
            object[] objArray = new object[7];
            System.Drawing.FontStyle[] fontStyleArray = { 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.FontStyle.Regular,  
                System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, 
                System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, 
                System.Drawing.FontStyle.Regular };
            System.Drawing.Color[] foreColorArray = { System.Drawing.Color.Black, 
                System.Drawing.Color.Black,  
                System.Drawing.Color.Black, System.Drawing.Color.Black, 
                System.Drawing.Color.Black, System.Drawing.Color.Black, 
                System.Drawing.Color.Black };
            char[] alignArray = { 'r', 'l', 'l', 'l', 'l', 'l', 'l' };

            objArray[0] = column1;
            objArray[1] = column2;
            objArray[2] = column3;
            objArray[3] = column4;
            objArray[4] = column5;
            objArray[5] = column6;
            objArray[6] = column7;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        /// <summary>
        /// Nine values: a right-aligned label, then eight left-aligned values; mergeCells_Array
        /// needs nine spans.
        /// </summary>
        public void PrintNineColumnLine(int[] mergeCells_Array, string column1, 
            string column2, string column3, string column4, string column5, 
            string column6, string column7, string column8, string column9)
        {
            object[] objArray = new object[9];
            System.Drawing.FontStyle[] fontStyleArray = { 
                System.Drawing.FontStyle.Regular, 
                System.Drawing.FontStyle.Regular,  
                System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, 
                System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, 
                System.Drawing.FontStyle.Regular, System.Drawing.FontStyle.Regular, 
                System.Drawing.FontStyle.Regular };
            System.Drawing.Color[] foreColorArray = { System.Drawing.Color.Black, 
                System.Drawing.Color.Black,  
                System.Drawing.Color.Black, System.Drawing.Color.Black, 
                System.Drawing.Color.Black, System.Drawing.Color.Black, 
                System.Drawing.Color.Black, System.Drawing.Color.Black, 
                System.Drawing.Color.Black };
            char[] alignArray = { 'r', 'l', 'l', 'l', 'l', 'l', 'l', 'l', 'l' };

            objArray[0] = column1;
            objArray[1] = column2;
            objArray[2] = column3;
            objArray[3] = column4;
            objArray[4] = column5;
            objArray[5] = column6;
            objArray[6] = column7;
            objArray[7] = column8;
            objArray[8] = column9;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        /// <summary>
        /// Prints a title, a header row of shortened variable names, and n rows of p formatted
        /// values, with one single-column cell per variable.
        /// </summary>
        public void PrintDataMatrix(String TitleStr, int n, int p, String[] varNames, 
            double[,] dataMatrix)
        {
            // The title spans at least 6 columns even for narrow matrices. For example, p = 3
            // gives a span of 6, and p = 8 gives 8.
            if (p < 6)
                PrintTitleLine(6, TitleStr);
            else
                PrintTitleLine(p, TitleStr);

            object[] objArray = new object[p];
            System.Drawing.FontStyle[] fontStyleArray = new System.Drawing.FontStyle[p];
            System.Drawing.Color[] foreColorArray = new System.Drawing.Color[p];
            char[] alignArray = new char[p];
            // The second alignment set is used only for the header row, so names are centred while
            // the numbers below are left-aligned.
            char[] alignArray2 = new char[p];

            int[] mergeCellsArray = new int[p];

            int i, j;
            for (i = 0; i < p; i++)
            {
                mergeCellsArray[i] = 1;
                fontStyleArray[i] = System.Drawing.FontStyle.Regular;
                foreColorArray[i] = System.Drawing.Color.Black;
                alignArray[i] = 'l';
                alignArray2[i] = 'c';
            }

            // varNames needs at least p entries; each one is passed through SForm.get_Shorten_Name
            // before printing.
            for (j = 0; j < p; j++)
                objArray[j] = SForm.get_Shorten_Name(varNames[j]);

            PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                foreColorArray, alignArray2);

            // Without a matrix, n rows are still printed, each cell formatted by SForm.get_String
            // from double.NaN, so the table keeps its shape.
            if (dataMatrix == null)
            {
                for (i = 0; i < n; i++)
                {
                    for (j = 0; j < p; j++)
                        objArray[j] = SForm.get_String(false, double.NaN);
                    PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                        foreColorArray, alignArray);
                }
                return;
            }

            // dataMatrix must be at least n by p; each value is formatted by SForm.get_String
            // before it is written.
            for (i = 0; i < n; i++)
            {
                for (j = 0; j < p; j++)
                    objArray[j] = SForm.get_String(false, 
                        dataMatrix[i, j]);
                PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                    foreColorArray, alignArray);
            }
        }

        /// <summary>
        /// Adds a leading column headed col_1_Title that holds row names, so every line has p + 1
        /// values.
        /// </summary>
        public void PrintDataMatrix(String TitleStr, int n, int p, 
            String col_1_Title, String[] rowNames, String[] varNames, double[,] dataMatrix)
        {
            // The title spans 6 columns when p < 6 and p + 1 otherwise. For example, p = 4 gives
            // 6, and p = 9 gives 10.
            if (p < 6)
                PrintTitleLine(6, TitleStr);
            else
                PrintTitleLine(p + 1, TitleStr);

            object[] objArray = new object[p + 1];
            System.Drawing.FontStyle[] fontStyleArray = new System.Drawing.FontStyle[p + 1];
            System.Drawing.Color[] foreColorArray = new System.Drawing.Color[p + 1];
            char[] alignArray = new char[p + 1];
            int[] mergeCellsArray = new int[p + 1];

            int i, j;

            // Column 0 holds the row names and is centred; the data columns after it are
            // left-aligned.
            mergeCellsArray[0] = 1;
            fontStyleArray[0] = System.Drawing.FontStyle.Regular;
            foreColorArray[0] = System.Drawing.Color.Black;
            alignArray[0] = 'c';

            for (i = 1; i <= p; i++)
            {
                mergeCellsArray[i] = 1;
                fontStyleArray[i] = System.Drawing.FontStyle.Regular;
                foreColorArray[i] = System.Drawing.Color.Black;
                alignArray[i] = 'l';
            }

            objArray[0] = col_1_Title;
            // The header uses varNames as given, without shortening, unlike the first overload.
            for (j = 0; j < p; j++)
                objArray[j + 1] = varNames[j];

            PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                foreColorArray, alignArray);

            // rowNames needs at least n entries and dataMatrix at least n by p.
            for (i = 0; i < n; i++)
            {
                objArray[0] = rowNames[i];

                for (j = 0; j < p; j++)
                    objArray[j + 1] = SForm.get_String(false, dataMatrix[i, j]);

                PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                    foreColorArray, alignArray);
            }
        }                                               // PrintDataMatrix()

        /// <summary>
        /// Produces the same title, header and rows as the row-named PrintDataMatrix overload
        /// above, value for value.
        /// </summary>
        public void _PrintDataMatrix(String TitleStr, int n, int p, 
            String col_1_Title, String[] rowNames, String[] varNames, 
            double[,] dataMatrix)
        {
            if (p < 6)
                PrintTitleLine(6, TitleStr);
            else
                PrintTitleLine(p + 1, TitleStr);

            object[] objArray = new object[p + 1];
            System.Drawing.FontStyle[] fontStyleArray = new System.Drawing.FontStyle[p + 1];
            System.Drawing.Color[] foreColorArray = new System.Drawing.Color[p + 1];
            char[] alignArray = new char[p + 1];
            int[] mergeCellsArray = new int[p + 1];

            int i, j;

            mergeCellsArray[0] = 1;
            fontStyleArray[0] = System.Drawing.FontStyle.Regular;
            foreColorArray[0] = System.Drawing.Color.Black;
            alignArray[0] = 'c';

            for (i = 1; i <= p; i++)
            {
                mergeCellsArray[i] = 1;
                fontStyleArray[i] = System.Drawing.FontStyle.Regular;
                foreColorArray[i] = System.Drawing.Color.Black;
                alignArray[i] = 'l';
            }

            objArray[0] = col_1_Title;
            for (j = 0; j < p; j++)
                objArray[j + 1] = varNames[j];

            PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                foreColorArray, alignArray);

            for (i = 0; i < n; i++)
            {
                objArray[0] = rowNames[i];
                for (j = 0; j < p; j++)
                    objArray[j + 1] = SForm.get_String(false,
                        dataMatrix[i, j]);
                PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                    foreColorArray, alignArray);
            }
        }                                               // _PrintDataMatrix()

        /// <summary>
        /// Here colNames already includes the header for the row-name column, and nc counts it:
        /// each row is one row name plus nc - 1 values. For example, nc = 4 prints 4 header names,
        /// then rows made of a name and 3 numbers.
        /// </summary>
        public void PrintDataMatrix(String TitleStr, int nr, int nc, String[] colNames, 
            String[] rowNames, double[,] dataMatrix)
        {
            // The title spans nc columns, or 6 when nc is below 6.
            if (nc < 6)
                PrintTitleLine(6, TitleStr);
            else
                PrintTitleLine(nc, TitleStr);

            object[] objArray = new object[nc];
            System.Drawing.FontStyle[] fontStyleArray = new System.Drawing.FontStyle[nc];
            System.Drawing.Color[] foreColorArray = new System.Drawing.Color[nc];
            char[] alignArray = new char[nc];

            int[] mergeCellsArray = new int[nc];

            // nc must be at least 1, because index 0 is written unconditionally; the row-name
            // column is centred.
            mergeCellsArray[0] = 1;
            fontStyleArray[0] = System.Drawing.FontStyle.Regular;
            foreColorArray[0] = System.Drawing.Color.Black;
            alignArray[0] = 'c';

            int i, j;
            for (i = 1; i < nc; i++)
            {
                mergeCellsArray[i] = 1;
                fontStyleArray[i] = System.Drawing.FontStyle.Regular;
                foreColorArray[i] = System.Drawing.Color.Black;
                alignArray[i] = 'l';
            }

            // colNames needs at least nc entries, since the header is taken from them directly.
            for (j = 0; j < nc; j++)
                objArray[j] = colNames[j];

            PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                foreColorArray, alignArray);

            for (i = 0; i < nr; i++)
            {
                objArray[0] = rowNames[i];
                // Reads dataMatrix columns 0 to nc - 2 and shifts them one place right, leaving
                // cell 0 for the row name.
                for (j = 0; j < (nc - 1); j++)
                    objArray[j + 1] = SForm.get_String(false,
                        dataMatrix[i, j]);
                PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                    foreColorArray, alignArray);
            }
        }

        // -------------------------------------------------------------------------
        public void PrintLine(object[] objArray, char[] alignArray)
        {
            // Fills in a regular, black default per value and goes to the unmerged writer, so each
            // value takes exactly one column at its own index.
            FontStyle[] fontStyleArray = new FontStyle[objArray.Length];
            Color[] foreColorArray = new Color[objArray.Length];

            for (int i = 0; i < objArray.Length; i++)
            {
                fontStyleArray[i] = FontStyle.Regular;
                foreColorArray[i] = Color.Black;
            }
            PrintLine(objArray, fontStyleArray, foreColorArray, alignArray);
        }

        public void PrintLine(object[] objArray, int[] mergeCellsArray, 
            char[] alignArray)
        {
            // Same regular, black defaults, but the spans are kept, so the line goes through the
            // merged writer.
            FontStyle[] fontStyleArray = new FontStyle[objArray.Length];
            Color[] foreColorArray = new Color[objArray.Length];

            for (int i = 0; i < objArray.Length; i++)
            {
                fontStyleArray[i] = FontStyle.Regular;
                foreColorArray[i] = Color.Black;
            }
            PrintLine(objArray, mergeCellsArray, fontStyleArray, 
                foreColorArray, alignArray);
        }

        // -------------------------------------------------------------------------
        public void PrintLine(object[] objArray, FontStyle[] fontStyleArray, 
            Color[] foreColorArray, char[] alignArray)
        {
            // Unmerged writer: value i goes to column i of the cursor row; nextPrintPos.col is
            // ignored and no spans are created. The style, colour and alignment arrays need at
            // least objArray.Length entries.
            for (int i = 0; i < objArray.Length; i++)
            {
                // A new Font is built for each cell from the form's font with the requested style,
                // so its family and size always follow the form.
                Font cellFont = new Font(this.Font, fontStyleArray[i]);
                Color cellColor = foreColorArray[i];

                fpSpread1.Sheets[0].SetValue(nextPrintPos.row, i, objArray[i]);
                fpSpread1.Sheets[0].Cells[nextPrintPos.row, i].Font = cellFont;
                fpSpread1.Sheets[0].Cells[nextPrintPos.row, i].ForeColor = cellColor;
                CellHorizontalAlignment align = CellHorizontalAlignment.Left;
                // Upper- and lower-case letters are both accepted; any other character keeps the
                // Left default set just above.
                switch (alignArray[i])
                {
                    case 'L':
                    case 'l':
                        align = CellHorizontalAlignment.Left;
                        break;
                    case 'R':
                    case 'r':
                        align = CellHorizontalAlignment.Right;
                        break;
                    case 'C':
                    case 'c':
                        align = CellHorizontalAlignment.Center;
                        break;
                }
                fpSpread1.Sheets[0].Cells[nextPrintPos.row, i].HorizontalAlignment = align;
            }
            // The row advances once per line, whatever the number of values, so an empty objArray
            // still produces an empty row.
            nextPrintPos.row++;
        }

        //---------------------------------------------------------------
        public void PrintLine(object[] objArray, FontStyle fontStyle, Color[] foreColorArray,
            char[] alignArray)
        {
            // One style is repeated for every value; colours and alignment are still per value,
            // and the unmerged writer is used.
            FontStyle[] fontStyleArray = new FontStyle[objArray.Length];

            for (int i = 0; i < objArray.Length; i++)
                fontStyleArray[i] = fontStyle;

            PrintLine(objArray, fontStyleArray, foreColorArray, alignArray);
        }

        //---------------------------------------------------------------
        public void PrintLine(object[] objArray, FontStyle[] fontStyleArray, Color foreColor,
            char[] alignArray)
        {
            // One colour is repeated for every value; the line then goes through the unmerged
            // writer.
            Color[] foreColorArray = new Color[objArray.Length];

            for (int i = 0; i < objArray.Length; i++)
                foreColorArray[i] = foreColor;

            PrintLine(objArray, fontStyleArray, foreColorArray, alignArray);
        }

        //---------------------------------------------------------------
        public void PrintLine(object[] objArray, FontStyle[] fontStyleArray, Color[] foreColorArray,
            char align)
        {
            // One alignment letter is repeated for every value, which suits rows that are all
            // left-aligned or all centred.
            char[] alignArray = new char[objArray.Length];

            for (int i = 0; i < objArray.Length; i++)
                alignArray[i] = align;

            PrintLine(objArray, fontStyleArray, foreColorArray, alignArray);
        }

        //---------------------------------------------------------------
        public void PrintLine(object[] objArray, FontStyle fontStyle, Color[] foreColorArray, 
            char align)
        {
            // Style and alignment become uniform while colours stay per value; each value lands in
            // its own single column.
            FontStyle[] fontStyleArray = new FontStyle[objArray.Length];
            char[] alignArray = new char[objArray.Length];

            for (int i = 0; i < objArray.Length; i++)
            {
                fontStyleArray[i] = fontStyle;
                alignArray[i] = align;
            }
            PrintLine(objArray, fontStyleArray, foreColorArray, alignArray);
        }

        //---------------------------------------------------------------
        public void PrintLine(object[] objArray, FontStyle fontStyle, Color foreColor, 
            char[] alignArray)
        {
            // Style and colour become uniform while the alignment stays per value.
            FontStyle[] fontStyleArray = new FontStyle[objArray.Length];
            Color[] foreColorArray = new Color[objArray.Length];

            for (int i = 0; i < objArray.Length; i++)
            {
                fontStyleArray[i] = fontStyle;
                foreColorArray[i] = foreColor;
            }
            PrintLine(objArray, fontStyleArray, foreColorArray, alignArray);
        }

        //---------------------------------------------------------------
        public void PrintLine(object[] objArray, FontStyle[] fontStyleArray, Color foreColor, 
            char align)
        {
            // Colour and alignment are repeated for every value; only the font style varies per
            // value.
            char[] alignArray = new char[objArray.Length];
            Color[] foreColorArray = new Color[objArray.Length];

            for (int i = 0; i < objArray.Length; i++)
            {
                alignArray[i] = align;
                foreColorArray[i] = foreColor;
            }
            PrintLine(objArray, fontStyleArray, foreColorArray, alignArray);
        }

        public void PrintLine(object[] objArray, FontStyle fontStyle, Color foreColor, 
            char align)
        {
            // All three settings are repeated for every value, giving a uniform row in one column
            // per value.
            FontStyle[] fontStyleArray = new FontStyle[objArray.Length];
            Color[] foreColorArray = new Color[objArray.Length];
            char[] alignArray = new char[objArray.Length];

            for (int i = 0; i < objArray.Length; i++)
            {
                fontStyleArray[i] = fontStyle;
                foreColorArray[i] = foreColor;
                alignArray[i] = align;
            }
            PrintLine(objArray, fontStyleArray, foreColorArray, alignArray);
        }

        //---------------------------------------------------------------
        public void PrintLine(object[] objArray, int[] mergeCellsArray, FontStyle fontStyle,
            Color foreColor, char align)
        {
            // The three scalars are spread over every value; the spans go through the merged
            // writer.
            FontStyle[] fontStyleArray = new FontStyle[objArray.Length];
            // Arrays are sized from objArray, so mergeCellsArray is the only input whose length
            // the caller must match.
            Color[] foreColorArray = new Color[objArray.Length];
            char[] alignArray = new char[objArray.Length];

            for (int i = 0; i < objArray.Length; i++)
            {
                fontStyleArray[i] = fontStyle;
                foreColorArray[i] = foreColor;
                alignArray[i] = align;
            }
            PrintLine(objArray, mergeCellsArray, fontStyleArray, foreColorArray, alignArray);
        }

        //---------------------------------------------------------------
        public void PrintLine(object[] objArray, int[] mergeCellsArray,
          System.Drawing.FontStyle[] fontStyleArray, System.Drawing.Color[] foreColorArray,
          char[] alignArray)
        {
            // Values are laid out left to right from nextPrintPos.col, and value i takes
            // mergeCellsArray[i] columns. For example, spans {3, 9} put the first value in columns
            // 0-2 and the second in columns 3-11; then the row advances and col returns to 0.
            for (int i = 0; i < objArray.Length; i++)
            {
                int merge = mergeCellsArray[i];
                // The span is one row tall and starts at the cursor. Only its anchor cell, at the
                // cursor, receives the alignment, font, colour and value set below.
                fpSpread1.Sheets[0].AddSpanCell(nextPrintPos.row, nextPrintPos.col,
                    1, merge);

                CellHorizontalAlignment align = CellHorizontalAlignment.Left;
                // Same letter mapping as the unmerged writer; unknown letters fall back to Left.
                switch (alignArray[i])
                {
                    case 'L':
                    case 'l':
                        align = CellHorizontalAlignment.Left;
                        break;
                    case 'R':
                    case 'r':
                        align = CellHorizontalAlignment.Right;
                        break;
                    case 'C':
                    case 'c':
                        align = CellHorizontalAlignment.Center;
                        break;
                }
                fpSpread1.Sheets[0].Cells[nextPrintPos.row, nextPrintPos.col].
                    HorizontalAlignment = align;

                Font cellFont = new Font(this.Font, fontStyleArray[i]);
                fpSpread1.Sheets[0].Cells[nextPrintPos.row, nextPrintPos.col].Font = cellFont;

                fpSpread1.Sheets[0].Cells[nextPrintPos.row, nextPrintPos.col].ForeColor
                   = foreColorArray[i];
                fpSpread1.Sheets[0].SetValue(nextPrintPos.row, nextPrintPos.col, objArray[i]);
                // The cursor moves by the span. A span of 0 leaves col unchanged, so the next
                // value is written to the same cell.
                nextPrintPos.col += merge;
            }
            // Ending the line resets col to 0, so the next merged line starts again at the left
            // edge.
            nextPrintPos.row++;
            nextPrintPos.col = 0;
        }

        public void PrintSplitTwoTitle_Title(int[] mergeCells_Array, 
            string Title1, string Title2)
        {
            // Two bold, centred titles side by side, in black, over the spans the caller gives.
            object[] objArray = new object[2];
            FontStyle[] fontStyleArray = { FontStyle.Bold, FontStyle.Bold };
            Color[] foreColorArray = { Color.Black, Color.Black };
            char[] alignArray = { 'c', 'c' };

            objArray[0] = Title1;
            objArray[1] = Title2;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        public void PrintSplitTwoTitle_Title(int[] mergeCells_Array, 
            Color color1, string Title1, Color color2, string Title2)
        {
            // Same two centred, bold titles, each with its own colour.
            object[] objArray = new object[2];
            FontStyle[] fontStyleArray = { FontStyle.Bold, FontStyle.Bold };
            Color[] foreColorArray = { color1, color2 };
            char[] alignArray = { 'c', 'c' };

            objArray[0] = Title1;
            objArray[1] = Title2;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        public void PrintSplitTwoTitle_Title(int[] mergeCells_Array, 
            char align1, Color color1, string Title1, 
            char align2, Color color2, string Title2)
        {
            // The caller sets both the alignment and colour of each title; both stay bold.
            object[] objArray = new object[2];
            FontStyle[] fontStyleArray = { FontStyle.Bold, FontStyle.Bold };
            Color[] foreColorArray = { color1, color2 };
            char[] alignArray = { align1, align2 };

            objArray[0] = Title1;
            objArray[1] = Title2;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        public void PrintSplitTwoColumnTitle(int[] mergeCells_Array, 
            string column1, string column2, string Title2)
        {
            // A right-aligned label and a left-aligned value, followed by a bold, centred title in
            // the third span.
            object[] objArray = new object[3];
            FontStyle[] fontStyleArray = { FontStyle.Regular, FontStyle.Regular, 
                FontStyle.Bold };
            Color[] foreColorArray = { Color.Black, Color.Black, Color.Black };
            char[] alignArray = { 'r', 'l', 'c' };

            objArray[0] = column1;
            objArray[1] = column2;
            objArray[2] = Title2;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        public void PrintSplitTwoColumnTitle(int[] mergeCells_Array, 
            string column1, string column2, Color color, string Title2)
        {
            // Same layout, with the title drawn in the given colour.
            object[] objArray = new object[3];
            FontStyle[] fontStyleArray = { FontStyle.Regular, FontStyle.Regular, 
                FontStyle.Bold };
            Color[] foreColorArray = { Color.Black, Color.Black, color };
            char[] alignArray = { 'r', 'l', 'c' };

            objArray[0] = column1;
            objArray[1] = column2;
            objArray[2] = Title2;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        public void PrintSplitTwoColumnTitle(int[] mergeCells_Array, 
            string column1, string column2, FontStyle font, string Title2)
        {
            // Same layout, with the title in the given font style instead of bold.
            object[] objArray = new object[3];
            FontStyle[] fontStyleArray = { FontStyle.Regular, FontStyle.Regular, 
                font };
            Color[] foreColorArray = { Color.Black, Color.Black, Color.Black };
            char[] alignArray = { 'r', 'l', 'c' };

            objArray[0] = column1;
            objArray[1] = column2;
            objArray[2] = Title2;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        public void PrintSplitTwoTitleColumn(int[] mergeCells_Array, 
            string Title1, string column3, string column4)
        {
            // A bold, centred title first, then a right-aligned label and a left-aligned value in
            // the remaining spans.
            object[] objArray = new object[3];
            FontStyle[] fontStyleArray = { FontStyle.Bold, FontStyle.Regular, 
                FontStyle.Regular };
            Color[] foreColorArray = { Color.Black, Color.Black, Color.Black };
            char[] alignArray = { 'c', 'r', 'l' };

            objArray[0] = Title1;
            objArray[1] = column3;
            objArray[2] = column4;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        public void PrintSplitTwoTitleColumn(int[] mergeCells_Array, 
            Color color, string Title1, string column3, string column4)
        {
            // Same layout, with the leading title in the given colour.
            object[] objArray = new object[3];
            FontStyle[] fontStyleArray = { FontStyle.Bold, FontStyle.Regular, 
                FontStyle.Regular };
            Color[] foreColorArray = { color, Color.Black, Color.Black };
            char[] alignArray = { 'c', 'r', 'l' };

            objArray[0] = Title1;
            objArray[1] = column3;
            objArray[2] = column4;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        public void PrintSplitTwoBothColumns(int[] mergeCells_Array, 
            string column1, string column2, 
            string column3, string column4)
        {
            // Two label/value pairs side by side, each right-aligned then left-aligned; four spans
            // are needed.
            object[] objArray = new object[4];
            FontStyle[] fontStyleArray = { FontStyle.Regular, FontStyle.Regular, 
                FontStyle.Regular, FontStyle.Regular };
            Color[] foreColorArray = { Color.Black, Color.Black, 
                Color.Black, Color.Black };
            char[] alignArray = { 'r', 'l', 'r', 'l' };

            objArray[0] = column1;
            objArray[1] = column2;
            objArray[2] = column3;
            objArray[3] = column4;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        public void PrintSplitTwoBothColumns(int[] mergeCells_Array, 
            Color color12, string column1, string column2, 
            Color color34, string column3, string column4)
        {
            // Same two pairs, with color12 for the first pair and color34 for the second.
            object[] objArray = new object[4];
            FontStyle[] fontStyleArray = { FontStyle.Regular, FontStyle.Regular, 
                FontStyle.Regular, FontStyle.Regular };
            Color[] foreColorArray = { color12, color12, color34, color34 };
            char[] alignArray = { 'r', 'l', 'r', 'l' };

            objArray[0] = column1;
            objArray[1] = column2;
            objArray[2] = column3;
            objArray[3] = column4;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        public void PrintSplitTwo_TwoColumns(int[] mergeCells_Array, 
            string column1, string column2,
            string column3, string column4,
            string column5, string column6)
        {
            // Two groups of three values side by side, each group right-aligned, left-aligned,
            // then left-aligned; six spans are needed.
            object[] objArray = new object[6];
            FontStyle[] fontStyleArray = { FontStyle.Regular, FontStyle.Regular, 
                FontStyle.Regular, FontStyle.Regular, 
                FontStyle.Regular, FontStyle.Regular };
            Color[] foreColorArray = { Color.Black, Color.Black,
                Color.Black, Color.Black,
                Color.Black, Color.Black, };
            char[] alignArray = { 'r', 'l', 'l', 'r', 'l', 'l' };

            objArray[0] = column1;
            objArray[1] = column2;
            objArray[2] = column3;
            objArray[3] = column4;
            objArray[4] = column5;
            objArray[5] = column6;

            PrintLine(objArray, mergeCells_Array, fontStyleArray, 
                foreColorArray, alignArray);
        }

        private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer container only on an explicit Dispose call, then lets Form release
        /// the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menu strip and the grid. The strip is hidden, and its items carry MergeAction
        /// and MergeIndex values that WinForms applies when the strip is merged into another menu
        /// strip. The single sheet is given 200000 rows, which is the room the Print methods can
        /// fill.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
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
            this.statsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ismToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.graphsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backgroundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uCLsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fpSpread1 = new FarPoint.Win.Spread.FpSpread();
            this.fpSpread1_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1_Sheet1)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.statsToolStripMenuItem,
            this.ismToolStripMenuItem,
            this.graphsToolStripMenuItem,
            this.testsToolStripMenuItem,
            this.backgroundToolStripMenuItem,
            this.uCLsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(5, 1, 0, 1);
            this.menuStrip1.ShowItemToolTips = true;
            this.menuStrip1.Size = new System.Drawing.Size(869, 26);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Visible = false;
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
            this.pasteCtrlVToolStripMenuItem});
            this.editToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.editToolStripMenuItem.MergeIndex = 50;
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(47, 24);
            this.editToolStripMenuItem.Text = "&Edit";
            // 
            // cutCtrlXToolStripMenuItem
            // 
            this.cutCtrlXToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.cutCtrlXToolStripMenuItem.MergeIndex = 51;
            this.cutCtrlXToolStripMenuItem.Name = "cutCtrlXToolStripMenuItem";
            this.cutCtrlXToolStripMenuItem.Size = new System.Drawing.Size(163, 24);
            this.cutCtrlXToolStripMenuItem.Text = "Cut Ctrl+X";
            this.cutCtrlXToolStripMenuItem.Click += new System.EventHandler(this.cutCtrlXToolStripMenuItem_Click);
            // 
            // copyCtrlCToolStripMenuItem
            // 
            this.copyCtrlCToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.copyCtrlCToolStripMenuItem.MergeIndex = 52;
            this.copyCtrlCToolStripMenuItem.Name = "copyCtrlCToolStripMenuItem";
            this.copyCtrlCToolStripMenuItem.Size = new System.Drawing.Size(163, 24);
            this.copyCtrlCToolStripMenuItem.Text = "Copy  Ctrl+C";
            this.copyCtrlCToolStripMenuItem.Click += new System.EventHandler(this.copyCtrlCToolStripMenuItem_Click);
            // 
            // pasteCtrlVToolStripMenuItem
            // 
            this.pasteCtrlVToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.pasteCtrlVToolStripMenuItem.MergeIndex = 53;
            this.pasteCtrlVToolStripMenuItem.Name = "pasteCtrlVToolStripMenuItem";
            this.pasteCtrlVToolStripMenuItem.Size = new System.Drawing.Size(163, 24);
            this.pasteCtrlVToolStripMenuItem.Text = "Paste  Ctrl+V";
            this.pasteCtrlVToolStripMenuItem.Click += new System.EventHandler(this.pasteCtrlVToolStripMenuItem_Click);
            // 
            // statsToolStripMenuItem
            // 
            this.statsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.statsToolStripMenuItem.MergeIndex = 100;
            this.statsToolStripMenuItem.Name = "statsToolStripMenuItem";
            this.statsToolStripMenuItem.Size = new System.Drawing.Size(146, 24);
            this.statsToolStripMenuItem.Text = "&Stats/Sample Sizes";
            this.statsToolStripMenuItem.Visible = false;
            // 
            // ismToolStripMenuItem
            // 
            this.ismToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.ismToolStripMenuItem.MergeIndex = 150;
            this.ismToolStripMenuItem.Name = "ismToolStripMenuItem";
            this.ismToolStripMenuItem.Size = new System.Drawing.Size(110, 24);
            this.ismToolStripMenuItem.Text = "&BIS Simulator";
            this.ismToolStripMenuItem.ToolTipText = "Module Simulates Background Incremental Samples (BIS) from the existing discrete data, which can also be used in other modules of LorriRa";
            // 
            // graphsToolStripMenuItem
            // 
            this.graphsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.graphsToolStripMenuItem.MergeIndex = 200;
            this.graphsToolStripMenuItem.Name = "graphsToolStripMenuItem";
            this.graphsToolStripMenuItem.Size = new System.Drawing.Size(67, 24);
            this.graphsToolStripMenuItem.Text = "&Graphs";
            // 
            // testsToolStripMenuItem
            // 
            this.testsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.testsToolStripMenuItem.MergeIndex = 250;
            this.testsToolStripMenuItem.Name = "testsToolStripMenuItem";
            this.testsToolStripMenuItem.Size = new System.Drawing.Size(122, 24);
            this.testsToolStripMenuItem.Text = "Statistical &Tests";
            // 
            // backgroundToolStripMenuItem
            // 
            this.backgroundToolStripMenuItem.AutoToolTip = true;
            this.backgroundToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.backgroundToolStripMenuItem.MergeIndex = 600;
            this.backgroundToolStripMenuItem.Name = "backgroundToolStripMenuItem";
            this.backgroundToolStripMenuItem.Size = new System.Drawing.Size(147, 24);
            this.backgroundToolStripMenuItem.Text = "Upper Limits/&BTVs ";
            this.backgroundToolStripMenuItem.ToolTipText = "Upper Limits (Percentiles, UPLs, UTL, USLs) used to Estimate Background Threshold Values (BTVs).  ";
            // 
            // uCLsToolStripMenuItem
            // 
            this.uCLsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.uCLsToolStripMenuItem.MergeIndex = 700;
            this.uCLsToolStripMenuItem.Name = "uCLsToolStripMenuItem";
            this.uCLsToolStripMenuItem.Size = new System.Drawing.Size(90, 24);
            this.uCLsToolStripMenuItem.Text = "&UCLs/EPCs";
            this.uCLsToolStripMenuItem.ToolTipText = "Upper Confidence Limits (UCLs) used to Estimate Exposure Point Concentration (EPC) Terms";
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
            this.fpSpread1.Size = new System.Drawing.Size(869, 410);
            this.fpSpread1.TabIndex = 1;
            this.fpSpread1.Change += new FarPoint.Win.Spread.ChangeEventHandler(this.fpSpread1_Change);
            // 
            // fpSpread1_Sheet1
            // 
            this.fpSpread1_Sheet1.Reset();
            this.fpSpread1_Sheet1.SheetName = "Sheet1";
            this.fpSpread1_Sheet1.RowCount = 200000;
            // 
            // Output
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(869, 436);
            this.Controls.Add(this.fpSpread1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "Output";
            this.Text = "Output";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Output_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Output_FormClosed);
            this.Load += new System.EventHandler(this.Output_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSpread1_Sheet1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }                                               // class Output
}
