/*
 * Converts ColorBgra32 pixels to float vectors. The bytes of each pixel are converted to floats
 * and then reordered by ShuffleXyzwToZyxw.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using PaintDotNet.Numerics;

namespace PaintDotNet.Imaging
{
    using VectorUtil = PaintDotNet.Numerics.VectorUtil;

    internal readonly struct Bgra32ToRgba128FloatLoader : IVector4FloatLoader<ColorBgra32>
    {
        public static bool IsIdentity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => false;
        }

        /// <summary>
        /// Example: a pixel stored as bytes B,G,R,A is bit-cast to one uint and widened to floats
        /// [B,G,R,A]. The xyzw-to-zyxw shuffle then yields [R,G,B,A].
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> ConvertToVector128(ColorBgra32 value) => VectorUtil.ShuffleXyzwToZyxw(VectorUtil.ConvertNormalizedByteToFloat(Unsafe.BitCast<ColorBgra32, uint>(value)));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe Vector128<float> LoadVector128(ColorBgra32* p) => VectorUtil.ShuffleXyzwToZyxw(VectorUtil.ConvertNormalizedByteToFloat(*(uint*)p));

        /// <summary>
        /// The uint bit-cast above shows a pixel is four bytes, so this ulong read covers two
        /// pixels and yields their eight floats in one Vector256.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe Vector256<float> LoadVector256(ColorBgra32* p) => VectorUtil.ShuffleXyzwToZyxw(VectorUtil.ConvertNormalizedByteToFloat(*(ulong*)p));

        /// <summary>
        /// Sixteen bytes hold four pixels. They are loaded as a Vector128&lt;byte&gt; and widened
        /// to a Vector512 of sixteen floats before the same shuffle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe Vector512<float> LoadVector512(ColorBgra32* p) => VectorUtil.ShuffleXyzwToZyxw(VectorUtil.ConvertNormalizedByteToFloat(Vector128.Load((byte*)p)));
    }
}
