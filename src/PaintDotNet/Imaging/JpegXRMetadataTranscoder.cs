/*
 * Factory that returns the JPEG XR metadata decoder for a source decoder, and the JPEG XR metadata
 * encoder for a target encoder and its first frame.
 */
namespace PaintDotNet.Imaging
{
    internal sealed class JpegXRMetadataTranscoder
        : MetadataTranscoder
    {
        public JpegXRMetadataTranscoder()
        {
        }

        public override IMetadataDecoder TryCreateMetadataDecoder(IBitmapDecoder source)
        {
            return new JpegXRMetadataDecoder(source);
        }

        public override IMetadataEncoder CreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        {
            return new JpegXRMetadataEncoder(target, frame0);
        }
    }
}
