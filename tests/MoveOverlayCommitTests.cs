/*
 * Drives BitmapLayerTransactionHandler with a host that asks for a custom layer overlay, as the
 * move tool does. While changes are live, the handler only shows the overlay and leaves the
 * layer's pixels alone. At commit, the overlay's rendered pixels are laid onto the layer and the
 * overlay is cleared. The returned memento's undo puts the old pixels back.
 */
using PaintDotNet;
using PaintDotNet.Canvas;
using PaintDotNet.HistoryFramework;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Tools;
using PaintDotNet.Tools.Pencil;
using Xunit;

namespace Editor.Tests;

public class MoveOverlayCommitTests
{
    // A layer overlay as the move tool makes one: it shows the layer with its pixel (0,0) moved to
    // (2,0) (straight RGBA, 0 to 1), and may change the pixels (0,0) to (2,0).
    private sealed class MovedPixelOverlay(BitmapLayer layer, PencilToolChanges changes)
        : DocumentBitmapLayerOverlay(layer, new RectInt32(0, 0, 3, 1), null), IBitmapLayerToolLayerOverlay<PencilTool, PencilToolChanges>
    {
        public PencilToolChanges Changes => changes;

        protected override void OnCancelled()
        {
        }

        /// <summary>
        /// Renders straight RGBA floats for the requested region, with renderOffset mapping dst to
        /// layer coordinates. Pixel (0,0) becomes transparent, (2,0) takes the layer's (0,0)
        /// colour, and every other pixel keeps the layer's own colour.
        /// </summary>
        protected override unsafe void OnCopyPixelsImpl(RegionPtr<ColorRgba128Float> dst, Point2Int32 renderOffset)
        {
            Surface surface = this.Layer.Surface;

            for (int y = 0; y < dst.Height; ++y)
            {
                ColorRgba128Float* row = (ColorRgba128Float*)((byte*)dst.Ptr + (y * dst.Stride));

                for (int x = 0; x < dst.Width; ++x)
                {
                    int lx = renderOffset.X + x, ly = renderOffset.Y + y;
                    ColorBgra c = (lx, ly) == (0, 0) ? default : (lx, ly) == (2, 0) ? surface[0, 0] : surface[lx, ly];
                    // Each 0-255 byte is scaled to 0-1 by dividing by 255, so 255 becomes 1.0 and
                    // 0 stays 0.
                    row[x] = new ColorRgba128Float(c.R / 255f, c.G / 255f, c.B / 255f, c.A / 255f);
                }
            }
        }
    }

    /// <summary>
    /// Shown records the overlay the handler sets or clears. The content-source members throw, so
    /// the test fails if the handler takes the ordinary drawing path instead of the custom overlay.
    /// </summary>
    private sealed class Host(Document document) : LayerToolHost<PencilTool, PencilToolChanges>(document), IBitmapLayerTransactionHandlerHost<PencilTool, PencilToolChanges>
    {
        public IDocumentLayerOverlay? Shown { get; private set; }
        public bool HasCustomLayerOverlay => true;
        public IBitmapLayerToolLayerOverlay<PencilTool, PencilToolChanges> CreateCustomLayerOverlay(BitmapLayer layer, PencilToolChanges changes) => new MovedPixelOverlay(layer, changes);
        public void SetLayerOverlay(BitmapLayer layer, IDocumentLayerOverlay? overlay) => Shown = overlay;
        public override ContentBlendMode GetContentBlendMode(PencilToolChanges changes) => throw new NotSupportedException();
        public override IEnumerable<IMaskedBitmapSource> CreateContentSources(BitmapLayer layer, PencilToolChanges changes) => throw new NotSupportedException();
    }

    [Fact]
    public void MovedPixelsAreShownByTheOverlayAndLaidOntoTheLayerAtCommitAsOneHistoryItem()
    {
        // The overlay only carries these pencil changes and never reads their point when it
        // renders.
        var changes = new PencilToolChanges(PencilStrokeTests.Values(), WhichUserColor.Primary, [new Point2Double(0.5, 0.5)]);

        Document document = new(4, 1);
        BitmapLayer layer = new(4, 1);
        layer.Surface.Fill(ColorBgra.FromBgra(255, 255, 255, 255));
        layer.Surface[0, 0] = ColorBgra.FromBgra(10, 20, 30, 255);
        document.Layers.Add(layer);
        Host host = new(document);
        var handler = new BitmapLayerTransactionHandler<PencilTool, PencilToolChanges>(host);

        // While moving, the layer is left alone and the overlay is shown in its place.
        handler.RelayChangesChanged(null, changes);
        Assert.NotNull(host.Shown);
        Assert.Equal(ColorBgra.FromBgra(10, 20, 30, 255).Bgra, layer.Surface[0, 0].Bgra);

        HistoryMemento? memento = handler.RelayCommitChanges(changes, "Move", null!);
        Assert.Null(host.Shown);
        // The transparent overlay pixel at (0,0) replaced the layer's opaque one, so all four
        // bytes are 0.
        Assert.Equal(0u, layer.Surface[0, 0].Bgra);
        Assert.Equal(ColorBgra.FromBgra(10, 20, 30, 255).Bgra, layer.Surface[2, 0].Bgra);
        // (3,0) lies outside the overlay's 3 x 1 bounds, so it keeps the white fill.
        Assert.Equal(ColorBgra.FromBgra(255, 255, 255, 255).Bgra, layer.Surface[3, 0].Bgra);

        HistoryStack history = new();
        history.PushNewMemento(memento!);
        history.StepBackward(host);
        BitmapLayer undone = (BitmapLayer)document.Layers[0];
        Assert.Equal(ColorBgra.FromBgra(10, 20, 30, 255).Bgra, undone.Surface[0, 0].Bgra);
        Assert.Equal(ColorBgra.FromBgra(255, 255, 255, 255).Bgra, undone.Surface[2, 0].Bgra);
    }
}
