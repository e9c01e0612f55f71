/*
 * Exposes a source of 16-byte pixels, each viewed as a Vector4, with the components reordered by a
 * vector kernel. The two-type class lets the result use a different pixel type of the same layout,
 * and the one-type class keeps the source's type. Source pixels land directly in the destination,
 * which is then converted in place.
 */
using PaintDotNet.Rendering;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

internal sealed class Xyzw128ToZyxw128Swizzler<TPixel>(IBitmapSource<TPixel> source)
    : Xyzw128ToZyxw128Swizzler<TPixel, TPixel>(source)
    where TPixel : unmanaged, INaturalPixelInfo;

internal class Xyzw128ToZyxw128Swizzler<TPixel, TPixelResult>(IBitmapSource<TPixel> source)
    : BitmapSourceBase<TPixelResult>(source.Size)
    where TPixel : unmanaged, INaturalPixelInfo
    where TPixelResult : unmanaged, INaturalPixelInfo
{
    static Xyzw128ToZyxw128Swizzler()
    {
        // Assert layout correctness
        _ = Unsafe.BitCast<Vector4, TPixel>(default);
        // Unsafe.BitCast throws when the two types differ in size, so these calls make a
        // mismatched pixel type fail at type initialization.
        _ = Unsafe.BitCast<Vector4, TPixelResult>(default);
        _ = Unsafe.BitCast<TPixel, TPixelResult>(default);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref source, disposing);
        base.Dispose(disposing);
    }

    protected override unsafe void OnCopyPixels(
        RegionPtr<TPixelResult> dst,
        Point2Int32 srcOffset)
    {
        // The source writes straight into the destination memory, viewed as TPixel, which the
        // layout checks make valid.
        source.CopyPixels(dst.Cast<TPixel>(), srcOffset);
        // The same region serves as both input and output, so the conversion is in place and needs
        // no extra buffer.
        VectorKernels.ConvertXyzw128ToZyxw128(dst.Cast<Vector4>(), dst.Cast<Vector4>());
    }
}
