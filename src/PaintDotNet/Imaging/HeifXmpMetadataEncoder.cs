/*
 * Attaches an XMP packet to the first HEIF frame by adding the packet's metadata writer as a block
 * of that frame. A null packet writes nothing.
 */
#pragma warning disable CS1734 // XML comment has a typeparamref tag for 'XYZ', but there is no type parameter by that name

namespace PaintDotNet.Imaging;

internal sealed class HeifXmpMetadataEncoder
    : XmpMetadataEncoder
{
    public HeifXmpMetadataEncoder(
        IBitmapEncoder target,
        IBitmapFrameEncode frame0)
        : base(target, frame0)
    {
    }

    public override void CommitXmpPacket(XmpPacket xmpPacket)
    {
        if (xmpPacket is null)
        {
            return;
        }
        // The frame's block writer and the packet writer are both disposed as soon as AddWriter
        // returns.
        using (var queryWriter = this.Frame0.CreateRef<IMetadataBlockWriter>())
        using (var packetWriter = xmpPacket.ToMetadataWriter())
        {
            queryWriter.AddWriter(packetWriter);
        }
    }
}
