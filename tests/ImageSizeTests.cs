/*
 * Resize and canvas-size functions are executed against a small workspace. Executing swaps in a
 * new document and moves or scales the selection. Undo through the returned memento must put back
 * the very same document object and the old selection. A last test runs the linear scaler on a
 * one-row source to check how it samples at the edges.
 */
using PaintDotNet;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using Xunit;

namespace Editor.Tests;

/// <summary>
/// Image > Resize and Image > Canvas Size: the history functions the menus apply, on a small
/// document, and their undo.
/// </summary>
public class ImageSizeTests
{
    /// <summary>
    /// The functions replace Document, hence its setter; ActiveLayer follows ActiveLayerIndex,
    /// which starts at 0, and the selection is one object for the workspace's whole life.
    /// </summary>
    private sealed class Workspace(Document document) : IHistoryWorkspace
    {
        public Document Document { get; set; } = document;
        public Selection Selection { get; } = new();
        public Layer ActiveLayer => Document.Layers[ActiveLayerIndex];
        public int ActiveLayerIndex { get; set; }
    }

    /// <summary>
    /// The background's two pixels differ in blue (10 and 20), so each can be traced to where
    /// resizing puts it; the top layer is uniformly red 99 at opacity 100.
    /// </summary>
    private static Document TwoByOne()
    {
        Document document = new(2, 1);
        BitmapLayer background = new(2, 1);
        background.Surface[0, 0] = ColorBgra.FromBgra(10, 0, 0, 255);
        background.Surface[1, 0] = ColorBgra.FromBgra(20, 0, 0, 255);
        document.Layers.Add(background);
        BitmapLayer top = new(2, 1) { Name = "top", Opacity = 100 };
        top.Surface.Fill(ColorBgra.FromBgra(0, 0, 99, 255));
        document.Layers.Add(top);
        return document;
    }

    [Fact]
    public void ResizeResamplesEveryLayerScalesTheSelectionAndUndoes()
    {
        Document document = TwoByOne();
        Workspace workspace = new(document);
        workspace.Selection.SetContinuation(new RectDouble(1, 0, 1, 1), SelectionCombineMode.Replace);

        HistoryMemento? resize = new ResizeImageFunction(new SizeInt32(4, 2), ResamplingAlgorithm.NearestNeighbor).Execute(workspace);

        Document resized = workspace.Document;
        Assert.Equal(new SizeInt32(4, 2), resized.Size);
        BitmapLayer background = (BitmapLayer)resized.Layers[0];
        // Nearest-neighbour doubling takes target (x, y) from source (x / 2, y / 2): (1, 1) comes
        // from (0, 0) with blue 10, and (2, 0) from (1, 0) with blue 20.
        Assert.Equal(10, background.Surface[1, 1].B);
        Assert.Equal(20, background.Surface[2, 0].B);
        Assert.Equal(99, ((BitmapLayer)resized.Layers[1]).Surface[3, 1].R);
        Assert.Equal(100, resized.Layers[1].Opacity);
        // The selection scales by 2 on both axes: (1, 0, 1, 1) becomes (2, 0, 2, 2).
        Assert.Equal(new RectInt32(2, 0, 2, 2), workspace.Selection.GetBounds());

        resize!.PerformUndo(null);
        // Same, not Equal: undo restores the original document object, not a copy of it.
        Assert.Same(document, workspace.Document);
        Assert.Equal(new RectInt32(1, 0, 1, 1), workspace.Selection.GetBounds());
    }

    [Fact]
    public void CanvasSizeAnchorsThePixelsFillsTheBackgroundOnlyAndUndoes()
    {
        Document document = TwoByOne();
        Workspace workspace = new(document);
        workspace.Selection.SetContinuation(new RectDouble(0, 0, 1, 1), SelectionCombineMode.Replace);
        ColorBgra fill = ColorBgra.FromBgra(0, 200, 0, 255);

        // A bottom-right anchor shifts the old pixels by the growth, (4 − 2, 3 − 1) = (2, 2).
        HistoryMemento? grow = new ResizeCanvasFunction(new SizeInt32(4, 3), AnchorEdge.BottomRight, fill).Execute(workspace);

        Document grown = workspace.Document;
        Assert.Equal(new SizeInt32(4, 3), grown.Size);
        Surface background = ((BitmapLayer)grown.Layers[0]).Surface;
        Surface top = ((BitmapLayer)grown.Layers[1]).Surface;
        Assert.Equal(10, background[2, 2].B);     // the old (0, 0) moved by (2, 2)
        Assert.Equal(20, background[3, 2].B);
        // Only the background takes the fill colour; the new area of the top layer stays
        // transparent zero.
        Assert.Equal(fill.Bgra, background[0, 0].Bgra);
        Assert.Equal(0u, top[0, 0].Bgra);
        Assert.Equal(99, top[3, 2].R);
        // The selection moves by the same (2, 2) offset but keeps its size.
        Assert.Equal(new RectInt32(2, 2, 1, 1), workspace.Selection.GetBounds());

        grow!.PerformUndo(null);
        Assert.Same(document, workspace.Document);
        Assert.Equal(new RectInt32(0, 0, 1, 1), workspace.Selection.GetBounds());

        // A smaller canvas anchored in the middle cuts from both sides (the odd pixel from the right).
        new ResizeCanvasFunction(new SizeInt32(1, 1), AnchorEdge.Middle, fill).Execute(workspace);
        // After the undo the document is 2 by 1 again; shrinking to 1 pixel about the middle
        // removes the odd column on the right, so x = 0 with blue 10 survives.
        Assert.Equal(10, ((BitmapLayer)workspace.Document.Layers[0]).Surface[0, 0].B);
    }

    // One row of opaque pixels whose red values are given, as a source for the scaler below.
    private sealed class RedRowSource(float[] reds)
        : BitmapSourceBase<ColorPrgba128Float>(new SizeInt32(reds.Length, 1))
    {
        protected override void OnCopyPixels(RegionPtr<ColorPrgba128Float> dst, Point2Int32 srcOffset)
        {
            for (int x = 0; x < dst.Width; ++x)
            {
                // Reading at srcOffset.X plus x lets any sub-rectangle of the row be copied, not
                // only the whole row.
                dst[x, 0] = new ColorPrgba128Float { R = reds[srcOffset.X + x], A = 1 };
            }
        }
    }

    [Fact]
    public unsafe void LinearUpscaleRepeatsTheEdgePixelInsteadOfOvershootingIt()
    {
        // Doubling a black-to-red row: the first pixel samples a quarter pixel left of the source,
        // where the edge pixel's black goes on.
        using RedRowSource source = new([0f, 1f]);
        using LinearLowQualityScalerPrgba128Float scaler = new(source, new SizeInt32(4, 1));
        var row = new ColorPrgba128Float[4];
        fixed (ColorPrgba128Float* pRow = row)
        {
            scaler.CopyPixels(new RegionPtr<ColorPrgba128Float>(pRow, 4, 1, 4 * sizeof(ColorPrgba128Float)));
        }

        // Centres map by (x + 0.5) / 2 − 0.5: x = 0 gives −0.25, held at the edge value 0; x = 1
        // gives 0.25; x = 2 gives 0.75; x = 3 gives 1.25, held at 1.
        Assert.Equal(new[] { 0f, 0.25f, 0.75f, 1f }, row.Select(p => p.R).ToArray());
    }
}
