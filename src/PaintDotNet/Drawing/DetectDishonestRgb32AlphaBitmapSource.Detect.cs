using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Drawing;

/// <summary>
/// A 32-bit RGB image (read as BGRA) whose fourth byte may hold alpha after all, as some programs
/// put it on the clipboard: every pixel's byte 255 means opaque pixels, colours never above their
/// alpha mean premultiplied alpha (turned into straight alpha here), and anything else means the
/// byte is no alpha (the pixels are made opaque).
/// </summary>
internal sealed partial class DetectDishonestRgb32AlphaBitmapSource
{
    public DetectDishonestRgb32AlphaBitmapSource(IBitmapSource source)
    {
        this.source = source.CreateRef();
        this.pixelFormat = PixelFormats.Bgra32;
        this.alphaMixture = LazyResult.New(() => DetectAlphaMixture(this.source));
    }

    private static unsafe Rgb32AlphaMixture DetectAlphaMixture(IBitmapSource source)
    {
        SizeInt32 size = source.Size;
        ColorBgra32[] row = new ColorBgra32[size.Width];
        bool all255 = true;
        bool allPremultiplied = true;
        bool anyNonZeroAlpha = false;

        fixed (ColorBgra32* pRow = row)
        {
            for (int y = 0; y < size.Height && (all255 || allPremultiplied); ++y)
            {
                source.CopyPixels(pRow, row.Length * sizeof(ColorBgra32), (uint)(row.Length * sizeof(ColorBgra32)), new RectInt32(0, y, size.Width, 1));

                foreach (ColorBgra32 color in row)
                {
                    all255 &= color.A == 255;
                    allPremultiplied &= color.R <= color.A && color.G <= color.A && color.B <= color.A;
                    anyNonZeroAlpha |= color.A != 0;
                }
            }
        }

        if (all255)
        {
            return Rgb32AlphaMixture.All255;
        }
        else if (allPremultiplied && anyNonZeroAlpha)
        {
            return Rgb32AlphaMixture.AllPremultiplied;
        }
        else
        {
            return Rgb32AlphaMixture.Other;
        }
    }

    public override unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        RectInt32 rect = srcRect ?? new RectInt32(Point2Int32.Zero, this.Size);
        this.source.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        DishonestAlphaUtil.FixDishonestAlpha(
            new RegionPtr<ColorBgra32>(null, (ColorBgra32*)pBuffer, rect.Size, bufferStride),
            this.alphaMixture.Value);
    }
}
