/*
 * Chooses the HEIF metadata encoders: Exif goes through HeifExifMetadataEncoder and XMP through
 * HeifXmpMetadataEncoder. Both are built from the Target and Frame0 that the base class keeps.
 * IPTC and custom metadata get null.
 */
#pragma warning disable CS1734 // XML comment has a typeparamref tag for 'XYZ', but there is no type parameter by that name

namespace PaintDotNet.Imaging;

internal sealed class HeifMetadataEncoder
    : MetadataEncoder
{
    public HeifMetadataEncoder(
        IBitmapEncoder target,
        IBitmapFrameEncode frame0)
        : base(target, frame0)
    {
    }

    protected override IExifMetadataEncoder? TryCreateExifMetadataEncoder()
    {
        return new HeifExifMetadataEncoder(Target, Frame0);
    }

    protected override IIptcMetadataEncoder? TryCreateIptcMetadataEncoder()
    {
        return null;
    }

    protected override IXmpMetadataEncoder? TryCreateXmpMetadataEncoder()
    {
        return new HeifXmpMetadataEncoder(Target, Frame0);
    }

    protected override ICustomMetadataEncoder? TryCreateCustomMetadataEncoder()
    {
        return null;
    }
}
