using PaintDotNet.ComponentModel;
using PaintDotNet.Serialization;
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading;

namespace PaintDotNet;

/// <summary>
/// A block of unmanaged memory, in one of three forms: it owns memory it allocated (zero-filled,
/// freed when the block is disposed or finalized), it is a window into a parent block (it frees
/// nothing and keeps the parent alive), or it wraps memory that another object owns (it holds a
/// reference to that object until it is disposed).
/// </summary>
/// <remarks>
/// When serialized with a <see cref="DeferredFormatter"/> in the streaming context, the bytes are
/// written after the object graph, GZip-compressed at the level that the formatter's context item
/// <see cref="GZipCompressionLevelDeferredFormatterKey"/> gives (<see cref="CompressionLevel.Optimal"/>
/// otherwise); without one they travel inline as a byte array.
/// </remarks>
[Serializable]
public sealed unsafe class MemoryBlock
    : IDeferredSerializable,
      IDisposable,
      IIsDisposed
{
    private const string lengthName = "length";
    private const string deferredName = "deferred";
    private const string dataName = "data";

    // Each compressed chunk holds at most this many raw bytes, so a reader never needs the whole
    // block's compressed form in memory and never reads past the block's data in the stream.
    private const int chunkSize = 1 << 22;

    /// <summary>
    /// The key, in a <see cref="DeferredFormatter"/>'s context items, of the
    /// <see cref="CompressionLevel"/> with which blocks compress their bytes.
    /// </summary>
    public static readonly object GZipCompressionLevelDeferredFormatterKey = new GZipCompressionLevelKey();

    private readonly long length;
    private void* pointer;
    private readonly bool ownsMemory;

    [NonSerialized]
    private readonly MemoryBlock? parent;

    [NonSerialized]
    private IObjectRef? owner;

    private int isDisposed;

    /// <summary>
    /// Allocates a zero-filled block of <paramref name="bytes"/> bytes.
    /// </summary>
    public MemoryBlock(long bytes)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(bytes);

        this.length = bytes;
        this.pointer = Allocate(bytes);
        this.ownsMemory = true;
    }

    /// <summary>
    /// A window of <paramref name="length"/> bytes into <paramref name="parent"/>, starting
    /// <paramref name="offset"/> bytes into it. The window shares the parent's memory.
    /// </summary>
    public MemoryBlock(MemoryBlock parent, long offset, long length)
    {
        ArgumentNullException.ThrowIfNull(parent);
        parent.VerifyNotDisposed();

        if (offset < 0 || length < 0 || offset > parent.length || length > parent.length - offset)
        {
            throw new ArgumentOutOfRangeException(
                $"{nameof(offset)},{nameof(length)}",
                $"the window must lie inside the parent's {parent.length} bytes, but {nameof(offset)}={offset}, {nameof(length)}={length}");
        }

        this.parent = parent;
        this.length = length;
        this.pointer = (byte*)parent.pointer + offset;
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Wraps memory that <paramref name="owner"/> keeps alive; the block holds a reference to the
    /// owner until it is disposed.
    /// </summary>
    public MemoryBlock(IObjectRef owner, ExtentPtr<byte> extent)
    {
        ArgumentNullException.ThrowIfNull(owner);

        if (owner.TryCreateRef(typeof(IObjectRef), out IObjectRef? ownerRef) != true)
        {
            throw new ObjectDisposedException(owner.GetType().Name);
        }

        this.owner = ownerRef;
        this.length = extent.Length;
        this.pointer = extent.Ptr;
    }

    private MemoryBlock(SerializationInfo info, StreamingContext context)
    {
        this.length = info.GetInt64(lengthName);

        if (this.length < 0)
        {
            throw new FormatException($"{nameof(this.length)} must not be negative, but is {this.length}");
        }

        this.pointer = Allocate(this.length);
        this.ownsMemory = true;

        if (info.GetBoolean(deferredName))
        {
            if (context.Context is not DeferredFormatter deferredFormatter)
            {
                throw new FormatException($"the bytes of this {nameof(MemoryBlock)} were deferred, but no {nameof(DeferredFormatter)} is present");
            }

            deferredFormatter.AddDeferredObject(this);
        }
        else
        {
            byte[] data = (byte[])info.GetValue(dataName, typeof(byte[]))!;

            if (data.LongLength != this.length)
            {
                throw new FormatException($"{data.LongLength} bytes were stored for a block of {this.length}");
            }

            data.AsSpan().CopyTo(new Span<byte>(this.pointer, data.Length));
        }
    }

    ~MemoryBlock()
    {
        Dispose(false);
    }

    /// <summary>
    /// The size of the block, in bytes.
    /// </summary>
    public long Length => this.length;

    /// <summary>
    /// The block this one is a window into, or null.
    /// </summary>
    public MemoryBlock? Parent => this.parent;

    public IntPtr Pointer
    {
        get
        {
            VerifyNotDisposed();
            return (IntPtr)this.pointer;
        }
    }

    public void* VoidStar
    {
        get
        {
            VerifyNotDisposed();
            return this.pointer;
        }
    }

    public bool IsDisposed => Volatile.Read(ref this.isDisposed) != 0;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (Interlocked.Exchange(ref this.isDisposed, 1) != 0)
        {
            return;
        }

        if (this.ownsMemory && this.pointer != null)
        {
            NativeMemory.Free(this.pointer);

            if (this.length > 0)
            {
                GC.RemoveMemoryPressure(this.length);
            }
        }

        this.pointer = null;

        if (disposing)
        {
            Interlocked.Exchange(ref this.owner, null)?.Dispose();
        }
    }

    private void VerifyNotDisposed()
    {
        ObjectDisposedException.ThrowIf(this.IsDisposed, this);
    }

    private static void* Allocate(long bytes)
    {
        if ((ulong)bytes > nuint.MaxValue)
        {
            throw new OutOfMemoryException($"{bytes} bytes cannot be addressed");
        }

        void* result;

        try
        {
            result = NativeMemory.AllocZeroed((nuint)Math.Max(bytes, 1));
        }
        catch (OutOfMemoryException ex)
        {
            throw new OutOfMemoryException($"not enough memory for a block of {bytes} bytes", ex);
        }

        if (bytes > 0)
        {
            GC.AddMemoryPressure(bytes);
        }

        return result;
    }

    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
        VerifyNotDisposed();
        info.AddValue(lengthName, this.length);

        if (context.Context is DeferredFormatter deferredFormatter)
        {
            info.AddValue(deferredName, true);
            deferredFormatter.AddDeferredObject(this);
        }
        else
        {
            info.AddValue(deferredName, false);
            info.AddValue(dataName, new ReadOnlySpan<byte>(this.pointer, checked((int)this.length)).ToArray(), typeof(byte[]));
        }
    }

    /// <summary>
    /// Writes the bytes as chunks: each is its raw length and its compressed length (32-bit,
    /// little-endian) and then the GZip data of up to 4 MiB of the block.
    /// </summary>
    void IDeferredSerializable.FinishSerialization(Stream output, DeferredFormatter formatter)
    {
        VerifyNotDisposed();

        CompressionLevel level = formatter.ContextItems.TryGetValue(GZipCompressionLevelDeferredFormatterKey, out object? value) && value is CompressionLevel given
            ? given
            : CompressionLevel.Optimal;

        Span<byte> header = stackalloc byte[8];
        using MemoryStream compressed = new();

        for (long offset = 0; offset < this.length; offset += chunkSize)
        {
            int count = (int)Math.Min(chunkSize, this.length - offset);

            compressed.SetLength(0);
            using (GZipStream gzip = new(compressed, level, leaveOpen: true))
            {
                gzip.Write(new ReadOnlySpan<byte>((byte*)this.pointer + offset, count));
            }

            BinaryPrimitives.WriteInt32LittleEndian(header, count);
            BinaryPrimitives.WriteInt32LittleEndian(header[4..], checked((int)compressed.Length));
            output.Write(header);
            output.Write(compressed.GetBuffer(), 0, (int)compressed.Length);
        }
    }

    void IDeferredSerializable.FinishDeserialization(Stream input, DeferredFormatter formatter)
    {
        VerifyNotDisposed();

        Span<byte> header = stackalloc byte[8];

        for (long offset = 0; offset < this.length;)
        {
            input.ReadExactly(header);
            int count = BinaryPrimitives.ReadInt32LittleEndian(header);
            int compressedCount = BinaryPrimitives.ReadInt32LittleEndian(header[4..]);

            if (count <= 0 || count > this.length - offset || compressedCount < 0)
            {
                throw new FormatException($"a chunk of {count} bytes does not fit at offset {offset} of a block of {this.length}");
            }

            byte[] compressed = new byte[compressedCount];
            input.ReadExactly(compressed);

            using (GZipStream gzip = new(new MemoryStream(compressed), CompressionMode.Decompress))
            {
                gzip.ReadExactly(new Span<byte>((byte*)this.pointer + offset, count));
            }

            offset += count;
        }
    }

    private sealed class GZipCompressionLevelKey
    {
        public override string ToString() => $"{nameof(MemoryBlock)}.GZipCompressionLevel";
    }
}
