/*
 * Moves bytes between unmanaged memory and a Stream by staging them through a managed byte array,
 * because the Stream.Write and Stream.Read calls used here take arrays. The pointer-only Write and
 * ProperRead overloads request a staging buffer of min(65536, length) bytes and hand it to the
 * overload that takes a chunk buffer, which loops copying one chunk at a time. If that
 * caller-supplied buffer is empty, those overloads call back into the pointer-only form so that a
 * buffer gets rented. ProperRead stops early at end of stream and returns how many bytes it
 * actually filled.
 */
using System;
using System.IO;
using PaintDotNet.Diagnostics;
using PaintDotNet.IO;

namespace PaintDotNet.IO
{
    internal static class StreamExtensionsCore
    {
        /// <summary>
        /// Upper bound on the rented staging buffer; shorter data requests a buffer only as large
        /// as the data.
        /// </summary>
        private const int maxChunkSize = 65536;

        /// <summary>
        /// Writes length bytes starting at pbBuffer; a zero length returns before anything is
        /// rented.
        /// </summary>
        public static unsafe void Write(
            this Stream output, 
            byte* pbBuffer,
            long length)
        {
            Validate.Begin()
                .IsNotNull(pbBuffer, nameof(pbBuffer))
                .IsNotNegative(length, nameof(length))
                .Check();

            if (length == 0)
            {
                return;
            }

            // The cast cannot overflow because the minimum never exceeds 65536; the using disposes
            // the rental when the write finishes, including when it throws.
            using var chunkBuffer = ArrayUtil.Rent<byte>((int)Math.Min(maxChunkSize, length));
            output.Write(pbBuffer, length, chunkBuffer.Array!);
        }

        /// <summary>
        /// Writes in chunks the size of chunkBuffer, or of length if that is smaller; the caller
        /// keeps ownership of chunkBuffer, which is pinned only for the loop. Example: length
        /// 150000 with a 65536-byte buffer writes 65536, 65536 and then 18928 bytes.
        /// </summary>
        public static unsafe void Write(
            this Stream output,
            byte* pbBuffer,
            long length,
            byte[] chunkBuffer)
        {
            Validate.Begin()
                .IsNotNull(pbBuffer, nameof(pbBuffer))
                .IsNotNegative(length, nameof(length))
                .IsNotNull(chunkBuffer, nameof(chunkBuffer))
                .Check();

            if (length == 0)
            {
                return;
            }

            // An empty buffer could never make progress, so fall back to the overload that rents a
            // staging buffer.
            if (chunkBuffer.Length == 0)
            {
                output.Write(pbBuffer, length);
                return;
            }

            // Fits in int because it is no larger than chunkBuffer.Length.
            int localChunkSize = (int)Math.Min(chunkBuffer.Length, length);

            // Pinning gives BufferUtil.Copy a stable address for the managed array while the loop
            // runs.
            fixed (byte* pbChunkBuffer = chunkBuffer)
            {
                long bytesWritten = 0;

                while (bytesWritten < length)
                {
                    // compute size of this chunk
                    int chunkLength = (int)Math.Min(localChunkSize, checked(length - bytesWritten));

                    // copy to chunk buffer
                    BufferUtil.Copy(pbChunkBuffer, pbBuffer + bytesWritten, chunkLength);

                    // write chunk buffer to stream
                    output.Write(chunkBuffer, 0, chunkLength);

                    // go for next round trip
                    bytesWritten += chunkLength;
                }
            }
        }

        /// <summary>
        /// The error flag on Obsolete makes any call site fail to compile; the body caps the
        /// request at int.MaxValue, so the checked cast back to int cannot overflow and a longer
        /// read returns at most int.MaxValue bytes.
        /// </summary>
        [Obsolete("Use ProperRead() instead, as it returns a 64-bit integer and doesn't require multiple calls if length > int.MaxValue", true)]
        public static unsafe int Read(
            this Stream input,
            byte* pbBuffer,
            long length)
        {
            long length64 = Math.Min(length, int.MaxValue);
            return checked((int)input.ProperRead(pbBuffer, length64));
        }

        /// <summary>
        /// Reads up to length bytes into pbBuffer and returns the count read, which is below length
        /// only when the stream runs out; a zero length returns 0 without touching the stream.
        /// </summary>
        public static unsafe long ProperRead(
            this Stream input,
            byte* pbBuffer,
            long length)
        {
            Validate.Begin()
                .IsNotNull(pbBuffer, nameof(pbBuffer))
                .IsNotNegative(length, nameof(length))
                .Check();

            if (length == 0)
            {
                return 0;
            }

            // Same staging-buffer sizing as Write; the rental is disposed once the read returns.
            using var chunkBuffer = ArrayUtil.Rent<byte>((int)Math.Min(maxChunkSize, length));
            return input.ProperRead(pbBuffer, length, chunkBuffer.Array!);
        }

        /// <summary>
        /// Each Stream.Read may return fewer bytes than asked, so the loop advances by what was
        /// actually read rather than by chunkLength, and copies only that many bytes out of the
        /// chunk buffer.
        /// </summary>
        public static unsafe long ProperRead(
            this Stream input,
            byte* pbBuffer,
            long length,
            byte[] chunkBuffer)
        {
            Validate.Begin()
                .IsNotNull(pbBuffer, nameof(pbBuffer))
                .IsNotNegative(length, nameof(length))
                .IsNotNull(chunkBuffer, nameof(chunkBuffer))
                .Check();

            if (length == 0)
            {
                return 0;
            }

            // As in Write, an empty buffer falls back to the renting overload.
            if (chunkBuffer.Length == 0)
            {
                return input.ProperRead(pbBuffer, length);
            }

            int localChunkSize = (int)Math.Min(chunkBuffer.Length, length);
            long totalBytesRead = 0;

            fixed (byte* pbChunkBuffer = chunkBuffer)
            {
                long bytesRead = 0;

                while (bytesRead < length)
                {
                    // compute size of this chunk
                    int chunkLength = (int)Math.Min(localChunkSize, (length - bytesRead));

                    // read input to chunk buffer
                    int currentBytesRead = input.Read(chunkBuffer, 0, chunkLength);

                    // If nothing was read, bail out.
                    if (currentBytesRead == 0)
                    {
                        // A zero-byte read means end of stream, so the result can be less than
                        // length; without this break the loop would never finish.
                        break;
                    }

                    // copy from chunk buffer
                    BufferUtil.Copy(pbBuffer + bytesRead, pbChunkBuffer, currentBytesRead);

                    // keep track of how much we've read
                    totalBytesRead += currentBytesRead;

                    // go for next round trip
                    bytesRead += currentBytesRead;
                }
            }

            // totalBytesRead always equals bytesRead here; it is the number of bytes placed at
            // pbBuffer.
            return totalBytesRead;
        }
    }
}
