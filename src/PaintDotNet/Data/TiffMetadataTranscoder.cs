/*
 * Gives TIFF its metadata support for EXIF, IPTC and XMP. Reading uses the generic ExifDecoder and
 * XmpDecoder plus TiffIptcDecoder. Writing uses the generic ExifEncoder at /ifd, TiffIptcEncoder
 * and TiffXmpEncoder. Both factories always return an object. The nested classes only pick these
 * objects; on the encoding side, MetadataEncoder decides when they are created and used.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal sealed class TiffMetadataTranscoder
        : MetadataTranscoder
    {
        public TiffMetadataTranscoder()
        {
        }

        public override IMetadataDecoder? TryCreateMetadataDecoder(IBitmapDecoder source)
        {
            return new TiffMetadataDecoder(source);
        }

        public override IMetadataEncoder? TryCreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        {
            return new TiffMetadataEncoder(target, frame0);
        }

        private sealed class TiffMetadataDecoder : MetadataDecoder
        {
            public TiffMetadataDecoder(IBitmapDecoder source)
                : base(source)
            {
            }

            protected override IExifDecoder? TryCreateExifDecoder()
            {
                return new ExifDecoder(this.Source);
            }

            protected override IIptcDecoder? TryCreateIptcDecoder()
            {
                return new TiffIptcDecoder(this.Source);
            }

            protected override IXmpDecoder? TryCreateXmpDecoder()
            {
                return new XmpDecoder(this.Source);
            }
        }

        private sealed class TiffMetadataEncoder
            : MetadataEncoder
        {
            public TiffMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
                : base(target, frame0)
            {
            }

            protected override IExifEncoder? TryCreateExifEncoder()
            {
                // Passes /ifd as the block location, the same root that TiffIptcDecoder searches
                // when reading.
                return new ExifEncoder(Target, Frame0, "/ifd");
            }

            protected override IIptcEncoder? TryCreateIptcEncoder()
            {
                return new TiffIptcEncoder(Target, Frame0);
            }

            protected override IXmpEncoder TryCreateXmpEncoder()
            {
                return new TiffXmpEncoder(this.Target, this.Frame0);
            }
        }
    }
}
