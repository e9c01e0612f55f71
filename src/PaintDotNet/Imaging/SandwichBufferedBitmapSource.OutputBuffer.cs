/*
 * Serves pixels from an output bitmap while notifying a source buffer of the rectangle being read.
 * OnCopyPixels wraps each read in BeginCopyPixels and EndCopyPixels, and Dispose releases the
 * source, the source buffer and the output.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal static partial class SandwichBufferedBitmapSource
{
    private sealed partial class OutputBuffer<TPixelSource>
        : BitmapSourceBase,
        IBitmapSourceMetadataOnlyTransform
        where TPixelSource : unmanaged, INaturalPixelInfo
    {
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            DisposableUtil.Free(ref this.sourceBuffer, disposing);
            DisposableUtil.Free(ref this.output, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource Source => this.output;

        /// <summary>
        /// The finally block makes sure EndCopyPixels runs even if the output's CopyPixels throws,
        /// so Begin and End calls always come in pairs.
        /// </summary>
        protected unsafe override void OnCopyPixels(
            void* buffer,
            int bufferStride,
            uint bufferSize,
            RectInt32 sourceRect)
        {
            this.sourceBuffer.BeginCopyPixels(sourceRect);
            try
            {
                RectInt32? copyRect = sourceRect;
                this.output.CopyPixels(buffer, bufferStride, bufferSize, ref copyRect);
            }
            finally
            {
                this.sourceBuffer.EndCopyPixels();
            }
        }
    }
}
