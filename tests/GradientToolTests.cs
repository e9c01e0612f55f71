/*
 * Builds the gradient tool's content source from a dictionary of settings keyed by setting path
 * and a start and an end point. It renders one six-pixel row of content and mask, then checks the
 * colours along the row and that the mask is fully opaque.
 */
using PaintDotNet;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
using PaintDotNet.Tools.Gradient;
using Xunit;

namespace Editor.Tests;

public class GradientToolTests
{
    [Fact]
    public unsafe void LinearGradientRunsFromThePrimaryAtTheStartToTheSecondaryAtTheEnd()
    {
        // ToolSettings.Null is used only for its setting paths, which key the values
        // GradientToolChanges reads.
        AppSettings.ToolsSection tools = ToolSettings.Null;
        ColorBgra32 primary = ColorBgra32.FromBgra(0, 0, 0, 255);
        ColorBgra32 secondary = ColorBgra32.FromBgra(200, 100, 40, 255);
        var values = new Dictionary<string, object>
        {
            [tools.PrimaryColor.Path] = primary,
            [tools.SecondaryColor.Path] = secondary,
            [tools.Gradient.Type.Path] = GradientType.Linear,
            [tools.Gradient.RepeatType.Path] = GradientRepeatType.NoRepeat,
            [tools.Gradient.IsAlphaOnly.Path] = false,
            [tools.Antialiasing.Path] = false,
            [tools.BlendMode.Path] = ContentBlendMode.Normal,
        };

        // Start at pixel 0, end at pixel 4 of a row of six.
        var changes = new GradientToolChanges(values, new Point2Double(0, 0), new Point2Double(4, 0), false, false, false, false);
        BitmapLayer layer = new(6, 1);
        using IBitmapSource<ColorBgra32> layerSource = layer.CreateSource();
        IMaskedBitmapSource<ColorBgra32, ColorAlpha8> source = new GradientToolContentSource(layerSource, changes, 1234);

        var content = new ColorBgra32[6];
        var mask = new ColorAlpha8[6];
        fixed (ColorBgra32* pContent = content)
        fixed (ColorAlpha8* pMask = mask)
        {
            // The arrays are pinned only for this call; strides are in bytes, six pixels times the
            // colour size for content and one byte per pixel for the mask.
            source.CopyPixels(
                new RegionPtr<ColorBgra32>(pContent, 6, 1, 6 * sizeof(ColorBgra32)),
                new RegionPtr<ColorAlpha8>(pMask, 6, 1, 6),
                new Point2Int32(0, 0));
        }

        // Halfway is the mean of the two colours; past the end the secondary holds.
        Assert.Equal(primary, content[0]);
        // Pixel 2 lies halfway from 0 to 4, so each channel is the mean: (0 + 200) / 2 = 100, (0 +
        // 100) / 2 = 50, (0 + 40) / 2 = 20; with antialiasing off the value is exact.
        Assert.Equal(ColorBgra32.FromBgra(100, 50, 20, 255), content[2]);
        Assert.Equal(secondary, content[4]);
        // NoRepeat keeps the secondary colour past the end point instead of starting the gradient
        // again.
        Assert.Equal(secondary, content[5]);
        Assert.All(mask, m => Assert.Equal(255, m.A));
    }
}
