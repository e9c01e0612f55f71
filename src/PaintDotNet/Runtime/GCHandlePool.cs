/*
 * Keeps one queue of idle GCHandles per GCHandleType, so callers can rent a handle aimed at a
 * target and hand it back instead of allocating and freeing a handle each time. Rent takes an idle
 * handle of the requested type and retargets it, or allocates a new one when that queue is empty.
 * Return clears the target and queues the handle under the type the caller passes, so the caller
 * must pass the same type it rented with. The Ticket structs tie a rental to Dispose, and a single
 * Shared instance is built by the static constructor.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using PaintDotNet.Diagnostics;
using System.Collections.Concurrent;
using static PaintDotNet.Runtime.GCHandleT;

namespace PaintDotNet.Runtime;

internal sealed class GCHandlePool
{
    /// <summary>
    /// Indexed by the enum's integer value, which is why each array holds exactly four entries; for
    /// example GCHandleType.Pinned (3) maps to the last queue.
    /// </summary>
    private readonly ConcurrentQueue<GCHandle>[] pools;

    /// <summary>
    /// Normal handles to each queue; the finalizer reaches the queues through these handles.
    /// </summary>
    private readonly GCHandleT<ConcurrentQueue<GCHandle>>[] poolHandles;

    static GCHandlePool()
    {
        Shared = new();
        Validate.IsTrue(EnumUtil.GetValues<GCHandleType>().Count == 4); // this is hard-coded elsewhere, fix that before changing again
    }

    public static GCHandlePool Shared { get; }

    private GCHandlePool()
    {
        this.pools =
        [
            new(),
            new(),
            new(),
            new()
        ];

        this.poolHandles =
        [
            Alloc(this.pools[0]),
            Alloc(this.pools[1]),
            Alloc(this.pools[2]),
            Alloc(this.pools[3])
        ];
    }

    /// <summary>
    /// Frees each queue handle and every idle handle still queued; handles that are rented out are
    /// not tracked and are not freed here.
    /// </summary>
    ~GCHandlePool()
    {
        for (int i = 0; i < this.poolHandles.Length; ++i)
        {
            var pool = this.poolHandles[i].Target.NotNull();
            this.poolHandles[i].Free();
            while (pool.TryDequeue(out GCHandle gcHandle))
            {
                if (gcHandle.IsAllocated)
                {
                    gcHandle.Free();
                }
            }
        }
    }

    /// <summary>
    /// A type outside the four enum values indexes past the array and throws.
    /// </summary>
    public GCHandle Rent(object target, GCHandleType type)
    {
        GCHandle gcHandle;

        if (this.pools[(int)type].TryDequeue(out gcHandle))
        {
            // Retargeting keeps the handle's kind, so a reused handle behaves like a freshly
            // allocated one of the same type.
            gcHandle.Target = target;
            return gcHandle;
        }
        else
        {
            return GCHandle.Alloc(target, type);
        }
    }

    public GCHandleT<T> Rent<T>(T target, GCHandleType type) where T : class
    {
        var gcHandle = this.Rent((object)target, type);
        // The explicit conversion checks the target's type, which always succeeds here because
        // target is already a T.
        return (GCHandleT<T>)gcHandle;
    }

    /// <summary>
    /// Unallocated (default) handles are skipped, so returning a handle that a ref overload or
    /// Ticket has already cleared does nothing. The target is cleared so an idle Normal or Pinned
    /// handle does not keep the old object alive.
    /// </summary>
    public void Return(GCHandle handle, GCHandleType type)
    {
        if (handle.IsAllocated)
        {
            handle.Target = null!;
            this.pools[(int)type].Enqueue(handle);
        }
    }

    /// <summary>
    /// Clears the caller's variable before queuing, so that variable cannot reach a handle another
    /// caller may rent next.
    /// </summary>
    public void Return(ref GCHandle handle, GCHandleType type)
    {
        var h = handle;
        handle = default;
        this.Return(h, type);
    }

    public void Return<T>(GCHandleT<T> handle, GCHandleType type)
        where T : class
    {
        this.Return((GCHandle)handle, type);
    }

    public void Return<T>(ref GCHandleT<T> handle, GCHandleType type)
        where T : class
    {
        var h = handle;
        handle = default;
        this.Return(h, type);
    }

    /// <summary>
    /// Rents in its constructor; Dispose returns the handle once and then clears it, so a second
    /// Dispose on the same value does nothing.
    /// </summary>
    public struct Ticket(GCHandlePool pool, object target, GCHandleType type) : IDisposable
    {
        public GCHandlePool Pool { get; private set; } = pool;

        public GCHandle Handle { get; private set; } = pool.Rent(target, type);

        public GCHandleType Type { get; private set; } = type;

        public void Dispose()
        {
            if (this.Handle.IsAllocated)
            {
                this.Pool.Return(this.Handle, this.Type);
                this.Handle = default;
            }
        }

        /// <summary>
        /// Gives ownership to the caller, who must return or free the handle; a later Dispose then
        /// does nothing.
        /// </summary>
        public GCHandle Detach()
        {
            var result = this.Handle;
            this.Handle = default;
            return result;
        }
    }

    public struct Ticket<T>(GCHandlePool pool, T target, GCHandleType type) : IDisposable
        where T : class
    {
        public GCHandlePool Pool { get; private set; } = pool;

        public GCHandleT<T> Handle { get; private set; } = pool.Rent(target, type);

        public GCHandleType Type { get; private set; } = type;

        public void Dispose()
        {
            if (this.Handle.IsAllocated)
            {
                this.Pool.Return(this.Handle, this.Type);
                this.Handle = default;
            }
        }

        public GCHandleT<T> Detach()
        {
            var result = this.Handle;
            this.Handle = default;
            return result;
        }
    }

    /// <summary>
    /// Intended for a using statement, so the handle goes back to the pool when the scope ends.
    /// </summary>
    public Ticket UseRental(object target, GCHandleType type)
    {
        return new Ticket(this, target, type);
    }

    public Ticket<T> UseRental<T>(T target, GCHandleType type)
        where T : class
    {
        return new Ticket<T>(this, target, type);
    }

    [Conditional("DEBUG")]
    private void OnRent()
    {
    }

    [Conditional("DEBUG")]
    private void OnAlloc()
    {
    }

    [Conditional("DEBUG")]
    private void OnReturn()
    {
    }
}
