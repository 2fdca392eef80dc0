/*
 * Loads, saves and exports one spreadsheet held in an FpSpread control, tracks the current file
 * name and reports every outcome through LogMessage. FpSpread1 must be set before any load or
 * save. OutputLoadFile and the Save As dialog set FileName. OutputSaveFile writes straight to that
 * name when it is a rooted path, and otherwise falls back to the Save As dialog. Excel export goes
 * through its own dialog into SaveExcel and leaves FileName untouched, and each successful save
 * clears isModified.
 */
using System;
using System.Windows.Forms;
using System.IO;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;

namespace LorriRa
{
    public class OutputIOHelper
    {
        #region private members
        /// <summary>
        /// Shared settings table obtained through CreateInstance. Only b_EXCEL2003 is read here, to
        /// decide which Excel format the export dialog lists first.
        /// </summary>
        VarValTable varValTable = VarValTable.CreateInstance();
        /// <summary>
        /// Public flag that both save paths clear after writing. Nothing in this class sets it to
        /// true.
        /// </summary>
        public bool isModified = false;
        private string fileName = null;
        private FarPoint.Win.Spread.SheetView fpSpread1_Sheet1 = null;
        private FarPoint.Win.Spread.FpSpread fpSpread1 = null;
        #endregion
        public OutputIOHelper()
        {
        }
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }

        public FarPoint.Win.Spread.FpSpread FpSpread1
        {
            get { return fpSpread1; }
            set { fpSpread1 = value; }
        }
        #region fpSpread1_Sheet1
        /// <summary>
        /// Write-only; no method in this class reads the stored sheet.
        /// </summary>
        public FarPoint.Win.Spread.SheetView FpSpread1_Sheet1
        {
            set { this.fpSpread1_Sheet1 = value; }
        }
        #endregion
        #region Output I/O

