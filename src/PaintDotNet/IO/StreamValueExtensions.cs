using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.IO
{
    /// <summary>
    /// Reads and writes a plain struct (a file header, say) as its in-memory bytes at the stream's
    /// position.
    /// </summary>
    internal static class StreamValueExtensions
    {
        /// <summary>
        /// Reads sizeof(T) bytes into value. Returns false, with value holding whatever was read,
        /// when the stream ends first.
        /// </summary>
        public static bool TryReadValue<T>(this Stream stream, ref T value)
            where T : unmanaged
        {
            Span<byte> bytes = MemoryMarshal.AsBytes(new Span<T>(ref value));
            int total = 0;
            while (total < bytes.Length)
            {
                int read = stream.Read(bytes.Slice(total));
                if (read <= 0)
                {
                    return false;
                }

                total += read;
            }

            return true;
        }

        public static void WriteValue<T>(this Stream stream, T value)
            where T : unmanaged
        {
            stream.Write(MemoryMarshal.AsBytes(new ReadOnlySpan<T>(in value)));
        }
    }

    /// <summary>
    /// The out form of TryReadValue (a class of its own: the ref and out forms cannot be overloads
    /// of one class).
    /// </summary>
    internal static class StreamValueOutExtensions
    {
        /// <summary>
        /// Reads sizeof(T) bytes into a new value; false when the stream ends first.
        /// </summary>
        public static bool TryReadValue<T>(this Stream stream, out T value)
            where T : unmanaged
        {
            value = default;
            return stream.TryReadValue(ref value);
        }
    }
}
