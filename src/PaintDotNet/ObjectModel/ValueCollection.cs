/*
 * A list of equatable values held in a pooled list and exposed as a Freezable-based
 * DependencyResource. Reads call ReadPreamble; public mutations run inside a scope from
 * UseWriteScope, and the Count setter uses explicit WritePreamble and WritePostscript calls
 * instead. The protected WithoutWriteScope methods let subclasses add items with no write scope.
 * The Freezable clone hooks all copy the source's items into this list.
 */
using PaintDotNet.Collections;
using PaintDotNet.Collections.Internal;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Windows;
using System;
using System.Collections.Generic;
using System.Windows;

namespace PaintDotNet.ObjectModel
{
    public abstract class ValueCollection<T>
        : DependencyResource,
        IReadOnlyList<T>,
        IList<T>,
        ICollectionAddRange<T>,
        ICollectionAddRangeSpan<T>,
        IEnumerableToArray<T>
        where T : IEquatable<T>
    {
        /// <summary>
        /// Taken from PooledList in every constructor, either empty, from an enumerable, from a
        /// span, or with a capacity.
        /// </summary>
        private readonly IPooledList<T> collection;

        private protected ValueCollection()
        {
            this.collection = PooledList<T>.Get();
        }

        private protected ValueCollection(IEnumerable<T> collection)
        {
            this.collection = PooledList<T>.Get(collection);
        }

        private protected ValueCollection(params ReadOnlySpan<T> collection)
        {
            this.collection = PooledList<T>.Get(collection);
        }

        private protected ValueCollection(int capacity)
        {
            this.collection = PooledList<T>.Get(capacity);
        }

        #region Freezable

        /// <summary>
        /// Replaces this list's items with the source's. The cast throws InvalidCastException for a
        /// source of another type, and VerifyAccess runs on the source before its items are read.
        /// </summary>
        protected override void CloneCore(Freezable sourceFreezable)
        {
            Validate.IsNotNull(sourceFreezable);

            var vc = (ValueCollection<T>)sourceFreezable;

            sourceFreezable.VerifyAccess();

            this.collection.Clear();
            this.collection.AddRange(vc.collection);

            base.CloneCore(sourceFreezable);
        }

        /// <summary>
        /// The current-value and frozen variants copy items through CloneCore, then call their own
        /// base hook.
        /// </summary>
        protected override void CloneCurrentValueCore(Freezable sourceFreezable)
        {
            CloneCore(sourceFreezable);
            base.CloneCurrentValueCore(sourceFreezable);
        }

        protected override void GetAsFrozenCore(Freezable sourceFreezable)
        {
            CloneCore(sourceFreezable);
            base.GetAsFrozenCore(sourceFreezable);
        }

        protected override void GetCurrentValueAsFrozenCore(Freezable sourceFreezable)
        {
            CloneCore(sourceFreezable);
            base.GetCurrentValueAsFrozenCore(sourceFreezable);
        }

        #endregion // Freezable

        #region IList<T>

        public int IndexOf(T item)
        {
            ReadPreamble();

            return this.collection.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            using var wsd = UseWriteScope();
            collection.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            using var wsd = UseWriteScope();
            collection.RemoveAt(index);
        }

        public T this[int index]
        {
            get
            {
                ReadPreamble();
                return this.collection[index];
            }
            // Writes only when the new value differs by IEquatable<T>.Equals, so assigning an
            // equal value opens no write scope. ReadPreamble runs first because the old value is
            // read.
            set
            {
                ReadPreamble();

                if (!this.collection[index].Equals(value))
                {
                    using var wsd = UseWriteScope();
                    this.collection[index] = value;
                }
            }
        }

        #endregion // IList<T>

        internal ReadOnlySpanHandle<T> AcquireSpan()
        {
            ReadPreamble();
            return (ReadOnlySpanHandle<T>)this.collection.AcquireSpan();
        }

        #region ICollection<T>

        public void Add(T item)
        {
            using var wsd = UseWriteScope();
            this.collection.Add(item);
        }

        /// <summary>
        /// No write scope is opened here, so no write checks run.
        /// </summary>
        protected void AddWithoutWriteScope(T item)
        {
            this.collection.Add(item);
        }

        /// <summary>
        /// One write scope covers the whole range, not one per item.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            using var wsd = UseWriteScope();
            AddRangeWithoutWriteScope(items);
        }

        protected void AddRangeWithoutWriteScope(IEnumerable<T> items)
        {
            this.collection.AddRange(items);
        }

        public void AddRange(ReadOnlySpan<T> items)
        {
            using var wsd = UseWriteScope();
            AddRangeWithoutWriteScope(items);
        }

        protected void AddRangeWithoutWriteScope(ReadOnlySpan<T> items)
        {
            this.collection.AddRange(items);
        }

        public void Clear()
        {
            using var wsd = UseWriteScope();
            this.collection.Clear();
        }

        public bool Contains(T item)
        {
            ReadPreamble();
            return this.collection.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            ReadPreamble();
            this.collection.CopyTo(array, arrayIndex);
        }

        protected internal int Capacity
        {
            get
            {
                ReadPreamble();
                return this.collection.Capacity;
            }
        }

        public int Count
        {
            get
            {
                ReadPreamble();
                return this.collection.Count;
            }

            protected internal set
            {
                WritePreamble();
                this.collection.Count = value;
                WritePostscript();
            }
        }

        /// <summary>
        /// Read-only for ICollection&lt;T&gt; callers exactly when the resource is frozen.
        /// </summary>
        bool ICollection<T>.IsReadOnly => IsFrozen;

        public bool Remove(T item)
        {
            using var wsd = UseWriteScope();
            return this.collection.Remove(item);
        }

        #endregion // ICollection<T>

        public T[] ToArray() => this.collection.ToArray();

        #region IEnumerable<T>

        /// <summary>
        /// The enumerator comes straight from the pooled list, so ReadPreamble runs once when it is
        /// obtained, not on each step.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            ReadPreamble();
            return this.collection.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        #endregion // IEnumerable<T>
    }
}
