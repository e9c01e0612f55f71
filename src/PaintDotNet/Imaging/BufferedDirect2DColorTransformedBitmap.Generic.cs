/*
 * Holds a source bitmap, provider references for a source and a destination device color context,
 * a buffer precision and a copy-height limit, and exposes the wrapped bitmap through Source.
 * Dispose releases the source and both color context references before the base class runs its own
 * cleanup.
 */
using System.Buffers;
using System.Numerics;

using TerraFX.Interop.Windows;

using CM2 = PaintDotNet.Direct2D1.ColorManagement2;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// This class transforms the source pixels of the bitmap to the destination <see cref="IColorSpaceHandle"/>.
    /// </summary>
    internal sealed class BufferedDirect2DColorTransformedBitmap<TPixelOut>
        : BitmapSourceBase<TPixelOut>
        , IBitmapSourceTransform
        where TPixelOut : unmanaged, INaturalPixelInfo
    {
        private readonly Threading.Win32CriticalSection copyPixelsLock;
        private IBitmapSource source;
        private ObjectModel.IResourceProviderRef<Direct2D1.IDeviceColorContext> sourceColorContext;
        private ObjectModel.IResourceProviderRef<Direct2D1.IDeviceColorContext> dstColorContext;
        private readonly Direct2D1.BufferPrecision precision;
        private readonly int maxCopyHeight;

        protected override void Dispose(bool disposing)
        {
            // The source and both color context references are released here, so this object owns
            // them once it has been built.
            DisposableUtil.Free(ref this.source, disposing);
            DisposableUtil.Free(ref this.sourceColorContext, disposing);
            DisposableUtil.Free(ref this.dstColorContext, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns the wrapped bitmap, or null after Dispose has freed it.
        /// </summary>
        public IBitmapSource Source => this.source;
    }
}
