/*
 * Bridges MVC routing to registered IHttpHandler instances. The factory maps the route's
 * controller name to one of two controller types. Each controller looks up the handler that
 * DispatcherHttpHandler has registered under "<action>.axd". It then hands that handler, together
 * with IHttpHandler.ProcessRequest, to a DispatchActionInvoker. DispatchActionDescriptor is an
 * action descriptor that calls a given method on a given owner, passing the current HttpContext.
 */
using System;
using System.Collections.Generic;
using SysaVo.WebForms;
using SysaVo.WebForms.Internal;
using System.Web;
using System.Web.UI;
using System.Web.Routing;
using System.Web.Mvc;
using System.Reflection;

namespace SysaVo.MVC
{
	internal class DispatchActionDescriptor : ActionDescriptor
	{
		private object m_owner;
		private MethodInfo m_methodInfo;
		private string m_actionName;
		private ControllerDescriptor m_controllerDescriptor;

		public DispatchActionDescriptor(object owner, MethodInfo method, string actionName, ControllerDescriptor controllerDescriptor)
		{
			m_owner = owner;
			m_actionName = actionName;
			m_controllerDescriptor = controllerDescriptor;
			m_methodInfo = method;
		}

		/// <summary>
		/// The MVC parameter dictionary is ignored, and HttpContext.Current is passed as the only
		/// argument. The target method must therefore take exactly one parameter that accepts an
		/// HttpContext, as IHttpHandler.ProcessRequest does.
		/// </summary>
		public override object Execute(ControllerContext controllerContext, IDictionary<string, object> parameters)
		{
			return m_methodInfo.Invoke(m_owner, new object[] { HttpContext.Current });
		}
		public override string ActionName
		{
			get
			{
				return m_actionName;
			}
		}
		public override ControllerDescriptor ControllerDescriptor
		{
			get 
			{
				return m_controllerDescriptor;
			}
		}

		private static object[] ExtractParametersFromDictionary(MethodInfo methodInfo, IDictionary<string, object> parameters)
		{
			var values = new List<object>();
			// assume that any missing parameters can be passed as null
			foreach (var parameter in methodInfo.GetParameters())
			{
				if (parameters.ContainsKey(parameter.Name))
					values.Add(parameters[parameter.Name]);
				else
					values.Add(null);
			}
			return values.ToArray();
		}

		/// <summary>
		/// With no parameters described, MVC has nothing to model-bind for this action.
		/// </summary>
		public override ParameterDescriptor[] GetParameters()
		{
			return new ParameterDescriptor[0];
		}
	}

	public class SysaVoController : Controller
	{
		static ThreadSafeDictionary<string, IHttpHandler> s_handlers = new ThreadSafeDictionary<string, IHttpHandler>();

		public static void RegisterHandler(string path, IHttpHandler handler)
		{
			s_handlers[path] = handler;
		}

		/// <summary>
		/// The action route value becomes the handler key. For example, a URL
		/// "sysavo/WebResource.axd" gives action "WebResource", so the lookup key is
		/// "WebResource.axd".
		/// </summary>
		protected override IActionInvoker CreateActionInvoker()
		{
			string methodName = "ProcessRequest";
			string path = string.Format("{0}.axd", RouteData.Values["action"].ToString());
			var handler = DispatcherHttpHandler.GetRegisteredHandler(path);
			return new DispatchActionInvoker(handler, typeof(IHttpHandler).GetMethod(methodName));
		}

	}


	public class SysaVoControllerWithSessions : Controller
	{
		static ThreadSafeDictionary<string, IHttpHandler> s_handlers = new ThreadSafeDictionary<string, IHttpHandler>();

		public static void RegisterHandler(string path, IHttpHandler handler)
		{
			s_handlers[path] = handler;
		}

		/// <summary>
		/// Uses the same lookup as SysaVoController. The two controllers are only told apart by
		/// their type, which the factory selects from the "sysavo_s" controller name.
		/// </summary>
		protected override IActionInvoker CreateActionInvoker()
		{
			string methodName = "ProcessRequest";
			string path = string.Format("{0}.axd", RouteData.Values["action"].ToString());
			var handler = DispatcherHttpHandler.GetRegisteredHandler(path);
			return new DispatchActionInvoker(handler, typeof(IHttpHandler).GetMethod(methodName));
		}

	}

	public class SysaVoControllerFactory : DefaultControllerFactory
	{
		private IDictionary<Type, IController> m_controllerCache;
		private readonly object m_cacheLock = new object();

		/// <summary>
		/// Controllers are cached per type, and each request gets a new instance of the cached
		/// controller's type.
		/// </summary>
		private IController GetCachedController(string controllerName)
		{
			// The lock keeps concurrent requests from creating the dictionary or adding the same
			// type twice.
			lock (m_cacheLock)
			{
			if (m_controllerCache == null)
				m_controllerCache = new Dictionary<Type, IController>();
			// Unknown names map to SysaVoController, matching the default branch below.
			Type type = GetControllerType(null, controllerName);

			if (!m_controllerCache.ContainsKey(type))
			{
				IController controller = null;

				// The name is lower-cased here, but GetControllerType compares it exactly. For
				// "sysavo_s", both give SysaVoControllerWithSessions, and any unknown name such as
				// "abc" gives SysaVoController.
				switch (controllerName.ToLower())
				{
					case "sysavo_s":
						controller = new SysaVoControllerWithSessions();
						break;
					case "sysavo":
						controller = new SysaVoController();
						break;
					default:
						controller = new SysaVoController();
						break;
				}
				m_controllerCache.Add(type, controller);
			}
			return (IController)Activator.CreateInstance(m_controllerCache[type].GetType());
			}
		}

		/// <summary>
		/// Unlike GetCachedController, this returns the cached instance itself, so every call for
		/// the same type gets the same controller object.
		/// </summary>
		private IController GetControllerFromType(Type controllerType)
		{
			if (m_controllerCache == null)
				m_controllerCache = new Dictionary<Type, IController>();
			if (!m_controllerCache.ContainsKey(controllerType))
				m_controllerCache.Add(controllerType, (IController)Activator.CreateInstance(controllerType));
			return m_controllerCache[controllerType];
		}

		/// <summary>
		/// The request context is not used, and every request is resolved by controller name alone.
		/// </summary>
		public override IController CreateController(RequestContext requestContext, string controllerName)
		{
			return GetCachedController(controllerName);
		}

		protected override IController GetControllerInstance(RequestContext requestContext, Type controllerType)
		{
			return GetControllerFromType(controllerType);
		}

		/// <summary>
		/// Defers entirely to the base factory's session behavior for the chosen controller type.
		/// </summary>
		protected override System.Web.SessionState.SessionStateBehavior GetControllerSessionBehavior(System.Web.Routing.RequestContext requestContext, Type controllerType)
		{
			return base.GetControllerSessionBehavior(requestContext, controllerType);
		}

		protected override Type GetControllerType(RequestContext requestContext, string controllerName)
		{
			switch (controllerName)
			{
				case "sysavo_s":
					return typeof(SysaVoControllerWithSessions);
				case "sysavo":
				default:
					return typeof(SysaVoController);
			}
		}


	}
}
