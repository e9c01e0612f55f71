/*
 * Expands narrow-range float RGBA pixels to full range. OnCopyPixels lets the buffering wrapper
 * split each request into matching destination and source slices. Each pair is handed to
 * ExpandRangeOp, which sees every 16-byte pixel as one Vector128<float>.
 */
using System.Runtime.Intrinsics;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using UnmanagedPtr = PaintDotNet.RegionPtr<PaintDotNet.Imaging.ColorRgba128Float>;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Converts <see cref="ColorRgba128Float"/> pixels in narrow range to full range.
    /// </summary>
    internal sealed partial class NarrowRangeToFullRangeBitmapSource
        : BitmapSourceBase<ColorRgba128Float>
    {
        /// <summary>
        /// The source is wrapped in a buffering source, which Dispose releases; size and resolution
        /// are taken from the source.
        /// </summary>
        public NarrowRangeToFullRangeBitmapSource(IBitmapSource<ColorRgba128Float> source)
            : base(source.Size, source.Resolution)
        {
            this.source = new CopyPixelsBufferingSource<ColorRgba128Float>(source);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableExtensions.Dispose(ref source, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<ColorRgba128Float> Source => source.Source;

        protected override void OnCopyPixels(UnmanagedPtr dst, Point2Int32 srcOffset)
        {
            foreach (var slice in source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource))
            {
                Operator.Invoke<ExpandRangeOp>(
                    slice.Destination.Cast<Vector128<float>>(),
                    slice.Source.Cast<Vector128<float>>());
            }
        }
    }
}
