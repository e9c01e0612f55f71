using PaintDotNet.HistoryMementos;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;

namespace PaintDotNet.HistoryFunctions;

/// <summary>
/// Replaces the document with one of a new canvas size (Image > Canvas Size): each layer's pixels
/// keep their size and are placed by the anchor (the edge or corner of the canvas they stay
/// against; Middle centres them), and are cut where the canvas is smaller. Where the canvas
/// grows, the bottom layer gets the fill colour and the layers above it stay transparent. The
/// selection moves with the pixels; one undo puts back the old document and selection.
/// </summary>
internal sealed class ResizeCanvasFunction
    : HistoryFunction
{
    private readonly SizeInt32 newSize;
    private readonly AnchorEdge anchor;
    private readonly ColorBgra fillColor;

    public static string StaticName => PdnResources.GetString("CanvasSizeAction.Name") ?? "Canvas Size";
    public static ImageResource StaticImage => UIImageResource.Get("Icons.MenuImageCanvasSizeIcon").ImageResource;

    public ResizeCanvasFunction(SizeInt32 newSize, AnchorEdge anchor, ColorBgra fillColor)
        : base(ActionFlags.None)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(newSize.Width, nameof(newSize));
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(newSize.Height, nameof(newSize));
        this.newSize = newSize;
        this.anchor = anchor;
        this.fillColor = fillColor;
    }

    /// <summary>
    /// Where the old canvas's top-left corner lands in the new one.
    /// </summary>
    public static Point2Int32 GetOffset(SizeInt32 oldSize, SizeInt32 newSize, AnchorEdge anchor)
    {
        int dx = newSize.Width - oldSize.Width;
        int dy = newSize.Height - oldSize.Height;

        // The anchors run row by row over a 3×3 grid: the column places x, the row places y.
        int column = (int)anchor % 3;
        int row = (int)anchor / 3;
        return new Point2Int32(column * dx / 2, row * dy / 2);
    }

    protected override HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace)
    {
        Document oldDocument = historyWorkspace.Document;

        if (oldDocument.Size == this.newSize)
        {
            return null;
        }

        Point2Int32 offset = GetOffset(oldDocument.Size, this.newSize, this.anchor);
        Document newDocument = new(this.newSize);
        newDocument.ReplaceMetadataFrom(oldDocument);

        for (int i = 0; i < oldDocument.Layers.Count; ++i)
        {
            BitmapLayer oldLayer = (BitmapLayer)oldDocument.Layers[i];
            BitmapLayer newLayer = new(this.newSize);
            newLayer.Surface.Fill(i == 0 ? this.fillColor : ColorBgra.TransparentBlack);

            RectInt32 dstRect = RectInt32.Intersect(new RectInt32(offset, oldDocument.Size), newDocument.Bounds);

            if (!dstRect.IsEmpty)
            {
                RectInt32 srcRect = new(dstRect.X - offset.X, dstRect.Y - offset.Y, dstRect.Width, dstRect.Height);
                newLayer.Surface.CopySurface(oldLayer.Surface, dstRect.Location, srcRect);
            }

            newLayer.LoadProperties(oldLayer);
            newDocument.Layers.Add(newLayer);
        }

        return ReplaceDocument(historyWorkspace, newDocument, Matrix3x2Double.Translation(offset.X, offset.Y), StaticName, StaticImage);
    }
}
