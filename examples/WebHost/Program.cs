using System;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using SysaVo.WebForms.Internal;

namespace WebHost
{
	/// <summary>
	/// Hosts the two example sites in this process (no web server) and prints what each request
	/// answers: the MVC site's page, the combined scripts through each site's path and an unknown name.
	/// </summary>
	public class Program : MarshalByRefObject
	{
		static void Main()
		{
			var scripts = new WebResourceManager().Scripts;
			foreach (BuiltInScripts script in new[] { BuiltInScripts.jQuery, BuiltInScripts.AjaxCore, BuiltInScripts.AjaxCoreUI, BuiltInScripts.AjaxMenus })
				scripts.AddReference(script);
			string resource = scripts.GetUrl(null).Substring(2);   // "sysavo/GetResource.axd?id=..."
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			foreach (string site in new[] { "WebForms", "Mvc" })
			{
				// ApplicationHost makes the site's domain, which loads this program from the site's bin.
				string bin = Directory.CreateDirectory(Path.Combine(dir, site, "bin")).FullName;
				foreach (string file in Directory.GetFiles(dir))
					if (file.EndsWith(".dll") || file.EndsWith(".exe"))
						File.Copy(file, Path.Combine(bin, Path.GetFileName(file)), true);
				var host = (Program)ApplicationHost.CreateApplicationHost(typeof(Program), "/", Path.Combine(dir, site));
				if (site == "Mvc")
					host.Print(site, "Default.aspx");
				host.Print(site, resource);
				host.Print(site, "sysavo/NoSuchName.axd");
			}
		}

		public void Print(string site, string url)
		{
			var body = new StringWriter();
			string[] parts = url.Split('?');
			var request = new Request(parts[0], parts.Length > 1 ? parts[1] : null, body);
			HttpRuntime.ProcessRequest(request);
			request.Done.WaitOne();
			Console.WriteLine("{0} /{1} -> {2}", site, url.Length > 60 ? url.Substring(0, 60) + "..." : url, request.Status);
			// Error pages show their title; long bodies are cut to their first lines, each to 110 characters.
			string text = body.ToString().Trim();
			int title = text.IndexOf("<title>");
			if (request.Status != 200 && title >= 0)
				text = text.Substring(title, text.IndexOf("</title>") + 8 - title);
			string[] lines = text.Split('\n');
			for (int i = 0; i < lines.Length && i < 12; i++)
				Console.WriteLine("  " + (lines[i].Length > 110 ? lines[i].Substring(0, 110) + "..." : lines[i]));
			if (lines.Length > 12)
				Console.WriteLine("  ... {0} more lines, {1} characters in all", lines.Length - 12, text.Length);
		}

		class Request : SimpleWorkerRequest
		{
			public int Status;
			public readonly ManualResetEvent Done = new ManualResetEvent(false);

			readonly string path;

			public Request(string page, string query, TextWriter output) : base(page, query, output) { path = "/" + page; }

			// The whole page is the path; SimpleWorkerRequest would take what follows its first '/' as path info.
			public override string GetUriPath() { return path; }
			public override string GetFilePath() { return path; }
			public override string GetPathInfo() { return string.Empty; }

			public override void SendStatus(int statusCode, string statusDescription)
			{
				Status = statusCode;
				base.SendStatus(statusCode, statusDescription);
			}

			public override void EndOfRequest()
			{
				Done.Set();
			}
		}
	}
}
