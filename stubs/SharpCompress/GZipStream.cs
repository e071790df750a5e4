// Stand-in for SharpCompress's old SharpCompress.Compressor.Deflate.GZipStream and
// SharpCompress.Compressor.CompressionMode (the served SharpCompress no longer has this
// namespace): hands on to System.IO.Compression.GZipStream.
using System.IO;

namespace SharpCompress.Compressor
{
	public enum CompressionMode
	{
		Decompress = System.IO.Compression.CompressionMode.Decompress
	}
}

namespace SharpCompress.Compressor.Deflate
{
	public class GZipStream : System.IO.Compression.GZipStream
	{
		public GZipStream(Stream stream, CompressionMode mode)
			: base(stream, (System.IO.Compression.CompressionMode)mode)
		{
		}
	}
}
