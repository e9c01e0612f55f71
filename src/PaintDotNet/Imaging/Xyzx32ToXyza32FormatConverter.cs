/*
 * Turns four-byte pixels whose fourth channel is unused into four-byte pixels that carry that
 * channel as alpha, by running an operator over each pixel viewed as a uint. The static
 * constructor enforces the four-byte size that the uint view depends on. Requests go through a
 * buffering wrapper around the source, which slices the destination, and each slice is converted
 * in one operator call. Dispose releases that wrapper before the base class.
 */
using System;
using System.Runtime.Intrinsics;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    // Xyzx32 -> Xyza32
    // Fxyzx32 -> Fxyza32
    internal sealed class Xyzx32ToXyza32FormatConverter<TPixelXyzx32, TPixelXyza32>
       : BitmapSourceBase<TPixelXyza32>,
         IBitmapSourceTransform<TPixelXyzx32>
         where TPixelXyzx32 : unmanaged, INaturalPixelInfo
         where TPixelXyza32 : unmanaged, INaturalPixelInfo
    {
        private CopyPixelsBufferingSource<TPixelXyzx32> source;

        /// <summary>
        /// Runs once per closed generic type, so a pixel type of the wrong size fails on first use
        /// instead of being reinterpreted as a uint.
        /// </summary>
        static unsafe Xyzx32ToXyza32FormatConverter()
        {
            // lightweight sanity check
            if (sizeof(TPixelXyzx32) != 4)
            {
                throw new InternalErrorException($"The size of {typeof(TPixelXyzx32).FullName} must be 4");
            }

            // lightweight sanity check
            if (sizeof(TPixelXyza32) != 4)
            {
                throw new InternalErrorException($"The size of {typeof(TPixelXyza32).FullName} must be 4");
            }
        }

        public static IBitmapSource<TPixelXyza32> Create(IBitmapSource<TPixelXyzx32> source)
        {
            return new Xyzx32ToXyza32FormatConverter<TPixelXyzx32, TPixelXyza32>(source);
        }

        private Xyzx32ToXyza32FormatConverter(IBitmapSource<TPixelXyzx32> source)
            : base(source.Size)
        {
            this.source = new CopyPixelsBufferingSource<TPixelXyzx32>(source);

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
        public IBitmapSource<TPixelXyzx32> Source => source.Source;

        protected override void OnCopyPixels(RegionPtr<TPixelXyza32> dst, Point2Int32 srcOffset)
        {
            using var enumerator = source.EnumerateSlices<TPixelXyza32>(
                dst,
                srcOffset,
                CopyPixelsBufferingOptions.ReadOnlySource | CopyPixelsBufferingOptions.LeftToRightProcessing).GetEnumerator();

            while (enumerator.MoveNext())
            {
                var slice = enumerator.Current;
                // The operator takes the destination first and the source second, both
                // reinterpreted as one uint per pixel.
                Operators.Xyzx32ToXyza32.Invoke(slice.Destination.Cast<uint>(), slice.Source.Cast<uint>());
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
