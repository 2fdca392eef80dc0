/*
 * Holds an output writer, a stream and a content URL together; all three are set only by the
 * constructor, because every setter is private.
 */
using System;
using System.IO;

namespace SysaVo.WebForms.Internal
{
	[CLSCompliant(false)]
	public sealed class EnhancerInfo
	{
		private IOutputWriter outputWriter;
		private Stream stream;
		private string imageUrl;

		public IOutputWriter OutputWriter {
			get {
				return outputWriter;
			}
			private set {
				outputWriter = value;
			}
		}

		public Stream Stream {
			get {
				return stream;
			}
			private set {
				stream = value;
			}
		}

		/// <summary>
		/// ContentUrl reads and writes the imageUrl field, so both names refer to the same value.
		/// </summary>
		public string ContentUrl {
			get {
				return imageUrl;
			}
			private set {
				imageUrl = value;
			}
		}

		public EnhancerInfo(IOutputWriter writer, Stream stream, string contentUrl)
		{
			OutputWriter = writer;
			Stream = stream;
			ContentUrl = contentUrl;
		}
	}
}
