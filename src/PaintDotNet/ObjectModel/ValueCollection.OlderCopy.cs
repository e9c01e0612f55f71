/*
 * Stores a list of struct values inside a freezable, so the list can be frozen and cloned and can
 * report changes. Reads call ReadPreamble first and mutations run inside UseWriteScope, while the
 * WithoutWriteScope helpers let a derived class batch several changes inside one scope of its own.
 * Each clone and frozen-copy path rebuilds the list from the source through CloneCore before
 * letting the base class copy the rest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PaintDotNet.Collections;

#pragma warning disable CA1710
namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Represents a collection of values. Unlike a read-only DependencyProperty
    /// this lets the collection fire off change events.
    /// </summary>
    public abstract class ValueCollection<T>
        : DependencyResource,
          IList<T>,
          IReadOnlyList<T>,
          IEnumerableToArray<T>
          where T: struct, IEquatable<T>
    {
        /// <summary>
        /// Backing store, replaced by a new list when this object is cloned.
        /// </summary>
        private UnsafeList<T> collection;

        public ValueCollection()
        {
            this.collection = new UnsafeList<T>(capacity: 0);
        }

        public ValueCollection(IEnumerable<T> collection)
        {
            this.collection = new UnsafeList<T>(collection);
        }

        public ValueCollection(int capacity)
        {
            this.collection = new UnsafeList<T>(capacity);
        }

        protected override void CloneCore(Freezable sourceFreezable)
        {
            ValueCollection<T> source = (ValueCollection<T>)sourceFreezable;
            // VerifyAccess throws if the source belongs to another thread's dispatcher, so cloning
            // must happen on the source's thread.
            source.VerifyAccess();
            this.collection = new UnsafeList<T>(source.collection);
            base.CloneCore(sourceFreezable);
        }

        protected override void CloneCurrentValueCore(Freezable sourceFreezable)
        {
            // The current-value and frozen copies hold plain struct values, so they reuse the same
            // list rebuild as a normal clone.
            this.CloneCore(sourceFreezable);
            base.CloneCurrentValueCore(sourceFreezable);
        }

        protected override void GetAsFrozenCore(Freezable sourceFreezable)
        {
            this.CloneCore(sourceFreezable);
            base.GetAsFrozenCore(sourceFreezable);
        }

        protected override void GetCurrentValueAsFrozenCore(Freezable sourceFreezable)
        {
            this.CloneCore(sourceFreezable);
            base.GetCurrentValueAsFrozenCore(sourceFreezable);
        }

        #region IList<T> Members

        public int IndexOf(T item)
        {
            ReadPreamble();
            return this.collection.IndexOf(item);
        }

        public void Insert(
            int index,
            T item)
        {
            using (UseWriteScope())
            {
                this.collection.Insert(index, item);
            }
        }

        public void RemoveAt(
            int index)
        {
            using (UseWriteScope())
            { 
                this.collection.RemoveAt(index);
            }
        }

        public T this[int index]
        {
            get
            {
                ReadPreamble();
                return this.collection[index];
            }

            set
            {
                ReadPreamble();

                // Assigning an equal value opens no write scope, so nothing changes and no change
                // is reported; the comparison uses IEquatable<T>, which avoids boxing.
                if (!this.collection[index].Equals(value))
                {
                    using (UseWriteScope())
                    {
                        this.collection[index] = value;
                    }
                }
            }
        }

        #endregion

        #region ICollection<T> Members
        public void Add(
            T item)
        {
            using (UseWriteScope())
            {
                this.collection.Add(item);
            }
        }

        /// <summary>
        /// Skips the write checks and notification, so callers must already be inside a write
        /// scope, as AddRange is.
        /// </summary>
        protected void AddWithoutWriteScope(T item)
        {
            this.collection.Add(item);
        }

        public void AddRange(
            ReadOnlySpan<T> items)
        {
            using (UseWriteScope())
            {
                this.AddRangeWithoutWriteScope(items);
            }
        }

        protected void AddRangeWithoutWriteScope(
            ReadOnlySpan<T> items)
        {
            this.collection.AddRange(items);
        }

        public void Clear()
        {
            using (UseWriteScope())
            {
                this.collection.Clear();
            }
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

        /// <summary>
        /// Hands out the list's array and count directly for fast reads, guarded only by the read
        /// check.
        /// </summary>
        internal void GetUnsafeArrayData(out T[]? array, out int count)
        {
            ReadPreamble();
            this.collection.GetArrayReadOnly(out array, out count);
        }

        protected internal int Capacity
        {
            get
            {
                ReadPreamble();
                return this.collection.Capacity;
            }
        }

        /// <summary>
        /// Only WritePreamble is called, because growing capacity changes no values and so no
        /// WritePostscript change notice is sent.
        /// </summary>
        protected internal void GrowCapacity(int minCapacity)
        {
            WritePreamble();
            this.collection.GrowCapacity(minCapacity);
        }

        public int Count
        {
            get
            {
                ReadPreamble();
                return this.collection.Count;
            }

            // Unlike the other writers, this brackets the change with WritePreamble and
            // WritePostscript directly instead of UseWriteScope.
            protected internal set
            {
                WritePreamble();
                this.collection.Count = value;
                WritePostscript();
            }
        }

        /// <summary>
        /// A frozen collection reports itself as read-only through ICollection&lt;T&gt;.
        /// </summary>
        bool ICollection<T>.IsReadOnly => IsFrozen;

        /// <summary>
        /// Returns false when the item is absent, yet the write scope still opens and closes around
        /// the attempt.
        /// </summary>
        public bool Remove(T item)
        {
            using (UseWriteScope())
            {
                return this.collection.Remove(item);
            }
        }

        public T[] ToArray()
        {
            return this.collection.ToArray();
        }

        #endregion

        #region IEnumerable<T> Members

        /// <summary>
        /// The enumerator comes straight from the backing list after a read check.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            ReadPreamble();
            return this.collection.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
