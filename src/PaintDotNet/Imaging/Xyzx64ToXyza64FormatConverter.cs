/*
 * Turns eight-byte pixels whose fourth channel is unused into eight-byte pixels that carry that
 * channel as alpha, by running an operator over each pixel viewed as a ulong. The static
 * constructor enforces the eight-byte size that the ulong view depends on. Requests go through a
 * buffering wrapper around the source, which slices the destination, and each slice is converted
 * in one operator call. Dispose releases that wrapper before the base class.
 */
using System;
using System.Runtime.Intrinsics;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    // Xyzx64 -> Xyza64
    // Fxyzx64 -> Fxyza64
    internal sealed class Xyzx64ToXyza64FormatConverter<TPixelXyzx64, TPixelXyza64>
       : BitmapSourceBase<TPixelXyza64>,
         IBitmapSourceTransform<TPixelXyzx64>
         where TPixelXyzx64 : unmanaged, INaturalPixelInfo
         where TPixelXyza64 : unmanaged, INaturalPixelInfo
    {
        private CopyPixelsBufferingSource<TPixelXyzx64> source;

        /// <summary>
        /// Runs once per closed generic type, so a pixel type of the wrong size fails on first use
        /// instead of being reinterpreted as a ulong.
        /// </summary>
        static unsafe Xyzx64ToXyza64FormatConverter()
        {
            // lightweight sanity check
            if (sizeof(TPixelXyzx64) != 8)
            {
                throw new InternalErrorException($"The size of {typeof(TPixelXyzx64).FullName} must be 8");
            }

            // lightweight sanity check
            if (sizeof(TPixelXyza64) != 8)
            {
                throw new InternalErrorException($"The size of {typeof(TPixelXyza64).FullName} must be 8");
            }
        }

        public static IBitmapSource<TPixelXyza64> Create(IBitmapSource<TPixelXyzx64> source)
        {
            return new Xyzx64ToXyza64FormatConverter<TPixelXyzx64, TPixelXyza64>(source);
        }

        private Xyzx64ToXyza64FormatConverter(IBitmapSource<TPixelXyzx64> source)
            : base(source.Size)
        {
            this.source = new CopyPixelsBufferingSource<TPixelXyzx64>(source);

            // Cleanup relies on Dispose alone, since finalization is suppressed for this instance.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableExtensions.Dispose(ref this.source, disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Exposes the wrapped source itself, so code that inspects transform chains can reach past
        /// the buffering wrapper.
        /// </summary>
        public IBitmapSource<TPixelXyzx64> Source => source.Source;

        protected override void OnCopyPixels(RegionPtr<TPixelXyza64> dst, Point2Int32 srcOffset)
        {
            using var enumerator = source.EnumerateSlices<TPixelXyza64>(
                dst,
                srcOffset,
                CopyPixelsBufferingOptions.ReadOnlySource | CopyPixelsBufferingOptions.LeftToRightProcessing).GetEnumerator();

            while (enumerator.MoveNext())
            {
                var slice = enumerator.Current;
                // The operator takes the destination first and the source second, both
                // reinterpreted as one ulong per pixel.
                Operators.Xyzx64ToXyza64.Invoke(slice.Destination.Cast<ulong>(), slice.Source.Cast<ulong>());
            }
        }

        /// <summary>
        /// Explicit interface implementation that forwards non-generic callers to the inherited
        /// CopyPixels.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
