using System;
using System.Collections;
namespace LorriRa {
    public class DataCache : IDataCache {
        private string[] nArray;    // Individual column names
        private int[] cArray;       // Individual column indices with *NO empty columns
        private int[] ctArray;      // JUST the count of populated rows for each column
        // The last three fields have a one-to-one correspondence between
        // there indices across these three arrays *ALWAYS*
        private int[] matchingVarColIndicesArray;     // For each index of variable array, a matching variable column
        private int[] matchingDetectColIndicesArray; // For each index of variable array, a matching detect column
        private IDataAccessLayer spreadDAL;

        private string detectIdentifier = "d_";

        public DataCache(IDataAccessLayer spreadDAL) {
            this.spreadDAL = spreadDAL;
            Refresh();
        }
        /* I MUST refresh before ANY of the operations take place -- for stale data will haunt me apess spades */
        public void Refresh() {
            cArray                       = spreadDAL.NEColIndices(true);
            nArray                       = spreadDAL.CNames(cArray, false);
            ctArray                      = spreadDAL.CArray(cArray, false);
            Hashtable varDetColumnMap    = GetVarDetColumnMap(nArray, cArray);
            matchingVarColIndicesArray   = GetVariableIndicesArrayFromVarDetMap(varDetColumnMap);
            matchingDetectColIndicesArray = GetDetectIndicesArrayFromVarDetMap(varDetColumnMap);
        }
        public string[] GetGroupVariableItemsFromAColumn(int col) {
            int[][] groupStructure = null;
            return spreadDAL.GrpItms(col, out groupStructure, true);
        }
        public string[] GetFullNameArray() {
            return nArray;
        }
        public int[] GetFullColIndicesArray() {
            return cArray;
        }
        /// <summary>
        /// Returns null if any non-negative index has no detect partner; -1 entries are skipped and
        /// give -1 back. An empty input gives an empty array.
        /// </summary>
        public int[] GetMatchingDetectColumnIndices(int[] variableColIndices) {
            // Verification of Preconditions: All Preconditions must be true to enter loop
            // Postconditions: returned array must have one slot for each parameter slot
            // Postconditions: All slots in the returned array must be filled no matter what;
            if (!isXVariablesFromMatchingColIndicesArray(variableColIndices))
                return null;
            int[]   returnArray = new int[variableColIndices.Length];
            for(int j = 0; j < variableColIndices.Length; j++) {
                returnArray[j] = -1;
                for(int k = 0; k < matchingVarColIndicesArray.Length; k++) {
                    if (variableColIndices[j] == matchingVarColIndicesArray[k])
                        returnArray[j] = matchingDetectColIndicesArray[k];
                }
            }
            return returnArray;
        }
        // This method must refresh because Scatter Plots call this method
        // without vigilance that SS data might have changed -- hella change
        public int GetMatchingDetectColumnIndex(int variableColIndex) {
            // Refreshes first so the map reflects the current sheet.
            Refresh();
            for(int j = 0; j < matchingVarColIndicesArray.Length; j++) {
                if (variableColIndex == matchingVarColIndicesArray[j])
                    return matchingDetectColIndicesArray[j];
            }
            return -1;
        }
        private bool isXVariablesFromMatchingColIndicesArray(int[] XSelectedColIndices) {
            foreach(int col in XSelectedColIndices) {
                if (col>=0) { // -1 Falls through
                    bool found = false;
                    for(int j = 0; j < matchingVarColIndicesArray.Length; j++)
                        if (col==matchingVarColIndicesArray[j]) {
                            found = true;
                            break;
                        }
                    if (!found)
                        return false;
                }
            }
            return true;   // Returns true for empty arrays
        }
        /// <summary>
        /// Lists every non-detect column that has at least one counted row.
        /// </summary>
        public Variable[] GetVariableArrayForListView() {
            // No need to refresh; changed data will be known when such
            // a list is being called
            ArrayList varList = new ArrayList();
            for(int j = 0; j < nArray.Length; j++) {    // Three arrays have one-to-one correspondence
                string varName = nArray[j];
                if (!isVariableND(varName) && ctArray[j]!=0) {
                    Variable var = new Variable(varName, cArray[j], ctArray[j]);
                    varList.Add(var);
                }
            }
            Variable[] returnArray = new Variable[varList.Count];
            for(int j = 0; j < returnArray.Length; j++)
                returnArray[j] = (Variable)varList[j];
            return returnArray;
        }
        /// <summary>
        /// Only variables with a detect partner are listed. Their counts come from ctArray through
        /// a lookup by column index.
        /// </summary>
        public Variable[] GetVariablesWithMatchingDetects() {
            // No need to refresh; changed data will be known when such
            // a list is being called
            ArrayList varList = new ArrayList();
            for(int j = 0; j < matchingVarColIndicesArray.Length; j++) { // Both Arry of same length
                int col = matchingVarColIndicesArray[j];
                int count = GetTotalColumnCount(col);
                if (count!=0) {
                    string name = GetCorrespondigVariableName(col);
                    Variable var  = new Variable(name, col, count);
                    varList.Add(var);
                }
            }
            Variable[] returnArray = new Variable[varList.Count];
            for(int j = 0; j < returnArray.Length; j++)
                returnArray[j] = (Variable)varList[j];
            return returnArray;
        }
        public Variable[] GetPossibleGroupVariableArray() {
            // No need to refresh; changed data will be known when such
            // a list is being called
            ArrayList varList = new ArrayList();
            for(int j = 0; j < nArray.Length; j++) {
                // Three arrays have one-to-one correspondence
                string varName = nArray[j];
                int    count    = ctArray[j];
                if (!isVariableND(varName) && count!=0) {
                    Variable var = new Variable(varName, cArray[j], count);
                    varList.Add(var);
                }
            }
            Variable[] returnArray = new Variable[varList.Count];
            for(int j = 0; j < returnArray.Length; j++)
                returnArray[j] = (Variable)varList[j];
            return returnArray;
        }

