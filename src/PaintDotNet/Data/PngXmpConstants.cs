/*
 * Holds three string constants used for PNG XMP text entries: a keyword ID, a keyword value and a
 * text entry name.
 */
namespace PaintDotNet.Data
{
    internal static class PngXmpConstants
    {
        public const string KeywordID = "Keyword";

        public const string KeywordValueString = "XML:com.adobe.xmp";

        public const string TextEntry = "TextEntry";
    }
}
