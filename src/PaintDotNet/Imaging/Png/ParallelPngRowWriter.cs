/*
 * Produces PNG image data without libpng. Each row is optionally byte-swapped, filtered and added
 * to an 8-row buffer, and each full buffer is deflate-compressed on a worker task. Write tasks are
 * chained so compressed blocks reach the stream as IDAT chunks in row order, even though
 * compression runs in parallel; the first block is preceded by the 2-byte zlib header. Finish
 * flushes any partial buffer and waits for the last write. It then closes the stream with an empty
 * final block and the Adler-32 of all filtered bytes, and writes IEND. Rows must arrive top to
 * bottom, and Finish must come last.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Native.LibPng;
using PaintDotNet.Threading;
using System;
using System.Buffers;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace PaintDotNet.Imaging.Png;

internal sealed class ParallelPngRowWriter : PngRowWriter
{
    /// <summary>
    /// Rows per compression job. A 100-row image gives 12 full jobs plus a 4-row remainder that
    /// Finish flushes.
    /// </summary>
    private const int chunkHeight = 8;

    /// <summary>
    /// Upper bound on the data length of each IDAT chunk written for a compressed block.
    /// </summary>
    private const int IdatChunkSize = 64 * 1024;

    private readonly Stream stream;
    private readonly ZLibCompressionOptions compressionOptions;
    private readonly int filteredRowWidth;
    private readonly int rowByteWidth;
    private readonly int bytesPerPixel;
    private readonly LibPngFilter filter;

    /// <summary>
    /// Holds up to chunkHeight filtered rows, each starting with its filter-type byte.
    /// </summary>
    private readonly byte[] rowBuffer;

    /// <summary>
    /// The unfiltered previous row, which the filters use as the row above.
    /// </summary>
    private readonly byte[] priorRowBuffer;

    /// <summary>
    /// Exists only when the bytes of 16-bit samples must be swapped.
    /// </summary>
    private readonly byte[]? swappedRowBuffer;

    /// <summary>
    /// Guards headerWritten and the lastWriteTask chain in FlushRows.
    /// </summary>
    private readonly CriticalSection sync = new Win32CriticalSection();
    private bool headerWritten;

    private bool hasPriorRow;
    private int bufferedRows;

    /// <summary>
    /// Tail of the write chain; each new write waits on it.
    /// </summary>
    private Task lastWriteTask;

    internal ParallelPngRowWriter(
        Stream stream,
        int rowByteWidth,
        int bytesPerPixel,
        bool swap16,
        LibPngFilter filter,
        ZLibCompressionStrategy compressionStrategy,
        int compressionLevel)
    {
        this.stream = stream;
        this.compressionOptions = new ZLibCompressionOptions
        {
            CompressionStrategy = compressionStrategy,
            CompressionLevel = compressionLevel
        };

        // A filtered row is one filter-type byte followed by the row data. For example, a 400-byte
        // row takes 401 bytes, so the 8-row buffer holds 3,208 bytes.
        this.filteredRowWidth = 1 + rowByteWidth;

        this.rowByteWidth = rowByteWidth;
        this.bytesPerPixel = bytesPerPixel;
        this.filter = filter;

        this.rowBuffer = new byte[chunkHeight * this.filteredRowWidth];
        this.priorRowBuffer = new byte[rowByteWidth];
        this.swappedRowBuffer = swap16 ? new byte[rowByteWidth] : null;

        this.lastWriteTask = Task.CompletedTask;
    }

    /// <summary>
    /// Running Adler-32 over every filtered byte in row order; its value closes the zlib stream in
    /// Finish.
    /// </summary>
    private readonly Adler32 adler = new();

    public override void WriteRow(ReadOnlySpan<byte> row)
    {
        if (row.Length != this.rowByteWidth)
        {
            throw new ArgumentException($"{nameof(row)}.Length={row.Length}, but {this.rowByteWidth} is required", nameof(row));
        }

        // PNG stores 16-bit samples most significant byte first. The two bytes of each 16-bit
        // value are therefore swapped into a scratch buffer, and filtering reads from there.
        if (this.swappedRowBuffer is not null)
        {
            var destSpan = this.swappedRowBuffer.AsSpan(0, this.rowByteWidth);
            BinaryPrimitives.ReverseEndianness(
                MemoryMarshal.Cast<byte, ushort>(row),
                MemoryMarshal.Cast<byte, ushort>(destSpan));
            row = destSpan;
        }

        var destination = this.rowBuffer.AsSpan(this.bufferedRows * this.filteredRowWidth, this.filteredRowWidth);
        // The first row has no row above, so it gets an empty prior span.
        var prior = this.hasPriorRow ? this.priorRowBuffer.AsSpan(0, this.rowByteWidth) : [];

        using (var _ = Systrace.BeginEvent("filter"))
        {
            // Adaptive picks a filter per row; any other value applies that one filter to every
            // row.
            if (this.filter == LibPngFilter.Adaptive)
            {
                PngRowFilter.ChooseAndApplyBestFilter(row, prior, this.bytesPerPixel, destination);
            }
            else
            {
                PngRowFilter.ApplyFilter(this.filter, row, prior, this.bytesPerPixel, destination);
            }
        }

        this.adler.Append(destination);
        // Keeps the swapped but unfiltered row, because the filters compare against the raw bytes
        // of the row above.
        row.CopyTo(this.priorRowBuffer);

        this.hasPriorRow = true;
        ++this.bufferedRows;

        if (this.bufferedRows == chunkHeight)
        {
            FlushRows();
        }
    }

    public override void Finish()
    {
        using var _ = Systrace.BeginEvent("ParallelPngRowWriter::Finish");

        // A final partial group, such as 4 rows, is compressed like a full one.
        if (this.bufferedRows > 0)
        {
            FlushRows();
        }

        // waiting for the tail end of the write tasks
        lastWriteTask.Wait();

        // final empty stored block, followed by the 4-byte Adler-32
        Span<byte> adler32Bytes = stackalloc byte[9];

        int adler32BytesCounter = 0;

        // BFINAL=1, BTYPE=00 (stored), LEN=0, NLEN=0xFFFF
        adler32Bytes[adler32BytesCounter++] = 0x01;
        adler32Bytes[adler32BytesCounter++] = 0x00;
        adler32Bytes[adler32BytesCounter++] = 0x00;
        adler32Bytes[adler32BytesCounter++] = 0xff;
        adler32Bytes[adler32BytesCounter++] = 0xff;

        // The Adler-32 follows the empty block in big-endian order, filling bytes 5 to 8 of the
        // 9-byte buffer.
        var adlerHash = this.adler.GetCurrentHashAsUInt32();
        BinaryPrimitives.WriteUInt32BigEndian(adler32Bytes[adler32BytesCounter..], adlerHash);

        // Written only after lastWriteTask completes, so this tail lands after every compressed
        // block.
        PngChunkWriter.WriteIdatChunk(this.stream, adler32Bytes);

        PngChunkWriter.WriteIendChunk(this.stream);
    }

    private void FlushRows()
    {
        using var _ = Systrace.BeginEvent("ParallelPngRowWriter::FlushRows");

        // Copies the buffered rows into a rented array that the compress task owns and disposes.
        // This lets rowBuffer be refilled at once while compression runs.
        int count = this.bufferedRows * this.filteredRowWidth;
        var chunk = this.rowBuffer.AsSpan(0, count).ToRentedArray(allowSmallBuffers: true);
        this.bufferedRows = 0;
        bool writeHeader;

        using (Systrace.BeginEvent("sync"))
        lock (this.sync)
        {
            // Only the first flush writes the zlib header. The flag is read and set under the
            // lock, so exactly one write carries it.
            writeHeader = !this.headerWritten;
            this.headerWritten = true;

            var currentLastWriteTask = this.lastWriteTask;

            RentedArray<byte> compressed = default;

            // Created unstarted so the write continuation can be attached before it runs.
            var compressTask = new Task(() =>
            {
                compressed = CompressChunk(chunk, this.compressionOptions);
                chunk.Dispose();
            });

            // Each write waits on both its own compression and the previous write. Block 3 may
            // finish compressing before block 2, yet its write still waits for block 2's write.
            Task[] wrapTasks = [compressTask, currentLastWriteTask];

            var writeTask = Task.WhenAll(wrapTasks)
                .ContinueWith(
                    antecedent =>
                    {
                        // we need to propagate exceptions
                        antecedent.GetAwaiter().GetResult();

                        // zlib header defined by RFC 1950
                        if (writeHeader)
                        {
                            byte flg = GetZlibFlgByte(compressionOptions.CompressionLevel);

                            // zlib header, 2 bytes
                            byte[] header =
                            [
                                // CMF: deflate with a 32 KiB window
                                0x78,

                                // FLG: compression level hint and check bits
                                flg
                            ];

                            PngChunkWriter.WriteIdatChunk(this.stream, header);
                        }

                        // Splits a block into IDAT chunks of at most 64 KiB; a 150,000-byte block
                        // becomes 65,536, 65,536 and 18,928 bytes. An empty block writes no chunk.
                        for (int chunkStart = 0; chunkStart < compressed.Length; chunkStart += IdatChunkSize)
                        {
                            int chunkLength = Math.Min(IdatChunkSize, compressed.Length - chunkStart);
                            PngChunkWriter.WriteIdatChunk(this.stream, compressed.Span.Slice(chunkStart, chunkLength));
                        }

                        compressed.Dispose();
                    },
                    TaskScheduler.Default);

            // Set under the lock before the compress task starts, so the next flush chains onto
            // this write.
            this.lastWriteTask = writeTask;

            compressTask.Start();
        }
    }

    /// <summary>
    /// Compresses one group of filtered rows with its own encoder, marked as not final and followed
    /// by a flush. The final block comes only from Finish. Returns a rented array trimmed to the
    /// bytes produced, which the caller disposes.
    /// </summary>
    internal static RentedArray<byte> CompressChunk(ReadOnlySpan<byte> chunk, ZLibCompressionOptions compressionOptions)
    {
        using var sink = new DeflateEncoder(compressionOptions);

        // Sized to the encoder's worst-case length for this input; the checked cast throws if that
        // exceeds int.
        var output = new RentedArray<byte>(
            checked((int)DeflateEncoder.GetMaxCompressedLength(chunk.Length)),
            allowSmallBuffers: true);

        var completeStatus = sink.Compress(
                                chunk,
                                output.Span,
                                out int bytesConsumed,
                                out int bytesWritten,
                                isFinalBlock: false);

        // The whole group must be consumed in one call; anything else is treated as an internal
        // error.
        if (completeStatus != OperationStatus.Done || bytesConsumed != chunk.Length)
        {
            throw new InternalErrorException($"{nameof(DeflateEncoder)}.{nameof(DeflateEncoder.Compress)} returned {completeStatus} after consuming {bytesConsumed} of {chunk.Length} bytes");
        }

        int totalBytesWritten = bytesWritten;

        OperationStatus flushStatus;

        // Flush may need more room than the first estimate left. On DestinationTooSmall the array
        // grows by 256 bytes, and the flush continues into the unused tail.
        for (; ; )
        {
            var destination = output.Span.Slice(totalBytesWritten);
            flushStatus = sink.Flush(destination, out bytesWritten);
            totalBytesWritten += bytesWritten;

            if (flushStatus == OperationStatus.Done)
            {
                break;
            }
            else if (flushStatus == OperationStatus.DestinationTooSmall)
            {
                output.Resize(output.Length + 256, allowSmallBuffers: true);
            }
            else
            {
                throw new InternalErrorException($"{nameof(DeflateEncoder)}.{nameof(DeflateEncoder.Flush)} returned {flushStatus}");
            }
        }

        // Trims the reported length to the bytes actually produced.
        output.Length = totalBytesWritten;
        return output;
    }

    /// <summary>
    /// Maps the compression level to the FLG byte. Levels are grouped as 0–1, 2–5, 6 and 7–9, and
    /// anything outside 0–9 throws.
    /// </summary>
    private static byte GetZlibFlgByte(int level)
    {
        // zlib FLG byte as defined by RFC 1950
        return level switch
        {
            0 or 1 => 0x01,
            2 or 3 or 4 or 5 => 0x5e,
            6 => 0x9c,
            7 or 8 or 9 => 0xda,
            _ => throw new ArgumentOutOfRangeException(nameof(level))
        };
    }
}
