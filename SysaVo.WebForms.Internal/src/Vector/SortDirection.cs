/*
 * Internal sort direction, and single or multiple selection mode.
 */
namespace SysaVo.WebForms.Internal.Vector
{
    internal enum SortDirection
    {
        Ascending,
        Descending
    }

    internal enum SelectionMode
    {
        Single,
        Multiple
    }
}
