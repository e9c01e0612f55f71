/*
 * Widens ColorAlpha8 pixels to floats by reading their bytes and passing them to ByteUtil's or
 * VectorUtil's normalized byte-to-float converters. The wide loads read 2, 4, 8 or 16 bytes as one
 * integer or vector, so a single call converts all of them.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using PaintDotNet.Numerics;

namespace PaintDotNet.Imaging
{
    using VectorUtil = PaintDotNet.Numerics.VectorUtil;

    internal readonly struct Alpha8ToAlpha32FloatLoader : IFloatLoader<ColorAlpha8>
    {
        /// <summary>
        /// False because every load converts bytes rather than reading floats in place.
        /// </summary>
        public static bool IsIdentity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => false;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe float Load1(ColorAlpha8* p) => ByteUtil.ConvertNormalizedToFloat(*(byte*)p);

        /// <summary>
        /// Reads only two bytes, as a ushort, for the two-value case, which has no full vector of
        /// its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe Vector128<float> Load2Unsafe(ColorAlpha8* p) => VectorUtil.ConvertNormalizedByteToFloatUnsafe(*(ushort*)p);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe Vector128<float> Load4(ColorAlpha8* p) => VectorUtil.ConvertNormalizedByteToFloat(*(uint*)p);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe Vector256<float> Load8(ColorAlpha8* p) => VectorUtil.ConvertNormalizedByteToFloat(*(ulong*)p);

        /// <summary>
        /// Sixteen bytes come in as one Vector128&lt;byte&gt; and are widened to sixteen floats in
        /// a Vector512.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe Vector512<float> Load16(ColorAlpha8* p) => VectorUtil.ConvertNormalizedByteToFloat(Vector128.Load((byte*)p));
    }
}
