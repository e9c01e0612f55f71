/*
 * Supplies the HEIF metadata decoder and encoder to the transcoding framework. The decoder reads
 * EXIF through HeifExifDecoder and XMP through the generic XmpDecoder. The encoder writes EXIF
 * through HeifExifEncoder and XMP through HeifXmpEncoder. Both sides return null for IPTC, so no
 * IPTC is read from or written to HEIF.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal sealed class HeifMetadataTranscoder
        : MetadataTranscoder
    {
        private sealed class HeifMetadataDecoder
            : MetadataDecoder
        {
            public HeifMetadataDecoder(IBitmapDecoder source)
                : base(source)
            {
            }

            /// <summary>
            /// Each call creates a new decoder over the same Source this object holds.
            /// </summary>
            protected override IExifDecoder? TryCreateExifDecoder()
            {
                return new HeifExifDecoder(this.Source);
            }

            protected override IIptcDecoder? TryCreateIptcDecoder()
            {
                return null;
            }

            protected override IXmpDecoder? TryCreateXmpDecoder()
            {
                return new XmpDecoder(this.Source);
            }
        }

        private sealed class HeifMetadataEncoder
            : MetadataEncoder
        {
            public HeifMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
                : base(target, frame0)
            {
            }

            protected override IExifEncoder TryCreateExifEncoder()
            {
                return new HeifExifEncoder(this.Target, this.Frame0);
            }

            protected override IIptcEncoder? TryCreateIptcEncoder()
            {
                return null;
            }

            protected override IXmpEncoder TryCreateXmpEncoder()
            {
                return new HeifXmpEncoder(this.Target, this.Frame0);
            }
        }

        public HeifMetadataTranscoder()
        {
        }

        /// <summary>
        /// A new decoder is created on every call, so nothing is shared between decoders made from
        /// different sources.
        /// </summary>
        public override IMetadataDecoder? TryCreateMetadataDecoder(
            IBitmapDecoder source)
        {
            return new HeifMetadataDecoder(source);
        }

        /// <summary>
        /// A new encoder is created on every call, bound to the given target and first frame.
        /// </summary>
        public override IMetadataEncoder? TryCreateMetadataEncoder(
            IBitmapEncoder target,
            IBitmapFrameEncode frame0)
        {
            return new HeifMetadataEncoder(target, frame0);
        }
    }
}
