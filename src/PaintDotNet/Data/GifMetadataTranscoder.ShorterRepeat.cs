/*
 * Supplies no metadata handling for GIF: both factory methods return null, so neither a decoder
 * nor an encoder is created.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Data;

internal sealed class GifMetadataTranscoder
    : MetadataTranscoder
{
    public GifMetadataTranscoder()
    {
    }

    public override IMetadataDecoder? TryCreateMetadataDecoder(IBitmapDecoder source)
    {
        return null;
    }

    public override IMetadataEncoder? TryCreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
    {
        return null;
    }
}
