/*
 * Wraps a source so that reads go through it while the wrapper also holds a cancellation token and
 * a throw-on-cancel flag. It has the same size and resolution as the source. It takes its own
 * reference to the source, releases it in Dispose, and exposes the source through Source.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging
{
    internal sealed partial class CancellableBitmapSource<TPixel, TCancellationToken>
        : BitmapSourceBase<TPixel>
        , IBitmapSourceMetadataOnlyTransform<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
        where TCancellationToken : ICancellationToken
    {
        private IBitmapSource<TPixel> source;
        /// <summary>
        /// Typed as the generic parameter, so struct tokens are stored without boxing.
        /// </summary>
        private readonly TCancellationToken cancelToken;
        private readonly bool throwOnCancel;

        public CancellableBitmapSource(IBitmapSource<TPixel> source, TCancellationToken cancelToken, bool throwOnCancel = true)
            : base(source.Size, source.Resolution)
        {
            this.source = source.CreateRefT();
            this.cancelToken = cancelToken;
            this.throwOnCancel = throwOnCancel;
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref source, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<TPixel> Source => source;
    }
}
