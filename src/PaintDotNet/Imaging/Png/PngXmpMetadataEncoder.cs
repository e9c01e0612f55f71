/*
 * Writes an XMP packet into a PNG as an iTXt chunk keyed XML:com.adobe.xmp, added to the first
 * frame's metadata block writer.
 */
namespace PaintDotNet.Imaging.Png;

internal sealed class PngXmpMetadataEncoder
    : XmpMetadataEncoder
{
    public PngXmpMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        : base(target, frame0)
    {
    }

    public override void CommitXmpPacket(XmpPacket xmpPacket)
    {
        using IMetadataBlockWriter writers = Frame0.CreateRef<IMetadataBlockWriter>();

        using IMetadataWriter writer = Factory.CreateMetadataWriter(
            MetadataFormats.Chunk_iTXt,
            VendorIDs.Microsoft);

        writer.SetValue(null, "Keyword", "XML:com.adobe.xmp".ToCharArray());
        // The packet is serialized with the ReadOnly wrapper type before being stored as the
        // chunk's text entry.
        string packetAsText = xmpPacket.ToString(XmpPacketWrapperType.ReadOnly);
        writer.SetValue(null, "TextEntry", packetAsText);

        writers.AddWriter(writer);
    }
}
