/*
 * Gives PNG its metadata support. Reading uses PngExifDecoder for EXIF and PngXmpDecoder for XMP;
 * writing uses PngExifEncoder and PngXmpEncoder. Both IPTC factories return null, so IPTC is
 * neither read nor written, and queued IPTC items are dropped at Commit. The nested classes only
 * pick these objects; on the encoding side, MetadataEncoder decides when they are created and
 * used.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal sealed class PngMetadataTranscoder
        : MetadataTranscoder
    {
        public PngMetadataTranscoder()
        {
        }

        public override IMetadataDecoder TryCreateMetadataDecoder(IBitmapDecoder source)
        {
            return new PngMetadataDecoder(source);
        }

        public override IMetadataEncoder? TryCreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        {
            return new PngMetadataEncoder(target, frame0);
        }

        private sealed class PngMetadataDecoder : MetadataDecoder
        {
            public PngMetadataDecoder(IBitmapDecoder source)
                : base(source)
            {
            }

            protected override IExifDecoder? TryCreateExifDecoder()
            {
                return new PngExifDecoder(this.Source);
            }

            protected override IIptcDecoder? TryCreateIptcDecoder()
            {
                return null;
            }

            protected override IXmpDecoder? TryCreateXmpDecoder()
            {
                return new PngXmpDecoder(this.Source);
            }
        }

        private sealed class PngMetadataEncoder
            : MetadataEncoder
        {
            public PngMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
                : base(target, frame0)
            {
            }

            protected override IExifEncoder? TryCreateExifEncoder()
            {
                // Passes the refs held by the base class; PngExifEncoder takes its own refs with
                // CreateRef, so disposing it doesn't release the base's refs.
                return new PngExifEncoder(Target, Frame0);
            }

            protected override IIptcEncoder? TryCreateIptcEncoder()
            {
                return null;
            }

            protected override IXmpEncoder TryCreateXmpEncoder()
            {
                return new PngXmpEncoder(Target, Frame0);
            }
        }
    }
}
