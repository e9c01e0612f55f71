/*
 * Provides a thread-safe mutable dictionary built on dictionary views, where reads use a builder
 * when one exists and otherwise the current base view, all under a reader/writer lock. Writes go
 * into that builder, which becomes a new base view when a snapshot or transform needs it. Each
 * such replacement deepens a chain of layered views, and once the depth exceeds eight the base
 * view is wrapped in an AsyncFlattener that flattens it in the background. Each flatten waits for
 * the previous one through flattenTask, and Trim blocks until a flatten finishes.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;

namespace PaintDotNet.Collections;

internal sealed class AsyncMutableDictionaryView<TKey, TValue>
    : IMutableDictionaryView<TKey, TValue>,
        ITrimmable
    where TKey : notnull
where TValue : notnull
{
    /// <summary>
    /// Guards baseView, baseViewChainDepth, writeBuffer and flattenTask; AsyncFlattener.view is
    /// updated outside this lock.
    /// </summary>
    private readonly SafeReaderWriterLockSlim rwLock = new();
    private const int maxBaseViewChainDepth = 8;
    private IDictionaryView<TKey, TValue> baseView;
    /// <summary>
    /// Counts base view replacements since the last flatten or clear; the ninth pushes it past
    /// maxBaseViewChainDepth, which starts a flatten and resets it to zero.
    /// </summary>
    private int baseViewChainDepth;
    /// <summary>
    /// Null until the first write after a flush; when present it holds the base view's contents
    /// plus pending writes, so reads check only the builder.
    /// </summary>
    private IDictionaryViewBuilder<TKey, TValue>? writeBuffer;
    /// <summary>
    /// Completion of the newest started flatten, used as the antecedent of the next one so that
    /// flattens run one after another.
    /// </summary>
    private Task flattenTask;

    public AsyncMutableDictionaryView()
        : this(DictionaryView<TKey, TValue>.Empty)
    {
    }

    public AsyncMutableDictionaryView(IEqualityComparer<TKey> keyComparer)
        : this(DictionaryView.Create<TKey, TValue>(keyComparer))
    {
    }

    public AsyncMutableDictionaryView(IDictionaryView<TKey, TValue> initialItems)
    {
        this.baseView = initialItems;
        this.baseViewChainDepth = 0;
        this.writeBuffer = null;
        this.flattenTask = Task.CompletedTask;

        // Registration lets the cleanup machinery call ITrimmable.Trim on this instance.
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

    public IEqualityComparer<TKey> KeyComparer => this.baseView.KeyComparer;

    public void Clear()
    {
        using SafeReaderWriterLockSlim.WriteLockScope lockScope = this.rwLock.UseWriteLock();
        this.baseView = DictionaryView.Create<TKey, TValue>(this.KeyComparer);
        this.ResetBaseViewChainDepthWhileWriteLocked();
        this.writeBuffer = null;
        // The new empty view needs no flatten, and later flattens no longer wait for any that is
        // still running against the discarded view.
        this.flattenTask = Task.CompletedTask;
    }

    public bool ContainsKey(TKey key)
    {
        using SafeReaderWriterLockSlim.ReadLockScope lockScope = this.rwLock.UseReadLock();
        return this.ContainsKeyWhileLocked(key);
    }

    private bool ContainsKeyWhileLocked(TKey key)
    {
        // When the builder exists it answers alone, because it starts from the base view's
        // contents.
        return this.writeBuffer?.ContainsKey(key) ?? this.baseView.ContainsKey(key);
    }

    public Task FlattenAsync()
    {
        return this.ToFlattenedAsync();
    }

    IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
    {
        return this.GetSnapshot().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetSnapshot().GetEnumerator();
    }

    public TValue GetOrAdd(TKey key, TValue value)
    {
        // A cheap check under the read lock comes first, so lookups of existing keys never take
        // the write lock.
        using (SafeReaderWriterLockSlim.ReadLockScope lockScope = this.rwLock.UseReadLock())
        {
            if (this.TryGetValueWhileLocked(key, out TValue? containedValue))
            {
                return containedValue;
            }
        }

        using (SafeReaderWriterLockSlim.WriteLockScope lockScope = this.rwLock.UseWriteLock())
        {
            // Checked again because another thread may add the key between releasing the read lock
            // and taking the write lock; the value already stored wins.
            if (this.TryGetValueWhileLocked(key, out TValue? containedValue))
            {
                return containedValue;
            }

            GetWriteBufferWhileWriteLocked().SetItem(key, value);
            return value;
        }
    }

    public TValue GetOrAdd(TKey key, Func<TValue> valueGenerator)
    {
        using (SafeReaderWriterLockSlim.ReadLockScope lockScope = this.rwLock.UseReadLock())
        {
            if (this.TryGetValueWhileLocked(key, out TValue? containedValue))
            {
                return containedValue;
            }
        }

        // The generator runs outside any lock, so it may be slow or call back into this
        // dictionary. If another thread adds the key in the meantime, this value is discarded and
        // the stored one is returned.
        TValue fee = valueGenerator();

        using (SafeReaderWriterLockSlim.WriteLockScope lockScope = this.rwLock.UseWriteLock())
        {
            if (this.TryGetValueWhileLocked(key, out TValue? containedValue))
            {
                return containedValue;
            }

            GetWriteBufferWhileWriteLocked().SetItem(key, fee);
            return fee;
        }
    }

    public TValue GetOrAdd(TKey key, Func<TKey, TValue> valueGenerator)
    {
        using (SafeReaderWriterLockSlim.ReadLockScope lockScope = this.rwLock.UseReadLock())
        {
            if (this.TryGetValueWhileLocked(key, out TValue? containedValue))
            {
                return containedValue;
            }
        }

        // Uses the same unlocked generation as the overload above, with the key passed to the
        // generator.
        TValue fee = valueGenerator(key);

        using (SafeReaderWriterLockSlim.WriteLockScope lockScope = this.rwLock.UseWriteLock())
        {
            if (this.TryGetValueWhileLocked(key, out TValue? containedValue))
            {
                return containedValue;
            }

            GetWriteBufferWhileWriteLocked().SetItem(key, fee);
            return fee;
        }
    }

    public IDictionaryView<TKey, TValue> GetSnapshot()
    {
        using (SafeReaderWriterLockSlim.ReadLockScope lockScope = this.rwLock.UseReadLock())
        {
            // With no pending changes the base view already reflects every write, so it is
            // returned as is.
            if (this.writeBuffer is null || !this.writeBuffer.IsModified)
            {
                return this.baseView;
            }
        }

        using (SafeReaderWriterLockSlim.WriteLockScope lockScope = this.rwLock.UseWriteLock())
        {
            // Pending writes are turned into a new base view, so later writes go into a fresh
            // builder rather than into the returned view.
            FlushWriteBufferWhileWriteLocked();
            return this.baseView;
        }
    }

    public bool Remove(TKey key)
    {
        using (SafeReaderWriterLockSlim.ReadLockScope lockScope = this.rwLock.UseReadLock())
        {
            // Absent keys return without taking the write lock or creating a builder.
            if (!ContainsKeyWhileLocked(key))
            {
                return false;
            }
        }

        using (SafeReaderWriterLockSlim.WriteLockScope lockScope = this.rwLock.UseWriteLock())
        {
            return GetWriteBufferWhileWriteLocked().Remove(key);
        }
    }

    public bool Remove(TKey key, [MaybeNullWhen(false)] out TValue removedValue)
    {
        using (SafeReaderWriterLockSlim.ReadLockScope lockScope = this.rwLock.UseReadLock())
        {
            if (!ContainsKeyWhileLocked(key))
            {
                removedValue = default;
                return false;
            }
        }

        using (SafeReaderWriterLockSlim.WriteLockScope lockScope = this.rwLock.UseWriteLock())
        {
            // Looked up again under the write lock because the key may have been removed after the
            // read-locked check.
            if (!TryGetValueWhileLocked(key, out removedValue))
            {
                return false;
            }

            GetWriteBufferWhileWriteLocked().Remove(key);
            return true;
        }
    }

    public void SetItem(TKey key, TValue value)
    {
        using SafeReaderWriterLockSlim.WriteLockScope lockScope = this.rwLock.UseWriteLock();
        GetWriteBufferWhileWriteLocked().SetItem(key, value);
    }

    public Task<IDictionaryView<TKey, TValue>> ToFlattenedAsync()
    {
        using (SafeReaderWriterLockSlim.ReadLockScope lockScope = this.rwLock.UseReadLock())
        {
            if (this.writeBuffer is null || !this.writeBuffer.IsModified)
            {
                // Without pending writes, a base view that already flattens asynchronously, such
                // as an AsyncFlattener, can hand out its own task without the write lock.
                if (this.baseView is IDictionaryViewToFlattenedAsync<TKey, TValue> baseViewFlattenable)
                {
                    return baseViewFlattenable.ToFlattenedAsync();
                }
            }
        }

        using (SafeReaderWriterLockSlim.WriteLockScope lockScope = this.rwLock.UseWriteLock())
        {
            // Flushes pending writes and wraps the base view in an AsyncFlattener if it is not one
            // already, so the task returned below covers every write made so far.
            FlattenAsyncWhileWriteLocked();

            return this.baseView.ToFlattenedAsync();
        }
    }

    public void Transform(Func<IDictionaryView<TKey, TValue>, IDictionaryView<TKey, TValue>> newViewGenerator)
    {
        using SafeReaderWriterLockSlim.WriteLockScope lockScope = this.rwLock.UseWriteLock();
        PushQueryWhileWriteLocked(newViewGenerator);
    }

    void ITrimmable.Trim(TrimMode trimMode)
    {
        using var ev = Systrace.BeginEvent("AsyncMutableDictionaryView::Trim");
        // Ignores the trim mode and blocks the calling thread until the flatten finishes.
        this.FlattenAsync().Wait();
    }

    public bool TryGetValue(
        TKey key,
        [MaybeNullWhen(false)] out TValue value)
    {
        using (SafeReaderWriterLockSlim.ReadLockScope lockScope = this.rwLock.UseReadLock())
        {
            return TryGetValueWhileLocked(key, out value);
        }
    }

    private bool TryGetValueWhileLocked(
        TKey key,
        [MaybeNullWhen(false)] out TValue value)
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

    private IDictionaryViewBuilder<TKey, TValue> GetWriteBufferWhileWriteLocked()
    {
        if (this.writeBuffer is null)
        {
            // The builder starts from the current base view, so reads through it see the existing
            // items.
            this.writeBuffer = this.baseView.ToDictionaryViewBuilder();
        }

        return this.writeBuffer;
    }

    private void PushQueryWhileWriteLocked(Func<IDictionaryView<TKey, TValue>, IDictionaryView<TKey, TValue>> newViewGenerator)
    {
        FlushWriteBufferWhileWriteLocked();

        // The generator receives the flushed base view, so pending writes are included in what it
        // transforms.
        IDictionaryView<TKey, TValue>? newView = newViewGenerator(this.baseView);

        if (newView is null)
        {
            throw new InternalErrorException();
        }

        this.baseView = newView;
        IncrementBaseViewChainDepthWhileWriteLocked();
        FlattenAsyncIfNecessaryWhileWriteLocked();
    }

    private void FlattenAsyncIfNecessaryWhileWriteLocked()
    {
        if (this.baseViewChainDepth > maxBaseViewChainDepth)
        {
            FlattenAsyncWhileWriteLocked();
        }
    }

    private void FlattenAsyncIfNecessaryWhileWriteLockedAndFlushed()
    {
        if (this.writeBuffer is not null)
        {
            throw new InternalErrorException();
        }

        if (this.baseViewChainDepth > maxBaseViewChainDepth)
        {
            FlattenAsyncWhileWriteLockedAndFlushed();
        }
    }

    private void FlattenAsyncWhileWriteLocked()
    {
        // Returns early only when nothing is pending and a flatten is already attached to the base
        // view; otherwise pending writes are flushed first.
        if (this.writeBuffer is null || !this.writeBuffer.IsModified)
        {
            // Flatten is unnecessary
            if (this.baseView is AsyncFlattener)
            {
                return;
            }
        }

        // Flushing may itself start a flatten once the depth passes the limit, in which case the
        // call below sees an AsyncFlattener and returns.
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
            // Flatten is unnecessary
            return;
        }

        // The previous flattenTask is the antecedent, so this flatten starts only after the
        // earlier one completes.
        AsyncFlattener baseViewFlattenerSelf = new(this.flattenTask, this.baseView);

        this.baseView = baseViewFlattenerSelf;
        ResetBaseViewChainDepthWhileWriteLocked();
        this.flattenTask = baseViewFlattenerSelf.ToFlattenedAsync();
    }

    private void FlushWriteBufferWhileWriteLocked()
    {
        if (this.writeBuffer is null)
        {
            // Flush is unnecessary
            return;
        }

        if (!this.writeBuffer.IsModified)
        {
            // The write buffer exists but is unchanged, so it can be thrown away
            this.writeBuffer = null;
            return;
        }

        // The builder becomes the new base view and is dropped, so the next write starts a fresh
        // builder from this view.
        IDictionaryView<TKey, TValue> dictionaryView = this.writeBuffer.ToDictionaryView();
        this.baseView = dictionaryView;
        this.writeBuffer = null;
        IncrementBaseViewChainDepthWhileWriteLocked();
        FlattenAsyncIfNecessaryWhileWriteLockedAndFlushed();
    }

    private sealed class AsyncFlattener
        : IDictionaryView<TKey, TValue>,
            IDictionaryViewToFlattenedAsync<TKey, TValue>
    {
        /// <summary>
        /// Volatile because the flatten task swaps in the flattened view from another thread while
        /// lookups read it without a lock; until then, lookups go to the unflattened view.
        /// </summary>
        private volatile IDictionaryView<TKey, TValue> view;
        private readonly Task<IDictionaryView<TKey, TValue>> flattenTask;

        public AsyncFlattener(Task antecedentTask, IDictionaryView<TKey, TValue> view)
        {
            this.view = view;
            this.flattenTask = InitializeFlattenTask(antecedentTask, view);
        }

        private async Task<IDictionaryView<TKey, TValue>> InitializeFlattenTask(Task antecedentTask, IDictionaryView<TKey, TValue> view)
        {
            await antecedentTask.ConfigureAwait(false);
            // Flattens only after the prior flatten finishes, then points later lookups at the
            // flattened result.
            IDictionaryView<TKey, TValue> flattenedView = await view.ToFlattenedAsync().ConfigureAwait(false);
            this.view = flattenedView;

            return flattenedView;
        }

        public IEqualityComparer<TKey> KeyComparer => this.view.KeyComparer;

        public ISetView<TKey> Keys => this.view.Keys;

        public bool ContainsKey(TKey key)
        {
            return this.view.ContainsKey(key);
        }

        public IDictionaryView<TKey, TValue> ToFlattened()
        {
            // Blocks the caller until the background flatten completes.
            return this.flattenTask.Result;
        }

        public Task<IDictionaryView<TKey, TValue>> ToFlattenedAsync()
        {
            return this.flattenTask;
        }

        public bool TryGetValue(
            TKey key,
            [MaybeNullWhen(false)] out TValue value)
        {
            return this.view.TryGetValue(key, out value);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return view.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
