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
}
