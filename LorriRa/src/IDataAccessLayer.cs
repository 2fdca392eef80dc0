/*
 * Declares column-level worksheet access: index and name lookups, data retrieval through out
 * parameters, a column write and several checks. Ten members take a doRefresh flag; AddColumn,
 * isValidColumnName, isWorksheetFlawed, Write_Column_Name_Duplicates and the three Get…Column
 * methods take none.
 */
namespace LorriRa
{
    public interface IDataAccessLayer
    {
        int[] NEColIndices(bool doRefresh);

        string[] CNames(int[] cArray, bool doRefresh);

        int[] CArray(int[] cArray, bool doRefresh);

        /// <summary>
        /// Returns the group item strings as its result and fills the jagged rArray through an out
        /// parameter.
        /// </summary>
        string[] GrpItms(int grpCol, out int[][] rArray, bool doRefresh);

        void GetData(int[] cArray, int grpCol, out object[] objDataArray, out string[] mainVarNameArray,
                     out string[] subVarNameArray, bool doRefresh);

        /// <summary>
        /// Same as the overload above, plus dArray as an extra input and objDetectArray as an extra
        /// output.
        /// </summary>
        void GetData(int[] cArray, int[] dArray, int grpCol, out object[] objDataArray, out object[] objDetectArray,
                     out string[] mainVarNameArray, out string[] subVarNameArray, bool doRefresh);

        /// <summary>
        /// Takes one column, its detCol and two item names, and returns data and detect arrays for
        /// each item plus one shared colName; the overload below drops detCol and returns a
        /// separate name for each item's data.
        /// </summary>
        void GetData(int col, int detCol, int grpCol, string itemName1, string itemName2, out string colName,
                     out double[] dataArray1, out double[] detectArray1, out double[] dataArray2,
                     out double[] detectArray2, bool doRefresh);

        void GetData(int col, int grpCol, string itemName1, string itemName2, out double[] dataArray1, out string dataName1,
                     out double[] dataArray2, out string dataName2, bool doRefresh);

        void AddColumn(string columnName, double[] columnData);

        bool isValidColumnName(string columnName);

        bool isWorksheetFlawed();

        bool isWorksheetEmpty(bool doRefresh);

        bool hasDetData(bool doRefresh);

        void Write_Column_Name_Duplicates();

        void GetDataColumn(int column, out double[] dataArray, out string columnName);

        void GetDetectColumn(int column, out double[] dataArray);

        void GetGroupColumn(int column, out string[] groupArray, out string columnName);

        string[] GetUsedColumnNames(bool doRefresh);
    }
}
