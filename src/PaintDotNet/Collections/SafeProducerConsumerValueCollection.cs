using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Threading;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// Owns the disposable struct items it holds. Any items still inside when this object is
    /// finalized are disposed, and items that fail to be added are disposed too.
    /// </summary>
    internal class SafeProducerConsumerValueCollection<T, TCollection>
        : IProducerConsumerCollection2<T>
        where T : struct, IDisposable
        where TCollection : class, IProducerConsumerCollection2<T>, new()
    {
        private TCollection? collection;
        /// <summary>
        /// A GCHandle keeps the inner collection reachable, so it is still alive when the finalizer
        /// runs and can dispose its items.
        /// </summary>
        private GCHandle collectionHandle;

        public SafeProducerConsumerValueCollection()
        {
            this.collection = new TCollection();
            this.collectionHandle = GCHandlePool.Shared.Rent(this.collection, GCHandleType.Normal);
        }

        ~SafeProducerConsumerValueCollection()
        {
            using var ev = Systrace.BeginEvent("~SafeProducerConsumerValueCollection");

            if (this.collectionHandle.IsAllocated)
            {
                try
                {
                    // Swapping the field to null lets Add detect a race with finalization and
                    // dispose an item it added too late.
                    TCollection? collection = Interlocked.Exchange(ref this.collection, default);

                    if (collection is not null && !collection.IsEmpty)
                    {
                        DisposeCollectionItems(collection);
                    }
                }
                finally
                {
                    // Always close the handle, no matter if any exceptions happened.
                    GCHandlePool.Shared.Return(ref this.collectionHandle, GCHandleType.Normal);
                }
            }
        }

        private static void DisposeCollectionItems(TCollection collection)
        {
            // The formatted name is built only while tracing, so the string interpolation and the
            // Count call are skipped otherwise.
            using var ev = Systrace.BeginEvent(
                Systrace.IsTracing
                    ? $"SafeProducerConsumerValueCollection<{typeof(T).Name},{typeof(TCollection).Name}>::DisposeCollectionItems[{collection.Count:N0}]"
                    : string.Empty);

            while (collection.TryTake(out T item))
            {
                item.Dispose();
            }
        }

        /// <summary>
        /// After finalization the field is null, so the collection reports itself as empty instead
        /// of throwing.
        /// </summary>
        public bool IsEmpty => Volatile.Read(in this.collection)?.IsEmpty ?? true;

        public int Count => Volatile.Read(in this.collection)?.Count ?? 0;

        bool ICollection.IsSynchronized => false;

        object ICollection.SyncRoot => throw new NotSupportedException();

        public void Add(T item)
        {
            // The null-forgiving operator holds because a live caller keeps this object reachable,
            // so the finalizer cannot have cleared the field yet.
            TCollection collection = Volatile.Read(in this.collection)!;

            if (collection.TryAdd(item))
            {
                // If we just added, check if while we were doing so, the collection was disposed (GC collected it)
                TCollection? collection2 = Volatile.Read(in this.collection);
                if (collection2 is null)
                {
                    // Oops, the collection was disposed while we were adding to it. We need to dispose
                    // all the items now.
                    DisposeCollectionItems(collection);
                }
            }
            else
            {
                // Item disposal is sort of like reference counting. Since we failed to
                // add it to the collection, we need to dispose it now since we know
                // the collection won't do it.
                item.Dispose();
                throw new InternalErrorException();
            }

            // Keeps this object alive until the add is finished, so the finalizer cannot run
            // halfway through and leave an item undisposed.
            GC.KeepAlive(this);
        }

        public void Clear()
        {
            // Clear disposes each item it removes, instead of just dropping them.
            DisposeCollectionItems(Volatile.Read(in this.collection)!);
            GC.KeepAlive(this);
        }

        void IProducerConsumerCollection<T>.CopyTo(T[] array, int index)
        {
            Volatile.Read(in collection)!.CopyTo(array, index);
            GC.KeepAlive(this);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            Volatile.Read(in collection)!.CopyTo(array, index);
            GC.KeepAlive(this);
        }

        T[] IProducerConsumerCollection<T>.ToArray()
        {
            T[] result = Volatile.Read(in collection)!.ToArray();
            GC.KeepAlive(this);
            return result;
        }

        bool IProducerConsumerCollection<T>.TryAdd(T item)
        {
            // We're explicitly not implementing this because it's undocumented
            // if we should throw when this returns false, which raises more
            // questions than answers when it comes to disposing the item.
            this.Add(item);
            // Add either adds the item or throws, so reaching this line always means the item was
            // added.
            return true;
        }

        public bool TryTake([MaybeNullWhen(false)] out T item)
        {
            bool result = Volatile.Read(in collection)!.TryTake(out item);
            GC.KeepAlive(this);
            return result;
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return this.GetEnumeratorImpl();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumeratorImpl();
        }

        private IEnumerator<T> GetEnumeratorImpl()
        {
            TCollection? collection = Volatile.Read(in this.collection);

            foreach (T item in collection!)
            {
                yield return item;
            }

            // This runs only when enumeration completes. It holds the owner alive for the whole
            // enumeration.
            GC.KeepAlive(this);
        }
    }
}
