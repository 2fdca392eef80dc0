using System;
using System.IO;

namespace SysaVo.WebForms.Internal
{
	/// <summary>
	/// Lets an image encoder that asks for a seekable stream write to a forward-only one (an HTTP
	/// response): bytes appended at the end go straight through, and a copy kept in memory answers
	/// the encoder's seeks and reads. Rewriting bytes already passed on is not possible.
	/// </summary>
	internal sealed class ImageStreamAdapter : Stream
	{
		private readonly Stream target;
		private readonly MemoryStream copy;

		public ImageStreamAdapter(Stream target)
		{
			this.target = target;
			this.copy = new MemoryStream();
		}

		public override bool CanRead
		{
			get { return true; }
		}

		public override bool CanSeek
		{
			get { return true; }
		}

		public override bool CanWrite
		{
			get { return true; }
		}

		public override long Length
		{
			get { return copy.Length; }
		}

		public override long Position
		{
			get { return copy.Position; }
			set { copy.Position = value; }
		}

		public override void Flush()
		{
			target.Flush();
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			return copy.Read(buffer, offset, count);
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			return copy.Seek(offset, origin);
		}

		public override void SetLength(long value)
		{
			if (value < copy.Length)
				throw new NotSupportedException("The output cannot be shortened once written.");
			copy.SetLength(value);
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			long end = copy.Length;
			if (copy.Position < end)
			{
				// Bytes before the end were already sent; only an identical rewrite is allowed.
				int overlap = (int)Math.Min(count, end - copy.Position);
				byte[] sent = copy.GetBuffer();
				for (int i = 0; i < overlap; i++)
				{
					if (sent[copy.Position + i] != buffer[offset + i])
						throw new NotSupportedException("The output cannot be rewritten once written.");
				}
			}
			else if (copy.Position > end)
			{
				target.Write(new byte[copy.Position - end], 0, (int)(copy.Position - end));
			}
			long start = copy.Position;
			copy.Write(buffer, offset, count);
			if (copy.Position > end)
			{
				int fresh = (int)(copy.Position - Math.Max(start, end));
				target.Write(buffer, offset + count - fresh, fresh);
			}
		}
	}
}
