using System;
using System.Collections;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

/// <summary>
/// Implements a read-only (immutable) list which is lazily populated from an existing
/// list-of-T where T implements <see cref="IObjectRef"/>, and uses the given selector
/// to transform each item to <typeparamref name="TResult"/>. The selector itself must
/// return <typeparamref name="TResult"/> which also inherits from <see cref="IObjectRef"/>.
/// </summary>
internal sealed class ReadOnlyObjectRefSelectorList<T, TResult>
    : RefTrackedObject,
    IReadOnlyList<TResult>
    where TResult : class, IObjectRef
{
    /// <summary>
    /// itemsIn is read lazily by the indexer, so the source must stay valid for the lifetime of
    /// this list.
    /// </summary>
    private IReadOnlyList<T> itemsIn;
    private IObjectRef itemsInRef;
    private TResult[] itemsOut;
    private Func<T, TResult> selector;
    private readonly int initialCount;

    /// <summary>
    /// Initializes a new instance of the <see cref="ReadOnlyObjectRefSelectorList{T, TResult}"/> class.
    /// </summary>
    /// <param name="items">The list of items to be back by this list.</param>
    /// <param name="selector">The selector used to map input items to output items.</param>
    public ReadOnlyObjectRefSelectorList(IReadOnlyList<T> items, Func<T, TResult> selector)
    {
        this.itemsIn = items;
        this.initialCount = items.Count;
        // An extra reference to the source is held when it is itself an object reference, keeping
        // it alive until Dispose releases it.
        this.itemsInRef = (items as IObjectRef)?.CreateRef();
        this.selector = selector;
        // Output slots start null and are filled on first access; the length is fixed at the
        // source count taken at construction.
        this.itemsOut = new TResult[items.Count];
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
        // Only outputs that were actually produced are disposed; slots never accessed are still
        // null and skipped by the null-conditional call.
        if (disposing && typeof(IObjectRef).IsAssignableFrom(typeof(TResult)))
        {
            foreach (var item in this.itemsOut)
            {
                ((IObjectRef)item)?.Dispose();
            }
        }

        // Fields are cleared so any use after disposal fails on a null instead of touching
        // released objects.
        this.itemsOut = null!;
        DisposableUtil.Free(ref this.itemsInRef, disposing);
        this.selector = null!;

        base.Dispose(disposing);
    }

    private void VerifyCount()
    {
    }

    /// <inheritdoc/>
    public int Count
    {
        get
        {
            VerifyCount();
            return this.itemsOut.Length;
        }
    }

    /// <inheritdoc/>
    public TResult this[int index]
    {
        get
        {
            VerifyCount();
            // Each selector result is cached, so the selector runs at most once per index and
            // later reads return the same instance.
            var resultItem = this.itemsOut[index];
            if (resultItem is null)
            {
                var inItem = this.itemsIn[index];
                resultItem = this.selector(inItem);
                this.itemsOut[index] = resultItem;
            }

            return resultItem;
        }
    }

    /// <inheritdoc/>
    public IEnumerator<TResult> GetEnumerator()
    {
        VerifyCount();

        // Enumerates through the indexer so the enumerated items are the same cached instances,
        // created on demand.
        for (int i = 0; i < this.itemsOut.Length; ++i)
        {
            yield return this[i];
            VerifyCount();
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
