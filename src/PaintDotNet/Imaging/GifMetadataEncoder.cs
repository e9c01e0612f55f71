/*
 * Chooses the GIF metadata encoders. Exif items go through GifExifMetadataEncoder, built from the
 * Target and Frame0 that the base class keeps from the constructor. IPTC, XMP and custom metadata
 * get null.
 */
#pragma warning disable CS1734 // XML comment has a typeparamref tag for 'XYZ', but there is no type parameter by that name

namespace PaintDotNet.Imaging;

internal sealed class GifMetadataEncoder
    : MetadataEncoder
{
    public GifMetadataEncoder(
        IBitmapEncoder target,
        IBitmapFrameEncode frame0)
        : base(target, frame0)
    {
    }

    protected override IExifMetadataEncoder? TryCreateExifMetadataEncoder()
    {
        return new GifExifMetadataEncoder(Target, Frame0);
    }

    protected override IIptcMetadataEncoder? TryCreateIptcMetadataEncoder()
    {
        return null;
    }

    protected override IXmpMetadataEncoder? TryCreateXmpMetadataEncoder()
    {
        return null;
    }

    protected override ICustomMetadataEncoder? TryCreateCustomMetadataEncoder()
    {
        return null;
    }
}
