/*
 * Builds HEIF metadata decoders and encoders whose nested classes pick the EXIF and XMP handlers
 * and supply no IPTC handler. The decoder reads EXIF through HeifExifDecoder and XMP through the
 * general XmpDecoder over the same source; the encoder writes EXIF through HeifExifEncoder and XMP
 * through HeifXmpEncoder to the shared target and frame 0.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Data;

internal sealed class HeifMetadataTranscoder
    : MetadataTranscoder
{
    public HeifMetadataTranscoder()
    {
    }

    public override IMetadataDecoder? TryCreateMetadataDecoder(IBitmapDecoder source)
    {
        return new HeifMetadataDecoder(source);
    }

    public override IMetadataEncoder? TryCreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
    {
        return new HeifMetadataEncoder(target, frame0);
    }

    private sealed class HeifMetadataDecoder
        : MetadataDecoder
    {
        public HeifMetadataDecoder(IBitmapDecoder source)
            : base(source)
        {
        }

        protected override IExifDecoder? TryCreateExifDecoder()
        {
            return new HeifExifDecoder(this.Source);
        }

        protected override IIptcDecoder? TryCreateIptcDecoder()
        {
            // Returning null means HEIF files get no IPTC reading, matching the encoder, which
            // writes none.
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

        protected override IXmpEncoder? TryCreateXmpEncoder()
        {
            return new HeifXmpEncoder(this.Target, this.Frame0);
        }
    }
}
