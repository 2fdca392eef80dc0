using System;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>
    /// An item of a collection that keeps track of the items' texts.
    /// </summary>
    public interface ICollectionOwner
    {
        /// <summary>
        /// Tells the item the collection it was added to.
        /// </summary>
        void SetCollection(AttributeCollection owner);

        string Text { get; set; }
    }
}
