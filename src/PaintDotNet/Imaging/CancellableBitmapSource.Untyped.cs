/*
 * Passes pixel copies through to a wrapped bitmap source unless a cancellation token has been
 * signalled. It owns that source and frees it on dispose.
 */
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging
{
    internal sealed partial class CancellableBitmapSource<TCancellationToken>
        : BitmapSourceBase,
            IBitmapSourceMetadataOnlyTransform
        where TCancellationToken : ICancellationToken
    {
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource Source => source;

        protected override unsafe void OnCopyPixels(
            void* buffer,
            int bufferStride,
            uint bufferSize,
            RectInt32 srcRect)
        {
            // When cancelled without throwOnCancel, the copy is skipped and the caller's buffer is
            // left as it was.
            if (throwOnCancel)
            {
                cancelToken.ThrowIfCancellationRequested();
            }
            else if (cancelToken.IsCancellationRequested)
            {
                return;
            }

            source.CopyPixels(buffer, bufferStride, bufferSize, srcRect);
        }
    }
}
