/*
 * Checks the aliased poly-line rasterizer by rendering a line into a zeroed alpha-8 mask and
 * reading the alpha back as a byte grid indexed [y, x]. Render pins the mask, runs one rasterizer
 * over it and copies the result out. The two cases cover a repeating dash mask along a horizontal
 * run, and clipping to a mask placed at a canvas offset.
 */
using PaintDotNet;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using PaintDotNet.Tools.Shapes;
using Xunit;

namespace Editor.Tests;

public class AliasedPolyLineTests
{
    private static unsafe byte[,] Render(int width, int height, Point2Int32 offset, bool[] dashMask, params Point2Double[] points)
    {
        var mask = new ColorAlpha8[width * height];

        fixed (ColorAlpha8* pMask = mask)
        {
            // The rasterizer writes through a raw pointer into the pinned array, so the using
            // declaration disposes it before the fixed block ends and the array is unpinned; the
            // stride passed is width, one ColorAlpha8 per pixel.
            using var rasterizer = new AliasedPolyLineRasterizer(
                new RegionPtr<ColorAlpha8>(pMask, width, height, width),
                offset,
                dashMask,
                0,
                CancellationTokenUtil.False);
            rasterizer.RenderPolyLine(points);
        }

        var result = new byte[height, width];
        for (int y = 0; y < height; ++y)
        {
            for (int x = 0; x < width; ++x)
            {
                // The mask is row-major with stride equal to width, so pixel (x, y) sits at y *
                // width + x.
                result[y, x] = mask[y * width + x].A;
            }
        }

        return result;
    }

    [Fact]
    public void HorizontalLineSetsOnePixelPerColumnWhereTheDashIsOn()
    {
        // Pixel centres (0.5,1.5) to (5.5,1.5): the pixels (0,1) .. (5,1), in order; the dash mask
        // (on, on, off) repeats along them.
        byte[,] mask = Render(8, 3, new Point2Int32(0, 0), [true, true, false], new Point2Double(0.5, 1.5), new Point2Double(5.5, 1.5));

        // Columns 0 to 5 follow the mask on, on, off, on, on, off; columns 6 and 7 lie past the
        // line's end and stay 0.
        byte[] row1 = [255, 255, 0, 255, 255, 0, 0, 0];
        for (int x = 0; x < 8; ++x)
        {
            Assert.Equal(0, mask[0, x]);
            Assert.Equal(row1[x], mask[1, x]);
            Assert.Equal(0, mask[2, x]);
        }
    }

    [Fact]
    public void PixelsOutsideTheMaskAreClippedAndTheOffsetPlacesTheMask()
    {
        // The mask covers canvas (2,0)-(5,2); the line runs along canvas row 1 from x 0 to 7.
        byte[,] mask = Render(4, 3, new Point2Int32(2, 0), [true], new Point2Double(0.5, 1.5), new Point2Double(7.5, 1.5));

        // Mask column x is canvas column x + 2, so mask columns 0 to 3 show canvas columns 2 to 5,
        // which all lie on the line; the one-entry dash mask is always on.
        for (int x = 0; x < 4; ++x)
        {
            Assert.Equal(0, mask[0, x]);
            Assert.Equal(255, mask[1, x]);
            Assert.Equal(0, mask[2, x]);
        }
    }
}
