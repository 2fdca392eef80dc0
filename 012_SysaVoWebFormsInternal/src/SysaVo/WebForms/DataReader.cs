using System;
using System.IO;
using System.Resources;

namespace SysaVo.WebForms.Internal
{
	/// <summary>
	/// The packed command table of a resource set: the "Commands" entry (bytes, or base64 text)
	/// read through a BinaryReader, next to the resource set that holds the command texts.
	/// </summary>
	public struct DataReader
	{
		private ResourceSet resources;
		private MemoryStream stream;
		private BinaryReader reader;

		public DataReader(ResourceSet resources)
		{
			this.resources = resources;
			object data = resources.GetObject("Commands");
			string text = data as string;
			byte[] bytes = text != null ? Convert.FromBase64String(text) : (byte[])data;
			stream = new MemoryStream(bytes, false);
			reader = new BinaryReader(stream);
		}

		/// <summary>
		/// A reader over a table already opened by the caller (the chart keeps the three parts itself).
		/// </summary>
		public DataReader(ResourceSet resources, MemoryStream stream, BinaryReader reader)
		{
			this.resources = resources;
			this.stream = stream;
			this.reader = reader;
		}

		public bool IsOpen
		{
			get { return reader != null; }
		}

		public BinaryReader GetReader()
		{
			return reader;
		}

		public ResourceSet GetResources()
		{
			return resources;
		}

		public Stream GetStream()
		{
			return stream;
		}

		public void Close()
		{
			if (reader != null)
			{
				reader.Close();
				reader = null;
				stream = null;
			}
		}
	}
}
