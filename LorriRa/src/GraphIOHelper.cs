/*
 * Loads a chart from a GR2 file and saves it as a BMP image, working on one DravoTec Chart passed
 * in at construction, and logs success or failure through LogMessage. GraphLoadFile stores the
 * path it was given in FileName and imports that file into the chart. GraphSaveFile hands off to
 * GraphSaveAsFileDialog, which asks the user for a path every time. GetJustFileName reads FileName
 * back and returns the part after the last backslash.
 */
using System;
using System.Windows.Forms;
using DravoTec.WinForms;
using System.IO;


namespace LorriRa
{
    /// <summary>
    /// Provide load and save features for a chart
    /// </summary>

    #region

    public class GraphIOHelper
    {
        /// <summary>
        /// Set by GraphLoadFile or the FileName setter, and null until one of them runs.
        /// </summary>
        private System.String fileName;

        public bool isModified = false;

        DravoTec.WinForms.Chart chart1;

        public GraphIOHelper(DravoTec.WinForms.Chart chart1)
        {
            this.chart1 = chart1;
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }
    
    public bool GraphLoadFile(string fileName)
        {
            // FileName is assigned before the import is tried, so it keeps the path even when
            // loading fails and false is returned.
            FileName = fileName;
            try
            {
                this.chart1.Import(DravoTec.WinForms.FileFormat.GR2, fileName);

                LogMessage.LogInformation(FileName + " loaded!");
                return true;
            }
            catch (Exception e)
            {
                // Only the wording differs between these branches. Either way the exception is
                // caught and the caller sees false.
                if (fileName != null)
                {
                  
                    LogMessage.LogInformation("Unable to open " + fileName + ". Check the validity of this file" + e.Message);
                }
                else
                {
                    LogMessage.LogInformation("Unable to open file. Check the validity of this file" + e.Message);
                }

                return false;

            }

        }

    /// <summary>
    /// Save the file
    /// </summary>
    /// <returns></returns>
    public bool GraphSaveFile()
        { 
            // FileName is not reused here: every save opens the dialog and writes wherever the
            // user picks.
            return GraphSaveAsFileDialog();
      }

        /// <summary>
        /// Save file with another name & path
        /// </summary>
        /// <returns></returns>
        public bool GraphSaveAsFileDialog()
        {
            System.Windows.Forms.SaveFileDialog mySaveFileDialog = new System.Windows.Forms.SaveFileDialog();

            mySaveFileDialog.AddExtension = true;
            mySaveFileDialog.OverwritePrompt = true;
            mySaveFileDialog.ShowHelp = false;

            mySaveFileDialog.InitialDirectory = @"c:\";
            mySaveFileDialog.Filter = "graphic files (*.bmp)|*.bmp";
            mySaveFileDialog.ValidateNames = true;
            mySaveFileDialog.FilterIndex = 0;

            // If the user cancels the dialog, the method returns false without touching the chart
            // or logging anything.
            if (mySaveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    string SS = mySaveFileDialog.FileName;
                    chart1.Export(DravoTec.WinForms.FileFormat.BMP, mySaveFileDialog.FileName);

                    
                    LogMessage.LogInformation(FileName + " successfully saved!");

                    return true;


                }
                catch
                {
                    LogMessage.LogInformation("Unable to save Graphic File" + FileName);
                    return false;
                }
            }
            else
            {
                return false; 
            }
        
        }

        /// <summary>
        /// get the portion After Delimiter of the complete path"\"
        /// </summary>
        /// <returns></returns>
        public string GetJustFileName()
        {
            if (FileName == null)
                return "";


            // For example, "c:\data\plot.gr2" has its last backslash at index 7, so Substring(8,
            // 8) gives "plot.gr2". A path with no backslash gives -1, and the whole string comes
            // back.
            return GetLastWordAfterDelimiter(FileName, '\\');
        }

        private string GetLastWordAfterDelimiter(string word, char delimiter)
        {
            int LastIndex = word.LastIndexOf(delimiter);
            return word.Substring(LastIndex + 1, word.Length - (LastIndex + 1));

        }

    }
    #endregion

}
