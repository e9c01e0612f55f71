/*
 * Base for reading EXIF property items from a decoder. It holds its own reference to the decoder
 * and releases it on Dispose. GetExifPropertyItems returns whatever the virtual
 * EnumerateExifPropertyItems produces, which is empty unless a subclass overrides it.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal abstract class MetadataReader
        : Disposable
    {
        private IBitmapDecoder? decoder;

        protected IBitmapDecoder Decoder => decoder!;

        protected MetadataReader(IBitmapDecoder decoder)
        {
            this.decoder = Validate.IsNotNull(decoder, nameof(decoder)).CreateRef();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref decoder, disposing);

            base.Dispose(disposing);
        }

        public IEnumerable<ExifPropertyItem> GetExifPropertyItems()
        {
            return EnumerateExifPropertyItems();
        }

        protected virtual IEnumerable<ExifPropertyItem> EnumerateExifPropertyItems() => Array.Empty<ExifPropertyItem>();
    }
}
