#nullable enable

using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    /// <summary>
    /// Provides indexed access to a <see cref="RegionPtr{T}"/>, but where the passed coordinates are translated by <see cref="Location"/>.
    /// </summary>
    public readonly ref struct RegionPtrOffsetView<T>
        where T : unmanaged
    {
        /// <summary>
        /// As a ref struct, this view can live only on the stack and never be boxed or stored in a
        /// heap field.
        /// </summary>
        private readonly RegionPtr<T> region;
        private readonly Point2Int32 offset;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal RegionPtrOffsetView(RegionPtr<T> region, Point2Int32 offset)
        {
            this.region = region;
            this.offset = offset;
        }

        public RegionPtr<T> Region
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.region;
        }

        /// <summary>
        /// The offset is subtracted: with an offset of (10, 5), this[12, 8] returns a
        /// reference to region[2, 3]. Writes through the returned ref change the underlying
        /// region.
        /// </summary>
        public ref T this[int x, int y]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ref this.region[x - offset.X, y - offset.Y];
        }

        /// <summary>
        /// Same translation as the (x, y) indexer.
        /// </summary>
        public ref T this[Point2Int32 pt]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ref this.region[pt.X - offset.X, pt.Y - offset.Y];
        }

        /// <summary>
        /// Has the same size as the region, positioned at the offset.
        /// </summary>
        public RectInt32 Bounds
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new RectInt32(this.offset, this.region.Size);
        }

        public Point2Int32 Location
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.offset;
        }

        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.region.Size;
        }

        public int Width
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.region.Width;
        }

        public int Height
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.region.Height;
        }
    }
}
