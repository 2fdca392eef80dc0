/*
 * Renders components that implement ISupportMVC into HTML strings for MVC views, and emits one
 * combined script tag and one stylesheet link for the controls registered in the current
 * ELDEVEXContext. InstallRedirectRoutes sends "{controller}/{action}.axd" URLs for the "sysavo"
 * and "sysavo_s" controllers through SysaVoControllerFactory. GetScript adds DynamicReference
 * entries keyed by this type. Through IDynamicResourceProvider, the same type then serves the
 * three Microsoft Ajax script bodies by name. GetScript and GetStyles return an empty string when
 * there is no context, or when it has no registered controls and ForcedRender is not set.
 */
using System.Text;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.Routing;
using System.Web.Mvc;
using SysaVo.WebForms;
using SysaVo.WebForms.Internal;

namespace SysaVo.MVC
{
	public class MVCHelper : IDynamicResourceProvider
	{
		public static void InstallRedirectRoutes(RouteCollection routes)
		{
			// The dictionary is passed as the route's constraints, not its defaults, so this route
			// only matches when the controller segment is "sysavo". A request for "sysavo_s/x.axd"
			// therefore fails here and falls through to the second route.
			var values = new RouteValueDictionary();
			values.Add("controller", "sysavo");
			var route = new Route("{controller}/{action}.axd", null, values, new MvcRouteHandler(new SysaVoControllerFactory()));
			// An empty DataTokens dictionary is set so that route consumers reading DataTokens
			// find a dictionary instead of null.
			route.DataTokens = new RouteValueDictionary();
			routes.Add(route);

			values = new RouteValueDictionary();
			values.Add("controller", "sysavo_s");
			route = new Route("{controller}/{action}.axd", null, values, new MvcRouteHandler(new SysaVoControllerFactory()));
			route.DataTokens = new RouteValueDictionary();
			routes.Add(route);
		}


		/// <summary>
		/// Writes the control's markup, then a script element holding its initialization script,
		/// with true passed as the flag. An object that is not ISupportMVC yields an empty string.
		/// </summary>
		public static MvcHtmlString RenderPartial(ISupportMVCBase control)
		{

			ISupportMVC renderable = control as ISupportMVC;
			if (renderable == null)
				return new MvcHtmlString(string.Empty);

			var builder = new StringBuilder();
			var sw = new StringWriter(builder);
			var properStringWriter = new HtmlTextWriter(sw);
			renderable.Render(properStringWriter);

			properStringWriter.RenderBeginTag(HtmlTextWriterTag.Script);
			renderable.RenderInitializationScript(properStringWriter, true);
			properStringWriter.RenderEndTag();

			// Closing the HtmlTextWriter flushes any buffered output into the StringWriter before
			// the text is read.
			properStringWriter.Close();
			string content = sw.GetStringBuilder().ToString();
			sw.Close();
			return new MvcHtmlString(content);
		}

		/// <summary>
		/// Does the same as RenderPartial but without the initialization script, so the control's
		/// startup code must come from elsewhere, such as GetScript.
		/// </summary>
		public static MvcHtmlString Render(ISupportMVCBase control)
		{

			ISupportMVC renderable = control as ISupportMVC;
			if (renderable == null)
				return new MvcHtmlString(string.Empty);

			var builder = new StringBuilder();
			var sw = new StringWriter(builder);
			var properStringWriter = new HtmlTextWriter(sw);
			renderable.Render(properStringWriter);
	
			properStringWriter.Close();
			string content = sw.GetStringBuilder().ToString();
			sw.Close();
			return new MvcHtmlString(content);
		}

