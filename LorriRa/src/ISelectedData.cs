/*
 * Exposes a selection through getters: X and Y index lists; single X, Y, group and detect indices;
 * X, Y and Z column names; and group items.
 */
namespace LorriRa
{
    public interface ISelectedData
    {
        int[] GetXSelectedColIndices();

        int[] GetYSelectedColIndices();

        int GetGroupColVar();

        int GetSelectedGroupIndex();

        int GetSelectedYIndex();

        int GetSelectedXIndex();

        int GetSelectedYDetectIndex();

        int GetSelectedXDetectIndex();

        int[] GetDetectColIndices();

        string GetXselectedColName();

        string GetYselectedColName();

        string GetZselectedColName();

        string[] GetSelectedGroupItems();
    }
}
