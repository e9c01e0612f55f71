/*
 * Walks three pitched memory blocks row by row in lockstep. All three share one width and height,
 * but each has its own byte stride, so blocks whose element types or row padding differ still line
 * up by row index. The constructor places every pointer one stride before its row 0 with y at -1,
 * and each MoveNext that finds a row left advances y and all three pointers together. The Current
 * and CurrentPtr properties describe row y, so they are meaningful only once MoveNext has returned
 * true.
 */
using PointerToolkit;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    public ref struct RegionRowPtrEnumerator<T1, T2, T3>
        where T1 : unmanaged
        where T2 : unmanaged
        where T3 : unmanaged
    {
        private unsafe T1* pRowCurrent1;
        private unsafe T2* pRowCurrent2;
        private unsafe T3* pRowCurrent3;
        private int y;
        private readonly int width;
        private readonly int height;
        private readonly int stride1;
        private readonly int stride2;
        private readonly int stride3;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal unsafe RegionRowPtrEnumerator(
            int width,
            int height,
            T1* pRow0_1,
            int stride1,
            T2* pRow0_2,
            int stride2,
            T3* pRow0_3,
            int stride3)
        {
            this.width = width;
            this.height = height;
            // y starts at -1, matching the backed-off pointers below, so CurrentY reads -1 until
            // the first MoveNext.
            this.y = -1;

            // Each pointer backs off by its own stride, so the first MoveNext returns each one to
            // its own row 0. For example, a stride of 16 for block 1 and 48 for block 3 puts them
            // 16 and 48 bytes before their starts.
            this.pRowCurrent1 = UnsafePtr.SubtractByteOffset(pRow0_1, stride1);
            this.stride1 = stride1;

            this.pRowCurrent2 = UnsafePtr.SubtractByteOffset(pRow0_2, stride2);
            this.stride2 = stride2;

            this.pRowCurrent3 = UnsafePtr.SubtractByteOffset(pRow0_3, stride3);
            this.stride3 = stride3;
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

        public readonly int Width
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => width;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe bool MoveNext()
        {
            int y2 = this.y + 1;

            // The pointers move only while a row remains, so after a false return they still point
            // at the last row rather than one stride past it. A height of 0 or less yields no
            // rows.
            if (y2 < this.height)
            {
                this.y = y2;
                this.pRowCurrent1 = UnsafePtr.AddByteOffset(this.pRowCurrent1, stride1);
                this.pRowCurrent2 = UnsafePtr.AddByteOffset(this.pRowCurrent2, stride2);
                this.pRowCurrent3 = UnsafePtr.AddByteOffset(this.pRowCurrent3, stride3);
                return true;
            }

            return false;
        }
    }
}
