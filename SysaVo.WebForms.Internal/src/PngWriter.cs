/*
 * Specializes the image writer for PNG. The bitmap is saved through an ImageStreamAdapter wrapper.
 * When the control's background is not fully opaque, the img tag can be rewritten for some
 * browsers to show the image through the AlphaImageLoader filter over a spacer GIF. Settings from
 * the PngWriter config section are read at most once per instance, and Clone copies them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;

namespace SysaVo.WebForms.Internal
{
	internal sealed class PngWriter: ImageWriter, IOutputWriter
	{
		public PngWriter(ImageFormat format, string mime, string defaultFileExtension, string type, string fakeRootPath)
			: base(format, mime, defaultFileExtension, type)
		{
			// For example, a fakeRootPath of "x" gives "~/x/download"; the DownloadUrl setting can
			// replace it.
			downloadUrl = String.Format(CultureInfo.InvariantCulture, "~/{0}/download", fakeRootPath);
			useAlphaLoader = true;
		}

		IOutputWriter IOutputWriter.Clone()
		{
			PngWriter n = new PngWriter(Format, MimeType, Extension, WriterType, downloadUrl);
			n.initialized = initialized;
			n.useAlphaLoader = useAlphaLoader;
			n.ignoreWindowsServers = ignoreWindowsServers;
			n.downloadUrl = downloadUrl;
			return n;
		}

		/// <summary>
		/// Moves the real image URL into an inline filter style and points src at spacer.gif under
		/// downloadUrl.
		/// </summary>
		private void UpdateImageInfo(OutputInfo info)
		{
			info.userAttributes.Add("style", 
				String.Format(CultureInfo.InvariantCulture, 
				"filter:progid:DXImageTransform.Microsoft.AlphaImageLoader(src='{0}');",info.contentUrl));

			info.contentUrl = downloadUrl + "/spacer.gif";
		}

		protected override void WriteImage(Stream stream, OutputInfo oi)
		{
			if (stream == null)
				return;

			if (GetGraphics() == null)
				return;

			Stream adapter = new ImageStreamAdapter(stream);
			GetGraphics().SaveImage(adapter, Format);
		}

		protected override void WriteImageTag(OutputInfo info)
		{
			// Black has alpha 255, so with useAlphaLoader off the test below fails and the tag is
			// written unchanged.
			Color backColor = Color.Black;
			WebControl control = (WebControl)info.serverControl;
			if (useAlphaLoader)
				backColor = control.BackColor;

			if (backColor.A != 255) {
				LoadSettings(info.serverControl);

				HttpContext context = HttpContext.Current;
				HttpRequest request = context != null ? context.Request : null;
				HttpBrowserCapabilities browser = request != null ? request.Browser : null;
				int majorVersion = 0;
				double minorVersion = 0d;
				if (browser != null) {
					majorVersion = browser.MajorVersion;
					minorVersion = browser.MinorVersion;
				}

				// Requires ActiveX support and a version above 5.5 and below 7: for example, 6.0
				// qualifies, while 5.5 and 7.0 do not.
				if (useAlphaLoader && browser != null && browser.ActiveXControls
					&& (majorVersion > 5 || (majorVersion == 5 && minorVersion > 0.5)) && majorVersion < 7) {
					bool windowsServer = false;
					if (!ignoreWindowsServers) {
						try {
							string userAgent = request.UserAgent;
							// Takes the three characters after "Windows NT "; 5.0 and 5.2 count as
							// server systems and keep the normal tag. Any exception, such as a
							// null or short user agent, is swallowed and treated as not a server.
							int index = userAgent.IndexOf("Windows NT ");
							if (index != -1) {
								string version = userAgent.Substring(index + 11, 3);
								if (version == "5.0" || version == "5.2")
									windowsServer = true;
							}
						}
						catch {
						}
					}

					if (!windowsServer)
						UpdateImageInfo(info);
				}
			}

			base.WriteImageTag(info);
		}

		protected override void LoadSettings(IServerControl sc)
		{
			// Clones copy initialized, so a clone of a writer that has already loaded its settings
			// skips this read.
			if (!initialized) {
				initialized = true;

				IPersistReader cr = sc.GetConfigReader("PngWriter");

				cr.Read("UseAlphaLoader", ref useAlphaLoader);
				cr.Read("IgnoreWindowsServers", ref ignoreWindowsServers);
				cr.Read("DownloadUrl", ref downloadUrl);

				cr.Dispose();
			}
		}

		private bool initialized = false;
		private bool useAlphaLoader;
		private bool ignoreWindowsServers;
		private string downloadUrl;
	}
}
