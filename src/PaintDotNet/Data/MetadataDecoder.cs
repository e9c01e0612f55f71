/*
 * Base for format-specific metadata decoders. It holds a reference on the bitmap decoder and
 * creates the Exif, IPTC and XMP sub-decoders lazily through three abstract factory hooks, keeping
 * each one after its first use. When a hook returns null, the public getters fall back to an empty
 * sequence, or to null for XMP.
 */
using PaintDotNet.Imaging;
using System;
using System.Collections.Generic;
#nullable enable

namespace PaintDotNet.Data
{
    internal abstract class MetadataDecoder
        : Disposable,
          IMetadataDecoder
    {
        private IBitmapDecoder? source;
        private IExifDecoder? exifDecoder;
        private IIptcDecoder? iptcDecoder;
        private IXmpDecoder? xmpDecoder;

        protected abstract IExifDecoder? TryCreateExifDecoder();
        protected abstract IIptcDecoder? TryCreateIptcDecoder();
        protected abstract IXmpDecoder? TryCreateXmpDecoder();

        protected IBitmapDecoder? Source
        {
            get
            {
                return this.source;
            }
        }

        protected MetadataDecoder(IBitmapDecoder source)
        {
            // The decoder takes its own reference on the source, released in Dispose, and shares
            // it with subclasses through Source.
            this.source = source.Verify().IsNotNull().CreateRef();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            // The Exif, IPTC and XMP decoders are released here.
            DisposableUtil.Free(ref this.exifDecoder, disposing);
            DisposableUtil.Free(ref this.iptcDecoder, disposing);
            DisposableUtil.Free(ref this.xmpDecoder, disposing);
            base.Dispose(disposing);
        }

        public IEnumerable<ExifPropertyItem> GetExifPropertyItems()
        {
            // Without an Exif decoder the result is an empty array rather than null, so callers
            // can enumerate it directly.
            return this.TryGetExifDecoder()?.GetExifPropertyItems() ?? Array.Empty<ExifPropertyItem>();
        }

        protected IExifDecoder? TryGetExifDecoder()
        {
            // Only a non-null result is cached, so a hook that returns null runs again on every
            // later request.
            if (this.exifDecoder is null)
            {
                this.exifDecoder = this.TryCreateExifDecoder();
            }

            return this.exifDecoder;
        }

        public IEnumerable<IptcPropertyItem> GetIptcPropertyItems()
        {
            return this.TryGetIptcDecoder()?.GetIptcPropertyItems() ?? Array.Empty<IptcPropertyItem>();
        }

        protected IIptcDecoder? TryGetIptcDecoder()
        {
            if (this.iptcDecoder is null)
            {
                this.iptcDecoder = this.TryCreateIptcDecoder();
            }

            return this.iptcDecoder;
        }

        public XmpPacket? TryGetXmpPacket()
        {
            return this.TryGetXmpDecoder()?.TryGetXmpPacket();
        }

        protected IXmpDecoder? TryGetXmpDecoder()
        {
            if (this.xmpDecoder is null)
            {
                this.xmpDecoder = this.TryCreateXmpDecoder();
            }

            return this.xmpDecoder;
        }
    }
}
