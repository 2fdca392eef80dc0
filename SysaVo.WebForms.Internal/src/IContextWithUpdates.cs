/*
 * Command context that also exposes its per-command checked and visible updates.
 */
using System.Windows.Forms;
using System.Web;
using System.Security.Permissions;

namespace SysaVo.WebForms.Internal
{
  public interface IContextWithUpdates : ICommandContext
  {
    SysaVo.WebForms.Internal.Ajax.ContextCommandUpdates CommandUpdates { get;}
  }
}
