/*
 * Field names for the keyword and text of a PNG iTXt chunk entry.
 */
namespace PaintDotNet.Imaging.Png
{
    internal static class PngChunkItxtConstants
    {
        public const string Keyword = "Keyword";
        public const string TextEntry = "TextEntry";
    }
}
