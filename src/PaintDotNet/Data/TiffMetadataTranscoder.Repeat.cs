/*
 * Supplies the metadata decoder and encoder used for TIFF images. Each nested class chooses, for
 * each kind of metadata, which implementation handles it. On decode, EXIF and XMP go to the
 * general ExifDecoder and XmpDecoder, while IPTC uses the TIFF-specific decoder. On encode, IPTC
 * and XMP use TIFF-specific encoders, and EXIF uses an ExifEncoder rooted at the "/ifd" query
 * path.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal sealed class TiffMetadataTranscoder
        : MetadataTranscoder
    {
        public TiffMetadataTranscoder()
        {
        }

        /// <summary>
        /// Never returns null despite the nullable return type; every TIFF decoder gets a decoder
        /// wrapper.
        /// </summary>
        public override IMetadataDecoder? TryCreateMetadataDecoder(IBitmapDecoder source)
        {
            return new TiffMetadataDecoder(source);
        }

        public override IMetadataEncoder? TryCreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        {
            return new TiffMetadataEncoder(target, frame0);
        }

        private sealed class TiffMetadataDecoder
            : MetadataDecoder
        {
            public TiffMetadataDecoder(IBitmapDecoder source)
                : base(source)
            {
            }

            protected override IExifDecoder TryCreateExifDecoder()
            {
                return new ExifDecoder(this.Source);
            }

            protected override IIptcDecoder TryCreateIptcDecoder()
            {
                return new TiffIptcDecoder(this.Source);
            }

            protected override IXmpDecoder TryCreateXmpDecoder()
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

            protected override IExifEncoder TryCreateExifEncoder()
            {
                // EXIF properties are written under the frame's "/ifd" metadata path.
                return new ExifEncoder(this.Target, this.Frame0, "/ifd");
            }

            protected override IIptcEncoder TryCreateIptcEncoder()
            {
                return new TiffIptcEncoder(this.Target, this.Frame0);
            }

            protected override IXmpEncoder TryCreateXmpEncoder()
            {
                return new TiffXmpEncoder(this.Target, this.Frame0);
            }
        }
    }
}
