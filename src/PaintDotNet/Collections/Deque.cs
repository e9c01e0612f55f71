using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// A double-ended queue on a ring buffer: adding or removing at either end costs O(1), and
    /// items can be read and written by position (0 is the front). Enumeration runs from front to
    /// back. Not thread-safe.
    /// </summary>
    internal sealed partial class Deque<T>
        : IEnumerable<T>,
          IReadOnlyCollection<T>
    {
        private T[] items;
        private int head;  // index in items of the front element
        private int count;
        private int version;

        public Deque()
            : this(0)
        {
        }

        public Deque(int capacity)
        {
            ArgumentOutOfRangeException.ThrowIfNegative(capacity);
            this.items = capacity == 0 ? [] : new T[capacity];
        }

        public int Count => this.count;

        /// <summary>Adds at the back, as <see cref="Enqueue(T)"/> does (for collection initializers).</summary>
        public void Add(T item) => PushBackImpl(item);

        /// <summary>Adds at the back.</summary>
        public void Enqueue(T item) => PushBackImpl(item);

        /// <summary>Removes and returns the front item; throws when the deque is empty.</summary>
        public T Dequeue() => PopFrontImpl();

        /// <summary>Adds at the back (the top, when the deque is used as a stack).</summary>
        public void PushBack(T item) => PushBackImpl(item);

        /// <summary>Removes the back item, if there is one.</summary>
        public bool TryPopBack([MaybeNullWhen(false)] out T item)
        {
            if (this.count == 0)
            {
                item = default;
                return false;
            }

            item = PopBackImpl();
            return true;
        }

        /// <summary>The item at <paramref name="index"/>, counted from the front.</summary>
        public T GetElement(int index)
        {
            return this.items[GetArrayIndex(index)];
        }

        public void SetElement(int index, T value)
        {
            this.items[GetArrayIndex(index)] = value;
            ++this.version;
        }

        /// <summary>The item at <paramref name="index"/>, counted from the front (as GetElement and SetElement).</summary>
        public T this[int index]
        {
            get => GetElement(index);
            set => SetElement(index, value);
        }

        /// <summary>Copies the items, front first, into <paramref name="array"/>.</summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            ArgumentNullException.ThrowIfNull(array);
            ArgumentOutOfRangeException.ThrowIfNegative(arrayIndex);
            if (array.Length - arrayIndex < this.count)
            {
                throw new ArgumentException("the array is too small", nameof(array));
            }

            int firstPart = Math.Min(this.count, this.items.Length - this.head);
            Array.Copy(this.items, this.head, array, arrayIndex, firstPart);
            Array.Copy(this.items, 0, array, arrayIndex + firstPart, this.count - firstPart);
        }

        public void Clear()
        {
            if (this.count > 0)
            {
                // Releases the references so that the items can be collected.
                int firstPart = Math.Min(this.count, this.items.Length - this.head);
                Array.Clear(this.items, this.head, firstPart);
                Array.Clear(this.items, 0, this.count - firstPart);
            }

            this.head = 0;
            this.count = 0;
            ++this.version;
        }

        public Enumerator GetEnumerator() => new Enumerator(this);

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();

        /// <summary>Enumerates from the back to the front.</summary>
        public IEnumerator<T> GetReverseEnumerator() => Enumerate(reverse: true).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private IEnumerable<T> Enumerate(bool reverse)
        {
            int version = this.version;

            for (int i = 0; i < this.count; ++i)
            {
                T item = this.items[GetArrayIndex(reverse ? this.count - 1 - i : i)];

                if (version != this.version)
                {
                    throw new InvalidOperationException("The deque was changed during enumeration");
                }

                yield return item;

                if (version != this.version)
                {
                    throw new InvalidOperationException("The deque was changed during enumeration");
                }
            }
        }

        private int GetArrayIndex(int index)
        {
            if ((uint)index >= (uint)this.count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            int arrayIndex = this.head + index;
            return arrayIndex >= this.items.Length ? arrayIndex - this.items.Length : arrayIndex;
        }

        private void EnsureSpaceForOneMore()
        {
            if (this.count == this.items.Length)
            {
                T[] newItems = new T[Math.Max(4, this.items.Length * 2)];
                CopyTo(newItems, 0);
                this.items = newItems;
                this.head = 0;
            }
        }

        private void PushBackImpl(T item)
        {
            EnsureSpaceForOneMore();
            int tail = this.head + this.count;
            this.items[tail >= this.items.Length ? tail - this.items.Length : tail] = item;
            ++this.count;
            ++this.version;
        }

        private void PushFrontImpl(T item)
        {
            EnsureSpaceForOneMore();
            this.head = this.head == 0 ? this.items.Length - 1 : this.head - 1;
            this.items[this.head] = item;
            ++this.count;
            ++this.version;
        }

        private T PopFrontImpl()
        {
            ThrowIfEmpty();
            T item = this.items[this.head];
            this.items[this.head] = default!;
            this.head = this.head + 1 == this.items.Length ? 0 : this.head + 1;
            --this.count;
            ++this.version;
            return item;
        }

        private T PopBackImpl()
        {
            ThrowIfEmpty();
            int tail = GetArrayIndex(this.count - 1);
            T item = this.items[tail];
            this.items[tail] = default!;
            --this.count;
            ++this.version;
            return item;
        }

        private T PeekFrontImpl()
        {
            ThrowIfEmpty();
            return this.items[this.head];
        }

        private T PeekBackImpl()
        {
            ThrowIfEmpty();
            return this.items[GetArrayIndex(this.count - 1)];
        }

        private void ThrowIfEmpty()
        {
            if (this.count == 0)
            {
                throw new InvalidOperationException("The deque is empty");
            }
        }
    }
}
