using System.Collections;

namespace SysaVo.WebForms.Internal
{
    // This interface is required to allow ToolBarControlEditor to change the Items property
    // on the ToolBarControl editor as compile-level does not know of this interface
    // IMPLEMENTED ON MAP OBJECTS
    public interface IToolBar
    {
        /// <summary>
        /// nItems lists the command IDs that become the toolbar items.
        /// </summary>
        void Init(int[] nItems);

        // This property may not be used by clients, is preserved here for Flash support
        bool HasItems{
            // Reports whether the toolbar holds any items.
            get;
        }

        // Specified the ID of the current command collection to be used at render
        ICommandCollection Commands { get; set; }

        // when property editors modify a tool bar style, we are telling the
        // host that it needs to re-build the immediate commands, otherwise a
        // cached version is used.
        bool Dirty { get; set; }


        // Gets a read only collection of all ToolBarItem
        ICollection Items { get; }
    }
}
