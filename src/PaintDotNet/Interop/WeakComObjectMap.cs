using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop.Windows;
using Ptr = PointerToolkit.Ptr<TerraFX.Interop.Windows.IUnknown>;

namespace PaintDotNet.Interop;
/// <summary>
/// Caches one managed wrapper per native COM identity, keyed by the IUnknown pointer and held
/// weakly; entries whose wrapper was collected or disposed are removed after gen2 collections and
/// on gen2 trim requests.
/// </summary>
internal abstract class WeakComObjectMap : ITrimmable
{
    private const string defaultName = "<unnamed>";

    public string Name { get; }
    public WeakComObjectMap()
        : this(null)
    {
    }

    public WeakComObjectMap(string? name)
    {
        Name = name ?? defaultName;
        Gen2GCCallback.Register(
            static self =>
            {
                ((WeakComObjectMap)self).Trim(false);
                // Returning true keeps the callback registered for later collections.
                return true;
            },
            this);
        CleanupManager.RegisterTrimmableObject(this);
    }

    private readonly ConcurrentDictionary<Ptr, ObjectMapEntry> objectMap = ConcurrentDictionaryUtil.Create<Ptr, ObjectMapEntry>(ConcurrencyLevel.NumCpuBoundThreads);

    public unsafe IObjectRef? TryCreateObjectRef(IUnknown* pObject, Type interfaceType)
    {
        // The type is checked before the null pointer, so a bad type throws even for null.
        if (!typeof(IObjectRef).IsAssignableFrom(interfaceType))
        {
            throw new ArgumentException($"interfaceType must derive from {nameof(IObjectRef)}");
        }

        if (pObject == null)
        {
            return null;
        }

        // We are always retrieving IUnknown during our lookup below. In some Driver Verifier pageheap
        // scenarios, retrieving other arbitrary interfaces would come back with not-crashy pointers
        // that would corrupt the natural hashmap caching.
        // Simplest thing to do is just retrieve IUnknown which is always all we really need anyway.
        // If the caller wants some other interface, they'll have to handle seeding some other way.

        if (TryCreateObjectUncached(pObject, interfaceType, out var createdObject) is bool b)
        {
            return b ? createdObject : null;
        }

        using var unkPtr = default(ComPtr<IUnknown>);
        pObject->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<IUnknown>(), (void**)unkPtr.GetAddressOf());

