/*
 * Pairs GIF metadata handling: it creates a GifMetadataDecoder for a source decoder and a
 * GifMetadataEncoder for a target encoder and its first frame.
 */
namespace PaintDotNet.Imaging;

internal sealed class GifMetadataTranscoder
    : MetadataTranscoder
{
    public GifMetadataTranscoder()
    {
    }

    public override IMetadataDecoder TryCreateMetadataDecoder(IBitmapDecoder source)
    {
        return new GifMetadataDecoder(source);
    }

    public override IMetadataEncoder CreateMetadataEncoder(
        IBitmapEncoder target,
        IBitmapFrameEncode frame0)
    {
        return new GifMetadataEncoder(target, frame0);
    }
}
