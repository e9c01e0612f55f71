/*
 * Stands in for formats with no metadata handling: both factories return null, so callers get
 * neither a decoder nor an encoder.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal sealed class NullMetadataTranscoder
        : MetadataTranscoder
    {
        public NullMetadataTranscoder()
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
}
