using System.Drawing;

namespace SysaVo.WebForms.Internal
{
    /// <summary>
    /// IMenuControl is implemented by the MenuControl and provides the interface for a menu control to be used
    /// into context menus.
    /// </summary>
    public interface IMenuControl
    {
        
        /// <summary>
        /// Indicates whether a given context menu render mode should display this menu control
        /// </summary>
        bool ShouldShow(object context);

        /// <summary>
        /// Returns the control to its initial state before it is reused for another context.
        /// </summary>
        void Reset();

        /// <summary>
        /// Context menu the control belongs to; set before LoadContext.
        /// </summary>
        ContextMenu ContextMenu { get; set; }
        IContextMenuItem MenuItem { get; set; }
        int CommandId { get; set; }

        void InitializeComponent();

        /// <summary>
        /// Loads the object the menu is opened for, then SetLocation places it.
        /// </summary>
        void LoadContext(object context);
        void SetLocation(Point location);
        object Owner { get; set; }
    }
}
