/*
 * Keeps a thread-safe mutable set on top of immutable set views. Changes collect in a lazily made
 * builder (writeBuffer) that answers reads while it exists; snapshots, Transform and flatten
 * requests turn it into a new base view. Each such new layer raises baseViewChainDepth, and past
 * MaxBaseViewChainDepth the base view is wrapped in an AsyncFlattener that flattens it in the
 * background after any earlier flatten, chained through flattenTask. Methods named ...WhileLocked
 * or ...WhileWriteLocked expect the caller to already hold the matching rwLock lock.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace PaintDotNet.Collections
{
    internal sealed class AsyncMutableSetView<T>
        : IMutableSetView<T>
        , ITrimmable
    {
        #region General
        public AsyncMutableSetView()
            : this(SetView<T>.Empty)
        {
        }

        public AsyncMutableSetView(IEqualityComparer<T> comparer)
            : this(SetView.Create<T>(comparer))
        {
        }

        /// <summary>
        /// initialItems is used as is at depth 0, and the completed flattenTask gives the first
        /// AsyncFlattener nothing to wait on; the object is registered with CleanupManager for
        /// trimming.
        /// </summary>
        public AsyncMutableSetView(ISetView<T> initialItems)
        {
            this.baseView = initialItems;
            this.baseViewChainDepth = 0;
            this.writeBuffer = null;
            flattenTask = Task.CompletedTask;

            CleanupManager.RegisterTrimmableObject(this);
        }

        public IEqualityComparer<T> Comparer => this.baseView.Comparer;
        #endregion

        #region Generic Operations
        /// <summary>
        /// The read-locked check skips making a builder for an item already present. Under the
        /// write lock the builder's Add decides the result, which covers an item added by another
        /// thread between the two locks.
        /// </summary>
        public bool Add(T item)
        {
            using (this.rwLock.UseReadLock())
            {
                if (ContainsWhileLocked(item))
                {
                    return false;
                }
            }

            using (this.rwLock.UseWriteLock())
            {
                return GetWriteBufferWhileWriteLocked().Add(item);
            }
        }

        /// <summary>
        /// Starts over with an empty view that keeps the comparer, discarding pending writes and
        /// forgetting any running flatten for the old content.
        /// </summary>
        public void Clear()
        {
            using (this.rwLock.UseWriteLock())
            {
                this.baseView = SetView.Create<T>(Comparer);
                ResetBaseViewChainDepthWhileWriteLocked();
                this.writeBuffer = null;
                this.flattenTask = Task.CompletedTask;
            }
        }

        public bool Contains(T item)
        {
            using (this.rwLock.UseReadLock())
            {
                return ContainsWhileLocked(item);
            }
        }

        /// <summary>
        /// A present builder answers alone; the base view is asked only when writeBuffer is null.
        /// </summary>
        private bool ContainsWhileLocked(T item)
        {
            return this.writeBuffer?.Contains(item) ?? this.baseView.Contains(item);
        }

        public Task FlattenAsync()
        {
            return ToFlattenedAsync();
        }

        /// <summary>
        /// Enumerates an immutable snapshot, which may flush pending writes first.
        /// </summary>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return GetSnapshot().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetSnapshot().GetEnumerator();
        }

        /// <summary>
        /// Returns the base view under the read lock when nothing is pending; otherwise flushes
        /// under the write lock, which does nothing if another thread already flushed.
        /// </summary>
        public ISetView<T> GetSnapshot()
        {
            using (this.rwLock.UseReadLock())
            {
                if (this.writeBuffer is null || !this.writeBuffer.IsModified)
                {
                    return this.baseView;
                }
            }

            using (this.rwLock.UseWriteLock())
            {
                FlushWriteBufferWhileWriteLocked();
                return this.baseView;
            }
        }

        /// <summary>
        /// Absent items return false without creating a builder; the builder's Remove settles a
        /// race with another remover.
        /// </summary>
        public bool Remove(T item)
        {
            using (this.rwLock.UseReadLock())
            {
                if (!ContainsWhileLocked(item))
                {
                    return false;
                }
            }

            using (this.rwLock.UseWriteLock())
            {
                return GetWriteBufferWhileWriteLocked().Remove(item);
            }
        }

        /// <summary>
        /// With nothing pending and an asynchronously flattenable base view, that view's task is
        /// returned under the read lock alone; otherwise writes are flushed and an AsyncFlattener
        /// is installed whose task is returned.
        /// </summary>
        public Task<ISetView<T>> ToFlattenedAsync()
        {
            using (this.rwLock.UseReadLock())
            {
                if (this.writeBuffer is null || !this.writeBuffer.IsModified)
                {
                    if (this.baseView is ISetViewToFlattenedAsync<T> asFlattenableAsync)
                    {
                        return asFlattenableAsync.ToFlattenedAsync();
                    }
                }
            }

            using (this.rwLock.UseWriteLock())
            {
                FlattenAsyncWhileWriteLocked();
                return this.baseView.ToFlattenedAsync();
            }
        }

        /// <summary>
        /// The generator maps the flushed base view to its replacement while the write lock is
        /// held, adding one layer.
        /// </summary>
        public void Transform(Func<ISetView<T>, ISetView<T>> newViewGenerator)
        {
            Validate.IsNotNull(newViewGenerator);

            using (this.rwLock.UseWriteLock())
            {
                PushQueryWhileWriteLocked(newViewGenerator);
            }
        }

        /// <summary>
        /// Blocks until pending writes are flushed and all chained flattens have finished.
        /// </summary>
        void ITrimmable.Trim()
        {
            using (Systrace.BeginEvent(nameof(AsyncMutableSetView<T>) + "::Trim"))
            {
                ToFlattenedAsync().Wait();
            }
        }
        #endregion

        #region Write Buffer Management
        private ISetViewBuilder<T> GetWriteBufferWhileWriteLocked()
        {
            if (this.writeBuffer is null)
            {
                this.writeBuffer = this.baseView.ToSetViewBuilder();
            }

            return this.writeBuffer;
        }
        #endregion

        #region Query Push
        /// <summary>
        /// Flushing first lets the generator see every earlier write; a null result throws.
        /// </summary>
        private void PushQueryWhileWriteLocked(Func<ISetView<T>, ISetView<T>> newViewGenerator)
        {
            Validate.IsNotNull(newViewGenerator);

            FlushWriteBufferWhileWriteLocked();

            ISetView<T> newView = newViewGenerator(this.baseView);
            if (newView is null)
            {
                throw new InternalErrorException();
            }

            this.baseView = newView;
            IncrementBaseViewChainDepthWhileWriteLocked();
            FlattenAsyncIfNecessaryWhileWriteLocked();
        }
        #endregion

        #region Complex View Management
        private void FlattenAsyncIfNecessaryWhileWriteLocked()
        {
            if (this.baseViewChainDepth > MaxBaseViewChainDepth)
            {
                FlattenAsyncWhileWriteLocked();
            }
        }

        /// <summary>
        /// Reached only after a flush, so a remaining builder is an internal error.
        /// </summary>
        private void FlattenAsyncIfNecessaryWhileWriteLockedAndFlushed()
        {
            if (this.writeBuffer is not null)
            {
                throw new InternalErrorException();
            }

            // With the limit 8, depth 9 is the first value that starts a flatten.
            if (this.baseViewChainDepth > MaxBaseViewChainDepth)
            {
                FlattenAsyncWhileWriteLockedAndFlushed();
            }
        }

        /// <summary>
        /// Nothing to do when nothing is pending and the base view is already an AsyncFlattener.
        /// </summary>
        private void FlattenAsyncWhileWriteLocked()
        {
            // If there's no writeBuffer then baseView is already up to date.
            // Similarly if writeBuffer isn't modified itself then the underlying baseView is
            // also up to date.
            if (this.writeBuffer is null || !this.writeBuffer.IsModified)
            {
                if (this.baseView is AsyncFlattener)
                {
                    return;
                }
            }

            FlushWriteBufferWhileWriteLocked();
            FlattenAsyncWhileWriteLockedAndFlushed();
        }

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

            // Passing the current flattenTask makes this flatten wait for the previous one, so
            // flattens finish in order.
            AsyncFlattener newBaseView = new AsyncFlattener(this.flattenTask, this.baseView);
            this.baseView = newBaseView;
            ResetBaseViewChainDepthWhileWriteLocked();
            this.flattenTask = newBaseView.ToFlattenedAsync();
        }
        #endregion

        #region Write Buffer Flushing
        /// <summary>
        /// An unmodified builder is dropped without adding a layer; a modified one becomes the base
        /// view, adds one to the depth, and may trigger a flatten.
        /// </summary>
        private void FlushWriteBufferWhileWriteLocked()
        {
            if (this.writeBuffer is null)
            {
                return;
            }

            if (!this.writeBuffer.IsModified)
            {
                this.writeBuffer = null;
                return;
            }

            ISetView<T> newView = this.writeBuffer.ToSetView();
            this.baseView = newView;
            this.writeBuffer = null;
            IncrementBaseViewChainDepthWhileWriteLocked();
            FlattenAsyncIfNecessaryWhileWriteLockedAndFlushed();
        }
        #endregion

        #region Work Scheduling
        private readonly SafeReaderWriterLockSlim rwLock = new();
        #endregion

        #region Query Tracking
        private ISetView<T> baseView;
        /// <summary>
        /// Layers stacked since the last flatten or Clear.
        /// </summary>
        private int baseViewChainDepth;
        private void IncrementBaseViewChainDepthWhileWriteLocked()
        {
            ++this.baseViewChainDepth;
        }

        private void ResetBaseViewChainDepthWhileWriteLocked()
        {
            this.baseViewChainDepth = 0;
        }

        private const int MaxBaseViewChainDepth = 8;
        #endregion

        #region Fast Reset and Update
        /// <summary>
        /// Non-null only between the first write after a flush and the next flush or Clear.
        /// </summary>
        private ISetViewBuilder<T>? writeBuffer;
        #endregion

        #region Memory Management
        private Task flattenTask;

        /// <summary>
        /// Serves reads from the original view until the background flatten completes, then from
        /// the flattened view, swapped through a volatile field.
        /// </summary>
        private sealed class AsyncFlattener
            : ISetView<T>
            , ISetViewToFlattened<T>
            , ISetViewToFlattenedAsync<T>
        {
            private volatile ISetView<T> view;
            private readonly Task<ISetView<T>> flattenTask;

            public AsyncFlattener(Task antecedentTask, ISetView<T> view)
            {
                Validate.Begin()
                    .IsNotNull(antecedentTask)
                    .IsNotNull(view)
                    .Check();

                this.view = view;
                this.flattenTask = InitializeFlattenTask(antecedentTask, view);
            }

            /// <summary>
            /// Awaits the previous flatten, then flattens without returning to a captured context
            /// and publishes the result.
            /// </summary>
            private async Task<ISetView<T>> InitializeFlattenTask(Task antecedentTask, ISetView<T> view)
            {
                await antecedentTask.ConfigureAwait(false);

                ISetView<T> flattened = await view.ToFlattenedAsync().ConfigureAwait(false);
                this.view = flattened;
                return flattened;
            }

            public IEqualityComparer<T> Comparer => this.view.Comparer;

            public bool Contains(T item)
            {
                return this.view.Contains(item);
            }

            /// <summary>
            /// Blocks the caller until flattening completes.
            /// </summary>
            public ISetView<T> ToFlattened()
            {
                return this.flattenTask.Result;
            }

            public Task<ISetView<T>> ToFlattenedAsync()
            {
                return this.flattenTask;
            }

            public IEnumerator<T> GetEnumerator()
            {
                return this.view.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
        #endregion
    }
}
