/*
 * Maps list items to and from multi-part integer indexes; GetIndexes also gives the names of those
 * indexes.
 */
namespace SysaVo.WebForms.Internal
{
    public interface IListPersist
    {
        int GetIndexes(out string[] indexesNames);
        void SetItem(int[] index, object item);
        void EnumeratedItemToIndex(object enumeratedItem, out int[] index, out object item);
        void Clear();
        object ItemFromIndex(int[] index);
    }
}
