using System;
using System.Collections.Concurrent;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;

namespace PaintDotNet;

/// <summary>
/// Lends out scratch regions of native memory: <c>using var ticket = RegionPtrPool.Shared.Use&lt;T&gt;(size);</c>
/// gives a contiguous <see cref="RegionPtr{T}"/> (stride = width * sizeof(T)) that stays valid until
/// the ticket is disposed, when its memory goes back to the pool for the next caller. Buffers are
/// kept by size class (powers of two, from 64 bytes to 1 GB), a few of each; larger requests are
/// allocated and freed each time. The memory is zero-filled unless the options say the fill is not
/// required. Trimming (see <see cref="CleanupManager"/>) frees the buffers kept.
/// </summary>
public sealed class RegionPtrPool
    : ITrimmable
{
    private const int MinSizeClassLog2 = 6;
    private const int MaxSizeClassLog2 = 30;
    private const int MaxKeptPerSizeClass = 4;
    private const nuint Alignment = 64;

    public static RegionPtrPool Shared { get; } = new();

    private readonly ConcurrentBag<nint>[] keptBuffers;

    public RegionPtrPool()
    {
        this.keptBuffers = new ConcurrentBag<nint>[MaxSizeClassLog2 - MinSizeClassLog2 + 1];
        for (int i = 0; i < this.keptBuffers.Length; ++i)
        {
            this.keptBuffers[i] = new ConcurrentBag<nint>();
        }

        CleanupManager.RegisterTrimmableObject(this);
    }

    public RegionPtrPoolTicket<T> Use<T>(int width, int height, AllocationOptions options = AllocationOptions.Default)
        where T : unmanaged
        => Use<T>(new SizeInt32(width, height), options);

    public unsafe RegionPtrPoolTicket<T> Use<T>(SizeInt32 size, AllocationOptions options = AllocationOptions.Default)
        where T : unmanaged
    {
        ArgumentOutOfRangeException.ThrowIfNegative(size.Width, nameof(size));
        ArgumentOutOfRangeException.ThrowIfNegative(size.Height, nameof(size));

        int stride = checked(size.Width * sizeof(T));
        long byteCount = checked((long)stride * size.Height);
        if (byteCount == 0)
        {
            return new RegionPtrPoolTicket<T>(null, RegionPtr<T>.CreateUnchecked(null, null, size, (uint)stride));
        }

        Rental rental = Rent(checked((nuint)byteCount));
        if (options.IsZeroFill())
        {
            NativeMemory.Clear((void*)rental.Pointer, (nuint)byteCount);
        }

        return new RegionPtrPoolTicket<T>(rental, RegionPtr<T>.CreateUnchecked(rental, (T*)rental.Pointer, size, (uint)stride));
    }

    private unsafe Rental Rent(nuint byteCount)
    {
        int sizeClassLog2 = Math.Max(MinSizeClassLog2, BitOperations.Log2(BitOperations.RoundUpToPowerOf2(byteCount)));
        if (sizeClassLog2 > MaxSizeClassLog2)
        {
            return new Rental(this, (nint)NativeMemory.AlignedAlloc(byteCount, Alignment), -1);
        }

        int index = sizeClassLog2 - MinSizeClassLog2;
        if (!this.keptBuffers[index].TryTake(out nint pointer))
        {
            pointer = (nint)NativeMemory.AlignedAlloc((nuint)1 << sizeClassLog2, Alignment);
        }

        return new Rental(this, pointer, index);
    }

    private unsafe void Return(nint pointer, int sizeClassIndex)
    {
        if (sizeClassIndex >= 0 && this.keptBuffers[sizeClassIndex].Count < MaxKeptPerSizeClass)
        {
            this.keptBuffers[sizeClassIndex].Add(pointer);
        }
        else
        {
            NativeMemory.AlignedFree((void*)pointer);
        }
    }

    void ITrimmable.Trim(TrimMode trimMode)
    {
        foreach (ConcurrentBag<nint> bag in this.keptBuffers)
        {
            while (bag.TryTake(out nint pointer))
            {
                unsafe
                {
                    NativeMemory.AlignedFree((void*)pointer);
                }
            }
        }
    }

    /// <summary>One lent buffer; the region's owner, so that a region used after its ticket is disposed can be caught.</summary>
    internal sealed class Rental
        : IIsDisposed
    {
        private readonly RegionPtrPool pool;
        private readonly int sizeClassIndex;
        private int isReturned;

        public Rental(RegionPtrPool pool, nint pointer, int sizeClassIndex)
        {
            this.pool = pool;
            this.Pointer = pointer;
            this.sizeClassIndex = sizeClassIndex;
        }

        public nint Pointer { get; }

        public bool IsDisposed => Volatile.Read(ref this.isReturned) != 0;

        /// <summary>Gives the buffer back; only the first call does anything.</summary>
        public void Dispose()
        {
            if (Interlocked.Exchange(ref this.isReturned, 1) == 0)
            {
                this.pool.Return(this.Pointer, this.sizeClassIndex);
            }
        }
    }
}

/// <summary>
/// A region lent by <see cref="RegionPtrPool"/>; disposing the ticket gives the memory back, after
/// which the region must not be used. Disposing again (or disposing a copy) does nothing more.
/// </summary>
public struct RegionPtrPoolTicket<T>
    : IDisposable
    where T : unmanaged
{
    private RegionPtrPool.Rental? rental;
    private RegionPtr<T> region;

    internal RegionPtrPoolTicket(RegionPtrPool.Rental? rental, RegionPtr<T> region)
    {
        this.rental = rental;
        this.region = region;
    }

    public readonly RegionPtr<T> Region => this.region;

    public void Dispose()
    {
        this.region = default;
        RegionPtrPool.Rental? local = this.rental;
        this.rental = null;
        local?.Dispose();
    }

    public static implicit operator RegionPtr<T>(in RegionPtrPoolTicket<T> ticket) => ticket.region;
}
