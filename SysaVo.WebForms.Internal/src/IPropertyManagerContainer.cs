using System.IO;

namespace SysaVo.WebForms.Internal
{
    // --> IPropertyManagerContainer
    // By default all clasess implementing IPersistable and containing IPersistable
    // objects will call the method to resolve the whole container tree and call
    // OnResolved if implemented.
    public interface IPropertyManagerContainer
    {
        /// <summary>
        /// level and index place this container in the tree; reverseOperations runs the pass the
        /// other way.
        /// </summary>
        void ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty);
        /// <summary>
        /// Must read in the same order ResolveNestedProperties wrote.
        /// </summary>
        void RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations);
        /// <summary>
        /// Clears dirty marks, usually after state has been saved.
        /// </summary>
        void ResetDirty();
        void MakeSetDirty();
    }
}
