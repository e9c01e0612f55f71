/*
 * Walks a Deque<T> from front to back as a struct enumerator; it notes the deque's version when
 * made and throws from MoveNext or Reset once any push, pop, set or clear has changed it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    internal sealed partial class Deque<T>
    {
        /// <summary>
        /// Enumerates from the front to the back without allocating; throws when the deque is
        /// changed during enumeration.
        /// </summary>
        public struct Enumerator
            : IEnumerator<T>
        {
            private readonly Deque<T> deque;
            private readonly int version;
            /// <summary>
            /// Position from the front: -1 before the first MoveNext, count once past the end.
            /// </summary>
            private int index;
            private T current;

            internal Enumerator(Deque<T> deque)
            {
                this.deque = deque;
                this.version = deque.version;
                this.index = -1;
                this.current = default!;
            }

            public readonly T Current => this.current;

            readonly object? IEnumerator.Current => this.current;

            public bool MoveNext()
            {
                if (this.version != this.deque.version)
                {
                    throw new InvalidOperationException("The deque was changed during enumeration");
                }

                // Past the last item the index is parked at count, so later calls keep returning
                // false; on an empty deque the first call does.
                if (this.index + 1 >= this.deque.count)
                {
                    this.index = this.deque.count;
                    this.current = default!;
                    return false;
                }

                ++this.index;
                // GetArrayIndex wraps around the ring: with head 6 in an 8-slot array, index 3
                // reads slot 1.
                this.current = this.deque.items[this.deque.GetArrayIndex(this.index)];
                return true;
            }

            public void Reset()
            {
                if (this.version != this.deque.version)
                {
                    throw new InvalidOperationException("The deque was changed during enumeration");
                }

                this.index = -1;
                this.current = default!;
            }

            public readonly void Dispose()
            {
            }
        }
    }
}
