/*
 * Supplies HEIF metadata decoders for HDR/CICP, Exif and XMP, each built on the Source decoder
 * that the base class keeps from the constructor. IPTC and custom metadata return null.
 */
namespace PaintDotNet.Imaging;

internal sealed class HeifMetadataDecoder
    : MetadataDecoder
{
    public HeifMetadataDecoder(IBitmapDecoder source)
        : base(source)
    {
    }

    protected override IHdrCicpMetadataDecoder TryCreateHdrCicpMetadataDecoder()
    {
        return new HeifHdrCicpMetadataDecoder(Source);
    }

    protected override IExifMetadataDecoder? TryCreateExifMetadataDecoder()
    {
        return new HeifExifMetadataDecoder(Source);
    }

    protected override IIptcMetadataDecoder? TryCreateIptcMetadataDecoder()
    {
        return null;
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
