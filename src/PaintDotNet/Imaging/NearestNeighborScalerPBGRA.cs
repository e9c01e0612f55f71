using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class NearestNeighborScaler<TPixel>
        : BitmapSourceBase<TPixel>,
          IBitmapSourceTransform<TPixel>
            where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// The finalizer is suppressed here, so this instance is never finalized.
        /// </summary>
        public NearestNeighborScaler(IBitmapSource<TPixel> source, int newWidth, int newHeight)
            : base(new SizeInt32(newWidth, newHeight))
        {
            this.source = source.CreateRefT();

            SizeInt32 sourceSize = source.Size;
            this.sourceWidth = sourceSize.Width;
            this.sourceHeight = sourceSize.Height;
            GC.SuppressFinalize(this);
        }

        public NearestNeighborScaler(IBitmapSource<TPixel> source, SizeInt32 newSize)
            : this(source, newSize.width, newSize.height)
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref source, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<TPixel> Source => source;

        protected override unsafe void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
        {
            // Calculate the destination region in render space
            RectInt32 clippedRect = new(renderOffset, dst.Size);

            // Determine the source boundaries for this region
            int srcXOrigin = GetSourceXForDstX(clippedRect.Left);
            int srcYOrigin = GetSourceYForDstY(clippedRect.Top);
            // Right and Bottom are exclusive, so the last included output pixel sets the inclusive
            // source maximum, and one is added.
            int srcXMax = GetSourceXForDstX(clippedRect.Right - 1) + 1;
            int srcYMax = GetSourceYForDstY(clippedRect.Bottom - 1) + 1;
            int cacheWidth = srcXMax - srcXOrigin;

            using var cacheTicket = RegionPtrPool.Shared.Use<TPixel>(cacheWidth, 1);
            RegionPtr<TPixel> cache = cacheTicket.Region;
            ExtentPtr<TPixel> cacheRow = cache.Row0;

            // Track the unpacked row inside the cache, initialized out-of-bounds to force a read on the first row
            int cachedSrcRow = -1;

            // Iterate directly through the rows of the provided zero-origin destination pointer view
            foreach (var dstRow in dst.Rows)
            {
                // The current render grid row maps directly to the target y-index
                int renderPositionY = dstRow.Y + clippedRect.Top;
                // Consecutive output rows that map to the same source row reuse the cached strip.
                // This matters when upscaling.
                int srcRow = GetSourceYForDstY(renderPositionY);

                // Only trigger a fetch if the mapped source row has changed
                if (cachedSrcRow != srcRow)
                {
                    // Unpack the horizontal strip for the current source row directly into the cache
                    source.CopyPixels(cache, new Point2Int32(srcXOrigin, srcRow));
                    cachedSrcRow = srcRow;
                }

                TPixel* buffer = dstRow.Ptr;

                // Sweep the current row
                for (int dstPositionX = 0, width = dst.Width; dstPositionX < width; ++dstPositionX)
                {
                    int renderPositionX = dstPositionX + clippedRect.Left;

                    // Map the render column to the source column
                    int srcCol = GetSourceXForDstX(renderPositionX);

                    // Subtract the origin offset to convert the global col position into an absolute array index within our cache
                    int cacheX = srcCol - srcXOrigin;
                    *buffer = cacheRow[cacheX];

                    buffer++;
                }
            }
        }

        // Projects destination pixel centers onto source space
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private int GetSourceXForDstX(int dstX) => (int)Math.Floor((dstX + 0.5) * sourceWidth / Size.Width);

        // Projects destination pixel centers onto source space
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private int GetSourceYForDstY(int dstY) => (int)Math.Floor((dstY + 0.5) * sourceHeight / Size.Height);
    }
}
