/*
 * Plugs GIF into the metadata transcoding scheme with a decoder and an encoder whose only working
 * part is EXIF, handled by GifExifDecoder and GifExifEncoder. Their IPTC and XMP factory methods
 * return null, so those kinds of metadata are neither read nor written for GIF.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Data;

/// <summary>
/// Exif metadata transcoder for GIF only supports the metadata comment extension.
/// Additional GIF metadata blocks are not read nor are they preserved.
/// </summary>
internal sealed class GifMetadataTranscoder
    : MetadataTranscoder
{
    public GifMetadataTranscoder()
    {
    }

    /// <summary>
    /// Always returns a decoder, never null, whatever the source holds.
    /// </summary>
    public override IMetadataDecoder? TryCreateMetadataDecoder(IBitmapDecoder source) => new GifMetadataDecoder(source);

    public override IMetadataEncoder? TryCreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0) => new GifMetadataEncoder(target, frame0);

    private sealed class GifMetadataDecoder
        : MetadataDecoder
    {
        public GifMetadataDecoder(IBitmapDecoder source)
            : base(source)
        {
        }

        protected override IExifDecoder? TryCreateExifDecoder()
        {
            return new GifExifDecoder(this.Source);
        }

        protected override IIptcDecoder? TryCreateIptcDecoder()
        {
            // Null means no IPTC is read from GIF files.
            return null;
        }

        protected override IXmpDecoder? TryCreateXmpDecoder()
        {
            return null;
        }
    }

    private sealed class GifMetadataEncoder
        : MetadataEncoder
    {
        public GifMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
            : base(target, frame0)
        {
        }

        protected override IExifEncoder? TryCreateExifEncoder()
        {
            // The encoder's target and first frame are handed on; GifExifEncoder takes its own
            // references.
            return new GifExifEncoder(this.Target, this.Frame0);
        }

        protected override IIptcEncoder? TryCreateIptcEncoder()
        {
            // Null means no IPTC is written to GIF files.
            return null;
        }

        protected override IXmpEncoder? TryCreateXmpEncoder() 
        {
            return null;
        }
    }
}
