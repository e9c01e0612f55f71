/*
 * Keeps a thread-safe mutable dictionary on top of immutable dictionary views. Writes go into a
 * builder (writeBuffer) made from the current base view, and reads use that builder when it
 * exists, else the base view. A snapshot, Transform or flatten request flushes the builder into a
 * new base view. Each flush or transform adds one to baseViewChainDepth, and past
 * MaxBaseViewChainDepth the base view is wrapped in an AsyncFlattener that flattens it in the
 * background, chained through flattenTask so each flatten waits for the one before. Methods named
 * ...WhileLocked or ...WhileWriteLocked expect the caller to already hold the matching rwLock
 * lock.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Functional;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace PaintDotNet.Collections
{
    internal sealed class AsyncMutableDictionaryView<TKey, TValue>
        : IMutableDictionaryView<TKey, TValue>
        , ITrimmable
        where TKey : notnull
    {
        #region General
        public AsyncMutableDictionaryView()
            : this(DictionaryView<TKey, TValue>.Empty)
        {
        }

        public AsyncMutableDictionaryView(IEqualityComparer<TKey> keyComparer)
            : this(DictionaryView.Create<TKey, TValue>(keyComparer))
        {
        }

        /// <summary>
        /// initialItems becomes the base view as is, at depth 0, with no builder and a completed
        /// flattenTask, so the first AsyncFlattener has nothing to wait on. Registering with
        /// CleanupManager lets Trim be called on this object later.
        /// </summary>
        public AsyncMutableDictionaryView(IDictionaryView<TKey, TValue> initialItems)
        {
            this.baseView = initialItems;
            this.baseViewChainDepth = 0;
            this.writeBuffer = null;
            flattenTask = Task.CompletedTask;

            CleanupManager.RegisterTrimmableObject(this);
        }

        public IEqualityComparer<TKey> KeyComparer => this.baseView.KeyComparer;
        #endregion

        #region Generic Operations
        /// <summary>
        /// Replaces the content with a fresh empty view that keeps the same key comparer. Dropping
        /// writeBuffer discards pending writes, and resetting flattenTask means later flatteners
        /// don't wait on a flatten still running for the old content.
        /// </summary>
        public void Clear()
        {
            using (this.rwLock.UseWriteLock())
            {
                this.baseView = DictionaryView.Create<TKey, TValue>(KeyComparer);
                ResetBaseViewChainDepthWhileWriteLocked();
                this.writeBuffer = null;
                this.flattenTask = Task.CompletedTask;
            }
        }

        public bool ContainsKey(TKey key)
        {
            using (this.rwLock.UseReadLock())
            {
                return ContainsKeyWhileLocked(key);
            }
        }

        /// <summary>
        /// When a builder exists its answer is used alone; the base view is consulted only when
        /// writeBuffer is null.
        /// </summary>
        private bool ContainsKeyWhileLocked(TKey key)
        {
            return this.writeBuffer?.ContainsKey(key) ?? this.baseView.ContainsKey(key);
        }

        public Task FlattenAsync()
        {
            return ToFlattenedAsync();
        }

        /// <summary>
        /// Enumerates an immutable snapshot, so writes made during enumeration are not seen; taking
        /// the snapshot may flush pending writes first.
        /// </summary>
        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            return GetSnapshot().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetSnapshot().GetEnumerator();
        }

        /// <summary>
        /// Double-checked lookup: the read lock serves the common hit, and on a miss the lookup is
        /// repeated under the write lock, because another thread may add the key between the two
        /// locks. E.g. two threads both miss key k; the first to get the write lock stores its
        /// value, and the second finds it on the recheck and returns that value instead of its own.
        /// </summary>
        public TValue GetOrAdd(TKey key, TValue value)
        {
            using (rwLock.UseReadLock())
            {
                if (TryGetValueWhileLocked(key, out TValue? RESULT))
                {
                    return RESULT;
                }
            }

            using (rwLock.UseWriteLock())
            {
                if (TryGetValueWhileLocked(key, out TValue? RESULT))
                {
                    return RESULT;
                }

                GetWriteBufferWhileWriteLocked().SetItem(key, value);
                return value;
            }
        }

        /// <summary>
        /// The generator runs outside any lock, so it may run on several threads for the same key;
        /// only the value stored first is kept and returned, and the other results are dropped.
        /// </summary>
        public TValue GetOrAdd(TKey key, Func<TValue> valueGenerator)
        {
            Validate.IsNotNull(valueGenerator);

            TValue value;

            using (this.rwLock.UseReadLock())
            {
                if (TryGetValueWhileLocked(key, out TValue? RESULT))
                {
                    return RESULT;
                }
            }

            // Running the generator here means a slow generator does not hold the write lock.
            value = valueGenerator();

            using (this.rwLock.UseWriteLock())
            {
                if (TryGetValueWhileLocked(key, out TValue? RESULT))
                {
                    return RESULT;
                }

                GetWriteBufferWhileWriteLocked().SetItem(key, value);
                return value;
            }
        }

        public TValue GetOrAdd(TKey key, Func<TKey, TValue> valueGenerator)
        {
            Validate.IsNotNull(valueGenerator);

            TValue value;

            using (this.rwLock.UseReadLock())
            {
                if (TryGetValueWhileLocked(key, out TValue? RESULT))
                {
                    return RESULT;
                }
            }

            value = valueGenerator(key);

            using (this.rwLock.UseWriteLock())
            {
                if (TryGetValueWhileLocked(key, out TValue? RESULT))
                {
                    return RESULT;
                }

                GetWriteBufferWhileWriteLocked().SetItem(key, value);
                return value;
            }
        }

        /// <summary>
        /// With no pending modifications the base view is already the current content and is
        /// returned under the read lock alone. Otherwise the write lock is taken and the builder
        /// flushed into a new base view; the flush checks the builder again, so it does nothing if
        /// another thread flushed in between.
        /// </summary>
        public IDictionaryView<TKey, TValue> GetSnapshot()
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
        /// The read-locked check avoids creating a builder for an absent key. If another thread
        /// removes the key before the write lock is taken, the builder's Remove decides the result.
        /// </summary>
        public bool Remove(TKey key)
        {
            using (this.rwLock.UseReadLock())
            {
                if (!ContainsKeyWhileLocked(key))
                {
                    return false;
                }
            }

            using (this.rwLock.UseWriteLock())
            {
                return GetWriteBufferWhileWriteLocked().Remove(key);
            }
        }

        /// <summary>
        /// The value is read again under the write lock because it may have changed or been removed
        /// since the read-locked check; removedValue is default whenever false is returned.
        /// </summary>
        public bool Remove(TKey key, out TValue removedValue)
        {
            using (this.rwLock.UseReadLock())
            {
                if (!ContainsKeyWhileLocked(key))
                {
                    removedValue = default;
                    return false;
                }
            }

            using (this.rwLock.UseWriteLock())
            {
                if (!TryGetValueWhileLocked(key, out removedValue))
                {
                    return false;
                }
                else
                {
                    GetWriteBufferWhileWriteLocked().Remove(key);
                    return true;
                }
            }
        }

        /// <summary>
        /// Writes always go to the builder, which is created from the base view if needed; nothing
        /// reaches the base view until a snapshot, transform or flatten flushes it.
        /// </summary>
        public void SetItem(TKey key, TValue value)
        {
            using (this.rwLock.UseWriteLock())
            {
                GetWriteBufferWhileWriteLocked().SetItem(key, value);
            }
        }

        /// <summary>
        /// Fast path: with nothing pending and a base view that can flatten asynchronously (an
        /// AsyncFlattener, for one), its task is returned without the write lock. Otherwise pending
        /// writes are flushed, the base view is wrapped in an AsyncFlattener, and its task is
        /// returned.
        /// </summary>
        public Task<IDictionaryView<TKey, TValue>> ToFlattenedAsync()
        {
            using (this.rwLock.UseReadLock())
            {
                if (this.writeBuffer is null || !this.writeBuffer.IsModified)
                {
                    if (this.baseView is IDictionaryViewToFlattenedAsync<TKey, TValue> asFlattenableAsync)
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
        /// The generator receives the flushed base view and returns the view that replaces it,
        /// adding one layer to the chain depth; it runs while the write lock is held.
        /// </summary>
        public void Transform(Func<IDictionaryView<TKey, TValue>, IDictionaryView<TKey, TValue>> newViewGenerator)
        {
            Validate.IsNotNull(newViewGenerator);

            using (this.rwLock.UseWriteLock())
            {
                PushQueryWhileWriteLocked(newViewGenerator);
            }
        }

        /// <summary>
        /// Blocks the calling thread until pending writes are flushed and the chain of flatten
        /// tasks has finished.
        /// </summary>
        void ITrimmable.Trim()
        {
            using (Systrace.BeginEvent(nameof(AsyncMutableDictionaryView<TKey, TValue>) + "::Trim"))
            {
                FlattenAsync().Wait();
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            using (this.rwLock.UseReadLock())
            {
                return TryGetValueWhileLocked(key, out value);
            }
        }

        private bool TryGetValueWhileLocked(TKey key, out TValue value)
        {
            if (this.writeBuffer is not null)
            {
                return this.writeBuffer.TryGetValue(key, out value);
            }
            else
            {
                return this.baseView.TryGetValue(key, out value);
            }
        }
        #endregion

        #region Write Buffer Management
        /// <summary>
        /// Creates the builder lazily from the current base view; it stays until a flush or Clear
        /// drops it.
        /// </summary>
        private IDictionaryViewBuilder<TKey, TValue> GetWriteBufferWhileWriteLocked()
        {
            if (this.writeBuffer is null)
            {
                this.writeBuffer = this.baseView.ToDictionaryViewBuilder();
            }

            return this.writeBuffer;
        }
        #endregion

        #region Query Push
        /// <summary>
        /// Flushes first so the generator sees every write made so far. A null result throws,
        /// leaving baseView as the flushed view.
        /// </summary>
        private void PushQueryWhileWriteLocked(Func<IDictionaryView<TKey, TValue>, IDictionaryView<TKey, TValue>> newViewGenerator)
        {
            Validate.IsNotNull(newViewGenerator);

            FlushWriteBufferWhileWriteLocked();

            IDictionaryView<TKey, TValue> newView = newViewGenerator(this.baseView);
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
        /// <summary>
        /// With the limit 8, the ninth layer added since the last flatten (depth 9) starts a
        /// background flatten, which resets the depth to 0.
        /// </summary>
        private void FlattenAsyncIfNecessaryWhileWriteLocked()
        {
            if (this.baseViewChainDepth > MaxBaseViewChainDepth)
            {
                FlattenAsyncWhileWriteLocked();
            }
        }

        /// <summary>
        /// Only reached right after a flush, so a live builder here is an internal error.
        /// </summary>
        private void FlattenAsyncIfNecessaryWhileWriteLockedAndFlushed()
        {
            if (this.writeBuffer is not null)
            {
                throw new InternalErrorException();
            }

            if (this.baseViewChainDepth > MaxBaseViewChainDepth)
            {
                FlattenAsyncWhileWriteLocked();
            }
        }

        /// <summary>
        /// Returns early when nothing is pending and the base view is already an AsyncFlattener,
        /// since a flatten of exactly that content has already been started.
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

            // The new flattener awaits the previous flattenTask before flattening, so flattens run
            // one after another in the order they were started; its task then becomes the one the
            // next flattener waits on.
            AsyncFlattener newBaseView = new AsyncFlattener(this.flattenTask, this.baseView);
            this.baseView = newBaseView;
            ResetBaseViewChainDepthWhileWriteLocked();
            this.flattenTask = newBaseView.ToFlattenedAsync();
        }
        #endregion

        #region Write Buffer Flushing
        /// <summary>
        /// An unmodified builder is just dropped and the depth is unchanged. A modified one becomes
        /// the new base view, counts as one more layer, and may start a flatten.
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

            IDictionaryView<TKey, TValue> newView = this.writeBuffer.ToDictionaryView();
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
        private IDictionaryView<TKey, TValue> baseView;
        /// <summary>
        /// Number of views stacked since the last flatten or Clear; compared against
        /// MaxBaseViewChainDepth.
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
        /// Non-null only from the first write after a flush until the next flush or Clear.
        /// </summary>
        private IDictionaryViewBuilder<TKey, TValue>? writeBuffer;
        #endregion

        #region Memory Management
        /// <summary>
        /// Task of the latest AsyncFlattener, or a completed task when none has been made since
        /// construction or Clear.
        /// </summary>
        private Task flattenTask;

        /// <summary>
        /// Stands in for a base view while it flattens in the background. Reads go to the original
        /// view until the flatten finishes and then to the flattened one; the reference is swapped
        /// through a volatile field so other threads see the new one.
        /// </summary>
        private sealed class AsyncFlattener
            : IDictionaryView<TKey, TValue>
            , IDictionaryViewToFlattened<TKey, TValue>
            , IDictionaryViewToFlattenedAsync<TKey, TValue>
        {
            private volatile IDictionaryView<TKey, TValue> view;
            private readonly Task<IDictionaryView<TKey, TValue>> flattenTask;

            public AsyncFlattener(Task antecedentTask, IDictionaryView<TKey, TValue> view)
            {
                Validate.Begin()
                    .IsNotNull(antecedentTask)
                    .IsNotNull(view)
                    .Check();

                this.view = view;
                this.flattenTask = InitializeFlattenTask(antecedentTask, view);
            }

            /// <summary>
            /// Waits for the earlier flatten first; ConfigureAwait(false) lets the continuation run
            /// without returning to a captured context.
            /// </summary>
            private async Task<IDictionaryView<TKey, TValue>> InitializeFlattenTask(Task antecedentTask, IDictionaryView<TKey, TValue> view)
            {
                await antecedentTask.ConfigureAwait(false);

                IDictionaryView<TKey, TValue> flattened = await view.ToFlattenedAsync().ConfigureAwait(false);
                this.view = flattened;
                return flattened;
            }

            public IEqualityComparer<TKey> KeyComparer => this.view.KeyComparer;
            public ISetView<TKey> Keys => this.view.Keys;

            public bool ContainsKey(TKey key)
            {
                return this.view.ContainsKey(key);
            }

            /// <summary>
            /// Blocks until the background flatten finishes.
            /// </summary>
            public IDictionaryView<TKey, TValue> ToFlattened()
            {
                return this.flattenTask.Result;
            }

            public Task<IDictionaryView<TKey, TValue>> ToFlattenedAsync()
            {
                return this.flattenTask;
            }

            public bool TryGetValue(TKey key, out TValue value)
            {
                return this.view.TryGetValue(key, out value);
            }

            public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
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
