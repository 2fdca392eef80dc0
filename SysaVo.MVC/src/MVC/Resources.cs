using System.IO;
using System.Reflection;

namespace SysaVo.MVC
{
	/// <summary>
	/// The ASP.NET AJAX client library scripts, as the framework's System.Web.Extensions assembly
	/// embeds them (MicrosoftAjax.js, MicrosoftAjax.debug.js, ...).
	/// </summary>
	internal static class Resources
	{
		private static string Load(string name)
		{
			Assembly assembly = typeof(System.Web.UI.ScriptManager).Assembly;
			using (Stream stream = assembly.GetManifestResourceStream(name))
			{
				if (stream == null)
					return string.Empty;
				using (StreamReader reader = new StreamReader(stream))
					return reader.ReadToEnd();
			}
		}

		internal static string MicrosoftAjax
		{
			get { return Load("MicrosoftAjax.js"); }
		}

		internal static string MicrosoftAjax_debug
		{
			get { return Load("MicrosoftAjax.debug.js"); }
		}

		internal static string MicrosoftAjaxTimer
		{
			get { return Load("MicrosoftAjaxTimer.js"); }
		}

		internal static string MicrosoftAjaxTimer_debug
		{
			get { return Load("MicrosoftAjaxTimer.debug.js"); }
		}

		internal static string MicrosoftAjaxWebForms
		{
			get { return Load("MicrosoftAjaxWebForms.js"); }
		}

		internal static string MicrosoftAjaxWebForms_debug
		{
			get { return Load("MicrosoftAjaxWebForms.debug.js"); }
		}
	}
}
