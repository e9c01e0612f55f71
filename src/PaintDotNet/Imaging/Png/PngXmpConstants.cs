/*
 * The iTXt keyword that marks a PNG text chunk as holding an XMP packet.
 */
namespace PaintDotNet.Imaging.Png
{
    internal static class PngXmpConstants
    {
        public const string KeywordValueString = "XML:com.adobe.xmp";
    }
}
