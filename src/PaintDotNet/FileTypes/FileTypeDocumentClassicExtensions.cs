using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

internal static class FileTypeDocumentClassicExtensions
{
    /// <summary>
    /// The file-type document as a classic Document (layers, their properties and user metadata,
    /// the resolution and the colour context), through Document.FromFileTypeDocument. The pixels
    /// are always copied, so the result stands on its own and the source may be disposed at once.
    /// fullyOwned says the caller owns the source outright (so its memory could be taken over);
    /// preserveHistoryEvents asks that the new document keep the history of its making. Neither
    /// changes the result here: the copy needs no ownership, and the classic document records no
    /// history while it is built (it starts clean, with no history).
    /// </summary>
    public static Document ConvertToClassic(
        this IReadOnlyFileTypeDocument<ColorBgra32> document,
        bool fullyOwned = false,
        bool preserveHistoryEvents = false)
    {
        return Document.FromFileTypeDocument(document);
    }
}
