using System;
using System.Buffers.Binary;
using System.IO;

namespace PaintDotNet.IO
{
    /// <summary>
    /// Reads that give null (or false) instead of throwing when the stream ends first; numbers are
    /// read as little-endian bytes, like the stream extensions' TryReadInt32.
    /// </summary>
    internal static class StreamTryReadExtensions
    {
        public static byte? TryReadByte(this Stream input)
        {
            int value = input.ReadByte();
            return value < 0 ? null : (byte)value;
        }

        public static ushort? TryReadUInt16(this Stream input)
        {
            Span<byte> bytes = stackalloc byte[sizeof(ushort)];
            int read = input.ReadAtLeast(bytes, bytes.Length, throwOnEndOfStream: false);
            if (read < bytes.Length)
            {
                return null;
            }

            return BinaryPrimitives.ReadUInt16LittleEndian(bytes);
        }

        public static uint? TryReadUInt32(this Stream input)
        {
            Span<byte> bytes = stackalloc byte[sizeof(uint)];
            int read = input.ReadAtLeast(bytes, bytes.Length, throwOnEndOfStream: false);
            if (read < bytes.Length)
            {
                return null;
            }

            return BinaryPrimitives.ReadUInt32LittleEndian(bytes);
        }

        /// <summary>
        /// Reads as many bytes as <paramref name="expected"/> holds and compares them pairwise with
        /// <paramref name="comparer"/>; false when the stream ends first or a pair differs. The bytes
        /// are consumed either way.
        /// </summary>
        public static bool AreNextBytesEqualTo(this Stream input, ReadOnlySpan<byte> expected, Func<byte, byte, bool> comparer)
        {
            byte[] actual = new byte[expected.Length];
            int read = input.ReadAtLeast(actual, actual.Length, throwOnEndOfStream: false);
            if (read < actual.Length)
            {
                return false;
            }

            for (int i = 0; i < actual.Length; ++i)
            {
                if (!comparer(actual[i], expected[i]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
