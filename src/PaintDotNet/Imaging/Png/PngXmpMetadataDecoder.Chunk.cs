namespace PaintDotNet.Imaging.Png;

internal sealed partial class PngXmpMetadataDecoder
{
    /// <summary>
    /// The packet held by an iTXt chunk whose keyword marks it as XMP (the chunk that
    /// PngXmpMetadataEncoder writes); null for any other reader, or when the text is not a packet.
    /// </summary>
    internal static XmpPacket? TryGetXmpPacket(IMetadataReader reader)
    {
        if (reader.MetadataFormat != MetadataFormats.ChunkiTXt)
        {
            return null;
        }

        if (!reader.TryGetValue(null!, "Keyword", out object keywordObj) ||
            ValueAsString(keywordObj) is not string keyword ||
            !keyword.Equals(PngXmpConstants.KeywordValueString, StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }

        if (!reader.TryGetValue(null!, "TextEntry", out object textObj) ||
            ValueAsString(textObj) is not string text)
        {
            return null;
        }

        return XmpPacket.TryLoad(text);
    }
}
