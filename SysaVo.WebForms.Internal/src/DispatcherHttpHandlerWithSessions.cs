/*
 * Dispatches in the same way, but IRequiresSessionState gives handlers session state.
 */
using System.Web;
using System.Web.SessionState;

namespace SysaVo.WebForms.Internal
{
	public class DispatcherHttpHandlerWithSessions : DispatcherHttpHandler, IRequiresSessionState
	{
	}
}
