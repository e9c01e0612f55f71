/*
 * Runs the alpha kernels over one span. ReplaceAlphaChannelExtent writes each ColorAlpha8 into the
 * matching pixel's alpha, and ExtractAlphaChannelBgra32Extent then copies those alphas back out.
 * The test checks that the colour bytes are untouched and that both results match.
 */
using PaintDotNet;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using Xunit;

namespace Editor.Tests;

public class PixelKernelsTests
{
    [Fact]
    public unsafe void ReplacingAlphaKeepsColorAndExtractingReadsItBack()
    {
        // 37 pixels: the vector loops and the scalar tail all run.
        const int length = 37;
        var pixels = new ColorBgra32[length];
        var alphas = new ColorAlpha8[length];
        var extracted = new ColorAlpha8[length];
        for (int i = 0; i < length; ++i)
        {
            pixels[i] = ColorBgra32.FromBgra((byte)i, (byte)(2 * i), (byte)(3 * i), 255);
            // Alpha 7·i reaches 252 at i = 36, so every value fits in a byte. For i > 0 it also
            // differs from the colour bytes i, 2i and 3i.
            alphas[i] = new ColorAlpha8((byte)(7 * i));
        }

        fixed (ColorBgra32* pPixels = pixels)
        fixed (ColorAlpha8* pAlphas = alphas)
        fixed (ColorAlpha8* pExtracted = extracted)
        {
            PixelKernels.ReplaceAlphaChannelExtent(new ExtentPtr<ColorBgra32>(pPixels, length), new ExtentPtr<ColorAlpha8>(pAlphas, length));
            PixelKernels.ExtractAlphaChannelBgra32Extent(new ExtentPtr<ColorAlpha8>(pExtracted, length), new ExtentPtr<ColorBgra32>(pPixels, length));
        }

        for (int i = 0; i < length; ++i)
        {
            Assert.Equal(ColorBgra32.FromBgra((byte)i, (byte)(2 * i), (byte)(3 * i), (byte)(7 * i)), pixels[i]);
            Assert.Equal((byte)(7 * i), extracted[i].A);
        }
    }
}
