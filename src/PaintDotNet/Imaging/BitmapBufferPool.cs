using System;
using System.Collections.Concurrent;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Threading;

namespace PaintDotNet.Imaging;

/// <summary>
/// Recycles the pixel buffers of disposed bitmaps. Sizes are rounded up to a power of two between
/// 2^minBufferSizeLog2 and 2^maxBufferSizeLog2, and each size keeps a few free buffers; a larger
/// request gets a buffer of its own, which no pool takes back. A buffer rented here returns itself
/// through <see cref="Return"/> when its bitmap disposes it.
/// </summary>
internal sealed class BitmapBufferPool
    : IDisposable
{
    /// <summary>
    /// The pool that bitmaps share unless given their own: buffers from 4 KiB to 256 MiB.
    /// </summary>
    public static BitmapBufferPool Shared { get; } = new BitmapBufferPool(12, 28);

    /// <summary>
    /// At most this many free buffers are kept of each size; a buffer returned beyond that is freed.
    /// </summary>
    private const int MaxFreeBuffersPerSize = 2;

    private readonly int minBufferSizeLog2;
    private readonly int maxBufferSizeLog2;
    private readonly ConcurrentStack<BitmapBuffer>[] freeBuffers;
    private int isDisposed;

    public BitmapBufferPool(int minBufferSizeLog2, int maxBufferSizeLog2)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(minBufferSizeLog2);
        ArgumentOutOfRangeException.ThrowIfLessThan(maxBufferSizeLog2, minBufferSizeLog2);
        ArgumentOutOfRangeException.ThrowIfGreaterThan(maxBufferSizeLog2, IntPtr.Size * 8 - 2);

        this.minBufferSizeLog2 = minBufferSizeLog2;
        this.maxBufferSizeLog2 = maxBufferSizeLog2;
        this.freeBuffers = new ConcurrentStack<BitmapBuffer>[maxBufferSizeLog2 - minBufferSizeLog2 + 1];
        for (int i = 0; i < this.freeBuffers.Length; ++i)
        {
            this.freeBuffers[i] = new ConcurrentStack<BitmapBuffer>();
        }
    }

    public bool IsDisposed => Volatile.Read(in this.isDisposed) != 0;

    /// <summary>
    /// A buffer of at least <paramref name="size"/> bytes (its Size tells how many), zero-filled
    /// when <paramref name="zeroFill"/> is true.
    /// </summary>
    public unsafe BitmapBuffer Rent(nuint size, bool zeroFill)
    {
        int sizeLog2 = Math.Max(this.minBufferSizeLog2, SizeLog2Ceiling(size));
        if (sizeLog2 > this.maxBufferSizeLog2 || this.IsDisposed)
        {
            return BitmapBuffer.Allocate(size, zeroFill);
        }

        if (this.freeBuffers[sizeLog2 - this.minBufferSizeLog2].TryPop(out BitmapBuffer? buffer))
        {
            if (zeroFill)
            {
                NativeMemory.Clear(buffer.Ptr, buffer.Size);
            }
        }
        else
        {
            buffer = BitmapBuffer.Allocate((nuint)1 << sizeLog2, zeroFill);
        }

        buffer.SetPool(this);
        return buffer;
    }

    /// <summary>
    /// Takes back a buffer that has left its bitmap (the buffer calls this from its Dispose), to
    /// hand it out again; a buffer the pool cannot keep is freed.
    /// </summary>
    public void Return(BitmapBuffer buffer)
    {
        ArgumentNullException.ThrowIfNull(buffer);

        nuint size = buffer.Size;
        int sizeLog2 = SizeLog2Ceiling(size);
        bool keep = !this.IsDisposed
            && BitOperations.IsPow2(size)
            && sizeLog2 >= this.minBufferSizeLog2
            && sizeLog2 <= this.maxBufferSizeLog2;

        if (keep)
        {
            ConcurrentStack<BitmapBuffer> stack = this.freeBuffers[sizeLog2 - this.minBufferSizeLog2];
            if (stack.Count < MaxFreeBuffersPerSize)
            {
                stack.Push(buffer);
                return;
            }
        }

        buffer.Destroy();
    }

    /// <summary>
    /// Frees every buffer the pool keeps; buffers still rented are freed when their bitmaps
    /// dispose them.
    /// </summary>
    public void Dispose()
    {
        if (Interlocked.Exchange(ref this.isDisposed, 1) == 0)
        {
            foreach (ConcurrentStack<BitmapBuffer> stack in this.freeBuffers)
            {
                while (stack.TryPop(out BitmapBuffer? buffer))
                {
                    buffer.Destroy();
                }
            }
        }
    }

    private static int SizeLog2Ceiling(nuint size)
    {
        return size <= 1 ? 0 : BitOperations.Log2(size - 1) + 1;
    }
}
