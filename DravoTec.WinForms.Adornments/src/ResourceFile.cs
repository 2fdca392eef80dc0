using System;
using System.Globalization;
using System.IO;
using System.Resources;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// The resources of a skin, kept in a .resources set: with a prefix, the set embedded in this
	/// assembly as &lt;namespace&gt;.&lt;prefix&gt;&lt;name&gt;.resources; without one, the
	/// .resources file of that name.
	/// </summary>
	internal sealed class ResourceFile : IResourceProvider, IDisposable
	{
		private ResourceSet resources;
		private string[] lines;
		private int line;

		public ResourceFile(string prefix, string name)
		{
			if (prefix == null)
			{
				this.resources = new ResourceSet(name);
			}
			else
			{
				Stream stream = typeof(ResourceFile).Assembly.GetManifestResourceStream(typeof(ResourceFile).Namespace + "." + prefix + name + ".resources");
				// A set that is not embedded leaves the provider empty: no key opens.
				if (stream != null)
					this.resources = new ResourceSet(stream);
			}
		}

		public string LoadText(string folder, string name, string extension, ResourceKind kind)
		{
			string key = folder + name + extension;
			if (this.resources == null || this.resources.GetObject(key) == null)
				return null;
			return key;
		}

		public bool OpenKey(string name)
		{
			if (this.resources == null || name == null)
				return false;
			string text = this.resources.GetObject(name) as string;
			if (text == null)
				return false;
			this.lines = text.Split('\n');
			this.line = 0;
			return true;
		}

		public void CloseKey()
		{
			this.lines = null;
		}

		public string ReadString()
		{
			return this.lines[this.line++].TrimEnd('\r');
		}

		public int ReadInt32()
		{
			return int.Parse(ReadString().Trim(), CultureInfo.InvariantCulture);
		}

		public int InstanceCreate()
		{
			return ReadInt32();
		}

		public object GetObject(string name)
		{
			if (this.resources == null)
				return null;
			return this.resources.GetObject(name);
		}

		public void Dispose()
		{
			if (this.resources != null)
			{
				this.resources.Dispose();
				this.resources = null;
			}
		}
	}
}
