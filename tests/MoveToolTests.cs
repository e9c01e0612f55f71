using PaintDotNet;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Tools.Controls;
using PaintDotNet.Tools.Move;
using Xunit;

namespace Editor.Tests;

public class MoveToolTests
{
    [Fact]
    public unsafe void AMoveByWholePixelsCarriesTheSelectedPixelsToWhereTheChangesPutThem()
    {
        BitmapLayer layer = new(4, 1);
        for (int x = 0; x < 4; ++x)
        {
            layer.Surface[x, 0] = ColorBgra.FromBgra((byte)(10 * (x + 1)), 0, 0, 255);
        }

        // The selection is pixel (0,0); the drag moved it two pixels to the right.
        var changes = new MoveToolChanges(
            [],
            MoveToolPixelSource.Layer,
            null,
            null,
            false,
            new RectDouble(0, 0, 1, 1),
            Matrix3x2Double.Identity,
            Matrix3x2Double.Translation(2, 0),
            TransformEditingMode.Translate,
            Matrix3x2Double.Identity,
            default,
            0);

        Assert.Equal(new RectInt32(2, 0, 1, 1), changes.GetMaxRenderBounds());

        IMaskedBitmapSource<ColorBgra32, ColorAlpha8> source = MoveToolLayerOverlay.CreateNearestNeighborContentSource(layer, changes);

        var content = new ColorBgra32[4];
        var mask = new ColorAlpha8[4];
        fixed (ColorBgra32* pContent = content)
        fixed (ColorAlpha8* pMask = mask)
        {
            source.CopyPixels(
                new RegionPtr<ColorBgra32>(pContent, 4, 1, 4 * sizeof(ColorBgra32)),
                new RegionPtr<ColorAlpha8>(pMask, 4, 1, 4),
                new Point2Int32(0, 0));
        }

        // Only pixel 2 is covered, and it shows pixel 0.
        Assert.Equal(ColorBgra32.FromBgra(10, 0, 0, 255), content[2]);
        Assert.Equal([0, 0, 255, 0], mask.Select(m => (int)m.A));
    }
}
