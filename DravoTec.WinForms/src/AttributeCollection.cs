using System;

namespace DravoTec.WinForms
{
    /// <summary>
    /// A collection whose items carry a text it keeps track of; an item calls UpdateText before its
    /// text changes.
    /// </summary>
    public interface AttributeCollection
    {
        void UpdateText(int index, string text);
    }
}
