/*
 * Transcoder for formats with no metadata support: each factory returns null, so callers get no
 * decoder or encoder.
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
