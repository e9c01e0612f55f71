using System;
using System.Buffers;
using System.IO;
using System.IO.Compression;

namespace PaintDotNet.Imaging.Png;

/// <summary>
/// Raw deflate (RFC 1951, no zlib header or trailer) compressor over a caller's buffers, built on
/// the runtime's DeflateStream. Compress takes all input; output that does not fit the destination
/// is kept and handed out by the next Flush. Flush does a sync flush, so the output so far ends on
/// a byte boundary and is not final (segments from several encoders can be joined); only
/// isFinalBlock closes the stream with a final block.
/// </summary>
internal sealed class DeflateEncoder
    : IDisposable
{
    private MemoryStream? output;
    private DeflateStream? deflateStream;
    private int outputReadPosition;
    private bool finished;

    public DeflateEncoder(ZLibCompressionOptions compressionOptions)
    {
        ArgumentNullException.ThrowIfNull(compressionOptions);

        this.output = new MemoryStream();
        this.deflateStream = new DeflateStream(this.output, compressionOptions, leaveOpen: true);
    }

    /// <summary>
    /// Upper bound of the compressed size of inputLength bytes (zlib's deflateBound without the
    /// zlib wrapper), plus room for the sync-flush marker.
    /// </summary>
    public static long GetMaxCompressedLength(long inputLength)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(inputLength);
        return inputLength + (inputLength >> 12) + (inputLength >> 14) + (inputLength >> 25) + 7 + 5;
    }

    public OperationStatus Compress(
        ReadOnlySpan<byte> source,
        Span<byte> destination,
        out int bytesConsumed,
        out int bytesWritten,
        bool isFinalBlock)
    {
        ObjectDisposedException.ThrowIf(this.deflateStream is null, this);
        if (this.finished)
        {
            throw new InvalidOperationException("The final block has already been written.");
        }

        this.deflateStream.Write(source);
        bytesConsumed = source.Length;

        if (isFinalBlock)
        {
            // Disposing the stream writes the final block into the output buffer.
            this.deflateStream.Dispose();
            this.finished = true;
        }

        return Drain(destination, out bytesWritten);
    }

    public OperationStatus Flush(Span<byte> destination, out int bytesWritten)
    {
        ObjectDisposedException.ThrowIf(this.output is null, this);

        if (!this.finished)
        {
            this.deflateStream!.Flush();
        }

        return Drain(destination, out bytesWritten);
    }

    private OperationStatus Drain(Span<byte> destination, out int bytesWritten)
    {
        ReadOnlySpan<byte> pending = this.output!.GetBuffer().AsSpan(this.outputReadPosition, (int)this.output.Length - this.outputReadPosition);
        int count = Math.Min(pending.Length, destination.Length);
        pending.Slice(0, count).CopyTo(destination);
        this.outputReadPosition += count;
        bytesWritten = count;

        if (this.outputReadPosition < this.output.Length)
        {
            return OperationStatus.DestinationTooSmall;
        }

        // Everything was handed out, so the buffer can be reused.
        this.output.SetLength(0);
        this.outputReadPosition = 0;
        return OperationStatus.Done;
    }

    public void Dispose()
    {
        // An unfinished stream's closing block goes to the output buffer, which is dropped here.
        this.deflateStream?.Dispose();
        this.deflateStream = null;
        this.output?.Dispose();
        this.output = null;
    }
}
