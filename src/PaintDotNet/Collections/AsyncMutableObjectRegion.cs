using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Collections;

/// <summary>
/// Provides a mutable region object
/// </summary>
/// <typeparam name="T">The object type</typeparam>
/// <remarks>
/// This class is thread-safe.
/// </remarks>
internal sealed class AsyncMutableObjectRegion<T>
    : IEnumerable<KeyValuePair<Point2Int32, T>>,
      ITrimmable
    where T : class
{
    // To prevent the write buffer from getting flushed when it isn't necessary,
    // we wait until the view chain depth reaches a threshold, and then we flatten
    // it. Flattening has significant complexity overhead regardless of the base
    // view type (ObjectRegion or ObjectRegionViewBase), so this amortizes the
    // flattening cost as well.
    private const int maxBaseViewChainDepth = 8;

    /// <summary>
    /// Guards baseView, writeBuffer, baseViewChainDepth and flattenTask; each field is only
    /// reassigned under the write lock.
    /// </summary>
    private readonly SafeReaderWriterLockSlim rwLock = new();
    /// <summary>
    /// Holds the committed state, which is an ObjectRegion, a layered view over earlier views, or
    /// an AsyncFlattener; point writes collect in writeBuffer first.
    /// </summary>
    private IObjectRegionView<T> baseView;
    private int baseViewChainDepth;
    private IObjectRegionViewBuilder<T>? writeBuffer;
    /// <summary>
    /// The last flatten started; each new flatten waits for it, so flattens run one at a time in
    /// order.
    /// </summary>
    private Task flattenTask = Task.CompletedTask;

    public AsyncMutableObjectRegion()
        : this(ObjectRegion<T>.Empty)
    {
    }

    public AsyncMutableObjectRegion(ObjectRegion<T> initialValues)
    {
        this.baseView = initialValues;
        this.baseViewChainDepth = 0;
        this.writeBuffer = null;
        this.flattenTask = Task.CompletedTask;

        // Registering lets a trim flatten pending layers.
        CleanupManager.RegisterTrimmableObject(this);
    }

    /// <summary>
    /// WARNING: Must be called from under a write-lock.
    /// Increments the 'base view chain depth'. The chain depth increments by 1 whenever
    /// a base view is replaced with a new view, rather than being included raw in the
    /// write buffer. This amortizes the flattening performance impact, and also allows
    /// patch coalescing that would be more difficult to achieve within a single 
    /// ObjectRegionViewBuilder instance.
    /// </summary>
    private void IncrementBaseViewChainDepthWhileWriteLocked()
    {
        ++this.baseViewChainDepth;
    }

    /// <summary>
    /// WARNING: Must be called from under a write-lock.
    /// Resets the 'base view chain depth'. We reset this to 0 whenever we just wholesale
    /// replace baseView with an ObjectRegion
    /// </summary>
    private void ResetBaseViewChainDepthWhileWriteLocked()
    {
        this.baseViewChainDepth = 0;
    }

    /// <summary>
    /// Determines whether or not the region is empty.
    /// </summary>
    public bool IsEmpty => ItemsRegion.IsEmpty;

    /// <summary>
    /// Gets the region containing _all_ of the non-null items (ctrl + A).
    /// </summary>
    public BooleanRegion ItemsRegion
    {
        get
        {
            // The write buffer copies the base view and adds pending writes, so when it exists it
            // holds the current state.
            using (rwLock.UseReadLock())
            {
                if (this.writeBuffer is not null)
                {
                    return this.writeBuffer.ItemsRegion;
                }
                else
                {
                    return this.baseView.ItemsRegion;
                }
            }
        }
    }

    public void Clear()
    {
        using (rwLock.UseWriteLock())
        {
            ClearWhileWriteLocked();
        }
    }

    private void ClearWhileWriteLocked()
    {
        this.baseView = ObjectRegion<T>.Empty;
        ResetBaseViewChainDepthWhileWriteLocked();
        this.writeBuffer = null;
        this.flattenTask = Task.CompletedTask;
    }

    public Task FlattenAsync()
    {
        return ToFlattenedAsync();
    }

    IEnumerator<KeyValuePair<Point2Int32, T>> IEnumerable<KeyValuePair<Point2Int32, T>>.GetEnumerator()
    {
        return GetSnapshot().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetSnapshot().GetEnumerator();
    }

    /// <summary>
    /// Gets the state of the region at this instant in time.
    /// </summary>
    public IObjectRegionView<T> GetSnapshot()
    {
        using (rwLock.UseReadLock())
        {
            // Fast path: with no pending writes the base view is already current, so only a read
            // lock is needed.
            if (this.writeBuffer is null || !this.writeBuffer.IsModified)
            {
                return this.baseView;
            }
        }

        // The read lock cannot be upgraded, so the check is repeated under the write lock because
        // another thread may have flushed or written in between.
        using (rwLock.UseWriteLock())
        {
            if (this.writeBuffer is not null && this.writeBuffer.IsModified)
            {
                FlushWriteBufferWhileWriteLocked();
            }

            return this.baseView;
        }
    }

    public IObjectRegionView<T> GetSnapshotAndClear()
    {
        using (rwLock.UseWriteLock())
        {
            // Flushed first so pending point writes are part of the snapshot handed back before
            // the region is cleared.
            FlushWriteBufferWhileWriteLocked();
            IObjectRegionView<T> snapshot = this.baseView;
            ClearWhileWriteLocked();
            return snapshot;
        }
    }

    /// <summary>
    /// Gets the value at the specified position, returning null if there is no value.
    /// </summary>
    public T? GetValueOrDefault(Point2Int32 index)
    {
        return TryGetValue(index, out T? value) ? value : default(T);
    }

    /// <summary>
    /// Removes a region.
    /// </summary>
    public void RemoveRegion(BooleanRegion region)
    {
        if (region.IsEmpty)
        {
            return;
        }

        using (rwLock.UseWriteLock())
        {
            PushQueryWhileWriteLocked(view => view.Except(region));
        }
    }

    /// <summary>
    /// Sets a value to null.
    /// </summary>
    public void RemoveValue(Point2Int32 index)
    {
        using (rwLock.UseWriteLock())
        {
            GetWriteBufferWhileWriteLocked().RemoveValue(index);
        }
    }

    /// <summary>
    /// Sets the value ignoring null items, overwriting existing items.
    /// </summary>
    public void SetRegion(IObjectRegionView<T> region)
    {
        if (region.IsEmpty)
        {
            return;
        }

        // Checked before the lock is taken so that bad input throws without changing any state.
        ObjectRegion.VerifyItemsRegion(region);

        using (rwLock.UseWriteLock())
        {
            PushQueryWhileWriteLocked(view => view.Override(region));
        }
    }

    /// <summary>
    /// Sets a value.
    /// </summary>
    public void SetValue(Point2Int32 index, T value)
    {
        // Storing null means removing the value, so null never reaches the write buffer.
        if (value is null)
        {
            RemoveValue(index);
            return;
        }

        using (rwLock.UseWriteLock())
        {
            GetWriteBufferWhileWriteLocked().SetValue(index, value);
        }
    }

    public Task<ObjectRegion<T>> ToFlattenedAsync()
    {
        using (rwLock.UseReadLock())
        {
            if (this.writeBuffer is null || !this.writeBuffer.IsModified)
            {
                // Without pending writes an existing flatten or a flat region is reused, so no
                // write lock is needed.
                if (this.baseView is IObjectRegionViewToFlattenedAsync<T> flattenable)
                {
                    return flattenable.ToFlattenedAsync();
                }
            }
        }

        using (rwLock.UseWriteLock())
        {
            FlattenAsyncWhileWriteLocked();
            return baseView.ToFlattenedAsync();
        }
    }

    void ITrimmable.Trim(TrimMode trimMode)
    {
        using (Systrace.BeginEvent("AsyncMutableObjectRegion::Trim"))
        {
            // Blocks the trimming thread until all layers merge into one ObjectRegion.
            ToFlattenedAsync().Wait();
        }
    }

    public bool TryAddValue(Point2Int32 index, T value)
    {
        // Cheap check under the read lock; since the write lock can't be an upgrade, the test is
        // repeated there before writing.
        using (rwLock.UseReadLock())
        {
            if (TryGetValueWhileLocked(index, out _))
            {
                return false;
            }
        }

        using (rwLock.UseWriteLock())
        {
            if (TryGetValueWhileLocked(index, out _))
            {
                return false;
            }

            GetWriteBufferWhileWriteLocked().SetValue(index, value);
            return true;
        }
    }

    /// <summary>
    /// Gets the value at the specific position, or default if there is no value.
    /// </summary>
    /// <param name="index">The point.</param>
    /// <param name="value">When this method returns, contains the value associated with the given key; otherwise, the default value for the type of the value parameter.</param>
    public bool TryGetValue(Point2Int32 index, [NotNullWhen(true)] out T? value)
    {
        using (rwLock.UseReadLock())
        {
            return TryGetValueWhileLocked(index, out value);
        }
    }

    private bool TryGetValueWhileLocked(Point2Int32 index, [NotNullWhen(true)] out T? value)
    {
        if (this.writeBuffer is not null)
        {
            return this.writeBuffer.TryGetValue(index, out value);
        }
        else
        {
            return this.baseView.TryGetValue(index, out value);
        }
    }

    private IObjectRegionViewBuilder<T> GetWriteBufferWhileWriteLocked()
    {
        if (this.writeBuffer is null)
        {
            // The buffer starts from the current base view, so reads through it see both old and
            // new values.
            this.writeBuffer = this.baseView.ToObjectRegionViewBuilder();
        }

        return this.writeBuffer;
    }

    /// <summary>
    /// Flushes the write buffer and generates a new base view using the given function.
    /// </summary>
    /// <param name="newViewGenerator">Returns the new base view given the current one.</param>
    private void PushQueryWhileWriteLocked(Func<IObjectRegionView<T>, IObjectRegionView<T>> newViewGenerator)
    {
        // Flushed first so the query sees pending point writes and the buffer is null afterward.
        FlushWriteBufferWhileWriteLocked();
        IObjectRegionView<T>? nextBaseView = newViewGenerator(this.baseView);

        if (nextBaseView is null)
        {
            throw new InternalErrorException();
        }

        ObjectRegion.VerifyItemsRegion(nextBaseView);

        // An empty result resets to the shared empty region and depth 0 instead of adding a layer.
        if (nextBaseView.IsEmpty)
        {
            ClearWhileWriteLocked();
        }
        else
        {
            this.baseView = nextBaseView;
            IncrementBaseViewChainDepthWhileWriteLocked();
            // Each query adds a layer; past 8 layers (depth 9) a background flatten starts.
            FlattenAsyncIfNecessaryWhileWriteLocked();
        }
    }

    /// <summary>
    /// WARNING: Must be called from under a write-lock
    /// Depending on the state of various parameters, this method flattens the base view in an asynchronous manner,
    /// while locking access to it while the flatten operation is in-progress.
    /// </summary>
    private void FlattenAsyncIfNecessaryWhileWriteLocked()
    {
        if (this.baseViewChainDepth > maxBaseViewChainDepth)
        {
            FlattenAsyncWhileWriteLocked();
        }
    }

    private void FlattenAsyncIfNecessaryWhileWriteLockedAndFlushed()
    {
        // A caller must flush before this is reached.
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
        if (this.writeBuffer is null || !this.writeBuffer.IsModified)
        {
            // An unchanged empty, already flattening or flat base has nothing to flatten.
            if (this.baseView.IsEmpty ||
                this.baseView is AsyncFlattener or ObjectRegion<T>)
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

        if (this.baseView is AsyncFlattener or ObjectRegion<T>)
        {
            return;
        }

        if (this.baseView.IsEmpty)
        {
            ClearWhileWriteLocked();
            return;
        }

        // The new flattener chains on the previous flattenTask, so flattens finish in order.
        AsyncFlattener asyncFlattener = new(this.flattenTask, this.baseView);
        // Readers use the layered view until the flatten finishes, then the flattener switches to
        // the flat result.
        this.baseView = asyncFlattener;
        ResetBaseViewChainDepthWhileWriteLocked();
        this.flattenTask = asyncFlattener.ToFlattenedAsync();
    }

    private void FlushWriteBufferWhileWriteLocked()
    {
        if (this.writeBuffer is null)
        {
            return;
        }
        else if (!this.writeBuffer.IsModified)
        {
            // An untouched buffer adds no state, so dropping it adds no layer.
            this.writeBuffer = null;
            return;
        }
        else if (this.writeBuffer.IsEmpty)
        {
            ClearWhileWriteLocked();
            return;
        }
        else
        {
            IObjectRegionView<T> newView = this.writeBuffer.ToObjectRegionView();
            this.baseView = newView;
            this.writeBuffer = null;
            IncrementBaseViewChainDepthWhileWriteLocked();
            // The buffer is null here, meeting the precondition of the flushed variant.
            FlattenAsyncIfNecessaryWhileWriteLockedAndFlushed();
        }
    }

    private sealed class AsyncFlattener
        : IObjectRegionView<T>,
          IObjectRegionViewToFlattened<T>,
          IObjectRegionViewToFlattenedAsync<T>
    {
        /// <summary>
        /// Volatile because the flatten task replaces it on another thread while readers may be
        /// using it.
        /// </summary>
        private volatile IObjectRegionView<T> view;
        private readonly Task<ObjectRegion<T>> flattenTask;

        public AsyncFlattener(Task antecedentTask, IObjectRegionView<T> view)
        {
            this.view = view;
            this.flattenTask = InitializeFlattenTask(antecedentTask, view);
        }

        private async Task<ObjectRegion<T>> InitializeFlattenTask(Task antecedentTask, IObjectRegionView<T> view)
        {
            // A view that is already flat needs no wait or work.
            if (view is ObjectRegion<T> objectRegion)
            {
                return objectRegion;
            }

            // Waits for the previous flatten so this one does not run at the same time.
            await antecedentTask.ConfigureAwait(false);

            ObjectRegion<T> result =
                await view.ToFlattenedAsync().ConfigureAwait(false);

            this.view = result;
            return result;
        }

        public bool IsEmpty => ItemsRegion.IsEmpty;

        public BooleanRegion ItemsRegion => this.view.ItemsRegion;

        public bool TryGetValue(Point2Int32 index, [NotNullWhen(true)] out T? value)
        {
            return this.view.TryGetValue(index, out value);
        }

        public ObjectRegion<T> ToFlattened()
        {
            // Blocks until the flatten finishes; any fault in the flatten is thrown here.
            return this.flattenTask.Result;
        }

        public Task<ObjectRegion<T>> ToFlattenedAsync()
        {
            return this.flattenTask;
        }

        public IEnumerator<KeyValuePair<Point2Int32, T>> GetEnumerator()
        {
            return view.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
