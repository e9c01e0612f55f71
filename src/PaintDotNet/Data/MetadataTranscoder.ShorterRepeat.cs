/*
 * Base for per-format factories that return a metadata decoder for a source image and a metadata
 * encoder for a target's first frame.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal abstract class MetadataTranscoder
        : IMetadataTranscoder
    {
        public abstract IMetadataDecoder? TryCreateMetadataDecoder(IBitmapDecoder source);

        public abstract IMetadataEncoder? TryCreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0);
    }
}
