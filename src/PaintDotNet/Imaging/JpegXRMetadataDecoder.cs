/*
 * Chooses the per-kind metadata decoders for JPEG XR on top of MetadataDecoder. Each one is built
 * over the base's Source decoder.
 */
namespace PaintDotNet.Imaging
{
    internal sealed class JpegXRMetadataDecoder
        : MetadataDecoder
    {
        public JpegXRMetadataDecoder(
            IBitmapDecoder source)
            : base(source)
        {
        }

        protected override IHdrCicpMetadataDecoder? TryCreateHdrCicpMetadataDecoder()
        {
            return new JpegXRHdrCicpMetadataDecoder(this.Source);
        }

        protected override IExifMetadataDecoder? TryCreateExifMetadataDecoder()
        {
            return new JpegXRExifMetadataDecoder(this.Source);
        }

        protected override IIptcMetadataDecoder? TryCreateIptcMetadataDecoder()
        {
            // IPTC data is read with the TIFF IPTC decoder rather than a JPEG XR specific one.
            return new TiffIptcMetadataDecoder(this.Source);
        }

        protected override IXmpMetadataDecoder? TryCreateXmpMetadataDecoder()
        {
            return new XmpMetadataDecoder(this.Source);
        }

        protected override ICustomMetadataDecoder? TryCreateCustomMetadataDecoder()
        {
            // Returning null means no custom metadata is read for this format.
            return null;
        }
    }
}
