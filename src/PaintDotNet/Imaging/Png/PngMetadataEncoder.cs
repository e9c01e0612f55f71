/*
 * Supplies the PNG sub-encoders to the base metadata encoder, each writing to the same target and
 * first frame. There are encoders for EXIF, XMP and custom metadata, and IPTC gives null.
 */
using System.Buffers;
using System.Buffers.Binary;

namespace PaintDotNet.Imaging.Png;

internal sealed class PngMetadataEncoder
    : MetadataEncoder
{
    public PngMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        : base(target, frame0)
    {
    }

    protected override IExifMetadataEncoder? TryCreateExifMetadataEncoder()
    {
        return new PngExifMetadataEncoder(this.Target, this.Frame0);
    }

    protected override IIptcMetadataEncoder? TryCreateIptcMetadataEncoder()
    {
        return null;
    }

    protected override IXmpMetadataEncoder? TryCreateXmpMetadataEncoder()
    {
        return new PngXmpMetadataEncoder(this.Target, this.Frame0);
    }

    protected override ICustomMetadataEncoder? TryCreateCustomMetadataEncoder()
    {
        return new PngCustomMetadataEncoder(this.Target, this.Frame0);
    }
}
