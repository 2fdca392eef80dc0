/*
 * Sets up the first sheet of an FpSpread with two column-header rows. Row 0 numbers the columns
 * automatically from 0, and row 1 holds a name per column, which ChangeHName and CHName write and
 * read for the active column. FpSpread1 must be assigned before any method runs, because each one
 * dereferences it.
 */
using System;
using FarPoint.Win.Spread;

namespace LorriRa
{
    public class SpreadHead
    {
        public static int DEFAULT_ROW_HEADER_WIDTH = 50;

        public SpreadHead()
        {
        }

        private SheetView fpSpread1_Sheet1;
        private FpSpread fpSpread1;

        public FpSpread FpSpread1
        {
            get { return this.fpSpread1; }
            set { this.fpSpread1 = value; }
        }

        public SheetView FpSpread1_Sheet1
        {
            set { this.fpSpread1_Sheet1 = value; }
        }

        public void Initialize()
        {
            // Header row 1 exists only because of this count; ChangeHName and CHName test for more
            // than one row and otherwise do nothing or return empty text.
            fpSpread1.Sheets[0].ColumnHeaderRowCount = 2;
            fpSpread1.Sheets[0].ColumnHeader.AutoTextIndex = 0;
            fpSpread1.Sheets[0].ColumnHeader.AutoText = HeaderAutoText.Numbers;
            fpSpread1.Sheets[0].StartingColumnNumber = 0;
            fpSpread1.Sheets[0].RowHeader.Columns[0].Resizable = true;
            fpSpread1.Sheets[0].RowHeader.Columns[0].Width = DEFAULT_ROW_HEADER_WIDTH;
            fpSpread1.EditModeReplace = true;

            SpreadUtility.MapKeyStrokes(this.fpSpread1);
        }

        public void ChangeHName(string headerName)
        {
            int c = fpSpread1.Sheets[0].ActiveColumn.Index;

            if (fpSpread1.Sheets[0].ColumnHeaderRowCount > 1)
            {
                fpSpread1.Sheets[0].ColumnHeader.Cells[1, c].Text = headerName;
            }
        }

        public string CHName()
        {
            int c = fpSpread1.Sheets[0].ActiveColumn.Index;

            // With no active column the index is negative, so empty text is returned instead of
            // reading the header.
            if (c < 0) { return ""; }

            if (fpSpread1.Sheets[0].ColumnHeaderRowCount > 1)
            {
                return fpSpread1.Sheets[0].ColumnHeader.Cells[1, c].Text;
            }
            else
            {
                return "";
            }
        }
    }
}
