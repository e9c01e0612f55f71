/*
 * Enumerates a PooledArrayList<T> by position. The element count is captured when the enumerator
 * is created, MoveNext advances an index until it reaches that count, and Current reads the
 * element by reference through the owner's array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections;

partial class PooledArrayList<T>
{
    public struct Enumerator : IEnumerator<T>
    {
        private PooledArrayList<T>? owner;
        /// <summary>
        /// Snapshot of the owner's count; items added after the enumerator was created are not
        /// visited, because the loop bound is this value rather than the live count.
        /// </summary>
        private readonly int count;
        private int index;

        internal Enumerator(PooledArrayList<T> owner)
        {
            this.owner = owner;
            this.count = owner.count;
            this.index = -1;
        }

        public void Dispose()
        {
            owner = null;
            index = -1;
        }

        public readonly T Current
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => owner!.GetElementRef(index);
        }

        readonly object? IEnumerator.Current => Current;

        public bool MoveNext()
        {
            var peekIndex = index + 1;
            if (peekIndex < count)
            {
                index = peekIndex;
                return true;
            }
            else
            {
                return false;
            }
        }

        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }
    }
}
