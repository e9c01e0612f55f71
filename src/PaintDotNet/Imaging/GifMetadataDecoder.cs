/*
 * Supplies the GIF metadata decoders, each built on the Source decoder that the base class keeps
 * from the constructor. Only Exif is offered, through GifExifMetadataDecoder. HDR/CICP, IPTC, XMP
 * and custom metadata return null.
 */
#pragma warning disable CS1734 // XML comment has a typeparamref tag for 'XYZ', but there is no type parameter by that name

namespace PaintDotNet.Imaging;

internal sealed class GifMetadataDecoder
    : MetadataDecoder
{
    public GifMetadataDecoder(IBitmapDecoder source)
        : base(source)
    {
    }

    protected override IHdrCicpMetadataDecoder? TryCreateHdrCicpMetadataDecoder()
    {
        return null;
    }

    protected override IExifMetadataDecoder? TryCreateExifMetadataDecoder()
    {
        return new GifExifMetadataDecoder(Source);
    }

    protected override IIptcMetadataDecoder? TryCreateIptcMetadataDecoder()
    {
        return null;
    }

    protected override IXmpMetadataDecoder? TryCreateXmpMetadataDecoder()
    {
        return null;
    }

    protected override ICustomMetadataDecoder? TryCreateCustomMetadataDecoder()
    {
        return null;
    }
}
