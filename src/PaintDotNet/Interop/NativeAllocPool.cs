using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;

namespace PaintDotNet.Interop;

/// <summary>
/// Pool of native blocks, one concurrent queue per power-of-two size from 2^minBufferSizeLog2 to
/// 2^maxBufferSizeLog2 bytes. Larger requests bypass the pool entirely.
/// </summary>
internal sealed class NativeAllocPool
    : ITrimmable
{
#pragma warning disable IDE0002 // Simplify Member Access
    // Power-of-2 buffers starting at 16 bytes and going up to 64MB
    private const int defaultMinBufferSizeLog2 = 4; // 2^4 = 16 bytes
    private const int defaultMaxBufferSizeLog2 = 26; // 2^26 = 64MB
#pragma warning restore IDE0002

    private readonly int minBufferSizeLog2;
    private readonly int maxBufferSizeLog2;

    private readonly SafeSoftConcurrentGenerationalValueQueue<NativeAlloc>[] bufferPools;

    private long countNewBuffer;
    private long countReusedBuffer;
    private long countReturnedBuffer;

    public static NativeAllocPool Instance { get; } = new(defaultMinBufferSizeLog2, defaultMaxBufferSizeLog2);

    internal static readonly bool IsEnabled;

    static NativeAllocPool()
    {
#pragma warning disable CS0162
        IsEnabled = true;
#pragma warning restore CS0162
    }

    public NativeAllocPool(
        int minBufferSizeLog2,
        int maxBufferSizeLog2)
    {
        Validate.Begin()
            .IsNotNegative(minBufferSizeLog2, nameof(minBufferSizeLog2))
            .IsPositive(maxBufferSizeLog2, nameof(maxBufferSizeLog2))
            .Check();

        if (minBufferSizeLog2 > maxBufferSizeLog2)
        {
            ExceptionUtil.ThrowArgumentException();
        }

        this.minBufferSizeLog2 = minBufferSizeLog2;
        this.maxBufferSizeLog2 = maxBufferSizeLog2;

        // One bin per exponent, so the defaults 4 and 26 give 23 bins, and bin i holds blocks of
        // 2^(i + minBufferSizeLog2) bytes.
        this.bufferPools = new SafeSoftConcurrentGenerationalValueQueue<NativeAlloc>[maxBufferSizeLog2 - minBufferSizeLog2 + 1];

        for (int i = 0; i < this.bufferPools.Length; ++i)
        {
            this.bufferPools[i] = new(false);
        }

        // Each full collection calls back into Trim(true), ages every bin by one generation, and
        // returns true so the callback stays registered.
        Gen2GCCallback.Register(
            static self =>
            {
                ((NativeAllocPool)self).Trim(true);
                return true;
            },
            this);

        CleanupManager.RegisterTrimmableObject(this);
    }

    /// <summary>
    /// Sizes below the smallest bin clamp to index 0, so with min 4 a 2^2 request maps to the
    /// 16-byte bin. Only sizes above the largest bin fail.
    /// </summary>
    private bool TryGetPoolIndexForBufferSize(int bufferSizeLog2, [NotNullWhen(true)] out int? index)
    {
        if (bufferSizeLog2 > maxBufferSizeLog2)
        {
            index = null;
            return false;
        }

        int minIndex = bufferSizeLog2 - minBufferSizeLog2;
        // ReSharper disable once RedundantCast
        index = Math.Max(0, minIndex);
        return true;
    }

    private nuint GetAllocSizeForPoolIndex(int index)
    {
        int bufferSizeLog2 = index + this.minBufferSizeLog2;
        return (nuint)1 << bufferSizeLog2;
    }

    /// <summary>
    /// Gets a buffer where the length is at least the minimum size requested. The length of the
    /// returned buffer will be at least <paramref name="minimumSize"/>.
    /// </summary>
    /// <param name="minimumSize">The minimum size of the buffer.</param>
    /// <param name="zeroFill">
    /// Whether the returned buffer should be zero-filled prior to being returned. If false, it will contain
    /// unintialized data.
    /// </param>
    /// <returns>
    /// A buffer whose length is at least <paramref name="minimumSize"/>, or an empty buffer when
    /// <paramref name="minimumSize"/> is zero.
    /// </returns>
    /// <remarks>
    /// The buffer must be returned to the pool at least once when the buffer is no longer needed. It must be
    /// returned before this <see cref="NativeAllocPool"/> is destroyed.
    /// </remarks>
    public NativeAlloc Rent(
        nuint minimumSize,
        bool zeroFill = true)
    {
        if (IsEnabled)
        {
            return RentImpl(minimumSize, zeroFill);
        }
        else
        {
            return NativeAlloc.New(minimumSize, zeroFill);
        }
    }

    private unsafe NativeAlloc RentImpl(nuint minimumSize, bool zeroFill)
    {
        NativeAlloc returnValue;

        // zero-length call... return empty buffer which we won't touch on either Rent or Return
        if (minimumSize == 0)
        {
            returnValue = default;
            return returnValue;
        }

        // Rounding up means a pooled block is never smaller than requested: 100 bytes gives log2
        // 7, a 128-byte bin.
        int log2 = UInt64Util.Log2RoundUp(minimumSize);

        if (!TryGetPoolIndexForBufferSize(log2, out int? pi))
        {
            // Oversized requests get exactly the size asked for. On return, Log2 of that size
            // exceeds the max and the block is disposed, never pooled.
            return NativeAlloc.New(minimumSize, zeroFill);
        }

        var poolIndex = pi.Value;

        // A reused block may hold earlier contents, so it is cleared over its full size when
        // zeroFill is set.
        if (this.bufferPools[poolIndex].TryTake(out var buffer))
        {
            if (zeroFill)
            {
                BufferUtil.Clear(buffer.Get(), buffer.Size.ToUInt64());
            }

            return buffer;
        }
        else
        {
            // A fresh block is allocated at the bin's full size, not the requested size, so that
            // Return files it back into the same bin.
            buffer = NativeAlloc.New(GetAllocSizeForPoolIndex(poolIndex), zeroFill);
            return buffer;
        }
    }

    /// <summary>
    /// Returns the buffer to the pool. It is not safe to use the buffer afterwards because the
    /// contents may have already been changed behind the scenes.
    /// </summary>
    /// <param name="buffer">The buffer to return.</param>
    /// <remarks>
    /// Buffers that are too large to be pooled, or that the pool cannot accept, are Disposed instead.
    /// </remarks>
    /// <exception cref="ObjectDisposedException">
    /// When <paramref name="buffer"/> is not allocated.
    /// </exception>
    public void Return(NativeAlloc buffer)
    {
        // Zero size marks the empty buffer handed out by Rent, which owns nothing and must not be
        // disposed or pooled.
        if (buffer.Size == 0)
        {
            return;
        }

        if (!buffer.IsAllocated)
        {
            throw new ObjectDisposedException(nameof(buffer));
        }

        if (!IsEnabled)
        {
            buffer.Dispose();
            return;
        }

        // Rounding down here, against rounding up in Rent, keeps a block out of any bin larger
        // than it really is. A 100-byte block would land in the 64-byte bin.
        int log2 = UInt64Util.Log2(buffer.Size);

        if (!TryGetPoolIndexForBufferSize(log2, out int? pi))
        {
            buffer.Dispose();
            return;
        }

        var poolIndex = pi.Value;

        // When the bin refuses the block, ownership stays here, so it is disposed rather than
        // leaked.
        if (!this.bufferPools[poolIndex].TryAdd(buffer))
        {
            buffer.Dispose();
        }
    }

    /// <summary>
    /// Only a transient trim empties the bins; other trim modes leave them unchanged.
    /// </summary>
    void ITrimmable.Trim(TrimMode trimMode)
    {
        if (trimMode == TrimMode.TrimTransients)
        {
            Trim(false);
        }
    }

    /// <summary>
    /// The Gen2 path only advances generations, so idle blocks age out gradually, while the
    /// explicit trim frees every pooled block at once.
    /// </summary>
    private void Trim(bool fromGen2GC)
    {
        if (fromGen2GC)
        {
            using var scope = Systrace.BeginEvent("NativeAllocPool::Trim(Normal)");

            foreach (var q in this.bufferPools)
            {
                q.AdvanceGeneration();
            }
        }
        else
        {
            using var scope = Systrace.BeginEvent("NativeAllocPool::Trim(Full)");

            foreach (var q in this.bufferPools)
            {
                q.Clear();
            }
        }
    }

    [Conditional("ENABLE_STATS")]
    private void ReportNewBuffer()
    {
        Interlocked.Increment(ref this.countNewBuffer);
    }

    [Conditional("ENABLE_STATS")]
    private void ReportReusedBuffer()
    {
        Interlocked.Increment(ref this.countReusedBuffer);
    }

    [Conditional("ENABLE_STATS")]
    private void ReportReturnedBuffer()
    {
        Interlocked.Increment(ref this.countReturnedBuffer);
    }
}
