using System.Collections.Generic;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;

namespace PaintDotNet.HistoryFunctions;

/// <summary>
/// Replaces the document with one the size of the selection's bounds. Each layer keeps its pixels
/// inside the selection; the pixels of the bounds outside it become transparent. The selection
/// moves with the pixels to the new origin.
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
        Selection selection = historyWorkspace.Selection;
        RectInt32 cropRect = RectInt32.Intersect(selection.GetBounds(), oldDocument.Bounds);

        if (cropRect.Width <= 0 || cropRect.Height <= 0)
        {
            return null;
        }

        Document newDocument = Crop(oldDocument, cropRect, selection.GetPixelScans(cropRect));

        return ReplaceDocument(historyWorkspace, newDocument, Matrix3x2Double.Translation(-cropRect.X, -cropRect.Y), StaticName, StaticImage);
    }

    /// <summary>
    /// A new document of the rectangle's size, with the old document's metadata and resolution,
    /// and for each layer its properties and the pixels of the given scans (in the old document's
    /// coordinates, inside the rectangle); the other pixels are transparent.
    /// </summary>
    public static Document Crop(Document document, RectInt32 rect, IEnumerable<RectInt32> scans)
    {
        Document cropped = new(rect.Size);
        cropped.ReplaceMetadataFrom(document);

        foreach (Layer layer in document.Layers)
        {
            BitmapLayer oldLayer = (BitmapLayer)layer;
            BitmapLayer newLayer = new(rect.Size);
            newLayer.Surface.Clear();

            foreach (RectInt32 scan in scans)
            {
                newLayer.Surface.CopySurface(oldLayer.Surface, new Point2Int32(scan.X - rect.X, scan.Y - rect.Y), scan);
            }

            newLayer.LoadProperties(oldLayer);
            cropped.Layers.Add(newLayer);
        }

        return cropped;
    }
}
