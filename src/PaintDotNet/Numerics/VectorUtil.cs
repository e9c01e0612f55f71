/*
 * Vector helpers for pixel-style numeric work on System.Runtime.Intrinsics types, mostly offered
 * in 128-, 256- and 512-bit widths. They cover per-group broadcasts and xyzw → zyxw swaps,
 * conversions between [0, 1] floating values and integer channel ranges (byte, ushort, uint),
 * rounded or truncating 16-to-8-bit reductions, zero-extending widenings, pairwise horizontal
 * adds, negated multiply-add, pow and a 4×4 transpose. The byte and ushort to floating conversions
 * chain a widening helper into a divide-by-maximum helper. The floating-to-integer ones clamp,
 * scale and add 0.5 before truncating. Several methods test for x86 instruction support and
 * otherwise fall back to cross-platform shuffles or widenings arranged to give the same defined
 * lanes. Every method is static and keeps no state, so no call order matters.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet.Numerics;

internal static class VectorUtil
{
    /// <summary>
    /// Copies element 3 (w) into all four lanes, so (1, 2, 3, 4) becomes (4, 4, 4, 4); the wider
    /// overloads below repeat this per group of four.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<float> BroadcastWToAll(Vector128<float> vector) => Vector128.Shuffle(vector, Vector128.Create(3, 3, 3, 3));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<int> BroadcastWToAll(Vector128<int> vector) => Vector128.Shuffle(vector, Vector128.Create(3, 3, 3, 3));

    /// <summary>
    /// Broadcasts within each group of four rather than across the whole vector: indices 3 and 7
    /// pick the last element of each 128-bit half, so (1, 2, 3, 4, 5, 6, 7, 8) becomes (4, 4, 4, 4,
    /// 8, 8, 8, 8).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<float> BroadcastWToAll(Vector256<float> vector) => Vector256.Shuffle(vector, Vector256.Create(3, 3, 3, 3, 7, 7, 7, 7));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<int> BroadcastWToAll(Vector256<int> vector) => Vector256.Shuffle(vector, Vector256.Create(3, 3, 3, 3, 7, 7, 7, 7));

    /// <summary>
    /// Same per-group rule over four 128-bit blocks, taking elements 3, 7, 11 and 15.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<float> BroadcastWToAll(Vector512<float> vector) => Vector512.Shuffle(vector, Vector512.Create(3, 3, 3, 3, 7, 7, 7, 7, 11, 11, 11, 11, 15, 15, 15, 15));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<int> BroadcastWToAll(Vector512<int> vector) => Vector512.Shuffle(vector, Vector512.Create(3, 3, 3, 3, 7, 7, 7, 7, 11, 11, 11, 11, 15, 15, 15, 15));

    /// <summary>
    /// Clamps to [0, 1], scales by uint.MaxValue and adds 0.5 before the truncating native
    /// conversion, which rounds halves upward: 0.5 gives 2147483647.5 + 0.5 = 2147483648, and 1.0
    /// gives 4294967295. The result sits in long lanes because that range exceeds int.
    /// MultiplyAddEstimate may run fused or as a separate multiply and add depending on hardware,
    /// so the last rounding step can differ between machines.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> ConvertDoubleToNormalizedUInt32InInt64(Vector128<double> vector)
    {
        return Vector128.ConvertToInt64Native(Vector128.MultiplyAddEstimate(Vector128.Clamp(vector, Vector128<double>.Zero, Vector128<double>.One), Vector128.Create((double)uint.MaxValue), Vector128.Create(0.5)));
    }

    /// <summary>
    /// Same clamp, scale and round as the 128-bit overload, over four lanes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> ConvertDoubleToNormalizedUInt32InInt64(Vector256<double> vector)
    {
        return Vector256.ConvertToInt64Native(Vector256.MultiplyAddEstimate(Vector256.Clamp(vector, Vector256<double>.Zero, Vector256<double>.One), Vector256.Create((double)uint.MaxValue), Vector256.Create(0.5)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<long> ConvertDoubleToNormalizedUInt32InInt64(Vector512<double> vector)
    {
        return Vector512.ConvertToInt64Native(Vector512.MultiplyAddEstimate(Vector512.Clamp(vector, Vector512<double>.Zero, Vector512<double>.One), Vector512.Create((double)uint.MaxValue), Vector512.Create(0.5)));
    }

    /// <summary>
    /// Maps [0, 1] to 0..65535 with the same clamp, scale and +0.5 rounding: 0.25 gives 16383.75 +
    /// 0.5 = 16384.25, truncated to 16384. Inputs below 0 or above 1 saturate to 0 or 65535.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<long> ConvertDoubleToNormalizedUInt16InInt64(Vector128<double> vector)
    {
        return Vector128.ConvertToInt64Native(Vector128.MultiplyAddEstimate(Vector128.Clamp(vector, Vector128<double>.Zero, Vector128<double>.One), Vector128.Create((double)ushort.MaxValue), Vector128.Create(0.5)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<long> ConvertDoubleToNormalizedUInt16InInt64(Vector256<double> vector)
    {
        return Vector256.ConvertToInt64Native(Vector256.MultiplyAddEstimate(Vector256.Clamp(vector, Vector256<double>.Zero, Vector256<double>.One), Vector256.Create((double)ushort.MaxValue), Vector256.Create(0.5)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<long> ConvertDoubleToNormalizedUInt16InInt64(Vector512<double> vector)
    {
        return Vector512.ConvertToInt64Native(Vector512.MultiplyAddEstimate(Vector512.Clamp(vector, Vector512<double>.Zero, Vector512<double>.One), Vector512.Create((double)ushort.MaxValue), Vector512.Create(0.5)));
    }

    /// <summary>
    /// Float counterpart producing 0..65535; int lanes hold that full range, which signed 16-bit
    /// lanes could not.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<int> ConvertFloatToNormalizedUInt16InInt32(Vector128<float> vector)
    {
        return Vector128.ConvertToInt32Native(Vector128.MultiplyAddEstimate(Vector128.Clamp(vector, Vector128<float>.Zero, Vector128<float>.One), Vector128.Create((float)ushort.MaxValue), Vector128.Create(0.5f)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<int> ConvertFloatToNormalizedUInt16InInt32(Vector256<float> vector)
    {
        return Vector256.ConvertToInt32Native(Vector256.MultiplyAddEstimate(Vector256.Clamp(vector, Vector256<float>.Zero, Vector256<float>.One), Vector256.Create((float)ushort.MaxValue), Vector256.Create(0.5f)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<int> ConvertFloatToNormalizedUInt16InInt32(Vector512<float> vector)
    {
        return Vector512.ConvertToInt32Native(Vector512.MultiplyAddEstimate(Vector512.Clamp(vector, Vector512<float>.Zero, Vector512<float>.One), Vector512.Create((float)ushort.MaxValue), Vector512.Create(0.5f)));
    }

    /// <summary>
    /// Maps [0, 1] to 0..255: 0.2 × 255 = 51, plus 0.5 is 51.5, truncated to 51; an input of 0.5
    /// gives 127.5 + 0.5 = 128.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<int> ConvertFloatToNormalizedByteInInt32(Vector128<float> vector)
    {
        return Vector128.ConvertToInt32Native(Vector128.MultiplyAddEstimate(Vector128.Clamp(vector, Vector128<float>.Zero, Vector128<float>.One), Vector128.Create((float)byte.MaxValue), Vector128.Create(0.5f)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<int> ConvertFloatToNormalizedByteInInt32(Vector256<float> vector)
    {
        return Vector256.ConvertToInt32Native(Vector256.MultiplyAddEstimate(Vector256.Clamp(vector, Vector256<float>.Zero, Vector256<float>.One), Vector256.Create((float)byte.MaxValue), Vector256.Create(0.5f)));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<int> ConvertFloatToNormalizedByteInInt32(Vector512<float> vector)
    {
        return Vector512.ConvertToInt32Native(Vector512.MultiplyAddEstimate(Vector512.Clamp(vector, Vector512<float>.Zero, Vector512<float>.One), Vector512.Create((float)byte.MaxValue), Vector512.Create(0.5f)));
    }

    /// <summary>
    /// Reverses ConvertFloatToNormalizedUInt16InInt32 by converting each int to float and dividing
    /// by 65535, so 65535 gives 1.0 and 32768 gives about 0.50001. Lanes are not range-checked, so
    /// values above 65535 give results above 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<float> ConvertNormalizedUInt16InInt32ToFloat(Vector128<int> vector)
    {
        return Vector128.Divide(Vector128.ConvertToSingle(vector), Vector128.Create((float)ushort.MaxValue));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<float> ConvertNormalizedUInt16InInt32ToFloat(Vector256<int> vector)
    {
        return Vector256.Divide(Vector256.ConvertToSingle(vector), Vector256.Create((float)ushort.MaxValue));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<float> ConvertNormalizedUInt16InInt32ToFloat(Vector512<int> vector)
    {
        return Vector512.Divide(Vector512.ConvertToSingle(vector), Vector512.Create((float)ushort.MaxValue));
    }

    /// <summary>
    /// Widens two packed bytes into float lanes scaled to [0, 1]. Only lanes 0 and 1 are
    /// meaningful, because the widening helper builds its input with CreateScalarUnsafe and lanes 2
    /// and 3 come from undefined upper bits.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<float> ConvertNormalizedByteToFloatUnsafe(ushort vectorUI8x2)
    {
        return ConvertNormalizedByteInInt32ToFloat(ConvertByteX2ToVector128UInt32Unsafe(vectorUI8x2).AsInt32());
    }

    /// <summary>
    /// Unpacks the four bytes of a uint and divides each by 255; on little-endian hardware the
    /// lowest-order byte lands in lane 0, so 0x80FF0000 yields (0, 0, 1, about 0.502).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<float> ConvertNormalizedByteToFloat(uint vectorUI8x4)
    {
        return VectorUtil.ConvertNormalizedByteInInt32ToFloat(ConvertByteX4ToVector128UInt32(vectorUI8x4).AsInt32());
    }

    /// <summary>
    /// Eight-byte version feeding the 256-bit widening helper; lane order follows the byte order of
    /// the ulong, as above.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<float> ConvertNormalizedByteToFloat(ulong vectorUI8x8)
    {
        return VectorUtil.ConvertNormalizedByteInInt32ToFloat(ConvertByteX8ToVector256UInt32(vectorUI8x8).AsInt32());
    }

    /// <summary>
    /// Sixteen bytes become sixteen float lanes through the 512-bit widening helper.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<float> ConvertNormalizedByteToFloat(Vector128<byte> vectorUI8x16)
    {
        return VectorUtil.ConvertNormalizedByteInInt32ToFloat(ConvertToVector512UInt32(vectorUI8x16).AsInt32());
    }

    /// <summary>
    /// Shared last step of the ConvertNormalizedByteToFloat overloads: converts int lanes to float
    /// and divides by 255, so 0 gives 0, 51 gives 0.2 and 255 gives 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<float> ConvertNormalizedByteInInt32ToFloat(Vector128<int> vector)
    {
        return Vector128.Divide(Vector128.ConvertToSingle(vector), Vector128.Create((float)byte.MaxValue));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<float> ConvertNormalizedByteInInt32ToFloat(Vector256<int> vector)
    {
        return Vector256.Divide(Vector256.ConvertToSingle(vector), Vector256.Create((float)byte.MaxValue));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<float> ConvertNormalizedByteInInt32ToFloat(Vector512<int> vector)
    {
        return Vector512.Divide(Vector512.ConvertToSingle(vector), Vector512.Create((float)byte.MaxValue));
    }

    /// <summary>
    /// Divides each long lane by 65535 after conversion to double; ConvertNormalizedUInt16ToDouble
    /// reaches it after widening packed ushorts to 64-bit lanes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> ConvertNormalizedUInt16InInt64ToDouble(Vector128<long> vector)
    {
        return Vector128.Divide(Vector128.ConvertToDouble(vector), Vector128.Create((double)ushort.MaxValue));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> ConvertNormalizedUInt16InInt64ToDouble(Vector256<long> vector)
    {
        return Vector256.Divide(Vector256.ConvertToDouble(vector), Vector256.Create((double)ushort.MaxValue));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<double> ConvertNormalizedUInt16InInt64ToDouble(Vector512<long> vector)
    {
        return Vector512.Divide(Vector512.ConvertToDouble(vector), Vector512.Create((double)ushort.MaxValue));
    }

    /// <summary>
    /// Computes round(x / 257) for each ushort as (x × 255 + 32895) &gt;&gt; 16, where 255/65536
    /// approximates 1/257 and 32895 (255 × 129) supplies the rounding offset. For x = 65535:
    /// 16711425 + 32895 = 16744320, &gt;&gt; 16 = 255. For x = 128 the sum is 65535, giving 0, and
    /// for x = 129 it is 65790, giving 1, matching 128/257 ≈ 0.498 and 129/257 ≈ 0.502.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<ushort> DivideBy257(Vector128<ushort> src)
    {
        // Widening to uint lanes is needed because x × 255 + 32895 reaches 16744320 for x = 65535,
        // far above ushort range but well below 2^32.
        var (lo, hi) = Vector128.Widen(src);

        lo = Vector128.ShiftRightLogical((lo * Vector128.Create(255u) + Vector128.Create(255u * 129u)), 16);
        hi = Vector128.ShiftRightLogical((hi * Vector128.Create(255u) + Vector128.Create(255u * 129u)), 16);

        // Every result is at most 255, so narrowing back to ushort loses nothing, and the lo/hi
        // split keeps the original lane order.
        return Vector128.Narrow(lo, hi);
    }

    /// <summary>
    /// Same widened rounding division by 257, over sixteen lanes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<ushort> DivideBy257(Vector256<ushort> src)
    {
        var (lo, hi) = Vector256.Widen(src);

        lo = Vector256.ShiftRightLogical((lo * Vector256.Create(255u) + Vector256.Create(255u * 129u)), 16);
        hi = Vector256.ShiftRightLogical((hi * Vector256.Create(255u) + Vector256.Create(255u * 129u)), 16);

        return Vector256.Narrow(lo, hi);
    }

    /// <summary>
    /// Same widened rounding division by 257, over thirty-two lanes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<ushort> DivideBy257(Vector512<ushort> src)
    {
        var (lo, hi) = Vector512.Widen(src);

        lo = Vector512.ShiftRightLogical((lo * Vector512.Create(255u) + Vector512.Create(255u * 129u)), 16);
        hi = Vector512.ShiftRightLogical((hi * Vector512.Create(255u) + Vector512.Create(255u * 129u)), 16);

        return Vector512.Narrow(lo, hi);
    }

    /// <summary>
    /// Reduces 16-bit values to bytes by keeping only the high byte, which truncates rather than
    /// rounds: 0x12FF gives 0x12, where DivideBy257 gives 19 (0x13). Narrowing against zero puts
    /// the eight bytes in the low half, and ToScalar returns them packed in a ulong, lane 0 in its
    /// lowest byte on little-endian hardware.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ulong ConvertNormalizedUInt16ToNormalizedByte(Vector128<ushort> src)
    {
        var dst = Vector128.Narrow(Vector128.ShiftRightLogical(src, 8), Vector128<ushort>.Zero);
        return Vector128.ToScalar(dst.AsUInt64());
    }

    /// <summary>
    /// Two-source form: the high bytes of lo fill result bytes 0..7 and those of hi fill bytes
    /// 8..15. After the shift each value is at most 255, so narrowing never alters it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<byte> ConvertNormalizedUInt16ToNormalizedByte(Vector128<ushort> lo, Vector128<ushort> hi)
    {
        return Vector128.Narrow(Vector128.ShiftRightLogical(lo, 8), Vector128.ShiftRightLogical(hi, 8));
    }

    /// <summary>
    /// Takes the high byte of each of the sixteen lanes; narrowing against zero and keeping the
    /// lower half yields exactly those bytes in lane order.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<byte> ConvertNormalizedUInt16ToNormalizedByte(Vector256<ushort> src)
    {
        var dst = Vector256.Narrow(Vector256.ShiftRightLogical(src, 8), Vector256<ushort>.Zero);
        return Vector256.GetLower(dst);
    }

    /// <summary>
    /// Two-source 256-bit form: lo supplies result bytes 0..15 and hi bytes 16..31.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<byte> ConvertNormalizedUInt16ToNormalizedByte(Vector256<ushort> lo, Vector256<ushort> hi)
    {
        return Vector256.Narrow(Vector256.ShiftRightLogical(lo, 8), Vector256.ShiftRightLogical(hi, 8));
    }

    /// <summary>
    /// Thirty-two lanes reduced to their high bytes, returned as the lower half of the narrowed
    /// result.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<byte> ConvertNormalizedUInt16ToNormalizedByte(Vector512<ushort> src)
    {
        var dst = Vector512.Narrow(Vector512.ShiftRightLogical(src, 8), Vector512<ushort>.Zero);
        return Vector512.GetLower(dst);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<byte> ConvertNormalizedUInt16ToNormalizedByte(Vector512<ushort> lo, Vector512<ushort> hi)
    {
        return Vector512.Narrow(Vector512.ShiftRightLogical(lo, 8), Vector512.ShiftRightLogical(hi, 8));
    }

    /// <summary>
    /// Widens the two ushorts of a uint to 64-bit lanes, low half into lane 0, and divides by
    /// 65535, so 0xFFFF0000 yields (0, 1).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> ConvertNormalizedUInt16ToDouble(uint vectorUI16x2)
    {
        return ConvertNormalizedUInt16InInt64ToDouble(ConvertUInt16X2ToVector128UInt64(vectorUI16x2).AsInt64());
    }

    /// <summary>
    /// Four packed ushorts from a ulong become four double lanes by the same widen-then-divide
    /// path.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> ConvertNormalizedUInt16ToDouble(ulong vectorUI16x4)
    {
        return ConvertNormalizedUInt16InInt64ToDouble(ConvertUInt16X4ToVector256UInt64(vectorUI16x4).AsInt64());
    }

    /// <summary>
    /// Eight ushorts become eight double lanes through the 512-bit widening helper.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<double> ConvertNormalizedUInt16ToDouble(Vector128<ushort> vectorUI8x8)
    {
        return ConvertNormalizedUInt16InInt64ToDouble(ConvertToVector512UInt64(vectorUI8x8).AsInt64());
    }

    /// <summary>
    /// Zero-extends bytes into uint lanes; both paths actually widen the low four bytes, SSE4.1
    /// with pmovzxbd and the fallback through two WidenLower steps (byte → ushort → uint).
    /// CreateScalarUnsafe leaves everything above the first ushort undefined, so lanes 2 and 3 of
    /// the result are undefined.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<uint> ConvertByteX2ToVector128UInt32Unsafe(ushort vectorUI8x2)
    {
        if (Sse41.IsSupported)
        {
            return Sse41.ConvertToVector128Int32(Vector128.CreateScalarUnsafe(vectorUI8x2).AsByte()).AsUInt32();
        }

        return Vector128.WidenLower(Vector128.WidenLower(Vector128.CreateScalarUnsafe(vectorUI8x2).AsByte()));
    }

    /// <summary>
    /// Reads four bytes at the pointer and zero-extends each into a uint lane; the SSE4.1 form
    /// takes the memory operand directly, while the fallback dereferences it as a uint first. The
    /// pointer must address four readable bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe Vector128<uint> ConvertByteX4ToVector128UInt32(uint* pVectorUI8x4)
    {
        if (Sse41.IsSupported)
        {
            return Sse41.ConvertToVector128Int32((byte*)pVectorUI8x4).AsUInt32();
        }

        return Vector128.WidenLower(Vector128.WidenLower(Vector128.CreateScalarUnsafe(*pVectorUI8x4).AsByte()));
    }

    /// <summary>
    /// Value form: all four lanes are defined, since both pmovzxbd and the double WidenLower
    /// consume only the first four bytes, all taken from the argument.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<uint> ConvertByteX4ToVector128UInt32(uint vectorUI8x4)
    {
        if (Sse41.IsSupported)
        {
            return Sse41.ConvertToVector128Int32(Vector128.CreateScalarUnsafe(vectorUI8x4).AsByte()).AsUInt32();
        }

        return Vector128.WidenLower(Vector128.WidenLower(Vector128.CreateScalarUnsafe(vectorUI8x4).AsByte()));
    }

    /// <summary>
    /// Zero-extends the two ushorts of a uint into 64-bit lanes; the fallback widens ushort → uint
    /// → ulong, using only the two defined ushorts.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<ulong> ConvertUInt16X2ToVector128UInt64(uint vectorUI16x2)
    {
        if (Sse41.IsSupported)
        {
            return Sse41.ConvertToVector128Int64(Vector128.CreateScalarUnsafe(vectorUI16x2).AsUInt16()).AsUInt64();
        }

        return Vector128.WidenLower(Vector128.WidenLower(Vector128.CreateScalarUnsafe(vectorUI16x2).AsUInt16()));
    }

    /// <summary>
    /// Zero-extends eight bytes into eight uint lanes; AVX2 vpmovzxbd takes a Vector128 source,
    /// while the fallback builds a Vector256 and widens its low quarter twice.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<uint> ConvertByteX8ToVector256UInt32(ulong vectorUI8x8)
    {
        if (Avx2.IsSupported)
        {
            return Avx2.ConvertToVector256Int32(Vector128.CreateScalarUnsafe(vectorUI8x8).AsByte()).AsUInt32();
        }

        return Vector256.WidenLower(Vector256.WidenLower(Vector256.CreateScalarUnsafe(vectorUI8x8).AsByte()));
    }

    /// <summary>
    /// Zero-extends four ushorts into four ulong lanes by the same scheme as the byte version
    /// above.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<ulong> ConvertUInt16X4ToVector256UInt64(ulong vectorUI16x4)
    {
        if (Avx2.IsSupported)
        {
            return Avx2.ConvertToVector256Int64(Vector128.CreateScalarUnsafe(vectorUI16x4).AsUInt16()).AsUInt64();
        }

        return Vector256.WidenLower(Vector256.WidenLower(Vector256.CreateScalarUnsafe(vectorUI16x4).AsUInt16()));
    }

    /// <summary>
    /// Zero-extends sixteen bytes into sixteen uint lanes; in the fallback only the lowest 128 bits
    /// of the Vector512 feed the two WidenLower steps, so whatever fills the upper bits is
    /// discarded.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<uint> ConvertToVector512UInt32(Vector128<byte> vectorUI8x16)
    {
        if (Avx512F.IsSupported)
        {
            return Avx512F.ConvertToVector512Int32(vectorUI8x16).AsUInt32();
        }

        return Vector512.WidenLower(Vector512.WidenLower(Vector512.Create(vectorUI8x16)));
    }

    /// <summary>
    /// Zero-extends eight ushorts into eight ulong lanes, with the same discarding of upper bits in
    /// the fallback.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<ulong> ConvertToVector512UInt64(Vector128<ushort> vectorUI16x8)
    {
        if (Avx512F.IsSupported)
        {
            return Avx512F.ConvertToVector512UInt64(vectorUI16x8);
        }

        return Vector512.WidenLower(Vector512.WidenLower(Vector512.Create(vectorUI16x8)));
    }

    /// <summary>
    /// Adds adjacent pairs: result lanes 0..3 hold pair sums from vector1 and lanes 4..7 pair sums
    /// from vector2, so (1, ..., 8) and (10, 20, ..., 80) give (3, 7, 11, 15, 30, 70, 110, 150).
    /// Sums wrap on overflow in both paths rather than saturating.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<short> HorizontalAdd(Vector128<short> vector1, Vector128<short> vector2)
    {
        if (Ssse3.IsSupported)
        {
            return Ssse3.HorizontalAdd(vector1, vector2);
        }

        // Index -1 is out of range, so Shuffle writes zero there; h1_1 holds the even elements of
        // vector1 in lanes 0..3 and h2_1 the odd ones.
        var h1_1 = Vector128.Shuffle(vector1, Vector128.Create(0, 2, 4, 6, -1, -1, -1, -1));
        var h2_1 = Vector128.Shuffle(vector1, Vector128.Create(1, 3, 5, 7, -1, -1, -1, -1));
        var h1_2 = Vector128.Shuffle(vector2, Vector128.Create(-1, -1, -1, -1, 0, 2, 4, 6));
        var h2_2 = Vector128.Shuffle(vector2, Vector128.Create(-1, -1, -1, -1, 1, 3, 5, 7));
        // The mask takes lanes 0..3 from the vector1 shuffles and lanes 4..7 from the vector2
        // shuffles, so even plus odd yields the pair sums.
        var h1 = Vector128.ConditionalSelect(Vector128.Create(-1, -1, -1, -1, 0, 0, 0, 0), h1_1, h1_2);
        var h2 = Vector128.ConditionalSelect(Vector128.Create(-1, -1, -1, -1, 0, 0, 0, 0), h2_1, h2_2);

        return h1 + h2;
    }

    /// <summary>
    /// Single-vector form: pair sums land in lanes 0..3 and lanes 4..7 are zero, from the zero
    /// second operand under SSSE3 and from the out-of-range -1 indices in the fallback.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<short> HorizontalAdd(Vector128<short> vector)
    {
        if (Ssse3.IsSupported)
        {
            return Ssse3.HorizontalAdd(vector, Vector128<short>.Zero);
        }

        var h2 = Vector128.Shuffle(vector, Vector128.Create(0, 2, 4, 6, -1, -1, -1, -1));
        var h1 = Vector128.Shuffle(vector, Vector128.Create(1, 3, 5, 7, -1, -1, -1, -1));

        return h2 + h1;
    }

    /// <summary>
    /// AVX2 vphaddw works per 128-bit half: result lanes 0..3 sum pairs from vector1[0..7], 4..7
    /// from vector2[0..7], 8..11 from vector1[8..15] and 12..15 from vector2[8..15]. The fallback
    /// reproduces that interleaved layout rather than a plain concatenation, so callers see one
    /// order on any hardware.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<short> HorizontalAddWithin128BitLanes(Vector256<short> vector1, Vector256<short> vector2)
    {
        if (Avx2.IsSupported)
        {
            return Avx2.HorizontalAdd(vector1, vector2);
        }

        var h1_1 = Vector256.Shuffle(vector1, Vector256.Create(0, 2, 4, 6, -1, -1, -1, -1, 8, 10, 12, 14, -1, -1, -1, -1));
        var h2_1 = Vector256.Shuffle(vector1, Vector256.Create(1, 3, 5, 7, -1, -1, -1, -1, 9, 11, 13, 15, -1, -1, -1, -1));
        var h1_2 = Vector256.Shuffle(vector2, Vector256.Create(-1, -1, -1, -1, 0, 2, 4, 6, -1, -1, -1, -1, 8, 10, 12, 14));
        var h2_2 = Vector256.Shuffle(vector2, Vector256.Create(-1, -1, -1, -1, 1, 3, 5, 7, -1, -1, -1, -1, 9, 11, 13, 15));
        var h1 = Vector256.ConditionalSelect(Vector256.Create(-1, -1, -1, -1, 0, 0, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0), h1_1, h1_2);
        var h2 = Vector256.ConditionalSelect(Vector256.Create(-1, -1, -1, -1, 0, 0, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0), h2_1, h2_2);

        return h1 + h2;
    }

    /// <summary>
    /// Each 128-bit half yields its four pair sums in its lower four lanes, and the upper four
    /// lanes of each half are zero.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<short> HorizontalAddWithin128BitLanes(Vector256<short> vector)
    {
        if (Avx2.IsSupported)
        {
            return Avx2.HorizontalAdd(vector, Vector256<short>.Zero);
        }

        var h2 = Vector256.Shuffle(vector, Vector256.Create(0, 2, 4, 6, -1, -1, -1, -1, 8, 10, 12, 14, -1, -1, -1, -1));
        var h1 = Vector256.Shuffle(vector, Vector256.Create(1, 3, 5, 7, -1, -1, -1, -1, 9, 11, 13, 15, -1, -1, -1, -1));

        return h2 + h1;
    }

    /// <summary>
    /// No instruction-specific path; shuffles alone give, within each of the four 128-bit blocks,
    /// four pair sums followed by four zeros, matching the single-vector 256-bit layout.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<short> HorizontalAddWithin128BitLanes(Vector512<short> vector)
    {
        var h2 = Vector512.Shuffle(vector, Vector512.Create(0, 2, 4, 6, -1, -1, -1, -1, 8, 10, 12, 14, -1, -1, -1, -1, 16, 18, 20, 22, -1, -1, -1, -1, 24, 26, 28, 30, -1, -1, -1, -1));
        var h1 = Vector512.Shuffle(vector, Vector512.Create(1, 3, 5, 7, -1, -1, -1, -1, 9, 11, 13, 15, -1, -1, -1, -1, 17, 19, 21, 23, -1, -1, -1, -1, 25, 27, 29, 31, -1, -1, -1, -1));

        return h2 + h1;
    }

    /// <summary>
    /// Example: left 2, right 3, addend 10 gives −6 + 10 = 4. As an estimate, the multiply-add may
    /// be fused or not depending on hardware, so the lowest bit of the result can vary between
    /// machines.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<float> MultiplyAddNegatedEstimate(Vector128<float> left, Vector128<float> right, Vector128<float> addend)
    {
        //    this[i] = -(this[i] * Other[i]) + addend[i]
        // -> this[i] = -((this[i] * Other[i]) - addend[i])
        // -> this[i] = (-this[i] * Other[i]) + addend[i]
        return Vector128.MultiplyAddEstimate(-left, right, addend);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<float> MultiplyAddNegatedEstimate(Vector256<float> left, Vector256<float> right, Vector256<float> addend)
    {
        return Vector256.MultiplyAddEstimate(-left, right, addend);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<float> MultiplyAddNegatedEstimate(Vector512<float> left, Vector512<float> right, Vector512<float> addend)
    {
        return Vector512.MultiplyAddEstimate(-left, right, addend);
    }

    /// <summary>
    /// Double-precision form of the same negated multiply-add.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> MultiplyAddNegatedEstimate(Vector128<double> left, Vector128<double> right, Vector128<double> addend)
    {
        return Vector128.MultiplyAddEstimate(-left, right, addend);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> MultiplyAddNegatedEstimate(Vector256<double> left, Vector256<double> right, Vector256<double> addend)
    {
        return Vector256.MultiplyAddEstimate(-left, right, addend);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<double> MultiplyAddNegatedEstimate(Vector512<double> left, Vector512<double> right, Vector512<double> addend)
    {
        return Vector512.MultiplyAddEstimate(-left, right, addend);
    }

    /// <summary>
    /// Computes x^y as exp(y × ln x), so it holds only for positive x: a negative x gives NaN even
    /// for a whole-number y, unlike Math.Pow. With x = 8 and y = 1/3, ln 8 ≈ 2.0794, times y ≈
    /// 0.6931, and exp gives about 2.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<float> Pow(Vector128<float> x, Vector128<float> y)
    {
        return Vector128.Exp(y * Vector128.Log(x));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<double> Pow(Vector128<double> x, Vector128<double> y)
    {
        return Vector128.Exp(y * Vector128.Log(x));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<float> Pow(Vector256<float> x, Vector256<float> y)
    {
        return Vector256.Exp(y * Vector256.Log(x));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<double> Pow(Vector256<double> x, Vector256<double> y)
    {
        return Vector256.Exp(y * Vector256.Log(x));
    }

    /// <summary>
    /// Same exp-of-log identity, with the same positive-x requirement, over sixteen float lanes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<float> Pow(Vector512<float> x, Vector512<float> y)
    {
        return Vector512.Exp(y * Vector512.Log(x));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<double> Pow(Vector512<double> x, Vector512<double> y)
    {
        return Vector512.Exp(y * Vector512.Log(x));
    }

    /// <summary>
    /// Swaps bytes 0 and 2 in every 4-byte group and leaves bytes 1 and 3. Each uint in the
    /// control, read little-endian, lists source indices, so 0x03000102 supplies 2, 1, 0, 3 and
    /// 0x07040506 supplies 6, 5, 4, 7. Bytes (10, 20, 30, 40) become (30, 20, 10, 40).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<byte> ShuffleXyzwToZyxw(Vector128<byte> vector)
    {
        return Vector128.Shuffle(vector, Vector128.Create(0x03000102u, 0x07040506u, 0x0B08090Au, 0x0F0C0D0Eu).AsByte());
    }

    /// <summary>
    /// Avx2.Shuffle indexes within each 128-bit half, so its control repeats indices 0..15 for both
    /// halves; Vector256.Shuffle indexes across the whole vector, so its upper half uses 16..31
    /// (0x13101112 supplies 18, 17, 16, 19). Both branches produce the same bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<byte> ShuffleXyzwToZyxw(Vector256<byte> vector)
    {
        if (Avx2.IsSupported)
        {
            return Avx2.Shuffle(vector, Vector256.Create(0x03000102u, 0x07040506u, 0x0B08090Au, 0x0F0C0D0Eu, 0x03000102u, 0x07040506u, 0x0B08090Au, 0x0F0C0D0Eu).AsByte());
        }
        else
        {
            return Vector256.Shuffle(vector, Vector256.Create(0x03000102u, 0x07040506u, 0x0B08090Au, 0x0F0C0D0Eu, 0x13101112u, 0x17141516u, 0x1B18191Au, 0x1F1C1D1Eu).AsByte());
        }
    }

    /// <summary>
    /// One table serves both branches: Avx512BW.Shuffle works per 128-bit block and, for indices
    /// with the top bit clear, reads only the low four bits, so 0x12 acts as 2 within its block,
    /// while Vector512.Shuffle treats it as absolute index 18, which lies in that same block.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<byte> ShuffleXyzwToZyxw(Vector512<byte> vector)
    {
        if (Avx512BW.IsSupported)
        {
            return Avx512BW.Shuffle(vector,
                Vector512.Create(0x03000102u, 0x07040506u, 0x0B08090Au, 0x0F0C0D0Eu, 0x13101112u, 0x17141516u, 0x1B18191Au, 0x1F1C1D1Eu, 0x23202122u, 0x27242526u, 0x2B28292Au, 0x2F2C2D2Eu, 0x33303132u, 0x37343536u, 0x3B38393Au, 0x3F3C3D3Eu).AsByte());
        }
        else
        {
            return Vector512.Shuffle(vector,
                Vector512.Create(0x03000102u, 0x07040506u, 0x0B08090Au, 0x0F0C0D0Eu, 0x13101112u, 0x17141516u, 0x1B18191Au, 0x1F1C1D1Eu, 0x23202122u, 0x27242526u, 0x2B28292Au, 0x2F2C2D2Eu, 0x33303132u, 0x37343536u, 0x3B38393Au, 0x3F3C3D3Eu).AsByte());
        }
    }

    /// <summary>
    /// Element form: indices (2, 1, 0, 3) swap lanes 0 and 2, so (1, 2, 3, 4) becomes (3, 2, 1, 4).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<int> ShuffleXyzwToZyxw(Vector128<int> vector)
    {
        return Vector128.Shuffle(vector, Vector128.Create(2, 1, 0, 3));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<uint> ShuffleXyzwToZyxw(Vector128<uint> vector)
    {
        return Vector128.Shuffle(vector, Vector128.Create(2u, 1u, 0u, 3u));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector128<float> ShuffleXyzwToZyxw(Vector128<float> vector)
    {
        return Vector128.Shuffle(vector, Vector128.Create(2, 1, 0, 3));
    }

    /// <summary>
    /// Applies the swap to each group of four lanes on its own, giving indices (2, 1, 0, 3, 6, 5,
    /// 4, 7).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<int> ShuffleXyzwToZyxw(Vector256<int> vector)
    {
        return Vector256.Shuffle(vector, Vector256.Create(2, 1, 0, 3, 6, 5, 4, 7));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<uint> ShuffleXyzwToZyxw(Vector256<uint> vector)
    {
        return Vector256.Shuffle(vector, Vector256.Create(2u, 1u, 0u, 3u, 6u, 5u, 4u, 7u));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector256<float> ShuffleXyzwToZyxw(Vector256<float> vector)
    {
        return Vector256.Shuffle(vector, Vector256.Create(2, 1, 0, 3, 6, 5, 4, 7));
    }

    /// <summary>
    /// Same per-group swap across four groups of four lanes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<int> ShuffleXyzwToZyxw(Vector512<int> vector)
    {
        return Vector512.Shuffle(vector, Vector512.Create(2, 1, 0, 3, 6, 5, 4, 7, 10, 9, 8, 11, 14, 13, 12, 15));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<uint> ShuffleXyzwToZyxw(Vector512<uint> vector)
    {
        return Vector512.Shuffle(vector, Vector512.Create(2u, 1u, 0u, 3u, 6u, 5u, 4u, 7u, 10u, 9u, 8u, 11u, 14u, 13u, 12u, 15u));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Vector512<float> ShuffleXyzwToZyxw(Vector512<float> vector)
    {
        return Vector512.Shuffle(vector, Vector512.Create(2, 1, 0, 3, 6, 5, 4, 7, 10, 9, 8, 11, 14, 13, 12, 15));
    }

    /// <summary>
    /// Transposes a 4×4 float matrix given as rows: output row i is (row1[i], row2[i], row3[i],
    /// row4[i]).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static (Vector128<float> row1, Vector128<float> row2, Vector128<float> row3, Vector128<float> row4) Transpose(
        Vector128<float> row1,
        Vector128<float> row2,
        Vector128<float> row3,
        Vector128<float> row4)
    {
        if (Sse2.IsSupported)
        {
            // Interleaving rows pairwise gives tmp0 = (r1[0], r2[0], r1[1], r2[1]) and tmp1 =
            // (r1[2], r2[2], r1[3], r2[3]), and tmp2 and tmp3 do the same for rows 3 and 4.
            // Reinterpreting as double makes each adjacent float pair one 64-bit unit, with no
            // numeric conversion.
            var tmp0 = Sse.UnpackLow(row1, row2).AsDouble();
            var tmp1 = Sse.UnpackHigh(row1, row2).AsDouble();
            var tmp2 = Sse.UnpackLow(row3, row4).AsDouble();
            var tmp3 = Sse.UnpackHigh(row3, row4).AsDouble();

            // Unpacking those 64-bit pairs joins (r1[0], r2[0]) with (r3[0], r4[0]) for the first
            // column, and likewise for the others; the Sse2 check covers these double-typed
            // unpacks.
            row1 = Sse2.UnpackLow(tmp0, tmp2).AsSingle();
            row2 = Sse2.UnpackHigh(tmp0, tmp2).AsSingle();
            row3 = Sse2.UnpackLow(tmp1, tmp3).AsSingle();
            row4 = Sse2.UnpackHigh(tmp1, tmp3).AsSingle();

            return (row1, row2, row3, row4);
        }
        else
        {
            // Builds each column by element access, giving the same result as the unpack sequence.
            return (
                Vector128.Create(row1[0], row2[0], row3[0], row4[0]),
                Vector128.Create(row1[1], row2[1], row3[1], row4[1]),
                Vector128.Create(row1[2], row2[2], row3[2], row4[2]),
                Vector128.Create(row1[3], row2[3], row3[3], row4[3])
            );
        }
    }
}
