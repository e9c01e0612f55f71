/*
 * Picks the metadata encoder for each kind of metadata when writing TIFF files, and every encoder
 * writes through frame 0. EXIF is written under the "/ifd" path, IPTC and XMP use TIFF-specific
 * encoders, and no custom encoder is made.
 */
namespace PaintDotNet.Imaging
{
    internal sealed class TiffMetadataEncoder
        : MetadataEncoder
    {
        public TiffMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
            : base(target, frame0)
        {
        }

        protected override IExifMetadataEncoder? TryCreateExifMetadataEncoder()
        {
            // EXIF tags go directly into the frame's image file directory.
            return new ExifMetadataEncoder(Target, Frame0, "/ifd");
        }

        protected override IIptcMetadataEncoder? TryCreateIptcMetadataEncoder()
        {
            return new TiffIptcMetadataEncoder(Target, Frame0);
        }

        protected override IXmpMetadataEncoder? TryCreateXmpMetadataEncoder()
        {
            return new TiffXmpMetadataEncoder(Target, Frame0);
        }

        protected override ICustomMetadataEncoder? TryCreateCustomMetadataEncoder()
        {
            return null;
        }
    }
}
