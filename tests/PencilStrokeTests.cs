using PaintDotNet;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
using PaintDotNet.Tools.Pencil;
using Xunit;

namespace Editor.Tests;

public class PencilStrokeTests
{
    [Fact]
    public unsafe void StrokeCoversOnePixelPerStepOfItsLineInItsColour()
    {
        AppSettings.ToolsSection tools = ToolSettings.Null;
        ColorBgra32 primary = ColorBgra32.FromBgra(10, 20, 30, 255);
        var values = new Dictionary<string, object>
        {
            [tools.PrimaryColor.Path] = primary,
            [tools.SecondaryColor.Path] = ColorBgra32.FromBgra(0, 0, 0, 255),
            [tools.BlendMode.Path] = ContentBlendMode.Normal,
        };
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
                Assert.Equal(expected.Contains((x, y)) ? (byte)255 : (byte)0, mask[y * width + x].A);
            }
        }

        Assert.All(content, c => Assert.Equal(primary, c));
    }
}
