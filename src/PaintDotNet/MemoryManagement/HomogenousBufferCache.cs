/*
 * Hands out shared, read-only buffers that hold one unmanaged value repeated at least a requested
 * number of times, cached per element type and per (value, count) key. Requested counts are raised
 * to at least 16 and made a power of two, so nearby requests share one buffer.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.MemoryManagement;

internal static class HomogenousBufferCache
{
    public static RefHandle<IBufferLock> Get<T>(T value, long minimumCount)
        where T : unmanaged
    {
        var impl = Impl<T>.Instance;
        var cacheResult = impl.Get((value, minimumCount));
        return new RefHandle<IBufferLock>(cacheResult);
    }

    private sealed class Impl<T>
        : LooseObjectRefCache<(T value, long count), IBufferLock>
        where T : unmanaged
    {
        private Impl()
            : base($"{nameof(HomogenousBufferCache)}<{typeof(T).Name}>", SoftReferenceAllocator.Instance, null)
        {
        }

        /// <summary>
        /// Negative counts are rejected before coercion or allocation.
        /// </summary>
        protected override bool CheckKey((T value, long count) key) => key.count >= 0 && base.CheckKey(key);

        protected override (T value, long count) CoerceKey((T value, long count) key)
        {
            // For example, 100 becomes 128 and 5 becomes 16, given that Log2RoundUp returns the
            // ceiling of the base-2 logarithm.
            long count = RoundUpLog2(Math.Max(key.count, 16L));
            return (key.value, count);
        }

        private static long RoundUpLog2(long x)
        {
            int log2 = Int64Util.Log2RoundUp(x);
            return 1L << log2;
        }

        protected override unsafe IBufferLock CreateValue((T value, long count) key)
        {
            long byteCount = key.count * Unsafe.SizeOf<T>();

            using var virtualMemory = MemoryManager.Instance.VirtualMemoryAllocator.Allocate(
                byteCount,
                MemoryProtection.ReadWrite,
                AllocationOptions.ExecuteMayBeDenied);

            using (var writeLock = virtualMemory.Lock(0, byteCount, BufferAccess.ReadWrite))
            {
                BufferUtil.BitwiseFill((T*)writeLock.Address, key.value, key.count);
            }

            // The buffer is filled while writable, then made read-only so no holder of the shared
            // buffer can change it afterwards.
            virtualMemory.Protection = MemoryProtection.ReadOnly;

            return virtualMemory.Lock(0, byteCount, BufferAccess.Read);
        }

        public static readonly Impl<T> Instance = new Impl<T>();
    }
}
