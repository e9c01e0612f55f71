/*
 * Caches the pixels of another source in horizontal stripes, each of which is a power of two rows
 * high. Reads copy rows from the cached stripes. The cache registers itself as trimmable, so a low
 * trim request discards the stripes. Dispose releases the source, its lock and the tag, and drops
 * the stripe array so that later clears do nothing.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Memory;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;
using System;
using System.Buffers;
using System.Threading;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Supplies a cached source of pixels backed by another source of pixels.
    /// The image is rendered on a stripe-by-stripe basis, rather than all
    /// at once, which improves cache locality.
    /// </summary>
    /// <typeparam name="TPixel">The pixel type this renderer outputs.</typeparam>
    internal sealed partial class BitmapStripeCache<TPixel>
        : BitmapSourceBase<TPixel>
        , IBitmapSourceMetadataOnlyTransform<TPixel>
        , ITrimmable
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private IBitmapSource<TPixel> source;
        /// <summary>
        /// Stays null when the source does not expose a bitmap lock, and in that case the region
        /// below is left at its default.
        /// </summary>
        private IBitmapLock<TPixel>? sourceLock;
        private readonly RegionPtr<TPixel> sourceLockRegion;
        private readonly SizeInt32 sourceSize;
        private IObjectRef? tag;
        /// <summary>
        /// Each stripe holds 1 &lt;&lt; stripeHeightLog2 rows, which is 128 rows with the default
        /// of 7.
        /// </summary>
        private int stripeHeightLog2;
        /// <summary>
        /// Has one slot per stripe, and a slot is null until that stripe has a buffer.
        /// </summary>
        private TPixel[][]? stripeBuffers;
        private readonly Win32CriticalSection renderLock;

        public BitmapStripeCache(IBitmapSource<TPixel> source, IObjectRef tag, int stripeHeightLog2 = 7)
            : base(source.Size, source.Resolution)
        {
            // The cache takes its own references to the source and the tag, and releases them in
            // Dispose.
            this.source = source.CreateRefT();
            this.sourceLock = this.source.TryCreateRef<IBitmapLock<TPixel>>();
            this.sourceLockRegion = this.sourceLock?.AsRegionPtr() ?? default;
            this.tag = tag?.CreateRef();
            this.sourceSize = source.Size;
            // Validate.IsNotNegative rejects negative shifts and returns the value it checked.
            this.stripeHeightLog2 = Validate.IsNotNegative(stripeHeightLog2, nameof(stripeHeightLog2));
            // This is the height divided by the stripe height, rounded up, so that a partial last
            // stripe still gets a slot: for height 300 and log2 7, (300 + 127) >> 7 = 3 stripes.
            int stripeCount = (this.sourceSize.Height + ((1 << this.stripeHeightLog2) - 1)) >> this.stripeHeightLog2;
            this.stripeBuffers = new TPixel[stripeCount][];
            this.renderLock = new();

            // Registering here is what allows Trim to be called on this cache later.
            CleanupManager.RegisterTrimmableObject(this);
        }

        protected override void Dispose(bool disposing)
        {
            // The lock was obtained from the source, so it is released before the source is.
            DisposableUtil.Free(ref sourceLock, disposing);
            DisposableUtil.Free(ref source, disposing);

            DisposableUtil.Free(ref tag, disposing);
            // Clear checks for a null array, so calling it after Dispose does nothing.
            stripeBuffers = null;

            base.Dispose(disposing);
        }

        public IBitmapSource<TPixel> Source => source;

        public IObjectRef? Tag => tag;

        /// <summary>
        /// Copies one destination row at a time from the cached source row. Each source row is
        /// sliced at srcOffset.X for dst.Width pixels, and Slice throws if that range runs past the
        /// end of the row.
        /// </summary>
        protected override void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
        {
            for (int y = 0; y < dst.Height; ++y)
            {
                int srcY = y + srcOffset.Y;
                ReadOnlySpan<TPixel> srcRow = GetRow(srcY);
                Span<TPixel> dstRow = dst.Rows[y].Span;
                ReadOnlySpan<TPixel> srcRowAdj = srcRow.Slice(srcOffset.X, dst.Width);
                srcRowAdj.CopyTo(dstRow);
            }
        }

        /// <summary>
        /// With threadSafely true, the slots are only nulled, and the buffers are left for the
        /// garbage collector. With false, each slot is swapped to null and any buffer found in it
        /// is returned to the shared ArrayPool.
        /// </summary>
        public void Clear(bool threadSafely = true)
        {
            if (this.stripeBuffers is TPixel[][] stripeBuffers)
            {
                if (threadSafely)
                {
                    Array.Clear(stripeBuffers);
                }
                else
                {
                    for (int i = 0; i < stripeBuffers.Length; ++i)
                    {
                        TPixel[]? stripeBuffer = Interlocked.Exchange(ref stripeBuffers[i], null);

                        if (stripeBuffer is not null)
                        {
                            ArrayPool<TPixel>.Shared.Return(stripeBuffer);
                        }
                    }
                }
            }
        }

        void ITrimmable.Trim(TrimMode trimMode)
        {
            // Only TrimMode.Low discards stripes; all other modes leave the cache untouched.
            if (trimMode == TrimMode.Low)
            {
                Clear(true);
            }
        }
    }
}
