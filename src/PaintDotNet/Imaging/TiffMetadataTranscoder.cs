/*
 * Pairs the TIFF metadata decoder with the TIFF metadata encoder, so one object creates both.
 */
namespace PaintDotNet.Imaging
{
    internal sealed class TiffMetadataTranscoder
        : MetadataTranscoder
    {
        public TiffMetadataTranscoder()
        {
        }

        /// <summary>
        /// Never returns null, despite the Try prefix.
        /// </summary>
        public override IMetadataDecoder TryCreateMetadataDecoder(IBitmapDecoder source)
        {
            return new TiffMetadataDecoder(source);
        }

        public override IMetadataEncoder CreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        {
            return new TiffMetadataEncoder(target, frame0);
        }
    }
}
