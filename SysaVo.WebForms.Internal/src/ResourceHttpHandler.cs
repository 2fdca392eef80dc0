/*
 * Serves embedded web resources through a dispatcher route. The request's "id" query value is
 * decoded and resolved into resource references that share one last-modified date, and each
 * reference writes its content into the response. Before any content is written, the handler
 * answers 304 when the client's If-Modified-Since equals that date, sets public long-lived
 * caching, and may wrap the output in gzip or deflate. EncodeResourceID and BuildUrl produce the
 * URLs that this handler later decodes. Register must run before the dispatcher can route
 * "GetResource.axd" to the singleton instance.
 */
namespace SysaVo.WebForms.Internal {
    using System;
    using System.Reflection;
    using System.IO.Compression;
    using System.Web;
    using System.Web.UI;
    using System.Collections.Generic;
    using System.Collections;
    using System.Drawing.Design;
    using System.Text;

    using SysaVo.WebForms;

    internal sealed class ResourceHttpHandler : Singleton<ResourceHttpHandler>, IHttpHandler {
        private const string Method = "GetResource.axd";
        /// <summary>
        /// The first character of an id selects its decoding: 'e' marks URL-token-encoded UTF-8 and
        /// 'u' marks a percent-escaped string.
        /// </summary>
        private const char EncodedUrlPrefix = 'e';
        private const char UnEncodedUrlPrefix = 'u';

        private static readonly string AssemblyVersion;

        public static bool CompressOutput { get; set; }
        public static TimeSpan CacheTime { get; set; }

        static ResourceHttpHandler() {
            // The version is read once per process and reused for every URL that BuildUrl creates.
            AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
        public static void Register() {
            DispatcherHttpHandler.RegisterHandler(Method, Singleton<ResourceHttpHandler>.Instance);
        }
        /// <summary>
        /// These are static properties, so creating the instance overwrites any earlier values with
        /// the defaults: compression on and 364 days of caching.
        /// </summary>
        public ResourceHttpHandler() {
            CompressOutput = true;
            CacheTime = new TimeSpan(364, 00, 00, 00);
        }
        public void ProcessRequest(HttpContext context) {
            HttpRequest request = context.Request;
            HttpResponse response = context.Response;

            string id = request.QueryString["id"];
            if(string.IsNullOrEmpty(id)) {
                response.StatusCode = 400;
                response.StatusDescription = "Invalid resource id";
                return;
            }
            // Any first character other than 'u' is treated as token-encoded.
            id = DecodeResourceID(id);

            DateTime lastModifiedDate;
            // A null result means the id could not be resolved and leads to the same 400 response
            // as a missing id.
            IEnumerable<WebResourceManager.ResourceReference> resources = WebResourceManager.ResourceReference.Decode(id, out lastModifiedDate);
            if(resources == null) {
                response.StatusCode = 400;
                response.StatusDescription = "Invalid resource id";
                return;
            }
            if(IsClientCached(request, lastModifiedDate)) {
                response.StatusCode = 304;
                response.SuppressContent = true;
                return;
            }
            SetCacheSettings(response.Cache, lastModifiedDate);
            // The filter must be installed before any reference writes output, so that all of the
            // body passes through the compressor.
            if(CompressOutput) {
                CompressResponse(request, response);
            }
            using(IEnumerator<WebResourceManager.ResourceReference> enumerator = resources.GetEnumerator()) {
                while(enumerator.MoveNext()) {
                    WebResourceManager.ResourceReference resource = enumerator.Current;
                    resource.OutputContent(context);
                }
            }
            // ContentType is checked only after the references have written, so a type that one of
            // them set is taken into account.
            if(response.ContentType == "text/javascript" || response.ContentType == "application/x-javascript") {
                response.Write("if (Sys && Sys.Application) { Sys.Application.notifyScriptLoaded(); }\n"); 
            }
        }
        internal static string EncodeResourceID(string resourceID) {
            byte[] utf8bytes = Encoding.UTF8.GetBytes(resourceID);
            return string.Format("{0}{1}", EncodedUrlPrefix, HttpServerUtility.UrlTokenEncode(utf8bytes));
        }
        internal static string DecodeResourceID(string encodedID) {
            // ProcessRequest has already rejected empty ids, so at least one character is present
            // here. For example, "ua%2Fb" gives the payload "a%2Fb", which decodes to "a/b".
            string payload = encodedID.Substring(1);
            if(encodedID[0] == UnEncodedUrlPrefix) {
                return Uri.UnescapeDataString(payload);
            }
            return Encoding.UTF8.GetString(HttpServerUtility.UrlTokenDecode(payload));
        }
        private static bool IsClientCached(HttpRequest request, DateTime contentModified) {
            string ifModifiedSinceString = request.Headers["If-Modified-Since"];
            DateTime ifModifiedSince;
            if(ifModifiedSinceString == null) {
                return false;
            }
            if(!DateTime.TryParse(ifModifiedSinceString, out ifModifiedSince)) {
                return false;
            }
            // Only an exact match counts as cached; any earlier or later date sends the full
            // content again.
            return ifModifiedSince == contentModified;
        }
        private static void SetCacheSettings(HttpCachePolicy cachePolicy, DateTime lastModifiedDate) {
            cachePolicy.VaryByParams["*"] = true;
            cachePolicy.SetOmitVaryStar(true);
            cachePolicy.SetCacheability(HttpCacheability.Public);
            // Expiry is measured from the server's local time, which is 364 days ahead with the
            // default setting.
            cachePolicy.SetExpires(DateTime.Now + CacheTime);
            cachePolicy.SetValidUntilExpires(true);
            cachePolicy.VaryByHeaders.UserAgent = true;
            cachePolicy.SetLastModified(lastModifiedDate);
        }
        private static void CompressResponse(HttpRequest request, HttpResponse response) {
            // Caches are told to vary by encoding even when no compression is applied, so
            // compressed and plain copies are kept apart.
            response.Cache.VaryByHeaders["Accept-Encoding"] = true;
            string acceptEncoding = request.Headers["Accept-Encoding"];
            if(acceptEncoding == null) {
                return;
            }
            // This is a plain substring test, so gzip wins whenever it appears anywhere in the
            // header, even if deflate is also listed.
            if(acceptEncoding.Contains("gzip")) {
                response.Filter = new GZipStream(response.Filter, CompressionMode.Compress);
                response.AppendHeader("Content-Encoding", "gzip");
                return;
            }
            if(acceptEncoding.Contains("deflate")) {
                response.Filter = new DeflateStream(response.Filter, CompressionMode.Compress);
                response.AppendHeader("Content-Encoding", "deflate");
                return;
            }
        }

        #region IHttpHandler Members
        /// <summary>
        /// One instance serves all requests, which works because the handler keeps no per-request
        /// state in fields.
        /// </summary>
        public bool IsReusable {
            get { return true; }
        }
        #endregion

        /// <summary>
        /// ProcessRequest never reads "v". It only makes URLs differ between assembly versions, so
        /// long-lived caches do not serve content from an older build.
        /// </summary>
        internal static string BuildUrl(string id) {
            return DispatcherHttpHandler.BuildUrl(Method, new KeyValuePair<string, string>[] {
                new KeyValuePair<string, string>("id", id),
                new KeyValuePair<string, string>("v", AssemblyVersion.ToString()) });
        }
    }
}
