using PaintDotNet.Imaging;
using PaintDotNet.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering;

public static partial class PixelKernels
{
    /// <summary>
    /// Swaps the first and third bytes of each 32-bit pixel of one row (B,G,R,A to R,G,B,A and
    /// back); <paramref name="dst"/> and <paramref name="src"/> may be the same memory.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ConvertXyzw32ToZyxw32Extent(ExtentPtr<uint> dst, ExtentPtr<uint> src)
    {
        Operators.Xyzw32ToZyxw32.Invoke(dst, src);
    }

    /// <summary>
    /// Converts one row of R,G,B,A pixels to B,G,R,A (the same byte swap as
    /// ConvertRgba32ToBgra32 does for a region).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ConvertRgba32ToBgra32Extent(ExtentPtr<ColorBgra32> dst, ExtentPtr<ColorRgba32> src)
    {
        Operators.Xyzw32ToZyxw32.Invoke(dst.Cast<uint>(), src.Cast<uint>());
    }
}
