/*
 * Exposes the selected item, a selection-changed event and the descriptors of the item's
 * properties.
 */
using System;

using System.ComponentModel;


namespace SysaVo.WebForms.Internal
{
    public interface IItemSelectionProvider
    {
        object SelectedItem { get; }
        bool AllowMultiple { get; set; }

        event EventHandler SelectionChanged;
        IIndexableEnumerable<PropertyDescriptor> GetItemProperties();
    }
}
