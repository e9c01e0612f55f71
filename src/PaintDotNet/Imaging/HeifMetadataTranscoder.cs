/*
 * Pairs HEIF metadata handling: it creates a HeifMetadataDecoder for a source decoder and a
 * HeifMetadataEncoder for a target encoder with its first frame.
 */
namespace PaintDotNet.Imaging;

internal sealed class HeifMetadataTranscoder
    : MetadataTranscoder
{
    public HeifMetadataTranscoder()
    {
    }

    public override IMetadataDecoder TryCreateMetadataDecoder(IBitmapDecoder source)
    {
        return new HeifMetadataDecoder(source);
    }

    public override IMetadataEncoder CreateMetadataEncoder(
        IBitmapEncoder target,
        IBitmapFrameEncode frame0)
    {
        return new HeifMetadataEncoder(target, frame0);
    }
}
