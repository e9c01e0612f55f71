#nullable enable

using System;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// A read-only list over count elements at pList, read through the accessor. The memory is
    /// not owned or copied: the caller keeps it alive and unchanged while the list is used.
    /// </summary>
    internal sealed unsafe class UnsafeReadOnlyListAdapter<T, TAccessor>
        : IReadOnlyList<T>
        where T : struct
        where TAccessor : IUnsafeElementAccessor<T>
    {
        private readonly void* pList;
        private readonly int count;
        private TAccessor accessor;

        public UnsafeReadOnlyListAdapter(void* pList, int count, TAccessor accessor)
        {
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }

            if (pList == null && count > 0)
            {
                throw new ArgumentNullException(nameof(pList));
            }

            this.pList = pList;
            this.count = count;
            this.accessor = accessor;
        }

        public int Count => this.count;

        public T this[int index]
        {
            get
            {
                if ((uint)index >= (uint)this.count)
                {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }

                return this.accessor.ReadElement((byte*)this.pList + ((long)index * this.accessor.SizeOfElement));
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < this.count; ++i)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
