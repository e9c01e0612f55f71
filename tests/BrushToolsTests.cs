/*
 * Drives the paint brush and clone stamp change objects with settings built by Settings. It checks
 * where stroke samples land, which rectangle an extended stroke redraws, and which layer pixels
 * the clone stamp copies. Every setting is keyed by its tool-setting path, so a change object
 * reads the same values a tool would.
 */
using PaintDotNet;
using PaintDotNet.Brushes;
using PaintDotNet.Brushes.Basic;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
using PaintDotNet.Tools.CloneStamp;
using PaintDotNet.Tools.PaintBrush;
using System.Drawing.Drawing2D;
using Xunit;

namespace Editor.Tests;

public class BrushToolsTests
{
    /// <summary>
    /// Only size and spacing vary. The rest fix a hard sampled circle with no antialiasing, a solid
    /// fill and normal blending, so the stamp positions depend on nothing else.
    /// </summary>
    private static Dictionary<string, object?> Settings(float size, float spacing)
    {
        AppSettings.ToolsSection tools = ToolSettings.Null;
        return new Dictionary<string, object?>
        {
            [tools.Brush.Type.Path] = BuiltInBrush.GetBrushInfo(typeof(SampledCircleBrush)),
            [tools.Brush.Size.Path] = size,
            [tools.Brush.Hardness.Path] = 1.0f,
            [tools.Brush.Spacing.Path] = spacing,
            [tools.Brush.FillType.Path] = BrushFillType.Solid,
            [tools.Brush.FillHatchStyle.Path] = HatchStyle.Horizontal,
            [tools.Antialiasing.Path] = false,
            [tools.PrimaryColor.Path] = ColorBgra32.FromBgra(10, 20, 30, 255),
            [tools.SecondaryColor.Path] = ColorBgra32.FromBgra(255, 255, 255, 255),
            [tools.BlendMode.Path] = ContentBlendMode.Normal,
        };
    }

    [Fact]
    public void PaintBrushStrokeIsStampedAtTheBrushSpacingAndItsExtensionRedrawsOnlyItsNewStamps()
    {
        // Size 8 at a spacing of 0.25: a stamp every 2 pixels from the first point to the last.
        var first = new PaintBrushToolChanges(
            ToolSettings.Null.Brush.Type.Path,
            Settings(8, 0.25f),
            WhichUserColor.Primary,
            [new BrushInputPoint(new Point2Double(0, 0), 1.0), new BrushInputPoint(new Point2Double(10, 0), 1.0)],
            1.0);
        // Built from the first change plus one point, so its samples carry on from where the first
        // stroke ended rather than restarting.
        var second = new PaintBrushToolChanges(first, [new BrushInputPoint(new Point2Double(20, 0), 1.0)], 1.0);
        Assert.Equal([0.0, 2, 4, 6, 8, 10], first.SampledBrushStrokePathSnapshot.StrokeSamples.Select(s => s.Center.X));
        Assert.All(first.SampledBrushStrokePathSnapshot.StrokeSamples, s => Assert.Equal(1.0, s.Scale));

        // The new stamps are at 12 to 20, each 8 wide, plus a pixel of rim; the old ones are kept.
        Assert.Equal(11, second.SampledBrushStrokePathSnapshot.StrokeSamples.Count);
        // Stamps at x 12 to 20 have a radius of 4, plus 1 pixel of rim. The left edge is 12 - 5 =
        // 7 and the right is 20 + 5 = 25, so the width is 18. Vertically they span -5 to 5, so the
        // height is 10.
        Assert.Equal(new RectInt32(7, -5, 18, 10), second.GetDifferentialRenderBounds(first));
    }

    [Fact]
    public unsafe void CloneStampCopiesThePixelsDisplacedByItsSamplingOffset()
    {
        // The blue channel holds the column index, so any copied pixel shows which source column
        // it came from.
        BitmapLayer layer = new(8, 1);
        for (int x = 0; x < 8; ++x)
        {
            layer.Surface[x, 0] = ColorBgra.FromBgra((byte)x, 0, 0, 255);
        }

        // The sampling offset (3, 0) makes each target pixel read the layer 3 columns to its
        // right. A size-1 stamp at (0.5, 0.5) covers only pixel 0.
        var changes = new CloneStampToolChanges(
            ToolSettings.Null.Brush.Type.Path,
            Settings(1, 0.25f),
            WhichUserColor.Primary,
            new Point2Int32(3, 0),
            [new BrushInputPoint(new Point2Double(0.5, 0.5), 1.0)],
            1.0);

        using IBitmapSource<ColorBgra32> layerSource = layer.CreateSource();
        IMaskedBitmapSource<ColorBgra32, ColorAlpha8> source = new CloneStampToolContentSource(layerSource, changes);

        // Pixels 4 to 7, away from the stamp at pixel 0: pixel 4 shows pixel 7, the rest lie past
        // the layer's edge; no stamp covers them.
        var content = new ColorBgra32[4];
        var mask = new ColorAlpha8[4];
        fixed (ColorBgra32* pContent = content)
        fixed (ColorAlpha8* pMask = mask)
        {
            // Requests pixels 4 to 7 of row 0 into the 4-wide buffers. The content stride is 4 *
            // sizeof(ColorBgra32) bytes and the mask stride is 4 bytes, one per alpha value.
            source.CopyPixels(
                new RegionPtr<ColorBgra32>(pContent, 4, 1, 4 * sizeof(ColorBgra32)),
                new RegionPtr<ColorAlpha8>(pMask, 4, 1, 4),
                new Point2Int32(4, 0));
        }

        Assert.Equal(ColorBgra32.FromBgra(7, 0, 0, 255), content[0]);
        // Pixels 5 to 7 would read columns 8 to 10, which are past the 8-wide layer, so they stay
        // default.
        Assert.All(content[1..], c => Assert.Equal(default, c));
        Assert.All(mask, m => Assert.Equal(0, m.A));
    }
}
