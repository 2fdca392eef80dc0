/*
 * Declares Refresh plus getters for column names, indices, Variable lists and group items, and
 * lookups that map variable column indices, singly or batched, to detect columns.
 */
namespace LorriRa
{
    public interface IDataCache
    {
        void Refresh();

        string[] GetFullNameArray();

        int[] GetFullColIndicesArray();

        Variable[] GetVariableArrayForListView();

        Variable[] GetPossibleGroupVariableArray();

        Variable[] GetVariablesWithMatchingDetects();

        string[] GetGroupVariableItemsFromAColumn(int col);

        int GetMatchingDetectColumnIndex(int variableColIndex);

        int[] GetMatchingDetectColumnIndices(int[] variableColIndices);
    }
}
