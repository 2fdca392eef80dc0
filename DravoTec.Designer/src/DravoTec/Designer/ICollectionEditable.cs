/*
 * Contract for objects that are told when an edit is finished.
 */
namespace DravoTec.Designer
{
    public interface ICollectionEditable
    {
        void EndEdit();
    }
}
