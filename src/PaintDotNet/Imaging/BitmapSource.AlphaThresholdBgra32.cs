/*
 * Copies pixels from a BGRA source into the destination and then rewrites them in place so each
 * one ends fully opaque or fully transparent. Opaque pixels pass through unchanged, pixels whose
 * alpha is below the threshold become all-zero, and the rest are flattened onto white with alpha
 * 255.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class AlphaThresholdBitmapSourceBgra32
    : BitmapSourceBase<ColorBgra32>,
      IBitmapSourceTransform<ColorBgra32>
{
    public AlphaThresholdBitmapSourceBgra32(IBitmapSource<ColorBgra32> source, byte alphaThreshold)
        : base(source.Size)
    {
        this.source = source.CreateRefT();
        this.alphaThreshold = alphaThreshold;
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource<ColorBgra32> Source => this.source;

    protected override unsafe void OnCopyPixels(RegionPtr<ColorBgra32> dst, Point2Int32 srcOffset)
    {
        byte alphaThreshold = this.alphaThreshold;

        source.CopyPixels(dst, srcOffset);

        var rowEnumerator = dst.Rows.GetEnumerator();

        while (rowEnumerator.MoveNext())
        {
            var dstRow = rowEnumerator.Current;
            var ptr = dstRow.Ptr;
            var endPtr = dstRow.EndPtr;

            while (ptr < endPtr)
            {
                *ptr = ProcessColor(*ptr, alphaThreshold);
                ++ptr;
            }
        }
    }

    /// <summary>
    /// With threshold 0 no alpha is below it, so every non-opaque pixel is flattened onto white;
    /// with 255 every non-opaque pixel is cleared.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe ColorBgra32 ProcessColor(ColorBgra32 color, byte alphaThreshold)
    {
        if (color.A == 255)
        {
            return color;
        }
        else if (color.A < alphaThreshold)
        {
            return default;
        }
        else
        {
            return BlendToWhite(color);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static ColorBgra32 BlendToWhite(ColorBgra32 color)
    {
        // Each channel becomes (c*A + 255*(255-A)) / 255, and the sum tops out at 65025, so it
        // fits in a ushort. For example, B=0 and A=128 gives 0 + 255*127 = 32385, which divides by
        // 255 to 127.
        var invAlpha = (byte)(255 - color.A);
        var bias = 255 * invAlpha;

        var b = (byte)UInt16Util.FastDivideBy255((ushort)(color.B * color.A + bias));
        var g = (byte)UInt16Util.FastDivideBy255((ushort)(color.G * color.A + bias));
        var r = (byte)UInt16Util.FastDivideBy255((ushort)(color.R * color.A + bias));

        return ColorBgra32.FromBgra(b, g, r, 255);
    }
}
