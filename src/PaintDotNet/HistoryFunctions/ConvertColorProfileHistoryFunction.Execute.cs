using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.HistoryFunctions;

internal sealed partial class ConvertColorProfileHistoryFunction
{
    /// <summary>
    /// The background half of OnExecute: a copy of the document with every layer's pixels
    /// converted from the document's colour profile to the new one, and tagged with the new one.
    /// The memento puts the old document back. A document already in the new profile gives no
    /// memento and no document, so nothing changes.
    /// </summary>
    private (HistoryMemento? Hmm, Document? Doc) OnExecuteImpl(
        PdnTask task,
        IHistoryWorkspace historyWorkspace)
    {
        Document oldDocument = historyWorkspace.Document;
        using IColorProfile oldColorProfile = oldDocument.GetColorProfile();

        if (oldColorProfile.Equals(this.newColorProfile))
        {
            return (null, null);
        }

        Document newDocument = ConvertDocument(oldDocument, oldColorProfile, this.newColorProfile, task);
        newDocument.SetColorProfile(this.newColorProfile);

        return (new ReplaceDocumentHistoryMemento(Name, Image, historyWorkspace, oldDocument), newDocument);
    }

    /// <summary>
    /// A new document of the same size, metadata and layer properties, whose layers hold the old
    /// layers' pixels converted from sourceColorProfile to targetColorProfile. The metadata (and
    /// so the colour context) is copied as it is; the caller sets the new document's profile.
    /// The task's progress goes up by an equal share for each layer.
    /// </summary>
    internal static Document ConvertDocument(
        Document document,
        IColorProfile sourceColorProfile,
        IColorProfile targetColorProfile,
        PdnTask? task)
    {
        Document converted = new(document.Size);
        converted.ReplaceMetadataFrom(document);

        int layerCount = document.Layers.Count;

        foreach (Layer layer in document.Layers)
        {
            BitmapLayer oldLayer = (BitmapLayer)layer;
            BitmapLayer newLayer = new(document.Size);

            using (IBitmapSource<ColorBgra32> source = oldLayer.CreateSource())
            using (IBitmapSource<ColorBgra32> transformed = ImagingFactory.Instance.CreateColorTransformedBitmap<ColorBgra32>(
                source,
                sourceColorProfile,
                targetColorProfile))
            {
                transformed.CopyPixels(newLayer.Surface.AsRegionPtr().Cast<ColorBgra32>());
            }

            newLayer.LoadProperties(oldLayer);
            converted.Layers.Add(newLayer);

            task?.IncrementProgressBy(1.0 / layerCount);
        }

        return converted;
    }
}
