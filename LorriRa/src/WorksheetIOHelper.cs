/*
 * Moves the contents of sheet 0 of an FpSpread control in and out of worksheet (.wst), Excel and
 * CSV files, through file dialogs or given paths, and reports outcomes through LogMessage.
 * FpSpread1 must be set before any instance method is called. Excel import opens the workbook in a
 * temporary FpSpread, copies its data rows into sheet 0 from row 0, and copies the workbook's
 * first row into column-header row 1. Excel export does the reverse through a new temporary
 * spreadsheet. FileName is set only by the .wst load and save paths, and it decides whether
 * WorksheetSaveFile writes directly or opens Save As.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;
using FarPoint.Excel;
using FarPoint.Win;


namespace LorriRa
{
    public class WorksheetIOHelper
    {
        /// <summary>
        /// Cleared only by the direct save in WorksheetSaveFile. Nothing in this class sets it to
        /// true.
        /// </summary>
        public bool isModified = false;
        /// <summary>
        /// Settings table; its b_EXCEL2003 flag decides whether .xls or .xlsx comes first in the
        /// Excel save filters.
        /// </summary>
        VarValTable varValTable = VarValTable.CreateInstance();
        #region private members
        private string fileName = null;
        /// <summary>
        /// Stored and returned by PathName only; no method here reads it.
        /// </summary>
        private string pathName = null;
        private FarPoint.Win.Spread.SheetView fpSpread1_Sheet1 = null;
        private FarPoint.Win.Spread.FpSpread fpSpread1 = null;
        private const int ColumnHeaderRowCount = 2;

        #endregion
        public WorksheetIOHelper()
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

        public string PathName
        {
            get
            {
                return pathName;
            }
            set
            {
                pathName = value;
            }
        }

        public FarPoint.Win.Spread.FpSpread FpSpread1
        {
            get { return fpSpread1; }
            set { fpSpread1 = value; }
        }
        #region FpSpread1_Sheet1
        public FarPoint.Win.Spread.SheetView FpSpread1_Sheet1
        {
            set { this.fpSpread1_Sheet1 = value; }
        }
        #endregion
        #region Worksheet I/O
        /// <summary>
        /// Open dialog limited to .wst files. The chosen path becomes FileName before the load is
        /// attempted, so it changes even if the load then fails.
        /// </summary>
        public Boolean WorkSheetLoadFileDialog()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "worksheet files (*.wst)|*.wst";
            dlg.FilterIndex = 0;
            dlg.CheckPathExists = true;
            dlg.CheckFileExists = true;
            dlg.DereferenceLinks = true;
            // The suggested name starts with "worksheet", the prefix WorksheetSaveFile treats as
            // not yet saved. A file opened under that name is therefore routed to Save As on the
            // next save.
            dlg.FileName = "worksheet.wst";
            dlg.Multiselect = false;
            dlg.Title = "Open";
            dlg.RestoreDirectory = false;
            Stream myStream;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.fileName = dlg.FileName;

                try
                {
                    // ReadWrite access makes a read-only file throw here, and the catch reports
                    // that as an unreadable file.
                    if ((myStream = new FileStream(this.fileName, FileMode.Open, FileAccess.ReadWrite)) != null)
                    {
                        if (this.fpSpread1.Open(myStream))
                            LogMessage.LogInformation(this.fileName + " loaded!");
                        myStream.Close();
                    }
                    return true;
                }
                catch
                {
                    if (this.fileName != null)
                        LogMessage.LogInformation("Unable to open " + dlg.FileName + ". Check the validity of this file");
                    else
                        LogMessage.LogInformation("Unable to open file. Check the validity of this file");
                    return false;
                }
            }
            else
                return false;
        }
        /// <summary>
        /// Loads a worksheet file by path without a dialog. The path is stored as the current file
        /// name only after a successful load, so a failed load keeps the current file name.
        /// </summary>
        public Boolean WorkSheetLoadFile(string fileName)
        {
            try
            {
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
        /// <summary>
        /// Excel import through a dialog limited to .xls. It delegates to the one-argument
        /// ImportFromExcelFile, which reads only the workbook's first sheet, and leaves FileName
        /// unchanged.
        /// </summary>
        public Boolean WorkSheetLoadExcelFileDialog()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "excel files (*.xls)|*.xls";
            dlg.FilterIndex = 0;
            dlg.CheckPathExists = true;
            dlg.CheckFileExists = true;
            dlg.DereferenceLinks = true;
            dlg.Multiselect = false;
            dlg.Title = "Import Excel from file";
            dlg.RestoreDirectory = false;
            string sLogMessage;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // ImportFromExcelFile catches its own open errors and returns false. This
                    // catch therefore sees only exceptions raised while copying data or headers.
                    if (ImportFromExcelFile(dlg.FileName))
                    {
                        sLogMessage = (" loaded successfully.");
                        LogMessage.LogInformation(dlg.FileName + sLogMessage);
                        return true;
                    }
                    else
                    {
                        sLogMessage = (" loading unsucessful.");
                        LogMessage.LogInformation(dlg.FileName + sLogMessage);
                        return false;
                    }
                }
                catch
                {
                    if (dlg.FileName != null)
                        LogMessage.LogInformation("Unable to open " + dlg.FileName + ". Check the validity of this file");
                    else
                        LogMessage.LogInformation("Unable to open file. Check the validity of this file");
                    return false;
                }
            }
            else
                return false;
        }
        /// <summary>
        /// Path-based form of the Excel import, with the same logging and return values. FileName
        /// is left unchanged.
        /// </summary>
        public Boolean LoadExcelFile(string fileName)
        {
            string sLogMessage;
            try
            {
                if (ImportFromExcelFile(fileName))
                {
                    sLogMessage = (" loaded successfully.");
                    LogMessage.LogInformation(fileName + sLogMessage);
                    return true;
                }
                else
                {
                    sLogMessage = (" loading unsucessful.");
                    LogMessage.LogInformation(fileName + sLogMessage);
                    return false;
                }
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
        ///******************************************************
        public Boolean WorkSheetLoadCSVFileDialog()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "CSV files (*.csv)|*.csv";
            dlg.FilterIndex = 0;
            dlg.CheckPathExists = true;
            dlg.CheckFileExists = true;
            dlg.DereferenceLinks = true;
            dlg.Multiselect = false;
            dlg.Title = "Import CSV from file";
            dlg.RestoreDirectory = false;


            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Reads the chosen CSV into sheet 0 with "\n" as row delimiter, "," as column
                    // delimiter and an empty cell delimiter. FileName is not updated, so a later
                    // WorksheetSaveFile targets whatever name was set before.
                    this.fpSpread1.Sheets[0].LoadTextFile(dlg.FileName,
                                                    FarPoint.Win.Spread.TextFileFlags.ForceCellDelimiter,
                                                    IncludeHeaders.ColumnHeadersCustomOnly, "\n", ",", "");
                    LogMessage.LogInformation(dlg.FileName + " loaded!");
                    return true;
                }
                catch
                {
                    if (dlg.FileName != null)
                        LogMessage.LogInformation("Unable to open " + dlg.FileName + ". Check the validity of this file");
                    else
                        LogMessage.LogInformation("Unable to open file. Check the validity of this file");
                    return false;
                }
            }
            else
                return false;
        }
        //*********************************************************************
        public Boolean WorksheetSaveFile()
        {
            // Writes directly only when a name exists and does not start with "worksheet" in any
            // case. "worksheet.wst" or "Worksheet1.wst" open the dialog. A rooted path such as
            // "c:\worksheet.wst" starts with "c:", so it is saved directly.
            if (this.fileName == null || this.fileName.StartsWith("worksheet", StringComparison.OrdinalIgnoreCase))
                return (WorkSheetSaveAsFileDialog());
            else
            {
                try
                {
                    // Writes the Spread format to FileName whatever its extension.
                    this.fpSpread1.Save(this.fileName, false);
                    this.isModified = false;
                    LogMessage.LogInformation(this.fileName + " successfully saved!");
                    return true;
                }
                catch
                {
                    LogMessage.LogInformation(fileName + " was not saved!");
                    return false;
                }
            }
        }
        /// <summary>
        /// Save As offering .xlsx, .xls and .wst. An Excel choice goes through ExportToExcelFile
        /// and leaves FileName unchanged. A .wst choice records the chosen path and writes the
        /// Spread format into the stream the dialog opens.
        /// </summary>
        public Boolean WorkSheetSaveAsFileDialog()
        {
            SaveFileDialog dlg = new SaveFileDialog();

            dlg.AddExtension = true;
            dlg.OverwritePrompt = true;
            dlg.ShowHelp = false;
            dlg.InitialDirectory = @"c:\";
            if ((bool)varValTable[VAR.b_EXCEL2003])
            {
                dlg.Filter = "Excel Files (.xls)|*.xls|Excel Files (.xlsx)|*.xlsx|worksheet files (*.wst)|*.wst";
            }
            else
            {
                dlg.Filter = "Excel Files (.xlsx)|*.xlsx|Excel Files (.xls)|*.xls|worksheet files (*.wst)|*.wst";
            }
            dlg.ValidateNames = true;
            dlg.FilterIndex =0 ;

            Stream myStream;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The text after the last dot is compared exactly, so only lower-case xls or
                    // xlsx take the Excel branch. Any other extension is saved in Spread format.
                    string ext = this.GetLastWordAfterDelimiter(dlg.FileName, '.');
                    if (ext == "xls" || ext == "xlsx")
                    {
                        // A false result from the export returns false without logging anything.
                        if (!ExportToExcelFile(dlg.FileName))
                            return false;
                        LogMessage.LogInformation(dlg.FileName + " successfully saved!");
                        return true;
                    }
                    // OpenFile creates the chosen file or truncates an existing one before the
                    // grid is written into it.
                    if ((myStream = dlg.OpenFile()) != null)
                    {
                        this.fileName = dlg.FileName;
                        this.fpSpread1.Save(myStream, false);
                        myStream.Close();
                        LogMessage.LogInformation(fileName + " successfully saved!");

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
        #region Worksheet Import/Export
        public Boolean WorkSheetSaveFileDialog()
        {
            SaveFileDialog dlg = new SaveFileDialog();

            dlg.AddExtension = true;
            dlg.OverwritePrompt = true;
            dlg.ShowHelp = false;
            dlg.InitialDirectory = @"c:\";

            if ((bool)varValTable[VAR.b_EXCEL2003])
            {
                dlg.Filter = "Excel Files (.xls)|*.xls|Excel Files (.xlsx)|*.xlsx|CSV files (.csv)|*.csv|Text Files (.txt)|*.txt";
            }
            else
            {
                dlg.Filter = "Excel Files (.xlsx)|*.xlsx|Excel Files (.xls)|*.xls|CSV files (.csv)|*.csv|Text Files (.txt)|*.txt";
            }
            dlg.ValidateNames = true;
            dlg.FilterIndex = 0;
            dlg.Title = "Export Worksheet to Excel file";

            dlg.ShowDialog();

            return true;
        }
        /// <summary>
        /// Exports sheet 0 to a chosen .xls or .xlsx file through ExportToExcelFile and logs the
        /// outcome. FileName is not changed.
        /// </summary>
        public Boolean WorkSheetSaveAsExcelFileDialog()
        {
            SaveFileDialog dlg = new SaveFileDialog();

            dlg.AddExtension = true;
            dlg.OverwritePrompt = true;
            dlg.ShowHelp = false;
            dlg.InitialDirectory = @"c:\";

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
            dlg.Title = "Export Worksheet to Excel file";

            string sLogMessage;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if (ExportToExcelFile(dlg.FileName))
                    {
                        sLogMessage = (" saved successfully.");
                        LogMessage.LogInformation(dlg.FileName + sLogMessage);
                        return true;
                    }
                    else
                    {
                        sLogMessage = (" saving unsucessful.");
                        LogMessage.LogInformation(dlg.FileName + sLogMessage);
                        return false;
                    }

                }
                catch
                {
                    LogMessage.LogInformation("Unable to save " + FileName);
                    return false;
                }
            }
            else
                return false;
        }
        public Boolean WorkSheelSaveAsCSVFileDialog()
        {
            SaveFileDialog dlg = new SaveFileDialog();

            dlg.AddExtension = true;
            dlg.OverwritePrompt = true;
            dlg.ShowHelp = false;
            dlg.InitialDirectory = @"c:\";
            dlg.Filter = "CSV files (*.csv)|*.csv";
            dlg.ValidateNames = true;
            dlg.FilterIndex = 0;
            dlg.Title = "Export CSV from file";

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Writes sheet 0 as unformatted values, using the same "\n" row and "," column
                    // delimiters as the CSV import.
                    this.fpSpread1.Sheets[0].SaveTextFile(dlg.FileName,
                                                    FarPoint.Win.Spread.TextFileFlags.Unformatted,
                                                    IncludeHeaders.ColumnHeadersCustomOnly, "\n", ",", "");
                    LogMessage.LogInformation(dlg.FileName + " successfully exported!");
                    return true;
                }
                catch
                {
                    LogMessage.LogInformation("Unable to save " + FileName);
                    return false;
                }
            }
            else
                return false;
        }
        //********************************************************************
        public string GetJustFileName()
        {
            // Returns "" when no file name has been loaded or saved yet.
            if (this.FileName == null)
                return "";
            else
            {
                // Everything after the last slash or backslash. A name with neither is returned whole.
                return GetLastWordAfterDelimiter(this.FileName.Replace('/', '\\'), '\\');
            }
        }
        private string GetLastWordAfterDelimiter(string word, char delimiter)
        {
            // For example, "a.b.xlsx" with '.' finds position 3 and returns "xlsx". With no
            // delimiter, the position is -1 and the whole word comes back.
            int delimiterPos = word.LastIndexOf(delimiter);
            return word.Substring(delimiterPos + 1, word.Length - (delimiterPos + 1));
        }
        #endregion
        #region Excel Import/Export
        //***************************************
        public static Boolean TestExcel(string fileName, out int sheetcount)
        {
            // A throwaway spreadsheet is used, so the check needs no FpSpread1 and leaves the live
            // grid untouched. Because the method is static, any instance can call it before
            // loading.
            FarPoint.Win.Spread.FpSpread tempSpread = new FarPoint.Win.Spread.FpSpread();
            Boolean OK = false;
            try
            {
                OK = tempSpread.OpenExcel(fileName);
            }
            catch
            {
                // The open error is logged in red and OK stays false, so sheetcount is reported as
                // 0.
                LogMessage.LogError("Unable to properly open " + fileName);
            }
            if (OK)
            {
                sheetcount = tempSpread.Sheets.Count;    
            }
            else
                sheetcount = 0;

            return OK;
        }
        //**************************************
        public Boolean ImportFromExcelFile(string fileName)
        {
            FarPoint.Win.Spread.FpSpread tempSpread = new FarPoint.Win.Spread.FpSpread();
            Boolean OK = false;
            try
            {
                OK = tempSpread.OpenExcel(fileName);
            }
            catch
            {
                LogMessage.LogError("Unable to properly open " + fileName);
            }
            if (OK)
            {
                // Both values are indexes of the last cell holding data, hence the +1 for a count.
                // Example: a header in row 0 and data in rows 1 to 10 gives row_count 10, so
                // GetArray(1, 0, 10, …) takes exactly the ten data rows and skips the header.
                int row_count = (int)tempSpread.Sheets[0].GetLastNonEmptyRow(NonEmptyItemFlag.Data);
                int column_count = (int)tempSpread.Sheets[0].GetLastNonEmptyColumn(NonEmptyItemFlag.Data);
                object[,] Data = tempSpread.Sheets[0].GetArray(1, 0, row_count, column_count + 1);

                // The data block lands at row 0 of the live sheet 0, one row above where it sat in
                // the workbook.
                this.fpSpread1.Sheets[0].SetArray(0, 0, Data);
                object[,] Headers = tempSpread.Sheets[0].GetArray(0, 0, 1, column_count + 1);

                for (int i = 0; i < column_count + 1; ++i)
                {
                    // The workbook's first row goes into column-header row 1 of the live sheet,
                    // the row ExportToExcelFile reads back.
                    this.fpSpread1.Sheets[0].ColumnHeader.Cells[1, i].Value = Headers[0, i];
                }
            }
            return OK;
        }
        //***********************************
        public Boolean ImportFromExcelFile(int sheet, string fileName, out string SheetName)
        {
            // Same copy as the one-argument import, but from the sheet at index sheet, and it
            // returns that sheet's name through SheetName. SheetName stays "" on any failure.
            FarPoint.Win.Spread.FpSpread tempSpread = new FarPoint.Win.Spread.FpSpread();
            SheetName = "";
            Boolean OK;
            try
            {
                OK = tempSpread.OpenExcel(fileName);
            }
            catch
            {
                string message = "Error Opening File";
                // Every open failure shows this box, whatever the cause, and no log line is
                // written.
                MessageBox.Show("Cannot Open file " + fileName + "\r\nThe file is in use by another Program\r\nYou must close the file in the other program before loading to Data", message);
                OK = false;
            }
            try
            {
                if (OK)
                {
                    int row_count = (int)tempSpread.Sheets[sheet].GetLastNonEmptyRow(NonEmptyItemFlag.Data);
                    int column_count = (int)tempSpread.Sheets[sheet].GetLastNonEmptyColumn(NonEmptyItemFlag.Data);

                    object[,] Data = tempSpread.Sheets[sheet].GetArray(1, 0, row_count, column_count + 1);
                    this.fpSpread1.Sheets[0].SetArray(0, 0, Data);
                    object[,] Headers = tempSpread.Sheets[sheet].GetArray(0, 0, 1, column_count + 1);

                    for (int i = 0; i < column_count + 1; ++i)
                    {
                        this.fpSpread1.Sheets[0].ColumnHeader.Cells[1, i].Value = Headers[0, i];
                    }
                    SheetName = tempSpread.Sheets[sheet].SheetName;
                }
                return OK;
            }
            catch
            {
                // Any exception while copying, such as a sheet index past the last sheet, is
                // turned into a false return rather than propagating.
                return false;
            }
        }
        //*********************************
        public Boolean ExportToExcelFile(string PathFileName)
        {
            // Remains false when the extension is neither xls nor xlsx, so nothing is written and
            // the caller sees a failure.
            Boolean ok = false;

            int row_count = (int)fpSpread1.Sheets[0].GetLastNonEmptyRow(NonEmptyItemFlag.Data);
            int column_count = (int)fpSpread1.Sheets[0].GetLastNonEmptyColumn(NonEmptyItemFlag.Data);

            FarPoint.Win.Spread.FpSpread tempSpread = new FarPoint.Win.Spread.FpSpread();
            FarPoint.Win.Spread.SheetView sheetView1 = new FarPoint.Win.Spread.SheetView();

            tempSpread.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] { sheetView1 });
            // Only large grids change the new sheet's row count, for example a row_count of 450
            // sets 550 rows.
            if (row_count > 400)
                tempSpread.ActiveSheet.RowCount = row_count + 100;

            // Copies rows 0 to row_count and columns 0 to column_count. For example, row_count 9
            // and column_count 3 give a 10 by 4 block, written from row 1 so that row 0 is free
            // for the headers.
            object[,] Data = fpSpread1.Sheets[0].GetArray(0, 0, row_count + 1, column_count + 1);

            tempSpread.Sheets[0].SetArray(1, 0, Data);
            for (int i = 0; i < column_count + 1; ++i)
            {
                // Header row 1 of the live grid becomes the workbook's first row, the layout the
                // Excel import expects when it reads the file back.
                tempSpread.Sheets[0].Cells[0, i].Value = fpSpread1.Sheets[0].ColumnHeader.Cells[1, i].Value;
            }
            // Only the temporary sheet is unprotected; protection on the live grid is not touched.
            tempSpread.ActiveSheet.Protect = false;
            // The comparison is case-sensitive, so "BOOK.XLS" matches neither branch and returns
            // false.
            if (this.GetLastWordAfterDelimiter(PathFileName, '.') == "xls")
                ok = tempSpread.SaveExcel(PathFileName, ExcelSaveFlags.NoFormulas | ExcelSaveFlags.SaveAsViewed);
            else if (this.GetLastWordAfterDelimiter(PathFileName, '.') == "xlsx")
                ok = tempSpread.SaveExcel(PathFileName, ExcelSaveFlags.UseOOXMLFormat);

            return ok;
        }

        #endregion
    }
}
