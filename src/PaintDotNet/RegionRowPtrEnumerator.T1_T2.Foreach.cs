using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    public ref partial struct RegionRowPtrEnumerator<T1, T2>
    {
        /// <summary>
        /// Lets foreach walk the rows: the enumerator is its own enumerator, and each step's
        /// element is the enumerator at that row, which deconstructs into the two rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly RegionRowPtrEnumerator<T1, T2> GetEnumerator() => this;

        /// <summary>The enumerator at the current row; see <see cref="Deconstruct"/>.</summary>
        public readonly RegionRowPtrEnumerator<T1, T2> Current
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this;
        }

        /// <summary>The current row of each of the two regions.</summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly void Deconstruct(out RegionRowPtr<T1> row1, out RegionRowPtr<T2> row2)
        {
            row1 = this.Current1;
            row2 = this.Current2;
        }
    }
}
