/*
 * Wraps an IBitmapSource and presents it as IBitmapSource<TPixelDst>. Size, resolution and pixel
 * copies are forwarded to the source unchanged, and CopyPalette hands out clones of the wrapper's
 * own palette. Dispose frees both the source and the palette.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed class ReinterpretedBitmapSource<TPixelDst>
        : RefTrackedObject,
          IBitmapSource<TPixelDst>
        where TPixelDst : struct, INaturalPixelInfo
    {
        private IBitmapSource source;
        private IPalette? palette;

        /// <summary>
        /// Passes no palette, so CopyPalette on this instance returns null.
        /// </summary>
        public ReinterpretedBitmapSource(IBitmapSource source)
            : this(source, null)
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref source, disposing);
            DisposableUtil.Free(ref palette, disposing);
            base.Dispose(disposing);
        }

        public SizeInt32 Size => source.Size;

        public Vector2Double Resolution => source.Resolution;

        public IPalette? CopyPalette()
        {
            // Returns a clone, so the caller owns a separate palette while the held one stays
            // until Dispose frees it.
            return palette?.Clone();
        }

        public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, RectInt32? srcRect)
        {
            // Bytes are copied exactly as the source produces them; nothing here converts them to
            // the TPixelDst layout.
            source.CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
        }
    }
}
