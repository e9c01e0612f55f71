/*
 * Hands out raw native buffers of T for native code to fill, each backed by a new pooled list
 * whose Count is set to the requested size. GetLists returns every list in allocation order, and
 * ReleaseExtents releases the extents whose pointers were handed out.
 */
using PaintDotNet.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Native
{
    internal sealed class NativeListAllocator<T>
        : Disposable
        where T : unmanaged
    {
        private PooledArrayList<PooledNativeList<T>> lists;

        public NativeListAllocator()
        {
            this.lists = PooledArrayList<PooledNativeList<T>>.Get();
        }

        protected override void Dispose(bool disposing)
        {
            this.lists = null!;
            base.Dispose(disposing);
        }

        public unsafe T* AllocateArray(int count)
        {
            if (count < 1)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }

            var list = PooledNativeList<T>.Get();
            list.Count = count;
            this.lists.Add(list);
            // Each returned pointer stays tied to its list's acquired extent until ReleaseExtents
            // is called.
            return list.AcquireExtent().Extent.Ptr;
        }

        public void ReleaseExtents()
        {
            var lists = this.lists;

            for (int i = 0, n = lists.Count; i < n; ++i)
            {
                lists[i].ReleaseExtent();
            }
        }

        public IReadOnlyList<PooledNativeList<T>> GetLists()
        {
            return this.lists;
        }
    }
}
