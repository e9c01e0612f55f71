/*
 * Describes a pair of rectangles that share one size: a destination offset and a source offset,
 * each combined with the same SizeInt32. DstBounds and SrcBounds build a new RectInt32 from their
 * offset on every read, so the two bounds always have equal width and height. HasArea depends on
 * the size alone, so neither offset affects it.
 */
using PointerToolkit.Arithmetic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering
{
    internal readonly struct ClippedRectInt32
    {
        private readonly Point2Int32 dstOffset;
        private readonly Point2Int32 srcOffset;
        private readonly SizeInt32 size;

        public Point2Int32 DstOffset
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => dstOffset;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            init => dstOffset = value;
        }

        public Point2Int32 SrcOffset
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => srcOffset;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            init => srcOffset = value;
        }

        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => size;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            init => size = value;
        }

        /// <summary>
        /// For example, dstOffset (10, 20) with size 30×40 gives a rectangle at (10, 20) of 30×40,
        /// while SrcBounds with srcOffset (0, 5) gives one at (0, 5) of the same 30×40.
        /// </summary>
        public RectInt32 DstBounds
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new RectInt32(DstOffset, Size);
        }

        public RectInt32 SrcBounds
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new RectInt32(SrcOffset, Size);
        }

        public bool HasArea
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Size.HasArea;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal ClippedRectInt32(
            Point2Int32 dstOffset,
            Point2Int32 srcOffset,
            SizeInt32 size)
        {
            this.DstOffset = dstOffset;
            this.SrcOffset = srcOffset;
            this.Size = size;
        }
    }
}
