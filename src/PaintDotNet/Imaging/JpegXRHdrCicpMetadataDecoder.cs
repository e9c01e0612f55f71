/*
 * Reports whether a decoded JPEG XR image is HDR by checking the pixel format of its first frame.
 * The decoder keeps its own reference to the bitmap decoder and releases it on dispose.
 */
using System;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    internal sealed class JpegXRHdrCicpMetadataDecoder
        : Disposable,
          IHdrCicpMetadataDecoder
    {
        private IBitmapDecoder source;

        public JpegXRHdrCicpMetadataDecoder(IBitmapDecoder source)
        {
            // Takes a separate reference, so the bitmap decoder stays usable for as long as this
            // object lives, whatever the caller does with its own.
            this.source = source.CreateRef();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        public bool TryGetHdrCicpMetadata(out HdrCicpMetadata metadata)
        {
            metadata = default;

            // An image with no frames gives false, with metadata left at its default.
            if (this.source.Frames.Count < 1)
            {
                return false;
            }

            var pixelFormat = source.Frames[0].PixelFormat;
            if (pixelFormat.IsHdrSupported())
            {
                // Only IsHdr is known from the pixel format; the other three values stay null.
                metadata = new HdrCicpMetadata(IsHdr: true, null, null, null);
                return true;
            }

            return false;
        }
    }
}
