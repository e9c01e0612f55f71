/*
 * Tests the paint bucket in two ways. First, its content source alone is read into content and
 * mask buffers, to check that a local fill covers only pixels within tolerance that are joined to
 * the start point. Second, a host feeds that source to BitmapLayerTransactionHandler, to check
 * that a global fill reaches matching pixels anywhere, commits as one memento, and undoes back to
 * the old pixels.
 */
using PaintDotNet;
using PaintDotNet.HistoryFramework;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
using PaintDotNet.Tools;
using PaintDotNet.Tools.PaintBucket;
using Xunit;

namespace Editor.Tests;

public class PaintBucketFillTests
{
    /// <summary>
    /// Shared with the history tests so that both compare against the same fill colour.
    /// </summary>
    internal static readonly ColorBgra32 Primary = ColorBgra32.FromBgra(10, 20, 30, 255);

    /// <summary>
    /// Builds the tool settings that a changes object reads, keyed by each setting's path from
    /// ToolSettings.Null. Only the flood mode and the tolerance differ between the tests.
    /// </summary>
    internal static Dictionary<string, object> Values(FloodMode floodMode, float tolerance)
    {
        AppSettings.ToolsSection tools = ToolSettings.Null;
        return new Dictionary<string, object>
        {
            [tools.PrimaryColor.Path] = Primary,
            [tools.SecondaryColor.Path] = ColorBgra32.FromBgra(0, 0, 0, 255),
            [tools.Brush.FillType.Path] = BrushFillType.Solid,
            [tools.Brush.FillHatchStyle.Path] = System.Drawing.Drawing2D.HatchStyle.Horizontal,
            [tools.FloodMode.Path] = floodMode,
            [tools.Tolerance.Path] = tolerance,
            [tools.ToleranceAlphaMode.Path] = ToleranceAlphaMode.Default,
            [tools.BlendMode.Path] = ContentBlendMode.Normal,
        };
    }

    // A row of white, light grey (within 0.2 of white), black, white.
    private static BitmapLayer CreateRow()
    {
        BitmapLayer layer = new(4, 1);
        layer.Surface[0, 0] = ColorBgra.FromBgra(255, 255, 255, 255);
        layer.Surface[1, 0] = ColorBgra.FromBgra(200, 200, 200, 255);
        layer.Surface[2, 0] = ColorBgra.FromBgra(0, 0, 0, 255);
        layer.Surface[3, 0] = ColorBgra.FromBgra(255, 255, 255, 255);
        return layer;
    }

    [Fact]
    public unsafe void LocalFillTakesTheColoursWithinToleranceJoinedToTheOrigin()
    {
        BitmapLayer layer = CreateRow();
        // The origin (0.5, 0.5) is the centre of pixel (0,0), the white at the row's left end.
        var changes = new PaintBucketToolChanges(Values(FloodMode.Local, 0.2f), new Point2Double(0.5, 0.5), null, null, WhichUserColor.Primary, new GeometryList());
        using IBitmapSource<ColorBgra32> sample = layer.CreateSource();
        IMaskedBitmapSource<ColorBgra32, ColorAlpha8> source = new PaintBucketToolContentSource(sample, changes);

        var content = new ColorBgra32[4];
        var mask = new ColorAlpha8[4];
        fixed (ColorBgra32* pContent = content)
        fixed (ColorAlpha8* pMask = mask)
        {
            // One row each: the content stride is 4 pixels of ColorBgra32 and the mask stride is 4
            // one-byte alphas, read from offset (0,0).
            source.CopyPixels(
                new RegionPtr<ColorBgra32>(pContent, 4, 1, 4 * sizeof(ColorBgra32)),
                new RegionPtr<ColorAlpha8>(pMask, 4, 1, 4),
                new Point2Int32(0, 0));
        }

        // The grey is within the tolerance, the black is not and cuts the white beyond it off.
        Assert.Equal(new byte[] { 255, 255, 0, 0 }, mask.Select(m => m.A).ToArray());
        // Content is the primary colour everywhere, so the mask alone decides which pixels change.
        Assert.All(content, c => Assert.Equal(Primary, c));
    }
}

public class PaintBucketFillHistoryTests
{
    /// <summary>
    /// Takes the blend mode from the changes. Because CreateContentSources is an iterator, the
    /// sample source stays open while the caller enumerates and is disposed when the enumeration
    /// ends.
    /// </summary>
    private sealed class Host(Document document) : LayerToolHost<PaintBucketTool, PaintBucketToolChanges>(document)
    {
        public override ContentBlendMode GetContentBlendMode(PaintBucketToolChanges changes) => changes.BlendMode;

        public override IEnumerable<IMaskedBitmapSource> CreateContentSources(BitmapLayer layer, PaintBucketToolChanges changes)
        {
            using IBitmapSource<ColorBgra32> sample = layer.CreateSource();
            yield return new PaintBucketToolContentSource(sample, changes);
        }
    }

    [Fact]
    public void GlobalFillOnTheLayerIsOneHistoryItemWhoseUndoPutsThePixelsBack()
    {
        ColorBgra32 primary = PaintBucketFillTests.Primary;
        Dictionary<string, object> values = PaintBucketFillTests.Values(FloodMode.Global, 0.2f);

        Document document = new(4, 1);
        BitmapLayer layer = new(4, 1);
        layer.Surface.Fill(ColorBgra.FromBgra(255, 255, 255, 255));
        // The black at (2,0) splits the white into two runs, so reaching (3,0) from (0,0) needs
        // the global mode.
        layer.Surface[2, 0] = ColorBgra.FromBgra(0, 0, 0, 255);
        document.Layers.Add(layer);
        Host host = new(document);
        var handler = new BitmapLayerTransactionHandler<PaintBucketTool, PaintBucketToolChanges>(host);

        var changes = new PaintBucketToolChanges(values, new Point2Double(0.5, 0.5), null, null, WhichUserColor.Primary, new GeometryList());
        handler.RelayChangesChanged(null, changes);

        HistoryMemento? memento = handler.RelayCommitChanges(changes, "Paint Bucket", null!);
        Assert.NotNull(memento);

        // Global: the white beyond the black is filled too; the black is not.
        Assert.Equal(primary.Bgra, layer.Surface[0, 0].Bgra);
        Assert.Equal(primary.Bgra, layer.Surface[3, 0].Bgra);
        Assert.Equal(ColorBgra.FromBgra(0, 0, 0, 255).Bgra, layer.Surface[2, 0].Bgra);

        HistoryStack history = new();
        history.PushNewMemento(memento!);
        // The host serves as the workspace the memento restores into.
        history.StepBackward(host);

        BitmapLayer restored = (BitmapLayer)document.Layers[0];
        Assert.Equal(ColorBgra.FromBgra(255, 255, 255, 255).Bgra, restored.Surface[0, 0].Bgra);
        Assert.Equal(ColorBgra.FromBgra(255, 255, 255, 255).Bgra, restored.Surface[3, 0].Bgra);
        Assert.Equal(ColorBgra.FromBgra(0, 0, 0, 255).Bgra, restored.Surface[2, 0].Bgra);
    }
}
