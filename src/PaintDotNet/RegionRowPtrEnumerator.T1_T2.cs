/*
 * Walks two pitched memory blocks row by row in lockstep. Both blocks share one width and height,
 * but each keeps its own byte stride, so blocks with different element types or row padding stay
 * matched by row index. The constructor parks each pointer one stride before its row 0 with y at
 * -1, and each successful MoveNext advances y and both pointers together. Current1, Current2 and
 * their raw-pointer twins describe the row at y, so they are meaningful only after MoveNext has
 * returned true.
 */
using PointerToolkit;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    public ref partial struct RegionRowPtrEnumerator<T1, T2>
        where T1 : unmanaged
        where T2 : unmanaged
    {
        private unsafe T1* pRowCurrent1;
        private unsafe T2* pRowCurrent2;
        private int y;
        private readonly int width;
        private readonly int height;
        private readonly int stride1;
        private readonly int stride2;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal unsafe RegionRowPtrEnumerator(
            int width,
            int height,
            T1* pRow0_1,
            int stride1,
            T2* pRow0_2,
            int stride2)
        {
            this.width = width;
            this.height = height;
            this.y = -1;

            // Backing off one stride lets the first MoveNext add it back and land exactly on row
            // 0, with no special case for the first step.
            this.pRowCurrent1 = UnsafePtr.SubtractByteOffset(pRow0_1, stride1);
            this.stride1 = stride1;

            this.pRowCurrent2 = UnsafePtr.SubtractByteOffset(pRow0_2, stride2);
            this.stride2 = stride2;
        }

        public readonly int CurrentY
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.y;
        }

        public readonly unsafe RegionRowPtr<T1> Current1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return new RegionRowPtr<T1>(
                    this.pRowCurrent1,
                    this.y,
                    this.width);
            }
        }

        public readonly unsafe T1* CurrentPtr1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.pRowCurrent1;
        }

        public readonly unsafe RegionRowPtr<T2> Current2
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return new RegionRowPtr<T2>(
                    this.pRowCurrent2,
                    this.y,
                    this.width);
            }
        }

        public readonly unsafe T2* CurrentPtr2
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.pRowCurrent2;
        }

        public readonly int Width
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => width;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe bool MoveNext()
        {
            int y2 = this.y + 1;

            // A height of 0 or less makes the first call return false. With height 3, calls return
            // true for y 0, 1 and 2, then false, leaving y and both pointers on the last row.
            if (y2 < this.height)
            {
                this.y = y2;
                this.pRowCurrent1 = UnsafePtr.AddByteOffset(this.pRowCurrent1, stride1);
                this.pRowCurrent2 = UnsafePtr.AddByteOffset(this.pRowCurrent2, stride2);
                return true;
            }

            return false;
        }
    }
}
