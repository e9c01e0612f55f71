/*
 * Holds a source bitmap, a buffer precision and two color profiles, and exposes the source through
 * Source. Disposal frees the source and both profiles before the base class disposes.
 */
using ComputeSharp;
using ComputeSharp.Interop;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Direct2D1;

namespace PaintDotNet.Data
{
    /// <summary>
    /// A color-transformed bitmap. It does not itself implement
    /// <see cref="IAnimatedBitmapSource"/>.
    /// </summary>
    internal sealed class BufferedDirect2DColorTransformedBitmap<TPixelOut>
        : BitmapSourceBase<TPixelOut>
        where TPixelOut : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// Only precision is readonly, because a readonly field can't be passed by ref to
        /// DisposableUtil.Free outside a constructor.
        /// </summary>
        private IBitmapSource source;
        private readonly BufferPrecision precision;
        private IColorProfile sourceProfile;
        private IColorProfile dstProfile;

        protected override void Dispose(bool disposing)
        {
            // The source, then the source profile, then the destination profile are freed, and the
            // base class is disposed last.
            DisposableUtil.Free(ref this.source, disposing);
            DisposableUtil.Free(ref this.sourceProfile, disposing);
            DisposableUtil.Free(ref this.dstProfile, disposing);

            base.Dispose(disposing);
        }

        public IBitmapSource Source => this.source;
    }
}
