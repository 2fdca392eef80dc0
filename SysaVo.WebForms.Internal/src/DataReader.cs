using System.IO;
using System.Resources;

namespace SysaVo.WebForms.Internal
{
	/// <summary>
	/// The packed command table of a resource set: the "Commands" entry read through a
	/// BinaryReader, next to the resource set that holds the command texts.
	/// </summary>
	public struct DataReader
	{
		private ResourceSet resources;
		private MemoryStream stream;
		private BinaryReader reader;

		/// <summary>
		/// A reader over a table already opened by the caller (the chart keeps the three parts itself).
		/// </summary>
		public DataReader(ResourceSet resources, MemoryStream stream, BinaryReader reader)
		{
			this.resources = resources;
			this.stream = stream;
			this.reader = reader;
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
	}
}
