using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;

namespace PaintDotNet.HistoryFunctions;

internal sealed partial class ApplyEmbeddedColorProfileHistoryFunction
{
    /// <summary>
    /// The background half of OnExecute: a copy of the document whose pixels are converted from
    /// the profile embedded in its metadata to sRGB, with the colour context removed, so the
    /// document is in sRGB afterwards. The memento puts the old document back.
    /// </summary>
    private (HistoryMemento? Hmm, Document? Doc) OnExecuteImpl(
        PdnTask task,
        IHistoryWorkspace historyWorkspace)
    {
        Document oldDocument = historyWorkspace.Document;

        using IColorContext colorContext = TryGetColorContext(oldDocument)
            ?? throw new InvalidOperationException("the document has no embedded colour profile");
        using IColorProfile embeddedColorProfile = ColorProfile.Create(colorContext);

        Document newDocument = ConvertColorProfileHistoryFunction.ConvertDocument(
            oldDocument,
            embeddedColorProfile,
            ColorProfiles.Srgb,
            task);

        newDocument.SetColorContext(null);

        return (new ReplaceDocumentHistoryMemento(Name, Image, historyWorkspace, oldDocument), newDocument);
    }
}
