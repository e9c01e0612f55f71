using PaintDotNet.HistoryMementos;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;

namespace PaintDotNet.HistoryFunctions;

/// <summary>
/// Replaces the document with one of a new size in which each layer's pixels are resampled to
/// fill it (Image > Resize). The selection is scaled with the pixels; one undo puts back the old
/// document and selection.
/// </summary>
internal sealed class ResizeImageFunction
    : HistoryFunction
{
    private readonly SizeInt32 newSize;
    private readonly ResamplingAlgorithm algorithm;

    public static string StaticName => PdnResources.GetString("ResizeAction.Name") ?? "Resize";
    public static ImageResource StaticImage => UIImageResource.Get("Icons.MenuImageResizeIcon").ImageResource;

    public ResizeImageFunction(SizeInt32 newSize, ResamplingAlgorithm algorithm)
        : base(ActionFlags.None)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(newSize.Width, nameof(newSize));
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(newSize.Height, nameof(newSize));
        this.newSize = newSize;
        this.algorithm = algorithm;
    }

    protected override HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace)
    {
        Document oldDocument = historyWorkspace.Document;

        if (oldDocument.Size == this.newSize)
        {
            return null;
        }

        Document newDocument = new(this.newSize);
        newDocument.ReplaceMetadataFrom(oldDocument);

        foreach (Layer layer in oldDocument.Layers)
        {
            BitmapLayer oldLayer = (BitmapLayer)layer;
            BitmapLayer newLayer = new(this.newSize);
            newLayer.Surface.FitSurface(this.algorithm, oldLayer.Surface);
            newLayer.LoadProperties(oldLayer);
            newDocument.Layers.Add(newLayer);
        }

        Matrix3x2Double scaling = Matrix3x2Double.Scaling((double)this.newSize.Width / oldDocument.Width, (double)this.newSize.Height / oldDocument.Height);
        return ReplaceDocument(historyWorkspace, newDocument, scaling, StaticName, StaticImage);
    }
}
