using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;

namespace SysaVo.WebForms.Internal
{
	/// <summary>
	/// Collects the scripts and style sheets a page needs and hands out one combined URL per
	/// list, served by ResourceHttpHandler. The id in the URL lists the references and the date
	/// they last changed, so the handler can rebuild them and answer conditional requests.
	/// </summary>
	public class WebResourceManager
	{
		private const char Separator = '|';

		private readonly ResourceList scripts;
		private readonly ResourceList styleSheets;

		public WebResourceManager()
		{
			scripts = new ResourceList("text/javascript");
			styleSheets = new ResourceList("text/css");
		}

		public ResourceList Scripts
		{
			get { return scripts; }
		}

		public ResourceList StyleSheets
		{
			get { return styleSheets; }
		}

		/// <summary>
		/// An ordered list of references without repeats.
		/// </summary>
		public sealed class ResourceList
		{
			private readonly List<ResourceReference> references = new List<ResourceReference>();
			private readonly string contentType;

			internal ResourceList(string contentType)
			{
				this.contentType = contentType;
			}

			public void AddReference(ResourceReference reference)
			{
				if (reference == null)
					return;
				foreach (ResourceReference r in references)
				{
					if (r.Id == reference.Id)
						return;
				}
				references.Add(reference);
			}

			public void AddReference(BuiltInScripts script)
			{
				AddReference(new EmbeddedReference(typeof(WebResourceManager).Assembly, string.Format("SysaVo.WebForms.Internal.Ajax.{0}.js", script), contentType));
			}

			public void AddReference(BuiltInStyleSheets styleSheet)
			{
				AddReference(new EmbeddedReference(typeof(WebResourceManager).Assembly, string.Format("SysaVo.WebForms.Internal.Ajax.{0}.css", styleSheet), contentType));
			}

			/// <summary>
			/// The application-relative URL of all references together, or an empty string when
			/// the list is empty. extraParameter, when given, is added to the id so that different
			/// variants get different URLs.
			/// </summary>
			public string GetUrl(string extraParameter)
			{
				if (references.Count == 0)
					return string.Empty;
				DateTime lastModified = DateTime.MinValue;
				StringBuilder sb = new StringBuilder();
				foreach (ResourceReference r in references)
				{
					if (r.LastModified > lastModified)
						lastModified = r.LastModified;
					sb.Append(Separator).Append(r.Id);
				}
				string id = lastModified.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture) + sb.ToString();
				if (!string.IsNullOrEmpty(extraParameter))
					id += Separator + "x:" + extraParameter;
				return ResourceHttpHandler.BuildUrl(ResourceHttpHandler.EncodeResourceID(id));
			}
		}

		/// <summary>
		/// One script or style sheet; Id is its text form in a combined resource id.
		/// </summary>
		public abstract class ResourceReference
		{
			public abstract string Id { get; }

			public virtual DateTime LastModified
			{
				get { return DateTime.MinValue; }
			}

			public abstract void OutputContent(HttpContext context);

			/// <summary>
			/// Rebuilds the references of a combined id made by ResourceList.GetUrl; null when
			/// the id is malformed.
			/// </summary>
			public static IEnumerable<ResourceReference> Decode(string id, out DateTime lastModified)
			{
				lastModified = DateTime.MinValue;
				if (string.IsNullOrEmpty(id))
					return null;
				string[] parts = id.Split(Separator);
				long ticks;
				if (!long.TryParse(parts[0], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out ticks))
					return null;
				// Stored in UTC; HTTP caching compares it with the local clock.
				lastModified = new DateTime(ticks, DateTimeKind.Utc).ToLocalTime();
				List<ResourceReference> result = new List<ResourceReference>();
				for (int i = 1; i < parts.Length; i++)
				{
					string part = parts[i];
					if (part.StartsWith("x:", StringComparison.Ordinal))
						continue;
					ResourceReference r = DynamicReference.Parse(part);
					if (r == null)
						r = EmbeddedReference.Parse(part);
					if (r == null)
						return null;
					result.Add(r);
				}
				return result;
			}
		}

		/// <summary>
		/// Content written by an IDynamicResourceProvider type under a name.
		/// </summary>
		public sealed class DynamicReference : ResourceReference
		{
			private readonly Type providerType;
			private readonly string name;
			private readonly string param;

			public DynamicReference(Type providerType, string name) : this(providerType, name, null)
			{
			}

			public DynamicReference(Type providerType, string name, string param)
			{
				this.providerType = providerType;
				this.name = name;
				this.param = param;
			}

			public override string Id
			{
				get { return string.Format("d:{0}:{1}:{2}", providerType.AssemblyQualifiedName.Replace(':', ';'), name, param); }
			}

			public override DateTime LastModified
			{
				get { return AssemblyDate(providerType.Assembly); }
			}

			public override void OutputContent(HttpContext context)
			{
				context.Response.ContentType = name.EndsWith("css", StringComparison.OrdinalIgnoreCase) ? "text/css" : "text/javascript";
				IDynamicResourceProvider provider = (IDynamicResourceProvider)Activator.CreateInstance(providerType, true);
				provider.OutputContent(context, name, param);
			}

			internal static ResourceReference Parse(string part)
			{
				if (!part.StartsWith("d:", StringComparison.Ordinal))
					return null;
				string[] fields = part.Substring(2).Split(':');
				if (fields.Length != 3)
					return null;
				Type type = Type.GetType(fields[0].Replace(';', ':'), false);
				if (type == null || !typeof(IDynamicResourceProvider).IsAssignableFrom(type))
					return null;
				return new DynamicReference(type, fields[1], fields[2].Length == 0 ? null : fields[2]);
			}
		}

		/// <summary>
		/// A resource embedded in an assembly.
		/// </summary>
		public sealed class EmbeddedReference : ResourceReference
		{
			private readonly Assembly assembly;
			private readonly string resourceName;
			private readonly string contentType;

			public EmbeddedReference(Assembly assembly, string resourceName, string contentType)
			{
				this.assembly = assembly;
				this.resourceName = resourceName;
				this.contentType = contentType;
			}

			public override string Id
			{
				get { return string.Format("r:{0}:{1}:{2}", assembly.GetName().Name, resourceName, contentType); }
			}

			public override DateTime LastModified
			{
				get { return AssemblyDate(assembly); }
			}

			public override void OutputContent(HttpContext context)
			{
				context.Response.ContentType = contentType;
				using (Stream stream = assembly.GetManifestResourceStream(resourceName))
				{
					if (stream == null)
						return;
					using (StreamReader reader = new StreamReader(stream))
						context.Response.Write(reader.ReadToEnd());
				}
			}

			internal static ResourceReference Parse(string part)
			{
				if (!part.StartsWith("r:", StringComparison.Ordinal))
					return null;
				string[] fields = part.Substring(2).Split(':');
				if (fields.Length != 3)
					return null;
				Assembly found = null;
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (a.GetName().Name == fields[0])
					{
						found = a;
						break;
					}
				}
				return found == null ? null : new EmbeddedReference(found, fields[1], fields[2]);
			}
		}

		/// <summary>
		/// The last write time of the assembly file, to whole seconds (HTTP dates carry no more).
		/// </summary>
		private static DateTime AssemblyDate(Assembly assembly)
		{
			try
			{
				DateTime t = File.GetLastWriteTimeUtc(assembly.Location);
				return new DateTime(t.Ticks - t.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
			}
			catch (Exception)
			{
				return DateTime.MinValue;
			}
		}
	}
}
