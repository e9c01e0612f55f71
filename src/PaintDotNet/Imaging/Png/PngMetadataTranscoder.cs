/*
 * Ties the PNG metadata types together: each method returns a new decoder, encoder or raw-stream
 * encoder that wraps its argument.
 */
using System.IO;

namespace PaintDotNet.Imaging.Png;

internal sealed class PngMetadataTranscoder
    : MetadataTranscoder
{
    public PngMetadataTranscoder()
    {
    }

    public override IMetadataDecoder? TryCreateMetadataDecoder(IBitmapDecoder source)
    {
        return new PngMetadataDecoder(source);
    }

    public override IMetadataEncoder CreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
    {
        return new PngMetadataEncoder(target, frame0);
    }

    public override IMetadataEncoder? TryCreateRawMetadataEncoder(Stream stream)
    {
        return new PngRawMetadataEncoder(stream);
    }
}
