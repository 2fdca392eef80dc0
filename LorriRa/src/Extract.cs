namespace LorriRa
{
    /// <summary>
    /// Splits the selected columns by the items of the selected group column, for the trend and
    /// time-series jobs that report one series per group.
    /// </summary>
    public class Extract
    {
        // The label the data access layer gives blank group cells; its items are lower-cased, so
        // no cell text can produce it.
        const string EMPTY_GROUP_LABEL = "EMPTY";
        const double MISSING_DATA_VALUE = 1.0E+31;

        /// <summary>
        /// The distinct items of groupCol in sorted order. Blank cells come back as "", so
        /// Test.has_Empty_Group can refuse such a column.
        /// </summary>
        public static string[] Group_Items(IDataAccessLayer dal, ISelectedData selectedData, int groupCol)
        {
            int[][] rArray;
            string[] items = dal.GrpItms(groupCol, out rArray, true);
            for (int j = 0; j < items.Length; j++)
            {
                if (items[j] == EMPTY_GROUP_LABEL)
                    items[j] = "";
            }
            return items;
        }

        /// <summary>
        /// Rows of the selected X column that belong to group item; n is their count and
        /// columnName reads "name(item)".
        /// </summary>
        public static void Group_Data_X_Vector(IDataAccessLayer dal, ISelectedData selectedData, string item,
            out int n, out double[] dataVector, out string columnName)
        {
            Group_Data_Vector(dal, selectedData.GetSelectedXIndex(), selectedData.GetSelectedGroupIndex(), item,
                out n, out dataVector, out columnName);
        }

        /// <summary>
        /// As Group_Data_X_Vector, for the selected Y column.
        /// </summary>
        public static void Group_Data_Y_Vector(IDataAccessLayer dal, ISelectedData selectedData, string item,
            out int n, out double[] dataVector, out string columnName)
        {
            Group_Data_Vector(dal, selectedData.GetSelectedYIndex(), selectedData.GetSelectedGroupIndex(), item,
                out n, out dataVector, out columnName);
        }

        /// <summary>
        /// The group label of every row of the selected group column, row by row.
        /// </summary>
        public static string[] Get_Group_String_Vector(IDataAccessLayer dal, ISelectedData selectedData)
        {
            string[] groupVector;
            string groupName;
            dal.GetGroupColumn(selectedData.GetSelectedGroupIndex(), out groupVector, out groupName);
            return groupVector;
        }

        private static void Group_Data_Vector(IDataAccessLayer dal, int col, int groupCol, string item,
            out int n, out double[] dataVector, out string columnName)
        {
            double[] columnData;
            dal.GetDataColumn(col, out columnData, out columnName);
            int[][] rArray;
            string[] items = dal.GrpItms(groupCol, out rArray, false);
            string label = item.Trim().ToLower();
            if (label == "")
                label = EMPTY_GROUP_LABEL;

            int target = -1;
            for (int j = 0; j < items.Length; j++)
            {
                if (items[j] == label)
                    target = j;
            }

            int[] rows = target < 0 ? new int[0] : rArray[target];
            // Rows past the end of a shorter data column are missing values, so the X and Y
            // vectors of a group keep the same rows in the same places.
            n = rows.Length;
            dataVector = new double[n];
            for (int j = 0; j < n; j++)
                dataVector[j] = rows[j] < columnData.Length ? columnData[rows[j]] : MISSING_DATA_VALUE;
            columnName = columnName + "(" + item.Trim() + ")";
        }
    }
}
