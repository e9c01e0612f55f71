using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// A last-in, first-out stack kept in fixed-length segments, so growing it never copies the
    /// items already pushed into a larger array. Clear gives all the segments back. Not thread-safe:
    /// its owners (ConcurrentDeque, DequeDictionary) use it only under their own lock.
    /// </summary>
    internal sealed class SegmentedStack<T>
    {
        private const int segmentLength = 64;

        private readonly List<T[]> segments;
        private int count;

        public SegmentedStack()
        {
            this.segments = new List<T[]>();
        }

        public int Count => this.count;

        public bool Any()
        {
            return this.count > 0;
        }

        public void Push(T item)
        {
            int segmentIndex = this.count / segmentLength;
            if (segmentIndex == this.segments.Count)
            {
                this.segments.Add(new T[segmentLength]);
            }

            this.segments[segmentIndex][this.count % segmentLength] = item;
            ++this.count;
        }

        /// <summary>
        /// Throws InvalidOperationException when the stack is empty.
        /// </summary>
        public T Pop()
        {
            if (this.count == 0)
            {
                throw new System.InvalidOperationException("the stack is empty");
            }

            --this.count;
            T[] segment = this.segments[this.count / segmentLength];
            int index = this.count % segmentLength;
            T item = segment[index];
            // The slot is cleared so the stack does not keep the popped item alive.
            segment[index] = default!;
            return item;
        }

        /// <summary>
        /// Removes every item and gives back the segments that held them.
        /// </summary>
        public void Clear()
        {
            this.segments.Clear();
            this.count = 0;
        }
    }
}
