/*
 * Picks the metadata decoder for each kind of metadata when reading TIFF files. EXIF and XMP use
 * the generic decoders, and IPTC uses the TIFF-specific decoder. HDR CICP and custom metadata get
 * no decoder. Every factory is given the same source decoder that the base class holds.
 */
namespace PaintDotNet.Imaging
{
    internal sealed class TiffMetadataDecoder
        : MetadataDecoder
    {
        public TiffMetadataDecoder(IBitmapDecoder source)
            : base(source)
        {
        }

        /// <summary>
        /// Returning null means no HDR CICP metadata is read from TIFF files.
        /// </summary>
        protected override IHdrCicpMetadataDecoder? TryCreateHdrCicpMetadataDecoder()
        {
            return null;
        }

        protected override IExifMetadataDecoder TryCreateExifMetadataDecoder()
        {
            return new ExifMetadataDecoder(Source);
        }

        protected override IIptcMetadataDecoder? TryCreateIptcMetadataDecoder()
        {
            // IPTC needs the TIFF-specific decoder, which searches /ifd for /iptc and then
            // /irb.
            return new TiffIptcMetadataDecoder(Source);
        }

        protected override IXmpMetadataDecoder TryCreateXmpMetadataDecoder()
        {
            return new XmpMetadataDecoder(Source);
        }

        protected override ICustomMetadataDecoder? TryCreateCustomMetadataDecoder()
        {
            return null;
        }
    }
}
