/*
 * Presents a series of length-prefixed, separately encoded chunks from an underlying stream as a
 * forward-only readable stream. Each chunk holds its decoded length, its encoded length and the
 * encoded bytes, and the IChunkedCodec turns the encoded bytes into the decoded chunk. Read serves
 * bytes from the current decoded chunk. When that chunk is used up, Read takes the next one from a
 * queue of background tasks, which PrefetchNextChunk keeps topped up to maxPrefetchQueueDepth.
 * Reads of the underlying stream are chained one after another through lastReadTask, so chunks
 * arrive in stream order. Decoding runs in a separate continuation and may overlap later reads.
 * Shared state is guarded by sync, and streamSync guards the underlying stream itself.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Threading;
using System;
using System.Diagnostics.Contracts;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PaintDotNet.IO;

internal sealed class ChunkedReadStream
    : Stream
{
    /// <summary>
    /// Set to null when Dispose frees it, unless leaveOpen is set.
    /// </summary>
    private Stream? stream;
    private readonly bool leaveOpen;
    private readonly IChunkedCodec codec;

    private readonly Lock sync = new();
    /// <summary>
    /// Held around each access to the underlying stream from the read continuations, which run
    /// outside sync.
    /// </summary>
    private CriticalSection streamSync = new Win32CriticalSection();

    /// <summary>
    /// The decoded chunk now being served, with bufferPos as the next byte to hand out. It starts
    /// with length 0, so bufferPos equals its length and the first Read fetches a chunk.
    /// </summary>
    private ArrayPoolBuffer<byte> buffer = ArrayUtil.Rent<byte>(0);
    private int bufferPos;

    /// <summary>
    /// Tail of the chain of read tasks; each new read continues from it, so the underlying stream
    /// is read one chunk at a time and in order.
    /// </summary>
    private Task<bool> lastReadTask;
    /// <summary>
    /// Decoded-chunk tasks in stream order; a null result marks the end.
    /// </summary>
    private Deque<Task<ArrayPoolBuffer<byte>?>> nextChunkTaskQueue = new();
    /// <summary>
    /// A value of 0 or less leaves the queue empty between reads, so TryGetNextChunkWhileLocked
    /// prefetches one chunk on demand.
    /// </summary>
    private readonly int maxPrefetchQueueDepth;

    public ChunkedReadStream(
        Stream stream,
        bool leaveOpen,
        IChunkedCodec codec,
        int maxPrefetchQueueDepth)
    {
        Validate.Begin().IsNotNull(stream).IsNotNull(codec).Check();

        this.stream = Validate.IsNotNull(stream, nameof(stream));
        this.leaveOpen = leaveOpen;
        this.codec = codec;

        // The chain starts with a completed true result, so the first read continuation goes ahead
        // and reads.
        var tcs = new TaskCompletionSource<bool>();
        tcs.SetResult(true);
        this.lastReadTask = tcs.Task;

        this.maxPrefetchQueueDepth = maxPrefetchQueueDepth;
    }

    protected override void Dispose(bool disposing)
    {
        using var systolog = Systrace.BeginEvent(disposing ? nameof(ChunkedReadStream) + "::" + nameof(Dispose) : nameof(ChunkedReadStream) + "::" + nameof(Finalize));

        using (Systrace.BeginEvent("sync"))
        using (sync.EnterScope())
        {
            // Waiting on each queued chunk task also waits for the read it depends on, so no
            // continuation is still using the stream or buffers when they are freed below.
            while (nextChunkTaskQueue.Any())
            {
                var outstandingNextChunkTask = nextChunkTaskQueue.Dequeue();
                using (Systrace.BeginEvent("nextChunkTask.Wait"))
                {
                    // WaitAny returns without rethrowing a faulted task's exception, so a failed
                    // read does not throw out of Dispose.
                    Task.WaitAny(outstandingNextChunkTask); // go ahead and let it complete
                }
            }

            if (!this.leaveOpen)
            {
                DisposableUtil.Free(ref this.stream);
            }

            DisposableUtil.Free(ref this.buffer, disposing);
        }

        DisposableUtil.Free(ref this.streamSync, disposing);

        base.Dispose(disposing);
    }

    public override bool CanRead => true;

    public override bool CanSeek => false;

    public override bool CanWrite => false;

    public override long Length => throw new NotSupportedException();

    public override long Position
    {
        get => throw new NotSupportedException();

        set => throw new NotSupportedException();
    }

    public override void Flush()
    {
        // we don't buffer a write-side so there's nothing to do
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        return Read(buffer.AsSpan(offset, count));
    }

    public override int Read(Span<byte> buffer)
    {
        using var systolog = Systrace.BeginEvent(nameof(ChunkedReadStream) + "::" + nameof(Read));

        return ReadImpl(buffer);
    }

    private int ReadImpl(Span<byte> buffer)
    {
        // The same thread enters sync again in EnsureFullPrefetchQueue and PrefetchNextChunkImpl,
        // which relies on Lock allowing re-entry by its owner.
        using (Systrace.BeginEvent("sync"))
        using (sync.EnterScope())
        using (Systrace.BeginEvent("sync"))
        {
            // ref: https://learn.microsoft.com/en-us/dotnet/api/system.io.stream.read
            //
            // "...an implementation is free to return fewer bytes than requested even
            // if the end of the stream has not been reached."
            //
            // Detecting "the end of the stream" may therefore require successive calls.
            EnsureFullPrefetchQueue();

            // The current chunk is used up, or none is loaded yet, so the next one is swapped in.
            if (bufferPos == this.buffer.RequestedLength)
            {
                if (!TryGetNextChunkWhileLocked())
                {
                    return 0; // end of stream
                }
            }

            // A read never crosses a chunk boundary. With a 100-byte chunk at bufferPos 90 and a
            // 32-byte request, 10 bytes are copied, and the next call moves on to the next chunk.
            int bufferBytesRemaining = this.buffer.RequestedLength - bufferPos;
            int countToCopy = Math.Min(buffer.Length, bufferBytesRemaining);
            Span<byte> bufferSpan = this.buffer.AsSpan();
            bufferSpan
                .Slice(bufferPos, countToCopy)
                .CopyTo(buffer[..countToCopy]);
            bufferPos += countToCopy;
            return countToCopy;
        }
    }

    private bool TryGetNextChunkWhileLocked()
    {
        using var timer = Systrace.BeginEvent(nameof(TryGetNextChunkWhileLocked));

        // This covers a queue depth of 0 or less, where nothing was prefetched.
        if (!nextChunkTaskQueue.Any())
        {
            PrefetchNextChunk();
        }

        var nextChunkTask = nextChunkTaskQueue.Dequeue();

        ArrayPoolBuffer<byte>? newChunkBuffer;
        using (Systrace.BeginEvent("nextChunkAsync.Result"))
        {
            // Blocks until that chunk has been read and decoded.
            newChunkBuffer = nextChunkTask.Result;
        }

        // Null comes from the end marker or from running out of input; a faulted read throws above.
        // Once a read yields false or faults, every later chained read yields false, so later calls
        // keep returning 0.
        if (newChunkBuffer is null)
        {
            // EOS; we've consumed the stream
            return false;
        }

        // The new chunk now owns its array, and the old one is disposed.
        this.buffer.Dispose();
        this.buffer = newChunkBuffer;
        this.bufferPos = 0;
        return true;
    }

    private void EnsureFullPrefetchQueue()
    {
        using (Systrace.BeginEvent(nameof(EnsureFullPrefetchQueue)))
        using (Systrace.BeginEvent("sync"))
        using (sync.EnterScope())
        {
            // Each pass appends one chunk task without waiting for any of them.
            while (nextChunkTaskQueue.Count < this.maxPrefetchQueueDepth)
            {
                PrefetchNextChunk();
            }
        }
    }

    private void PrefetchNextChunk()
    {
        using var systrace = Systrace.BeginEvent(nameof(PrefetchNextChunk));

        PrefetchNextChunkImpl();
    }

    private void PrefetchNextChunkImpl()
    {
        // Each chunk gets its own pair of buffers, captured by the two continuations;
        // TryReadNextChunkImpl sizes them.
        var encodedChunkBuffer = ArrayUtil.Rent<byte>(0);
        var decodedChunkBuffer = ArrayUtil.Rent<byte>(0);

        using (Systrace.BeginEvent("sync"))
        using (sync.EnterScope())
        using (Systrace.BeginEvent("sync"))
        {
            var newReadTask = lastReadTask.ContinueWith(task =>
            {
                using var systolog = Systrace.BeginEvent("newReadTask");

                using (Systrace.BeginEvent("task.Result"))
                {
                    // IsFaulted is checked first because reading Result of a faulted task would
                    // throw.
                    if (task.IsFaulted || !task.Result)
                    {
                        return false;
                    }
                }

                // This runs only after the previous read task has finished, so chunks are read
                // back to back in stream order.
                return TryReadNextChunk(this.stream!, this.streamSync, encodedChunkBuffer, decodedChunkBuffer);
            });

            // The next prefetch chains onto this read.
            this.lastReadTask = newReadTask;

            // Decoding continues from the read task but is not part of the read chain, so the next
            // chunk's read can proceed while this one decodes.
            var newChunkTask = newReadTask.ContinueWith<ArrayPoolBuffer<byte>?>(readTask =>
            {
                using var systrace = Systrace.BeginEvent("readTask");

                using (Systrace.BeginEvent("readTask.Result"))
                {
                    // GetResult rethrows the read's own exception rather than an
                    // AggregateException, so the chunk task faults with it.
                    if (!readTask.GetAwaiter().GetResult())
                    {
                        return null;
                    }
                }

                using (Systrace.BeginEvent("decode"))
                {
                    // TryReadNextChunkImpl has already sized decodedChunkBuffer to the chunk's
                    // decoded length.
                    this.codec.Decode(encodedChunkBuffer.AsSpan(), decodedChunkBuffer);
                }

                // The encoded bytes are no longer needed. The decoded buffer passes to whoever
                // takes the task's result.
                encodedChunkBuffer.Dispose();
                return decodedChunkBuffer;
            });

            nextChunkTaskQueue.Enqueue(newChunkTask);
        }
    }

    [Pure]
    private static bool TryReadNextChunk(
        Stream stream,
        CriticalSection streamSync,
        ArrayPoolBuffer<byte> encodedChunkBuffer,
        ArrayPoolBuffer<byte> decodedChunkBuffer)
    {
        using (Systrace.BeginEvent(nameof(TryReadNextChunk)))
        {
            return TryReadNextChunkImpl(stream, streamSync, encodedChunkBuffer, decodedChunkBuffer);
        }
    }

    [Pure]
    private static bool TryReadNextChunkImpl(
        Stream stream,
        CriticalSection streamSync,
        ArrayPoolBuffer<byte> encodedChunkBuffer,
        ArrayPoolBuffer<byte> decodedChunkBuffer)
    {
        // Reads an Int32 decoded length, where -1 or a null from TryReadInt32 means the end. Then
        // it reads an Int32 encoded length and that many encoded bytes.
        int rawLength;

        using (Systrace.BeginEvent("streamSync"))
        using (streamSync.UseLock())
        using (Systrace.BeginEvent("read"))
        {
            // the raw length is optional to enable a use case where we never know
            // how many bytes to write beforehand: to stream, simply specify raw
            // length -1 at the end of the stream
            var rawLengthNullable = stream.TryReadInt32();
            if (rawLengthNullable is null)
            {
                return false;
            }

            rawLength = rawLengthNullable.Value;
            if (rawLength == -1)
            {
                return false;
            }

            // Any other negative decoded length is malformed.
            if (rawLength < 0)
            {
                throw new FormatException();
            }

            // Once a decoded length is present, the encoded length must follow.
            if (stream.TryReadInt32() is not int rawDataLength)
            {
                throw new FormatException();
            }

            if (rawDataLength < 0)
            {
                throw new FormatException();
            }

            // On seekable streams, an encoded length larger than what remains is rejected before
            // the buffer is sized. With Length 1000, Position 992 and 50 bytes claimed, this
            // throws. Other streams rely on ReadExactly, which throws the same exception on a
            // short read.
            if (stream.CanSeek && rawDataLength > stream.Length - stream.Position)
            {
                throw new EndOfStreamException();
            }

            encodedChunkBuffer.SetRequestedLength(rawDataLength, maintainContents: false);
            stream.ReadExactly(encodedChunkBuffer.Array, 0, rawDataLength);
        }

        // Sizing the decoded buffer needs no stream access, so it happens outside streamSync; the
        // codec decodes into this length.
        decodedChunkBuffer.SetRequestedLength(rawLength, maintainContents: false);

        return true;
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException();
    }

    public override void SetLength(long value)
    {
        throw new NotSupportedException();
    }

    public override void Write(ReadOnlySpan<byte> buffer)
    {
        throw new NotSupportedException();
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        throw new NotSupportedException();
    }
}
