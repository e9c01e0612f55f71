using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging
{
    partial class CancellableBitmapSource<TPixel, TCancellationToken>
    {
        /// <summary>
        /// The token is checked before each copy: with throwOnCancel a cancelled copy throws,
        /// otherwise it returns and leaves dst untouched.
        /// </summary>
        protected override void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
        {
            if (this.throwOnCancel)
            {
                this.cancelToken.ThrowIfCancellationRequested();
            }
            else if (this.cancelToken.IsCancellationRequested)
            {
                return;
            }

            this.source.CopyPixels(dst, srcOffset);
        }
    }
}