        while (true)
        {
            if (objectMap.TryGetValue(unkPtr.Get(), out ObjectMapEntry? entry))
            {
                lock (entry)
                {
                    // The entry was invalidated by a trim or a lost insert race after the lookup;
                    // retry until a live entry or no entry is seen.
                    if (!entry.IsValid)
                    {
                        continue;
                    }
                    else
                    {
                        // Attempt to resolve by QI'ing the already-cached COM object
                        var existingRef = entry.Ref;
                        // A false result from TryCreateRef means the interface is not supported,
                        // so null is returned without building a new wrapper.
                        if (existingRef is not null && !existingRef.IsDisposed && existingRef.TryCreateRef(interfaceType, out IObjectRef? createdRef) is bool created)
                        {
                            return created ? createdRef : null;
                        }
                        else
                        {
                            // Create a new wrapper
                            var wrapper = TryCreateObject((IUnknown*)unkPtr, interfaceType);
                            if (wrapper is null)
                            {
                                return null;
                            }
                            else
                            {
                                // Ptr for this COM object is fine, via entry, but our reference was invalid
                                // or was assigned to the wrong interfaceType
                                // Just replace the cached wrapper and we're good now
                                entry.Ref = wrapper;
                                return wrapper;
                            }
                        }
                    }
                }
            }
            else
            {
                // Nothing cached, or our cached thing was being cleaned up at the same time as our lookup,
                // and our ptr check won the race
                IObjectRef? wrapper = TryCreateObject((IUnknown*)unkPtr, interfaceType);
                if (wrapper is null)
                {
                    return null;
                }
                else
                {
                    var entry2 = new ObjectMapEntry(wrapper);
                    if (objectMap.TryAdd(unkPtr.Get(), entry2))
                    {
                        // New keys go to gen0 so the next trim checks them first.
                        gen0Objects.Enqueue(unkPtr.Get());
                        return wrapper;
                    }
                    else
                    {
                        // Another thread beat us to it
                        wrapper.Dispose();
                        // The losing entry's handle is returned at once and its finalizer
                        // suppressed; the loop then uses the winner's entry.
                        entry2.Invalidate();
                        continue;
                    }
                }
            }
        }
    }

    private readonly ConcurrentQueue<Ptr> gen0Objects = new();
    private readonly ConcurrentQueue<Ptr> gen2Objects = new();
    private int gen2Count = 0;
    /// <summary>
    /// The gen2 queue is scanned only once this many survivors have built up, or on a forced trim.
    /// </summary>
    private int gen2CountMax = 1024;
    private readonly Lock trimSync = new();
    private readonly ConcurrentQueue<Ptr> trimNotRemovedBuffer = new();

    private sealed class ObjectMapEntry
    {
        /// <summary>
        /// Weak handle, so the cache itself never keeps a wrapper alive.
        /// </summary>
        private GCHandleT<IObjectRef> weakRef;

        public ObjectMapEntry(IObjectRef objectRef)
        {
            weakRef = GCHandlePool.Shared.Rent<IObjectRef>(objectRef, GCHandleType.Weak);
        }

        ~ObjectMapEntry()
        {
            ReturnHandle();
        }

        /// <summary>
        /// False once the handle is returned; Ref then throws, so callers check this under the
        /// entry lock.
        /// </summary>
        public bool IsValid => weakRef.IsAllocated;

        public IObjectRef? Ref
        {
            get
            {
                VerifyValid();
                return weakRef.Target;
            }
            set
            {
                VerifyValid();
                weakRef.Target = value;
                // Needed because Invalidate may have suppressed finalization while the handle is
                // still live.
                GC.ReRegisterForFinalize(this);
            }
        }

        public void Invalidate()
        {
            ReturnHandle();
            GC.SuppressFinalize(this);
        }

        private void ReturnHandle()
        {
            GCHandlePool.Shared.Return(ref weakRef, GCHandleType.Weak);
        }

        private void VerifyValid()
        {
            if (!weakRef.IsAllocated)
            {
                throw new InvalidOperationException();
            }
        }
    }

    protected abstract unsafe IObjectRef? TryCreateObject(IUnknown* pUnknown, Type interfaceType);

    protected virtual unsafe bool? TryCreateObjectUncached(IUnknown* pUnknown, Type interfaceType, [NotNullWhen(true)] out IObjectRef? objectRef)
    {
        objectRef = null;
        return null;
    }

    void ITrimmable.Trim(TrimMode trimMode)
    {
        if (trimMode == TrimMode.Gen2)
        {
            Trim(true);
        }
    }

    private unsafe void Trim(bool forceFullTrim)
    {
        // Only one trim at a time may drain the queues; lookups keep running alongside it.
        using var l = trimSync.EnterScope();

        int disposedCount = 0;
        int finalizedCount = 0;

        int gen0Trimmed = 0;
        int gen2Trimmed = 0;

        while (gen0Objects.TryDequeue(out Ptr ptr))
        {
            ++gen0Trimmed;

            // Every queued key must still be in the map, because only a trim removes keys and it
            // also dequeues them.
            if (!objectMap.TryGetValue(ptr, out var entry))
            {
                throw new InternalErrorException();
            }
            else
            {
                if (RemoveEntryIfNeeded(ptr, entry, ref finalizedCount, ref disposedCount))
                {
                    // It was actually removed
                    // Don't even put it in trimNotRemovedBuffer
                }
                else
                {
                    trimNotRemovedBuffer.Enqueue(ptr);
                }
            }
        }

        // Each full pass leaves the gen2 limit at twice the survivors; for example 300 survivors
        // gives a limit of 600.
        if (forceFullTrim || gen2Count >= gen2CountMax)
        {
            while (gen2Objects.TryDequeue(out Ptr ptr))
            {
                --gen2Count;
                ++gen2Trimmed;

                if (!objectMap.TryGetValue(ptr, out var entry))
                {
                    throw new InternalErrorException();
                }
                else
                {
                    if (RemoveEntryIfNeeded(ptr, entry, ref finalizedCount, ref disposedCount))
                    {
                        // It was actually removed
                        // Don't even put it in trimNotRemovedBuffer
                    }
                    else
                    {
                        trimNotRemovedBuffer.Enqueue(ptr);
                    }
                }
            }

            int remaining = trimNotRemovedBuffer.Count;
            // checked makes an overflowing limit throw instead of wrapping negative.
            gen2CountMax = checked(remaining * 2); // don't let gen2 count get overly high so we don't dequeue too often
        }

        // Survivors of either queue move to gen2, so a long-lived entry is rescanned only in full
        // passes.
        while (trimNotRemovedBuffer.TryDequeue(out Ptr ptr))
        {
            // They will end up in gen2Objects to be processed once gen2Count is high enough
            gen2Objects.Enqueue(ptr);
            ++gen2Count;
        }
    }

    /// <summary>
    /// Removes the entry only when its wrapper was collected or disposed; a live wrapper leaves it
    /// in place and returns false.
    /// </summary>
    private unsafe bool RemoveEntryIfNeeded(IUnknown* pUnknown, ObjectMapEntry entry, ref int finalizedCount, ref int disposedCount)
    {
        lock (entry)
        {
            if (!entry.IsValid)
            {
                return false;
            }
            else
            {
                var r = entry.Ref;
                if (r is null)
                {
                    // Already finalized
                    ++finalizedCount;
                }
                else if (r.IsDisposed)
                {
                    ++disposedCount;
                }
                else
                {
                    return false;
                }
                // Invalidated inside the lock so a lookup holding the same entry retries instead
                // of using a dead handle.
                entry.Invalidate();
            }
        }

        if (!objectMap.TryRemove(pUnknown, out var removedEntry))
        {
            throw new InternalErrorException($"could not remove invalidated entry from {nameof(objectMap)}");
        }

        if (entry != removedEntry)
        {
            throw new InternalErrorException($"{nameof(entry)} that was removed from {nameof(objectMap)} was not the same as the one that was retrieved");
        }

        return true;
    }
}
