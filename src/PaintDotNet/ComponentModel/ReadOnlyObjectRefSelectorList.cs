#nullable enable

using System;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.ComponentModel
{
    /// <summary>
    /// Provides a read-only view of a collection of items, generating new items via the input
    /// collection's items and a specified selector.
    /// </summary>
    /// <typeparam name="T">The type of the source items.</typeparam>
    /// <typeparam name="TResult">The type of the resulting items.</typeparam>
    /// <remarks>
    /// Since this is an object reference type, any reference counted items will have an extra reference added
    /// to them.
    /// </remarks>
    internal sealed class ReadOnlyObjectRefSelectorList<T, TResult>
        : RefTrackedObject,
          IReadOnlyList<TResult>
        where TResult : class, IObjectRef
    {
        /// <summary>
        /// The source list is fixed at construction. Results are produced on first access and
        /// cached per index.
        /// </summary>
        private IReadOnlyList<T>? itemsIn;
        private IObjectRef? itemsInRef;
        private TResult?[]? itemsOut;
        private readonly int initialCount;
        private Func<T, TResult>? selector;

        /// <summary>
        /// Constructs a new instance from a set of items and a selector.
        /// </summary>
        /// <param name="items">The input items.</param>
        /// <param name="selector">A selector, used to map items to the resulting type.</param>
        public ReadOnlyObjectRefSelectorList(IReadOnlyList<T> items, Func<T, TResult> selector)
        {
            this.itemsIn = items;
            this.initialCount = items.Count;
            // Takes a reference on the source when it is reference counted, so it stays alive as
            // long as this list. The reference is released in Dispose.
            this.itemsInRef = (items as IObjectRef)?.CreateRef();
            this.selector = selector;

            // The output size is fixed to the count at construction, so a later change in the
            // source count is not reflected.
            this.itemsOut = new TResult[items.Count];
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // TResult is constrained to IObjectRef, so the cached results are always disposed
                // here. Slots never accessed are still null and are skipped.
                if (typeof(IObjectRef).IsAssignableFrom(typeof(TResult)))
                {
                    foreach (var item in this.itemsOut)
                    {
                        item?.Dispose();
                    }
                }
            }

            this.itemsOut = null;
            // Released after the results are disposed.
            DisposableUtil.Free(ref this.itemsInRef, disposing);
            this.selector = null;
            base.Dispose(disposing);
        }

        private void VerifyCount()
        {
        }

        public int Count
        {
            get
            {
                VerifyCount();
                return this.itemsOut!.Length;
            }
        }

        public TResult? this[int index]
        {
            get
            {
                VerifyCount();
                var itemOut = this.itemsOut![index];

                // A null slot means not computed yet. A selector that returns null is therefore
                // run again on every access.
                if (itemOut is null)
                {
                    var itemIn = this.itemsIn![index];
                    itemOut = this.selector!(itemIn);
                    this.itemsOut[index] = itemOut;
                }

                return itemOut;
            }
        }

        public IEnumerator<TResult?> GetEnumerator()
        {
            VerifyCount();

            for (int i = 0; i < this.itemsOut!.Length; ++i)
            {
                // Goes through the indexer, so enumerating creates and caches every remaining
                // result.
                yield return this[i];
                VerifyCount();
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
