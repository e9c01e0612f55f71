using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet
{
    // Element access and the unchecked copy that RegionPtr_1.cs calls: an element is reached by its
    // row (y * Stride bytes from Ptr) and its column (x elements into that row).
    public readonly partial struct RegionPtr<T>
    {
        /// <summary>
        /// A reference to the element at column <paramref name="x"/> of row <paramref name="y"/>.
        /// Throws when the point lies outside the region.
        /// </summary>
        public unsafe ref T this[int x, int y]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ref *GetAddressOfElement(x, y);
        }

        public unsafe ref T this[Point2Int32 pt]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ref *GetAddressOfElement(pt.x, pt.y);
        }

        /// <summary>
        /// Copies this region's Width by Height elements to the top left of <paramref name="dst"/>,
        /// which must be at least as large (not checked here). Both regions are copied in one block
        /// when their rows are laid out alike without gaps; otherwise row by row, each side stepping
        /// by its own stride.
        /// </summary>
        internal unsafe void CopyToUnchecked(RegionPtr<T> dst)
        {
            if (this.IsContiguous && dst.IsContiguous && dst.Width == this.Width)
            {
                if (dst.ptr != this.ptr)
                {
                    BufferUtil.Copy(dst.ptr, this.ptr, (long)this.Count * sizeof(T));
                }
            }
            else
            {
                CopyToUncheckedByRows(dst);
            }
        }
    }
}