		public static MvcHtmlString GetScript()
		{
			var ctx = ELDEVEXContext.Current;
			if (ctx == null)
				return new MvcHtmlString(string.Empty);
			var bHasControls = ctx.RegisteredControls != null && ctx.RegisteredControls.Count > 0;

			if (!bHasControls && !ctx.ForcedRender)
				return new MvcHtmlString(string.Empty);

			// The script bundle collects the three Ajax references, jQuery, each control's own
			// scripts and any references registered on the context. GetUrl(null) then gives a
			// single URL for all of them.
			WebResourceManager mgr = ctx.WebResourceManager;
			var scripts = mgr.Scripts;
			var jsReference = new WebResourceManager.DynamicReference(typeof(MVCHelper), "MicrosoftAjax");
			var jsTimerReference = new WebResourceManager.DynamicReference(typeof(MVCHelper), "MicrosoftAjaxTimer");
			var jsWebReference = new WebResourceManager.DynamicReference(typeof(MVCHelper), "MicrosoftAjaxWebForms");
			scripts.AddReference(jsReference);
			scripts.AddReference(jsWebReference);
			scripts.AddReference(jsTimerReference);
			scripts.AddReference(BuiltInScripts.jQuery);
			if (bHasControls)
				foreach (ISupportMVC ctrl in ctx.RegisteredControls)
					ctrl.RegisterScripts(mgr);
			foreach (WebResourceManager.ResourceReference reference in ctx.RegisteredReferences)
				scripts.AddReference(reference);
			string src = scripts.GetUrl(null);
			// If the bundle produces no URL, nothing is emitted, including the initialization
			// scripts.
			if (string.IsNullOrEmpty(src))
				return new MvcHtmlString(string.Empty);

			var builder = new StringBuilder();
			var sw = new StringWriter(builder);
			var properStringWriter = new HtmlTextWriter(sw);

			// The bundle path is resolved against the request's application path, so it works when
			// the site runs under a virtual directory.
			properStringWriter.AddAttribute("src", VirtualPathUtility.ToAbsolute(src, HttpContext.Current.Request.ApplicationPath));
			properStringWriter.RenderBeginTag(HtmlTextWriterTag.Script);
			properStringWriter.RenderEndTag();

			// All registered controls share one script element, and each is asked for its
			// initialization script with false. RenderPartial passes true instead.
			if (bHasControls && ctx.RegisteredControls.Count > 0)
			{	
				properStringWriter.RenderBeginTag(HtmlTextWriterTag.Script);
				foreach (ISupportMVC ctrl in ctx.RegisteredControls)
					ctrl.RenderInitializationScript(properStringWriter, false);
				properStringWriter.RenderEndTag();
			}
		
			string content = sw.GetStringBuilder().ToString();
			sw.Close();
			
			return new MvcHtmlString(content);
	
		}

		/// <summary>
		/// Mirrors GetScript for styles: each control registers its styles, and the resulting
		/// single URL is emitted as one link element with rel="stylesheet".
		/// </summary>
		public static MvcHtmlString GetStyles()
		{
			string src = string.Empty;
			var ctx = ELDEVEXContext.Current;
			if (ctx == null)
				return new MvcHtmlString(string.Empty);
			var bHasControls = ctx.RegisteredControls != null && ctx.RegisteredControls.Count > 0;

			if (!bHasControls && !ctx.ForcedRender)
				return new MvcHtmlString(string.Empty);

			WebResourceManager mgr = ctx.WebResourceManager;
			if (bHasControls)
				foreach (ISupportMVC ctrl in ctx.RegisteredControls)
					ctrl.RegisterStyles(mgr);
			src = mgr.StyleSheets.GetUrl(null);
			if (string.IsNullOrEmpty(src))
				return new MvcHtmlString(string.Empty);

			var builder = new StringBuilder();
			var sw = new StringWriter(builder);
			var properStringWriter = new HtmlTextWriter(sw);

			properStringWriter.AddAttribute(HtmlTextWriterAttribute.Rel, "stylesheet");
			properStringWriter.AddAttribute("href", VirtualPathUtility.ToAbsolute(src, HttpContext.Current.Request.ApplicationPath));

			properStringWriter.RenderBeginTag(HtmlTextWriterTag.Link);
			properStringWriter.RenderEndTag();

			string content = sw.GetStringBuilder().ToString();
			sw.Close();

			return new MvcHtmlString(content);
		}

		#region IDynamicResourceProvider Members

		/// <summary>
		/// Writes the resource text whose name matches one of the DynamicReference names used in
		/// GetScript. Any other name writes nothing.
		/// </summary>
		void IDynamicResourceProvider.OutputContent(HttpContext context, string name, string param)
		{
			bool bDebug = false;
			switch (name)
			{
				case "MicrosoftAjax":					
					context.Response.Write(bDebug ? Resources.MicrosoftAjax_debug : Resources.MicrosoftAjax);
					break;
				case "MicrosoftAjaxTimer":
					context.Response.Write(bDebug ? Resources.MicrosoftAjaxTimer_debug : Resources.MicrosoftAjaxTimer);
					break;
				case "MicrosoftAjaxWebForms":
					context.Response.Write(bDebug ? Resources.MicrosoftAjaxWebForms_debug : Resources.MicrosoftAjaxWebForms);
					break;
			}
		}
		#endregion
	}
}