        private bool isVariableND(string variableName) {   // ND == Non-Detect == Variable Column
            if (variableName.Trim().ToLower().StartsWith(detectIdentifier)) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Maps a variable column to its detect column when a name equals "d_" plus another
        /// column's name, ignoring case. The prefix is checked without trimming, unlike
        /// isVariableND. Two detect columns for one variable make Hashtable.Add throw on the
        /// duplicate key.
        /// </summary>
        private Hashtable GetVarDetColumnMap(string[] nameArray, int[] colIndicesArray) {
            Hashtable map = new Hashtable();
            for(int j = 0; j < nameArray.Length; j++) {
                string varName = nameArray[j].ToLower();
                if (varName.StartsWith(detectIdentifier)) { // do not trim prefix for ND
                    varName = varName.Substring(detectIdentifier.Length);
                    for(int k = 0; k < nameArray.Length; k++) {
                        if (j!= k && nameArray[k].ToLower().Equals(varName)) {
                            map.Add(colIndicesArray[k], colIndicesArray[j]);
                        }
                    }
                }
            }
            return map;
        }
        /// <summary>
        /// Both arrays are filled by enumerating the same unchanged Hashtable, so slot k of each
        /// describes the same pair. Their order beyond that is arbitrary.
        /// </summary>
        private int[] GetDetectIndicesArrayFromVarDetMap(Hashtable map) {
            int[] returnArray = new int[map.Keys.Count];
            int   nIndex    = 0;
            foreach(int key in map.Keys) {
                returnArray[nIndex++] = (int)map[key];
            }
            return returnArray;
        }
        private int[] GetVariableIndicesArrayFromVarDetMap(Hashtable map) {
            int[] returnArray = new int[map.Keys.Count];
            int   nIndex    = 0;
            foreach(int key in map.Keys) {
                returnArray[nIndex++] = key;
            }
            return returnArray;
        }
        private string GetCorrespondigVariableName(int col) {
            for(int j=0; j<cArray.Length; j++) {
                if (col == cArray[j])
                    return nArray[j];
            }
            return null; // Fool it won't happen
        }
        private int GetTotalColumnCount(int col) {
            for(int j=0; j<cArray.Length; j++) {
                int index = cArray[j];
                if (col == index)
                    return ctArray[j];
            }
            return -1;   // Fool it won't happen
        }
    }
    public class Variable {
        public string variableName = "";
        public int    variableSize = -1;
        public int    colIndex     = -1;
        public Variable(string variableName, int colIndex, int variableSize) {
            this.variableName = variableName;
            this.variableSize = variableSize;
            this.colIndex     = colIndex;
        }
        /// <summary>
        /// Example: name "Pb" with 12 rows shows as "Pb   ( Count = 12 )".
        /// </summary>
        public override string ToString() {
            return variableName + "   ( Count = " + variableSize.ToString() + " )";
        }
    }
}
