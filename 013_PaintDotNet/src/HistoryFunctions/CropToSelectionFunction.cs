using PaintDotNet.HistoryMementos;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;

namespace PaintDotNet.HistoryFunctions;

/// <summary>
/// Replaces the document with one the size of the selection's bounds, holding each layer's pixels
/// inside them; the selection moves with the pixels to the new origin.
/// </summary>
internal sealed class CropToSelectionFunction
    : HistoryFunction
{
    public static string StaticName => PdnResources.GetString("CropToSelectionAction.Name");
    public static ImageResource StaticImage => UIImageResource.Get("Icons.MenuImageCropIcon").ImageResource;

    public CropToSelectionFunction()
        : base(ActionFlags.None)
    {
    }

    protected override HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace)
    {
        Document oldDocument = historyWorkspace.Document;
        RectInt32 cropRect = RectInt32.Intersect(historyWorkspace.Selection.GetBounds(), oldDocument.Bounds);

        if (cropRect.Width <= 0 || cropRect.Height <= 0)
        {
            return null;
        }

        Document newDocument = Crop(oldDocument, cropRect);
        SelectionData oldSelection = historyWorkspace.Selection.Save();

        CompoundHistoryMemento result = new(StaticName, StaticImage);
        result.AddMemento(new SelectionHistoryMemento(StaticName, StaticImage, historyWorkspace, oldSelection));
        result.AddMemento(new ReplaceDocumentHistoryMemento(StaticName, StaticImage, historyWorkspace, oldDocument));

        EnterCriticalRegion();
        historyWorkspace.Document = newDocument;

        using (historyWorkspace.Selection.UseChangeScope())
        {
            historyWorkspace.Selection.Reset();
        }

        return result;
    }

    /// <summary>
    /// A new document of the rectangle's size: each layer's pixels inside it, with the layer's
    /// properties, and the old document's metadata and resolution.
    /// </summary>
    public static Document Crop(Document document, RectInt32 rect)
    {
        Document cropped = new(rect.Size);
        cropped.ReplaceMetadataFrom(document);

        foreach (Layer layer in document.Layers)
        {
            BitmapLayer oldLayer = (BitmapLayer)layer;
            BitmapLayer newLayer = new(rect.Size);
            newLayer.Surface.CopySurface(oldLayer.Surface, rect);
            newLayer.LoadProperties(oldLayer);
            cropped.Layers.Add(newLayer);
        }

        return cropped;
    }
}
