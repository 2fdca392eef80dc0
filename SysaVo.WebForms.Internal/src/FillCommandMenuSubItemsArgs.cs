/*
 * Hands a list of context menu items and a context object to event handlers. Both are fixed at
 * construction, and the list reference is stored as given, not copied.
 */
using System;
using System.Collections.Generic;

namespace SysaVo.WebForms.Internal
{
    public sealed class FillCommandMenuSubItemsArgs : EventArgs
    {
        public IList<IContextMenuItem> MenuItems
        {
            get;
            private set;
        }

        public object Context
        {
            get;
            private set;
        }

        public FillCommandMenuSubItemsArgs(IList<IContextMenuItem> menuItems, object context)
        {
            MenuItems = menuItems;
            Context = context;
        }
    }
}
