/*
 * Implements IChunkedCodec by gzip-compressing each chunk at the configured level and
 * decompressing it back to its known length.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace PaintDotNet.IO;

internal sealed class GZipChunkedCodec
    : IChunkedCodec
{
    private readonly CompressionLevel compressionLevel;

    public GZipChunkedCodec(CompressionLevel compressionLevel)
    {
        this.compressionLevel = compressionLevel;
    }

    public void Encode(ReadOnlySpan<byte> source, ArrayPoolBuffer<byte> target)
    {
        // Room is the larger of 110% of the input and input plus 256. For example, 1000 bytes gets
        // 1256, and 100000 gets 110000.
        int targetCapacity = int.Max(checked((int)(source.Length * 11L / 10L)), source.Length + 256);
        target.SetRequestedLength(targetCapacity, maintainContents: false);

        // A MemoryStream over an existing array cannot grow, so output beyond this room throws
        // instead of reallocating.
        using (var targetStream = new MemoryStream(target.Array, 0, target.Array.Length, writable: true))
        {
            using (var gzipStream = new GZipStream(targetStream, this.compressionLevel, leaveOpen: true))
            {
                gzipStream.Write(source);
            }

            // Disposing gzipStream flushed its trailer, and leaveOpen kept targetStream usable, so
            // Position is the compressed size.
            target.SetRequestedLength(checked((int)targetStream.Position), maintainContents: true);
        }
    }

    public unsafe void Decode(ReadOnlySpan<byte> source, ArrayPoolBuffer<byte> target)
    {
        fixed (byte* pSource = &source.GetPinnableReference())
        {
            using (var sourceStream = new UnmanagedMemoryStream(pSource, source.Length))
            {
                using (var gzipStream = new GZipStream(sourceStream, CompressionMode.Decompress, leaveOpen: true))
                {
                    // Target's length must already be the decoded size; a shorter stream throws
                    // EndOfStreamException.
                    gzipStream.ReadExactly(target.Array, 0, target.RequestedLength);
                }
            }
        }
    }
}
