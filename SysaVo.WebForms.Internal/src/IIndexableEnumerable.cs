/*
 * Adds read-only positional access to enumerables, in an untyped form and a generic form.
 */
using System.Collections;
using System.Collections.Generic;

namespace SysaVo.WebForms.Internal
{
    public interface IIndexableEnumerable : IEnumerable
    {
        object this[int index] { get; }
    }

    /// <summary>
    /// The generic form does not derive from the untyped IIndexableEnumerable.
    /// </summary>
    public interface IIndexableEnumerable<T> : IEnumerable<T>, IEnumerable
    {
        T this[int index] { get; }
    }


}
