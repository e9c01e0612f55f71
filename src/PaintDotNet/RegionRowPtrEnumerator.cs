/*
 * Steps through the rows of one pitched memory block for foreach, as returned by
 * RegionRowPtrCollection<T>.GetEnumerator. The pointer starts one stride before row 0 with y at
 * -1. Each MoveNext that finds a row left adds the stride and increments y, so Current, CurrentPtr
 * and CurrentY all name that row.
 */
using PointerToolkit;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    public ref struct RegionRowPtrEnumerator<T>
        where T : unmanaged
    {
        private unsafe T* pRowCurrent;
        private int y;
        private readonly int width;
        private readonly int height;
        private readonly int stride;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal unsafe RegionRowPtrEnumerator(T* pRow0, int width, int height, int stride)
        {
            this.pRowCurrent = UnsafePtr.SubtractByteOffset(pRow0, stride);
            this.y = -1;
            this.width = width;
            this.height = height;
            this.stride = stride;
        }

        public readonly unsafe RegionRowPtr<T> Current
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return new RegionRowPtr<T>(
                    this.pRowCurrent,
                    this.y,
                    this.width);
            }
        }

        public readonly int CurrentY
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.y;
        }

        public readonly unsafe T* CurrentPtr
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.pRowCurrent;
        }

        public readonly int Width
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.width;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe bool MoveNext()
        {
            int y2 = this.y + 1;

            // A height of 0 or less ends the loop before any row. With height 2 and stride 32, the
            // rows sit at offsets 0 and 32, and the third call returns false without moving the
            // pointer.
            if (y2 < this.height)
            {
                this.y = y2;
                this.pRowCurrent = UnsafePtr.AddByteOffset(this.pRowCurrent, stride);
                return true;
            }

            return false;
        }
    }
}
