/*
 * Sends formatted trace messages to the current request's page trace, when enabled, and to a
 * shared TraceSource. Every TraceEvent overload ends in the one taking an id and a format;
 * exception overloads append escaped exception text. Calls vanish unless TRACE is defined.
 */
using System;
using System.Diagnostics;
using System.Web;
using System.Globalization;

// Collection of trace related helpers
namespace SysaVo.WebForms.Internal
{
	public static class TraceManager
	{
		private static volatile TraceSource source;
		internal static TraceSource Source
		{
			get
			{
				// Defaults to a source named SysaVo at Warning level unless Initialize ran first.
				if (source == null) source = new TraceSource ("SysaVo", System.Diagnostics.SourceLevels.Warning);
				return source;
			}
		}

		[Conditional ("TRACE")]
		public static void Initialize (string name)
		{
			source = new TraceSource (name);
		}

		[Conditional("TRACE")]
		public static void TraceEvent (TraceEventType eventType, int id, string format, params object[] args)
		{
			HttpContext context = HttpContext.Current;

			if (context != null && context.Trace.IsEnabled)
			{
				// Severity falls as the enum value rises, so Information and Verbose go to Write,
				// while Warning and worse go to Warn.
				if (eventType > TraceEventType.Warning)
				{
					context.Trace.Write (TraceManager.Source.Name + " Info", string.Format (CultureInfo.CurrentCulture, format, args));
				}
				else
				{
					context.Trace.Warn(TraceManager.Source.Name + " " + eventType.ToString(), string.Format (CultureInfo.CurrentCulture, format, args));
				}
			}

			// Runs even when there is no request context.
			Source.TraceEvent (eventType, id, format, args);
		}

		[Conditional("TRACE")]
		public static void TraceEvent (TraceEventType eventType, string format, params object[] args)
		{
			TraceEvent (eventType, 0, format, args);
		}

		[Conditional("TRACE")]
		public static void TraceEvent (TraceEventType eventType, int id, Exception e, string titleFormat, params object[] args)
		{
			// Doubled braces keep string.Format from reading the exception text as placeholders.
			TraceEvent (eventType, id, titleFormat + "\n" + e.ToString ().Replace ("{", "{{").Replace ("}", "}}"), args);
		}

		[Conditional("TRACE")]
		public static void TraceEvent (TraceEventType eventType, Exception e, string titleFormat, params object[] args)
		{
			TraceEvent (eventType, 0, e, titleFormat, args);
		}
	}
}
