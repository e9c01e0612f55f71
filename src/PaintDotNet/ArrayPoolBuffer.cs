/*
 * Wraps an array rented from an ArrayPool together with a logical length that can be shorter than
 * the array, and exposes that prefix as an indexer, span, copied array and enumerator. The
 * constructor rents the array, and Dispose gives it back to the pool and drops both references.
 * SetRequestedLength and EnsureCapacity grow the buffer by renting a larger array and returning
 * the old one. DetachArray hands the array to the caller, so Dispose no longer returns it. A
 * length of zero uses the shared empty array, which Return never passes to the pool.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    internal sealed class ArrayPoolBuffer<T>
        : Disposable
        , IArrayPoolBuffer<T>
        , IReadOnlyList<T>
        , PaintDotNet.Collections.IEnumerableToArray<T>
    {
        private readonly bool clearArrayOnReturn;
        private ArrayPool<T> pool;
        private T[] array;
        /// <summary>
        /// Logical element count; the pool may hand back a longer array, so the indexer, Count,
        /// AsSpan, ToArray and the enumerator are all bounded by this rather than by array.Length.
        /// </summary>
        private int requestedLength;

        public T[] Array
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.array;
        }

        public int RequestedLength
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.requestedLength;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal ArrayPoolBuffer(ArrayPool<T> pool, int requestedLength, bool clearArrayOnReturn)
        {
            this.pool = pool;
            this.requestedLength = requestedLength;
            this.clearArrayOnReturn = clearArrayOnReturn;
            // Rent reads this.pool, so the pool must be assigned before this line.
            this.array = Rent(requestedLength);
        }

        protected override void Dispose(bool disposing)
        {
            ArrayPool<T> localPool = this.pool;
            T[] localArray = this.array;

            if (localPool is not null && localArray is not null)
            {
                Return(localPool, localArray, this.clearArrayOnReturn);
            }

            // Nulling both fields makes a second Dispose skip Return, so the same array is not
            // given back to the pool twice.
            this.pool = null!;
            this.array = null!;

            base.Dispose(disposing);
        }

        private static T[] Rent(ArrayPool<T> pool, int minimumLength)
        {
            _ = Validate.IsNotNull(pool, nameof(pool));

            // A zero length never touches the pool and yields the shared empty array instead.
            return minimumLength == 0 ? System.Array.Empty<T>() : pool.Rent(minimumLength);
        }

        private T[] Rent(int minimumLength) => Rent(pool, minimumLength);

        private static void Return(ArrayPool<T> pool, T[] array, bool clearArrayOnReturn)
        {
            _ = Validate.IsNotNull(pool, nameof(pool));

            // Skips zero-length arrays, so the shared empty array from Rent(0) or DetachArray is
            // never put into the pool.
            if (array is not null && array.Length > 0)
            {
                pool.Return(array, clearArrayOnReturn);
            }
        }

        private void Return(T[] array) => Return(this.pool, array, this.clearArrayOnReturn);

        public T this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The uint cast turns a negative index into a huge value, so one comparison
                // rejects both negative indices and indices at or past the logical length.
                if ((uint)index >= this.requestedLength)
                {
                    ExceptionUtil.ThrowIndexOutOfRangeException();
                }

                return this.Array[index];
            }
        }

        public T[] DetachArray()
        {
            // The caller now owns the array. Leaving an empty array and a zero length means
            // Dispose returns nothing, and later reads see an empty buffer.
            T[] newOwnerArray = this.array;
            this.requestedLength = 0;
            this.array = System.Array.Empty<T>();
            return newOwnerArray;
        }

        public Span<T> AsSpan() => new Span<T>(this.array).Slice(0, this.requestedLength);

        public void SetRequestedLength(int newRequestedLength, bool maintainContents)
        {
            // Only a length beyond the physical array reallocates. For example, with an array of
            // 16 and a length of 10, a new length of 14 just updates the count and keeps the
            // array.
            if (newRequestedLength > this.array.Length)
            {
                if (maintainContents)
                {
                    T[] newArray = Rent(newRequestedLength);
                    // Copies the whole old array, not just the logical prefix.
                    System.Array.Copy(this.array, 0, newArray, 0, this.array.Length);
                    Return(this.array);
                    this.array = newArray;
                }
                else
                {
                    // When contents are not kept, the old array goes back to the pool before the
                    // new one is rented.
                    Return(this.array);
                    this.array = Rent(newRequestedLength);
                }
            }

            this.requestedLength = newRequestedLength;
        }

        public void EnsureCapacity(int minRequestedLength, bool maintainContents = true)
        {
            if (this.requestedLength < minRequestedLength)
            {
                SetRequestedLength(minRequestedLength, maintainContents);
            }
        }

        int IReadOnlyCollection<T>.Count => this.requestedLength;

        public T[] ToArray()
        {
            if (this.requestedLength == 0)
            {
                return System.Array.Empty<T>();
            }

            var result = new T[this.requestedLength];
            System.Array.Copy(this.array, 0, result, 0, this.requestedLength);
            return result;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Enumerator GetEnumerator() => new Enumerator(this);
#pragma warning disable CS8609 // Nullability of reference types in return type doesn't match overridden member.
        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();
#pragma warning restore CS8609 // Nullability of reference types in return type doesn't match overridden member.
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public struct Enumerator : IEnumerator<T>
        {
            private ArrayPoolBuffer<T> buffer;
            private int index;

            internal Enumerator(ArrayPoolBuffer<T> buffer)
            {
                this.buffer = Validate.IsNotNull(buffer, nameof(buffer));
                index = -1;
            }

            public T Current
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => this.buffer.Array[this.index];
            }

            public void Dispose()
            {
                this.buffer = null!;
                this.index = -1;
            }

            object IEnumerator.Current => this.Current!;

            public bool MoveNext()
            {
                // Once the end is reached, repeated MoveNext calls keep returning false without
                // moving the index past RequestedLength.
                if (index == this.buffer.RequestedLength)
                {
                    return false;
                }

                ++this.index;

                if (index == this.buffer.RequestedLength)
                {
                    return false;
                }

                return true;
            }

            public void Reset() => this.index = -1;
        }
    }
}
