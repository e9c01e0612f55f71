namespace PaintDotNet.Data
{
    /// <summary>
    /// Field names used for PNG iTXt chunks.
    /// </summary>
    internal static class PngChunkItxtConstants
    {
        public const string Keyword = "Keyword";
        public const string TextEntry = "TextEntry";
    }

    internal static class PngXmpConstants
    {
        // See Table 2 from the XMP Specification - Part 3 Storage in Data Files.
        public const string KeywordValueString = "XML:com.adobe.xmp";
    }
}
