/*
 * Walks four pitched memory blocks row by row in lockstep. All four share one width and height,
 * but each has its own byte stride, so blocks of different element types or row padding stay
 * matched by row index. The constructor sets every pointer one stride before its row 0 with y at
 * -1. Each MoveNext that finds a row left raises y and advances all four pointers by their own
 * strides in one step. The Current and CurrentPtr properties read row y, so they are meaningful
 * only after MoveNext has returned true.
 */
using PointerToolkit;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    public ref struct RegionRowPtrEnumerator<T1, T2, T3, T4>
        where T1 : unmanaged
        where T2 : unmanaged
        where T3 : unmanaged
        where T4 : unmanaged
    {
        private unsafe T1* pRowCurrent1;
        private unsafe T2* pRowCurrent2;
        private unsafe T3* pRowCurrent3;
        private unsafe T4* pRowCurrent4;
        private int y;
        private readonly int width;
        private readonly int height;
        private readonly int stride1;
        private readonly int stride2;
        private readonly int stride3;
        private readonly int stride4;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal unsafe RegionRowPtrEnumerator(
            int width,
            int height,
            T1* pRow0_1,
            int stride1,
            T2* pRow0_2,
            int stride2,
            T3* pRow0_3,
            int stride3,
            T4* pRow0_4,
            int stride4)
        {
            this.width = width;
            this.height = height;
            // y starts at -1, in step with the backed-off pointers, so CurrentY reads -1 before
            // the first MoveNext.
            this.y = -1;

            // Backing each pointer off by its own stride lets the first MoveNext add it back and
            // land on that block's row 0. For example, strides 16 and 64 put pointers 1 and 4 that
            // many bytes before their starts.
            this.pRowCurrent1 = UnsafePtr.SubtractByteOffset(pRow0_1, stride1);
            this.stride1 = stride1;

            this.pRowCurrent2 = UnsafePtr.SubtractByteOffset(pRow0_2, stride2);
            this.stride2 = stride2;

            this.pRowCurrent3 = UnsafePtr.SubtractByteOffset(pRow0_3, stride3);
            this.stride3 = stride3;

            this.pRowCurrent4 = UnsafePtr.SubtractByteOffset(pRow0_4, stride4);
            this.stride4 = stride4;
        }

        public readonly int CurrentY
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.y;
        }

        /// <summary>
        /// Wraps the current row pointer with its row index and the shared width. Every Current
        /// property uses this same width, so one column count must suit all four blocks.
        /// </summary>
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

        public readonly unsafe RegionRowPtr<T3> Current3
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return new RegionRowPtr<T3>(
                    this.pRowCurrent3,
                    this.y,
                    this.width);
            }
        }

        public readonly unsafe T3* CurrentPtr3
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.pRowCurrent3;
        }

        public readonly unsafe RegionRowPtr<T4> Current4
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return new RegionRowPtr<T4>(
                    this.pRowCurrent4,
                    this.y,
                    this.width);
            }
        }

        public readonly unsafe T4* CurrentPtr4
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.pRowCurrent4;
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

            // A height of 0 or less returns false at once. Otherwise, with height 2, stride1 16
            // and stride4 64, the first call puts the pointers at offsets 0 and 0 and the second
            // at 16 and 64. The third call returns false and leaves y at 1 and all pointers on the
            // last row.
            if (y2 < this.height)
            {
                this.y = y2;
                this.pRowCurrent1 = UnsafePtr.AddByteOffset(this.pRowCurrent1, stride1);
                this.pRowCurrent2 = UnsafePtr.AddByteOffset(this.pRowCurrent2, stride2);
                this.pRowCurrent3 = UnsafePtr.AddByteOffset(this.pRowCurrent3, stride3);
                this.pRowCurrent4 = UnsafePtr.AddByteOffset(this.pRowCurrent4, stride4);
                return true;
            }

            return false;
        }
    }
}
