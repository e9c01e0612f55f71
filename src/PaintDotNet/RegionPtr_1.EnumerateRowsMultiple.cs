namespace PaintDotNet
{
    public readonly partial struct RegionPtr<T>
    {
        /// <summary>
        /// <see cref="RegionPtr.EnumerateRowsMultiple{T1, T2}(RegionPtr{T1}, RegionPtr{T2})"/> reached
        /// through a region type (as through a type alias of one).
        /// </summary>
        public static RegionRowPtrEnumerator<T1, T2> EnumerateRowsMultiple<T1, T2>(
            RegionPtr<T1> region1,
            RegionPtr<T2> region2)
            where T1 : unmanaged
            where T2 : unmanaged
        {
            return RegionPtr.EnumerateRowsMultiple(region1, region2);
        }

        /// <summary>
        /// The rows of this region paired with the rows of <paramref name="other"/> (the same
        /// height; at least this region's width).
        /// </summary>
        public RegionRowPtrEnumerator<T, T2> EnumerateRowsMultiple<T2>(RegionPtr<T2> other)
            where T2 : unmanaged
        {
            return RegionPtr.EnumerateRowsMultiple(this, other);
        }
    }
}
