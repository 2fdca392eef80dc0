/*
 * Renders an error page for a code and detail pair, using strings looked up through the caller's
 * delegate. Each call also writes a trace entry. The flags decide which HTML-encoded parts the
 * template shows: the description, exception messages, the stack trace and a support link.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;

namespace SysaVo.WebForms.Internal
{
	public static class ErrorRenderer
	{
		public delegate string GetStringFromTableDelegate(string key);


		public static void RenderError(HtmlTextWriter output, int errorCode, int errorDetail, Exception e, ErrorDisplay errorDisplayFlags, string productKey, GetStringFromTableDelegate getStringFromTableDelegate)
		{
			// The delegate's Target type is used for the logo lookup, so the delegate must be
			// bound to an instance.
			ServerErrorTemplate serverErrorTemplate = new ServerErrorTemplate() { IconUrl = AjaxUtils.GetWebResourceUrl(getStringFromTableDelegate.Target.GetType(), "logo.png") };
			RenderError(output, errorCode, errorDetail, e, errorDisplayFlags, productKey, getStringFromTableDelegate, serverErrorTemplate);
		}

		public static void RenderError(HtmlTextWriter output, int errorCode, int errorDetail, Exception e, ErrorDisplay errorDisplayFlags, string productKey, GetStringFromTableDelegate getStringFromTableDelegate, ServerErrorTemplate serverErrorTemplate)
		{
			string title = getStringFromTableDelegate("RenderingError");
			// For code 3 and detail 7 the key is "RenderingErrorCode.3.7". If that string is
			// missing, the number 7 is used as the detail instead.
			object detail = getStringFromTableDelegate(string.Format("RenderingErrorCode.{0}.{1}", errorCode, errorDetail));
			string nonEncodedFormat, nonEncodedDesc, textForDebuggingErrorCode;
			string htmlEncodedDesc;

			if (detail == null)
				detail = errorDetail;

			nonEncodedFormat = getStringFromTableDelegate(string.Format("RenderingErrorCode.{0}", errorCode));
			// With no format string for the code, the description stays null, and only the code
			// text is traced.
			nonEncodedDesc = nonEncodedFormat == null ? null : string.Format(nonEncodedFormat, detail);
			TraceError(errorCode, errorDetail, nonEncodedDesc, e);
			htmlEncodedDesc = string.Empty;

			if ((errorDisplayFlags & ErrorDisplay.Description) != 0)
			{
				if (nonEncodedDesc != null)
					htmlEncodedDesc = HttpUtility.HtmlEncode(string.Format(nonEncodedDesc, errorDetail));
			}
			else
			{
				// Without the Description flag, only the codes are shown. A negative detail means
				// there is none, so "3" is shown instead of "3-7".
				if (errorDetail < 0)
					textForDebuggingErrorCode = string.Format("{0}", errorCode);
				else
					textForDebuggingErrorCode = string.Format("{0}-{1}", errorCode, errorDetail);

				htmlEncodedDesc = textForDebuggingErrorCode;
			}

			// Each entry holds markup that is already encoded. Exception parts go in this order:
			// message, inner message, stack trace, then the link.
			List<string> details = new List<string>();

			if (e != null)
			{
				HtmlEncodeAndAddToDetails((errorDisplayFlags & ErrorDisplay.Exception) != 0, e.Message, details);
				HtmlEncodeAndAddToDetails((errorDisplayFlags & ErrorDisplay.InnerException) != 0, e.InnerException == null ? null : e.InnerException.Message, details);
				HtmlEncodeAndAddToDetails((errorDisplayFlags & ErrorDisplay.StackTrace) != 0, e.StackTrace, details);
			}

			GenerateExplainErrorLinkAndAddToDetails((errorDisplayFlags & ErrorDisplay.ExplanationUrl) != 0, errorCode, errorDetail, productKey, getStringFromTableDelegate, details);

			serverErrorTemplate.Render(output, title, htmlEncodedDesc, details);
		}

		private static void TraceError(int errorCode, int errorDetail, string nonEncodedDesc, Exception e)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("Rendering error: ");
			sb.Append(nonEncodedDesc);
			// Uses the same code text as the page, so a trace entry can be matched to a displayed
			// error.
			if (errorDetail < 0)
				sb.AppendFormat("({0})", errorCode);
			else
				sb.AppendFormat("({0}-{1})", errorCode, errorDetail);
			if (e != null)
			{
				sb.AppendFormat("\n{0}", e.ToString());
			}

			TraceManager.TraceEvent(System.Diagnostics.TraceEventType.Error, "{0}", sb.ToString());
		}

		private static void GenerateExplainErrorLinkAndAddToDetails(bool show, int errorCode, int errorDetail, string productKey, GetStringFromTableDelegate getStringFromTableDelegate, ICollection<string> details)
		{
			if (!show)
			{
				return;
			}

			string explainErrorLinkUrl = string.Format("http://support.sysavo.example/explainerror.aspx?product={0}&error={1}&detail={2}", productKey, errorCode, errorDetail);
			// The link title is inserted as raw markup, not encoded.
			string explainLinkMarkup = string.Format(@"<a href=""{0}"">{1}</a>", explainErrorLinkUrl, getStringFromTableDelegate("RenderingErrorLinkTitle"));

			details.Add(explainLinkMarkup);
		}

		private static void HtmlEncodeAndAddToDetails(bool show, string nonEncodedString, ICollection<string> details)
		{
			// A null string adds no entry, for example an exception that has no inner exception.
			if (show && nonEncodedString != null)
			{
				details.Add(HttpUtility.HtmlEncode(nonEncodedString));
			}
		}
	}
}
