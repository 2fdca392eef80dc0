/*
 * Turns a FarPoint Spread sheet view's data model into column names, numeric value arrays, 0/1
 * detect arrays and group-label row lists for analysis code, and can write a new column back.
 * Refresh caches the indices of the last non-empty column and row. Most other methods scan only up
 * to those cached bounds, so they must follow a Refresh once the sheet changes, either directly or
 * by passing doRefresh=true. Grouped requests go through GrpItms, which maps each distinct label
 * to its row indices, and then through Scramble, which slices every column's array by those row
 * lists.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using ProLib;

using FarPoint.Win.Spread;

namespace LorriRa {
    public class DataAccessLayer : IDataAccessLayer {
        /// <summary>
        /// Group key given to null or whitespace-only cells, so all such rows inside a column's
        /// size fall into one shared group.
        /// </summary>
        const string EMPTY_STRING_VALUE = "EMPTY";
        /// <summary>
        /// Column-name prefix that hasDetData looks for, after the name is trimmed and lower-cased.
        /// </summary>
        const string DETECT_IDENTIFIER  = "d_";
        /// <summary>
        /// Value NumData stores for any row within a column's size that holds no Int32 or Double,
        /// such as a blank cell or text.
        /// </summary>
        const double MISSING_DATA_VALUE   = 1.0E+31;
        /// <summary>
        /// Default detect value; DetData keeps only 1, and every other value becomes this one.
        /// </summary>
        const double MISSING_DETECT_VALUE = 0D;

        private SheetView sheetView;
        /// <summary>
        /// -1 until the first Refresh or on an empty sheet; loops bounded by "&lt;= -1" run no
        /// iterations, so the scans return empty results.
        /// </summary>
        private int lastNonEmptyColIndex = -1;
        private int lastNonEmptyRowIndex = -1;

        public DataAccessLayer(SheetView sheetView) {
            this.sheetView = sheetView;
        }
        public void Refresh() {
            lastNonEmptyColIndex = sheetView.GetLastNonEmptyColumn(NonEmptyItemFlag.Data);
            lastNonEmptyRowIndex = sheetView.GetLastNonEmptyRow(NonEmptyItemFlag.Data);
        }
        /// <summary>
        /// Returns, in ascending order, the indices of columns that hold at least one data value.
        /// Example: data only in columns 0 and 2 gives {0, 2}; a column holding only blank strings
        /// is skipped.
        /// </summary>
        public int[] NEColIndices(bool doRefresh) {
            if (doRefresh)
                Refresh();
            ArrayList colList = new ArrayList();
            for(int j = 0; j <= lastNonEmptyColIndex; j++) {
                if (!isColumnEmpty(j))
                    colList.Add(j);
            }
            // Copy over the ArrayList into an array --OR-- Use ToArray()
            int[] colArray = new int[colList.Count];
            for(int j = 0; j < colList.Count; j++)
                colArray[j] = (int)colList[j];
            return colArray;
        }
        /// <summary>
        /// Entry j of the result is the name of column cArray[j], so the result lines up position
        /// by position with NEColIndices output.
        /// </summary>
        public string[] CNames(int[] cArray, bool doRefresh) {
            if (doRefresh)
                Refresh();
            // No check is done to ensure that each of the columns is
            // Non-empty; always call NEColIndices(); pass that as cArray
            string[] nArray = new string[cArray.Length];
            for(int j = 0; j < cArray.Length; j++)
                nArray[j] = CName(cArray[j]);
            return nArray;
        }
        /// <summary>
        /// Entry j is CSize of column cArray[j]: the row span up to the column's last data cell,
        /// not a count of filled cells.
        /// </summary>
        public int[] CArray(int[] cArray, bool doRefresh) {
            if (doRefresh)
                Refresh();
            // Again No check is done to ensure that each of the
            // columns is Non-empty; always call NEColIndices();
            // pass that as cArray
            int[] ctArray = new int[cArray.Length];
            for(int j = 0; j < cArray.Length; j++) {
                int col = cArray[j];
                ctArray[j] = CSize(col);
            }
            return ctArray;
        }
        /// <summary>
        /// Groups the rows of grpCol by their trimmed, lower-cased text, returns the distinct keys
        /// in SortedList order, and fills rArray[i] with the row indices for key i.
        /// </summary>
        public string[] GrpItms(int grpCol, out int[][] rArray, bool doRefresh) {
            if (doRefresh)
                Refresh();
            rArray      = null;
            string[] gArray = null;
            SortedList sortedList = new SortedList();
            int    n, m;
            // n = Number of unique keys in the Group Column
            //     (which also is the row-count of rArray)
            // m = Number of rows in Group column
            {
                // Only rows below CSize are grouped, so trailing blank rows are ignored while
                // interior blank rows get the EMPTY key.
                m = CSize(grpCol);
                for(int j = 0; j < m; j++) {
                    object obj = sheetView.Models.Data.GetValue(j, grpCol);
                    string key = EMPTY_STRING_VALUE;
                    // Trimming and lower-casing make "A" and " a " the same group.
                    if (isObjectADataValue(obj))
                        key = obj.ToString().Trim().ToLower();
                    if (!sortedList.ContainsKey(key))
                        sortedList[key] = new ArrayList();
                    ((ArrayList)sortedList[key]).Add(j);
                }
            }
            // Example: rows "A", "", "a" give key "a" with rows {0, 2} and key EMPTY with row {1};
            // each row list is ascending because rows are visited in order.
            n = sortedList.Count;
            gArray = new string[n];
            rArray = new int[n][];
            for(int j = 0; j < n; j++) {
                gArray[j] = (string)sortedList.GetKey(j);
                ArrayList list   = (ArrayList)sortedList.GetByIndex(j);
                rArray[j] = new int[list.Count];
                for(int k = 0; k < list.Count; k++)
                    rArray[j][k] = (int)list[k];
            }
            return gArray;
        }
        //////////// Added later to handle worksheet without Detects or Groups
        public void GetData(int[] cArray, int grpCol, out object[] objDataArray, out string[] mainVarNameArray, out string[] subVarNameArray, bool doRefresh) {
            object[] objDetectArray;
            GetData(cArray, null, grpCol, out objDataArray, out objDetectArray, out mainVarNameArray, out subVarNameArray, doRefresh);
        }
        /// <summary>
        /// With grpCol == -1, returns one whole array per column with an empty sub-name. Otherwise
        /// returns cArray.Length × groupCount arrays, every group of the first column, then every
        /// group of the next column.
        /// </summary>
        public void GetData(int[] cArray, int[] dArray, int grpCol, out object[] objDataArray, out object[] objDetectArray, out string[] mainVarNameArray, out string[] subVarNameArray, bool doRefresh) {
            if (doRefresh)
                Refresh();
            bool doDetects     = (dArray!=null);
            objDetectArray = null;

            if (grpCol==-1) {
                int nCols = cArray.Length;
                objDataArray    = new object[nCols];
                mainVarNameArray    = new string[nCols];
                subVarNameArray = new string[nCols];
                if (doDetects) {
                    int dCols   = dArray.Length;
                    // Sized by the data column count and read as dArray[j] for each data column,
                    // so dArray needs at least as many entries as cArray.
                    objDetectArray  = new object[nCols];
                }
                for(int j = 0; j < nCols; j++) {
                    int col = cArray[j];
                    double[] numData = NumData(col);
                    objDataArray[j]  = numData;
                    if (doDetects) {
                        int det = dArray[j];
                        double[] detData = DetData(det);
                        objDetectArray[j] = detData;
                    }
                    mainVarNameArray[j]  = CName(col);
                    subVarNameArray[j] = "";
                }
                return;
            }

            // The following section deals with data with group labels
            string[] gItemLabels       = null;
            int[][] groupStructure = null;
            // Refresh already ran above if it was requested, so false avoids a second scan.
            gItemLabels       = GrpItms(grpCol, out groupStructure, false);
            object[]   targetDataArray = new object[cArray.Length];
            for(int j = 0; j < cArray.Length; j++)
                targetDataArray[j] = NumData(cArray[j]);
            // Scramble indexes each column's array by group row indices, so every column must span
            // at least as many rows as the group column. Example: 2 columns and 3 groups give 6
            // arrays.
            objDataArray = Scramble(targetDataArray, groupStructure);
            if (doDetects) {
                object[] allDetArray = new object[dArray.Length];
                for(int j = 0; j < dArray.Length; j++)
                    allDetArray[j] = DetData(dArray[j]);
                // Uses the same column-major order as the data, so objDetectArray[i] pairs with
                // objDataArray[i] when dArray and cArray have the same length.
                objDetectArray   = Scramble(allDetArray, groupStructure);
            }
            // We have now populated data and objDetects with the requisite data
            // sets.  All we need to do now is to create an appropriate array
            // containing variable name and group name -- in that and that order.
            // Before we create names, we do not yet know the number of names
            int nLabels = 0;
            // Names follow Scramble's order. Example: columns X and Y with groups a and b give
            // (X,a), (X,b), (Y,a), (Y,b).
            mainVarNameArray = new string[cArray.Length * groupStructure.Length];
            subVarNameArray  = new string[mainVarNameArray.Length];
            for(int j = 0; j < cArray.Length; j++)
                for(int k = 0; k < groupStructure.Length; k++) {
                    int col = cArray[j];
                    mainVarNameArray[nLabels]    = CName(col);
                    subVarNameArray[nLabels] = gItemLabels[k];
                    nLabels++; // Look at GUI code to understand the labeling system
                }
        }
        /// <summary>
        /// Pulls one column's values, plus optional detect flags, for two named groups. The item
        /// names are compared with trimmed, lower-cased labels, so they must be passed in lower
        /// case. A name that matches nothing leaves its index at -1, and groupStructure[-1] then
        /// throws IndexOutOfRangeException.
        /// </summary>
        public void GetData(int col, int detCol, int grpCol, string itemName1, string itemName2, out string colName, out double[] dataArray1, out double[] detectArray1, out double[] dataArray2, out double[] detectArray2, bool doRefresh) {
            if (doRefresh)
                Refresh();
            string[] gItemLabels = null;
            int[][] groupStructure = null;
            gItemLabels = GrpItms(grpCol, out groupStructure, false);

            double[] dataArray   = NumData(col);
            double[] detectPointArray = null;
            // detCol == -1 means no detect column; the detect outputs are then left null further
            // down.
            if (detCol!=-1)
                detectPointArray = DetData(detCol);

            int targetItem1 = -1;
            int targetItem2 = -1;
            colName = CName(col);
            for (int j=0; j<gItemLabels.Length; j++) {
                string label = gItemLabels[j].Trim().ToLower();
                if (label.Equals(itemName1))
                    targetItem1 = j;
                if (label.Equals(itemName2))
                    targetItem2 = j;
            }
            dataArray1 = new double[groupStructure[targetItem1].Length];
            dataArray2 = new double[groupStructure[targetItem2].Length];
            for (int j=0; j<dataArray1.Length; j++) {
                int index    = groupStructure[targetItem1][j];
                dataArray1[j] = dataArray[index];
            }
            for (int j=0; j<dataArray2.Length; j++) {
                int index    = groupStructure[targetItem2][j];
                dataArray2[j] = dataArray[index];
            }
            detectArray1 = null;
            detectArray2 = null; // this sets default behavior to *NO* data
            if (detCol!=-1) {
                detectArray1 = new double[groupStructure[targetItem1].Length];
                detectArray2 = new double[groupStructure[targetItem2].Length];
                for (int j=0; j<groupStructure[targetItem1].Length; j++) {
                    int index        = groupStructure[targetItem1][j];
                    detectArray1[j] = detectPointArray[index];
                }
                for (int j=0; j<groupStructure[targetItem2].Length; j++) {
                    int index        = groupStructure[targetItem2][j];
                    detectArray2[j] = detectPointArray[index];
                }
            }
        }
        /// <summary>
        /// Same two-group extraction with no detect column. Output names look like "Col(a)" and
        /// keep the caller's casing of the item names.
        /// </summary>
        public void GetData(int col, int grpCol, string itemName1, string itemName2, out double[] dataArray1, out string dataName1, out double[] dataArray2, out string dataName2, bool doRefresh) {
            if (doRefresh)
                Refresh();
            string[] gItemLabels = null;
            int[][] groupStructure = null;
            string colName = CName(col);
            dataName1 = colName + "(" + itemName1.Trim() + ")";
            dataName2 = colName + "(" + itemName2.Trim() + ")";
            gItemLabels = GrpItms(grpCol, out groupStructure, false);
            double[] dataArray   = NumData(col);
            int targetItem1 = -1;
            int targetItem2 = -1;
            for (int j=0; j<gItemLabels.Length; j++) {
                string label = gItemLabels[j].Trim().ToLower();
                if (label.Equals(itemName1))
                    targetItem1 = j;
                if (label.Equals(itemName2))
                    targetItem2 = j;
            }
            dataArray1 = new double[groupStructure[targetItem1].Length];
            dataArray2 = new double[groupStructure[targetItem2].Length];
            for (int j=0; j<dataArray1.Length; j++) {
                int index    = groupStructure[targetItem1][j];
                dataArray1[j] = dataArray[index];
            }
            for (int j=0; j<dataArray2.Length; j++) {
                int index    = groupStructure[targetItem2][j];
                dataArray2[j] = dataArray[index];
            }
        }
        /// <summary>
        /// Also returns true when cells exist but hold only null or whitespace-only strings.
        /// </summary>
        public bool isWorksheetEmpty(bool doRefresh) {
            if (doRefresh)
                Refresh();
            if (sheetView.Models.Data.IsEmpty())
                return true;
            for(int j = 0; j <= lastNonEmptyColIndex; j++) {
                if (!isColumnEmpty(j))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// True when any non-empty column's name starts with "d_" after trimming and lower-casing.
        /// Fallback names such as "C3" never match.
        /// </summary>
        public bool hasDetData(bool doRefresh) {
            if (doRefresh)
                Refresh();
            int[] colIA = NEColIndices(false);
            string[] nA = CNames(colIA, false);
            foreach(string name in nA) {
                if (name.Trim().ToLower().StartsWith(DETECT_IDENTIFIER)) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True when no non-empty column already uses the name, ignoring case and surrounding
        /// spaces. Labels of empty columns are not checked.
        /// </summary>
        public bool isValidColumnName(string columnName) {
            Refresh(); // No point in having doRefresh and having doRefresh=true
            int[] colIA = NEColIndices(false);
            string[] nA = CNames(colIA, false);
            foreach(string name in nA) {
                if (name.Trim().ToLower()==columnName.Trim().ToLower()) {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// True when two non-empty columns share exactly the same trimmed name; unlike
        /// isValidColumnName, this comparison is case-sensitive.
        /// </summary>
        public bool isWorksheetFlawed() {
            string[] nA = GetUsedColumnNames(true);
            for(int j=0; j<nA.Length; j++) {
                for(int k=0; k<nA.Length; k++) {
                    if (j!=k && nA[j]==nA[k])
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Scans only rows up to the cached lastNonEmptyRowIndex, so it depends on a prior Refresh.
        /// </summary>
        private bool isColumnEmpty(int col) {
            // Check all the values in all rows, if all are empty,
            // return true; otherwise return false
            for(int row=0; row<=lastNonEmptyRowIndex; row++) {
                object val = sheetView.Models.Data.GetValue(row, col);
                if (isObjectADataValue(val))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// A data value is any non-null object except a string that is empty after trimming;
        /// numbers and other object types all count.
        /// </summary>
        private bool isObjectADataValue(object obj) {
            if (obj==null)
                return false;
            if (
                obj is String &&
                ((String)obj).Trim()=="")
                return false;
            return true;
        }
        ///////////////////////////////////////////////////
        // column should be numeric in [0, columnCount-1]
        //
        // HEAVY-USE
        private string CName(int col) {
            // The name comes from the bottom column-header row; with no header rows the method
            // returns a fixed error string instead.
            int rowIndex = sheetView.ColumnHeaderRowCount - 1;
            if (rowIndex<0)
                return "Error #2001";
            string nameValue = sheetView.GetColumnLabel(rowIndex, col);
            // A blank label falls back to "C" plus the index, e.g. column 4 gives "C4".
            if (nameValue==null || nameValue.Trim()=="")
                return "C" + col.ToString();
            return nameValue.Trim();
        }
        // HEAVY-USE
        private int CSize(int col) {
            if (col<0 || col > lastNonEmptyColIndex)
                return 0;
            int size        = 0;
            int lSizeIfAny  = 0;
            for(int j=0; j<=lastNonEmptyRowIndex; j++) {
                object obj = sheetView.Models.Data.GetValue(j, col);
                if (!isObjectADataValue(obj))
                    size++;
                else if ( // MUST do a second check -- Either obj is a string or a number
                    obj is String && ((String)obj).Trim()!="") {
                    size++;
                    lSizeIfAny = size;
                }
                else if (obj is System.Int32 || obj is System.Double) {
                    size++;
                    lSizeIfAny = size;
                }
                else {
                    size++;
                    lSizeIfAny = size;
                }
            }
            return lSizeIfAny;
        }
        // HEAVY-USE
        private double[] NumData(int col) {
            int size = CSize(col);
            double[] dataArray = new double[size];
            for(int j = 0; j < size; j++) {
                double val    = MISSING_DATA_VALUE;
                object obj = sheetView.Models.Data.GetValue(j, col);
                if (isObjectADataValue(obj)) {
                    if (obj is System.Int32)
                        val = (int)obj;
                    if (obj is System.Double)
                        val = (double)obj;
                    if (obj is String)
                        val = MISSING_DATA_VALUE;
                }
                dataArray[j] = val;
            }
            return dataArray;
        }
        /// <summary>
        /// Same walk as NumData, but the result holds only 0 and 1. Example: {1, 2.0, "y", 0} gives
        /// {1, 0, 0, 0}.
        /// </summary>
        private double[] DetData(int col) {
            int size = CSize(col);
            double[] detectArray = new double[size];
            for(int j = 0; j < size; j++) {
                double val    = MISSING_DETECT_VALUE;
                object obj = sheetView.Models.Data.GetValue(j, col);
                if (isObjectADataValue(obj)) {
                    if (obj is System.Int32)
                        val = (int)obj;
                    if (obj is System.Double)
                        val = (double)obj;
                    if (obj is String)
                        val = MISSING_DETECT_VALUE;
                }
                // Exact double comparison, so 1.0 passes and 0.999 becomes 0.
                if (val!=MISSING_DETECT_VALUE && val!=1)
                    val = MISSING_DETECT_VALUE;
                detectArray[j] = val;
            }
            return detectArray;
        }
        // unsplitDataArray[j].Length == rArray[k].Length  for all j, k
        public object[] Scramble(object[] unsplitDataArray, int[][] rArray) {
            object[] returnArray = new object[unsplitDataArray.Length*rArray.Length];
            int targetIndex = 0;
            for(int j=0; j<unsplitDataArray.Length; j++) {
                double[] origData  = (double[])unsplitDataArray[j];
                for(int k=0; k<rArray.Length; k++) {
                    double[] splitData  = new double[rArray[k].Length];
                    for(int m=0; m<rArray[k].Length; m++)
                        splitData[m] = origData[rArray[k][m]];
                    returnArray[targetIndex++] = splitData;
                }
            }
            return returnArray;
        }
        /// <summary>
        /// Writes into the first fully empty column up to the last used one, or else one past it.
        /// Example: data in columns 0 and 2 puts the new column at 1. Values start at row 0, and
        /// the last header row gets the label.
        /// </summary>
        public void AddColumn(string columnName, double[] columnData) {
            int nrows = columnData.Length;
            int hrow = sheetView.ColumnHeaderRowCount-1;
            int emptyColumnIndex = -1;
            Refresh();
            for(int j=0; j<=lastNonEmptyColIndex; j++) {
                if (isColumnEmpty(j)) {
                    emptyColumnIndex = j;
                    break;
                }
            }
            if (emptyColumnIndex<0)
                emptyColumnIndex = lastNonEmptyColIndex+1;
            sheetView.SetColumnLabel(hrow, emptyColumnIndex, columnName);
            for(int j=0; j<nrows; j++)
                sheetView.SetValue(j, emptyColumnIndex, columnData[j]);
            // Re-caches the bounds so that later scans include the new column.
            Refresh();
        }
        public void GetDataColumn(int column, out double[] dataArray, out string columnName) {
            Refresh();
            dataArray       = NumData(column);
            columnName      = CName(column);
        }
        /// <summary>
        /// Reads through NumData, so values other than 0 and 1 are kept as they are and missing
        /// rows become 1E+31, unlike DetData.
        /// </summary>
        public void GetDetectColumn(int column, out double[] detectArray) {
            Refresh();
            detectArray = NumData(column);
        }
        /// <summary>
        /// Keys each row the same way GrpItms does, but keeps row order and repeats instead of
        /// grouping.
        /// </summary>
        public void GetGroupColumn(int column, out string[] groupArray, out string columnName) {
            Refresh();
            int nrows  = CSize(column);
            groupArray = new string[nrows];
            for(int j = 0; j < nrows; j++) {
                object obj = sheetView.Models.Data.GetValue(j, column);
                string key = EMPTY_STRING_VALUE;
                if (isObjectADataValue(obj))
                    key = obj.ToString().Trim().ToLower();
                groupArray[j] = key;
            }
            columnName = CName(column);
        }
        /// <summary>
        /// Same result as CNames(NEColIndices(...)) computed in one pass.
        /// </summary>
        public string[] GetUsedColumnNames(bool doRefresh) {
            if (doRefresh)
                Refresh();
            ArrayList colList = new ArrayList();
            for(int j = 0; j <= lastNonEmptyColIndex; j++) {
                if (!isColumnEmpty(j))
                    colList.Add(j);
            }
            string[] nameArray = new string[colList.Count];
            for(int j = 0; j < colList.Count; j++)
                nameArray[j] = CName((System.Int32)colList[j]);
            return nameArray;
        }
        /// <summary>
        /// Uses the cached bounds without refreshing. Logs each pair j &lt; k with equal names
        /// once, comparing names exactly.
        /// </summary>
        public void Write_Column_Name_Duplicates() {
            ArrayList colList = new ArrayList();
            for(int j = 0; j <= lastNonEmptyColIndex; j++) {
                if (!isColumnEmpty(j))
                    colList.Add(j);
            }
            string[] nameArray = new string[colList.Count];
            for(int j = 0; j < colList.Count; j++)
                nameArray[j] = CName((System.Int32)colList[j]);
            for(int j=0; j<nameArray.Length; j++) {
                for(int k=j+1; k<nameArray.Length; k++) {
                    if (nameArray[j] == nameArray[k])
                        LogMessage.LogError("Column " + ((System.Int32)colList[j]).ToString() + " and Column " + ((System.Int32)colList[k]).ToString() + " have the same column name: " + nameArray[j]);
                }
            }
        }
    }
}
