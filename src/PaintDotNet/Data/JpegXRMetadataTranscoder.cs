/*
 * Supplies the JPEG XR pair of metadata reader and writer. The decoder reads Exif through
 * ExifDecoder, IPTC through TiffIptcDecoder and XMP through XmpDecoder, all on the same source.
 * The encoder writes through JpegXRExifEncoder, TiffIptcEncoder and JpegXRXmpEncoder on the same
 * target and first frame. Both Try methods return a new instance and never null.
 */
using PaintDotNet.Imaging;
#nullable enable

namespace PaintDotNet.Data
{
    internal sealed class JpegXRMetadataTranscoder
        : MetadataTranscoder
    {
        public JpegXRMetadataTranscoder()
        {
        }

        public override IMetadataDecoder? TryCreateMetadataDecoder(IBitmapDecoder source)
        {
            return new JpegXRMetadataDecoder(source);
        }

        public override IMetadataEncoder? TryCreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        {
            return new JpegXRMetadataEncoder(target, frame0);
        }

        private sealed class JpegXRMetadataDecoder
            : MetadataDecoder
        {
            public JpegXRMetadataDecoder(IBitmapDecoder source)
                : base(source)
            {
            }

            /// <summary>
            /// The base MetadataDecoder calls each of these hooks on the first request for that
            /// kind of metadata, then caches and disposes what it returns.
            /// </summary>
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

        private sealed class JpegXRMetadataEncoder
            : MetadataEncoder
        {
            public JpegXRMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
                : base(target, frame0)
            {
            }

            protected override IExifEncoder? TryCreateExifEncoder()
            {
                return new JpegXRExifEncoder(this.Target, this.Frame0);
            }

            protected override IIptcEncoder? TryCreateIptcEncoder()
            {
                return new TiffIptcEncoder(this.Target, this.Frame0);
            }

            protected override IXmpEncoder? TryCreateXmpEncoder()
            {
                return new JpegXRXmpEncoder(this.Target, this.Frame0);
            }
        }
    }
}
