/*
 * Exposes the rows of a pitched memory block, given as a row-0 pointer, a width, a height and a
 * byte stride. Rows can be read by index, or walked with foreach through GetEnumerator, which
 * passes the same four values on to RegionRowPtrEnumerator<T>.
 */
using PointerToolkit;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    public readonly ref struct RegionRowPtrCollection<T>
        where T : unmanaged
    {
        private readonly unsafe T* pRow0;
        private readonly int width;
        private readonly int height;
        private readonly int stride;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal unsafe RegionRowPtrCollection(T* pRow0, int width, int height, int stride)
        {
            this.pRow0 = pRow0;
            this.width = width;
            this.height = height;
            this.stride = stride;
        }

        public unsafe RegionRowPtr<T> this[int y]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Casting to uint turns a negative row into a large value, so one compare rejects
                // both y < 0 and y >= height.
                if ((uint)y >= height)
                    ExceptionUtil.ThrowIndexOutOfRangeException();

                // The row address is row 0 plus y times stride bytes, widened to nint first so
                // large offsets do not overflow int; for example, y 3 with stride 64 gives 192.
                return new RegionRowPtr<T>(
                    (T*)((nint)pRow0 + ((nint)y * stride)),
                    y,
                    width);
            }
        }

        /// <summary>
        /// Gets the enumerator for this RegionPtr's groups of enumerated rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe RegionRowPtrEnumerator<T> GetEnumerator() => new(pRow0, width, height, stride);
    }
}
