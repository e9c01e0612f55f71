/*
 * Keeps a set that many threads can read and change, guarded by one reader/writer lock. Reads go
 * to an immutable base view or, once a change has been made, to a write buffer (a builder created
 * from that view). Snapshots, transforms and flattens fold the buffer back into a new base view
 * and count how many views have been layered on top. When more than maxBaseViewChainDepth layers
 * build up, the base view is wrapped in an AsyncFlattener that keeps answering queries from the
 * layered view while a flattened copy is made in the background, each flatten waiting for the one
 * before it. Trimming forces a flatten.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// Implements a concurrent <see cref="IMutableSetView{TItem}"/>, where modifications are
    /// generally performed asynchronously.
    /// </summary>
    internal sealed class AsyncMutableSetView<TItem>
        : IMutableSetView<TItem>
        , ITrimmable
    {
        /// <summary>
        /// Number of layers (flushes plus transforms) allowed since the last flatten; the ninth
        /// layer, which takes the depth to 9, starts a flatten.
        /// </summary>
        private const int maxBaseViewChainDepth = 8;

        private readonly SafeReaderWriterLockSlim rwLock = new();
        /// <summary>
        /// Current immutable view; it is an AsyncFlattener while a flatten is running.
        /// </summary>
        private ISetView<TItem> baseView;
        /// <summary>
        /// Incremented by each flush and each transform, and reset to zero when a flatten starts or
        /// on Clear.
        /// </summary>
        private int baseViewChainDepth;
        /// <summary>
        /// Created on the first Add or Remove after a flush; while it is non-null,
        /// ContainsWhileLocked consults it instead of baseView.
        /// </summary>
        private ISetViewBuilder<TItem>? writeBuffer;
        /// <summary>
        /// Task of the most recent flatten; each new AsyncFlattener awaits it first, so flattens
        /// finish in order.
        /// </summary>
        private Task flattenTask;

        public AsyncMutableSetView()
            : this(SetView<TItem>.Empty)
        {
        }

        public AsyncMutableSetView(IEqualityComparer<TItem> comparer)
            : this(SetView.Create<TItem>(comparer))
        {
        }

        public AsyncMutableSetView(ISetView<TItem> initialItems)
        {
            this.baseView = initialItems;
            this.baseViewChainDepth = 0;
            this.writeBuffer = null;
            this.flattenTask = Task.CompletedTask;

            // Lets the cleanup manager call Trim, which flattens the set.
            CleanupManager.RegisterTrimmableObject(this);
        }

        private void IncrementBaseViewChainDepthWhileWriteLocked()
        {
            ++this.baseViewChainDepth;
        }

        private void ResetBaseViewChainDepthWhileWriteLocked()
        {
            this.baseViewChainDepth = 0;
        }

        public IEqualityComparer<TItem> Comparer => this.baseView.Comparer;

        public bool Add(TItem item)
        {
            // The membership test runs under the read lock, so adding an item that is already
            // present never creates a write buffer; the buffer's own Add result is what gets
            // returned.
            using (this.rwLock.UseReadLock())
            {
                if (this.ContainsWhileLocked(item))
                {
                    return false;
                }
            }

            using (this.rwLock.UseWriteLock())
            {
                return this.GetWriteBufferWhileWriteLocked().Add(item);
            }
        }

        public void Clear()
        {
            using (this.rwLock.UseWriteLock())
            {
                // The new empty view keeps the current comparer; resetting flattenTask means the
                // next flatten does not wait on work for the discarded contents.
                this.baseView = SetView.Create<TItem>(this.Comparer);
                this.ResetBaseViewChainDepthWhileWriteLocked();
                this.writeBuffer = null;
                this.flattenTask = Task.CompletedTask;
            }
        }

        public bool Contains(TItem item)
        {
            using (this.rwLock.UseReadLock())
            {
                return this.ContainsWhileLocked(item);
            }
        }

        private bool ContainsWhileLocked(TItem item)
        {
            // A non-null buffer yields a non-null bool, so baseView is consulted only when
            // writeBuffer is null.
            return ((ISetView<TItem>?)this.writeBuffer)?.Contains(item)
                ?? this.baseView.Contains(item);
        }

        public Task FlattenAsync()
        {
            return this.ToFlattenedAsync();
        }

        IEnumerator<TItem> IEnumerable<TItem>.GetEnumerator()
        {
            var snapshot = this.GetSnapshot();
            return snapshot.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            var snapshot = this.GetSnapshot();
            return snapshot.GetEnumerator();
        }

        /// <summary>
        /// With no pending changes this returns baseView under the read lock alone; otherwise the
        /// buffer is flushed into a new base view under the write lock.
        /// </summary>
        public ISetView<TItem> GetSnapshot()
        {
            using (this.rwLock.UseReadLock())
            {
                if (this.writeBuffer == null || !this.writeBuffer.IsModified)
                {
                    return this.baseView;
                }
            }

            using (this.rwLock.UseWriteLock())
            {
                // If another thread flushed between the two locks, this sees a null buffer and
                // returns at once.
                this.FlushWriteBufferWhileWriteLocked();
                return this.baseView;
            }
        }

        public bool Remove(TItem item)
        {
            using (this.rwLock.UseReadLock())
            {
                if (!this.ContainsWhileLocked(item))
                {
                    return false;
                }
            }

            using (this.rwLock.UseWriteLock())
            {
                return this.GetWriteBufferWhileWriteLocked().Remove(item);
            }
        }

        /// <summary>
        /// With nothing pending, this hands off to the base view's own async flatten; otherwise it
        /// starts a flatten or reuses the running one, after which baseView is an AsyncFlattener
        /// whose task is returned.
        /// </summary>
        public Task<ISetView<TItem>> ToFlattenedAsync()
        {
            using (this.rwLock.UseReadLock())
            {
                if ((this.writeBuffer == null || !this.writeBuffer.IsModified) && this.baseView is ISetViewToFlattenedAsync<TItem> flatteningView)
                {
                    return flatteningView.ToFlattenedAsync();
                }
            }

            using (this.rwLock.UseWriteLock())
            {
                this.FlattenAsyncWhileWriteLocked();
                return this.baseView.ToFlattenedAsync();
            }
        }

        public void Transform(Func<ISetView<TItem>, ISetView<TItem>> newViewGenerator)
        {
            using (this.rwLock.UseWriteLock())
            {
                this.PushQueryWhileWriteLocked(newViewGenerator);
            }
        }

        void ITrimmable.Trim(TrimMode trimMode)
        {
            using var traceScope = Systrace.BeginEvent("AsyncMutableSetView::Trim");
            // Blocks the trimming thread until the flattened view is ready.
            this.ToFlattenedAsync().Wait();
        }

        private ISetViewBuilder<TItem> GetWriteBufferWhileWriteLocked()
        {
            // One builder is reused for every write until the next flush.
            return this.writeBuffer ??= this.baseView.ToSetViewBuilder();
        }

        private void PushQueryWhileWriteLocked(Func<ISetView<TItem>, ISetView<TItem>> newViewGenerator)
        {
            this.FlushWriteBufferWhileWriteLocked();

            // A null result from the generator fails this pattern and is reported as an internal
            // error.
            if (newViewGenerator(this.baseView) is not ISetView<TItem> newView)
            {
                throw new InternalErrorException();
            }

            this.baseView = newView;
            this.IncrementBaseViewChainDepthWhileWriteLocked();

            // Example: eight flushes since the last flatten plus this transform give depth 9,
            // which starts a flatten.
            this.FlattenAsyncIfNecessaryWhileWriteLocked();
        }

        /// <summary>
        /// Starts an asynchronous flatten operation, if
        /// <see cref="AsyncMutableSetView{TItem}.maxBaseViewChainDepth"/> has been reached.
        /// </summary>
        private void FlattenAsyncIfNecessaryWhileWriteLocked()
        {
            if (this.baseViewChainDepth > maxBaseViewChainDepth)
            {
                this.FlattenAsyncWhileWriteLocked();
            }
        }

        /// <summary>
        /// Same depth check for callers that have already flushed; it throws if a write buffer is
        /// still present.
        /// </summary>
        private void FlattenAsyncIfNecessaryWhileWriteLockedAndFlushed()
        {
            if (this.writeBuffer is not null)
            {
                throw new InternalErrorException();
            }

            if (this.baseViewChainDepth > maxBaseViewChainDepth)
            {
                this.FlattenAsyncWhileWriteLockedAndFlushed();
            }
        }

        /// <summary>
        /// Starts an asynchronous flatten operation, unless there are no changes
        /// or an existing flatten is already underway.
        /// </summary>
        private void FlattenAsyncWhileWriteLocked()
        {
            // With no pending changes and a flatten already wrapping the base view, there is
            // nothing new to flatten.
            if ((this.writeBuffer == null || !this.writeBuffer.IsModified)
                && this.baseView is AsyncFlattener)
            {
                return;
            }

            this.FlushWriteBufferWhileWriteLocked();

            this.FlattenAsyncWhileWriteLockedAndFlushed();
        }

        /// <summary>
        /// Starts an asynchronous flatten operation, unless there is already
        /// an existing flatten underway.
        /// </summary>
        private void FlattenAsyncWhileWriteLockedAndFlushed()
        {
            if (this.writeBuffer is not null)
            {
                throw new InternalErrorException();
            }

            if (this.baseView is AsyncFlattener)
            {
                return;
            }

            // The new flattener chains on the previous flattenTask and wraps the current view,
            // which keeps serving queries until flattening finishes.
            var flattener = new AsyncFlattener(this.flattenTask, this.baseView);
            this.baseView = flattener;
            // The flattener becomes the single layer that later writes build on, so the depth
            // starts over.
            this.ResetBaseViewChainDepthWhileWriteLocked();
            this.flattenTask = flattener.ToFlattenedAsync();
        }

        private void FlushWriteBufferWhileWriteLocked()
        {
            if (this.writeBuffer == null)
            {
                return;
            }

            // An unmodified buffer is simply dropped, so no layer is counted.
            if (!this.writeBuffer.IsModified)
            {
                this.writeBuffer = null;
                return;
            }

            var newView = ((IToSetView<TItem>)this.writeBuffer).ToSetView();
            this.baseView = newView;
            this.writeBuffer = null;

            this.IncrementBaseViewChainDepthWhileWriteLocked();

            // The buffer was nulled just above, which the flushed variant requires.
            this.FlattenAsyncIfNecessaryWhileWriteLockedAndFlushed();
        }

        /// <summary>
        /// Stands in as the base view during a flatten: queries use the wrapped view until the
        /// background task swaps in the flattened result.
        /// </summary>
        private sealed class AsyncFlattener
            : ISetView<TItem>
            , ISetViewToFlattened<TItem>
            , ISetViewToFlattenedAsync<TItem>
        {
            /// <summary>
            /// Volatile, so readers on other threads see the flattened view once
            /// InitializeFlattenTask stores it.
            /// </summary>
            private volatile ISetView<TItem> view;
            private readonly Task<ISetView<TItem>> flattenTask;

            public AsyncFlattener(Task antecedentTask, ISetView<TItem> view)
            {
                this.view = view;
                this.flattenTask = this.InitializeFlattenTask(antecedentTask, view);
            }

            private async Task<ISetView<TItem>> InitializeFlattenTask(Task antecedentTask, ISetView<TItem> view)
            {
                // Waiting for the earlier flatten first keeps flattens from overlapping.
                await antecedentTask.ConfigureAwait(false);
                var result = await view.ToFlattenedAsync().ConfigureAwait(false);
                this.view = result;
                return result;
            }

            public IEqualityComparer<TItem> Comparer => this.view.Comparer;

            public bool Contains(TItem item)
            {
                return this.view.Contains(item);
            }

            public ISetView<TItem> ToFlattened()
            {
                // Blocks the caller until the flatten completes.
                return this.flattenTask.Result;
            }

            public Task<ISetView<TItem>> ToFlattenedAsync()
            {
                return this.flattenTask;
            }

            public IEnumerator<TItem> GetEnumerator()
            {
                return this.view.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return ((System.Collections.IEnumerable)this.view).GetEnumerator();
            }
        }
    }
}
