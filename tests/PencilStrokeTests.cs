/*
 * Tests the pencil in two ways. First, its content source alone is rendered into content and mask
 * buffers, to check which pixels a two-point stroke covers. Second, a host feeds it to
 * BitmapLayerTransactionHandler, to check that live changes draw straight onto the layer, that
 * commit yields one memento whose undo restores the layer, and that a second commit yields none.
 */
using PaintDotNet;
using PaintDotNet.HistoryFramework;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
using PaintDotNet.Tools;
using PaintDotNet.Tools.Pencil;
using Xunit;

namespace Editor.Tests;

public class PencilStrokeTests
{
    internal static readonly ColorBgra32 Primary = ColorBgra32.FromBgra(10, 20, 30, 255);

    /// <summary>
    /// Tool settings keyed by path from ToolSettings.Null, holding the primary colour the stroke is
    /// expected to paint.
    /// </summary>
    internal static Dictionary<string, object> Values()
    {
        AppSettings.ToolsSection tools = ToolSettings.Null;
        return new Dictionary<string, object>
        {
            [tools.PrimaryColor.Path] = Primary,
            [tools.SecondaryColor.Path] = ColorBgra32.FromBgra(0, 0, 0, 255),
            [tools.BlendMode.Path] = ContentBlendMode.Normal,
        };
    }

    [Fact]
    public unsafe void StrokeCoversOnePixelPerStepOfItsLineInItsColour()
    {
        var values = Values();
        // Points sit at pixel centres: (0.5,0.5) is pixel (0,0) and (4.5,2.5) is pixel (4,2).
        var changes = new PencilToolChanges(values, WhichUserColor.Primary, [new Point2Double(0.5, 0.5), new Point2Double(4.5, 2.5)]);

        const int width = 6, height = 4;
        var content = new ColorBgra32[width * height];
        var mask = new ColorAlpha8[width * height];
        IMaskedBitmapSource<ColorBgra32, ColorAlpha8> source = new PencilToolContentSource(new SizeInt32(width, height), changes);

        fixed (ColorBgra32* pContent = content)
        fixed (ColorAlpha8* pMask = mask)
        {
            source.CopyPixels(
                new RegionPtr<ColorBgra32>(pContent, width, height, width * sizeof(ColorBgra32)),
                new RegionPtr<ColorAlpha8>(pMask, width, height, width),
                new Point2Int32(0, 0));
        }

        // (0,0)-(4,2): one pixel per step along x, y stepping as the error reaches the x span.
        var expected = new HashSet<(int, int)> { (0, 0), (1, 1), (2, 1), (3, 2), (4, 2) };
        for (int y = 0; y < height; ++y)
        {
            for (int x = 0; x < width; ++x)
            {
                // Covered pixels get 255 in the mask and the rest get 0. The mask is stored row by
                // row, width bytes apart.
                Assert.Equal(expected.Contains((x, y)) ? (byte)255 : (byte)0, mask[y * width + x].A);
            }
        }

        Assert.All(content, c => Assert.Equal(Primary, c));
    }
}

public class PencilStrokeHistoryTests
{
    /// <summary>
    /// Draws with one pencil source sized to the whole layer, so the stroke's coordinates are layer
    /// coordinates.
    /// </summary>
    private sealed class Host(Document document) : LayerToolHost<PencilTool, PencilToolChanges>(document)
    {
        public override ContentBlendMode GetContentBlendMode(PencilToolChanges changes) => changes.BlendMode;
        public override IEnumerable<IMaskedBitmapSource> CreateContentSources(BitmapLayer layer, PencilToolChanges changes) => [new PencilToolContentSource(layer.Size, changes)];
    }

    [Fact]
    public void StrokeDrawnOnTheLayerIsOneHistoryItemWhoseUndoPutsThePixelsBack()
    {
        ColorBgra32 primary = PencilStrokeTests.Primary;
        var values = PencilStrokeTests.Values();

        Document document = new(4, 2);
        BitmapLayer layer = new(4, 2);
        layer.Surface.Fill(ColorBgra.FromBgra(255, 255, 255, 255));
        document.Layers.Add(layer);
        Host host = new(document);
        var handler = new BitmapLayerTransactionHandler<PencilTool, PencilToolChanges>(host);

        var first = new PencilToolChanges(values, WhichUserColor.Primary, [new Point2Double(0.5, 0.5)]);
        var second = new PencilToolChanges(values, WhichUserColor.Primary, [new Point2Double(0.5, 0.5), new Point2Double(3.5, 0.5)]);
        // The second change extends the first stroke from (0,0) to (3,0), and the handler is given
        // both the old and the new changes.
        handler.RelayChangesChanged(null, first);
        handler.RelayChangesChanged(first, second);
        // Unlike the move overlay, pencil changes reach the layer while the stroke is still live,
        // before any commit.
        Assert.Equal(primary.Bgra, layer.Surface[3, 0].Bgra);

        HistoryMemento? memento = handler.RelayCommitChanges(second, "Pencil", null!);
        Assert.NotNull(memento);
        Assert.Equal(primary.Bgra, layer.Surface[3, 0].Bgra);

        HistoryStack history = new();
        history.PushNewMemento(memento!);
        // One undo takes back both changes, since the commit made a single memento.
        history.StepBackward(host);

        for (int x = 0; x < 4; ++x)
        {
            Assert.Equal(ColorBgra.FromBgra(255, 255, 255, 255).Bgra, ((BitmapLayer)document.Layers[0]).Surface[x, 0].Bgra);
        }

        // Nothing is kept aside after the commit, so a second commit makes no item.
        Assert.Null(handler.RelayCommitChanges(second, "Pencil", null!));

        // The stroke given back after its commit is undone is drawn again; taken away, it leaves
        // the layer as it was.
        handler.RelayChangesChanged(null, second);
        Assert.Equal(primary.Bgra, ((BitmapLayer)document.Layers[0]).Surface[3, 0].Bgra);
        handler.RelayChangesChanged(second, null);
        Assert.Equal(ColorBgra.FromBgra(255, 255, 255, 255).Bgra, ((BitmapLayer)document.Layers[0]).Surface[3, 0].Bgra);
    }
}
