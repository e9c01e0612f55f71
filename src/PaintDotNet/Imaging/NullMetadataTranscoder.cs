/*
 * Transcoder that never offers a decoder and always hands out a NullMetadataEncoder, so no
 * metadata is read or written.
 */
namespace PaintDotNet.Imaging;

internal sealed class NullMetadataTranscoder()
    : MetadataTranscoder()
{
    public override IMetadataDecoder? TryCreateMetadataDecoder(IBitmapDecoder source) => null;
    public override IMetadataEncoder CreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        => new NullMetadataEncoder(target, frame0);
}
