/*
 * Renders a selection's clipping mask under a translation at both quality levels and compares the
 * resulting alpha bytes pixel by pixel.
 */
using PaintDotNet;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using Xunit;

namespace Editor.Tests;

public class SelectionMaskTests
{
    /// <summary>
    /// Copies the mask into a fresh array, passing width as the stride so the rows sit back to
    /// back, and keeps only each pixel's alpha.
    /// </summary>
    private static unsafe byte[] ReadMask(IBitmapSource<ColorAlpha8> mask, int width, int height)
    {
        var pixels = new ColorAlpha8[width * height];
        fixed (ColorAlpha8* p = pixels)
        {
            mask.CopyPixels(new RegionPtr<ColorAlpha8>(p, width, height, width), new Point2Int32(0, 0));
        }

        return pixels.Select(a => a.A).ToArray();
    }

    [Fact]
    public void ClippingMaskIsTheSelectionUnderTheGivenTransformWithPartlyCoveredEdgesWhenAntialiased()
    {
        Selection selection = new();
        // Spans x from 1 to 2.5. After the translation by 2 it spans 3 to 4.5, covering pixel 3
        // fully and pixel 4 by half.
        selection.SetContinuation(new RectDouble(1, 0, 1.5, 1), SelectionCombineMode.Replace);
        selection.CommitContinuation();
        Matrix3x2Double moveRight = Matrix3x2Double.Translation(2, 0);

        // Aliased: pixels whose centre is inside, (3,0) only ((4,0)'s centre 4.5 lies on the edge).
        byte[] aliased = ReadMask(selection.GetCachedLazyClippingMaskBitmapSource(SelectionRenderingQuality.Aliased, moveRight).Value!, 6, 1);
        Assert.Equal(new byte[] { 0, 0, 0, 255, 0, 0 }, aliased);

        // Antialiased: the half-covered pixel gets half the coverage.
        byte[] antialiased = ReadMask(selection.GetCachedLazyClippingMaskBitmapSource(SelectionRenderingQuality.Antialiased, moveRight).Value!, 6, 1);
        Assert.Equal(new byte[] { 0, 0, 0, 255, 128, 0 }, antialiased);
    }
}
