/*
 * A collection that records operations and can adjust itself to them or clear them.
 */
namespace SysaVo.WebForms.Internal
{
    public interface ITraceableCollection
    {
        void AdjustToOperations();
        void ClearOperations();
    }
}
