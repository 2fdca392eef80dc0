using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Security;
using System.Text;
using System.Web;
using System.Web.SessionState;
using SysaVo.WebForms.Internal;

namespace SysaVo.WebForms.Internal
{
	public class DispatcherHttpHandler : IHttpHandler
	{
		public const string Url = "sysavo";
		public const string UrlWithSessions = "sysavo_s";

		private class SharedProductInfo : ProductInfoBase<SharedProductInfo>
		{
			public SharedProductInfo()
			{
				this.Version = "8.0";
				this.Name = "Shared";
			}
		}

		public static bool m_configLoaded = false;
		static ThreadSafeDictionary<string, IHttpHandler> m_handlers = new ThreadSafeDictionary<string, IHttpHandler>(); 

		public static IHttpHandler GetRegisteredHandler(string method)
		{
			IHttpHandler handler = m_handlers[method];
			// Settings are read only while no load has completed; after that, an unknown name gives
			// null straight away (404). The MVC controllers look handlers up here too, so they load
			// the same settings.
			if (handler == null && !m_configLoaded)
			{
				using (IPersistReader reder = Singleton<SharedProductInfo>.Instance.ReadInstallRegistryKey("DispatchHandlers"))
				using (IPersistReader sharedReader = StateAndOutputHandlerInitializer.GetConfigReader("DispatchHandlers", "SysaVo.Webforms.config"))
				{
					// Both sources are loaded, the installation key first and then the config
					// file, so the config file can re-register a name and replace the earlier
					// handler.
					LoadHandlers(reder);
					LoadHandlers(sharedReader);

					handler = m_handlers[method];
					// Set only after both sources are read, so a request arriving in between may
					// load the settings again.
					m_configLoaded = true;
				}
			}

			return handler;
		}

		public void ProcessRequest(HttpContext context)
		{
			HttpRequest request = context.Request;
			Uri uri = request.Url;
			string[] segments = uri.Segments;
			string methodName = segments[segments.Length - 1];

			// The last URL segment selects the handler, so "~/sysavo/Foo" dispatches to the
			// handler registered as "Foo".
			IHttpHandler handler = GetRegisteredHandler(methodName);
			if (handler != null)
				handler.ProcessRequest(context);
			else
			{
				TraceManager.TraceEvent(System.Diagnostics.TraceEventType.Error, "Handler not registered {0}", methodName);
				context.Response.StatusCode = 404;
			}
		}

		/// <summary>
		/// A null reader means the source is absent and adds nothing.
		/// </summary>
		private static void LoadHandlers(IPersistReader reader)
		{
			if (reader == null)
				return;

			List<string> handlersList = new List<string>();
			bool found;
			reader.ReadCollection(null, handlersList, handlersList.GetType(), typeof(string), out found);
			using (var handlers = handlersList.GetEnumerator())
			{
				while (handlers.MoveNext())
				{
					string handlerTypeName = handlers.Current;
					try
					{
						// Each entry names a type whose static Register method is invoked to add
						// its handlers. A failing entry is traced and skipped, so one bad name
						// does not block the rest.
						var type = Type.GetType(handlerTypeName);
						type.InvokeMember("Register", BindingFlags.InvokeMethod, null, null, null);
					}
					catch (Exception e)
					{
						TraceManager.TraceEvent(System.Diagnostics.TraceEventType.Error, e, "Error registering dispatch handler {0}", handlerTypeName);
					}
				}
			}
		}

		public bool IsReusable
		{
			get { return true; }
		}

		public static void RegisterHandler(string method, IHttpHandler handler)
		{
			m_handlers[method] = handler;
		}

		/// <summary>
		/// With parameters, pairs are joined with '&amp;' and the trailing '&amp;' is trimmed:
		/// ("Foo", [a=1, b=2]) gives "~/sysavo/Foo?a=1&amp;b=2". Keys and values are appended as
		/// given.
		/// </summary>
		public static string BuildUrl(string method, IEnumerable<KeyValuePair<string, string>> parameters, bool requiresSession)
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendFormat(CultureInfo.InvariantCulture, "~/{0}/{1}", requiresSession ? UrlWithSessions : Url, method);

			if (parameters != null)
			{
				sb.Append("?");
				foreach (var pair in parameters)
					sb.AppendFormat(CultureInfo.InvariantCulture, "{0}={1}&", pair.Key, pair.Value);

				// With an empty parameter list this removes the '?' instead.
				sb.Length -= 1;
			}

			return sb.ToString();
		}

		public static string BuildUrl(string method, IEnumerable<KeyValuePair<string, string>> parameters)
		{
			return BuildUrl(method, parameters, false);
		}

		public static string BuildUrl(string method)
		{
			return BuildUrl(method, null, false);
		}
	}
}
