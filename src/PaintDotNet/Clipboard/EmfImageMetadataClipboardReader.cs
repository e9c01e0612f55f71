/*
 * Derives clipboard image metadata, pixel format and size, from an enhanced metafile. It delegates
 * to an inner EmfImageClipboardReader built on the same transaction, and it forwards availability
 * to that reader. A missing metafile yields null metadata.
 */
using PaintDotNet.Drawing;
using PaintDotNet.Rendering;
using System.Drawing;
using System.Drawing.Imaging;

namespace PaintDotNet.Clipboard
{
    internal sealed class EmfImageMetadataClipboardReader
        : ClipboardReaderImpl<ClipboardImageMetadata>
    {
        private readonly EmfImageClipboardReader imageReader;

        public EmfImageMetadataClipboardReader(IClipboardTransaction transaction)
            : base(transaction)
        {
            this.imageReader = new EmfImageClipboardReader(transaction);
        }

        protected override bool OnIsDataMaybeAvailable()
        {
            return this.imageReader.IsDataMaybeAvailable();
        }

        protected override ClipboardImageMetadata? OnMaybeGetDataT()
        {
            if (imageReader.MaybeGetData() is not { } image)
            {
                return null;
            }

#pragma warning disable CA1416 // This call site is reachable on all platforms
            // This uses the non-Try conversion. Unlike the indirect path of
            // EmfImageClipboardReader, nothing here first checks that an imaging pixel format
            // exists for the metafile's format.
            PaintDotNet.Imaging.PixelFormat pixelFormat = image.PixelFormat.GetImagingPixelFormat();
#pragma warning restore CA1416 // This call site is reachable on all platforms

            return new()
            {
                PixelFormat = pixelFormat,
                Size = new(image.Width, image.Height)
            };
        }
    }
}
