/*
 * Encoder whose factories all return null, so Commit writes no metadata but still clears the
 * queued items and marks itself committed.
 */
namespace PaintDotNet.Imaging;

internal sealed class NullMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
    : MetadataEncoder(target, frame0)
{
    protected override IExifMetadataEncoder? TryCreateExifMetadataEncoder() => null;
    protected override IIptcMetadataEncoder? TryCreateIptcMetadataEncoder() => null;
    protected override IXmpMetadataEncoder? TryCreateXmpMetadataEncoder() => null;
    protected override ICustomMetadataEncoder? TryCreateCustomMetadataEncoder() => null;
}
