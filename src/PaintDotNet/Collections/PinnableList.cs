/*
 * Adapts a plain array to the pinnable list interfaces without copying it. The adapter's Count and
 * Capacity both equal the array length. It supports element reads and writes, searching, copying,
 * and span, array and pin access, while every member that would change the length throws
 * NotSupportedException. Spans and array handles cover the whole array, and their release methods
 * do nothing because no buffer is rented. Empty returns one shared adapter over an empty array.
 */
#nullable enable

using System.Buffers;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Runtime;

namespace PaintDotNet.Collections;

internal static class PinnableList
{
    public static IPinnableList<T> Empty<T>() => ArrayAdapter<T>.Empty;

    public static IArrayList<T> FromArray<T>(T[] array) => new ArrayAdapter<T>(array);

    private sealed class ArrayAdapter<T> : IArrayList<T>
    {
        /// <summary>
        /// Shared by every Empty call for a given T.
        /// </summary>
        public static ArrayAdapter<T> Empty { get; } = new ArrayAdapter<T>(Array.Empty<T>());

        private readonly T[] array;

        public ArrayAdapter(T[] array) => this.array = array;

        public T this[int index]
        {
            get
            {
                return this.array[index];
            }
            set
            {
                this.array[index] = value;
            }
        }

        T IReadOnlyList<T>.this[int index]
        {
            get
            {
                return this.array[index];
            }
        }


        public int Capacity => this.array.Length;

        /// <summary>
        /// Fixed at the array length; the setter throws because an array cannot be resized.
        /// </summary>
        public int Count
        {
            get
            {
                return this.array.Length;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public bool IsReadOnly => false;

        int IListSetCount.Count
        {
            get
            {
                return this.Count;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public void Add(T item) => throw new NotSupportedException();

        public void AddRange(IEnumerable<T> items) => throw new NotSupportedException();

        public void AddRange(IEnumerator<T> items) => throw new NotSupportedException();

        public void AddRange(ReadOnlySpan<T> items) => throw new NotSupportedException();

        public void AddRange<TEnumerator>(TEnumerator items)
            where TEnumerator : IEnumerator<T>, allows ref struct => throw new NotSupportedException();

        public SpanHandle<T> AcquireSpan() => new(this, new Span<T>(this.array).Slice(0, this.Count));

        ReadOnlySpanHandle<T> IReadOnlySpannable<T>.AcquireSpan() => new(this, new ReadOnlySpan<T>(this.array).Slice(0, this.Count));

        public void ReleaseSpan()
        {
        }

        public ArrayHandle<T> AcquireArray()
        {
            return new ArrayHandle<T>(this, this.array, this.Count);
        }

        public void ReleaseArray()
        {
        }

        public void Clear() => throw new NotSupportedException();

        /// <summary>
        /// Goes through Array.IndexOf, so equality follows the default equality comparer for T.
        /// </summary>
        public bool Contains(T item) => this.IndexOf(item) >= 0;

        public void CopyTo(T[] array, int arrayIndex)
        {
            this.array.CopyTo(array, arrayIndex);
        }

        public void EnsureCapacity(int newCapacity) => throw new NotSupportedException();

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)this.array).GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();

        public int IndexOf(T item)
        {
            return Array.IndexOf(this.array, item);
        }

        public void Insert(int index, T item) => throw new NotSupportedException();

        public unsafe MemoryHandle Pin(int elementIndex)
        {
            // The unsigned cast makes a negative index such as -1 a huge value, so it fails the
            // same test as an index past the end.
            if ((uint)elementIndex >= this.array.Length)
            {
                ExceptionUtil.ThrowIndexOutOfRangeException();
            }

            // Rents a pinned GCHandle for the array from the shared pool; the handle from Detach
            // goes into the returned MemoryHandle, whose Dispose frees it and calls Unpin, which
            // does nothing here.
            using var pinnedTicket = GCHandlePool.Shared.UseRental(this.array, GCHandleType.Pinned);
            // The element address is the pinned array start plus index times element size, so
            // index 3 of a 4-byte T lies 12 bytes in; the nint cast keeps the product at native
            // width.
            void* instancePointer = (void*)(pinnedTicket.Handle.AddrOfPinnedObject() + (elementIndex * (nint)Unsafe.SizeOf<T>()));
            return new MemoryHandle(instancePointer, pinnedTicket.Detach(), this);
        }

        public bool Remove(T item) => throw new NotSupportedException();

        public void RemoveAt(int index) => throw new NotSupportedException();

        public void RemoveRange(int startIndex, int count) => throw new NotSupportedException();

        public T[] ToArray() => this.array.CloneT();

        public void TrimExcess()
        { 
        }

        public void Unpin()
        {
        }
    }
}
