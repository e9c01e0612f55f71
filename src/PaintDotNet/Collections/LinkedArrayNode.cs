/*
 * Holds one node of a doubly linked list that lives in an array: a value, its own index, and the
 * indices of its neighbours. A missing neighbour is kept in a plain int as a reserved sentinel
 * instead of an int?, and is converted back to null when read.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections
{
    internal struct LinkedArrayNode<T>
    {
        /// <summary>
        /// -1 &lt;&lt; 31 is int.MinValue. That value stands for "no neighbour", so it can never be
        /// used as a real neighbour index.
        /// </summary>
        private const int sentinelNullIndex = -1 << 31;
        private T value;
        private int index;
        private int previousRawIndex;
        private int nextRawIndex;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public LinkedArrayNode(
            T value,
            int index,
            int? previousIndex,
            int? nextIndex)
        {
            this.value = value;
            this.index = index;
            // A null neighbour is stored as the sentinel and any other value is stored unchanged.
            // For example, previousIndex null becomes int.MinValue, and nextIndex 5 stays 5.
            this.previousRawIndex = ToRawIndex(previousIndex);
            this.nextRawIndex = ToRawIndex(nextIndex);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int ToRawIndex(int? index)
        {
            if (index is null)
            {
                return sentinelNullIndex;
            }
            else
            {
                return index.GetValueOrDefault();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int? ToNullableIndex(int rawIndex)
        {
            // This is the inverse of ToRawIndex. Reading back gives int.MinValue as null and 5 as
            // 5, so what comes out matches what was passed to the constructor.
            if (rawIndex == sentinelNullIndex)
            {
                return null;
            }
            else
            {
                return rawIndex;
            }
        }

        public T Value
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.value;
        }

        public int Index
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.index;
        }

        public int? PreviousIndex
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ToNullableIndex(this.previousRawIndex);
        }

        public int? NextIndex
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ToNullableIndex(this.nextRawIndex);
        }
    }
}
