using System;
using System.Buffers.Binary;
using System.IO;

namespace PaintDotNet.IO
{
    /// <summary>
    /// Reads and writes 32-bit integers as four little-endian bytes, the length and count prefixes
    /// of the chunked streams, the command buffer and the pooled lists' deferred serialization.
    /// </summary>
    internal static class StreamExtensions
    {
        public static void WriteInt32(this Stream output, int value)
        {
            Span<byte> bytes = stackalloc byte[sizeof(int)];
            BinaryPrimitives.WriteInt32LittleEndian(bytes, value);
            output.Write(bytes);
        }

        public static void WriteUInt32(this Stream output, uint value)
        {
            Span<byte> bytes = stackalloc byte[sizeof(uint)];
            BinaryPrimitives.WriteUInt32LittleEndian(bytes, value);
            output.Write(bytes);
        }

        /// <summary>
        /// Null when the stream ends before four bytes could be read.
        /// </summary>
        public static int? TryReadInt32(this Stream input)
        {
            Span<byte> bytes = stackalloc byte[sizeof(int)];
            int read = input.ReadAtLeast(bytes, bytes.Length, throwOnEndOfStream: false);
            if (read < bytes.Length)
            {
                return null;
            }

            return BinaryPrimitives.ReadInt32LittleEndian(bytes);
        }

        /// <summary>
        /// Stream.Read that keeps reading until the count is read or the stream ends (older plugins
        /// read as if one call filled the buffer); returns the bytes read.
        /// </summary>
        public static int ProperRead(this Stream stream, byte[] buffer, int offset, int count)
        {
            return stream.ReadAtLeast(buffer.AsSpan(offset, count), count, throwOnEndOfStream: false);
        }
    }
}
