/*
 * Brackets an undoable operation: begin it, then either end it with a description or cancel it.
 */
namespace SysaVo.WebForms.Internal
{
    public interface IReversibleOperationProvider
    {
        bool BeginOperation();
        bool EndOperation(string description);
        bool CancelOperation();
    }
}
