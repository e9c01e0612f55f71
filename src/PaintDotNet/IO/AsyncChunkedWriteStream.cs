/*
 * Wraps an output stream so each Write is encoded by an IChunkedCodec on a background task and
 * appended as one chunk record: the input byte count, the encoded byte count, then the encoded
 * bytes. Writes are chained through lastWriteTask, so encodes may overlap but chunks reach the
 * stream in call order. Flush waits on the newest task in that chain. Dispose flushes, appends a
 * -1 count as an end marker and closes the stream unless leaveOpen was set.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PaintDotNet.IO;

internal sealed class AsyncChunkedWriteStream
    : Stream
{
    /// <summary>
    /// Guards lastWriteTask, so scheduling a chunk and reading the tail of the chain for Flush
    /// never interleave.
    /// </summary>
    private readonly System.Threading.Lock sync = new();
    /// <summary>
    /// Serializes use of the underlying stream between the write continuations and disposal.
    /// </summary>
    private readonly CriticalSection streamSync = new Win32CriticalSection();
    private Stream? stream;
    private readonly bool leaveOpen;
    /// <summary>
    /// Tail of the write chain. Each write waits on its predecessor, so once this task finishes,
    /// every earlier chunk has been written or has faulted.
    /// </summary>
    private Task lastWriteTask = Task.CompletedTask;
    private readonly IChunkedCodec codec;

    public AsyncChunkedWriteStream(Stream stream, bool leaveOpen, IChunkedCodec codec)
    {
        Validate.Begin()
            .IsNotNull(stream, nameof(stream))
            .IsNotNull(codec, nameof(codec))
            .Check();

        this.stream = stream;
        this.leaveOpen = leaveOpen;
        this.codec = codec;
    }

    protected override void Dispose(bool disposing)
    {
        using var profTotal = Systrace.BeginEvent(disposing ? "AsyncChunkedWriteStream::Dispose" : "AsyncChunkedWriteStream::Finalize");

        try
        {
            if (disposing)
            {
                try
                {
                    this.Flush();
                    // Written only after Flush returns, so the -1 marker follows the last chunk
                    // record.
                    stream!.WriteInt32(-1);
                }
                finally
                {
                    if (!leaveOpen)
                    {
                        using (Systrace.BeginEvent("streamSync"))
                        {
                            using var streamSyncLock = streamSync.UseLock();

                            using var profStreamDispose = Systrace.BeginEvent("stream.Dispose");
                            DisposableUtil.Free(ref stream);
                        }
                    }
                }
            }
        }
        finally
        {
            stream = null;
            base.Dispose(disposing);
        }
    }

    public override bool CanRead => false;

    public override bool CanSeek => false;

    public override bool CanWrite => true;

    public override long Length => throw new NotSupportedException();

    public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

    public override void Flush()
    {
        using var profOuter = Systrace.BeginEvent(nameof(Flush));

        Task localLastWriteTask;

        using (Systrace.BeginEvent("sync"))
        {
            lock (sync)
            {
                // Grab the last scheduled write task.
                localLastWriteTask = lastWriteTask;
            }
        }

        // The wait happens outside the lock so other threads can keep scheduling writes. A fault
        // in any chunk also faults every later write task and so surfaces here.
        using (Systrace.BeginEvent("lastWriteTask.Wait"))
        {
            localLastWriteTask.Wait();
        }
    }

    public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();

    public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

    public override void SetLength(long value) => throw new NotSupportedException();

    public override void Write(byte[] buffer, int offset, int count) => this.Write(buffer.AsSpan(offset, count));

    public override int Read(Span<byte> buffer) => throw new NotSupportedException();

    public override void Write(ReadOnlySpan<byte> buffer)
    {
        using var profTotal = Systrace.BeginEvent("AsyncChunkedWriteStream::Write");

        WriteImpl(buffer);
    }

    private void WriteImpl(ReadOnlySpan<byte> buffer)
    {
        // The caller's span is only valid during this call, so its bytes are copied into a rented
        // array that the encode task owns and disposes.
        var bufferCopy = buffer.ToRentedArray(true);

        // Starts empty. The write step sends encodedBuffer.RequestedLength bytes of it as the
        // encoded size once the codec has filled it.
        var encodedBuffer = ArrayUtil.Rent<byte>(0);

        // Captured by both closures: the encode task sets it and the write continuation reads it,
        // and WhenAll orders that read after the set.
        int bufferCopySize = 0;

        using (Systrace.BeginEvent("sync"))
        {
            lock (sync)
            {
                var priorTask = lastWriteTask;

                // The encode step does not wait on priorTask, so chunks from successive calls can
                // be encoded concurrently.
                var encodeTask = new Task(() =>
                {
                    using var profEncodeTask = Systrace.BeginEvent("encodeTask");

                    using (Systrace.BeginEvent("encode"))
                    {
                        codec.Encode(bufferCopy, encodedBuffer);
                    }

                    bufferCopySize = bufferCopy.Length;
                    bufferCopy.Dispose();
                });

                // Write to the stream asynchronously.
                Task writeTask = Task.WhenAll([encodeTask, priorTask])
                    .ContinueWith(antecedent =>
                {
                    using var profWriteTask = Systrace.BeginEvent("writeTask");

                    // Get the stack of continuations right, so exceptions propagate both out of the
                    // outermost WhenAll as well as to the caller when they try to Flush. Otherwise
                    // we get some exceptions that get escalated to full crashes.
                    antecedent.GetAwaiter().GetResult();

                    using (Systrace.BeginEvent("streamSync"))
                    {
                        using var streamSyncLock = streamSync.UseLock();

                        using (Systrace.BeginEvent("write"))
                        {
                            // For example, a 4096-byte write that the codec turns into 900 bytes
                            // becomes the Int32 values 4096 and 900 followed by those 900 bytes.
                            stream!.WriteInt32(bufferCopySize);
                            stream!.WriteInt32(encodedBuffer.RequestedLength);
                            stream!.Write(encodedBuffer.Array, 0, encodedBuffer.RequestedLength);
                        }
                    }

                    DisposableUtil.Free(ref encodedBuffer);
                }, TaskScheduler.Default);

                // Set while the lock is held and before encodeTask starts, so the next Write
                // always chains onto this chunk.
                lastWriteTask = writeTask;
                encodeTask.Start();
            }
        }
    }
}
