using PaintDotNet;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using Xunit;

namespace Editor.Tests;

public class RenderersTests
{
    // An alpha image whose pixel at (x, y) is (7x + 13y) mod 256; counts its renders.
    private sealed class PatternAlpha8Renderer : Renderer<ColorAlpha8>
    {
        public int RenderCount;

        public PatternAlpha8Renderer(int width, int height)
            : base(width, height)
        {
        }

        public static byte ValueAt(int x, int y) => (byte)((7 * x + 13 * y) & 0xff);

        protected override void OnRender(RegionPtr<ColorAlpha8> dst, Point2Int32 renderOffset)
        {
            ++this.RenderCount;
            for (int y = 0; y < dst.Height; ++y)
            {
                for (int x = 0; x < dst.Width; ++x)
                {
                    dst[x, y] = new ColorAlpha8(ValueAt(renderOffset.X + x, renderOffset.Y + y));
                }
            }
        }
    }

    [Fact]
    public unsafe void QuarterSizeBoxFilterAveragesEachFourByFourBlockRounded()
    {
        // 36 source columns give 9 output pixels: the vector loop and the scalar tail both run.
        var source = new PatternAlpha8Renderer(36, 8);
        var filter = new ResizeBoxFilterOneFourthAlpha8(source);
        Assert.Equal(new SizeInt32(9, 2), filter.Size);

        var output = new ColorAlpha8[9 * 2];
        fixed (ColorAlpha8* pOutput = output)
        {
            filter.Render(new RegionPtr<ColorAlpha8>(pOutput, 9, 2, 9), Point2Int32.Zero);
        }

        for (int by = 0; by < 2; ++by)
        {
            for (int bx = 0; bx < 9; ++bx)
            {
                int sum = 0;
                for (int y = 0; y < 4; ++y)
                {
                    for (int x = 0; x < 4; ++x)
                    {
                        sum += PatternAlpha8Renderer.ValueAt(4 * bx + x, 4 * by + y);
                    }
                }

                Assert.Equal((sum + 8) >> 4, output[by * 9 + bx].A);
            }
        }
    }

    [Fact]
    public void QuarterSizeBoxFilterRefusesSizesThatAreNotMultiplesOfFour()
    {
        Assert.Throws<ArgumentException>(() => new ResizeBoxFilterOneFourthAlpha8(new PatternAlpha8Renderer(6, 8)));
    }

    [Fact]
    public void AlphaMaskRendererRefusesAMaskOfAnotherSize()
    {
        var color = new SolidColorRendererBgra(4, 4, ColorBgra.White);
        Assert.Throws<ArgumentException>(() => new ApplyAlphaMaskRendererBgra32(color, new PatternAlpha8Renderer(4, 5)));
    }

    [Fact]
    public void RowCacheRendersEachRowOnceAndKeepsIt()
    {
        var source = new PatternAlpha8Renderer(5, 3);
        using var cache = new RendererRowCache<ColorAlpha8>(source);

        ReadOnlySpan<ColorAlpha8> row = cache.GetRow(2);
        _ = cache.GetRow(2);

        Assert.Equal(1, source.RenderCount);
        for (int x = 0; x < 5; ++x)
        {
            Assert.Equal(PatternAlpha8Renderer.ValueAt(x, 2), row[x].A);
        }
    }
}
