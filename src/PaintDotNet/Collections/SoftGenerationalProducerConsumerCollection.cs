/*
 * Splits one producer-consumer collection into generations. New items always go into the gen0 bag,
 * and the optional gen1 bag holds the previous gen0. Older bags are held only through soft
 * references in a queue, so their items can be lost once a target is collected. AdvanceGeneration
 * shifts bags down one generation under the lock, while TryAdd and TryTake take no lock and rely
 * on the bags' own thread-safety. TryTake drains newest first, then gen1, then gen2, while Count,
 * IsEmpty, ToArray and DetachItems lock and walk every live generation.
 */
using PaintDotNet.Runtime;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using PaintDotNet;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// An <see cref="IProducerConsumerCollection{T}"/> that has soft references for bags that are in generation 2.
    /// I.e., the cleanest (least-accessed) generation.
    /// </summary>
    internal partial class SoftGenerationalProducerConsumerCollection<T, TCollection> : IProducerConsumerCollection2<T>
        where TCollection : class, IProducerConsumerCollection2<T>
        , new()
    {
        // When TryAdd is called, we always add to gen0Bag.
        // When we want to shrink, we call AdvanceGeneration
        // to replace gen0Bag with a new bag, and effectively
        // copy all set references down by 1 generation. Then
        // gen2Bags gets new references.
        private TCollection gen0Bag;
        private TCollection gen1Bag;
        private readonly ConcurrentQueue<SoftReference<TCollection>> softGen2Bags;
        private readonly bool enableGen1;
        /// <summary>
        /// Counts successful adds since the last advance, clear or detach; a zero here is one of
        /// the signs AdvanceGeneration uses to decide nothing changed.
        /// </summary>
        private long addGen0Count;
        /// <summary>
        /// Consecutive AdvanceGeneration calls that found nothing to move; reset to 0 by any real
        /// advance.
        /// </summary>
        private int emptyAdvanceCount;
        private readonly Lock sync = new();

        public SoftGenerationalProducerConsumerCollection(bool enableGen1 = false)
        {
            gen0Bag = new TCollection();
            // With gen1 disabled this stays null, and every read is guarded by enableGen1 or a
            // null check.
            gen1Bag = enableGen1 ? new TCollection() : null!;
            softGen2Bags = new();
            this.enableGen1 = enableGen1;
        }

        /// <summary>
        /// Copies all the items into a new generation, and releases the old generation.
        /// </summary>
        /// <returns>
        /// How many consecutive times AdvanceGeneration has resulted in the same generation.
        /// This is useful for deciding whether to stop and wait for a collection.
        /// </returns>
        public int AdvanceGeneration()
        {
            using var trace = Systrace.BeginEvent($"SoftGenerationalProducerConsumerCollection::AdvanceGeneration");
            using var _ = sync.EnterScope();

            // Exchange reads and resets the add counter in one step, so the next call sees only
            // later adds. For example, two calls in a row with no adds and empty bags return 1,
            // then 2.
            if (Interlocked.Exchange(ref addGen0Count, 0) == 0
                && gen0Bag.IsEmpty
                && (!enableGen1 || gen1Bag.IsEmpty)
            )
            {
                ++emptyAdvanceCount;
                return emptyAdvanceCount;
            }

            SoftReference<TCollection>? weakGen2Bag;
            // Dequeues from the front, dropping references whose targets are gone, and stops at
            // the first live one or when the queue runs out.
            while (softGen2Bags.TryDequeue(out weakGen2Bag) && weakGen2Bag.Target is null)
            {
            }

            var newGen0Bag = new TCollection();
            var newGen1Bag = enableGen1 ? gen0Bag : null;
            // Without gen1, gen0 goes straight into the soft queue; with it, gen0 becomes gen1 and
            // the old gen1 goes into the soft queue.
            var newGen2BagRef = enableGen1 ? gen1Bag : gen0Bag;

            gen0Bag = newGen0Bag;
            gen1Bag = newGen1Bag!;

            // The new reference goes to the back and the live one dequeued above is requeued
            // behind it, so the queue rotates; dead references skipped by the scan are gone for
            // good.
            softGen2Bags.Enqueue(new SoftReference<TCollection>(newGen2BagRef));
            if (weakGen2Bag is not null)
            {
                softGen2Bags.Enqueue(weakGen2Bag);
            }

            emptyAdvanceCount = 0;
            return 0;
        }

        public void Clear()
        {
            using var _ = sync.EnterScope();

            // Dead soft references are skipped; live bags are emptied in place and their
            // references stay queued.
            foreach (var item in softGen2Bags)
            {
                if (item.Target is not TCollection bag)
                {
                    continue;
                }
                bag.Clear();
            }

            gen1Bag?.Clear();
            Volatile.Write(ref addGen0Count, 0);
            gen0Bag.Clear();
        }

        /// <summary>
        /// Swaps in fresh bags and empties the soft queue under the lock, then returns a lazy
        /// sequence that drains the detached bags outside it; items leave the bags only as the
        /// caller enumerates.
        /// </summary>
        public IEnumerable<T> DetachItems()
        {
            List<TCollection> bags = new();
            using (sync.EnterScope())
            {
                bags.Add(gen0Bag);
                gen0Bag = new TCollection();

                Volatile.Write(ref addGen0Count, 0);

                if (enableGen1)
                {
                    bags.Add(gen1Bag);
                    gen1Bag = new TCollection();
                }

                while (softGen2Bags.TryDequeue(out var softBag))
                {
                    if (softBag.Target is TCollection bag)
                    {
                        bags.Add(bag);
                    }
                }
            }

            return EnumerateBags(bags);
        }

        /// <summary>
        /// Each bag is drained with TryTake, so a second enumeration of the same list yields
        /// nothing.
        /// </summary>
        private IEnumerable<T> EnumerateBags(List<TCollection> bags)
        {
            foreach (var bag in bags)
            {
                while (bag.TryTake(out var item))
                {
                    yield return item;
                }
            }
        }

        public bool TryAdd(T item)
        {
            // Only an add that gen0 accepts counts toward addGen0Count.
            if (!gen0Bag.TryAdd(item))
            {
                return false;
            }
            Interlocked.Increment(ref addGen0Count);
            return true;
        }

        public bool TryTake([MaybeNullWhen(false)] out T item)
        {
            if (gen0Bag.TryTake(out item))
            {
                return true;
            }

            if (enableGen1 && gen1Bag.TryTake(out item))
            {
                return true;
            }

            // Fast path: tries the front soft bag without changing the queue.
            if (softGen2Bags.TryPeek(out var bag)
                && bag.Target is { } target
                && target.TryTake(out item)
            )
            {
                return true;
            }

            // Slow path: each dequeued reference that is dead, or whose bag yields nothing, is
            // dropped from the queue; the first bag that yields an item is requeued at the back.
            while (softGen2Bags.TryDequeue(out bag))
            {
                if (bag.Target is { } target2 && target2.TryTake(out item))
                {
                    softGen2Bags.Enqueue(bag);
                    return true;
                }
            }

            item = default!;
            return false;
        }

        #region ICollection Explicit Implementation

        /// <summary>
        /// Sums the counts under the lock; soft references whose target is gone add nothing.
        /// </summary>
        int ICollection.Count
        {
            get
            {
                using var _ = sync.EnterScope();

                int result = gen0Bag.Count;

                if (enableGen1)
                {
                    result += gen1Bag.Count;
                }

                foreach (var bag in softGen2Bags)
                {
                    if (bag.Target is { } target)
                    {
                        result += target.Count;
                    }
                }

                return result;
            }
        }

        bool ICollection.IsSynchronized => false;

        object ICollection.SyncRoot => throw new NotSupportedException();

        #endregion

        #region IProducerConsumerCollection2<T> Explicit Implementation

        /// <summary>
        /// Returns false at the first non-empty bag found, checking newest generations first.
        /// </summary>
        bool IProducerConsumerCollection2<T>.IsEmpty
        {
            get
            {
                using var _ = sync.EnterScope();

                if (!gen0Bag.IsEmpty)
                {
                    return false;
                }

                if (enableGen1 && !gen1Bag.IsEmpty)
                {
                    return false;
                }

                foreach (var bag in softGen2Bags)
                {
                    if (bag.Target is { } target && !target.IsEmpty)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        #endregion

        #region IProducerConsumerCollection Explicit Implementation

        void IProducerConsumerCollection<T>.CopyTo(T[] array, int index)
        {
            CopyToImpl(array, index);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            CopyToImpl(array, index);
        }

        /// <summary>
        /// Copies through a ToArray snapshot; Array.CopyTo throws if the destination is too small
        /// from arrayIndex on.
        /// </summary>
        private void CopyToImpl(Array array, int arrayIndex)
        {
            var items = ((IProducerConsumerCollection<T>)this).ToArray();
            items.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Collects the live bag instances under the lock, with the HashSet keeping any bag from
        /// being listed twice. The caller owns and disposes the returned pooled list.
        /// </summary>
        private PooledArrayList<TCollection> EnumerateBags()
        {
            var allBags = PooledArrayList<TCollection>.Get();
            var seen = new HashSet<TCollection>();

            using (sync.EnterScope())
            {
                var gen0 = gen0Bag;
                if (seen.Add(gen0))
                {
                    allBags.Add(gen0);
                }

                var gen1 = gen1Bag;
                if (gen1 is not null && seen.Add(gen1))
                {
                    allBags.Add(gen1);
                }

                foreach (var softGen2Bag in softGen2Bags)
                {
                    if (softGen2Bag.Target is not { } bag)
                    {
                        continue;
                    }

                    if (seen.Add(bag))
                    {
                        allBags.Add(bag);
                    }
                }
            }

            return allBags;
        }

        /// <summary>
        /// Bags are copied after the lock is released, so the result is not one atomic snapshot
        /// across generations; no items are removed.
        /// </summary>
        T[] IProducerConsumerCollection<T>.ToArray()
        {
            using var result = PooledArrayList<T>.Get();
            using var allBags = EnumerateBags();

            foreach (var bag in allBags)
            {
                T[] items = bag.ToArray();
                result.AddRange(items);
            }

            return result.ToArray();
        }

        #endregion

        #region IEnumerable<T> Explicit Implementation

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumeratorImpl();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumeratorImpl();

        #endregion
    }
}
