using System.Reflection;
using System.Web.Mvc;

namespace SysaVo.MVC
{
	/// <summary>
	/// Runs every action of a controller by calling one method (IHttpHandler.ProcessRequest) on
	/// a fixed handler. Without a handler the action is unknown and MVC answers it as such.
	/// </summary>
	internal sealed class DispatchActionInvoker : IActionInvoker
	{
		private readonly object m_handler;
		private readonly MethodInfo m_method;

		public DispatchActionInvoker(object handler, MethodInfo method)
		{
			m_handler = handler;
			m_method = method;
		}

		public bool InvokeAction(ControllerContext controllerContext, string actionName)
		{
			if (m_handler == null || m_method == null)
				return false;
			ControllerDescriptor controllerDescriptor = new ReflectedControllerDescriptor(controllerContext.Controller.GetType());
			DispatchActionDescriptor action = new DispatchActionDescriptor(m_handler, m_method, actionName, controllerDescriptor);
			action.Execute(controllerContext, null);
			return true;
		}
	}
}
