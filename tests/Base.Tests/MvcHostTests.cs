using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using SysaVo.MVC;
using SysaVo.WebForms.Internal;
using Xunit;

namespace Base.Tests
{
    // The MVC part (011): InstallRedirectRoutes sends "sysavo/<name>.axd" to the controller that
    // dispatches to the handlers 012 registers from the site's SysaVo.Webforms.config. The request
    // runs in-process (no web server): the combined script URL that WebResourceManager builds for
    // one of MVCHelper's own scripts is routed, the controller is made by the route's factory and
    // executed, and the response must be that script.
    public class MvcHostTests
    {
        // Outside a hosted application the request cannot work out its application-relative path,
        // so routing is given it directly.
        class AppRequest : HttpRequestWrapper
        {
            readonly string path;
            public AppRequest(HttpRequest request, string path) : base(request) { this.path = path; }
            public override string AppRelativeCurrentExecutionFilePath => path;
            public override string PathInfo => string.Empty;
        }

        class AppContext : HttpContextWrapper
        {
            readonly HttpRequestBase request;
            public AppContext(HttpContext context, string path) : base(context) { request = new AppRequest(context.Request, path); }
            public override HttpRequestBase Request => request;
        }

        [Fact]
        public void Resource_url_is_served_through_the_mvc_route()
        {
            var routes = new RouteCollection { RouteExistingFiles = true };
            MVCHelper.InstallRedirectRoutes(routes);
            // The handlers come from the site's SysaVo.Webforms.config, which the controller's lookup
            // loads from the application folder (Mono's hosting reads it from the domain's ".appPath").
            string config = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "SysaVo.Webforms.config");
            File.WriteAllText(config, "<SysaVo><DispatchHandlers><item>SysaVo.WebForms.Internal.ResourceHttpHandler, SysaVo.WebForms.Internal</item></DispatchHandlers></SysaVo>");
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetDirectoryName(config));

            var manager = new WebResourceManager();
            manager.Scripts.AddReference(new WebResourceManager.DynamicReference(typeof(MVCHelper), "MicrosoftAjaxTimer"));
            string url = manager.Scripts.GetUrl(null);
            Assert.StartsWith("~/sysavo/GetResource.axd?id=", url);

            int q = url.IndexOf('?');
            var output = new StringWriter();
            var context = new HttpContext(new HttpRequest("GetResource.axd", "http://localhost/" + url.Substring(2, q - 2), url.Substring(q + 1)), new HttpResponse(output));
            HttpContext.Current = context;
            try
            {
                var wrapper = new AppContext(context, url.Substring(0, q));
                RouteData route = routes.GetRouteData(wrapper);
                Assert.Equal("GetResource", route.Values["action"]);
                var requestContext = new RequestContext(wrapper, route);
                Assert.IsType<MvcRouteHandler>(route.RouteHandler);
                IController controller = new SysaVoControllerFactory().CreateController(requestContext, (string)route.Values["controller"]);
                controller.Execute(requestContext);
                context.Response.Flush();
            }
            finally
            {
                HttpContext.Current = null;
                AppDomain.CurrentDomain.SetData(".appPath", null);
            }

            string body = output.ToString();
            Assert.Contains("Sys.UI._Timer", body);                           // MicrosoftAjaxTimer.js
            Assert.EndsWith("Sys.Application.notifyScriptLoaded(); }\n", body);
            File.Open(config, FileMode.Open, FileAccess.Read, FileShare.None).Dispose();   // the reader closed it
            Directory.Delete(Path.GetDirectoryName(config), true);
        }

        // The route keeps one factory for all requests: a second request for the same script
        // through it is served too (an MVC controller handles one request only).
        [Fact]
        public void Second_request_through_the_same_factory_is_served()
        {
            var routes = new RouteCollection { RouteExistingFiles = true };
            MVCHelper.InstallRedirectRoutes(routes);
            string config = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "SysaVo.Webforms.config");
            File.WriteAllText(config, "<SysaVo><DispatchHandlers><item>SysaVo.WebForms.Internal.ResourceHttpHandler, SysaVo.WebForms.Internal</item></DispatchHandlers></SysaVo>");
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetDirectoryName(config));

            var manager = new WebResourceManager();
            manager.Scripts.AddReference(new WebResourceManager.DynamicReference(typeof(MVCHelper), "MicrosoftAjaxTimer"));
            string url = manager.Scripts.GetUrl(null);
            int q = url.IndexOf('?');
            var factory = new SysaVoControllerFactory();
            string body = null;
            try
            {
                for (int request = 0; request < 2; request++)
                {
                    var output = new StringWriter();
                    var context = new HttpContext(new HttpRequest("GetResource.axd", "http://localhost/" + url.Substring(2, q - 2), url.Substring(q + 1)), new HttpResponse(output));
                    HttpContext.Current = context;
                    var wrapper = new AppContext(context, url.Substring(0, q));
                    RouteData route = routes.GetRouteData(wrapper);
                    var requestContext = new RequestContext(wrapper, route);
                    IController controller = factory.CreateController(requestContext, (string)route.Values["controller"]);
                    controller.Execute(requestContext);
                    factory.ReleaseController(controller);
                    context.Response.Flush();
                    body = output.ToString();
                }
            }
            finally
            {
                HttpContext.Current = null;
                AppDomain.CurrentDomain.SetData(".appPath", null);
            }

            Assert.Contains("Sys.UI._Timer", body);
            Directory.Delete(Path.GetDirectoryName(config), true);
        }
    }
}
