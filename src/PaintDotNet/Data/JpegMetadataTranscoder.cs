/*
 * Supplies JPEG metadata decoders and encoders that cover EXIF, IPTC and XMP. The decoder reads
 * EXIF with the generic ExifDecoder and reads IPTC and XMP with the JPEG decoders. The encoder
 * writes EXIF under "/app1/{ushort=0}", IPTC into APP13 through JpegIptcEncoder, and XMP through
 * JpegXmpEncoder.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal sealed class JpegMetadataTranscoder
        : MetadataTranscoder
    {
        private sealed class JpegMetadataDecoder
            : MetadataDecoder
        {
            public JpegMetadataDecoder(IBitmapDecoder? source)
                : base(source)
            {
            }

            protected override IExifDecoder? TryCreateExifDecoder()
            {
                return new ExifDecoder(this.Source);
            }

            protected override IIptcDecoder? TryCreateIptcDecoder()
            {
                return new JpegIptcDecoder(this.Source);
            }

            protected override IXmpDecoder? TryCreateXmpDecoder()
            {
                return new JpegXmpDecoder(this.Source);
            }
        }

        private sealed class JpegMetadataEncoder
            : MetadataEncoder
        {
            public JpegMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
                : base(target, frame0)
            {
            }

            protected override IExifEncoder TryCreateExifEncoder()
            {
                // For JPEG, the EXIF root is the APP1 block at index 0, whereas HEIF uses "/ifd".
                return new ExifEncoder(this.Target, this.Frame0, "/app1/{ushort=0}");
            }

            protected override IIptcEncoder TryCreateIptcEncoder()
            {
                return new JpegIptcEncoder(this.Target, this.Frame0);
            }

            protected override IXmpEncoder TryCreateXmpEncoder()
            {
                return new JpegXmpEncoder(this.Target, this.Frame0);
            }
        }

        public JpegMetadataTranscoder()
        {
        }

        /// <summary>
        /// A new decoder is created on every call, with no state shared between calls.
        /// </summary>
        public override IMetadataDecoder? TryCreateMetadataDecoder(
            IBitmapDecoder source)
        {
            return new JpegMetadataDecoder(source);
        }

        /// <summary>
        /// A new encoder is created on every call, bound to the given target and first frame.
        /// </summary>
        public override IMetadataEncoder? TryCreateMetadataEncoder(
            IBitmapEncoder target,
            IBitmapFrameEncode frame0)
        {
            return new JpegMetadataEncoder(target, frame0);
        }
    }
}
