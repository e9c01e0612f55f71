/*
 * Supplies the PNG sub-decoders to the base metadata decoder, all reading from the same source
 * decoder. There are decoders for HDR cICP, EXIF, XMP and custom metadata, and IPTC gives null.
 */
using System.Buffers.Binary;

namespace PaintDotNet.Imaging.Png;

internal sealed class PngMetadataDecoder
    : MetadataDecoder
{
    public PngMetadataDecoder(IBitmapDecoder source)
        : base(source)
    {
    }

    protected override IHdrCicpMetadataDecoder? TryCreateHdrCicpMetadataDecoder()
    {
        return new PngHdrCicpMetadataDecoder(this.Source);
    }

    protected override IExifMetadataDecoder? TryCreateExifMetadataDecoder()
    {
        return new PngExifMetadataDecoder(this.Source);
    }

    protected override IIptcMetadataDecoder? TryCreateIptcMetadataDecoder()
    {
        // PNG gets no IPTC decoder here.
        return null;
    }

    protected override IXmpMetadataDecoder? TryCreateXmpMetadataDecoder()
    {
        return new PngXmpMetadataDecoder(this.Source);
    }

    protected override ICustomMetadataDecoder? TryCreateCustomMetadataDecoder()
    {
        return new PngCustomMetadataDecoder(this.Source);
    }
}
