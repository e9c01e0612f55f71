using PaintDotNet.Numerics;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Rendering;

public static partial class PixelKernels
{
    /// <summary>
    /// Converts each float of <paramref name="src"/>, 0 to 1, to a byte, 0 to 255, rounded and
    /// clamped; the two regions must hold the same number of elements in each row.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ConvertFloatToNormalizedByte(RegionPtr<byte> dst, RegionPtr<float> src)
    {
        Operators.FloatToNormalizedByte.Invoke(dst, src);
    }

    /// <summary>
    /// Converts each float of <paramref name="src"/>, 0 to 1, to a 16-bit value, 0 to 65535,
    /// rounded and clamped; the two regions must hold the same number of elements in each row.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ConvertFloatToNormalizedUInt16(RegionPtr<ushort> dst, RegionPtr<float> src)
    {
        Operators.FloatToNormalizedUInt16.Invoke(dst, src);
    }

    /// <summary>
    /// Premultiplies four-float straight-alpha pixels: the first three channels of each pixel are
    /// multiplied by its fourth, which stays; <paramref name="dst"/> and <paramref name="src"/> may
    /// be the same memory.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void ConvertXyzw128FloatToPxyzw128Float(RegionPtr<Vector4> dst, RegionPtr<Vector4> src)
    {
        Operators.Xyza128FloatToPxyza128Float.Invoke(dst.Cast<Vector128<float>>(), src.Cast<Vector128<float>>());
    }
}
