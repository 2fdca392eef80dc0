using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using System.CodeDom;
using System.CodeDom.Compiler;

using System.Web;
using System.Web.SessionState;
using System.Web.UI;

namespace SysaVo.WebForms.Internal
{
    /// <summary>
    /// Not CLS compliant as some members use types outside the CLS.
    /// </summary>
    [CLSCompliant(false)]
    public interface IMapHost 
    {
        /// <summary>
        /// These flags tell hot spot rendering which client features to emit.
        /// </summary>
        bool ContextMenus { get; }
        bool ToolTips { get; }
        bool IsCallback { get; }

        // indicates if the host will serialize the response to a stream
        // that will be later emitted, or if the host will start emiting
        // the response immediatelly.
        bool StreamlineResponse { get; }

        /// <summary>
        /// Returns the context to use for the rendered command.
        /// </summary>
        ICommandContext RenderToolBarCommand(int commandId, ICommandContext context, Rectangle bounds);
    }
}