        public Boolean OutputLoadFile(string fileName)
        {
            // The name is stored only after a successful load, so a failed load keeps the current
            // file name.
            try
            {
                // ReadWrite access means a read-only file throws here, and the catch below reports
                // it. A null name also throws, which is the case the second message in the catch
                // covers.
                Stream myStream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite);
                bool loaded = this.fpSpread1.Open(myStream);
                myStream.Close();
                if (loaded)
                {
                    this.fileName = fileName;
                    LogMessage.LogInformation(this.fileName + " loaded!");
                }
                // Returns whether Open succeeded.
                return loaded;
            }
                    catch
                    {
                        if (fileName != null)
                            LogMessage.LogInformation("Unable to open " + fileName + ". Check the validity of this file");
                        else
                            LogMessage.LogInformation("Unable to open file. Check the validity of this file");
                        return false;
                    }
        }
        public Boolean OutputSaveFile()
        {
            // A generated name (no directory: never saved or loaded), or no name at all, forces
            // Save As so the placeholder is never written to.
            if (this.fileName == null || !Path.IsPathRooted(this.fileName))
                return (OutputSaveAsFileDialog());
            else
            {
                try
                {
                    this.fpSpread1.Save(this.fileName, false);
                    this.isModified = false;
                    LogMessage.LogInformation(this.fileName + " successfully saved!");
                    return true;
                }
                catch
                {
                    LogMessage.LogInformation(this.fileName + " was not saved!");
                    return false;
                }
            }
        }
        /// <summary>
        /// Save As restricted to .ost files. FileName takes the chosen path before the write is
        /// attempted, and the catch logs that name.
        /// </summary>
        public Boolean OutputSaveAsFileDialog()
        {
            SaveFileDialog dlg = new SaveFileDialog();

            dlg.AddExtension = true;
            dlg.OverwritePrompt = true;
            dlg.ShowHelp = false;
            dlg.InitialDirectory = @"c:\";
            dlg.Filter = "output files (*.ost)|*.ost";
            dlg.ValidateNames = true;
            dlg.FilterIndex = 0;

            Stream myStream;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    this.fileName = dlg.FileName;
                    // SaveFileDialog.OpenFile creates the chosen file or truncates an existing
                    // one, so the whole spreadsheet is written fresh.
                    if ((myStream = dlg.OpenFile()) != null)
                    {
                        this.fpSpread1.Save(myStream, false);
                        myStream.Close();
                        this.isModified = false;
                        LogMessage.LogInformation(this.fileName + " successfully saved!");
                        return true;
                    }
                    else
                        return false;
                }
                catch
                {
                    LogMessage.LogInformation("Unable to save " + this.fileName);
                    return false;
                }
            }
            else
                return false;
        }
        #endregion
        #region Output Export
        public Boolean OutputSaveAsExcelFileDialog()
        {
            SaveFileDialog dlg = new SaveFileDialog();

            dlg.AddExtension = true;
            dlg.OverwritePrompt = true;
            dlg.ShowHelp = false;
            dlg.InitialDirectory = @"c:\";

            // The filter order puts the preferred Excel format first. When b_EXCEL2003 is true,
            // .xls leads and .xlsx follows; otherwise the order is reversed.
            if ((bool)varValTable[VAR.b_EXCEL2003])
            {
                dlg.Filter = "Excel Files (.xls)|*.xls|Excel Files (.xlsx)|*.xlsx";
            }
            else
            {
                dlg.Filter = "Excel Files (.xlsx)|*.xlsx|Excel Files (.xls)|*.xls";
            }

            dlg.ValidateNames = true;
            dlg.FilterIndex = 0;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The chosen path is kept apart from the current file name, so a later
                // OutputSaveFile does not write Spread format to this Excel path.
                string exportName = dlg.FileName;
                try
                {
                    // SaveExcel throws on an unrecognised extension, so no export is logged.
                    this.SaveExcel(exportName);
                    LogMessage.LogInformation(exportName + " successfully exported!");
                    return true;
                }

                catch
                {
                    LogMessage.LogInformation("Unable to export to " + exportName);
                    return false;
                }
            }
            else
                return false;
        }
        /// <summary>
        /// Saves the live grid directly, unprotected first, to PathFileName. The format comes from
        /// PathFileName's extension.
        /// </summary>
        private void SaveExcel(string PathFileName)
        {
            // Protection is turned off on the live active sheet before the write and is left off
            // afterwards.
            this.fpSpread1.ActiveSheet.Protect = false;
            // The extension is lower-cased before comparing, so "Report.XLSX" matches xlsx. An
            // .xls file is written with the NoFormulas and SaveAsViewed flags; an .xlsx file is
            // written in OOXML format.
            if (this.GetLastWordAfterDelimiter(PathFileName, '.').ToLowerInvariant() == "xls")
                this.fpSpread1.SaveExcel(PathFileName, FarPoint.Excel.ExcelSaveFlags.NoFormulas | FarPoint.Excel.ExcelSaveFlags.SaveAsViewed);
            else if (this.GetLastWordAfterDelimiter(PathFileName, '.').ToLowerInvariant() == "xlsx")
                this.fpSpread1.SaveExcel(PathFileName, FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat);
            else
                throw new ArgumentException("Unrecognised Excel extension", "PathFileName");
        }
        #endregion
        /// <summary>
        /// Returns "" when no name is set. Otherwise forward slashes become backslashes and the
        /// text after the last one is returned, so "c:/data\run.ost" gives "run.ost".
        /// </summary>
        public string GetJustFileName()
        {
            if (this.FileName == null)
                return "";
            else
            {
                return GetLastWordAfterDelimiter(this.FileName.Replace('/', '\\'), '\\');
            }
        }
        /// <summary>
        /// LastIndexOf returns -1 when the delimiter is absent, so Substring(0, Length) returns the
        /// whole word. For example, "a.b.xlsx" with '.' gives position 3 and returns "xlsx",
        /// "report" returns "report", and a word ending in the delimiter returns "".
        /// </summary>
        private string GetLastWordAfterDelimiter(string word, char delimiter)
        {
            int delimiterPos = word.LastIndexOf(delimiter);
            return word.Substring(delimiterPos + 1, word.Length - (delimiterPos + 1));
        }
    }
}
